/*
 * Drives one row of the upgrade panel for a single stat chosen by index. Reset wires the callbacks
 * and remembers the button's original sprite. ShowUI and HideUI slide the row in and out with a
 * position tween, and UpdateInfo fills in the level, effect and price from saved levels and the
 * calculator. A click either spends gold and applies the next level at once, or, when this row is
 * the current ad slot, stores a target level that OnUnityAdsDone applies when the ad succeeds.
 * UpdateUpgradeButtonState decides whether the button can be clicked and whether the price or the
 * video marker shows.
 */
using UnityEngine;
using DG.Tweening;

public class UI_UpgradeItem : MonoBehaviour
{
    public const int STRENGTH_INDEX = 0;
    public const int SPEED_INDEX = 1;
    public const int ELASTICITY_INDEX = 2;
    public const int GOLD_INDEX = 3;
	public UILabel curlevelLabel;
	public UILabel curValueLabel;
	public UILabel PriceLabel;
	public UISprite BtnSp;
	public TweenPosition AnimaPos;
	public UILabel MaxLabel;
	public UISprite VideoSp;
	public UIWidget PriceWi;
	public Collider upgradeCollider;
	private string BtnSpName;
	private int index;
	private float maxLevel;
	private bool IsShow;
	private int targetLevel;

	public delegate void OnClickClosePage(int idx);

	public delegate void UpdateReminder(int idx, bool istrue);


	public Void_None_Delegate UpdateGoldBack;
	private OnClickClosePage closefun;
	public TweenScale ScaleAnimas;

    private UpdateReminder updateReminder;


	/// <summary>
	/// Must run before the other methods: it caches the button's current sprite name, which
	/// ChangeUpgradeSprite restores when the button becomes active again, and rewinds the slide
	/// tween so the first ShowUI plays from the start.
	/// </summary>
	public void Reset(int idx, Void_None_Delegate backfun = null, OnClickClosePage clickfun = null, UpdateReminder Updaterem = null)
	{
		index = idx;
		BtnSpName = BtnSp.spriteName;
		AnimaPos.ResetToBeginning();
		UpdateGoldBack = backfun;
		closefun = clickfun;
        updateReminder = Updaterem;
		GetMaxLevel();
	}

    private void GetMaxLevel()
	{
		// An int level is never greater than or equal to positive infinity, so every maxed check
		// in this class stays false.
		maxLevel = float.PositiveInfinity;
	}

	public void ShowUI(int curindex)
	{
        index = curindex;
		UpdateInfo();

        // The flag keeps repeated ShowUI calls from replaying the slide-in, so those calls only
        // refresh the labels.
        if(!IsShow)
        {   
             AnimaPos.PlayForward();
		    IsShow = true;
        }
	}

	public void HideUI()
	{
        if (IsShow){
		    AnimaPos.PlayReverse();
            IsShow = false;
        }
	}

	public void OnClickBackBtn()
	{
		if (IsShow && closefun != null)
		{
			closefun(index);
			MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
		}
	}

	public void UpdateInfo()
	{
        Debug.Log("!! UI_UpgradeItem UpdateInfo ====");
		int curlevel = GetPropertyLevel(index);
		curlevelLabel.text = string.Format("等级 {0}", curlevel.ToString());

		int curUpgold = GetUpgradeGold(index, curlevel);
		PriceLabel.text = string.Format("{0}", Label_Counter.ChangeNumToString(curUpgold));

		// The gold row shows a plain number, while the other stats get a percent sign, so 25
		// becomes "25%".
		if (index == GOLD_INDEX)	//index=3   资金格
		{
	
			curValueLabel.text = GetDescriptionPercent(index, curlevel).ToString();
		}
		else
		{
			curValueLabel.text = GetDescriptionPercent(index, curlevel).ToString() + "%";
		}
	}

