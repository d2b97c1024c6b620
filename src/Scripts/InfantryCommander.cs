/*
 * Drives one infantry unit's NavMeshAgent through the numbered status machine described below.
 * Player orders such as move, queued move, attack and attack-move set the status, the target and
 * the move point, and FixedUpdate carries them out. On every physics step it checks the current
 * target, halts and turns toward a target in range, or renews the chase. Every 50 steps it scans
 * for enemies through the ToolManager and switches status when the unit arrives or loses its
 * target. A newly trained unit is held by isOutOfFactory and movelock: factoryMove sends it to the
 * summon point, and later activeUnit frees it for other orders.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Linq;

/*
status:
0 idle
1 move(from player command)
2 move follow
3 attack
4 attack with move
5 move to attack
6 attack move
Move can not interrupt attack, auto attack do not use status
 */

public class InfantryCommander : Commander   //Concrete Implementor
{
    //not attachable state
    public List<Vector3> currentMovePointList = new List<Vector3>();  //track move action
    /// <summary>
    /// Returned by getPath, getPathCount and pathNotFinished; nothing in this class adds to it.
    /// </summary>
    private List<Vector3> path = new List<Vector3>();

    /// <summary>
    /// Transform followed under status 2; when it is null the follow ends and status returns to 0.
    /// </summary>
    private Transform currentMoveTarget = null;
    /// <summary>
    /// In follow mode a new path is requested only once the followed transform is more than this
    /// distance from the last destination, which limits re-pathing.
    /// </summary>
    private float refreshDistance = Config.REFRESH_DISTANCE;
    public int stance;  //1=stand_ground 2=return_fire 3=attack_at_will

    /// <summary>
    /// Current order code from the table above; setStatus lets outside code overwrite it directly.
    /// </summary>
    public int status;
    private float sight;
    private float currentDistance;
    private string playerId = string.Empty;
    private string teamId = string.Empty;

    private UnitStatusControl unitStatus;
    private bool isAttackMove = false;
    /// <summary>
    /// 0 means no target, 1 a ground target and 2 an air target, whose tracked position is
    /// flattened to this unit's height.
    /// </summary>
    public int currentAttackTargetType;
    public Vector3 targetPoint;
    public Transform currentAttackTarget = null;
    public UnitStatusControl currentAttackTargetUnitStatus = null;
    /// <summary>
    /// Scratch result of the last enemy scan in findTarget; AttackTarget copies it into
    /// currentAttackTarget.
    /// </summary>
    private Transform detectedEnemyTarget = null;
    public Vector3 currentAttackTargetPos;
    /// <summary>
    /// Destination the agent was last sent to; isArrive and getDistance measure against it with
    /// height ignored.
    /// </summary>
    public Vector3 currentMovePoint;
    /// <summary>
    /// Final point of an attack-move, kept so the unit can resume the move once an auto-attack
    /// target is gone.
    /// </summary>
    public Vector3 currentAttackMovePoint;

    private Transform beacon;
    /// <summary>
    /// Counter that lets the scanning half of FixedUpdate run only once per 50 physics steps.
    /// </summary>
    private int frame = 0;
    private NavMeshPath navPath;
    private GameObject tempObject;
    private float minMovingSpeed = Config.MIN_MOVING_SPEED;
    private float slowMovingSpeed = Config.SLOW_MOVING_SPEED;
    private float fastMovingSpeed = Config.FAST_MOVING_SPEED;
    /// <summary>
    /// Margin subtracted from the attack range to get the distance at which the unit stops closing
    /// in; with range 10 and margin 2 it halts at 8 or closer.
    /// </summary>
    private float attackStopRange = Config.ATTACK_STOP_RANGE;
    private Build build;
    /// <summary>
    /// A value of 1 marks a building in progress, which any new move or attack order abandons
    /// through build.RemoveBuild.
    /// </summary>
    private int constructStep = 0;

    private bool isWorker = false;
    private Infantry infantry;

    private NavMeshAgent agent;
    //temp vector for set_point function
    private Vector3 v;

    //vehicle rotation
    private Vector3 faceEnemyDirection;
    private Vector3 forwardDirection;
    private float tAngle;
    private Vector3 cVec;

    public int turning = 0;
    private bool aimed = false;

    //laser aim target detection
    private Ray ray;
    private RaycastHit hit;

    private string currentPlayerId = string.Empty;

