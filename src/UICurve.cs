/*
 * Shares animation curves through a lazily loaded, statically cached component taken from the
 * Resources prefab "UICurve".
 */
using UnityEngine;

public class UICurve : MonoBehaviour {
	public AnimationCurve scalePopup;
	public AnimationCurve uppperMenu;
	public AnimationCurve swingCurve;

	private static UICurve instance;
	public static UICurve GetCurve {
		get {
			if (instance == null) {
				// The prefab asset is loaded once and its component is cached; it is not
				// instantiated into the scene.
				instance = (Resources.Load ("UICurve") as GameObject).GetComponent<UICurve> ();
			}
			return instance;
		}
	}

}
