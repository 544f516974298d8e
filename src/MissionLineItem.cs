/*
 * One row of the mission list. UpdateInfo reads the mission's stage and progress from
 * MissionManager, then fills the labels, slider and icons for the current stage, or for the last
 * stage once all stars are claimed. When the current target is reached, the claim button replaces
 * the reward label. OnClickClaimBtn then records the next stage, pays the reward in gold,
 * refreshes other screens and redraws the row.
 */
using UnityEngine;

public class MissionLineItem : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel DescLabel;
	public UISlider Slider;
	public UILabel SliderLabel;
	public UISprite SliderSpFore;
	public UISprite CompleteFlag;
	public UILabel RewardLabel;

	public UILabel ClaimRewardLabel;
	public UISprite ClaimBtnObj;
	public UILabel RewardObj;
	public UISprite Missionflag;

	private MissionData curMissionData;
	private int CurMissionState;
	private int CurMissionValue;
	private bool IsCompleteFlag = false;

	/// <summary>
	/// Binds the row to a mission and draws it. Without a bound mission, both UpdateInfo and the
	/// claim button do nothing.
	/// </summary>
	public void Reset(MissionData curdata)
	{
		curMissionData = curdata;
		UpdateInfo();
	}

	public void UpdateInfo()
	{
		if (curMissionData == null)
		{
			return;
		}
		CurMissionState = MonoSingleton<GameController>.Instance.CurMissionManager.GetMissionState(curMissionData.MissionType);
		CurMissionValue = MonoSingleton<GameController>.Instance.CurMissionManager.GetMissionValue(curMissionData.MissionType);
		IsCompleteFlag = false;
		// CurMissionState counts the stages already claimed, so it also indexes the target and
		// reward arrays for the stage in progress.
		if (CurMissionState < curMissionData.Stars)
		{
			int tempCurState = CurMissionState;
			NameLabel.text = curMissionData.GetName(tempCurState);
			DescLabel.text = string.Format(curMissionData.Desc, curMissionData.GetTarget()[tempCurState]);

			IsCompleteFlag = CurMissionValue >= curMissionData.GetTarget()[tempCurState];
			// Progress fraction, capped at 1: for example, 30 of a target of 50 gives 0.6, and 80
			// of 50 gives 1. The foreground sprite is hidden when the fraction is zero.
			float sliper = (float)CurMissionValue / (float)curMissionData.GetTarget()[tempCurState];
			if (sliper > 1)
			{
				sliper = 1;
			}
			if (sliper <= 0)
			{
				SliderSpFore.enabled = false;
			}
			else
			{
				SliderSpFore.enabled = true;
			}
			Slider.value = sliper;

			if (curMissionData.MissionType == GameDefine.MISSIONTYPE.FLY_DISTANCE
			    || curMissionData.MissionType == GameDefine.MISSIONTYPE.COLLECT_COINS)
			{
				//距离数值每10000，改成 1k表示
				string curvalue = CurMissionValue.ToString();
				// Values above 10000 are shown in thousands using integer division, so 12345
				// becomes "12k". Exactly 10000 stays "10000".
				if (CurMissionValue > 10000)
				{
					int div = CurMissionValue / 1000;
					curvalue = div.ToString() + "k";
				}
				string targetvalue = curMissionData.GetTarget()[tempCurState].ToString();
				if (curMissionData.GetTarget()[tempCurState] > 10000)
				{
					int div = curMissionData.GetTarget()[tempCurState] / 1000;
					targetvalue = div.ToString() + "k";
				}
				SliderLabel.text = string.Format("{0}/{1}", curvalue, targetvalue);
			}
			else
			{
				SliderLabel.text = string.Format("{0}/{1}", CurMissionValue, curMissionData.GetTarget()[tempCurState]);
			}
			RewardLabel.text = curMissionData.GetRewardValue()[tempCurState].ToString();
			ClaimRewardLabel.text = curMissionData.GetRewardValue()[tempCurState].ToString();

			CompleteFlag.enabled = false;
			// A claimable stage shows the claim button and hides the reward label; otherwise the
			// reverse.
			if (IsCompleteFlag)
			{
				Missionflag.spriteName = "Mission_icon";
				ClaimBtnObj.alpha = 1;
				RewardObj.alpha = 0;
			}
			else
			{
				Missionflag.spriteName = "Mission_icon01";
				ClaimBtnObj.alpha = 0;
				RewardObj.alpha = 1;
			}
		}
		else
		{
			// All stages are claimed, so the row shows the final stage as full, with the complete
			// mark and neither the button nor the reward label.
			int tempCurState = curMissionData.Stars - 1;
			NameLabel.text = curMissionData.GetName(tempCurState);
			DescLabel.text = string.Format(curMissionData.Desc, curMissionData.GetTarget()[tempCurState]);

			SliderSpFore.enabled = true;
			Slider.value = 1;

			if (curMissionData.MissionType == GameDefine.MISSIONTYPE.FLY_DISTANCE
			    || curMissionData.MissionType == GameDefine.MISSIONTYPE.COLLECT_COINS)
			{
				//距离数值每10000，改成 1k表示
				string curvalue = curMissionData.GetTarget()[tempCurState].ToString();
				if (curMissionData.GetTarget()[tempCurState] > 10000)
				{
					int div = curMissionData.GetTarget()[tempCurState] / 1000;
					curvalue = div.ToString() + "k";
				}
				SliderLabel.text = string.Format("{0}/{1}", curvalue, curvalue);
			}
			else
			{
				SliderLabel.text = string.Format("{0}/{1}", curMissionData.GetTarget()[tempCurState], curMissionData.GetTarget()[tempCurState]);
			}

			Missionflag.spriteName = "Mission_icon";
			CompleteFlag.enabled = true;
			
			ClaimBtnObj.alpha = 0;
			RewardObj.alpha = 0;
		}
	}

	public void RefreshSlider()
	{
		if (Slider.value <= 0)
		{
			SliderSpFore.enabled = false;
		}
		else
		{
			SliderSpFore.enabled = false;
			SliderSpFore.enabled = true;
		}
	}
	
	public void OnClickClaimBtn()
	{
		if (!IsCompleteFlag || curMissionData == null)
		{
			return;
		}
		Debug.Log("kimo--任务领取奖励");
		// The stage is stored as CurMissionState + 1 first. The gold reward is still read with the
		// old CurMissionState, because UpdateInfo, which re-reads the state, only runs at the end.
		MonoSingleton<GameController>.Instance.CurMissionManager.CompleteMission(curMissionData, CurMissionState + 1);
		MonoSingleton<UIManager>.Instance.ui_character.UpdateReminder();

		int gold = curMissionData.GetRewardValue()[CurMissionState];
		PlayerPrefsManager.Gold += gold;
		MonoSingleton<UIManager>.Instance.ui_Menu.UpdateGoldDynamicly(1);
		MonoSingleton<SoundManager>.Instance.PlayGetGoldEffect();
		MonoSingleton<UIManager>.Instance.ui_Upgrade.UpdateUpgradeButtonState();

		MonoSingleton<UIManager>.Instance.ui_mission.ShowRewardEffect(Missionflag.transform);

		MonoSingleton<UIManager>.Instance.ui_mission.UpdateReminder();


		UpdateInfo();
	}
}
