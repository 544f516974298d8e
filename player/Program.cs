// The player: does the engine's part. Registers the scenes and prefabs, loads scene 0, then runs frames and
// reads commands from standard input, one a line. End of input quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const float FrameTime = 0.02f;                  // one frame of unscaled time

    public static int Main(string[] args)
    {
        string prefs = "PlayerPrefs.txt";
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
        Start(prefs);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Run(line)) return 0;
        Engine.Quit();
        return 0;
    }

    // Everything before the first command: prefs file, scenes, prefabs, collision matrix, scene 0.
    public static void Start(string prefsFile)
    {
        PlayerPrefs.FilePath = prefsFile;
        Engine.RegisterScene(0, World.BuildLoadingScene);
        Engine.RegisterScene(1, World.BuildGameScene);
        World.RegisterPrefabs();
        UiScene.RegisterPrefabs();
        World.SetCollisionMatrix();
        Engine.LoadScene(0);
    }

    // Runs one command line; false once the game has quit.
    public static bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return true;
        Console.WriteLine("> " + line);
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "wait":
                int frames = (int)Math.Round(Num(w, 1, 1f) / FrameTime);
                for (int i = 0; i < frames; i++)
                    if (!Frame()) return false;
                return true;
            case "tap":
                Engine.SetTouch(new Vector3(Num(w, 1, 240f), Num(w, 2, 400f), 0f));
                return Frame();
            case "click":
                Click(rest);
                return Frame();
            case "back":
                Engine.SetKeyDown(KeyCode.Escape);
                return Frame();
            case "focus":
                Engine.Broadcast("OnApplicationFocus", rest != "off");
                return Frame();
            case "send":
                Send(w);
                return Frame();
            case "print":
                Console.WriteLine(Describe(rest));
                return true;
            case "quit":
                Application.Quit();
                return Frame();
            default:
                Console.WriteLine("unknown command: " + w[0]);
                return true;
        }
    }

    // One frame; when the game asked to quit, quits (OnApplicationQuit, prefs saved) and says so.
    static bool Frame()
    {
        Engine.Frame();
        if (!Engine.QuitRequested) return true;
        Engine.Quit();
        return false;
    }

    // Argument i as a number; the default when it is missing or not a number.
    static float Num(string[] w, int i, float def) =>
        w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : def;

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Collider col = go != null ? go.GetComponent<Collider>() : null;
        if (go == null || !go.activeInHierarchy || (col != null && !col.enabled))
            Console.WriteLine("not clickable: " + path);
        else
            go.SendMessage("OnClick");
    }

    // send OBJECT METHOD [ARG]: as the Android side's UnitySendMessage.
    static void Send(string[] w)
    {
        if (w.Length < 3) { Console.WriteLine("usage: send OBJECT METHOD [ARG]"); return; }
        GameObject go = GameObject.Find(w[1]);
        if (go == null) { Console.WriteLine("not found: " + w[1]); return; }
        go.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : "");
    }

    // An object by path from a root, inactive ones included (GameObject.Find sees active objects only).
    public static GameObject Resolve(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found != null) return found;
        string[] parts = path.Trim('/').Split('/');
        foreach (GameObject go in Engine.SceneObjects)
        {
            if (go.transform.parent != null || go.name != parts[0]) continue;
            Transform t = go.transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Transform Child(Transform t, string name)
    {
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).name == name) return t.GetChild(i);
        return null;
    }

    public static string Describe(string path)
    {
        GameObject go = Resolve(path);
        if (go == null) return path + ": not found";
        Transform t = go.transform;
        string s = path + ": active=" + (go.activeInHierarchy ? "yes" : "no")
                 + " pos=" + V(t.localPosition) + " euler=" + V(t.localEulerAngles) + " scale=" + V(t.localScale);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) s += " text=\"" + label.text + "\"";
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null) s += " sprite=" + sprite.spriteName;
        UIRect widget = go.GetComponent<UIRect>();
        if (widget != null) s += " alpha=" + F(widget.alpha) + (widget.enabled ? "" : " enabled=no");
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null) s += " value=" + F(slider.value);
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null) s += " volume=" + F(audio.volume);
        Camera cam = go.GetComponent<Camera>();
        if (cam != null) s += " rect=(" + F(cam.rect.x) + ", " + F(cam.rect.y) + ", " + F(cam.rect.width) + ", " + F(cam.rect.height) + ") size=" + F(cam.orthographicSize);
        return s;
    }

    static string F(float f) => (Math.Abs(f) < 0.0005f ? 0f : f).ToString("0.###", CultureInfo.InvariantCulture);
    static string V(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
}
