/*
 * Enums for tween play direction, for enabling or disabling a tweener around playback, and for the
 * input event that fires a button action.
 */
namespace AnimationOrTween
{
    /// <summary>
    /// Direction that the tween should play.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// The signs encode direction: -1 reverse, 1 forward, and 0 for toggle.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Whether the tweener should be enabled based on its play direction.
    /// </summary>

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    /// <summary>
    /// Whether the tweener should be disabled based on play direction.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Values mirror Direction's signs: -1 goes with reverse and 1 with forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    #region 惊险跳交互按钮客户端添加逻辑
    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// No explicit values, so members count from 0 in declaration order, e.g. OnDoubleClick is
        /// 10 and OnSelect is 11. Inserting or reordering members shifts the values stored in
        /// serialized fields.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick, // 扩展
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
    #endregion
}
