/*
 * Holds one AI training strategy: unit and navy training lists, a bomber flag and two alternative
 * talent lists. getTalentPlan picks one talent list on first use and keeps it for later calls.
 */
using UnityEngine;

public class AIPlan : MonoBehaviour
{
    public bool active = true;

    public int[] trainPlan;            //訓練清單，不須包含工人
    public int[] navyTrainPlan;            //海軍訓練清單
    public int[] talentPlan;            //天賦訓練清單
    public int[] talentPlan1;            //天賦訓練清單
    public int[] talentPlan2;            //天賦訓練清單
    public bool useBomber;            //使用轟炸機

    private int dice;

    public int getTalentPlan(int num)
    {
        if(talentPlan == null || talentPlan.Length == 0)
        {
            loadPlan();
        }
        return talentPlan[num];            //取得指定窗格戰術
    }

    private void loadPlan()
    {
        // The integer Random.Range excludes 100, so 0 to 49 picks talentPlan1 and 50 to 99 picks
        // talentPlan2, giving each 50 of the 100 values.
        dice = Random.Range(0, 100);            //選擇策略1或策略2
        if (dice < 50)
        {
            talentPlan = talentPlan1;
        }
        else
        {
            talentPlan = talentPlan2;
        }
    }
}
