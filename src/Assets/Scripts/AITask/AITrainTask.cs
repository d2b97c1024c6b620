/*
 * Queues one unit for training on a given factory for the AI player that owns this object.
 * TrainUnit runs a chain of checks: funds, population, factory presence, a busy factory and, for
 * jets, a free jet slot. It stops at the first check that fails, records the reason in result and
 * returns false. When every check passes it adds the unit to the factory's queue and, on success,
 * points the factory's rally point at the player's first AI relay point. Nothing is polled per
 * frame, so the return value and result are the whole outcome.
 */
using System.Collections.Generic;
using UnityEngine;

public class AITrainTask : MonoBehaviour
{

    public string playerId;            //控制單位的玩家ID
    public PlayerManager playerManager;            //玩家物件

    public int requireFund;            //需求的經驗值數量
    public int requireUnitType;            //需求的單位數量
    public BaseSet baseSet;            //軍營Prefab
    public int unitType;            //生產的單位種類
    public AITrainTaskResult result;            //任務結果
    public bool started;            //是否已經開始

    private float startTimer;            //任務建立中的計時器
    private TrainUnit trainUnitSupplyCenter;            //補給站訓練指令
    private TrainUnit trainUnitBarracks;            //兵營訓練指令
    private TrainUnit trainUnitFactory;            //工廠訓練指令
    private TrainUnit trainUnitCommandCenter;            //指揮中心訓練指令

    // Use this for initialization
    void Start()
    {
        // Overwrites any inspector value of playerManager and playerId with the parent's
        // PlayerManager data; TrainUnit depends on both.
        playerManager = transform.parent.GetComponent<PlayerManager>();
        playerId = playerManager.playerId;
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Returns true only when AddToTrainQueue succeeds, and started is set even when a check fails.
    /// The fund check only compares. Example: currentResource 100 with requiredFund 150 gives
    /// FailNotEnoughFunds before population or the factory are looked at, even if factory is null.
    /// </summary>
    public bool TrainUnit(TrainUnit factory, int requiredFund, int trainUnitType)            //開始訓練單位
    {
        started = true;            //任務開始

        if (playerManager.currentResource < requiredFund)            //如果經驗值不足
        {
            result = AITrainTaskResult.FailNotEnoughFunds;
            return false;
        }

        // A unit type with no data adds 0 population and so passes the population check.
        UnitDataSet uds = UnitData.ud.getUnitData(trainUnitType);
        int addPop = 0;
        if (uds != null)
        {
            addPop = uds.pop;
        }

        if (!playerManager.canAddPop(addPop))            //如果已經超過玩家可使用人口最大值
        {
            result = AITrainTaskResult.FailNotEnoughPop;
            return false;
        }

        if(factory == null)            //如果沒有工廠
        {
            result = AITrainTaskResult.FailNotHaveFactory;
            return false;
        }

        if (factory.inTraining)            //如果正在訓練中
        {
            result = AITrainTaskResult.FailInQueue;
            return false;
        }

        // Jets need canTrainJet to report a free slot before queueing; other units go straight to
        // the queue.
        if (GameTool.isJetUnit(trainUnitType))            //如果是飛機
        {
            if (factory.canTrainJet())            //如果還能訓練飛機
            {
                bool success = factory.AddToTrainQueue(trainUnitType, playerId);            //加入訓練佇列
                if (success)            //如果訓練成功
                {
                    result = AITrainTaskResult.Success;
                    // Requires a Building component on the factory object and an assigned
                    // aiRelayPoint1; by this point the unit is already queued.
                    factory.transform.GetComponent<Building>().setRelayPoint(playerManager.aiRelayPoint1.position);            //設置聚結點
                }
                else            //如果訓練失敗
                {
                    // A rejected AddToTrainQueue is recorded as FailForTimeOut.
                    result = AITrainTaskResult.FailForTimeOut;
                }
                return success;
            }
            else
            {
                result = AITrainTaskResult.FailNotEnoughSlot;
                return false;
            }
        }
        else
        {
            bool success = factory.AddToTrainQueue(trainUnitType, playerId);            //加入訓練佇列
            if (success)            //如果訓練成功
            {
                result = AITrainTaskResult.Success;
                factory.transform.GetComponent<Building>().setRelayPoint(playerManager.aiRelayPoint1.position);            //設置聚結點
            }
            else            //如果訓練失敗
            {
                result = AITrainTaskResult.FailForTimeOut;
            }
            return success;
        }
    }

    /// <summary>
    /// Filters tagged objects in search order. unitType below 200 searches NFUnit and anything else
    /// searches NFBuilding; a positive range keeps objects within that XZ distance; unitType -1
    /// accepts any type; a positive num stops after that many matches. Example: num 2 with four
    /// matches returns the first two found. It returns null when the tag search finds nothing.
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
            // Whether the owner filter applies depends on the task's playerId field, while the
            // comparison uses the id argument.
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
/// Reasons that TrainUnit records. FailNotHaveFactory, FailInQueue and FailNotEnoughSlot come from
/// its factory checks.
/// </summary>
public enum AITrainTaskResult            //任務結果
{
    OnGoing,            //執行中
    Success,            //成功
    FailForTimeOut,            //超過允許時間
    FailNotEnoughFunds,            //經驗值不敷
    FailNotEnoughPop,            //人口不足
    FailNotEnoughSpace,            //空間不足
    FailNotSatisfyCondition,            //條件不成立
    FailNotHaveFactory,          //沒有可以生產的工廠
    FailInQueue,         //已在佇列內
    FailNotEnoughSlot,           //沒有可以生產的位置(飛機用)
    FailProtectionOfNewPlayer            //新手保護罩
}
