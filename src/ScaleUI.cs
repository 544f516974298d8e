/*
 * Scales this object uniformly by width/height × 1.6666666, clamped to at most 1, at startup and
 * on every NGUI screen resize; a 480×800 screen gives 1, and narrower screens shrink it.
 */
using UnityEngine;

public class ScaleUI : MonoBehaviour {
	const float ScreenRatio = 1.6666666f;
	void Awake () {
		transform.localScale = Vector3.one * (Mathf.Clamp01 (((float)Screen.width / (float)Screen.height) * ScreenRatio));
		UICamera.onScreenResize += ScreenSizeChanged;
	}

	void OnDestroy () {
		UICamera.onScreenResize -= ScreenSizeChanged;
	}

	void ScreenSizeChanged () {
		transform.localScale = Vector3.one * (Mathf.Clamp01 (((float)Screen.width / (float)Screen.height) * ScreenRatio));
	}
}
