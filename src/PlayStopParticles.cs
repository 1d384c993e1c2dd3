/*
 * Wraps one assigned ParticleSystem so other objects or events can play it, or stop and clear it.
 */
using UnityEngine;

public class PlayStopParticles : MonoBehaviour
{
    public ParticleSystem m_Particles = default;

    public void Play()
    {
        m_Particles.Play();
    }

    public void Stop()
    {
        m_Particles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }
}
