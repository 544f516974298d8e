/*
 * Builds the popup and overlay panels of the UI, one static method per panel, each parented under
 * root. Each method adds the panel's UI_ component and builds its backdrop, board, labels and
 * buttons through the class's helper calls. It stores the pieces that component later drives
 * (tweens, labels, buttons, sprites, colliders) in its fields and returns it. Accounts, Setting,
 * Rate, Credits and Gift hide the whole panel. Effect, Guide, Quit and Surface leave the panel
 * active and hide only their children.
 */
using UnityEngine;

public static partial class UiScene
{
    static UI_Effect Effect()
    {
        UI_Effect u = Go("8_Effect_Panel", root).AddComponent<UI_Effect>();
        u.rootTra = u.transform;
        // Three flags, RewardFlag0 to RewardFlag2, share one sprite and size. Each gets a fade, a
        // position tween and a scale before it is hidden, so UI_Effect starts with all three built
        // and inactive.
        for (int i = 0; i < 3; i++)
        {
            GameObject f = Sprite(u.gameObject, "RewardFlag" + i, 0, 0, "Mission_icon", 40, 40).gameObject;
            Fade(f, 1f, 0.4f, 0.4f);
            Tween<TweenPosition>(f, 0.4f);
            Scale(f, 1f, 0.6f, 0.4f);
            f.SetActive(false);
        }
        return u;
    }

    static UI_Guide Guide()
    {
        UI_Guide u = Go("9_Guide_Panel", root).AddComponent<UI_Guide>();
        // The finger sprite and the mask are not kept in fields of u; of the three guide pieces,
        // only the label is.
        Sprite(u.gameObject, "FingerPoint", 0, 50, "finger", 60, 60).gameObject.SetActive(false);
        GameObject mask = Back(u.gameObject, "Mask_Sprite", true);
        Fade(mask, 0f, 0.7f, 0.3f);
        mask.SetActive(false);
        u.guide_Label = Label(u.gameObject, "Guide_Label", 0, -100);
        Fade(u.guide_Label.gameObject, 0f, 1f, 0.5f);
        u.guide_Label.gameObject.SetActive(false);
        return u;
    }

    static UI_Accounts Accounts()
    {
        UI_Accounts u = Go("10_Accounts_Panel", root).AddComponent<UI_Accounts>();
        // Only the backdrop's fade is kept: Back's result goes straight into Fade.
        u.alphaTween = Fade(Back(u.gameObject, "Back_Sprite", true), 0f, 0.8f, 0.3f);
        // Board returns its scale tween through the out parameter, which writes straight into
        // u.tweenScale; the board object itself becomes posParent.
        GameObject board = Board(u.gameObject, out u.tweenScale);
        u.posParent = board.transform;
        u.typeLabel = Label(board, "Type_Label", 0, 150);
        u.gold_Label = Label(board, "Gold_Label", 0, 80);
        u.collectButton = Btn("Collect_Btn", board, -90, -120, 160, 60, "Accounts_Button_Yellow");
        u.collectLabel = Label(u.collectButton, "Collect_Label", 0, 0);
        u.doubleButton = Btn("Double_Btn", board, 90, -120, 160, 60, "Accounts_Button_Green");
        // Both lookups rely on Btn having put a UISprite and a BoxCollider on the button; if
        // either is missing, GetComponent returns null and the field stays null.
        u.doubleBackSprite = u.doubleButton.GetComponent<UISprite>();
        u.doubleCollectCollider = u.doubleButton.GetComponent<BoxCollider>();
        // The x2 label is not stored, unlike the collect label.
        Label(u.doubleButton, "Double_Label", 0, 0, "x2");
        u.gameObject.SetActive(false);
        return u;
    }

    static UI_Setting Setting()
    {
        UI_Setting u = Go("11_Setting_Panel", root).AddComponent<UI_Setting>();
        u.backTween = Fade(Back(u.gameObject, "Back_Sprite", true), 0f, 0.7f, 0.3f);
        GameObject board = Board(u.gameObject, out u.scaleTween);
        string[] rows = { "Bgm_Sprite", "SoundEffect_Sprite", "Push_Sprite" };
        string[] names = { "Music", "Sound", "Notification" };
        for (int i = 0; i < 3; i++)
        {
            // Rows step down by 80: i = 0, 1, 2 gives y = 100, 20, -60. rows[i] is paired with
            // names[i], so both arrays need at least as many entries as the loop count of 3.
            GameObject row = Sprite(board, rows[i], 0, 100 - 80 * i, "setting_row", 320, 60).gameObject;
            Label(row, "Name_Label", -80, 0, names[i]);
            // The toggles and their labels are not stored in fields of u.
            GameObject toggle = Btn("Toggle_Back", row, 90, 0, 100, 44, "Setting_Toggle_Green");
            Label(Sprite(toggle, "Toggle_Button", -20, 0, "toggle", 44, 44).gameObject, "Label", 0, 0, "On");
        }
        u.closeButton = Btn("Close_Btn", board, 170, 190, 50, 50, "close");
        u.creditButton = Btn("Credit_Btn", board, 0, -160, 160, 50, "credit");
        u.gameObject.SetActive(false);
        return u;
    }

