/*
 * Manages one AI company: a reserve list and an active list of unit objects, a target transform,
 * and orders sent through GroupControl. Units enter through addUnit, addToHeroCompany or
 * addToAirForceCompany, and regroup moves the whole reserve into the active list. FixedUpdate runs
 * two counters. Every 100 fixed steps it prunes the active list and pulls back badly hurt units
 * that are under attack; every 1000 steps it prunes again and sends the active list to attack
 * companyTarget. getCompanyInfo prunes both lists and sums threat values from corpsAI for active
 * units only.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompanyAI : MonoBehaviour
{
    public int difficulty = -1;                            // 負責該連的難易度，某些事件會增加部隊戰鬥力(影響免費產出的步兵)

    public CompanyType type;            //連隊的種類
    public string playerId;            //所屬玩家ID
    public string teamId;            //所屬隊伍ID
    public string armySet;            //所屬軍隊種類
    public PlayerManager playerManager;            //玩家的遊戲物件

    public List<GameObject> reserveTeam = new List<GameObject>();            //預備隊陣列
    public List<GameObject> activeTeam = new List<GameObject>();            //作戰陣列
    public int activeNum;            //作戰隊人數
    public int reserveNum;            //預備隊人數

    //敵方威脅資訊
    public int landThreat;            //地面單位威脅
    public int airThreat;            //海空單位威脅
    public int antiAirThreat;            //反航单位威脅
    //敵方威脅資訊

    public CorpsAI corpsAI;            //負責師長
    public DivisionAI divisionAI;            //負責旅長
    public Transform companyTarget;            //預定目標地點
    public Transform currentTarget;            //目前目標地點
    public bool isHeroCompany;            //緊急連隊

    /// <summary>
    /// Counter for the attack order. It climbs from 1, and the order fires on the call that finds
    /// it at 1000, so once per 1000 fixed steps, about every 20 s at the default 0.02 s step.
    /// </summary>
    private int frame = 1;
    /// <summary>
    /// Counter for the retreat scan, using the same pattern with 100, so one scan per 100 fixed
    /// steps.
    /// </summary>
    private int frame2 = 1;
    /// <summary>
    /// Scratch reference shared by addUnit and the pruning methods; its value means nothing between
    /// calls.
    /// </summary>
    private UnitStatusControl unit;
    private UnitStatusControl temp;
    private bool canMicro;

    void Start()
    {
    }

    void FixedUpdate()
    {
        if (frame2 < 100)
        {
            frame2++;
        }
        else
        {
            if (activeTeam != null)
            {
                checkActiveTeam();
                for( int i=0;i<activeTeam.Count;i++)
                {
                    temp = activeTeam[i].GetComponent<UnitStatusControl>();
                    
                    // A unit retreats when it is alive, attacked and below a third of its initial
                    // health. With initialHealth 300 the limit is 100, so 99 qualifies and 100
                    // does not. A unit that is still hurt is sent back again on the next scan.
                    if( temp != null && !temp.isDead && temp.currentHealth < temp.initialHealth*1.0f/3.0f && temp.attacked)
                    {
                        GroupControl.gc.ReverseMove(temp.gameObject, 7.0f);
                    }
                }
            }
            frame2 = 1;
        }

        if (frame < 1000)
        {
            frame++;
            return;
        }

        // Without a target the company idles, because move reads companyTarget.position.
        if (companyTarget != null)
        {
            checkActiveTeam();
            move();
        }

        frame = 1;
    }

    /// <summary>
    /// Skips objects that lack UnitStatusControl or are not active. Camp bonus units join the
    /// active list at once and all others wait in reserve. Nothing checks for duplicates, so adding
    /// an object twice stores it twice.
    /// </summary>
    public void addUnit(GameObject input)            //新增單位
    {
        unit = input.GetComponent<UnitStatusControl>();
        if (unit == null || unit.isActiveUnit() == false) return;
        
        if (unit.isCampBonusUnit == true)
            {
            activeTeam.Add(input);
        }
        else
        {
            reserveTeam.Add(input);            //加入預備隊陣列
        }
    }

    public void addToHeroCompany(DivisionAI division)            //加入緊急連隊
    {
        activeTeam.AddRange(division.releaseTeam());            //將旅長底下的所有部隊設定為聽從連長調遣
    }

    public void addToAirForceCompany(GameObject input)            //加入空軍連隊
    {
        activeTeam.Add(input);            //將該單位加入該連底下
    }

    public int getReserveTeamNum()            //找出該連預備隊中的單位數量
    {
        return reserveTeam.Count;
    }

    /// <summary>
    /// Walks each list from the end so that RemoveAt does not shift entries not yet visited. The
    /// null test also catches destroyed GameObjects, since Unity reports them equal to null.
    /// Afterwards reserveNum and activeNum match the list counts.
    /// </summary>
    public void checkTeam()            //檢查陣列內的單位是否存在
    {
        for (int i = reserveTeam.Count - 1; i >= 0; i--)            //後往前檢查預備隊陣列
        {
            if (reserveTeam[i] == null)            //如果遊戲物件已經不存在
            {
                reserveTeam.RemoveAt(i);            //從陣列中移除單位
                continue;
            }

            unit = reserveTeam[i].GetComponent<UnitStatusControl>();            //取得單位控制器
            if (unit == null || unit.isActiveUnit() == false)            //如果單位已經死亡或是擊退
            {
                reserveTeam.RemoveAt(i);            //從陣列中移除單位
            }
        }
        reserveNum = reserveTeam.Count;            //更新陣列中的單位數量

        for (int i = activeTeam.Count - 1; i >= 0; i--)            //後往前檢查作戰陣列
        {
            if (activeTeam[i] == null)            //如果遊戲物件已經不存在
            {
                activeTeam.RemoveAt(i);            //從陣列中移除單位
                continue;
            }

            unit = activeTeam[i].GetComponent<UnitStatusControl>();            //取得單位控制器
            if (unit == null || unit.isActiveUnit() == false)            //如果單位已經死亡或是擊退
            {
                activeTeam.RemoveAt(i);            //從陣列中移除單位
            }
        }
        activeNum = activeTeam.Count;            //更新陣列內的單位數量
    }

    /// <summary>
    /// Prunes only the active list. FixedUpdate calls it before the retreat scan and before each
    /// move, so orders skip dead or destroyed units.
    /// </summary>
    public void checkActiveTeam()            //檢查陣列內的單位是否存在
    {
        for (int i = activeTeam.Count - 1; i >= 0; i--)            //後往前檢查作戰陣列
        {
            if (activeTeam[i] == null)            //如果遊戲物件已經不存在
            {
                activeTeam.RemoveAt(i);            //從陣列中移除單位
                continue;
            }

            unit = activeTeam[i].GetComponent<UnitStatusControl>();            //取得單位控制器
            if (unit == null || unit.isActiveUnit() == false)            //如果單位已經死亡或是擊退
            {
                activeTeam.RemoveAt(i);            //從陣列中移除單位
            }
        }
        activeNum = activeTeam.Count;            //更新陣列中的單位數量
    }

    /// <summary>
    /// Units are not checked here, so dead entries stay in the active list until the next prune.
    /// </summary>
    public void regroup()            //部隊全員出動加入作戰部隊
    {
        activeTeam.AddRange(reserveTeam);            //將預備隊加入作戰隊
        reserveTeam.Clear();            //清空預備隊
        reserveNum = reserveTeam.Count;            //計算預備隊數量
        activeNum = activeTeam.Count;            //計算作戰隊數量
    }

    /// <summary>
    /// Prunes both lists first so the counts are current, then asks corpsAI for each active unit's
    /// three threat values and sums them. Reserve units add nothing to the threat totals, and
    /// corpsAI must be assigned whenever the active list is not empty.
    /// </summary>
    public void getCompanyInfo(out int activeNumOutput, out int reserveNumOutput,
        out int landThreatOutput, out int airThreatOutput, out int antiAirThreatOutput)            //取得該連隊的資訊
    {
        checkTeam();            //檢查各部隊是否存在

        //人數資訊
        activeNumOutput = activeNum;
        reserveNumOutput = reserveNum;

        //威脅資訊
        landThreatOutput = 0;
        airThreatOutput = 0;
        antiAirThreatOutput = 0;
        int temp1 = 0;
        int temp2 = 0;
        int temp3 = 0;
        for (int i=0;i< activeTeam.Count; i++)            //計算各部隊的威脅
        {
            corpsAI.getUnitThreat(activeTeam[i], out temp1, out temp2, out temp3);
            landThreatOutput += temp1;
            airThreatOutput += temp2;
            antiAirThreatOutput += temp3;
        }
        //威脅資訊
    }

    /// <summary>
    /// Stores target and orders the attack at once; target must not be null because move reads its
    /// position.
    /// </summary>
    public void companyOrder(Transform target)            //連長發出新指令
    {
        companyTarget = target;
        move();
    }

    /// <summary>
    /// The Transform test is false for a null or destroyed target, so in that case no order is
    /// sent.
    /// </summary>
    public void companyOrder()            //連長發出指令
    {
        if(companyTarget)
            move();
    }

    //開始動作
    public void move()            //移動
    {
        // Sends the active list as it stands; companyTarget must be non-null, and callers that
        // want dead units skipped prune the list first.
        GroupControl.gc.MoveToAttack(activeTeam, companyTarget.position);
    }
}
