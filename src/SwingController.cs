/*
 * Swings this object about its y axis until a click, then rates the stopping angle and turns it
 * into a launch force. Update drives the swing from swingCurve over a 2-second cycle. A valid
 * click stops the swing, sets the game state to Run and raises EvaluateHandler, then InputHandler.
 * GetForce reads the curNormalizedValue left by the swing, and ResetSwingController starts a new
 * swing.
 */
using UnityEngine;

public class SwingController : MonoSingleton<SwingController>
{
    public const float PERFECT_EULAR = 1.7111111f;
    public const float GREAT_EULAR = 12.222222f;
    const float HALF_OF_MAX_ANGEL = 22f;
    const float minForce = 2000f;
    const float maxForce = 3500f;
    const float maxAngle = HALF_OF_MAX_ANGEL;
    const float minAngle = -HALF_OF_MAX_ANGEL;

    bool isSwingNow = true;
    Vector3 CureularAngel = Vector3.zero;
    private GameObject ArrowObj;
    CameraController camController;

    public event Void_EularDetection_Delegate EvaluateHandler;
    public event Void_None_Delegate InputHandler;

    #region 摆动

    static readonly Vector3 fixedForceAngle = new Vector3(0, 0.5f, 1f);
    Vector3 forceAngle = fixedForceAngle;

    const float SWING_ONE_CIRCULATION_TIME = 2f;

    float StrengthValueRatio = 3.92f; // 力量值
    #endregion
    #region Awake & Start & Update & OnDestroy
    AnimationCurve swingCurve;
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void Init()
    {
        camController = MonoSingleton<GameController>.Instance.camController;

        swingCurve = UICurve.GetCurve.swingCurve;
    }

    private void Update()
    {
        if (isSwingNow)
        {
            InputListner();
            // Checked again because the click may have just stopped the swing, which keeps the
            // angle that was rated.
            if (isSwingNow)
            {
                CureularAngel = ChangeEularWithinLimit();
                transform.localEulerAngles = CureularAngel;
            }
        }
    }
    #endregion
    #region 摆动
    float curTimer;
    float curNormalizedValue;
    Vector3 ChangeEularWithinLimit()
    {
        // Wraps the timer within one cycle. The curve is sampled before the timer advances, and
        // its value times 22 gives the angle in degrees.
        if (curTimer >= SWING_ONE_CIRCULATION_TIME)
        {
            curTimer -= SWING_ONE_CIRCULATION_TIME;
        }

        curNormalizedValue = swingCurve.Evaluate(curTimer / SWING_ONE_CIRCULATION_TIME);
        curTimer += Time.deltaTime;
        return curNormalizedValue * maxAngle * Vector3.up;
    }
    #endregion

    void InputListner()
    {
        if (Input.GetMouseButtonDown(0) && !Tools.IsCurPointOverUI(Input.mousePosition)  && camController.IsNormalCamera)
        {
            isSwingNow = false;
            GameController.gameState = GameController.GameState.Run;

            if (GameSettingManager.IsGameTestFlag)
            {
                // In test mode, the angle comes from SwingAngle, scaled by maxAngle into
                // curNormalizedValue.
                curNormalizedValue = SingletonUnity<GameSettingManager>.Instance.SwingAngle/maxAngle;
                transform.localEulerAngles = curNormalizedValue * maxAngle * Vector3.up;
            }
            

            if (EvaluateHandler != null)
            {
                EvaluateHandler(GetInputEvaluate());
                InputHandler();
            }
        }
    }

    EularEvaluation GetInputEvaluate()
    {
        float curEular = CureularAngel.y;
        if (GameSettingManager.IsGameTestFlag)
        {
            curEular = curNormalizedValue * maxAngle;
        }

        float abs = Mathf.Abs(curEular);


        // Rated by the absolute angle: under 1.711 degrees is Perfect, under 12.22 is Great, and
        // anything else is Normal; e.g. 5 degrees either side rates Great.
        if (abs < PERFECT_EULAR)
        {
            return EularEvaluation.Perfect;
        }

        if (abs < GREAT_EULAR)
        {
            return EularEvaluation.Great;
        }

        return EularEvaluation.Normal;
    }

    public void ResetSwingController()
    {
        isSwingNow = true;
        transform.localEulerAngles = Vector3.zero;
        curTimer = 0;
        curNormalizedValue = -1;
        CureularAngel = Vector3.zero;
    }
	/// <summary>
	/// The force runs from 3500 at the centre to 2000 at either extreme, then is multiplied by
	/// GameController's force times 3.92 and by one plus the power bonus. The direction is (x, 0.5,
	/// 1) normalized, with x = curNormalizedValue*22/90; e.g. 0.5 gives a base of 2750 and x of
	/// about 0.122. A Perfect rating adds one to the mission count on every call.
	/// </summary>
	public Vector3 GetForce()
	{
		// 计算惯性力
		float angleNormalized = curNormalizedValue * 0.5f + 0.5f;

		float inertialForce = Mathf.Lerp(maxForce, minForce, Mathf.Abs(curNormalizedValue));

		// 加上力量值
		float StrengthForce = MonoSingleton<GameController>.Instance.GetForce() * StrengthValueRatio;

		inertialForce *= StrengthForce;

		// 获取UPGRADE_TECH的力量提升量
        float powerForce = Singleton<DataCalManager>.Instance.GetPowerHit(MonoSingleton<GameController>.Instance.CurUnlockMaxBallId);

		inertialForce *= (powerForce + 1);

		float _angle = Mathf.Lerp(minAngle, maxAngle, angleNormalized) / 90;

		forceAngle = fixedForceAngle;
		forceAngle.x = _angle;

		if(GetInputEvaluate() == EularEvaluation.Perfect) {
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.PERFECT_TIMES, 1);
		}

        return forceAngle.normalized * inertialForce;
	}
}
