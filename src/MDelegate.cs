/*
 * Shared callback signatures and enums used across the game's scripts.
 */
using UnityEngine;

public delegate void Void_None_Delegate();

public delegate void Void_Bool_Delegate(bool value);

public delegate void Void_Int_Delegate(int value);

public delegate void Void_Float_Delegate(float value);

public delegate void Void_GameObject_Delegate(GameObject target);

/// <summary>
/// Despite its name, it takes no arguments, the same shape as Void_None_Delegate.
/// </summary>
public delegate void Void_Vector_Delegate();

/// <summary>
/// EularEvaluation is declared further down; C# allows this forward reference.
/// </summary>
public delegate void Void_EularDetection_Delegate(EularEvaluation eular);

#region BuyPackage

public delegate void OnPurcasePackageSuccess(string skuId);

#endregion

// 欧拉得分
public enum EularEvaluation
{
    None    = -1,
    Normal  = 0,
    Great   = 1,
    Perfect = 2,
}

// 画质
public enum Quality
{
    Worst   = 0,
    /// <summary>
    /// Steps of 100 keep the values ordered for comparison, but they aren't contiguous indices.
    /// </summary>
    Low     = 100,
    Medium  = 200,
    High    = 300,
}



public delegate void OnFullSCreenExitClosedListener();
