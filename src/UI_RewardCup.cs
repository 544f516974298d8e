/*
 * Runs the level-up animation of a reward cup. LevelUp stores the target number and sets a flag.
 * OnPosTweenFinished then, if the flag is set, fades in a backdrop and restarts levelUpSequence,
 * which moves the cup to mid-screen, scales it up and ends in CountMove. CountMove rolls two
 * labels in turn, one number per step, until curNum reaches the target. It then plays the ribbon
 * effect and propertyUpdateSequence, which animates the speed and currency counters, shrinks the
 * cup back to its corner and reverses the backdrop fade. When that fade ends, OnUnLockFinished
 * clears the flag and notifies ui_Ball.
 */
using UnityEngine;
using DG.Tweening;
using System;
using DG.Tweening.Core;

public class UI_RewardCup : UI_Normal
{
    //解锁动画时间
    private const float UNLOCK_TIME = 0.2f;
    //动画时间
    private const float NORMAL_TIME = 0.5f;
    /// <summary>
    /// The outgoing label slides to -80 and the incoming one starts at +80, then settles at
    /// NUMBER_MOVE_Y (-6).
    /// </summary>
    private const int NUMBER_SPACE_Y = 80;
    //字符滚动的时间间距
    private const float NUMBER_MOVE_TIME = 0.5f;
    //字符滚动到尽头后的停顿时间
    private const float NUMBER_MOVE_END_TIME = 0.8f;
    //数字滚动的终点
    private const float NUMBER_MOVE_Y = -6;
    //滚动的时间
    private const float NUMBER_UPDATE_TIME = 1f;
    //滚动数字缩放时间
    private const float NUMBER_UPDATE_SCALE_TIME = 0.2f;
    //缩放比例
    private const float NUMBER_SCALE_RATIO = 1.2f;


    //奖励杯缩放到大的时候的位置
    private Vector3 middlePos;
    //奖励杯在右下角的位置
    private Vector3 rightDonwPos;
    //奖励杯移出屏幕外侧的坐标
    private Vector3 rightPosOutOfScreen;
    //判断是否显示等级上升的界面
    private bool willShowLevelUpEffect = false;


    //奖励杯的父节点
    public GameObject rewardCup;
    //解锁的时候
    public Sequence levelUpSequence;
    //更新奖励的时候
    public Sequence propertyUpdateSequence;

    //奖励杯显示的背影Tween
    public TweenAlpha backTweenAlpha;
    public GameObject anchorParent;

    //滚动的数字
    private UILabel label_0;
    private UILabel label_1;
    //数据特效
    private Label_Counter speedCounter;
    private Label_Counter currencyCounter;

    //判断当前的数值设置的是哪一个值
    private bool isCurLabel_0 = true;
    //当前显示值
    private int curNum = 1;
    //目标值
    private int targetNum = 10;

