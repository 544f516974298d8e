/*
 * Moves the object's local position back and forth along the chosen axes. Awake records the start
 * position. Each Update adds Speed times frame time to a 0-1 factor, wraps or reflects it
 * according to the style, and offsets each enabled axis from that start position.
 */
using UnityEngine;

public class PosAnima : MonoBehaviour {
	
	public enum Style
	{
		Once       = 0,
		Loop         = 1,
		PingPong     = 2,
	}
	
	public Style  mCurStyle;    
	private Transform mTrans;
	public bool  IsX;
	public bool  IsY;
	public bool  IsZ;
    public float Speed;		
	public float Maxoffset;	
	private float mFactor;
	public bool StartAnimation;

	private float valueoffset;
	private Vector3 StartPos;

	void Awake ()
	{
		if(mTrans == null)
		{
			mTrans = transform;
		}
		mFactor = 0f;
		StartAnimation = true;

		StartPos = mTrans.localPosition;
	}
	
	public void Update ()
	{
		if(!StartAnimation)
		{
			return;
		}
		mFactor += Speed * Time.deltaTime;
		if (mCurStyle == Style.Loop)
		{
			if(Speed <0)
			{
				Speed = -Speed;
			}
			if(mFactor > 1f)
			{
                mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (mCurStyle == Style.PingPong)
		{
			if(mFactor > 1f)
			{
				// Reflects the overshoot, so 1.2 becomes 0.8, and Speed flips sign so the factor
				// heads back down.
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				Speed = -Speed;
			}
			else if(mFactor <0)
			{
				mFactor = -mFactor;
				Speed = -Speed;
			}
		}
		else
		{
			if(Speed <0)
			{
				Speed = -Speed;
			}
			if(mFactor >= 1f)
			{
				// Resetting the factor to 0 puts the object back at its start position on this
				// last frame; setting StartAnimation true again replays the motion.
				mFactor = 0;
				StartAnimation = false;
			}
		}
		valueoffset = Mathf.Lerp(0f, Maxoffset, mFactor);
		if (IsX)
		{
			mTrans.localPosition = (new Vector3(StartPos.x + valueoffset, mTrans.localPosition.y, mTrans.localPosition.z));
		}
		if (IsY)
		{
			mTrans.localPosition = (new Vector3(mTrans.localPosition.x, StartPos.y + valueoffset, mTrans.localPosition.z));
		}
		if (IsZ)
		{
			mTrans.localPosition = (new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, StartPos.z + valueoffset));

		}
	}


}
