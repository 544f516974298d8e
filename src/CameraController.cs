/*
 * Moves the camera rig, which carries the main camera as a child. While aiming it stands at
 * NormalView, behind the player; each panel moves it to its own view and back. After the hit it
 * turns to follow the ball: TargetRota stands on the ball, pitched by its height, and the rig turns
 * toward TargetRota's rotation while keeping GameSettingManager's TargetOffset from the ball.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// The turn from the aim view to the follow view takes this long, in physics time.
    /// </summary>
    const float ROTATE_TIME = 1f;
    const float VIEW_LERP_SPEED = 5f;
    /// <summary>
    /// The slow moment lasts until the launch, where Trajectory sets the flight's time scale.
    /// </summary>
    const float CAMERA_TIME_SCALE = 0.5f;

    static CameraController instance;

    public Transform TargetRota;
    public Transform NormalView;
    public Transform BallView;
    public Transform MissionView;
    public Transform PlayerView;

    public event Void_Float_Delegate OnCameraRotate;
    public bool IsNormalCamera { get; private set; }

    private Transform camTra;
    private Transform curView;
    private bool isFollow;
    private float rotateTime;
    private Vector3 startPos;
    private Quaternion startRota;

    public static CameraController GetCamController()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        camTra = GetComponentInChildren<Camera>().transform;
        SetView(NormalView);
    }

    void Update()
    {
        if (!isFollow)
        {
            transform.position = Vector3.Lerp(transform.position, curView.position, VIEW_LERP_SPEED * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, curView.rotation, VIEW_LERP_SPEED * Time.deltaTime);
        }
    }

    public void CameraFixedUpdate()
    {
        if (!isFollow)
        {
            return;
        }
        GameSettingManager setting = SingletonUnity<GameSettingManager>.Instance;
        Ball ball = MonoSingleton<GameController>.Instance.ball;

        float EularRatio = Mathf.InverseLerp(setting.MIN_HEIGHT_LERP, setting.MAX_HEIGHT_LERP, ball.CamFollowPoint.position.y);
        TargetRota.position = ball.CamFollowPoint.position;
        TargetRota.localEulerAngles = Vector3.right * Mathf.Lerp(setting.MIN_EULAR_X, setting.MAX_EULAR_X, EularRatio);

        if (rotateTime < ROTATE_TIME)
        {
            rotateTime += Time.fixedDeltaTime;
            float ratio = Mathf.Clamp01(rotateTime / ROTATE_TIME);
            transform.position = Vector3.Lerp(startPos, TargetRota.position + TargetRota.TransformDirection(setting.TargetOffset), ratio);
            transform.rotation = Quaternion.Slerp(startRota, TargetRota.rotation, ratio);
            if (OnCameraRotate != null)
            {
                OnCameraRotate(ratio);
            }
        }
        else
        {
            // The rig turns toward TargetRota tightly while the ball climbs or falls fast, and
            // loosely near the top of its arc, always keeping TargetOffset from the ball.
            float factor = Mathf.Lerp(setting.MIN_LERP_FACTOR, setting.MAX_LERP_FACTOR,
                Mathf.InverseLerp(setting.MIN_HEIGHT_LERP_SPEED, setting.MAX_HEIGHT_LERP_SPEED, Mathf.Abs(ball.velocity.y)));
            transform.rotation = Quaternion.Slerp(transform.rotation, TargetRota.rotation, factor);
            transform.position = TargetRota.position + transform.TransformDirection(setting.TargetOffset);
        }

        MonoSingleton<GameController>.Instance.road.BestObj.UpdatePos(EularRatio);
    }

    public void ChangeCameraViewToFollow()
    {
        isFollow = true;
        IsNormalCamera = false;
        rotateTime = 0;
        startPos = transform.position;
        startRota = transform.rotation;
    }

    /// <summary>
    /// Back behind the player at once, ready to aim.
    /// </summary>
    public void ResetCamera()
    {
        isFollow = false;
        SetView(NormalView);
        transform.position = NormalView.position;
        transform.rotation = NormalView.rotation;
    }

    public void ShowShakeTween()
    {
        camTra.DOShakePosition(0.5f, 0.3f, 15, 90, false, true);
    }

    public void StartCameraTime()
    {
        Time.timeScale = CAMERA_TIME_SCALE;
    }

    public void SetBallFeature()
    {
        SetView(BallView);
    }

    public void SetBallNormal()
    {
        SetView(NormalView);
    }

    public void SetMissionFeature()
    {
        SetView(MissionView);
    }

    public void SetMissionNormal()
    {
        SetView(NormalView);
    }

    public void SetPlayerFeature()
    {
        SetView(PlayerView);
    }

    public void SetPlayerNormal()
    {
        SetView(NormalView);
    }

    /// <summary>
    /// Update eases the rig to the view; only the aim view takes swings.
    /// </summary>
    void SetView(Transform view)
    {
        curView = view;
        IsNormalCamera = view == NormalView;
    }
}
