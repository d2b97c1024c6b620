/*
 * Caches the sibling UnitStatusControl and PlaneDriver components in Awake and returns the
 * inspector-set playerId; its Start, FixedUpdate and setTarget bodies are empty.
 */
using UnityEngine;

public class PlaneCommander : MonoBehaviour {

    public string playerId;

    PlaneDriver planeDriver;
    UnitStatusControl unitStatus;

    public void Awake()
    {
        unitStatus = GetComponent<UnitStatusControl>();
        planeDriver = GetComponent<PlaneDriver>();
    }

    public void Start () 
    {

	}
	
	public void FixedUpdate () 
    {
	}

    void setTarget(Vector3 p)
    {

    }

    public string getPlayerId()
    {
        return playerId;
    }

}
