/*
 * Holds the placement data for one home base: slots for AI buildings, land and harbor resource
 * points, and three defence points. Awake gets the ToolManager, copies team and target data from
 * the scene's HomeBaseInfo chosen by this object's name, and caches the defence point children
 * before detaching the base from its parent. setupBase then sets the player and team ids, swaps in
 * the faction 2 or 3 slot arrays, and for a top base turns most slots 180 degrees.
 * chooseAvaiableBuildPoint gives out the first free slot of a requested building type, using the
 * ids and arrays setupBase left in place. The owner queries read the buildings on the two resource
 * points.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseSet : MonoBehaviour
{
    /// <summary>
    /// Land resource point of this base; its building decides the result of getOwner and
    /// getBaseSetup, and Start detaches it from its parent.
    /// </summary>
    public ResourcePoint resourcePoint;
    /// <summary>
    /// Harbor resource point, read by chooseAvaiableHarborResourcePoint and getPlayerId.
    /// </summary>
    public ResourcePoint harborPoint;
    /// <summary>
    /// If the object is named MainBase1 to MainBase4, Awake overwrites the inspector values of this
    /// field, the three towers, the camp arrays, isTopBase, playerId and teamId from the matching
    /// HomeBaseInfo.
    /// </summary>
    public Transform enemyBase;             //普通集合點
    public Transform nearTower;             //進攻方向塔台,近
    public Transform middleTower;           //進攻方向塔台,中
    public Transform farTower;              //進攻方向塔台,遠
    public MercenaryCamp[] campSmall;       //小型傭兵營地,UnitId = 106
    public MercenaryCamp[] campMedium;      //中型傭兵營地,UnitId = 107
    public MercenaryCamp[] campLarge;       //大型傭兵營地,UnitId = 108
    /// <summary>
    /// When true, setupBase adds 180 degrees of Y rotation to the barracks, factory, airfield, T2
    /// and T3 slots.
    /// </summary>
    public bool isTopBase;                  //基地是否在上方
    public Transform cameraStartPoint;      //攝影機位置
    public Transform cameraTargetPoint;     //攝影機看向的方式
    //AI基地建築
    public Transform aiRelayPoint1;         //座標0,0,0
    public Transform aiNavyRelayPoint1;     //座標0,0,0
    public Transform airSupportSummonPoint;     //座標0,0,0
    //player基地,地面陸軍建築(LandFactory)
    public Transform[] aiBarracks;          //兵營   擺放位置,4or8個
    public Transform[] aiFactory;           //戰車廠 擺放位置,4or8個
    public Transform[] aiAirField;          //機場  擺放位置,4or8個
    public Transform[] aiGuardTowerLight;   //輕型防禦塔   擺放位置,8個
    public Transform[] aiGuardTowerHeavy;   //重型防禦塔   擺放位置,8個
    public Transform aiT2;                  //T2指揮所  擺放位置,1個
    public Transform aiT3;                  //T3指揮所  擺放位置,1個
    //player基地,地面陸軍建築(LandFactory)
    public Transform[] aiBarracks_2;        //兵營   擺放位置,4or8個
    public Transform[] aiFactory_2;         //戰車廠 擺放位置,4or8個
    public Transform[] aiAirField_2;        //機場  擺放位置,4or8個
    public Transform[] aiGuardTowerLight_2; //輕型防禦塔   擺放位置,8個
    public Transform[] aiGuardTowerHeavy_2; //重型防禦塔   擺放位置,8個
    public Transform aiT2_2;                //T2指揮所  擺放位置,1個
    public Transform aiT3_2;                //T3指揮所  擺放位置,1個
    //player基地,地面陸軍建築(LandFactory)
    public Transform[] aiBarracks_3;        //兵營   擺放位置,4or8個
    public Transform[] aiFactory_3;         //戰車廠 擺放位置,4or8個
    public Transform[] aiAirField_3;        //機場  擺放位置,4or8個
    public Transform[] aiGuardTowerLight_3; //輕型防禦塔   擺放位置,8個
    public Transform[] aiGuardTowerHeavy_3; //重型防禦塔   擺放位置,8個
    public Transform aiT2_3;                //T2指揮所  擺放位置,1個
    public Transform aiT3_3;                //T3指揮所  擺放位置,1個
    /// <summary>
    /// Set first from HomeBaseInfo in Awake and then by setupBase; the building searches filter on
    /// this id and teamId.
    /// </summary>
    public string playerId = string.Empty;
    public string teamId = string.Empty;

    Vector3 temp;
    /// <summary>
    /// Cached in Awake and returned by getDefencePoint for index 0, 1 and 2.
    /// </summary>
    Transform defencePointFront,defencePointLeft,defencePointRight;

    /// <summary>
    /// Set in Awake, so chooseAvaiableBuildPoint can only run after this object has woken.
    /// </summary>
    private ToolManager tm;

    void Awake()
    {
        tm = GameTool.getToolManager();
        // Runs before setupBase, which later replaces playerId and teamId with the PlayerManager
        // values.
        readHomeBaseInfo();

        //初始化防禦點Transform,因為在還沒戰鬥前基地是在隱藏狀態下面剛好是下一個的資源點
        defencePointFront = transform.Find("DefencePointFront").transform;
        defencePointLeft = transform.Find("DefencePointLeft").transform;
        defencePointRight = transform.Find("DefencePointRight").transform;

        //將基地脫離關係,避免在Awake或Start時呼叫findResourcePoints時發生位置錯誤的問題
        transform.parent = null;
    }
    // Use this for initialization
    void Start()
    {
        //將資源點脫離關係,避免AI或玩家判定時後會被要求隱藏或顯示
        resourcePoint.transform.parent = null;
    }
    /// <summary>
    /// 基地設定好參加玩家id
    /// </summary>
    /// <param name="playerManager"></param>
    public void setupBase(PlayerManager playerManager)
    {
        // Any faction value other than 2 or 3, including 1, keeps the unsuffixed arrays as they
        // are.
        playerId = playerManager.playerId;
        teamId = playerManager.teamId;
        if (playerManager.faction == 1)
        {
            
        }
        else if (playerManager.faction == 2)
        {
            // Only references are assigned, so aiBarracks and aiBarracks_2 now point to the same
            // array and the faction 1 arrays are no longer held in these fields.
            aiBarracks = aiBarracks_2;
            aiFactory = aiFactory_2;
            aiAirField = aiAirField_2;
            aiGuardTowerLight = aiGuardTowerLight_2;
            aiGuardTowerHeavy = aiGuardTowerHeavy_2;
            aiT2 = aiT2_2;
            aiT3 = aiT3_2;
        }
        else if (playerManager.faction == 3)
        {
            aiBarracks = aiBarracks_3;
            aiFactory = aiFactory_3;
            aiAirField = aiAirField_3;
            aiGuardTowerLight = aiGuardTowerLight_3;
            aiGuardTowerHeavy = aiGuardTowerHeavy_3;
            aiT2 = aiT2_3;
            aiT3 = aiT3_3;
        }

        //將下方的矩陣旋轉180度來呈現鏡射關係
        if (isTopBase)
        {
            // Only barracks, factories, airfields, T2 and T3 are turned; the light and heavy guard
            // tower slots keep their facing.
            Quaternion currRot;
            Vector3 euler;
            for (int i = 0; i < aiBarracks.Length; i++)
            {
                currRot = aiBarracks[i].rotation;
                euler = currRot.eulerAngles;
                // Example: a slot with Y at 90 ends up at 270. Each call adds another 180, so two
                // calls on a top base bring the slots back to their first facing.
                euler += new Vector3(0,180,0);
                currRot.eulerAngles = euler;
                aiBarracks[i].rotation = currRot;
            }
            for (int i = 0; i < aiFactory.Length; i++)
            {
                currRot = aiFactory[i].rotation;
                euler = currRot.eulerAngles;
                euler += new Vector3(0, 180, 0);
                currRot.eulerAngles = euler;
                aiFactory[i].rotation = currRot;
            }

            // T2 and T3 are single transforms, so they must be assigned for a top base or this
            // read throws.
            currRot = aiT2.rotation;
            euler = currRot.eulerAngles;
            euler += new Vector3(0, 180, 0);
            currRot.eulerAngles = euler;
            aiT2.rotation = currRot;

            currRot = aiT3.rotation;
            euler = currRot.eulerAngles;
            euler += new Vector3(0, 180, 0);
            currRot.eulerAngles = euler;
            aiT3.rotation = currRot;

            for (int i = 0; i < aiAirField.Length; i++)
            {
                currRot = aiAirField[i].rotation;
                euler = currRot.eulerAngles;
                euler += new Vector3(0, 180, 0);
                currRot.eulerAngles = euler;
                aiAirField[i].rotation = currRot;
            }
        }
    }
    /// <summary>
    /// Returns the land point only while no building is on it; otherwise null, which callers must
    /// check.
    /// </summary>
    public ResourcePoint chooseAvaiableLandResourcePoint()
    {
        if (!resourcePoint.hasBuilding)
            return resourcePoint;
        return null;
    }    

    /// <summary>
    /// Same rule as the land point, applied to the harbor point.
    /// </summary>
    public ResourcePoint chooseAvaiableHarborResourcePoint()
    {
        if (!harborPoint.hasBuilding)
            return  harborPoint;
        return null;
    }
    /// <summary>
    /// 選擇可用的建築點,如果已經建造則返回null
    /// </summary>
    /// <param name="buildType"></param>
    /// <returns></returns>
    public Transform chooseAvaiableBuildPoint(int faction, int buildType)
    {
        // Walks the slot array for the requested type in index order and returns the first slot
        // where findPlayerBuildingNearPoint finds no building of that type for this player and
        // team. Unknown type codes, unknown factions and fully occupied arrays all reach the final
        // null. The arrays read here are the ones setupBase left in place, so the faction argument
        // has to match the faction passed there.
        List<UnitStatusControl> buildings = new List<UnitStatusControl>();
        List<int> findTypes = new List<int>();
        List<UnitStatusControl> barracks = new List<UnitStatusControl>();
        List<UnitStatusControl> factory = new List<UnitStatusControl>();
        List<UnitStatusControl> airField = new List<UnitStatusControl>();
        List<UnitStatusControl> towerLight = new List<UnitStatusControl>();
        List<UnitStatusControl> towerHeavy = new List<UnitStatusControl>();

        if(faction == 1)
        {
            switch (buildType)
            {
                // Faction 1 codes: 223 barracks, 224 factory, 225 T2, 227 T3, 226 airfield, 228
                // light tower, 229 heavy tower. For example, with four barracks slots and
                // buildings near slots 0 and 1, the loop returns aiBarracks[2]; if all four are
                // taken it breaks and returns null.
                case 223:
                    barracks = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    // findTypes holds only the requested type, so a building of another type near
                    // a slot does not block that slot.
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiBarracks.Length; i++)
                    {
                        buildings.Clear();
                        // A slot counts as taken when a matching building is found near its world
                        // position, so moving a slot transform changes which one is picked.
                        buildings = tm.findPlayerBuildingNearPoint(aiBarracks[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiBarracks[i];
                        }
                    }
                    break;
                case 224:
                    factory = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiFactory.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiFactory[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiFactory[i];
                        }                   
                    }
                    break;
                case 225:
                    // T2 and T3 slots come back without any occupancy check, so every call returns
                    // the same single transform.
                    return aiT2;
                case 227:
                    return aiT3;
                case 226:
                    airField = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiAirField.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiAirField[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiAirField[i];
                        }
                    }
                    break;
                case 228:
                    towerLight = tm.pickBuildingList(playerId, buildType, false, "NFFirebase");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiGuardTowerLight.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiGuardTowerLight[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiGuardTowerLight[i];
                        }
                    }
                    // Returning null here gives the same result as breaking to the end of the
                    // method.
                    return null;
                case 229:
                    towerHeavy = tm.pickBuildingList(playerId, buildType, false, "NFFirebase");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiGuardTowerHeavy.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiGuardTowerHeavy[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiGuardTowerHeavy[i];
                        }
                    }
                    return null;
            }
        }
        else if (faction == 2)
        {
            // Faction 2 codes: 203 barracks, 204 factory, 205 T2, 206 T3, 208 airfield, 209 heavy
            // tower; no light tower code is handled, so such requests get null.
            switch (buildType)
            {
                case 203:
                    barracks = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiBarracks.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiBarracks[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiBarracks[i];
                        }
                    }
                    break;
                case 204:
                    factory = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiFactory.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiFactory[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiFactory[i];
                        }
                    }
                    break;
                case 205:
                    return aiT2;
                case 206:
                    return aiT3;
                case 208:
                    airField = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiAirField.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiAirField[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiAirField[i];
                        }
                    }
                    break;
                case 209:
                    towerHeavy = tm.pickBuildingList(playerId, buildType, false, "NFFirebase");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiGuardTowerHeavy.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiGuardTowerHeavy[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiGuardTowerHeavy[i];
                        }
                    }
                    return null;
            }
        }
        else if (faction == 3)
        {
            // Faction 3 codes: 213 barracks, 217 factory, 215 T2, 214 T3, 216 airfield, 218 light
            // tower; no heavy tower code is handled, so such requests get null.
            switch (buildType)
            {
                case 213:
                    barracks = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiBarracks.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiBarracks[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiBarracks[i];
                        }
                    }
                    break;
                case 217:
                    factory = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiFactory.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiFactory[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiFactory[i];
                        }
                    }
                    break;
                case 215:
                    return aiT2;
                case 214:
                    return aiT3;
                case 216:
                    airField = tm.pickBuildingList(playerId, buildType, false, "NFBuilding");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiAirField.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiAirField[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiAirField[i];
                        }
                    }
                    break;
                case 218:
                    towerLight = tm.pickBuildingList(playerId, buildType, false, "NFFirebase");
                    findTypes.Add(buildType);
                    for (int i = 0; i < aiGuardTowerLight.Length; i++)
                    {
                        buildings.Clear();
                        buildings = tm.findPlayerBuildingNearPoint(aiGuardTowerLight[i].position, teamId, playerId, findTypes);
                        if (buildings.Count == 0)
                        {
                            return aiGuardTowerLight[i];
                        }
                    }
                    return null;
            }
        }
        // Reached for an unknown faction or code, or after a barracks, factory or airfield loop
        // finds every slot occupied.
        return null;
    }
    /// <summary>
    /// 得到基地區域的擁有者
    /// </summary>
    /// <returns></returns>
    public string getOwner()
    {
        // Stays empty when the land point has no building; otherwise the owner is the playerId on
        // the building's UnitStatusControl.
        string masterId = string.Empty;
        if (resourcePoint.hasBuilding)
        {
            masterId = resourcePoint.building.GetComponent<UnitStatusControl>().playerId;
        }
        return masterId;
    }
    /// <summary>
    /// 對應玩家id,看是否有基地已經佈置
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public bool getBaseSetup(string playerId)
    {
        // True only when the land point's building belongs to playerId and its buildCompleted flag
        // is set; a building still under construction gives false.
        if (getOwner() == playerId)
        {
            if (resourcePoint.building.GetComponent<Building>().buildCompleted)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 防禦接點的位置資訊
    /// 0:Front,1:Left,2:Right
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Transform getDefencePoint(int index)
    {
        // Any index outside 0 to 2 returns null.
        if (index == 0)
        {
            return defencePointFront;
        }
        else if (index == 1)
        {
            return defencePointLeft;
        }
        else if (index == 2)
        {
            return defencePointRight;
        }
        return null;
    }

    /// <summary>
    /// 得到海軍資源點目前擁有的玩家名字
    /// </summary>
    /// <returns></returns>
    public string getPlayerId()
    {
        // Reads the harbor point's own playerId while it has a building, not the building's
        // UnitStatusControl as getOwner does; with no building it returns an empty string.
        if (harborPoint.hasBuilding)
        {
            return harborPoint.playerId;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Matches this object's name against MainBase1 to MainBase4 and reads from the scene object
    /// named MainBaseNInfo. Any other name leaves every inspector value unchanged. GameObject.Find
    /// only sees active objects, so the info object must be active when Awake runs.
    /// </summary>
    private void readHomeBaseInfo()
    {
        HomeBaseInfo infos;
        if (transform.name == "MainBase1")
        {
            infos = GameObject.Find("MainBase1Info").transform.GetComponent<HomeBaseInfo>();
            readHomeBaseInfo(infos);
        }
        else if (transform.name == "MainBase3")
        {
            infos = GameObject.Find("MainBase3Info").transform.GetComponent<HomeBaseInfo>();
            readHomeBaseInfo(infos);
        }
        else if (transform.name == "MainBase2")
        {
            infos = GameObject.Find("MainBase2Info").transform.GetComponent<HomeBaseInfo>();
            readHomeBaseInfo(infos);
        }
        else if (transform.name == "MainBase4")
        {
            infos = GameObject.Find("MainBase4Info").transform.GetComponent<HomeBaseInfo>();
            readHomeBaseInfo(infos);
        }
    }
    private void readHomeBaseInfo(HomeBaseInfo info)
    {
        // These ids can be replaced later by setupBase.
        playerId = info.playerId;
        teamId = info.teamId;
        enemyBase = info.enemyBase;
        //進攻方向上的塔台,近,中,遠
        nearTower = info.nearTower;
        middleTower = info.middleTower;
        farTower = info.farTower;

        // The camp arrays are shared by reference with the HomeBaseInfo, not copied, so both
        // objects see the same array elements.
        campSmall = info.campSmall;
        campMedium = info.campMedium;
        campLarge = info.campLarge;

        // This must be read before setupBase runs, because setupBase uses it to decide whether to
        // turn the slots.
        isTopBase = info.isTopBase;
    }
}
