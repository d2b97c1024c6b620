/*
 * Data record for one subfaction of a faction: ids, name, description, and ten unit plus four navy
 * slots that each start at -1 until filled.
 */
using UnityEngine;

public class SubFactionDataSet {
    public int id;
    public int factionId;
    public int subFactionId;
    public string subFactionName = string.Empty;
    public string subFactionDescription = string.Empty;

    public int unit1 = -1;
    public int unit2 = -1;
    public int unit3 = -1;
    public int unit4 = -1;
    public int unit5 = -1;
    public int unit6 = -1;
    public int unit7 = -1;
    public int unit8 = -1;
    public int unit9 = -1;
    public int unit10 = -1;

    public int navy1 = -1;
    public int navy2 = -1;
    public int navy3 = -1;
    public int navy4 = -1;
}
