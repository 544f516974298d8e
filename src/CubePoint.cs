/*
 * Holds a cubemap and a name, and draws an editor icon at its position.
 */
using UnityEngine;

public class CubePoint : MonoBehaviour {

    public Cubemap cubemaps;

    public string cubePointName = "Name";

    public void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "../cubeGen/Gizmos/cGizmo.png");
    }

}
