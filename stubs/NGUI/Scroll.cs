// A stand-in for NGUI's UIScrollView, UIDragScrollView and UIGrid, written from the game's calls.
// No clipping or bounds: a scroll view is its transform, moved from the place it had when first used.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    bool homeSet;
    Vector3 home;

    void Awake() { Home(); }
    void Home() { if (!homeSet) { homeSet = true; home = transform.localPosition; } }

    public void ResetPosition() { Home(); transform.localPosition = home; }

    public void MoveRelative(Vector3 relative) { Home(); transform.localPosition = transform.localPosition + relative; }
}

// Drags its scroll view (the nearest one above if not set) up and down while pressed; the game's lists are vertical.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    bool pressed;

    public void OnPress(bool isPressed) { pressed = isPressed; }

    public void OnDrag(Vector2 delta)
    {
        if (!pressed) return;
        if (scrollView == null)
            for (Transform t = transform; t != null && scrollView == null; t = t.parent) scrollView = t.GetComponent<UIScrollView>();
        if (scrollView != null) scrollView.MoveRelative(new Vector3(0f, delta.y, 0f));
    }
}

// Reposition lays the active children out in child order: Horizontal fills rows left to right, Vertical fills
// columns top to bottom, maxPerLine cells to a line (0: one line).
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, 0f - cellHeight * line, z)
                : new Vector3(cellWidth * line, 0f - cellHeight * along, z);
            i++;
        }
    }
}
