/*
 * Animates a shipyard building that assembles a ship unit part by part with two cranes and then
 * releases a playable copy. startLoadUnit spawns an inert preview ship at the summon point, reads
 * the number of install steps from UnitData and starts step 1. applyInstallWork chooses the parts
 * for a step, and pickupPart, transferPart and releasePart each set start and end positions plus
 * timers and move actionStep from 1 to 3. FixedUpdate plays those timed moves each physics tick,
 * advances to the next step, and after the last one lowers baseFrame, slides the preview ship out,
 * destroys it and calls makeUnit to spawn the real unit at moveOutAgent. setShipyardInfo has to
 * run before the first startLoadUnit, because it stores the crane rest positions, offsets and
 * station vectors that every move depends on.
 */
using UnityEngine;

public class Shipyard : MonoBehaviour
{
    /// <summary>
    /// Prefab path, owner id and unit type of the ship being built, set by startLoadUnit and read
    /// again by makePreviewUnit and makeUnit.
    /// </summary>
    public string unitPath;
    public string unitPlayerId;
    public int unitType;

    /// <summary>
    /// The preview ship is spawned at summonPoint; targets read from its parts are shifted by
    /// summonToPrepare and prepareToInstall to reach the other two stations.
    /// </summary>
    public Transform summonPoint;
    public Transform preparePoint;
    public Transform installPoint;

    /// <summary>
    /// Its ground hit point becomes the building's relay point in Start.
    /// </summary>
    public Transform defaultRelayPoint;

    public Transform crane1;//左手
    public Transform craneBody1;
    public Transform craneHand1;
    public Transform crane2;//右手
    public Transform craneBody2;
    public Transform craneHand2;

    /// <summary>
    /// Point 1 of each line is set to its hand's local position on every install tick, so the drawn
    /// cable end follows the hand.
    /// </summary>
    public LineRenderer crane1Line;
    public LineRenderer crane2Line;

    /// <summary>
    /// Moved down and back up during move-out; the finished preview ship is parented to it for the
    /// downward part.
    /// </summary>
    public Transform baseFrame;

    /// <summary>
    /// The real unit spawns at this transform, and its horizontal distance from the ship sets how
    /// far the preview ship slides out.
    /// </summary>
    public Transform moveOutAgent;
    private float moveOutTimer;
    /// <summary>
    /// Length of the move-out phase in seconds, split into quarters: the first lowers baseFrame,
    /// the middle half slides the ship, the last raises baseFrame.
    /// </summary>
    private float moveOutTime = 12f;
    private Vector3 hidePoint = Config.HIDE_POS;

    /// <summary>
    /// Vectors from carriage pivot to hand (Z) and from body to hand (X) in the parent's space, set
    /// in setShipyardInfo; adding one to a target in local space gives the pivot position that puts
    /// the hand over the target on that axis.
    /// </summary>
    public Vector3 crane1OffsetZ;
    public Vector3 crane1OffsetX;
    public Vector3 crane2OffsetZ;
    public Vector3 crane2OffsetX;
    /// <summary>
    /// World-space vectors from summon to prepare station and from prepare to install station,
    /// fixed in setShipyardInfo.
    /// </summary>
    private Vector3 summonToPrepare;
    private Vector3 prepareToInstall;

    /// <summary>
    /// When this is 2, makeUnit returns without spawning anything.
    /// </summary>
    private int connectType;

    private UnitPrefabManager unitPrefabManager;
    private Transform currentUnit;
    private UnitStatusControl currentUnitStaus;
    //船相關參數
    private Ship currentShip;
    private ShipWorkingPart currentShipWorkingPart;
    private Quaternion currentRotation;

    /// <summary>
    /// 0 means idle, 1 to maxInstallStep are assembly steps, and maxInstallStep + 1 is the move-out
    /// phase.
    /// </summary>
    public int installStep;

    private Vector3 crane1DefaultPos;
    private Vector3 craneBody1DefaultPos;
    private Vector3 craneHand1DefaultPos;
    private Vector3 crane2DefaultPos;
    private Vector3 craneBody2DefaultPos;
    private Vector3 craneHand2DefaultPos;

    /// <summary>
    /// Start and end local positions for the current Lerp of each crane piece; the carriage moves
    /// only along local z, the body only along x and the hand only along y, because the other
    /// components are copied from the start position. The ...2 pair holds the hand's lowering move
    /// in actionStep 2.
    /// </summary>
    public Vector3 crane1StartPos;
    public Vector3 crane1EndPos;
    public Vector3 craneBody1StartPos;
    public Vector3 craneBody1EndPos;
    public Vector3 craneHand1StartPos;
    public Vector3 craneHand1EndPos;
    public Vector3 craneHand1StartPos2;
    public Vector3 craneHand1EndPos2;
    public Vector3 crane2StartPos;
    public Vector3 crane2EndPos;
    public Vector3 craneBody2StartPos;
    public Vector3 craneBody2EndPos;
    public Vector3 craneHand2StartPos;
    public Vector3 craneHand2EndPos;
    public Vector3 craneHand2StartPos2;
    public Vector3 craneHand2EndPos2;
    /// <summary>
    /// Durations in seconds; each matching timer counts down from its duration, and the elapsed
    /// fraction drives a Lerp.
    /// </summary>
    private float craneTime = 1f;
    private float craneTimer;

