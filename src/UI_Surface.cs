/*
 * Plays a "double coins" banner. SetDoubleTween activates the banner, restarts a reusable sequence
 * and shows the double-gold effect. The sequence fades the backdrop in, slides the banner to y=0
 * over 0.5s, holds for 1s, fades the backdrop out, slides the banner to y=-600 and then
 * deactivates it. The backdrop deactivates itself once its reverse fade ends.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class UI_Surface : UI_Base
{
    //获取双倍金币的组件父节点
    private Transform doubleCoinsTrans;
    //双倍金币的动画
    private Sequence doublePosTween;
    //背影的动画
    private TweenAlpha backTween;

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

    void Start()
    {
        UIManager.UIAdapter(doubleCoinsTrans, UIManager.AdapterType.WidthWithScreen);
    }

    protected override void Init()
    {
        backTween = this.transform.Find("Back_Sprite").GetComponent<TweenAlpha>();
        backTween.SetOnFinished(OnAlphaTweenFinished);
        doubleCoinsTrans = this.transform.Find("Double_Coins_Texture");
        doublePosTween = DOTween.Sequence();
        // Kept paused and not auto-killed so Restart can replay it. PrependCallback runs the
        // fade-in at the start of every play.
        doublePosTween.PrependCallback(SetTweenAlphaFoward).Append(doubleCoinsTrans.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack)).AppendInterval(1f).AppendCallback(SetTweenAlphaReverse).Append(doubleCoinsTrans.DOLocalMoveY(-600, 0.5f).SetEase(Ease.InBack)).AppendCallback(OnDoubleEffectFinished).SetAutoKill(false).Pause();
    }

    /// <summary>
    /// 获取双倍金币的按钮 点击后的回调函数
    /// 播放双倍金币的特效
    /// 设置双倍金币的动画
    /// 设置用户界面的显隐
    /// </summary>
    public void SetDoubleTween()
    {
         NGUITools.SetActive(doubleCoinsTrans.gameObject, true);
        doublePosTween.Restart(true);
        MonoSingleton<FxManager>.Instance.DoubleGoldFxShow();
    }

    /// <summary>
    /// 设置背影Tween前置动画
    /// </summary>
    private void SetTweenAlphaFoward()
    {
        NGUITools.SetActive(backTween.gameObject, true);
        backTween.PlayFowardFromBeginning();
    }

    /// <summary>
    /// 当动画结束后的回调函数
    /// </summary>
    private void OnDoubleEffectFinished()
    {
        NGUITools.SetActive(doubleCoinsTrans.gameObject, false);
    }

    private void SetTweenAlphaReverse()
    {
        backTween.PlayReverseFromBeginning();
    }

    /// <summary>
    /// 当背影动画结束后的回调函数
    /// </summary>
    private void OnAlphaTweenFinished()
    {
        // The fade finishes both ways; only the end of the fade-out hides the backdrop.
        if (backTween.direction == AnimationOrTween.Direction.Reverse)
        {
            NGUITools.SetActive(backTween.gameObject, false);
        }
    }
}
