/*
 * Spawns, orders or hands over campaign units once it is switched on by openEvent, driven by
 * timers in FixedUpdate. After the start delay, runEvent fires up to count times, repeatTime
 * seconds apart, and acts according to type: it spawns an armor team and sends it to targets,
 * spawns infantry and garrisons them in the nearest building, or gives existing units to playerId.
 * Spawned units collect in the public team lists across runs. When needCheck is set, checkEvent
 * reissues move orders to the armor team every 100 fixed steps. stopEvent only pauses the timers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskEvent : MonoBehaviour
{
    /// <summary>
    /// Selects which block of fields runEvent and checkEvent use; fields for other types are
    /// ignored.
    /// </summary>
    public CampaignEventType type;
    public string playerId;
    //used for CampaignEventType.ArmorAssaultToPoint
    public int[] armorAssaultToPoint_UnitTypes;
    /// <summary>
    /// Summon points are paired with unit types and target points by index, so those arrays must be
    /// at least as long as the summon array.
    /// </summary>
    public Transform[] armorAssaultToPoint_StartPoints;
    public Transform[] armorAssaultToPoint_LandingPoints;
    public Transform[] armorAssaultToPoint_SummonPoints;
    public Transform[] armorAssaultToPoint_EndPoints;
    /// <summary>
    /// A single shared destination. It is used when TargetPoints is missing or differs in length
    /// from the summon points.
    /// </summary>
    public Transform armorAssaultToPoint_TargetPoint;
    public Transform[] armorAssaultToPoint_TargetPoints;
    //used for CampaignEventType.InfantryGarrisonToBuilding
    public int[] infantryGarrison_UnitTypes;
    public Transform[] infantryGarrison_UnitTypes_SummonPoints;    
    //used for CampaignEventType.ChangeUnitPlayerId
    public UnitStatusControl[] changeUnitPlayerId_Units;
    public bool changeUnitPlayerId_CanNotDamage;
    public int changeUnitPlayerId_AddResource;

    /// <summary>
    /// Runs still left; each runEvent decrements it, and FixedUpdate stops firing once it reaches
    /// 0.
    /// </summary>
    public int count = 1;
    /// <summary>
    /// Seconds between runs, reloaded into repeatTimer after each run.
    /// </summary>
    public float repeatTime = 30;
    /// <summary>
    /// Enables the periodic order refresh in checkEvent.
    /// </summary>
    public bool needCheck = true;

    public bool armorAssaultToPoint_isAttackMove = true;

    /// <summary>
    /// Start delay set by openEvent; runs begin only after it has counted down to zero or below.
    /// </summary>
    float waitTimer;
    float repeatTimer;
    bool isActived;

    /// <summary>
    /// Fixed-step counter that paces checkEvent. It climbs from 1 to 100 and resets, so the check
    /// fires on every 100th step, which is every 2 s at a 0.02 s step.
    /// </summary>
    int frame = 1;
    
    /// <summary>
    /// Not cleared between runs, so later runs append to the units spawned earlier.
    /// </summary>
    public List<UnitStatusControl> armorAssaultToPoint_Team = new List<UnitStatusControl>();
    public List<UnitStatusControl> infantryGarrison_Team = new List<UnitStatusControl>();

    CampaignManager cm;
    PlayerSet playerSet;
    PlayerManager playerManager;
    Commander commander;
    /// <summary>
    /// Scratch variables shared by the loops below.
    /// </summary>
    int tempUnitType;
    ToolManager tm;

    // Start is called before the first frame update
    void Start()
    {
        cm = GameObject.Find("CampaignManager").GetComponent<CampaignManager>();
        playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();
        tm = GameTool.getToolManager();
    }

    void FixedUpdate()
    {
        // repeatTimer starts at 0 from openEvent. So on the first tick after the wait it drops
        // below zero, and runEvent fires on the tick after that.
        if (isActived) {
            if (waitTimer > 0) {
                waitTimer -= Time.fixedDeltaTime;
            }
            else {
                if (count > 0) {
                    // Uses >= so a timer sitting at exactly 0 still counts down once before the
                    // event fires.
                    if (repeatTimer >= 0) {
                        repeatTimer -= Time.fixedDeltaTime;
                    }
                    else {
                        runEvent();
                        count--;
                        repeatTimer = repeatTime;
                    }
                }
                
                // The check runs alongside the repeats and goes on after count is used up.
                if (needCheck) {
                    if (frame < 100) {
                        frame++;
                    }
                    else {
                        frame = 1;
                        checkEvent();
                    }
                }
            }
        }
    }

    /// <summary>
    /// input is the start delay in seconds; calling again restarts the delay without restoring
    /// count.
    /// </summary>
    public void openEvent(float input) {
        waitTimer = input;
        repeatTimer = 0;
        isActived = true;

        // Looks up playerSet here as well, in case this is called before Start has filled it.
        // runEvent's ChangeUnitPlayerId branch needs the playerManager found here.
        if (playerSet == null) {
            playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();
        }

        if (playerSet) {
            playerManager = playerSet.getPlayerManager(playerId);
        }
    }

    /// <summary>
    /// A second guard on count, so a direct call after the last run does nothing.
    /// </summary>
    void runEvent() {
        if (count <= 0) {
            return;
        }

        switch (type) {
            case CampaignEventType.ArmorAssaultToPoint:
                // Spawns one unit per non-null summon point using the unit type at the same index.
                // Each destination is chosen by the same precedence used below: per-point targets,
                // then the shared target, then Vector3.zero.
                if (armorAssaultToPoint_SummonPoints != null && armorAssaultToPoint_SummonPoints.Length > 0) {
                    if (armorAssaultToPoint_TargetPoints != null && armorAssaultToPoint_TargetPoints.Length == armorAssaultToPoint_SummonPoints.Length) {
                        for (int i = 0; i < armorAssaultToPoint_SummonPoints.Length; ++i) {
                            if (armorAssaultToPoint_SummonPoints[i] != null) {
                                tempUnitType =  armorAssaultToPoint_UnitTypes[i];
                                armorAssaultToPoint_Team.Add(cm.createUnitAtPoint(playerId, tempUnitType,
                                    true, false, armorAssaultToPoint_SummonPoints[i].position, armorAssaultToPoint_SummonPoints[i].rotation, armorAssaultToPoint_TargetPoints[i].position));
                            }
                        }
                    }
                    else if(armorAssaultToPoint_TargetPoint != null) {
                        for (int i = 0; i < armorAssaultToPoint_SummonPoints.Length; ++i) {
                            if (armorAssaultToPoint_SummonPoints[i] != null) {
                                tempUnitType = armorAssaultToPoint_UnitTypes[i];
                                armorAssaultToPoint_Team.Add(cm.createUnitAtPoint(playerId, tempUnitType,
                                    true, false, armorAssaultToPoint_SummonPoints[i].position, armorAssaultToPoint_SummonPoints[i].rotation, armorAssaultToPoint_TargetPoint.position));
                            }
                        }
                    }
                    else {
                        for (int i = 0; i < armorAssaultToPoint_SummonPoints.Length; ++i) {
                            if (armorAssaultToPoint_SummonPoints[i] != null) {
                                tempUnitType = armorAssaultToPoint_UnitTypes[i];
                                armorAssaultToPoint_Team.Add(cm.createUnitAtPoint(playerId, tempUnitType,
                                    true, false, armorAssaultToPoint_SummonPoints[i].position, armorAssaultToPoint_SummonPoints[i].rotation, Vector3.zero));
                            }
                        }
                    }
                }

                // Walks the summon points backward while k steps back from the end of the team.
                // That pairs each unit spawned in this run with its own summon index. --k is only
                // evaluated for non-null points. Example: 3 points with index 1 null and 2 units
                // from an earlier run gives Count 4, so i=2 uses k=3 and i=0 uses k=2.
                if (armorAssaultToPoint_TargetPoints != null && armorAssaultToPoint_TargetPoints.Length == armorAssaultToPoint_SummonPoints.Length) {
                    for (int i = armorAssaultToPoint_SummonPoints.Length - 1, k = armorAssaultToPoint_Team.Count; i >= 0; --i) {
                        if (armorAssaultToPoint_SummonPoints[i] != null && armorAssaultToPoint_Team[--k] != null) {
                            commander = armorAssaultToPoint_Team[k].GetComponent<Commander>();
                            if (commander) {
                                // Attack-move engages enemies met on the way; a plain move does
                                // not.
                                if (armorAssaultToPoint_isAttackMove) {
                                    commander.AttackMoveToPosition(armorAssaultToPoint_TargetPoints[i].position);
                                }
                                else {
                                    commander.MoveToPosition(armorAssaultToPoint_TargetPoints[i].position);
                                }
                            }
                        }
                    }
                }
                else if (armorAssaultToPoint_TargetPoint != null) {
                    // Same backward pairing, but every unit gets the shared target.
                    for (int i = armorAssaultToPoint_SummonPoints.Length - 1, k = armorAssaultToPoint_Team.Count; i >= 0; --i) {
                        if (armorAssaultToPoint_SummonPoints[i] != null && armorAssaultToPoint_Team[--k] != null) {
                            commander = armorAssaultToPoint_Team[k].GetComponent<Commander>();
                            if (commander) {
                                if (armorAssaultToPoint_isAttackMove) {
                                    commander.AttackMoveToPosition(armorAssaultToPoint_TargetPoint.position);
                                }
                                else {
                                    commander.MoveToPosition(armorAssaultToPoint_TargetPoint.position);
                                }
                            }
                        }
                    }
                }
                break;
            case CampaignEventType.InfantryGarrisonToBuilding:
                // Null summon points are skipped, so a unit type at the same index goes unused.
                if (infantryGarrison_UnitTypes_SummonPoints != null && infantryGarrison_UnitTypes_SummonPoints.Length > 0) {
                    for (int i = 0; i < infantryGarrison_UnitTypes_SummonPoints.Length; ++i) {
                        if (infantryGarrison_UnitTypes_SummonPoints[i] != null) {
                            tempUnitType = infantryGarrison_UnitTypes[i];
                            infantryGarrison_Team.Add(cm.createUnitAtPoint(playerId, tempUnitType,
                                true, false, infantryGarrison_UnitTypes_SummonPoints[i].position, infantryGarrison_UnitTypes_SummonPoints[i].rotation, Vector3.zero));
                        }
                    }
                }

                //find a building
                Firebase fb = tm.pickNearestBuildingForGarrison(infantryGarrison_Team[0].transform.position, 50);
                // Searches within 50 units of the first team member for a building. Every unit in
                // the team, including units from earlier runs, is then assigned to it.
                if (fb) {
                    for (int i = 0; i < infantryGarrison_Team.Count; ++i) {
                        Infantry it = infantryGarrison_Team[i].GetComponent<Infantry>();
                        it.currentFirebase = fb.transform;
                        fb.garrison(it);
                    }
                }
                break;
            case CampaignEventType.ChangeUnitPlayerId:
                // Uses the playerManager resolved in openEvent and grants the resource once per
                // run, even if no unit changes hands.
                playerManager.addResource(changeUnitPlayerId_AddResource);
                for (int i = 0; i < changeUnitPlayerId_Units.Length; ++i) {
                    // Destroyed or dead units are skipped; the rest are activated before their
                    // owner changes.
                    if (changeUnitPlayerId_Units[i] && !changeUnitPlayerId_Units[i].isDead) {
                        changeUnitPlayerId_Units[i].activeUnit();
                        changeUnitPlayerId_Units[i].changePlayerId(playerId);                        
                        // Handed-over buildings are marked pre-built and complete. Any linked
                        // resource point and refinery are then pointed at the new owner.
                        if (changeUnitPlayerId_Units[i].isBuilding) {
                            changeUnitPlayerId_Units[i].isPreBuilded = true;
                            changeUnitPlayerId_Units[i].isCompleted = true;
                            Building bd = changeUnitPlayerId_Units[i].GetComponent<Building>();
                            bd.setBuildCompleted(true);
                            if (bd.resourcePoint != null) {
                                ResourcePoint rp = bd.resourcePoint.GetComponent<ResourcePoint>();
                                if (rp) {
                                    rp.hasBuilding = true;
                                    rp.playerId = playerId;
                                }
                            }
                            Refinery re = changeUnitPlayerId_Units[i].GetComponent<Refinery>();
                            if (re) {
                                re.setPlayerManager();
                            }
                        }
                        // Recolors the unit to the new owner's color and applies the optional
                        // invulnerability.
                        changeUnitPlayerId_Units[i].changeCamoflage(playerManager.color);
                        changeUnitPlayerId_Units[i].canBeDamaged = !changeUnitPlayerId_CanNotDamage;
                    }
                }
                break;            
        }
    }

    /// <summary>
    /// Called from FixedUpdate every 100 fixed steps. Only armor teams that do not belong to the
    /// current player have their orders refreshed.
    /// </summary>
    void checkEvent() {
        switch (type) {
            case CampaignEventType.ArmorAssaultToPoint:
                if (playerId != playerSet.getCurrentPlayerId()) {
                    if (armorAssaultToPoint_TargetPoints != null && armorAssaultToPoint_TargetPoints.Length == armorAssaultToPoint_SummonPoints.Length) {
                        for (int i = 0; i < armorAssaultToPoint_Team.Count; ++i) {
                            if (armorAssaultToPoint_Team[i] != null) {
                                commander = armorAssaultToPoint_Team[i].GetComponent<Commander>();
                                if (commander) {
                                    Vector3 targetPos;
                                    // In this loop the shared target wins over per-point targets,
                                    // and team index i is wrapped onto the target array with a
                                    // modulo. Example: 5 units and 2 targets send units 0, 2 and 4
                                    // to target 0.
                                    if(armorAssaultToPoint_TargetPoint != null) {
                                        targetPos = armorAssaultToPoint_TargetPoint.position;
                                    }
                                    else {
                                        targetPos = armorAssaultToPoint_TargetPoints[i % armorAssaultToPoint_TargetPoints.Length].position;
                                    }
                                    if (armorAssaultToPoint_isAttackMove) {
                                        commander.AttackMoveToPosition(targetPos);
                                    }
                                    else {
                                        commander.MoveToPosition(targetPos);
                                    }
                                }
                            }
                        }
                    }
                    else if (armorAssaultToPoint_TargetPoint != null) {
                        // Without matching per-point targets, the whole team is ordered at once
                        // through GroupControl.
                        if (armorAssaultToPoint_isAttackMove) {
                            GroupControl.gc.AttackMoveOrder(armorAssaultToPoint_Team, armorAssaultToPoint_TargetPoint.position);
                        }
                        else {
                            GroupControl.gc.MoveOrder(armorAssaultToPoint_Team, armorAssaultToPoint_TargetPoint.position);
                        }
                    }
                }
                break;
            case CampaignEventType.InfantryGarrisonToBuilding:
                break;
        }
    }

    /// <summary>
    /// Leaves count and the timers as they are, so a later openEvent resumes with the runs that
    /// remain.
    /// </summary>
    public void stopEvent() {
        isActived = false;
    }


}
