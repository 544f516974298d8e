using System.Collections.Generic;
using UnityEngine;

public static partial class UiScene
{
    const float Full = 800f;
    static GameObject root;
    static Camera uiCamera;
    static float hw;

    public static void RegisterPrefabs()
    {
        Resources.Register("Prefabs/GolfButton", Engine.Prefab(GolfButton));
    }

    public static void BuildRoot()
    {
        hw = Mathf.CeilToInt(Screen.width * Full / Screen.height) / 2f;
        root = Go("UI Root", null);
        root.transform.localScale = Vector3.one * (2f / Full);
        root.AddComponent<UIRoot>().activeHeight = (int)Full;
        GameObject cam = Go("Camera", root);
        cam.transform.localPosition = new Vector3(0, 0, -400);
        uiCamera = cam.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;
        uiCamera.nearClipPlane = 0.3f;
        uiCamera.farClipPlane = 10f;
        cam.AddComponent<UICamera>();
    }

    public static void BuildManagerAndPanels()
    {
        UIManager m = Go("UIManager", root).AddComponent<UIManager>();
        m.ui_camera = uiCamera;
        m.UILightObj = Sprite(root, "Light_Sprite", 0, -60, "light", 480, 500).gameObject;
        m.ui_load = Loading();
        m.ui_Menu = Menu();
        m.ui_Upgrade = Upgrade();
        m.ui_distanceSlider = Distance();
        m.ui_misc = Misc();
        m.ui_Ball = BallPanel();
        m.ui_Ball.ui_RewardCup = RewardCup();
        m.ui_distanceSlider.BallPosAnima = m.ui_Ball.BallPosAnima;
        m.ui_mission = Mission();
        m.ui_character = Character();
        m.ui_effect = Effect();
        m.ui_Guide = Guide();
        m.ui_Accounts = Accounts();
        m.ui_Setting = Setting();
        m.ui_Quit = Quit();
        m.ui_Rate = Rate();
        m.ui_Credits = Credits();
        Gift();
        Surface();
    }

    static UI_Loading Loading()
    {
        UI_Loading l = Go("0_Loading_Panel", root).AddComponent<UI_Loading>();
        Sprite(l.gameObject, "Back_Sprite", 0, 0, "loading_back", 480, 800).gameObject.AddComponent<UIWidgetResizePortrait>();
        l.slider = Go("Loading_Slider", l.gameObject, 0, -300).AddComponent<UISlider>();
        l.slider.value = 0f;
        Label(l.gameObject, "Tip_Label", 0, -340, "Loading...");
        return l;
    }

    static UI_Menu Menu()
    {
        UI_Menu u = Go("1_Menu_Panel", root).AddComponent<UI_Menu>();
        u.goldLabel = Label(Sprite(u.gameObject, "Gold_Back", -hw + 110, 370, "gold_back", 180, 44).gameObject, "Gold_Label", 15, 0, "0");
        GameObject top = Go("Top_Menu", u.gameObject);
        u.MenuTween = Move(top, 0, 120, 0, 0, 0.3f);
        top.transform.localPosition = Vector3.zero;
        u.settingObj = Btn("Setting_Btn", top, hw - 45, 370, 60, 60, "setting");
        return u;
    }

