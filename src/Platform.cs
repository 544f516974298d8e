/*
 * The game's bridge to the Android side: every call goes through the Java class
 * org.roid.sharp.ILBridge, except the phone model, which Unity reports itself. The statics need no
 * scene object. ShowUnityAds keeps its callback and asks the bridge to send the video's answer to
 * this object's OnVideoComplete, which runs it.
 */
using UnityEngine;

public class Platform : MonoSingleton<Platform> {
	const string BRIDGE = "org.roid.sharp.ILBridge";

	public Void_Bool_Delegate OnUnityAdsStateChange;
	public Void_Bool_Delegate OnUnityAdsFinished;
	Void_None_Delegate videoCallback;
	static bool fakeLoadingOver = false;

	protected override void Init ()
	{
	}

	static AndroidJavaClass Bridge
	{
		get { return new AndroidJavaClass(BRIDGE); }
	}

	// Once the host's fake loading screen is over it stays over, so the bridge is asked until then.
	public static bool IsHaveshowFakeLoadingover
	{
		get
		{
			if(!fakeLoadingOver)
				fakeLoadingOver = Bridge.CallStatic<bool>("isFakeLoadingOver");
			return fakeLoadingOver;
		}
	}

	public static void ClearNotification()
	{
		Bridge.CallStatic("clearNotification");
	}

	public static void ShowFeatureView()
	{
		Bridge.CallStatic("showFeatureView");
	}

	// Unix seconds; 0 or less when the host does not know the time.
	public static long GetServerTime()
	{
		return Bridge.CallStatic<long>("getServerTime");
	}

	public static bool IsShowInterstitialAdsReady()
	{
		return Bridge.CallStatic<bool>("isInterstitialReady");
	}

	public static void ShowAdsInterstitial()
	{
		Bridge.CallStatic("showInterstitial");
	}

	public static void SetNotificationStatus(bool isOn)
	{
		Bridge.CallStatic("setNotificationStatus",isOn);
	}

	public static bool IsNotificationOn()
	{
		return Bridge.CallStatic<bool>("isNotificationOn");
	}

	public static void SetNotificationAlarm(bool isNextDay, int type, int index)
	{
		Bridge.CallStatic("setNotificationAlarm",isNextDay,type,index);
	}

	public static string GetPhoneModel()
	{
		return SystemInfo.deviceModel;
	}

	public static void FlurryLogEventMap(string type, string key, string value)
	{
		Bridge.CallStatic("logEvent",type,key,value);
	}

	public static void Rating()
	{
		Bridge.CallStatic("rate");
	}

	public bool IsUnityAdsReady
	{
		get { return Bridge.CallStatic<bool>("isVideoReady"); }
	}

	public void ShowUnityAds(Void_None_Delegate callback)
	{
		videoCallback = callback;
		AndroidJavaClass jc = Bridge;
		jc.CallStatic("setVideoCompleteCallback",name,"OnVideoComplete","0");
		jc.CallStatic("mediaLoadVideo",1);
	}

	// The bridge answers "video|<reward>" once the video has played.
	void OnVideoComplete(string result)
	{
		Void_None_Delegate callback = videoCallback;
		videoCallback = null;
		if(callback != null)
			callback();
	}
}
