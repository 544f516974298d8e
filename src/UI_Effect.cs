/*
 * Flies one of three reward flags, found under rootTra as RewardFlag0 to RewardFlag2, from a start
 * transform to a point just above an end transform, fading and scaling it over the same duration.
 * Flags are handed out round-robin from a queue, and one shared callback fires when a flag's
 * movement tween finishes. CloseEffect deactivates every flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UI_Effect : MonoBehaviour
{
    Queue<int> EffectIndex;
    public TweenPosition[] TweenPos;
    public TweenAlpha[] Tweenalpha;
    public TweenScale[] Tweenscale;
    public GameDefine.OnDelegateEvent finishfun;
    public Transform rootTra;
    void Awake()
    {
        Init();
    }
    private void Init()
    {
        int len = 3;
        Tweenalpha = new TweenAlpha[len];
        TweenPos = new TweenPosition[len];
        Tweenscale = new TweenScale[len];
        EffectIndex = new Queue<int>();
        for (int i = 0; i < len; i++)
        {
            Transform tra = rootTra.Find("RewardFlag" + i);
            Tweenalpha[i] = tra.GetComponent<TweenAlpha>();
            TweenPos[i] = tra.GetComponent<TweenPosition>();
            Tweenscale[i] = tra.GetComponent<TweenScale>();
            EffectIndex.Enqueue(i);
        }
    }
    public void ShowGetReward(Transform starttra, Transform endtra, GameDefine.OnDelegateEvent backfun = null)
    {
        //index queue
        int flagIndex = EffectIndex.Dequeue();
        TweenPosition posTween = TweenPos[flagIndex];
        // Assigning parent keeps world position. Zeroing the flag under endtra and then
        // re-parenting it to rootTra gives endtra's position in rootTra space. The same steps
        // below give the start point.
        posTween.transform.parent = endtra;//goldlTra
        posTween.transform.localPosition = Vector3.zero;
        posTween.transform.parent = rootTra;
        posTween.to = posTween.transform.localPosition + Vector3.up * 5;
        posTween.transform.parent = starttra;//UI_Panel transform
        posTween.transform.localPosition = Vector3.zero;
        posTween.transform.parent = rootTra;
        posTween.from = posTween.transform.localPosition;
        // Duration grows with distance up to a cap. 200 units gives 0.5 * 0.8 = 0.4 s, and 400
        // units or more gives 0.8 s.
        float dur = Mathf.Clamp01(Vector3.Distance(posTween.from, posTween.to) / 400) * 0.8f;
        posTween.duration = dur;
        Tweenalpha[flagIndex].duration = dur;
        Tweenscale[flagIndex].duration = dur;
        NGUITools.SetActive(posTween.gameObject, true);
        Tweenalpha[flagIndex].PlayFowardFromBeginning();
        posTween.PlayFowardFromBeginning();
        Tweenscale[flagIndex].PlayFowardFromBeginning();
        EffectIndex.Enqueue(flagIndex);
        // This field is shared by all flags and each call replaces it, so whichever flag finishes
        // runs the most recently passed callback.
        finishfun = backfun;
        posTween.SetOnFinished(FinishFun);
    }
    private void FinishFun()
    {
        if (finishfun != null)
            finishfun.Invoke();
    }
    public void CloseEffect()
    {
        for (int i = 0; i < TweenPos.Length; i++)
        {
            NGUITools.SetActive(TweenPos[i].gameObject, false);
        }

    }
}
