/*
 * Flies a transporter from a start point at plane height across the landing point, and spawns
 * trained units at a summon point. Start computes the flight's start and end positions once.
 * applyTask launches the transporter and starts a countdown that FixedUpdate runs down before
 * resetting the transporter. FixedUpdate also keeps the direction arrow in step with
 * TrainUnit.inTraining. makeUnit spawns a unit and hands it to its vehicle or helicopter
 * commander.
 */
using UnityEngine;

using UnityEngine.AI;

public class Airport : MonoBehaviour
{
    public float transportTime = 12f;
    public float landingTime = 6f;
 
    public Transporter transporter;

    //for factory
    public string unitPath;
    public string unitPlayerId;
    public int unitType;


    private TrainUnit trainUnit;
    

    private UnitStatusControl factory;
    private Vector3 factoryStartPos;
    private Vector3 factoryEndPos;
    public Transform summonPoint;
    public Transform moveOutPoint;
    private string prefabPathStr = Config.PREFAB_PATH_UNIT;
    public Transform startPoint;
    public Transform landPoint;

    private UnitPrefabManager unitPrefabManager;

    private float transportTimer = 0;
    public bool inTransport = false;

    private int connectType;

    public DirectionArrow arrow;

    // Start is called before the first frame update
    void Start()
    {
        factoryStartPos = startPoint.position;
        // The transporter flies at the fixed plane height instead of the start point's own height.
        factoryStartPos.y = Config.PLANE_HEIGHT;
        
        Vector3 p = landPoint.position - startPoint.position;
        p.y = 0;
        // Extends the flight to 2.5 times the horizontal start-to-land offset. For example, start
        // (0,0,0) and land (4,0,2) give p = (4,0,2), so the end is start + (10,0,5), still at
        // plane height because p.y was zeroed.
        factoryEndPos = factoryStartPos + 2.5f * p;
        factory = GetComponent<UnitStatusControl>();
        trainUnit = GetComponent<TrainUnit>();
        unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
    }

    void FixedUpdate()
    {
        // When connectType is 2, FixedUpdate skips both the transport countdown and the arrow
        // sync.
        if(connectType == 2)
        {
            return;
        }
        if (inTransport)
        {
            if (transportTimer > 0)
            {
                // The timer drops by one fixed step each call. With transportTime 12, the
                // transporter is reset after about 12 seconds of fixed steps.
                transportTimer -= Time.fixedDeltaTime;
            }
            else
            {
                transporter.resetTransporter();
                inTransport = false;
            }
        }
        if (trainUnit && arrow)
        {
            if (trainUnit.inTraining)
            {
                // Open or close the arrow only when its state differs from training, so open is
                // not called every step.
                if (!arrow.isActived())
                {
                    openArrow(true);
                }
            }
            else
            {
                if (arrow.isActived())
                {
                    openArrow(false);
                }
            }
        }
    }

    //airport functions
    public void applyTask()
    {
        if (transporter)
        {
            // Uses positions computed in Start, so applyTask must not run before Start.
            transporter.applyTransporterTask(factoryStartPos, factoryEndPos);
            inTransport = true;
            transportTimer = transportTime;
        }
    }
    public void reset(){
        if (transporter)
        {
            transporter.cancelTask();
        }
    }


    //for factory
    public void makeUnit(int unitTypeInput,string playerIdInput)
    {
        unitType = unitTypeInput;
        unitPlayerId = playerIdInput;
        if (unitPrefabManager == null)
        {
            // Fetches the manager here as well, in case makeUnit runs before Start has set it.
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }
        UnitDataSet uds = UnitData.ud.getUnitData(unitType);
        unitPath = uds.prefabId;
        
        Transform newUnit;
        Quaternion initQua = transform.rotation;
        // The unit spawns with the airport's rotation plus 90 degrees about the y axis.
        var tempQua = initQua.eulerAngles + new Vector3(0, 90, 0);
        newUnit = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), summonPoint.position, Quaternion.Euler(tempQua));
        newUnit.GetComponent<UnitStatusControl>().setUnitInfo(unitPlayerId, unitType, uds.life,uds.armorType);

        UnitStatusControl unitSC = newUnit.GetComponent<UnitStatusControl>();
     
        
        trainUnit.lastTrainedUnit = newUnit.gameObject;
        VehicleCommander vc = unitSC.GetComponent<VehicleCommander>();
        // Vehicles drive out through factoryMove. Helicopters are activated and then attack-move
        // to the relay point. A unit with neither commander is only spawned.
        if (vc)
        {
            vc.factoryMove(trainUnit);
        }
        else
        {
            HelicopterCommander hc = unitSC.GetComponent<HelicopterCommander>();
            if (hc)
            {
                unitSC.activeUnit();
                hc.AttackMoveToPosition(trainUnit.relayPoint.position);
            }
        }
        
    }
    public void openArrow(bool input)
    {
        arrow.open(input);
    }
}
