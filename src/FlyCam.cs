/*
 * Flies this object through the static WaypointCam.waypoints array in a loop. Each frame it turns
 * partway toward the current waypoint and always moves along its own facing. Once the waypoint is
 * within magnitudeMax, it moves on to the next one and wraps to the first. It reads the array that
 * WaypointCam.Awake fills, so a WaypointCam must be awake before this runs.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
    public float rotateSpeed = 1f;

    public float moveSpeed = 10.0f;
    public float magnitudeMax = 10f;   // 小于 该距离 切换waypoint
    private int currentWaypoint;

    void Update()
    {
        if (WaypointCam.waypoints.Length > 0)
        {
            // The target in this object's local space, taken before the move below; its length is
            // the distance tested against magnitudeMax.
            var relative = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x,
                                                                  WaypointCam.waypoints[currentWaypoint].position.y,
                                                                  WaypointCam.waypoints[currentWaypoint].position.z));
            Vector3 lookAtVec = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);
            Quaternion targetRotation = Quaternion.LookRotation(lookAtVec - transform.position);

            // Slerp by deltaTime*rotateSpeed covers only part of the remaining turn, e.g.
            // rotateSpeed 1 at 60 fps closes about 1/60 of it, so the path curves rather than
            // snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);

            Vector3 forward = transform.TransformDirection(Vector3.forward);
            transform.position += forward * moveSpeed * Time.deltaTime;

            var dist = relative.magnitude;
            if (dist < magnitudeMax)
            {
                currentWaypoint++;

                // Wrapping to 0 makes the flight loop endlessly.
                if (currentWaypoint >= WaypointCam.waypoints.Length)
                {
                    currentWaypoint = 0;
                }
            }
        }
    }
}
