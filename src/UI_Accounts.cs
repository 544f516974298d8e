/*
 * End-of-round reward popup showing the gold earned, with a collect button and an ad-backed double
 * button. PopupShow pushes the Account UI type, turns off the back key and plays the show tweens.
 * Hiding plays them in reverse, and OnTweenDone then deactivates the panel, unwinds the UI type
 * stack and starts a new round unless the reward came while offline. Callers must set the three
 * delegates, and call SetGoldAndType before PopupShow, because PopupShow reads isOffline.
 */
using UnityEngine;

public class UI_Accounts : UI_Popup{

	public override UIManager.UIType uiType {
		get{return UIManager.UIType.Account;}
	}
	
	public TweenAlpha alphaTween;
	public TweenScale tweenScale;
	public GameObject collectButton;
	public GameObject doubleButton;
	public UILabel typeLabel;
	public UILabel gold_Label;
	public UILabel collectLabel;
	public UISprite doubleBackSprite;
	public BoxCollider doubleCollectCollider;
	
	public Void_None_Delegate rewardDelegate;
	public Void_Bool_Delegate doubleRewardDelegate;
	public Void_None_Delegate resetGameDelegate;
	
	public Transform posParent; //for advers demo

	private bool isOffline;

	
	protected override void Awake () {
		base.Awake ();
	}
	
	// Use this for initialization
	void Start () {
		Debug.Log("!! UIManager Start =====");
		RegisterEvent ();
	}

	/// <summary>
	/// The alpha tween's finish callback drives both the fireworks after showing and the cleanup
	/// after hiding.
	/// </summary>
	protected override void Init () {
		tweenScale.animationCurve = UICurve.GetCurve.uppperMenu;
		alphaTween.SetOnFinished (OnTweenDone);
	}

	void RegisterEvent () {
		UIEventListener.Get (collectButton).RegisterButtonMethod (OnCollectButtonCollect, uiType);
		UIEventListener.Get (doubleButton).RegisterButtonMethod (OnDoubleButtonCollect, uiType);
	}

	void OnCollectButtonCollect (GameObject button) {
        // Setting the type to None before the reward delegate runs gives OnTweenDone's unwind loop
        // another entry to pop later.
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel (UIManager.UIType.None);
		rewardDelegate ();
	}
    void OnDoubleButtonCollect (GameObject button) {
		Debug.Log ("dbg--UI_Account--OnDoubleButtonCollect");
		// The double-reward delegate is stored on Platform, and the ad callback calls it with
		// true.
		Platform.Instance.OnUnityAdsFinished = doubleRewardDelegate;
        Platform.Instance.ShowUnityAds(() => 
		{
			Platform.Instance.OnUnityAdsFinished (true);
		});


		// The click is recorded at once, whether or not the ad finishes.
		MyFlurry.DoubleResultClick();
	}
    void OnTestDoubleButtonCollect()
    {
        Platform.Instance.OnUnityAdsFinished(true);

    }

	void OnTweenDone () {
		if (alphaTween.direction == AnimationOrTween.Direction.Reverse) {
			UnityVersionUtil.SetActiveRecursive (gameObject, false);
			// Pops saved UI types until the current value is neither None nor contains the Account
			// bit, which removes both the Account entry from PopupShow and the None entry from
			// collecting.
			while (
				UIManager.curUIType == UIManager.UIType.Account ||
					(UIManager.curUIType == UIManager.UIType.None ||(UIManager.curUIType & UIManager.UIType.Account) !=0)) {
					MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel ();
				}
			// The back key was turned off in PopupShow; it is turned back on only once the hide
			// animation ends.
			MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;

			// Offline rewards return to the current screen without resetting the game.
			if (!isOffline) {
				// Start a new round.
				resetGameDelegate ();
			}
		} else if (alphaTween.direction == AnimationOrTween.Direction.Forward
		           && !isOffline) {
			MonoSingleton<FxManager>.Instance.ShowFireworks (new Vector3 (0.5f, 0.6f, 0), false);
		}
	}
	
	public override void PopupHide (GameObject button)
	{
		base.PopupHide (button);
		// Playing the tweens in reverse ends in OnTweenDone's reverse branch, which does the
		// deactivation and cleanup.
		alphaTween.PlayReverseFromBeginning ();
		tweenScale.PlayReverseFromBeginning ();
		MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
	}
	
	public override void PopupShow (GameObject button)
	{
		base.PopupShow (button);
		// Pushes the Account type, which blocks Escape in UIManager's exact-match check, on top of
		// turning the back key off below.
		MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel (uiType);
		UnityVersionUtil.SetActiveRecursive (gameObject, true);
		alphaTween.PlayFowardFromBeginning ();
		tweenScale.PlayFowardFromBeginning ();
		// The double button is gray and its collider is off whenever no ad is ready when the popup
		// opens.
		SetDoubleRewardButtonEnabled (Platform.Instance.IsUnityAdsReady);
		MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;

		if (!isOffline) {
			MonoSingleton<SoundManager>.Instance.PlayGameFinishEffect ();
		}
	}
	
	public void SetGoldAndType (bool isOffline, int gold) {
		this.isOffline = isOffline;
		if(isOffline){
			typeLabel.text = "while offline";
		}else{
			typeLabel.text = "this hit";
		}
		// For example, 2500000 gold shows as "2500k" on both labels.
		string curGold = Label_Counter.ChangeNumToString (gold);
		gold_Label.text = curGold;
		collectLabel.text = string.Format ("收集金币：" + curGold);
	}

	public void SetDoubleRewardButtonEnabled (bool enabled) {
		if (enabled) {
			doubleBackSprite.spriteName = "Accounts_Button_Green";
			doubleCollectCollider.enabled = true;
		} else {
			doubleBackSprite.spriteName = "Accounts_Button_Gray";
			doubleCollectCollider.enabled = false;
			if(UnityVersionUtil.IsActive(doubleCollectCollider.gameObject)){
				UnityVersionUtil.SetActiveRecursive(doubleCollectCollider.gameObject, false);
				UnityVersionUtil.SetActiveRecursive(doubleCollectCollider.gameObject, true);
			}
		}
	}


	
}