    private float craneBodyTime = 1f;
    private float craneBodyTimer;

    private float craneHandEmptyTime = 1f;
    private float craneHandTimer;

    private float craneHandLoadUpTime = 1f;

    private float craneHandLoadDownTime = 2.5f;
    private float craneHandTimer2;


    private float speedFactor = 1f;
    private float factor;

    /// <summary>
    /// 1 moves carriage, body and empty hand to the part; 2 lifts the hand, moves the body and
    /// lowers the hand with the part; 3 returns the empty hand. It is 0 only between steps.
    /// </summary>
    public int actionStep;
    //零件
    private Transform currentInstallPart1;
    private Transform currentInstallPart2;
    //吊取船零件目的工作點
    private Vector3 crane1TargetPos;
    private Vector3 crane2TargetPos;

    private Vector3 baseFrameStartPos;
    private Vector3 baseFrameEndPos;

    private Vector3 moveOutStartPos;
    private Vector3 moveOutEndPos;
    private float moveOutRange;

    private PlayerSet playerSet;
    private TrainUnit trainUnit;
    /// <summary>
    /// Set to shipInstallStep1 + shipInstallStep2 from the unit's data.
    /// </summary>
    private int maxInstallStep;
    private int maxInstallStep1;
    private int maxInstallStep2;

    private ToolManager tm;

    void Awake()
    {
        // Fetched in Awake so that Start and FixedUpdate can use it.
        tm = GameTool.getToolManager();
    }

    void Start()
    {
        Building building = GetComponent<Building>();
        building.setRelayPoint(tm.getGroundHitPoint(defaultRelayPoint.position));
    }

    void FixedUpdate()
    {
        // Runs only while building: steps 1 to maxInstallStep assemble, and maxInstallStep + 1
        // covers the first three quarters of move-out; the last quarter is handled further down
        // once installStep is back to 0.
        if (installStep > 0 && installStep <= maxInstallStep + 1)
        {

            crane1Line.SetPosition(1, craneHand1.localPosition);
            crane2Line.SetPosition(1, craneHand2.localPosition);


            if (installStep <= maxInstallStep)
            {
                // Each actionStep is a chain of timers where only the first one still above zero
                // advances on a tick, so the moves happen strictly one after another.
                if (actionStep == 1)
                {
                    //move to position 1
                    if (craneTimer > 0)
                    {
                        // With fixedDeltaTime 0.02 and speedFactor 1, craneTime 1 takes 50 ticks;
                        // after the first tick craneTimer is 0.98 and factor is 0.02. Vector3.Lerp
                        // clamps factor, so an overshoot on the last tick still ends exactly at
                        // the end position.
                        craneTimer -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneTime - craneTimer) / craneTime;

                        crane1.localPosition = Vector3.Lerp(crane1StartPos, crane1EndPos, factor);
                        crane2.localPosition = Vector3.Lerp(crane2StartPos, crane2EndPos, factor);
                    }
                    //move to position 2
                    else if (craneBodyTimer > 0)
                    {
                        craneBodyTimer -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneBodyTime - craneBodyTimer) / craneBodyTime;

                        craneBody1.localPosition = Vector3.Lerp(craneBody1StartPos, craneBody1EndPos, factor);
                        craneBody2.localPosition = Vector3.Lerp(craneBody2StartPos, craneBody2EndPos, factor);

                        // On the tick the body arrives, the hand targets are converted into the
                        // parent space again, replacing the values pickupPart set, while the hand
                        // keeps its current x and z.
                        if (craneBodyTimer <= 0)
                        {
                            //setup craneHand's parameter for step 3
                            craneHand1StartPos = craneHand1.localPosition;
                            craneHand1EndPos = craneHand1.parent.InverseTransformPoint(crane1TargetPos + summonToPrepare);
                            craneHand1EndPos.x = craneHand1StartPos.x;
                            craneHand1EndPos.z = craneHand1StartPos.z;

                            craneHand2StartPos = craneHand2.localPosition;
                            craneHand2EndPos = craneHand2.parent.InverseTransformPoint(crane1TargetPos + summonToPrepare);
                            craneHand2EndPos.x = craneHand2StartPos.x;
                            craneHand2EndPos.z = craneHand2StartPos.z;
                        }
                    }
                    else if (craneHandTimer > 0)
                    {
                        craneHandTimer -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneHandEmptyTime - craneHandTimer) / craneHandEmptyTime;

                        craneHand1.localPosition = Vector3.Lerp(craneHand1StartPos, craneHand1EndPos, factor);
                        craneHand2.localPosition = Vector3.Lerp(craneHand2StartPos, craneHand2EndPos, factor);
                    }
                    //pickup complete
                    else
                    {
                        // All three timers have run out, so the part goes to the cranes and
                        // actionStep 2 is set up.
                        transferPart();
                    }
                }

