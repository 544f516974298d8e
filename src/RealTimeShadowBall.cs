/*
 * The ball's real-time shadow: it holds the ball models that cast it and switches its own object
 * on and off.
 */
using System.Collections.Generic;
using UnityEngine;

public class RealTimeShadowBall : SingletonUnity<RealTimeShadowBall>
{
    private List<GameObject> targetList;

    public void Reset(List<GameObject> targets)
    {
        targetList = targets;
    }

    public void EnableRealTimeShadow()
    {
        UnityVersionUtil.SetActiveRecursive(gameObject, true);
    }

    public void DisableRealTimeShadow()
    {
        UnityVersionUtil.SetActiveRecursive(gameObject, false);
    }
}
