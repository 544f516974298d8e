/*
 * Moves two child arrows, "Arrow_0" and "Arrow_1", up along local Y and fades them out as they
 * rise. The arrows loop half a cycle apart until the ball's z position passes 20. Awake caches
 * each arrow's transform and material. StartAnimation restarts the UpdatePos coroutine by name,
 * and StopAnimation sets the stop flag and halts that coroutine.
 */
using UnityEngine;
using System.Collections;

public class ArrowAnimation : SingletonUnity<ArrowAnimation>
{
    int arrowCount = 2;

    Material[] matsArray;
    Transform[] transArray;
    float[] curTime;
    float startAlpha = 0.6f;
    float maxMoveDistance = 8;
    float moveTime = 2;
    string colorName = "_Color";
    Color whiteColor = Color.white;

    private bool isStop = false;            //是否停止
    
    protected override void Awake()
    {
        base.Awake();
        matsArray = new Material[arrowCount];
        transArray = new Transform[arrowCount];
        curTime = new float[arrowCount];
        for (int i = 0; i < arrowCount; i++)
        {
            transArray[i] = transform.Find("Arrow_" + i);
            // Reading .material gives each renderer its own material instance, so changing one
            // arrow's alpha leaves the other unchanged.
            matsArray[i] = transArray[i].GetComponent<MeshRenderer>().material;
        }
    }

    IEnumerator UpdatePos()
    {
        isStop = false;
        for (int i = 0; i < arrowCount; i++)
        {
            // Staggers the start times across the cycle: with 2 arrows and moveTime 2, arrow 0
            // starts at 0 s and arrow 1 at Lerp(0, 2, 0.5) = 1 s.
            curTime[i] = Mathf.Lerp(0, moveTime, i / (float)arrowCount);
            SetPos(i, curTime[i] / moveTime);
            SetAlphaWithPos(i);
        }

        while (GameController.Instance.ball.transform.position.z <= 20)
        {
            for (int i = 0; i < arrowCount; i++)
            {
                curTime[i] += Time.deltaTime;
                if (curTime[i] > moveTime)
                {
                    // When the stop flag is set, an arrow that completes its cycle stays at the
                    // top, where it is fully transparent, and does not wrap around.
                    if (isStop)
                    {
                        SetPos(i, 1);
                        SetAlphaWithPos(i);
                        continue;
                    }
                    // Subtracting moveTime keeps the leftover frame time, so the arrows stay
                    // exactly half a cycle apart; resetting to 0 would make them drift.
                    curTime[i] -= moveTime;
                }
                SetPos(i, curTime[i] / moveTime);
                SetAlphaWithPos(i);
            }

            yield return 0;
        }
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    public void StopAnimation()
    {
        isStop = true;
        StopCoroutine("UpdatePos");
    }
    /// <summary>
    /// 开始箭头动画
    /// </summary>
    public void StartAnimation()
    {
        StopCoroutine("UpdatePos");
        StartCoroutine("UpdatePos");
    }

    void SetPos(int index, float normalizedValue)
    {
        transArray[index].localPosition = Mathf.Lerp(0, maxMoveDistance, normalizedValue) * Vector3.up;
    }

    void SetAlphaWithPos(int index)
    {
        // Alpha falls linearly with height: at y = 4 of 8 it is Lerp(0.6, 0, 0.5) = 0.3, and at
        // the top it is 0.
        whiteColor.a = Mathf.Lerp(startAlpha, 0, transArray[index].localPosition.y / maxMoveDistance);
        matsArray[index].SetColor(colorName, whiteColor);
    }
}
