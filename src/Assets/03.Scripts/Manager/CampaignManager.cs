/*
 * Spawns units for a campaign mission and records its outcome. Awake caches the player set, prefab
 * manager and tool manager. When isActived is set, it also pushes playerColors onto players "1",
 * "2" and so on. createUnitAtPoint snaps the point to the ground and lets createUnit pick the
 * owning PlayerManager and prefab. It then activates the unit if asked and charges its population
 * to that player. MissionAccomplished and MissionFailed share the isFinished flag, so whichever is
 * called first reports the result to PlayerSet and later calls do nothing.
 */
using UnityEngine;

public class CampaignManager : MonoBehaviour
{
    public TaskManager taskManager;
    public bool isActived;
    public int[] playerColors;

    private UnitDataSet data;
    private string loadString;

    private PlayerManager playerManager;
    private PlayerSet playerSet;
    private UnitPrefabManager unitPrefabManager;
    private Transform unit;
    private UnitStatusControl unitStatus;

    private bool isFinished;

    private ToolManager tm;

    Transform missionInfoPanel;
    Transform missionTipPanel;

    void Awake()
    {
        playerSet = GameTool.getPlayerSet();
        unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();

        taskManager = GetComponentInChildren<TaskManager>();

        tm = GameTool.getToolManager();
        if (isActived)
        {
            // Index i maps to player id i + 1: playerColors {3, 5} gives player "1" color 3 and
            // player "2" color 5.
            for (int i = 0; i < playerColors.Length; i++)
            {
                playerSet.getPlayerManager((i + 1).ToString()).color = playerColors[i];
            }
        }
    }

    private void Start()
    {
        GameObject h = GameObject.Find("MissionInfoPanel");
        if (h)
        {
            this.missionInfoPanel = h.transform;
        }

        h = GameObject.Find("MissionTipPanel");
        if (h)
        {
            this.missionTipPanel = h.transform;
        }
    }

    public UnitStatusControl createUnitAtPoint(string playerId, int unitId, bool activeUnit, bool levelUp, Vector3 pos, Quaternion rotation, Vector3 facePoint)
    {
        // The requested point is replaced by the ground hit point from the tool manager before the
        // unit is spawned.
        pos = tm.getGroundHitPoint(pos);
        unit = createUnit(playerId, unitId, pos, rotation);

        unitStatus = unit.GetComponent<UnitStatusControl>();

        if (activeUnit)
        {
            unitStatus.activeUnit();

            if (levelUp)
            {
                unitStatus.directLevelUp(false);
            }

            // Only an activated unit gets its jets; a carrier spawned inactive is left without
            // them.
            JetCarrier jetCarrier = unit.transform.GetComponent<JetCarrier>();
            if (jetCarrier)
            {
                jetCarrier.addJets();
            }
        }

        // playerManager here is the one createUnit just set from playerId, so the population is
        // charged to the unit's owner; this line must stay after the createUnit call.
        playerManager.addPop(UnitData.ud.getUnitData(unit.GetComponent<UnitStatusControl>().unitType).pop);

        // A facePoint of Vector3.zero means the given rotation is kept.
        if (facePoint != Vector3.zero)
        {
            unit.LookAt(facePoint);
        }

        return unitStatus;
    }

    private Transform createUnit(string playerId, int unitId, Vector3 position, Quaternion rotation)
    {
        // playerSet and unitPrefabManager are looked up again whenever playerSet is still unset.
        if (playerSet == null)
        {
            playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }

        // Sets the shared playerManager and data fields; every call overwrites them, along with
        // loadString and unit.
        playerManager = playerSet.getPlayerManager(playerId);
        data = UnitData.ud.getUnitData(unitId);

        // Buildings are loaded by data.path and all other units by data.prefabId; the chosen key
        // is passed to UnitPrefabManager.
        if (GameTool.isBuilding(unitId))
        {
            loadString = data.path;
        }
        else
        {
            loadString = data.prefabId;
        }

        unit = Instantiate(unitPrefabManager.getUnitPrefab(loadString), position, rotation);
        unit.GetComponent<UnitStatusControl>().setUnitInfo(playerManager.playerId, data.unitType, data.life, data.armorType);

        return unit;
    }

    public void setupTask()
    {
        taskManager.setupTask();
    }

    public void MissionAccomplished()
    {
        // isFinished makes the result one-shot: once either outcome is reported, both methods
        // return without doing anything.
        if (!isFinished)
        {
            isFinished = true;

            if (playerSet)
            {
                playerSet.playerCampaignFinished(true);
            }
        }
    }

    public void MissionFailed()
    {
        if (!isFinished)
        {
            isFinished = true;

            if (playerSet)
            {
                playerSet.playerCampaignFinished(false);
            }
        }
    }
}
