using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Transcript;

// One short test a job around the rounds (settings, prompts, back key, tutorial, offline reward, leaving, ads,
// Android messages, saved progress, quality, scene components), each through the player as a person would run it.
public class SessionJobTests
{
    const string Setting = Ui + "11_Setting_Panel/Board/";
    const string Accounts = Ui + "10_Accounts_Panel/Board/";
    const string Guide = Ui + "9_Guide_Panel/";
    const string PowerPage = Ui + "1_Upgrade_Panel/ScaleRoot/Anchor/UpgradeBack/Page_Parent/Power_Page/";
    // One round from the main screen: a Great swing, the flight, the result popup.
    const string Round = "wait 1\ntap\nwait 8\n";

    [Fact]
    public void Settings_ToggleAndSaveMusicSoundAndNotifications()
    {
        string label(string row) => Setting + row + "/Toggle_Back/Toggle_Button/Label";
        var run = PlayerRun.Start("wait 3\nclick " + Ui + "1_Menu_Panel/Top_Menu/Setting_Btn\nwait 0.5\ntap 240 700\nwait 1\nprint Ball\n"
            + "print " + label("Bgm_Sprite") + "\nprint SoundManager/Bgm\n"
            + "click " + Setting + "Bgm_Sprite/Toggle_Back\nclick " + Setting + "SoundEffect_Sprite/Toggle_Back\nclick " + Setting + "Push_Sprite/Toggle_Back\n"
            + "print " + label("Bgm_Sprite") + "\nprint " + label("SoundEffect_Sprite") + "\nprint " + label("Push_Sprite") + "\n"
            + "click " + Setting + "Close_Btn\nwait 0.5\nprint " + Ui + "11_Setting_Panel\nwait 1.5\nprint SoundManager/Bgm\n", Returning);
        Assert.Equal("(0, 20.35, 0)", Pos(Printed(run, "Ball").Single()));   // a tap beside the board meets its backdrop: no swing
        Assert.Equal(new[] { "On", "Off" }, Printed(run, label("Bgm_Sprite")).Select(Text));
        var music = Printed(run, "SoundManager/Bgm");
        Assert.Matches("active=yes .*volume=[.0-9]*[1-9]", music[0]);       // playing
        Assert.Matches("active=no .*volume=0$", music[1]);                  // faded out, then off
        Assert.Equal("Off", Text(run, label("SoundEffect_Sprite")));
        Assert.Equal("Off", Text(run, label("Push_Sprite")));
        Assert.Contains("android: setNotificationStatus(False)\nandroid: clearNotification()", run.Output);
        Assert.Contains("11_Setting_Panel: active=no", run.Output);
        Assert.Equal("0", run.Pref("IsBGMOn"));
        Assert.Equal("0", run.Pref("IsSounEffectOn"));
        Assert.Equal("0", run.Pref("IsNotificationOn"));
    }

    [Fact]
    public void RatePrompt_OnTheCountedRoundEnd_RatesThenGoesOnToUnlock()
    {
        // One round end left on the counter; the best distance already passes balls 2 and 3.
        var run = PlayerRun.Start("wait 3\n" + Round + "click " + Accounts + "Collect_Btn\nwait 3\n"
            + "print " + Ui + "13_Rate_Panel/Board\nclick " + Ui + "13_Rate_Panel/Board/Rate_Btn\nwait 1\n"
            + "print " + Ui + "13_Rate_Panel\n", Returning + "I\tRateCount\t1\nI\tMaxDistance\t600\n");
        Assert.Contains("!! UI_Rate PopupShow", run.Output);
        Assert.Contains("13_Rate_Panel/Board: active=yes", run.Output);
        string afterRate = After(run, "android: rate()");
        Assert.Contains("!! UI_Ball ShowPanel", afterRate);
        Assert.Contains("13_Rate_Panel: active=no", afterRate);
        Assert.Equal("1", run.Pref("HasRate"));
        Assert.Equal("15", run.Pref("RateCount"));
        Assert.Equal("3", run.Pref("HasBallMaxID"));
    }

