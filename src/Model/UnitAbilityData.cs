/*
 * Three plain data records: a unit ability with id, icon, index, requirement, target type and
 * price, and two tooltip shapes that pair a title, description and hotkey, the upgrade one adding
 * a price.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitAbilityDataSet {
    public int id;
    public string name = string.Empty;
    public int type;
    public string iconPath = string.Empty;
    public int index;
    public string description = string.Empty;
    public int requirement;
    public int targetType;
    public int price;
}

public class AbilityDataSet {
    public string title = string.Empty;
    public string description = string.Empty;
    public KeyCode hotKey;
}

public class UpgradeDataSet {
    public string title = string.Empty;
    public string description = string.Empty;
    public KeyCode hotKey;
    public int price;
}
