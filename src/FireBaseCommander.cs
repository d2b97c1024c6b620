/*
 * Commands a stationary firebase through the Commander interface. It never moves, so the movement,
 * path and factory overrides do nothing and return empty values. FixedUpdate has two jobs. While
 * status is 3 it re-checks the current target on every step and either re-issues AttackTarget or
 * falls back to status 0. Every 50 steps, when idle and either garrisoned or armed and built, it
 * scans for the nearest air and ground enemies. AttackTarget stores the target, re-sorts and
 * re-deals the Firebase's garrison points toward it and passes the target to each garrisoned
 * infantry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FireBaseCommander : Commander 
{
    public int stance = 2; //  0 is hold,1 is guard, 2 is aggressive
    public int status = 0; // 1 is move, 2 is attack target, 3 is attack move, 4 is change
    public int currentAttackTargetType = 0;// 0 is none, 1 is ground, 2 is air
    private float sight;
    /// <summary>
    /// Never set to true here, so isFoundEnemyTarget returns false.
    /// </summary>
    private bool foundEnemyTarget = false;
    public Vector3 targetPoint;
    public Transform currentAttackTarget;
    private float currentDistance;
    public Vector3 currentAttackTargetPos;
    private UnitStatusControl unitStatus;
    string playerId = string.Empty;
    string teamId = string.Empty;
    string currentPlayerId = string.Empty;
    private Transform detectedEnemyTarget;
    private Transform beacon;
    private int frame;
    private GameObject tempObject;
    public bool isCompleted;
    private Build build;
    public bool canMoveAttack;
    private Vector3 rallyPos;
    private TrainUnit trainUnit;
    private Firebase firebase;
    /// <summary>
    /// Refreshed from unitStatus.guardrange at each 50-step scan and used for the range check while
    /// attacking.
    /// </summary>
    private float tempGuardRange;
    private UnitStatusControl currentAttackTargetUnitStatus;
    private ToolManager tm;
    private Building building;

    public override void Awake()
    {
        unitStatus = GetComponent<UnitStatusControl>();
        firebase = GetComponent<Firebase>();
        building = GetComponent<Building>();
        tm = GameTool.getToolManager();

    }

    public override void Start()
    {
        playerId = unitStatus.playerId;
        teamId = unitStatus.teamId;
        status = 0;
        stance = 2;
        foundEnemyTarget = false;
        beacon = transform.Find(Config.BEACON_COLLIDER_NAME);
        // Sight starts equal to the guard range and can be changed later through setSight.
        sight = unitStatus.guardrange;
        currentPlayerId = unitStatus.currentPlayerId;
    }

    public override void FixedUpdate()
    {
        if (unitStatus.isDead)
        {
            return;
        }
        if(status == 3){
            // The attack is dropped when the target is gone, hidden from this team, dead or no
            // longer an enemy of this player.
            if (currentAttackTarget == null || currentAttackTargetUnitStatus==null|| !currentAttackTargetUnitStatus.isRevealedByTeamId(unitStatus.teamId) || currentAttackTargetUnitStatus.isDead || !currentAttackTargetUnitStatus.isEnemy(unitStatus.playerId))
            {
                status = 0;
            }
            else
            {
                
                // When the target moves beyond tempGuardRange, status goes back to 0 so the next
                // scan can pick a new one.
                currentDistance = tm.getDistanceHr(transform.position, currentAttackTarget.position);
                if(currentDistance <= tempGuardRange){
                    // Runs on every fixed step while the target is valid, so the garrison points
                    // are re-sorted and the infantry re-ordered each step.
                    AttackTarget(currentAttackTarget);
                }else{
                    status = 0;
                }
            }
        }
        // frame starts at 0 and counts up each step. The first scan happens on the 51st step, then
        // every 50 steps after it, because the counter resets to 1 and needs 49 more increments.
        if (frame >= 50){
            frame = 1;
            //search enemy
            tempGuardRange = unitStatus.guardrange;
            if (unitStatus.teamId != string.Empty)
            {
                // Re-caches player and team when the unit's team differs from the cached copy, so
                // later checks such as getCurrentAttackTarget use the current owner.
                if (teamId!=unitStatus.teamId)
                {
                    playerId = unitStatus.playerId;
                    teamId = unitStatus.teamId;
                }
                if (status == 0)
                {
                    // A firebase scans only if it holds infantry or has an installed weapon on a
                    // finished building.
                    if(firebase.garrisonInfantry.Count > 0 || (firebase.weaponInstalled && building.buildCompleted)){
                        // Weapon 1 looks for ground enemies first. Any other weapon id, including
                        // -1 for none, looks for air enemies first. Only stance 2 or higher
                        // engages automatically.
                        if(firebase.currentWeaponId != 1){
                            detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(transform.position, tempGuardRange, unitStatus.teamId);
                            if (detectedEnemyTarget != null && stance >= 2)
                            {
                                currentAttackTargetType = 2;
                                AttackTarget(detectedEnemyTarget);
                                status = 3;
                            }else{
                                detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(transform.position, tempGuardRange, unitStatus.teamId);
                                if (detectedEnemyTarget != null && stance >= 2)
                                {
                                    currentAttackTargetType = 1;
                                    AttackTarget(detectedEnemyTarget);
                                    status = 3;
                                }
                            }
                        } else {
                            detectedEnemyTarget = tm.detectNearestGroundEnemyBeaconForCommander(transform.position, tempGuardRange, unitStatus.teamId);
                            if (detectedEnemyTarget != null && stance >= 2)
                            {
                                currentAttackTargetType = 1;
                                AttackTarget(detectedEnemyTarget);
                                status = 3;
                            }else{
                                detectedEnemyTarget = tm.detectNearestAirEnemyBeaconForCommander(transform.position, tempGuardRange, unitStatus.teamId);
                                if (detectedEnemyTarget != null && stance >= 2)
                                {
                                    currentAttackTargetType = 2;
                                    AttackTarget(detectedEnemyTarget);
                                    status = 3;
                                }
                            }
                        }
                        // An empty scan clears a stale target.
                        if (detectedEnemyTarget == null && currentAttackTarget != null)
                        {
                            currentAttackTarget = null;
                        }
                    }
                }
            }
        }
        else
        {
            frame++;
        }
        
    }

    public override Transform getUnitToAttack()
    {
        return currentAttackTarget;
    }
    public override int getCurrentOrder()
    {
        return status;
    }

    /// <summary>
    /// Corner 0 of a NavMeshPath is the start position, so it is skipped. A path with 3 corners
    /// yields 2 points.
    /// </summary>
    public override List<Vector3> toPath(NavMeshPath pathInput)
    {
        List<Vector3> temp = new List<Vector3>();
        for (int a = 1;a< pathInput.corners.Length;a++){
            Vector3 point = pathInput.corners[a];
            temp.Add(point);
        }
        return temp;
    }
    
    public override void MoveToPosition(Vector3 p)
    {

    }
    
    public override void MoveToPosition(bool isShiftDown, Vector3 p){
        
	}
    public void FactoryMoveToPosition(Vector3 p)
    {

    }
    public override void AttackMoveToPosition(Vector3 p)
    {

    }
    public void Move(Vector3 p)
    {
        
    }


    public void setConstructStep(int num)
    {
        
    }
    public int getConstructStep()
    {
        return 0;
        
    }

    public override void AttackTarget(Transform attackTarget)
    {
        // Attack orders are ignored until isCompleted is set.
        if(!isCompleted){
            return;
        }
        // A target at exactly this transform's position is ignored.
        if (attackTarget.position == transform.position)
        {
            return;
        }
        // The type comes from the target root's isAirUnit and overrides any type the scan chose. A
        // root without UnitStatusControl throws here.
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
        currentAttackTargetUnitStatus = currentAttackTarget.root.GetComponent<UnitStatusControl>();
        currentAttackTargetPos = currentAttackTarget.position;
        // For air targets the aim point is lowered to the firebase's own height, so the garrison
        // points are sorted by the target's horizontal position.
        if(currentAttackTargetType == 2){
            currentAttackTargetPos.y = transform.position.y;
        }
        
        // Order matters: the slots nearest the target are chosen first, the infantry are re-dealt
        // onto them, and only then does each one get the attack order.
        firebase.caculateActiveGarrisonPoints(currentAttackTargetPos);
        firebase.deliverInfantryPoints();
        for(int a = 0; a < firebase.garrisonInfantry.Count; a++){
            firebase.garrisonInfantry[a].GetComponent<InfantryCommander>().AttackTargetInFirebase(currentAttackTarget);
        }
    }

    public override void stop()
    {
        if (!isCompleted)
        {
            return;
        }
        // Idle status lets the next 50-step scan pick a target again.
        status = 0;
    }
    public override void stopRPC()
    {
        stop();
    }
    public override void factoryMove(TrainUnit trainUnit)
    {
    }
    public override void factoryMoveDone()
    {
    }
    public override bool isFactoryMove()
    {
        return false;
    }
    public override void activeUnit()
    {

    }

    public override void stopAttack()
    {
    }

    public override List<Vector3> getPath()
    {
        return null;
    }
    public override int getPathCount()
    {
        return 0;
    }
    public override bool pathNotFinished()
    {
        return false;
    }
    public override int getCurrentPathIndex()
    {
        return 0;
    }
    public override float getCurrentSpeed()
    {
        return 0;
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

    /// <summary>
    /// Depends on the path count on UnitStatusControl, not on anything this commander stores.
    /// </summary>
    public override bool hasMoveOrder()
    {
        if (unitStatus.getPathCount() > 0)
        {
            return true;
        }
        return false;
    }

    public override void arrivePoint()
    {
    }

    public override int getStatus()
    {
        return status;
    }

    public override bool isFoundEnemyTarget()
    {
        return foundEnemyTarget;
    }

    public override Transform getCurrentAttackTarget()
    {
        // When the target can't be attacked by the cached team, the getter returns null but the
        // stored target is kept.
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
        return null;
    }

    public override Vector3 getCurrentMovePoint()
    {
        return Vector3.zero;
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
    /// Always reports an own unit with player number 0.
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

    public override float getDistance()
    {
        return 0;
    }
    public override bool getMoveLock()
    {
        return false;
    }

    public override void setMoveLock(bool isLock) // can't stop a firebase
    {
        
    }

    public override Vector3 getLastMovePoint()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// The relay point lives on the Firebase, which also re-sorts and re-deals its garrison points.
    /// </summary>
    public void setRelayPoint(Vector3 point)
    {
        firebase.setRelayPoint(point);
    }

    public void setFirebaseRelayPointRPC(Vector3 point)
    {
        setRelayPoint(point);
    }

    public override bool getCanMoveAttack()
    {
        return canMoveAttack;
    }

    public override void setCanMoveAttack(bool input)
    {
        canMoveAttack = input;
    }
}
