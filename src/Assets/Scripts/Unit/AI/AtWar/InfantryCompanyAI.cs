/*
 * Runs one AI infantry company: a list of infantry units plus an optional APC, filled through
 * addAPC and addInfantry and then ordered to follow an armor division or defend a tower.
 * followArmorDivision, and defendTower on a tower not owned by this team, set actionType and start
 * a gather countdown. FixedUpdate ticks that countdown, and takeAction then sends an attack-move
 * for free infantry and the APC. Before that, firstAction unloads the APC if any member is in
 * combat, or otherwise loads free infantry into it. On a team-owned tower the faction decides
 * between garrisoning a nearby building and building a firebase, and refresh prunes lost units
 * before availability checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfantryCompanyAI : MonoBehaviour {

    /* parameter */
    public int maxInfantryTeamNum = 4;
    /// <summary>
    /// The division caps unit types 91, 93 and 95 at maxRifleManNum and all other types at
    /// maxInfantryTeamNum minus it; with 4 and 2 that gives two of each.
    /// </summary>
    public int maxRifleManNum = 2;
    /// <summary>
    /// Seconds FixedUpdate waits after an order starts the countdown before takeAction sends the
    /// move.
    /// </summary>
    private float gatherTime = 5.5f;
    /// <summary>
    /// Largest horizontal distance from the target tower at which pickBuilder accepts a builder.
    /// </summary>
    private float builderSearchRange = 20f;

    /* status */
    public UnitStatusControl apc;
    public List<UnitStatusControl> infantryTeam = new List<UnitStatusControl>();
    public Build builder;
    public Tower targetTower;
    public Firebase firebase;
    /// <summary>
    /// Unit ordered to build the firebase; getAvailableInfantry leaves it out, and it is cleared
    /// once the finished firebase is garrisoned.
    /// </summary>
    private UnitStatusControl currentBuilder;
    private DivisionAI armorDivision;
    /// <summary>
    /// Reused buffers: temp2 is what getAvailableInfantry returns and is overwritten on its next
    /// call, so callers copy it into temp before giving orders.
    /// </summary>
    private List<UnitStatusControl> temp = new List<UnitStatusControl>();
    private List<UnitStatusControl> temp2 = new List<UnitStatusControl>();

    /// <summary>
    /// Zero means no pending action; a positive value is the time left before takeAction.
    /// </summary>
    private float gatherTimer;
    private int actionType; // 0: follow Armor 1: Defend
    public string playerId;
    public string teamId;
    public int faction;
    /// <summary>
    /// Unit data id handed to Build when constructing the firebase.
    /// </summary>
    private int buildType = 303;
    private ToolManager tm;
    private float neutralBuidlingSearchRange = Config.INFANTRY_SEARCH_NEUTRAL_BUILDING_RANGE;

    /* Start */
    void Awake()
    {
        tm = GameTool.getToolManager();
    }


    /* Update */
    void FixedUpdate() {
        // Only a positive timer ticks, so takeAction fires once per countdown; 5.5 s at a 0.02 s
        // fixed step fires it after about 275 steps.
        if(gatherTimer > 0) {
            gatherTimer -= Time.fixedDeltaTime;
            if(gatherTimer <= 0) {
                // Clamping to zero keeps the timer idle until an order sets it again.
                gatherTimer = 0f;
                takeAction();
            }
        }
    }


    /* get, set */
    public bool isAPCAvailable() {
        // Pruning first means the answer reflects only an APC that still exists.
        refresh();
        if (apc != null) {
            return true;
        }
        return false;
    }


    public bool isInfantryTeamFull() {
        refresh();
        if(infantryTeam != null && infantryTeam.Count >= maxInfantryTeamNum) {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Does not refresh; in the division's addInfantry it runs after isInfantryTeamFull, which has
    /// just pruned the list.
    /// </summary>
    public int countRifleMan() {
        int num = 0;
        for(int i = 0; i < infantryTeam.Count; i++) {
            if(infantryTeam[i].unitType == 91 ||
                infantryTeam[i].unitType == 93 ||
                infantryTeam[i].unitType == 95) {
                num++;
            }
        }
        return num;
    }


    public void addAPC(UnitStatusControl input) {
        // Replaces any current APC; the division calls this only when isAPCAvailable is false.
        apc = input;
    }


    public void addInfantry(UnitStatusControl input) {
        infantryTeam.Add(input);
    }


    private void refresh() {
        // Unity's bool check treats a destroyed APC as missing; a live object is dropped only when
        // it is both inactive and dead.
        if (!apc || (!apc.isActiveUnit() && apc.isDead)) {
            apc = null;
        }

        if (infantryTeam != null) {
            // Walking backwards keeps removals from shifting entries that have not been checked
            // yet.
            for (int i = infantryTeam.Count - 1; i >= 0; i--) {
                if (infantryTeam[i] != null && infantryTeam[i].isActiveUnit()) {
                    continue;
                }
                infantryTeam.Remove(infantryTeam[i]);
            }
        }
    }
    /* FUNCS */
    private void takeAction() {
        // Mode 0 needs armorDivision from setArmorDivision and does nothing while it has no
        // divisionTarget; mode 1 uses the tower stored by defendTower.
        if(actionType == 0) {
            if(armorDivision.divisionTarget) {
                move(armorDivision.divisionTarget);
            }
        }else if(actionType == 1) {
            move(targetTower.transform);
        }
    }

    public void move(Transform target) {
        temp.Clear();
        // Copies the shared temp2 result and appends the APC so vehicle and infantry move
        // together; garrisoned and unselectable units and the builder stay behind.
        temp.AddRange(getAvailableInfantry());
        if (apc) {
            temp.Add(apc);
        }
        GroupControl.gc.AttackMoveOrder(temp, target.position);
    }

    private void firstAction() {
        // In combat garrisoned troops are unloaded; otherwise free infantry board the APC before
        // the countdown moves everyone.
        if (isEngaging()) {
            if (isAPCAvailable()) {
                apc.GetComponent<APC>().getOut();
            }
        } else if(isAPCAvailable() && infantryTeam.Count > 0) {
            temp.Clear();
            temp.AddRange(getAvailableInfantry());
            if(temp.Count > 0) {
                GroupControl.gc.FormationGarrison(temp, apc.transform);
            }
        }
    }

    private void getInAPC() {
        if (isAPCAvailable()) {
            List<UnitStatusControl> usc = new List<UnitStatusControl>();
            for (int i = 0; i < infantryTeam.Count; i++) {
                if (infantryTeam[i] && !infantryTeam[i].isDead
                    && tm.getDistanceHr(infantryTeam[i].transform.position, apc.transform.position) < 100f
                    && !infantryTeam[i].inGarrsion()) {
                    usc.Add(infantryTeam[i]);
                }
            }
            if (usc.Count > 0) {
                GroupControl.gc.FormationGarrison(usc, apc.transform);
            }
        }
    }

    private void getOutAPC() {
        if (isAPCAvailable()) {
            //unload first
            apc.GetComponent<APC>().getOut();
        }
    }

    /// <summary>
    /// Returns the first live type 93 member within builderSearchRange of the target tower,
    /// unloading the APC when that unit sits inside it; null if none qualifies.
    /// </summary>
    private Build pickBuilder() {
        for (int i = 0; i < infantryTeam.Count; i++) {
            if (infantryTeam[i] && !infantryTeam[i].isDead && infantryTeam[i].unitType == 93 &&
                tm.getDistanceHr(infantryTeam[i].transform.position, targetTower.transform.position) < builderSearchRange) {
                if (infantryTeam[i].inGarrsion() && apc) {
                    apc.GetComponent<APC>().getOut();
                }
                return infantryTeam[i].GetComponent<Build>();
            }
        }
        return null;
    }

    /// <summary>
    /// The build type must be selected and the platform bound before the preview is created and
    /// placed at the ground point found for the platform's position.
    /// </summary>
    private void buildFirebase(Build build) {
        UnitDataSet uds = UnitData.ud.getUnitData(buildType);

        /* build */
        build.ClickBuild(buildType);
        build.buildingPlatform = targetTower.platform;
        build.CreatePreview();
        build.PlacePreview(tm.getGroundHitPoint(targetTower.platform.transform.position));
    }



    /* behavior - public */
    public void setArmorDivision(DivisionAI input) {
        armorDivision = input;
    }

    public void followArmorDivision() {
        actionType = 0;
        gatherTimer = gatherTime;
        // The APC is loaded or unloaded now, and takeAction moves the group when gatherTime runs
        // out.
        firstAction();      // either garrison or go
    }

    public void defendTower(Tower input) {
        actionType = 1;
        targetTower = input;
        // Only a tower owned by this team is fortified; any other tower is approached through the
        // gather countdown.
        if (targetTower.ownerId == teamId) {
            // Factions 1 and 3 garrison the nearest building that ToolManager finds within the
            // configured range, unloading the APC first when it is within 50 units of the tower.
            if (faction == 1 || faction == 3) {
                Firebase f = tm.pickNearestBuildingForGarrison(targetTower.transform.position, neutralBuidlingSearchRange);
                if (f) {
                    if (apc && tm.getDistanceHr(apc.transform.position, input.transform.position) <= 50f) {
                        getOutAPC();
                    }
                    temp.Clear();
                    temp.AddRange(getAvailableInfantry());
                    GroupControl.gc.FormationGarrison(temp, f.transform);
                }
            } else if(faction == 2) {
                if (!targetTower.platform.hasBuilding) {
                    // A new builder is picked when none is assigned or the current one is
                    // selectable again.
                    if (currentBuilder == null || currentBuilder.canBeSelected) {
                        Build b = pickBuilder();
                        if (b) {
                            currentBuilder = b.GetComponent<UnitStatusControl>();
                            buildFirebase(b);
                            return;
                        }
                    }
                    // Reached when no unit qualifies as builder or the current builder is still
                    // busy, so the squad moves to the tower instead.
                    move(targetTower.transform);    // no builder available for construction.
                } else if(currentBuilder && currentBuilder.GetComponent<Build>().building) {
                    Building bd = currentBuilder.GetComponent<Build>().building.GetComponent<Building>();
                    if(bd && bd.buildCompleted && bd.GetComponent<UnitStatusControl>().playerId == playerId) {
                        firebase = bd.GetComponent<Firebase>();
                        currentBuilder = null;
                        temp.Clear();
                        temp.AddRange(getAvailableInfantry());
                        if(temp.Count > 0) {
                            GroupControl.gc.FormationGarrison(temp, firebase.transform);
                        }
                    }
                }

            }
        } else {
            gatherTimer = gatherTime;
            firstAction();      // either garrison or go
        }
    }

    private bool isEngaging() {
        // Status 3 on the APC's VehicleCommander or any member's InfantryCommander counts as
        // engaging.
        if(apc && apc.GetComponent<VehicleCommander>().status == 3) {
            return true;
        }
        for(int i = 0; i < infantryTeam.Count; i++) {
            if (infantryTeam[i] != null && !infantryTeam[i].isDead 
                && infantryTeam[i].GetComponent<InfantryCommander>().status == 3) {
                return true;
            }
        }
        return false;
    }

    private List<UnitStatusControl> getAvailableInfantry() {
        temp2.Clear();
        for(int i = 0; i < infantryTeam.Count; i++) {
            if (infantryTeam[i] != null && !infantryTeam[i].isDead && !infantryTeam[i].inGarrsion()&& infantryTeam[i].canBeSelected && infantryTeam[i] != currentBuilder) {
                temp2.Add(infantryTeam[i]);
            }
        }
        return temp2;
    }

    public bool isFollowingArmorTroop() {
        if(actionType == 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The out values are zeroed before the APC's threats are added, then ToolManager's totals for
    /// the infantry list are added on top.
    /// </summary>
    public void countThreats(out int landThreatOutput, out int airThreatOutput, out int antiAirThreatOutput) {
        int landThreat = 0;
        int airThreat = 0;
        int antiAirThreat = 0;
        landThreatOutput = 0;
        airThreatOutput = 0;
        antiAirThreatOutput = 0;
        if (isAPCAvailable()) {
            landThreatOutput += apc.landThreat;
            airThreatOutput += apc.airThreat;
            antiAirThreatOutput += apc.antiAirThreat;
        }

        tm.countThreats(infantryTeam, out landThreat, out airThreat, out antiAirThreat);
        landThreatOutput += landThreat;
        airThreatOutput += airThreat;
        antiAirThreatOutput += antiAirThreat;

    }


}
