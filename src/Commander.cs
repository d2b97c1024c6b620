/*
 * Declares the common surface that unit behaviour scripts derive from, so other code can drive any
 * unit through one type. That surface covers Unity lifecycle hooks, move and attack orders,
 * factory exit moves, path queries, health, sight and status getters, and the move-lock and
 * move-attack switches. Every member is abstract and the class holds no state, so each derived
 * class must supply all of them.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

// the abstract implementor that every unit commander (infantry, vehicle, helicopter, jet, ship, fire base) fills in
public abstract class Commander : MonoBehaviour
{
	/// <summary>
	/// The lifecycle hooks are abstract, so each subclass must declare them with override for Unity
	/// to call its versions.
	/// </summary>
	public abstract void Awake();
	public abstract void Start();
	public abstract void FixedUpdate();

	public abstract Transform getUnitToAttack();
	public abstract int getCurrentOrder();
	public abstract List<Vector3> toPath(NavMeshPath pathInput);
	/// <summary>
	/// MoveToPosition is overloaded; only this form carries the shift flag.
	/// </summary>
	public abstract void MoveToPosition(bool isShiftDown, Vector3 p);
	public abstract void MoveToPosition(Vector3 p);
	public abstract void AttackMoveToPosition(Vector3 p);
	public abstract void AttackTarget(Transform attackTarget);
	public abstract void stop();
	public abstract void stopRPC();
	public abstract void factoryMove(TrainUnit trainUnit);
	public abstract void factoryMoveDone();
	public abstract bool isFactoryMove();
	public abstract void activeUnit();
	public abstract void stopAttack();
	public abstract List<Vector3> getPath();
	public abstract int getPathCount();
	public abstract bool pathNotFinished();
	public abstract int getCurrentPathIndex();
	public abstract float getCurrentSpeed();
	public abstract float getMaxHealth();
	public abstract float getCurrentHealth();
	/// <summary>
	/// GetCurrentSpeed and getCurrentSpeed differ only in capitalisation, yet they are separate
	/// members, and each subclass must implement both.
	/// </summary>
	public abstract float GetCurrentSpeed();
	public abstract Vector3 GetPosition();
	public abstract float getAttackRange();
	public abstract bool hasMoveOrder();
	public abstract int getStatus();
	public abstract bool isFoundEnemyTarget();
	public abstract Transform getCurrentAttackTarget();
	public abstract UnitStatusControl getCurrentAttackTargetUnitStatus();
	public abstract Transform getCurrentMoveTarget();
	public abstract Vector3 getCurrentMovePoint();
	public abstract void arrivePoint();
	public abstract float getSight();
	public abstract void setSight(float input);
	public abstract void setStatus(int input);
	public abstract bool getIsOwnUnit();
	public abstract int getPlayerNum();
	public abstract int getCurrentAttackTargetType();
	public abstract float getDistance();
	public abstract bool getMoveLock();
	public abstract void setMoveLock(bool isLock);
	public abstract Vector3 getLastMovePoint();
	public abstract bool getCanMoveAttack();
	public abstract void setCanMoveAttack(bool input);
}
