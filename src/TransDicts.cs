/*
 * Awake in the editor with an empty list collects every Transform under this object, including
 * inactive ones and the object itself. Otherwise it builds a name-to-Transform lookup from that
 * list once.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TransDicts : MonoBehaviour
{
    public List<Transform> boneList = new List<Transform>();
    public Dictionary<string, Transform> TransDict = new Dictionary<string, Transform>();
    void Awake()
    {
        if (Application.isEditor && boneList.Count == 0)
        {
            var bones = transform.gameObject.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < bones.Length; i++)
            {
                boneList.Add(bones[i]);
            }
        }
        else
        {
            if (TransDict.Count == 0)
            {
                for (int i = 0; i < boneList.Count; i++)
                {
                    // Two bones with the same name make Add throw.
                    TransDict.Add(boneList[i].name, boneList[i]);
                }
            }
        }
    }
}
