/*
 * Runs the gift popup. PopupShow activates and fades it in, then sets the double button according
 * to whether an ad is ready. The normal button grants the gift value; the double button plays an
 * ad and, on success, grants twice that value. Both reward paths record the claim with
 * giftShowServiceTime, refresh gold, upgrade and gift-button displays, and one second later play
 * the show tweens in reverse. When the background fade finishes in reverse, the popup deactivates
 * and the other panels are restored.
 */
using UnityEngine;

public class UI_Gift : UI_Popup
{
    public TweenAlpha backAlpha;
    public TweenScale scaleTween;
    public GameObject normalButton;
    public GameObject doubleButton;
    public UILabel goldLabel;
    public TweenScale labelTween;
    public UISprite doubleBackSprite;
    public Transform goldTrans;
    /// <summary>
    /// Set through SetServiceTime before the popup is used. Both reward handlers pass it to
    /// GameController.UpdateGiftInfoAfterGet.
    /// </summary>
    public long giftShowServiceTime;

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Gift;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        RegisterEvent();
    }

    protected override void Init()
    {
        scaleTween.animationCurve = UICurve.GetCurve.uppperMenu;
        // Closing depends on this callback: DelayHidePanel reverses backAlpha, and the end of that
        // reverse run hides the popup.
        backAlpha.SetOnFinished(OnBackAlphaPlayFinished);
    }
    //注册事件
    private void RegisterEvent()
    {
        //添加按钮监听
        UIEventListener.Get(normalButton).RegisterButtonMethod(OnNormalButtonClicked, uiType, true);
        UIEventListener.Get(doubleButton).RegisterButtonMethod(OnDoubleButtonClicked, uiType, true);
    }
    //普通按钮点击事件
    private void OnNormalButtonClicked(GameObject button)
    {
        // Adds the base gift value to stored gold before any display is refreshed, so the counter
        // animates toward the new total.
        PlayerPrefsManager.Gold += GameController.Instance.GiftValue;
        GameController.Instance.UpdateGiftInfoAfterGet(giftShowServiceTime);

        MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1);
        MonoSingleton<FxManager>.Instance.NormalGoldFxShow();

        MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
        // This is a second ShowPopupDisabledOtherPanel call on top of the one made in PopupShow.
        // OnBackAlphaPlayFinished makes two HidePopupEnabledOtherPanel calls.
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);
        MonoSingleton<GameController>.Instance.UpdateGiftButtonState();

        // One second later the scale and alpha tweens run in reverse.
        Invoke("DelayHidePanel", 1);
    }
    private void DelayHidePanel()
    {
        scaleTween.PlayReverseFromBeginning();
        backAlpha.PlayReverseFromBeginning();
    }
    private void OnBackAlphaPlayFinished()
    {
        // The same callback also fires after the forward fade-in; only the reverse run closes the
        // popup.
        if (backAlpha.direction == AnimationOrTween.Direction.Reverse)
        {
			UnityVersionUtil.SetActiveRecursive(gameObject,false);
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();
        }
    }
    //双倍按钮点击事件
    private void OnDoubleButtonClicked(GameObject button)
    {
        Debug.Log("dev--UI_Gift--OnDoubleButtonClicked");
        // When no ad is ready nothing happens. SetDoubleButtonState has also disabled the button's
        // collider in that case.
        if (Platform.Instance.IsUnityAdsReady)
        {	Platform.Instance.OnUnityAdsFinished = new Void_Bool_Delegate(OnUnityAdsFinished);
			// The handler is stored on Platform, and the completion lambda given here calls it
			// with true.
			Platform.Instance.ShowUnityAds(()=>Platform.Instance.OnUnityAdsFinished(true));
            MyFlurry.UnityAdsDoubleTimeGift();
        }
    }
    //当广告播放结束（广告观看完毕／广告未观看完毕）回调，并实现相应逻辑
    private void OnUnityAdsFinished(bool isSuccess)
    {
        if (isSuccess)
        {
            // Example: a GiftValue of 50 adds 100 gold, and the label shows that amount with a pop
            // tween.
            int goldValue = GameController.Instance.GiftValue * 2;
            PlayerPrefsManager.Gold += goldValue;
            GameController.Instance.UpdateGiftInfoAfterGet(giftShowServiceTime);

            SetGoldValue(goldValue);
            labelTween.PlayFowardFromBeginning();

            MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1);
            MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
            MonoSingleton<FxManager>.Instance.DoubleGoldFxShow();
            MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);
            // Ad readiness is reported again after playback on both outcomes. On failure the popup
            // stays open.
            Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
            MonoSingleton<GameController>.Instance.UpdateGiftButtonState();
            Invoke("DelayHidePanel", 1);
        }
        else
        {
            Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
        }

    }

    public override void ResetUI()
    {
        base.ResetUI();
    }

    public override void PopupShow(GameObject button)
    {
        base.PopupShow(button);

        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(uiType);
		UnityVersionUtil.SetActiveRecursive(gameObject,true);
        backAlpha.PlayFowardFromBeginning();
        scaleTween.PlayFowardFromBeginning();
        // Read when the popup opens, so the button reflects ad readiness at that moment.
        SetDoubleButtonState(Platform.Instance.IsUnityAdsReady);
    }
    /// <summary>
    /// 设置双倍按钮状态，广告可用时按钮可点击
    /// </summary>
    public void SetDoubleButtonState(bool isReady)
    {
        if (isReady)
        {
            doubleBackSprite.spriteName = "Accounts_Button_Green";
            // The BoxCollider is switched with the sprite, so the grey button cannot be pressed.
            doubleBackSprite.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            doubleBackSprite.spriteName = "Accounts_Button_Gray";
            doubleBackSprite.GetComponent<BoxCollider>().enabled = false;
        }

    }
    public void SetGoldValue(int gold)
    {
        goldLabel.text = Label_Counter.ChangeNumToString(gold);

        Vector3 targetPos = goldTrans.localPosition;
        // Shifts the gold label left as the number of digits grows: 40 gives -25 and 1500 gives
        // -45. Values of 100000 and above fall back to -35.
        if (gold < 10)
        {
            targetPos.x = -20;

        }
        else if (gold < 100)
        {
            targetPos.x = -25;

        }
        else if (gold < 1000)
        {
            targetPos.x = -35;

        }

        else if (gold < 10000)
        {
            targetPos.x = -45;

        }
        else if (gold < 100000)
        {
            targetPos.x = -60;
        }
        else
        {
            targetPos.x = -35;
        }
        goldTrans.localPosition = targetPos;
    }
    public void SetServiceTime(long time)
    {
        giftShowServiceTime = time;
    }
}
