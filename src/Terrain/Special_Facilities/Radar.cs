/*
 * Animates radar parts on a unit once that unit is ready. While inactive, FixedUpdate polls the
 * root UnitStatusControl on each physics step and calls open when a building is completed or a
 * non-building unit is out of the factory. With scanType 1, every assigned radarTransform spins
 * continuously about its local y axis. With scanType 2, the first radarTransform sweeps back and
 * forth in yaw, and if angleVt is positive the first dish also nods in pitch; both motions are
 * driven by countdown timers that open initializes.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public Transform[] radarTransform;
    public Transform[] radarDishTransform;
	public int scanType=1;
    public float directHr=1;
	public float speedHr = 12;
	public float speedVt = 4;
	public float angleHr = 60;
	public float angleVt = 20;
    Quaternion rotationHr1=Quaternion.identity;
    Quaternion rotationHr2 = Quaternion.identity;
    Quaternion rotationVt1 = Quaternion.identity;
    Quaternion rotationVt2 = Quaternion.identity;
    float tempDirection=1;
    float tempDirection2 = 1;
    public bool actived;
    private float timeHr;
    private float timerHr;
    private float timeVt;
    private float timerVt;
    private Vector3 tempRotation;
    private Quaternion tempLocalRotation;
    private UnitStatusControl unit;

    void Start()
    {
        // The sweep limits are fixed once around the starting local rotations, so each sweep is
        // centred on how the part was placed; directHr scales both ranges, and a negative value
        // swaps their ends.
        if (scanType == 2)
        {
            Vector3 tempRotationHr = radarTransform[0].localRotation.eulerAngles;
            Vector3 tempRotationVt = radarDishTransform[0].localRotation.eulerAngles;
            rotationHr1 = Quaternion.Euler(tempRotationHr.x, tempRotationHr.y - (directHr *angleHr), tempRotationHr.z);
            rotationHr2 = Quaternion.Euler(tempRotationHr.x, tempRotationHr.y + (directHr *angleHr), tempRotationHr.z);
            rotationVt1 = Quaternion.Euler(tempRotationVt.x - (directHr * angleVt), tempRotationVt.y, tempRotationVt.z);
            rotationVt2 = Quaternion.Euler(tempRotationVt.x + (directHr * angleVt), tempRotationVt.y, tempRotationVt.z);
        }
        unit = transform.root.GetComponent<UnitStatusControl>();
        // Negated so that rotateRadar's subtraction adds speedHr degrees of yaw on each physics
        // step, for example 12 degrees per step rather than per second. The sweep mode uses the
        // absolute value, so this negation does not affect it.
        speedHr = -speedHr;
    }

    void FixedUpdate()
    {
        if (radarTransform != null)
        {
            if (actived)
            {
                if (scanType == 1)
                {
                    rotateRadar(speedHr);
                }
                else if(scanType == 2)
                {
                    // When the countdown runs out, the direction flips and a new leg starts; the
                    // progress (timeHr - timerHr) / timeHr then climbs from 0 to 1 over each leg.
                    if (timerHr > 0)
                    {
                        timerHr = timerHr - Time.fixedDeltaTime;
                    }
                    else
                    {
                        tempDirection = tempDirection * -1;
                        timerHr = timeHr;
                    }
                    // The leg direction picks which limit the Lerp starts from, so the part swings
                    // from Hr1 to Hr2 and then back again.
                    if (tempDirection > 0)
                    {
                        radarTransform[0].localRotation = Quaternion.Lerp(rotationHr1, rotationHr2, (timeHr - timerHr) / timeHr);
                    }
                    else
                    {
                        radarTransform[0].localRotation = Quaternion.Lerp(rotationHr2, rotationHr1, (timeHr - timerHr) / timeHr);
                    }
                    if (angleVt > 0)
                    {
                        if (timerVt > 0)
                        {
                            timerVt = timerVt - Time.fixedDeltaTime;
                        }
                        else
                        {
                            tempDirection2 = tempDirection2 * -1;
                            timerVt = timeVt;
                        }
                        if (tempDirection2 > 0)
                        {
                            radarDishTransform[0].localRotation = Quaternion.Lerp(rotationVt1, rotationVt2, (timeVt - timerVt) / timeVt);
                        }
                        else
                        {
                            radarDishTransform[0].localRotation = Quaternion.Lerp(rotationVt2, rotationVt1, (timeVt - timerVt) / timeVt);
                        }
                    }
                }


            }
            else
            {
                unit = transform.root.GetComponent<UnitStatusControl>();
                if (unit != null)
                {
                    if(unit.isBuilding && unit.isCompleted)
                    {
                        open();
                    }
                    else if(!unit.isBuilding && unit.isOutOfFactory)
                    {
                        open();
                    }
                }
            }
        }
    }

    public void open()
    {
        actived = true;
        if (scanType == 2)
        {
            // A full leg covers twice angleHr, so 60 degrees at speed 12 lasts 10 seconds.
            // Starting the timer at half puts progress near 0.5, the midpoint between the limits,
            // which is the starting rotation, so the first sweep begins from where the part
            // already stands.
            timeHr = (2 * angleHr) / Mathf.Abs(speedHr);
            timerHr = timeHr / 2;
            if (angleVt > 0)
            {
                // The dish leg lasts 2 * angleVt / speedVt seconds and also starts from its
                // middle.
                timeVt = (2 * angleVt) / speedVt;
                timerVt = timeVt / 2;
            }
        }
    }

    /// <summary>
    /// Clearing actived returns control to the polling branch, which calls open again on the next
    /// step if the unit still qualifies.
    /// </summary>
    public void close()
    {
        actived = false;
    }

    private void rotateRadar(float rotateSpeed)
    {
        // Empty slots in radarTransform are skipped.
        for( int i=0;i< radarTransform.Length;i++)
        {
            if (radarTransform[i])
            {
                tempLocalRotation = radarTransform[i].localRotation;
                tempRotation = tempLocalRotation.eulerAngles;
                tempRotation.y = tempRotation.y - rotateSpeed;
                tempLocalRotation.eulerAngles = tempRotation;
                radarTransform[i].localRotation = tempLocalRotation;
            }
        }
    }
}
