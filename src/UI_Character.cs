/*
 * Runs the character-selection popup: its button, back sprite and full-screen back button all
 * toggle PopupShow and PopupHide. These hide or restore the ball, mission and upgrade panels and
 * switch the camera and player animation. List items are cloned from the first ItemList entry
 * until there is one per character record, then bound to the data with OnSelectItem as the
 * callback. Selecting an item previews that character but saves it only in state 2, and closing
 * calls ResetPlayer to return to the saved one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Character : UI_Popup
{

	public UISprite CharacterBtn;
    public UISprite backBtn;

    public GameObject clipPanelObj;
	
	public GameObject BigbackButton;


	// 主界面滚动条
	public UIScrollView scrollView;

	public UIGrid parGrid;

	private bool isShowPopup = false;

	public Transform popup_Parent;

	public TweenPosition popup_anima;

	public TweenPosition Character_anima;

	public TweenPosition Back_anima;
	
	public UISprite CharacterRemindFlag;

	#region UIType
	public override UIManager.UIType uiType
	{
		get { return UIManager.UIType.Character; }
	}
	#endregion

	protected override void Awake()
	{
		base.Awake();
	}

	#region 
	// 内部数据
	private const float SCROLL_VIEW_MIN_Y = -7f;
	private const float SCROLL_VIEW_MAX_Y = 75f;

	private List<CharacterData> characterDataList= new List<CharacterData>();

	public List<CharacterItem> ItemList = new List<CharacterItem>();
	private CharacterData TargetCharacterData;

	private int CurTargetChaIndex;

	private int curSelectIndex;
	#endregion

	protected override void Init()
	{

	}	

	void Start()
	{
		Debug.Log("!! UI_Character Start ===");
		 
		RegisterEvent();
		ResetUI();	
		
		UpdateReminder();
	}

	private void RegisterEvent()
	{
		// Scaled to zero, so the full-screen back button is invisible, though PopupShow still
		// activates it and it keeps its click handler.
		BigbackButton.transform.localScale = Vector3.zero;
        Debug.Log("dbg--隐藏点击整个界面返回的按钮");
		UIEventListener listener = UIEventListener.Get(backBtn.parent.gameObject);
		listener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Character, true);
		listener.isNormalScale = true;
		UIEventListener.Get(BigbackButton).RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Character, false);
		
		UIEventListener characterListener = UIEventListener.Get(CharacterBtn.parent.gameObject);
		characterListener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Character, true);
		characterListener.isNormalScale = true;
		
		// CloseGrid runs on every finish of popup_anima and acts only on the reverse one.
		popup_anima.SetOnFinished(CloseGrid);
	}

	 
	public override void ResetUI()
	{
		NGUITools.SetActive(BigbackButton, false);
		popup_anima.ResetToBeginning();
		
		characterDataList = DataManager.GetCharacterDataList();
		 
		// ItemList must hold at least one item to serve as the template, and the list only grows.
		// For example, 5 records and 3 items clones two items, named Item03 and Item04.
		int count  = characterDataList.Count - ItemList.Count;
		if(count > 0)
		{
			for (int i = 0; i < count; i++) 
			{
				GameObject itemgameObj = GameObject.Instantiate(ItemList[0].gameObject) as GameObject;
				CharacterItem itemThis = itemgameObj.GetComponent<CharacterItem>();
				
				itemgameObj.name = string.Format("Item{0:D2}", ItemList.Count);
				itemgameObj.transform.parent = parGrid.transform;
				itemgameObj.transform.localPosition = Vector3.zero;
				itemgameObj.transform.localScale = Vector3.one;
				
				ItemList.Add(itemThis);
			}
			scrollView.ResetPosition();
			parGrid.Reposition();		
		}
	}

	public void OnGolfClicked(GameObject button)
	{	
		// 如果这个界面是显示着
		if (isShowPopup)
		{
			PopupHide(button);
		}
		else
		{
			PopupShow(button);
		}
	}

	public override void PopupShow(GameObject button)
	{	
		Debug.Log("!! UI_Character PopupShow ===");
		base.PopupShow(button);	
		
		isShowPopup = true;
		
		// 初始化当前角色
		ShowLevelInfo();
		
		UpdateCharacterInfo();
		
		NGUITools.SetActive(BigbackButton, true);
		
		/*********** ###UI### ***********/
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelHide();	
            MonoSingleton<UIManager>.Instance.HideLightObj();
		
		/*********** ###OTHER### ***********/

		MonoSingleton<UIManager>.Instance.ui_Ball.BallBtnHide();
		
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide();
		
		MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuEnabled();
		
	    // 播放自娱自乐动画
		MonoSingleton<GameController>.Instance.playerAnimator.PlayIdelUIAnima();
		
		MonoSingleton<GameController>.Instance.camController.SetPlayerFeature();
		
		/*********** ###ANIMA### ***********/
		popup_anima.PlayForward();	
		Character_anima.PlayForward();
        Back_anima.PlayForward();	
	}

	public override void PopupHide(GameObject button)
	{
		Debug.Log("!! UI_Character PopupHide ===");		
		base.PopupHide(button);	
		
		isShowPopup = false;

		NGUITools.SetActive(BigbackButton, false );
		
		/*********** ###UI### ***********/
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelShow();	
		
            MonoSingleton<UIManager>.Instance.ShowLightObj();
		
		/*********** ###OTHER### ***********/

		MonoSingleton<UIManager>.Instance.ui_Ball.BallBtnShow();
		
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow();
		
        MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuDisabled();

		// 恢复为跳舞动画
		MonoSingleton<GameController>.Instance.playerAnimator.PlayCrossIdelAnima();
		
		MonoSingleton<GameController>.Instance.camController.SetPlayerNormal();
		
		/*********** ###ANIMA### ***********/
		popup_anima.PlayReverse();
		Character_anima.PlayReverse();
		Back_anima.PlayReverse();
        // Re-selects the saved character, undoing a preview of one that was never saved.
        ResetPlayer();
    }
	
	private void CloseGrid()
	{
		if (popup_anima.direction == AnimationOrTween.Direction.Reverse) 
		{
			scrollView.ResetPosition();
		}
	}
	
	public void CharacterBtnHide()
	{
		Character_anima.ResetToBeginning();
		Character_anima.PlayForward();
	}
	
	public void CharacterBtnShow()
	{
		Character_anima.PlayReverse();	
	}
	
	/// <summary>
	/// Uses three items per row and rows 0 to 2. ID 4 is row 1, so y = Lerp(-7, 75, 0.5) = 34;
	/// Mathf.Lerp clamps, so IDs of 6 and above give 75.
	/// </summary>
	private void SetScrollViewPos(int ID)
	{
		// 总共3个菜单
		int targetLine = ID/3;
		
		int maxLine =2;
		
		float curY = Mathf.Lerp(SCROLL_VIEW_MIN_Y, SCROLL_VIEW_MAX_Y, ((float)targetLine) / ((float)maxLine));
		
		float moveY = curY - scrollView.transform.localPosition.y;
		
		scrollView.MoveRelative(Vector3.up * moveY);
	}
	
	private void ShowLevelInfo()
	{
		
	}



	public void UpdateCharacterInfo()
	{

		characterDataList = DataManager.GetCharacterDataList();
		int count  = characterDataList.Count - ItemList.Count;
		if(count > 0)
		{
			for (int i = 0; i < count; i++) 
			{
				GameObject itemgameObj = GameObject.Instantiate(ItemList[0].gameObject) as GameObject;
				CharacterItem itemThis = itemgameObj.GetComponent<CharacterItem>();

				itemgameObj.name = string.Format("Item{0:D2}", ItemList.Count);
				itemgameObj.transform.parent = parGrid.transform;
				itemgameObj.transform.localPosition = Vector3.zero;
				itemgameObj.transform.localScale = Vector3.one;
				
				ItemList.Add(itemThis);
			}
			parGrid.Reposition();
		}

 		
		// Items past the data count are hidden rather than destroyed.
		for (int i = 0; i < ItemList.Count; i++) 
		{
			if(i < characterDataList.Count)
			{
				NGUITools.SetActive(ItemList[i].gameObject, true);
				ItemList[i].Reset(characterDataList[i], i, OnSelectItem);
			}
			else
			{
				NGUITools.SetActive(ItemList[i].gameObject, false);
			}
		}
		
		curSelectIndex = PlayerPrefsManager.GetCurCharacter();
		// Reset first because SetScrollViewPos moves relative to the current position.
		scrollView.ResetPosition();
		SetScrollViewPos(curSelectIndex);
	}

	public void UpdateReminder()
	{
		// State 1 marks a pending reminder, and state 0 is saved as 1 once the stored mission
		// value reaches the character's Target. The flag is cleared first and shown if any
		// character ends in state 1.
		int checkNum = PlayerPrefsManager.GetTargetMissionVlue();
		characterDataList = DataManager.GetCharacterDataList();
		SetMissionReminder(false);
		
		for(int i =0; i<characterDataList.Count; i++)
		{
			if(PlayerPrefsManager.GetCharacterState(characterDataList[i].ID) == 1)
			{
				SetMissionReminder(true);
			}
			else if(checkNum >= characterDataList[i].Target && PlayerPrefsManager.GetCharacterState(characterDataList[i].ID) == 0)
			{
				PlayerPrefsManager.SetCharacterState(characterDataList[i].ID, 1);
				SetMissionReminder(true);
			}
		}
	}
	
	public void SetMissionReminder(bool istrue)
	{
		CharacterRemindFlag.enabled = istrue;
	}



	public void OnSelectItem(int index)
	{
		// Re-selecting the current index does nothing, so ResetPlayer reshows only when a
		// different character was previewed.
		if (index == curSelectIndex)
		{
			return;
		}
		curSelectIndex = index;
        CharacterData nowdata;
        nowdata = characterDataList[curSelectIndex];
        // Only a character in state 2 is saved as current; others are just shown, while
        // curSelectIndex still moves to them.
        if (PlayerPrefsManager.GetCharacterState(nowdata.ID) == 2)
        { 
		    PlayerPrefsManager.SetCurCharacter(curSelectIndex);
        }
 
		SingletonUnity<PlayerController>.Instance.ReShowCharacter(curSelectIndex);
 
		UpdateReminder();
		for (int i = 0; i < ItemList.Count; i++) 
		{
			ItemList[i].ChangeSelectBg(curSelectIndex);
		}
	}
	
	public void ResetPlayer()
	{
		OnSelectItem (PlayerPrefsManager.GetCurCharacter ());
	}
}
