using System.Reflection;
using UnityEngine;

public class UiClick : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public UIManager.UIType gate;

    void OnClick()
    {
        if (target == null || (gate != UIManager.UIType.None && (UIManager.curUIType & gate) == 0)) return;
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }
}

public static partial class UiScene
{
    static GameObject Back(GameObject parent, string name, bool clickable)
    {
        UISprite s = Sprite(parent, name, 0, 0, "black", 480, 800);
        s.alpha = 0f;
        if (clickable) Build.UiCollider(s.gameObject, 480, 800);
        return s.gameObject;
    }

    static GameObject Board(GameObject parent, out TweenScale scale)
    {
        GameObject board = Sprite(parent, "Board", 0, 0, "board", 400, 420).gameObject;
        scale = Scale(board, 0.1f, 1f, 0.3f);
        board.transform.localScale = scale.from;
        return board;
    }

    static GameObject Go(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Build.Go(name, parent).At(x, y).Layer(Build.UiLayer);
    }

    static T W<T>(GameObject parent, string name, float x, float y, int w, int h) where T : UIWidget
    {
        T c = Go(name, parent, x, y).AddComponent<T>();
        c.width = w;
        c.height = h;
        return c;
    }

    static UISprite Sprite(GameObject parent, string name, float x, float y, string sprite, int w, int h)
    {
        UISprite s = W<UISprite>(parent, name, x, y, w, h);
        s.spriteName = sprite;
        return s;
    }

    static UILabel Label(GameObject parent, string name, float x, float y, string text = "")
    {
        UILabel l = W<UILabel>(parent, name, x, y, 160, 30);
        l.text = text;
        return l;
    }

    static UISlider Slider(GameObject parent, string name, float x, float y)
    {
        UISlider s = Go(name, parent, x, y).AddComponent<UISlider>();
        s.value = 0f;
        return s;
    }

    static GameObject Btn(string name, GameObject parent, float x, float y, int w, int h, string sprite)
    {
        GameObject b = Sprite(parent, name, x, y, sprite, w, h).gameObject;
        Build.UiCollider(b, w, h);
        return b;
    }

    static GameObject Rect(string name, GameObject parent, float x, float y, int w, int h)
    {
        GameObject b = W<UIWidget>(parent, name, x, y, w, h).gameObject;
        Build.UiCollider(b, w, h);
        return b;
    }

    static void Wire(GameObject button, MonoBehaviour target, string method, UIManager.UIType gate)
    {
        UiClick c = button.AddComponent<UiClick>();
        c.target = target;
        c.method = method;
        c.gate = gate;
    }

    static T Tween<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.AddComponent<T>();
        t.duration = duration;
        t.enabled = false;
        return t;
    }

    static TweenPosition Move(GameObject go, float fx, float fy, float tx, float ty, float duration)
    {
        TweenPosition t = Tween<TweenPosition>(go, duration);
        t.from = new Vector3(fx, fy, 0);
        t.to = new Vector3(tx, ty, 0);
        go.transform.localPosition = t.from;
        return t;
    }

    static TweenAlpha Fade(GameObject go, float from, float to, float duration)
    {
        TweenAlpha t = Tween<TweenAlpha>(go, duration);
        t.from = from;
        t.to = to;
        return t;
    }

    static TweenScale Scale(GameObject go, float from, float to, float duration)
    {
        TweenScale t = Tween<TweenScale>(go, duration);
        t.from = Vector3.one * from;
        t.to = Vector3.one * to;
        return t;
    }
}
