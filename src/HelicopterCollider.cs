/*
 * When this trigger touches a collider whose root differs from its own, it disables the root's
 * Propeller and calls helicopterExplode on the root's UnitStatusControl. Contacts within the same
 * hierarchy are ignored.
 */
using UnityEngine;

public class HelicopterCollider : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.root != transform.root)
        {
            Propeller propeller = transform.root.GetComponent<Propeller>();
            if (propeller)
            {
                propeller.enabled = false;
            }
            UnitStatusControl temp = transform.root.GetComponent<UnitStatusControl>();
            if (temp)
            {
                temp.helicopterExplode();
            }
        }
    }
}
