/*
 * Rates the device once, on the first read of CurrentQuality, from system and graphics memory. It
 * then forces the lowest rating for a fixed list of device models. The rest of the game reads
 * WillShowFx, which allows particles, outline materials and real-time shadows only at Medium or
 * High.
 */
using UnityEngine;

public class QualityManager  {

    private static Quality currentQuality = Quality.Low;
    public static bool hasInit = false;
    public static Quality CurrentQuality
    {
        get
        {
            if (!hasInit)
            {
                DetectQuality();
            }
            return currentQuality;
        }
    }

    public static bool WillShowFx
    {
        get
        {
            if (CurrentQuality == Quality.Worst || currentQuality == Quality.Low)
                return false;

            return true;
        }
    }


    static void DetectQuality()
    {

        hasInit = true;
        Quality memory = GetMemoryQuality();
        Quality gmemory = GetGMemoryQuality();

        if (gmemory < memory)
        {
            // Weaker graphics memory lowers the system rating by exactly one step, however far it
            // lags. For example, 1024 MB of system memory (High) with 64 MB of graphics memory
            // (Worst) gives Medium. This branch runs only when memory is Low or above, so the
            // result never falls below Worst.
            currentQuality = memory - 100;
        }
        else
        {
            currentQuality = memory;
        }

        //针对特殊手机
        string name = Platform.GetPhoneModel();
        if (name != null)
        {
            if (name.Equals("GT-P5110") || name.Equals("XT910") || name.Equals("Galaxy Nexus")
                || name.Equals("GT-P3110") || name.Equals("SM-T210"))
            {
                currentQuality = Quality.Worst;
            }
        }
        Debug.Log("Quality :"+currentQuality);
        Debug.Log("Mem: " + SystemInfo.systemMemorySize);
        Debug.Log("Graphic Mem :" + SystemInfo.graphicsMemorySize);
    }

    public static Quality GetMemoryQuality()
    {
        int memory = SystemInfo.systemMemorySize;
        if (memory < 300)
        {
            return Quality.Worst;
        }
        if (memory < 500)
        {
            return Quality.Low;
        }
        if (memory < 900)
        {
            return Quality.Medium;
        }

        return Quality.High;
    }

    public static Quality GetGMemoryQuality()
    {
        int gmemory = SystemInfo.graphicsMemorySize;
        if (gmemory < 128)
        {
            return Quality.Worst;
        }
        // Only 128 and 129 MB count as Low; 130 to 299 MB counts as Medium.
        if (gmemory < 130)
        {
            return Quality.Low;
        }
        if (gmemory < 300)
        {
            return Quality.Medium;
        }

        return Quality.High;
    }

    public static void SetQualityByScreenWidth()
    {
        // Rates by screen width alone and leaves hasInit unset. If detection has not run yet, the
        // next CurrentQuality read replaces this value.
        if (Screen.width < 800)
            currentQuality = Quality.Low;
        else if (Screen.width < 1000)
            currentQuality = Quality.Medium;
        else
            currentQuality = Quality.High;
    }
}
