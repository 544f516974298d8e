/*
 * Settings popup with on/off toggles for music, sound effects and push notifications. Init finds
 * the three toggle widgets under the scale tween's object. Start wires the close, credit and
 * toggle handlers, then syncs every toggle from PlayerPrefsManager. Each click reads the stored
 * flag, inverts it, redraws that toggle and passes the new state to SoundManager or
 * GameController. PopupShow activates the panel and plays its tweens forward. PopupHide plays them
 * in reverse; when the scale tween finishes reversed, the panel is deactivated and UIManager's
 * back listener and the other panels are restored.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Setting : UI_Popup {
    /// <summary>
    /// Indexes into toggles; the three constants match the array size set in Init.
    /// </summary>
    private const int BGM = 0;
    private const int SOUND_EFFECT = 1;
    private const int PUSH = 2;
    //弹窗动画
    public TweenAlpha backTween;
    public TweenScale scaleTween;
    //关闭按钮
    public GameObject closeButton;
    public GameObject creditButton;
    //设置选项
    private myToggle[] toggles;

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Setting;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        RegisterEvent();
        ResetUI();
        // The credit button's handler is registered, but the button is then hidden.
        creditButton.SetActive(false);
    }

    protected override void Init()
    {
        Transform target = this.scaleTween.transform;
        //加载缩放动画
        scaleTween.animationCurve = UICurve.GetCurve.uppperMenu;
        // Each child must contain Toggle_Back, then Toggle_Button, then Label, as the myToggle
        // constructor expects.
        toggles = new myToggle[3];
        toggles[BGM] = new myToggle(target.Find("Bgm_Sprite"));
        toggles[SOUND_EFFECT] = new myToggle(target.Find("SoundEffect_Sprite"));
        toggles[PUSH] = new myToggle(target.Find("Push_Sprite"));
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegisterEvent()
    {   //缩放动画完成回调函数
        scaleTween.SetOnFinished(OnScaleTweenFinished);
        //关闭按钮
        UIEventListener.Get(closeButton).RegisterButtonMethod(PopupHide, uiType, false);
        UIEventListener.Get(creditButton).RegisterButtonMethod(OnCreditButtonClicked, uiType, true);
        //Toggle isOn
        toggles[BGM].RegisterButtonEvent(OnBgmButtonClicked);
        toggles[SOUND_EFFECT].RegisterButtonEvent(OnSoundEffectButtonClicked);
        toggles[PUSH].RegisterButtonEvent(OnPushButtonClicked);
    }

    private void OnCreditButtonClicked(GameObject button)
    {
        MonoSingleton<UIManager>.Instance.ui_Credits.PopupShow(button);
    }

    //各按钮的回调

    private void OnBgmButtonClicked(GameObject button)
    {
        // The new state comes from the stored flag, not from how the toggle currently looks.
        bool isOn = PlayerPrefsManager.IsBGMOn;
        isOn = !isOn;
        toggles[BGM].SetButtonState(isOn);
        MonoSingleton<SoundManager>.Instance.ChangeBgmState(isOn);
    }

    private void OnSoundEffectButtonClicked(GameObject button)
    {
        bool isOn = PlayerPrefsManager.IsSounEffectOn;
        isOn = !isOn;
        toggles[SOUND_EFFECT].SetButtonState(isOn);
        MonoSingleton<SoundManager>.Instance.ChangeSoundEffectState(isOn);
    }

    private void OnPushButtonClicked(GameObject button)
    {
        bool isOn = PlayerPrefsManager.IsNotificationOn;
        isOn = !isOn;
        toggles[PUSH].SetButtonState(isOn);
        MonoSingleton<GameController>.Instance.ChangePushState(isOn);
    }

    /// <summary>
    /// 当缩放动画结束后的回调函数
    /// </summary>
    private void OnScaleTweenFinished()
    {
        // The scale tween finishes at both ends. Only the reverse (closing) end deactivates the
        // panel and re-enables the back listener and the other panels.
        if (scaleTween.direction == AnimationOrTween.Direction.Reverse)
        {
            UnityVersionUtil.SetActiveRecursive(gameObject, false);
            MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();
        }
    }

    /// <summary>
    /// 重置UI的设置界面
    /// </summary>
    public override void ResetUI()
    {
        toggles[BGM].SetButtonState(PlayerPrefsManager.IsBGMOn);
        toggles[SOUND_EFFECT].SetButtonState(PlayerPrefsManager.IsSounEffectOn);
        toggles[PUSH].SetButtonState(PlayerPrefsManager.IsNotificationOn);
    }

    /// <summary>
    /// 设置面板的显隐控制
    /// </summary>
    public override void PopupHide(GameObject button)
    {
        base.PopupHide(button);
        scaleTween.PlayReverse();
        backTween.PlayReverse();
        // The back listener stays off while the closing animation runs; OnScaleTweenFinished turns
        // it back on.
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
    }

    public override void PopupShow(GameObject button)
    {
        base.PopupShow(button);
        UnityVersionUtil.SetActiveRecursive(gameObject, true);
        scaleTween.PlayForward();
        backTween.PlayForward();
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.Setting);
    }

    /// <summary>
    /// 设置项目的类，实现响应的功能
    /// </summary>
    private class myToggle
    {
        private UISprite toggleBack;//背景
        private Transform buttonTrans;//控件
        private UILabel stateLabel;//数值

        public myToggle(Transform target)
        {
            toggleBack = target.Find("Toggle_Back").GetComponent<UISprite>();
            buttonTrans = toggleBack.transform.Find("Toggle_Button");
            stateLabel = buttonTrans.Find("Label").GetComponent<UILabel>();
        }

        /// <summary>
        /// 设置按钮的状态为开和关状态
        /// </summary>
        /// <param name="isOn"></param>
        public void SetButtonState(bool isOn)
        {
            if (isOn)
            {
                //背景的spriteName
                toggleBack.spriteName = "Setting_Toggle_Green";
                // On shows a green background with the knob at x=-20; off shows red with the knob
                // at x=+20.
                buttonTrans.localPosition = Vector3.right * -20; //根据采集的数据
                stateLabel.text = "On";
            }
            else
            {
                toggleBack.spriteName = "Setting_Toggle_Red";
                buttonTrans.localPosition = Vector3.right * 20; //根据采集的数据
                stateLabel.text = "Off";
            }
        }

        /// <summary>
        /// 给类注册回调函数
        /// </summary>
        /// <param name="buttonEvent"></param>
        public void RegisterButtonEvent(UIEventListener.VoidDelegate buttonEvent)
        {
            // Clicks are caught on the background sprite's object.
            UIEventListener.Get(toggleBack.gameObject).RegisterButtonMethod(buttonEvent, UIManager.UIType.Setting, true);
        }

    }
}
