/*
 * Static helpers that send analytics events through Platform.FlurryLogEventMap, each as a
 * category, an event name and a value string. Level events carry the unlock distance of the next
 * ball, and tap counts are grouped in fives. Ad, tutorial, upgrade, mission and character events
 * tell their cases apart by fixed value strings or by the ball level.
 */
using UnityEngine;

/// <summary>
/// 成就达成的的flurry统计
/// </summary>
public class MyFlurry
{
	private static int curmaxlevel = 1;
	private const string TYPE_LEVEL = "Level";
	private const string TYPE_VIEW = "View";
	private const string TYPE_TUTORIAL = "Tutorial";
	private const string TYPE_UPGRADE = "Upgrade";
	private const string TYPE_MISSION = "Mission";
	private const string TYPE_CHARACTER = "Character";

	private static int GetStage()
	{
		// The next ball id is the highest owned id plus one, and it is passed to GetUnloclDis. The
		// method reports 0 only when that sum is zero or below.
		curmaxlevel = PlayerPrefsManager.GetBallMaxID() + 1;
		if (curmaxlevel > 0)
		{
			return Singleton<DataCalManager>.Instance.GetUnloclDis(curmaxlevel);
		}
		else
		{
			return 0;
		}
	}

	//过关统计
	public static void Level_Start()
	{
		Platform.FlurryLogEventMap(TYPE_LEVEL, "level_Start", GetStage().ToString());
	}

	public static void level_FirstWin()
	{
		Platform.FlurryLogEventMap(TYPE_LEVEL, "level_FirstWin", GetStage().ToString());
	}

	public static void level_Tap(int times)
	{
		string timestr;
		// Rounds up to the next multiple of five: 1 to 5 give "1", 100 gives "20", and 0 gives
		// "0".
		if (times == 0)
		{
			timestr = "0";
		}
		else if (times > 100)
		{
			timestr = "100+";
		}
		else
		{
			// Counts above 100 report "100+". Other counts report a bucket of five, e.g. 6 to 10
			// give "2".
			if (times % 5 == 0)
			{
				timestr = (times / 5).ToString();
			}
			else
			{
				timestr = ((times / 5) + 1).ToString();
			}
		}
		Platform.FlurryLogEventMap(TYPE_LEVEL, "level_Tap", timestr);
	}

	public static void ClickMoreGame()
	{
	}
	//广告统计
	public static void NormalAdsStart()
	{
		// The value string tells the ad placements apart. Within "Ads2_show", the shown methods
		// send 1, 2 and 5.
		Platform.FlurryLogEventMap(TYPE_VIEW, "Ads1_show", "1");
	}

	public static void NormalAdsAccount()
	{
		Platform.FlurryLogEventMap(TYPE_VIEW, "Ads1_show", "2");
	}

	public static void UnityAdsDoubleAccount()
	{
		Platform.FlurryLogEventMap(TYPE_VIEW, "Ads2_show", "1");
	}

	public static void UnityAdsDoubleOffline()
	{
		Platform.FlurryLogEventMap(TYPE_VIEW, "Ads2_show", "2");
	}

	public static void UnityAdsDoubleTimeReward()
	{
	}

	public static void UnityAdsDoubleTimeGift()
	{
	}

	public static void UnityAdsUpgradeFree()
	{
		Platform.FlurryLogEventMap(TYPE_VIEW, "Ads2_show", "5");
	}

	public static void DoubleResultClick()
	{
		Platform.FlurryLogEventMap(TYPE_VIEW, "Coins_tap_double", "click");
	}


	//新手引导统计
	public static void GuideShowSwing()
	{
		Platform.FlurryLogEventMap(TYPE_TUTORIAL, "Turorial_show", "1");
	}

	public static void GuideShowClick()
	{
		Platform.FlurryLogEventMap(TYPE_TUTORIAL, "Turorial_show", "2");
	}

	public static void GuideShowUpgrade()
	{
		Platform.FlurryLogEventMap(TYPE_TUTORIAL, "Turorial_show", "3");
	}

	public static void GuideDoneSwing()
	{
		Platform.FlurryLogEventMap(TYPE_TUTORIAL, "Turorial_Complete", "1");
	}

	public static void GuideDoneClick()
	{
		Platform.FlurryLogEventMap(TYPE_TUTORIAL, "Turorial_Complete", "2");
	}

	public static void GuideDoneUpgrade()
	{
		Platform.FlurryLogEventMap(TYPE_TUTORIAL, "Turorial_Complete", "3");
	}


	//升级统计
	public static void UpgradeTap(int upgradetype, bool adupgrade = false)
	{
		Debug.Log("!! MyFlurry UpgradeTap ====");
		// Manual upgrades report the highest unlocked ball id, while upgrades paid for with an ad
		// report "adUpgrade". An upgrade type that matches no case sends nothing.
		int balllevel = MonoSingleton<GameController>.Instance.CurUnlockMaxBallId;
		switch (upgradetype)
		{
			case UI_UpgradeItem.STRENGTH_INDEX:
				if (adupgrade)
				{
					Platform.FlurryLogEventMap(TYPE_UPGRADE, "strength_tap", "adUpgrade");
				}
				else
				{
					Platform.FlurryLogEventMap(TYPE_UPGRADE, "strength_tap", balllevel.ToString());
				}
				break;
			case UI_UpgradeItem.SPEED_INDEX:
				if (adupgrade)
				{
					Platform.FlurryLogEventMap(TYPE_UPGRADE, "speed_tap", "adUpgrade");
				}
				else
				{
					Platform.FlurryLogEventMap(TYPE_UPGRADE, "speed_tap", balllevel.ToString());
				}
				break;
			case UI_UpgradeItem.ELASTICITY_INDEX:
				if (adupgrade)
				{
					Platform.FlurryLogEventMap(TYPE_UPGRADE, "bounciness_tap", "adUpgrade");
				}
				else
				{
					Platform.FlurryLogEventMap(TYPE_UPGRADE, "bounciness_tap", balllevel.ToString());
				}
				break;
		}
	}

	//任务统计

	public static void MissionComplete(MissionData curmission, int value)
	{
		// Sends two events: one named after curmission.Type with the newly stored stage, and one
		// with the total from GetTargetMissionVlue.
		string tempstr = curmission.Type.ToString();
		Platform.FlurryLogEventMap(TYPE_MISSION, "complete" + tempstr, value.ToString());
		Platform.FlurryLogEventMap(TYPE_MISSION, "completeAll", PlayerPrefsManager.GetTargetMissionVlue().ToString());
	}

	//角色切换统计
	public static void CharacterSelect(string id)
	{
		// Reports the chosen character id under the event name "complete".
		Platform.FlurryLogEventMap(TYPE_CHARACTER, "complete", id);
	}
}
