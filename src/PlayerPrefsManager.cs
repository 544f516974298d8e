/*
 * A static layer over Unity PlayerPrefs that stores progress and settings: mission progress,
 * characters, upgrade levels, gold, best distance, owned balls, timestamps, guide flags and sound
 * toggles. PlayerPrefs has no bool or long type, so bools are stored as 1/0 ints and longs as
 * decimal strings. Gold and ball ownership move older keys into a new form the first time they are
 * read. InitatePlayerPrefs writes the first-run values once, guarded by HasInit.
 */
using System;
using UnityEngine;

public class PlayerPrefsManager {

    /// <summary>
    /// The int is appended as text, so the key is "HasLastBall51".
    /// </summary>
    static readonly string LastBallName = "HasLastBall5" + 1;
    /// <summary>
    /// Used as the default by GetRateCount when no count has been saved.
    /// </summary>
    public static int RateCount = 15;

    public static int GetMissionValue(string id)
    {
        return PlayerPrefs.GetInt("missionvalue" + id, 0);
    }

    public static void SetMissionValue(string id, int value)
    {
        PlayerPrefs.SetInt("missionvalue" + id, value);
    }

    public static int GetMissionState(string id)
    {
        return PlayerPrefs.GetInt("missionstate" + id, 0);
    }

    public static void SetMissionState(string id, int value)
    {
        PlayerPrefs.SetInt("missionstate" + id, value);
    }

    public static int GetTargetMissionVlue()
    {
        return PlayerPrefs.GetInt("TargetMissionValue", 0);
    }

    /// <summary>
    /// Reads the current total and writes it back increased by add, which is 1 by default.
    /// </summary>
    public static void SetTargetMissionValue(int add = 1)
    {
        var value = GetTargetMissionVlue();
        PlayerPrefs.SetInt("TargetMissionValue", value + add);
    }

    public static int GetCurCharacter()
    {
        return PlayerPrefs.GetInt("CurCharacter", 0);
    }

    public static void SetCurCharacter(int value)
    {
        PlayerPrefs.SetInt("CurCharacter", value);
    }

    public static int GetCharacterState(string id)
    {
        // Character "1" always reports 2 without reading storage, so a value saved for it with
        // SetCharacterState is never returned here.
        if (id.Equals("1"))
            return 2;
        return PlayerPrefs.GetInt("CharacterState" + id, 0);
    }

    public static void SetCharacterState(string id, int value)
    {
        PlayerPrefs.SetInt("CharacterState" + id, value);
    }

    /// <summary>
    /// The four upgrade levels all default to 1 when nothing has been saved.
    /// </summary>
    public static int Stength_Level
    {
        get {
            return PlayerPrefs.GetInt("Stength_Level",1);
        }

        set {
            PlayerPrefs.SetInt("Stength_Level", value);
        }
    }

    public static int Gold_Level
    {
        get
        {
            return PlayerPrefs.GetInt("Gold_Level",1);
        }

        set
        {
            PlayerPrefs.SetInt("Gold_Level", value);
        }
    }

    public static int Elasticity_Level
    {
        get
        {
            return PlayerPrefs.GetInt("Elasticity_Level",1);
        }

        set
        {
            PlayerPrefs.SetInt("Elasticity_Level", value);
        }
    }
    public static int Speed_Level
    {
        get
        {
            return PlayerPrefs.GetInt("Speed_Level",1);
        }

        set
        {
            PlayerPrefs.SetInt("Speed_Level", value);
        }
    }

