/*
 * Plays or stops a set of particle systems together, children included, and can play them all when
 * the object is enabled.
 */
using UnityEngine;

public class MGParticleGroup : MonoBehaviour
{
    public bool playOnEnable;
    public ParticleSystem[] pss;

    public void Play()
    {
        foreach (ParticleSystem ps in pss)
        {
            ps.Play(true);
        }
    }

    public void Stop()
    {
        foreach (ParticleSystem ps in pss)
        {
            ps.Stop(true);
        }
    }

    void OnEnable()
    {
        if (playOnEnable)
        {
            Play();
        }
    }
}
