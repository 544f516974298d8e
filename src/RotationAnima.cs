/*
 * Spins the object continuously at Speed degrees per second about each enabled axis, in world or
 * local space.
 */
using UnityEngine;

public class RotationAnima : MonoBehaviour {

    private Transform mTrans;
    public bool IsX;
    public bool IsY;
    public bool IsZ;
    public float Speed;
    public bool IsWorldSpace;

    private Space RotSpace = Space.Self;

    void Awake()
    {
        if (mTrans == null)
        {
            mTrans = transform;
        }
        // The space is chosen only here, so changing IsWorldSpace after Awake has no effect.
        if (IsWorldSpace)
        {
            RotSpace = Space.World;
        }
        else
        {
            RotSpace = Space.Self;
        }
    }

    public void Update()
    {
        if (IsX)
        {
            // Scaling by frame time keeps the spin rate independent of frame rate.
            mTrans.Rotate(Vector3.right, Speed * Time.deltaTime,RotSpace);
        }
        if (IsY) 
        {
            mTrans.Rotate(Vector3.up, Speed * Time.deltaTime,RotSpace);
        }
        if (IsZ) 
        {
            mTrans.Rotate(Vector3.forward, Speed * Time.deltaTime,RotSpace);
        }  
    }
}
