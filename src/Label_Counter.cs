/*
 * Animates a UILabel counting from its shown value to a target over a set time, formatting large
 * numbers with a k suffix. The label swells while counting and shrinks back afterwards. Two Timers
 * drive it, one for the count and one for an optional delay, and both advance only through
 * LabelCounterUpdate, which the owner must call every frame.
 */
using UnityEngine;

public class Label_Counter  {
	
	public UILabel label;
	private Timer timer;
	private Timer DelayTimer;
	//-------------for animation-------------
	float CHANGE_TIME = 1.0f;
	const float  BIGGER_NORMALIZED_TIME = 0.2f;
	const float  STAY_NORMALIZED_TIME = 0.8f;
	const float  SMALLER_NORMALIZED_TIME = 1.0f;
	
	private string format;
	private bool isFormat;
	
	private long curCount;
	private long targetCount;
	private long goldValueToInt;
	
	private float curTime;
	const int MIN_NUM_CHANGE_K = 1000000;

	private float bigger_ratio = 0.1f;

	private bool isChangingValue;
	private bool isDelayChanging;


	/// <summary>
	/// The count timer reports elapsed time to UpdateGoldWithTime and ends in UpdateGoldFinished;
	/// the delay timer only fires DelayUpdateGold when it runs out.
	/// </summary>
	public Label_Counter (UILabel label) {
		this.label = label;
		timer = new Timer ();
		timer.OnTimeChange = UpdateGoldWithTime;
		timer.OnTimeUp = UpdateGoldFinished;

		DelayTimer = new Timer ();
		DelayTimer.OnTimeUp = DelayUpdateGold;

	}

	void UpdateGoldWithTime (float curTime) {
		// Mathf.Lerp clamps the fraction to 0..1; for example, from 100 to 200 at 0.25 s of 1 s,
		// the label shows 125.
		goldValueToInt = (long)Mathf.Lerp (curCount, targetCount, CHANGE_TIME > 0 ? curTime / CHANGE_TIME : 1);
		if (isFormat) {
			label.text = string.Format (format, ChangeNumToString(goldValueToInt));
		}
		else {
			label.text = ChangeNumToString(goldValueToInt);
		}

		//---------------曲线缩放------------
		float t = curTime / CHANGE_TIME;
		// With bigger_ratio 0.1, the scale grows to 1.05 at t=0.1, holds at 1.1 from t=0.2 to
		// t=0.8, and falls back to 1.05 at t=0.9.
		if(t<BIGGER_NORMALIZED_TIME){
			label.transform.localScale = Vector3.one*(1+t/BIGGER_NORMALIZED_TIME*bigger_ratio);
		}else if(t<STAY_NORMALIZED_TIME){
			label.transform.localScale = Vector3.one*(1+bigger_ratio);
		}else{   
			label.transform.localScale = Vector3.one*(1+(SMALLER_NORMALIZED_TIME-t)/(SMALLER_NORMALIZED_TIME-STAY_NORMALIZED_TIME)*bigger_ratio);
		}

	}

	void UpdateGoldFinished () {
		// The final call forces the exact target value, and the scale is then reset to exactly 1
		// instead of whatever the last frame left.
		UpdateGoldWithTime (CHANGE_TIME);
		isChangingValue = false;
		label.transform.localScale = Vector3.one;
	}
	
	public void StartDelayUpdate (float delaytime) {
		isDelayChanging = true;
		DelayTimer.SetTimerStart (delaytime, true);
	}

	void DelayUpdateGold () {
		isDelayChanging = false;
		// The gold total is read when the delay ends, not when it starts, so any gold changes
		// during the delay are included.
		SetLabelChangeEffect (PlayerPrefsManager.Gold, 1.0f);
	}

	public void SetLabelChangeEffect (long target, float time) {
		// Starting from the last value shown lets a new target take over mid-animation without a
		// jump.
		curCount = goldValueToInt;
		targetCount = target;
		CHANGE_TIME = time;
		timer.SetTimerStart (time, true);
		isChangingValue = true;
	}

	public void SetBiggerRatio (float ratio) {
		bigger_ratio = ratio;
	}

	/// <summary>
	/// Time passes only for the timers whose flags are set, so an idle counter costs nothing.
	/// </summary>
	public void LabelCounterUpdate () {
		if (isChangingValue) {
			timer.TimerUpdate (Time.deltaTime);
		}
		if(isDelayChanging){
			DelayTimer.TimerUpdate (Time.deltaTime);
		}
	}

	public void SetStringFormat (string format) {
		isFormat = true;
		this.format = format;
	}

	public void SetValueDirectly (long targetValue) {
		curCount = targetValue;
		goldValueToInt = targetValue;
		if (isFormat) {
			label.text = string.Format (format, ChangeNumToString(goldValueToInt));
		}
		else {
			label.text = ChangeNumToString(goldValueToInt);
		}
	}

	public static string ChangeNumToString (long num) {
		// For example, 999999 prints as is, and 2500000 prints as "2500k" (integer division drops
		// the remainder).
		if (num < MIN_NUM_CHANGE_K) {
			return num.ToString ();
		}
		else {
			return (num / 1000).ToString () + "k";
		}
	}
}
