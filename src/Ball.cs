/*
 * Drives a physics ball: a swing launches it with a force, the fixed-step callback clamps and
 * reshapes its velocity and spins it to match horizontal motion, and Update decides when it has
 * come to rest, turning it kinematic and telling GameController to disable click bounces and show
 * a flag. Collision callbacks track the touching colliders and, while GameController allows it,
 * turn contacts into extra bounce forces. Trails, particle bursts, the scale-in animation, an
 * x-ray material and a shared real-time shadow are driven by Timer objects that Update advances
 * each frame. Car collision is switched by changing layers, and cars hit by the child trigger are
 * hidden and stacked so a reset can show them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Backing field for BallXRayMat; the getter fills it on first read.
    /// </summary>
    private Material mBallXRayMat;
    public Material BallXRayMat
    {
        get
        {
            // The `as` cast yields null for a missing asset or one that is not a Material, and in
            // that case every later read tries the load again.
            if (mBallXRayMat == null)
            {
                mBallXRayMat = Resources.Load("Items/Balloutline") as Material;
            }
            return mBallXRayMat;
        }

        set
        {
            mBallXRayMat = value;
        }
    }
    /// <summary>
    /// Written only by FxSet when effects are enabled; SwingTheBall reads it to choose whether the
    /// ball starts out passing through cars.
    /// </summary>
    private EularEvaluation curEvaluation;
    public EularEvaluation CurEvaluation
    {
        get
        {
            return curEvaluation;
        }
    }
    private GameController gameController;
    private PhysicMaterial physicMat;

    /// <summary>
    /// Overwritten from GameController.GetElastic by ResetBallState and UpgradeBallProperty; the
    /// jump methods also use it to reflect a downward velocity.
    /// </summary>
    private float BounCiness_Start = 1f;
    /// <summary>
    /// ClickBounce replaces the y of the normalized velocity with this, so every click bounce gets
    /// an upward component.
    /// </summary>
    private readonly float MinBounceForce_Y = 0.5f;

    /// <summary>
    /// ClickBounce indexes this with gameController.RemainBounceTimes, so that value has to stay
    /// between 0 and 2; DoRoadBoardJump uses only element 0.
    /// </summary>
    private float[] JumpStrength = { 750f, 750f, 750f };
    /// <summary>
    /// Sets how much elasticity above 0.1 raises the click-bounce multiplier: an elasticity of 0.5
    /// gives (5 - 1) * 0.5 + 1 = 3.
    /// </summary>
    private float BounceUpgradeEffect = 0.5f;
    private float FXElastTrailTime = 1.5f;

    private float effectGoldduring = 1.2f;
    private float effectbouncerduring = 0.6f;

    public Rigidbody ballRigid;
    private float rotationSpeed = 8f;

    private Vector3 rotateDir = Vector3.zero;
    private Vector3 rotateRatio = Vector3.zero;

    private const float BOUNCINESS_DELTA = 0.1f;

    private bool isSpeedNotZero = false;

    /// <summary>
    /// Holds each collider currently in contact once; hasCollisionOthers is cleared when the list
    /// empties.
    /// </summary>
    private List<Collider> touchingColliders = new List<Collider>();

    /// <summary>
    /// Local position from the previous Update, compared by IsPosSame and then overwritten.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    /// <summary>
    /// Frame count used both for rest detection and for switching car collision back on; it is also
    /// passed to Trajectory.ScaleTimeToSpeed.
    /// </summary>
    private const int VELOCITY_STOP_STAY_FRAME = 10;

    private Vector3 TempVelocity = Vector3.zero;

    private const float ATTENUATION_RATIO = 0.9f;

    /// <summary>
    /// Incremented by BallStopMove on frames where the ball looks still, and set back to zero while
    /// the body is kinematic, which clears it between throws.
    /// </summary>
    private int speedStayFrame = 0;

    /// <summary>
    /// Cars hidden by the ball trigger, in the order they were hit; ResetCars pops and reactivates
    /// them.
    /// </summary>
    private Stack<Transform> movedCars = new Stack<Transform>();

    public const float LOW_HEIGHT = 100;

    public const float HIGH_HEIGHT = 500;

    /// <summary>
    /// LockBallVelocity reflects the ball once |x| passes 561 and snaps it back to 560.
    /// </summary>
    private const float BORDER_WIDTH = 560;

    private Transform ballParent;
    /// <summary>
    /// One transform per ball skin; ChangeBall treats index i as ball ID i + 1.
    /// </summary>
    public List<Transform> Balls;

    /// <summary>
    /// Shrunk scale and offset of Ball_Parent before the scale animation grows it to unit scale at
    /// the local origin.
    /// </summary>
    private float scaleratio = 0.7f;

    private Vector3 ballnewpos = new Vector3(0, -0.08f, 0);

    /// <summary>
    /// True while anything is touching the ball; it limits the impact sound to the first contact
    /// and gates BallChangeToCollision.
    /// </summary>
    private bool hasCollisionOthers = false;

    public bool HasCollisionOthers
    {
        get { return hasCollisionOthers; }
    }

    /// <summary>
    /// Runs a Find on every read and returns the same child that Init stores in ballParent.
    /// </summary>
    public Transform CamFollowPoint
    {
        get { return transform.Find("Ball_Parent"); }
    }

    private CameraController camController;

    /// <summary>
    /// Spawn point, and also where ResetBallState puts both the ball and the detached effects
    /// parent.
    /// </summary>
    public static readonly Vector3 BALL_GENERATE_POINT = Vector3.up * 20.35f;
    /// <summary>
    /// Update invokes this on every frame without checking it, so a subscriber has to be attached
    /// before the first frame.
    /// </summary>
    public event Void_Float_Delegate distanceUIUpdate;

    private Trajectory CurTrajectory;
    public Vector3 velocity
    {
        get
        {
            return ballRigid.velocity;
        }
    }

    /// <summary>
    /// Detached from the ball in Init, so its position is copied over by hand instead of being
    /// inherited.
    /// </summary>
    private Transform fx_Parent;
    private GameObject perfectTrail;
    private GameObject greatTrail;
    private Material curBallMat;

    /// <summary>
    /// Set by FxSet for a Perfect evaluation; SwingTheBall turns the perfect trail on at launch.
    /// </summary>
    private bool willShowPerfectTrail;

    /// <summary>
    /// Keeps the great trail visible for FXElastTrailTime; while IsShowFXElastTrail is true the
    /// timer is not restarted.
    /// </summary>
    private Timer BounceTrailTimer;
    private bool IsShowFXElastTrail;

    public ParticleSystem GoldEat;
    public ParticleSystem BouncerEffect;

    /// <summary>
    /// Hide the gold and bouncer particle objects once their durations run out.
    /// </summary>
    private Timer goldeffecttimer;
    private Timer bouncereffecttimer;

    private float curHeight;

    private const int CityLayer = (1 << 14) | (1 << 15);

    /// <summary>
    /// Reads fx_Parent right after Instantiate, relying on Awake having already run inside
    /// Instantiate, which Unity does for an active prefab.
    /// </summary>
    public static GameObject GenerateBall()
    {
        GameObject obj = GameObject.Instantiate(ResourcesManager.GetPrefab("Ball"), BALL_GENERATE_POINT, Quaternion.identity) as GameObject;
        obj.name = "Ball";
        if (!QualityManager.WillShowFx)
        {
            UnityVersionUtil.SetActiveRecursive(obj.GetComponent<Ball>().fx_Parent.gameObject, false);
        }
        return obj;
    }

    /// <summary>
    /// Init has to run first because it fetches the components and creates the timers that the
    /// later steps and Update use.
    /// </summary>
    private void Awake()
    {
        Init();
        ChangeBall(PlayerPrefsManager.CurBall);
        InitCarTrigger();
        initEffecttimer();
    }

    private void Start()
    {
        ResetBallShadow();
    }

    /// <summary>
    /// Rest detection runs before the effect and scale updates, so a ball that stops this frame is
    /// already kinematic when they run.
    /// </summary>
    private void Update()
    {
        BallStopMove();
        UpdateDistanceSlider();
        UpdateFxParentPos();
        BallChangeToCollision();
        BallScaleUpdate();

        UpdateEffectTimer();
    }

    /// <summary>
    /// Rotates about the horizontal axis perpendicular to the horizontal velocity, so the ball
    /// rolls the way it moves: velocity (0, y, 10) gives axis (1, 0, 0) and, with a 0.02 s step, 10
    /// * 0.02 * 8 = 1.6 degrees per step.
    /// </summary>
    private void FixedUpdate()
    {
        camController.CameraFixedUpdate();
        LockBallVelocity();
        
        rotateRatio = new Vector3(ballRigid.velocity.x, 0, ballRigid.velocity.z);
        rotateDir = Vector3.Cross(Vector3.up, rotateRatio).normalized;

        transform.Rotate(rotateRatio.magnitude * Time.fixedDeltaTime * rotationSpeed * rotateDir, Space.World);
    }

    /// <summary>
    /// Only the first contact after being airborne plays the sound: at a y speed of 5 or more the
    /// default call is used, otherwise half the y speed is passed, for example 1.5 for a y speed of
    /// -3.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if(!hasCollisionOthers)
        {
            Vector3 veloc = ballRigid.velocity;
            if (Mathf.Abs(veloc.y) >= 5)
            {
                MonoSingleton<SoundManager>.Instance.PlayUpspringEffect();
            }
            else
            {
                MonoSingleton<SoundManager>.Instance.PlayUpspringEffect(Mathf.Abs(ballRigid.velocity.y) * 0.5f);
            }
        }
        hasCollisionOthers = true;
        if (!touchingColliders.Contains(collision.collider))
        {
            touchingColliders.Add(collision.collider);
        }
        // With a bounciness above 0.5 and both horizontal speeds under 5, the vertical speed is
        // halved, which damps near-vertical bouncing on springy settings.
        if (physicMat.bounciness > 0.5f)
        {
            if (Mathf.Abs(ballRigid.velocity.x) < 5 && Mathf.Abs(ballRigid.velocity.z) < 5)
            {
                ballRigid.velocity = new Vector3(ballRigid.velocity.x, ballRigid.velocity.y * 0.5f, ballRigid.velocity.z);
            }
        }
        // ClickBounce runs on enter, stay and exit, so a single contact can add force on several
        // physics steps while GameController allows bounces.
        ClickBounce(collision);
    }

    private void OnCollisionExit(Collision collision)
    {
        // Removes the entries matching the leaving collider; hasCollisionOthers is cleared only
        // once nothing is left touching.
        for (int i = 0; i < touchingColliders.Count; i++)
        {
            if (touchingColliders[i] == collision.collider)
            {
                touchingColliders.RemoveAt(i);
            }
        }
        if (touchingColliders.Count == 0)
        {
            hasCollisionOthers = false;
        }

        ClickBounce(collision);

    }

    private void OnCollisionStay(Collision collision)
    {
        // Keeps the contact flag set on every physics step the contact lasts.
        hasCollisionOthers = true;
        ClickBounce(collision);
    }


    private void Init()
    {
        ballRigid = GetComponent<Rigidbody>();
        physicMat = GetComponent<SphereCollider>().sharedMaterial;
        fx_Parent = transform.Find("Fx_Point").transform;

        perfectTrail = fx_Parent.Find("Trail_1").gameObject;
        greatTrail = fx_Parent.Find("Trail_2").gameObject;

        ballParent = transform.Find("Ball_Parent");

        // Detaching the effects parent stops the trails from inheriting the ball's spin;
        // UpdateFxParentPos copies the position back each frame.
        fx_Parent.parent = null;

        gameController = MonoSingleton<GameController>.Instance;
        camController = CameraController.GetCamController();

        if (CurTrajectory == null)
        {
            CurTrajectory = GetComponent<Trajectory>();
        }
        BounceTrailTimer = new Timer();
        // When the trail timer runs out, the great trail is hidden and can be started again.
        BounceTrailTimer.OnTimeUp += DisablegreatTrail;

        InitBallScaleAnima();
    }

    /// <summary>
    /// Acts only in the Run state and stops the ball in one of two ways: falling below y = -5, or
    /// VELOCITY_STOP_STAY_FRAME counted still frames; both apply the same stop sequence.
    /// </summary>
    private void BallStopMove()
    {
        if (GameController.gameState != GameController.GameState.Run)
        {
            return;
        }

        if (transform.position.y < -5)
        {
            if (!ballRigid.isKinematic)
            {
                ballRigid.velocity = Vector3.zero;
                ballRigid.isKinematic = true;
                MonoSingleton<GameController>.Instance.SetClickBounceDisabled();
                MonoSingleton<GameController>.Instance.ShowFlag(transform.localPosition);
                hasCollisionOthers = false;
                if (CurTrajectory != null)
                {
                    CurTrajectory.Reset();
                }
            }
        }
        else
        {
            if (!ballRigid.isKinematic)
            {
                // A frame counts as still when every velocity axis is within 0.5, or when x and z
                // are unchanged and y moved less than 0.05.
                if (IsVelocityStop())
                {
                    speedStayFrame++;
                }
                else
                {
                    if(IsPosSame())
                    {
                        speedStayFrame++;
                    }
                }
                // Stored after the comparison, so the next frame compares against this frame's
                // position.
                lastPos = transform.localPosition;
                if (speedStayFrame >= VELOCITY_STOP_STAY_FRAME && !ballRigid.isKinematic)
                {
                    ballRigid.velocity = Vector3.zero;
                    ballRigid.isKinematic = true;
                    MonoSingleton<GameController>.Instance.SetClickBounceDisabled();
                    MonoSingleton<GameController>.Instance.ShowFlag(transform.localPosition);
                    hasCollisionOthers = false;
                    if (CurTrajectory != null)
                    {
                        CurTrajectory.Reset();
                    }
                }
            }
            else
            {
                // A kinematic ball is not moving under physics, so the counter starts again from
                // zero for the next throw.
                speedStayFrame = 0;
            }
        }
    }


    private bool IsVelocityStop()
    {
        // Checks each axis separately: (0.4, -0.5, 0.2) counts as stopped, while (0.6, 0, 0) does
        // not.
        if (Mathf.Abs(ballRigid.velocity.x) <= 0.5f && Mathf.Abs(ballRigid.velocity.y) <= 0.5f && Mathf.Abs(ballRigid.velocity.z) <= 0.5f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsPosSame()
    {
        // x and z must match exactly, while y is allowed a drift of under 0.05.
        if (transform.localPosition.x == lastPos.x && transform.localPosition.z == lastPos.z && Mathf.Abs(transform.localPosition.y - lastPos.y) < 0.05f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void UpdateDistanceSlider()
    {
            distanceUIUpdate(transform.localPosition.z);//distanceUIUpdate的用途是更新距离（距离UI就是中心扇形上面的距离）
    }

    /// <summary>
    /// Launch sequence: drag comes from the game speed, the force is read before bounciness is
    /// refreshed, velocity is zeroed so only the swing force acts, and the same force is given to
    /// the trajectory and item-path simulations.
    /// </summary>
    public void SwingTheBall()
    {
        ballRigid.drag = MonoSingleton<GameController>.Instance.GetSpeed();

        Vector3 force = MonoSingleton<GameController>.Instance.swingController.GetForce();
        UpgradeBallProperty();
        ballRigid.isKinematic = false;
        ballRigid.useGravity = true;
        ballRigid.velocity = Vector3.zero;
        ballRigid.AddForce(force);

        CurTrajectory.ScaleTimeToSpeed(ballRigid, force, VELOCITY_STOP_STAY_FRAME);

        if (SingletonUnity<ItemsToolManager>.Exists)
        {
            SingletonUnity<ItemsToolManager>.Instance.SimulateAirItemPath(ballRigid, force);
        }

        // A Perfect swing starts out passing through cars, and the frame counter is cleared so
        // BallChangeToCollision counts from zero.
        if (curEvaluation == EularEvaluation.Perfect)
        {
            startCollisionFrame = 0;
            SetBallCollisionWithCars(false);
        }
        else
        {
            SetBallCollisionWithCars(true);
        }

        if (willShowPerfectTrail)
        {
            UnityVersionUtil.SetActiveRecursive(perfectTrail, true);
        }
        // Click bounces are enabled only after the force is applied; BallStopMove disables them
        // again when the ball stops.
        MonoSingleton<GameController>.Instance.SetClickBounceEnabled();

        ShowBallScaleAnima();
    }

    /// <summary>
    /// Puts the ball back at spawn, unspun and kinematic, with fresh bounciness, both trails
    /// hidden, every stacked car shown again and the ball shrunk to its pre-launch size.
    /// </summary>
    public void ResetBallState()
    {
        transform.localPosition = BALL_GENERATE_POINT;
        fx_Parent.localPosition = BALL_GENERATE_POINT;
        transform.localEulerAngles = Vector3.zero;

        BounCiness_Start = MonoSingleton<GameController>.Instance.GetElastic();
        physicMat.bounciness = BounCiness_Start;
        // The floor material is given the same bounciness as the ball.
        MonoSingleton<GameController>.Instance.road.SetFloorMaterial(BounCiness_Start);
        ballRigid.isKinematic = true;
        UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
        UnityVersionUtil.SetActiveRecursive(greatTrail.gameObject, false);
        hasCollisionOthers = false;
        ResetCars();
        SetBallShowNormal();
    }

    /// <summary>
    /// The physic material is fetched again if it is null; because it is the shared material, every
    /// collider using that asset sees the new bounciness.
    /// </summary>
    public void UpgradeBallProperty()
    {
        BounCiness_Start = MonoSingleton<GameController>.Instance.GetElastic();
        if (physicMat == null)
        {
            physicMat = GetComponent<SphereCollider>().sharedMaterial;
        }
        if (physicMat != null)
        {
            physicMat.bounciness = BounCiness_Start;
        }
        MonoSingleton<GameController>.Instance.road.SetFloorMaterial(BounCiness_Start);
    }

    /// <summary>
    /// Ball IDs start at 1, and values at or above BallCount are clamped to BallCount: ID 3
    /// activates Balls[2] and hides all the others.
    /// </summary>
    public void ChangeBall(int ID)//控制换球后setactive，让不同球显示，将不符合匹配的球隐藏
    {
        if(ID >= UI_Ball.BallCount)
        {
            ID = UI_Ball.BallCount;
        }
        for (int i = 0; i < Balls.Count; i++)
        {
            if (ID == i + 1)
            {
                UnityVersionUtil.SetActiveRecursive(Balls[i].gameObject, true);
            }
            else
            {
                UnityVersionUtil.SetActiveRecursive(Balls[i].gameObject, false);
            }
            
        }
        if (SingletonUnity<PlayerController>.Exists)
        {
            SingletonUnity<PlayerController>.Instance.ChangeBallArm(ID);
        }
        if (QualityManager.WillShowFx)
        {
            // The x-ray material is added only when effects are on, and AddXRayMat does nothing if
            // an outline is already present.
            AddXRayMat(Balls[ID - 1].gameObject);
        }
    }

    public void BallRotateLerp(float r)
    {
        // Mathf.Lerp clamps r to between 0 and 1: r = 0.5 turns the ball to -90 degrees about y,
        // and r = 1 turns it to -180 degrees.
        transform.localEulerAngles = Vector3.up * Mathf.Lerp(0, -180, r);
    }

    /// <summary>
    /// Worked example: elasticity 0.5, RemainBounceTimes 0 and velocity (0, -20, 30) normalize to
    /// (0, -0.555, 0.832); y becomes 0.5, and the result is scaled by 750 * 3 * 2.9 = 6525, giving
    /// a force of about (0, 3262, 5429).
    /// </summary>
    public void ClickBounce(Collision collision)
    {
        if (gameController.willBounceWhileCollision)
        {
            gameController.SetCollision();
            Vector3 newVel = ballRigid.velocity;
            // Only vectors longer than one unit are normalized, so slow velocities keep their
            // smaller length.
            if (newVel.sqrMagnitude > 1)
            {
                newVel.Normalize();
            }
            // SetCollision has already been called when a nearly stopped ball returns here without
            // any force.
            if (IsVelocityStop())
            {
                return;
            }
            newVel.y = MinBounceForce_Y;
            float mutiple = ((MonoSingleton<GameController>.Instance.GetElastic() * 10 - 1) * BounceUpgradeEffect) + 1;

            newVel = newVel * JumpStrength[gameController.RemainBounceTimes] * mutiple * 2.9f;
            
            ballRigid.AddForce(newVel);

            // OnCollisionExit brings no contact point, so that bounce shows no hit effect.
            if (collision.contacts.Length > 0)
            {
                MonoSingleton<FxManager>.Instance.ShowBounce(collision.contacts[0].point, collision.contacts[0].normal);
            }
            FXElastTrail();

            // The mission counter goes up once for each bounce that actually applies a force.
            gameController.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.CLICK_BOUNCE_TIMES, 1);
        }
    }



    private void RayFixedUpdate()
    {
    }

    private void OnBallCollisionBorder(Collision collision)
    {
    }

     #region FX

    /// <summary>
    /// With effects off it hides both trails and returns before storing the evaluation, so
    /// CurEvaluation keeps its earlier value.
    /// </summary>
    public void FxSet(EularEvaluation evaluation)
    {
        if(!QualityManager.WillShowFx)
        {
            UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
            UnityVersionUtil.SetActiveRecursive(greatTrail, false);
            return;
        }

        curEvaluation = evaluation;
        willShowPerfectTrail = false;
        switch (curEvaluation)
        {
            case EularEvaluation.Normal:
                UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
                UnityVersionUtil.SetActiveRecursive(greatTrail, false);
                break;
            case EularEvaluation.Great:
                UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
                UnityVersionUtil.SetActiveRecursive(greatTrail, false);
                break;
            case EularEvaluation.Perfect:
                // The perfect trail is not shown yet; SwingTheBall activates it at launch.
                willShowPerfectTrail = true;
                UnityVersionUtil.SetActiveRecursive(greatTrail, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Repeated bounces while the trail is visible do not restart the timer, so the trail lasts
    /// FXElastTrailTime from the first bounce.
    /// </summary>
    public void FXElastTrail()
    {
        if (QualityManager.WillShowFx && !IsShowFXElastTrail)
        {
            IsShowFXElastTrail = true;
            UnityVersionUtil.SetActiveRecursive(greatTrail, true);
            BounceTrailTimer.SetTimerStart(FXElastTrailTime, true);
        }
    }

    public void DisablegreatTrail()
    {
        IsShowFXElastTrail = false;
        UnityVersionUtil.SetActiveRecursive(greatTrail, false);
    }

    public void UpdateFXElastTrail()
    {
        if (IsShowFXElastTrail)
        {
            // Advanced only through UpdateFxParentPos, so the trail timer runs only in the Run
            // state.
            BounceTrailTimer.TimerUpdate(Time.deltaTime);
        }
    }

    public void UpdateFxParentPos()
    {
        if (GameController.gameState == GameController.GameState.Run)
        {
            fx_Parent.position = ballParent.position;
            UpdateFXElastTrail();
        }
    }

    private void initEffecttimer()
    {
        // These callbacks are assigned with '=', which replaces any earlier handler, unlike the
        // '+=' used for the other timers.
        goldeffecttimer = new Timer();
        goldeffecttimer.OnTimeUp = endEatgold;
        bouncereffecttimer = new Timer();
        bouncereffecttimer.OnTimeUp = endBouncerEffect;
    }

    private void UpdateEffectTimer()
    {
        // Both effect timers advance on every frame, whatever the game state.
        goldeffecttimer.TimerUpdate(Time.deltaTime);
        bouncereffecttimer.TimerUpdate(Time.deltaTime);
    }

    public void PlayEatGoldEffect()
    {
        if (GoldEat != null)
        {
            // Tilts the burst against the camera target's pitch: a pitch of 30 gives an x rotation
            // of -120.
            GoldEat.transform.localRotation = Quaternion.Euler(new Vector3(-90 - MonoSingleton<GameController>.Instance.camController.TargetRota.localEulerAngles.x, -180, 0));
            UnityVersionUtil.SetActiveRecursive(GoldEat.gameObject, true);
            GoldEat.Play();
            // Each pickup restarts the timer, so pickups close together keep the burst visible.
            goldeffecttimer.SetTimerStart(effectGoldduring,true);
		}
    }
    private void endEatgold()
    {
        UnityVersionUtil.SetActiveRecursive(GoldEat.gameObject, false);
    }

    public void PlayBouncerEffect()
    {
        if (BouncerEffect!=null)
        {
            UnityVersionUtil.SetActiveRecursive(BouncerEffect.gameObject, true);
            BouncerEffect.Play();
            bouncereffecttimer.SetTimerStart(effectbouncerduring,true);
        }
    }

    private void endBouncerEffect()
    {
        UnityVersionUtil.SetActiveRecursive(BouncerEffect.gameObject, false);
    }

    #endregion

    #region Bullet_behavior

    private Vector3 XZVel;
    private float XZVelRatio;
    private Vector3 tempVel;
    /// <summary>
    /// Keeps the ball inside the side borders, caps the fall speed at 1000, and makes sure a fast
    /// vertical motion carries at least a matching horizontal speed.
    /// </summary>
    private void LockBallVelocity()
    {
        if (ballRigid.isKinematic)
        {
            return;
        }

        tempVel = ballRigid.velocity;
        
        // Reflects only when the ball is more than one unit outside and still moving outward: x =
        // -562 with vx = -8 becomes vx = 8 at x = -560, inside the trigger margin, so it does not
        // fire again.
        if (ballRigid.position.x < -BORDER_WIDTH - 1f && tempVel.x < 0)
        {
            tempVel.x *= -1;
            ballRigid.velocity = tempVel;
            ballRigid.MovePosition(new Vector3(-BORDER_WIDTH, ballRigid.position.y, ballRigid.position.z));
        }

        if (ballRigid.position.x > BORDER_WIDTH + 1f && tempVel.x > 0)
        {
            tempVel.x *= -1;
            ballRigid.velocity = tempVel;
            ballRigid.MovePosition(new Vector3(BORDER_WIDTH, ballRigid.position.y, ballRigid.position.z));
        }

        if (ballRigid.velocity.y < -1000f)
		{
			TempVelocity = ballRigid.velocity;
            TempVelocity.y = -1000f;
            ballRigid.velocity = TempVelocity;
		}

        // calculate the speed which combine horizontal speed and vertical speed
		// if ball is above ground
		if (!ballRigid.isKinematic)
		{
            XZVel = new Vector3(ballRigid.velocity.x, 0, ballRigid.velocity.z);
            if (ballRigid.velocity.z < 0)
            {
                XZVelRatio = 1f;
            }
            else
            {
                XZVelRatio = 1.2f;
            }
            // Example: velocity (0, -20, 15) has z of 0 or more, so the ratio is 1.2; since 24 >=
            // 15, the horizontal speed becomes 24, giving (0, -20, 24). A zero horizontal velocity
            // stays zero because its normalized vector is zero.
            if (Mathf.Abs(ballRigid.velocity.y) > 10 && Mathf.Abs(ballRigid.velocity.y) * XZVelRatio >= XZVel.magnitude)
            {
                XZVel = XZVel.normalized * Mathf.Abs(ballRigid.velocity.y) * XZVelRatio + ballRigid.velocity.y * Vector3.up;
                ballRigid.velocity = XZVel;
            }
        }
	}

    private void PosChange()
    {
    }

    #endregion

    #region Car behavior

    private void SetBallCollisionWithCars(bool willCollision)
    {
        if (willCollision)
        {
            gameObject.layer = 12;//Ball
            ballTrigger.layer = 0;//default
        }
        else
        {
            gameObject.layer = 19;//noCars
            ballTrigger.layer = 20;//noCars
        }
        // Recorded so BallChangeToCollision stops counting once car collision is back on.
        willCollisionCars = willCollision;
    }

    private bool willCollisionCars = false;
    private GameObject ballTrigger;

    private void InitCarTrigger()
    {

        ballTrigger = transform.Find("Ball_Trigger").gameObject;
        // Subscribed with '+=' and called only from Awake, so the handler is attached once.
        transform.Find("Ball_Trigger").GetComponent<BallTrigger>().OnCarTriggerEnter += OnCarsTriggerEnter;
    }

    private void ResetCars()
    {
        // Pops until the stack is empty, reactivating cars in the reverse of the order they were
        // hidden.
        while (movedCars.Count != 0)
        {
            UnityVersionUtil.SetActiveRecursive(movedCars.Pop().gameObject, true);
        }
    }

    private int startCollisionFrame = 0;

    /// <summary>
    /// A squared speed, so the threshold speed is 4.
    /// </summary>
    private const float COLLISION_START_SPEED_SQR = 16f;

    private Transform car;
    private const string CAR_TAG = "Cars";

    private void OnCarsTriggerEnter(Collider other)
    {
        // A collider tagged as a car is the car itself; otherwise its parent transform is treated
        // as the car.
        if (other.gameObject.CompareTag(CAR_TAG))
        {
            car = other.transform;
        }
        else
        {
            car = other.transform.parent;
        }

        UnityVersionUtil.SetActiveRecursive(car.gameObject, false);
        movedCars.Push(car);

        MonoSingleton<FxManager>.Instance.ShowSmokeFx(car.position);
        MonoSingleton<SoundManager>.Instance.PlayCarDestroyEffect();
        gameController.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.DESTROY_CAR, 1);
    }

    /// <summary>
    /// After a Perfect launch, once the ball has touched something and counted
    /// VELOCITY_STOP_STAY_FRAME frames below speed 4, it collides with cars again and the perfect
    /// trail is hidden.
    /// </summary>
    private void BallChangeToCollision()
    {
        if (hasCollisionOthers && !willCollisionCars)
        {
            if (ballRigid.velocity.sqrMagnitude < COLLISION_START_SPEED_SQR)
            {
                if (ballRigid.velocity.sqrMagnitude < COLLISION_START_SPEED_SQR)
                {
                    startCollisionFrame++;
                }
                else
                {
                    startCollisionFrame = 0;
                }
                if (startCollisionFrame >= VELOCITY_STOP_STAY_FRAME)
                {
                    willCollisionCars = true;
                    SetBallCollisionWithCars(true);
                    UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
                }
            }
        }
    }
    #endregion

    #region Ball Scale Anima

    private float MaxBallScaleTime = 0.5f;
    private Timer BallScaleTimer;
    private void InitBallScaleAnima()
    {
        BallScaleTimer = new Timer();
        BallScaleTimer.OnTimeChange += OnBezierTimerChanged;
    }

    /// <summary>
    /// Mathf.Lerp clamps the ratio: a time of 0.25 gives a ratio of 0.5, a position of (0, -0.04,
    /// 0) and a scale of 0.85.
    /// </summary>
    private void OnBezierTimerChanged(float time)
    {
        float ratio = time / MaxBallScaleTime;
        ballParent.localPosition = Vector3.Lerp(ballnewpos, Vector3.zero, ratio);
        ballParent.localScale = Vector3.Lerp(Vector3.one * scaleratio, Vector3.one, ratio);
    }
    public void SetBallShowEffect(float ratio)
    {

    }
    public void SetBallShowNormal()
    {
        // The same pose as a ratio of 0 in OnBezierTimerChanged, so the next scale animation
        // starts from here.
        ballParent.localPosition = ballnewpos;
        ballParent.localScale = Vector3.one * scaleratio;
    }
    public void ShowBallScaleAnima()
    {
        BallScaleTimer.SetTimerStart(MaxBallScaleTime, true);
    }
    private void BallScaleUpdate()
    {
        BallScaleTimer.TimerUpdate(Time.deltaTime);
    }
    #endregion

    #region Ball Shadow
    List<GameObject> TargetRenderObjList = new List<GameObject>();

    /// <summary>
    /// With effects off it only disables an existing shadow; otherwise it creates the shadow object
    /// from resources or re-enables the existing one, and hands it every ball skin either way.
    /// </summary>
    public void ResetBallShadow()
    {
        if (!QualityManager.WillShowFx)
        {
            if (SingletonUnity<RealTimeShadowBall>.Exists)
            {
                SingletonUnity<RealTimeShadowBall>.Instance.DisableRealTimeShadow();
            }
            return;
        }

        TargetRenderObjList.Clear();
        for (int i = 0; i < Balls.Count; i++)
        {
            TargetRenderObjList.Add(Balls[i].gameObject);
        }
        if (!SingletonUnity<RealTimeShadowBall>.Exists)
        {
            GameObject obj = GameObject.Instantiate(Resources.Load("Items/BallRealTimeShadow")) as GameObject;
            RealTimeShadowBall realShadow = obj.GetComponent<RealTimeShadowBall>();
            realShadow.Reset(TargetRenderObjList);
        }
        else
        {
            SingletonUnity<RealTimeShadowBall>.Instance.EnableRealTimeShadow();
            SingletonUnity<RealTimeShadowBall>.Instance.Reset(TargetRenderObjList);
        }
    }


    /// <summary>
    /// Copies sharedMaterials into an array one slot longer and appends BallXRayMat, so two
    /// materials become three with the outline at index 2; it gives up if any name already contains
    /// "Balloutline".
    /// </summary>
    public void AddXRayMat(GameObject BallObj)
    {
        Material[] xBall = null;
        Renderer xRenderer = null;
        if (BallObj != null)
        {
            xRenderer = BallObj.GetComponent<Renderer>();

            xBall = new Material[xRenderer.sharedMaterials.Length + 1];
            bool willReturn = false;
            for (int i = 0; i < xRenderer.sharedMaterials.Length; i++)
            {
                if (xRenderer.sharedMaterials[i].name.Contains("Balloutline"))
                {
                    willReturn = true;
                    break;
                }
                else
                {
                    xBall[i] = xRenderer.sharedMaterials[i];
                }
            }
            if (willReturn)
            {
                return;
            }
            xBall[xRenderer.sharedMaterials.Length] = BallXRayMat;

            xRenderer.sharedMaterials = xBall;
        }

    }

    /// <summary>
    /// Drops the last material slot, which is where AddXRayMat puts the outline, and leaves a
    /// renderer with a single material unchanged.
    /// </summary>
    public void RemoveXRayMat(GameObject BallObj)
    {
        Material[] xBall = null;
        Renderer xRenderer = null;
        if (BallObj != null)
        {
            xRenderer = BallObj.GetComponent<Renderer>();
            if (xRenderer.materials.Length > 1)
            {
                xBall = new Material[xRenderer.materials.Length - 1];

                for (int i = 0; i < xBall.Length; i++)
                {
                    xBall[i] = xRenderer.materials[i];
                }
                xRenderer.materials = xBall;
            }
        }
    }

    #endregion

    private float curBouncerVal = 1.0f;
    private float BouncerAngle = 45f;
    private float BouncerStrength = 2000f;
    /// <summary>
    /// At a 45-degree angle the direction normalizes to (0, 0.707, 0.707), and scaling by 2000 * 1
    /// * 3.92 = 7840 gives about (0, 5544, 5544); a falling ball first has its y speed reflected
    /// and scaled by BounCiness_Start.
    /// </summary>
    public void DoBouncerJump()
    {
        MonoSingleton<SoundManager>.Instance.PlayBouncerEffect();
        Vector3 normal = new Vector3(0, BouncerAngle / 90f, 1 - (BouncerAngle / 90f));
        Vector3 forcevec = normal.normalized * BouncerStrength * curBouncerVal * 3.92f;
        Vector3 velo;
        if (ballRigid.velocity.y < 0)
        {
            velo = ballRigid.velocity;
            velo.y = velo.y * (-1.0f * BounCiness_Start);
            ballRigid.velocity = velo;
        }
        ballRigid.AddForce(forcevec);

        //effect
        PlayBouncerEffect();
    }

    public void DoRoadBoardJump()
    {
        Vector3 velo;
        velo = ballRigid.velocity;
        if (velo.y < 0)
        {
            
            velo.y = (velo.y) * (-1f * BounCiness_Start);
            ballRigid.velocity = velo;
        }
        Vector3 normal = Vector3.up;

        // Uses the speed after any reflection, clamped to between 0 and 200: a speed of 100 gives
        // 3.3, so the normal path adds an upward force of 750 * 3.3 * 2.9 = 7177.5.
        float BounceEffect = Mathf.Lerp(1.1f, 5.5f, Mathf.InverseLerp(0, 200, velo.magnitude));

        if (GameSettingManager.IsGameTestFlag)
            normal = normal * JumpStrength[0] * BounceEffect * SingletonUnity<GameSettingManager>.Instance.ElasticClick;
        else
            normal = normal * JumpStrength[0] * BounceEffect * 2.9f;
         
        ballRigid.AddForce(normal);
    }

}

/// <summary>
/// Forwards every trigger entry on its object to OnCarTriggerEnter without a null check, so the
/// Ball has to subscribe in Awake before any trigger fires.
/// </summary>
public class BallTrigger: MonoBehaviour
{
    public delegate void Void_Collider_Delegate(Collider other);
    public Void_Collider_Delegate OnCarTriggerEnter;

    private void OnTriggerEnter(Collider other)
    {
        OnCarTriggerEnter(other);
    }
}
