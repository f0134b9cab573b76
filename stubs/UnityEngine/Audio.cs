// Stand-in for the Unity engine: audio. Nothing is heard: a source keeps its clip and settings,
// and plays for the clip's length (or until stopped, when it loops).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startTime;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop) return true;
                return clip != null && Time.time - startTime < clip.length;
            }
        }
        public void Play() { playing = true; paused = false; startTime = Time.time; }
        public void Play(ulong delay) => PlayDelayed(delay / 44100f); // the delay counts samples at 44.1 kHz
        public void PlayDelayed(float delay) { playing = true; paused = false; startTime = Time.time + delay; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() => paused = playing;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
