/*
 * Runs three one-time tutorial steps (swing, click reward, upgrade), each gated by a PlayerPrefs
 * flag. Each show method sets gameState to Guide, turns off the back listener and disables other
 * panels, then places a finger pointer and a fading hint label. The matching done method clears
 * and saves the flag, hides the overlay and restores the back listener and panels. The upgrade
 * step runs only after the swing step is done. It also moves the strength upgrade button under
 * this object so it sits inside the guide's hierarchy, and moves it back when the step finishes.
 */
using UnityEngine;

public class UI_Guide : UI_Base
{
    private const string GUIDE_SWING_TEXT = "tap to hit";
    private const string GUIDE_CLICK_TEXT = "tap to earn coins";
    private const string GUIDE_UPGRADE_TEXT = "tap to upgrade";

    private GameObject FingerUI;
    private TweenAlpha maskTween;
    public UILabel guide_Label;
    private TweenAlpha labelTweenAlpha;

    private Transform lastParent;
    /// <summary>
    /// lastParent and changeTrans remember the moved button and its original parent.
    /// ChangePanelToGuide sets them and BackToNormalParent reads them.
    /// </summary>
    private Transform changeTrans;//改变了父对象的对象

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
        // With no guide pending the object is destroyed. Destroy takes effect at the end of the
        // frame, so the lookups below still run.
        if (!CheckWillShowGuide())
        {
            Destroy(gameObject);
        }

