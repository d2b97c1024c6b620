/*
 * Runs one AI construction job from its start to a final result. A caller assigns worker and then
 * calls StartTask, which checks funds and the worker, picks a land resource point, a harbor
 * resource point or an ordinary build point from baseSet, and issues build commands through the
 * worker's Build component. While step is Start, FixedUpdate polls every fixed step: it counts
 * down the time limit and watches either the resource point or the placed preview to settle on
 * Success, FailCapturedByOthers or FailForTimeOut. CancelTask can end the job at any step. Callers
 * read step and result, and step End marks result as final.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIBuildTask : MonoBehaviour
{
    public string playerId;            //控制單位的玩家ID
    public PlayerManager playerManager;            //玩家物件

    public AIBuildTaskResult result;            //任務結果
    public AIBuildTaskStep step;            //任務狀態
    /// <summary>
    /// StartTask copies this in and compares it with playerManager.currentResource; nothing in this
    /// class subtracts it.
    /// </summary>
    public int requireFund;            //需求的經費數量
    public int requireUnitType;            //需求的單位數量
    public BaseSet baseSet;            //軍營Prefab
    public int buildingType;            //要生產的單位種類
    public bool started;            //是否已經開始

    public GameObject worker;            //執行任務的單位
    /// <summary>
    /// Seconds left before the job fails. StartTask loads it from maxTime and FixedUpdate lowers it
    /// by Time.fixedDeltaTime while step is Start; for example, maxTime 30 with a 0.02 s fixed step
    /// allows 1500 polls.
    /// </summary>
    private float startTimer;            //任務建立中的計時器
    /// <summary>
    /// Set only for land or harbor resource buildings. FixedUpdate reads hasBuilding and building
    /// on it, so it must be set whenever GameTool.isResourceBuilding is true for buildingType.
    /// </summary>
    private ResourcePoint resourcePoint;            //軍事建築用的資源位置
    private Transform buildPoint;            //其他建築用的建造地板
    private bool isBuildStart;          //建築物是否已經開始建造

    private PlayerSet playerSet;
    private List<string> alliancePlayers;                  // 盟友ID 陣列
    private List<string> enemyPlayers;                     // 敵人ID 陣列

    /// <summary>
    /// Set only by the Transform overload of AIBuild. FixedUpdate treats it becoming null as the
    /// sign that building has begun, and in Unity a destroyed object also compares equal to null.
    /// </summary>
    private Preview currentPreview;            //目前選擇的建築預投影
    private Build currentBuild;            //目前選擇的建築指令腳本
    private ToolManager tm;

    private void Awake()
    {
        tm = GameTool.getToolManager();
    }

    // Use this for initialization
    void Start()
    {
        // The task object must be a child of an object holding PlayerManager and must sit under a
        // root holding PlayerSet. playerId is copied once here, so later changes to the manager's
        // ID are not seen.
        playerManager = transform.parent.GetComponent<PlayerManager>();
        playerSet = transform.root.GetComponent<PlayerSet>();
        playerId = playerManager.playerId;
        // Idle state; FixedUpdate does nothing until StartTask moves step to Start.
        step = AIBuildTaskStep.Wait;
    }

    void FixedUpdate()
    {
        if (step == AIBuildTaskStep.Start)
        {
            // Only this countdown or CancelTask can end a job whose building never appears.
            if (startTimer > 0)            //如果在指定時間內
            {
                startTimer -= Time.fixedDeltaTime;            //持續執行

                // Resource buildings sit on a ResourcePoint, so completion is judged by who
                // occupies that point rather than by the preview.
                if (GameTool.isResourceBuilding(buildingType))            //如果是軍事建築
                {
                    //確認是否開始建造
                    isBuildStart = resourcePoint.hasBuilding;

                    if (!isBuildStart)            //如果還沒開始建造
                    {
                        return;            //退出動作
                    }

                    // Another player's building may take the point first; comparing the occupant's
                    // owner with playerId separates Success from FailCapturedByOthers.
                    if (resourcePoint.building.GetComponent<UnitStatusControl>().playerId == playerId)            //如果建築物是自己建造的
                    {
                        step = AIBuildTaskStep.End;
                        result = AIBuildTaskResult.Success;            //任務完成
                    }
                    else            //如果建築物不是自己建造的，代表建築物被其他玩家占領了
                    {
                        step = AIBuildTaskStep.End;
                        result = AIBuildTaskResult.FailCapturedByOthers;            //任務失敗，被其他玩家占領
                    }
                }
                else            //如果是其他建築
                {
                    isBuildStart = currentPreview == null;            //Build.StartBuild destroys the preview once the building is placed
                    if (!isBuildStart)            //如果還沒開始建造
                    {
                        return;            //退出動作
                    }

                    // currentBuild was set in the same AIBuild call that set currentPreview. A
                    // null here, which includes a destroyed Build component, ends the job as
                    // FailCapturedByOthers.
                    if (currentBuild != null)            //如果已經開始建造
                    {
                        step = AIBuildTaskStep.End;
                        result = AIBuildTaskResult.Success;            //任務完成
                    }
                    else            //如果建築物不是自己建造的，代表建築物被其他玩家占領了
                    {
                        step = AIBuildTaskStep.End;
                        result = AIBuildTaskResult.FailCapturedByOthers;            //任務失敗，被其他玩家占領
                    }
                }
            }
            else            //如果超過允許時間
            {
                // Reached on the first poll where startTimer is already zero or below, so a
                // maxTime of 0 or less fails on the very first poll.
                step = AIBuildTaskStep.End;
                result = AIBuildTaskResult.FailForTimeOut;            //任務失敗，超過允許時間
            }
        }
    }

    /// <summary>
    /// Checks run in a fixed order, funds first and worker second, and the first failure sets step
    /// End with its result and returns. Step becomes Start before the site search, so a failed
    /// search overwrites it with End again. Example: currentResource 80 with requireFund 100 gives
    /// FailNotEnoughFunds before worker is looked at.
    /// </summary>
    public void StartTask(int requireFund, int requireUnitType, float maxTime, BaseSet buildingBaseSet, int buildingType)
    {
        started = true;            //已經開始
        step = AIBuildTaskStep.Wait;
        this.requireFund = requireFund;            //所需的經驗值
        this.requireUnitType = requireUnitType;            //所需的單位種類
        startTimer = maxTime;
        baseSet = buildingBaseSet;            //軍營物件
        this.buildingType = buildingType;            //新增建築物的種類

        if (playerManager.currentResource < requireFund)            //如果經驗值不足
        {
            step = AIBuildTaskStep.End;
            result = AIBuildTaskResult.FailNotEnoughFunds;            //任務失敗，無法建造
            return;            //退出方法
        }

        if (worker == null)            //如果單位不存在
        {
            step = AIBuildTaskStep.End;
            result = AIBuildTaskResult.FailWokerLost;            //任務失敗，無法建造
            return;            //退出方法
        }

        step = AIBuildTaskStep.Start;            //改變狀態

        // Land and harbor resource buildings both take a ResourcePoint from baseSet; every other
        // type takes a Transform build point chosen by faction and type.
        if (GameTool.isLandResourceBuilding(buildingType))            //如果是建造陸上資源建築
        {
            resourcePoint = baseSet.chooseAvaiableLandResourcePoint();

            if (resourcePoint == null)            //如果沒有空間可以建造
            {
                step = AIBuildTaskStep.End;
                result = AIBuildTaskResult.FailNotEnoughSpace;            //任務失敗，無法建造
                return;            //退出方法
            }

            AIBuild(worker, buildingType, resourcePoint);            //建造資源建築
        }
        else if (GameTool.isHarborResourceBuilding(buildingType))            //如果是建造港口資源建築
        {
            resourcePoint = baseSet.chooseAvaiableHarborResourcePoint();

            if (resourcePoint == null)            //如果沒有空間可以建造
            {
                step = AIBuildTaskStep.End;
                result = AIBuildTaskResult.FailNotEnoughSpace;            //任務失敗，無法建造
                return;            //退出方法
            }

            AIBuild(worker, buildingType, resourcePoint);            //建造資源建築
        }
        else            //如果是其他建築
        {
            buildPoint = baseSet.chooseAvaiableBuildPoint(playerManager.faction, buildingType);            //找尋適當的地方建造
            
            if (buildPoint == null)            //如果沒有空間可以建造
            {
                step = AIBuildTaskStep.End;
                result = AIBuildTaskResult.FailNotEnoughSpace;            //任務失敗，無法建造
                return;            //退出方法
            }

            AIBuild(worker, buildingType, buildPoint);            //建造建築
        }
    }

    /// <summary>
    /// Ends the job with FailCancel from any step. Only in Start does it first call RemoveBuild on
    /// the worker's Build component, which needs worker to still exist. Calling it on a finished
    /// job replaces an earlier result, such as Success, with FailCancel.
    /// </summary>
    public void CancelTask()
    {
        if (step == AIBuildTaskStep.Wait)
        {
            step = AIBuildTaskStep.End;
            result = AIBuildTaskResult.FailCancel;
        }
        else if (step == AIBuildTaskStep.Start)
        {
            worker.GetComponent<Build>().RemoveBuild();            //移除建築物
            step = AIBuildTaskStep.End;
            result = AIBuildTaskResult.FailCancel;
        }
        else
        {
            step = AIBuildTaskStep.End;
            result = AIBuildTaskResult.FailCancel;
        }
    }

    /// <summary>
    /// Resource-point overload. It opens the build menu for buildingType and then, only for
    /// resource buildings, hands the point to Build.resourcePoint and places a preview on the
    /// ground point under it. It does not record currentPreview or currentBuild, because
    /// FixedUpdate tracks these jobs through resourcePoint.
    /// </summary>
    private void AIBuild(GameObject worker, int buildingType, ResourcePoint platform)            //AI單位在指定地點建造建築物
    {
        UnitDataSet uds = UnitData.ud.getUnitData(buildingType);            //取得單位資料
        Build build = worker.GetComponent<Build>();            //取得單位建造腳本
        build.ClickBuild(buildingType);            //顯示建造建築物選單
        if (GameTool.isResourceBuilding(buildingType))            //如果是資源建築
        {
            build.resourcePoint = platform;            //指定建造平台
            build.CreatePreview();            //建立建築預投影
            build.PlacePreview(tm.getGroundHitPoint(platform.transform.position));            //放置預投影到資源平台
        }
    }

    /// <summary>
    /// Overload for ordinary buildings. It opens the menu, creates a preview and places it at the
    /// ground point under the chosen spot, turns it to the spot's rotation, and stores both the
    /// preview and the Build component that FixedUpdate polls.
    /// </summary>
    private void AIBuild(GameObject worker, int buildingType, Transform platform)            //AI單位在指定地點建造建築物
    {
        UnitDataSet uds = UnitData.ud.getUnitData(buildingType);            //取得單位資料
        Build build = worker.GetComponent<Build>();            //取得單位建造腳本
        build.ClickBuild(buildingType);            //顯示建造建築物選單
        build.CreatePreview();            //建立建築預投影
        build.PlacePreview(tm.getGroundHitPoint(platform.position));            //放置到指定地點
        currentPreview = build.currentPreview;
        currentPreview.transform.rotation = platform.rotation;            //指定方向
        currentBuild = build;            //取得新建的建築
    }

    /// <summary>
    /// Collects tagged objects that pass optional filters, in the order FindGameObjectsWithTag
    /// returns them. unitType below 200 searches NFUnit and anything else searches NFBuilding;
    /// range above 0 keeps objects within range on the XZ plane; unitType -1 skips the type test;
    /// num above 0 stops after num matches. It returns null when no tagged object exists, but an
    /// empty list when some exist and none pass.
    /// </summary>
    private List<GameObject> pickUnits(Vector3 targetPos, float range, string id, int unitType, int num)            //取得符合條件的單位陣列(單位類型，單位狀態, 配置範圍)
    {
        targetPos.y = 0;            //將目標的高度定為0

        GameObject[] gos;            //單位陣列
        if (unitType < 200)            //如果是單位
        {
            gos = GameObject.FindGameObjectsWithTag("NFUnit");            //找尋所有NFUnit Tag的物件
        }
        else            //如果是建築
        {
            gos = GameObject.FindGameObjectsWithTag("NFBuilding");            //找尋所有NFBuilding Tag的物件
        }
        List<GameObject> list = new List<GameObject>();            //取得單位串列
        GameObject go;            //單位物件
        float dist = 0;            //單位和目標的距離
        int count = 0;            //已經選取的單位數量

        if (gos == null || gos.Length == 0) return null;            //如果找不到任何單位，退出方法

        for (int i = 0; i < gos.Length; i++)            //一個個檢查單位
        {
            go = gos[i];            //取得單位
            if (range > 0)            //如果有給予範圍
            {
                dist = Vector3.Distance(targetPos, new Vector3(go.transform.position.x, 0, go.transform.position.z));            //計算單位和目標距離
                if (dist > range) continue;            //如果距離大於半徑，不選取
            }
            // The owner test depends on this task's own playerId field. When that field is neither
            // "0" nor empty, each candidate's UnitStatusControl.playerId must equal id.
            if (playerId != "0" && playerId != string.Empty)            //如果有給予玩家ID，且不是自然地形Unit，篩選玩家
            {
                if (go.transform.GetComponent<UnitStatusControl>().playerId != id) continue;
            }
            if (unitType != -1)            //如果有給予單位類型
            {
                if (go.transform.GetComponent<UnitStatusControl>().unitType != unitType) continue;
            }

            list.Add(go);            //將符合條件的單位加入陣列
            count++;            //選取數量增加一個

            if (num > 0 && count >= num) break;            //如果有給予所需選取的單位數量，且已經達成目標，退出選取行為
        }

        return list;
    }
}

/// <summary>
/// Outcomes of a build job; every place that writes one of these also sets step to End.
/// </summary>
public enum AIBuildTaskResult            //任務結果
{
    OnGoing,            //執行中
    Success,            //成功
    FailForTimeOut,            //超過允許時間
    FailNotEnoughFunds,            //經驗值不敷
    FailNotEnoughPop,            //人口不足
    FailNotEnoughSpace,            //空間不足
    FailNotSatisfyCondition,            //條件不成立
    FailCapturedByOthers,          //建築物被其他玩家占領
    FailCancel,          //任務被取消
    FailWokerLost,       //執行單位遺失
    FailProtectionOfNewPlayer            //新手保護罩
}

/// <summary>
/// Job lifecycle: Start() sets Wait, StartTask moves the job to Start or straight to End, and every
/// outcome ends in End.
/// </summary>
public enum AIBuildTaskStep            //任務狀態
{
    Start,            //開始執行
    Wait,            //任務尚未執行
    End            //任務結束
}
