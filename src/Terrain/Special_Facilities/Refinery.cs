/*
 * Runs a resource building. While its Building is complete and work is on, every 100th physics
 * step it pays resourceAmount to the owner's manager. It also shows the local player a +amount
 * text and gives a heal buff to units that tm.detectUnitsNoBuildingForHealing finds around it.
 * Owner, team and manager come from UnitStatusControl at Start. The linked ContainerSystem
 * switches work and the door.
 */
using System.Collections.Generic;
using UnityEngine;

public class Refinery : MonoBehaviour {
    public string playerId;
    public string teamId;
    private UnitStatusControl unit;
    private Building building;
    private FloatingText floatingText;

    private PlayerSet playerSet;

    public PlayerManager playerManager;

    public Transform targetPoint;

    public ContainerSystem containerSystem;

    private ToolManager tm;

    private bool inWorking;

    private int resourceAmount = Config.HOME_RESOURCE_AMOUNT;

    /// <summary>
    /// Counts physics steps. Starting at 1, it reaches 100 after 99 calls and pays on the next, so
    /// it pays once per 100 steps (2 s at a 0.02 s fixed step).
    /// </summary>
    private int frame = 1;

    private List<UnitStatusControl> unitList=new List<UnitStatusControl>();

    private float repairTime = Config.TOWER_REPAIR_TIME;

    private float towerRepairRange = Config.TOWER_SCAN_RANGE;

    void Awake()
    {
        tm = GameTool.getToolManager();
        if (Option.runVR)
        {
            // Example: an amount of 25 with a factor of 0.5 gives 12.5, which rounds up to 13.
            resourceAmount = Mathf.CeilToInt(resourceAmount * Config.VR_RESOURCE_FACTOR);
        }
    }
    void Start () {
        unit = GetComponent<UnitStatusControl>();
        building = GetComponent<Building>();
        playerSet = GameTool.getPlayerSet();
        setPlayerManager();
        createFloatingText();
    }
	
	void FixedUpdate () {
		if(building.buildCompleted&& inWorking)
        {
            if (frame < 100)
            {
                frame = frame + 1;
            }
            else
            {
                frame = 1;
                if (playerManager != null)
                {
                    playerManager.addResource(resourceAmount);
                    // Only the local player sees the gain text.
                    if (playerManager.playerId == playerSet.currentPlayerId && floatingText)
                    {
                        floatingText.open("+" + resourceAmount.ToString(), Color.green, 0.48f, 30f,null);
                    }
                }
                unitList = tm.detectUnitsNoBuildingForHealing(tm.getGroundHitPoint(transform.position), towerRepairRange, teamId);
                for (int i = 0; i < unitList.Count; i++)
                {
                    // Each listed unit gets a buff lasting repairTime, applied again at every
                    // payout.
                    unitList[i].addHealBuff(repairTime);
                }
            }
        }

	}

    public void setPlayerManager()
    {
        // Needs unit from Start's GetComponent, so it runs after that.
        playerManager = unit.getPlayerManagerOfUnit();
        playerId = unit.playerId;
        teamId = unit.teamId;
    }

    private void createFloatingText()
    {
        // Spawns at the health bar position of a SelectedUI child, so the object needs one.
        GameObject temp = (GameObject)Instantiate(Resources.Load(Config.FLOATINGTEXT_FOR_TOWER_PATH), transform.GetComponentInChildren<SelectedUI>().getHPBarPos(), Quaternion.identity);
        floatingText = temp.GetComponent<FloatingText>();
    }

    public void removeFloatingText()
    {
        if(floatingText)
        {
            floatingText.close();
        }
    }

    public void openDoor()
    {
        building.openDoor(true);
    }

    public void closeDoor()
    {
        building.openDoor(false);
    }

    public void startWork()
    {
        inWorking = true;
    }

    public void stopWork()
    {
        inWorking = false;
    }

    public void setContainerSystem(ContainerSystem input)
    {
        // Keeps the first system given; later calls are ignored.
        if(containerSystem==null)
        {
            containerSystem = input;
        }
    }

    public void containerStartWork()
    {
        if(containerSystem)
        {
            // The system takes this refinery and starts moving its first container at once.
            containerSystem.setRefinery(this);
        }
    }

    public void containerStopWork()
    {
        if (containerSystem)
        {
            containerSystem.refineryOff();
        }
    }
}
