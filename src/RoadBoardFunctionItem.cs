/*
 * 注：大脸板功能的使用
 */
using UnityEngine;

public enum BoardType
{
    middle = 0,
    left,
    right
}

public class RoadBoardItem : MonoBehaviour
{
    public BoardType CurType = BoardType.middle;

    //当碰撞
    private void OnTriggerEnter(Collider Coll)
    {
        // Only objects tagged Ball set off the board. The velocity checked after this comes from
        // the GameController's ball, not from this collider.
        if (Coll.CompareTag("Ball"))
        {
            OnItemFunc(Coll);
        }
    }

    void OnItemFunc(Collider ballCollider)
    {
        //判断可以使用的范围，不同类型使用有不同
        if (!CanUseFunc())
        {
            return;
        }

        Vector3 fDirectionVelocity = MonoSingleton<GameController>.Instance.ball.ballRigid.velocity;

        // After the direction check, a jump also needs forward motion, speed above 10 and a roll
        // under 60 out of 0 to 99. For example, a left board hit at (12, 0, 5) passes both checks
        // and jumps 60% of the time.
        if (fDirectionVelocity.z > 0f && fDirectionVelocity.magnitude > 10f && Random.Range(0, 100) < 60)
        {
            MonoSingleton<GameController>.Instance.ball.DoRoadBoardJump();
        }
    }

    bool CanUseFunc()
    {
        Vector3 velocity = MonoSingleton<GameController>.Instance.ball.ballRigid.velocity;

        if (CurType == BoardType.middle)
        {
            if (velocity.z > 10f)
            {
                return true;
            }
        }
        else if (CurType == BoardType.left)
        {
            if (velocity.x > 10f)
            {
                return true;
            }
        }
        else if (CurType == BoardType.right)
        {
            if (velocity.x < -10f)
            {
                return true;
            }
        }
        return false;
    }
}
