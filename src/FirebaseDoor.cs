/*
 * Entry trigger on a child of a firebase that uses a door. In Start it reads the parent's
 * UnitStatusControl and Firebase, then garrisons any "NFUnit" infantry that touches it while
 * heading to that firebase, provided the building is completed and owned by "0" or by the
 * infantry's player.
 */
using UnityEngine;

public class FirebaseDoor : MonoBehaviour
{
    public Transform[] outPos;

    private Firebase firebase;
    private UnitStatusControl unitStatus;
    private Infantry infantry;
    // Use this for initialization
    void Start()
    {
        unitStatus = transform.parent.GetComponent<UnitStatusControl>();
        firebase = transform.parent.GetComponent<Firebase>();
    }

    // Update is called once per frame
    void Update()
    {


    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("NFUnit"))
        {
            infantry = other.transform.root.GetComponent<Infantry>();
            if (infantry)
            {
                if (!infantry.inGarrison && infantry.isGoingToGarrison && firebase && infantry.currentFirebase == firebase.transform &&
                    unitStatus && unitStatus.isCompleted)
                {
                    if (unitStatus.playerId == "0" || unitStatus.playerId == infantry.getPlayerId())
                    {
                        firebase.garrison(infantry);
                    }
                }
            } 
        }
    }

    public Vector3 getOutPos(int num)
    {
        // num must be a valid index into outPos. Firebase.getOutPosition forwards here.
        return outPos[num].position;
    }

}
