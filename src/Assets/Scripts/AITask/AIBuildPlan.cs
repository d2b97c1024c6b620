using System.Collections.Generic;
using UnityEngine;

// On each player manager: a computer player's plan, run by its build task, its train task,
// its corps (the companies that attack) and its air support talents
public class AIBuildPlan : MonoBehaviour
{
    public BaseSet homeBase;            //the player's base and its AI build points
    public AIPlan plan;            //the train and talent plan picked for the faction
    private int[] buildPlan;            //the base buildings in order: resource center, barracks, factory, T2, airfield, T3

    private float buildTime = 60f;            //time a worker has to start a building
    private PlayerManager playerManager;
    private AIBuildTask buildTask;
    private AITrainTask trainTask;
    private CorpsAI corpsAI;
    private ShortCastAI shortCastAI;
    private ToolManager tm;
    private int workerType;
    private int trainIndex;
    private int talentIndex;
    private int frame = 1;
    private float gameTime;
    private bool started;

    public void startAI(int faction, bool isMission)
    {
        if (isMission) return;            //a mission's own tasks command the computer's units

        playerManager = GetComponent<PlayerManager>();
        shortCastAI = GetComponent<ShortCastAI>();
        tm = GameTool.getToolManager();
        plan = GameTool.getManagerTransform().GetComponent<AIPlanSetting>().pickPlan(faction);

        if (faction == 1)
        {
            workerType = 2;
            buildPlan = new int[] { 221, 223, 224, 225, 226, 227 };
        }
        else if (faction == 2)
        {
            workerType = 1;
            buildPlan = new int[] { 201, 203, 204, 205, 208, 206 };
        }
        else
        {
            workerType = 3;
            buildPlan = new int[] { 211, 213, 214, 215, 216, 217 };
        }

        buildTask = new GameObject("AIBuildTask").AddComponent<AIBuildTask>();            //the tasks find their player manager as their parent
        buildTask.transform.parent = transform;
        trainTask = new GameObject("AITrainTask").AddComponent<AITrainTask>();
        trainTask.transform.parent = transform;

        corpsAI = gameObject.AddComponent<CorpsAI>();
        corpsAI.setPlayer(playerManager, homeBase);
        started = true;
    }

    void FixedUpdate()
    {
        if (!started) return;

        gameTime += Time.fixedDeltaTime;
        if (frame < Config.AI_BUILD_FRAME_COUNT)
        {
            frame++;
            return;
        }
        frame = 1;

        if (!build()) train();            //training waits while the plan saves up for a building
        useTalent();
    }

    private bool build()            //the first building of the plan the player does not have yet; true if the funds lack for it
    {
        if (buildTask.started && buildTask.step != AIBuildTaskStep.End) return false;            //the last task still runs

        List<GameObject> workers = tm.getAllConstructors(playerManager.playerId);
        if (workers.Count == 0) return false;

        for (int i = 0; i < buildPlan.Length; i++)
        {
            if ((i >= 3 && gameTime < Config.AI_T2_BUILDING_TIME) || (i >= 5 && gameTime < Config.AI_T3_BUILDING_TIME)) return false;            //T2 and T3 wait their time

            if (tm.pickBuildingList(playerManager.playerId, buildPlan[i], false, "NFBuilding").Count == 0)
            {
                buildTask.worker = workers[0];
                buildTask.StartTask(UnitData.ud.getUnitData(buildPlan[i]).price, workerType, buildTime, homeBase, buildPlan[i]);
                return buildTask.step == AIBuildTaskStep.End && buildTask.result == AIBuildTaskResult.FailNotEnoughFunds;
            }
        }
        return false;
    }

    private void train()            //a worker if there is none, else the next unit of the train plan
    {
        if (tm.getAllConstructors(playerManager.playerId).Count == 0)
        {
            trainUnit(workerType);
            return;
        }
        if (plan.trainPlan.Length == 0) return;

        int unitType = plan.trainPlan[trainIndex];
        if ((!plan.useBomber && GameTool.isBomberUnit(unitType)) || trainUnit(unitType)
            || trainTask.result == AITrainTaskResult.FailNotHaveFactory || trainTask.result == AITrainTaskResult.FailNotEnoughSlot)
        {
            trainIndex = (trainIndex + 1) % plan.trainPlan.Length;            //trained, or not possible now: go on with the plan
        }
    }

    private bool trainUnit(int unitType)
    {
        return trainTask.TrainUnit(findFactory(unitType), UnitData.ud.getUnitData(unitType).price, unitType);
    }

    private TrainUnit findFactory(int unitType)            //a completed building of the player that offers this unit, an idle one first
    {
        TrainUnit busy = null;
        GameObject[] gos = GameObject.FindGameObjectsWithTag("NFBuilding");
        for (int i = 0; i < gos.Length; i++)
        {
            UnitStatusControl unit = gos[i].GetComponent<UnitStatusControl>();
            TrainUnit factory = gos[i].GetComponent<TrainUnit>();
            if (!factory || !unit || unit.playerId != playerManager.playerId || !unit.isCompleted || unit.isDead) continue;

            for (int j = 0; j < unit.unitAbilityList.Count; j++)
            {
                UnitAbilityDataSet ability = UnitData.ud.getUnitAbilityData(unit.unitAbilityList[j]);
                if (ability.type == 2 && ability.index == unitType && hasRequirement(ability.requirement))
                {
                    if (!factory.inTraining) return factory;
                    busy = factory;
                }
            }
        }
        return busy;
    }

    private bool hasRequirement(int requirement)            //the tech building the unit needs, as the unit buttons check it
    {
        if (requirement == 1) return tm.hasT1Building(playerManager.playerId);
        if (requirement == 2) return tm.hasT2Building(playerManager.playerId);
        if (requirement == 3) return tm.hasT3Building(playerManager.playerId);
        return true;
    }

    private void useTalent()            //the next talent of the talent plan, if its air support is ready
    {
        if (!shortCastAI || shortCastAI.activeButtonNum == 0) return;

        TalentDataSet talent = UnitData.ud.getTalentData(plan.getTalentPlan(talentIndex));
        talentIndex = (talentIndex + 1) % plan.talentPlan.Length;
        if (talent.type != 2) return;            //not an air support: nothing to call
        int num = shortCastAI.getAirSupportButtonNum(talent.airSupportType);
        if (num < 0) return;

        Vector3 front = corpsAI.getFront();
        if (talent.airSupportType == 121 || talent.airSupportType == 122)            //promotion and repair help the player's own units
        {
            shortCastAI.clickButton(num, front);
            return;
        }
        List<UnitStatusControl> enemies = tm.getEnemyUnitsInArea(front, Config.AI_DETECT_ENEMY_RANGE, playerManager.playerId, false);
        if (enemies.Count > 0)
        {
            shortCastAI.clickButton(num, enemies[0].transform.position);
        }
    }
}