    //点击升级按钮
	public void OnClickUpgradeBtn()
	{
		int curLevel = GetPropertyLevel(index);
        //maxLevel 为无穷大
		if (curLevel >= maxLevel || GameController.gameState == GameController.GameState.Run)
		{
			return;
		}
		int curUpgrade = GetUpgradeGold(index, curLevel);
		// The ad slot is checked before gold. The level is not changed here but stored in
		// targetLevel, and OnUnityAdsDone applies it after a successful ad.
		if (MonoSingleton<GameController>.Instance.CurAdsUpgradeIndex == index)  //当前可观看广告区
		{
			targetLevel = curLevel + 1;
			MonoSingleton<GameController>.Instance.OnFreeUpgradeButtonClicked();
			// The guide callback fires once and is then cleared, so later upgrades do not repeat
			// it.
			if (MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished != null)
			{
				MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished();
				MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished = null;
			}
			MyFlurry.UpgradeTap(index, true);
		}
		else if (PlayerPrefsManager.Gold >= curUpgrade) //升级价格低于拥有gold值
		{
			// Example: with 500 gold and a price of 300, gold drops to 200 and level 3 becomes 4.
			// With less gold than the price, nothing happens.
			PlayerPrefsManager.Gold -= curUpgrade;
			SetPropertyLevel(index, curLevel + 1);
			MonoSingleton<GameController>.Instance.RefershAdUpgradeTime();
			UpdateInfo();
			MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
			Vector3 viewpos = MonoSingleton<UIManager>.Instance.ChangeUIPosToViewPos(BtnSp.transform);
			MonoSingleton<FxManager>.Instance.ShowUpgradeFireworks(viewpos);
			MonoSingleton<SoundManager>.Instance.PlayUpgradeEffect();
			MyFlurry.UpgradeTap(index, false);
			
			if (UpdateGoldBack != null)
			{
				UpdateGoldBack();
			}

			if (MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished != null)
			{
				MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished();
				MonoSingleton<UIManager>.Instance.ui_Upgrade.OnGuideFinished = null;
			}
		}
	}

	public void OnUnityAdsDone(bool isSuccess)
	{
		// A failed or skipped ad leaves the level unchanged. If no ad click set targetLevel, it is
		// still 0 and SetPropertyLevel ignores it.
		if (isSuccess)
		{
			MonoSingleton<GameController>.Instance.ResetWhileUpgradeAdsDone();
			Vector3 viewpos = MonoSingleton<UIManager>.Instance.ChangeUIPosToViewPos(BtnSp.transform);
			MonoSingleton<FxManager>.Instance.ShowFireworks(viewpos, true);
			SetPropertyLevel(index, targetLevel);
			UpdateInfo();
			MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();
			MonoSingleton<SoundManager>.Instance.PlayUpgradeEffect();
		}
	}

	public void UpdateUpgradeButtonState()
	{
		int curLevel = GetPropertyLevel(index);
		bool isPropertyMaxed = curLevel >= maxLevel;
		bool isAdsUpgraded = MonoSingleton<GameController>.Instance.CurAdsUpgradeIndex == index;
		// The checks run in priority order: maxed, then a running game, then the ad slot, then
		// whether gold covers the price.
		if (isPropertyMaxed)
		{
			MaxLabel.enabled = true;
			ChangeUpgradeSprite(false);
			PriceWi.alpha = 0;
			NGUITools.SetActive(VideoSp.gameObject, false);
			upgradeCollider.enabled = false;
		}
		else if (GameController.gameState == GameController.GameState.Run)
		{
			MaxLabel.enabled = false;
			ChangeUpgradeSprite(false);
		//遊戲進行中時，這邊不會隨AdmobInterstitial.IsLoaded、Platform.Instance.IsUnityAdsReady改變
            PriceWi.alpha = 1;
            // During play the button can never be clicked, and the ad row shows the video marker
            // instead of the price.
            NGUITools.SetActive(VideoSp.gameObject, isAdsUpgraded);
            PriceLabel.enabled = !isAdsUpgraded;
			upgradeCollider.enabled = false;
		}
		else
		{
			if (isAdsUpgraded)
			{
				// The free upgrade is offered only on the intro screen with an ad ready. Otherwise
				// the ad row stays visible but disabled.
				if (GameController.gameState == GameController.GameState.Normal && Platform.Instance.IsUnityAdsReady)
				{
					UpdateUpgradeAdsState(true);
				}
				else
				{
					UpdateUpgradeAdsState(false);
				}
			}
			else
			{
				int curUpgold = GetUpgradeGold(index, curLevel);
				bool isGoldEnough = PlayerPrefsManager.Gold >= curUpgold;
				if (isGoldEnough)
				{
					MaxLabel.enabled = false;
					ChangeUpgradeSprite(true);
					PriceWi.alpha = 1;
					PriceLabel.enabled = true;
					upgradeCollider.enabled = true;
					NGUITools.SetActive(VideoSp.gameObject, false);
				}
				else
				{
					MaxLabel.enabled = false;
					ChangeUpgradeSprite(false);
					PriceWi.alpha = 1;
					PriceLabel.enabled = true;
					NGUITools.SetActive(VideoSp.gameObject, false);
					upgradeCollider.enabled = false;
				}
			}
		}
	}

