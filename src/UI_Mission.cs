/*
 * Runs the mission popup: a scrollable list of mission rows, a progress slider toward the next
 * character target, and an unlock animation when that target is reached. Opening and closing
 * toggle on one isShowPopup flag, and they hide or restore the other panels, the camera mode and
 * the player animation in mirrored steps. Row objects are cloned from the first list entry
 * whenever there are more missions than rows, and rows are shown with complete missions first,
 * then unfinished ones, then finished ones. The slider animates through a Timer ticked from
 * Update, while the unlock effect is a paused, reusable DOTween sequence built in Init and
 * restarted each time a target is met.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UI_Mission : UI_Popup {
    #region Parameters

    public UISprite MissionBtn;
    public UISprite backBtn;

    public GameObject clipPanelObj;
    public GameObject BigbackButton;

    public UIScrollView scrollView;
    public UIGrid parGrid;
    /// <summary>
    /// Must hold at least one row, because new rows are cloned from index 0; its count only grows.
    /// </summary>
    public List<MissionLineItem> LineItemLists = new List<MissionLineItem>();

    /// <summary>
    /// Single open/closed flag read by OnGolfClicked.
    /// </summary>
    private bool isShowPopup = false;
    public Transform popup_Parent;
    public TweenPosition popup_anima;
    public TweenPosition mission_anima;
    public TweenPosition Back_anima;

    //任务箭头
    public UISprite MissionRemindFlag;

    //滑动条
    public UISlider TargetSlider;
    public UILabel TargetSliderLabel;
    public UILabel TargetDescLabel;
    public UISprite TargetSliderFore;
    public UISprite targetIcon;

    private List<MissionData> missionDataList = new List<MissionData>();
    private CharacterData TargetCharacterData;
    private List<CharacterData> characterDataList = new List<CharacterData>();
    /// <summary>
    /// Index of the first character whose Target is above the stored count, or the last index if
    /// none is.
    /// </summary>
    private int CurTargetChaIndex = 0;
    public Sequence MissionFinishSequence;
    /// <summary>
    /// Start corner and centre point of the unlock icon in UI local units, both set in InitTween.
    /// </summary>
    private Vector3 rightDonwPos;
    private Vector3 middlePos;
    public Transform Movetarget;
    public UISprite EffectIcon;
    public TweenAlpha EffectBgAlpha;

    private Timer TargetSliderTimer;
    /// <summary>
    /// Slider animation state: curCount is the value at the start, targetCount the end value, and
    /// CHANGE_TIME the duration passed to the latest StartSliderAnima call.
    /// </summary>
    private float curCount = 0;
    private float targetCount = 0;
    private float CHANGE_TIME = 0.6f;

    private const float UNLOCK_TIME = 0.2f; //解锁时间
    private const float NORMAL_TIME = 0.5f; //角色移动时间
    #endregion

    #region Init

    public override UIManager.UIType uiType {
        get {
            return UIManager.UIType.Mission;
        }
    }

    protected override void Awake() {
        base.Awake();
    }

    protected override void Init() {
        InitTimer();
        InitTween();
    }

    private void Start() {
        Debug.Log("!! UI_Mission Start ===");
        RegisterEvent();
        ResetUI();
        UpdateReminder();
    }

    private void RegisterEvent() {
        // The large back button starts at zero scale and is switched on only while the popup is
        // open.
        BigbackButton.transform.localScale = Vector3.zero;

        UIEventListener _BACKlistener = UIEventListener.Get(backBtn.transform.parent.gameObject);
        // The small back button and the mission button both call OnGolfClicked, so each works as
        // an open/close toggle.
        _BACKlistener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Mission, true);
        _BACKlistener.isNormalScale = true;
        UIEventListener.Get(BigbackButton).RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Mission, false);

        UIEventListener _MISSIONlistener = UIEventListener.Get(MissionBtn.transform.parent.gameObject);
        _MISSIONlistener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Mission, true);
        _MISSIONlistener.isNormalScale = true;

        // popup_anima calls this at both ends; CloseGrid tells the two apart by direction.
        popup_anima.SetOnFinished(CloseGrid);
    }

    ///<summary>Reset UI when first time init</summary>
    public override void ResetUI() {
        NGUITools.SetActive(BigbackButton, false);
        popup_anima.ResetToBeginning();

        missionDataList = DataManager.GetMissionDataList();
        int count = missionDataList.Count - LineItemLists.Count;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                GameObject obj = Instantiate(LineItemLists[0].gameObject) as GameObject;
                MissionLineItem item = obj.GetComponent<MissionLineItem>();
                obj.name = string.Format("Item{0:D2}", LineItemLists.Count);
                // After reparenting, local position and scale are reset so the clone matches the
                // grid's scale before Reposition lays it out.
                obj.transform.parent = parGrid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                LineItemLists.Add(item);
            }
            scrollView.ResetPosition();
            parGrid.Reposition();
        }
    }

    #endregion

    #region OnClick

    ///<summary>MissionButton And ConfirmButton OnClicked</summary>
    public void OnGolfClicked(GameObject button) {
        if (isShowPopup) {
            PopupHide(button);
        } else {
            PopupShow(button);
        }
    }

    /// <summary>
    /// The slider and the rows are refreshed before the tweens start, so the content is current
    /// while the panel slides in.
    /// </summary>
    public override void PopupShow(GameObject button) {
        Debug.Log("!! UI_Mission PopupShow ===");
        base.PopupShow(button);
        isShowPopup = true;
        UpdateTargetMission();
        UpdateMissionLine();
        NGUITools.SetActive(BigbackButton, true);

        UIManager.Instance.ui_Upgrade.SetPanelHide();

        UIManager.Instance.HideLightObj();
        UIManager.Instance.ui_Ball.BallBtnHide();
        UIManager.Instance.ui_character.CharacterBtnHide();

        UIManager.Instance.ui_Menu.SetMenuEnabled();

        GameController.Instance.camController.SetMissionFeature();
        GameController.Instance.playerAnimator.PlayIdelUIAnima();
        GameController.Instance.HideSwingAnima(0.3f);
        popup_anima.PlayForward();

        mission_anima.PlayForward();
        Back_anima.PlayForward();
    }

    /// <summary>
    /// Undoes each PopupShow step and also closes any running UI effect.
    /// </summary>
    public override void PopupHide(GameObject button) {
        Debug.Log("!! UI_Mission PopupHide ===");
        base.PopupHide(button);
        isShowPopup = false;

        NGUITools.SetActive(BigbackButton, false);

        UIManager.Instance.ui_Upgrade.SetPanelShow();

        UIManager.Instance.ShowLightObj();
        UIManager.Instance.ui_Ball.BallBtnShow();
        UIManager.Instance.ui_character.CharacterBtnShow();

        UIManager.Instance.ui_Menu.SetMenuDisabled();

        GameController.Instance.playerAnimator.PlayCrossIdelAnima();
        GameController.Instance.camController.SetMissionNormal();
        GameController.Instance.ShowSwingAnima();
        
        UIManager.Instance.ui_effect.CloseEffect();
        popup_anima.PlayReverse();

        mission_anima.PlayReverse();
        Back_anima.PlayReverse();
    }

    /// <summary>
    /// After hiding (reverse) the scroll view returns to its start; after showing (forward) every
    /// row refreshes its slider once the panel is in place.
    /// </summary>
    private void CloseGrid() {
        if (popup_anima.direction == AnimationOrTween.Direction.Reverse) {
            scrollView.ResetPosition();
        } else {
            for (int i = 0; i < LineItemLists.Count; i++) {
                LineItemLists[i].RefreshSlider();
            }
        }
    }

    /// <summary>
    /// Rewinds before playing forward, so the button hides from its start pose even if it was
    /// mid-tween; MissionBtnShow plays back from wherever it is.
    /// </summary>
    public void MissionBtnHide() {
        mission_anima.ResetToBeginning();
        mission_anima.PlayForward();
    }

    public void MissionBtnShow() {
        mission_anima.PlayReverse();
    }
    #endregion

    void Update() {
        TimerUpdate();
    }

    #region UI Update Function

    /// <summary>
    /// Picks the first character whose Target is above the count, or the last one if none is. With
    /// targets 10, 30 and 60, a count of 25 gives index 1 and a rate of 25/30 ≈ 0.83, while a count
    /// of 70 gives index 2 and 70/60.
    /// </summary>
    public void UpdateTargetMission() {
        int count = PlayerPrefsManager.GetTargetMissionVlue();

        characterDataList = DataManager.GetCharacterDataList();
        CurTargetChaIndex = characterDataList.Count - 1;
        TargetCharacterData = characterDataList[CurTargetChaIndex];

        for (int i = 0; i < characterDataList.Count; i++) {
            if (count < characterDataList[i].Target) {
                CurTargetChaIndex = i;
                TargetCharacterData = characterDataList[i];
                break;
            }
        }

        float rate = (float)count / TargetCharacterData.Target;

        // Only increases are animated; an equal or lower rate is set at once.
        if (rate > TargetSlider.value) {
            StartSliderAnima(rate);
        } else {
            TargetSlider.value = rate;
        }
        // The fore sprite is hidden only when the rate is exactly zero.
        if (rate == 0) {
            TargetSliderFore.enabled = false;
        } else {
            TargetSliderFore.enabled = true;
        }
        TargetSliderLabel.text = string.Format("{0}/{1}", count, TargetCharacterData.Target);
        TargetDescLabel.text = TargetCharacterData.Desc;
        targetIcon.spriteName = TargetCharacterData.Icon;
        targetIcon.MakePixelPerfect();
        targetIcon.transform.localPosition = TargetCharacterData.GetIconPos();
    }

    /// <summary>
    /// Rows past the mission count are deactivated, and sortIndex maps each visible row position to
    /// an entry in missionDataList.
    /// </summary>
    public void UpdateMissionLine() {
        missionDataList = DataManager.GetMissionDataList();
        int count = missionDataList.Count - LineItemLists.Count;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                GameObject obj = Instantiate(LineItemLists[0].gameObject) as GameObject;
                MissionLineItem item = obj.GetComponent<MissionLineItem>();
                obj.name = string.Format("Item{0:D2}", LineItemLists.Count);
                obj.transform.parent = parGrid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                LineItemLists.Add(item);
            }
            parGrid.Reposition();
        }

        List<int> sortIndex = SortMission();

        for (int i = 0; i < LineItemLists.Count; i++) {
            if (i < missionDataList.Count) {
                NGUITools.SetActive(LineItemLists[i].gameObject, true);
                LineItemLists[i].Reset(missionDataList[sortIndex[i]]);
            } else {
                NGUITools.SetActive(LineItemLists[i].gameObject, false);
            }
        }
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Builds an index order in three groups, each kept in data order: complete, then unfinished,
    /// then finished. For the states [finished, unfinished, complete, complete] it returns [2, 3,
    /// 1, 0].
    /// </summary>
    private List<int> SortMission() {
        List<int> index = new List<int>();
        int CompleteCount = 0;
        int NotfinishCount = 0;
        for (int i = 0; i < missionDataList.Count; i++) {
            if (MonoSingleton<GameController>.Instance.CurMissionManager.CheckMissionIsFinish(missionDataList[i])) {
                index.Add(i);
            } else if (MonoSingleton<GameController>.Instance.CurMissionManager.CheckMissionIsComplete(missionDataList[i])) {
                index.Insert(CompleteCount, i);
                CompleteCount++;
            } else {
                index.Insert(CompleteCount + NotfinishCount, i);
                NotfinishCount++;
            }
        }
        return index;
    }

    public void UpdateReminder() {
        SetMissionReminder(GameController.Instance.CurMissionManager.IsHaveMissionComplete());
    }

    public void SetMissionReminder(bool istrue) {
        MissionRemindFlag.enabled = istrue;
    }

    /// <summary>
    /// The sequence waits 0.2 s, moves the icon to the centre in 0.2 s, scales it to 2 in 0.2 s,
    /// calls MidShow, waits 1 s, shows ribbons, waits 1 s and calls EndShow, about 2.6 s in all.
    /// SetAutoKill(false) with Pause keeps it alive for Restart.
    /// </summary>
    private void InitTween() {

        rightDonwPos = new Vector3(182.25f, 105.54f, 0f);
        EffectBgAlpha.SetOnFinished(OnAlphaFinished);

        middlePos = new Vector3(0, 50f, 0f);
        MissionFinishSequence = DOTween.Sequence();
        MissionFinishSequence.AppendInterval(UNLOCK_TIME)
            .Append(Movetarget.DOLocalMove(middlePos, UNLOCK_TIME))
            .Append(Movetarget.DOScale(2f, UNLOCK_TIME))
            .AppendCallback(MidShow)
            .AppendInterval(1f)
            .AppendCallback(FxManager.Instance.ColorRibbonShowLow)
            .AppendInterval(1f)
            .AppendCallback(EndShow)
            .SetAutoKill(false)
            .Pause();
    }

    /// <summary>
    /// Refreshing here moves the slider on to the next character target once the current one has
    /// been reached.
    /// </summary>
    void MidShow() {
        FxManager.Instance.RotateFxShowLow();
        UpdateTargetMission();
    }

    /// <summary>
    /// Shrinks the icon back and fades the backdrop out; the reverse end of that fade hides both
    /// objects.
    /// </summary>
    void EndShow() {
        Movetarget.DOScale(1f, UNLOCK_TIME);
        EffectBgAlpha.PlayReverse();
    }

    /// <summary>
    /// Only the reverse end clears the effect and turns back handling on again, which
    /// PlayEffectAnima had turned off.
    /// </summary>
    void OnAlphaFinished() {
        if (EffectBgAlpha.direction == AnimationOrTween.Direction.Reverse) {
            NGUITools.SetActive(EffectBgAlpha.gameObject, false);
            NGUITools.SetActive(Movetarget.gameObject, false);
            UIManager.Instance.isBackListnerEnabled = true;
        }
    }

    /// <summary>
    /// Flies a reward from starttra to the slider label, then calls ShowTargetMission.
    /// </summary>
    public void ShowRewardEffect(Transform starttra) {
        UIManager.Instance.ui_effect.ShowGetReward(starttra, TargetSliderLabel.transform, ShowTargetMission);
    }

    /// <summary>
    /// Uses TargetCharacterData from the last UpdateTargetMission call. When the count reaches the
    /// target, the rate is capped at 1. If the character's stored state equals 2, the slider is
    /// refreshed to the next target instead; otherwise the unlock effect plays and the slider still
    /// fills.
    /// </summary>
    public void ShowTargetMission() {
        int count = PlayerPrefsManager.GetTargetMissionVlue();
        float rate = (float)count / TargetCharacterData.Target;
        if (count >= TargetCharacterData.Target) {
            rate = 1f;
            if (PlayerPrefsManager.GetCharacterState(TargetCharacterData.ID) == 2) {
                UpdateTargetMission();
                return;
            }
            PlayEffectAnima();
        }

        if (rate > TargetSlider.value) {
            StartSliderAnima(rate, 0.3f);
        } else {
            TargetSlider.value = rate;
        }
        if (rate == 0) {
            TargetSliderFore.enabled = false;
        } else {
            TargetSliderFore.enabled = true;
        }
        TargetSliderLabel.text = string.Format("{0}/{1}", count, TargetCharacterData.Target);
    }

    /// <summary>
    /// The icon starts at the lower-right point. Restart(true) replays the paused sequence from its
    /// beginning, including the delay.
    /// </summary>
    void PlayEffectAnima() {
        Movetarget.localPosition = rightDonwPos;
        NGUITools.SetActive(EffectBgAlpha.gameObject, true);
        NGUITools.SetActive(Movetarget.gameObject, true);
        EffectBgAlpha.PlayForward();
        EffectIcon.spriteName = TargetCharacterData.Icon;
        EffectIcon.MakePixelPerfect();
        EffectIcon.transform.localPosition = TargetCharacterData.GetIconPos();
        UIManager.Instance.isBackListnerEnabled = false;
        MissionFinishSequence.Restart(true);
        SoundManager.Instance.PlayUnlockEffect();
    }

    void InitTimer() {
        TargetSliderTimer = new Timer();
        TargetSliderTimer.OnTimeChange = SliderChange;
        TargetSliderTimer.OnTimeUp = SliderFinish;
    }

    /// <summary>
    /// Starts from the slider's current value, so a new call in the middle of an animation
    /// continues from wherever the slider is.
    /// </summary>
    public void StartSliderAnima(float tarSlider, float time = 0.6f) {
        curCount = TargetSlider.value;
        targetCount = tarSlider;
        CHANGE_TIME = time;
        TargetSliderTimer.SetTimerStart(CHANGE_TIME, true);
    }

    /// <summary>
    /// Example: from 0.2 to 0.8 over 0.6 s, the value at 0.3 s is 0.5.
    /// </summary>
    void SliderChange(float curTime) {
        TargetSlider.value = Mathf.Lerp(curCount, targetCount, curTime / CHANGE_TIME);
    }
    /// <summary>
    /// Sets the exact end value when time runs out, even if the last tick fell short.
    /// </summary>
    void SliderFinish() {
        SliderChange(CHANGE_TIME);
    }

    /// <summary>
    /// Advanced by scaled frame time, so the slider follows Time.timeScale.
    /// </summary>
    void TimerUpdate() {
        TargetSliderTimer.TimerUpdate(Time.deltaTime);
    }

    #endregion
}
