/*
 * Plays a firework sound whenever the attached particle system's live particle count changes
 * between frames. It uses the first AudioSource in AudioSources that is not already playing, at a
 * random pitch.
 */
using UnityEngine;

public class FireworkSound : MonoBehaviour
{
    private ParticleSystem m_System;
    private ParticleSystem.Particle[] m_Particles;
    private int particlesLastFrame;

    public AudioSource[] AudioSources;


	//Unity functions
	//****************************************************

	private void Start()
    {
        m_System = GetComponent<ParticleSystem>();
        // The buffer is sized to maxParticles so GetParticles can return every live particle.
        m_Particles = new ParticleSystem.Particle[m_System.main.maxParticles];
    }


    private void LateUpdate()
    {
        int particlesAlive = m_System.GetParticles(m_Particles);

        if (particlesLastFrame != particlesAlive)
        {
            for (int i = 0; i < AudioSources.Length; i++)
            {
                if (AudioSources[i].isPlaying == false)
                {
                    // A pitch between 0.8 and 1.2 varies repeated sounds; if every source is busy,
                    // no sound plays that frame.
                    AudioSources[i].pitch = Random.Range(0.8f, 1.2f);
                    AudioSources[i].Play();
                    break;
                }
            }
        }
        particlesLastFrame = particlesAlive;
    }


	//Unity functions
	//****************************************************
	
}
