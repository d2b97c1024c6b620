/*
 * Blows up a unit's object: explode records the position, starts PlayEffect when an explosion
 * prefab is set, plays one randomly picked clip from explodeSound, and destroys the object 10
 * seconds later. PlayEffect waits one frame and has the effect manager create the explosion
 * effect. It then gets the destructible and small doodads within explosionArea of the recorded
 * position from the tool manager and breaks them.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;

public class UnitExplosion : MonoBehaviour {
    public AudioClip[] explodeSound;
    public Transform explosionPrefab;
    private Transform explosion;
    public float explosionOffset = 0;
    public float explosionArea = 15f;
    public float explosionIntense = 10f;
    private Vector3 targetPos;
    private int temp;
    private int num;

    private Transform effect;

    public List<Transform> exceptionList = new List<Transform>();

    public int explosionIndex = -1;

    private List<Transform> smallDoodads = new List<Transform>();
    private List<Transform> destructiveDoodads = new List<Transform>();
    private Transform tempDoodad;

    private DestructableDoodads tempDestructable;

    private AudioSource audioSource;

    private ToolManager tm;
    private EffectManager em;

    void Start()
    {
        tm = GameTool.getToolManager();
        em = GameTool.getEffectManager();

        audioSource = GetComponent<AudioSource>();

        if (audioSource)
        {
            GameTool.changeAudio(audioSource, "Explosion");
        }
    }

    public void explode()
    {
        // Stored before the coroutine starts because PlayEffect runs a frame later and must use
        // this spot.
        targetPos = transform.position;
        if (explosionPrefab)
        {
            explosion = explosionPrefab;

            StartCoroutine(PlayEffect());
        }

        temp = explodeSound.Length;
        if (temp > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so num is always a valid
            // index from 0 to Length-1.
            num = Random.Range(0, temp);

            // Covers explode being called before Start has fetched the audio source.
            if(audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
                GameTool.changeAudio(audioSource, "Explosion");
            }

            audioSource.clip = explodeSound[num];
            audioSource.Play();
        }

        Destroy(gameObject, 10f);
    }

    IEnumerator PlayEffect()
    {
        yield return null;
        
        em.createExplosionEffect(explosionIndex, targetPos, transform.rotation);


        destructiveDoodads = tm.getDestructable(targetPos, explosionArea);

        for (int i = 0; i < destructiveDoodads.Count; i++)
        {
            tempDoodad = destructiveDoodads[i];

            // Transforms listed in exceptionList are left untouched, and doodads already flagged
            // forceAdded are skipped.
            if (exceptionList.Contains(tempDoodad) == false)
            {
                    tempDestructable = tempDoodad.GetComponent<DestructableDoodads>();

                    if (tempDestructable != null && tempDestructable.forceAdded == false)
                    {
                        tempDestructable.destroy(explosionIntense, targetPos, explosionOffset);
                    }
            }
        }

        smallDoodads = tm.getSmallObject(targetPos, explosionArea);

        for (int i = 0; i < smallDoodads.Count; i++)
        {
            tempDoodad = smallDoodads[i];

            tempDoodad.GetComponent<SmallDoodads>().destroy();
        }
    }

}
