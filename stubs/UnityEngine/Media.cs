// Stand-in for Unity's rendering, sound and effects: nothing is drawn or heard. Renderers hold
// their sprite and colour, an AudioSource plays for half a second of game time, an Animator takes
// triggers, and a ParticleSystem's particles die out over a second after Play.
using System;

namespace UnityEngine
{
    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class AudioSource : Behaviour
    {
        const float Length = 0.5f;
        float startsAt = float.NegativeInfinity;

        public float pitch { get; set; } = 1f;
        public bool isPlaying { get { return Time.time >= startsAt && Time.time < startsAt + Length; } }

        public void Play() { startsAt = Time.time; }

        public void PlayDelayed(float delay) { startsAt = Time.time + delay; }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public class MainModule
        {
            public int maxParticles { get; set; } = 20;
        }

        public struct Particle { }

        const float Lifetime = 1f;
        float playedAt = float.NegativeInfinity;

        public MainModule main { get; } = new MainModule();

        public void Play() { playedAt = Time.time; }

        /// <summary>Particle i of n lives (i + 1) / n of the lifetime after Play.</summary>
        public int GetParticles(Particle[] particles)
        {
            float age = Time.time - playedAt;
            int alive = 0;
            for (int i = 0; i < main.maxParticles; i++) if (age < Lifetime * (i + 1) / main.maxParticles) alive++;
            return Math.Min(alive, particles.Length);
        }
    }
}
