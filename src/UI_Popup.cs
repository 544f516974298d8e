/*
 * Base for popups: showing one pushes its PopupHide onto the UIManager back-key stack, and hiding
 * it from a button pops that entry again.
 */
using UnityEngine;

public abstract class UI_Popup : UI_Base
{
	public virtual void PopupShow (GameObject button){
		MonoSingleton<UIManager>.Instance.PushBackListner (PopupHide);
	}

	public virtual void PopupHide (GameObject button){
		Debug.Log("dbg--UI_Popup--PopupHide:"+(button != null ? button.gameObject.name : "null"));
		// A null button means the back key called this, and UIManager already popped the entry
		// before calling it, so popping again here would remove the handler beneath it.
		if (button != null) {
            MonoSingleton<UIManager>.Instance.RemoveTopBackListner();
			
		}

	}
}
