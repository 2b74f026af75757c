/*
 * Collects every ParticleSystem on this object and its children in Awake, and Play and Stop start
 * or stop that cached set together.
 */
using UnityEngine;

public class FireEffect : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    void Awake()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    public void Play()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Play();
        }
    }

    public void Stop()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Stop();
        }
    }
}