        FingerUI = transform.Find("FingerPoint").gameObject;
        maskTween = transform.Find("Mask_Sprite").GetComponent<TweenAlpha>();
        guide_Label = transform.Find("Guide_Label").GetComponent<UILabel>();
        labelTweenAlpha = guide_Label.GetComponent<TweenAlpha>();

    }
    //检查是否应该出现引导
    private bool CheckWillShowGuide()
    {
        if (PlayerPrefsManager.Guide_Click_Reward || PlayerPrefsManager.Guide_Swing || PlayerPrefsManager.Guide_Upgrade)
        {
            return true;
        }
        return false;
    }
    private void ShowGuideLabel(string text)
    {
        NGUITools.SetActive(guide_Label.gameObject, true);
        guide_Label.text = text;

        labelTweenAlpha.PlayFowardFromBeginning();
    }
    private void ShowFinger(Vector3 pos)
    {
		UnityVersionUtil.SetActiveRecursive(FingerUI,true);
        FingerUI.transform.localPosition = pos;
    }
    private void ShowMask()
    {

        NGUITools.SetActive(maskTween.gameObject, true);
        maskTween.PlayFowardFromBeginning();
    }
    private void HideMaks()
    {
        NGUITools.SetActive(maskTween.gameObject, true);
        NGUITools.SetActive(maskTween.gameObject, false);
    }
    private void ChangePanelToGuide(Transform target)
    {
        changeTrans = target;
        lastParent = target.parent;
        // Assigning parent keeps world position, so the button stays where it is on screen while
        // its localPosition becomes relative to the guide.
        target.parent = transform;
        UpdateNgui(target);
    }
    //改变指引引导父对象区域，而改变引导父对象后，对应层级关系要改变, 即Panel刷新
    private void BackToNormalParent()
    {
        changeTrans.parent = lastParent;
        UpdateNgui(changeTrans);
    }
    private void UpdateNgui(Transform target)
    {
        // ParentHasChanged lets each NGUI widget under the moved transform re-resolve its panel
        // after the move.
        UIWidget[] widgets = target.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
            widget.ParentHasChanged();
    }
    //SwingBallUI
    public void SwingGuideShow()
    {
        if (!PlayerPrefsManager.Guide_Swing)
            return;
        // OnSwingGuideDone restores the back listener and panels but does not change gameState.
        GameController.gameState = GameController.GameState.Guide;
        NGUITools.SetActive(gameObject, true);
        ShowFinger(new Vector3(0, 50, 0));
        ShowGuideLabel(GUIDE_SWING_TEXT);
        HideMaks();
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);

        MonoSingleton<UIManager>.Instance.ui_Upgrade.HideAllPage();

        MyFlurry.GuideShowSwing();
    }
    public void OnSwingGuideDone()
    {
        if (PlayerPrefsManager.Guide_Swing)
        {
            PlayerPrefsManager.Guide_Swing = false;
            PlayerPrefs.Save();
			UnityVersionUtil.SetActiveRecursive(gameObject,false);
            MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();

            MyFlurry.GuideDoneSwing();
        }
    }
    //ClickGoldBallUI
    public void ClickGoldGuideShow()
    {
        if (!PlayerPrefsManager.Guide_Click_Reward)
            return;
        // Invoke runs on scaled time. The 0.5 s delay passes before ShowClickGuide itself sets
        // timeScale to 0.
        Invoke("ShowClickGuide", 0.5f);
    }
    private void ShowClickGuide()
    {
        MonoSingleton<GameController>.Instance.ball.UpdateFxParentPos();
        GameController.gameState = GameController.GameState.Guide;
        NGUITools.SetActive(gameObject, true);
        ShowFinger(new Vector3(0, 50, 0));
        ShowGuideLabel(GUIDE_CLICK_TEXT);
        HideMaks();
        // Freezes gameplay until OnClickGuideDone sets timeScale back to 1.
        Time.timeScale = 0;
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);
        //Guide need change upgrade page to basic.
        MonoSingleton<UIManager>.Instance.ui_Upgrade.ChangePage(UI_Upgrade.STRENGTH_INDEX);

        MyFlurry.GuideShowClick();
    }

    public void OnClickGuideDone()
    {
        // The state check ignores calls made while no guide is on screen, for example before the
        // delayed ShowClickGuide has run.
        if (PlayerPrefsManager.Guide_Click_Reward && GameController.gameState == GameController.GameState.Guide)
        {
            PlayerPrefsManager.Guide_Click_Reward = false;
            PlayerPrefs.Save();
			UnityVersionUtil.SetActiveRecursive(gameObject,false);
            MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();
            Time.timeScale = 1;
            GameController.gameState = GameController.GameState.Run;
            MyFlurry.GuideDoneClick();
        }
    }
    //UpgradeUI
    public void ShowUpgradeGuide()
    {
        // The upgrade step waits until the swing step has been completed.
        if (PlayerPrefsManager.Guide_Swing)
            return;
        if (!PlayerPrefsManager.Guide_Upgrade)
            return;
        guide_Label.text = string.Empty;
        GameController.gameState = GameController.GameState.Guide;
        NGUITools.SetActive(gameObject, true);
        // This step uses the mask instead of the finger; the finger is placed later in
        // ShowHighLightAndFinger.
        NGUITools.SetActive(FingerUI.gameObject, false);
        ShowMask();
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.Upgrade);

        MyFlurry.GuideShowUpgrade();
        MonoSingleton<UIManager>.Instance.ui_Upgrade.ChangePage(UI_Upgrade.STRENGTH_INDEX);
        // The label, highlight and finger appear 0.5 s later, after the strength page has been
        // selected.
        Invoke("ShowHighLightAndFinger", 0.5f);
    }
    public void ShowHighLightAndFinger()
    {
        ShowGuideLabel(GUIDE_UPGRADE_TEXT);
        ChangePanelToGuide(MonoSingleton<UIManager>.Instance.ui_Upgrade.UpgradePages[UI_Upgrade.STRENGTH_INDEX].BtnSp.transform);
        // Read after the reparent above, so this localPosition is in the guide's space. FingerUI,
        // a direct child of the guide, uses the same space.
        ShowFinger(MonoSingleton<UIManager>.Instance.ui_Upgrade.UpgradePages[UI_Upgrade.STRENGTH_INDEX].BtnSp.transform.localPosition);
    }

    public void OnUpgradeGuideDone()
    {
        if (PlayerPrefsManager.Guide_Upgrade)
        {
            PlayerPrefsManager.Guide_Upgrade = false;
            PlayerPrefs.Save();
            GameController.gameState = GameController.GameState.Normal;
            // Needs changeTrans from ChangePanelToGuide, which runs in the delayed
            // ShowHighLightAndFinger.
            BackToNormalParent();
			UnityVersionUtil.SetActiveRecursive(gameObject,false);
            MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();

            MyFlurry.GuideDoneUpgrade();
            MonoSingleton<GameController>.Instance.UnlockBall();
        }
    }
}
