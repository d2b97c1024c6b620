/*
 * Shows the info icon for one unit or upgrade, chosen by num. It loads the unit's icon sprite from
 * Resources and passes reset and close actions on to the parent BuildUI and the shared
 * UnitInfoManager. UnitInfo is a plain holder for unit fields copied from UnitData.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoUI : MonoBehaviour {

    public int type;
    public int num;

    string iconPath = Config.PREFAB_PATH_ICON_UNIT;

    public UnitInfo currentUnitInfo;
    public UpgradeDataSet currentUpgradeInfo;

    private Image iconImage;

    UnitInfoManager unitInfoManager;

    BuildUI buildUI;

    Animator animator;

    /// <summary>
    /// The Image is fetched in Awake, so loadUnitInfo works even if it is called before this
    /// object's Start.
    /// </summary>
    void Awake () {
        iconImage = GetComponent<Image>();
    }

    void Start() {

        unitInfoManager = GameTool.getManagerTransform().GetComponent<UnitInfoManager>();

        buildUI = GetComponentInParent<BuildUI>();

        animator = GetComponent<Animator>();

        // Only type 2 loads upgrade data; for other types currentUpgradeInfo is left unchanged.
        if (type == 2)
        {
            currentUpgradeInfo = UnitData.ud.getUpgradeData(num);
        }
    }
	
    public void loadUnitInfo()
    {
        currentUnitInfo = getUnitInfo();

        // The path uses the unit type: type 3 gives iconPath + "unit_3_0". If nothing is found
        // there, Resources.Load returns null, which clears the override and shows the Image's own
        // sprite.
        Sprite iconSprite = Resources.Load(iconPath + "unit_" + currentUnitInfo.unitType + "_0", typeof(Sprite)) as Sprite;
        iconImage.overrideSprite = iconSprite;
    }

    private UnitInfo getUnitInfo()
    {
        UnitInfo unitInfo = new UnitInfo();

        UnitDataSet tempInfo = UnitData.ud.getUnitData(num);

        // An unknown num yields a UnitInfo with default values: unitType 0 and empty strings.
        if (tempInfo != null)
        {

            unitInfo.unitType = tempInfo.unitType;
            unitInfo.unitName = tempInfo.name;
            unitInfo.unitHotkey = tempInfo.hotkey;
            unitInfo.unitDescription = tempInfo.description;
            unitInfo.unitPrice = tempInfo.price;
        }

        return unitInfo;
    }

    public void setButtonNormal()
    {
        buildUI.setButtonNormal(num);
    }

    public void closeInfoPanel()
    {
        unitInfoManager.closeUnitInfo();
    }
}


public class UnitInfo
{
    public string vehicleName = "";
    public string vehicleTrait = "";

    public int vehicleId;
    public int vehiclePrice;
    public int vehicleHP;
    public int vehicleArmor;

    public string weaponName = "";
    public string weaponTypeStr = "";
    public string weaponTrait = "";

    public int weaponId;
    public int weaponPrice;
    public float weaponDps;
    public float weaponRange;

    public string unitName = "";
    public int unitType;
    public KeyCode unitHotkey;
    public string unitDescription = "";
    public int unitPrice;
}
