/*
 * Places a marker with the best distance label at the saved best-distance world position. While
 * shown, it lowers the marker each frame by an amount that grows with its camera depth.
 */
using UnityEngine;

public class BestFlagObj : MonoBehaviour {
	private Transform m_tra;
	public UILabel disLabel;
	private Vector3 vPos;
	private Vector3 OPos;
	private Camera MainCam;
	private bool isShow;
	
	void Awake () {
		if (m_tra == null) {
			m_tra = transform;
		}
		MainCam = Camera.main;
	}

	public void ShowBest () { 
		NGUITools.SetActive(this.gameObject,true);
		disLabel.text = PlayerPrefsManager.MaxDistance.ToString () + "m";
		// The marker sits 0.5 units above the stored position, and that raised point becomes the
		// fixed origin that UpdatePos offsets from.
		m_tra.position = PlayerPrefsManager.GetMaxDistancePos() + Vector3.up*0.5f;
		OPos = m_tra.position;

		isShow = true;
	}
	public void HideBest () {
		isShow = false;
		NGUITools.SetActive(this.gameObject,false);
	}

	public void UpdatePos (float EularRatio) {
		if(!isShow){
			return;
		}
		
		vPos = MainCam.WorldToScreenPoint(OPos);
		// The drop is (depth/58)² × EularRatio; for example, depth 58 with ratio 1 lowers the
		// marker by 1 unit.
		float vz = vPos.z/58f;
		m_tra.position = OPos - Vector3.up*vz*vz*EularRatio;
	}

}
