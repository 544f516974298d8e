/*
 * The player's real-time shadow: it holds the renderers that cast it and switches its own object
 * on and off. RealTimeShadowBall does the same for the ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class RealTimeShadow : RealTimeShadowBase<RealTimeShadow>
{
}

public class RealTimeShadowBase<T> : SingletonUnity<T> where T : RealTimeShadowBase<T>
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