    static UI_Upgrade Upgrade()
    {
        UI_Upgrade u = Go("1_Upgrade_Panel", root).AddComponent<UI_Upgrade>();
        GameObject scale = Go("ScaleRoot", u.gameObject);
        scale.AddComponent<ScaleUI>();
        GameObject anchor = Go("Anchor", scale, 0, -290);
        u.posTween = Tween<TweenPosition>(anchor, 0.3f);
        u.posTween.to = new Vector3(0, -700, 0);
        UISprite back = Sprite(anchor, "UpgradeBack", 0, 0, "upgrade_back", 480, 220);
        Build.UiCollider(back.gameObject, 480, 220);
        back.gameObject.AddComponent<UIWidgetResizeFit>().height = 220;
        GameObject pages = Go("Page_Parent", back.gameObject, 0, -20);
        string[] names = { "Power", "Speed", "Elasticity" };
        string[] clicks = { "OnPowerBtnClicked", "OnSpeedBtnClicked", "OnElasticityBtnClicked" };
        u.UpgradeBtnAnima = new List<TweenAlpha>();
        u.UpgradePages = new List<UI_UpgradeItem>();
        u.UpgradeSps = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = Btn(names[i] + "_Tab", back.gameObject, -150 + 150 * i, 130, 140, 50, "tab");
            Label(tab, "Label", 0, 0, names[i]);
            u.UpgradeBtnAnima.Add(Fade(tab, 0.6f, 1f, 0.2f));
            u.UpgradeSps[i] = Sprite(tab, "Tip_Sprite", 55, 20, "tip", 20, 20);
            Wire(tab, u, clicks[i], UIManager.UIType.Upgrade);
            u.UpgradePages.Add(Page(pages, names[i] + "_Page"));
        }
        u.reminderSp = Sprite(back.gameObject, "Reminder_Sprite", 0, 160, "video_tip", 30, 30);
        return u;
    }

    static UI_UpgradeItem Page(GameObject parent, string name)
    {
        GameObject page = Btn(name, parent, 0, 0, 460, 150, "page_back");
        UI_UpgradeItem p = page.AddComponent<UI_UpgradeItem>();
        p.AnimaPos = Move(page, 0, -400, 0, 0, 0.25f);
        GameObject info = Go("info", page, -90, 0);
        p.curlevelLabel = Label(info, "Level_Label", 0, 30);
        p.curValueLabel = Label(info, "Value_Label", 0, -10);
        Wire(Btn("Back_Btn", info, -130, 50, 40, 40, "close"), p, "OnClickBackBtn", UIManager.UIType.Upgrade);
        GameObject btn = Btn("UpgradeBtn", page, 120, -10, 160, 70, "anNiu_6");
        p.BtnSp = btn.GetComponent<UISprite>();
        p.upgradeCollider = btn.GetComponent<BoxCollider>();
        p.ScaleAnimas = Scale(btn, 1f, 1.08f, 0.4f);
        Wire(btn, p, "OnClickUpgradeBtn", UIManager.UIType.Upgrade);
        Label(btn, "Upgrade_Label", 0, 15, "Upgrade");
        p.PriceWi = W<UIWidget>(btn, "Price", 0, -15, 120, 30);
        p.PriceLabel = Label(p.PriceWi.gameObject, "Price_Label", 10, 0);
        p.VideoSp = Sprite(btn, "Video_Sprite", 0, -15, "video", 40, 30);
        p.MaxLabel = Label(btn, "Max_Label", 0, 0, "MAX");
        p.MaxLabel.enabled = false;
        return p;
    }

    static UI_DistanceSlider Distance()
    {
        UI_DistanceSlider d = Go("3_Distance_Panel", root).AddComponent<UI_DistanceSlider>();
        GameObject bar = Go("Slider_Root", d.gameObject);
        d.posTween = Move(bar, 0, 320, 0, 560, 0.3f);
        d.curDistanceSlider = Slider(bar, "Cur_Slider", 0, 0);
        d.curDisLabel = Label(d.curDistanceSlider.gameObject, "Cur_Label", 0, -25, "0m");
        d.DistanceLabel = Label(d.curDistanceSlider.gameObject, "Distance_Label", 0, 25, "Distance");
        d.recordSlider = Slider(bar, "Record_Slider", 0, 0);
        d.recordThumbParent = W<UIWidget>(d.recordSlider.gameObject, "Record_Thumb", 0, 20, 40, 40);
        d.recordLabel = Label(d.recordThumbParent.gameObject, "Record_Label", 0, 15, "0m");
        d.unlockLabel = Label(bar, "Unlock_Label", hw - 40, 0, "0m");
        return d;
    }

    static UI_Misc Misc()
    {
        UI_Misc u = Go("2_Misc_Panel", root).AddComponent<UI_Misc>();
        GameObject go = u.gameObject;
        u.evaluateSprite = Sprite(go, "Evaluate_Sprite", 0, 150, "great", 200, 80);
        GameObject ev = u.evaluateSprite.gameObject;
        Move(ev, 0, 120, 0, 160, 0.5f);
        TweenRotation rot = Tween<TweenRotation>(ev, 0.5f);
        rot.from = new Vector3(0, 0, -15);
        Scale(ev, 0.3f, 1f, 0.5f);
        ev.SetActive(false);
        UISprite board = Sprite(go, "Board_Sprite", 0, 0, "black", 480, 800);
        u.boardTween = Fade(board.gameObject, 0f, 1f, 0.4f);
        u.boardCollider = Build.UiCollider(board.gameObject, 480, 800);
        u.boardCollider.enabled = false;
        board.gameObject.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            UIWidget g = W<UIWidget>(go, "Gold_Add_" + i, 0, 0, 100, 40);
            g.alpha = 0f;
            Fade(g.gameObject, 1f, 0f, 0.8f);
            Tween<TweenPosition>(g.gameObject, 0.8f);
            Label(g.gameObject, "Gold_label", 0, 0, "0");
        }
        u.distanceLabel = Label(go, "Distance_Label", 0, 0);
        u.distanceTween = Tween<TweenPosition>(u.distanceLabel.gameObject, 0.4f);
        u.distanceLabel.gameObject.SetActive(false);
        GameObject line = Sprite(go, "Record_Line", 0, 0, "line", 480, 4).gameObject;
        u.recordLineTween = Fade(line, 0f, 1f, 2.5f);
        line.SetActive(false);
        UIWidget flag = W<UIWidget>(go, "Flag", 0, 0, 60, 120);
        u.FlagAnima = Tween<TweenPosition>(flag.gameObject, 0.5f);
        u.FlagNormalObj = Sprite(flag.gameObject, "Flag_Normal", 0, 40, "flag_normal", 60, 80).gameObject;
        u.normalLabel = Label(u.FlagNormalObj, "Normal_Label", 60, 30);
        u.NormalPosAnima = Move(u.normalLabel.gameObject, 60, 0, 60, 30, 0.4f);
        u.FlagBestObj = Sprite(flag.gameObject, "Flag_Best", 0, 40, "flag_best", 60, 80).gameObject;
        u.bestLabel = Label(u.FlagBestObj, "Best_Label", 60, 30);
        u.BestPosAnima = Move(u.bestLabel.gameObject, 60, 0, 60, 30, 0.4f);
        u.FlagBestObj.SetActive(false);
        flag.gameObject.SetActive(false);
        return u;
    }

    static UI_Ball BallPanel()
    {
        UI_Ball u = Go("4_Ball_Panel", root).AddComponent<UI_Ball>();
        GameObject go = u.gameObject;
        GameObject btn = Rect("Ball_Btn", go, hw - 50, 200, 80, 80);
        u.BallPosAnima = Move(btn, hw - 50, 200, hw + 120, 200, 0.3f);
        u.golfSprite = Sprite(btn, "Golf_Sprite", 0, 0, "tuBiao_1", 70, 70);
        u.backButton = Rect("Back_Btn", go, 0, 0, 80, 80);
        u.BackPosAnima = Move(u.backButton, -hw - 120, 300, -hw + 50, 300, 0.3f);
        u.golfback = Sprite(u.backButton, "Back_Sprite", 0, 0, "back", 60, 60);
        GameObject pop = Go("Popup", go);
        u.popup_Parent = pop.transform;
        u.popup_anima = Move(pop, 2 * hw + 120, 0, 0, 0, 0.3f);
        u.clipPanelObj = Go("Clip_Panel", pop, 0, 20);
        GameObject drag = Rect("Drag_Back", u.clipPanelObj, 0, 0, 420, 560);
        GameObject view = Go("Scroll_View", u.clipPanelObj);
        u.scrollView = view.AddComponent<UIScrollView>();
        u.dragScrollView = drag.AddComponent<UIDragScrollView>();
        u.dragScrollView.scrollView = u.scrollView;
        UIGrid grid = Go("Grid", view, -130, 220).AddComponent<UIGrid>();
        grid.maxPerLine = 3;
        grid.cellWidth = 130;
        grid.cellHeight = 150;
        u.gridTrans = grid.transform;
        GameObject cam = Go("Ball_Viewport", go);
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        UIViewport vp = cam.AddComponent<UIViewport>();
        vp.sourceCamera = uiCamera;
        vp.topLeft = Go("View_TopLeft", pop, -200, 300).transform;
        vp.bottomRight = Go("View_BottomRight", pop, 200, -260).transform;
        return u;
    }

    static GameObject GolfButton()
    {
        GameObject b = Btn("GolfButton", null, 0, 0, 110, 130, "Ball_Button_1");
        Scale(b, 1.15f, 1f, 0.3f);
        GameObject back = Sprite(b, "Level_Back", 0, -45, "ball_text", 110, 36).gameObject;
        Label(back, "Name_Label", 0, 8);
        Label(back, "Level_Label", 0, -8);
        Sprite(b, "Golf_Sprite", 0, 15, "tuBiao_1", 80, 80);
        Sprite(b, "Lock_Sprite", 0, 15, "lock", 40, 40);
        return b;
    }

    static UI_RewardCup RewardCup()
    {
        UI_RewardCup u = Go("5_RewardCup_Panel", root, -hw, -Full / 2).AddComponent<UI_RewardCup>();
        GameObject go = u.gameObject;
        UISprite back = Sprite(go, "Back_Alpha", hw, Full / 2, "black", 480, 800);
        back.alpha = 0f;
        u.backTweenAlpha = Fade(back.gameObject, 0f, 0.8f, 0.3f);
        back.gameObject.SetActive(false);
        u.rewardCup = Sprite(go, "Reward_Cup", 2 * hw - 70, 90, "cup", 120, 120).gameObject;
        u.rewardCup.transform.localScale = Vector3.one * 0.5f;
        GameObject numbers = Go("Number_Panel", u.rewardCup);
        Label(numbers, "0_Label", 0, -6, "1");
        Label(numbers, "1_Label", 0, 80);
        u.anchorParent = Go("Info_Anchor", go, hw, 660);
        Label(Sprite(u.anchorParent, "Currency_Back", 0, 0, "currency", 200, 40).gameObject, "Value_Label", 30, 0);
        Label(Sprite(u.anchorParent, "Speed_Back", 0, -50, "speed", 200, 40).gameObject, "Value_Label", 30, 0);
        u.anchorParent.SetActive(false);
        return u;
    }

    static UI_Mission Mission()
    {
        UI_Mission u = Go("6_Mission_Panel", root).AddComponent<UI_Mission>();
        GameObject go = u.gameObject;
        GameObject btn = Rect("Mission_Btn", go, -hw + 50, 200, 80, 80);
        u.mission_anima = Move(btn, -hw + 50, 200, -hw - 120, 200, 0.3f);
        u.MissionBtn = Sprite(btn, "Icon", 0, 0, "Mission_btn", 70, 70);
        u.MissionRemindFlag = Sprite(btn, "Remind_Flag", 30, 30, "arrow", 24, 24);
        GameObject pop = PopupFrame(u);
        u.TargetSlider = Slider(pop, "Target_Slider", 0, 250);
        u.TargetSliderFore = Sprite(u.TargetSlider.gameObject, "Fore", 0, 0, "slider_fore", 300, 20);
        u.TargetSliderLabel = Label(u.TargetSlider.gameObject, "Label", 0, 0);
        u.TargetDescLabel = Label(pop, "Target_Desc_Label", 0, 290);
        u.targetIcon = Sprite(pop, "Target_Icon", 180, 250, "character_1", 60, 60);
        UIGrid grid = List(pop, out u.clipPanelObj, out u.scrollView, 0, 150);
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.cellHeight = 110;
        u.parGrid = grid;
        u.LineItemLists = new List<MissionLineItem> { MissionRow(grid.gameObject) };
        UISprite fx = Sprite(go, "Effect_Back", 0, 0, "black", 480, 800);
        fx.alpha = 0f;
        u.EffectBgAlpha = Fade(fx.gameObject, 0f, 0.8f, 0.3f);
        fx.gameObject.SetActive(false);
        GameObject target = Go("Move_Target", go);
        u.Movetarget = target.transform;
        u.EffectIcon = Sprite(target, "Effect_Icon", 0, 0, "character_1", 80, 80);
        target.SetActive(false);
        return u;
    }

    static MissionLineItem MissionRow(GameObject grid)
    {
        GameObject row = Sprite(grid, "Item00", 0, 0, "mission_back", 420, 100).gameObject;
        MissionLineItem it = row.AddComponent<MissionLineItem>();
        it.Missionflag = Sprite(row, "Mission_Flag", -180, 0, "Mission_icon01", 50, 50);
        it.NameLabel = Label(row, "Name_Label", -60, 30);
        it.DescLabel = Label(row, "Desc_Label", -60, 5);
        it.Slider = Slider(row, "Slider", -60, -25);
        it.SliderSpFore = Sprite(it.Slider.gameObject, "Fore", 0, 0, "slider_fore", 200, 16);
        it.SliderLabel = Label(it.Slider.gameObject, "Slider_Label", 0, 0);
        it.CompleteFlag = Sprite(row, "Complete_Flag", 150, 0, "complete", 60, 60);
        it.RewardObj = Label(row, "Reward", 150, 15, "Reward");
        it.RewardLabel = Label(it.RewardObj.gameObject, "Reward_Label", 0, -25);
        GameObject claim = Btn("Claim_Btn", row, 150, 0, 100, 50, "claim");
        it.ClaimBtnObj = claim.GetComponent<UISprite>();
        it.ClaimRewardLabel = Label(claim, "Claim_Label", 0, 0);
        Wire(claim, it, "OnClickClaimBtn", UIManager.UIType.Mission);
        return it;
    }

    static UI_Character Character()
    {
        UI_Character u = Go("7_Character_Panel", root).AddComponent<UI_Character>();
        GameObject go = u.gameObject;
        GameObject btn = Rect("Character_Btn", go, -hw + 50, 110, 80, 80);
        u.Character_anima = Move(btn, -hw + 50, 110, -hw - 120, 110, 0.3f);
        u.CharacterBtn = Sprite(btn, "Icon", 0, 0, "Character_btn", 70, 70);
        u.CharacterRemindFlag = Sprite(btn, "Remind_Flag", 30, 30, "arrow", 24, 24);
        GameObject pop = PopupFrame(u);
        UIGrid grid = List(pop, out u.clipPanelObj, out u.scrollView, -130, 150);
        grid.maxPerLine = 3;
        grid.cellWidth = 130;
        grid.cellHeight = 170;
        u.parGrid = grid;
        u.ItemList = new List<CharacterItem> { CharacterRow(grid.gameObject) };
        return u;
    }

    static CharacterItem CharacterRow(GameObject grid)
    {
        GameObject row = Btn("Item00", grid, 0, 0, 120, 160, "character_back");
        CharacterItem it = row.AddComponent<CharacterItem>();
        it.SelectBg = Sprite(row, "Select_Bg", 0, 0, "character_select", 124, 164);
        it.Icon = Sprite(row, "Icon", 0, 20, "character_1", 80, 80);
        it.NameLabel = Label(row, "Name_Label", 0, -40);
        it.DescLabel = Label(row, "Desc_Label", 0, -65);
        it.LockSprite = Sprite(row, "Lock_Sprite", 40, 60, "lock", 30, 30);
        it.UnlockSprite = Sprite(row, "Unlock_Sprite", 40, 60, "unlock", 30, 30);
        return it;
    }

    // What UI_Mission and UI_Character share, set by field name: the back button, the full-screen back
    // button and the popup that slides in; returns the popup.
    static GameObject PopupFrame(UI_Popup u)
    {
        GameObject go = u.gameObject;
        GameObject back = Rect("Back_Btn", go, 0, 0, 80, 80);
        Build.Set(u, "Back_anima", Move(back, -hw - 120, 300, -hw + 50, 300, 0.3f));
        Build.Set(u, "backBtn", Sprite(back, "Icon", 0, 0, "back", 60, 60));
        GameObject bigBack = Rect("Bigback_Btn", go, 0, 0, 480, 800);
        Build.Set(u, "BigbackButton", bigBack);
        bigBack.SetActive(false);
        GameObject pop = Go("Popup", go);
        Build.Set(u, "popup_Parent", pop.transform);
        Build.Set(u, "popup_anima", Move(pop, 0, -Full - 100, 0, 0, 0.3f));
        return pop;
    }

    static UIGrid List(GameObject pop, out GameObject clip, out UIScrollView view, float x, float y)
    {
        clip = Go("Clip_Panel", pop);
        GameObject v = Go("Scroll_View", clip);
        view = v.AddComponent<UIScrollView>();
        return Go("Grid", v, x, y).AddComponent<UIGrid>();
    }
}
