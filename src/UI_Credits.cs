/*
 * Shows a credits popup by fading in its backdrop and scaling in its content while other panels
 * are disabled. Clicking the backdrop reverses both tweens; when the scale tween finishes in
 * reverse, the object is deactivated and the other panels are re-enabled.
 */
using UnityEngine;

public class UI_Credits : UI_Popup
{
	public TweenAlpha				backTween;

	public TweenScale			scaleTween;

	#region UIType
	public override UIManager.UIType uiType
	{
		get { return UIManager.UIType.Credits; }
	}
	#endregion
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Init()
	{

		scaleTween.animationCurve = UICurve.GetCurve.uppperMenu;
		
		UIEventListener.Get(backTween.gameObject).RegisterButtonMethod(PopupHide, uiType, false);
		
		scaleTween.SetOnFinished(OnScaleTweenFinished);
	}
	
	private void OnScaleTweenFinished()
	{
		// 如果目前为第二个结束动画
		if (scaleTween.direction == AnimationOrTween.Direction.Reverse)
		{
            // Only the reverse finish closes the popup; the forward finish leaves it open.
            UnityVersionUtil.SetActiveRecursive(gameObject, false);
			MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();
		}
	}

	public override void PopupShow(GameObject button)
	{
        
		base.PopupShow(button);	
        UnityVersionUtil.SetActiveRecursive(gameObject, true);
		backTween.PlayForward();
		scaleTween.PlayForward();
		
		MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(uiType);
	}
	
	public override void PopupHide(GameObject button)
	{
		base.PopupHide(button);	
		
		backTween.PlayReverse();
		scaleTween.PlayReverse();
	}

}
