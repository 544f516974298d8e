/*
 * In the editor, when the name list is empty, fills it with this object's skinned mesh bone names
 * in bone-index order, so entry i names bone i.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BoneSave : MonoBehaviour
{
    public List<string> list = new List<string>();

    void Start()
    {
        if (Application.isEditor)
        {
            if (list.Count == 0)
            {
                var skin = GetComponent<SkinnedMeshRenderer>();
                var btfs = skin.bones;
                for(int i = 0; i < btfs.Length; i++)
                {
                    list.Add(btfs[i].name);
                }
            }
        }
    }
}