    //显示的格式化字符串
    string format = "+ {0}%";

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Ball;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        InitNumberRollReference();
        InitDataReference();
    }

    void Start()
    {
        //初始化动画的轨迹
        RegisterEvent();
        ResetUI();
    }

    void Update()
    {
        // The counters are ticked by hand each frame, so the change effects started by
        // SetLabelChangeEffect only advance while this component updates.
        speedCounter.LabelCounterUpdate();
        currencyCounter.LabelCounterUpdate();
    }

    protected override void Init()
    {
        Transform target = rewardCup.transform;
        // The corner position is read from the cup's starting local position, so the update
        // sequence returns the cup to where it first stood.
        rightDonwPos = rewardCup.transform.localPosition; //根据采集的数据
        backTweenAlpha.SetOnFinished(OnUnLockFinished);
        middlePos = new Vector3(MonoSingleton<UIManager>.Instance.Width / 2, 580, 0); //根据采集的数据
        //等级上升的轨迹
        levelUpSequence = DOTween.Sequence();
        // Built once, paused and not auto-killed, so OnTweenDoneAndShowLevelUp can Restart it each
        // level-up. Steps: wait 0.2s, move 0.2s, wait 0.1s, scale to 1 over 0.2s, rotation effect,
        // then CountMove on completion.
        levelUpSequence.AppendInterval(UNLOCK_TIME).Append(target.DOLocalMove(middlePos, UNLOCK_TIME)).AppendInterval(UNLOCK_TIME * 0.5f).Append(target.DOScale(1, UNLOCK_TIME)).AppendCallback(MonoSingleton<FxManager>.Instance.RotateFxShow).OnComplete(CountMove).SetAutoKill(false).Pause();
    }

    /// <summary>
    /// 初始化项目的轨迹
    /// </summary>
    private void RegisterEvent()
    { //属性更新轨迹
        propertyUpdateSequence = DOTween.Sequence();
        // Order: the strength counter starts, currency starts 0.8s later, and after another 0.8s
        // the cup scales to 0.5, waits 0.1s and moves back to the corner. The reversed backdrop
        // fade then leads to OnUnLockFinished through the SetOnFinished hook.
        propertyUpdateSequence.Pause().SetAutoKill(false).AppendCallback(() =>
        {
            //播放数值变化
            UpdateStrength();
        }).AppendInterval(NUMBER_MOVE_END_TIME).AppendCallback(() =>
        {
            UpdateCurrency();
        }).AppendInterval(NUMBER_MOVE_END_TIME).Append(rewardCup.transform.DOScale(0.5f, UNLOCK_TIME)).AppendInterval(UNLOCK_TIME * 0.5f).Append(rewardCup.transform.DOLocalMove(rightDonwPos, UNLOCK_TIME)).AppendCallback(() =>
        {
            backTweenAlpha.PlayReverse();
        });
    }

    public void OnPosTweenFinished()
    {
        // With the flag unset, a finished position tween does nothing here.
        if (willShowLevelUpEffect)
        {
            OnTweenDoneAndShowLevelUp();
        }
    }

    public void RewardCupShow()
    {
        NGUITools.SetActive(gameObject, true);
        if (!UnityVersionUtil.IsActive(anchorParent))
        {
            UnityVersionUtil.SetActiveRecursive(anchorParent, true);
        }
    }

    public void RewardCupHide()
    {
        UnityVersionUtil.SetActiveRecursive(backTweenAlpha.gameObject, false);
    }

    public void LevelUp(int targetLevel)
    {
        this.targetNum = targetLevel;
        // Disables the UIManager back listener before the animation is armed.
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
        willShowLevelUpEffect = true;
    }

    private void OnTweenDoneAndShowLevelUp()
    {
        NGUITools.SetActive(backTweenAlpha.gameObject, true);
        backTweenAlpha.PlayForward();
        // Restart(true) replays the sequence from the start, including its delay.
        levelUpSequence.Restart(true);
    }

    private void PlayScaleTween()
    {

    }

    public override void ResetUI()
    {
        // Shown values are the data values ×100, rounded; for example 0.153 becomes 15 and is
        // displayed as "+ 15%".
        curNum = MonoSingleton<GameController>.Instance.CurUnlockMaxBallId;
        label_0.text = curNum.ToString();
        speedCounter.SetValueDirectly(Mathf.RoundToInt(Singleton<DataCalManager>.Instance.GetPowerShow(curNum) * 100));
        currencyCounter.SetValueDirectly(Mathf.RoundToInt(Singleton<DataCalManager>.Instance.GetReward(curNum) * 100));
    }

    private void OnUnLockFinished()
    {
        // The fade finishes at both ends. Only the reverse end hides the backdrop, clears the flag
        // and notifies ui_Ball.
        if (backTweenAlpha.direction == AnimationOrTween.Direction.Reverse)
        {
            NGUITools.SetActive(backTweenAlpha.gameObject, false);
            willShowLevelUpEffect = false;
            MonoSingleton<UIManager>.Instance.ui_Ball.SetForeUnLockState();
        }
    }

    /// <summary>
    /// 数字滚动所需要的相应参数
    /// </summary>
    private void InitNumberRollReference()
    {
        Transform numberPanel = rewardCup.transform.Find("Number_Panel");
        label_0 = numberPanel.Find("0_Label").GetComponent<UILabel>();
        label_1 = numberPanel.Find("1_Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// 数字从开始到结束的滚动功能
    /// </summary>
    private void CountMove()
    {
        //我们保持俩个数字的索引，目前显示的是哪一个索引就值在滚动哪一个
        //并且时刻保存目前显示的索引
        if (curNum < this.targetNum - 1)
        {
            curNum++;
            //代表是在设置索引0的锚点位置
            if (isCurLabel_0)
            {
                label_0.transform.DOLocalMoveY(-NUMBER_SPACE_Y, NUMBER_MOVE_TIME);
                label_1.text = curNum.ToString();
                label_1.transform.localPosition = Vector3.up * NUMBER_SPACE_Y;
                label_1.transform.DOLocalMoveY(NUMBER_MOVE_Y, NUMBER_MOVE_TIME).OnComplete(() =>
                {
                    CountMove();
                });
            }
            //代表是在设置索引1的锚点位置
            else
            {
                label_1.transform.DOLocalMoveY(-NUMBER_SPACE_Y, NUMBER_MOVE_TIME);
                label_0.text = curNum.ToString();
                label_0.transform.localPosition = Vector3.up * NUMBER_SPACE_Y;
                label_0.transform.DOLocalMoveY(NUMBER_MOVE_Y, NUMBER_MOVE_TIME).OnComplete(() =>
                {
                    CountMove();
                });
            }
            // The flip happens right after the tweens start, so the recursive call on completion
            // already sees the new visible label.
            isCurLabel_0 = !isCurLabel_0;
        }
        //int+1后达到最大值后数字值继续滚动一段距离
        else if (curNum == this.targetNum - 1)
        {
            curNum++;
            CountMoveBottomEnd();
        }
        //滚动结束后的回调
        else
        {
            MonoSingleton<FxManager>.Instance.ColorRibbonShow();
            //更新等级
            propertyUpdateSequence.Restart();
        }
    }

    private void CountMoveBottomEnd()
    {
        //代表是在设置索引0的锚点位置
        if (isCurLabel_0)
        {
            // Same roll as in CountMove, but the incoming label takes NUMBER_MOVE_END_TIME with
            // OutBounce. Its completion calls CountMove, where curNum now equals targetNum, so the
            // finishing branch runs.
            label_0.transform.DOLocalMoveY(-NUMBER_SPACE_Y, NUMBER_MOVE_TIME);
            label_1.text = curNum.ToString();
            label_1.transform.localPosition = Vector3.up * NUMBER_SPACE_Y;
            label_1.transform.DOLocalMoveY(NUMBER_MOVE_Y, NUMBER_MOVE_END_TIME).OnComplete(() =>
            {
                CountMove();
            }).SetEase(Ease.OutBounce);
        }
        //代表是在设置索引1的锚点位置
        else
        {
            label_1.transform.DOLocalMoveY(-NUMBER_SPACE_Y, NUMBER_MOVE_TIME);
            label_0.text = curNum.ToString();
            label_0.transform.localPosition = Vector3.up * NUMBER_SPACE_Y;
            label_0.transform.DOLocalMoveY(NUMBER_MOVE_Y, NUMBER_MOVE_END_TIME).OnComplete(() =>
            {
                CountMove();
            }).SetEase(Ease.OutBounce);
        }
        isCurLabel_0 = !isCurLabel_0;
    }

    private void InitDataReference()
    {
        // Both counters share the "+ {0}%" format and a 1.2 scale ratio.
        currencyCounter = new Label_Counter(anchorParent.transform.Find("Currency_Back/Value_Label").GetComponent<UILabel>());
        speedCounter = new Label_Counter(anchorParent.transform.Find("Speed_Back/Value_Label").GetComponent<UILabel>());
        currencyCounter.SetBiggerRatio(NUMBER_SCALE_RATIO);
        speedCounter.SetBiggerRatio(NUMBER_SCALE_RATIO);
        currencyCounter.SetStringFormat(format);
        speedCounter.SetStringFormat(format);
    }

    private void UpdateStrength()
    {
        // Uses curNum, which equals targetNum once the roll has ended, so the counter animates
        // over 1s to the new level's value.
        int value = Mathf.RoundToInt(Singleton<DataCalManager>.Instance.GetPowerShow(curNum) * 100);
        speedCounter.SetLabelChangeEffect(value, NUMBER_UPDATE_TIME);
    }

    private void UpdateCurrency()
    {
        int value = Mathf.RoundToInt(Singleton<DataCalManager>.Instance.GetReward(curNum) * 100);
        currencyCounter.SetLabelChangeEffect(value, NUMBER_UPDATE_TIME);
    }
}
