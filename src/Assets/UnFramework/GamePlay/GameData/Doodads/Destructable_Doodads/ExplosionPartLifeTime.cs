/*
 * Destroys its game object a configured number of seconds after it starts.
 */
using UnityEngine;

public class ExplosionPartLifeTime : MonoBehaviour {
    private float stayTime = Config.EXPLOSION_PART_STAY_TIME;
    void Start () {

        Destroy(gameObject, stayTime);
	}

    void Update()
    {
    }
}
