// Part of the stand-in for the Unity engine: particle systems (the old API the scripts use), emitting nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool playing;

        public float playbackSpeed { get; set; } = 1f;

        public bool loop { get; set; } = true;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float startSize { get; set; } = 1f;

        public float emissionRate { get; set; } = 10f;

        public void Play()
        {
            Play(true);
        }

        /// <summary>
        /// Only a flag is set here. Unlike Unity, no particles are emitted or simulated, so speed,
        /// size, color and rate have no visible effect.
        /// </summary>
        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren) ForChildren(p => p.playing = true);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) ForChildren(p => p.playing = false);
        }

        /// <summary>
        /// Unlike Unity, whose Pause also pauses child systems by default and keeps a paused system
        /// distinct from a stopped one, this clears only this system's flag.
        /// </summary>
        public void Pause()
        {
            playing = false;
        }

        private void ForChildren(System.Action<ParticleSystem> act)
        {
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) act(p);
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
    }
}
