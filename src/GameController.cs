/*
 * Runs one round of a ball-hitting game from swing to reward, and keeps the player's gold,
 * records, offline income, gift timers, ad offers and notifications in PlayerPrefsManager. Start
 * wires swing, animation, ball, camera and UI events together, then GameReset puts every subsystem
 * back to idle. A landing goes through ShowFlag and ShowResultPanel into the accounts popup.
 * GetReward or GetDoubleReward then pays out and schedules DelayResetGame or DelayDoubleResetGame,
 * after which the run resets. The offline reward reuses the same accounts popup, and isOffline
 * tells the two uses apart. Update advances the interstitial-ad timer and the click-to-bounce
 * input window every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameController : MonoSingleton<GameController> {
	public enum GameState
	{
		Normal,
		Run,
		Guide,
	};
	
	/// <summary>
	/// Static, so it is shared by every instance. GameReset puts it back to Normal, and
	/// CanShowOffLineReward only offers offline income while it is Normal.
	/// </summary>
	public static GameState gameState = GameState.Normal;
	private UI_Accounts accounts;

	const float DELAY_HIDE_TIME  = 1f;
	/// <summary>
	/// Shared factor: it is the speed numerator, the elastic slope and offset, and the per-ball
	/// step of the money item ratio.
	/// </summary>
	const float CLICK_BONUS_RATIO = 0.1f;
	/// <summary>
	/// Seconds away from the game before offline income counts. The notification planner also adds
	/// it to the last offline time.
	/// </summary>
	const int OFFLINE_MIN_TIME = 120;
	const float MAX_OFFLINE_SEC = 3600f;
	const float OFFSET_Y = 3f;
	const float OFFSET_X = 0f;
	/// <summary>
	/// A gap of at least this many seconds between two gift collections restarts the gift turn
	/// sequence.
	/// </summary>
	const int GIFT_RESET_TIME = 4 * 3600; // 4h

	public const int EFFECT_COUNT = 3;
	const float SHOW_ADS_TIME = 30f;
	/// <summary>
	/// Also the number of single collects after which an open ad-upgrade offer is withdrawn.
	/// </summary>
	const int SHOW_ADS_Play_times = 3;

	const int MAX_BOUNCE_TIMES = 3;
	const float BOUNCE_INPUT_VALID_TIME = 0.5f;

	private Rigidbody ballRigid ;
	public Transform SwingTra;
	bool IsShowSwing = true;
	public SwingController swingController;
	public CameraController camController;
	[HideInInspector]
    public Ball ball;
	[SerializeField]
	public PlayerAnimator playerAnimator;
	public RoadManager road;
	int curUnlockMaxBallId = 1;
	/// <summary>
	/// Reads the stored value each time and caches it in curUnlockMaxBallId. GetMoneyItemRatio
	/// reads that field directly, so it sees the value from the last time this getter ran.
	/// </summary>
	public int CurUnlockMaxBallId 
	{ 
		get 
		{ 
			curUnlockMaxBallId = PlayerPrefsManager.GetBallMaxID();
			return curUnlockMaxBallId;
		}
	}
	int maxBallId;
	int unlockDis;
	[SerializeField]
	Camera ballCam;

	public int UnlockDis
	{
		get { return unlockDis;}
	}
	/// <summary>
	/// Filled by CheckCanUnlock and drained by UnlockBall. Every CheckCanUnlock call clears it
	/// first, so only the latest check counts.
	/// </summary>
	Queue<int> unLockBallIdQueue = new Queue<int>();
	/// <summary>
	/// Only gets a handler when the upgrade guide is still pending at registration time. A null
	/// value means the upgrade guide is never shown.
	/// </summary>
	Void_None_Delegate upgradeGuide;
	public MissionManager CurMissionManager;
	/// <summary>
	/// Holds the distance of the last landing, set by SetCurReward. It starts at 500 before the
	/// first landing.
	/// </summary>
	int curReward = 500;
	DG.Tweening.Tweener movetween;

	bool isDoubleState = false;
	bool isOffline = false;
	int ClickSingleResultTimes = 0;
	int offLineReward = 0;
	/// <summary>
	/// Stat index offered for a free ad upgrade. -1 means no offer is active.
	/// </summary>
	int curAdsUpgradeIndex = -1;

	bool IsOffLineCheckFlag = false;
	bool WillShowOffline = false;
	/// <summary>
	/// Counts down once per GameReset. It is saved so the countdown carries over between sessions.
	/// </summary>
	int FreeUpgradeTime = 0;
	public static int MaxUpgradeTimes = 11;
	Void_None_Delegate OnGuideClickDone;

	float MoneyUpgradeValue = 1f;
	float MaxValueDivider = 4f;
	float MinValueDivider = 2f;

	protected override void Awake ()
	{
		// base.Awake runs first, then player prefs are initialised before CurFreeUpgradeTime is
		// read from them.
		base.Awake ();
		CurMissionManager = GetComponent<MissionManager>();
		GetMaxBallId();
		PlayerPrefsManager.InitatePlayerPrefs();
		FreeUpgradeTime = PlayerPrefsManager.CurFreeUpgradeTime;
	}

	// Use this for initialization
	void Start () {
		Debug.Log("!! GameController Start ====");
		InitTween();
		RegisterEvent();
		SetUnityAdsReference();
		GameReset(true);
		if(!IsOffLineCheckFlag)
		{
			OfflineCaluetateAndShow();
		}
		// Calls UpdateGiftButtonState at once and then every 610 seconds.
		InvokeRepeating("UpdateGiftButtonState",0,61*10);
		MonoSingleton<UIManager>.Instance.ui_Guide.SwingGuideShow();
	}

	// Update is called once per frame
	void Update () {
		GameTimerUpdate();
		ClickBounceUpdate();
	}

	public void QuitGame()
	{
		Application.Quit();
	}
	
#region 
	void OnApplicationQuit()
	{
		SetNotification();
		UpdateOfflineTime();
	}
	/// <summary>
	/// On losing focus it plans a notification and stamps the offline time. It skips the stamp
	/// while an offline reward is still waiting to be shown, so that pending gap is not shortened.
	/// On regaining focus it clears notifications and checks for offline income. Prefs are saved in
	/// both cases.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		Debug.Log("nemo--GameController--OnApplicationFocus:" +focus);
		if(!focus)
		{
			SetNotification();
			if(!WillShowOffline)
			{
				UpdateOfflineTime();
			}

		}
		else
		{
			MyGameController.isFocus = focus;
			Platform.ClearNotification();
			CheckOfflineReward();
		}
		PlayerPrefs.Save();
	}
#endregion
	protected override void Init ()
	{
		ball = Ball.GenerateBall().GetComponent<Ball>();	
	}
#region Init
	/// <summary>
	/// Makes the ball loops below run until they break or return rather than stop at a fixed count.
	/// </summary>
	void GetMaxBallId()
	{
		maxBallId = int.MaxValue;
	}
	/// <summary>
	/// Subscribes the game's pieces to each other: swing evaluation drives the player animation,
	/// the UI and the ball effects. The end of the swing animation launches the ball and switches
	/// the camera. The accounts popup calls back into GetReward, GetDoubleReward and
	/// ResetIfIsThisRun. It uses +=, so it must run only once.
	/// </summary>
	void RegisterEvent()
	{	
		swingController = MonoSingleton<SwingController>.Instance;
		swingController.EvaluateHandler += playerAnimator.SwingMethod;
		swingController.EvaluateHandler += MonoSingleton<UIManager>.Instance.ui_misc.ShowEvaluate;	
		swingController.EvaluateHandler += ball.FxSet;
		playerAnimator.OnSwingAnimationDone += ball.SwingTheBall;
		playerAnimator.OnSwingAnimationDone += camController.ChangeCameraViewToFollow;

		playerAnimator.OnSwingAnimationDone += MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState;
		
		ball.distanceUIUpdate += MonoSingleton<UIManager>.Instance.ui_distanceSlider.UpdateDistanceSlider;

		accounts = MonoSingleton<UIManager>.Instance.ui_Accounts;
		accounts.rewardDelegate = GetReward;
		accounts.doubleRewardDelegate = GetDoubleReward;
		accounts.resetGameDelegate += ResetIfIsThisRun;

		MonoSingleton<UIManager>.Instance.ui_misc.onAccountsFinished += ShowResultPanel;

		MonoSingleton<UIManager>.Instance.ui_Ball.OnBallChanged += ball.ChangeBall;
		
		MonoSingleton<UIManager>.Instance.ui_misc.onTweenFinished += OnResetDone;
		
		if(PlayerPrefsManager.Guide_Upgrade)
		{
			upgradeGuide += MonoSingleton<UIManager>.Instance.ui_Guide.ShowUpgradeGuide;
			MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished += MonoSingleton<UIManager>.Instance.ui_Guide.OnUpgradeGuideDone;
		}

		camController.OnCameraRotate += ball.BallRotateLerp;
	}

	/// <summary>
	/// Puts everything back to a pre-swing state. It also counts one game toward the free ad
	/// upgrade and refreshes the road for the current record. If nothing is waiting to be unlocked,
	/// it shows the upgrade guide. It ends by retrying an offline reward that was deferred earlier.
	/// isFirstIn skips the music fade and item reset on the first call from Start.
	/// </summary>
	public void GameReset(bool isFirstIn)
	{
		gameState = GameState.Normal;
		RefershAdUpgradeTime();
		ball.ResetBallState();
		MonoSingleton<UIManager>.Instance.ResetUI();
		camController.ResetCamera();
		swingController.ResetSwingController();
		playerAnimator.PlayIdelAnimation();
		MonoSingleton<UIManager>.Instance.ui_misc.HideLine();
		MonoSingleton<UIManager>.Instance.ui_distanceSlider.SliderHide();
		ResetClickBounce();
		road.ResetRoad();
		road.UpdateRoadPoint();
		if(ArrowAnimation.Exists)
		{
			if(PlayerPrefsManager.Guide_Upgrade)
			{
				UnityVersionUtil.SetActiveRecursive(ArrowAnimation.Instance.gameObject, true);
				ArrowAnimation.Instance.StartAnimation();
			}
			else
			{
				ArrowAnimation.Instance.StopAnimation();
				UnityVersionUtil.SetActiveRecursive(ArrowAnimation.Instance.gameObject, false);
			}
		}

		if(upgradeGuide != null && !CheckCanUnlock())
		{
			upgradeGuide();
		}
		// 为了整合界面效果
		if(!isFirstIn){
			MonoSingleton<SoundManager>.Instance.FadeBgmState(true);
			if(ItemsToolManager.Exists)
			{
				ItemsToolManager.Instance.Reset();
			}
		}

		ReShowOffline();
	}

	void SetUnityAdsReference()
	{
		// Tells any existing subscribers the current ad readiness before this class adds its own
		// handlers. So only earlier subscribers get this first push.
		if(Platform.Instance.OnUnityAdsStateChange !=null )
		{
			Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
		}
		Platform.Instance.OnUnityAdsStateChange += MonoSingleton<UIManager>.Instance.ui_Accounts.SetDoubleRewardButtonEnabled;
		Platform.Instance.OnUnityAdsStateChange += UpdateButtonStateWhileTimeDone;
	}
	public void ShowGuildUpgrad()
	{
		if(upgradeGuide != null && !CheckCanUnlock())
		{
			upgradeGuide();
		}
	}
	
	public void ReShowOffline()
	{
		if(WillShowOffline)
		{
			OfflineCaluetateAndShow();
		}
	}
	/// <summary>
	/// Adds handlers to the swing input event. Each call adds them again, so calling it twice makes
	/// each handler fire twice.
	/// </summary>
	public void RegisterMenuHideEffect()
	{
		if(PlayerPrefsManager.Guide_Swing)
		{
			swingController.InputHandler += MonoSingleton<UIManager>.Instance.ui_Guide.OnSwingGuideDone;
		}
		swingController.InputHandler += MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelHide;
		swingController.InputHandler += MonoSingleton<UIManager>.Instance.ui_distanceSlider.SliderShow;
		swingController.InputHandler += MonoSingleton<UIManager>.Instance.HideLightObj;
		
	}
#endregion

	/// <summary>
	/// Returns the unlock distance of the lowest ball id above 0 whose distance is beyond the
	/// stored record, and caches it in unlockDis. Ownership is not checked here. If no id
	/// qualifies, it falls back to the distance of id 31.
	/// </summary>
	public int UpdateUnlockDistance()
	{
		int maxDis = PlayerPrefsManager.MaxDistance;
		for(int i = 1; i < maxBallId; i++)
		{
			if(Singleton<DataCalManager>.Instance.GetUnloclDis(i) > maxDis)
			{
				unlockDis = Singleton<DataCalManager>.Instance.GetUnloclDis(i);
				return unlockDis;
			}
		}
		unlockDis = Singleton<DataCalManager>.Instance.GetUnloclDis(31);
		return unlockDis;
	}

	public float GetForce()
	{
		return Singleton<DataCalManager>.Instance.GetPowerValue(PlayerPrefsManager.Stength_Level);
	}

	public float GetSpeed()
	{
		return CLICK_BONUS_RATIO / Singleton<DataCalManager>.Instance.GetSpeedValue(PlayerPrefsManager.Speed_Level);
	}

	public float GetElastic()
	{
		return Mathf.Clamp01(Singleton<DataCalManager>.Instance.GetElasticForce(PlayerPrefsManager.Elasticity_Level) * CLICK_BONUS_RATIO + CLICK_BONUS_RATIO);
	}

	/// <summary>
	/// After the fade-in of a new run, it shows the rate popup when its counter runs out and
	/// unlocks balls once that popup closes. Otherwise it unlocks balls at once.
	/// </summary>
	public void OnResetDone()
	{
		if(CheckWillShowRate())
		{
			MonoSingleton<UIManager>.Instance.ui_Rate.PopupShow(null);
			MonoSingleton<UIManager>.Instance.ui_Rate.OnPopupHide = CheckAndShowUnlock;
		}
		else
		{
			CheckAndShowUnlock();
		}
	}
	
	public void CheckAndShowUnlock()
	{
		if(CheckCanUnlock())
		{
			MyFlurry.level_FirstWin();
			UnlockBall();
		}
	}

	/// <summary>
	/// Walks ball ids from 1 and ignores owned balls. It stops at the first unowned ball whose
	/// unlock distance is beyond the record and queues every unowned ball before it. Example:
	/// record 120, ball 2 owned, balls 3 and 4 need 100 and 150. Ball 3 is queued, ball 4 stops the
	/// loop, and it returns true. Other checks call this too, so they refill the queue as a side
	/// effect.
	/// </summary>
	public bool CheckCanUnlock()
	{
		int maxDis = PlayerPrefsManager.MaxDistance;
		unLockBallIdQueue.Clear();
		bool canUnlock = false;
		for(int i = 1; i <= maxBallId; i++)
		{
			if(!PlayerPrefsManager.GetHasBall(i))
			{
				if(Singleton<DataCalManager>.Instance.GetUnloclDis(i) > maxDis)
					break;
				else
				{
					unLockBallIdQueue.Enqueue(i);
					canUnlock = true;
				}
			}
		}
		return canUnlock;
	}

	/// <summary>
	/// Uses the ball's current z against the first unowned ball only. It returns -1 if that
	/// distance is already reached, the remaining distance otherwise, and -2 if every ball is
	/// owned. Example: z 80, need 100, returns 20.
	/// </summary>
	public int GetUnlockDistance()
	{
		int curDis = (int)ball.transform.localPosition.z;
		for(int i = 1; i <= maxBallId; i++)
		{
			if(!PlayerPrefsManager.GetHasBall(i))
			{
				if(Singleton<DataCalManager>.Instance.GetUnloclDis(i) <= curDis)
					return -1;
				else
				{
					return Singleton<DataCalManager>.Instance.GetUnloclDis(i) - curDis;
				}
			}
		}
		return -2;
	}
	/// <summary>
	/// Drains the queue so that only the last ball gets the unlock effect. Example: a queue of 3,
	/// 4, 5 unlocks 3 and 4 without the effect and 5 with it.
	/// </summary>
	public void UnlockBall()
	{
		while(unLockBallIdQueue.Count != 0)
		{
			if(unLockBallIdQueue.Count == 1)
			{
				MonoSingleton<UIManager>.Instance.ui_Ball.UnlockBalls(unLockBallIdQueue.Dequeue());
			}
			else if (unLockBallIdQueue.Count > 1)
			{
				int ballId = unLockBallIdQueue.Dequeue();
				if(unLockBallIdQueue.Count == 0)
					MonoSingleton<UIManager>.Instance.ui_Ball.UnlockBalls(ballId);
				else
					MonoSingleton<UIManager>.Instance.ui_Ball.UnlockBallsWithOutEffect(ballId);
			}
		}
	}

	/// <summary>
	/// Builds one reusable tween that moves the swing button 10 units right over 0.5 s. It is
	/// paused and not auto-killed, so DOPlayForward and DOPlayBackwards on SwingTra can replay it
	/// in either direction.
	/// </summary>
	void InitTween()
	{
		movetween = SwingTra.DOLocalMove(Vector3.right * 10 + SwingTra.localPosition,0.5f);
		movetween.SetAutoKill(false);
		movetween.Pause();
	}
	/// <summary>
	/// The flag is cleared at once, but the move waits for the delay. A ShowSwingAnima call in
	/// between sets the flag again, so the delayed hide does nothing.
	/// </summary>
	public void HideSwingAnima( float delytime = 0.5f)
	{
		IsShowSwing = false;
		Invoke("PlayHideSwingAnima",delytime);
	}

	public void PlayHideSwingAnima()
	{
		if(!IsShowSwing)
			SwingTra.DOPlayForward();
	}

	public void ShowSwingAnima()
	{
		IsShowSwing = true;
		SwingTra.DOPlayBackwards();
	}

	/// <summary>
	/// Each call spends one from the stored counter. It returns true only when the player has not
	/// rated and the counter reaches 0, and then it refills the counter from RateCount. Example:
	/// RateCount 3 gives false, false, true over three calls.
	/// </summary>
	public bool CheckWillShowRate()
	{
		PlayerPrefsManager.GetRateCount = PlayerPrefsManager.GetRateCount - 1;
		if(PlayerPrefsManager.HasRate || PlayerPrefsManager.GetRateCount > 0)
		{
			return false;
		}
		else
		{
			PlayerPrefsManager.GetRateCount= PlayerPrefsManager.RateCount;
			return true;
		}
		
	}

	public int DoubleStateRatio
	{
		get 
		{
			if(isDoubleState) return 2;
			else return 1;
		}
	}

	/// <summary>
	/// Scales the last distance by 0.6 × 1.35 = 0.81 and by 1 plus the reward bonus of the highest
	/// unlocked ball. Example: distance 500 and bonus 0.2 give (int)(500 × 0.81 × 1.2) = 486.
	/// </summary>
	int GetFinalReward()
	{
		return (int)( curReward * 0.6f 
		                    	* 1.35f 
		                    	* (1 + Singleton<DataCalManager>.Instance.GetReward(CurUnlockMaxBallId)));
	}

	void SetCurReward(int distance)
	{
		curReward = distance;
		CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.FLY_DISTANCE,curReward);
	}

	/// <summary>
	/// Only a normal run resets after the accounts popup. The offline popup closes without starting
	/// a new run.
	/// </summary>
	void ResetIfIsThisRun()
	{
		if(!isOffline)
			MonoSingleton<UIManager>.Instance.ui_misc.SetAlphaBoardTween(() => GameReset(false));
	}

	/// <summary>
	/// After a single collect, it clears the offline mode and may show an interstitial. Otherwise
	/// it lets ShowAccountAds decide. Interstitials are held back when the rate popup is due next
	/// or the upgrade guide is pending.
	/// </summary>
	void DelayResetGame()
	{
		if(isOffline)
		{
			isOffline = false;
			if(Platform.IsShowInterstitialAdsReady() && !WillShowRate() && !PlayerPrefsManager.Guide_Upgrade)
			{
				MyFlurry.NormalAdsStart();
				Platform.ShowAdsInterstitial();
			}
		}
		else
		{
			ShowAccountAds();
		}
		accounts.PopupHide(accounts.collectButton);
		CurMissionManager.reset();
	}

	void DelayDoubleResetGame()
	{
		if(isOffline)
		{
			isOffline = false;
		}
		accounts.PopupHide(accounts.collectButton);
		CurMissionManager.reset();
	}

#region 

	/// <summary>
	/// Single collect. Offline income goes through an Android video call: the GameObject name,
	/// callback_nameoffLineReward and the amount are handed over, and gold arrives only through
	/// that callback. A normal run's reward is added at once. While an ad-upgrade offer is open,
	/// the third single collect withdraws it.
	/// </summary>
	void GetReward()
	{
		Debug.Log("!! GameController GetReward =====" + name);
		if(isOffline)
		{
			AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
			jc.CallStatic("setVideoCompleteCallback",name,"callback_nameoffLineReward",offLineReward+"");
			jc.CallStatic("mediaLoadVideo",1);
			Debug.Log("!! 关闭。。。。。。。");

		}
		else
		{
			callback_nameGetFinalReward(GetFinalReward()+"");
		}

		MonoSingleton<FxManager>.Instance.NormalGoldFxShow();
		MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1.0f);
		if(curAdsUpgradeIndex != -1)
		{
			ClickSingleResultTimes++;
			if(ClickSingleResultTimes >= SHOW_ADS_Play_times)
			{
				AutoResetUpgradeAds();
			}
		}
		else
		{
			ClickSingleResultTimes = 0;
		}
		Invoke("DelayResetGame",0);
	}
	/// <summary>
	/// On success, the offline reward doubles offLineReward and stamps the offline time. A run
	/// reward doubles GetFinalReward. Both withdraw any ad-upgrade offer and reset after 1 s. The
	/// offline branch returns early, so only the run branch reaches the final readiness push as
	/// well.
	/// </summary>
	void GetDoubleReward(bool isSuccess)
	{
		Debug.Log("!! GameController GetDoubleReward ====");
		if(isSuccess)
		{
			if(isOffline)
			{
				UpdateOfflineTime(Platform.GetServerTime());
				MyFlurry.UnityAdsDoubleOffline();
				PlayerPrefsManager.Gold += offLineReward * 2;
				MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
				CurMissionManager.SaveMissionValue(GameDefine.MISSIONTYPE.OFFLINE_TIMES,1);
				MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);
				MonoSingleton<FxManager>.Instance.DoubleGoldFxShow();
				MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1.0f);
				Invoke("DelayDoubleResetGame",1.0f);
				Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
				AutoResetUpgradeAds();
				return;
			}
			else
			{
				MyFlurry.UnityAdsDoubleAccount();
				PlayerPrefsManager.Gold += GetFinalReward() * 2;
				MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);
				MonoSingleton<FxManager>.Instance.DoubleGoldFxShow();
				MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1.0f);
				Invoke("DelayDoubleResetGame",1.0f);
				Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
				AutoResetUpgradeAds();
			}
		}
		Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
	}
	/// <summary>
	/// The offline check: it needs a positive server time and no pending upgrade guide. A first
	/// visit, a clock that went backwards, or a gap under 120 s only stamps the time. A longer gap
	/// is capped at 3600 s and shown if CanShowOffLineReward allows it. Otherwise it is marked for
	/// ReShowOffline. The stored time is not moved when the popup shows, so it only advances once
	/// the reward is collected.
	/// </summary>
	void OfflineCaluetateAndShow()
	{
		Debug.Log("nemo--GameController OfflineCaluetateAndShow =====" + isOffline);
		// Stops a second popup while an offline reward is already open.
		if(isOffline)
			return;
		WillShowOffline = false;
		if(!IsOffLineCheckFlag)
			IsOffLineCheckFlag = true;
		isOffline = false;
		
		if(Platform.GetServerTime() <= 0 || PlayerPrefsManager.Guide_Upgrade)
			return;
		
		long currentTime = Platform.GetServerTime();
		if(PlayerPrefsManager.LastOfflineTime == 0)
		{
			UpdateOfflineTime(currentTime);
			return;
		}
		
		long time = currentTime - PlayerPrefsManager.LastOfflineTime;
		if(time < 0)
		{
			UpdateOfflineTime(currentTime);
			return;
		}
		if(time < OFFLINE_MIN_TIME)
		{
			UpdateOfflineTime(currentTime);
			return;
		}
		
		if(CanShowOffLineReward())
		{
			if(time > MAX_OFFLINE_SEC)
				time = (long)MAX_OFFLINE_SEC;
			offLineReward =  GetOfflineValue(time);
			isOffline = true;
			MonoSingleton<UIManager>.Instance.ui_Accounts.SetGoldAndType(true,offLineReward);
			MonoSingleton<UIManager>.Instance.ui_Accounts.PopupShow(null);
			WillShowOffline = false;
		}
		else
		{
			WillShowOffline = true;
		}
		
	}

	/// <summary>
	/// Offline income is held back during a run, during the upgrade guide, while a ball is waiting
	/// to unlock, or while the accounts popup is already open.
	/// </summary>
	bool CanShowOffLineReward()
	{
		return  gameState == GameState.Normal
				&& !PlayerPrefsManager.Guide_Upgrade 
				&& !CheckCanUnlock()
				&& !UnityVersionUtil.IsActive(MonoSingleton<UIManager>.Instance.ui_Accounts.gameObject);
	}

	public void CheckOfflineReward()
	{
		OfflineCaluetateAndShow();
	}
	int GetOfflineValue(long sec)
	{
		return (int)(GetOfflineRatio() * sec);
	}

	/// <summary>
	/// Only moves the stored time forward and ignores non-positive times. This keeps the offline
	/// gap from growing because of an older timestamp.
	/// </summary>
	void UpdateOfflineTime(long serviceTime)
	{
		if(serviceTime <= 0 || PlayerPrefsManager.LastOfflineTime > serviceTime )
			return;
		PlayerPrefsManager.LastOfflineTime = serviceTime;
	}

	public void UpdateOfflineTime()
	{
		if(Platform.GetServerTime() <= 0 || PlayerPrefsManager.Guide_Upgrade)
			return;
		long currentTime = Platform.GetServerTime();
		
		if(PlayerPrefsManager.LastOfflineTime > currentTime)
		{
			return;
		}
		PlayerPrefsManager.LastOfflineTime = currentTime;
	}
	
	/// <summary>
	/// Per-second offline income from the integer average of the three stat levels. Example: levels
	/// 1, 2, 3 give avg 2 and a ratio of 0.37, so a capped hour pays about 1332.
	/// </summary>
	float GetOfflineRatio()
	{
		int elastic_value = PlayerPrefsManager.Elasticity_Level;
		int strength_value = PlayerPrefsManager.Stength_Level;
		int speed_value = PlayerPrefsManager.Speed_Level;
		int avg = (elastic_value + strength_value + speed_value) / 3;
		
		return 0.27f + ( avg - 1) * 0.1f;
	}
#endregion
	
#region 
	/// <summary>
	/// A new record needs a landing strictly beyond it; an equal distance is not one. The y
	/// coordinate is put back to the landing height, so only the x offset moves the marker. Each
	/// landing also counts one play for missions.
	/// </summary>
	public void ShowFlag(Vector3 targetPos)
	{
		bool isLower = PlayerPrefsManager.MaxDistance >= targetPos.z;
		if(!isLower)
		{
			PlayerPrefsManager.MaxDistance = (int)targetPos.z;
			PlayerPrefsManager.MaxDistanceX = targetPos.x;
			PlayerPrefsManager.MaxDistanceY = targetPos.y;
		}
		
		SetCurReward((int)targetPos.z);
		Vector3 offset = OFFSET_Y * Vector3.up + OFFSET_X * Vector3.right;
		Vector3 showPos = targetPos + offset ;
		showPos.y = targetPos.y;
		MonoSingleton<UIManager>.Instance.ui_misc.ShowResult(showPos,!isLower);
		CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.PLAY_TIMES,1);
		MyFlurry.Level_Start();
	}


	public void ShowResultPanel()
	{
		Debug.Log("!! GameController ShowResultPanel ====");
		MonoSingleton<UIManager>.Instance.ui_Accounts.SetGoldAndType(false,GetFinalReward());
		MonoSingleton<UIManager>.Instance.ui_Accounts.PopupShow(null);
	}
#endregion
	public void UpdateGiftButtonState()
	{
	}
	
	/// <summary>
	/// A gift is ready once the wait for the stored turn has passed since the last gift. Example:
	/// last gift at 1000 on turn 3 is ready from server time 2200.
	/// </summary>
	public bool CanGetGiftByServiceTime(long serverTime)
	{
		if(serverTime <= 0)
			return false;
		int nextGetTime = GetGiftNextTime((int)PlayerPrefsManager.LastGiftTimeTurn);
		if(PlayerPrefsManager.LastGiftTime + nextGetTime <= serverTime)
		{
			return true;
		}
		else
			return false;
	}
	
	bool CanGetGiftByLocalTime
	{
		get { 
			return Tools.ChangeDataTimeToUnixTimeStamp(System.DateTime.Now) >= PlayerPrefsManager.TargetGiftLocalTime;}
	}
	
	public int GiftValue
	{
		// Truncates a fraction of the offline ratio. Example: ratio 0.37 gives (int)0.111 = 0.
		get { return (int) ( GetOfflineRatio() * 0.3f);}
	}
	
	/// <summary>
	/// Seconds to wait before a gift for each turn. Turn 1 is immediate, and any turn outside 1 to
	/// 5 waits 7200.
	/// </summary>
	public int GetGiftNextTime(int turn)
	{
		switch(turn)
		{
		case 1: 
			return 0;
		case 2:
			return 600;
		case 3:
			return 1200;
		case 4:
			return 2400;
		case 5:
			return 3600;
		default:
			return 7200;
		}
	}
	
	/// <summary>
	/// A gap of 4 hours or more drops the turn back to 2; otherwise the turn grows by one. The new
	/// gift time comes from a fresh server time, not from the argument.
	/// </summary>
	public void UpdateGiftInfoAfterGet(long giftServiceTime)
	{
		if(giftServiceTime - PlayerPrefsManager.LastGiftTime >= GIFT_RESET_TIME)
		{
			PlayerPrefsManager.LastGiftTimeTurn = 2;
		}
		else
		{
			PlayerPrefsManager.LastGiftTimeTurn += 1;
		}
		PlayerPrefsManager.LastGiftTime = Platform.GetServerTime();
	}

	#region**************一键升级
	public int CurAdsUpgradeIndex
	{
		get { return curAdsUpgradeIndex;}
	}
	int GetLevelCountSum()
	{
		return PlayerPrefsManager.Stength_Level 	+ PlayerPrefsManager.Elasticity_Level + PlayerPrefsManager.Speed_Level; 
	}

	/// <summary>
	/// Handler for ad readiness changes. When ads become ready and the countdown has run out, it
	/// opens an offer. When ads stop being ready, the ad state on the upgrade panel is turned off.
	/// </summary>
	void UpdateButtonStateWhileTimeDone(bool isEnabled)
	{
		if(isEnabled)
		{
			if(FreeUpgradeTime <=0)
			{
				SetAdsUpgrade();
			}
			else
			{
				if(curAdsUpgradeIndex != -1)
				{
					MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
				}

			}
		}
		else
		{
			MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeAdsState(false);
		}
	}

	/// <summary>
	/// Restarts the countdown at 11 and picks a stat for the offer. The pick is -1 when ads are not
	/// ready.
	/// </summary>
	void SetAdsUpgrade()
	{
		ResetAdUpgradeTime();
		curAdsUpgradeIndex = GetFreeIndex();
		MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateReminderState();
		MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
	}
	
	/// <summary>
	/// Restarts the countdown and routes the finished ad to the upgrade panel's handler with a
	/// success value.
	/// </summary>
	public void OnFreeUpgradeButtonClicked()
	{
		ResetAdUpgradeTime();
		Debug.Log("nemo--GameController--OnFreeUpgradeButtonClicked");
		Platform.Instance.OnUnityAdsFinished = MonoSingleton<UIManager>.Instance.ui_Upgrade.OnUnityAdsDone;
		Platform.Instance.ShowUnityAds(() => {
				Platform.Instance.OnUnityAdsFinished(true);
		});
            MyFlurry.UnityAdsUpgradeFree();
	}
	
	public void ResetWhileUpgradeAdsDone()
	{
		curAdsUpgradeIndex = -1;
	}
	public void AutoResetUpgradeAds()
	{
		if(curAdsUpgradeIndex != -1)
		{
			curAdsUpgradeIndex = -1;
			ClickSingleResultTimes = 0;
			MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateReminderState();
			MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
			ResetAdUpgradeTime();
		}
	}
	
	public void ResetAdUpgradeTime()
	{
		FreeUpgradeTime = MaxUpgradeTimes;
		PlayerPrefsManager.CurFreeUpgradeTime = FreeUpgradeTime;
	}
	/// <summary>
	/// Example: from 11, the eleventh reset brings it to 0 and opens an offer if ads are ready. If
	/// they are not, it keeps falling until a readiness push opens one.
	/// </summary>
	public void RefershAdUpgradeTime()
	{
		FreeUpgradeTime -- ;
		PlayerPrefsManager.CurFreeUpgradeTime = FreeUpgradeTime;
		if(FreeUpgradeTime <= 0)
		{
			if(Platform.Instance.IsUnityAdsReady)
			{
				SetAdsUpgrade();
			}
		}
	}
	
	int GetFreeIndex()
	{
		if(!Platform.Instance.IsUnityAdsReady)
			return -1;
		List<int> list = new List<int>();
		list.Clear();
		list.Add(PlayerPrefsManager.Stength_Level);
		list.Add(PlayerPrefsManager.Speed_Level);
		list.Add(PlayerPrefsManager.Elasticity_Level);
		return GetSecondLargerValueIndex(list);
	}
	/// <summary>
	/// Sorts the levels in descending order but then picks a random entry, so the order does not
	/// affect the result. It maps the value back to the first stat with that level, checked as
	/// strength, then speed, then elasticity. Example: strength 5, speed 3, elasticity 3; picking a
	/// 3 always gives speed.
	/// </summary>
	int GetSecondLargerValueIndex(List<int> array)
	{
		array.Sort(delegate(int x, int y) {
			return y - x;
		});
		int index = UnityEngine.Random.Range(0,array.Count);
		if(array[index] == PlayerPrefsManager.Stength_Level)
		{
			return UI_UpgradeItem.STRENGTH_INDEX;
		}
		else if(array[index] == PlayerPrefsManager.Speed_Level)
		{
			return UI_UpgradeItem.SPEED_INDEX;
		} 
		else if(array[index] == PlayerPrefsManager.Elasticity_Level)
		{
			return UI_UpgradeItem.ELASTICITY_INDEX;
		}
		else
		{
			return -1;
		}
	}
#endregion
#region*****************气体球击打奖励
	void ResetClickBonus()
	{
	}
#endregion******************
#region ***************重启次数以后展示广告
	float GameFinishTime = 0;
	private int GamePlayTimes = 0;
	void GameTimerUpdate()
	{
		GameFinishTime += Time.deltaTime;
	}

	/// <summary>
	/// Counts plays and shows an interstitial after 30 s or 3 plays, whichever comes first. Both
	/// counters reset only when an ad actually shows, so a missed chance is tried again after the
	/// next play.
	/// </summary>
	public void ShowAccountAds()
	{
		GamePlayTimes ++;
		if(GameFinishTime >= SHOW_ADS_TIME || GamePlayTimes >= SHOW_ADS_Play_times)
		{
			
			if(Platform.IsShowInterstitialAdsReady() && !WillShowRate() && !PlayerPrefsManager.Guide_Upgrade)
			{
				GameFinishTime = 0;
				GamePlayTimes = 0;
				Platform.ShowAdsInterstitial();
				MyFlurry.NormalAdsAccount();
			}
		}
	}

	/// <summary>
	/// True when the next CheckWillShowRate call will open the rate popup.
	/// </summary>
	bool WillShowRate()
	{
		return !PlayerPrefsManager.HasRate && PlayerPrefsManager.GetRateCount == 1;
	}
#endregion

	public void ChangePushState(bool isOn)
	{
		PlayerPrefsManager.IsNotificationOn = isOn;
		Platform.SetNotificationStatus(isOn);
		if(!isOn)
		{
			Platform.ClearNotification();
		}
	}
	
#region//小时推送
	/// <summary>
	/// Picks a notification category for a random slot. After 19:00 the next-day alarm is set.
	/// Otherwise the target is today 19:00 plus 0 to 90 minutes in 10-minute steps; for example,
	/// index 3 gives 19:30. That target is compared against the next gift time and the offline
	/// threshold to choose category 0, 1 or 2.
	/// </summary>
	public void SetNotification()
	{
		if(!Platform.IsNotificationOn())
			return;

		int randomIndex = UnityEngine.Random.Range(0,10);
		bool isNextDay = isNotificationNextDay();
		if(isNextDay)
		{
			Platform.SetNotificationAlarm(isNextDay,0,randomIndex);
		}
		else
		{
			DateTime time = DateTime.Now;
			time = time.Date;
			time = time.AddHours(1 + 12 + 6);
			long localTargetTime = Tools.ChangeDataTimeToUnixTimeStamp(time.AddMinutes(randomIndex * 10));
			long giftTargetTime = PlayerPrefsManager.LastGiftTime + GetGiftNextTime((int)PlayerPrefsManager.LastGiftTimeTurn);
			if(localTargetTime > giftTargetTime)
			{
				Platform.SetNotificationAlarm(isNextDay,0,randomIndex);
			}
			else
			{
				if(PlayerPrefsManager.LastGiftTime == 0)
				{
					Platform.SetNotificationAlarm(isNextDay,2,randomIndex);
				}
				else
				{
					long OfflineTargetTime = PlayerPrefsManager.LastOfflineTime + OFFLINE_MIN_TIME ;
					if(localTargetTime > OfflineTargetTime)
					{
						Platform.SetNotificationAlarm(isNextDay,1,randomIndex);
					}
					else
					{
						Platform.SetNotificationAlarm(isNextDay,2,randomIndex);
					}
				}
			}
		}
	}

	bool isNotificationNextDay()
	{
		return System.DateTime.Now.Hour >=1+12+6; // 7 pm
	}
#endregion
#region*****************回弹击打
	/// <summary>
	/// Up to three bounces per run. Each click outside the UI opens a 0.5 s window in which a
	/// collision may bounce.
	/// </summary>
	void ClickBounceUpdate()
	{
		if(curBounceTimes >= MAX_BOUNCE_TIMES)
		{
			return;
		}
		if(canClickBounce && Input.GetMouseButtonDown(0)
		   && !Tools.IsCurPointOverUI(Input.mousePosition))
		{
			SetBounceTimerStart();
			willBounceWhileCollision = true;
		}
		BounceTimerUpdate();
	}	

	int curBounceTimes = 0;
	public int RemainBounceTimes
	{
		get { return MAX_BOUNCE_TIMES - curBounceTimes ;}
	}

	/// <summary>
	/// A collision uses up the armed click and one bounce.
	/// </summary>
	public void SetCollision()
	{
		willBounceWhileCollision = false;
		curBounceTimes++;
	}

	public bool willBounceWhileCollision = false;
	bool canClickBounce = false;

	float counceTimerTime = 0;
	bool isBounceTimerStart = false;
	
	void SetBounceTimerStart()
	{
		counceTimerTime = 0;
		isBounceTimerStart = true;
	}
	/// <summary>
	/// Checks the limit before adding this frame's time, so the window closes on the first frame
	/// whose accumulated time reaches 0.5 s.
	/// </summary>
	void BounceTimerUpdate()
	{
		if(isBounceTimerStart)
		{
			if(counceTimerTime >= BOUNCE_INPUT_VALID_TIME)
			{
				isBounceTimerStart = false;
				willBounceWhileCollision = false;
			}
			counceTimerTime += Time.deltaTime;
			
		}
	}
	
	void ResetClickBounce()
	{
		canClickBounce = false;
		curBounceTimes = 0;
		isBounceTimerStart = false;
		counceTimerTime = 0;
		willBounceWhileCollision = false;
	}

	public void SetClickBounceEnabled()
	{
		canClickBounce = true;
	}
	public void SetClickBounceDisabled()
	{
		canClickBounce = false;
		road.BestObj.HideBest();
	}
#endregion
#region****************拿金币道具
	/// <summary>
	/// Gold from a money item: base = 200 × ratio / 4, then a random value between base/2 and base,
	/// rounded. Example: ratio 1 gives 25 to 50. The gold popup is placed at the ball's viewport
	/// position from ballCam, mapped into UI space.
	/// </summary>
	public void GetMoneyItem()
	{
		List<int> list = new List<int>();
		list.Add(Singleton<DataCalManager>.Instance.GetPowerUpGold(PlayerPrefsManager.Stength_Level));
		list.Add(Singleton<DataCalManager>.Instance.GetSpeedUpGold(PlayerPrefsManager.Speed_Level));
		list.Add(Singleton<DataCalManager>.Instance.GetElasticUpGold(PlayerPrefsManager.Elasticity_Level));
		list.Sort(delegate(int x, int y)
		  {
		    return x - y;
		  });
		float baseGold = 200f * GetMoneyItemRatio() / MaxValueDivider;
		int goldReward = Mathf.RoundToInt(UnityEngine.Random.Range(baseGold / MinValueDivider ,
		                                                           	baseGold ) 
		                                 * MoneyUpgradeValue);
		PlayerPrefsManager.Gold += goldReward;
		MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDelay(1);
		MonoSingleton<SoundManager>.Instance.PlayGetGoldEffect();
		ball.PlayEatGoldEffect();
		Vector3 viewpos = ballCam.WorldToViewportPoint(ball.transform.position);
		Vector3 showpos = MonoSingleton<UIManager>.Instance.ChangeViewPosToUIPos(viewpos);
		MonoSingleton<UIManager>.Instance.ui_misc.ShowEatGold(goldReward, showpos);
	}

	/// <summary>
	/// Example: a cached ball id of 8 gives 1 + 0.1 × 3 = 1.3. Ids up to 5 give 1.
	/// </summary>
	float GetMoneyItemRatio()
	{
		if(curUnlockMaxBallId <= 5)
			return 1;
		return 1 + CLICK_BONUS_RATIO * (curUnlockMaxBallId - 5);
	}
#endregion

	
#region 改成android的回调
	/// <summary>
	/// Pays the same single reward as GetReward, but adds the offline income directly instead of
	/// going through the video call.
	/// </summary>
	private void callback_name(string id){
		if(isOffline)
		{
			PlayerPrefsManager.Gold += offLineReward;
			UpdateOfflineTime(Platform.GetServerTime());
			MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
			CurMissionManager.SaveMissionValue(GameDefine.MISSIONTYPE.OFFLINE_TIMES,1);
		}
		else
		{
			PlayerPrefsManager.Gold += GetFinalReward();
		}
		MonoSingleton<FxManager>.Instance.NormalGoldFxShow();
		MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1.0f);
		if(curAdsUpgradeIndex != -1)
		{
			ClickSingleResultTimes++;
			if(ClickSingleResultTimes >= SHOW_ADS_Play_times)
			{
				AutoResetUpgradeAds();
			}
		}
		else
		{
			ClickSingleResultTimes = 0;
		}
		Invoke("DelayResetGame",0);
	}

	/// <summary>
	/// The argument carries the amount after the first '|'. It is parsed as a 64-bit integer, then
	/// the offline time is stamped and the mission counted.
	/// </summary>
	private void callback_nameoffLineReward(string id){
		id = id.Split('|')[1];
		Debug.Log("nemo--GameController--callback_nameoffLineReward:"+id);
		PlayerPrefsManager.Gold += System.Int64.Parse(id);
		UpdateOfflineTime(Platform.GetServerTime());
		MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
		CurMissionManager.SaveMissionValue(GameDefine.MISSIONTYPE.OFFLINE_TIMES,1);
		MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(0);
	}

	private void callback_nameGetFinalReward(string id){
		PlayerPrefsManager.Gold += System.Int64.Parse(id);;
		MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(0.0f);
	}

	private void SetFocusTru()
	{
			MyGameController.isFocus = true;
	}

	/// <summary>
	/// Pays the amount after the first '|' with the double-reward effects. It then resets after 1 s
	/// and withdraws any ad-upgrade offer.
	/// </summary>
	private void watchVideoFinish(string id){
			id = id.Split('|')[1];
			Debug.Log("nemo--GameController--watchVideoFinish:"+id);
			PlayerPrefsManager.Gold += System.Int64.Parse(id);
			MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(UIManager.UIType.None);
			MonoSingleton<FxManager>.Instance.DoubleGoldFxShow();
			MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1.0f);
			Invoke("DelayDoubleResetGame",1.0f);
			Platform.Instance.OnUnityAdsStateChange(Platform.Instance.IsUnityAdsReady);
			AutoResetUpgradeAds();
	}
#endregion
}