    [Fact]
    public void BackKey_ClosesTheTopPopupFirstThenQuitsFromTheMainScreen()
    {
        string mission = Ui + "6_Mission_Panel/Popup";
        var run = PlayerRun.Start("wait 3\nclick " + Ui + "6_Mission_Panel/Mission_Btn\nwait 0.5\nclick " + Ui + "1_Menu_Panel/Top_Menu/Setting_Btn\nwait 0.5\n"
            + "back\nwait 0.5\nprint " + Ui + "11_Setting_Panel\nprint " + mission + "\n"
            + "back\nwait 0.5\nprint " + mission + "\nback\nwait 1\nprint " + GoldLabel + "\n", Returning);
        Assert.Equal(0, run.ExitCode);
        string closed = Before(run, "android: exit(");
        Assert.Contains("dbg--UI_Popup--PopupHide:null", closed);
        Assert.Contains("11_Setting_Panel: active=no", closed);
        var popup = Printed(run, mission).Select(Pos).ToArray();
        Assert.Equal("(0, 0, 0)", popup[0]);                      // the missions stay open under the settings
        Assert.Equal("(0, -900, 0)", popup[1]);                   // then slide away
        Assert.Equal(3, Regex.Matches(closed, "> back\n").Count);              // the exit comes with the third back only
        // The exit quits the app: OnApplicationQuit sets the alarm and saves the offline time; no command runs after.
        string quit = After(run, "android: exit(UnityPlayerActivity)");
        Assert.Contains("android: setNotificationAlarm(", quit);
        Assert.DoesNotContain("> wait 1", quit);
        Assert.InRange(long.Parse(run.Pref("LastOfflineTime")), Now() - 120, Now() + 5);
    }

    [Fact]
    public void Tutorial_TapToHitThenUpgradeGuideEndsWithTheUpgrade()
    {
        // A first run. The round passes 300 m, so the picker unlocks ball 2 and closes before the guide shows.
        var run = PlayerRun.Start("wait 3\nprint " + Guide + "Guide_Label\nclick " + Ui + "1_Menu_Panel/Top_Menu/Setting_Btn\nwait 0.98\n"
            + "print " + Ui + "11_Setting_Panel\ntap\nwait 0.2\nprint " + Guide + "Guide_Label\nwait 8\n"
            + "click " + Accounts + "Collect_Btn\nwait 16\n"
            + "print " + Guide + "Mask_Sprite\nprint " + Guide + "Guide_Label\nprint " + Guide + "FingerPoint\nprint " + Guide + "UpgradeBtn\n"
            + "print " + Ui + "6_Mission_Panel/Mission_Btn/Remind_Flag\ntap\nwait 1\n"
            + "click " + Guide + "UpgradeBtn\nwait 1\nprint " + Ui + "9_Guide_Panel\nprint " + PowerPage + "info/Level_Label\n"
            + "print " + Ui + "6_Mission_Panel/Mission_Btn/Remind_Flag\n");
        Assert.Contains("active=no", Printed(run, Ui + "11_Setting_Panel").Single());     // the tutorial holds the menu's input
        var label = Printed(run, Guide + "Guide_Label");
        Assert.Matches("active=yes .*text=\"tap to hit\"", label[0]);
        Assert.Contains("active=no", label[1]);
        Assert.Matches("active=yes .*text=\"tap to upgrade\"", label[2]);
        Assert.Contains("Mask_Sprite: active=yes", run.Output);
        // The finger points at the strength upgrade button, lifted above the mask; a tap on the mask is no swing.
        Assert.Equal(Pos(Printed(run, Guide + "UpgradeBtn")[0]), Pos(Printed(run, Guide + "FingerPoint")[0]));
        string done = After(run, "> click " + Guide + "UpgradeBtn");
        Assert.Contains("android: showFeatureView()", done);
        Assert.Contains("9_Guide_Panel: active=no", done);
        Assert.Contains("text=\"等级 2\"", done);
        // COMPLETE_TUTORIAL becomes claimable: the mission reminder comes on.
        var remind = Printed(run, Ui + "6_Mission_Panel/Mission_Btn/Remind_Flag");
        Assert.Contains("enabled=no", remind[0]);
        Assert.DoesNotContain("enabled=no", remind[1]);
        Assert.Equal("0", run.Pref("Guide_Swing"));
        Assert.Equal("0", run.Pref("Guide_Upgrade"));
    }