    public static long Gold {
        get
        {
            // The "00" default means "GoldLong" has never been written, so the old int "Gold"
            // (default 0) is copied into it as a string before parsing.
            if(PlayerPrefs.GetString("GoldLong","00").Equals("00"))
            {
                PlayerPrefs.SetString ("GoldLong", PlayerPrefs.GetInt("Gold", 0).ToString ());
            }
            // Every read also refreshes goldLong, which the setter uses as the previous value.
            goldLong=long.Parse (PlayerPrefs.GetString("GoldLong","0"));
            return goldLong;
        }

        set
        {
            PlayerPrefs.SetString("GoldLong", value.ToString());

            // The coins mission is saved only when gold goes up and a GameController instance
            // exists. For example, 300 to 350 saves it, but 350 to 200 does not. goldLong starts
            // at 0, so the first increase after launch is measured from 0 unless Gold was read
            // first.
            if (goldLong < value && MonoSingleton<GameController>.Instance != null)
            {
                MonoSingleton<GameController>.Instance.CurMissionManager.SaveCoinsMission();
            }

            goldLong = value;
        }
    }
    private static long goldLong;
    /// <summary>
    /// The best distance is stored in parts: MaxDistance is an int used as z, and MaxDistanceX and
    /// MaxDistanceY are floats.
    /// </summary>
    public static int MaxDistance
    {
        get
        {
            return PlayerPrefs.GetInt("MaxDistance",0);
        }

        set
        {
            PlayerPrefs.SetInt("MaxDistance", value);
        }
    }

    public static float MaxDistanceX
    {
        get
        {
            return PlayerPrefs.GetFloat("MaxDistanceX",0);
        }

        set
        {
            PlayerPrefs.SetFloat("MaxDistanceX", value);
        }
    }

    public static float MaxDistanceY
    {
        get
        {
            return PlayerPrefs.GetFloat("MaxDistanceY",0);
        }

        set
        {
            PlayerPrefs.SetFloat("MaxDistanceY", value);
        }
    }

    public static Vector3 GetMaxDistancePos()
    {
        return new Vector3(MaxDistanceX, MaxDistanceY, MaxDistance);
    }

    public static bool GetHasBall(int ballId)
    {
        // "HasBallMaxID" holds the highest owned ball id, and every id up to it counts as owned.
        var count = PlayerPrefs.GetInt("HasBallMaxID", 0);
        // 老用户处理
        if (count == 0)
        {
            count = 1;
            for (int i = 2; i < int.MaxValue; ++i)
            {
                if (GetBool("HasBall_" + i.ToString()))
                {
                    count = i;
                }
                else
                {
                    break;
                }
            }
            PlayerPrefs.SetInt("HasBallMaxID", count);
        }

        // After this step count is at least 1, so ball 1 always counts as owned.
        return count >= ballId;
    }

    public static void SetHasBall(int ballId, bool hasBall)
    {
        var count = PlayerPrefs.GetInt("HasBallMaxID", 0);
        // This only raises the stored maximum and never reads hasBall, so ownership is never
        // lowered here.
        if (count < ballId)
        {
            PlayerPrefs.SetInt("HasBallMaxID", ballId);
        }
    }

    /// <summary> 
    /// 之前正常有一个bool，但是特典球 1 一直 false
    /// </summary>
    /// <returns></returns>
    public static int GetBallMaxID()
    {
        var count = PlayerPrefs.GetInt("HasBallMaxID", 0);
        // 老用户处理
        if (count == 0)
        {
            count = 1;
            for (int i = 2; i < int.MaxValue; ++i)
            {
                if (GetBool("HasBall_" + i.ToString()))
                {
                    count = i;
                }
                else
                {
                    break;
                }
            }
            PlayerPrefs.SetInt("HasBallMaxID", count);
        }

        return count;
    }

    public static int CurBall
    {
        get
        {
            // CurBall defaults to ball 1.
            return PlayerPrefs.GetInt("CurBall",1);
        }

        set
        {
            PlayerPrefs.SetInt("CurBall", value);
        }
    }

    public static int CurFreeUpgradeTime
    {
        // When nothing has been saved, the default comes from GameController.MaxUpgradeTimes.
        get { return PlayerPrefs.GetInt("CurFreeUpgradeTime", GameController.MaxUpgradeTimes); }
        set { PlayerPrefs.SetInt("CurFreeUpgradeTime", value); }
    }

    public static long LastOfflineTime
    {
        get
        {
            // The time values are stored as strings so they keep full long range; LastGiftTimeTurn
            // defaults to 1, and the others default to 0.
            return long.Parse(PlayerPrefs.GetString("LastOfflineTime", "0"));
        }

        set
        {
            PlayerPrefs.SetString("LastOfflineTime", value.ToString());
        }
    }

