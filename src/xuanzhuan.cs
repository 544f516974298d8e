/*
 * Spins its object 2 degrees per frame about local x, so the speed depends on frame rate.
 */
using UnityEngine;

public class xuanzhuan : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        transform.Rotate(2, 0, 0);
	}
}
