// A stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UILabel, UISlider), written from the game's calls.
// Plain state holders: nothing is drawn. They need no Awake of their own (other objects drive them first).
using UnityEngine;

public class UIRect : MonoBehaviour
{
    float ownAlpha = 1f;

    public virtual float alpha { get { return ownAlpha; } set { ownAlpha = value; } }

    // The nearest UIRect on an ancestor object, looked up each time.
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect r = t.GetComponent<UIRect>();
                if (r != null) return r;
            }
            return null;
        }
    }

    // parent is never cached here, so there is nothing to refresh.
    public void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

    // No art here, so the size stays; the widget snaps to whole units at scale 1 (the sign of x and y kept).
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(s.x < 0f ? -1f : 1f, s.y < 0f ? -1f : 1f, 1f);
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
