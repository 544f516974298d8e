/*
 * Drives a ball-selection popup that Start fills with one button per ball inside a scroll grid.
 * Clicks on the ball or back sprite go through a 0.2 second delayed handler that opens or closes
 * the popup, and each direction hides or restores other UIManager panels and plays three position
 * tweens. The arrays built in GenerateButtons are indexed by ball ID minus one and shared by every
 * selection and lock routine, so GenerateButtons must run first. An unlock runs in stages:
 * UnlockBalls locks input and opens the panel, the open tween's finish callback grants and selects
 * the ball, and SetForeUnLockState then starts a five second auto-close.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Ball : UI_Popup
{
	/// <summary>
	/// Number of balls; GenerateButtons sizes every per-ball array from it, and the selection code
	/// clamps larger IDs to it.
	/// </summary>
	public static int BallCount = 51;
	private const float BALL_UI_RATIO = 1.0f;
	public UISprite golfSprite;
	public UISprite golfback;

	public GameObject clipPanelObj;
	public GameObject backButton;

	/// <summary>
	/// While true, ball clicks and popup toggles are ignored; UnlockBalls sets it and
	/// SetForeUnLockState clears it.
	/// </summary>
	public bool isForceLockState = false;
	/// <summary>
	/// Raised by SetForeUnLockState and dropped by any real toggle or ball change, so the panel
	/// closes by itself only if nothing happens for five seconds.
	/// </summary>
	private bool isForceBackFlag = false;

	/// <summary>
	/// Seconds counted by UpdateAutoBack while the auto-close flag is up.
	/// </summary>
	private float BackTime = 0f;

	/// <summary>
	/// Copy of BallCount taken in GenerateButtons; SetScrollViewPos uses it for the number of grid
	/// rows.
	/// </summary>
	private int golfCounts;

	public UIScrollView scrollView;

	public UIDragScrollView dragScrollView;

	private UISprite[] golfSprites;
	private UISprite[] backSprites;

	private UISprite[] rightBgSps;

	private UISprite[] LockSprites;

	private GameObject[] distanceLabelObjs;

	private TweenScale[] scaleTweens;

	/// <summary>
	/// Highest owned ball ID; buttons up to it are drawn unlocked and buttons above it locked.
	/// </summary>
	private int MaxPlayerLevel = 0;

	public Transform gridTrans;

	public UI_RewardCup ui_RewardCup;

	public TweenPosition BallPosAnima;

	public TweenPosition BackPosAnima;

	private const int COUNT_EACH_LINE = 3;

	private const float BACK_BOARD_WIDTH = 370f;

	/// <summary>
	/// Ball being unlocked, held from UnlockBalls until the open tween finishes and
	/// OnUnlockPanelShowDone applies it.
	/// </summary>
	private int unlockID;

	/// <summary>
	/// Whether the popup is open; decides whether a delayed click opens or closes it.
	/// </summary>
	private bool isShowPopup = false;

	public Transform popup_Parent;

	public TweenPosition popup_anima;

	private const float POPCHANGE_TIME = 0.3f;

	#region UIType
	public override UIManager.UIType uiType
	{
		get { return UIManager.UIType.Ball; }
	}
	#endregion

	protected override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		Debug.Log("!! UI_Ball Start =========:" + gameObject.name);
		// InitTimer attaches the tween finish callback and puts the popup in its closed pose
		// before anything can toggle it. CreateMask needs transform.parent to contain the upgrade
		// panel path.
		InitTimer();
		RegisterEvent();
		GenerateButtons();
		ResetUI();
		CreateMask();
	}

	void Update()
	{
		UpdateAutoBack();
	}

	protected override void Init()
	{

	}

	private void RegisterEvent()
	{
		// The ball sprite's parent and the back sprite's parent both route to the same toggle
		// handler.
		UIEventListener listener = UIEventListener.Get(golfSprite.parent.gameObject);
		listener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Ball, true);
		listener.isNormalScale = true;
        Debug.Log("dbg--隐藏整个屏幕都能点击的按钮");

        UIEventListener listener_2 = UIEventListener.Get(golfback.parent.gameObject);
		listener_2.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Ball, true);
		listener_2.isNormalScale = true;
	}

	public override void ResetUI()
	{
		NGUITools.SetActive(backButton, false);
	}

	private void InitTimer()
	{
		popup_anima.ResetToBeginning();
		isShowPopup = false;
		popup_anima.SetOnFinished(OnUnlockPanelShowDone);
	}

	private void OnGolfClicked(GameObject button)
	{

        Debug.Log("dbg--UI_Ball--OnGolfClicked");
		myBtn = button;
		// The click is handled 0.2 seconds later in DelayOnGolfClicked. Only the most recent
		// click is kept, so a second click inside that window replaces the first.
		CancelInvoke("DelayOnGolfClicked");
		Invoke("DelayOnGolfClicked", 0.2f);

	}
	void DelayOnGolfClicked()
	{
        Debug.Log("dbg--UI_Ball--OnGolfClicked:"+ myBtn + "是否失去焦点：" + MyGameController.isFocus);
        // A click is dropped during a forced unlock, outside the Normal game state, or when
        // MyGameController.isFocus is false. A toggle that gets through cancels any pending
        // auto-close.
        if (isForceLockState || GameController.gameState != GameController.GameState.Normal||!MyGameController.isFocus)
		{
			return;
		}

		isForceBackFlag = false;
		if (isShowPopup)
		{
			ClosePanel(myBtn);
		}
		else
		{
			ShowPanel(myBtn, PlayerPrefsManager.CurBall);
		}
	}
	/// <summary>
	/// Button from the latest click, kept so the delayed handler can pass it on; code-driven
	/// toggles pass this component's own gameObject.
	/// </summary>
	GameObject myBtn;
	
    /// <summary>
    /// Raised with the new ball ID whenever the selected ball changes.
    /// </summary>
    public event Void_Int_Delegate OnBallChanged;

	// 关闭界面
	private void ClosePanel(GameObject button)
	{
		Debug.Log("!! UI_Ball ClosePanel ===");
		
		isShowPopup = false;

		NGUITools.SetActive(backButton, false); 

		
		/*********** ###UI### ***********/
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelShow();	
		
        MonoSingleton<UIManager>.Instance.ShowLightObj();
		
		/*********** ###OTHER### ***********/
	
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow();
		MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnShow();
		
		// ShowPanel always pushes OnGolfClicked as a back listener, but here it is popped only
		// when a button is passed.
		if(button != null)
		{
			MonoSingleton<UIManager>.Instance.RemoveTopBackListner();
		}
		
        MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuDisabled();
		
		MonoSingleton<GameController>.Instance.camController.SetBallNormal();
		
		MonoSingleton<GameController>.Instance.ShowSwingAnima ();
		
		
		/*********** ###ANIMA### ***********/
		popup_anima.PlayReverse();
		// When popup_anima finishes this reverse play, OnUnlockPanelShowDone hides the reward cup
		// and deactivates the grid.
		BallPosAnima.PlayReverse();
        BackPosAnima.PlayReverse();
		MonoSingleton<GameController>.Instance.ShowGuildUpgrad();

        MonoSingleton<GameController>.Instance.ReShowOffline();
    }

	// 显示界面
	private void ShowPanel(GameObject button, int ID)
	{
		Debug.Log("!! UI_Ball ShowPanel ===");
        // Reactivated here because the previous close deactivated the grid.
        UnityVersionUtil.SetActiveRecursive(gridTrans.gameObject, true);
        
		isShowPopup = true;
		
		NGUITools.SetActive(backButton, true); 
		
		// UpdateLockAll ends by resetting the scroll view, and SetScrollViewPos moves relative to
		// that reset position, so this order is required.
		UpdateLockAll(ID);
		SetScrollViewPos(ID);
		
		/*********** ###UI### ***********/
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelHide();	
        MonoSingleton<UIManager>.Instance.HideLightObj();
		
		/*********** ###OTHER### ***********/

		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide();
		MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnHide();
		
		// 金杯
		ui_RewardCup.RewardCupShow();
		
		// Makes the toggle the top back listener so a back action closes the popup.
		MonoSingleton<UIManager>.Instance.PushBackListner(OnGolfClicked);
		
        MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuEnabled();

		MonoSingleton<GameController>.Instance.camController.SetBallFeature();
		
		MonoSingleton<GameController>.Instance.HideSwingAnima (0.5f);
		
		/*********** ###ANIMA### ***********/
		popup_anima.PlayForward();
		BallPosAnima.PlayForward();
        BackPosAnima.PlayForward();
    }
	
	public void BallBtnHide()
	{
		// Slides only the ball button; BallBtnShow reverses it. Other popups call these while they
		// are open.
		BallPosAnima.ResetToBeginning();
		BallPosAnima.PlayForward();
	}
	
	public void BallBtnShow()
	{
		BallPosAnima.PlayReverse();	
	}
	
	private void SetScrollViewPos(int ID)
	{
        // With 51 balls, targetLine is 51 / 3 - 1 = 16. For ID 7, curLine is (7 - 1) / 3 = 2, so
        // curY = Lerp(-6, 1359, 2 / 16) = 164.625, and the view moves up by the difference from
        // its current y.
        if (ID >= BallCount)
        {
            ID = BallCount;
        }
		int curLine = (ID - 1) / COUNT_EACH_LINE;
		int targetLine = (golfCounts / COUNT_EACH_LINE) - 1;
		float curY = Mathf.Lerp(SCROLL_VIEW_MIN_Y, SCROLL_VIEW_MAX_Y, ((float)curLine) / ((float)targetLine));
		float moveY = curY - scrollView.transform.localPosition.y;
		scrollView.MoveRelative(Vector3.up * moveY);
	}
	
	private const float SCROLL_VIEW_MIN_Y = -6f;
	
	private const float SCROLL_VIEW_MAX_Y = 1359f;
	
	/// <summary>
	/// Forwarding press and drag from each button to the drag component lets a drag that starts on
	/// a button still scroll the list.
	/// </summary>
	private void OnDragScrollViewPressed(GameObject button, bool isPressed)
	{
		dragScrollView.OnPress(isPressed);
	}
	
	private void OnDragScrollViewDragged(GameObject button, Vector2 delta)
	{
		dragScrollView.OnDrag(delta);
	}
	
	private void OnGolfButtonClicked(GameObject button)
	{
		if (isForceLockState)
		{
			return;
		}
		// GenerateButtons names buttons GolfButton_NN, so the part after the underscore is the ID;
		// "GolfButton_07" gives 7.
		int ID = int.Parse(button.name.Split(new char[] { '_' })[1]);
		ClickButtonForID(ID);
	}
	
    private void ClickButtonForID(int ID)
    {
        // Unowned balls are ignored. Picking a different owned ball moves the highlight, plays
        // that button's scale tween, saves it as current and raises OnBallChanged. Picking the
        // current ball toggles the popup instead.
        if (PlayerPrefsManager.GetHasBall(ID))
        {
            if (PlayerPrefsManager.CurBall != ID)
            {
                isForceBackFlag = false;
				SetBackSelected(PlayerPrefsManager.CurBall, false);
				SetBackSelected(ID, true);
				
                // An ID above BallCount stores BallCount and skips the scale tween, but
                // OnBallChanged still receives the unclamped ID.
                if (ID <= BallCount)
                {
                    scaleTweens[ID - 1].PlayFowardFromBeginning();
					PlayerPrefsManager.CurBall = ID;
                }
				else
				{
					PlayerPrefsManager.CurBall = BallCount;
				}

                OnBallChanged(ID);
            }
            else
            {
                OnGolfClicked(gameObject);
                Debug.Log("dbg--UI_Ball--ClickButtonForID");
			}
        }
    }
	
    private void ClickNewBallForID(int ID)
    {
        // Called after an unlock. It matches ClickButtonForID, except for the last ball: once
        // selecting it has set HasLastBallClick, it only toggles the popup.
        if (PlayerPrefsManager.GetHasBall(ID))
        {
            if (ID >= BallCount && PlayerPrefsManager.HasLastBallClick)
            {
                Debug.Log("dbg--UI_Ball--ClickNewBallForID");
                OnGolfClicked(gameObject);
            }
            else
            {
                if (PlayerPrefsManager.CurBall != ID)
                {
                    isForceBackFlag = false;
                    SetBackSelected(PlayerPrefsManager.CurBall, false);
                    SetBackSelected(ID, true);

                    if (ID <= BallCount)
                    {
                        scaleTweens[ID - 1].PlayFowardFromBeginning();
                        PlayerPrefsManager.CurBall = ID;
                    }
                    else
                    {
                        PlayerPrefsManager.CurBall = BallCount;
                    }

                    OnBallChanged(ID);
                }
                else
                {
                    OnGolfClicked(gameObject);
                }
            }
        }
    }
	
	/// <summary>
	/// Ball_Button_1 with the lock hidden is the unlocked look; Ball_Button_3 with the lock shown
	/// is the locked look. IDs above BallCount are clamped to the last button.
	/// </summary>
	private void SetButtonState(int ID, bool enabled)
	{
        if (ID > BallCount)
        {
            ID = BallCount;
        }
        if (enabled)
		{
            backSprites[ID - 1].spriteName = "Ball_Button_1";
            NGUITools.SetActive(LockSprites[ID - 1].gameObject, false);


        }
		else
		{
			backSprites[ID - 1].spriteName = "Ball_Button_3";
            NGUITools.SetActive(LockSprites[ID-1].gameObject, true);
		}
	}
	
	private void SetBackSelected(int ID, bool isSelected)
	{
        if (ID > BallCount)
        {
            ID = BallCount;
        }

        // Selecting the last ball records HasLastBallClick, which ClickNewBallForID checks.
        if (isSelected && ID == BallCount)
        {
            PlayerPrefsManager.HasLastBallClick = true;
        }

        if (isSelected)
		{
            backSprites[ID - 1].spriteName = "Ball_Button_2";
            rightBgSps[ID-1].spriteName = "ball_text_1";

        }
        else
        {
            // A deselected button returns to the unlocked look only if its ID is within
            // MaxPlayerLevel; otherwise it gets the locked look.
            if (ID <= MaxPlayerLevel)
            {
                backSprites[ID - 1].spriteName = "Ball_Button_1";
            }
            else
            {
                backSprites[ID - 1].spriteName = "Ball_Button_3";
            }
            rightBgSps[ID - 1].spriteName = "ball_text";
        }			
	}
	
	private void UpdateLockAll(int id)
	{
        // Only buttons up to MaxPlayerLevel are touched. The current ball gets the selected
        // sprites and the rest get the unlocked state; buttons above keep the sprites they had.
        for (int i = 1; i <= BallCount; i++)
        {
            if (i <= MaxPlayerLevel)
            {
                if (i == PlayerPrefsManager.CurBall)
                {
                    if (i > BallCount)
                    {
                        i = BallCount;
                    }

                    backSprites[i - 1].spriteName = "Ball_Button_2";
                    rightBgSps[i - 1].spriteName = "ball_text_1";
                    NGUITools.SetActive(LockSprites[i - 1].gameObject, false);
                }
                else 
                {
                    SetButtonState(i, true);
                }
            }
        }
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// Each call adds a new TweenColor that fades the ball sprite to white over 0.5 seconds. IDs
	/// above BallCount show nothing.
	/// </summary>
	private void ShowUnlockAlphaTween(int ID)
	{
        if (ID <= BallCount)
        {
            TweenColor colorTween = golfSprites[ID - 1].gameObject.AddComponent<TweenColor>();
            colorTween.duration = 0.5f;
            colorTween.to = Color.white;
            colorTween.PlayFowardFromBeginning();
        }
	}
	
	private void GenerateButtons()
	{
		Debug.Log("!! UI_Ball GenerateButtons ===");
		// The prefab is cloned once per ball under the scroll view's Grid child, which must exist.
		GameObject button_Ori = ResourcesManager.GetPrefab("GolfButton");
		
		golfCounts = UI_Ball.BallCount;
		
		// 获得放置按钮的Grid
		Transform parent = scrollView.transform.Find("Grid");
		UIGrid grid = parent.GetComponent<UIGrid>();
		
		// 按钮对象的数组
		golfSprites = new UISprite[golfCounts];
		backSprites = new UISprite[golfCounts];

        rightBgSps = new UISprite[golfCounts];

        scaleTweens = new TweenScale[golfCounts];
		
		distanceLabelObjs = new GameObject[golfCounts];

		LockSprites = new UISprite[golfCounts];
		
		int curSelect = PlayerPrefsManager.CurBall;
		
        // 循环生成每一个按钮
        for (int i = 1; i <= golfCounts; i++)
        {
            string str = i.ToString();
            Transform t = ((GameObject)GameObject.Instantiate(button_Ori)).transform;
            // OnGolfButtonClicked parses this two-digit name back into the ID, e.g. GolfButton_05
            // gives 5.
            t.name = string.Format("GolfButton_{0:D2}", i);
            t.parent = parent;
            t.localScale = Vector3.one;
			t.localPosition = Vector3.zero;

            distanceLabelObjs[i - 1] = t.transform.Find("Level_Back/Name_Label").gameObject;
            distanceLabelObjs[i - 1].GetComponent<UILabel>().text = Singleton<DataCalManager>.Instance.GetName(i);
            t.transform.Find("Level_Back/Level_Label").GetComponent<UILabel>().text = "等级"+ str;

            // 获得图片
            UISprite sprite = t.transform.Find("Golf_Sprite").GetComponent<UISprite>();
            sprite.spriteName = "tuBiao_" + str;
            sprite.MakePixelPerfect();
            sprite.transform.localScale = Vector3.one * BALL_UI_RATIO;
            golfSprites[i - 1] = sprite;
            backSprites[i - 1] = t.GetComponent<UISprite>();
            rightBgSps[i - 1] = t.transform.Find("Level_Back").GetComponent<UISprite>();
            scaleTweens[i - 1] = t.GetComponent<TweenScale>();

            LockSprites[i - 1] = t.transform.Find("Lock_Sprite").GetComponent<UISprite>();
            
            UIEventListener listener = UIEventListener.Get(t.gameObject);
            listener.RegisterButtonMethod(OnGolfButtonClicked, UIManager.UIType.Ball, false);
			listener.onPress += OnDragScrollViewPressed;
			listener.onDrag += OnDragScrollViewDragged;

			// 每个按钮进行判断，如果已经解锁了显示
			if (PlayerPrefsManager.GetHasBall(i))
			{
				// Because i rises, this ends as the highest owned ID even when lower IDs are not
				// owned.
				MaxPlayerLevel = i;
			}
            
            if (curSelect == i)
            {
                SetBackSelected(i, true);
            }
            else
            {
                SetBackSelected(i, false);
            }
        }
		
		// 重定位UI
		scrollView.ResetPosition();
		grid.Reposition();
	}

	/// <summary>
	/// Opens the panel in the forced-lock state with no button, so clicks are ignored until
	/// SetForeUnLockState. The button looks unlocked at once, but ownership is saved only in
	/// OnUnlockPanelShowDone after the open tween finishes. Back listeners stay disabled meanwhile.
	/// </summary>
	public void UnlockBalls(int ID)
	{
        unlockID = ID;
        
		isForceLockState = true;    

        ShowPanel(null, ID);
		
		// 显示解锁
        MaxPlayerLevel = ID;
		SetButtonState(ID, true);

        // 增加金杯解锁
        ui_RewardCup.LevelUp(unlockID);

        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;

    }

	/// <summary>
	/// Grants the ball and refreshes the level-up mission reminder without any panel, tween or
	/// selection change.
	/// </summary>
	public void UnlockBallsWithOutEffect(int ID)
	{
		MaxPlayerLevel = ID;
		
		PlayerPrefsManager.SetHasBall(ID, true);
		
		MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.LEVEL_UP_TIMES);
	}

	/// <summary>
	/// Runs whenever popup_anima finishes, in either direction. After a forced open it saves the
	/// ball, selects it, plays the fade and the fireworks at its button, and completes the reward
	/// cup. After a close it hides the cup and deactivates the grid.
	/// </summary>
	private void OnUnlockPanelShowDone()
	{
		if(isForceLockState)
		{
			ShowUnlockAlphaTween(unlockID);

			PlayerPrefsManager.SetHasBall(unlockID, true);
			
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.LEVEL_UP_TIMES);
			
			// While isForceLockState is still true, a toggle requested here is dropped by
			// DelayOnGolfClicked unless the lock clears within 0.2 seconds.
			ClickNewBallForID(unlockID);
            if (unlockID <= BallCount)
            {
                // 显示烟火
                UISprite sprite = backSprites[unlockID - 1];
                Vector3 pos = MonoSingleton<UIManager>.Instance.ChangeUIPosToViewPos(sprite.transform);
                MonoSingleton<FxManager>.Instance.ShowFireworks(pos, true);
            }

            // 金杯解锁
            ui_RewardCup.OnPosTweenFinished();
		}
		
		if (popup_anima.direction == AnimationOrTween.Direction.Reverse)
        {
            ui_RewardCup.RewardCupHide();
            UnityVersionUtil.SetActiveRecursive(gridTrans.gameObject, false);
		}
	}
	
	/// <summary>
	/// Ends the forced state, re-enables back listeners and starts the five second countdown from
	/// zero.
	/// </summary>
	public void SetForeUnLockState()
	{
		isForceLockState = false;
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
         
        isForceBackFlag = true;
		BackTime = 0f;
	}
	
	/// <summary>
	/// Adds frame time each Update. At five seconds it clears the flag and requests a toggle, which
	/// closes the panel if it is still open.
	/// </summary>
	private void UpdateAutoBack()
	{
		if(isForceBackFlag)
		{
			BackTime += Time.deltaTime;
			if(BackTime >= 5f)
			{
				BackTime = 0f;
				isForceBackFlag = false;
				OnGolfClicked(gameObject);
                Debug.Log("dbg--UI_Ball--UpdateAutoBack");
			}
		}
	}


	/// <summary>
	/// Walks the hierarchy depth first, logging each child's name and components before recursing
	/// into its children.
	/// </summary>
	private void OnShowChild(Transform parent)
	{
		for(int i = 0;i < parent.childCount; i++)
		{
			Debug.Log("父对象的名字是"+ parent.name+ "子对象的名字是"+ parent.GetChild(i).name);
			ForeachAllComponent(parent.GetChild(i));
			OnShowChild(parent.GetChild(i));
		}
	}

	public void ForeachAllComponent(Transform obj){
		Component[] components = obj.GetComponents<Component>();
		
		for(int i = 0; i <components.Length; i++){
			Debug.Log(obj.name+"对象的组件是：" + components[i].GetType());
		}
	}

	/// <summary>
	/// Clones the Power_Page sprite from the sibling upgrade panel; if the Find path is missing,
	/// .gameObject throws. The clone loses its TweenPosition and UI_UpgradeItem, its info and
	/// upgrade button are hidden, and it moves under this panel's parent. It sits at half the
	/// screen width and y -400, three screen widths wide and 150 high, with a fully transparent
	/// color.
	/// </summary>
	private void CreateMask(){
		GameObject temp = GameObject.Instantiate(transform.parent.Find("1_Upgrade_Panel/ScaleRoot/Anchor/UpgradeBack/Page_Parent/Power_Page" ).gameObject) as GameObject;
		DestroyImmediate(temp.GetComponent<TweenPosition>());
        DestroyImmediate(temp.GetComponent<UI_UpgradeItem>());
        temp.transform.parent = transform.parent;
        temp.transform.Find("info").localScale = Vector3.zero;
        temp.transform.Find("UpgradeBtn").localScale = Vector3.zero;
        temp.transform.Find ("UpgradeBtn").gameObject.SetActive (false);
		temp.transform.localPosition = new Vector3(Screen.width/2,-400,0);
        Debug.Log("dbg--屏幕的高度是："+ Screen.height+ "对象高度："+ temp.GetComponent<UISprite>().height); 
		temp.transform.localScale = new Vector3(1,1,1);
        temp.GetComponent<UISprite>().width = Screen.width*3;
		temp.GetComponent<UISprite>().height = 150;
		temp.GetComponent<UISprite>().color = new Color(0,0,0,0);
		temp.gameObject.SetActive(true);     
	}

	/// <summary>
	/// Logs the text of every UILabel under the given transform, along with its parent's name.
	/// </summary>
	private void OnShowText(Transform parent){
		UILabel[] labs = parent.transform.GetComponentsInChildren<UILabel>();

		for(int i = 0; i < labs.Length; i++){
			Debug.Log("字体父对象的名字是：" + labs[i].transform.parent.name+ "字体的名字是："+labs[i].transform.name+"字体是"+labs[i].text);
		}
	}
}
