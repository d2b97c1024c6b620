/*
 * Controls an explosion particle effect's lifetime in one of two ways: with the default
 * explosionIndex of -1 the object destroys itself lifeTime seconds after it starts, otherwise
 * startEffect plays its particles and hands the transform back to the effect manager after
 * lifeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class ParticalLifeTime : MonoBehaviour {

	public float lifeTime = 4.5f;
    public int explosionIndex = -1;
    private Vector3 hidePos = Config.EXPLOSION_HIDE_POS;

    private EffectManager em;
    private ParticleSystem[] particles;

    private void Awake()
    {
        em = GameTool.getEffectManager();

        particles = GetComponentsInChildren<ParticleSystem>();
    }

    // Use this for initialization
    void Start () {

        if (explosionIndex == -1)
        {
            Destroy(gameObject, lifeTime);
        }
	}

    IEnumerator returnEffect()
    {
        // Each startEffect call runs its own wait, so the hand-back happens lifeTime seconds after
        // that call.
        yield return new WaitForSeconds(lifeTime);

        em.returnExplosionEffect(transform);
    }

    public void startEffect()
    {
        playEffect();
        StartCoroutine(returnEffect());
    }

    private void playEffect()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }
    }

}
