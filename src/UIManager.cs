/*
 * Singleton that coordinates the UI. It tracks which UI types currently accept input as a flag
 * value, saved on a stack while popups cover it. It sends the Escape key to a stack of back
 * handlers, and converts world and viewport positions into NGUI logical coordinates. Awake builds
 * both stacks and the logical screen size, so popups can push back handlers before this object's
 * Start registers events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoSingleton<UIManager> {
	public const int UILayers = 512;

	/// <summary>
	/// Holds earlier curUIType values as ints, one per open popup, so closing a popup restores the
	/// value from before it opened.
	/// </summary>
	private System.Collections.Generic.Stack<int> layerStack;
	public UI_Menu ui_Menu;
	public UI_Upgrade ui_Upgrade;
	public UI_DistanceSlider ui_distanceSlider;
	public UI_Misc ui_misc;
	public UI_Accounts ui_Accounts;
	public UI_Quit ui_Quit;
	public Camera ui_camera;
	public UI_Setting ui_Setting;
	public UI_Ball ui_Ball;
	public UI_Credits ui_Credits;
	public UI_Rate ui_Rate;
	public UI_Guide ui_Guide;
	public UI_Mission ui_mission;
	public UI_Character ui_character;
    public UI_Effect ui_effect;
	public UI_Loading ui_load;

	public GameObject UILightObj;

	private GameObject backBoardPanel;
	private TweenAlpha maskTweenAlpha;
	/// <summary>
	/// Back handlers, newest on top; the bottom entry is always the Quit popup's PopupShow.
	/// </summary>
	private Stack<Void_GameObject_Delegate> BackStack;

	public bool isBackListnerEnabled = true;
	/// <summary>
	/// Bit flags, so curUIType can hold several panels at once; tests against it use either
	/// equality or a bitwise AND.
	/// </summary>
	[System.Flags]
	public enum UIType {
		None = 0,
		Upgrade = 1 << 0,
		Menu =  1 << 1,
		Account = 1 << 2,
		Ball =  1 << 3,
		Quit =  1 << 4,
		Gift = 1 << 5,
		Setting = 1 << 6,
		Credits = 1 << 7,
		Rate = 1 << 8,
		Mission = 1 << 9,
		Character = 1 << 10,
		All = 1 << 11
	};

	private const int NORMAL_WIDTH = 480;
	private const int NORMAL_HEIGHT = 800;
	
	/// <summary>
	/// The starting state, with several main panels active together.
	/// </summary>
	public static UIType curUIType = UIType.Upgrade | UIType.Menu 
		| UIType.Ball | UIType.Mission | UIType.Character;

	static int width   = 0;
	static int height  = 0;
	static bool hasInitUIAdapter = false;
	
	private Camera MainCam;
	public enum AdapterType{
		OnlyShrinkWhileWidthSmaller = 0,
		
		WidthWithScreen = 1,
		
	}

	
	// Use this for initialization
	protected override void Awake () {
		base.Awake ();
        Init ();
		CalculateUIInfo ();
        InitBackLisner ();
		InitLoadingTexture ();
	}
	
	void Start () {
		RegisterEvent ();
	}
	void Update () {
		BackListnerUpdate ();
	}

	protected override void Init () {
		layerStack = new Stack<int> ();
		MainCam = Camera.main;
	}

	void RegisterEvent () {
		ui_Upgrade.UpdateGoldInfo += delegate () {
			ui_Menu.UpdateGoldDynamicly(1f); 
		};
		
		MonoSingleton<GameController>.Instance.RegisterMenuHideEffect ();
	}

	public void ResetUI () {
		ui_distanceSlider.ResetUI ();
		ui_Upgrade.SetPanelShow ();
		ui_Upgrade.UpdateUpgradeButtonState ();
		NGUITools.SetActive (UILightObj, true);
	}

	public void HideLightObj () {
		NGUITools.SetActive (UILightObj, false);
	}

	public void ShowLightObj () {
		NGUITools.SetActive (UILightObj, true);
	}

	/// <summary>
	/// Each call must be matched by HidePopupEnabledOtherPanel, or the stack keeps a stale entry.
	/// </summary>
	public void ShowPopupDisabledOtherPanel (UIType type) {
		layerStack.Push ((int)curUIType);
		curUIType = type;
	}

	public void HidePopupEnabledOtherPanel () {
		// An empty stack leaves curUIType unchanged, so extra calls do nothing.
		if (layerStack.Count != 0) {
			curUIType = (UIManager.UIType)(layerStack.Pop ());
		}
	}



	//--------------Loading demo-----------------------
	void InitLoadingTexture(){
		ui_load.enable();
	}

	void InitBackLisner () {
		BackStack = new Stack<Void_GameObject_Delegate> ();
		BackStack.Push (ui_Quit.PopupShow);
	}

	void BackListnerUpdate () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (isBackListnerEnabled && !ui_load.IsShowing) {
				// Only an exact Account or Gift value blocks the key; a combined flag value does
				// not match these cases.
				switch (curUIType) {
				// Player can't press back button if it's one these
				case UIType.Account:
				case UIType.Gift:
					return;
				}
				// Above the base entry, the top handler is popped before being called with null.
				// The last entry is only peeked, so Escape on the main screen always reaches the
				// Quit popup.
				if (BackStack.Count > 1) {
					BackStack.Pop () (null);
				} else if (BackStack.Count == 1) {
					BackStack.Peek () (null);
				}
			}
		}
	}

	public void PushBackListner (Void_GameObject_Delegate method) {
		BackStack.Push (method);
	}

	/// <summary>
	/// Stack.Pop throws InvalidOperationException on an empty stack.
	/// </summary>
	public void RemoveTopBackListner () {
		BackStack.Pop ();
	}
	#region UIAdapter	
	
	public int Height{
		get{return height;}
	}
	
	public int Width{
		get{return width;}
	}
	/// <summary>
	/// 获取UI逻辑屏幕的宽和高，逻辑屏幕是和设计图的分辨率一样的。
	/// 虽然尽了最大的努力，但是还是无法达到unity4.3的方式:UIRoot.list[0].adjustedSize
	/// </summary>
	private static void CalculateUIInfo(){
		// Scales the screen to the root's activeHeight; for example, with activeHeight 800 on a
		// 1080×1920 screen, the logical size is 450×800.
		if (!hasInitUIAdapter) {
			UIRoot uiroot = UIRoot.list [0];
			float adapter = (float)uiroot.activeHeight / (float)Screen.height;
			height = Mathf.CeilToInt (Screen.height * adapter);
			width  = Mathf.CeilToInt (Screen.width * adapter);
			
		}
		// The static flag limits this to one calculation per run, so later resolution changes keep
		// the first size.
		hasInitUIAdapter = true;
	}

	public static void UIAdapter(Transform target,AdapterType adpterType){
	}
	/// <summary>
	/// 将屏幕显示UI的坐标转换成ui使用的逻辑坐标
	/// </summary>
	public Vector3 ChangeScreenPosToUIPos(Vector3 pos){
		// The viewport point is shifted so (0.5, 0.5) maps to the origin, then scaled to logical
		// size; for example, x 0.75 at width 450 gives 112.5.
		Vector3 normalView = MainCam.WorldToViewportPoint(pos);
		
		return (normalView.x - 0.5f) * width  * Vector3.right
			 + (normalView.y - 0.5f) * height * Vector3.up;
	}
	
	
	public  Vector3 ChangeViewPosToUIPos(Vector3 pos){
		return  (pos.x - 0.5f) * width  * Vector3.right
			+   (pos.y - 0.5f) * height * Vector3.up;
	}
	
	public Vector3 ChangeUIPosToViewPos(Transform target){
		// The depth is set to zero so the result can be passed back as a plain 2D viewport point.
		Vector3 pos = ui_camera.WorldToViewportPoint(target.position);
		pos.z = 0;
		return pos;
	}
	/// <summary>
	/// Close or reopen all UI
	/// </summary>
	public void CloseAllUI () {
		// Toggles the UI camera, so a second call shows again whatever the first one hid.
		if (ui_camera.enabled) {
			ui_camera.enabled = false;
   	   	}
   	   	else {
			ui_camera.enabled = true;
   	   	}
	}
	#endregion

}
