/*
 * Flies a transporter through a physics-driven state machine held in status and stepped in
 * FixedUpdate. It cruises toward a landing point, lands, climbs away and heads for a final point,
 * then is destroyed or, for a factory transporter, parked again under its target unit. setTarget
 * or applyTransporterTask starts a trip by teleporting to the start point and setting status to 0.
 * Helicopters land and rise by interpolating pose over fixed times, while planes steer with
 * forces. adjust banks the visual body from the current turn angle during cruise phases.
 */
using UnityEngine;

public class Transporter : MonoBehaviour 
{
    public Vector3 target;
    public Quaternion targetRotation;
    public bool trackTargetUnit;
    public UnitStatusControl targetUnit;

    public Transform targetLandingPoint;

    public Transform body;
    public bool isFactoryTranspoter;
    public bool isHelicopter;
    public Vector3 factoryStartPos;
    public Vector3 forwardForce;
    public Vector3 landingForce;
    public float landingDistance = 100;
    public float turnSpeed = 1;
    Vector3 currentTargetPos;

    public float rollingSpeed = 1;
    public float balanceSpeed = 0.5f;
    float rollingFactor = 0.5f;
    public float maxRollingAngle = 45;

    /// <summary>
    /// Phase selector: -1 idle, 0 cruise to target, 1 landing, 2 climbing away, 3 flying to
    /// totalTargetPoint.
    /// </summary>
    public int status = -1;

    /// <summary>
    /// Durations in seconds of the helicopter descent (landingTime1) and rise (landingTime2)
    /// interpolations.
    /// </summary>
    float landingTime1 = 3;
    float landingTime2 = 3;
    float height = Config.PLANE_HEIGHT;

    public float maxTime = 60;

    Rigidbody rigid;
    float angle;
    Vector3 direction;
    Vector3 targetPos;
    float distance;
    Quaternion rotation;
    Vector3 temp;
    float timer;
    float factor;

    public ParticleSystem tail1;
    public ParticleSystem tail2;
    public ParticleSystem tail3;
    public ParticleSystem tail4;

    Quaternion bodyStartRotation;
    Quaternion startRotation;
    Quaternion endRotation;
    Vector3 startPos;
    Vector3 endPos;

    UnitStatusControl unit;
    AudioSource audio;

    Vector3 risingPoint;
    Vector3 totalStartPoint;
    Vector3 totalTargetPoint;
    float maxTimer;
    Vector3 hidePos;
    bool inTask;

