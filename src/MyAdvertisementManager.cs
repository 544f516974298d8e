/*
 * Static ad hooks: most only log the request with its argument, while the media-flag and video
 * calls invoke static methods on a Java class through AndroidJavaClass. Those bridge calls reach
 * Java only when the game runs on the Android player. isFirstInGame starts true and nothing here
 * changes it.
 */
using UnityEngine;

public class MyAdvertisementManager
{
    //第一次启动游戏标记
    public static bool isFirstInGame = true;

    //Android 插页广告ID区域
    public static void OnShowInnerAds(int indexborder)
    {
        Debug.Log("devlog--弹出插屏广告："+ indexborder);
    }

    //Android Banners广告ID区域
    public static void OnShowBannerAds(bool istop)
    {
        Debug.Log("devlog--弹出Banner广告：" + istop.ToString());
    }

    //Android 插页原生广告ID区域
    public static void OnShowNativeAds(int indexborder)
    {
        Debug.Log("devlog--弹出原生插屏广告：" + indexborder);
    }

    public static int OnGetMediaFlag()
    {
        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        // Returns the int that the Java getMediaFlag gives back; its meaning is set on the Java
        // side.
        return jc.CallStatic<int>("getMediaFlag");
    }

    public static void OnShowVideoAds()
    {
        Debug.Log("devlog--弹出视频广告：");

        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        // Only asks the Java side to load a video; no result comes back through this method.
        jc.CallStatic("mediaLoadVideo");
    }

    public static void OnShowConfirmVideoAds()
    {
        Debug.Log("devlog--弹出视频广告：");

        AndroidJavaClass jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
        // Logs the same message as OnShowVideoAds, so logs can't tell the two requests apart; only
        // the Java method differs.
        jc.CallStatic("mediaLoadConfirmVideo");
    }

    public static void OnShowScreenVideoAds(int indexborder)
    {
        Debug.Log("devlog--弹出全屏视频广告：" + indexborder);
    }


    //Android 重载Banners广告ID区域
    public static void OnShowLoopBannerAds(bool istop)
    {
        Debug.Log("devlog--弹出LoopBanner广告：" + istop.ToString());
    }
}