                else if (actionStep == 2)
                {
                    // This step lifts the hand, then moves the body, then lowers the hand; the
                    // carriage is not moved in actionStep 2.
                    if (craneHandTimer > 0)
                    {
                        craneHandTimer -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneHandLoadUpTime - craneHandTimer) / craneHandLoadUpTime;

                        craneHand1.localPosition = Vector3.Lerp(craneHand1StartPos, craneHand1EndPos, factor);
                        craneHand2.localPosition = Vector3.Lerp(craneHand2StartPos, craneHand2EndPos, factor);
                    }
                    //move to position 2
                    else if (craneBodyTimer > 0)
                    {
                        craneBodyTimer -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneBodyTime - craneBodyTimer) / craneBodyTime;

                        craneBody1.localPosition = Vector3.Lerp(craneBody1StartPos, craneBody1EndPos, factor);
                        craneBody2.localPosition = Vector3.Lerp(craneBody2StartPos, craneBody2EndPos, factor);

                        // Once the body arrives, the lowering target is the attach point shifted
                        // by both station vectors, which places the part at the install station,
                        // and craneHandTimer2 restarts so the lowering runs its full 2.5 s.
                        if (craneBodyTimer <= 0)
                        {
                            //setup craneHand's parameter for step 3
                            craneHand1StartPos2 = craneHand1.localPosition;
                            craneHand1EndPos2 = craneHand1.parent.InverseTransformPoint(crane1TargetPos + summonToPrepare + prepareToInstall);
                            craneHand1EndPos2.x = craneHand1StartPos2.x;
                            craneHand1EndPos2.z = craneHand1StartPos2.z;

                            craneHand2StartPos2 = craneHand2.localPosition;
                            craneHand2EndPos2 = craneHand2.parent.InverseTransformPoint(crane2TargetPos + summonToPrepare + prepareToInstall);
                            craneHand2EndPos2.x = craneHand2StartPos2.x;
                            craneHand2EndPos2.z = craneHand2StartPos2.z;

                            craneHandTimer2 = craneHandLoadDownTime;
                        }
                    }
                    else if (craneHandTimer2 > 0)
                    {
                        craneHandTimer2 -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneHandLoadDownTime - craneHandTimer2) / craneHandLoadDownTime;

                        craneHand1.localPosition = Vector3.Lerp(craneHand1StartPos2, craneHand1EndPos2, factor);
                        craneHand2.localPosition = Vector3.Lerp(craneHand2StartPos2, craneHand2EndPos2, factor);
                    }
                    //pickup complete
                    else
                    {
                        // Lowering is done: the parts are attached to the ship and the hands are
                        // sent back up.
                        releasePart();
                    }

                }

                else if (actionStep == 3)
                {
                    //move to position 4
                    if (craneHandTimer > 0)
                    {
                        craneHandTimer -= Time.fixedDeltaTime * speedFactor;

                        factor = (craneHandEmptyTime - craneHandTimer) / craneHandEmptyTime;

                        craneHand1.localPosition = Vector3.Lerp(craneHand1StartPos, craneHand1EndPos, factor);
                        craneHand2.localPosition = Vector3.Lerp(craneHand2StartPos, craneHand2EndPos, factor);
                    }
                    else
                    {
                        // Advance to the next step; past the last one, move-out starts and the
                        // ship is parented to baseFrame so it goes down with the frame.
                        installStep++;
                        if (installStep <= maxInstallStep)
                        {
                            actionStep = 0;
                            applyInstallWork(installStep);
                        }
                        else
                        {
                            moveOutTimer = moveOutTime;
                            currentShip.transform.parent = baseFrame;
                        }
                    }
                }
            }
            //移動出去
            else if (moveOutTimer > 0)
            {
                // First quarter, timer 12 to 9 with the default time: factor = (12 - timer) / 3,
                // so at timer 10.5 the frame is halfway down.
                if (moveOutTimer > moveOutTime * 0.75f)
                {
                    moveOutTimer -= Time.fixedDeltaTime * speedFactor;
                    factor = (moveOutTime - moveOutTimer) / (0.25f * moveOutTime);
                    baseFrame.localPosition = Vector3.Lerp(baseFrameStartPos, baseFrameEndPos, factor);

                    // At the quarter mark the ship is freed from the frame and its slide target is
                    // set straight along the shipyard's negative right axis, by the distance from
                    // tm.getDistanceHr, at its current height; the moveOutEndPos taken from
                    // moveOutAgent is replaced three lines later.
                    if (moveOutTimer <= moveOutTime * 0.75f)
                    {
                        currentShip.transform.parent = null;

                        moveOutStartPos = currentShip.transform.position;
                        moveOutEndPos = moveOutAgent.transform.position;

                        moveOutRange = tm.getDistanceHr(moveOutStartPos, moveOutAgent.transform.position);
                        moveOutEndPos = moveOutStartPos + -1f * this.transform.right * moveOutRange;
                        moveOutEndPos.y = moveOutStartPos.y;
                    }
                }
                else if (moveOutTimer > moveOutTime * 0.25f)
                {
                    // Middle half, timer 9 to 3 by default: factor = (9 - timer) / 6, so at timer
                    // 6 the ship is halfway along its slide.
                    moveOutTimer -= Time.fixedDeltaTime * speedFactor;
                    factor = (0.75f * moveOutTime - moveOutTimer) / (0.50f * moveOutTime);
                    currentShip.transform.position = Vector3.Lerp(moveOutStartPos, moveOutEndPos, factor);

                    // When the slide ends, the preview ship is destroyed, both step counters go
                    // back to idle and the real unit is spawned; from here installStep is 0, so
                    // the outer block stops running.
                    if (moveOutTimer <= 0.25f * moveOutTime && currentShip)
                    {
                        currentShip.enabled = false;
                        currentShip.transform.parent = null;
                        Destroy(currentShip.gameObject);

                        installStep = 0;
                        actionStep = 0;

                        makeUnit();
                    }
                }
                else if (moveOutTimer > 0)
                {
                    // Reached only if the reset above did not happen and installStep kept its
                    // move-out value.
                    moveOutTimer -= Time.fixedDeltaTime * speedFactor;
                    factor = (0.25f * moveOutTime - moveOutTimer) / (0.25f * moveOutTime);
                    baseFrame.localPosition = Vector3.Lerp(baseFrameEndPos, baseFrameStartPos, factor);
                }
            }

        }
        // Last quarter after the reset: with installStep at 0 the block above is skipped, so this
        // raises baseFrame back to its start, factor = (3 - timer) / 3 by default. It is skipped
        // while installStep is 4.
        if (installStep != 4)
        {
            if (moveOutTimer > 0 && moveOutTimer < 0.25f * moveOutTime)
            {

                moveOutTimer -= Time.fixedDeltaTime * speedFactor;
                factor = (0.25f * moveOutTime - moveOutTimer) / (0.25f * moveOutTime);
                baseFrame.localPosition = Vector3.Lerp(baseFrameEndPos, baseFrameStartPos, factor);

            }
        }
    }

    //開始訓練兵
    public void startLoadUnit(string path, string playerId, int type)
    {
        // Needs setShipyardInfo to have run, and it is meant for when canLoadUnit is true, because
        // the current ship reference and step counters are overwritten here.
        this.unitPath = path;
        this.unitPlayerId = playerId;
        this.unitType = type;

        // The preview is created before loadUnit, which switches off its driving, weapon and
        // navigation components and places it at the summon point.
        makePreviewUnit();
        loadUnit();

        UnitDataSet unitDataSet = UnitData.ud.getUnitData(type);
        maxInstallStep1 = unitDataSet.shipInstallStep1;
        maxInstallStep2 = unitDataSet.shipInstallStep2;
        maxInstallStep = maxInstallStep1 + maxInstallStep2;

        // Setting installStep to 1 lets FixedUpdate's range check pass, and applyInstallWork sets
        // actionStep to 1 through pickupPart.
        installStep = 1;
        actionStep = 0;
        applyInstallWork(installStep);

    }

    //(預覽)生產載具，但是不給控制(有些功能刪除)
    public void makePreviewUnit()
    {

        // Looked up lazily, so it works even before setShipyardInfo has filled it.
        if (unitPrefabManager == null)
        {
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }

        // Spawned with identity rotation; loadUnit turns it afterwards.
        Transform newUnit = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), summonPoint.position, Quaternion.identity);

        UnitDataSet unitDataSet = UnitData.ud.getUnitData(unitType);

        UnitStatusControl usc = newUnit.GetComponent<UnitStatusControl>();
        currentShip = newUnit.GetComponent<Ship>();
        // The Ship component stays disabled on the preview, and isOutOfFactory marks it as still
        // inside the factory.
        currentShip.enabled = false;
        currentShipWorkingPart = newUnit.GetComponent<ShipWorkingPart>();

        usc.setUnitInfo(unitPlayerId, unitType, unitDataSet.life, unitDataSet.armorType);
        usc.isOutOfFactory = false;

        currentUnit = newUnit;
        currentUnitStaus = usc;

        // The prefab has to carry a ShipWorkingPart; applyInstallWork and the crane methods read
        // its part and lift point transforms.
        currentShipWorkingPart.setup();

    }

    //生產載具
    public void makeUnit()
    {
        // With connectType 2 no unit is spawned and lastTrainedUnit is not updated.
        if (connectType == 2)
        {
            return;
        }

        if (unitPrefabManager == null)
        {
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }

        UnitDataSet unitDataSet = UnitData.ud.getUnitData(unitType);

        Transform newUnit;

        Quaternion rotation;
        Vector3 rotationVector;

        rotation = this.transform.rotation;
        // The real unit faces the shipyard's yaw minus 90 degrees, the same orientation loadUnit
        // gives the preview ship.
        rotationVector = rotation.eulerAngles + new Vector3(0, -90f, 0);
        newUnit = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), moveOutAgent.transform.position, Quaternion.Euler(rotationVector));

        newUnit.GetComponent<UnitStatusControl>().setUnitInfo(unitPlayerId, unitType, unitDataSet.life, unitDataSet.armorType);

        UnitStatusControl usc = newUnit.GetComponent<UnitStatusControl>();

        // setUnitInfo fills owner, type, life and armor before activeUnit makes the unit live;
        // units with a JetCarrier also get their jets.
        usc.activeUnit();

        JetCarrier jc = newUnit.GetComponent<JetCarrier>();
        if (jc)
        {
            jc.addJets();
        }

        // Writes to the TrainUnit found in setShipyardInfo, so that call must have run first.
        trainUnit.lastTrainedUnit = newUnit.gameObject;

    }

    //將載具卸載在鷹架上
    private void loadUnit()
    {
        Rigidbody rb;

        // Each component is switched off only if it is present, so any mix of vehicle, helicopter
        // or ship parts works; the assignment inside the if uses Unity's object-to-bool test,
        // which is true only when the component was found.
        if (rb = currentUnit.GetComponent<Rigidbody>())
        {
            rb.useGravity = false;
        }

        VehicleCommander vc;

        if (vc = currentUnit.GetComponent<VehicleCommander>())
        {
            vc.enabled = false;
        }


        HelicopterCommander hc;

        if (hc = currentUnit.GetComponent<HelicopterCommander>())
        {
            hc.enabled = false;
        }

        VehicleDriver vd;

        if (vd = currentUnit.GetComponent<VehicleDriver>())
        {
            vd.enabled = false;
        }


        HelicopterDriver hd;

        if (hd = currentUnit.GetComponent<HelicopterDriver>())
        {
            hd.enabled = false;
        }

        Propeller prop;

        if (prop = currentUnit.GetComponent<Propeller>())
        {
            prop.enabled = false;
        }

        VehicleController vcon;

        if (vcon = currentUnit.GetComponent<VehicleController>())
        {
            vcon.enabled = false;
        }

        Turret turret;

        // Turrets and launchers are looked up with GetComponentInChildren, so they may sit on the
        // unit itself or on a child object.
        if (turret = currentUnit.GetComponentInChildren<Turret>())
        {
            turret.enabled = false;
        }

        RocketTurret rturret;

        if (rturret = currentUnit.GetComponentInChildren<RocketTurret>())
        {
            rturret.enabled = false;
        }

        RocketTurretHeli rturretH;

        if (rturretH = currentUnit.GetComponent<RocketTurretHeli>())
        {
            rturretH.enabled = false;
        }

        AegisLauncher arturret;

        if (arturret = currentUnit.GetComponentInChildren<AegisLauncher>())
        {
            arturret.enabled = false;
        }

        JetCarrier jetCarrier;

        if (jetCarrier = currentUnit.GetComponent<JetCarrier>())
        {
            jetCarrier.enabled = false;
        }

        UnityEngine.AI.NavMeshAgent nma;

        if (nma = currentUnit.GetComponent<UnityEngine.AI.NavMeshAgent>())
        {
            nma.enabled = false;
        }

        ShipCommander scom;

        if (scom = currentUnit.GetComponent<ShipCommander>())
        {
            scom.enabled = false;
        }

        Radar radar;

        if (radar = currentUnit.GetComponent<Radar>())
        {
            // The radar is closed through its own method rather than disabled.
            radar.close();
        }

        // GetComponentsInChildren gives an empty array when there are no wheels, so the loop
        // simply does nothing.
        WheelCollider[] wheelColliders = currentUnit.GetComponentsInChildren<WheelCollider>();

        if (wheelColliders != null)
        {
            for (int i = 0; i < wheelColliders.Length; i++)
            {
                wheelColliders[i].enabled = false;
            }
        }

        if (this.currentShip)
        {
            this.currentShip.enabled = false;
        }

        // The preview is placed and turned here no matter where it was instantiated.
        currentUnit.position = this.summonPoint.position;

        Quaternion rotation;
        Vector3 rotationVector;

        rotation = this.transform.rotation;
        rotationVector = rotation.eulerAngles + new Vector3(0, -90f, 0);
        this.currentUnit.rotation = Quaternion.Euler(rotationVector);

        currentRotation = this.currentUnit.rotation;


    }

    public void removeFloatingText()
    {
    }

    private void setup()
    {
        if (this.currentShipWorkingPart)
        {
            currentShipWorkingPart.setup();
        }
    }

    //執行安裝零件
    private void applyInstallWork(int stepInput)
    {
        //若部件指定則解除父節點
        if (currentInstallPart1)
        {
            // Parts from the previous step are parented back to the ship and the fields cleared,
            // so only this step's parts are held.
            currentInstallPart1.parent = currentShip.transform;
            currentInstallPart1 = null;
        }
        if (currentInstallPart2)
        {
            currentInstallPart2.parent = currentShip.transform;
            currentInstallPart2 = null;
        }
        //先取地盤
        if (stepInput == 1)
        {
            // Step map: 1 base, 2 bridge, 3 back and front part 1, 4 back and front part 2.
            // Because the ifs run in order and stepInput changes before the step 3 test, a ship
            // without a bridge goes straight to the step 3 pair. Values above 4 assign no part.
            currentInstallPart1 = currentShipWorkingPart.shipBase;


        }
        //再取艦橋
        if (stepInput == 2)
        {
            currentInstallPart1 = currentShipWorkingPart.bridge;

            if (currentInstallPart1 == null)
            {
                stepInput = 3;
            }
        }
        //再取船尾與船頭
        if (stepInput == 3)
        {
            currentInstallPart1 = currentShipWorkingPart.backPart1;
            currentInstallPart2 = currentShipWorkingPart.frontPart1;

        }
        //再取船尾與船頭2
        if (stepInput == 4)
        {
            currentInstallPart1 = currentShipWorkingPart.backPart2;
            currentInstallPart2 = currentShipWorkingPart.frontPart2;
        }


        // pickupPart sets actionStep to 1, which FixedUpdate picks up on the next tick.
        pickupPart();

    }


    //用兩吊臂吊取第一部件
    private void pickupPart()
    {
        // Picks the two world points the cranes reach for: base and bridge use their two lift
        // points, with crane 1 on point 2, while the back and front pairs use the parts' own
        // positions, with crane 1 on the back part.
        if (currentInstallPart1 == currentShipWorkingPart.shipBase || currentInstallPart1 == currentShipWorkingPart.bridge)
        {
            if (currentInstallPart1 == currentShipWorkingPart.shipBase)
            {
                crane1TargetPos = currentShipWorkingPart.shipBasePoint2.position;
                crane2TargetPos = currentShipWorkingPart.shipBasePoint1.position;
            }
            else
            {
                crane1TargetPos = currentShipWorkingPart.bridgePoint2.position;
                crane2TargetPos = currentShipWorkingPart.bridgePoint1.position;
            }
        }
        else if (currentInstallPart1 == currentShipWorkingPart.backPart1 || currentInstallPart1 == currentShipWorkingPart.backPart2)
        {
            if (currentInstallPart1 == currentShipWorkingPart.backPart1)
            {
                crane1TargetPos = currentShipWorkingPart.backPart1.position;
                crane2TargetPos = currentShipWorkingPart.frontPart1.position;
            }
            else
            {
                crane1TargetPos = currentShipWorkingPart.backPart2.position;
                crane2TargetPos = currentShipWorkingPart.frontPart2.position;
            }
        }

        // Each target is shifted by summonToPrepare before being converted to local space, and
        // only one axis of each end position is taken from it: z for the carriage, x for the body,
        // y for the hand. The offsets line up the hand, not the pivot, with the target.
        crane1StartPos = crane1.localPosition;
        crane1EndPos = crane1.parent.InverseTransformPoint(crane1TargetPos + this.summonToPrepare) + crane1OffsetZ;
        crane1EndPos.x = crane1StartPos.x;
        crane1EndPos.y = crane1StartPos.y;

        craneBody1StartPos = craneBody1.localPosition;
        craneBody1EndPos = craneBody1.parent.InverseTransformPoint(crane1TargetPos + this.summonToPrepare) + crane1OffsetX;
        craneBody1EndPos.y = craneBody1StartPos.y;
        craneBody1EndPos.z = craneBody1StartPos.z;

        craneHand1StartPos = craneHand1.localPosition;
        craneHand1EndPos = craneHand1.parent.InverseTransformPoint(crane1TargetPos + this.summonToPrepare);
        craneHand1EndPos.x = craneHand1StartPos.x;
        craneHand1EndPos.z = craneHand1StartPos.z;


        crane2StartPos = crane2.localPosition;
        crane2EndPos = crane2.parent.InverseTransformPoint(crane2TargetPos + this.summonToPrepare) + crane2OffsetZ;

        craneBody2StartPos = craneBody2.localPosition;

        crane2EndPos.x = crane2StartPos.x;
        crane2EndPos.y = crane2StartPos.y;

        craneBody2EndPos = craneBody2.parent.InverseTransformPoint(crane2TargetPos + this.summonToPrepare) + crane2OffsetX;
        craneBody2EndPos.y = craneBody2StartPos.y;
        craneBody2EndPos.z = craneBody2StartPos.z;

        craneHand2EndPos = craneHand1.parent.InverseTransformPoint(crane2TargetPos + this.summonToPrepare);
        craneHand2EndPos.x = craneHand2StartPos.x;
        craneHand2EndPos.z = craneHand2StartPos.z;

        // All three timers restart, so FixedUpdate runs the carriage, body and hand moves in turn.
        craneTimer = craneTime;
        craneBodyTimer = craneBodyTime;
        craneHandTimer = craneHandEmptyTime;

        actionStep = 1;
    }

    //吊車移動走向install
    private void transferPart()
    {
        // Base and bridge are detached first so the summonToPrepare shift is made in world space,
        // then parented to hand 1 so they ride with it; a back and front pair is snapped onto the
        // two hands instead.
        if (currentInstallPart1 == currentShipWorkingPart.shipBase || currentInstallPart1 == currentShipWorkingPart.bridge)
        {
            if (currentInstallPart1 == currentShipWorkingPart.shipBase)
            {
                crane1TargetPos = currentShipWorkingPart.shipBasePoint2.position;
                crane2TargetPos = currentShipWorkingPart.shipBasePoint1.position;
            }
            else
            {
                crane1TargetPos = currentShipWorkingPart.bridgePoint2.position;
                crane2TargetPos = currentShipWorkingPart.bridgePoint1.position;
            }

            currentInstallPart1.parent = null;
            currentInstallPart1.position = currentInstallPart1.position + this.summonToPrepare;

            currentInstallPart1.parent = craneHand1;

        }
        else if (currentInstallPart1 == currentShipWorkingPart.backPart1 || currentInstallPart1 == currentShipWorkingPart.backPart2)
        {
            crane1TargetPos = currentInstallPart1.position;
            crane2TargetPos = currentInstallPart2.position;

            currentInstallPart1.parent = null;
            currentInstallPart1.position = craneHand1.position;
            currentInstallPart1.parent = craneHand1;

            currentInstallPart2.parent = null;
            currentInstallPart2.position = craneHand2.position;
            currentInstallPart2.parent = craneHand2;

        }

        // The cranes now aim at the targets shifted by prepareToInstall, and both hands end at the
        // height of their rest positions, so actionStep 2 first lifts the hands back to rest
        // height.
        crane1StartPos = crane1.localPosition;
        crane1EndPos = crane1.parent.InverseTransformPoint(crane1TargetPos + this.prepareToInstall) + crane1OffsetZ;
        crane1EndPos.x = crane1StartPos.x;
        crane1EndPos.y = crane1StartPos.y;

        craneBody1StartPos = craneBody1.localPosition;
        craneBody1EndPos = craneBody1.parent.InverseTransformPoint(crane1TargetPos + this.prepareToInstall) + crane1OffsetX;
        craneBody1EndPos.y = craneBody1StartPos.y;
        craneBody1EndPos.z = craneBody1StartPos.z;

        craneHand1StartPos = craneHand1.localPosition;
        craneHand1EndPos = craneHand1DefaultPos;
        craneHand1EndPos.x = craneHand1StartPos.x;
        craneHand1EndPos.z = craneHand1StartPos.z;


        crane2StartPos = crane2.localPosition;
        crane2EndPos = crane2.parent.InverseTransformPoint(crane2TargetPos + this.prepareToInstall) + crane2OffsetZ;
        crane2EndPos.x = crane2StartPos.x;
        crane2EndPos.y = crane2StartPos.y;

        craneBody2StartPos = craneBody2.localPosition;
        craneBody2EndPos = craneBody2.parent.InverseTransformPoint(crane2TargetPos + this.prepareToInstall) + crane2OffsetX;
        craneBody2EndPos.y = craneBody2StartPos.y;
        craneBody2EndPos.z = craneBody2StartPos.z;

        craneHand2StartPos = craneHand2.localPosition;
        craneHand2EndPos = craneHand2DefaultPos;
        craneHand2EndPos.x = craneHand2StartPos.x;
        craneHand2EndPos.z = craneHand2StartPos.z;

        craneTimer = craneTime;
        craneBodyTimer = craneBodyTime;
        craneHandTimer = craneHandLoadUpTime;

        // FixedUpdate sets craneHandTimer2 again when the body move ends.
        craneHandTimer2 = craneHandLoadDownTime;

        actionStep = 2;

    }
    //install第一部分
    private void releasePart()
    {
        // The parts stay on the ship at the install station; the hands then go back up empty to
        // their rest heights in actionStep 3.
        if (currentInstallPart1 == currentShipWorkingPart.shipBase || currentInstallPart1 == currentShipWorkingPart.bridge)
        {
            currentInstallPart1.parent = currentShip.transform;

        }
        else if (currentInstallPart1 == currentShipWorkingPart.backPart1 || currentInstallPart1 == currentShipWorkingPart.backPart2)
        {
            currentInstallPart1.parent = currentShip.transform;
            currentInstallPart2.parent = currentShip.transform;
        }


        craneHand1StartPos = craneHand1.localPosition;
        craneHand1EndPos = craneHand1DefaultPos;
        craneHand1EndPos.x = craneHand1StartPos.x;
        craneHand1EndPos.z = craneHand1StartPos.z;
        craneHand2StartPos = craneHand2.localPosition;
        craneHand2EndPos = craneHand2DefaultPos;
        craneHand2EndPos.x = craneHand2StartPos.x;
        craneHand2EndPos.z = craneHand2StartPos.z;

        // Only craneHandTimer is restarted, because actionStep 3 reads no other timer.
        craneHandTimer = craneHandEmptyTime;

        actionStep = 3;
    }
    //重置
    public void resetShipyard()
    {
        // Destroys any parts still held and the preview ship, then puts every crane piece and
        // baseFrame back at the positions setShipyardInfo stored, so it relies on that call having
        // run.
        if (currentInstallPart1)
        {
            currentInstallPart1.transform.parent = null;
            Destroy(currentInstallPart1.gameObject);
        }
        if (currentInstallPart2)
        {
            currentInstallPart2.transform.parent = null;
            Destroy(currentInstallPart2.gameObject);
        }
        if (currentShip)
        {
            currentShip.transform.parent = null;
            Destroy(currentShip.gameObject);
        }

        currentShipWorkingPart = null;

        installStep = 0;
        actionStep = 0;

        crane1.localPosition = crane1DefaultPos;
        craneBody1.localPosition = craneBody1DefaultPos;
        craneHand1.localPosition = craneHand1DefaultPos;
        crane2.localPosition = crane2DefaultPos;
        craneBody2.localPosition = craneBody2DefaultPos;
        craneHand2.localPosition = craneHand2DefaultPos;

        baseFrame.localPosition = baseFrameStartPos;

    }

    //查看是否可訓練兵
    public bool canLoadUnit()
    {
        // Ready only when no step is running and no preview ship exists; after FixedUpdate
        // destroys the ship, Unity's null test on currentShip turns true.
        if (installStep == 0 && currentShip == null)
        {
            return true;
        }

        return false;
    }

    //判斷時間(系統使用)
    public float countTrainTime(int unitTypeInput)
    {
        // Adds the seven timed phases of one install step, 1 + 1 + 1 + 1 + 1 + 2.5 + 1 = 8.5 s by
        // default, multiplies by the step count and adds the first three quarters of move-out (9
        // s), after which the unit spawns; for example 3 steps give 25.5 + 9 = 34.5 s. speedFactor
        // is not applied.
        UnitDataSet unitDataSet = UnitData.ud.getUnitData(unitTypeInput);

        return (craneTime + craneBodyTime + craneHandEmptyTime + craneHandLoadUpTime + craneBodyTime + craneHandLoadDownTime + craneHandEmptyTime) * (unitDataSet.shipInstallStep1 + unitDataSet.shipInstallStep2) + 0.75f * moveOutTime;
    }

    public void setShipyardInfo()
    {

        // Both managers are found by the object name "manager", so a scene object with that exact
        // name is required.
        unitPrefabManager = GameObject.Find("manager").GetComponent<UnitPrefabManager>();

        playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();

        trainUnit = this.GetComponent<TrainUnit>();

        // The positions captured here are the rest pose used by transferPart, releasePart and
        // resetShipyard, so this must run while the cranes stand at rest.
        crane1DefaultPos = crane1.localPosition;
        craneBody1DefaultPos = craneBody1.localPosition;
        craneHand1DefaultPos = craneHand1.localPosition;
        crane2DefaultPos = crane2.localPosition;
        craneBody2DefaultPos = craneBody2.localPosition;
        craneHand2DefaultPos = craneHand2.localPosition;

        // Offsets are taken from the rest pose and expressed in each piece's parent space,
        // matching the InverseTransformPoint results they are added to.
        crane1OffsetZ = crane1.parent.InverseTransformVector(crane1.position - craneHand1.position);
        crane2OffsetZ = crane2.parent.InverseTransformVector(crane2.position - craneHand2.position);

        crane1OffsetX = craneBody1.parent.InverseTransformVector(craneBody1.position - craneHand1.position);
        crane2OffsetX = craneBody2.parent.InverseTransformVector(craneBody2.position - craneHand2.position);


        // Taken once, so the summon, prepare and install points are assumed not to move
        // afterwards.
        summonToPrepare = this.preparePoint.position - this.summonPoint.position;
        prepareToInstall = this.installPoint.position - this.preparePoint.position;

        baseFrameStartPos = baseFrame.localPosition;

        // Only the vertical part of the vector from installPoint to moveOutAgent is kept, in
        // baseFrame's parent space, so the frame moves straight down or up by that height; if
        // moveOutAgent is 3 units lower in that space, baseFrameEndPos is 3 units below the start.
        Vector3 moveOutRange = baseFrame.parent.InverseTransformVector(this.moveOutAgent.position - this.installPoint.position);
        moveOutRange.x = 0;
        moveOutRange.z = 0;
        baseFrameEndPos = baseFrameStartPos + moveOutRange;

    }
}