    /// <summary>
    /// When true, target scans centre on guardPoint instead of the current position, and status 3
    /// keeps the unit within moveOutRange of guardPoint.
    /// </summary>
    public bool fixGuardPoint = false;
    public Vector3 guardPoint;

    public bool enemyFaced = false;

    private Vector3 rallyPos;

    private TrainUnit trainUnit;

    /// <summary>
    /// Stays false until activeUnit runs; while false, attack orders are ignored and moves pass
    /// only while movelock is true.
    /// </summary>
    private bool isOutOfFactory = false;

    /// <summary>
    /// Starts true. Before the unit leaves the factory, MoveToPosition works only while it is true,
    /// and stop is ignored whenever it is true; factoryMove and activeUnit clear it.
    /// </summary>
    private bool movelock = true;
    private Rigidbody rigid;

    private Vector3 tempVelocity;

    //data init
    public override void Awake()
    {
        // Caches sibling components once; every later method assumes UnitStatusControl, Infantry
        // and the agent exist on this object. The ToolManager is fetched once here and used for
        // all distance and detection queries.
        rigid = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        unitStatus = GetComponent<UnitStatusControl>();
        isWorker = unitStatus.isWorker;
        infantry = GetComponent<Infantry>();
        mainGun = GetComponent<MainGun>();
        build = GetComponent<Build>();
        tm = GameTool.getToolManager();
    }

    /// <summary>
    /// Tolerance in degrees within which faceEnemy counts the unit as facing its target.
    /// </summary>
    private float cannonAngleCheck = 5f;
    private MainGun mainGun;
    ToolManager tm;
    public override void Start()
    {
        // Identity comes from UnitStatusControl here, and loadInfo can replace it later; stance 2
        // lets the first scans auto-attack.
        playerId = unitStatus.getPlayerId();
        teamId = unitStatus.teamId;
        status = 0;
        stance = 2;
        // Child used by getDistance as the point to measure from.
        beacon = transform.Find(Config.BEACON_COLLIDER_NAME);
        sight = unitStatus.sightRange;
        currentPlayerId = PlayerPrefs.GetString("playerId");
        infantry.enabled = true;
        mainGun.enabled = true;
    }

