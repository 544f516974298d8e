/*
 * Holds one character's data row and turns its '#'-separated IconPos text into a Vector3, dividing
 * each integer by 100.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色数据
/// </summary>
public class CharacterData
{
    public string ID;
    public string Name;
    public string Desc;
    public int Target;
    public int RewardID;
    public string Icon;
    public string IconPos;
    private int[] mIconPos;

    public Vector3 GetIconPos()
    {
        // The parse runs only once and the result is cached, so later changes to IconPos are not
        // seen.
        if (!string.IsNullOrEmpty(IconPos) && mIconPos == null)
        {
            string[] posSplitArr = IconPos.Split(new char[] { '#' });
            mIconPos = new int[posSplitArr.Length];
            for (int i = 0; i < posSplitArr.Length; i++)
            {
                mIconPos[i] = int.Parse(posSplitArr[i]);
            }
        }
        // For example, "150#-20#0" becomes (1.5, -0.2, 0).
        return new Vector3(mIconPos[0] / 100.0f, mIconPos[1] / 100.0f, mIconPos[2] / 100.0f);
    }
}
