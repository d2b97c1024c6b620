/*
 * Drives one structure through construction, door movement and damage. Start either begins a timed
 * build, which FixedUpdate counts down while inBuild is true, or completes the building at once.
 * setBuildCompleted then starts whichever refinery, firebase, radar, jet, launcher, smoke or
 * shipyard parts the object carries, and refills its health. After completion FixedUpdate runs the
 * door state machine that openDoor starts. As health falls, checkParts detaches part groups, swaps
 * materials and adds flames, and at zero it throws the explosion group; destroyBuilding removes
 * the frame and relay line and reveals the ruin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building : MonoBehaviour
{
    /// <summary>
    /// Unit type id. Values above 300 are treated as infantry-built structures, whose builder is
    /// kept in infantryBuilder and reset when the build completes.
    /// </summary>
    public int buildType;
    public bool buildCompleted;
    public bool inBuild;
    public Transform construction;
    public string playerId;
    public bool isFactory;
    public bool isRefinery;
    public bool isFireBase;

    public Transform buildingPlatform;
    public Transform resourcePoint;
    /// <summary>
    /// Added to the position once in Awake, so changing it after Awake has no effect.
    /// </summary>
    public Vector3 offset = Vector3.zero;
    public ParticleSystem[] smoke;
    public Transform infantryBuilder;

    public bool isBaseRuin;
    public Transform ruin;

    public Transform pathColliderSet;

    /// <summary>
    /// Three detachable part groups, each paired by number with a force array and a window group;
    /// checkParts drops them in the order 01, 02, 03 as health falls.
    /// </summary>
    public Transform[] partGroup01;
    public Transform[] partGroup02;
    public Transform[] partGroup03;

    /// <summary>
    /// Force per part, read at the same index as the matching partGroup array, so each must be at
    /// least as long as its group.
    /// </summary>
    public float[] partGroup01Force;
    public float[] partGroup02Force;
    public float[] partGroup03Force;

    public Transform[] windowPartGroup01;
    public Transform[] windowPartGroup02;
    public Transform[] windowPartGroup03;

    /// <summary>
    /// Parts thrown when health reaches zero; explosionGroupForce, explosionGroupMass and
    /// explosionGroupAddFlame are read at the same index, so all four arrays need matching lengths.
    /// </summary>
    public Transform[] explosionGroup;

    public float[] explosionGroupForce;
    public int[] explosionGroupMass;
    public bool[] explosionGroupAddFlame;

    /// <summary>
    /// Set once a group has departed, so checkParts never detaches it twice.
    /// </summary>
    public bool partGroup01Departed;
    public bool partGroup02Departed;
    public bool partGroup03Departed;

    public Transform flamePoint1;
    public Transform flamePoint2;
    public Transform flamePoint3;

    /// <summary>
    /// Effect index passed to the EffectManager when a flame is created at the flamePoint with the
    /// same number.
    /// </summary>
    public int flameIndex1;
    public int flameIndex2;
    public int flameIndex3;

    /// <summary>
    /// Live flame effects. Null means no flame is shown, which lets checkParts create one and
    /// returnFlame hand it back.
    /// </summary>
    public FlameEffect flame1;
    public FlameEffect flame2;
    public FlameEffect flame3;

    public Transform explosionPoint;

    /// <summary>
    /// A material is matched by name against normalMaterials[k] and then takes the properties of
    /// damagedMaterials[k] or damaged2Materials[k], so all three arrays share one index order.
    /// </summary>
    public Material[] normalMaterials;
    public Material[] damagedMaterials;
    public Material[] damaged2Materials;

    public bool hasDoor;
    public Transform[] doors;

    public Vector3[] doorStartPos;
    public Vector3[] doorEndPos;

    public float doorTimer;
    public float doorTime = 1f;

    /// <summary>
    /// Door state: 0 closed, 1 opening, 2 open, 3 closing.
    /// </summary>
    public int doorStatus;

    public float waitTimer;
    public float waitTime = 5f;
    public AudioSource doorAudio;
    public AudioClip openSound;
    public AudioClip closeSound;

    /// <summary>
    /// Set only by the parameterless openDoor; while it is true, an open door closes itself after
    /// waitTime.
    /// </summary>
    bool isFactoryDoor;

    float buildTimer;
    /// <summary>
    /// Default build length in seconds, replaced in Start by the unit data's trainTime when an
    /// entry exists.
    /// </summary>
    float buildTime = 30f;

    ConstructionFrame frame;
    /// <summary>
    /// True once setConstruction has stored a frame; it guards every call made on frame.
    /// </summary>
    bool constructionFound;

    Animator animator;

    UnitStatusControl unit;

    Vector3 ruinStartPos;

    /// <summary>
    /// Grid node keys held by this building, checked by isNodeOccupied.
    /// </summary>
    List<int> currentActiveNodeList = new List<int>();

    RelayPointLine line;

    BuildingGrid currentBuildingGrid;

    EffectManager em;
	void Awake ()
    {
        // Shifts the placed object by offset once, before Start or any later code reads its
        // position.
        transform.position += offset;
        line = GetComponentInChildren<RelayPointLine>();
        animator = GetComponent<Animator>();
        // Needs a scene object named manager that carries a BuildingGridManager; the grid turns
        // positions into node keys for isNodeOccupied.
        currentBuildingGrid = GameObject.Find("manager").GetComponent<BuildingGridManager>().getGrid();
        em = GameTool.getEffectManager();
    }

    // Use this for initialization
    void Start()
    {
        if (pathColliderSet != null)
        {
            Destroy(pathColliderSet.gameObject);
        }
        unit = GetComponent<UnitStatusControl>();
        // A disabled animator marks the building as already built when placed, so it skips the
        // timed build below.
        if (animator && !animator.enabled)
        {
            unit.isPreBuilded = true;
        }
        // Build length comes from the unit data; if no entry is found, the 30 second default
        // stays.
        UnitDataSet item = UnitData.ud.getUnitData(unit.unitType);
        if (item != null)
        {
            buildTime = item.trainTime;
        }
        // Only an unfinished building that was not prebuilt starts the timer. Every other case
        // completes at once, and that also runs all the completion side effects.
        if (!unit.isPreBuilded && !unit.isCompleted)
        {
            startBuild();
        }
        else
        {
            setBuildCompleted(true);
        }

        if (ruin != null)
        {
            // The ruin's starting position is stored so showRuin can put it back; until then a
            // non-base ruin is parked at the hide height below the building.
            ruinStartPos = ruin.position;
            if (!isBaseRuin)
            {
                ruin.position = new Vector3(transform.position.x, Config.BUILDING_RUIN_HIDE_OFFSET, transform.position.z);
            }
        }
    }

    void FixedUpdate()
    {
        if (!buildCompleted)
        {
            if (inBuild)
            {
                // The timer runs only while inBuild is true. Pausing leaves buildTimer as it is,
                // so restartBuild resumes where the build stopped.
                if (buildTimer > 0f)
                {
                    buildTimer -= Time.fixedDeltaTime;
                    // Restarts the construction animation that the paused branch froze by setting
                    // its speed to zero.
                    if (animator && animator.speed == 0f)
                    {
                        animator.speed = 1f;
                    }
                }
                else
                {
                    // Completion runs once: buildCompleted becomes true, so this branch is not
                    // entered again.
                    setBuildCompleted(true);
                    // For infantry-built structures (type above 300), the builder is handed back
                    // by resetting it with this transform.
                    if (buildType > 300 && infantryBuilder != null)
                    {
                        Infantry inf;
                        if (inf = infantryBuilder.GetComponent<Infantry>())
                        {
                            inf.reset(transform);
                        }
                    }
                    Warning.temp.structureComplete(playerId, transform);
                    
                    if (construction != null)
                    {
                        DestroyObject(construction.gameObject, 5f);
                    }
                }
            }
            else
            {
                // Freezing the animator while paused keeps the construction animation in step with
                // the stopped timer.
                if (!buildCompleted && animator != null && animator.speed > 0f)
                {
                    animator.speed = 0f;
                }
            }
        }
        else if (hasDoor && unit && !unit.isDead)
        {
            // Doors move only after completion and while the unit is alive. State 1 slides each
            // door from its start to its end position; with doorTime 1 and doorTimer 0.25, the
            // lerp factor is (1 − 0.25) / 1 = 0.75.
            if (doorStatus == 1)
            {
                if (doorTimer > 0f)
                {
                    doorTimer -= Time.fixedDeltaTime;
                    for (int i = 0; i < doors.Length; i++)
                    {
                        doors[i].localPosition = Vector3.Lerp(doorStartPos[i], doorEndPos[i], ((doorTime - doorTimer) / doorTime));
                    }
                }
                else
                {
                    // Once the timer has run out, the doors are set exactly to their end positions
                    // and the state becomes open.
                    for (int i = 0; i < doors.Length; i++)
                    {
                        doors[i].localPosition = doorEndPos[i];
                    }
                    doorStatus = 2;
                }
            }
            else if (doorStatus == 2)
            {
                // An open door stays open unless the parameterless openDoor opened it, which
                // starts this waitTimer countdown before it closes.
                if (isFactoryDoor)
                {
                    if (waitTimer > 0f)
                    {
                        waitTimer -= Time.fixedDeltaTime;
                    }
                    else
                    {
                        openDoor(false);
                    }
                }
            }
            else if (doorStatus == 3)
            {
                if (doorTimer > 0f)
                {
                    doorTimer -= Time.fixedDeltaTime;
                    for (int i = 0; i < doors.Length; i++)
                    {
                        // Closing runs the same lerp in reverse, from the end position back to the
                        // start.
                        doors[i].localPosition = Vector3.Lerp(doorEndPos[i], doorStartPos[i], ((doorTime - doorTimer) / doorTime));
                    }
                }
                else
                {
                    for (int i = 0; i < doors.Length; i++)
                    {
                        doors[i].localPosition = doorStartPos[i];
                    }

                    doorStatus = 0;
                }
            }
        }
    }

    /// <summary>
    /// true starts opening (state 1) and false starts closing (state 3). Both reset doorTimer to
    /// the full doorTime, and the matching clip plays only when both the source and the clip are
    /// assigned.
    /// </summary>
    public void openDoor(bool input)
    {
        if (input)
        {
            doorStatus = 1;
            doorTimer = doorTime;
            if (doorAudio && openSound)
            {
                doorAudio.clip = openSound;
                doorAudio.Play();
            }
        }
        else
        {
            doorStatus = 3;
            doorTimer = doorTime;
            if (doorAudio && closeSound)
            {
                doorAudio.clip = closeSound;
                doorAudio.Play();
            }
        }
    }

    /// <summary>
    /// Starts a fresh build: buildTimer is reset to the full buildTime and the unit is given the
    /// same duration.
    /// </summary>
    public void startBuild()
    {
        setInBuild(true);
        buildTimer = buildTime;
        if (unit)
        {
            unit.startBuild(buildTime);
        }
    }

    /// <summary>
    /// Resumes without touching buildTimer, so the time already spent counts.
    /// </summary>
    public void restartBuild()
    {
        setInBuild(true);
    }

    public void pauseBuild()
    {
        setInBuild(false);
    }
    /// <summary>
    /// The frame must carry a ConstructionFrame; once it is stored, build state changes are passed
    /// on to it.
    /// </summary>
    public void setConstruction(Transform construction)
    {
        this.construction = construction;
        frame = this.construction.GetComponent<ConstructionFrame>();
        constructionFound = true;
    }
    /// <summary>
    /// Passes the completion state to each optional component listed below and plays the smoke
    /// systems. Health is refilled at the end whatever input is.
    /// </summary>
    public void setBuildCompleted(bool input)
    {
        buildCompleted = input;
        if (animator)
        {
            animator.SetBool("buildCompleted", input);
        }
        // The refinery gets the container system of the resource point that setBuidlingInfoSingle
        // stored, then starts working.
        Refinery refinery = GetComponent<Refinery>();
        if (refinery)
        {
            if (resourcePoint)
            {
                refinery.setContainerSystem(resourcePoint.GetComponent<ContainerSystem>());
            }
            refinery.containerStartWork();
        }
        Firebase firebase = GetComponent<Firebase>();
        if (firebase)
        {
            if (firebase.currentWeapon != null)
            {
                firebase.weaponInstalled = true;
            }
            if (firebase.guard != null)
            {
                firebase.CreateGuardUnit();
            }
        }
        if (constructionFound)
        {
            frame.setBuildCompleted(input);
        }

        if (input && unit)
        {
            unit.buildCompleted();
        }

        Radar r;
        if (r = GetComponent<Radar>())
        {
            r.open();
        }

        JetCarrier jetCarrer = GetComponent<JetCarrier>();
        if (jetCarrer)
        {
            jetCarrer.addJets();
        }

        SpaceShuttleLauncher ssl = GetComponent<SpaceShuttleLauncher>();

        if (ssl)
        {
            ssl.startPrepare();
        }

		if (smoke != null && smoke.Length > 0) {
			for (int i = 0; i < smoke.Length; i++) {
				if (smoke [i] != null) {
					smoke [i].Play ();
				}
			}
		}

        Shipyard shipyard = GetComponent<Shipyard>();

        if (shipyard)
        {
            shipyard.setShipyardInfo();
        }

        // Looked up here as well, so the call works even if Start has not yet cached unit.
        if(unit == null)
        {
            unit = GetComponent<UnitStatusControl>();
        }

        unit.setFullHP();
    }
    /// <summary>
    /// Passes the running or paused state to the animator parameter and the construction frame;
    /// FixedUpdate reads inBuild to decide whether the timer advances.
    /// </summary>
    public void setInBuild(bool input)
    {
        inBuild = input;
        if (animator)
        {
            animator.SetBool("inBuild", input);
        }
        if (constructionFound)
        {
            frame.setInBuild(input);
        }
    }
    /// <summary>
    /// Acts only when unit data exists for buildType: the full price is refunded, a +price label is
    /// shown, the frame is finished and the unit is destroyed outright. Without data nothing
    /// happens.
    /// </summary>
    public void CancelBuild()
    {
        UnitDataSet unitData = UnitData.ud.getUnitData(buildType);
        int price = 0;
        if (unitData != null)
        {
            price = unitData.price;
            unit.getPlayerManagerOfUnit().refund(unitData.price);
            creatFloatingText(price);
            if (constructionFound)
            {
                frame.setBuildCompleted(true);
            }
            unit.totalDestroy();
        }
    }
    /// <summary>
    /// A zero price shows no label; otherwise a green text spawns above the building, so a price of
    /// 800 shows +800.
    /// </summary>
    public void creatFloatingText(int price)
    {
        if (price == 0)
        {
            return;
        }
        GameObject floatText = (GameObject)Instantiate(Resources.Load(Config.FLOATINGTEXT_FOR_CAMP_PATH), transform.position + Config.BUILDING_ICON_OFFSET, Quaternion.identity);
        FloatingText text = floatText.GetComponent<FloatingText>();
        if (text != null)
        {
            text.open("+" + price.ToString(), Color.green, 2f, 30f, null);
        }
    }
    private void DestroyObject(GameObject input, float time)
    {
    }
    /// <summary>
    /// Stores the building's owner and type, then keeps the object it was built from in a field
    /// that depends on the type, and finally sets the unit's player, type, life and armor type.
    /// </summary>
    public void setBuidlingInfoSingle(string playerId, int unitType, int life, int armorType, int armor, Transform frame, Transform building)
    {
        this.buildType = unitType;
        this.playerId = playerId;
        setConstruction(frame);
        if (building)
        {

            // Types above 300 are built by infantry: the object is the builder, and that infantry
            // is told which firebase it is building.
            if (this.buildType > 300)
            {
                isRefinery = false;
                infantryBuilder = building;
                Infantry inf;
                if (inf = infantryBuilder.GetComponent<Infantry>())
                {
                    inf.buildingFirebase = transform;
                }
            }
            else if (GameTool.isResourceBuilding(this.buildType))
            {
                // A resource building keeps the object as its resource point, which goes to the
                // Refinery on completion.
                isRefinery = true;
                resourcePoint = building;
            }
            else
            {
                isRefinery = false;
                // Any other type is treated as placed on a platform.
                buildingPlatform = building;
            }
        }
        if(unit == null)
        {
            unit = GetComponent<UnitStatusControl>();
        }
        unit.setUnitInfo(playerId, unitType, life, armorType);
    }
    public void setRelayPoint(Vector3 point)
    {
        setRelayPointRPC(point);
    }
    /// <summary>
    /// Only factories move the TrainUnit relay point and redraw the relay line; other buildings
    /// ignore the call. A factory must carry a TrainUnit.
    /// </summary>
    public void setRelayPointRPC(Vector3 point)
    {
        if(isFactory)
        {
            GetComponent<TrainUnit>().relayPoint.position = point;
            if (line)
            {
                line.setTarget(point);
            }
        }
    }
    void destroyFrame()
    {
        if (construction == null)
        {
            return;
        }
        Destroy(construction.gameObject);
    }
    void showRuin()
    {
        if (ruin != null)
        {
            // The ruin returns to the position recorded in Start and is detached, so it stays when
            // the building object is removed.
            ruin.position = ruinStartPos;
            ruin.parent = null;
        }
    }
    /// <summary>
    /// Removes the visuals tied to the standing building, the construction frame and the relay
    /// line, then reveals the ruin.
    /// </summary>
    public void destroyBuilding()
    {
        destroyFrame();
        removeLine();
        showRuin();
    }
    /// <summary>
    /// Progress from 0 to 1. While building, it is elapsed time over total time: buildTime 30 and
    /// buildTimer 12 give (30 − 12) / 30 = 0.6. When not building, it reports 1 if the building is
    /// complete and 0 otherwise.
    /// </summary>
    public float getBuildProgress()
    {
        if (inBuild)
        {
            return (buildTime - buildTimer) / buildTime;
        }
        else
        {
            if (buildCompleted)
            {
                return 1f;
            }
            else
            {
                return 0f;
            }
        }
    }
    public void removeLine()
    {
        if (line)
        {
            Destroy(line.gameObject);
        }
    }
    /// <summary>
    /// Returns the live list, so callers see later updates and can change it.
    /// </summary>
    public List<int> getCurrentActivedNodeList()
    {
        return currentActiveNodeList;
    }
    /// <summary>
    /// Copies the contents, so later changes to the caller's list do not affect this building.
    /// </summary>
    public void setCurrentActivedNodeList(List<int> input)
    {
        currentActiveNodeList.Clear();
        currentActiveNodeList.AddRange(input);
    }
    /// <summary>
    /// True when any key in input is already held; an empty active list always answers false.
    /// </summary>
    public bool isNodeOccupied(List<int> input)
    {
        if(currentActiveNodeList == null || currentActiveNodeList.Count == 0)
        {
            return false;
        }
        for(int i = 0; i < input.Count; i++)
        {
            if (currentActiveNodeList.Contains(input[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Turns the world position into a node key with the building grid and checks that single key.
    /// </summary>
    public bool isNodeOccupied(Vector3 input)
    {
        if (currentActiveNodeList == null || currentActiveNodeList.Count == 0)
        {
            return false;
        }

        if (currentActiveNodeList.Contains(currentBuildingGrid.getNodeKeyFromPosition(input)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Breaks off each prepared part with its own force, pushed from a point below it and nearer
    /// the building's centre. Null slots are skipped; cornerGroupDepart leaves these for parts that
    /// already had a collider.
    /// </summary>
    void depart(DestructableDoodads[] partGroup, float[] partGroupForce)
    {
        for (int i = 0; i < partGroup.Length; i++)
        {
            if (partGroup[i] != null)
            {
                partGroup[i].destroy(partGroupForce[i], getExplosionPos(partGroup[i].transform.position), 0f);
            }
        }
    }

    /// <summary>
    /// The windows of a group are destroyed instead of being thrown.
    /// </summary>
    void removeWindow(Transform[] windowGroup)
    {
        for (int i = 0; i < windowGroup.Length; i++)
        {
            if (windowGroup[i] != null)
            {
                Destroy(windowGroup[i].gameObject);
            }
        }
    }
    /// <summary>
    /// Detaches group 1, 2 or 3, removes its windows and marks it departed; any other value does
    /// nothing.
    /// </summary>
    void depart(int input)
    {
        switch (input)
        {
            case 1:
                depart(cornerGroupDepart(partGroup01), partGroup01Force);
                removeWindow(windowPartGroup01);
                partGroup01Departed = true;
                break;
            case 2:
                depart(cornerGroupDepart(partGroup02), partGroup02Force);
                removeWindow(windowPartGroup02);
                partGroup02Departed = true;
                break;
            case 3:
                depart(cornerGroupDepart(partGroup03), partGroup03Force);
                removeWindow(windowPartGroup03);
                partGroup03Departed = true;
                break;
        }
    }

    /// <summary>
    /// Unparents each part and gives it a rigidbody of mass 10 if it has none. Only parts with
    /// neither a MeshCollider nor a BoxCollider get a convex MeshCollider (Unity requires convex
    /// for a mesh collider on a moving rigidbody) and a DestructableDoodads, and only those appear
    /// in the result; the other slots stay null.
    /// </summary>
    public DestructableDoodads[] cornerGroupDepart(Transform[] input)
    {
        Transform part;
        DestructableDoodads dod;
        DestructableDoodads[] returnValue = new DestructableDoodads[input.Length];
        for (int i = 0; i < input.Length; i++)
        {
            part = input[i];
            if (part)
            {
                part.parent = null;
                if (!part.GetComponent<Rigidbody>())
                {
                    part.gameObject.AddComponent<Rigidbody>().mass = 10f;
                }
                if (!part.GetComponent<MeshCollider>() && !part.GetComponent<BoxCollider>())
                {
                    part.gameObject.AddComponent<MeshCollider>().convex = true;
                    dod = part.GetComponent<DestructableDoodads>();
                    if (dod == null)
                    {
                        dod = part.gameObject.AddComponent<DestructableDoodads>();
                    }
                    returnValue[i] = dod;
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Throws the explosion group at zero health. It uses the same collider rule as
    /// cornerGroupDepart but a mass per part. Each piece gets a destroy time, an optional flame and
    /// a push whose distance is measured from explosionPoint, so explosionPoint must be assigned.
    /// </summary>
    public void explosionGroupDepart()
    {
        Transform part;
        DestructableDoodads dod;
        float d = 0f;
        for (int i = 0; i < explosionGroup.Length; i++)
        {
            part = explosionGroup[i];
            if (part)
            {
                part.parent = null;
                if (!part.GetComponent<Rigidbody>())
                {
                    part.gameObject.AddComponent<Rigidbody>().mass = (float)explosionGroupMass[i];
                }
                if (!part.GetComponent<MeshCollider>() && !part.GetComponent<BoxCollider>())
                {
                    part.gameObject.AddComponent<MeshCollider>().convex = true;
                    dod = part.GetComponent<DestructableDoodads>();
                    if (dod == null)
                    {
                        dod = part.gameObject.AddComponent<DestructableDoodads>();
                    }
                    if (dod)
                    {
                        dod.setDestroyTime();

                        d = Vector3.Distance(explosionPoint.position, part.position);
                        // The distance has a floor of 2.5: a part 1 unit from the explosion point
                        // is treated as 2.5 away.
                        if (d <= 2.5f)
                        {
                            d = 2.5f;
                        }
                        if (explosionGroupAddFlame[i])
                        {
                            dod.addFlameEffect(0);
                        }
                        dod.push(explosionGroupForce[i], getExplosionPos(explosionGroup[i].position), d, 0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds where a push starts: 5 units below the part, then 1 unit further in along the flat
    /// line from the explosion point, or from the building when there is none. For a part at (10,
    /// 5, 0) and an explosion point at the origin, the point drops to (10, 0, 0), the direction is
    /// (1, 0, 0) and the result is (9, 0, 0).
    /// </summary>
    Vector3 getExplosionPos(Vector3 input)
    {
        input -= Vector3.up * 5f;

        Vector3 outDirection;
        if (explosionPoint)
        {
            outDirection = input - explosionPoint.position;
        }
        else
        {
            outDirection = input - transform.position;
        }
        outDirection.y = 0f;
        outDirection = outDirection.normalized;

        input -= outDirection * 1f;

        return input;
    }

    /// <summary>
    /// Hands each live flame back to the effect manager and clears its reference, so a later
    /// checkParts can create it again.
    /// </summary>
    void returnFlame()
    {
        if (flame1)
        {
            em.returnFlameEffect(flame1);
            flame1 = null;
        }
        if (flame2)
        {
            em.returnFlameEffect(flame2);
            flame2 = null;
        }
        if (flame3)
        {
            em.returnFlameEffect(flame3);
            flame3 = null;
        }
    }

    /// <summary>
    /// Maps the health fraction to damage stages. Above 0.75 nothing changes. At 0.75 or below,
    /// group 1 departs with flame 1 and damaged materials; at 0.5 group 2 and flame 2 are added; at
    /// 0.25 group 3 and flame 3 are added, with the second damaged materials. At 0 or below, every
    /// group departs, flames are returned and the explosion group is thrown. Earlier stages are
    /// caught up through the flags, so a drop from full health to 0.4 still detaches groups 1 and
    /// 2.
    /// </summary>
    public void checkParts(float lifeRate)
    {
        if (lifeRate <= 0f)
        {
            if (!partGroup01Departed)
            {
                depart(1);
            }
            if (!partGroup02Departed)
            {
                depart(2);
            }
            if (!partGroup03Departed)
            {
                depart(3);
            }

            changeDamagedTextureByLevel(3);
            returnFlame();
            explosionGroupDepart();
        }
        else if (lifeRate <= 0.25f)
        {
            changeDamagedTextureByLevel(3);
            if (!partGroup01Departed)
            {
                depart(1);
            }
            if (!partGroup02Departed)
            {
                depart(2);
            }
            if (!partGroup03Departed)
            {
                depart(3);
            }

            // A flame is created only where a flame point is set and no flame is live, so repeated
            // calls do not pile up effects.
            if (flamePoint1 && !flame1)
            {
                flame1 = em.createFlameEffect(flameIndex1, flamePoint1.position, flamePoint1.rotation);
            }
            if (flamePoint2 && !flame2)
            {
                flame2 = em.createFlameEffect(flameIndex2, flamePoint2.position, flamePoint2.rotation);
            }
            if (flamePoint3 && !flame3)
            {
                flame3 = em.createFlameEffect(flameIndex3, flamePoint3.position, flamePoint3.rotation);
            }
        }
        else if (lifeRate <= 0.5f)
        {
            changeDamagedTextureByLevel(2);
            if (!partGroup01Departed)
            {
                depart(1);
            }
            if (!partGroup02Departed)
            {
                depart(2);
            }

            if (flamePoint1 && !flame1)
            {
                flame1 = em.createFlameEffect(flameIndex1, flamePoint1.position, flamePoint1.rotation);
            }
            if (flamePoint2 && !flame2)
            {
                flame2 = em.createFlameEffect(flameIndex2, flamePoint2.position, flamePoint2.rotation);
            }
        }
        else if (lifeRate <= 0.75f)
        {
            changeDamagedTextureByLevel(1);
            if (!partGroup01Departed)
            {
                depart(1);
            }

            if (flamePoint1 && !flame1)
            {
                flame1 = em.createFlameEffect(flameIndex1, flamePoint1.position, flamePoint1.rotation);
            }
        }
    }

    /// <summary>
    /// Levels 1 and 2 both apply damagedMaterials and level 3 applies damaged2Materials; each swap
    /// is skipped here once its flag is set.
    /// </summary>
    public void changeDamagedTextureByLevel(int input)
    {
        switch (input)
        {
            case 1:
                if (!isInDamagedTexture)
                {
                    changeDamagedTexture();
                }
                break;
            case 2:
                if (!isInDamagedTexture)
                {
                    changeDamagedTexture();
                }
                break;
            case 3:
                if (!isInDamaged2Texture)
                {
                    changeDamaged2Texture();
                }
                break;
        }
    }
    bool isInDamagedTexture;
    /// <summary>
    /// Walks each renderer material under the object. For the first normal material whose name it
    /// contains, it copies in the damaged material with the same index; name containment lets a
    /// Unity instance name such as "Wall (Instance)" match "Wall". If damagedMaterials has no entry
    /// at k, the search goes on with later names. With no normal materials the flag is still set,
    /// so nothing is tried again.
    /// </summary>
    public void changeDamagedTexture()
    {
        if (normalMaterials == null || normalMaterials.Length <= 0)
        {
            isInDamagedTexture = true;
            return;
        }

        MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < renders.Length; i++)
        {
            for (int j = 0; j < renders[i].materials.Length; j++)
            {
                Material m = renders[i].materials[j];
                for (int k = 0; k < normalMaterials.Length; k++)
                {
                    if (m.name.Contains(normalMaterials[k].name))
                    {
                        if (damagedMaterials != null && damagedMaterials.Length >= k + 1)
                        {
                            renders[i].materials[j].CopyPropertiesFromMaterial(damagedMaterials[k]);
                            break;
                        }
                    }
                }
            }
        }

        isInDamagedTexture = true;
    }

    bool isInDamaged2Texture;
    /// <summary>
    /// Same matching as changeDamagedTexture, but it copies from damaged2Materials and sets its own
    /// flag.
    /// </summary>
    public void changeDamaged2Texture()
    {
        if (normalMaterials == null || normalMaterials.Length <= 0)
        {
            isInDamaged2Texture = true;
            return;
        }
        MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < renders.Length; i++)
        {
            for (int j = 0; j < renders[i].materials.Length; j++)
            {
                Material m = renders[i].materials[j];
                for (int k = 0; k < normalMaterials.Length; k++)
                {
                    if (m.name.Contains(normalMaterials[k].name))
                    {
                        if (damaged2Materials != null && damaged2Materials.Length >= k + 1)
                        {
                            renders[i].materials[j].CopyPropertiesFromMaterial(damaged2Materials[k]);
                            break;
                        }
                    }
                }
            }
        }

        isInDamaged2Texture = true;
    }

    /// <summary>
    /// Opens the door and starts the waitTime countdown, after which FixedUpdate closes it again.
    /// </summary>
    public void openDoor()
    {
        isFactoryDoor = true;
        waitTimer = waitTime;
        openDoor(true);
    }
}
