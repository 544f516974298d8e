/*
 * Holds one mission's data row and splits its '#'-separated Name, Target and RewardValue strings
 * into arrays. Each array is built on first use and cached, so later calls return the same array.
 * If a source string is null or empty and nothing is cached yet, the getter returns null.
 * MissionType exposes the integer Type cast to the MISSIONTYPE enum.
 */
using System;
using UnityEngine;

/// <summary>
/// 任务数据
/// </summary>
public class MissionData
{
    public string ID;
    public string Name;
    private string[] mName;
    public int Type;
    public string Desc;
    public int Stars;
    public string Target;
    private int[] mTarget;
    public string RewardValue;
    private int[] mRewardValue;
    public int RewardType = 1;
    public int Sort;

    public string[] GetName()
    {
        if (!string.IsNullOrEmpty(Name) && mName == null)
        {
            mName = Name.Split(new char[] { '#' });
        }
        return mName;
    }

    public string GetName(int index)
    {
        if (!string.IsNullOrEmpty(Name) && mName == null)
        {
            mName = Name.Split(new char[] { '#' });
        }
        // An index past the end falls back to the last name: for "A#B", index 5 returns "B".
        if (mName.Length > index)
        {
            return mName[index];
        }
        else
        {
            return mName[mName.Length - 1];
        }
    }

    public GameDefine.MISSIONTYPE MissionType
    {
        get
        {
            return (GameDefine.MISSIONTYPE)Type;
        }
    }

    public int[] GetTarget()
    {
        if (!string.IsNullOrEmpty(Target) && mTarget == null)
        {
            string[] targetSplitArr = Target.Split(new char[] { '#' });
            mTarget = new int[targetSplitArr.Length];
            for (int i = 0; i < targetSplitArr.Length; i++)
            {
                // Each piece is converted with int.Parse, so "10#20" becomes {10, 20}.
                mTarget[i] = int.Parse(targetSplitArr[i]);
            }
        }

        return mTarget;
    }

    public int[] GetRewardValue()
    {
        if (!string.IsNullOrEmpty(RewardValue) && mRewardValue == null)
        {
            string[] rewardSplitArr = RewardValue.Split(new char[] { '#' });
            mRewardValue = new int[rewardSplitArr.Length];
            for (int i = 0; i < rewardSplitArr.Length; i++)
            {
                // This uses the same parse-and-cache rule as GetTarget, so each piece must be an
                // integer.
                mRewardValue[i] = int.Parse(rewardSplitArr[i]);
            }
        }
        return mRewardValue;
    }

}
