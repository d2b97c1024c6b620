/*
 * Builds a unit above the summon point, turned a quarter turn from the building, and configures it
 * from the unit data table. It then records the unit on the sibling TrainUnit and hands
 * helicopters to their factory move routine. Each physics step, the direction arrow is kept open
 * while TrainUnit reports training and closed otherwise, unless connectType is 2. makeUnit
 * re-fetches the prefab manager if Start has not run yet, but it needs Start to have cached
 * trainUnit.
 */
using UnityEngine;

public class Helipad : MonoBehaviour {
    private string prefabPathStr = Config.PREFAB_PATH_UNIT;
    public string unitPath;//单位的预制体存放路径,一般不用改
    public string unitPlayerId;//制造出的单位的playerId
    public int unitType;//制造出的单位的type
    public Transform summonPoint;//单位的出生地（预制体中），也就是空中交通工具的制造点
    private Vector3 summonOffset = new Vector3(0, 5, 0);//出生地高度偏移
    public Transform moveOutPoint;//单位的走出点（预制体中）
    public Transform startPoint;//单位的飞行初始点（预制体中）
    public Transform landPoint;//单位的降落点（预制体中）
    public float transportTime = 12;//飞机从建筑转移到目的地的时间
    public float landingTime = 6;//飞机降落时间
    private TrainUnit trainUnit;
    private UnitStatusControl factory;
    private Vector3 factoryStartPos;
    private Vector3 factoryEndPos;
    private UnitPrefabManager unitPrefabManager;
    public bool inTransport = false;
    private float transportTimer;
    private int connectType;
    public DirectionArrow arrow;

    private void Start() {
        trainUnit = GetComponent<TrainUnit>();
        unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
    }

    private void FixedUpdate() {
        if (connectType == 2) {
            return;
        }
        if (trainUnit && arrow) {
            if (trainUnit.inTraining) {
                // The arrow is toggled only when its state differs from the training flag, so open
                // is not called on every physics step.
                if (!arrow.isActived()) {
                    openArrow(true);
                }
            } else {
                if (arrow.isActived()) {
                    openArrow(false);
                }
            }
        }
    }


    public void makeUnit(int unitTypeInput, string playerIdInput) {
        unitType = unitTypeInput;
        unitPlayerId = playerIdInput;
        if (unitPrefabManager == null) {
            unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
        }
        UnitDataSet ud = UnitData.ud.getUnitData(unitType);
        unitPath = ud.prefabId;
        Transform unitPrefab;
        Quaternion rotation = transform.rotation;
        // Yaw only is turned 90 degrees, and pitch and roll are kept; a building at yaw 30 gives
        // the unit yaw 120.
        Vector3 euler = (rotation.eulerAngles) + new Vector3(0, 90, 0);
        // summonOffset puts the spawn 5 units above summonPoint.
        unitPrefab = Instantiate(unitPrefabManager.getUnitPrefab(unitPath), summonPoint.position+
                summonOffset, Quaternion.Euler(euler));//制造单位
        unitPrefab.GetComponent<UnitStatusControl>().setUnitInfo(unitPlayerId, unitType, ud.life, ud.armor);//设置单位属性
        UnitStatusControl usc = unitPrefab.GetComponent<UnitStatusControl>();
        trainUnit.lastTrainedUnit = unitPrefab.gameObject;
        HelicopterCommander hc = usc.GetComponent<HelicopterCommander>();
        // Units without a HelicopterCommander stay where they were spawned.
        if (hc) {
            hc.factoryMove(trainUnit);
        }
    }

    public void openArrow(bool input) {
        arrow.open(input);
    }

}