    public static long LastGiftTime
    {
        get
        {
            return long.Parse(PlayerPrefs.GetString("LastGiftTime", "0"));
        }

        set
        {
            PlayerPrefs.SetString("LastGiftTime", value.ToString());
        }
    }

    public static long TargetGiftLocalTime
    {
        get
        {
            return long.Parse(PlayerPrefs.GetString("TargetGiftLocalTime", "0"));
        }

        set
        {
            PlayerPrefs.SetString("TargetGiftLocalTime", value.ToString());
        }
    }
    public static long LastGiftTimeTurn
    {
        get
        {
            return long.Parse(PlayerPrefs.GetString("LastGiftTimeTurn", "1"));
        }

        set
        {
            PlayerPrefs.SetString("LastGiftTimeTurn", value.ToString());
        }
    }

    public static  bool Guide_Swing
    {
        get{return GetBool("Guide_Swing", true);}
        set { SetBool("Guide_Swing", value); }
 
    }

    public static bool Guide_Click_Reward
    {
        get { return GetBool("Guide_Click_Reward", true); }
        set { SetBool("Guide_Click_Reward", value); }
    }

    /// <summary>
    /// 升级引导
    /// </summary>
    public static bool Guide_Upgrade
    {
        get { return GetBool("Guide_Upgrade", true); }
        set
        {
            SetBool("Guide_Upgrade", value);
            // Each time the flag is set to false, not just the first time, the feature view is
            // shown and the tutorial mission reminder is updated.
            if (!value)
            {
                Platform.ShowFeatureView();
                MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.COMPLETE_TUTORIAL);
            }
        }
    }

    public static bool IsNotificationOn
    {
        get{
              return GetBool("IsNotificationOn", true);
        }

        set
        {
            SetBool("IsNotificationOn", value);
        }
    }

    public static bool IsBGMOn
    {
        get { return GetBool("IsBGMOn", true); }
        set { SetBool("IsBGMOn", value); }
    }

    // 是否开音效
    public static bool IsSounEffectOn
    {
        get { return GetBool("IsSounEffectOn", true); }
        set { SetBool("IsSounEffectOn", value); }
    }

    // 是否5星好评过
    public static bool HasRate
    {
        get
        {
            return GetBool("HasRate", false);
        }

        set
        {
            SetBool("HasRate", value);
        }

    }
    // 好评提示次数
    public static int GetRateCount
    {
        get
        {
            // This returns the saved count, or RateCount (15) if none has been stored.
            return PlayerPrefs.GetInt("RateCount", RateCount);
        }

        set
        {
            PlayerPrefs.SetInt("RateCount", value);
        }

    }

    public static bool ShowMoreGameReminder
    {
        get { return GetBool("ShowMoreGameReminder", true); }
        set { SetBool("ShowMoreGameReminder", value); }
    }

    /// <summary>
    /// A private first-run flag that only InitatePlayerPrefs uses.
    /// </summary>
    static bool HasInit
    {
        get { return GetBool("HasInit", false); }
        set { SetBool("HasInit", value); }
    }

    public static bool HasLastBallClick
    {
        get { return GetBool(LastBallName, false); }
        set { SetBool(LastBallName, value); }
    }

    public static bool GetBool(string name, bool defaultValue = false)
    {
        // Any stored int other than 1 reads as false.
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static long GetLong(string name, long defaultValue = 0)
    {
        string value = PlayerPrefs.GetString(name, string.Empty);
        // A missing key returns the empty string, which maps to defaultValue; any other text must
        // parse as a long.
        return value.Equals(string.Empty) ? defaultValue : long.Parse(value);
    }

    public static void SetLong(string name, long value)
    {
        PlayerPrefs.SetString(name, value.ToString());
    }

    public static void InitatePlayerPrefs()
    {
        if (!HasInit)
        {
            // This marks ball 1 as owned by raising "HasBallMaxID" to at least 1.
            SetHasBall(1, true);
            // This goes through the Gold setter, so it can also save the coins mission if a
            // GameController already exists.
            Gold = 300;

            // This is set last, so later calls skip the seeding and do not reset gold.
            HasInit = true;
        }
    }
}
