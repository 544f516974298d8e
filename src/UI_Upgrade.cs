/*
 * Upgrade panel with three pages (strength, speed, elasticity). Each page is paired with the
 * button tween at the same index in UpgradeBtnAnima. curIndex holds the open page, with -1 meaning
 * none. Awake resets every page with callbacks for gold, closing and reminders, then opens the
 * strength page. Button clicks go through ChangeButtonClicked, which ignores the guide state and
 * the already open page. An ad reminder sprite is moved onto the button of the page that
 * GameController marks for ad upgrades.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Upgrade : UI_Normal
{

    public List<TweenAlpha> UpgradeBtnAnima;
    public List<UI_UpgradeItem> UpgradePages;
    public event Void_None_Delegate UpdateGoldInfo;
    public Void_None_Delegate OnGuideFinished;
    private int curIndex;
    private int targetLevel;
    public const int STRENGTH_INDEX = 0;
    public const int SPEED_INDEX = 1;
    public const int ELASTICITY_INDEX = 2;
    public TweenPosition posTween;
    //广告提示符
    public UISprite reminderSp;

    public UISprite[] UpgradeSps;
    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Upgrade;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        InitiateUI();
        SetPosReference();
    }

    protected override void Init()
    {
       
    }

    public void InitiateUI()
    {
        for (int i = 0; i < UpgradePages.Count; i++)
        {
            UpgradePages[i].Reset(i, UpdateGold, OnclickClosePage, Updatereminder);
        }
        // Setting -1 first makes the index check in ChangeButtonClicked pass, so the strength page
        // opens. In the guide state, no page is opened.
        curIndex = -1;
        OnPowerBtnClicked();
    }

    public void OnclickClosePage(int pageindex)
    {
        // Close requests from a page that isn't the open one are ignored.
        if (curIndex == pageindex)
        {
            UpgradeBtnAnima[curIndex].PlayReverse();
            UpgradePages[curIndex].HideUI();
            curIndex = -1;
        }
    }

    private void UpdateGold()
    {
        if (UpdateGoldInfo != null)
        {
            UpdateGoldInfo();
        }
    }

    public void OnPowerBtnClicked()
    {
        ChangeButtonClicked(STRENGTH_INDEX);
        MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
    }

    public void OnElasticityBtnClicked()
    {
        ChangeButtonClicked(ELASTICITY_INDEX);
        MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
    }

    public void OnSpeedBtnClicked()
    {
        ChangeButtonClicked(SPEED_INDEX);
        MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
    }

    private void ChangeButtonClicked(int index)
    {
        // During the guide, page buttons do nothing; ChangePage skips this check.
        if (GameController.gameState == GameController.GameState.Guide)
        {
            return;
        }
        if (index == curIndex)
        {
            return;
        }
        curIndex = index;
        UpdatePageInfo(curIndex);
        UpdateUpgradeButtonState();
    }

    public void ChangePage(int index)
    {
        if (index == curIndex)
        {
            return;
        }
        curIndex = index;
        UpdatePageInfo(curIndex);
        UpdateUpgradeButtonState();
    }

    public void OnUnityAdsDone(bool isSuccess)
    {
        if (isSuccess)
        {
           
        // Forwarded to the page at curIndex, so a page must be open when a successful result
        // arrives.
        UpgradePages[curIndex].OnUnityAdsDone(isSuccess);
        UpdateReminderState();
        Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
        }
        else
        {
            Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
            UpdateUpgradeButtonState();
        }
    }

    private void UpdatePageInfo(int index)
    {
        // Buttons and pages are indexed in parallel. The loop bound is UpgradeBtnAnima.Count, so
        // UpgradePages needs at least as many entries.
        for (int i = 0; i < UpgradeBtnAnima.Count; i++)
        {
            if (index == i)
            {
                UpgradeBtnAnima[i].PlayForward();
                UpgradePages[i].ShowUI(i);
            }
            else
            {
                UpgradeBtnAnima[i].PlayReverse();
                UpgradePages[i].HideUI();
            }
        }
    }

    public void HideAllPage()
    {
        curIndex = -1;
        for (int i = 0; i < UpgradeBtnAnima.Count; i++)
        {
            UpgradeBtnAnima[i].PlayReverse();
            UpgradePages[i].HideUI();
        }
        for (int i = 0; i < UpgradeSps.Length; i++)
        { 
            UpgradeSps[i].enabled = false;
        }
    }

    private void SetPosReference()
    {
        // Records the current position as the tween's start, so SetPanelShow (reverse) returns
        // here and SetPanelHide (forward) moves to the tween's end point.
        posTween.SetStartToCurrentValue();
    }

    public void SetPanelShow()
    {
        posTween.PlayReverse();
    }

    public void SetPanelHide()
    {
        posTween.PlayForward();
    }

    //前置显示
    public void Updatereminder(int pageindex, bool istrue)
    {
        // The page's hint is shown as requested, except on the ad-target page while an ad is
        // ready. There UpdateReminderState shows reminderSp instead.
        UpgradeSps[pageindex].enabled = istrue;
        if (MonoSingleton<GameController>.Instance.CurAdsUpgradeIndex == pageindex&&Platform.Instance.IsUnityAdsReady)
        {
            UpgradeSps[pageindex].enabled = false;
        }
    }

    #region 外界调用的接口
    public void UpdateUpgradeButtonState()
    {
        for (int i = 0; i < UpgradePages.Count; i++)
        {
            UpgradePages[i].UpdateUpgradeButtonState();
        }
        UpdateReminderState();
    }

    public void UpdateUpgradeAdsState(bool isEnabled)
    {
        for (int i = 0; i < UpgradePages.Count; i++)
        {
            UpgradePages[i].UpdateUpgradeAdsState(isEnabled);
        }
        // Disabling hides the reminder; enabling leaves it for UpdateReminderState to show.
        if (!isEnabled)
        {
            reminderSp.enabled = false;
        }
    }

    public void UpdateReminderState()
    {
       
        int adsIndex = MonoSingleton<GameController>.Instance.CurAdsUpgradeIndex;
        // An index of -1 means no page is marked for an ad upgrade.
        if (adsIndex == -1 || !Platform.Instance.IsUnityAdsReady)
        {
            reminderSp.enabled = false;
        }
        else
        {
            // For example, adsIndex 1 places the reminder on the speed button's tween object at
            // (-70, 25).
            reminderSp.transform.parent = UpgradeBtnAnima[adsIndex].transform;
            reminderSp.transform.localPosition = new UnityEngine.Vector3(-70, 25, 0);
            reminderSp.enabled = false;
            reminderSp.enabled = true;
            if(UpgradeSps[adsIndex].enabled == true)
            {
                UpgradeSps[adsIndex].enabled = false;
            }
        }
    }
    #endregion
}
