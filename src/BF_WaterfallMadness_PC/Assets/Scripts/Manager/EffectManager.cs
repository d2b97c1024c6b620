/*
 * Pools explosion and flame effects so that finished ones are reused rather than instantiated
 * again. Each effect kind index selects one pool list, and the create methods take a pooled
 * instance parked at the hide position, move it to the target and start it, or else instantiate
 * one from the matching prefab array and add it to the pool. The return methods park an effect at
 * the hide position again, which is the only mark that it is free. An effect therefore cannot be
 * reused until it has been returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{

    /// <summary>
    /// Prefabs indexed by explosion kind; createExplosionEffect instantiates explosions[index], so
    /// the array needs an entry for each index the pool lookup accepts.
    /// </summary>
    public Transform[] explosions;
    public Transform[] flames;

    /// <summary>
    /// Pools per explosion kind, grown lazily by createExplosionEffect; getExplosionList maps index
    /// 0 to explosionList1 through index 9 to explosionList10.
    /// </summary>
    public List<Transform> explosionList1 = new List<Transform>();
    public List<Transform> explosionList2 = new List<Transform>();
    public List<Transform> explosionList3 = new List<Transform>();
    public List<Transform> explosionList4 = new List<Transform>();
    public List<Transform> explosionList5 = new List<Transform>();
    public List<Transform> explosionList6 = new List<Transform>();
    public List<Transform> explosionList7 = new List<Transform>();
    public List<Transform> explosionList8 = new List<Transform>();
    public List<Transform> explosionList9 = new List<Transform>();
    public List<Transform> explosionList10 = new List<Transform>();
    public List<Transform> explosionList11 = new List<Transform>();

    /// <summary>
    /// Pools per flame kind, mapped by getFlameList from index 0 to flameList1 through index 4 to
    /// flameList5.
    /// </summary>
    public List<FlameEffect> flameList1 = new List<FlameEffect>();
    public List<FlameEffect> flameList2 = new List<FlameEffect>();
    public List<FlameEffect> flameList3 = new List<FlameEffect>();
    public List<FlameEffect> flameList4 = new List<FlameEffect>();
    public List<FlameEffect> flameList5 = new List<FlameEffect>();

    List<Transform> tempExplosionList;
    List<FlameEffect> tempFlameList;

    Transform tempExplosion;
    FlameEffect tempFlame;

    /// <summary>
    /// Parking position; an effect sitting here counts as free for reuse.
    /// </summary>
    Vector3 hidePos = Config.EXPLOSION_HIDE_POS;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Example: with index 2, if every Transform in explosionList3 is away from hidePos, a new one
    /// is instantiated from explosions[2] at the target and added, so that pool grows by one.
    /// </summary>
    public void createExplosionEffect(int index, Vector3 targetPos, Quaternion targetRotation)
    {
        tempExplosionList = getExplosionList(index);

        // Indexes outside 0 to 9 have no pool, so no effect is shown.
        if (tempExplosionList == null)
        {
            return;
        }

        tempExplosion = getAvailableExplosionEffect(tempExplosionList);

        if (tempExplosion != null)
        {
            tempExplosion.position = targetPos;
            tempExplosion.rotation = targetRotation;
            tempExplosion.GetComponent<ParticalLifeTime>().startEffect();
        }
        else
        {
            // The new instance starts at the target, not at hidePos, so it stays in use until
            // returnExplosionEffect parks it.
            Transform explosion = Instantiate(explosions[index], targetPos, targetRotation);
            explosion.GetComponent<ParticalLifeTime>().startEffect();
            tempExplosionList.Add(explosion);
        }
    }

    public FlameEffect createFlameEffect(int index, Vector3 targetPos, Quaternion targetRotation)
    {
        tempFlameList = getFlameList(index);

        if (tempFlameList == null)
        {
            // Indexes outside 0 to 4 have no pool, and callers get null back.
            return null;
        }

        tempFlame = getAvailableFlameEffect(tempFlameList);

        if (tempFlame != null)
        {
            tempFlame.transform.position = targetPos;
            tempFlame.transform.rotation = targetRotation;
            tempFlame.open();
        }
        else
        {
            Transform flame = Instantiate(flames[index], targetPos, targetRotation);
            tempFlame = flame.GetComponent<FlameEffect>();
            // Only fresh instances get create; pooled flames are just opened again.
            tempFlame.create();
            tempFlame.open();
            tempFlameList.Add(tempFlame);
        }

        return tempFlame;
    }

    public List<Transform> getExplosionList(int index)
    {
        switch (index)
        {
            case 0: return explosionList1;
            case 1: return explosionList2;
            case 2: return explosionList3;
            case 3: return explosionList4;
            case 4: return explosionList5;
            case 5: return explosionList6;
            case 6: return explosionList7;
            case 7: return explosionList8;
            case 8: return explosionList9;
            case 9: return explosionList10;
        }
        return null;
    }

    public List<FlameEffect> getFlameList(int index)
    {
        switch (index)
        {
            case 0: return flameList1;
            case 1: return flameList2;
            case 2: return flameList3;
            case 3: return flameList4;
            case 4: return flameList5;
        }
        return null;
    }

    public Transform getAvailableExplosionEffect(List<Transform> input)
    {
        if (input != null)
        {
            for (int i = 0; i < input.Count; i++)
            {
                // Unity's Vector3 equality tolerates tiny differences, and the first parked entry
                // in list order is taken.
                if (input[i].position == hidePos)
                {
                    return input[i];
                }
            }
        }
        return null;
    }

    public FlameEffect getAvailableFlameEffect(List<FlameEffect> input)
    {
        if (input != null)
        {
            for (int i = 0; i < input.Count; i++)
            {
                if (input[i].transform.position == hidePos)
                {
                    return input[i];
                }
            }
        }
        return null;
    }

    public void returnExplosionEffect(Transform effect)
    {
        effect.position = hidePos;
    }

    public void returnFlameEffect(FlameEffect effect)
    {
        // Detaching first keeps the flame from being carried off hidePos by a moving former
        // parent, which would keep it out of the free set.
        effect.transform.parent = null;
        effect.transform.position = hidePos;
    }

}
