// Stand-in for the Unity engine's Application and AsyncOperation, written from the game's calls.
// Quit asks the player to end after the frame; LoadLevelAsync loads a registered scene a few frames later.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static void Quit() => Engine.QuitRequested = true;

        // progress rises to 1 over 100 frames; a few frames later the scene loads and isDone turns true.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation();
            Engine.LoadAsync(index, op);
            return op;
        }
    }
}
