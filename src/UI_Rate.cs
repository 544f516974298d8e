/*
 * A rating prompt: showing it marks the rate flag, activates its object tree, plays the alpha and
 * scale tweens forward and disables the other panels through UIManager. Hiding plays both tweens
 * back; when the scale tween ends in reverse, the object is deactivated and OnPopupHide is raised.
 * Tapping the backdrop or the rate button closes it.
 */
using UnityEngine;

public class UI_Rate : UI_Popup {
    public TweenAlpha alphaTween;
    public TweenScale scaleTween;
    public GameObject rateButton;

    public GameObject backMask;

    public Void_None_Delegate OnPopupHide;

    public override UIManager.UIType uiType {
        get {
            return UIManager.UIType.Rate;
        }
    }

    protected override void Awake() {
        base.Awake();
    }

    protected override void Init() {
        scaleTween.animationCurve = UICurve.GetCurve.uppperMenu;
        scaleTween.SetOnFinished(OnScaleTweenFinished);
        // The backdrop closes the popup directly, and the rate button closes it after opening the
        // rating page.
        UIEventListener.Get(backMask).RegisterButtonMethod(PopupHide, uiType, false);
        UIEventListener.Get(rateButton).RegisterButtonMethod(OnRateButtonClicked, uiType, true);
    }
   
    /// <summary>
    /// HasRate is set before the platform rating opens, then the popup closes as if the backdrop
    /// had been tapped.
    /// </summary>
    private void OnRateButtonClicked(GameObject button) {
        PlayerPrefsManager.HasRate = true;
        Platform.Rating();
        PopupHide(backMask);
    }

    /// <summary>
    /// The forward end of showing does nothing here; only the reverse end deactivates the popup and
    /// notifies listeners.
    /// </summary>
    private void OnScaleTweenFinished() {
        if (scaleTween.direction == AnimationOrTween.Direction.Reverse) {
            UnityVersionUtil.SetActiveRecursive(gameObject, false);
            if (OnPopupHide != null)
            {
                OnPopupHide();
            }
        }
    }
    public override void PopupHide(GameObject button) {
        base.PopupHide(button);
        alphaTween.PlayReverse();
        scaleTween.PlayReverse();
        UIManager.Instance.HidePopupEnabledOtherPanel();
    }
    public override void PopupShow(GameObject button) {
        Debug.Log("!! UI_Rate PopupShow ======");
        base.PopupShow(button);
        // HasRate is already set when the prompt is shown, not only when rate is tapped.
        PlayerPrefsManager.HasRate = true;
        UnityVersionUtil.SetActiveRecursive(gameObject, true);
        alphaTween.PlayForward();
        scaleTween.PlayForward();
        UIManager.Instance.ShowPopupDisabledOtherPanel(uiType);
    }
}