    /// <summary>
    /// Seconds of physics time after which a unit still inside the factory is released by
    /// activeUnit, whether or not it reached the summon point.
    /// </summary>
    private float unlockTimer = 5.0f;
    //scanning for enemy
    public override void FixedUpdate()
    {
        if (unitStatus.isDead || agent.enabled == false)   //agent is disabled after death anim played, can only do status ==0
        {
            return;
        }

        // Within 10 units of the summon point, factoryMoveDone is called on each step.
        // AttackMoveToPosition returns at once while isOutOfFactory is false, so these calls reach
        // only unitStatus.activeUnit. Once the timer runs out, activeUnit sets isOutOfFactory and
        // this block never runs again.
        if (!isOutOfFactory)
        {
            if (isArriveSummonPoint())
            {
                factoryMoveDone();
            }
            if (unlockTimer > 0)
            {
                unlockTimer -= Time.fixedDeltaTime;
            }
            else
            {
                activeUnit();
            }
        }

        // Runs every step: keeps the tracked position of a still attackable target current and
        // drops a target this team can no longer attack, so the code below never chases an invalid
        // one.
        if (currentAttackTarget && currentAttackTargetUnitStatus)
        {
            if (!currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
            {
                currentAttackTargetPos = currentAttackTarget.position;
                if (currentAttackTargetType == 2)
                {
                    currentAttackTargetPos.y = transform.position.y;
                }
            }
            else
            {
                currentAttackTargetType = 0;
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
            }
        }
        else
        {
            currentAttackTargetType = 0;
            currentAttackTarget = null;
        }

        // Per-step attack handling. Inside stop distance the agent halts and, for main weapon type
        // 1, the body turns toward the target; outside it the chase is renewed while the unit's
        // flat speed is under 5.
        if (status == 3)
        {
            if (currentAttackTarget == null)
            {
                //do nothing
                if (fixGuardPoint)
                {
                    AttackMoveToPosition(guardPoint);
                    fixGuardPoint = true;
                }
            }
            else
            {
                currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                if (currentDistance <= unitStatus.getAttackRange() - attackStopRange)
                {
                    if (agent && agent.isOnNavMesh)
                    {
                        agent.isStopped = true;
                    }
                    if (unitStatus.mainWeaponType == 1)
                    {
                        enemyFaced = faceEnemy();
                    }
                }
                else
                {
                    if (getInfantrySpeed() < 5)  //infantry can move when attack, only adjust position
                    {
                        AttackTarget(currentAttackTarget);
                    }
                    enemyFaced = false;
                    turning = 0;
                }
            }
        }
        else
        {
            enemyFaced = false;
            turning = 0;
        }

        //detection function , refresh every frame 50
        if (frame < 50)
        {
            frame++;
            return;
        }
        else
        {
            frame = 1;
        }

        // don't do ANYTHING before the team is known
        if (teamId == String.Empty)
        {
            teamId = unitStatus.teamId;
            if (teamId == string.Empty)
            {
                return;
            }
        }
        if (status == 0)   //do not put the order code before scanning for enemy
        {
            if (agent && agent.isOnNavMesh)
            {
                agent.isStopped = true;
            }
            
            // An idle unit that finds an enemy records where it stood as guardPoint, so the status
            // 3 leash and later scans stay centred there.
            if (findTarget(transform.position))
            {
                fixGuardPoint = true;
                guardPoint = transform.position;
            }
        }

        // This scan sits outside the else-if chain below, so a found target switches status to 3
        // and the status 3 branch runs in the same pass.
        if (status == 6)  //attackmove status
        {
            if (fixGuardPoint)
            {
                findTarget(guardPoint);
            }
            else
            {
                findTarget(transform.position);
            }
        }

        //MOVE
        if (status == 1)
        {
            // isArrive also stops the agent.
            if (isArrive())
            {
                status = 0;
                agent.isStopped = true;
            }
        }

        else if (status == 2)
        {
            if (currentMoveTarget == null)
            {
                status = 0;
            }
            else
            {
                currentDistance = tm.getDistanceHr(transform.position, currentMoveTarget.position);
                if (currentDistance < Config.MIN_FOLLOW_RANGE)
                {
                    if (agent && agent.isOnNavMesh)
                    {
                        agent.isStopped = true;
                    }

                }
                else if (tm.getDistanceHr(currentMovePoint, currentMoveTarget.position) > refreshDistance)
                {
                    MoveToPosition(currentMoveTarget.position);
                    status = 2;
                }
            }
        }

        //attackmove
        else if (status == 3)  //not only auto scanning, but also found an enemy to ATTACK
        {
            if (isAttackMove && !fixGuardPoint)   //it is the auto-attack after attack-start-to-move order
            {
                // The auto-attack target is dropped when it is gone or no longer an enemy of
                // playerId, and the unit resumes its attack-move toward currentAttackMovePoint.
                if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy(playerId))
                {
                    currentAttackTargetUnitStatus = null;
                    currentAttackTarget = null;
                    AttackMoveToPosition(currentAttackMovePoint);
                }
                else
                {
                    currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                    if (currentDistance >= unitStatus.getAttackRange() - attackStopRange)
                    {
                        if (getInfantrySpeed() < 5)
                        {
                            AttackTarget(currentAttackTarget);
                        }
                    }
                }
            }
            else if (fixGuardPoint)
            {
                if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy(playerId))
                {
                    //idle
                    currentAttackTargetUnitStatus = null;
                    currentAttackTarget = null;
                    AttackMoveToPosition(guardPoint);
                    fixGuardPoint = true;
                }
                else
                {
                    // Leash: beyond moveOutRange from guardPoint the unit gives up the chase and
                    // attack-moves back. Unlike the lost-target case above, fixGuardPoint is not
                    // set again here, so it ends false after this call.
                    currentDistance = tm.getDistanceHr(transform.position, guardPoint);
                    if (currentDistance > unitStatus.moveOutRange)
                    {
                        AttackMoveToPosition(guardPoint);
                    }
                    else
                    {
                        currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                        if (currentDistance >= unitStatus.getAttackRange() - attackStopRange)
                        {
                            if (getInfantrySpeed() < 5)
                            {
                                AttackTarget(currentAttackTarget);
                            }
                        }
                    }
                }
            }
            else
            {
                // Plain attack order: once the target is gone the unit stops and goes idle, where
                // the next scan may pick a new target.
                if (currentAttackTarget == null || currentAttackTargetUnitStatus == null)
                {
                    agent.isStopped = true;
                    status = 0;
                }
                else
                {
                    currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                    if (currentDistance >= unitStatus.getAttackRange() - attackStopRange)
                    {
                        if (getInfantrySpeed() < 5)  // only can rotate vehicle when attack, vehicle can not attack when more than 5m/s
                        {
                            AttackTarget(currentAttackTarget);
                        }
                    }
                }
            }

        }


