/*
 * Each frame, after updates, projects two marker transforms through a source camera and maps the
 * screen area between them onto this camera's normalized viewport rectangle, with orthographic
 * size scaled by that rectangle's height. Start caches this camera and falls back to the main
 * camera before LateUpdate uses either.
 */
using UnityEngine;

/// <summary>
/// Very simple script that matches the screen size to the size of the specified UI element.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera whose position and orthographic size match the target.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform whose position will be used to sync the position of this camera.
	/// </summary>

	public Transform topLeft;
	public Transform bottomRight;
	Camera mCam;
	
	/// <summary>
	/// The size of the 2D game screen, should be your resolution
	/// </summary>
	public float fullSize = 1.0f;
	
	/// <summary>
	/// Automatically find the camera if possible.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			
				
			// Screen y grows upward, so the bottom-right marker supplies y. Example: on a 1000x500
			// screen, tl (100,400) and br (600,100) give rect (0.1, 0.2, 0.5, 0.6) and, with
			// fullSize 1, orthographicSize 0.6.
			Rect rect = new Rect(
				tl.x / Screen.width, 
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width, 
				(tl.y - br.y) / Screen.height);
			float orthoSize = fullSize * rect.height;
			if (rect != mCam.rect)
				mCam.rect = rect;
			if (mCam.orthographicSize != orthoSize)
				mCam.orthographicSize = orthoSize;
			
				
			
			
		}
	}
}
