/*
 * Drives a vehicle unit's orders as a numbered state machine: idle, move, follow, attack, patrol,
 * die and attack-move. Order methods such as MoveToPosition, AttackMoveToPosition and AttackTarget
 * set the status, the target fields and the waypoint queue, then pass a flattened position to the
 * VehicleDriver. FixedUpdate refreshes the tracked target position on every physics step but runs
 * the state logic only on every 50th call, where it searches for enemies, re-paths and stops in
 * range. Factory orders run while the unit is still inside its factory; the orders guarded by
 * isOutOfFactory do nothing until activeUnit has been called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class VehicleCommander : Commander
{
	/// <summary>
	/// Waypoint queue. Its first entry is normally currentMovePoint, and arrivePoint pops entries
	/// from it as each one is reached.
	/// </summary>
	public List<Vector3> currentMovePointList = new List<Vector3>();//for attack move & move attack

	/// <summary>
	/// Set to 2 in Start; findTarget only engages a detected enemy when stance is 2 or more.
	/// </summary>
	public int  stance;

	//0=Idle, 1=MoveTo, 2=Follow, 3=Attack, 4=Patrol, 5=die, 6=AttackMove
	public int  status;

	//0=nothing, 1=Ground, 2=Air
	public int  currentAttackTargetType;
	/// <summary>
	/// Stays null when no target is held. FixedUpdate clears it whenever the target is gone or
	/// reports it can no longer be attacked by this team.
	/// </summary>
	public Transform  currentAttackTarget;
	public UnitStatusControl  currentAttackTargetUnitStatus;
	/// <summary>
	/// Tracked target position. For air targets its height is forced to this unit's own height, so
	/// horizontal distance checks compare like with like.
	/// </summary>
	public Vector3 currentAttackTargetPos;
	public Vector3 currentMovePoint;
	public Vector3 attackMovePoint;
	public Vector3 guardPoint;
	/// <summary>
	/// When true the unit guards guardPoint: searches are centred there, and the unit returns once
	/// it drifts past moveOutRange.
	/// </summary>
	public bool fixGuardPoint;
	public int constructStep;

	public bool isAttackMove;
	public bool canMoveAttack;

	private Transform  currentMoveTarget;
	private float refreshDistance = Config.REFRESH_DISTANCE;//how far the enemy need to be moved to reactivate finding new target
	private List<Vector3> path = new List<Vector3>();
	private float sight;
	private VehicleDriver tankDriver;
	private float currentDistance;

	private UnitStatusControl unitStatus;
	private string playerId = string.Empty;
	private string teamId = string.Empty;
	/// <summary>
	/// Counts from 1 to 50 so that the state logic in FixedUpdate runs only once per 50 physics
	/// steps.
	/// </summary>
	private int frame = 1;
	private Transform detectedEnemyTarget;
	private Transform	beacon;
	private NavMeshPath navPath;
	private float minMovingSpeed = Config.MIN_MOVING_SPEED;
	private float slowMovingSpeed = Config.SLOW_MOVING_SPEED;
	private float fastMovingSpeed = Config.FAST_MOVING_SPEED;
	private float attackStopRange = Config.ATTACK_STOP_RANGE;
	private GameObject tempObject;
	private Build build;
	private bool isWorker = false;

	//for factory move
	private string currentPlayerId = string.Empty;
	private bool onFactoryMove;
	/// <summary>
	/// Set only by activeUnit; until then MoveToPosition (without movelock), AttackMoveToPosition,
	/// AttackTarget and stop return at once.
	/// </summary>
	private bool isOutOfFactory;
	private Vector3 rallyPos;
	private TrainUnit trainUnit;
	/// <summary>
	/// Raised around the factory move calls; MoveToPosition also lets a move through while it is
	/// set, even before the unit has left the factory.
	/// </summary>
	private bool movelock;
	/// <summary>
	/// Set by outOfCamp so that factoryMoveDone skips the attack-move to the relay point.
	/// </summary>
	private bool noRelay;
	private float searchRange;
	private ToolManager tm;

	public override void Awake(){
		if (Saving.getCurrentSceneName () == "Armory") {
			this.enabled = false;
		}
		unitStatus = GetComponent<UnitStatusControl>();
		isWorker = unitStatus.isWorker;
		tankDriver = GetComponent<VehicleDriver>();
		tm = GameTool.getToolManager ();
	}

	public override void Start ()
	{
		this.playerId = unitStatus.playerId;
		this.teamId = unitStatus.teamId;
		status = 0;
		stance = 2;
		beacon = transform.Find (Config.BEACON_COLLIDER_NAME);
		sight = unitStatus.guardrange;
		currentPlayerId = unitStatus.currentPlayerId;
	}

	public override void FixedUpdate ()
	{
		// A dead unit takes no further orders and does no target upkeep.
		if(unitStatus.isDead)
		{
			return;
		}
		if (currentAttackTarget && currentAttackTargetUnitStatus) {
			if (!currentAttackTargetUnitStatus.canNotBeAttacked (teamId)) {
				this.currentAttackTargetPos = currentAttackTarget.position;
				if (this.currentAttackTargetType == 2) {
					this.currentAttackTargetPos.y = transform.position.y;
				}
			} else {
				currentAttackTargetType = 0;
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
			}
		} else {
			currentAttackTargetType = 0;
			currentAttackTarget = null;
		}
		// From frame 1 the first 49 calls only count up; the 50th call resets frame to 1 and falls
		// through, so the logic below runs once every 50 steps.
		if (frame < 50) {
			frame++;
			return;
		} else {
			frame = 1;
		}
		// If the team was not known at Start, it is fetched again and this cycle is skipped.
		if (this.teamId == string.Empty) {
			this.teamId = unitStatus.teamId;
			return;
		}
		//Idle state
		if (status == 0) {				
			// An idle unit that finds an enemy pins its guard point where it stands, so it later
			// comes back to this spot.
			if (findTarget (transform.position)) {
				fixGuardPoint = true;
				guardPoint = transform.position;
			}
		}
		//guard normal
		if (status == 6) {
			// AttackMoveToPosition clears fixGuardPoint at its end, so it is set again right after
			// each call to keep guard mode on.
			if (fixGuardPoint) {
				currentDistance = tm.getDistanceHr(transform.position, guardPoint);
				if (currentDistance > unitStatus.moveOutRange) {
					AttackMoveToPosition (guardPoint);
					fixGuardPoint = true;
				} else {
					findTarget (guardPoint);
				}
			} else {
				findTarget (transform.position);
			}
		} 

		//Move state
		//Check arrive non-attack-moving pos
		if (status == 1) {							
			// The return keeps a plain move from falling into the attack logic below; the unit
			// goes idle once the driver reports arrival.
			if(tankDriver.isArrive()){
				status = 0;	
			}
			return;
		}

		//follow state
		if (status == 2) {			
			if (!currentMoveTarget) {
				status = 0;
				return;
			} else {
				currentDistance = tm.getDistanceHr(transform.position, currentMoveTarget.position);
				// Closer than MIN_FOLLOW_RANGE the unit just halts. Otherwise it re-paths only
				// when the followed target has moved more than refreshDistance from the last
				// issued point, and restores status 2 because MoveToPosition sets it to 1.
				if (currentDistance < Config.MIN_FOLLOW_RANGE) {
					tankDriver.stop ();
				} else if(tm.getDistanceHr(currentMovePoint, currentMoveTarget.position) > refreshDistance) {
					MoveToPosition (currentMoveTarget.position);
					status = 2;
				}
			}
		} 

		//Find Enemy
		//Attack state
		else if (status == 3) {																
			//attack move
			if (isAttackMove && !fixGuardPoint) {
				//no enemy target
				if (!currentAttackTarget || !currentAttackTargetUnitStatus || !currentAttackTargetUnitStatus.isEnemy(playerId)) {							
					currentAttackTargetUnitStatus = null;
					currentAttackTarget = null;				
					AttackMoveToPosition (attackMovePoint);
				}else
				{
					currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
					// Stops attackStopRange inside the weapon range. Example: range 10 and stop
					// range 2 means it halts under 8. Weapon type 1 must also face the target, so
					// the driver turns until faceTarget returns true and then stops.
					if (currentDistance < unitStatus.getAttackRange() - attackStopRange) {//if in the attack range then attack
						if (unitStatus.mainWeaponType == 1) {
							if (unitStatus.faceTarget (currentAttackTarget)) {
								tankDriver.needFaceEnemy = false;
								tankDriver.stop ();							
							} else {
								tankDriver.needFaceEnemy = true;
							}
						} else {
							tankDriver.stop ();
						}
					} else if(tm.getDistanceHr(currentAttackTargetPos, currentMovePoint) > refreshDistance){
						AttackTarget (currentAttackTarget);
					}
				}
			} 
			//guard
			else if(fixGuardPoint)
			{
				// In guard mode a lost target sends the unit back to guardPoint, and chasing stops
				// once it is past moveOutRange from that point.
				if (!currentAttackTarget || !currentAttackTargetUnitStatus || !currentAttackTargetUnitStatus.isEnemy(playerId)) {							
					currentAttackTargetUnitStatus = null;
					currentAttackTarget = null;				
					AttackMoveToPosition (guardPoint);
					fixGuardPoint = true;
				}else
				{

					//out of guard point
					currentDistance = tm.getDistanceHr(transform.position, guardPoint);
					if (currentDistance > unitStatus.moveOutRange) {
						AttackMoveToPosition (guardPoint);
						fixGuardPoint = true;
					} else {				
						currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
						if (currentDistance < unitStatus.getAttackRange() - attackStopRange) {//if in the attack range then attack
							if (unitStatus.mainWeaponType == 1) {
								if (unitStatus.faceTarget (currentAttackTarget)) {
									tankDriver.needFaceEnemy = false;
									tankDriver.stop ();								
								} else {
									tankDriver.needFaceEnemy = true;
								}
							} else {
								tankDriver.stop ();
							}
						} else if(tm.getDistanceHr(currentAttackTargetPos, currentMovePoint) > refreshDistance){
							AttackTarget (currentAttackTarget);
						}
					}
				}
			}
			else{
				//has no attack target
				if (!currentAttackTarget || !currentAttackTargetUnitStatus ) {							
					status = 0;
				}else
				{						
					currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
					if (currentDistance < unitStatus.getAttackRange () - attackStopRange) {//if in the attack range then attack
						if (unitStatus.mainWeaponType == 1) {
							if (unitStatus.faceTarget (currentAttackTarget)) {
								tankDriver.needFaceEnemy = false;
								tankDriver.stop ();							
							} else {
								tankDriver.needFaceEnemy = true;
							}
						} else {
							tankDriver.stop ();
						}
					} else if(tm.getDistanceHr(currentAttackTargetPos, currentMovePoint) > refreshDistance){//recalculate the path
						AttackTarget (currentAttackTarget);
					}
				}
			}
		} 

		//patrol state
		else if (status == 4) {
			// Patrol does no work here beyond falling back to idle when no attack target remains.
			if (!currentAttackTarget) {							
				status = 0;
			}
			return;
		}

		//Die state
		else if (status == 5) {									
			return;
		}

		//Attack move
		else if (status == 6) {	
			if(tankDriver.isArrive()){
				status = 0;	
			}
			return;
		}
	}

	//send the position to moving module
	void setTarget(Vector3 p){
		// Before a worker moves, a build held at step 1 is removed and the step reset to 0.
		if (isWorker && constructStep > 0 && constructStep == 1){
			constructStep = 0;
			GetComponent<Build> ().RemoveBuild ();
		}	
		tankDriver.setTarget (p);
	}
		
	//commands
	public override Transform  getUnitToAttack(){
		return currentAttackTarget;
	}

	public override int getCurrentOrder(){
		return status;
	}

	public override List<Vector3> toPath(NavMeshPath pathInput){
		List<Vector3> output = new List<Vector3> ();
		Vector3[] corners = pathInput.corners;
		// Corner 0 of a NavMesh path is the start position, so it is skipped; an empty path gives
		// an empty list.
		for (int i = 1; i < corners.Length; i++) { //do no copy the current position
			output.Add (corners [i]);
		}
		return output;
	}

	public List<Vector3> factoryMovePath(Vector3 start, Vector3 end){
		List<Vector3> path = new List<Vector3> ();
		path.Add (start);
		path.Add (end);
		return path;
	}

	public void setConstructStep(int num){
		this.constructStep = num;
	}

	public int getConstructStep(){
		return constructStep;
	}

	//find path and call setTarget
	public override void MoveToPosition(bool isShiftDown, Vector3 p){
		// With shift held, p is queued behind existing waypoints; with an empty queue it starts a
		// move at once. Without shift the queue is cleared first, so it holds only p.
		if (isShiftDown) {
			if (currentMovePointList.Count > 0) {
				currentMovePointList.Add (p);
			} else {
				MoveToPosition (p);
			}
		} else {			
			currentMovePointList.Clear ();
			MoveToPosition (p);
		}
	}

	public override void MoveToPosition (Vector3 p)
	{
		// Returns unless the unit has left the factory or movelock is set. A target exactly at the
		// current position is also ignored.
		if (!isOutOfFactory && !movelock) {
			return;
		}
		if (p == transform.position) {
			return;
		}
		// Height is flattened to the unit's own, so distance checks and the driver work in the
		// horizontal plane.
		p.y = transform.position.y;
		status = 1;
		isAttackMove = false;
		currentMovePoint = p;
		currentMovePointList.Add (p);
		// With canMoveAttack the current target is kept while moving; otherwise it is dropped.
		if (!this.canMoveAttack) {
			currentAttackTargetType = 0;
			currentAttackTarget = null;
			currentAttackTargetUnitStatus = null;
		}
		fixGuardPoint = false;
		setTarget (p);
	}

	/// <summary>
	/// Used while still inside the factory, so it skips the exit guard and setTarget's build
	/// handling and calls the driver's factory-move entry directly.
	/// </summary>
	public void FactoryMoveToPosition (Vector3 p)
	{
		p.y = transform.position.y;
		status = 1;
		isAttackMove = false;
		currentMovePoint = p;
		currentAttackTargetType = 0;
		currentAttackTarget = null;
		currentAttackTargetUnitStatus = null;
		fixGuardPoint = false;
		tankDriver.setTargetFactoryMove (p);
	}

	/// <summary>
	/// Resets the queue to p and sets status 6. A valid target already in range is attacked, which
	/// sets status 3. Otherwise enemies are searched around the guard point or the unit, and the
	/// unit only drives to p when none is found. The guard point is always released at the end.
	/// </summary>
	public override void AttackMoveToPosition(Vector3 p){
		if (!isOutOfFactory) {
			return;
		}
		p.y = transform.position.y;
		isAttackMove = true;
		currentMovePointList.Clear ();
		currentMovePointList.Add (p);
		currentMovePoint = p;
		attackMovePoint = p;
		status = 6;
		if (currentAttackTarget && currentAttackTargetUnitStatus && !currentAttackTargetUnitStatus.canNotBeAttacked(teamId)) {
			currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
			if (currentDistance < getAttackRange ()) {
				AttackTarget (currentAttackTarget);
			} else {
				if (fixGuardPoint) {
					if(!findTarget(guardPoint)){
						setTarget (p);					
					}
				} else {
					if(!findTarget(transform.position)){
						setTarget (p);
					}
				}					
			}

		} else {
			if (fixGuardPoint) {
				if(!findTarget(guardPoint)){
					setTarget (p);
				}
			} else {
				if (!findTarget (transform.position)) {
					setTarget (p);
				}
			}			
		}
		fixGuardPoint = false;
	}

	public void Move(Vector3 p){
		MoveToPosition (p);
	}

	public override void AttackTarget(Transform attackTarget){
		if (!isOutOfFactory) {
			return;
		}
		// A target at exactly this position is ignored.
		if (attackTarget.position == transform.position) {
			return;
		}
		// The target type comes from the root UnitStatusControl: 2 for air, 1 for ground. Air
		// target positions are flattened to this unit's height.
		if (attackTarget.root.GetComponent<UnitStatusControl>().isAirUnit) {
			currentAttackTargetType = 2;
		} else {
			currentAttackTargetType = 1;
		}
		status = 3;
		currentAttackTarget = attackTarget;
		currentAttackTargetUnitStatus = attackTarget.root.GetComponent<UnitStatusControl>();
		currentAttackTargetPos = currentAttackTarget.position;
		if (currentAttackTargetType == 2) {
			currentAttackTargetPos.y = transform.position.y;
		}
		currentMovePointList.Clear ();
		currentMovePointList.Add (currentAttackTargetPos);
		currentMovePoint = currentAttackTargetPos;
		currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
		// Unlike FixedUpdate, this check uses the full attack range with no stop margin: in range
		// the unit halts, otherwise it drives to the target.
		if (currentDistance <= getAttackRange()) {
			tankDriver.stop ();
		} else {
			setTarget (currentAttackTargetPos);
		}
	}

	public override void stop(){
		if (!isOutOfFactory) {
			return;
		}
		// Before stopping, a worker removes a build held at step 1, as in setTarget.
		if (isWorker && constructStep > 0 && constructStep == 1){
			constructStep = 0;
			GetComponent<Build> ().RemoveBuild ();
		}
		status = 0;
		tankDriver.stop ();
	}

	public override void stopRPC(){
		stop ();
	}

	public override void factoryMove(TrainUnit trainUnit){
		// The rally position is taken from the relay point, and the unit drives to the summon
		// point with movelock raised only for that call. A null trainUnit only marks the factory
		// move.
		onFactoryMove = true;
		this.trainUnit = trainUnit;
		if (trainUnit != null) {
			this.rallyPos = trainUnit.relayPoint.position;
			movelock = true;
			FactoryMoveToPosition (trainUnit.summonPoint.position);	
			movelock = false;
		}

	}

	public void factoryMove2(TrainUnit trainUnit, Vector3 pos)
	{
		onFactoryMove = true;
		this.trainUnit = trainUnit;
		if (trainUnit != null) {
			this.rallyPos = trainUnit.relayPoint.position;
			movelock = true;
			FactoryMoveToPosition (pos);
			movelock = false;
		}
	}

	/// <summary>
	/// Activates the unit, then, unless outOfCamp set noRelay, attack-moves to the live relay
	/// point, or to the stored rallyPos when trainUnit is null.
	/// </summary>
	public override void factoryMoveDone(){
		onFactoryMove = false;
		unitStatus.activeUnit ();
		if (!noRelay) {
			if (trainUnit != null) {
				AttackMoveToPosition (trainUnit.relayPoint.position);
			} else {
				AttackMoveToPosition(rallyPos);
			}
		}
	}

	public override bool isFactoryMove(){
		return onFactoryMove;
	}

	public override void activeUnit(){
		// Unlocks every order method guarded on isOutOfFactory.
		isOutOfFactory = true;
		tankDriver.activeUnit ();
	}

	public override void stopAttack(){
		
	}

	public override List<Vector3> getPath(){
		return path;
	}

	public override int getPathCount(){
		return path.Count;
	}

	public override bool pathNotFinished(){
		if (path.Count > 0) {
			return true;
		}
		return false;
	}

	public override int getCurrentPathIndex(){
		return 0;
	}

	public override float getCurrentSpeed(){
		return 0;
	}

	public override float getMaxHealth(){
		return unitStatus.initialHealth;
	}

	public override float getCurrentHealth(){
		return unitStatus.currentHealth;
	}

	public override float GetCurrentSpeed(){
		return unitStatus.getCurrentSpeed ();
	}

	public override Vector3 GetPosition(){
		return transform.position;
	}

	public override float getAttackRange(){
		return unitStatus.getAttackRange();
	}

	public override bool hasMoveOrder(){
		// Asks unitStatus for its path count instead of reading this class's own path list.
		if (unitStatus.getPathCount () > 0) {
			return true;
		}
		return false;
	}

	public override int getStatus(){
		return status;
	}

	public override bool isFoundEnemyTarget(){
		return false;
	}

	public override Transform getCurrentAttackTarget(){
		// A held target that this team can no longer attack is reported as null; otherwise the
		// field is returned, null or not.
		if (currentAttackTarget && currentAttackTargetUnitStatus) {
			if(currentAttackTargetUnitStatus.canNotBeAttacked (teamId)){
				return null;
			}
		}
		return currentAttackTarget;
	}

	public override UnitStatusControl getCurrentAttackTargetUnitStatus(){
		if (currentAttackTarget && currentAttackTargetUnitStatus) {
			if(currentAttackTargetUnitStatus.canNotBeAttacked (teamId)){
				return null;
			}
		}
		return currentAttackTargetUnitStatus;
	}

	public override Transform getCurrentMoveTarget(){
		return currentMoveTarget;
	}

	public override Vector3 getCurrentMovePoint(){
		return currentMovePoint;
	}

	public override void arrivePoint(){
		// Drops the reached point, which is the first entry equal to currentMovePoint, and drives
		// to the new head of the queue as a plain move. With one entry left it is only removed and
		// no new move is issued.
		if (currentMovePointList.Count > 1) {
			currentMovePointList.Remove (currentMovePoint);
			currentMovePoint = currentMovePointList [0];
			status = 1;
			isAttackMove = false;
			currentAttackTargetType = 0;
			setTarget (currentMovePoint);
		} else if (currentMovePointList.Count > 0) {
			currentMovePointList.Remove (currentMovePoint);
		}
	}

	public override float getSight(){
		return sight;
	}

	public override void setSight(float input){
		sight = input;
	}

	public override void setStatus(int input){
		status = input;
	}

	public override bool getIsOwnUnit(){
		return true;
	}

	public override int getPlayerNum(){
		return 0;
	}

	public override int getCurrentAttackTargetType(){
		return currentAttackTargetType;
	}

	public override float getDistance(){
		// A zero move point counts as none and gives 0. Otherwise the horizontal distance is
		// measured from the beacon to the move point at the beacon's height.
		if (currentMovePoint != Vector3.zero) {
			return Vector3.Distance (this.beacon.position, new Vector3(currentMovePoint.x, beacon.position.y, currentMovePoint.z));
		}
		return 0;
	}
	
	public override bool getMoveLock(){
		return this.movelock;
	}

	public override void setMoveLock(bool isLock){
		this.movelock = isLock;
	}

	public override Vector3 getLastMovePoint(){
		// Falls back to the unit's own position when no waypoint is queued.
		if (currentMovePointList.Count > 0) {
			return currentMovePointList [currentMovePointList.Count - 1];
		}
		return transform.position;
	}

	public override bool getCanMoveAttack(){
		return this.canMoveAttack;
	}

	public override void setCanMoveAttack(bool input){
		this.canMoveAttack = input;
	}

	public void outOfCamp(Vector3 position){
		this.noRelay = true;
		// Marks noRelay so the later factoryMoveDone skips the relay attack-move, and moves the
		// agent straight to the position.
		this.tankDriver.moveAgent (position);
	}

	public bool findTarget(Vector3 searchPoint){
		this.searchRange = unitStatus.guardrange;
		// Units that hit both ground and air search air first when mainWeaponAttackType is 2, and
		// ground first when it is 1. Each search is centred on searchPoint and reaches guardrange.
		// The result is true whenever an enemy was detected, even if stance below 2 kept the unit
		// from engaging, and status is set to 3 after AttackTarget whether or not that call took
		// effect.
		if (unitStatus.attackGround && unitStatus.attackAir && unitStatus.mainWeaponAttackType == 2) {
			detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, searchRange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 2;
				AttackTarget (detectedEnemyTarget);
				status = 3;
			} else {
				detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, searchRange, teamId);
				if (detectedEnemyTarget != null && stance >= 2) {
					currentAttackTargetType = 1;
					AttackTarget (detectedEnemyTarget);
					status = 3;
				}
			}
			// With nothing found in either layer the held target is cleared and the search reports
			// false.
			if (detectedEnemyTarget == null) {
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
				return false;
			} else {
				return true;
			}

		}else if(unitStatus.attackGround && unitStatus.attackAir && unitStatus.mainWeaponAttackType == 1) {
			detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, searchRange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 1;
				AttackTarget (detectedEnemyTarget);
				status = 3;
			} else {
				detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, searchRange, teamId);
				if (detectedEnemyTarget != null && stance >= 2) {
					currentAttackTargetType = 2;
					AttackTarget (detectedEnemyTarget);
					status = 3;
				}
			}
			if (detectedEnemyTarget == null) {
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
				return false;
			} else {
				return true;
			}
		}
		else if (unitStatus.attackGround) {
			detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(searchPoint, searchRange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 1;
				AttackTarget (detectedEnemyTarget);
				status = 3;
			} 
			if (detectedEnemyTarget == null) {
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
				return false;
			} else {
				return true;
			}
		}else if (unitStatus.attackAir) {
			detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(searchPoint, searchRange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 2;
				AttackTarget (detectedEnemyTarget);
				status = 3;
			} 
			if (detectedEnemyTarget == null) {
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
				return false;
			}else {
				return true;
			}
		}
		// A unit that attacks neither ground nor air finds nothing and keeps its current target
		// fields as they are.
		return false;
	}
}
