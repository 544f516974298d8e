// A stand-in for the Unity engine's audio, written from the game's calls: nothing is heard; a source counts
// as playing from Play until its clip's length has passed (in real time, as sound runs), or for ever when it loops.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;                       // seconds
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;
        float start;

        public void Play() { playing = clip != null; start = Time.realtimeSinceStartup; }

        public bool isPlaying
        {
            get
            {
                return playing && enabled && gameObject.activeInHierarchy
                    && (loop || Time.realtimeSinceStartup < start + clip.length);
            }
        }
    }
}
