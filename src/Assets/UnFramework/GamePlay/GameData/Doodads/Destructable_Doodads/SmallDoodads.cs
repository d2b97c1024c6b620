/*
 * Handles small breakable props hit by explosions. A prop whose root unit has a unitType from 201
 * to 299 counts as a building part: destroy drops it 1200 units down, and FixedUpdate puts it back
 * at its starting position once the revive timer runs out. Any other prop has its mesh collider
 * and this component turned off at start, and destroy sinks it and removes it after 5 seconds.
 */
using UnityEngine;

public class SmallDoodads : MonoBehaviour {
    private bool destroyed;

    private bool isBuildingPart;
    private Vector3 BuidlingPartPos;
    private Vector3 offset = new Vector3(0, -1200, 0);

    UnitStatusControl unit;

    private float timer;
    private float reviveTime = Config.BUILDING_PART_REVIVE_TIME;

    private void Start()
    {
        unit = transform.root.GetComponent<UnitStatusControl>();
        if(unit && unit.unitType > 200 && unit.unitType < 300)
        {
            isBuildingPart = true;
            BuidlingPartPos = transform.position;
        }
        else
        {
            MeshCollider mesh = GetComponent<MeshCollider>();
            if (mesh)
            {
                mesh.enabled = false;
            }

            enabled = false;
        }
    }
    private void FixedUpdate()
    {
        if (destroyed == true)
        {
            if (isBuildingPart)
            {
                // Once the owning unit is gone, the part takes the non-building path: it is sunk
                // again and scheduled for removal after 5 seconds.
                if (unit == null)
                {
                    isBuildingPart = false;
                    destroy();
                }
            }

            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
            }
            else
            {
                transform.position = BuidlingPartPos;
                destroyed = false;
            }
        }
    }

    public void destroy()
    {
        if (isBuildingPart)
        {
            destroyed = true;
            transform.position += offset;
            timer = reviveTime;
        }
        else
        {
            transform.position += offset;
            Destroy(gameObject, 5);
        }
    }
}
