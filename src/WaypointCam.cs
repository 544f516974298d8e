/*
 * Gathers the Transforms under this object into a static array that FlyCam steers through, and
 * draws editor spheres at each.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour
{
    /// <summary>
    /// Static, so it holds whichever WaypointCam assigned it last; GetComponentsInChildren includes
    /// this object's own Transform.
    /// </summary>
    public static Transform[] waypoints;
    public Color WaypointsColor = new Color(1, 0, 0, 1);

    public bool draw = true;

    void Awake()
    {
        // 获取某目录下所有的Transform信息（本质每一个 普通GameObject 下所带的组件信息）
        waypoints = gameObject.GetComponentsInChildren<Transform>(); 
    }

    // 编辑器下 听调试用绘制关键位置坐标点信息
    void OnDrawGizmos()
    {
        if (draw)
        {
            // Refilled here so gizmos follow editor changes; this also overwrites the static
            // array.
            waypoints = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform point in waypoints)
            {

                Gizmos.color = WaypointsColor;
                Gizmos.DrawSphere(point.position, 1);

                Gizmos.color = WaypointsColor;
                Gizmos.DrawWireSphere(point.position, 6);
            }
        }
    }
}
