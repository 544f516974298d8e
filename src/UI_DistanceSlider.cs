/*
 * Drives a distance progress bar that shows both the current run distance and the best stored
 * distance as fractions of the unlock distance fetched from GameController. ResetUI must run first
 * each round: it fetches the unlock distance that later divisions use, places the record marker,
 * zeroes the current bar and slides the bar out of view. During play, UpdateDistanceSlider moves
 * the current bar and dims the record marker when the two bars nearly overlap. SliderShow and
 * SliderHide swap visibility between this bar and the mission and character buttons.
 */
using UnityEngine;

public class UI_DistanceSlider : UI_Normal
{
    private const float OFFSET_ALPHA_DOWN = 0.11f;
    private const float OFFSET_ALPHA_UP = -0.054f;
    private const float ALPHA_VALUE = 0.5f;

    public UISlider curDistanceSlider;
    public UISlider recordSlider;
    public UILabel curDisLabel;
    public UILabel recordLabel;
    public UILabel unlockLabel;
    /// <summary>
    /// Denominator for both bars. Only SetUnlockLabel sets it, so that call must come before
    /// SetRecordSlider and SetCurSlider.
    /// </summary>
    private int sliderMaxValue;
    public UIWidget recordThumbParent;
    /// <summary>
    /// Toggles between 0 and 1, so curDisLabel text is rebuilt on every second SetCurSlider call
    /// while the bar itself moves on every call.
    /// </summary>
    private int updateSliderFrame;
    public TweenPosition posTween;
    public UILabel DistanceLabel;
    public TweenPosition BallPosAnima;

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.None;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Init()
    {
    }
    //解锁距离
    private void SetUnlockLabel()
    {
        sliderMaxValue = MonoSingleton<GameController>.Instance.UpdateUnlockDistance();
        unlockLabel.text = sliderMaxValue.ToString() + "m";
    }
    //最远记录
    private void SetRecordSlider()
    {
        int maxDistance = PlayerPrefsManager.MaxDistance;
        // With no record yet the marker is hidden, but its slider value and label are still set,
        // to 0 and "0m".
        if (maxDistance == 0)
        {
            UnityVersionUtil.SetActiveRecursive(recordThumbParent.gameObject, false);
        }
        else
        {
            UnityVersionUtil.SetActiveRecursive(recordThumbParent.gameObject, true);
        }
        // Example: a record of 200 with an unlock distance of 500 puts the marker at 0.4.
        recordSlider.value = (float)maxDistance / sliderMaxValue;
        recordLabel.text = maxDistance.ToString() + "m";
        recordThumbParent.alpha = 1f;
    }
    //当前距离，文字每两帧刷新一次
    private void SetCurSlider(float distance)
    {
        curDistanceSlider.value = distance / sliderMaxValue;
        // Past 98% of the bar the distance label is switched off. It is only toggled when its
        // state has to change.
        if (curDistanceSlider.value > 0.98f)
        {
            if (DistanceLabel.enabled)
                DistanceLabel.enabled = false;
        }
        else if (!DistanceLabel.enabled)
        {
            DistanceLabel.enabled = true;
        }

        if (updateSliderFrame == 1)
        {
            // The distance is truncated, not rounded, so 12.9 shows as "12m".
            curDisLabel.text = ((int)distance).ToString() + "m";
            updateSliderFrame = 0;
        }
        else
        {
            updateSliderFrame++;
        }
    }

    public override void ResetUI()
    {
        SetUnlockLabel();
        SetRecordSlider();
        // Resets the bar to zero. Because of the frame toggle, the label text may keep its
        // previous value until the next update.
        SetCurSlider(0f);
        SliderHide();
    }

    public void UpdateDistanceSlider(float distance)
    {
        SetCurSlider(distance);
        SetRecorderAlpha();
    }
    //当前进度接近记录时，记录标记半透明
    private void SetRecorderAlpha()
    {
        float offset = curDistanceSlider.value - recordSlider.value;
        // The overlap window is lopsided. A current value of 0.45 against a record of 0.40 gives
        // 0.05, which dims the marker. A current value of 0.33 against 0.40 gives -0.07, which
        // leaves it opaque.
        if (OFFSET_ALPHA_UP < offset && offset < OFFSET_ALPHA_DOWN)
        {
            recordThumbParent.alpha = ALPHA_VALUE;
        }
        else
        {
            recordThumbParent.alpha = 1f;
        }
    }

    public void SliderShow()
    {
        posTween.PlayReverse();
        BallPosAnima.ResetToBeginning();
        BallPosAnima.PlayForward();
        MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide();
        MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnHide();
    }

    public void SliderHide()
    {
        posTween.ResetToBeginning();
        posTween.PlayForward();
        BallPosAnima.PlayReverse();
        MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow();
        MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnShow();
    }
}
