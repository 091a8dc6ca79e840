// Part of the stand-in for the Unity engine: audio sources, clips and the listener, silent holders of their state.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private int playFrame = -1;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        // Nothing is heard: a looping source plays until stopped, another only in the frame it was started.
        public bool isPlaying
        {
            get { return playing && (loop || playFrame == Engine.frameCount); }
        }

        public void Play()
        {
            playing = true;
            playFrame = Engine.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
