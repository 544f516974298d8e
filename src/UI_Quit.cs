/*
 * A quit popup: showing it does not open a dialog but calls a static exit method on an Android
 * bridge class, passing Unity's current activity.
 */
using UnityEngine;

public class UI_Quit : UI_Popup {
    public TweenAlpha alphaTween;
    public TweenScale scaleTween;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject moreGameButton;
    public GameObject backBoard;

    public override UIManager.UIType uiType {
        get {
            return UIManager.UIType.Quit;
        }
    }

    protected override void Awake() {
        base.Awake();
    }
    protected override void Init() {
        // Only the scale tween's finish is hooked.
        scaleTween.SetOnFinished(OnTweenFinished);
    }

    void Start() {
        RegisterEvent();
    }

    void OnTweenFinished() {
    }

    void RegisterEvent() {
    }

    void OnYesButtonClicked(GameObject button) {
    }

    void OnMoreGameButtonClicked(GameObject button) {
    }
    
    /// <summary>
    /// Does not call base.PopupShow; the activity comes from the static currentActivity field of
    /// UnityPlayer and is passed to the bridge's exit call.
    /// </summary>
    public override void PopupShow(GameObject button) {
        AndroidJavaClass bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        bridge.CallStatic("exit", currentActivity);
    }
    public override void PopupHide(GameObject button) {
    }
}