	public void UpdateUpgradeAdsState(bool isEnabled)       //更新 升级广告状态
	{
		// Rows other than the current ad slot ignore this call. For the ad slot, the video marker
		// replaces the price whether or not the button can be clicked.
		if (index == MonoSingleton<GameController>.Instance.CurAdsUpgradeIndex)
		{
			if (isEnabled)
			{
				MaxLabel.enabled = false;
				ChangeUpgradeSprite(true);
				PriceWi.alpha = 1;
				NGUITools.SetActive(VideoSp.gameObject, true);
				PriceLabel.enabled = false;
				upgradeCollider.enabled = true;
			}
			else
			{
				MaxLabel.enabled = false;
				ChangeUpgradeSprite(false);
				PriceWi.alpha = 1;
				NGUITools.SetActive(VideoSp.gameObject, true);
				PriceLabel.enabled = false;
				upgradeCollider.enabled = false;
			}
		}
	}

	private void ChangeUpgradeSprite(bool isEnabled)
	{
		// The active state restores the sprite cached in Reset, tints it and starts the scale
		// pulse. The inactive state swaps in a fixed sprite, clears the tint and stops the pulse
		// at its start.
		if (isEnabled)
		{
			BtnSp.spriteName = BtnSpName;
			BtnSp.color = new Color(0.95686275f, 0.6156863f, 0.30980393f);
			ScaleAnimas.PlayForward();
		}
		else
		{
			BtnSp.spriteName = "anNiu_7";
			BtnSp.color = Color.white;
			ScaleAnimas.ResetToBeginning();
			ScaleAnimas.enabled = false;
		}

		// The reminder callback is given the row index and the new state on every change, whether
		// active or not.
		if (updateReminder != null)
		{
			updateReminder(index, isEnabled);
		}
	}

	private int GetPropertyLevel(int index)
	{
		switch (index)
		{
		case STRENGTH_INDEX:
			return PlayerPrefsManager.Stength_Level;
		case GOLD_INDEX:
			return PlayerPrefsManager.Gold_Level;
		case ELASTICITY_INDEX:
			return PlayerPrefsManager.Elasticity_Level;
		case SPEED_INDEX:
			return PlayerPrefsManager.Speed_Level;
		}
		// Unknown indices read as level 0.
		return 0;
	}

	private int GetDescriptionPercent(int index, int level)
	{
		switch (index)
		{
		case STRENGTH_INDEX:
			return Singleton<DataCalManager>.Instance.GetPowerPercent(level);
		case ELASTICITY_INDEX:
			return Singleton<DataCalManager>.Instance.GetElasticPercent(level);
		case SPEED_INDEX:
			return Singleton<DataCalManager>.Instance.GetSpeedPercent(level);
		}
		return 0;
	}

	private int GetUpgradeGold(int index, int level)
	{
		switch (index)
		{
		case STRENGTH_INDEX:
			return Singleton<DataCalManager>.Instance.GetPowerUpGold(level);
		case ELASTICITY_INDEX:
			return Singleton<DataCalManager>.Instance.GetElasticUpGold(level);
		case SPEED_INDEX:
			return Singleton<DataCalManager>.Instance.GetSpeedUpGold(level);
		}
		// Only the three stat rows have a gold price, and any other index returns 0.
		return 0;
	}

	private void SetPropertyLevel(int index, int targetLevel)
	{

		// Non-positive levels are dropped, which also covers an ad completion with no stored
		// target.
		if (targetLevel <= 0)
		{
			return;
		}

		switch (index)
		{
		case STRENGTH_INDEX:
			PlayerPrefsManager.Stength_Level = targetLevel;
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.UPGRADE_STRENGTH_TIMES);	//任務區  力量升級
			break;

		case GOLD_INDEX:
			PlayerPrefsManager.Gold_Level = targetLevel;
			break;

		case ELASTICITY_INDEX:
			PlayerPrefsManager.Elasticity_Level = targetLevel;
			// Elasticity also calls the ball's UpgradeBallProperty, and every stat except gold
			// updates its mission reminder.
			MonoSingleton<GameController>.Instance.ball.UpgradeBallProperty();
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.UPGRADE_BOUNCINES_TIMES);
			break;

		case SPEED_INDEX:
			PlayerPrefsManager.Speed_Level = targetLevel;
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.UPGRADE_SPEED_TIMES);
			break;
		}
	}
}
