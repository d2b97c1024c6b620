/*
 * Plays a factory assembly animation that builds a unit from its parts and then releases a
 * playable copy. startLoadUnit spawns a hidden preview unit. getIntoFactory switches off the
 * preview's driving, weapon and wheel components, records where each part sits, and starts a step
 * machine. installWorking picks the next part for the unit's kind, installPart and craneWorking
 * queue one crane or hand move at a time, and FixedUpdate plays each move and calls craneWorking
 * again when it ends. Side parts placed in currentLeftParts and currentRightParts go to the
 * robots. At the end a real unit is spawned on the lowering platform, the preview is destroyed,
 * and moveOut hands the unit to its commander; makeUnit skips all of this and spawns a unit
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class Factory : MonoBehaviour
{
    /// <summary>
    /// Set in Start to 1000 units below the factory along its up axis; the preview is spawned and
    /// parked here while it should not be seen.
    /// </summary>
    public Vector3 hidePoint;
    public Transform currentUnit;
    /// <summary>
    /// Status of the preview unit; its part references drive the whole build, and it is null
    /// between removePreviewUnit and the next makePreviewUnit.
    /// </summary>
    public UnitStatusControl currentUnitStaus;
    public Transform vehicleBase;
    public Transform vehicleBaseAddon;
    public Transform vehicleLeftAddon;
    public Transform vehicleRightAddon;
    public Transform vehicleLeftAddon2;
    public Transform vehicleRightAddon2;
    public Transform vehicleWheels;
    /// <summary>
    /// getIntoFactory assigns the preview status's own lists here, so both names refer to the same
    /// List objects and the Clear calls in reset empty those lists too.
    /// </summary>
    public List<Transform> vehicleWheelsLeft = new List<Transform>();
    public List<Transform> vehicleWheelsRight = new List<Transform>();
    public Transform vehicleWeapon;
    /// <summary>
    /// Local positions captured in getIntoFactory before the crane moves anything, so adjustUnit
    /// can put each part back at its prefab offset.
    /// </summary>
    public Vector3 vehicleBasePos;
    public Vector3 vehicleBaseAddonPos;
    public Vector3 vehicleLeftAddonPos;
    public Vector3 vehicleRightAddonPos;
    public Vector3 vehicleLeftAddon2Pos;
    public Vector3 vehicleRightAddon2Pos;
    public Vector3 vehicleWheelsPos;
    /// <summary>
    /// Filled in the same index order as vehicleWheelsLeft and vehicleWheelsRight; adjustUnit reads
    /// them back by index.
    /// </summary>
    public List<Vector3> vehicleWheelsLeftPos = new List<Vector3>();
    public List<Vector3> vehicleWheelsRightPos = new List<Vector3>();
    public Vector3 vehicleWeaponPos;
    public Transform topCrane;
    public Transform topCraneHand;
    public Transform robotSet;
    public Transform robotHandLeft1;
    public Transform robotHandLeft2;
    public Transform robotHandRight1;
    public Transform robotHandRight2;
    public Transform platform;
    public Transform platform2;

    /// <summary>
    /// Seconds per crane travel and per hand move; setWaitTime's budget counts two crane moves and
    /// four hand moves for each of three parts, matching craneWorking's sub-steps.
    /// </summary>
    public float craneMoveTime = 1f;
    public float craneHandMoveTime = 1f;
    public float firstWaitTime = 3f;
    public float robotTrackMoveTime = 1f;
    /// <summary>
    /// Copied into every robot in Awake, so changing them later has no effect on the robots.
    /// </summary>
    public float robotWorkInTime = 0.25f;
    public float robotWorkTime = 0.75f;
    public float robotWorkOutTime = 0.25f;
    public float robotMoveAngle = 30f;
    public float trainingTime = 0f;
    /// <summary>
    /// robotWork indexes these up to 3, so each array needs four entries; Awake walks rightRobots
    /// with leftRobots' index, so rightRobots must be at least as long.
    /// </summary>
    public Robot[] leftRobots;
    public Robot[] rightRobots;

    private Vector3 topCraneStartPos;
    private Vector3 topCranePickPos;
    private Vector3 topCraneOffset;
    private Vector3 topCraneHandStartPos;
    /// <summary>
    /// Added to every hand target by craneHandTargetPosition, so the hand stops 250 units lower in
    /// local y than the point it is aimed at.
    /// </summary>
    private Vector3 topCraneHandOffset = new Vector3(0f, -250f, 0f);
    private Vector3 robotSetStartPos;
    private Vector3 robotHandLeft1Offset;
    private Vector3 robotHandLeft2Offset;
    private Vector3 robotHandRight1Offset;
    private Vector3 robotHandRight2Offset;
    private Vector3 platformStartPos;
    private Vector3 platformEndPos;

    private bool inProducing = false;

    /// <summary>
    /// Delays the first crane move after install; set from firstWaitTime by setWaitTime and counted
    /// down in FixedUpdate only while installing.
    /// </summary>
    private float firstWaitTimer = 0f;

    /// <summary>
    /// Platform cycle runs down, then waiting, then up; FixedUpdate's else-if chain acts on only
    /// one of these flags per step.
    /// </summary>
    private bool platformUp = false;
    private bool platformDown = false;
    private bool platformWaiting = false;

    private float platformMoveTimer = 0f;
    private float platformWaitTimer = 0f;
    public Transform platform1Point;
    public Transform platform2Point;
    public Transform platform1LowPoint;
    public string unitPath;
    public string unitPlayerId;
    public int unitType;

    public Transform realUnit;
    public UnitStatusControl realUnitStatus;
    public ParticleSystem spark;
    public Light pointLight;
    /// <summary>
    /// Counts down the spark flash; with lightTime 0.15 and a 0.02 fixed step it reaches zero on
    /// about the eighth step, which stops the spark and light.
    /// </summary>
    float lightTimer = 0f;
    float lightTime = 0.15f;

    private float platformMoveTime = 0.75f;
    private float platformWaitTime = 3.5f;

    /// <summary>
    /// Crane and hand moves share moveTime and moveTimer, so only one move runs at a time;
    /// FixedUpdate checks the crane flag first.
    /// </summary>
    private bool craneOnMoving = false;
    private Vector3 craneMoveStartPos;
    private Vector3 craneMoveEndPos;

    private bool craneHandOnMoving = false;
    private Vector3 craneHandMoveStartPos;
    private Vector3 craneHandMoveEndPos;

    private bool robotSetOnMoving = false;
    private Vector3 robotSetMoveStartPos;
    private Vector3 robotSetMoveEndPos;

    /// <summary>
    /// Parts and the preview start 500 units below their shown position; subtracting this offset
    /// lifts a target by 500.
    /// </summary>
    private Vector3 grabOffset = new Vector3(0f, -500f, 0f);
    private Vector3 cranePartOffset = new Vector3(0f, 0f, 0f);
    private Transform currentPart;
    /// <summary>
    /// World position of the part at the moment grabPart takes it; craneWorking step 4 lowers the
    /// hand relative to this height.
    /// </summary>
    private Vector3 craneHandPickupPos;

    /// <summary>
    /// The default is overwritten in Awake from the two platform points.
    /// </summary>
    private Vector3 craneTotalOffset = new Vector3(0f, 0f, 1042f);
    private List<Transform> currentLeftParts = new List<Transform>();
    private List<Transform> currentRightParts = new List<Transform>();

    private float moveTime;
    private float moveTimer;
    private float waitTime;
    private float waitTimer;
    /// <summary>
    /// Crane sub-step for the current part, 0 to 5; any higher value reaches craneWorking's default
    /// case, which moves on to the next part.
    /// </summary>
    private int step;
    /// <summary>
    /// Which part of the unit is being built; what each value means depends on the unit kind in
    /// installWorking.
    /// </summary>
    private int installStep;
    private bool installing = false;
    private Vector3 unitTotalOffset;
    private Transform lastTrainedUnit;
    private Vector3 trackTotalOffset;
    private float heightBetweenPlayform;
    private int connectType;

    private bool waiting = false;
    private Transform waitingUnit;

    private bool serverReady = false;
    private bool clientReady = false;
    /// <summary>
    /// Rotation given to the preview in getIntoFactory and reused for the real unit in
    /// makeRealUnitRPC, so both face the same way.
    /// </summary>
    private Quaternion currentRotation;

    private UnitPrefabManager unitPrefabManager;
    /// <summary>
    /// The factory's own status; its revealed flag decides whether the spark and light play when a
    /// part is released.
    /// </summary>
    private UnitStatusControl parentUnit;

    /// <summary>
    /// Requires platform1Point and platform2Point to be assigned; also reads TrainUnit from this
    /// object and a child named SummonPoint, which makeUnit needs.
    /// </summary>
    private void Awake()
    {
        parentUnit = GetComponent<UnitStatusControl>();
        unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        // Crane travel is the local-space gap between the platform points with x and y dropped, so
        // the crane moves only along local z; platform1Point at (0, 2, 10) and platform2Point at
        // (5, 2, 1052) give (0, 0, 1042).
        craneTotalOffset = platform2Point.localPosition - platform1Point.localPosition;
        craneTotalOffset.x = 0;
        craneTotalOffset.y = 0;
        // World-space height difference used to lower carried parts from platform 2's level to
        // platform 1's level.
        heightBetweenPlayform = platform2Point.position.y - platform1Point.position.y;
        trainUnit = GetComponent<TrainUnit>();
        summonPoint = transform.Find("SummonPoint");
        if (robotSet != null)
        {
            robotSetStartPos = robotSet.localPosition;
            for (int i = 0; i < leftRobots.Length; i++)
            {
                leftRobots[i].trackMoveTime = robotTrackMoveTime;
                leftRobots[i].workInTime = robotWorkInTime;
                leftRobots[i].workTime = robotWorkTime;
                leftRobots[i].workOutTime = robotWorkOutTime;
                // Mirrored first two axes: with robotMoveAngle 30, axis1 gets -30 and axis2 gets
                // 30, while axis3 is fixed at 45 regardless of the setting.
                leftRobots[i].axis1TurnAngle = -robotMoveAngle;
                leftRobots[i].axis2TurnAngle = robotMoveAngle;
                leftRobots[i].axis3TurnAngle = 45f;

                rightRobots[i].trackMoveTime = robotTrackMoveTime;
                rightRobots[i].workInTime = robotWorkInTime;
                rightRobots[i].workTime = robotWorkTime;
                rightRobots[i].workOutTime = robotWorkOutTime;
                rightRobots[i].axis1TurnAngle = -robotMoveAngle;
                rightRobots[i].axis2TurnAngle = robotMoveAngle;
                rightRobots[i].axis3TurnAngle = 45f;
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        hidePoint = transform.position - 1000f * transform.up;
        topCraneStartPos = topCrane.localPosition;
        // The crane's position over platform 2, where every part and the preview are picked up.
        topCranePickPos = topCraneStartPos + craneTotalOffset;
        unitTotalOffset = topCrane.TransformVector(craneTotalOffset) - grabOffset - new Vector3(0f, heightBetweenPlayform, 0f);
        trackTotalOffset = topCrane.TransformVector(craneTotalOffset);
        topCraneHandStartPos = topCraneHand.localPosition;
        platformStartPos = platform.localPosition;
        // Keeps the platform's local x and z but takes platform1LowPoint's world y as the local y
        // target for lowering.
        platformEndPos = new Vector3(platformStartPos.x, platform1LowPoint.position.y, platformStartPos.z);
        spark.Stop();
        pointLight.enabled = false;
    }

    /// <summary>
    /// Runs three timers each physics step: the spark flash, the platform cycle and, while
    /// installing, the build. The build branch advances at most one move per step and returns early
    /// while any of its timers is still counting.
    /// </summary>
    private void FixedUpdate()
    {
        if (lightTimer > 0)
        {
            lightTimer -= Time.fixedDeltaTime;
            if (lightTimer <= 0)
            {
                spark.Stop();
                pointLight.enabled = false;
            }
        }

        if (platformDown)
        {
            if (platformMoveTimer > 0)
            {
                platformMoveTimer -= Time.fixedDeltaTime;
                // The timer is decremented before the lerp, so the fraction starts above zero:
                // with 0.75 seconds and a 0.02 step the first fraction is about 0.027, and Lerp
                // clamps anything past 1.
                platform.localPosition = Vector3.Lerp(platformStartPos, platformEndPos, (platformMoveTime - platformMoveTimer) / platformMoveTime);
            }
            else
            {
                // At the bottom the real unit is handed off by moveOut, then the platform waits
                // platformWaitTime before rising.
                platformMoveTimer = 0f;
                platformDown = false;
                platformWaiting = true;
                platformWaitTimer = platformWaitTime;
                moveOut();
            }
        }
        else if (platformWaiting)
        {
            if (platformWaitTimer > 0)
            {
                platformWaitTimer -= Time.fixedDeltaTime;
            }
            else
            {
                platformWaitTimer = 0f;
                platformWaiting = false;
                platformUp = true;
                platformMoveTimer = platformMoveTime;
            }
        }
        else if (platformUp)
        {
            if (platformMoveTimer > 0)
            {
                // Here the lerp runs before the decrement, so the rise's first step still uses
                // fraction 0.
                platform.localPosition = Vector3.Lerp(platformEndPos, platformStartPos, (platformMoveTime - platformMoveTimer) / platformMoveTime);
                platformMoveTimer -= Time.fixedDeltaTime;
            }
            else
            {
                platformMoveTimer = 0f;
                platformUp = false;
            }
        }

        if (installing)
        {
            // Counts every installing step, including the first wait and the pauses between parts.
            trainingTime += Time.fixedDeltaTime;
            if (firstWaitTimer > 0)
            {
                firstWaitTimer -= Time.fixedDeltaTime;
                return;
            }
            firstWaitTimer = 0f;
            if (waitTimer > 0)
            {
                waitTimer -= Time.fixedDeltaTime;
                return;
            }
            waitTimer = 0f;
            // While a crane or hand move is running, nothing else in the build advances.
            if (craneOnMoving)
            {
                if (moveTimer > 0)
                {
                    moveTimer -= Time.fixedDeltaTime;
                    topCrane.localPosition = Vector3.Lerp(craneMoveStartPos, craneMoveEndPos, (moveTime - moveTimer) / moveTime);
                }
                else
                {
                    // On arrival the crane is snapped to the end point, then step advances and
                    // craneWorking queues the next move; when currentPart is null this goes to
                    // craneWorking's empty-handed branch.
                    moveTimer = craneMoveTime;
                    topCrane.localPosition = craneMoveEndPos;
                    craneOnMoving = false;
                    step++;
                    craneWorking(currentPart);
                }
                // A move queued by craneWorking starts on the next physics step, not this one.
                return;
            }
            else if (craneHandOnMoving)
            {
                if (moveTimer > 0)
                {
                    moveTimer -= Time.fixedDeltaTime;
                    topCraneHand.localPosition = Vector3.Lerp(craneHandMoveStartPos, craneHandMoveEndPos, (moveTime - moveTimer) / moveTime);
                }
                else
                {
                    moveTimer = craneHandMoveTime;
                    topCraneHand.localPosition = craneHandMoveEndPos;
                    craneHandOnMoving = false;
                    step++;
                    craneWorking(currentPart);
                }
                return;
            }
        }
    }

    void loadUnit()
    {
        getIntoFactory();
    }

    /// <summary>
    /// Entry point for the animated build: stores what to build, spawns the hidden preview and
    /// starts the sequence; check canLoadUnit first, since it is false while a build runs.
    /// </summary>
    public void startLoadUnit(string path, string playerId, int type)
    {
        unitPath = path;
        unitPlayerId = playerId;
        unitType = type;
        makePreviewUnit();
        loadUnit();
    }

    /// <summary>
    /// Needs currentUnit and currentUnitStaus from makePreviewUnit. Turns off gravity and the
    /// control, weapon and radar components so none of them act on the preview while the crane
    /// moves its parts, then caches part positions and calls install.
    /// </summary>
    public void getIntoFactory()
    {
        Rigidbody rigid = currentUnit.GetComponent<Rigidbody>();
        if (rigid)
        {
            rigid.useGravity = false;
        }
        VehicleCommander vcommander = currentUnit.GetComponent<VehicleCommander>();
        if (vcommander)
        {
            vcommander.enabled = false;
        }
        HelicopterCommander hcommander = currentUnit.GetComponent<HelicopterCommander>();
        if (hcommander)
        {
            hcommander.enabled = false;
        }
        VehicleDriver vdriver = currentUnit.GetComponent<VehicleDriver>();
        if (vdriver)
        {
            vdriver.enabled = false;
        }
        HelicopterDriver hdriver = currentUnit.GetComponent<HelicopterDriver>();
        if (hdriver)
        {
            hdriver.enabled = false;
        }
        Propeller propeller = currentUnit.GetComponent<Propeller>();
        if (propeller)
        {
            propeller.enabled = false;
        }
        VehicleController vctrl = currentUnit.GetComponent<VehicleController>();
        if (vctrl)
        {
            vctrl.enabled = false;
        }
        Turret turret = currentUnit.GetComponentInChildren<Turret>();
        if (turret)
        {
            turret.enabled = false;
        }
        RocketTurret rturret = currentUnit.GetComponentInChildren<RocketTurret>();
        if (rturret)
        {
            rturret.enabled = false;
        }
        RocketTurretHeli rocketTurretHeli = currentUnit.GetComponent<RocketTurretHeli>();
        if (rocketTurretHeli)
        {
            rocketTurretHeli.enabled = false;
        }
        Radar radar = currentUnit.GetComponent<Radar>();
        if (radar)
        {
            radar.close();
        }
        // Wheel colliders sit on child objects, so all of them are collected and disabled.
        WheelCollider[] colliders = currentUnit.GetComponentsInChildren<WheelCollider>();
        if (colliders != null)
        {
            for (int i=0; i<colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }
        }
        currentUnit.position = hidePoint;
        // The preview faces the factory's rotation turned 180 degrees about y; this is why
        // installWorking puts the unit's right parts on the left robots.
        Vector3 euler = this.transform.rotation.eulerAngles + new Vector3(0, 180, 0);
        currentUnit.rotation = Quaternion.Euler(euler);
        currentRotation = currentUnit.rotation;
        // Runs before the part positions are cached; it only sets the timers.
        setWaitTime();

        currentLeftParts.Clear();
        currentRightParts.Clear();
        vehicleBase = currentUnitStaus.vehicleBase;
        vehicleBaseAddon = currentUnitStaus.vehicleBaseAddon;
        vehicleLeftAddon = currentUnitStaus.vehicleLeftAddon;
        vehicleRightAddon = currentUnitStaus.vehicleRightAddon;
        vehicleLeftAddon2 = currentUnitStaus.vehicleLeftAddon2;
        vehicleRightAddon2 = currentUnitStaus.vehicleRightAddon2;
        vehicleWheels = currentUnitStaus.vehicleWheels;
        vehicleWheelsLeft = currentUnitStaus.vehicleWheelsLeft;
        vehicleWheelsRight = currentUnitStaus.vehicleWheelsRight;
        vehicleWeapon = currentUnitStaus.vehicleWeapon;
        // vehicleBase is read without a null check, so every unit must have one.
        vehicleBasePos = vehicleBase.localPosition;
        if (vehicleBaseAddon != null)
        {
            vehicleBaseAddonPos = vehicleBaseAddon.localPosition;
        }
        if (vehicleLeftAddon != null)
        {
            vehicleLeftAddonPos = vehicleLeftAddon.localPosition;
        }
        if (vehicleRightAddon != null)
        {
            vehicleRightAddonPos = vehicleRightAddon.localPosition;
        }
        if (vehicleLeftAddon2 != null)
        {
            vehicleLeftAddon2Pos = vehicleLeftAddon2.localPosition;
        }
        if (vehicleRightAddon2 != null)
        {
            vehicleRightAddon2Pos = vehicleRightAddon2.localPosition;
        }
        vehicleWheelsLeftPos.Clear();
        vehicleWheelsRightPos.Clear();
        if (vehicleWheels != null)
        {
            vehicleWheelsPos = vehicleWheels.localPosition;
            if (vehicleWheelsLeft != null)
            {
                // Left and right wheels are paired by index, so the right list needs at least as
                // many entries as the left.
                for (int i = 0; i < vehicleWheelsLeft.Count; i++)
                {
                    vehicleWheelsLeftPos.Add(vehicleWheelsLeft[i].localPosition);
                    vehicleWheelsRightPos.Add(vehicleWheelsRight[i].localPosition);
                }
            }
        }
        if (vehicleWeapon != null)
        {
            vehicleWeaponPos = vehicleWeapon.localPosition;
        }
        install();
    }

    /// <summary>
    /// Aborts a build: stops the build machine, returns the crane and hand to their start, and
    /// destroys the carried part, the preview, any real unit not yet handed off, the robot part
    /// lists and every cached part. The platform flags are left as they are, so a platform already
    /// moving keeps moving.
    /// </summary>
    public void reset()
    {
        installing = false;
        trainingTime = 0f;
        topCrane.localPosition = topCraneStartPos;
        topCraneHand.localPosition = topCraneHandStartPos;
        spark.Stop();
        pointLight.enabled = false;
        if (currentPart != null)
        {
            Destroy(currentPart.gameObject);
            currentPart = null;
        }
        if (currentUnit != null)
        {
            Destroy(currentUnit.gameObject);
            currentUnit = null;
        }
        if (realUnit != null)
        {
            Destroy(realUnit.gameObject);
            realUnit = null;
        }
        if (currentLeftParts != null && currentLeftParts.Count > 0)
        {
            for (int i = 0; i < currentLeftParts.Count; i++)
            {
                Destroy(currentLeftParts[i].gameObject);
            }
            currentLeftParts.Clear();
        }
        if (currentRightParts != null && currentRightParts.Count > 0)
        {
            for (int i = 0; i < currentRightParts.Count; i++)
            {
                Destroy(currentRightParts[i].gameObject);
            }
            currentRightParts.Clear();
        }
        if (vehicleBase != null)
        {
            Destroy(vehicleBase.gameObject);
            vehicleBase = null;
        }
        if (vehicleBaseAddon != null)
        {
            Destroy(vehicleBaseAddon.gameObject);
            vehicleBaseAddon = null;
        }
        if (vehicleLeftAddon != null)
        {
            Destroy(vehicleLeftAddon.gameObject);
            vehicleLeftAddon = null;
        }
        if (vehicleRightAddon != null)
        {
            Destroy(vehicleRightAddon.gameObject);
            vehicleRightAddon = null;
        }
        if (vehicleLeftAddon2 != null)
        {
            Destroy(vehicleLeftAddon2.gameObject);
            vehicleLeftAddon2 = null;
        }
        if (vehicleRightAddon2 != null)
        {
            Destroy(vehicleRightAddon2.gameObject);
            vehicleRightAddon2 = null;
        }
        if (vehicleWheels != null)
        {
            Destroy(vehicleWheels.gameObject);
            vehicleWheels = null;
        }
        if (vehicleWeapon != null)
        {
            Destroy(vehicleWeapon.gameObject);
            vehicleWeapon = null;
        }
        // Entries may already have been destroyed along with the preview, so each one is checked
        // for null first.
        if (vehicleWheelsLeft != null && vehicleWheelsLeft.Count > 0)
        {
            for (int i = 0; i < vehicleWheelsLeft.Count; i++)
            {
                if (vehicleWheelsLeft[i] != null)
                {
                    Destroy(vehicleWheelsLeft[i].gameObject);
                }
            }
            vehicleWheelsLeft.Clear();
        }
        if (vehicleWheelsRight != null && vehicleWheelsRight.Count > 0)
        {
            for (int i = 0; i < vehicleWheelsRight.Count; i++)
            {
                if (vehicleWheelsRight[i] != null)
                {
                    Destroy(vehicleWheelsRight[i].gameObject);
                }
            }
            vehicleWheelsRight.Clear();
        }
    }

    /// <summary>
    /// Places the preview 500 units below platform2Point and queues step 0 at once; the first crane
    /// move still waits for firstWaitTimer in FixedUpdate.
    /// </summary>
    private void install()
    {
        installing = true;
        installStep = 0;
        trainingTime = 0f;
        putUnitOnPlatform(currentUnit);
        installWorking();
    }

    /// <summary>
    /// Picks the part for installStep by unit kind. Tracked units build the base (wheels attached),
    /// the base addon, then the weapon while robots add the side addons. Wheeled ground units build
    /// the base, then the base addon while robots add the wheels, then the weapon with the side
    /// addons. Air units build the base with the first side addons, the base addon with the second
    /// pair, the weapon, then an extra empty crane pass. The last case rebuilds the preview's
    /// hierarchy, spawns the real unit and destroys the preview.
    /// </summary>
    private void installWorking()
    {
        if (currentUnitStaus.isTrackUnit)
        {
            switch (installStep)
            {
                case 0:
                    installPart(currentUnitStaus.vehicleBase);
                    break;
                case 1:
                    installPart(currentUnitStaus.vehicleBaseAddon);
                    break;
                case 2:
                    // The unit's right addon goes to the left robots and its left addon to the
                    // right robots, to match the preview's 180-degree turn.
                    if (currentUnitStaus.vehicleRightAddon != null && currentUnitStaus.vehicleLeftAddon != null)
                    {
                        currentLeftParts = new List<Transform>();
                        currentLeftParts.Add(currentUnitStaus.vehicleRightAddon);
                        currentRightParts = new List<Transform>();
                        currentRightParts.Add(currentUnitStaus.vehicleLeftAddon);
                    }
                    if (currentUnitStaus.vehicleWeapon != null)
                    {
                        installPart(currentUnitStaus.vehicleWeapon);
                    }
                    else
                    {
                        // Without a weapon this step is skipped by recursing straight into the
                        // final case in the same call.
                        installStep++;
                        waitTimer = waitTime;
                        installWorking();
                    }
                    break;
                default:
                    adjustUnit();
                    makeRealUnit();
                    removePreviewUnit();
                    installing = false;
                    trainingTime = 0f;
                    break;
            }
        }
        else if (!currentUnitStaus.isTrackUnit && !currentUnitStaus.isAirUnit)
        {
            switch (installStep)
            {
                case 0:
                    installPart(currentUnitStaus.vehicleBase);
                    break;
                case 1:
                    // AddRange copies the wheel lists, so clearing these lists in craneWorking
                    // leaves the unit's own wheel lists intact.
                    currentLeftParts = new List<Transform>();
                    currentLeftParts.AddRange(currentUnitStaus.vehicleWheelsRight);
                    currentRightParts = new List<Transform>();
                    currentRightParts.AddRange(currentUnitStaus.vehicleWheelsLeft);
                    installPart(currentUnitStaus.vehicleBaseAddon);
                    break;
                case 2:
                    if (currentUnitStaus.vehicleRightAddon != null && currentUnitStaus.vehicleLeftAddon != null)
                    {
                        currentLeftParts = new List<Transform>();
                        currentLeftParts.Add(currentUnitStaus.vehicleRightAddon);
                        currentRightParts = new List<Transform>();
                        currentRightParts.Add(currentUnitStaus.vehicleLeftAddon);
                    }
                    if (currentUnitStaus.vehicleWeapon != null)
                    {
                        installPart(currentUnitStaus.vehicleWeapon);
                    }
                    else
                    {
                        installStep++;
                        waitTimer = 0f;
                        installWorking();
                    }
                    break;
                default:
                    adjustUnit();
                    makeRealUnit();
                    removePreviewUnit();
                    installing = false;
                    trainingTime = 0f;
                    break;
            }
        }
        else if (currentUnitStaus.isAirUnit)
        {
            switch (installStep)
            {
                case 0:
                    if (currentUnitStaus.vehicleRightAddon != null && currentUnitStaus.vehicleLeftAddon != null)
                    {
                        currentLeftParts = new List<Transform>();
                        currentLeftParts.Add(currentUnitStaus.vehicleRightAddon);
                        currentRightParts = new List<Transform>();
                        currentRightParts.Add(currentUnitStaus.vehicleLeftAddon);
                    }
                    installPart(currentUnitStaus.vehicleBase);
                    break;
                case 1:
                    if (currentUnitStaus.vehicleRightAddon2 != null && currentUnitStaus.vehicleLeftAddon2 != null)
                    {
                        currentLeftParts = new List<Transform>();
                        currentLeftParts.Add(currentUnitStaus.vehicleRightAddon2);
                        currentRightParts = new List<Transform>();
                        currentRightParts.Add(currentUnitStaus.vehicleLeftAddon2);
                    }
                    installPart(currentUnitStaus.vehicleBaseAddon);
                    break;
                case 2:
                    if (currentUnitStaus.vehicleWeapon != null)
                    {
                        installPart(currentUnitStaus.vehicleWeapon);
                    }
                    else
                    {
                        installStep++;
                        waitTimer = 0f;
                        installWorking();
                    }
                    break;
                case 3:
                    // Spawns the real unit and parks the preview out of sight, then runs a crane
                    // cycle without a part; that cycle's default case advances to the final case,
                    // which destroys the preview.
                    adjustUnit();
                    makeRealUnit();
                    currentUnit.position = hidePoint;
                    craneMove();
                    break;
                default:
                    removePreviewUnit();
                    installing = false;
                    trainingTime = 0f;
                    break;
            }
        }
    }

    /// <summary>
    /// Finishes the build at once from any step, places the real unit at pos and activates it.
    /// Needs currentUnit to exist. makeRealUnitRPC still starts the platform lowering.
    /// </summary>
    public void forceOut(Vector3 pos)
    {
        adjustUnit();
        makeRealUnit();
        removePreviewUnit();
        installing = false;
        trainingTime = 0f;
        realUnit.position = pos;
        realUnitStatus.activeUnit();
    }

    /// <summary>
    /// Starts the six crane sub-steps for one part; for a tracked unit's base, the wheels are
    /// parented to the base first so they are lifted and carried with it.
    /// </summary>
    private void installPart(Transform part)
    {
        step = 0;
        if (part == currentUnitStaus.vehicleBase && currentUnitStaus.isTrackUnit)
        {
            currentUnitStaus.vehicleWheels.parent = currentUnitStaus.vehicleBase;
        }
        currentPart = part;
        craneWorking(part);
    }

    private void craneMove()
    {
        // Clearing currentPart makes FixedUpdate continue this cycle through craneWorking's
        // empty-handed branch after the first move.
        step = 0;
        currentPart = null;
        craneWorkingHeli();
    }

    /// <summary>
    /// Each call queues one move for the current step; FixedUpdate increments step and calls back
    /// when the move ends, so a part takes six moves before the default case moves to the next
    /// part.
    /// </summary>
    private void craneWorking(Transform target)
    {
        if (target != null)
        {
            switch (step)
            {
                case 0:
                    // Step 0: the crane travels over platform 2.
                    craneMove(topCranePickPos);
                    break;
                case 1:
                    // Step 1: the hand lowers to the part's position raised by 500, where the part
                    // will be once lifted.
                    craneHandMove(craneHandTargetPosition(target.position + cranePartOffset - grabOffset));
                    break;
                case 2:
                    // Step 2: the part is raised 500 and parented to the hand, so the hand carries
                    // it when it returns to its start height.
                    putPartOnPlatform(target);
                    grabPart(topCraneHand, topCraneHandOffset, target);
                    craneHandMove(topCraneHandStartPos);
                    break;
                case 3:
                    // Step 3: the crane returns over platform 1 with the part.
                    craneMove(topCraneStartPos);
                    break;
                case 4:
                    // Step 4: queued side parts are moved to the robot platform level and given to
                    // the robots, then the lists are cleared; currentRightParts must hold at least
                    // as many parts as currentLeftParts. The hand then lowers by the platform
                    // height difference below the pickup height.
                    if (currentLeftParts != null && currentLeftParts.Count > 0)
                    {
                        for (int i = 0; i < currentLeftParts.Count; i++)
                        {
                            putPartOnRobotPlatform(currentLeftParts[i]);
                            putPartOnRobotPlatform(currentRightParts[i]);
                        }
                        robotWork(currentLeftParts, currentRightParts);
                        currentLeftParts.Clear();
                        currentRightParts.Clear();
                    }
                    craneHandMove(craneHandTargetPosition(craneHandPickupPos + new Vector3(0, -heightBetweenPlayform, 0)));
                    break;
                case 5:
                    // Step 5: the flash shows only if the factory is revealed; the part is
                    // unparented and the hand rises empty.
                    if (parentUnit.revealed)
                    {
                        spark.Play();
                        pointLight.enabled = true;
                        lightTimer = lightTime;
                    }
                    releasePart(target);
                    craneHandMove(topCraneHandStartPos);
                    break;
                default:
                    // After step 5 the next part begins, after a pause of waitTime.
                    installStep++;
                    waitTimer = waitTime;
                    installWorking();
                    break;
            }
        }
        else
        {
            // With no part, the same sub-steps run with the hand held at its start height, so only
            // the crane's travel out and back is visible.
            switch (step)
            {
                case 0:
                    craneMove(topCranePickPos);
                    break;
                case 1:
                    craneHandMove(topCraneHandStartPos);
                    break;
                case 2:
                    craneHandMove(topCraneHandStartPos);
                    break;
                case 3:
                    craneMove(topCraneStartPos);
                    break;
                case 4:
                    craneHandMove(topCraneHandStartPos);
                    break;
                case 5:
                    craneHandMove(topCraneHandStartPos);
                    break;
                default:
                    installStep++;
                    waitTimer = waitTime;
                    installWorking();
                    break;
            }
        }
    }

    private void craneWorkingHeli()
    {
        switch (step)
        {
            case 0:
                craneMove(topCranePickPos);
                break;
            case 1:
                helicopterMoveOut();
                craneHandMove(topCraneHandStartPos);
                break;
            case 2:
                craneHandMove(topCraneHandStartPos);
                break;
            case 3:
                craneMove(topCraneStartPos);
                break;
            case 4:
                craneHandMove(topCraneHandStartPos);
                break;
            case 5:
                craneHandMove(topCraneHandStartPos);
                break;
            default:
                installStep++;
                waitTimer = waitTime;
                installWorking();
                break;
        }
    }

    /// <summary>
    /// Maps one to four part pairs onto robot pairs: robot 3 always takes the first pair and robot
    /// 0 the last, with 1 and 2 between; any other count starts no robot. Three wheel pairs go to
    /// robots 3, 1 and 0 for list entries 0, 1 and 2. With one pair, robots 0 and 3 both work on
    /// the same part with different last arguments.
    /// </summary>
    private void robotWork(List<Transform> leftParts, List<Transform> rightParts)
    {
        if (leftParts.Count == 1)
        {
            leftRobots[0].startWork(leftParts[0], false, true);
            rightRobots[0].startWork(rightParts[0], false, true);
            leftRobots[3].startWork(leftParts[0], false, false);
            rightRobots[3].startWork(rightParts[0], false, false);
        }
        else if (leftParts.Count == 2)
        {
            leftRobots[0].startWork(leftParts[1], true, true);
            rightRobots[0].startWork(rightParts[1], true, true);
            leftRobots[3].startWork(leftParts[0], true, true);
            rightRobots[3].startWork(rightParts[0], true, true);
        }
        else if (leftParts.Count == 3)
        {
            leftRobots[0].startWork(leftParts[2], true, true);
            rightRobots[0].startWork(rightParts[2], true, true);
            leftRobots[1].startWork(leftParts[1], true, true);
            rightRobots[1].startWork(rightParts[1], true, true);
            leftRobots[3].startWork(leftParts[0], true, true);
            rightRobots[3].startWork(rightParts[0], true, true);
        }
        else if (leftParts.Count == 4)
        {
            leftRobots[0].startWork(leftParts[3], true, true);
            rightRobots[0].startWork(rightParts[3], true, true);
            leftRobots[1].startWork(leftParts[2], true, true);
            rightRobots[1].startWork(rightParts[2], true, true);
            leftRobots[2].startWork(leftParts[1], true, true);
            rightRobots[2].startWork(rightParts[1], true, true);
            leftRobots[3].startWork(leftParts[0], true, true);
            rightRobots[3].startWork(rightParts[0], true, true);
        }
    }

    /// <summary>
    /// Puts every cached part back under the preview's child named Body at the local position
    /// captured in getIntoFactory; wheels and ground weapons go under the unit root instead, and
    /// air weapons under Body.
    /// </summary>
    private void adjustUnit()
    {
        Transform body = currentUnit.Find("Body");

        currentUnitStaus.vehicleBase.parent = body;
        vehicleBase.localPosition = vehicleBasePos;

        if (vehicleBaseAddon != null)
        {
            currentUnitStaus.vehicleBaseAddon.parent = body;
            vehicleBaseAddon.localPosition = vehicleBaseAddonPos;
        }

        if (vehicleLeftAddon != null)
        {
            currentUnitStaus.vehicleLeftAddon.parent = body;
            vehicleLeftAddon.localPosition = vehicleLeftAddonPos;
        }

        if (vehicleRightAddon != null)
        {
            currentUnitStaus.vehicleRightAddon.parent = body;
            vehicleRightAddon.localPosition = vehicleRightAddonPos;
        }

        if (vehicleLeftAddon2 != null)
        {
            currentUnitStaus.vehicleLeftAddon2.parent = body;
            vehicleLeftAddon2.localPosition = vehicleLeftAddon2Pos;
        }

        if (vehicleRightAddon2 != null)
        {
            currentUnitStaus.vehicleRightAddon2.parent = body;
            vehicleRightAddon2.localPosition = vehicleRightAddon2Pos;
        }

        if (vehicleWheels != null)
        {
            currentUnitStaus.vehicleWheels.parent = currentUnit;
            vehicleWheels.localPosition = vehicleWheelsPos;
            if (vehicleWheelsLeft != null)
            {
                for (int i = 0; i < vehicleWheelsLeft.Count; i++)
                {
                    // Each wheel is parented under the wheel group before its local position is
                    // restored, so the saved offsets are relative to that group.
                    vehicleWheelsLeft[i].parent = currentUnitStaus.vehicleWheels;
                    vehicleWheelsRight[i].parent = currentUnitStaus.vehicleWheels;
                    vehicleWheelsLeft[i].localPosition = vehicleWheelsLeftPos[i];
                    vehicleWheelsRight[i].localPosition = vehicleWheelsRightPos[i];
                }
            }
        }

        if (currentUnitStaus.vehicleWeapon != null)
        {
            if (!currentUnitStaus.isAirUnit)
            {
                currentUnitStaus.vehicleWeapon.parent = currentUnit;
                currentUnitStaus.vehicleWeapon.localPosition = vehicleWeaponPos;
            }
            else
            {
                currentUnitStaus.vehicleWeapon.parent = body;
                currentUnitStaus.vehicleWeapon.localPosition = vehicleWeaponPos;
            }
        }
    }

    /// <summary>
    /// A new build may only start when none is running.
    /// </summary>
    public bool canLoadUnit()
    {
        return !installing;
    }

    /// <summary>
    /// World-space vector of the crane's travel between the platforms.
    /// </summary>
    public Vector3 getCraneOffset()
    {
        return topCrane.TransformVector(craneTotalOffset);
    }

    /// <summary>
    /// The offset argument is not used; the part keeps its world position when parented, and its
    /// pickup position is recorded for step 4.
    /// </summary>
    public void grabPart(Transform hand, Vector3 offset, Transform target)
    {
        craneHandPickupPos = target.position;
        target.parent = hand;
    }

    public void releasePart(Transform target)
    {
        // Setting parent to null keeps the part's world position, so it stays where the hand left
        // it.
        target.parent = null;
    }

    private Vector3 craneTargetPosition(Vector3 position)
    {
        Vector3 targetpoint = topCrane.InverseTransformPoint(position);
        targetpoint.x = topCrane.localPosition.x;
        targetpoint.y = topCrane.localPosition.y;
        targetpoint.z = topCrane.localPosition.z - (targetpoint.z - topCrane.localPosition.z);
        return targetpoint + topCraneOffset;
    }

    /// <summary>
    /// Keeps the hand's local x and z and takes y from the target point relative to the hand, plus
    /// the 250-unit offset; a point 400 units below the hand at unit scale gives a local y of -650.
    /// </summary>
    private Vector3 craneHandTargetPosition(Vector3 position)
    {
        Vector3 targetpoint = topCraneHand.InverseTransformPoint(position);
        targetpoint.x = topCraneHand.localPosition.x;
        targetpoint.z = topCraneHand.localPosition.z;
        return targetpoint + topCraneHandOffset;
    }

    /// <summary>
    /// The move starts from wherever the hand is now; FixedUpdate carries it to pos over
    /// craneHandMoveTime.
    /// </summary>
    private void craneHandMove(Vector3 pos)
    {
        moveTime = craneHandMoveTime;
        moveTimer = moveTime;
        craneHandMoveStartPos = topCraneHand.localPosition;
        craneHandMoveEndPos = pos;
        craneHandOnMoving = true;
    }

    private void craneMove(Vector3 pos)
    {
        moveTime = craneMoveTime;
        moveTimer = moveTime;
        craneMoveStartPos = topCrane.localPosition;
        craneMoveEndPos = pos;
        craneOnMoving = true;
    }

    /// <summary>
    /// Starts a platform run of platformMoveTime; lowering also schedules the hand-off and the
    /// later rise in FixedUpdate.
    /// </summary>
    private void platformMove(bool isDown)
    {
        if (isDown)
        {
            platformDown = true;
            platformMoveTimer = platformMoveTime;
        }
        else
        {
            platformUp = true;
            platformMoveTimer = platformMoveTime;
        }
    }

    private void putUnitOnPlatform(Transform target)
    {
        // Air units sit 0.5 higher along their own up axis.
        target.position = platform2Point.position + grabOffset;
        if (currentUnitStaus.isAirUnit)
        {
            target.position += target.up * 0.5f;
        }
    }

    private void putPartOnPlatform(Transform target)
    {
        // Lifts the part by 500 to its shown position before the hand takes it.
        target.position -= grabOffset;
    }

    private void putPartOnRobotPlatform(Transform target)
    {
        // Drops by the platform height difference and lifts by 500; with a height difference of
        // 20, the part's y rises by 480 in total.
        target.position = target.position - new Vector3(0, heightBetweenPlayform, 0) - grabOffset;
    }

    /// <summary>
    /// The remaining time is computed from the unit's train time: 30 seconds with the default times
    /// leaves 30 - (3 + 6 + 12) = 9. Both branches set waitTime to zero, and waitTimer takes the
    /// value waitTime had before this call.
    /// </summary>
    private void setWaitTime()
    {
        float total = UnitData.ud.getUnitData(currentUnitStaus.unitType).trainTime;
        float remain = total - (firstWaitTime + 3 * 2 * craneMoveTime + 3 * 4 * craneHandMoveTime);
        firstWaitTimer = firstWaitTime;
        waitTimer = waitTime;
        if (remain <= 0)
        {
            waitTime = 0f;
        }
        else
        {
            waitTime = 0f;
        }
    }

    /// <summary>
    /// Requires realUnit; vehicles and helicopters are both handed to their commander's factoryMove
    /// with this factory's TrainUnit, after which the factory no longer tracks the unit. With
    /// connectType 2 it returns early and realUnit stays set.
    /// </summary>
    private void moveOut()
    {
        if (connectType == 2)
        {
            return;
        }
        VehicleCommander vcommander = realUnit.GetComponent<VehicleCommander>();
        if (vcommander)
        {
            vcommander.factoryMove(GetComponent<TrainUnit>());
        }
        else
        {
            HelicopterCommander hcommander = realUnit.GetComponent<HelicopterCommander>();
            if (hcommander)
            {
                hcommander.factoryMove(GetComponent<TrainUnit>());
            }
        }
        realUnit = null;
    }

    private void helicopterMoveOut()
    {
        if (connectType == 2)
        {
            return;
        }
        VehicleCommander vcommander = realUnit.GetComponent<VehicleCommander>();
        if (vcommander)
        {
            vcommander.factoryMove(GetComponent<TrainUnit>());
        }
        else
        {
            HelicopterCommander hcommander = realUnit.GetComponent<HelicopterCommander>();
            if (hcommander)
            {
                hcommander.factoryMove(GetComponent<TrainUnit>());
            }
        }
        realUnit = null;
    }

    /// <summary>
    /// Looks up the prefab manager again if Awake's lookup returned null. The preview spawns at
    /// hidePoint with identity rotation and briefly becomes lastTrainedUnit, until makeRealUnitRPC
    /// replaces it with the real unit.
    /// </summary>
    public void makePreviewUnit()
    {
        if (unitPrefabManager == null)
        {
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }

        Transform unit = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), hidePoint, Quaternion.identity);
        GetComponent<TrainUnit>().lastTrainedUnit = unit.gameObject;
        UnitDataSet d = UnitData.ud.getUnitData(unitType);
        UnitStatusControl usc = unit.GetComponent<UnitStatusControl>();
        usc.setUnitInfo(unitPlayerId, unitType, d.life, d.armorType);
        currentUnit = unit;
        currentUnitStaus = usc;
    }

    public void removePreviewUnit()
    {
        // Destroy takes effect at the end of the frame, but the references are cleared at once, so
        // anything reading them afterwards sees null.
        Destroy(currentUnit.gameObject);
        currentUnit = null;
        currentUnitStaus = null;
    }

    public void makeRealUnit()
    {
        makeRealUnitRPC();
    }

    public void makeRealUnitRPC()
    {
        // The real unit spawns on platform 1 with the preview's rotation, and the platform starts
        // lowering; moveOut runs once it reaches the bottom.
        Transform unit = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), platform1Point.position, currentRotation);
        GetComponent<TrainUnit>().lastTrainedUnit = unit.gameObject;
        UnitDataSet d = UnitData.ud.getUnitData(unitType);
        UnitStatusControl usc = unit.GetComponent<UnitStatusControl>();
        usc.setUnitInfo(unitPlayerId, unitType, d.life, d.armorType);
        realUnit = unit;
        realUnitStatus = usc;
        platformMove(true);
    }

    private TrainUnit trainUnit;
    private Transform summonPoint;
    /// <summary>
    /// Spawns a unit straight at summonPoint, turned 90 degrees about y from the factory, with no
    /// crane, robots or platform; unitPath is taken from the unit data rather than from an
    /// argument.
    /// </summary>
    public void makeUnit(int unitTypeInput, string playerIdInput)
    {
        unitType = unitTypeInput;
        unitPlayerId = playerIdInput;

        if (unitPrefabManager == null)
        {
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }

        UnitDataSet d = UnitData.ud.getUnitData(unitType);
        unitPath = d.prefabId;

        Transform unit = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), summonPoint.position, Quaternion.Euler(this.transform.rotation.eulerAngles + new Vector3(0, 90, 0)));
        unit.GetComponent<UnitStatusControl>().setUnitInfo(unitPlayerId, unitType, d.life, d.armorType);
        UnitStatusControl usc = unit.GetComponent<UnitStatusControl>();
        trainUnit.lastTrainedUnit = unit.gameObject;
        VehicleCommander vc = usc.GetComponent<VehicleCommander>();
        // Vehicles drive out through factoryMove; helicopters are activated here and sent on an
        // attack move to the TrainUnit's relay point.
        if (vc)
        {
            vc.factoryMove(trainUnit);
        }
        else
        {
            HelicopterCommander hc = usc.GetComponent<HelicopterCommander>();
            if (hc)
            {
                usc.activeUnit();
                hc.AttackMoveToPosition(trainUnit.relayPoint.position);
            }
        }
    }
}