    static UI_Quit Quit()
    {
        UI_Quit u = Go("12_Quit_Panel", root).AddComponent<UI_Quit>();
        // Quit keeps the backdrop object itself as backBoard and passes false to Back. The
        // backdrop is hidden below together with the board, while the panel stays active.
        u.backBoard = Back(u.gameObject, "Back_Board", false);
        u.alphaTween = Fade(u.backBoard, 0f, 0.7f, 0.3f);
        GameObject board = Board(u.gameObject, out u.scaleTween);
        Label(board, "Title_Label", 0, 120, "Quit?");
        u.yesButton = Btn("Yes_Btn", board, -90, -120, 150, 60, "yes");
        u.noButton = Btn("No_Btn", board, 90, -120, 150, 60, "no");
        u.moreGameButton = Btn("More_Btn", board, 0, -40, 200, 60, "more");
        u.backBoard.SetActive(false);
        board.SetActive(false);
        return u;
    }

    static UI_Rate Rate()
    {
        UI_Rate u = Go("13_Rate_Panel", root).AddComponent<UI_Rate>();
        u.backMask = Back(u.gameObject, "Back_Mask", true);
        u.alphaTween = Fade(u.backMask, 0f, 0.7f, 0.3f);
        GameObject board = Board(u.gameObject, out u.scaleTween);
        Label(board, "Title_Label", 0, 100, "Rate us");
        u.rateButton = Btn("Rate_Btn", board, 0, -100, 180, 60, "rate");
        u.gameObject.SetActive(false);
        return u;
    }

    static UI_Credits Credits()
    {
        UI_Credits u = Go("14_Credits_Panel", root).AddComponent<UI_Credits>();
        u.backTween = Fade(Back(u.gameObject, "Back_Btn", true), 0f, 0.7f, 0.3f);
        Label(Board(u.gameObject, out u.scaleTween), "Credits_Label", 0, 0, "Credits");
        u.gameObject.SetActive(false);
        return u;
    }

    static UI_Gift Gift()
    {
        UI_Gift u = Go("15_Gift_Panel", root).AddComponent<UI_Gift>();
        u.backAlpha = Fade(Back(u.gameObject, "Back_Sprite", true), 0f, 0.7f, 0.3f);
        GameObject board = Board(u.gameObject, out u.scaleTween);
        // The gold label starts as "0". labelTween keeps the Scale call made on that label.
        u.goldLabel = Label(board, "Gold_Label", 20, 40, "0");
        u.labelTween = Scale(u.goldLabel.gameObject, 1.3f, 1f, 0.3f);
        u.goldTrans = Sprite(board, "Gold_Icon", -35, 40, "gold", 40, 40).transform;
        u.normalButton = Btn("Normal_Btn", board, -90, -120, 160, 60, "Accounts_Button_Yellow");
        u.doubleButton = Btn("Double_Btn", board, 90, -120, 160, 60, "Accounts_Button_Green");
        // Gift keeps only the double button's UISprite; unlike Accounts, it takes no collider.
        u.doubleBackSprite = u.doubleButton.GetComponent<UISprite>();
        u.gameObject.SetActive(false);
        return u;
    }

    static UI_Surface Surface()
    {
        UI_Surface u = Go("16_Surface_Panel", root).AddComponent<UI_Surface>();
        GameObject back = Back(u.gameObject, "Back_Sprite", true);
        Fade(back, 0f, 0.7f, 0.3f);
        back.SetActive(false);
        // Double_Coins_Texture is given a y of -600 and starts hidden, like the backdrop above it.
        Sprite(u.gameObject, "Double_Coins_Texture", 0, -600, "double_coins", 300, 200).gameObject.SetActive(false);
        return u;
    }
}
