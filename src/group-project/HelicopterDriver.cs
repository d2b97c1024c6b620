//aircraft driver
using UnityEngine;

/// <summary>
/// Helicopter movement facade: holds the target and flags, and passes most movement requests to the
/// Propeller component on the same object.
/// </summary>
public class HelicopterDriver : MonoBehaviour
{
	public Vector3 target;

	public bool isLand;
	public bool isTakeOff;

	public bool engineOn;

    //for anim
    public float vt;

	private bool takenOff;
	private GameObject carrier;
	private Vector3 landingVelocity;
	private HelicopterCommander commander;
    private Propeller p;
    float takeoffHeight = Config.HELI_FLIGHT;

	void Awake()
	{
        // Disabling only stops Unity's per-frame callbacks; the rest of Awake still runs, so the
        // component references are set even in that scene.
        if (Saving.getCurrentSceneName() == "Armory")
            this.enabled = false;
        commander = GetComponent<HelicopterCommander> ();
        this.p = GetComponent<Propeller>();
        this.takeoffHeight = Config.HELI_FLIGHT;
    }

	public void SetTarget(Vector3 target)
	{
        // Every target is moved to flight altitude, e.g. (10, 0, 5) becomes (10, takeoffHeight,
        // 5), before the Propeller receives it.
        target.y = takeoffHeight;
        this.target = target;
        p.setTarget(target);
	}

	public void Land(GameObject carrier)
	{
		this.carrier = carrier;
		// Unlike SetTarget, this keeps the carrier's own height and does not update the Propeller.
		target = carrier.transform.position;
		isLand = true;
	}

	public void TakeOff()
	{
		isTakeOff = true;
        
        engineOn = true;
	}

	public Vector3 getTarget()
	{
		return target;
	}

	public bool isMoving()
	{
        return false;
	}

	public void Brake()
	{
        p.instantBrake();
	}

    public void InstantBrake()
    {
    }

	public void stop()
	{
		Brake ();
		// If not arrived, retargeting to the current spot at flight height holds the helicopter in
		// place.
		if (!p.isArrival())
			SetTarget(transform.position);
	}

	public bool isArrive()
	{
        return p.isArrival();
	}

	public float getTakenOffHeight()
	{
		return takeoffHeight;
	}

	public bool reachFlightHeight()
	{
		// Counts as reached at 80%, e.g. altitude 8 for a takeoffHeight of 10.
		return getAltitude() >= 0.8f*takeoffHeight;
	}

	public float getAltitude()
	{
		return transform.position.y;
	}

    //accessor defined
    public bool isDriving()
    {
        return !p.isArrival();
    }
    public bool isReverse()
    {
        return p.isReverse();
    }
    public void setReverse(bool input)
    {
        p.setReverse(input);
    }
    public void freezeMove()
    {
        this.p.freezeMove();
    }
    
}
