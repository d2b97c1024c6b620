/*
 * Controls helicopter's movement (acts as movement controller).
 * 	- forwards order into helicopter driver
 *  - handles mostly with automatic attacking
 *  - fixGuardPoint: fancy order using commander
 *  - frame value throttles the update to minimize performance loss
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Movement and auto-attack controller for one helicopter unit. Orders set the integer status and a
/// destination. FixedUpdate then advances that status on a throttled schedule and passes concrete
/// moves to HelicopterDriver through setTarget, Brake and stop.
/// </summary>
public class HelicopterCommander : Commander
{
	//movement
	public int stance;
	public float sight;
	/// <summary>
	/// Holds one of the Config.HELI_STATUS_* values; FixedUpdate branches on it and most order
	/// methods overwrite it.
	/// </summary>
	public int status;
	//attack target
	public Transform currentAttackTarget;
	public UnitStatusControl currentAttackTargetUnitStatus;
	/// <summary>
	/// Holds a Config.HELI_ATTACKTARGET_* value. AttackTarget only looks the type up when this is
	/// NONE, so findTarget writes it before calling AttackTarget.
	/// </summary>
	public int currentAttackTargetType;
	/// <summary>
	/// Refreshed each FixedUpdate from the live target; for air targets its height is replaced by
	/// this unit's own height.
	/// </summary>
	public Vector3 currentAttackTargetPos;
	/// <summary>
	/// Destination of the latest attack-move, kept so the move can resume once the current target
	/// is lost.
	/// </summary>
	public Vector3 currentAttackMovePoint;
	//move target
	public Transform currentMoveTarget;
    /// <summary>
    /// Waypoint queue: shift orders append to it, arrivePoint consumes it from the front and
    /// getLastMovePoint reads its tail.
    /// </summary>
    public List<Vector3> currentMovePointList = new List<Vector3>();
    public Vector3 currentMovePoint;

	/// <summary>
	/// While fixGuardPoint is true, searches are centred on guardPoint and the unit is pulled back
	/// when it strays farther than unitStatus.moveOutRange.
	/// </summary>
	public Vector3 guardPoint;
	public bool fixGuardPoint;
    public bool canMoveAttack;

	private HelicopterDriver driver;
	private float currentDistance;
	private List<Vector3> path = new List<Vector3>();

	//auto attack
	private UnitStatusControl unitStatus;
    /// <summary>
    /// Set by AttackMoveToPosition and cleared by a shift-less MoveToPosition or by arrivePoint; it
    /// selects the attack-move branch of the ATTACK state.
    /// </summary>
    private bool isAttackMove;
    private Transform detectedEnemyTarget;

	//re order attack move threshold
	private float refreshDistance = Config.REFRESH_DISTANCE;
	//for gc
    private Transform beacon;
	/// <summary>
	/// Throttle counter: after the first 50 calls, the main part of FixedUpdate runs once every 50
	/// calls.
	/// </summary>
	private int frame;
	private string playerId = string.Empty;
	private string teamId = string.Empty;
    /// <summary>
    /// True between factoryMove and factoryMoveDone; reported by isFactoryMove.
    /// </summary>
    private bool onFactoryMove;
    /// <summary>
    /// Until activeUnit sets this, stop, AttackTarget and AttackMoveToPosition ignore orders;
    /// MoveToPosition also lets orders through while movelock is set.
    /// </summary>
    private bool isOutOfFactory;
    private Vector3 rallyPos;
    private TrainUnit trainUnit;
	private bool movelock;
    //carrier helicopter
    private bool isCarrier;
    //0 is no connect, 1 is connect and available, 2 is connect and occupied
    private int connectType;
    /// <summary>
    /// Move points have their height replaced by this value before they reach the driver.
    /// </summary>
    private float heliFlightHeight = Config.HELI_FLIGHT;
    private Rigidbody rigid;
    private Propeller p;
	/// <summary>
	/// Margin taken off the attack range: FixedUpdate brakes only once the target is nearer than
	/// range minus this value.
	/// </summary>
	private float attackStopRange = Config.ATTACK_STOP_RANGE;
    private ToolManager tm;

    public override void Awake ()
	{
        // Disabling the component in the "Armory" scene stops Unity from calling FixedUpdate; the
        // lookups below still run.
        if (Saving.getCurrentSceneName() == "Armory")
            this.enabled = false;
        unitStatus = GetComponent<UnitStatusControl>();
		driver = GetComponent<HelicopterDriver> ();
        // Any object with a Carrier component is flagged, so FixedUpdate skips it entirely.
        if (GetComponent<Carrier> ())
            isCarrier = true;
        rigid = GetComponent<Rigidbody>();
        p = GetComponent<Propeller>();
        tm = GameTool.getToolManager();
	}

	public override void Start()
	{
		// Ids are copied once here; if they are still empty, FixedUpdate keeps re-reading them
		// before it does anything else.
		playerId = unitStatus.playerId;
		teamId = unitStatus.teamId;
		status = Config.HELI_STATUS_IDLE;
		stance = Config.HELI_STANCE_DEFENSIVE;
		// Child located by name; getDistance measures from its position.
		beacon = transform.Find (Config.BEACON_COLLIDER_NAME);
	}

	public override void FixedUpdate ()
	{
        // Dead units, carriers and units with connectType 2 do no command processing.
        if (unitStatus.isDead || isCarrier || connectType == 2)
			return;
		
		//attack target death/invisible check
		if (currentAttackTarget && currentAttackTargetUnitStatus) 
		{
			if (currentAttackTargetUnitStatus.canNotBeAttacked(teamId)) 
			{
				currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
			}
			else
			{
				currentAttackTargetPos = currentAttackTarget.position;
				if (currentAttackTargetType == Config.HELI_ATTACKTARGET_HELI)
					currentAttackTargetPos.y = transform.position.y;
			}

		}
		else
		{
			//not subscribe to any outside events, checking every cycle
			currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
			// Reached when either reference is missing; only the transform and the type are reset
			// here.
			currentAttackTarget = null;
		}
			
		//gc for minimal performance
		if (frame < 50) 
		{
			// Worked count: frame starts at 0, so the first 50 calls return here. After the reset
			// to 1, the calls with frame 1 to 49 return, which gives one full pass per 50 calls.
			frame ++;
			return;
		}
		frame = 1;

		//loading delay handler (account for leave room)
		if(teamId==string.Empty)
		{
			// Ids were still empty; they are read again and the rest of the pass waits for the
			// next turn.
			playerId = unitStatus.playerId;
			teamId = unitStatus.teamId;
			return;
		}

		//enable searching for target at defensive and idle state
		if(status ==Config.HELI_STATUS_IDLE && findTarget(transform.position))
        {
            // An idle unit that finds an enemy anchors itself at its current position, so later
            // passes pull it back there. findTarget has already switched status to ATTACK if the
            // stance allows it.
            fixGuardPoint = true;
			guardPoint = transform.position;
		}
        if (status == Config.HELI_STATUS_SENTRY)
        {
            if (fixGuardPoint)
            {
                // Sentry with an anchor: the unit returns to guardPoint if it is beyond
                // moveOutRange; otherwise it searches around guardPoint.
                currentDistance = tm.getDistanceHr(transform.position, guardPoint);
                if (currentDistance > unitStatus.moveOutRange)
                {
                    AttackMoveToPosition(guardPoint);
                    // AttackMoveToPosition ends by clearing fixGuardPoint, so the flag is set
                    // again here to keep the anchor.
                    fixGuardPoint = true;
                }
                else
                {
                    findTarget(guardPoint);
                }
            }
            else
            {
                // Without an anchor, the search is centred on the unit itself.
                findTarget(transform.position);
            }
        }

        // If findTarget above switched status to ATTACK, the ATTACK branch of this chain still
        // runs in the same pass.
        if (status == Config.HELI_STATUS_MOVE)
        {
            //check if currently moving to a point is finished
            if (driver.isArrive())
            {
                status = Config.HELI_STATUS_IDLE;
            }
        }
        else if (status == Config.HELI_STATUS_FOLLOW)
        {
            // Following ends as soon as the followed transform is gone.
            if (currentMoveTarget == null)
            {
                status = Config.HELI_STATUS_IDLE;
            }
            else
            {
                currentDistance = tm.getDistanceHr(transform.position, currentMoveTarget.position);
                //stop waiting when distance is close enough
                if (currentDistance < Config.MIN_FOLLOW_RANGE)
                {
                    driver.Brake();
                }
                //follows move target
                else if (tm.getDistanceHr(currentMovePoint, currentMoveTarget.position) > refreshDistance)
                {
                    // The unit re-routes only after the followed object has moved more than
                    // refreshDistance from the last destination. MoveToPosition sets status to
                    // MOVE, so FOLLOW is restored on the next line.
                    MoveToPosition(currentMoveTarget.position);
                    status = Config.HELI_STATUS_FOLLOW;
                }
            }
        }
        else if (status == Config.HELI_STATUS_ATTACK)
        {
            // Attack-move without an anchor: a lost target, or one that is no longer an enemy,
            // sends the unit on to currentAttackMovePoint, where searching in SENTRY resumes.
            if (isAttackMove && !fixGuardPoint)
            {
                if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy(playerId))
                {
                    currentAttackTargetUnitStatus = null;
                    currentAttackTarget = null;
                    currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
                    AttackMoveToPosition(currentAttackMovePoint);
                }
                else
                {
                    // Engage rule, shared by the three branches: with an attack range of 10 and an
                    // attackStopRange of 2, the unit brakes once nearer than 8. Otherwise it
                    // re-issues AttackTarget when the propeller has stopped or the target has
                    // moved more than refreshDistance from its cached position.
                    currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                    //stop engine to fire, within half degree offset (3/28: barrels factor in), offset 1.5 when coming out of fog but roughly shoot when within attack range
                    if (currentDistance < unitStatus.getAttackRange() - attackStopRange)
                    {
                        // Minigun units brake only once unitStatus.faceEnemy is true; until then
                        // they keep their current motion for this pass.
                        if (unitStatus.mainWeaponType == Config.MAIN_WEAPON_TYPE_MINIGUN)
                        {
                            //HUEY must face enemy before firing
                            if (!unitStatus.faceEnemy)
                            {
                            }
                            else
                            {
                                driver.Brake();
                            }
                        }
                        else
                        {
                            driver.Brake();
                        }
                    }
                    //if stopping or distance moved is beyond the threshold
                    //threshold needs to be larger, otherwise jerking problem
                    else if (!p.isMoving())
                    {
                        AttackTarget(currentAttackTarget);
                    }
                    else if (tm.getDistanceHr(currentAttackTargetPos, currentAttackTarget.position) > refreshDistance)
                    {
                        AttackTarget(currentAttackTarget);
                    }
                }
            }
            else if (fixGuardPoint)
            {
                // Guard-anchored attack: a lost target sends the unit back to guardPoint, and the
                // anchor is kept.
                if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy(playerId))
                {
                    currentAttackTargetUnitStatus = null;
                    currentAttackTarget = null;
                    currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
                    AttackMoveToPosition(guardPoint);
                    fixGuardPoint = true;
                }
                else
                {
                    //when current guard position is not moveOutRange yards from guard point, AttackMoveToPosition(findNotMoveTarget(guardPoint));
                    currentDistance = tm.getDistanceHr(transform.position, guardPoint);
                    // The chase is cut off once the unit is farther than moveOutRange from
                    // guardPoint, even while the target is still valid.
                    if (currentDistance > unitStatus.moveOutRange)
                    {
                        AttackMoveToPosition(guardPoint);
                        fixGuardPoint = true;
                    }
                    //otherwise attack the target
                    else
                    {
                        currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                        //stop engine to fire, within half degree offset (3/28: barrels factor in), offset 1.5 when coming out of fog but roughly shoot when within attack range
                        if (currentDistance < unitStatus.getAttackRange() - attackStopRange)
                        {
                            if (unitStatus.mainWeaponType == Config.MAIN_WEAPON_TYPE_MINIGUN)
                            {
                                //HUEY must face enemy before firing
                                if (!unitStatus.faceEnemy)
                                {
                                }
                                else
                                {
                                    driver.Brake();
                                }
                            }
                            else
                            {
                                driver.Brake();
                            }
                        }
                        //if stopping or distance moved is beyond the threshold
                        else if (!p.isMoving())
                        {
                            AttackTarget(currentAttackTarget);
                        }
                        else if (tm.getDistanceHr(currentAttackTargetPos, currentAttackTarget.position) > refreshDistance)
                        {
                            AttackTarget(currentAttackTarget);
                        }
                    }
                }
            }
            //attack target
            else if (currentAttackTarget == null || currentAttackTargetUnitStatus == null)
            {
                // Direct attack order: only a missing reference ends it here, with no enemy check,
                // and stop returns the unit to IDLE.
                currentAttackTargetUnitStatus = null;
                currentAttackTarget = null;
                currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
                stop();
            }
            else
            {
                currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                //stop engine to fire, within half degree offset (3/28: barrels factor in), offset 1.5 when coming out of fog but roughly shoot when within attack range
                if (currentDistance < unitStatus.getAttackRange() - attackStopRange)
                {
                    if (unitStatus.mainWeaponType == Config.MAIN_WEAPON_TYPE_MINIGUN)
                    {
                        //HUEY must face enemy before firing
                        if (!unitStatus.faceEnemy)
                        {
                        }
                        else
                        {
                            driver.Brake();
                        }
                    }
                    else
                    {
                        driver.Brake();
                    }
                }
                //if stopping or distance moved is beyond the threshold
                else if (!p.isMoving())
                {
                    AttackTarget(currentAttackTarget);
                }
                else if (tm.getDistanceHr(currentAttackTargetPos, currentAttackTarget.position) > refreshDistance)
                {
                    AttackTarget(currentAttackTarget);
                }
            }
        }
        //harvest
        else if (status == Config.HELI_STATUS_HARVEST)
        {
            // The harvest state only ends when its target is gone.
            if (currentAttackTarget == null)
            {
                status = Config.HELI_STATUS_IDLE;
                return;
            }
        }
        //build
        else if (status == Config.HELI_STATUS_BUILD)
        {
        }
        else if (status == Config.HELI_STATUS_SENTRY)
        {
            // Reached only if the SENTRY block above left status unchanged; arriving at the
            // attack-move point returns the unit to IDLE.
            if (driver.isArrive())
            {
                status = Config.HELI_STATUS_IDLE;
            }
        }
    }

	private void setTarget(Vector3 p)
	{
		// Every destination reaches the driver through this wrapper.
		driver.SetTarget (p);
	}
		
	//for gui
	public override Transform getUnitToAttack()
	{
		// Returns the raw field, unlike getCurrentAttackTarget, which hides targets this team
		// cannot attack.
		return currentAttackTarget;
	}
	public override int getCurrentOrder()
	{
		return status;
	}
	public override List<Vector3> toPath(NavMeshPath pathInput)
	{
		List<Vector3> path = new List<Vector3> ();
		// Starts at 1 to skip the first corner of a NavMeshPath, which is the path's start point,
		// so a path with zero or one corner yields an empty list. A new list is returned and the
		// path field is left untouched.
		for(int i =1; i<pathInput.corners.Length; i++)
		{
			Vector3 corner = pathInput.corners [i];
			path.Add (corner);
		}
		return path;
	}
	//normal move, not move attack
	public override void MoveToPosition(bool isShiftDown, Vector3 p)
	{
        // Without shift, the order replaces the whole queue; with shift, the point is appended
        // when a queue already exists.
        if (!isShiftDown)
        {
            //not move out of factory, not move
            if(!isOutOfFactory && !movelock)
            {
                return;
            }
            // Here equality is checked before the flight height is applied; the single-argument
            // overload checks after.
            if (p == transform.position)
            {
                return;
            }

            p.y = heliFlightHeight;
            status = Config.HELI_STATUS_MOVE;
            // A plain move cancels attack-move mode, the guard anchor and the current target, so
            // attacking resumes only when an idle search finds something.
            isAttackMove = false;
            currentMovePointList.Clear();
            currentMovePoint = p;
            currentMovePointList.Add(currentMovePoint);
            setTarget(p);
            fixGuardPoint = false;

            //clear target
            currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
            currentAttackTarget = null;
            currentAttackTargetUnitStatus = null;
        }
        else
        {
            if (currentMovePointList.Count > 0)
            {
                currentMovePointList.Add(p);
            }
            else
            {
                // With an empty queue, a shift order behaves like a single move through the
                // overload.
                MoveToPosition(p);
            }
        }		
	}
	public override void MoveToPosition(Vector3 p)
	{
		if (!isOutOfFactory && !movelock) {
			return;
		}
        p.y = heliFlightHeight;

        if (p == transform.position)
        {
            return;
        }
        status = Config.HELI_STATUS_MOVE;
        currentMovePoint = p;
		// This overload appends to the queue without clearing it and leaves isAttackMove as it
		// was.
		currentMovePointList.Add (currentMovePoint);
        setTarget(p);
        fixGuardPoint = false;

        //clear target
        currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
        currentAttackTarget = null;
        currentAttackTargetUnitStatus = null;
	}

	public override void AttackMoveToPosition(Vector3 p)
	{
        // Only isOutOfFactory gates attack-moves; movelock does not let them through.
        if (!isOutOfFactory) {
			return;
		}
        p.y = heliFlightHeight;

        // SENTRY keeps FixedUpdate searching while the unit flies toward p.
        status = Config.HELI_STATUS_SENTRY;
		isAttackMove = true;

		this.currentAttackMovePoint = p;
		currentMovePointList.Clear ();
		currentMovePoint = p;
		currentMovePointList.Add (p);
        //aircraft ground move. at two points, look for enemy (guardPoint | currentPosition)
        //1. attack target exists - attack target
        //2. there's anything within sight
        //auto finds the target
        if (currentAttackTarget && currentAttackTargetUnitStatus && !currentAttackTargetUnitStatus.canNotBeAttacked(teamId))
        {
            // A valid current target already inside the stop margin is attacked directly.
            // Otherwise a fresh search runs, and p is flown to only when nothing is found; a
            // successful findTarget calls AttackTarget itself.
            currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
            //stop engine to fire, within half degree offset (3/28: barrels factor in), offset 1.5 when coming out of fog but roughly shoot when within attack range
            if (currentDistance < unitStatus.getAttackRange() - attackStopRange)
            {
                AttackTarget(currentAttackTarget);
            }
            else
            {
                if (fixGuardPoint)
                {
                    if (!findTarget(guardPoint))
                    {
                        setTarget(p);
                    }
                }
                else
                {
                    if (!findTarget(transform.position))
                    {
                        setTarget(p);
                    }
                }
            }
        }
        else if (fixGuardPoint)
        {
            if (!findTarget(guardPoint))
                setTarget(p);
        }
        else
        {
            if (!findTarget(transform.position))
                setTarget(p);
        }
        // Clearing the anchor here is why the callers in FixedUpdate set fixGuardPoint back to
        // true right after calling.
        fixGuardPoint = false;
	}

	public override void AttackTarget(Transform attackTarget)
	{
        if (!isOutOfFactory) {
			return;
		}
        //prevent divide by zero error (driver: prevent dissappearing look at)
        if (attackTarget.position == transform.position)
        {
            return;
        }
        status = Config.HELI_STATUS_ATTACK;
        //cache type for formation manager
        if (currentAttackTargetType == Config.HELI_ATTACKTARGET_NONE)
        {
            // The lookup uses the UnitStatusControl on the target's root object. findTarget
            // presets the type, so its calls skip this step.
            if (attackTarget.root.GetComponent<UnitStatusControl>().isAirUnit)
            {
                currentAttackTargetType = Config.HELI_ATTACKTARGET_HELI;
            }
            else
            {
                currentAttackTargetType = Config.HELI_ATTACKTARGET_GROUND;
            }
        }
        currentAttackTarget = attackTarget;
        // Status is read from the root object, so a child transform such as a beacon can be passed
        // as the target.
        currentAttackTargetUnitStatus = attackTarget.root.GetComponent<UnitStatusControl>();
        currentAttackTargetPos = attackTarget.position;
        // The waypoint queue is replaced by the target's current position.
        currentMovePoint = currentAttackTargetPos;
        currentMovePointList.Clear();
        currentMovePointList.Add(currentMovePoint);
        currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);   
        // The full attack range is used here, while FixedUpdate brakes only inside range minus
        // attackStopRange.
        if(currentDistance <= getAttackRange()) 
        {
			driver.Brake ();
		}
        else
        {
            setTarget(currentAttackTargetPos);
        }
	}

	public override void stop()
	{
        if (!isOutOfFactory) {
			return;
		}
		// Gated like the other orders; it halts the driver and returns the unit to IDLE.
		driver.stop ();
		status = Config.HELI_STATUS_IDLE;
	}
	public override void stopRPC()
	{
		stop ();
	}

	public override void stopAttack()
	{
		
	}

	public override List<Vector3> getPath()
	{
		// Returns the path field, which toPath does not fill.
		return path;
	}

	public override int getPathCount()
	{
		return path.Count;
	}

	public override bool pathNotFinished()
	{
		if (path.Count > 0) {
			return true;
		}
		return false;
	}

	public override int getCurrentPathIndex()
	{
		// Returns the constant 0.
		return 0;
	}

	public override float getCurrentSpeed()
	{
		// Returns the constant 1, while GetCurrentSpeed with a capital G asks unitStatus.
		return 1;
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
		return unitStatus.getCurrentSpeed();
	}

	public override Vector3 GetPosition()
	{
		return transform.position;
	}

	public override float getAttackRange()
	{
		return unitStatus.getAttackRange();
	}

	public override bool hasMoveOrder()
	{
		// A move order is judged by unitStatus's path count, not by currentMovePointList.
		if (unitStatus.getPathCount () > 0) {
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
		return false;
	}

	public override Transform getCurrentAttackTarget()
	{
        // A target this team cannot attack is reported as null without clearing the field;
        // FixedUpdate clears it on its next call.
        if (currentAttackTarget && currentAttackTargetUnitStatus && currentAttackTargetUnitStatus.canNotBeAttacked(teamId)) {
			return null;
		}
		return currentAttackTarget;
	}

	public override UnitStatusControl getCurrentAttackTargetUnitStatus()
	{
        if (currentAttackTarget && currentAttackTargetUnitStatus && currentAttackTargetUnitStatus.canNotBeAttacked(teamId)) {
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

	public override void setStatus(int input)
	{
		status = input;
	}

	public override float getSight()
	{
		return sight;
	}
	public override void setSight(float input)
	{
		sight = input;
	}
	public override bool getIsOwnUnit()
	{
		// Returns the constant true; getPlayerNum below returns the constant 0.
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
        // Vector3.zero counts as no move point and gives 0. Otherwise the point is lifted to the
        // beacon's height, so only horizontal distance counts: a beacon at (0,5,0) and a point at
        // (3,20,4) give 5.
        if (currentMovePoint != Vector3.zero)
        {
            return Vector3.Distance(this.beacon.position, new Vector3(currentMovePoint.x, this.beacon.position.y, currentMovePoint.z));
        }
        else
        {
            return 0;
        }
	}

    //factory
    public override void factoryMove(TrainUnit trainUnit)
    {
        //takeoff
        onFactoryMove = true;
        this.trainUnit = trainUnit;
        // Without a trainUnit, the unit only takes off in place.
        if (this.trainUnit != null)
        {
            rallyPos = trainUnit.relayPoint.position;
            // movelock is raised just for this call, so MoveToPosition passes its gate before
            // isOutOfFactory is set. It is then dropped, so later moves are blocked again until
            // activation.
            movelock = true;
            MoveToPosition(trainUnit.summonPoint.position);
            movelock = false;
            // The takeoff is aimed at the same summon point the move was sent to.
            GetComponent<Propeller>().takeOff(trainUnit.summonPoint.position);
        }
        else
        {
            GetComponent<Propeller>().takeOff(transform.position);
        }
    }

    public override void factoryMoveDone()
    {
        onFactoryMove = false;
        // The unit is activated through unitStatus before attack-moving; AttackMoveToPosition
        // still requires isOutOfFactory.
        unitStatus.activeUnit();
        if (this.trainUnit != null)
        {
            AttackMoveToPosition(this.trainUnit.relayPoint.position);
        }
        else
        {
            // Fallback when factoryMove received no trainUnit.
            AttackMoveToPosition(rallyPos);
        }
    }

    public override bool isFactoryMove()
    {
        return onFactoryMove;
    }

    //for instantiate
    public override void activeUnit()
    {
        // Marks the unit as out of the factory, which opens every order gate. Propeller activation
        // is forwarded when one is present; the assignment inside the if uses Unity's
        // object-to-bool test.
        isOutOfFactory = true;
        Propeller p;
        if (p = GetComponent<Propeller>())
            p.activeUnit();
    }
    public override bool getMoveLock()
    {
        return movelock;
    }
    public override void setMoveLock(bool isLock)
    {
        movelock = isLock;
    }
    //for getting target when shift is down
    public override Vector3 getLastMovePoint()
    {
        if (currentMovePointList.Count > 0)
        {
            // Gives the tail of the queue, so a shift-held order can chain from the last queued
            // point.
            return currentMovePointList[currentMovePointList.Count - 1];
        }
        else
        {
            // With an empty queue, chaining starts from the unit's own position.
            return transform.position;
        }
    }
    public override void arrivePoint()
    {
        // Example: with the queue [A, B, C] and currentMovePoint A, A is removed, B becomes
        // current and is flown to as a plain MOVE, which cancels attack-move. List.Remove drops
        // only the first equal entry.
        if (currentMovePointList.Count > 1)
        {
            currentMovePointList.Remove(currentMovePoint);
            currentMovePoint = currentMovePointList[0];
            status = Config.HELI_STATUS_MOVE;
            isAttackMove = false;
            currentAttackTargetType = Config.HELI_ATTACKTARGET_NONE;
            setTarget(currentMovePoint);
        }
        else if (currentMovePointList.Count > 0)
        {
            // The final point is removed, leaving the queue empty, so the next shift order acts as
            // a single move.
            currentMovePointList.Remove(currentMovePoint);
        }
    }
    public override bool getCanMoveAttack()
    {
        return canMoveAttack;
    }
    public override void setCanMoveAttack(bool input)
    {
        canMoveAttack = input;
    }
    //findTarget if it has attack type
    public bool findTarget(Vector3 searchPoint)
    {
        // Searches within unitStatus.guardrange around searchPoint for enemies of teamId, through
        // ToolManager.
        if (unitStatus.attackGround && unitStatus.attackAir)
        {
            //find air target first, ignore nearest ground target
            detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
            // Air targets come first; an attack is only started when stance is at least DEFENSIVE.
            if (detectedEnemyTarget != null && stance >= Config.HELI_STANCE_DEFENSIVE)
            {
                // The type is set before AttackTarget, so AttackTarget skips its own lookup.
                currentAttackTargetType = Config.HELI_ATTACKTARGET_HELI;
                AttackTarget(detectedEnemyTarget);
                status = Config.HELI_STATUS_ATTACK;
            }
            else
            {
                // Also reached when an air target was found but the stance is below DEFENSIVE; the
                // air result is then overwritten, and the return value reflects only the ground
                // search.
                detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, unitStatus.guardrange, teamId);
                if (detectedEnemyTarget != null && stance >= Config.HELI_STANCE_DEFENSIVE)
                {
                    currentAttackTargetType = Config.HELI_ATTACKTARGET_GROUND;
                    AttackTarget(detectedEnemyTarget);
                    status = Config.HELI_STATUS_ATTACK;
                }
            }
            // Returns true whenever a target was detected, even if the stance prevented an attack;
            // with no target, the current target is cleared and false is returned.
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
            if (detectedEnemyTarget != null && stance >= Config.HELI_STANCE_DEFENSIVE)
            {
                currentAttackTargetType = Config.HELI_ATTACKTARGET_GROUND;
                AttackTarget(detectedEnemyTarget);
                status = Config.HELI_STATUS_ATTACK;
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
            if (detectedEnemyTarget != null && stance >= Config.HELI_STANCE_DEFENSIVE)
            {
                currentAttackTargetType = Config.HELI_ATTACKTARGET_HELI;
                AttackTarget(detectedEnemyTarget);
                status = Config.HELI_STATUS_ATTACK;
            }
            if (detectedEnemyTarget == null)
            {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                return false;
            }
            return true;
        }
        // A unit with neither attack ability gets false, and its target state is left unchanged.
        return false;
    }
}
