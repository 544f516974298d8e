// Stand-in for the game's Android side: the Java class com.unity3d.player.UnityPlayer, which holds
// the current activity (handed back into ILBridge calls) and sends messages to the game's objects.
namespace AndroidSide
{
    [UnityEngine.JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();

        // Delivered at the start of the next frame, to the object found by name.
        public static void UnitySendMessage(string obj, string method, string arg)
        {
            ILBridge.Log("UnitySendMessage", obj, method, arg);
            UnityEngine.Engine.Post(() => UnityEngine.GameObject.Find(obj)?.SendMessage(method, arg));
        }
    }

    public sealed class Activity
    {
        public override string ToString() { return "UnityPlayerActivity"; }
    }
}
