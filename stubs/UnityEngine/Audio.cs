// Stand-ins for Unity's audio: a clip is a name and a length (silent), a source plays for its
// clip's length on the simulated clock, and the listener holds the master volume.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// A silent placeholder clip of the given name and length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        float startedAt = -1f;

        public bool isPlaying
        {
            get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length / System.Math.Max(pitch, 0.01f)); }
        }

        public float time { get { return isPlaying ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }

        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
