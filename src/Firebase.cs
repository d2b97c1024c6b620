/*
 * Runs a firebase building that infantry can garrison, up to maxGarrisonNum. Infantry enter on
 * trigger contact, either with this collider or with a FirebaseDoor child, then take slots from
 * activeGarrisonPoints. Those slots are the garrisonPoints nearest a target point, and they are
 * re-dealt whenever the relay point or the attack target changes. createFirebaseWeaponRPC buys a
 * weapon add-on: it spawns a Carrier helicopter behind the firebase, and Carrier.unloadCargo later
 * sets currentWeapon and weaponInstalled here. A neutral building takes the owner of infantry
 * entering while it is unowned ("0") and goes back to "0" when emptied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.AI;
using System;

public class Firebase : MonoBehaviour
{
    public Transform createPoint;
    public Transform relayPoint;
    public int maxGarrisonNum = 4;
    public Transform[] carrier;
    public Transform currentCarrier;
    public Vector3[] weaponPos;
    public int[] weaponIdList;
    public Transform currentWeapon;
    
    public bool weaponInstalled = false;
    public bool weaponSupportCalled = false;
    public bool useDoor;
    public bool upgraded;
    public bool isBaseFirebase;
    public Transform guard;
    public GameObject[] addonWeapon;

    public List<Infantry> garrisonInfantry = new List<Infantry>();
    public List<Transform> garrisonPoints = new List<Transform>(); //All points that will be used
    public List<Transform> activeGarrisonPoints = new List<Transform>(); //Points which are active
    private UnitStatusControl unitStatus;
    private bool isNeutralBuilding;
    private mainCamera camera;
    private PlayerSet playerSet;
    private int carrierId;
    private FirebaseDoor door;
    public float outRange = 10f;
    private FireBaseCommander commander;
    private Carrier carrierTemp;
    public int currentWeaponId = -1;
    private SelectedUI ui;
    private ToolManager tm;
    // Use this for initialization
    void Awake()
    {
        tm = GameTool.getToolManager();
        // Detaches from any parent so the firebase keeps its own world placement.
        transform.parent = null;
        ui = GetComponentInChildren<SelectedUI>();
        unitStatus = GetComponent<UnitStatusControl>();
        commander = GetComponent<FireBaseCommander>();
        // Needs garrisonPoints to hold at least maxGarrisonNum entries. The first maxGarrisonNum
        // become the initial active slots.
        for (int a = 0; a < maxGarrisonNum; a++)
        {
            activeGarrisonPoints.Add(garrisonPoints[a]);
        }

        isNeutralBuilding = unitStatus.isNeutralBuilding;
        camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        if (useDoor)
        {
            door = GetComponentInChildren<FirebaseDoor>();
        }
    }

    void Start()
    {
        // Active slots start sorted toward the relay point.
        caculateActiveGarrisonPoints(relayPoint.position);
        playerSet = GameTool.getPlayerSet();
    }

    void Update()
    {

    }

    private void OnTriggerStay(Collider other)
    {
        // With a door, entry is handled by FirebaseDoor instead.
        if (!useDoor)
        {
            if (other.CompareTag("NFUnit"))
            {
                Infantry infantryTemp = other.transform.root.GetComponent<Infantry>();
                if (infantryTemp)
                {
                    if (!infantryTemp.inGarrison && infantryTemp.isGoingToGarrison && infantryTemp.currentFirebase == transform)
                    {
                        if (unitStatus.isCompleted)
                        {
                            // Owner "0", the value neutral buildings revert to, accepts infantry
                            // of any player.
                            if (unitStatus.playerId == "0" || unitStatus.playerId == infantryTemp.getPlayerId())
                            {
                                garrison(infantryTemp);
                            }
                        }
                    }
                }
            }
        }
    }

    public void refreshFirebaseSlot(int num)
    {
        ui.setCurrentSlotNum(num);
    }

    public void garrison(Infantry infantry)
    {
        // Full or duplicate entries are ignored, as is infantry bound for another firebase.
        if (garrisonInfantry.Count < maxGarrisonNum && !garrisonInfantry.Contains(infantry))
        {
            if (infantry.currentFirebase == transform)
            {
                garrisonInfantry.Add(infantry);
                refreshFirebaseSlot(garrisonInfantry.Count);
                // The newcomer first heads to the slot at the new count minus one (the third
                // infantry gets index 2). deliverInfantryPoints then reassigns every garrisoned
                // infantry.
                infantry.getIntoFirebase(activeGarrisonPoints[garrisonInfantry.Count - 1]);
                deliverInfantryPoints();
                if (isNeutralBuilding && unitStatus.playerId == "0")
                {
                    unitStatus.changePlayerId(infantry.getPlayerId());
                }
            }

        }

    }

    public void caculateActiveGarrisonPoints(Vector3 targetPoint) //Sorted all active points by its distance to target position
    {
        // Requests as many points as are currently active, chosen from all garrison points by
        // nearness to targetPoint.
        activeGarrisonPoints = tm.pickNearestUnits(garrisonPoints, activeGarrisonPoints.Count, targetPoint);
    }

    public void deliverInfantryPoints()
    {
        List<Transform> tempSlot = new List<Transform>();
        tempSlot.AddRange(activeGarrisonPoints);
        Transform pointTemp;
        Infantry infantryTemp;
        float distanceTemp = 0;
        float nearestTemp = 0;
        // Greedy assignment in list order: each infantry takes the nearest slot still free, so no
        // two share a slot. With free slots A at distance 3 and B at distance 1, the first
        // infantry takes B. Null entries are skipped.
        for (int a = 0; a < garrisonInfantry.Count; a++)
        {
            infantryTemp = garrisonInfantry[a];
            if (infantryTemp == null) continue;
            // If no slot is nearer than 99999, the last free slot is used.
            pointTemp = tempSlot[tempSlot.Count - 1];
            nearestTemp = 99999;
            for (int b = tempSlot.Count - 1; b >= 0; b--)
            {
                distanceTemp = tm.getDistanceHr(infantryTemp.transform.position, tempSlot[b].position);
                if (tempSlot[b] && distanceTemp < nearestTemp)
                {
                    nearestTemp = distanceTemp;
                    pointTemp = tempSlot[b];
                }
            }
			
            infantryTemp.moveInFirebase(pointTemp);
            tempSlot.Remove(pointTemp);//Calculate those infantry who are more closer the empty garrison firstly
        }
    }

    public void setRelayPoint(Vector3 position)
    {
        relayPoint.position = position;
        caculateActiveGarrisonPoints(position);
        deliverInfantryPoints();
        // A rocket turret is also turned to face from the firebase toward the relay point.
        if (currentWeapon && currentWeapon.GetComponent<RocketTurret>())
        {
            currentWeapon.GetComponent<RocketTurret>().setTurretDirection(relayPoint.position - transform.position);
        }
    }

    public void getOut()//Get all garrisoned infantry out of firebase
    {
        // Infantry in a base firebase can't leave.
        if (isBaseFirebase)
        {
            return;
        }
        // Runs backward so removing entry a doesn't shift the entries still to visit. Each
        // infantry gets its own index a.
        for (int a = garrisonInfantry.Count - 1; a >= 0; a--)
        {
            garrisonInfantry[a].getOutOfFirebase(a);
            garrisonInfantry.Remove(garrisonInfantry[a]);
        }
        refreshFirebaseSlot(garrisonInfantry.Count);
        if (isNeutralBuilding)
        {
            unitStatus.changePlayerId("0");
            camera.unitDeselected(gameObject);
        }
    }

    public void killGarrison()
    {
        for (int a = garrisonInfantry.Count - 1; a >= 0; a--)
        {
            Vector3 tempVector = garrisonInfantry[a].transform.position;
            // Each body is unparented and dropped 2000 units below its position before
            // totalDestroy.
            tempVector.y -= 2000;
            garrisonInfantry[a].transform.parent = null;
            garrisonInfantry[a].transform.position = tempVector;
            garrisonInfantry[a].transform.GetComponent<UnitStatusControl>().totalDestroy();
        }
        garrisonInfantry.Clear();
        if (isNeutralBuilding)
        {
            unitStatus.changePlayerId("0");
            camera.unitDeselected(gameObject);
        }
    }

    /// <summary>
    /// Number of free garrison slots.
    /// </summary>
    public int getEmptySit()
    {
        return maxGarrisonNum - garrisonInfantry.Count;
    }
	public void createFirebaseWeapon(int weaponId, int price){
		// Uses the stored carrierId to pick the carrier prefab.
		createFirebaseWeaponRPC(carrierId, weaponId, price);
	}
    public void createFirebaseWeaponRPC(int carrierId, int weaponId,int price)
    {
        // weaponSupportCalled makes this happen once. Because of short-circuiting, a repeated call
        // spends nothing.
        if (!weaponSupportCalled && unitStatus.getPlayerManagerOfUnit().spendResource(price))
        {
            weaponSupportCalled = true;
            currentWeaponId = weaponId;
            // The spawn point is the opposite of the owner's forward vector, scaled to
            // CARRIER_RANGE and raised to HELI_FLIGHT. With forward (0,0,1) the carrier appears
            // CARRIER_RANGE behind on z and faces +z toward the firebase.
            Vector3 bias = -playerSet.getPlayerManager(unitStatus.playerId).getPlayerForward();
            bias = bias.normalized;
            bias *= Config.CARRIER_RANGE;
            Vector3 carrierPos = transform.position + bias;
            carrierPos.y = Config.HELI_FLIGHT;
            currentCarrier = Instantiate(carrier[carrierId], carrierPos, transform.rotation);
            if (currentCarrier)
            {
                currentCarrier.forward = -bias;
                carrierTemp = currentCarrier.GetComponent<Carrier>();
                if (carrierTemp)
                {
                    // weaponPos holds mount points in the firebase's local space, indexed by
                    // weaponId.
                    carrierTemp.loadCargo(unitStatus, weaponId, transform.TransformPoint(weaponPos[weaponId]));
                    UnitStatusControl carrierStatus = currentCarrier.GetComponent<UnitStatusControl>();
                    if (carrierStatus)
                    {
                        carrierStatus.canBeSelected = false;
                        // The carrier is made unselectable and given this firebase's owner, then
                        // flown to the firebase's position.
                        carrierStatus.setUnitInfo(unitStatus.playerId, carrierStatus.unitType, carrierStatus.initialHealth, carrierStatus.armorType);
                        HelicopterCommander helicopterCommander = currentCarrier.GetComponent<HelicopterCommander>();
                        helicopterCommander.activeUnit();
                        helicopterCommander.MoveToPosition(transform.position);
                    }
                }
            }
            upgraded = true;
        }
    }

    public Vector3 getDoorPosition()
    {
        if (useDoor)
        {
            return door.transform.position;
        }
        // Without a door, the door and exit positions are Vector3.zero.
        return Vector3.zero;
    }

    public Vector3 getOutPosition(int num)
    {
        if (useDoor)
        {
            return door.getOutPos(num);
        }
        return Vector3.zero;
    }

    public void CreateGuardUnit()
    {
        Transform guardTemp = Instantiate(guard, createPoint.position, createPoint.rotation);
        UnitStatusControl guardUnitStatus = guardTemp.GetComponent<UnitStatusControl>();
        guardUnitStatus.activeNormalUnit(unitStatus.playerId);
        Infantry guardInfantry = guardTemp.GetComponent<Infantry>();
        // The guard is spawned at createPoint for the owner. Garrisoning is deferred to the
        // coroutine.
        StartCoroutine(GuardGetIn(guardInfantry, guardUnitStatus));
    }

    IEnumerator GuardGetIn(Infantry input, UnitStatusControl guardUnitStatus)
    {
        // After 0.1 seconds the guard gets this firebase's player and team, is told to head here,
        // and is garrisoned directly without waiting for trigger contact.
        yield return new WaitForSeconds(0.1f);
        guardUnitStatus.playerId = unitStatus.playerId;
        guardUnitStatus.teamId = unitStatus.teamId;
        guardUnitStatus.reassignTeamId();
        input.loadInfo(unitStatus.playerId, unitStatus.teamId);
        input.garrison(transform);
        garrison(input);

    }
    public FireBaseCommander getFireBaseCommander()
    {
        return commander;
    }
}
