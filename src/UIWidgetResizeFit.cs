/*
 * Sets a UIWidget's width to match the screen aspect against an 800-unit logical height. It sizes
 * any BoxCollider on the same object to that width and the fixed height field, and repeats this on
 * every NGUI screen resize.
 */
using UnityEngine;

public class UIWidgetResizeFit : MonoBehaviour {

	private UIWidget uiWidget;
	public int width = 480;
	public int height = 800;
	private float originWidth = 480f;

	void Awake () {
		uiWidget = GetComponent<UIWidget> ();
		if (uiWidget != null) {
			// For example, a 1080×1920 screen gives 450, and a 480 design width keeps that ratio,
			// so the widget becomes 450 wide.
			float curWidth = (float)Screen.width / (float)Screen.height * 800f;
			int uiWidgetWidth = Mathf.FloorToInt(curWidth * (width / originWidth));
			if(uiWidgetWidth != uiWidget.width){
				uiWidget.width = uiWidgetWidth;
			}
			BoxCollider bcollider = GetComponent<BoxCollider>();
			if(bcollider != null) {
				bcollider.size = new Vector3(uiWidgetWidth,height,1f);
			}
		}
	}

	// Use this for initialization
	void Start () {
		UICamera.onScreenResize += ScreenSizeChanged;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void ScreenSizeChanged () {
		// Calling Awake again recomputes everything from the current screen size.
		Awake ();

	}

	void OnDestroy () {
		UICamera.onScreenResize -= ScreenSizeChanged;
	}
}