        else if (status == 4)
        {
            // Status 4 only watches for loss of the target and then returns to idle.
            if (currentAttackTarget == null)
            {
                status = 0;
            }
        }

        //for complete command
        else if (status == 5)
        {

        }

        //move then attack then idle
        else if (status == 6)
        {
            // An attack-move reaches this point only when the scan above found nothing, because a
            // found target has already switched status to 3.
            if (isArrive())
            {
                status = 0;
                agent.isStopped = true;
            }
        }

    }
    //判断是否走到位
    private bool isArrive()
    {
        // Copies the unit's own height into the move point so height differences do not count;
        // arriving also stops the agent.
        if (tm.getDistanceHr(transform.position, new Vector3(currentMovePoint.x, transform.position.y, currentMovePoint.z)) <= Config.MIN_DISTANCE_FROM_PATHPOINT_INFANTRY)
        {
            agent.isStopped = true;
            return true;
        }
        return false;
    }


    private Vector3 updateTargetPoint(Vector3 p)
    {
        // Snaps the point to the ground through the ToolManager so the agent's destination matches
        // the terrain height.
        return tm.getGroundHitPoint(p);
    }

    //for DLL use
    public void refreshPath()
    {
    }

    public override Transform getUnitToAttack()
    {
        return currentAttackTarget;
    }

    public override int getCurrentOrder()
    {
        return status;
    }

    public override List<Vector3> toPath(NavMeshPath pathInput)
    {
        List<Vector3> t = new List<Vector3>();
        // Starts at index 1 because corner 0 of a NavMeshPath is the start position; a path with
        // fewer than two corners gives an empty list.
        for (int i = 1; i < pathInput.corners.Length; i++)
        {
            Vector3 c = pathInput.corners[i];
            t.Add(c);
        }
        return t;
    }

    //2.0
    public override void MoveToPosition(bool isShiftDown, Vector3 p)
    {
        // Shift queues p behind pending waypoints, which arrivePoint later consumes, and starts at
        // once when the queue is empty. For example, queue [A] plus a shift-B order gives [A,B]
        // while the unit keeps heading to A. Without shift the queue is cleared and MoveToPosition
        // adds p, leaving only p.
        if (isShiftDown)
        {
            if (currentMovePointList.Count > 0)
            {
                currentMovePointList.Add(p);
                return;
            }
            else
            {
                MoveToPosition(p);
            }
        }
        else
        {
            currentMovePointList.Clear();
            MoveToPosition(p);
        }
    }

    public override void MoveToPosition(Vector3 p)
    {
        // Before release from the factory, moves pass only while movelock is true, which
        // factoryMove sets just for its own summon-point move.
        if (!isOutOfFactory)
        {
            if (!movelock)
            {
                return;
            }
        }

        // Any move order drops aiming, a pending garrison trip and a building still at construct
        // step 1. This happens before the early returns below, so they are cancelled even when the
        // unit does not move.
        if (mainGun)
        {
            mainGun.stopAiming();
        }

        if (infantry.isGoingToGarrison)
        {
            infantry.isGoingToGarrison = false;
            infantry.currentFirebase = null;
        }

        if (constructStep > 0)
        {
            if (constructStep == 1)  //give up create building
            {
                constructStep = 0;
                build.RemoveBuild();
            }
        }


        // Vector3 == compares approximately, so a point within a tiny distance of the unit counts
        // as no move.
        if (p == transform.position)
        {
            return;
        }

        if (agent == null)
        {
            return;
        }

        // update height
        p = updateTargetPoint(p);

        // Resume clears a stop set through isStopped; otherwise the agent would hold its new
        // destination without moving.
        agent.Resume();
        agent.SetDestination(p);
        // A move order clears the attack-move flag, the guard leash and the current target, so
        // FixedUpdate neither chases nor faces the old target. p is appended without clearing the
        // queue here.
        status = 1;
        isAttackMove = false;
        fixGuardPoint = false;
        currentMovePointList.Add(p);
        currentMovePoint = p;
        currentAttackTargetType = 0;
        currentAttackTarget = null;
        currentAttackTargetUnitStatus = null;
    }

    public override void AttackMoveToPosition(Vector3 p)
    {
        // Ignored until the unit leaves the factory.
        if (!isOutOfFactory)
        {
            return;
        }

        if (infantry.isGoingToGarrison)
        {
            infantry.isGoingToGarrison = false;
            infantry.currentFirebase = null;
        }

        if (constructStep > 0)
        {
            if (constructStep == 1)  //give up create building
            {
                constructStep = 0;
                build.RemoveBuild();
            }
        }

        // update height
        p = updateTargetPoint(p);

        // Attack-move replaces any queued waypoints with this single point and keeps it in
        // currentAttackMovePoint so status 3 can resume it after an auto-attack.
        status = 6;
        isAttackMove = true;
        currentMovePoint = p;
        currentMovePointList.Clear();
        currentMovePointList.Add(currentMovePoint);
        currentAttackMovePoint = p;

        // A valid target already inside stop distance is kept: if the gun is aiming nothing
        // changes, otherwise it is attacked again. Outside that distance aiming stops and a fresh
        // scan decides between attacking and moving.
        if (currentAttackTarget && currentAttackTargetUnitStatus && !currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
        {
            currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
            if (currentDistance < unitStatus.getAttackRange() - attackStopRange)  //if already target in range, do attack
            {
                if (mainGun && mainGun.isAiming())
                {
                    //skip attack move do nothing
                }
                else
                {
                    AttackTarget(currentAttackTarget);
                }
            }
            else
            {
                if (mainGun && mainGun.isAiming())
                {
                    mainGun.stopAiming();
                }

                if (fixGuardPoint)
                {
                    // findTarget returning true means it has already issued AttackTarget when
                    // stance is 2 or more, so the agent is sent to p only when nothing is found.
                    if (findTarget(guardPoint))  //get the target?
                    {
                        //attack start
                    }
                    else  //move to p
                    {
                        agent.Resume();
                        agent.SetDestination(p);
                    }
                }
                else
                {
                    if (findTarget(transform.position))  //get the target?
                    {
                        //attack start
                    }
                    else  //move to p
                    {
                        agent.Resume();
                        agent.SetDestination(p);
                    }
                }
            }
        }
        else if (fixGuardPoint)
        {
            if (findTarget(guardPoint))  //get the target? will cover the attack target
            {
                //attack start
            }
            else  //move to p
            {
                agent.Resume();
                agent.SetDestination(p);
            }
        }
        else
        {
            if (findTarget(transform.position))  //get the target? will cover the attack target
            {
                //attack start
            }
            else  //move to p
            {
                agent.Resume();
                agent.SetDestination(p);
            }
        }
        // Every attack-move ends with the guard leash off; callers that need it, such as the guard
        // returns in FixedUpdate, set it true again right after the call.
        fixGuardPoint = false;
    }




    /// <summary>
    /// Plain move with no waypoint-queue handling.
    /// </summary>
    public void Move(Vector3 p)
    {
        MoveToPosition(p);
    }

    /// <summary>
    /// Setting 1 makes the next move or attack order abandon the building.
    /// </summary>
    public void setConstructStep(int num)
    {
        constructStep = num;
    }

    public int getConstructStep()
    {
        return constructStep;
    }

    public void startBuild()
    {
        infantry.startBuild();
    }

    public void reset()
    {
        infantry.reset();
    }

    public override void AttackTarget(Transform attackTarget)
    {
        // Ignored until the unit leaves the factory.
        if (!isOutOfFactory)
        {
            return;
        }

        // Re-targeting the same transform keeps an aim already in progress; any other target
        // resets aiming so the gun picks up the new one.
        if (currentAttackTarget == attackTarget)
        {
            if (mainGun.isAiming())
            {
                //skip already aimed
            }
            else
            {
                mainGun.stopAiming();
            }
        }
        else
        {
            mainGun.stopAiming();
        }

        if (infantry.isGoingToGarrison)
        {
            infantry.isGoingToGarrison = false;
            infantry.currentFirebase = null;
        }

        if (constructStep > 0)
        {
            if (constructStep == 1)  //give up create building
            {
                constructStep = 0;
                build.RemoveBuild();
            }
        }

        if (attackTarget.position == transform.position)
        {
            return;
        }
        // The target type comes from the UnitStatusControl on the target's root object, so the
        // passed transform can be a child of the unit.
        if (attackTarget.root.GetComponent<UnitStatusControl>().isAirUnit)
        {
            currentAttackTargetType = 2;
        }
        else
        {
            currentAttackTargetType = 1;
        }
        status = 3;

        currentAttackTarget = attackTarget;
        currentAttackTargetPos = attackTarget.position;
        currentAttackTargetUnitStatus = attackTarget.root.GetComponent<UnitStatusControl>();

        // For an air target the agent is sent to the point at the unit's own height instead of up
        // to the flyer.
        if (currentAttackTargetType == 2) //set target to own height
        {
            currentAttackTargetPos.y = transform.position.y;
        }

        // The target point becomes the move point, so isArrive and getDistance measure against the
        // target.
        currentMovePoint = currentAttackTargetPos;
        currentMovePointList.Clear();
        currentMovePointList.Add(currentMovePoint);

        currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);

        if (agent)
        {
            agent.Resume();

            // With attack range 10 and margin 2, a target at distance 7 stops the agent where it
            // is, while one at 9 sends it toward the target.
            if (currentDistance <= getAttackRange() - attackStopRange)
            {
                // already within range
                agent.isStopped = true;
            }
            else
            {
                agent.SetDestination(currentAttackTargetPos);
            }
        }
    }

    /// <summary>
    /// Variant for a garrisoned unit. It keeps an existing target type, leaves garrison state and
    /// the agent alone, and turns the whole transform toward the target at once with LookAt instead
    /// of the gradual faceEnemy.
    /// </summary>
    public void AttackTargetInFirebase(Transform attackTarget)
    {
        if (!isOutOfFactory)
        {
            return;
        }

        if (constructStep > 0)
        {
            if (constructStep == 1)  //give up create building
            {
                constructStep = 0;
                build.RemoveBuild();
            }
        }
        if (attackTarget.position == transform.position)
        {
            return;
        }

        if (currentAttackTargetType == 0)
        {
            if (attackTarget.root.GetComponent<UnitStatusControl>().isAirUnit)
            {
                currentAttackTargetType = 2;
            }
            else
            {
                currentAttackTargetType = 1;
            }
        }


        status = 3;

        currentAttackTarget = attackTarget;
        currentAttackTargetPos = attackTarget.position;
        currentAttackTargetUnitStatus = attackTarget.root.GetComponent<UnitStatusControl>();

        if (currentAttackTargetType == 2) //set target to own height
        {
            currentAttackTargetPos.y = transform.position.y;
        }

        transform.LookAt(currentAttackTargetPos);
        enemyFaced = true;

    }

    public override void stop()
    {
        // Ignored while movelock is true, which holds from creation until factoryMove or
        // activeUnit clears it, or after setMoveLock(true).
        if (movelock)
        {
            return;
        }

        if (infantry.isGoingToGarrison)
        {
            infantry.isGoingToGarrison = false;
            infantry.currentFirebase = null;
        }
        agent.isStopped = true;
        status = 0;
    }

    public override void stopRPC()
    {
        stop();
    }

    /// <summary>
    /// Called only from the status 3 branch while a target exists. The sign of the cross product's
    /// y makes tAngle a signed angle, negative when the target lies to the left. Outside ±5 degrees
    /// the unit turns at 0.2 × agent.angularSpeed degrees per second; angularSpeed 120 at a
    /// fixedDeltaTime of 0.02 gives 0.48 degrees a step. turning records the direction, and true is
    /// returned only inside the tolerance.
    /// </summary>
    public bool faceEnemy()
    {
        faceEnemyDirection = currentAttackTarget.position - transform.position;
        faceEnemyDirection.y = 0;
        forwardDirection = transform.forward;
        forwardDirection.y = 0;
        cVec = Vector3.Cross(forwardDirection, faceEnemyDirection);
        tAngle = Vector3.Angle(forwardDirection, faceEnemyDirection);

        if (cVec.y < 0)
        {
            tAngle *= (-1);
        }

        if (tAngle < (-1) * cannonAngleCheck)
        {
            aimed = false;
            turning = -1;
            transform.Rotate(transform.up, -0.2f * agent.angularSpeed * Time.fixedDeltaTime, Space.World);
        }
        else if (tAngle > cannonAngleCheck)
        {
            aimed = false;
            turning = 1;
            transform.Rotate(transform.up, 0.2f * agent.angularSpeed * Time.fixedDeltaTime, Space.World);
        }
        else
        {
            aimed = true;
            turning = 0;
        }
        return aimed;
    }

    public override void stopAttack()
    {
    }

    public override List<Vector3> getPath()
    {
        return path;
    }

    public override int getPathCount()
    {
        return path.Count;
    }

    public override bool pathNotFinished()
    {
        // True while the path list holds any point.
        if (path.Count > 0)
        {
            return true;
        }
        return false;
    }

    public override int getCurrentPathIndex()
    {
        return 0;
    }

    /// <summary>
    /// Speed here comes from the rigidbody and includes vertical motion, while getInfantrySpeed
    /// uses the agent velocity without it.
    /// </summary>
    public override float getCurrentSpeed()
    {
        return GetCurrentSpeed();
    }

    //provide health state for other object
    public override float getMaxHealth()
    {
        return unitStatus.initialHealth;
    }

    public override float getCurrentHealth()
    {
        return unitStatus.currentHealth;
    }

    public override float GetCurrentSpeed()
    {
        return rigid.velocity.magnitude;
    }

    public override Vector3 GetPosition()
    {
        return transform.position;
    }

    //Providing tool for other accessing the private stuff: attackrange
    public override float getAttackRange()
    {
        return unitStatus.getAttackRange();
    }

    /// <summary>
    /// Reads the path count kept by UnitStatusControl, not this class's path list.
    /// </summary>
    public override bool hasMoveOrder()
    {
        if (unitStatus.getPathCount() > 0)
        {
            return true;
        }
        return false;
    }

    public override int getStatus()
    {
        return status;
    }

    public override bool isFoundEnemyTarget()
    {
        if (currentAttackTarget != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides a target this team can no longer attack without clearing the field; FixedUpdate does
    /// the clearing.
    /// </summary>
    public override Transform getCurrentAttackTarget()
    {
        if (currentAttackTarget && currentAttackTargetUnitStatus)
        {
            if (currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
            {
                return null;
            }
        }
        return currentAttackTarget;
    }

    public override UnitStatusControl getCurrentAttackTargetUnitStatus()
    {
        if (currentAttackTarget && currentAttackTargetUnitStatus)
        {
            if (currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
            {
                return null;
            }
        }
        return currentAttackTargetUnitStatus;
    }

    public override Transform getCurrentMoveTarget()
    {
        return currentMoveTarget;
    }

    public override Vector3 getCurrentMovePoint()
    {
        return currentMovePoint;
    }

    public override float getSight()
    {
        return sight;
    }

    public override void setSight(float input)
    {
        sight = input;
    }

    public override void setStatus(int input)
    {
        status = input;
    }

    /// <summary>
    /// Fixed answers: always an own unit and player number 0, whatever playerId holds.
    /// </summary>
    public override bool getIsOwnUnit()
    {
        return true;
    }

    public override int getPlayerNum()
    {
        return 0;
    }

    public override int getCurrentAttackTargetType()
    {
        return currentAttackTargetType;
    }

    /// <summary>
    /// Measures from the beacon with the move point's height replaced by the beacon's. A move point
    /// exactly at the origin counts as none and gives 0.
    /// </summary>
    public override float getDistance()  //beacon far from unit, can cause detection error
    {
        if (currentMovePoint != Vector3.zero)
        {
            return Vector3.Distance(beacon.position, new Vector3(currentMovePoint.x, beacon.position.y, currentMovePoint.z));
        }
        return 0.0f;
    }

    public override void factoryMove(TrainUnit trainUnit)
    {
        // Stores the train unit and rally position, then opens movelock just long enough for
        // MoveToPosition to accept the summon-point move. Closing it afterwards rejects other
        // moves until activeUnit.
        this.trainUnit = trainUnit;

        if (trainUnit != null)
        {
            rallyPos = trainUnit.relayPoint.position;
            movelock = true;
            MoveToPosition(trainUnit.summonPoint.position);
            movelock = false;
        }
    }

    public override void factoryMoveDone()
    {
        // Activates the unit's status, then attack-moves to the relay point, falling back to the
        // rallyPos captured by an earlier factoryMove when no train unit is set.
        unitStatus.activeUnit();
        if (trainUnit != null)
        {
            AttackMoveToPosition(trainUnit.relayPoint.position);
        }
        else
        {
            AttackMoveToPosition(rallyPos);
        }
    }

    public override bool isFactoryMove()
    {
        return true;
    }

    public override void activeUnit()
    {
        // Lifts both factory gates; from here on FixedUpdate skips its factory block and attack
        // orders are accepted.
        isOutOfFactory = true;
        setMoveLock(false);
    }

    public override bool getMoveLock()
    {
        return movelock;
    }

    public override void setMoveLock(bool isLock)
    {
        movelock = isLock;
    }

    private bool isArriveSummonPoint()
    {
        // False without a train unit; otherwise true within 10 units of the summon point, with
        // height made equal.
        if (!trainUnit)
        {
            return false;
        }
        if (tm.getDistanceHr(transform.position, new Vector3(trainUnit.summonPoint.position.x, transform.position.y, trainUnit.summonPoint.position.z)) <= 10f)
        {
            return true;
        }
        return false;
    }

    //get the last currently Movement Point for when placing a building
    public override Vector3 getLastMovePoint()
    {
        // Last queued waypoint, or the unit's own position when nothing is queued.
        if (currentMovePointList.Count > 0)
        {
            return currentMovePointList[currentMovePointList.Count - 1];
        }
        return transform.position;
    }

    public override void arrivePoint()
    {
        // With queue [A,B,C] and current A, A is removed and the unit heads to B, the new head.
        // With one entry left it is only removed, and status is left as it is.
        if (currentMovePointList.Count > 1)
        {
            currentMovePointList.Remove(currentMovePoint);

            currentMovePoint = currentMovePointList[0];

            //Do not use MoveToPosition because of the command chain problem
            status = 1;
            isAttackMove = false;
            currentAttackTargetType = 0;

            agent.Resume();
            agent.SetDestination(currentMovePoint);
        }
        else if (currentMovePointList.Count > 0)
        {
            currentMovePointList.Remove(currentMovePoint);
        }
    }
    //infantry cannot move and aim
    private float getInfantrySpeed()
    {
        // The agent's velocity with the vertical part removed; FixedUpdate renews a chase only
        // while this is below 5.
        tempVelocity = agent.velocity;
        tempVelocity.y = 0;
        return tempVelocity.magnitude;
    }

    public override bool getCanMoveAttack()
    {
        // Constant answer; the setter below ignores its input.
        return false;  //cannot attack on the move
    }
    public override void setCanMoveAttack(bool input)
    {

    }

    public void loadInfo(string playerIdString, string teamIdString)
    {
        // Overrides the ids read in Start; teamId filters every enemy scan.
        playerId = playerIdString;
        teamId = teamIdString;
    }

    //found the target and shoot, return true if target is on range 
    //back to running after shooting
    public bool findTarget(Vector3 searchPoint)
    {
        // Searches within guardrange of searchPoint. Units that can hit both kinds prefer an air
        // target and fall back to ground. A target found with stance below 2 still returns true
        // without an attack, so callers treat it as found and do not move.
        if (unitStatus.attackGround && unitStatus.attackAir)
        {
            detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            if (detectedEnemyTarget != null && stance >= 2)
            {
                currentAttackTargetType = 2;
                AttackTarget(detectedEnemyTarget);
                status = 3;
            }
            else
            {
                detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
                if (detectedEnemyTarget != null && stance >= 2)
                {
                    currentAttackTargetType = 1;
                    AttackTarget(detectedEnemyTarget);
                    status = 3;
                }
            }
            // When nothing is found the current target is dropped, even one set by an earlier
            // order.
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            return true;
        }
        else if (unitStatus.attackGround)
        {
            detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            if (detectedEnemyTarget != null && stance >= 2)
            {
                currentAttackTargetType = 1;
                AttackTarget(detectedEnemyTarget);
                status = 3;
            }
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            return true;
        }

        else if (unitStatus.attackAir)
        {
            detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            if (detectedEnemyTarget != null && stance >= 2)
            {
                currentAttackTargetType = 2;
                AttackTarget(detectedEnemyTarget);
                status = 3;
            }
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            return true;
        }
        // A unit with neither attack flag never finds a target.
        return false;
    }
}
