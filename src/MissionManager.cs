/*
 * Tracks mission progress. MissionValues holds per-run counts indexed by mission type; reset
 * writes them to storage through SaveMissionValue and then zeroes them. Stored values and claimed
 * stages live in PlayerPrefsManager, and a few mission types take their value from other saved
 * stats. A stage is claimable while its index is below Stars and the value has reached that
 * stage's target.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour
{
	public int[] MissionValues = new int[(int)GameDefine.MISSIONTYPE.COUNT];

	public void reset()
	{
		// Saving has to happen before zeroing, or the run's counts would be lost.
		SaveMissionValue();

		for (int i = 0; i < MissionValues.Length; i++)
		{
			MissionValues[i] = 0;
		}
	}

	//任务进度
	public void UpdateMissionValue(GameDefine.MISSIONTYPE missiontype, int value = 1)
	{
		MissionValues[(int)missiontype] += value;
	}

	//统一保存
	public void SaveMissionValue()
	{
		for (int i = 0; i < MissionValues.Length; i++)
		{
			// Zero counts are skipped, and so are missions whose current stage is already
			// claimable. Progress therefore stops adding up until that stage is claimed.
			if (MissionValues[i] != 0 && !CheckMissionIsComplete((GameDefine.MISSIONTYPE)i))
			{
				SaveMissionValue((GameDefine.MISSIONTYPE)i, MissionValues[i]);
			}
		}
	}

	//统一保存累计金币
	public void SaveCoinsMission()
	{
		if (!CheckMissionIsComplete(GameDefine.MISSIONTYPE.COLLECT_COINS))
		{
			long temptarget;
			temptarget = PlayerPrefsManager.GetMissionValue(((int)GameDefine.MISSIONTYPE.COLLECT_COINS).ToString());
			// The stored coin value only ever rises to the current gold, and is clamped to
			// int.MaxValue.
			if (temptarget < PlayerPrefsManager.Gold)
			{
				temptarget = PlayerPrefsManager.Gold;
				if (temptarget > int.MaxValue)
				{
					temptarget = int.MaxValue;
				}
				PlayerPrefsManager.SetMissionValue(((int)GameDefine.MISSIONTYPE.COLLECT_COINS).ToString(), (int)temptarget);

				UpdateMissionReminder(GameDefine.MISSIONTYPE.COLLECT_COINS);
			}
		}
	}

	//每次任务进度更新后，更新并保存
	public void SaveMissionValue(GameDefine.MISSIONTYPE missiontype, int value = 1)
	{
		long temptarget;
		// ONCE_HIT_TRAMP keeps the best single value: with 3 stored, a new 5 gives 5, while a new
		// 2 leaves 3. Other types add the new value to the stored one, using a long so the sum can
		// be clamped to int.MaxValue.
		if (missiontype == GameDefine.MISSIONTYPE.ONCE_HIT_TRAMP)
		{
			temptarget = PlayerPrefsManager.GetMissionValue(((int)missiontype).ToString());
			if (temptarget < value)
			{
				temptarget = value;
				if (temptarget > int.MaxValue)
				{
					temptarget = int.MaxValue;
				}
				PlayerPrefsManager.SetMissionValue(((int)missiontype).ToString(), (int)temptarget);
			}
		}
		else
		{
			temptarget = PlayerPrefsManager.GetMissionValue(((int)missiontype).ToString());
			temptarget += value;
			if (temptarget > int.MaxValue)
			{
				temptarget = int.MaxValue;
			}
			PlayerPrefsManager.SetMissionValue(((int)missiontype).ToString(), (int)temptarget);
		}
		UpdateMissionReminder(missiontype);
	}

	public void UpdateMissionReminder(GameDefine.MISSIONTYPE missiontype)
	{
		if (CheckMissionIsComplete(missiontype))
		{
			MonoSingleton<UIManager>.Instance.ui_mission.SetMissionReminder(true);
		}
	}

	//完成领取任务
	public void CompleteMission(MissionData curmission, int value)
	{
		// Stores the claimed stage count, then passes 1 to SetTargetMissionValue before reporting
		// the completion to analytics, which reads the updated total.
		PlayerPrefsManager.SetMissionState(((int)curmission.MissionType).ToString(), value);

		//完成1次成就
		PlayerPrefsManager.SetTargetMissionValue(1);

		MyFlurry.MissionComplete(curmission, value);
	}

	//任务当前阶段
	public int GetMissionState(GameDefine.MISSIONTYPE curtype)
	{
		return PlayerPrefsManager.GetMissionState(((int)curtype).ToString());
	}

	//当前任务值
	public int GetMissionValue(GameDefine.MISSIONTYPE curtype)
	{
		// Some types read other saved stats. The tutorial counts as 1 when Guide_Upgrade is false,
		// the upgrade missions use the matching upgrade level, and LEVEL_UP_TIMES uses the highest
		// ball id.
		if (curtype == GameDefine.MISSIONTYPE.COMPLETE_TUTORIAL)
		{
			if (PlayerPrefsManager.Guide_Upgrade == false)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		else if (curtype == GameDefine.MISSIONTYPE.UPGRADE_BOUNCINES_TIMES)
		{
			return PlayerPrefsManager.Elasticity_Level;
		}
		else if (curtype == GameDefine.MISSIONTYPE.UPGRADE_SPEED_TIMES)
		{
			return PlayerPrefsManager.Speed_Level;
		}
		else if (curtype == GameDefine.MISSIONTYPE.UPGRADE_STRENGTH_TIMES)
		{
			return PlayerPrefsManager.Stength_Level;
		}
		else if (curtype == GameDefine.MISSIONTYPE.LEVEL_UP_TIMES)
		{
			return PlayerPrefsManager.GetBallMaxID();
		}
		else
		{
			return PlayerPrefsManager.GetMissionValue(((int)curtype).ToString());
		}
	}

	public bool CheckMissionIsComplete(GameDefine.MISSIONTYPE missiontype)
	{
		List<MissionData> datalist = DataManager.GetMissionDataList();
		MissionData curdata = null;
		// Linear search for the first data entry of this type. If none is found, the result is
		// null, which reports false.
		for (int i = 0; i < datalist.Count; i++)
		{
			if (datalist[i].MissionType == missiontype)
			{
				curdata = datalist[i];
				break;
			}
		}

		return CheckMissionIsComplete(curdata);
	}
	
	//判断任务是否可以领取
	public bool CheckMissionIsComplete(MissionData curmission)
	{
		if (curmission == null)
		{
			return false;
		}
		int tempstate = GetMissionState(curmission.MissionType);
		int tempvalue = GetMissionValue(curmission.MissionType);
		if (tempstate < curmission.Stars && tempvalue >= curmission.GetTarget()[tempstate])
		{
			return true;
		}
		return false;
	}

	public bool IsHaveMissionComplete()
	{
		List<MissionData> datalist = DataManager.GetMissionDataList();
		for (int i = 0; i < datalist.Count; i++)
		{
			if (CheckMissionIsComplete(datalist[i]))
			{
				return true;
			}
		}
		return false;
	}

	//判断任务是否全部完成
	public bool CheckMissionIsFinish(MissionData curmission)
	{
		if (curmission == null)
		{
			return false;
		}
		int tempstate = GetMissionState(curmission.MissionType);	
		if (tempstate >= curmission.Stars)
		{
			return true;
		}
		return false;
	}
}
