/*
 * Resizes a UIWidget's width and height by the screen aspect against an 800-unit logical height,
 * and applies the result to any BoxCollider on the object. It reruns on every NGUI screen resize.
 */
using UnityEngine;

public class UIWidgetResizePortrait : MonoBehaviour {
	
	private UIWidget uiWidget;
	public int width = 480;
	public int height = 800;

	private float originWidth = 480f;
	void Awake () {
		uiWidget = GetComponent<UIWidget> ();
		if (uiWidget != null) {
			float curWidth = (float)Screen.width / (float)Screen.height * 800f;
			int uiWidgetWidth = Mathf.FloorToInt(curWidth * (width / originWidth));
			// Height scales by the same factor as width but is capped at the height field; for
			// example, on 1080×1920 with 480×800 fields, width becomes 450 and height 750.
			int uiWidgetHeight= Mathf.FloorToInt(curWidth * (height / originWidth));
			if(uiWidgetHeight > height){
				uiWidgetHeight = height;
			}
			if(uiWidgetWidth != uiWidget.width || uiWidgetHeight != uiWidget.height){
				uiWidget.width = uiWidgetWidth;
				uiWidget.height = uiWidgetHeight;
			}
			BoxCollider bcollider = GetComponent<BoxCollider>();
			if(bcollider != null) {
				bcollider.size = new Vector3(uiWidgetWidth,uiWidgetHeight,1f);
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
		// Calling Awake again recomputes both sizes from the current screen.
		Awake ();
		
	}
	
	void OnDestroy () {
		UICamera.onScreenResize -= ScreenSizeChanged;
	}
}
