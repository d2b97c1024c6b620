/*
 * Drives one ship unit through a status state machine: it takes move, attack-move, follow and
 * attack orders and turns them into NavMeshAgent destinations and stops. FixedUpdate runs every
 * physics step. It keeps the cached attack target valid, closes to a fighting distance and turns
 * the hull to aim. Once every 50 steps it searches for targets, checks for arrival and changes
 * status. A newly trained ship starts inside its factory, where only the move from factoryMove is
 * accepted, until activeUnit releases it after it reaches the summon point or its unlock timer
 * runs out. Move orders, waypoint queues, guard points and target references are shared fields
 * that every order method overwrites.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections.Generic;

public class ShipCommander : Commander
{
    /// <summary>
    /// Queue of move points. The first entry is the next point for arrivePoint and the last is the
    /// final destination returned by getLastMovePoint.
    /// </summary>
    public List<Vector3> currentMovePointList = new List<Vector3>();

    //pathfind
    private List<Vector3> path = new List<Vector3>();

    /// <summary>
    /// FOLLOW re-paths only after the followed target has moved farther than this from the last
    /// move point.
    /// </summary>
    private float refreshDistance = Config.REFRESH_DISTANCE; //distance to refresh the move path
    private string playerId = String.Empty;
    private string teamId = String.Empty;

    private float minMovingSpeed = Config.MIN_MOVING_SPEED;
    private float slowMovingSpeed = Config.SLOW_MOVING_SPEED;
    private float fastMovingSpeed = Config.FAST_MOVING_SPEED;

    /// <summary>
    /// Margin subtracted from the attack range. With a range of 100 and a margin of 10, the ship
    /// stops closing at 90 or less.
    /// </summary>
    private float attackStopRange = Config.ATTACK_STOP_RANGE;

    /// <summary>
    /// findTarget attacks only when this is at least STANCE_ATTACK_RANGE, which Start assigns.
    /// </summary>
    public int stance = 0;
    public int status;

    public int currentAttackTargetType = 0;
    public Vector3 targetPoint;
    public Transform currentAttackTarget;
    public UnitStatusControl currentAttackTargetUnitStatus;
    /// <summary>
    /// Last known position of the target. For air targets its y is flattened to the ship's own
    /// height so that the agent destination stays on the ship's plane.
    /// </summary>
    public Vector3 currentAttackTargetPos;
    private Transform currentMoveTarget;
    public Vector3 currentMovePoint = new Vector3();
    public Vector3 currentAttackMovePoint = new Vector3();
    private float sight;
    private float currentDistance;
    private UnitStatusControl unitStatus;

    /// <summary>
    /// Set by AttackMoveToPosition and cleared by MoveToPosition and arrivePoint. A FIGHT status
    /// with this set resumes the attack-move once the target is gone.
    /// </summary>
    private bool isAttackMove = false;
    private Transform detectedEnemyTarget;
    private Transform beacon;

    /// <summary>
    /// Step counter that throttles the search and status checks to one pass every 50 FixedUpdate
    /// calls.
    /// </summary>
    private int frame = 0;

    private NavMeshPath navPath;
    private Build build;
    private int constructStep = 0;
    private bool isWorker;

    private NavMeshAgent agent;

    private Ship ship;
    /// <summary>
    /// Turn direction set by faceEnemy: -1 left, 1 right, 0 not turning.
    /// </summary>
    public int turning;
    private Vector3 faceEnemyDirection;
    private Vector3 forwardDirection;
    private float tAngle;
    private Vector3 cVec;
    private bool aimed;
    private Vector3 rallyPos;
    private TrainUnit trainUnit = null;
    private bool isOutOfFactory = false;
    /// <summary>
    /// When set, target searches are centred on guardPoint, and a ship in FIGHT returns there after
    /// it loses its target or strays beyond moveOutRange.
    /// </summary>
    public bool fixGuardPoint = false;
    public Vector3 guardPoint;
    public bool enemyFaced = false;
    /// <summary>
    /// While the ship is still in the factory, MoveToPosition accepts orders only when this is
    /// true. stop does nothing while it is true.
    /// </summary>
    private bool movelock;
    /// <summary>
    /// Seconds a ship may stay in the factory before FixedUpdate calls activeUnit regardless of
    /// where it is.
    /// </summary>
    private float unlockTimer = 5;
    private Rigidbody rigid;
    private Vector3 tempVelocity;
    private JetCarrier jetCarrier;
    private ToolManager tm;

    public override void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        unitStatus = GetComponent<UnitStatusControl>();
        isWorker = unitStatus.isWorker;
        build = GetComponent<Build>();
        ship = GetComponent<Ship>();
        jetCarrier = GetComponent<JetCarrier>();
        tm = GameTool.getToolManager();
    }

    // Start is called before the first frame update
    public override void Start()
    {
        // Both ids are read from unitStatus here, so values set earlier by loadInfo are replaced.
        playerId = unitStatus.getPlayerId();
        teamId = unitStatus.teamId;
        status = GameData.STATUS_IDLE;

        stance = GameData.STANCE_ATTACK_RANGE;

        beacon = transform.Find(Config.BEACON_COLLIDER_NAME);
        sight = unitStatus.sightRange;
        // Starts locked, so stop is ignored until activeUnit or setMoveLock clears the lock.
        movelock = true;
    }

    public override void FixedUpdate()
    {
        // Dead ships and ships whose agent is disabled do nothing, not even the factory countdown.
        if (unitStatus.isDead || !agent.enabled)
        {
            return;
        }

        // Factory phase: while within 10 units of the summon point, factoryMoveDone is called on
        // every step. The countdown releases the ship through activeUnit once unlockTimer reaches
        // zero.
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

        // A destroyed Unity object compares as false, so this check also drops targets that no
        // longer exist.
        if (currentAttackTarget && currentAttackTargetUnitStatus)
        {
            // Refreshes the target position each step for as long as this team may still attack
            // the target. Otherwise the whole target reference is cleared.
            if (!currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
            {
                currentAttackTargetPos = currentAttackTarget.position;
                if (currentAttackTargetType == GameData.TARGET_TYPE_AIR)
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
            // This branch also runs when the transform exists but the status reference is missing.
            // Only the type and the transform are cleared here.
            currentAttackTargetType = 0;
            currentAttackTarget = null;
        }

        if (status == GameData.STATUS_FIGHT)
        {
            if (currentAttackTarget == null)
            {
                // AttackMoveToPosition always clears fixGuardPoint at its end, so the flag is set
                // again afterwards to keep guarding the same point.
                if (fixGuardPoint)
                {
                    AttackMoveToPosition(guardPoint);
                    fixGuardPoint = true;
                }
            }
            else
            {
                currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                // Inside attack range minus the stop margin the ship halts and, if it has a front
                // or side aiming mode, rotates to aim. Outside it, it keeps steering to the
                // target.
                if (currentDistance <= getAttackRange() - attackStopRange)
                {
                    agent.isStopped = true;
                    if (ship.frontAiming || ship.sideAiming)
                    {
                        enemyFaced = faceEnemy();
                    }
                }
                else
                {
                    enemyFaced = false;
                    turning = 0;
                    agent.isStopped = false;
                    agent.SetDestination(currentAttackTargetPos);
                }
            }
        }
        else
        {
            enemyFaced = false;
            turning = 0;
        }


        // Starting from 0, the first pass runs on the 51st call. After the reset to 1, it runs
        // once every 50 calls.
        if (frame < 50)
        {
            frame++;
        }
        else
        {
            frame = 1;
            // A ship without a team skips every check below. The id is read again from unitStatus
            // on each pass until it is set.
            if (teamId == string.Empty)
            {
                teamId = unitStatus.teamId;
                if (teamId == string.Empty)
                {
                    return;
                }
            }

            //search for target
            if (status == GameData.STATUS_IDLE)
            {
                // An idle ship holds position. If it finds a target, its current spot becomes the
                // guard point it returns to.
                agent.isStopped = true;

                if (findTarget(transform.position))
                {
                    fixGuardPoint = true;
                    guardPoint = transform.position;
                }
            }
            if (status == GameData.STATUS_AGGRESIVE)
            {
                // Attack-moving ships search around their guard point when one is pinned,
                // otherwise around themselves.
                if (fixGuardPoint)
                {
                    findTarget(guardPoint);
                }
                else
                {
                    findTarget(transform.position);
                }
            }

            //check isArrive
            if (status == GameData.STATUS_MOVE)
            {
                // Arrival is judged against currentMovePoint only. Queued points are advanced
                // through arrivePoint.
                if (isArrive())
                {
                    status = GameData.STATUS_IDLE;
                    agent.isStopped = true;
                }
            }
            else if (status == GameData.STATUS_FOLLOW)
            {
                if (currentMoveTarget == null)
                {
                    status = GameData.STATUS_IDLE;
                    return;
                }
                // The ship stops when closer than MIN_FOLLOW_RANGE. MoveToPosition sets status to
                // MOVE, so FOLLOW is restored after each re-path.
                currentDistance = tm.getDistanceHr(transform.position,currentMoveTarget.position);
                if (currentDistance < Config.MIN_FOLLOW_RANGE)
                {
                    agent.isStopped = true;
                }
                else if (tm.getDistanceHr(currentMovePoint, currentMoveTarget.position) > refreshDistance)
                {
                    MoveToPosition(currentMoveTarget.position);
                    status = GameData.STATUS_FOLLOW;
                }
            }
            else if (status == GameData.STATUS_FIGHT)
            {

                // Attack-move without a guard point: once the target is gone or no longer an enemy
                // of playerId, the ship resumes moving to the stored attack-move point.
                if (isAttackMove && !fixGuardPoint)
                {

                    if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy(playerId))
                    {
                        currentAttackTargetUnitStatus = null;
                        currentAttackTarget = null;
                        AttackMoveToPosition(currentAttackMovePoint);
                    }
                }
                else if (fixGuardPoint)
                {

                    // Guarding: a lost target sends the ship back to the guard point. A live
                    // target is chased only while the ship is within moveOutRange of the guard
                    // point.
                    if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy(playerId))
                    {

                        currentAttackTargetUnitStatus = null;
                        currentAttackTarget = null;
                        AttackMoveToPosition(guardPoint);
                        fixGuardPoint = true;
                    }
                    else
                    {
                        currentDistance = tm.getDistanceHr(transform.position, guardPoint);
                        if (currentDistance > unitStatus.moveOutRange)
                        {
                            // Here fixGuardPoint is not set again, so after this call the ship no
                            // longer treats guardPoint as pinned.
                            AttackMoveToPosition(guardPoint);
                        }
                    }
                }
                else
                {

                    // A direct attack order ends in IDLE once the target is gone.
                    if (currentAttackTarget == null || currentAttackTargetUnitStatus == null)
                    {
                        agent.isStopped = true;
                        status = GameData.STATUS_IDLE;
                    }
                }
            }
            else if (status == GameData.STATUS_BUILD)
            {
                if (currentAttackTarget == null)
                {
                    status = GameData.STATUS_IDLE;
                }

            }
            else if (status == GameData.STATUS_CONSTRUCT)
            {
                //constructing, no need to do anything
            }
            else if (status == GameData.STATUS_AGGRESIVE)
            {
                // Attack-move arrival at the destination ends in IDLE, the same way as a plain
                // move.
                if (isArrive())
                {
                    status = GameData.STATUS_IDLE;
                    agent.isStopped = true;
                }
            }
        }
    }

    //move functions

    //check path remain
    private bool isArrive()
    {
        // Compares distance at the ship's own height, so the move point's y is ignored. As a side
        // effect the agent is stopped on arrival.
        if (tm.getDistanceHr(transform.position, new Vector3(currentMovePoint.x, transform.position.y, currentMovePoint.z)) <= Config.MIN_DISTANCE_FROM_PATHPOINT_INFANTRY)
        {
            agent.isStopped = true;
            return true;
        }
        return false;
    }
    private Vector3 updateTargetPoint(Vector3 p)
    {

        // Every move destination is projected through tm.getGroundHitPoint before the agent
        // receives it.
        return tm.getGroundHitPoint(p);
    }
    //refresh path
    public void refreshPath()
    {
    }
    public override Transform getUnitToAttack()
    {
        return currentAttackTarget;
    }

    //status func
    public override int getCurrentOrder()
    {
        return status;
    }

    //path func
    public override List<Vector3> toPath(NavMeshPath pathInput)
    {
        List<Vector3> result = new List<Vector3>();
        // Starts at 1 because the first corner of a NavMeshPath is the start position. Corners [A,
        // B, C] yield [B, C].
        for (int i = 1; i < pathInput.corners.Length; i++)
        {
            Vector3 temp = pathInput.corners[i];
            result.Add(temp);
        }
        return result;
    }
    public override void MoveToPosition(bool isShiftDown, Vector3 p)
    {
        // Without shift, the queue is cleared and the move replaces it. With shift, the point is
        // only appended when a queue already exists, so the current destination is unchanged. An
        // empty queue starts a normal move.
        if (!isShiftDown)
        {
            currentMovePointList.Clear();
            MoveToPosition(p);
            return;
        }
        else
        {
            if (currentMovePointList.Count > 0)
            {
                currentMovePointList.Add(p);
            }
            else
            {
                MoveToPosition(p);
                return;
            }
        }
    }
    public override void MoveToPosition(Vector3 p)
    {
        // Inside the factory only moves made while the lock is held get through, which is how
        // factoryMove drives the ship to the summon point.
        if (!isOutOfFactory)
        {
            if (!movelock)
            {
                return;
            }
        }
        // A construct step of 1 removes the pending build before moving. Other positive steps are
        // left as they are.
        if (constructStep > 0)
        {
            if (constructStep == 1)
            {
                constructStep = 0;
                build.RemoveBuild();
            }
        }
        // Vector3 == is Unity's approximate comparison, so a target within a tiny tolerance of the
        // ship is ignored.
        if (p == transform.position)
        {
            return;
        }
        if (agent == null)
        {
            return;
        }
        p = updateTargetPoint(p);
        if (agent)
        {
            agent.Resume();
            agent.SetDestination(p);
        }
        // A plain move cancels attack-move, guard point and current target. The point is appended
        // to the queue, so with a cleared queue it becomes the only entry.
        status = GameData.STATUS_MOVE;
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
        // Ships still in the factory ignore attack-move orders.
        if (!isOutOfFactory)
        {
            return;
        }

        //if the attack position is the unit's position, the unit stops immediately
        if (p == transform.position)
        {
            status = GameData.STATUS_IDLE;
            return;
        }
        p = updateTargetPoint(p);
        // The attack-move point becomes the single queue entry and is remembered in
        // currentAttackMovePoint, so FIGHT can resume it after a target is lost.
        status = GameData.STATUS_AGGRESIVE;
        isAttackMove = true;
        currentMovePoint = p;
        currentMovePointList.Clear();
        currentMovePointList.Add(currentMovePoint);

        currentAttackMovePoint = p;
        // A target that is still attackable and already inside the stop distance is engaged at
        // once. Otherwise a search runs, and the agent heads to the point only if the search finds
        // nothing.
        if (currentAttackTarget && currentAttackTargetUnitStatus && !currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
        {
            currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
            if (currentDistance < getAttackRange() - attackStopRange)
            {
                AttackTarget(currentAttackTarget);
            }
            else
            {
                if (fixGuardPoint)
                {
                    if (!findTarget(guardPoint))
                    {
                        if (agent && agent.enabled)
                        {
                            agent.Resume();
                            agent.SetDestination(p);
                        }
                    }
                }
                else
                {
                    if (!findTarget(transform.position))
                    {
                        if (agent && agent.enabled)
                        {
                            agent.Resume();
                            agent.SetDestination(p);
                        }
                    }

                }
            }
        }
        else
        {
            if (fixGuardPoint)
            {
                if (!findTarget(guardPoint))
                {
                    if (agent && agent.enabled)
                    {
                        agent.Resume();
                        agent.SetDestination(p);
                    }
                }
            }
            else
            {
                if (!findTarget(transform.position))
                {
                    if (agent && agent.enabled)
                    {
                        agent.Resume();
                        agent.SetDestination(p);
                    }
                }

            }

        }
        // The guard point is always released at the end. Callers that want to keep it must set
        // fixGuardPoint again.
        fixGuardPoint = false;
    }
    public void Move(Vector3 p)
    {
        MoveToPosition(p);
    }
    public void setConstructStep(int num)
    {
        constructStep = num;
    }
    public int getConstructStep()
    {
        return constructStep;
    }
    public void reset()
    {

    }
    //attackTarget
    public override void AttackTarget(Transform attackTarget)
    {
        if (!isOutOfFactory)
        {
            return;
        }
        if (constructStep > 0)
        {
            if (constructStep == 1)
            {
                constructStep = 0;
                build.RemoveBuild();
            }
        }
        // Vector3 == uses Unity's approximate comparison, so a target at the ship's own position
        // is ignored.
        if (attackTarget.position == transform.position)
        {
            return;
        }
        // The target's root must carry a UnitStatusControl. Otherwise reading isAirUnit throws.
        if (attackTarget.root.GetComponent<UnitStatusControl>().isAirUnit)
        {
            currentAttackTargetType = GameData.TARGET_TYPE_AIR;
        }
        else
        {
            currentAttackTargetType = GameData.TARGET_TYPE_UNIT;
        }
        status = GameData.STATUS_FIGHT;
        currentAttackTarget = attackTarget;
        currentAttackTargetPos = attackTarget.position;
        currentAttackTargetUnitStatus = attackTarget.root.GetComponent<UnitStatusControl>();
        if (currentAttackTargetType == GameData.TARGET_TYPE_AIR)
        {
            currentAttackTargetPos.y = transform.position.y;
        }
        // The target position becomes the only queued move point, so getLastMovePoint and
        // getDistance report the target.
        currentMovePoint = currentAttackTargetPos;
        currentMovePointList.Clear();
        currentMovePointList.Add(currentMovePoint);
        currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
        if (agent && agent.enabled)
        {
            agent.Resume();
            // The agent is resumed and then stopped again if the target is already close enough,
            // so it does not drift toward it.
            if (currentDistance <= getAttackRange() - attackStopRange)
            {
                agent.isStopped = true;
            }
            else
            {
                agent.SetDestination(currentAttackTargetPos);
            }
        }

    }
    public override void stop()
    {
        // While locked, for example at Start and in the factory, stop orders are ignored.
        if (movelock)
        {
            return;
        }
        agent.isStopped = true;
        status = GameData.STATUS_IDLE;
    }
    public override void stopRPC()
    {
        stop();
    }

    public bool faceEnemy()
    {
        // Assumes currentAttackTarget is set, which FixedUpdate ensures before calling. Returns
        // true only once the aiming axis is within the ship's tolerance angle.
        if (unitStatus != null)
        {
            if (!unitStatus.isDead)
            {
                if (ship.frontAiming)
                {
                    faceEnemyDirection = currentAttackTarget.position - transform.position;
                    faceEnemyDirection.y = 0;
                    forwardDirection = transform.forward;
                    forwardDirection.y = 0;
                    // The y of the cross product gives the side. Unity's axes are left-handed, so
                    // a target to the right gives a positive value and a target to the left a
                    // negative angle.
                    cVec = Vector3.Cross(forwardDirection, faceEnemyDirection);
                    tAngle = Vector3.Angle(forwardDirection, faceEnemyDirection);
                    if (cVec.y < 0)
                    {
                        tAngle *= -1;
                    }
                    if (tAngle < -ship.forwardTurningAngle)
                    {
                        aimed = false;
                        turning = -1;
                        // Rotates at half the agent's angular speed. With 120 degrees per second
                        // and a 0.02 second step, that is 1.2 degrees per call.
                        transform.Rotate(transform.up, -0.5f * agent.angularSpeed * Time.fixedDeltaTime, Space.World);
                    }
                    else if (tAngle > ship.forwardTurningAngle)
                    {
                        aimed = false;
                        turning = 1;
                        transform.Rotate(transform.up, 0.5f * agent.angularSpeed * Time.fixedDeltaTime, Space.World);
                    }
                    else
                    {
                        aimed = true;
                        turning = 0;
                    }
                    return aimed;
                }


                else if (ship.sideAiming)
                {
                    faceEnemyDirection = currentAttackTarget.position - transform.position;
                    faceEnemyDirection.y = 0;
                    // The aiming axis is the broadside facing the target: starboard when the
                    // target's local x is positive, port otherwise.
                    if (transform.InverseTransformPoint(currentAttackTarget.position).x > 0)
                    {
                        forwardDirection = transform.right;
                    }
                    else
                    {
                        forwardDirection = -transform.right;
                    }
                    forwardDirection.y = 0;
                    cVec = Vector3.Cross(forwardDirection, faceEnemyDirection);
                    tAngle = Vector3.Angle(forwardDirection, faceEnemyDirection);
                    if (cVec.y < 0)
                    {
                        tAngle *= -1;
                    }
                    // Same turning rule as front aiming, but measured against the broadside and
                    // using sideTurningAngle as the tolerance.
                    if (tAngle < -ship.sideTurningAngle)
                    {
                        aimed = false;
                        turning = -1;
                        transform.Rotate(transform.up, -0.5f * agent.angularSpeed * Time.fixedDeltaTime, Space.World);
                    }
                    else if (tAngle > ship.sideTurningAngle)
                    {
                        aimed = false;
                        turning = 1;
                        transform.Rotate(transform.up, 0.5f * agent.angularSpeed * Time.fixedDeltaTime, Space.World);
                    }
                    else
                    {
                        aimed = true;
                        turning = 0;
                    }
                    return aimed;
                }


                return false;
            }
            return false;
        }
        return false;
    }
    public bool faceAimed(Vector3 targetPos, int turretPositionType)
    {
        return ship.faceAimed(targetPos, turretPositionType);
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

    public override float getCurrentSpeed()
    {
        return GetCurrentSpeed();
    }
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
        // Includes vertical velocity, unlike getShipSpeed, which measures only the horizontal
        // agent velocity.
        return rigid.velocity.magnitude;
    }
    public override Vector3 GetPosition()
    {
        return transform.position;
    }
    public override float getAttackRange()
    {
        // A JetCarrier component's range takes precedence over the unit's own attack range.
        if (jetCarrier)
        {
            return jetCarrier.attackRange;
        }
        else
        {
            return unitStatus.getAttackRange();
        }
    }
    public override bool hasMoveOrder()
    {
        // Reads the path count from unitStatus, not from the local path list.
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


    public override Transform getCurrentAttackTarget()
    {
        // Returns null for a target this team may not attack, even though the field still holds
        // it.
        if (currentAttackTarget && currentAttackTargetUnitStatus && currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
        {
            return null;
        }
        return currentAttackTarget;
    }
    public override UnitStatusControl getCurrentAttackTargetUnitStatus()
    {
        if (currentAttackTarget && currentAttackTargetUnitStatus && currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
        {
            return null;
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
    public override float getDistance()
    {

        // A move point of exactly Vector3.zero is treated as no move point and gives 0. Otherwise
        // the horizontal distance from the beacon child is returned.
        if (currentMovePoint != Vector3.zero)
        {
            return Vector3.Distance(beacon.position, new Vector3(currentMovePoint.x, beacon.position.y, currentMovePoint.z));
        }
        return 0f;
    }
    public override void factoryMove(TrainUnit trainUnit)
    {
        this.trainUnit = trainUnit;
        // A null trainUnit is stored but starts no movement. Otherwise the lock is held only for
        // this call, so the summon-point move passes the factory gate and later moves are blocked
        // until activeUnit.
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
        // Prefers the relay point from trainUnit and falls back to the stored rally position. This
        // call goes through AttackMoveToPosition's factory check.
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
        // Releasing the factory phase also clears the move lock, so stop and every move order work
        // from now on.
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

    //Utility Function
    private bool isArriveSummonPoint()
    {
        if (!trainUnit)
        {
            return false;
        }
        // Arrival radius is 10 units, measured at the ship's own height.
        if (tm.getDistanceHr(transform.position, new Vector3(trainUnit.summonPoint.position.x, transform.position.y, trainUnit.summonPoint.position.z)) <= 10)
        {
            return true;
        }
        return false;
    }
    public override Vector3 getLastMovePoint()
    {
        // An empty queue reports the ship's current position as its last move point.
        if (currentMovePointList.Count > 0)
        {
            return currentMovePointList[currentMovePointList.Count - 1];
        }
        return transform.position;
    }
    public override void arrivePoint()
    {
        // With more than one entry, the reached point is removed and the new first entry is driven
        // to. For [A, B, C] with current A, this gives [B, C] and heads to B. A single entry is
        // only removed, and status stays as it is.
        if (currentMovePointList.Count > 1)
        {
            currentMovePointList.Remove(currentMovePoint);
            currentMovePoint = currentMovePointList[0];
            status = GameData.STATUS_MOVE;
            isAttackMove = false;
            currentAttackTargetType = 0;
            if (agent && agent.enabled)
            {
                agent.Resume();
                agent.SetDestination(currentMovePoint);
            }

        }
        else if (currentMovePointList.Count > 0)
        {
            currentMovePointList.Remove(currentMovePoint);
        }
    }
    private float getShipSpeed()
    {
        // Uses the agent's velocity with y zeroed, so only horizontal speed counts.
        tempVelocity = agent.velocity;
        tempVelocity.y = 0;
        return tempVelocity.magnitude;
    }
    public override bool getCanMoveAttack()
    {
        return false;
    }
    public override void setCanMoveAttack(bool input)
    {

    }



    public void loadInfo(string playerIdString, string teamIdString)
    {
        // Start assigns both ids from unitStatus, so values set here before Start runs are
        // replaced.
        playerId = playerIdString;
        teamId = teamIdString;
    }
    public bool findTarget(Vector3 searchPoint)
    {
        // Ships that attack both ground and air look for air targets first, then ground, then
        // navy. Navy uses navyGuardRange, the others guardrange.
        if (unitStatus.attackGround && unitStatus.attackAir)
        {
            detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            // A target found while stance is below STANCE_ATTACK_RANGE is not attacked, and the
            // next category is searched.
            if (detectedEnemyTarget != null && stance >= GameData.STANCE_ATTACK_RANGE)
            {
                currentAttackTargetType = GameData.TARGET_TYPE_AIR;
                AttackTarget(detectedEnemyTarget);
                status = GameData.STATUS_FIGHT;
            }
            else
            {
                detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
                if (detectedEnemyTarget != null && stance >= GameData.STANCE_ATTACK_RANGE)
                {
                    currentAttackTargetType = GameData.TARGET_TYPE_UNIT;
                    AttackTarget(detectedEnemyTarget);
                    status = GameData.STATUS_FIGHT;
                }
                else
                {
                    detectedEnemyTarget = tm.detectNearestNavyEnemyBeaconForCommander(searchPoint, unitStatus.navyGuardRange, teamId);
                    if (detectedEnemyTarget != null && stance >= GameData.STANCE_ATTACK_RANGE)
                    {
                        currentAttackTargetType = GameData.TARGET_TYPE_UNIT;
                        AttackTarget(detectedEnemyTarget);
                        status = GameData.STATUS_FIGHT;
                    }
                }
            }
            // Returns true whenever the last search found a target, even if stance kept it from
            // being attacked. If none was found, the current target is cleared.
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (unitStatus.attackGround)
        {
            // Ground-only ships search ground and then navy, but never air.
            detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            if (detectedEnemyTarget != null && stance >= GameData.STANCE_ATTACK_RANGE)
            {
                currentAttackTargetType = GameData.TARGET_TYPE_UNIT;
                AttackTarget(detectedEnemyTarget);
                status = GameData.STATUS_FIGHT;
            }
            else
            {
                detectedEnemyTarget = tm.detectNearestNavyEnemyBeaconForCommander(searchPoint, unitStatus.navyGuardRange, teamId);
                if (detectedEnemyTarget != null && stance >= GameData.STANCE_ATTACK_RANGE)
                {
                    currentAttackTargetType = GameData.TARGET_TYPE_UNIT;
                    AttackTarget(detectedEnemyTarget);
                    status = GameData.STATUS_FIGHT;
                }
            }
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (unitStatus.attackAir)
        {
            // Air-only ships search only for air targets.
            detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            if (detectedEnemyTarget != null && stance >= GameData.STANCE_ATTACK_RANGE)
            {
                currentAttackTargetType = GameData.TARGET_TYPE_AIR;
                AttackTarget(detectedEnemyTarget);
                status = GameData.STATUS_FIGHT;
            }
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            else
            {
                return true;
            }
        }
        // A ship that attacks neither ground nor air finds nothing and keeps its current target.
        return false;
    }
}