    bool isReleaseCargo;
    Transform cargo;
    Airport airport;
    int connectType = 0;
    ToolManager tm;
    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        // Converted per fixed step: with the default of 1, each unit of turn angle shifts
        // rollingFactor by 0.02/90, about 0.00022, in adjust.
        rollingSpeed = rollingSpeed * 0.02f / 90;
        // Default 0.5 becomes 0.01, the per-step pull of rollingFactor back toward level.
        balanceSpeed *= 0.02f;
        bodyStartRotation = body.localRotation;
        unit = GetComponent<UnitStatusControl>();
        audio = GetComponent<AudioSource>();
        // A factory transporter is parked far below the map until a task is applied.
        if(isFactoryTranspoter)
        {
            hidePos = transform.position;
            hidePos.y = -5000;
            transform.position = hidePos;
            maxTimer = 0;
        }
        else
        {
            if (maxTime > 0)
            {
                maxTimer = maxTime;
            }
        }
        tm = GameTool.getToolManager();
    }
	void Start () 
    {
        if(isFactoryTranspoter)
        {
            // Runs after Awake has hidden the object, so the remembered start is the hidden
            // position that resetTransporter returns it to.
            factoryStartPos = transform.position;
            airport = transform.root.GetComponent<Airport>();
            resetTransporter();
        }
    }

    void FixedUpdate()
    {
        // Without a body the banking and landing poses cannot be driven, so the component stops
        // itself.
        if(body == null)
        {
            this.enabled = false;
            return;
        }
        if(status == 0)
        {
            targetPos = target;
            direction = targetPos - transform.position;
            direction.y = 0;
            rigid.AddRelativeForce(forwardForce);
            angle = GameTool.countAngle(transform.forward, direction);
            rigid.AddTorque(new Vector3(0, angle * turnSpeed, 0));
            adjust();
            distance = tm.getDistanceHr(transform.position, targetPos);
            // Distance is measured with the horizontal-distance helper, so height differences do
            // not delay the landing.
            if(distance < landingDistance)
            {
                if(isHelicopter)
                {
                    status = 1;
                    timer = landingTime1;
                    rotation = body.localRotation;
                    startRotation = transform.rotation;
                    endRotation = targetRotation;
                    startPos = transform.position;
                    endPos = target;
                    // Mirrors the start through the landing point: a trip arriving from 300 units
                    // west rises toward a point 300 units east of it, at cruise height.
                    risingPoint = endPos + (endPos - startPos);
                    risingPoint.y = height;
                }
                else
                {
                    status = 1;
                }
                // A tracked or factory trip whose unit is gone or dead skips landing and heads
                // straight for the final point.
                if (trackTargetUnit || isFactoryTranspoter)
                {
                    if (targetUnit == null || targetUnit.isDead)
                    {
                        status = 3;
                    }
                }
            }
        }
        else if (status == 1)
        {
            if (isHelicopter)
            {
                if (timer > 0)
                {
                    timer -= Time.fixedDeltaTime;
                    // Progress rises from 0 to 1 as the timer runs down, e.g. 1.5 s into a 3 s
                    // descent gives 0.5. The last step may push it past 1, which Lerp clamps.
                    factor = (landingTime1 - timer) / landingTime1;
                    body.localRotation = Quaternion.Lerp(rotation, bodyStartRotation, factor);
                    transform.rotation = Quaternion.Lerp(startRotation, endRotation, factor);                  
                    transform.position = Vector3.Lerp(startPos, endPos, factor);
                }
                else
                {
                    // Snaps exactly to the final pose, then rearms the timer and the start and end
                    // points for the rise phase.
                    body.localRotation = bodyStartRotation;
                    transform.rotation = endRotation;                    
                    transform.position = endPos;
                    status = 2;
                    timer = landingTime2;
                    startPos = transform.position;
                    endPos = risingPoint;
                }
            }
            else
            {
                targetPos = target;
                direction = targetPos - transform.position;
                direction.y = 0;
                rigid.AddRelativeForce(forwardForce);
                angle = GameTool.countAngle(transform.forward, direction);
                rigid.AddTorque(new Vector3(0, angle * turnSpeed, 0));

                distance = tm.getDistanceHr(transform.position, targetPos);
                // Landing force fades with distance: 50 units out with a landingDistance of 100
                // applies half of it.
                factor = distance / landingDistance;
                rigid.AddRelativeForce(factor * landingForce);

                Vector3 relativePoint = transform.InverseTransformPoint(target);
                // Once the landing point is level with or behind the nose, the plane counts as
                // touched down and retargets to the final point.
                if(relativePoint.z <= 0)
                {
                    status = 2;
                    target = totalTargetPoint;
                }
            }
        }
        else if (status == 2)
        {
            if (isHelicopter)
            {
                if (timer > 0)
                {
                    timer -= Time.fixedDeltaTime;
                    factor = (landingTime2 - timer) / landingTime2;                    
                    transform.position = Vector3.Lerp(startPos, endPos, factor);
                }
                else
                {
                    transform.position = endPos;
                    status = 3;
                }
            }
            else
            {
                targetPos = target;
                direction = targetPos - transform.position;
                direction.y = 0;
                rigid.AddRelativeForce(forwardForce);
                angle = GameTool.countAngle(transform.forward, direction);
                rigid.AddTorque(new Vector3(0, angle * turnSpeed, 0));

                distance = tm.getDistanceHr(transform.position, targetPos);
                factor = distance / landingDistance;
                // The landing force is applied reversed so the plane climbs until it reaches
                // cruise height.
                rigid.AddRelativeForce(-1 * landingForce);

                if(transform.position.y >= height)
                {
                    status = 3;
                }
            }
        }
        else if(status == 3)
        {
            targetPos = totalTargetPoint;
            direction = targetPos - transform.position;
            direction.y = 0;
            rigid.AddRelativeForce(forwardForce);
            angle = GameTool.countAngle(transform.forward, direction);
            rigid.AddTorque(new Vector3(0, angle * turnSpeed, 0));
            adjust();

            distance = tm.getDistanceHr(transform.position, targetPos);
            // Arrival radius here is fixed at 100 units, independent of landingDistance.
            if (distance < 100)
            {
                status = -1;
                if (isFactoryTranspoter)
                {
                    // A surviving unit takes the transporter back as a child and it is reset for
                    // reuse. Otherwise it is removed and disabled so FixedUpdate stops running.
                    if (targetUnit != null && !targetUnit.isDead)
                    {
                        transform.parent = targetUnit.transform;
                        resetTransporter();
                    }
                    else
                    {
                        Destroy(gameObject, 1);
                        this.enabled = false;
                    }
                }
                else
                {
                    Destroy(gameObject, 1);
                    this.enabled = false;
                }
            }
        }
        else
        {
            // An idle factory transporter whose unit is missing or dead is cleaned up after five
            // seconds.
            if(isFactoryTranspoter)
            {
                if (targetUnit != null && !targetUnit.isDead)
                {
                }
                else
                {
                    Destroy(gameObject, 5);
                    this.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns the current steering angle into a roll of the body. rollingFactor 0.5 is level, 0
    /// gives +maxRollingAngle and 1 gives -maxRollingAngle.
    /// </summary>
    void adjust()
    {
        if (body == null)
        {
            return;
        }
        rotation = body.localRotation;
        temp = rotation.eulerAngles;
        // Angle only feeds in while rollingFactor lies strictly between 0 and 1. Outside that
        // range, only the balance pull below brings it back.
        if (rollingFactor > 0 && rollingFactor < 1)
        {
            rollingFactor += angle * rollingSpeed;
        }

        // The balance pull snaps anything within 0.01 of 0.5 back to level. With default speeds, a
        // turn angle under about 45 never starts a bank: 45 × 0.00022 ≈ 0.01 is undone at once. At
        // an angle of 90, the net gain is 0.01 per step.
        if (rollingFactor < 0.49f)
        {
            rollingFactor += balanceSpeed;
            if (rollingFactor > 0.51f)
            {
                rollingFactor = 0.5f;
            }
        }
        else if (rollingFactor > 0.51f)
        {
            rollingFactor -= balanceSpeed;
            if (rollingFactor < 0.49f)
            {
                rollingFactor = 0.5f;
            }
        }
        else
        {
            rollingFactor = 0.5f;
        }
        
        // The roll is written into the body's local z Euler angle, leaving its other axes as they
        // were.
        temp.z = Mathf.Lerp(maxRollingAngle, -maxRollingAngle, rollingFactor);
        rotation.eulerAngles = temp;
        body.localRotation = rotation;
    }

    public void setTarget(Vector3 totalStartPointInput, Vector3 totalTargetPointInput, bool tracking)
    {
        // Detached so the flight is no longer carried along by the unit it was parked under.
        if(isFactoryTranspoter)
        {
            transform.parent = null;
        }
        // Landing pose is read once from targetLandingPoint when the trip starts and is not
        // refreshed during flight.
        target = targetLandingPoint.position;
        targetRotation = targetLandingPoint.rotation;
        trackTargetUnit = tracking;
        // The start point is forced to cruise height before the transporter is teleported there.
        totalStartPointInput.y = height;
        totalStartPoint = totalStartPointInput;
        totalTargetPoint = totalTargetPointInput;
        transform.position = totalStartPoint;
        status = 0;
    }

    /// <summary>
    /// Returns a factory transporter to its parked hidden spot under targetUnit and stops its sound
    /// and trails. targetUnit must not be null here.
    /// </summary>
    public void resetTransporter()
    {
        transform.position = factoryStartPos;
        transform.parent = targetUnit.transform;
        if(cargo)
        {
            Destroy(cargo);
        }
        isReleaseCargo = false;
        audio.Stop();
        if(tail1)tail1.Stop();
        if(tail2)tail2.Stop();
        if(tail3)tail3.Stop();
        if(tail4)tail4.Stop();
        status = -1;
    }
    /// <summary>
    /// Performs the same steps as resetTransporter.
    /// </summary>
    public void resetTransporterRPC()
    {
        transform.position = factoryStartPos;
        transform.parent = targetUnit.transform;
        if (cargo)
        {
            Destroy(cargo);
        }
        isReleaseCargo = false;
        audio.Stop();
        if (tail1) tail1.Stop();
        if (tail2) tail2.Stop();
        if (tail3) tail3.Stop();
        if (tail4) tail4.Stop();
        status = -1;
    }
    /// <summary>
    /// Parents the cargo to the transporter so it moves along with it.
    /// </summary>
    void placeCargo()
    {
        if (cargo)
        {
            cargo.parent = transform;
        }
    }
    void destroyCargo()
    {
        if (cargo)
        {
            Destroy(cargo.gameObject);
        }
    }

    /// <summary>
    /// Only a factory transporter has its trip started here, with unit tracking on and cargo
    /// attached. Any other transporter just starts its sound and trails and keeps its current
    /// status.
    /// </summary>
    public void applyTransporterTask(Vector3 startPoint, Vector3 endPoint)
    {        
        if (isFactoryTranspoter)
        {
            setTarget(startPoint, endPoint, true);
            placeCargo();
            isReleaseCargo = true;
        }
        audio.Play();
        if(tail1)tail1.Play();
        if (tail2) tail2.Play();
        if (tail3) tail3.Play();
        if (tail4) tail4.Play();
    }
    /// <summary>
    /// Performs the same steps as applyTransporterTask.
    /// </summary>
    public void applyTransporterTaskRPC(Vector3 startPoint, Vector3 endPoint)
    {
        if (isFactoryTranspoter)
        {
            setTarget(startPoint, endPoint, true);
            placeCargo();
            isReleaseCargo = true;
        }
        audio.Play();
        if (tail1) tail1.Play();
        if (tail2) tail2.Play();
        if (tail3) tail3.Play();
        if (tail4) tail4.Play();
    }
    /// <summary>
    /// Clears the release flag and removes any carried cargo.
    /// </summary>
    public void cancelTask()
    {
        isReleaseCargo = false;
        destroyCargo();
    }
    /// <summary>
    /// Cargo is removed only for a factory transporter whose task set the release flag and that
    /// still holds cargo.
    /// </summary>
    public void doTask()
    {
        if(isFactoryTranspoter)
        {
            if (isReleaseCargo && cargo != null)
            {
                destroyCargo();
            }
        }
    }

}
