/*
 * Turns move, attack-move, attack and stop orders into flight targets for the attached Jet, and
 * keeps the current order in the integer status: stop sets 0, MoveToPosition sets 1, AttackTarget
 * sets 3, AttackMoveToPosition sets 6, and 2 follows currentMoveTarget. Order methods write the
 * shared fields (status, waypoint queue, attack target, guard point) and call Jet.setTargetPos or
 * setAttackTarget. FixedUpdate re-checks the attack target on every physics step. Once every 50
 * steps it also searches for enemies through ToolManager, and it re-issues orders when the target
 * moves away or disappears. Order methods ignore calls until activeUnit marks the unit as out of
 * the factory, except MoveToPosition while movelock is set.
 */
using System.Collections.Generic;

using UnityEngine.AI;
using UnityEngine;

public class JetCommander : Commander {
  /// <summary>
  /// findTarget only attacks what it detects when stance is 2 or more; Start sets it to 2.
  /// </summary>
  public int stance;
  public float sight;
  public int status = 0;
	/// <summary>
	/// Waypoint queue: arrivePoint advances through it and getLastMovePoint reads its tail.
	/// </summary>
	public List<Vector3> currentMovePointList = new List<Vector3>();
	public Transform currentAttackTarget;
  public UnitStatusControl currentAttackTargetUnitStatus;
  /// <summary>
  /// 0 means not yet known (AttackTarget then derives it), 1 means ground and 2 means air; for air
  /// targets the tracked position is flattened to the jet's own height.
  /// </summary>
  public int currentAttackTargetType = 0;
  public Vector3 currentAttackTargetPos;
	/// <summary>
	/// Attack-move destination that is resumed when the target of an attack-move is lost.
	/// </summary>
	public Vector3 currentAttackMovePoint;
	public Transform currentMoveTarget;
	public Vector3 currentMovePoint;
	/// <summary>
	/// Anchor a guarding jet returns to once it strays beyond unitStatus.moveOutRange;
	/// fixGuardPoint marks it as active.
	/// </summary>
	public Vector3 guardPoint;
	public bool fixGuardPoint;
	public bool canMoveAttack;

	private float currentDistance;
	private float refreshDistance = Config.REFRESH_DISTANCE;
	private List<Vector3> path = new List<Vector3>();
	private string playerId = string.Empty;
	private string teamId = string.Empty;
	private float heliFlightHeight = Config.HELI_FLIGHT;
	private float attackStopRange = Config.ATTACK_STOP_RANGE;
	private UnitStatusControl unitStatus;

	private bool isAttackMove = false;
	private Transform detectedEnemyTarget;
	private Transform beacon;

	private int frame = 0;
	private bool onFactoryMove = false;
	private bool isOutOfFactory = false;
	private Vector3 rallyPos;
	private TrainUnit trainUnit;
	/// <summary>
	/// Lets MoveToPosition work before activeUnit has set isOutOfFactory.
	/// </summary>
	private bool movelock = false;
	private bool isCarrier = false;
	private int connectType;

	private Rigidbody rigid;
	private Jet jet;
	private ToolManager tm;

	public override void Awake () {
		// Disabling the component stops Unity from calling FixedUpdate in this scene, but the
		// component references below are still cached.
		if (Saving.getCurrentSceneName () == "Armory") {
			enabled = false;
		}
		unitStatus = GetComponent<UnitStatusControl> ();
		if (GetComponent<Carrier> ()) {
			isCarrier = true;
		}
		rigid = GetComponent<Rigidbody> ();
		jet = GetComponent<Jet> ();
		tm = GameTool.getToolManager();
	}

	public override void Start(){
		playerId = unitStatus.playerId;
		teamId = unitStatus.teamId;
		status = 0;
		stance = 2;
		// getDistance measures from this child.
		beacon = transform.Find (Config.BEACON_COLLIDER_NAME);
	}

