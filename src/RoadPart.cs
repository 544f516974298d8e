/*
 * Keeps the CheckOnCollision components under one road piece, so that reset can re-enable them all
 * when RoadManager recycles or resets the piece.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RoadPart : MonoBehaviour
{
    public System.Collections.Generic.List<CheckOnCollision> CheckOnCollisionList = new System.Collections.Generic.List<CheckOnCollision>();

    private void Awake()
    {
        // Runs in the editor too, and fills the list from all children, inactive ones included,
        // only while it is empty.
        if (Application.isEditor && CheckOnCollisionList.Count == 0)
        {
            var children = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (var child in children)
            {
                var check = child.GetComponent<CheckOnCollision>();
                if (check != null)
                {
                    CheckOnCollisionList.Add(check);
                }
            }
        }
    }

    public void reset()
    {
        for (int i = 0; i < CheckOnCollisionList.Count; i++)
        {
            CheckOnCollisionList[i].SetEnable();
        }
    }
}
