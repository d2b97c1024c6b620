/*
 * Gathers every particle system under this object so callers can start or stop the flame as one
 * unit, and hand the effect back to the effect manager when done.
 */
using UnityEngine;

public class FlameEffect : MonoBehaviour {
    private ParticleSystem[] particles;

    private EffectManager em;

    private void Awake()
    {
        // Collected once in Awake, so particle systems added under this object later are neither
        // played nor stopped.
        particles = GetComponentsInChildren<ParticleSystem>();
        em = GameTool.getEffectManager();
    }

    void Update()
    {
    }

    public void open()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            // Skips entries whose particle system has since been destroyed.
            if (particles[i])
            {
                particles[i].Play();
            }
        }
    }

    public void stop()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i])
            {
                particles[i].Stop();
            }
        }
    }

    public void returnEffect()
    {
        em.returnFlameEffect(this);
    }

    public void create()
    {
        
    }
}
