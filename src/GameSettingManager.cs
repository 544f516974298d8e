/*
 * A singleton that holds tuning numbers as public fields, so each instance can set its own values.
 * SwingAngle only reads swingangle, which stays writable through the field itself.
 */
using UnityEngine;

public class GameSettingManager : SingletonUnity<GameSettingManager>
{
	public static bool IsGameTestFlag = false;

	public float MAX_HEIGHT_LERP = 250;
	public float MIN_HEIGHT_LERP = 20;

	public float MIN_EULAR_X = 18;
	public float MAX_EULAR_X = 65;

	public float MAX_HEIGHT_LERP_SPEED = 450;
	public float MIN_HEIGHT_LERP_SPEED = 70;
	public float MIN_LERP_FACTOR = 0.04f;
	public float MAX_LERP_FACTOR = 1f;
	public Vector3 TargetOffset = new Vector3 (0, 1.0f, -8.7f);

	public float ElasticClick = 2.9f;

	public float swingangle = 0;
	public float SwingAngle { get { return swingangle; } }

	public float MinBounceForce_Y = 0.5f;
}
