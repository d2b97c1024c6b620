/*
 * Plain data holder for enemy threat by troop class. For armor, infantry, air force and artillery
 * it keeps land, air and anti-air threat values plus one Transform per class. It has no logic of
 * its own, so whatever code fills it decides what its values hold.
 */
using UnityEngine;

public class TroopThreatReport
{
    //各類部隊最大威脅

    public int landThreatArmor;            //各種裝甲最大地面威脅
    public int airThreatArmor;            //各種裝甲最大對空威脅
    public int antiAirThreatArmor;            //各種裝甲最大反空威脅

    public int landThreatInfantry;            //各種步兵最大地面威脅
    public int airThreatInfantry;            //各種步兵最大對空威脅
    public int antiAirThreatInfantry;            //各種步兵最大反空威脅

    public int landThreatAirforce;            //各種空軍最大地面威脅
    public int airThreatAirforce;            //各種空軍最大對空威脅
    public int antiAirThreatAirforce;            //各種空軍最大反空威脅

    public int landThreatArtillery;            //各種砲兵最大地面威脅
    public int airThreatArtillery;            //各種砲兵最大對空威脅
    public int antiAirThreatArtillery;            //各種砲兵最大反空威脅

    //各類部隊戰鬥力最高單位

    public Transform targetArmor;
    public Transform targetInfantry;
    public Transform targetAirforce;
    public Transform targetArtillery;
}
