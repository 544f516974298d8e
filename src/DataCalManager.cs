/*
 * Per-level formulas for three upgradable stats, their gold costs and percentages, the distance
 * that unlocks each ball level, and small per-level bonuses. Every method depends only on the
 * level, so no state is kept and calls can come in any order.
 */
using UnityEngine;

/// <summary>用來取得各項數值Value的Manager
/// <para> 根據要查詢的數值修改此Manager函數及內部實作的內容值</para>
/// </summary>
public class DataCalManager : Singleton<DataCalManager>
{
    /// <summary>
    /// Starts at 1.0 and adds 0.1 per level, so level 3 gives 1.2; the speed and elastic force
    /// values use the same line.
    /// </summary>
    public float GetPowerValue(int level)
    {
        return 1.0f + 0.1f * (level-1);
    }
    public int GetPowerUpGold(int level) {
        // Grows 20% per level from 270, so level 3 costs 388.8, truncated to 388; very large
        // results are capped at int.MaxValue before the cast.
        float gold = 270 * Mathf.Pow(1.2f, (level - 1));
        if (gold > int.MaxValue)
        {
            return int.MaxValue;
        }
        else
        {
            return (int)gold;
        }
        
    }
    public int GetPowerPercent(int level) {
        // Adds 11 per level, so level 3 shows 33.
        return 11 + 11 * (level - 1);
    }
    public float GetSpeedValue(int level)
    {
        return 1.0f + 0.1f * (level - 1);
    }
    public int GetSpeedUpGold(int level)
    {
        float gold = 270 * Mathf.Pow(1.2f, (level - 1));
        if (gold > int.MaxValue)
        {
            return int.MaxValue;
        }
        else
        {
            return (int)gold;
        }

    }
    public int GetSpeedPercent(int level)
    {
        return 11 + 11 * (level - 1);
    }
    public float GetElasticForce(int level)
    {
        return 1.0f + 0.1f * (level - 1);
    }
    public int GetElasticUpGold(int level)
    {
        float gold = 270 * Mathf.Pow(1.2f, (level - 1));
        if (gold > int.MaxValue)
        {
            return int.MaxValue;
        }
        else
        {
            return (int)gold;
        }
    }
    public int GetElasticPercent(int level)
    {
        return 11 + 11 * (level - 1);
    }
    // 取得不同Ball
    public string GetName(int level)
    {
        if (level == 1)
        {
            return "0m";
        }
        else if (level == 2)
        {
            return "300m";
        }
        else if (level == 3)
        {
            return "500m";
        }
        return GetUnloclDis(level) + "m"; ;
    }
    public int GetUnloclDis(int level)
    {
        if (level == 1)
        {
            return 0;
        }
        else if (level == 2)
        {
            return 300;
        }
        else if (level == 3)
        {
            return 500;
        }
        else if (level <= 25)
        {
            // Adds 1000 per level from level 4, so level 25 unlocks at 22000.
            return 1000 + (level - 4) * 1000;
        }
        else
        {
            // Above 25, band f = (level-1)/25 adds 1000 + 500*f per level on top of the distance
            // at level f*25, and a multiple of 25 closes the previous band: level 26 gives 22000 +
            // 1500 = 23500, and level 50 gives 22000 + 25*1500 = 59500.
            int x = level / 25;
            int y = level % 25;
            int f = x;
            if (y == 0)
            {
                f = x - 1;
                y = 25;
            }
            return GetUnloclDis(f * 25) + y * (1000 + 500 * f);
        }
    }
    public float GetPowerShow(int level)
    {
        return 0.05f * (level - 1);
    }
    public float GetPowerHit(int level)
    {
        return 0.05f * (level - 1);
    }
    public float GetReward(int level)
    {
        return 0.05f * (level - 1);
    }

    protected override void Init()
    {

    }
}
