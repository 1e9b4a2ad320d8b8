// A stand-in for the Unity engine: sound and light components. Nothing is heard or seen; they keep
// the state that the game sets.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;

        private bool playing;

        public bool isPlaying { get { return playing; } }

        /// <summary>
        /// A source on an inactive object does not play, as in Unity.
        /// </summary>
        public void Play() { playing = gameObject.activeInHierarchy; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }
}
