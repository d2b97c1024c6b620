/*
 * Chooses one AIPlan for a faction from tables assigned in the inspector. When
 * Option.showDebugPanel is set, it returns the faction's single test plan without checking its
 * active flag. Otherwise Option.runVR selects the normal or the VR tables, and only plans with
 * active set can be chosen. Factions 1 and 2 have their own tables, and any other value uses the
 * third set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIPlanSetting : MonoBehaviour {
    public AIPlan ga_test;            //聯軍測試策略表
    public AIPlan sa_test;            //蘇聯測試策略表
    public AIPlan nl_test;            //納粹測試策略表

    public AIPlan[] ga_plans;            //聯軍訓練策略表
    public AIPlan[] sa_plans;            //蘇聯訓練策略表
    public AIPlan[] nl_plans;            //納粹訓練策略表

    public AIPlan[] ga_plans_vr;            //聯軍訓練策略表
    public AIPlan[] sa_plans_vr;            //蘇聯訓練策略表
    public AIPlan[] nl_plans_vr;            //納粹訓練策略表

    public AIPlan pickPlan(int faction)            //選擇訓練策略
    {
        List<AIPlan> list = new List<AIPlan>();

        if (Option.showDebugPanel)            //如果是在開發Debug模式中
        {
            //固定使用測試中的AIPlan腳本
            if (faction == 1)
            {
                list.Add(ga_test);
            }
            else if (faction == 2)
            {
                list.Add(sa_test);
            }
            else
            {
                list.Add(nl_test);
            }
        }
        else if (Option.runVR == false)
        {
            if (faction == 1)
            {
                for (int i = 0; i < ga_plans.Length; i++)
                {
                    if (ga_plans[i].active)
                        list.Add(ga_plans[i]);
                }
            }
            else if (faction == 2)
            {
                for (int i = 0; i < sa_plans.Length; i++)
                {
                    if (sa_plans[i].active)
                        list.Add(sa_plans[i]);
                }
            }
            else
            {
                for (int i = 0; i < nl_plans.Length; i++)
                {
                    if (nl_plans[i].active)
                        list.Add(nl_plans[i]);
                }
            }
        }
        else
        {
            //虛擬策略表
            if (faction == 1)
            {
                for (int i = 0; i < ga_plans_vr.Length; i++)
                {
                    if (ga_plans_vr[i].active)
                        list.Add(ga_plans_vr[i]);
                }
            }
            else if (faction == 2)
            {
                for (int i = 0; i < sa_plans_vr.Length; i++)
                {
                    if (sa_plans_vr[i].active)
                        list.Add(sa_plans_vr[i]);
                }
            }
            else
            {
                for (int i = 0; i < nl_plans_vr.Length; i++)
                {
                    if (nl_plans_vr[i].active)
                        list.Add(nl_plans_vr[i]);
                }
            }
        }

        // The integer Random.Range excludes its upper bound, so each eligible plan is equally
        // likely; three active plans give indices 0 to 2. The chosen tables must hold at least one
        // active plan, since an empty list leaves no index to read.
        return list[Random.Range(0, list.Count)];            //取得隨機的策略表
    }
}
