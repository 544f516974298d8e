// Stand-in for the Unity engine's Resources and TextAsset, written from the game's calls: objects the
// player registers under a path, else a text file <app folder>/Resources/<path>.txt, else null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static void Register(string path, Object obj) => registered[path] = obj;

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static void UnloadUnusedAssets() { }
    }
}
