/*
 * Runs the top menu bar: the gold readout, the settings button and the slide-in tween. Gold goes
 * through a Label_Counter built in Init and ticked every frame. UpdateGoldDirectly sets the value
 * at once, UpdateGoldDynamicly animates toward stored gold over a given time, and UpdateGoldDelay
 * hands the counter a delay. SetMenuEnabled and SetMenuDisabled play the tween forward or in
 * reverse and update UIManager.curUIType through Tools. The hierarchy and label helpers only write
 * to the debug log.
 */
using UnityEngine;
using System;

public class UI_Menu : UI_Normal
{
    public enum giftButtonState
    {
        cd,
        canGet,
    }

    public UILabel goldLabel;
    private Label_Counter gold_Counter;

    private const float TweenOffset_Y = 120f;
    public TweenPosition MenuTween;
    public GameObject settingObj;
    //礼物界面按钮的状态
    private giftButtonState curGiftButtonState;
    private int targetDataTime;

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Menu;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SetTweenInfo();
    }

    void Start()
    {
        Debug.Log("!! UI_Menu Start ====");
        RegisterEvent();
        // Shows stored gold without animation, then syncs the gift button state through
        // GameController.
        UIManager.UIAdapter(base.transform, UIManager.AdapterType.OnlyShrinkWhileWidthSmaller);
        UpdateGoldDirectly();
        GameController.Instance.UpdateGiftButtonState();
        UpdateMoreGameButtonState();
    }

    //在detail界面，如果不退出，不能刷新UGUI的gold系统，需要这样处理
    void Update()
    {
        // Needs gold_Counter from Init. Other code only feeds the counter targets, and this
        // per-frame call is what moves the label.
        gold_Counter.LabelCounterUpdate();

    }

    protected override void Init()
    {
        gold_Counter = new Label_Counter(goldLabel);

    }
    //注册事件
    private void RegisterEvent()
    {
        //添加设定按钮监听
        UIEventListener.Get(settingObj).RegisterButtonMethod(OnSettingButtonClicked, uiType, true);
    }

    private void OnMoreGameButtonClicked(GameObject button)
    {
    }
    //设定界面
    private void OnSettingButtonClicked(GameObject button)
    {
        Debug.Log("!! UI_Menu OnSettingButtonClicked ===");

        MonoSingleton<UIManager>.Instance.ui_Setting.PopupShow(button);
    }

    private void SetTweenInfo()
    {
        MenuTween.animationCurve = UICurve.GetCurve.uppperMenu;
    }

    private void UpdateMoreGameButtonState()
    {
    }

    public void SetMenuDisabled()
    {
        MenuTween.PlayReverseFromBeginning();
        // curUIType changes together with the tween, so UIManager's current type follows whether
        // the menu is visible.
        UIManager.curUIType = Tools.CloseTargetType(uiType);
    }
    public void SetMenuEnabled()
    {
        MenuTween.PlayFowardFromBeginning();
        UIManager.curUIType = Tools.OpenTargetType(uiType);
    }

    public void UpdateGoldDelay(float time)
    {
        gold_Counter.StartDelayUpdate(time);
    }

    public void UpdateGoldDynamicly(float time)
    {

        // Animates from the label's present value to the stored gold, so the stored value must be
        // updated before this call.
        gold_Counter.SetLabelChangeEffect(PlayerPrefsManager.Gold, time);
    }
    public void UpdateGoldDirectly()
    {
        gold_Counter.SetValueDirectly(PlayerPrefsManager.Gold);
    }
    private int GetCurUnixTimeStamp()
    {
        return Tools.ChangeDataTimeToUnixTimeStamp(DateTime.Now);
    }

    private void OnShowChild(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Debug.Log("!!父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
            // Recurses depth-first, logging every descendant with its parent's name.
            OnShowChild(parent.GetChild(i));

        }
    }
    private void OnShowText(Transform parent)
    {
        // GetComponentsInChildren includes parent itself and, by default, skips inactive objects.
        UILabel[] labels = parent.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            Debug.Log("!!字体父对象的名字是：" + labels[i].transform.parent.name + "字体的名字是：" + labels[i].transform.name + "字体是" + labels[i].text);
        }
    }
}
