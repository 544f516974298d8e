/*
 * Drives several short-lived overlays on one NGUI panel: a great/perfect evaluation badge that
 * animates in and hides itself after a fixed real-time delay, a full-screen fade board, floating
 * gold pickup labels, and an end-of-round result flag with a distance line. Init must run before
 * any of these are used, because it gathers the tween components and fills the pool of three gold
 * slots. The fade board's finish handler switches between the forward and reverse legs, so one
 * SetAlphaBoardTween call produces a callback at the darkest point and another when the board has
 * cleared. When the record line tween finishes it raises onAccountsFinished, which Init points at
 * the game controller's result panel display.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class UI_Misc : UI_Normal {
    #region parameter
    //将UISprite传入实现逻辑
    public UISprite evaluateSprite;
    /// <summary>
    /// Evaluation badge tweens built in Init; ShowEvaluate replays all of them from the start each
    /// time.
    /// </summary>
    private UITweener[] evaluateTweens;

    public TweenAlpha boardTween;
	public Collider boardCollider;

	/// <summary>
	/// Stored by SetAlphaBoardTween and invoked once the board reaches the end of its forward
	/// (darkest) leg; each call replaces the previous callback.
	/// </summary>
	private Void_None_Delegate onTweenDarkest;
	/// <summary>
	/// Seconds of real time, not scaled game time, that the badge stays after its position tween
	/// ends.
	/// </summary>
	private const float EVALUATION_STAY_TIME = 2f;
    /// <summary>
    /// Round-robin pool of gold slot indices 0 to 2. ShowEatGold takes the front index and puts it
    /// straight back at the end, so a fourth pickup within one animation reuses slot 0 and restarts
    /// it.
    /// </summary>
    private Queue<int> GoldIndex;

	/// <summary>
	/// Raised when the fade board finishes its reverse leg, before the board is hidden.
	/// </summary>
	public Void_None_Delegate onTweenFinished;
    /// <summary>
    /// Init overwrites these three arrays with components found under the Gold_Add_ children, so
    /// values assigned in the inspector are replaced.
    /// </summary>
    public UILabel[] clickGoldLabels;
    public TweenPosition[] clickTweenPos;
    public TweenAlpha[] clickTweenAlpha;

    public UILabel distanceLabel;
    public TweenAlpha recordLineTween;

    /// <summary>
    /// UI-space flag position set by ShowResult; ShowLine and OnRecordTweenFinish read it, so
    /// ShowResult must run first.
    /// </summary>
    private Vector3 flagPos;
    public TweenPosition distanceTween;

	public EventDelegate.Callback onAccountsFinished;

    /// <summary>
    /// Whole metres taken from the world z by an int cast, which truncates toward zero.
    /// </summary>
    private int distance;
    public TweenPosition FlagAnima;
    public TweenPosition NormalPosAnima;
    public TweenPosition BestPosAnima;
    public GameObject FlagNormalObj;
    public GameObject FlagBestObj;
    public UILabel normalLabel;
    public UILabel bestLabel;

    /// <summary>
    /// The flag drops from FLAG_Y_OFFSET above its resting point and sits FLAG_X_OFFSET to one
    /// side; the label offsets place the distance text relative to the flag.
    /// </summary>
    private const float FLAG_X_OFFSET = -55;
    private const float FLAG_Y_OFFSET = 250;
    private const float LABEL_X_OFFSET = 60;
    private const float LABEL_Y_OFFSET = 30;

    #endregion
    public override UIManager.UIType uiType {
        get {
            return UIManager.UIType.None;
        }
    }

    protected override void Awake() {
        base.Awake();
        ResetUI();
    }

    protected override void Init() {
        GameObject obj = evaluateSprite.gameObject;
        // The order matters: index 0 (position) drives the hide countdown and index 2 (scale)
        // receives the menu curve.
        evaluateTweens = new UITweener[3] { obj.GetComponent<TweenPosition>(), obj.GetComponent<TweenRotation>(), obj.GetComponent<TweenScale>() };
        evaluateTweens[2].animationCurve = UICurve.GetCurve.uppperMenu;

        // Only the position tween's finish starts the hide delay, so that tween's duration decides
        // when the stay timer begins.
        evaluateTweens[0].SetOnFinished(OnEvaluationShowDone);
        boardTween.SetOnFinished(OnAlphaTweenFinished);

        // Each child Gold_Add_0 to Gold_Add_2 must carry a TweenAlpha, a TweenPosition and a
        // Gold_label child with a UILabel.
        int clickEffectCount = 3;
        clickTweenAlpha = new TweenAlpha[clickEffectCount];
        clickTweenPos = new TweenPosition[clickEffectCount];
        clickGoldLabels = new UILabel[clickEffectCount];
        GoldIndex = new Queue<int>();
        for (int i = 0; i < clickEffectCount; i++) {
            Transform tra = this.transform.Find("Gold_Add_" + i);
            clickTweenAlpha[i] = tra.GetComponent<TweenAlpha>();
            clickTweenPos[i] = tra.GetComponent<TweenPosition>();
            clickGoldLabels[i] = tra.Find("Gold_label").GetComponent<UILabel>();
            GoldIndex.Enqueue(i);
        }

        // The subscription must come before SetOnFinished, which receives the delegate value as it
        // is combined at this point.
        onAccountsFinished += GameController.Instance.ShowResultPanel;
        recordLineTween.SetOnFinished(onAccountsFinished);
    }

    #region this code is For misc ui

    private void OnEvaluationShowDone() {
        // Started by its string name, which lets the same string stop it.
        StartCoroutine("DelayHideEvaluation");
    }

    /// <summary>
    /// Polls realtimeSinceStartup every frame, so the two-second stay ignores Time.timeScale. For
    /// example, if it starts at 10.0 the badge hides on the first frame at or after 12.0.
    /// </summary>
    IEnumerator DelayHideEvaluation() {
        float startTime = Time.realtimeSinceStartup;
        while (true) {
            if (Time.realtimeSinceStartup - startTime >= EVALUATION_STAY_TIME) {
                NGUITools.SetActive(evaluateSprite.gameObject,false);
                yield break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// None returns without any change, and Great and Perfect activate the badge with the matching
    /// sprite. Any other value skips activation but still resizes the sprite and replays the
    /// tweens.
    /// </summary>
    public void ShowEvaluate(EularEvaluation evaluation) {
        if (evaluation == EularEvaluation.None) { return; }
        if (evaluation == EularEvaluation.Great) {
            NGUITools.SetActive(evaluateSprite.gameObject ,true);
            evaluateSprite.spriteName = "great";
        }
        else if (evaluation == EularEvaluation.Perfect) {
            NGUITools.SetActive(evaluateSprite.gameObject, true);
            evaluateSprite.spriteName = "perfect";
        }
        evaluateSprite.MakePixelPerfect();
        for (int i = 0; i < evaluateTweens.Length; i++) {
            evaluateTweens[i].PlayFowardFromBeginning();
        }
    }

    /// <summary>
    /// Shows the board, enables its collider and turns off the back listener until the reverse leg
    /// has finished.
    /// </summary>
    public void SetAlphaBoardTween(Void_None_Delegate OnDarkest) {
        NGUITools.SetActive(boardTween.gameObject, true);
        boardCollider.enabled = true;
        onTweenDarkest = OnDarkest;
        boardTween.PlayForward();
		UIManager.Instance.isBackListnerEnabled = false;
    }
    /// <summary>
    /// At the forward end it calls the darkest callback and then plays back from the start. At the
    /// reverse end it raises onTweenFinished, hides the board and turns back handling on again only
    /// if the ball panel is not force-locked.
    /// </summary>
    private void OnAlphaTweenFinished() {
        if(boardTween.direction==AnimationOrTween.Direction.Forward){
            if (onTweenDarkest != null) {
                onTweenDarkest();
            }
            boardTween.PlayReverseFromBeginning();
        }else if(boardTween.direction==AnimationOrTween.Direction.Reverse){
            if (onTweenFinished != null) {
                onTweenFinished();
            }
            NGUITools.SetActive(boardTween.gameObject, false);
            boardCollider.enabled = false;

			if (!UIManager.Instance.ui_Ball.isForceLockState) {
				UIManager.Instance.isBackListnerEnabled = true;
			}
        }
    }
    #endregion

    /// <summary>
    /// The pickup position is used directly as the tween's local start. Example: with a UI width of
    /// 1280, the label flies from 5 units above the pickup to (550, 365, 0).
    /// </summary>
    public void ShowEatGold(int Gold,Vector3 position) {
        int index = GoldIndex.Dequeue();
        clickTweenAlpha[index].PlayFowardFromBeginning();
        clickGoldLabels[index].text = "" + Gold;
        TweenPosition tween = clickTweenPos[index];
        tween.from = position + Vector3.up * 5;
        tween.to = new Vector3(UIManager.Instance.Width * 0.5f - 90, 365, 0);
        tween.PlayFowardFromBeginning();
        GoldIndex.Enqueue(index);
    }

    /// <summary>
    /// pos is a screen position whose z becomes the distance, so a z of 123.9 shows "123m". With
    /// the UI position at (200, 100), the flag drops from (145, 350) to (145, 100).
    /// </summary>
    public void ShowResult(Vector3 pos,bool IsBest) {
        Vector3 uiPos = UIManager.Instance.ChangeScreenPosToUIPos(pos);
        distance = (int)pos.z;

        flagPos = uiPos;
        normalLabel.text = distance + "m";
        bestLabel.text = distance + "m";

        if (IsBest) {
            NGUITools.SetActive(FlagBestObj, true);
            NGUITools.SetActive(FlagNormalObj, false);
            recordLineTween.duration = 2.5f;
        }else {
            NGUITools.SetActive(FlagBestObj, false);
            NGUITools.SetActive(FlagNormalObj, true);
            recordLineTween.duration = 2.5f;
        }

        FlagAnima.from = Vector3.up * (FLAG_Y_OFFSET + flagPos.y) + Vector3.right * (FLAG_X_OFFSET + flagPos.x);
        FlagAnima.to = Vector3.up * flagPos.y + Vector3.right * (FLAG_X_OFFSET + flagPos.x);

        // All three position tweens are rewound first, so a repeated result replays from the
        // start.
        FlagAnima.ResetToBeginning();
        NormalPosAnima.ResetToBeginning();
        BestPosAnima.ResetToBeginning();
        NGUITools.SetActive(FlagAnima.gameObject,true);

        FlagAnima.PlayForward();
        ShowLine();
        if (IsBest) {
            BestPosAnima.PlayForward();
            SoundManager.Instance.PlayBestRecord();
        } else {
            NormalPosAnima.PlayForward();
        }
    }

    /// <summary>
    /// x is zeroed, so the record line stays centred horizontally and follows only the flag's
    /// height.
    /// </summary>
    public void ShowLine() {
        Vector3 followPos = flagPos;
        followPos.x = 0f;
        recordLineTween.transform.localPosition = followPos;
        NGUITools.SetActive(recordLineTween.gameObject, true);
        recordLineTween.PlayFowardFromBeginning();
    }
    /// <summary>
    /// The label slides from the horizontal middle of the UI, 30 above the flag, to 60 right of the
    /// flag and 36 above it. With the flag at (200, 100) and a width of 1280 it moves from (640,
    /// 130) to (260, 136).
    /// </summary>
    private void OnRecordTweenFinish() {
        distanceLabel.text = distance + "M";
        NGUITools.SetActive(distanceLabel.gameObject, true);
        distanceTween.from = Vector3.up * (LABEL_Y_OFFSET + flagPos.y) + Vector3.right * UIManager.Instance.Width / 2f;
        distanceTween.to = Vector3.up * (LABEL_Y_OFFSET + flagPos.y + 6) + Vector3.right * (LABEL_X_OFFSET + flagPos.x);
        distanceTween.PlayFowardFromBeginning();
    }
    /// <summary>
    /// Hides the label, the line and the flag parent; the normal and best flag children keep their
    /// own active state.
    /// </summary>
    public void HideLine() {
        NGUITools.SetActive(distanceLabel.gameObject, false);
        NGUITools.SetActive(recordLineTween.gameObject, false);
        NGUITools.SetActive(FlagAnima.gameObject, false);
    }
}