    [Fact]
    public void OfflineReward_CollectPaysThroughTheVideoCallback_DoublePaysTwice()
    {
        string prefs = Returning + "S\tGoldLong\t1000\nS\tLastOfflineTime\t" + (Now() - 1000) + "\n";
        string show = "wait 3\nprint " + Accounts + "Type_Label\nprint " + Accounts + "Gold_Label\n";

        var collect = PlayerRun.Start(show + "click " + Accounts + "Collect_Btn\nwait 3\n", prefs);
        Assert.Equal("while offline", Text(collect, Accounts + "Type_Label"));
        int reward = int.Parse(Text(collect, Accounts + "Gold_Label"));
        Assert.InRange(reward, 270, 272);                       // 0.27 a second at level 1, for the 1000 s (and start-up)
        Assert.Contains("android: setVideoCompleteCallback(GameController, callback_nameoffLineReward, " + reward + ")", collect.Output);
        Assert.Contains("nemo--GameController--callback_nameoffLineReward:" + reward, collect.Output);
        Assert.Equal((1000 + reward).ToString(), collect.Pref("GoldLong"));
        Assert.Equal("1", collect.Pref("missionvalue1"));

        var twice = PlayerRun.Start(show + "click " + Accounts + "Double_Btn\nwait 3\n", prefs);
        reward = int.Parse(Text(twice, Accounts + "Gold_Label"));
        Assert.Contains("android: mediaLoadVideo(1)", twice.Output);
        Assert.Contains("!! GameController GetDoubleReward", twice.Output);
        Assert.Equal((1000 + 2 * reward).ToString(), twice.Pref("GoldLong"));
        Assert.Equal("1", twice.Pref("missionvalue1"));
    }

    [Fact]
    public void Leaving_SetsTheNotificationAlarm()
    {
        var run = PlayerRun.Start("wait 3\nfocus off\nfocus on\nquit\n", Returning);
        // No gift taken yet, so the gift is due first: type 0. From 7 pm it is set for the next day.
        string alarm = "android: setNotificationAlarm(" + (DateTime.Now.Hour >= 19 ? "True" : "False") + ", 0, ";
        string left = Between(run, "> focus off", "> focus on");
        Assert.Contains("android: isNotificationOn()", left);
        Assert.Contains(alarm, left);
        Assert.Contains(alarm, After(run, "> quit"));
    }

    [Fact]
    public void Interstitial_AfterThirtySeconds_NotWhileTheRateIsDue()
    {
        // Round 1 ends past 30 s of play: an interstitial. Round 2 comes soon after, one play: none.
        var run = PlayerRun.Start("wait 3\nwait 1\ntap\nwait 30\nclick " + Accounts + "Collect_Btn\nwait 3\n"
            + "tap\nwait 8\nclick " + Accounts + "Collect_Btn\nwait 3\n", Returning);
        Assert.Single(Regex.Matches(run.Output, "android: showInterstitial\\(\\)"));
        Assert.Contains("android: showInterstitial()", Between(run, "> click " + Accounts + "Collect_Btn", "> tap\n"));

        var rateDue = PlayerRun.Start("wait 3\nwait 1\ntap\nwait 30\nclick " + Accounts + "Collect_Btn\nwait 3\n",
            Returning + "I\tRateCount\t1\n");
        Assert.Contains("!! UI_Rate PopupShow", rateDue.Output);
        Assert.DoesNotContain("android: showInterstitial()", rateDue.Output);
    }

    [Fact]
    public void AndroidMessages_PayGoldResetAndSetFocus()
    {
        const string result = Accounts + "Gold_Label";
        var run = PlayerRun.Start("wait 3\nsend GameController callback_nameGetFinalReward 40\nwait 1\nprint " + GoldLabel + "\n"
            + "tap\nwait 8\nsend GameController watchVideoFinish x|50\nwait 3\nprint " + GoldLabel + "\nprint " + Ui + "10_Accounts_Panel\n"
            + Round + "print " + result + "\nsend GameController callback_name x\nwait 3\nprint " + GoldLabel + "\nprint " + Ui + "10_Accounts_Panel\n"
            + "send GameController SetFocusTru\nclick " + Ui + "4_Ball_Panel/Ball_Btn\nwait 1\n",
            Returning + "S\tGoldLong\t1000\n");
        var gold = Printed(run, GoldLabel).Select(l => int.Parse(Text(l))).ToArray();
        Assert.Equal(1040, gold[0]);
        Assert.Contains("nemo--GameController--watchVideoFinish:50", run.Output);
        Assert.Equal(gold[0] + 50, gold[1]);
        Assert.Equal(gold[1] + int.Parse(Text(run, result)), gold[2]);       // callback_name pays the round's reward
        Assert.Equal(2, Printed(run, Ui + "10_Accounts_Panel").Count(l => l.Contains("active=no")));   // both reset the round
        Assert.Contains("是否失去焦点：True", run.Output);
        Assert.Contains("!! UI_Ball ShowPanel", run.Output);
        Assert.Equal(gold[2].ToString(), run.Pref("GoldLong"));
    }

