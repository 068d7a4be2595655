// Stand-in for UnityEngine.AudioSource, AudioClip and AudioRolloffMode (Unity engine): no sound is made; a source keeps its
// settings, and plays from Play until Stop or Pause, or until a non-looping clip's length has passed (a blank clip, of
// length 0, plays in the frame of Play only).
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float started;
        bool playing, paused;
        public AudioClip clip;
        public float volume = 1, spread, dopplerLevel = 1, minDistance = 1, maxDistance = 500;
        public bool loop, mute;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || Time.time - started <= clip.length); }
        }

        public void Play() { playing = clip != null; paused = false; started = Time.time; }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = true; }
        /// <summary>Plays a clip over whatever is playing; it leaves the source's own state as it is.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }
}
