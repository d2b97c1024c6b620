/*
 * Destroys its own game object lifeTime seconds after it starts.
 */
using UnityEngine;

public class MissileLauncher : MonoBehaviour 
{
    public float lifeTime = 5;

    void Start () 
    {
        Destroy(gameObject, lifeTime);
    }
	
	void Update () 
    {
	
	}
}