	public override void FixedUpdate(){

		// Dead units, carriers and units with connectType 2 run no order logic.
		if (unitStatus.isDead || isCarrier || connectType == 2) {
			return;
		}

		//Check Dead target
		if (currentAttackTarget && currentAttackTargetUnitStatus) {
			if (!currentAttackTargetUnitStatus.canNotBeAttacked (teamId)) {
				currentAttackTargetPos = currentAttackTarget.position;
				if (currentAttackTargetType == 2) {
					currentAttackTargetPos.y = transform.position.y;
				}
			} else {
				currentAttackTargetType = 0;
				currentAttackTarget = null;
				currentAttackTargetUnitStatus = null;
				jet.clearAttackTarget ();
			}
		} else {
			currentAttackTargetType = 0;
			currentAttackTarget = null;
			jet.clearAttackTarget ();
		}

		//Optimized detecting
		if (frame < 50) {
			frame++;
			return;
		}
		// Reset to 1 rather than 0, so the first cycle waits 50 steps and every later cycle runs
		// on each 50th step.
		frame = 1;

		// Enemy searches filter by team, so while teamId is empty it is re-read from unitStatus
		// and the cycle is skipped.
		if (teamId == string.Empty) {
			teamId = unitStatus.teamId;
			return;
		}

		// Find target - Guard
		if (status == 0 && !jet.isInGarage() && findTarget(transform.position)) {
			fixGuardPoint = true;
			guardPoint = transform.position;
		}

		// Find target - Guard updated
		if (status == 6) {
			if (fixGuardPoint) {
				currentDistance = tm.getDistanceHr (transform.position, guardPoint);
				if (currentDistance > unitStatus.moveOutRange) {
					AttackMoveToPosition (guardPoint);
					fixGuardPoint = true;
				} else {
					findTarget (guardPoint);
				}
			} else {
				findTarget(guardPoint);
			}
		}

		// Moving
		if (status == 1) {
            // A moving jet only searches while the Jet reports it is searching; a hit makes the
            // current position the guard point.
            if (jet.isInSearchingTarget () && findTarget (transform.position)) {
				fixGuardPoint = true;
				guardPoint = transform.position;
			}

		// Following
		} else if (status == 2) {
			// Within MIN_FOLLOW_RANGE nothing changes. Otherwise the route is reissued only when
			// the target has moved more than refreshDistance from currentMovePoint; for example,
			// with refreshDistance 5, a target 6 away triggers MoveToPosition.
			if (currentMoveTarget == null) {
				status = 0;
			} else {
				currentDistance = tm.getDistanceHr(transform.position, currentMoveTarget.position);

				if (currentDistance < Config.MIN_FOLLOW_RANGE) {

				} else {
					if (tm.getDistanceHr(currentMovePoint, currentMoveTarget.position) > refreshDistance) {
						MoveToPosition(currentMoveTarget.position);
						status = 2;
					}
				}
			}
		} else if (status == 3) {
			// During an attack-move with no guard anchor, losing the target, or the target ceasing
			// to be an enemy, resumes the move toward currentAttackMovePoint.
			if (isAttackMove && !fixGuardPoint) {
				if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy (playerId) ) {
					currentAttackTargetUnitStatus = null;
					currentAttackTarget = null;
					currentAttackTargetType = 0;
					AttackMoveToPosition (currentAttackMovePoint);
				} else {
					currentDistance = tm.getDistanceHr (transform.position, currentAttackTarget.position);
					// Inside the attack range minus attackStopRange nothing is reissued; outside
					// it, AttackTarget runs again only if the target has drifted more than
					// refreshDistance from currentAttackTargetPos.
					if (currentDistance < unitStatus.getAttackRange () - attackStopRange) {
						if (unitStatus.mainWeaponType == 1) {
							if (unitStatus.faceEnemy) {
								
							} else {
								
							}
						}
					} else {
						if (tm.getDistanceHr (currentAttackTargetPos, currentAttackTarget.position) > refreshDistance) {
							AttackTarget (currentAttackTarget);
						}
					}
				}
			} else {
				// A lost target, or straying beyond moveOutRange even with a live target, sends
				// the jet back to the guard point; fixGuardPoint is restored because
				// AttackMoveToPosition clears it.
				if (fixGuardPoint) {
					if (currentAttackTarget == null || currentAttackTargetUnitStatus == null || !currentAttackTargetUnitStatus.isEnemy (playerId)) {
						currentAttackTargetUnitStatus = null;
						currentAttackTarget = null;
						currentAttackTargetType = 0;
						jet.clearAttackTarget ();
						AttackMoveToPosition (guardPoint);
						fixGuardPoint = true;
					} else {
						currentDistance = tm.getDistanceHr (transform.position, guardPoint);
						if (currentDistance > unitStatus.moveOutRange) {
							AttackMoveToPosition (guardPoint);
							fixGuardPoint = true;
						} else {
							currentDistance = tm.getDistanceHr (transform.position, currentAttackTarget.position);
							if (currentDistance < unitStatus.getAttackRange () - attackStopRange) {
								if (unitStatus.mainWeaponType == 1) {
									if (unitStatus.faceEnemy) {

									} else {
										
									}
								}
							} else {
								if (tm.getDistanceHr (currentAttackTargetPos, currentAttackTarget.position) > refreshDistance) {
									AttackTarget (currentAttackTarget);
								}
							}
						}
					}
				} else {
					// For a plain attack order only a missing target or status component ends the
					// attack, and the isEnemy check is not made.
					if (currentAttackTarget == null || currentAttackTargetUnitStatus == null) {
						currentAttackTargetUnitStatus = null;
						currentAttackTarget = null;
						currentAttackTargetType = 0;
						jet.clearAttackTarget ();
						stop ();
					} else {
						currentDistance = tm.getDistanceHr (transform.position, currentAttackTarget.position);
						if (currentDistance < unitStatus.getAttackRange () - attackStopRange) {
							if (unitStatus.mainWeaponType == 1) {
								if (unitStatus.faceEnemy) {

								} else {
									
								}
							}
						} else {
							if (tm.getDistanceHr (currentAttackTargetPos, currentAttackTarget.position) > refreshDistance) {
								AttackTarget (currentAttackTarget);
							}
						}
					}
				}
			}

		} else if (status == 4) {
			// Waits for the attack target to vanish, then returns to idle.
			if (currentAttackTarget == null) {
				status = 0;
			}
		} else if (status == 5) {

		// guard with fix point
		} else if (status == 6) {
		}
    }

	/// <summary>
	/// Skipped when no Jet component was found.
	/// </summary>
	private void setTarget (Vector3 p) {
		if (jet) {
			jet.setTargetPos (p);
		}
	}

	public override Transform getUnitToAttack() {
		return currentAttackTarget;
	}

	public override int getCurrentOrder(){
		return status;
	}

	/// <summary>
	/// Corner 0 is the path's start position and is skipped, so a path with zero or one corner
	/// gives an empty list.
	/// </summary>
	public override List<Vector3> toPath(NavMeshPath pathInput){
		List<Vector3> pathOutput = new List<Vector3> ();
		for (int i = 1; i < pathInput.corners.Length; i++) {
			Vector3 pos = pathInput.corners [i];
			pathOutput.Add (pos);
		}
		return pathOutput;
	}

	/// <summary>
	/// Without shift, the queue is cleared and p becomes the current point without being added, so
	/// the queue stays empty; the equality check here uses p before its height is set. With shift,
	/// p is appended as given if a queue exists; otherwise it goes to MoveToPosition(p), so after a
	/// non-shift move the first shift-click redirects the jet instead of queuing.
	/// </summary>
	public override void MoveToPosition(bool isShiftDown, Vector3 p){
		if (!isShiftDown) {
			if (!isOutOfFactory && !movelock) {
				return;
			} else {
				if (p == transform.position) {
					return;
				}
			}
			p.y = heliFlightHeight;
			status = 1;
			isAttackMove = false;
			currentMovePointList.Clear ();
			currentMovePoint = p;
			setTarget (p);
			fixGuardPoint = false;
			currentAttackTargetType = 0;
			currentAttackTarget = null;
            currentAttackTargetUnitStatus = null;
        } else {
			if (currentMovePointList.Count > 0) {
				currentMovePointList.Add (p);
			} else {
				MoveToPosition (p);
			}
		}
	}

	/// <summary>
	/// Appends p without clearing the queue. The height is set before the equality check, so the
	/// method only returns early when the jet is already at p at flight height. Any attack target
	/// is dropped.
	/// </summary>
	public override void MoveToPosition(Vector3 p){
		if (!isOutOfFactory && !movelock) {
			return;
		} else {
			p.y = heliFlightHeight;
			if (p == transform.position) {
				return;
			}
		}
		status = 1;
		currentMovePoint = p;
		currentMovePointList.Add (p);
		setTarget (p);
		fixGuardPoint = false;
		currentAttackTargetType = 0;
		currentAttackTarget = null;
		currentAttackTargetUnitStatus = null;
        jet.clearAttackTarget();
    }

	/// <summary>
	/// Needs only isOutOfFactory, not movelock. A target that can still be attacked and is within
	/// attack range minus attackStopRange is attacked at once. Otherwise a search runs around the
	/// guard point if one is active, or else around the jet, and the jet flies to p only when
	/// nothing is found. A hit switches status to 3.
	/// </summary>
	public override void AttackMoveToPosition (Vector3 p) {
		if (!isOutOfFactory) {
			return;
		}
		p.y = heliFlightHeight;
		status = 6;
		isAttackMove = true;
		currentAttackMovePoint = p;
		currentMovePointList.Clear();
		currentMovePoint = p;
		currentMovePointList.Add (p);
        if (currentAttackTarget && currentAttackTargetUnitStatus && !currentAttackTargetUnitStatus.canNotBeAttacked(teamId)) {
				currentDistance = tm.getDistanceHr (transform.position, currentAttackTarget.position);
				if (currentDistance < unitStatus.getAttackRange () - attackStopRange) {
					AttackTarget (currentAttackTarget);
				} else {
					if (fixGuardPoint) {
						if (findTarget (guardPoint)) {

						} else {
							setTarget (p);
						}
					} else {
						if (findTarget (transform.position)) {

						} else {
							setTarget (p);
						}
					}
				}
		} else {
			if (fixGuardPoint) {
				if (findTarget (guardPoint)) {

				} else {
					setTarget (p);
				}
			} else {
				if (findTarget (transform.position)) {

				} else {
					setTarget (p);
				}
			}
		}
		// Cleared after the search, so an anchor shapes only this search; FixedUpdate callers set
		// it back.
		fixGuardPoint = false;
	}

	/// <summary>
	/// The type is derived only when it is 0, from isAirUnit on the target's root
	/// UnitStatusControl, so the type preset by findTarget is kept. The jet flies toward the target
	/// only when it is beyond getAttackRange.
	/// </summary>
	public override void AttackTarget(Transform attackTarget){
		if (!isOutOfFactory) {
			return;
		}
		if (attackTarget.position == transform.position) {
			return;
		}
		status = 3;
        if (currentAttackTargetType == 0) {
			if (attackTarget.root.GetComponent<UnitStatusControl> ().isAirUnit) {
				currentAttackTargetType = 2;
			} else {
				currentAttackTargetType = 1;
			}
        }
		currentAttackTarget = attackTarget;
        currentAttackTargetUnitStatus = attackTarget.root.GetComponent<UnitStatusControl>();
		currentAttackTargetPos = attackTarget.position;
		currentMovePoint = currentAttackTargetPos;
		currentMovePointList.Clear ();
		currentMovePointList.Add (currentMovePoint);
		jet.setAttackTarget (currentAttackTarget);
		currentDistance = tm.getDistanceHr (transform.position, currentAttackTarget.position);
		if (currentDistance <= getAttackRange()) {

		} else {
			setTarget (currentAttackTargetPos);
		}
	}

	/// <summary>
	/// Only resets status; the target and the queue are left untouched.
	/// </summary>
	public override void stop () {
		if (!isOutOfFactory) {
			return;
		}
		status = 0;
	}

	public override void stopRPC () {
		stop ();
	}

	public override void stopAttack () {

	}

	public override List<Vector3> getPath () {
		return path;
	}

	public override int getPathCount () {
		return path.Count;
	}

	public override bool pathNotFinished () {
		if (path.Count > 0) {
			return true;
		}
		return false;
	}

	public override int getCurrentPathIndex () {
		return 0;
	}

	public override float getCurrentSpeed () {
		return 1;
	}

	public override float getMaxHealth () {
		return unitStatus.initialHealth;
	}

	public override float getCurrentHealth () {
		return unitStatus.currentHealth;
	}

	public override float GetCurrentSpeed () {
		return unitStatus.getCurrentSpeed ();
	}

	public override Vector3 GetPosition () {
		return transform.position;
	}

	public override float getAttackRange() {
		return unitStatus.getAttackRange ();
	}

	public override bool hasMoveOrder () {
		if (unitStatus.getPathCount () > 0) {
			return true;
		}
		return false;
	}

	public override int getStatus () {
		return status;
	}

	public override bool isFoundEnemyTarget () {
		return false;
	}

	/// <summary>
	/// Hides a target this team can no longer attack without clearing it; FixedUpdate does the
	/// clearing.
	/// </summary>
	public override Transform getCurrentAttackTarget () {
        if (currentAttackTarget && currentAttackTargetUnitStatus && currentAttackTargetUnitStatus.canNotBeAttacked (teamId)) {
            return null;
        }
        return currentAttackTarget;
	}

    public override UnitStatusControl getCurrentAttackTargetUnitStatus() {
        if (currentAttackTarget && currentAttackTargetUnitStatus && currentAttackTargetUnitStatus.canNotBeAttacked(teamId)) {
            return null;
        }
        return currentAttackTargetUnitStatus;
    }

    public override Transform getCurrentMoveTarget () {
		return currentMoveTarget;
	}

	public override Vector3 getCurrentMovePoint () {
		return currentMovePoint;
	}

	public override void setStatus (int input) {
		status = input;
	}

	public override float getSight () {
		return sight;
	}

	public override void setSight (float input) {
		sight = input;
	}

	public override bool getIsOwnUnit () {
		return true;
	}

	public override int getPlayerNum () {
		return 0;
	}
		
	public override int getCurrentAttackTargetType () {
		return currentAttackTargetType;
	}

	/// <summary>
	/// Measured at the beacon's own height, so only x and z count; for example, a beacon at
	/// (0,10,0) and a point at (3,50,4) give 5. A zero move point yields 0.
	/// </summary>
	public override float getDistance () {
		if (currentMovePoint != Vector3.zero){
			return	Vector3.Distance (beacon.position, new Vector3 (currentMovePoint.x, beacon.position.y, currentMovePoint.z));
		} else {
			return 0.0f;
		}
	}

	/// <summary>
	/// movelock is raised only for the MoveToPosition call, because isOutOfFactory is still false
	/// at this point. rallyPos is stored only when a TrainUnit is given; otherwise the jet takes
	/// off in place.
	/// </summary>
	public override void factoryMove (TrainUnit trainUnit) {
		onFactoryMove = true;
		this.trainUnit = trainUnit;
		if (trainUnit != null) {
			rallyPos = trainUnit.relayPoint.position;
			movelock = true;
			MoveToPosition (trainUnit.summonPoint.position);
			movelock = false;
			GetComponent<Propeller> ().takeOff (trainUnit.summonPoint.position);
		} else {
			GetComponent<Propeller> ().takeOff (transform.position);
		}
	}

	/// <summary>
	/// AttackMoveToPosition does nothing unless activeUnit has already set isOutOfFactory; rallyPos
	/// is the fallback when no TrainUnit was kept.
	/// </summary>
	public override void factoryMoveDone() {
		onFactoryMove = false;
		unitStatus.activeUnit ();
		if (trainUnit != null) {
			AttackMoveToPosition (trainUnit.relayPoint.position);
		} else {
			AttackMoveToPosition (rallyPos);
		}
	}

	public override bool isFactoryMove(){
		return onFactoryMove;
	}

	/// <summary>
	/// Opens the isOutOfFactory gate that the order methods check.
	/// </summary>
	public override void activeUnit () {
		isOutOfFactory = true;
		Propeller p = null;
		if (p = GetComponent<Propeller> ()) {
			p.activeUnit ();
		}
	}

	public override bool getMoveLock(){
		return movelock;
	}

	public override void setMoveLock(bool isLock){
		movelock = isLock;
	}

	/// <summary>
	/// Falls back to the current position when the queue is empty.
	/// </summary>
	public override Vector3 getLastMovePoint() {
		if (currentMovePointList.Count > 0) {
			return currentMovePointList [currentMovePointList.Count - 1];
		} else {
			return transform.position;
		}
	}

	/// <summary>
	/// With the queue [A,B,C] and A current, arrival removes A, makes B current and flies there as
	/// a plain move. A last remaining point is simply removed and status is left unchanged; Remove
	/// deletes the first element equal to currentMovePoint.
	/// </summary>
	public override void arrivePoint () {
		if (currentMovePointList.Count > 1) {
			currentMovePointList.Remove (currentMovePoint);
			currentMovePoint = currentMovePointList [0];
			status = 1;
			isAttackMove = false;
			currentAttackTargetType = 0;
			setTarget (currentMovePoint);
		} else {
			if (currentMovePointList.Count > 0) {
				currentMovePointList.Remove (currentMovePoint);
			}
		}
	}

	public override bool getCanMoveAttack() {
		return canMoveAttack;
	}

	public override void setCanMoveAttack(bool input) {
		canMoveAttack = input;
	}

	/// <summary>
	/// Searches within unitStatus.guardrange of searchPoint and returns true whenever a target is
	/// detected, even when a stance below 2 blocks the attack. When nothing is found, the attack
	/// target is cleared. A unit that can attack neither air nor ground returns false without
	/// clearing anything.
	/// </summary>
	public bool findTarget(Vector3 searchPoint) {
		// attack air & ground
		if (unitStatus.attackGround && unitStatus.attackAir) {
			detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander (searchPoint, unitStatus.guardrange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 2;
				AttackTarget (detectedEnemyTarget);
				// Set even if AttackTarget returned early.
				status = 3;
			} else {
				// An air target blocked by stance is replaced by the result of this ground search.
				detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander (searchPoint, unitStatus.guardrange, teamId);
				if (detectedEnemyTarget != null && stance >= 2) {
					currentAttackTargetType = 1;
					AttackTarget (detectedEnemyTarget);
					status = 3;
				}
			}
			if (detectedEnemyTarget == null) {
                currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                jet.clearAttackTarget();
				return false;
			}
		// attack ground
		} else if (unitStatus.attackGround) {
			detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander (searchPoint, unitStatus.guardrange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 1;
				AttackTarget (detectedEnemyTarget);
				status = 3;
			}
			if (detectedEnemyTarget == null) {
				currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                jet.clearAttackTarget();
                return false;
			}
		// attack air
		} else if (unitStatus.attackAir) {
			detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander (searchPoint, unitStatus.guardrange, teamId);
			if (detectedEnemyTarget != null && stance >= 2) {
				currentAttackTargetType = 2;
				AttackTarget (detectedEnemyTarget);
				status = 3;
			}
			if (detectedEnemyTarget == null) {
				currentAttackTarget = null;
                currentAttackTargetUnitStatus = null;
                jet.clearAttackTarget();
				return false;
			}
		} else {
			return false;
		}
		return true;
	}
}
