// A stand-in for NGUI's input side (UIEventListener, UICamera, UIRoot), written from the game's calls.
// Clicks come from the player as messages: OnClick(), OnPress(bool), OnDrag(Vector2).
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    public bool isNormalScale;   // the game's own addition; only stored

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
}

// Every enabled UICamera is in list. One of them calls onScreenResize when the screen size changes.
public class UICamera : MonoBehaviour
{
    public delegate void OnScreenResize();
    public static OnScreenResize onScreenResize;
    public static BetterList<UICamera> list = new BetterList<UICamera>();
    static int screenWidth, screenHeight;

    void Awake() { Join(); }
    void OnEnable() { Join(); }
    void OnDisable() { list.Remove(this); }
    void OnDestroy() { list.Remove(this); }
    void Join() { if (!list.Contains(this)) list.Add(this); }

    void Update()
    {
        if (list.size == 0 || list[0] != this) return;
        if (screenWidth == 0) { screenWidth = Screen.width; screenHeight = Screen.height; return; }
        if (screenWidth == Screen.width && screenHeight == Screen.height) return;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        if (onScreenResize != null) onScreenResize();
    }
}

// Every enabled UIRoot is in list.
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    public int activeHeight = 800;

    void Awake() { Join(); }
    void OnEnable() { Join(); }
    void OnDisable() { list.Remove(this); }
    void OnDestroy() { list.Remove(this); }
    void Join() { if (!list.Contains(this)) list.Add(this); }
}
