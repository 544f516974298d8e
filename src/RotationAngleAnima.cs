/*
 * Swings the object's rotation between -MaxAngle and +MaxAngle on the chosen axes, using the same
 * 0-1 factor stepping as the position animator. Each Update adds Speed times frame time, then
 * wraps the factor (Loop), reflects it with a Speed sign flip (PingPong) or stops at 1 (Once). No
 * start rotation is stored, so the angles are absolute.
 */
using UnityEngine;

public class RotationAngleAnima : MonoBehaviour {

    public enum Style
    {
        Once = 0,
        Loop = 1,
        PingPong = 2,
    }

    public Style mCurStyle;
    private Transform mTrans;
    public bool IsX;
    public bool IsY;
    public bool IsZ;
    public float Speed;
    public float MaxAngle;
    private float mFactor;
    public bool StartAnimation;

    private float valueangle;


    void Awake()
    {
        if (mTrans == null)
        {
            mTrans = transform;
        }
        mFactor = 0f;
        StartAnimation = true;
    }

    public void Update()
    {
        if (!StartAnimation)
        {
            return;
        }
        mFactor += Speed * Time.deltaTime;
        if (mCurStyle == Style.Loop)
        {
            if (Speed < 0)
            {
                Speed = -Speed;
            }
            if (mFactor > 1f)
            {
                // Keeps only the fraction, so 1.3 becomes 0.3 and the swing restarts near
                // -MaxAngle.
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (mCurStyle == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                Speed = -Speed;
            }
            else if (mFactor < 0)
            {
                mFactor = -mFactor;
                Speed = -Speed;
            }
        }
        else
        {
            if (Speed < 0)
            {
                Speed = -Speed;
            }
            if (mFactor >= 1f)
            {
                mFactor = 0;
                StartAnimation = false;
            }
        }
        // A factor of 0 gives -MaxAngle, 0.5 gives 0 and 1 gives MaxAngle; Lerp clamps the factor
        // to 0-1.
        valueangle = Mathf.Lerp(-MaxAngle, MaxAngle, mFactor);
        if (IsX)
        {
            // The other axes keep their current local Euler values, so when several axes are
            // enabled, these successive writes combine.
            mTrans.rotation = Quaternion.Euler(new Vector3(valueangle, mTrans.localEulerAngles.y, mTrans.localEulerAngles.z));
        }
        if (IsY)
        {
            mTrans.rotation = Quaternion.Euler(new Vector3(mTrans.localEulerAngles.x, valueangle, mTrans.localEulerAngles.z));
        }
        if (IsZ)
        {
            mTrans.rotation = Quaternion.Euler(new Vector3(mTrans.localEulerAngles.x, mTrans.localEulerAngles.y, valueangle));
        }
    }

}
