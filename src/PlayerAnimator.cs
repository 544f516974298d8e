/*
 * Plays the player's swing on the legacy Animation component, then returns it to idle, showing the
 * hit and power particles only when quality allows. SwingMethod must run first, because it stores
 * the evaluation and swing speed that OnSwingMethodCalled and OnAnimationSpeedChange read later. A
 * Perfect hit pauses the swing for a moment before OnSwingAnimationDone is raised. Other hits
 * raise it at once.
 */
using UnityEngine;

/// <summary>
/// 玩家动画状态机/各种state
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
    [SerializeField]
    ParticleSystem hitFx;
    [SerializeField]
    ParticleSystem powerFx;

    Animation m_animation;

    private const float NORMAL_SWING_SPEED = 1.1f;
    private const float PERFECT_SWING_SPEED = 1f;

    /// <summary>
    /// SwingMethod sets this, and OnSwingMethodCalled reads it to decide whether the slow-motion
    /// pause runs.
    /// </summary>
    private EularEvaluation evaluation;

    /// <summary>
    /// This is raised without a null check, so a subscriber must be attached before a swing reaches
    /// the hit.
    /// </summary>
    public event Void_None_Delegate OnSwingAnimationDone;

    /// <summary>
    /// True only during a Perfect swing, so other swings ignore speed changes and keep their fixed
    /// speed.
    /// </summary>
    private bool isFeaturePlaying;

    private void Awake()
    {
        Init();
    }

    void Init()
    {
        m_animation = animation;
    }

    void OnSwingMethodCalled()
    {
        if (QualityManager.WillShowFx)
        {
            UnityVersionUtil.SetActiveRecursive(hitFx.gameObject, true);
            hitFx.Play();
        }

        if (powerFx.isPlaying)
            powerFx.Stop();
        
        MonoSingleton<SoundManager>.Instance.PlayHitEffect();

        if (evaluation == EularEvaluation.Perfect)
        {
            //播放mpbd音效
            MonoSingleton<SoundManager>.Instance.PlayPerfectEffect();
            MonoSingleton<GameController>.Instance.camController.ShowShakeTween();
            MonoSingleton<FxManager>.Instance.PlayHitCamera();
            // A speed of 0.05 nearly freezes the pose. DelayGolfFly restores speed 1 after 0.1 s
            // and only then raises the event.
            m_animation["Swing"].speed = 0.05f;
            Invoke("DelayGolfFly", 0.1f);
        }
        else
        {
            OnSwingAnimationDone();
        }
    }
    void DelayGolfFly()
    {
        m_animation["Swing"].speed = PERFECT_SWING_SPEED;
        OnSwingAnimationDone();
    }

    public void SwingMethod(EularEvaluation evaluation)
    {
        this.evaluation = evaluation;
        // Values other than these three leave both the speed and the flag as they were.
        switch (evaluation)
        {
            case EularEvaluation.Normal:
            case EularEvaluation.Great:
                m_animation["Swing"].speed = NORMAL_SWING_SPEED;
                isFeaturePlaying = false;
                break;
            case EularEvaluation.Perfect:
                m_animation["Swing"].speed = PERFECT_SWING_SPEED;
                isFeaturePlaying = true;
                break;
            default:
                break;
        }
        m_animation.CrossFade("Swing");


        MonoSingleton<SoundManager>.Instance.FadeBgmState(false);
    }

    void OnAnimationSpeedChange(float speed)
    {
        if (!isFeaturePlaying)
            return;

        m_animation["Swing"].speed = speed;

        if (QualityManager.WillShowFx)
        {
            UnityVersionUtil.SetActiveRecursive(powerFx.gameObject, true);
            powerFx.Play();
            // Only slowdowns below half speed start the camera time effect, and only when effects
            // are shown.
            if (speed < 0.5f)
            {
                MonoSingleton<GameController>.Instance.camController.StartCameraTime();
            }
        }
    }

    public void PlayIdelAnimation()
    {
        m_animation.Play("standby_2");
        // Hides both particle objects; the next hit or power change turns them on again.
        UnityVersionUtil.SetActiveRecursive(hitFx.gameObject, false);
        UnityVersionUtil.SetActiveRecursive(powerFx.gameObject, false);
    }

    public void PlayIdelUIAnima()
    {
        m_animation.CrossFade("idle");
    }

    public void PlayCrossIdelAnima()
    {
        m_animation.CrossFade("standby_2");
    }
}