    [Fact]
    public void SavedProgress_IsAsItWasOnTheNextStart()
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        string tab = Ui + "1_Upgrade_Panel/ScaleRoot/Anchor/UpgradeBack/Power_Tab";
        string bgm = Setting + "Bgm_Sprite/Toggle_Back", push = Setting + "Push_Sprite/Toggle_Back";
        var first = PlayerRun.Start("wait 3\nclick " + tab + "\nwait 0.5\nclick " + PowerPage + "UpgradeBtn\nwait 0.5\nclick " + PowerPage + "info/Back_Btn\nwait 0.5\n"
            + "click " + Ui + "1_Menu_Panel/Top_Menu/Setting_Btn\nwait 0.5\nclick " + bgm + "\nclick " + push + "\nclick " + Setting + "Close_Btn\nwait 0.5\n"
            + Round + "click " + Accounts + "Collect_Btn\nwait 3\nquit\n", Returning + "S\tGoldLong\t1000\n", file);
        Assert.Equal("2", first.Pref("Stength_Level"));

        string record = Ui + "3_Distance_Panel/Slider_Root/Record_Slider/Record_Thumb/Record_Label";
        var next = PlayerRun.Start("wait 3\nprint " + GoldLabel + "\nprint " + PowerPage + "info/Level_Label\nprint " + record + "\n"
            + "click " + Ui + "1_Menu_Panel/Top_Menu/Setting_Btn\nwait 0.5\nprint " + bgm + "/Toggle_Button/Label\n"
            + "print " + push + "/Toggle_Button/Label\nfocus off\n", null, file);
        Assert.Equal(first.Pref("GoldLong"), Text(next, GoldLabel));
        Assert.Equal("等级 2", Text(next, PowerPage + "info/Level_Label"));
        Assert.Equal(first.Pref("MaxDistance") + "m", Text(next, record));
        Assert.Equal("Off", Text(next, bgm + "/Toggle_Button/Label"));
        Assert.Equal("Off", Text(next, push + "/Toggle_Button/Label"));
        // The Android side kept its switch off: leaving asks it, and no alarm is set.
        Assert.Contains("android: isNotificationOn()", After(next, "> focus off"));
        Assert.DoesNotContain("android: setNotificationAlarm(", next.Output);
        foreach (string key in new[] { "GoldLong", "Stength_Level", "HasBallMaxID", "MaxDistance", "missionvalue7", "missionvalue26", "IsBGMOn", "IsNotificationOn", "HasInit" })
            Assert.Equal(first.Pref(key), next.Pref(key));
        File.Delete(file);
        File.Delete(file + ".notification");
    }

    [Fact]
    public void Quality_RatedFromThisMachinesMemory_RoadsShadowsAndSoundFollow()
    {
        var run = PlayerRun.Start("wait 3\nprint RoadManager/Road_2\nprint RoadManager/Road_9\nprint PlayerRealTimeShadow(Clone)\n", Returning);
        int mem = int.Parse(Regex.Match(run.Output, @"\nMem: (\d+)").Groups[1].Value);
        int gmem = int.Parse(Regex.Match(run.Output, @"\nGraphic Mem :(\d+)").Groups[1].Value);
        Assert.Equal(UnityEngine.SystemInfo.systemMemorySize, mem);
        // Rated by system memory, one step lower when graphics memory rates lower.
        int rate(int m, int[] bands) => bands.Count(b => m >= b);
        int sys = rate(mem, new[] { 300, 500, 900 }), gfx = rate(gmem, new[] { 128, 130, 300 });
        string[] names = { "Worst", "Low", "Medium", "High" };
        int quality = gfx < sys ? sys - 1 : sys;
        Assert.Contains("Quality :" + names[quality] + "\n", run.Output);
        bool fx = quality >= 2;
        Assert.Contains("RoadManager/Road_2: active=yes", run.Output);
        Assert.Equal(fx, !run.Output.Contains("RoadManager/Road_9: not found"));                 // 10 segments, else 3
        Assert.Equal(fx, !run.Output.Contains("PlayerRealTimeShadow(Clone): not found"));
        Assert.Equal(fx ? null : "0", run.Pref("IsBGMOn"));                                     // low quality turns the music off
    }

    [Fact]
    public void SceneComponents_MoveAndSizeTheirObjects()
    {
        string[] moving = { "Decor/Windmill", "Decor/Balloon", "Decor/Sign", "Decor/Fan", "Decor/FlyCam", "Arrow/Arrow_0" };
        string prints = string.Concat(moving.Select(p => "print " + p + "\n"));
        // The tutorial is due (ArrowAnimation runs until the upgrade step); a best of 200 m shows the BestFlag.
        var run = PlayerRun.Start("wait 2\n" + string.Concat(Enumerable.Repeat("wait 0.1\nprint Decor/Shake_Board\n", 10))
            + prints + "print BestFlag\nprint " + Ui + "4_Ball_Panel/Ball_Viewport\n"
            + "wait 0.5\n" + prints + "tap\nwait 1.2\nprint BestFlag\n",
            "I\tMaxDistance\t200\nF\tMaxDistanceX\t5\nF\tMaxDistanceY\t0.35\n");
        foreach (string p in moving)
        {
            var seen = Printed(run, p);
            Assert.Contains("active=yes", seen[0]);
            Assert.NotEqual(Pose(seen[0]), Pose(seen[1]));
        }
        // TestShake shakes its board once at the start and lets it settle where it was.
        var shake = Printed(run, "Decor/Shake_Board").Where(l => l.Contains("active=yes")).Select(Pos).ToArray();
        Assert.Contains(shake, p => p != "(8, 22, 20)");
        Assert.Equal("(8, 22, 20)", shake.Last());
        // BestFlagObj sits at the best distance and sinks while the camera follows the ball up.
        var flag = Printed(run, "BestFlag");
        Assert.Equal("(5, 0.85, 200)", Pos(flag[0]));
        Assert.True(float.Parse(Pos(flag[1]).Split(", ")[1]) < 0.8f, flag[1]);
        // UIViewport maps the (parked) picker's corners through the UI camera to its camera's rect and size.
        // (UIWidgetResizeFit, UIWidgetResizePortrait and ScaleUI give what the 480x800 scene already has.)
        Assert.Contains("Ball_Viewport: active=yes pos=(0, 0, 0) euler=(0, 0, 0) scale=(1, 1, 1) rect=(1.333, 0.175, 0.833, 0.7) size=0.7", run.Output);
    }

    [Fact]
    public void AdHooks_LogAndCallTheAndroidSide()
    {
        // Nothing in the game calls MyAdvertisementManager, and its statics need no scene: called in process.
        var saved = Console.Out;
        var output = new StringWriter();
        int flag;
        Console.SetOut(output);
        try
        {
            MyAdvertisementManager.OnShowInnerAds(2);
            MyAdvertisementManager.OnShowBannerAds(true);
            flag = MyAdvertisementManager.OnGetMediaFlag();
            MyAdvertisementManager.OnShowVideoAds();
            MyAdvertisementManager.OnShowConfirmVideoAds();
            MyAdvertisementManager.OnShowScreenVideoAds(3);
            MyAdvertisementManager.OnShowNativeAds(4);
            MyAdvertisementManager.OnShowLoopBannerAds(false);
        }
        finally { Console.SetOut(saved); }
        string log = output.ToString().Replace("\r", "");
        Assert.Equal(1, flag);
        Assert.Contains("devlog--弹出插屏广告：2\n", log);
        Assert.Contains("devlog--弹出Banner广告：True\n", log);
        Assert.Contains("android: getMediaFlag()\n", log);
        Assert.Contains("devlog--弹出视频广告：\nandroid: mediaLoadVideo()\n", log);
        Assert.Contains("devlog--弹出视频广告：\nandroid: mediaLoadConfirmVideo()\n", log);
        Assert.Contains("devlog--弹出全屏视频广告：3\n", log);
        Assert.Contains("devlog--弹出原生插屏广告：4\n", log);
        Assert.Contains("devlog--弹出LoopBanner广告：False\n", log);
    }

    // The pose part of a `print` line: position, euler angles and scale.
    static string Pose(string line) => Regex.Match(line, @"pos=.* scale=").Value;
}
