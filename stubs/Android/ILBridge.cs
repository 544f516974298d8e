// Stand-in for the game's Android side: the Java class org.roid.sharp.ILBridge that the game calls
// through AndroidJavaClass. Each call prints one line "android: name(args)". The state is this
// side's own: video and interstitial ads are available, no fake loading screen is shown, the
// notification switch reads back what was set (kept, as a phone keeps it across restarts, in a small
// file beside the prefs file), and the server time is this machine's clock.
using System;
using System.IO;

namespace AndroidSide
{
    [UnityEngine.JavaClass("org.roid.sharp.ILBridge")]
    public static class ILBridge
    {
        static bool fakeLoadingOver = true;
        static bool videoReady = true;
        static bool interstitialReady = true;
        static string videoObject, videoMethod, videoReward;
        static string SwitchFile => UnityEngine.PlayerPrefs.FilePath + ".notification";

        internal static void Log(string name, params object[] args)
        {
            Console.WriteLine("android: " + name + "(" + string.Join(", ", args) + ")");
        }

        public static bool isFakeLoadingOver() { Log("isFakeLoadingOver"); return fakeLoadingOver; }
        public static void clearNotification() { Log("clearNotification"); }
        public static void showFeatureView() { Log("showFeatureView"); }
        public static long getServerTime() { Log("getServerTime"); return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        public static bool isInterstitialReady() { Log("isInterstitialReady"); return interstitialReady; }
        public static void showInterstitial() { Log("showInterstitial"); }
        public static void setNotificationStatus(bool isOn) { Log("setNotificationStatus", isOn); File.WriteAllText(SwitchFile, isOn.ToString()); }
        public static bool isNotificationOn() { Log("isNotificationOn"); return !File.Exists(SwitchFile) || bool.Parse(File.ReadAllText(SwitchFile)); }
        public static void setNotificationAlarm(bool isNextDay, int type, int index) { Log("setNotificationAlarm", isNextDay, type, index); }
        public static void logEvent(string type, string key, string value) { Log("logEvent", type, key, value); }
        public static void rate() { Log("rate"); }
        public static bool isVideoReady() { Log("isVideoReady"); return videoReady; }
        public static int getMediaFlag() { Log("getMediaFlag"); return videoReady ? 1 : 0; }
        public static void mediaLoadConfirmVideo() { Log("mediaLoadConfirmVideo"); }

        // The object, message method and reward that the video's answer goes to.
        public static void setVideoCompleteCallback(string obj, string method, string reward)
        {
            Log("setVideoCompleteCallback", obj, method, reward);
            videoObject = obj; videoMethod = method; videoReward = reward;
        }

        public static void mediaLoadVideo() { Log("mediaLoadVideo"); PlayVideo(); }
        public static void mediaLoadVideo(int type) { Log("mediaLoadVideo", type); PlayVideo(); }

        // The video plays to its end and answers the callback set last, on the next frame.
        static void PlayVideo()
        {
            if (videoReady && videoObject != null)
                UnityPlayer.UnitySendMessage(videoObject, videoMethod, "video|" + videoReward);
        }

        public static void exit(object activity)
        {
            Log("exit", activity is UnityEngine.AndroidJavaObject j ? j.target : activity);
            UnityEngine.Application.Quit();
        }
    }
}
