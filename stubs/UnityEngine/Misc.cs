// Stand-in for the Unity engine's Debug, Screen, SystemInfo and script attributes, written from the
// game's calls. Debug writes one line per message on standard output.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message) =>
            Console.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    public static class Screen
    {
        public static int width => 480;
        public static int height => 800;
    }

    public static class SystemInfo
    {
        // This machine's memory in MB (/proc/meminfo, else what the runtime sees).
        public static int systemMemorySize
        {
            get
            {
                try
                {
                    foreach (string line in File.ReadLines("/proc/meminfo"))
                        if (line.StartsWith("MemTotal:"))
                            return (int)(long.Parse(line.Substring(9).Trim().Split(' ')[0]) / 1024);
                }
                catch (Exception) { }
                return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
            }
        }
        public static int graphicsMemorySize => 0;   // no GPU here
        public static string deviceModel
        {
            get
            {
                try { string s = File.ReadAllText("/sys/class/dmi/id/product_name").Trim(); if (s.Length > 0) return s; }
                catch (Exception) { }
                return "PC";
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    // Honoured by AddComponent: the required components are added first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }
}
