/*
 * Base for UI screens: Awake runs the subclass's Init, and ResetUI is an optional reset hook that
 * does nothing by default.
 */
using UnityEngine;

public abstract class UI_Base : MonoBehaviour
{
    // UIのタイプ
    public abstract UIManager.UIType uiType { get; }
    // Start()の代わり
    protected virtual void Awake()
    {
        Init();
    }
    // 初期化処理
    protected abstract void Init();
    // UIの状態を初期化(プールする際はちゃんとリセットかけること)
    public virtual void ResetUI() { }
}
