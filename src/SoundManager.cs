/*
 * Singleton that plays one-shot sound effects and fades background music, gated by the sound
 * settings in PlayerPrefsManager. Awake reads both settings. ChangeBgmState and
 * ChangeSoundEffectState save a new choice, while FadeBgmState only changes the in-memory flag.
 * Each music change restarts one coroutine that ramps the Bgm volume toward 1 or 0.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoSingleton<SoundManager>
{
    const float MAX_BGM_VALUE = 1f;
    bool isBGMOn = false;
    [SerializeField] AudioSource Bgm;                   // Calfskin - AudioJungle - 320kbps
    [SerializeField] AudioSource Button;                // Button_sound
    [SerializeField] AudioSource Finish;                // Game_Over_sound
    [SerializeField] AudioSource Gold;                  // Gold_Coin_sound
    [SerializeField] AudioSource Hit;                   // Hit_sound
    [SerializeField] AudioSource Unlock;                // 车辆解锁
    [SerializeField] AudioSource Upgrade;               // 车辆升级音效
    [SerializeField] AudioSource Upspring;              // 弹跳
    [SerializeField] AudioSource Perfect;               // perfect
    [SerializeField] AudioSource CarDestroy;            // 第二与第三次飞行器摧毁

    [SerializeField] AudioSource Bouncer;             // bouncer
    [SerializeField] AudioSource GoldGet;             // 金币获得
    [SerializeField] AudioSource NewRecord;             // 破除记录


    bool isEffectOn = false;
    protected override void Awake()
    {
        base.Awake();
        playTime = 0;
        Init();
    }

    protected override void Init()
    {
        // Without effects quality, both settings are switched off and saved before they are read,
        // which overrides the player's choice.
        if (!QualityManager.WillShowFx)
        {
            PlayerPrefsManager.IsBGMOn = false;
            PlayerPrefsManager.IsSounEffectOn = false;
        }

        isEffectOn = PlayerPrefsManager.IsSounEffectOn;
        isBGMOn = PlayerPrefsManager.IsBGMOn;
    }

    public void InitBgm()
    {
        if (isBGMOn)
        {
            // Started by name, so that the StopCoroutine calls by name can cancel it.
            StartCoroutine("IEChangeBgmState");
        }
        else
        {
            UnityVersionUtil.SetActiveRecursive(Bgm.gameObject, false);
        }
    }

	public void ChangeBgmState(bool isOn)
	{
		// Saves the choice, then replaces any running fade with one toward the new state.
		PlayerPrefsManager.IsBGMOn = isOn;
		isBGMOn = isOn;
		StopCoroutine("IEChangeBgmState");
		StartCoroutine("IEChangeBgmState");
	}

	public void FadeBgmState(bool isOn)
	{
		// Does nothing while the saved setting is off, and never saves the temporary state.
		if (!PlayerPrefsManager.IsBGMOn)
		{
			return;
		}
        isBGMOn = isOn;
        StopCoroutine("IEChangeBgmState");
        StartCoroutine("IEChangeBgmState");
    }

    IEnumerator IEChangeBgmState()
    {
        float offsetValue;
        // Volume moves 0.5 per second from its current value, so a full fade from 0 to 1 takes 2
        // seconds. Fading out deactivates Bgm once the volume reaches 0.
        offsetValue = isBGMOn ? 0.5f : -0.5f;

        if (isBGMOn)
        {
            if (!UnityVersionUtil.IsActive(Bgm.gameObject))
            {
                UnityVersionUtil.SetActiveRecursive(Bgm.gameObject, true);
            }
        }

        float curValue;
        while (true)
        {
            curValue = Bgm.volume;
            curValue += offsetValue * Time.deltaTime;

            if (isBGMOn)
            {
                if (curValue >= MAX_BGM_VALUE)
                {
                    Bgm.volume = MAX_BGM_VALUE;
                    yield break;
                }
                Bgm.volume = curValue;
            }
            else
            {
                if (curValue <= 0)
                {
                    Bgm.volume = 0;
					UnityVersionUtil.SetActiveRecursive(Bgm.gameObject, false);
                    yield break;
                }
                Bgm.volume = curValue;
            }
            // Waits one frame before the next step.
            yield return 0;
        }
    }

	public void ChangeSoundEffectState(bool isOn)
    {
        PlayerPrefsManager.IsSounEffectOn = isOn;
        isEffectOn = isOn;
    }

    public void PlayButtonEffect()
    {
        // Effects that check isPlaying are skipped while they are already sounding; the others
        // restart from the beginning on each call.
        if (isEffectOn && !Button.isPlaying)
        {
            Button.Play();
        }
    }

    public void PlayGameFinishEffect()
    {
        if (isEffectOn && !Finish.isPlaying)
        {
            Finish.Play();
        }
    }

    public void PlayGoldEffect()
    {
        if (isEffectOn && !Gold.isPlaying)
        {
            Gold.Play();
        }
    }

    public void PlayHitEffect()
    {
        if (isEffectOn && !Hit.isPlaying)
        {
            Hit.Play();
        }
    }

    public void PlayUnlockEffect()
    {
        if (isEffectOn && !Unlock.isPlaying)
        {
            Unlock.Play();
        }
    }

    public void PlayUpgradeEffect()
    {
        if (isEffectOn)
        {
            Upgrade.Play();
        }
    }

    public void PlayBouncerEffect()
    {
        // Bouncer, GoldGet, Perfect, Upspring, CarDestroy and NewRecord are null-checked, so these
        // may be left unassigned.
        if (isEffectOn && Bouncer != null)
        {
            Bouncer.Play();
        }
    }

    public void PlayGetGoldEffect()
    {
        if (isEffectOn && GoldGet != null)
        {
            GoldGet.Play();
        }
    }

    float playTime;
    public void PlayUpspringEffect(float volume = 1)
    {
        if (isEffectOn && Upspring != null && !Upspring.isPlaying)
        {
            // Calls within 0.5 seconds of the last played one are dropped, and the volume is
            // capped at 1 but has no lower bound.
            if (Time.time - playTime < 0.5f)
                return;

            playTime = Time.time;
            Upspring.Play();
            if (volume > 1)
            {
                volume = 1;
            }
            Upspring.volume = volume;
        }
    }

    public void PlayPerfectEffect()
    {
        if (isEffectOn && Perfect != null)
        {
            Perfect.Play();
        }
    }

    public void PlayCarDestroyEffect()
    {
        if (isEffectOn && CarDestroy != null && !CarDestroy.isPlaying)
        {
            CarDestroy.Play();
        }
    }

    public void PlayBestRecord()
    {
        if (isEffectOn && NewRecord != null)
        {
            NewRecord.Play();
        }
    }
}
