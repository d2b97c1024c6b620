/*
 * Data record for one unit type: cost, health and armor, training time and spawn placement,
 * ranges, threat ratings, speed, experience, population, asset paths and a hotkey.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitDataSet {
    public int unitType;
    public string name = string.Empty;
    public string typeName = string.Empty;

    public string description = string.Empty;
    public int price;

    public int life;
    public int armorType;
    public int armor;
    public float trainTime;
    public float summonHeight;
    /// <summary>
    /// Starts at Vector3.zero, so no spawn offset applies unless an entry sets one.
    /// </summary>
    public Vector3 summonOffset = Vector3.zero;

    public int attackPriority;

    public float sightRange;
    public float guardRange;
    public float moveOutRange;
    public float navyGuardRange;

    public int landThreat;
    public int airThreat;
    public int antiAirThreat;
    public float speed;

    public int exp;
    public int maxExp;
    public int pop;

    public string prefabId = string.Empty;
    public string path = string.Empty;
    public string previewPath = string.Empty;
    /// <summary>
    /// Defaults to F1 until an entry sets its own key.
    /// </summary>
    public KeyCode hotkey = KeyCode.F1;

    public bool onGrid;

    public int shipInstallStep1 = 1;
    public int shipInstallStep2 = 1;
}
