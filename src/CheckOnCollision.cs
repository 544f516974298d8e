/*
 * Sits on a road obstacle: the ball's first hit counts the obstacle's mission type once, then the
 * check stays off until RoadPart.reset calls SetEnable when the road part is reused.
 */
using UnityEngine;

public class CheckOnCollision : MonoBehaviour
{
    public GameDefine.MISSIONTYPE MissionType;
    private bool isEnable = true;

    public void SetEnable()
    {
        isEnable = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isEnable && collision.collider.CompareTag("Ball"))
        {
            isEnable = false;
            MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue(MissionType, 1);
        }
    }
}
