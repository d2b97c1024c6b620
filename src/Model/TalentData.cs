/*
 * Data record for one talent: identity, text, icon settings and air-support timing, with
 * targetType and iconType starting at 1.
 */
using UnityEngine;

public class TalentDataSet {
    public int id;
    public int type;
    public int airSupportType;
    public string name = string.Empty;
    public string description = string.Empty;
    public string iconPath = string.Empty;
    public float airSupportCoolDownTime;
    public float airSupportWaitTime;
    public int targetType = 1;
    public int iconType = 1;
    public float iconRadius;
}
