/*
 * Serves as the game's lookup table of fixed data for units, buildings, commands, upgrades,
 * talents and sub-factions, keyed by integer ids and rebuilt on every call by large switch
 * statements. A scene instance stores itself in the static ud field during Awake. countPrice and
 * countThreat go through that field back into getUnitData, so both need some Awake to have run
 * first. Most lookups that carry text fill English strings, then ask isCNLanguage, which reads
 * Option.languageCN, and overwrite them with Chinese text when it is set. Ground units and
 * buildings take their sight, guard and move-out ranges from this component's fields at call time,
 * while aircraft and ships use literal numbers. getAirSupportData reuses getTalentData, scanning
 * talent ids upward until one carries the requested air-support type.
 */
using UnityEngine;

public class UnitData : MonoBehaviour
{
    /// <summary>
    /// Static handle to the instance whose Awake ran last. It stays null until then. countPrice and
    /// countThreat look data up through this field rather than through this, so with two instances
    /// in a scene both read the range fields of whichever one woke last.
    /// </summary>
    public static UnitData ud;

	/// <summary>
	/// A public instance field, so Unity serializes it and a value saved in the scene can replace
	/// the 100 default. getUnitData copies the current value into sightRange for most ground units
	/// and buildings when it is called, so a change only reaches data sets fetched afterwards.
	/// </summary>
	public float SIGHT_RANGE = 100f;//sight range of vehicles
	/// <summary>
	/// Static, so Unity does not serialize it and no inspector value applies, and every instance
	/// shares it. Ids 300 to 303 use it as their sightRange, and so do the defensive or heavy
	/// buildings 207, 217, 218, 227, 228 and 229.
	/// </summary>
	public static float FIREBASE_SIGHT_RANGE = 100f;//sight range of firebase
	/// <summary>
	/// Used as guardRange for the same entries that use FIREBASE_SIGHT_RANGE. At 70 it is 10 below
	/// the vehicle GUARD_RANGE default of 80.
	/// </summary>
	public static float FIREBASE_GUARD_RANGE = 70f;//guard range of firebase
	/// <summary>
	/// The default guardRange for most vehicles, infantry, air-support entries and ordinary
	/// buildings. Aircraft 70 to 79 and ships 80 to 89 use literal numbers instead, so editing this
	/// value does not reach them.
	/// </summary>
	public float GUARD_RANGE = 80f;//guard range of vehicles
	/// <summary>
	/// Copied into guardRange for ids 13, 16, 17 and 28, which gives them 125 instead of 80. Id 25,
	/// also typed as artillery, uses the ordinary GUARD_RANGE.
	/// </summary>
	public float ARTILLERY_GUARD_RANGE = 125f;//guard range of artillery vehicles	
	/// <summary>
	/// moveOutRange for ground units, infantry, air support and buildings. The garrison and
	/// firebase entries 300 to 303 set 0, aircraft set 150 (100 for 77 to 79), and ships set 100.
	/// </summary>
	public float MOVEOUT_RANGE = 30f;//move out mode range

    // Use this for initialization
    private void Awake()
    {
        // Unity runs Awake before the Start of any object loaded with this one, so other scripts
        // can use UnitData.ud from Start. Code called from another script's Awake may still see
        // null, because the Awake order between scripts is not fixed unless the execution order is
        // set.
        ud = this;
    }

    // Update is called once per frame
    private void Update() { }

    //get unit data
    public UnitDataSet getUnitData(int unitType)
    {
        // Each call allocates a new UnitDataSet, so a caller may change the returned object
        // without affecting later lookups. Every case returns from inside the switch, and only the
        // default case yields null, which countPrice and countThreat then dereference without a
        // check.
        UnitDataSet uds = new UnitDataSet();

        // The section comments group the ids into bands: ground vehicles 11 to 37, gunships 61 to
        // 65, garrison points 300 to 303, constructors 1 to 3, infantry 91 to 95, aircraft 70 to
        // 79, ships 80 to 89, air support 101 to 109 and buildings 201 to 229. The order of cases
        // in the source does not affect which one matches.
        switch (unitType)
        {
            //Vehicle Data
            case 11:
                // Every localized case follows this pattern. The English strings are written first
                // and the Chinese block overwrites them, so a string the Chinese block leaves
                // alone shows its English text in both modes.
                uds.name = "Leopard 3";
                uds.typeName = "Main Battle Tank";
                uds.description = "Balanced armor and attack.";
                // The flag is checked on each lookup, so switching Option.languageCN takes effect
                // on the next call. Data sets already handed out keep the strings they were built
                // with.
                if (isCNLanguage())
                {
                    uds.name = "猎豹3";
                    uds.typeName = "主战坦克";
                    uds.description = "";
                }
                // Repeats the case id so the returned object carries its own type, and a caller
                // holding only the data set can still tell which entry it is.
                uds.unitType = 11;
                // An asset key stored as given. Several entries share one key (23 and 25, 33 and
                // 3, 74 and 75), so the key alone does not identify a unit.
                uds.prefabId = "ac3sav01";
                // countPrice(11) returns this 1400 unchanged. Nothing in this class scales,
                // discounts or caps prices.
                uds.price = 1400;
                uds.life = 1300;
                // getArmorTypeString(2) turns this value into "Heavy", or its Chinese label.
                // Ground vehicles in this table use only 1 or 2.
                uds.armorType = 2;
                uds.armor = 0;
                // Stored as given. Ground vehicles here use 9, 15 or 19, and constructors 1 to 3
                // use 10, so no formula derives it from price or life.
                uds.trainTime = 15;
                // The same path string appears for ids 11, 13 and 17. These entries therefore
                // differ only in their stats and text, and only unitType tells them apart.
                uds.path = "SA_Tank01/SA_Tank01";
                // A Y offset of 10 is written for nearly every unit. Constructor id 1 uses 1, and
                // buildings, garrison points and air-support entries do not set it at all.
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                // All three ranges are read at call time. With the defaults, Leopard 3 gets sight
                // 100, guard 80 and move-out 30, and a changed SIGHT_RANGE shows up only in later
                // lookups.
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                // countThreat returns the three threat fields unchanged. For id 11 it yields land
                // 11, air 0 and anti-air 0, and no armySetId-based adjustment is made in this
                // class.
                uds.landThreat = 11;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                // Hotkeys are not unique across entries. Ids 12, 31, 32, 61, 63, 73, 92 and 94 all
                // use W, so a key alone does not identify an entry.
                uds.hotkey = KeyCode.R;
                // exp and maxExp are stored as given. This class does not check how the two
                // relate, and here the values are 12 and 30.
                uds.exp = 12;
                uds.maxExp = 30;
                // Infantry entries use pop 1. Ships use up to 15, the aircraft 77 to 79 use 0, and
                // air-support entries do not set pop.
                uds.pop = 3;
                return uds;

            case 12:
                // The name is the same in both languages, so in Chinese mode the visible change
                // for this entry is typeName.
                uds.name = "T-72";
                uds.typeName = "Main Battle Tank";
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "T-72";
                    uds.typeName = "主战坦克";
                    uds.description = "";
                }
                uds.unitType = 12;
                uds.prefabId = "ac3mev01";
                // The cheapest main battle tank here, at price 800, pop 2 and train time 9,
                // against 1400, 3 and 15 for id 11.
                uds.price = 800;
                uds.life = 900;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "SA_Tank02/SA_Tank02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                // Shares W with several other entries. This value is data only, and this class
                // does not dispatch any input.
                uds.hotkey = KeyCode.W;
                uds.exp = 9;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 13:
                // Reuses id 11's path, prefabs aside, and adds more life (1450) at a higher price
                // (1600).
                uds.name = "Thor";
                uds.typeName = "Main Battle Tank";
                uds.description = "Laser interupt system.";
                if (isCNLanguage())
                {
                    uds.name = "索尔";
                    uds.typeName = "主战坦克";
                    uds.description = "激光系统干扰地方车辆。";
                }
                uds.unitType = 13;
                uds.prefabId = "ac3gav01";
                uds.price = 1600;
                uds.life = 1450;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "SA_Tank01/SA_Tank01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                // This entry takes ARTILLERY_GUARD_RANGE, although its typeName is the same as id
                // 11's, so its guardRange is 125 by default instead of 80.
                uds.guardRange = ARTILLERY_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 1212;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.E;
                uds.exp = 16;
                uds.maxExp = 30;
                uds.pop = 3;
                return uds;

            case 14:
                // Within the 11 to 37 and 1 to 3 ground entries, this has the most life (1750) and
                // shares the top price of 2000 with ids 15, 17 and 25.
                uds.name = "Raider";
                uds.typeName = "Main Battle Tank";
                uds.description = "Additional anti rocket system.";
                if (isCNLanguage())
                {
                    uds.name = "突袭者";
                    uds.typeName = "主战坦克";
                    uds.description = "附加反导弹系统。";
                }
                uds.unitType = 14;
                uds.prefabId = "ac3nlv01";
                uds.price = 2000;
                uds.life = 1750;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 15;
                // Ids 14, 15 and 16 share this path string, so one asset path backs three entries
                // with different stats.
                uds.path = "GA_Tank03/GA_Tank03";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 11;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 18;
                uds.maxExp = 35;
                uds.pop = 4;
                return uds;

            case 15:
                // Fire-support entry whose land and anti-air threat are both 14. countThreat(…,
                // 15, …) therefore reports 14, 0 and 14.
                uds.name = "Terminator";
                uds.typeName = "Fire Support";
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "终结者";
                    uds.typeName = "火力支援";
                    uds.description = "";
                }
                uds.unitType = 15;
                uds.prefabId = "ac3nlv04";
                uds.price = 2000;
                uds.life = 1250;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "GA_Tank03/GA_Tank03";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 14;
                uds.airThreat = 0;
                uds.antiAirThreat = 14;
                uds.hotkey = KeyCode.W;
                uds.exp = 18;
                uds.maxExp = 35;
                uds.pop = 4;
                return uds;

            case 16:
                // The first of the artillery entries that use the longer artillery guard range.
                // The threat of 15 matches id 17.
                uds.name = "Gustaf";
                uds.typeName = "Artillery";
                uds.description = "Attack multiple targets from long range.";
                if (isCNLanguage())
                {
                    uds.name = "古斯塔夫";
                    uds.typeName = "炮兵";
                    uds.description = "远程攻击中等范围目标。";
                }
                uds.unitType = 16;
                uds.prefabId = "ac3nlv05";
                uds.price = 2200;
                uds.life = 1250;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "GA_Tank03/GA_Tank03";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                // Takes ARTILLERY_GUARD_RANGE, so a guard check for this unit reaches 125 by
                // default, farther than its default sight range of 100.
                uds.guardRange = ARTILLERY_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 15;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.E;
                uds.exp = 18;
                uds.maxExp = 35;
                uds.pop = 3;
                return uds;

            case 17:
                // Most numbers match id 16 except price (2000 against 2200), life (1200 against
                // 1250) and path.
                uds.name = "Leopard MLRS";
                uds.typeName = "Artillery";
                // The English description is blank while the Chinese block supplies one. The text
                // a player sees for this unit therefore depends on the language flag.
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "猎豹多管火箭炮";
                    uds.typeName = "炮兵";
                    uds.description = "远程攻击大范围目标。";
                }
                uds.unitType = 17;
                uds.prefabId = "ac3sav04";
                uds.price = 2000;
                uds.life = 1200;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "SA_Tank01/SA_Tank01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = ARTILLERY_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 15;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.T;
                uds.exp = 18;
                uds.maxExp = 35;
                uds.pop = 3;
                return uds;

            case 21:
                // armorType 1 makes getArmorTypeString return "Light". Light vehicles in this
                // table have less life than the heavy ones at similar prices, for example 500 here
                // against 800 for id 12.
                uds.name = "Rocekt Pickup";
                uds.typeName = "Scout";
                uds.description = "Fast speed.";
                if (isCNLanguage())
                {
                    uds.name = "火箭皮卡";
                    uds.typeName = "侦察车辆";
                    uds.description = "快速移动。";
                }
                uds.unitType = 21;
                uds.prefabId = "ac3mev02";
                uds.price = 500;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                // Train time 19 is the longest used by ground vehicles, although this unit costs
                // only 500.
                uds.trainTime = 19;
                uds.path = "RocketPickup/RocketPickup";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 5;
                uds.airThreat = 0;
                uds.antiAirThreat = 5;
                uds.hotkey = KeyCode.Q;
                uds.exp = 6;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 22:
                // The capacity in the description is display text only. getUnitData stores no
                // capacity field for this entry.
                uds.name = "Loki";
                uds.typeName = "APC";
                uds.description = "Can carry 4 infantries.";
                if (isCNLanguage())
                {
                    uds.name = "洛基";
                    uds.typeName = "装甲运兵车";
                    uds.description = "可运载4名步兵。";
                }
                uds.unitType = 22;
                uds.prefabId = "ac3gav02";
                uds.price = 1000;
                uds.life = 900;
                // Light armor, shared with every vehicle from id 21 to 34 except 35.
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 10;
                uds.hotkey = KeyCode.F3;
                uds.exp = 10;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 23:
                uds.name = "Flak";
                uds.typeName = "Fire Support";
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "雄鹿";
                    uds.typeName = "装甲运兵车";
                    uds.description = "运载4名步兵";
                }
                uds.unitType = 23;
                // The same prefab key as id 25. Code that looks units up by prefabId would find
                // two entries.
                uds.prefabId = "ac3gav04";
                uds.price = 1000;
                uds.life = 900;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 19;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 10;
                uds.hotkey = KeyCode.F3;
                uds.exp = 8;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 24:
                // The same description as ids 21 and 30. Price 900 and life 800 place it between
                // them.
                uds.name = "Fenrir";
                uds.typeName = "Scout";
                uds.description = "Fast speed.";
                if (isCNLanguage())
                {
                    uds.name = "芬里尔";
                    uds.typeName = "侦察车";
                    uds.description = "快速移动。";
                }
                uds.unitType = 24;
                uds.prefabId = "ac3gav03";
                uds.price = 900;
                uds.life = 800;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 10;
                uds.hotkey = KeyCode.Q;
                uds.exp = 10;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 25:
                // Typed as artillery but left on GUARD_RANGE (80 by default), unlike ids 16, 17
                // and 28, and with light armor (1) instead of heavy.
                uds.name = "Odin";
                uds.typeName = "Artillery";
                uds.description = "Fast speed artillery vehicle.";
                if (isCNLanguage())
                {
                    uds.name = "奥丁";
                    uds.typeName = "移动火炮";
                    uds.description = "快速移动的远程火炮。";
                }
                uds.unitType = 25;
                uds.prefabId = "ac3gav04";
                uds.price = 2000;
                uds.life = 1200;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 19;
                uds.path = "GA_MGS/GA_MGS";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 15;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.R;
                uds.exp = 18;
                uds.maxExp = 35;
                uds.pop = 4;
                return uds;

            case 27:
                // The same name in both languages. The support behaviour in its description lives
                // outside this data, which holds only stats.
                uds.name = "M-500";
                uds.typeName = "Supply Truck";
                uds.description = "Repair vehicles and heal infantries nearby.";
                if (isCNLanguage())
                {
                    uds.name = "M-500";
                    uds.typeName = "补给车辆";
                    uds.description = "维修附近车辆，治疗附近步兵单位。";
                }
                uds.unitType = 27;
                uds.prefabId = "ac3gav06";
                uds.price = 1200;
                uds.life = 750;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 19;
                uds.path = "SA_Truck01/SA_Truck01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 12;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F5;
                uds.exp = 10;
                uds.maxExp = 30;
                uds.pop = 3;
                return uds;

            case 28:
                // The most expensive ground vehicle here, at 3000, with the largest ground pop of
                // 6 and land threat 25. It uses the artillery guard range of 125.
                uds.name = "scud-b";
                uds.typeName = "mobile missile launcher";
                uds.description = "massive destruction from long range.";
                if (isCNLanguage())
                {
                    uds.name = "飞毛腿";
                    uds.typeName = "导弹发射车";
                    uds.description = "远距离造成大规模杀伤。";
                }
                uds.unitType = 28;
                uds.prefabId = "ac3nlv02";
                uds.price = 3000;
                uds.life = 1200;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "sa_superweapon01/sa_superweapon01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = ARTILLERY_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 25;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.R;
                uds.exp = 25;
                uds.maxExp = 45;
                uds.pop = 6;
                return uds;

            case 30:
                // Uses the same path as ids 22, 23, 24, 31, 36 and 37, so that string backs many
                // entries.
                uds.name = "Hummv";
                uds.typeName = "Scout";
                uds.description = "Fast speed.";
                if (isCNLanguage())
                {
                    uds.name = "悍马";
                    uds.typeName = "侦察车";
                    uds.description = "快速移动。";
                }
                uds.unitType = 30;
                uds.prefabId = "ac3sav03";
                uds.price = 700;
                uds.life = 700;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 8;
                uds.airThreat = 0;
                uds.antiAirThreat = 8;
                uds.hotkey = KeyCode.Q;
                uds.exp = 8;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 31:
                // Like id 22, but cheaper (800 against 1000) and with slightly lower life and
                // threat.
                uds.name = "Stag";
                uds.typeName = "APC";
                uds.description = "Can carry 4 infantries.";
                if (isCNLanguage())
                {
                    uds.name = "雄鹿";
                    uds.typeName = "装甲运兵车";
                    uds.description = "可运载4名步兵。";
                }
                uds.unitType = 31;
                uds.prefabId = "ac3sav02";
                uds.price = 800;
                uds.life = 850;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 9;
                uds.airThreat = 0;
                uds.antiAirThreat = 9;
                uds.hotkey = KeyCode.W;
                uds.exp = 9;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 32:
                // Fire-support truck with matching land and anti-air threat of 10. In the Chinese
                // block the name changes while the description stays empty.
                uds.name = "Support Truck";
                uds.typeName = "Fire Support";
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "机炮卡车";
                    uds.typeName = "火力支援";
                    uds.description = "";
                }
                uds.unitType = 32;
                uds.prefabId = "ac3nlv06";
                uds.price = 800;
                uds.life = 750;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "SA_Truck01/SA_Truck01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 10;
                uds.hotkey = KeyCode.W;
                uds.exp = 9;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 33:
                // Ids 33 and 34 share price 1400, life 750, path and hotkey E. They differ in
                // prefabId, train time (9 against 19), exp (6 against 8) and text.
                uds.name = "Supply Truck";
                uds.typeName = "APC";
                uds.description = "Add 4 infantries.";
                if (isCNLanguage())
                {
                    uds.name = "补给卡车";
                    uds.typeName = "补给车辆";
                    uds.description = "附带4名步兵。";
                }
                uds.unitType = 33;
                uds.prefabId = "ac3nlv07";
                uds.price = 1400;
                uds.life = 750;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "SA_Truck01/SA_Truck01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 12;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.E;
                uds.exp = 6;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 34:
                // The same English name as id 33. Names are not unique keys in this table, so
                // unitType is the only safe identifier.
                uds.name = "Supply Truck";
                uds.typeName = "APC";
                uds.description = "+4 Infantries, repair vehicles and heal infantries nearby.";
                if (isCNLanguage())
                {
                    uds.name = "补给车辆";
                    uds.typeName = "补给运兵车";
                    uds.description = "+4步兵，维修附近车辆，治疗附近步兵单位。";
                }
                uds.unitType = 34;
                uds.prefabId = "ac3nlv09";
                uds.price = 1400;
                uds.life = 750;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 19;
                uds.path = "SA_Truck01/SA_Truck01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 12;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.E;
                uds.exp = 8;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 35:
                // The only vehicle from id 21 to 37 with heavy armor (2). With train time 9 and
                // price 1100 it falls between the light scouts and the main battle tanks.
                uds.name = "Garm";
                uds.typeName = "Light Tank";
                uds.description = "Light Armor Tank with fast fire speed.";
                if (isCNLanguage())
                {
                    uds.name = "地狱犬";
                    uds.typeName = "轻型坦克";
                    uds.description = "轻装甲坦克，开火速度快。";
                }
                uds.unitType = 35;
                uds.prefabId = "ac3gav10";
                uds.price = 1100;
                uds.life = 1000;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_MGS/GA_MGS";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 12;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.R;
                uds.exp = 12;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 36:
                // The same name in both languages. Its anti-air threat equals its land threat of
                // 11.
                uds.name = "MGS";
                uds.typeName = "Fire Support";
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "MGS";
                    uds.typeName = "火力支援";
                    uds.description = "";
                }
                uds.unitType = 36;
                uds.prefabId = "ac3sav05";
                uds.price = 1000;
                uds.life = 1000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 11;
                uds.airThreat = 0;
                uds.antiAirThreat = 11;
                uds.hotkey = KeyCode.E;
                uds.exp = 10;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 37:
                // The highest land and anti-air threat among the fire-support vehicles, at 13
                // each, for price 1300.
                uds.name = "Centauro";
                uds.typeName = "Fire Support";
                uds.description = "Can attack land and air enemies.";
                if (isCNLanguage())
                {
                    uds.name = "人马座";
                    uds.typeName = "火力支援";
                    uds.description = "能够攻击地面和空中目标。";
                }
                uds.unitType = 37;
                uds.prefabId = "ac3mev03";
                uds.price = 1300;
                uds.life = 1200;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "GA_APC/GA_APC";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 13;
                uds.airThreat = 0;
                uds.antiAirThreat = 13;
                uds.hotkey = KeyCode.R;
                uds.exp = 13;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            //Gunships
            case 61:
                // Each gunship, 61 to 65, puts 0 in landThreat and its value in airThreat. A
                // countThreat caller that totals only land threat will not count gunships.
                uds.name = "AH-64";
                uds.typeName = "Gunship";
                uds.description = "Attack enemy ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "AH-64";
                    uds.typeName = "武装直升机";
                    uds.description = "攻击空中和地面目标。";
                }
                uds.unitType = 61;
                uds.prefabId = "ac3sav06";
                uds.price = 1500;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "SA_GunShip02/SA_GunShip02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 0;
                uds.airThreat = 15;
                // Only ids 61 and 64 among the gunships set antiAirThreat above 0.
                uds.antiAirThreat = 15;
                uds.hotkey = KeyCode.W;
                uds.exp = 15;
                uds.maxExp = 35;
                uds.pop = 3;
                return uds;

            case 62:
                // In Chinese mode the typeName switches to the fire-support label while the
                // English side stays Gunship, so the type shown depends on language.
                uds.name = "UH-60";
                uds.typeName = "Gunship";
                uds.description = "";
                if (isCNLanguage())
                {
                    uds.name = "黑鹰";
                    uds.typeName = "火力支援";
                    uds.description = "对地火力支援。";
                }
                uds.unitType = 62;
                uds.prefabId = "ac3sav07";
                uds.price = 2000;
                uds.life = 550;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "SA_GunShip04/SA_GunShip04";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 0;
                // The air threat of 20 equals id 63's and is the highest among the gunships.
                uds.airThreat = 20;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.E;
                uds.exp = 20;
                uds.maxExp = 35;
                uds.pop = 4;
                return uds;

            case 63:
                // The same threat, pop and train time as id 62. It differs in price (2300 against
                // 2000), life (800 against 550) and path.
                uds.name = "Mi-24";
                uds.typeName = "Gunship";
                uds.description = "Massive bombardments to ground targets.";
                if (isCNLanguage())
                {
                    uds.name = "Mi-24";
                    uds.typeName = "武装直升机";
                    uds.description = "大面积火力覆盖。";
                }
                uds.unitType = 63;
                uds.prefabId = "ac3nlv03";
                uds.price = 2300;
                uds.life = 800;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "SA_GunShip03/SA_GunShip03";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 0;
                uds.airThreat = 20;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.W;
                uds.exp = 20;
                uds.maxExp = 35;
                uds.pop = 4;
                return uds;

            case 64:
                uds.name = "MBB";
                uds.typeName = "Gunship";
                uds.description = "Attack enemy ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "MBB";
                    uds.typeName = "武装直升机";
                    uds.description = "攻击空中和地面目标。";
                }
                uds.unitType = 64;
                uds.prefabId = "ac3nlv10";
                // The cheapest gunship, at 700, with the lowest life (350) and the shortest
                // gunship train time (9).
                uds.price = 700;
                uds.life = 350;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 9;
                uds.path = "SA_GunShip04/SA_GunShip04";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 0;
                uds.airThreat = 9;
                uds.antiAirThreat = 9;
                uds.hotkey = KeyCode.Q;
                uds.exp = 8;
                uds.maxExp = 25;
                uds.pop = 3;
                return uds;

            case 65:
                // The English and Chinese names differ while the numbers are shared. Its maxExp of
                // 45 is the highest among the gunships.
                uds.name = "Peace Fotress";
                uds.typeName = "Gunship";
                uds.description = "Powerful gunship to attack ground enemies.";
                if (isCNLanguage())
                {
                    uds.name = "和平堡垒";
                    uds.typeName = "武装直升机";
                    uds.description = "强大的空中炮艇，攻击敌人地面目标。";
                }
                uds.unitType = 65;
                uds.prefabId = "ac3gav09";
                uds.price = 2300;
                uds.life = 750;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 15;
                uds.path = "SA_GunShip03/SA_GunShip03";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 0;
                uds.airThreat = 18;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.E;
                uds.exp = 23;
                uds.maxExp = 45;
                uds.pop = 4;
                return uds;

            //Garrisoned Building
            case 300:
                // Garrison entries 300 to 303 set no typeName, prefabId, summonOffset, maxExp or
                // pop, so those fields keep whatever UnitDataSet starts them with. Only 301 to 303
                // set a hotkey.
                uds.name = "Garrisoned Building";
                uds.unitType = 300;
                uds.price = 0;
                uds.life = 2000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "GarrisonBuilding/GarrisonBuilding";
                // A blank preview path here, where 301 to 303 name a preview asset. Callers that
                // need a preview must handle this entry.
                uds.previewPath = "";
                uds.attackPriority = 10;
                // The static firebase ranges apply, so sight is 100 and guard 70 for every
                // garrison entry, whatever the instance fields hold.
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                // moveOutRange 0 marks an entry that has no move-out distance. This class does not
                // check the value.
                uds.moveOutRange = 0;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.description = "";
                uds.exp = 0;
                // The Chinese block sits after the English description assignment, so its
                // overwrite wins. It sets no typeName, because the English side sets none either.
                if (isCNLanguage())
                {
                    uds.name = "驻扎建筑";
                    uds.description = "";
                }
                return uds;

            case 301:
                uds.name = "Firebase";
                uds.unitType = 301;
                // Price 0, like 300 and 303. Only 302 among the garrison entries costs something
                // (700).
                uds.price = 0;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18;
                uds.path = "FireBase1/FireBase1";
                uds.previewPath = "FireBase1/FireBase1Preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = 0;
                uds.hotkey = KeyCode.Q;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.description = "Can garrison 4 infantries.";
                uds.exp = 0;
                if (isCNLanguage())
                {
                    uds.name = "防御工事";
                    uds.description = "能够驻扎4名士兵。";
                }
                return uds;

            case 302:
                uds.name = "Firebase";
                uds.unitType = 302;
                // The only priced garrison entry. countPrice(302) returns 700, the same as
                // building 207.
                uds.price = 700;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18;
                // This path has a folder prefix, like 300 to 302, while 303 uses a bare name in
                // the style of the 2xx buildings.
                uds.path = "FireBase1/GuardTower";
                uds.previewPath = "FireBase1/GuardTowerPreview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = 0;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.description = "Basic defence, can garrison 4 infantries and add new weapons on it.";
                uds.exp = 0;
                if (isCNLanguage())
                {
                    uds.name = "防御工事";
                    uds.description = "能够驻扎4名步兵，并且能够添加武器。";
                }
                return uds;

            case 303:
                uds.name = "Firebase";
                uds.unitType = 303;
                uds.price = 0;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18;
                // A bare asset name with no folder, matching the naming of the building entries
                // below rather than 300 to 302.
                uds.path = "sa_firebase_flag";
                uds.previewPath = "sa_firebase_flag_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = 0;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.description = "Can be garrisoned with 4 infantries.";
                uds.exp = 0;
                if (isCNLanguage())
                {
                    uds.name = "防御工事";
                    uds.description = "能够驻扎4名步兵。";
                }
                return uds;

            case 1:
                // Constructor entries 1 to 3 are full units with price 600, pop 2 and hotkey Q.
                // They are listed after the garrison ids, which does not affect the switch.
                uds.name = "Armored Excavator";
                uds.typeName = "Constructer";
                uds.description = "Has a machinegun.";
                if (isCNLanguage())
                {
                    uds.name = "武装挖掘机";
                    uds.typeName = "工程车辆";
                    uds.description = "建造建筑，并附带一挺机关枪的强大挖掘机。";
                }
                uds.unitType = 1;
                uds.prefabId = "ac3sav10";
                uds.price = 600;
                uds.life = 400;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 10;
                uds.path = "SA_Excavator/SA_Excavator";
                // The only entry with a Y offset of 1 instead of 10.
                uds.summonOffset = new Vector3(0, 1, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 5;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 5;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 2:
                // Ids 2 and 3 share every number set here (price, life, armor, train time, path,
                // threat, hotkey, exp and pop). They differ only in prefabId and text.
                uds.name = "Construction Vehicle";
                uds.typeName = "Constructer";
                uds.description = "Construct buildings.";
                if (isCNLanguage())
                {
                    uds.name = "Command Vehicle";
                    uds.typeName = "工程车辆";
                    uds.description = "修建建筑。";
                }
                uds.unitType = 2;
                uds.prefabId = "ac3gav05";
                uds.price = 600;
                uds.life = 600;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 10;
                uds.path = "SA_Truck01/SA_Truck01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 1;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 5;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 3:
                uds.name = "Construction Vehicle";
                uds.typeName = "Constructer";
                uds.description = "Construct buildings.";
                if (isCNLanguage())
                {
                    uds.name = "工程车";
                    uds.typeName = "工程车辆";
                    uds.description = "建造建筑。";
                }
                uds.unitType = 3;
                // The same prefab key as id 33, so the key is shared between a constructor and a
                // supply truck.
                uds.prefabId = "ac3nlv07";
                uds.price = 600;
                uds.life = 600;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 10;
                uds.path = "SA_Truck01/SA_Truck01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 1;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 5;
                uds.maxExp = 25;
                uds.pop = 2;
                return uds;

            case 91:
                // Infantry ids 91 to 95 all use armorType 4, pop 1, attackPriority 6 and maxExp
                // 15, with train times of 3 or 5.
                uds.name = "Marksman";
                uds.typeName = "Infantry";
                uds.description = "Effective against other infantries.";
                if (isCNLanguage())
                {
                    uds.name = "神射手";
                    uds.typeName = "步兵";
                    uds.description = "有效克制敌军步兵。";
                }
                uds.unitType = 91;
                uds.prefabId = "ac3gai01";
                uds.price = 500;
                uds.life = 600;
                // getArmorTypeString returns the same strings for 4 as for 3, so infantry and
                // buildings show the same armor label.
                uds.armorType = 4;
                uds.armor = 0;
                uds.trainTime = 5;
                uds.path = "Infantry/Infantry";
                uds.summonOffset = new Vector3(0, 10, 0);
                // The table uses 1 for air support, 6 for infantry and most ships, 10 for
                // buildings and garrison points, and 20 for vehicles, aircraft and ship 81. No
                // ordering rule over these values is enforced here.
                uds.attackPriority = 6;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 3;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 5;
                uds.maxExp = 15;
                uds.pop = 1;
                return uds;

            case 92:
                // Land and anti-air threat are both 7, the highest of the infantry, while its life
                // of 400 is lower than most.
                uds.name = "Javelin";
                uds.typeName = "Infantry";
                uds.description = "Effective against air and ground targets.";
                if (isCNLanguage())
                {
                    uds.name = "标枪";
                    uds.typeName = "步兵";
                    uds.description = "中距离打击空中和地面目标。";
                }
                uds.unitType = 92;
                uds.prefabId = "ac3gai02";
                uds.price = 500;
                uds.life = 400;
                uds.armorType = 4;
                uds.armor = 0;
                uds.trainTime = 5;
                uds.path = "Infantry/InfantryJavelin";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 7;
                uds.airThreat = 0;
                uds.antiAirThreat = 7;
                uds.hotkey = KeyCode.W;
                uds.exp = 6;
                uds.maxExp = 15;
                uds.pop = 1;
                return uds;

            case 93:
                // The cheapest infantry at 300, with the lowest exp award (3) and land threat 2.
                uds.name = "Rifleman";
                uds.typeName = "Infantry";
                uds.description = "Can fortify the tatic point.";
                if (isCNLanguage())
                {
                    uds.name = "步枪兵";
                    uds.typeName = "步兵";
                    uds.description = "能够在战略点建造防御工事。";
                }
                uds.unitType = 93;
                uds.prefabId = "ac3sai01";
                uds.price = 300;
                uds.life = 500;
                uds.armorType = 4;
                uds.armor = 0;
                uds.trainTime = 5;
                uds.path = "Infantry/Infantry";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 2;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 3;
                uds.maxExp = 15;
                uds.pop = 1;
                return uds;

            case 94:
                // Train time 3 is the shortest nonzero train time in the table. Air-support
                // entries use 0.
                uds.name = "Rocketman";
                uds.typeName = "Infantry";
                uds.description = "Effective against vehicles.";
                if (isCNLanguage())
                {
                    uds.name = "火箭兵";
                    uds.typeName = "步兵";
                    uds.description = "攻击空中和地面目标。";
                }
                uds.unitType = 94;
                uds.prefabId = "ac3sai02";
                uds.price = 400;
                uds.life = 300;
                uds.armorType = 4;
                uds.armor = 0;
                uds.trainTime = 3;
                uds.path = "Infantry/InfantryRocket";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 5;
                uds.airThreat = 0;
                uds.antiAirThreat = 5;
                uds.hotkey = KeyCode.W;
                uds.exp = 5;
                uds.maxExp = 15;
                uds.pop = 1;
                return uds;

            case 95:
                // The same price band as id 93 (350 against 300) and land threat 6, with hotkey F1
                // instead of Q.
                uds.name = "Grenadier";
                uds.typeName = "Assault Infantry";
                uds.description = "Effective against other infantries.";
                if (isCNLanguage())
                {
                    uds.name = "步枪兵";
                    uds.typeName = "基础步兵";
                    uds.description = "能够在战略点建造防御工事。";
                }
                uds.unitType = 95;
                uds.prefabId = "ac3nli01";
                uds.price = 350;
                uds.life = 550;
                uds.armorType = 4;
                uds.armor = 0;
                uds.trainTime = 5;
                uds.path = "Infantry/Infantry";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.landThreat = 6;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                uds.exp = 6;
                uds.maxExp = 15;
                uds.pop = 1;
                return uds;

            case 70:
                // Aircraft 70 and 76 set no prefabId. Aircraft entries from 70 to 76 use literal
                // sight 200, guard 160 and move-out 150, so SIGHT_RANGE and GUARD_RANGE edits
                // never reach them.
                uds.name = "Valkyrie";
                uds.typeName = "Heavy Bomber";
                uds.description = "Attack massive ground targets.";
                if (isCNLanguage())
                {
                    uds.name = "瓦格里";
                    uds.typeName = "重型轰炸机";
                    uds.description = "攻击大范围地面目标。";
                }
                uds.unitType = 70;
                uds.price = 3500;
                uds.life = 1000;
                uds.armorType = 1;
                uds.armor = 0;
                // trainTime is a float field. This entry writes 10.0f, and the other aircraft use
                // 8.0f, 10.0f or 60.0f.
                uds.trainTime = 10.0f;
                uds.path = "GA_Bomber02/GA_Bomber02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                // All three threat fields are 0 for aircraft 70 to 76, 78 and 79. countThreat
                // reports nothing for them, and only 77 returns an air threat of 5.
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                // exp 30 and maxExp 50 are the highest among aircraft, matching the top aircraft
                // price of 3500 and pop 5.
                uds.exp = 30;
                uds.maxExp = 50;
                uds.pop = 5;
                return uds;

            case 71:
                // The same name in both languages. Price 1000 and train time 8 make it the
                // cheapest and quickest of the trained aircraft.
                uds.name = "F-15";
                uds.typeName = "Fighter";
                uds.description = "Attack ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "F-15";
                    uds.typeName = "战斗机";
                    uds.description = "攻击地面和空中目标。";
                }
                uds.unitType = 71;
                uds.prefabId = "ac3sav08";
                uds.price = 1000;
                uds.life = 400;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 8.0f;
                uds.path = "SA_Fighter02/SA_Fighter02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 15;
                uds.maxExp = 35;
                uds.pop = 3;
                return uds;

            case 72:
                // Shares path, train time and ranges with id 71, and differs in price (1600), life
                // (500), exp (21) and prefabId.
                uds.name = "Tyr";
                uds.typeName = "Fighter";
                uds.description = "Attack ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "提尔";
                    uds.typeName = "战斗机";
                    uds.description = "攻击地面和空中目标。";
                }
                uds.unitType = 72;
                uds.prefabId = "ac3gav07";
                uds.price = 1600;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 8.0f;
                uds.path = "SA_Fighter02/SA_Fighter02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 21;
                uds.maxExp = 35;
                uds.pop = 3;
                return uds;

            case 73:
                // The same English name as id 70 but a different type and stats. Names cannot
                // serve as lookup keys.
                uds.name = "Valkyrie";
                uds.typeName = "Bomber";
                uds.description = "Attack ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "瓦尔基丽";
                    uds.typeName = "战斗机";
                    uds.description = "攻击地面和空中目标。";
                }
                uds.unitType = 73;
                uds.prefabId = "ac3gav08";
                uds.price = 2500;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 8.0f;
                uds.path = "SA_Fighter02/SA_Fighter02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.W;
                uds.exp = 25;
                uds.maxExp = 45;
                uds.pop = 4;
                return uds;

            case 74:
                // In Chinese mode the name stays in Latin letters, while typeName and description
                // change.
                uds.name = "Thunder";
                uds.typeName = "Bomber";
                uds.description = "Attack ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "Thunder";
                    uds.typeName = "战斗机";
                    uds.description = "攻击地面和空中目标。";
                }
                uds.unitType = 74;
                uds.prefabId = "ac3nlv08";
                uds.price = 2500;
                uds.life = 600;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 8.0f;
                uds.path = "SA_Fighter02/SA_Fighter02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.Q;
                uds.exp = 25;
                uds.maxExp = 45;
                uds.pop = 4;
                return uds;

            case 75:
                // Shares a prefab key with id 74. Its pop of 5 equals id 70's, the highest for an
                // aircraft.
                uds.name = "A-10";
                uds.typeName = "Striker";
                uds.description = "Attack massive ground targets.";
                if (isCNLanguage())
                {
                    uds.name = "A-10";
                    uds.typeName = "歼击机";
                    uds.description = "攻击大范围地面目标。";
                }
                uds.unitType = 75;
                uds.prefabId = "ac3nlv08";
                uds.price = 1800;
                uds.life = 750;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 10.0f;
                uds.path = "SA_Bomber02/SA_Bomber02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                uds.exp = 25;
                uds.maxExp = 35;
                uds.pop = 5;
                return uds;

            case 76:
                // Like id 70, this entry sets no prefabId. Its CN typeName differs in wording from
                // id 72's, although both English types read Fighter.
                uds.name = "Steel Claw";
                uds.typeName = "Fighter";
                uds.description = "Attack air and ground targets.";
                if (isCNLanguage())
                {
                    uds.name = "钢爪";
                    uds.typeName = "战斗攻击机";
                    uds.description = "攻击地面和空中目标。";
                }
                uds.unitType = 76;
                uds.price = 1500;
                uds.life = 550;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 10.0f;
                uds.path = "GA_Fighter02/GA_Fighter02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 200;
                uds.guardRange = 160;
                uds.moveOutRange = 150;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                uds.exp = 20;
                uds.maxExp = 35;
                uds.pop = 3;
                return uds;

            case 77:
                // Ids 77 to 79 are free (price 0), take no pop and train in 60. Id 77 has no
                // Chinese block, so its name shows in English in both modes.
                uds.name = "Hawk";
                uds.unitType = 77;
                uds.price = 0;
                uds.life = 300;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 60.0f;
                uds.path = "GA_Drone/GA_Drone";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                // Literal 100s, equal to the SIGHT_RANGE default but not linked to it, so editing
                // SIGHT_RANGE does not change these entries.
                uds.sightRange = 100;
                uds.guardRange = 100;
                uds.moveOutRange = 100;
                uds.landThreat = 0;
                // The only aircraft entry with a nonzero threat field, an air threat of 5.
                uds.airThreat = 5;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                uds.exp = 8;
                uds.maxExp = 20;
                uds.pop = 0;
                return uds;

            case 78:
                // The Chinese block writes the same name again, so both modes show identical text
                // for this entry.
                uds.name = "Su-25";
                uds.unitType = 78;
                if (isCNLanguage())
                {
                    uds.name = "Su-25";
                }
                uds.price = 0;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 60.0f;
                uds.path = "SA_Bomber/SA_Bomber";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 100;
                uds.guardRange = 100;
                uds.moveOutRange = 100;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                uds.exp = 10;
                uds.maxExp = 25;
                uds.pop = 0;
                return uds;

            case 79:
                // The Chinese block sets only the name. Like 77 and 78, this entry sets no
                // typeName or description.
                uds.name = "Falcon";
                uds.unitType = 79;
                if (isCNLanguage())
                {
                    uds.name = "猛禽";
                }
                uds.price = 0;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 60.0f;
                uds.path = "GA_Fighter01/GA_Fighter01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 100;
                uds.guardRange = 100;
                uds.moveOutRange = 100;
                uds.landThreat = 0;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F1;
                uds.exp = 10;
                uds.maxExp = 25;
                uds.pop = 0;
                return uds;

            case 80:
                // Ship entries 80 to 89 set a fixed sight 150 and move-out 100, and they are the
                // only entries that assign navyGuardRange and the two ship install steps.
                uds.name = "Privateer";
                uds.typeName = "Gunboat";
                uds.description = "Fast attacking boat.";
                if (isCNLanguage())
                {
                    uds.name = "海盗级";
                    uds.typeName = "导弹艇";
                    uds.description = "快速移动。";
                }
                uds.unitType = 80;
                uds.price = 600;
                uds.life = 700;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "SA_Ship04/SA_Ship04";
                uds.summonOffset = new Vector3(0, 10, 0);
                // A gunboat with attackPriority 6, the infantry value, while the destroyer 81 uses
                // the vehicle value of 20.
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 85;
                // Ships carry a guard range on water, separate from guardRange. For this boat they
                // are 200 and 85.
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 8;
                uds.airThreat = 0;
                uds.antiAirThreat = 8;
                uds.hotkey = KeyCode.F1;
                uds.exp = 10;
                uds.maxExp = 25;
                uds.pop = 3;
                // The install step pairs are (1,0) for 80, (1,1) for 81, 85 and 89, (2,1) for 86,
                // and (2,2) for 82, 83, 87 and 88. This class only stores them.
                uds.shipInstallStep1 = 1;
                uds.shipInstallStep2 = 0;
                return uds;

            case 81:
                // The only ship whose attackPriority is 20. Its anti-air threat of 12 is below its
                // land threat of 20.
                uds.name = "Guardian Class";
                uds.typeName = "Destroyer";
                uds.description = "Additional missile launcher.";
                if (isCNLanguage())
                {
                    uds.name = "伯克级";
                    uds.typeName = "驱逐舰";
                    uds.description = "远程导弹打击空中和地面目标。";
                }
                uds.unitType = 81;
                uds.price = 2000;
                uds.life = 2500;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 30;
                uds.path = "SA_Ship05/SA_Ship05";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 20;
                uds.sightRange = 150;
                uds.guardRange = 95;
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 20;
                uds.airThreat = 0;
                uds.antiAirThreat = 12;
                uds.hotkey = KeyCode.F2;
                uds.exp = 25;
                uds.maxExp = 50;
                uds.pop = 6;
                uds.shipInstallStep1 = 1;
                uds.shipInstallStep2 = 1;
                return uds;

            case 82:
                // Train time 20 and price 3200. Its land threat of 35 matches the cruiser 87.
                uds.name = "Command Class";
                uds.typeName = "Assault Ship";
                uds.description = "Carries 3 bombers.";
                if (isCNLanguage())
                {
                    uds.name = "命令级";
                    uds.typeName = "两栖突击舰";
                    uds.description = "装载3架轰炸机，大范围轰炸地面目标。";
                }
                uds.unitType = 82;
                uds.price = 3200;
                uds.life = 2400;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "SA_Carrier/SA_Carrier";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                // Ids 82 and 88 have guardRange equal to navyGuardRange, at 250 each. Every other
                // ship keeps guardRange between 85 and 145 under a navyGuardRange of 200.
                uds.guardRange = 250;
                uds.navyGuardRange = 250;
                uds.moveOutRange = 100;
                uds.landThreat = 35;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F3;
                uds.exp = 40;
                uds.maxExp = 80;
                uds.pop = 10;
                uds.shipInstallStep1 = 2;
                uds.shipInstallStep2 = 2;
                return uds;

            case 83:
                // The most life of any ship except id 88 (3200 against 3500), with land threat 40
                // and no anti-air.
                uds.name = "Conquer Class";
                uds.typeName = "Battleship";
                uds.description = "Heavy and massive bombardment.";
                if (isCNLanguage())
                {
                    uds.name = "征服级";
                    uds.typeName = "战列舰";
                    uds.description = "远距离大范围炮击地面目标。";
                }
                uds.unitType = 83;
                uds.price = 3500;
                uds.life = 3200;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "SA_Ship02/SA_Ship02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 145;
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 40;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F4;
                uds.exp = 40;
                uds.maxExp = 80;
                uds.pop = 10;
                uds.shipInstallStep1 = 2;
                uds.shipInstallStep2 = 2;
                return uds;

            case 85:
                // Sub-faction 14 uses ship 89 instead of this ship. The two share price 1000,
                // threat 10 and install steps (1,1).
                uds.name = "Trident Class";
                uds.typeName = "Frigate";
                uds.description = "Addtional missile launcher.";
                if (isCNLanguage())
                {
                    uds.name = "海狼级";
                    uds.typeName = "护卫舰";
                    uds.description = "远距离精确打击空中和地面目标。";
                }
                uds.unitType = 85;
                uds.price = 1000;
                uds.life = 1100;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "GA_Ship05/GA_Ship05";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 95;
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 10;
                uds.hotkey = KeyCode.F1;
                uds.exp = 15;
                uds.maxExp = 40;
                uds.pop = 4;
                uds.shipInstallStep1 = 1;
                uds.shipInstallStep2 = 1;
                return uds;

            case 86:
                // Install steps (2,1), the only ship with that mix. Its anti-air threat of 14
                // exceeds the 10 of the frigates.
                uds.name = "Poseidon Class";
                uds.typeName = "Destroyer";
                uds.description = "Additional anti rocket system.";
                if (isCNLanguage())
                {
                    uds.name = "波塞冬级";
                    uds.typeName = "驱逐舰";
                    uds.description = "大型反导弹系统。";
                }
                uds.unitType = 86;
                uds.price = 1800;
                uds.life = 1800;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "GA_Ship01/GA_Ship01";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 95;
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 18;
                uds.airThreat = 0;
                uds.antiAirThreat = 14;
                uds.hotkey = KeyCode.F2;
                uds.exp = 20;
                uds.maxExp = 50;
                uds.pop = 8;
                uds.shipInstallStep1 = 2;
                uds.shipInstallStep2 = 1;
                return uds;

            case 87:
                // The same guard, pop and install steps as id 83, at a lower price (2700 against
                // 3500) and land threat 35.
                uds.name = "Athena Class";
                uds.typeName = "Cruiser";
                uds.description = "Fast speed and accurate fire.";
                if (isCNLanguage())
                {
                    uds.name = "雅典娜级";
                    uds.typeName = "巡洋舰";
                    uds.description = "快速移动和精确打击。";
                }
                uds.unitType = 87;
                uds.price = 2700;
                uds.life = 2700;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "GA_Ship02/GA_Ship02";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 145;
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 35;
                uds.airThreat = 0;
                uds.antiAirThreat = 0;
                uds.hotkey = KeyCode.F3;
                uds.exp = 35;
                uds.maxExp = 80;
                uds.pop = 10;
                uds.shipInstallStep1 = 2;
                uds.shipInstallStep2 = 2;
                return uds;

            case 88:
                // The top of the table in price (4700), life (3500), pop (15) and threat (50 land
                // and 50 anti-air).
                uds.name = "Titan Class";
                uds.typeName = "Carrier";
                uds.description = "Carries 6 fighters that attack ground and air targets.";
                if (isCNLanguage())
                {
                    uds.name = "泰坦级";
                    uds.typeName = "航空母舰";
                    uds.description = "装载6架战斗机，精确打击空中和地面目标。";
                }
                uds.unitType = 88;
                uds.price = 4700;
                uds.life = 3500;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "GA_Carrier/GA_Carrier";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 250;
                uds.navyGuardRange = 250;
                uds.moveOutRange = 100;
                uds.landThreat = 50;
                uds.airThreat = 0;
                uds.antiAirThreat = 50;
                uds.hotkey = KeyCode.F4;
                uds.exp = 60;
                uds.maxExp = 80;
                uds.pop = 15;
                uds.shipInstallStep1 = 2;
                uds.shipInstallStep2 = 2;
                return uds;

            case 89:
                // Matches id 85 in every number except life (900 against 1100) and path.
                uds.name = "Visby Class";
                uds.typeName = "Frigate";
                uds.description = "Very fast speed.";
                if (isCNLanguage())
                {
                    uds.name = "维斯比级";
                    uds.typeName = "护卫舰";
                    uds.description = "非常快的移动速度。";
                }
                uds.unitType = 89;
                uds.price = 1000;
                uds.life = 900;
                uds.armorType = 2;
                uds.armor = 0;
                uds.trainTime = 20;
                uds.path = "GA_Ship04/GA_Ship04";
                uds.summonOffset = new Vector3(0, 10, 0);
                uds.attackPriority = 6;
                uds.sightRange = 150;
                uds.guardRange = 95;
                uds.navyGuardRange = 200;
                uds.moveOutRange = 100;
                uds.landThreat = 10;
                uds.airThreat = 0;
                uds.antiAirThreat = 10;
                uds.hotkey = KeyCode.F1;
                uds.exp = 15;
                uds.maxExp = 40;
                uds.pop = 4;
                uds.shipInstallStep1 = 1;
                uds.shipInstallStep2 = 1;
                return uds;

            //Air Support
            case 101:
                // Air-support entries 101 to 109 have no Chinese block, hotkey, typeName, exp or
                // pop. Their text stays English in both modes, and those fields keep their
                // UnitDataSet starting values.
                uds.name = "Drone";
                uds.unitType = 101;
                uds.price = 0;
                uds.life = 300;
                uds.armorType = 1;
                uds.armor = 0;
                // A train time of 0 separates air-support entries from every trained unit, which
                // all use a positive time.
                uds.trainTime = 0f;
                uds.path = "Bomber1/Drone";
                // attackPriority 1 is the lowest value in the table, used only by air-support
                // entries.
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Scouting in the air for a long time.";
                return uds;

            case 102:
                // The same price (1500) as every other air-support entry except 101, which is
                // free.
                uds.name = "F35";
                uds.unitType = 102;
                uds.price = 1500;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber2/F35";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Bombard centain area rapidly, can not be attacked by enemy antiair.";
                return uds;

            case 103:
                // A heavy gunship entry with life 1000, between 102's 500 and the 2000 used by 104
                // to 108.
                uds.name = "AC130";
                uds.unitType = 103;
                uds.price = 1500;
                uds.life = 1000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber3/AC130";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Heavy gunship unit, hovering in the air and attack enemies on the ground.";
                return uds;

            case 104:
                // Life 2000 is shared with ids 105 to 108. Price and armor are the same across all
                // of them.
                uds.name = "B2";
                uds.unitType = 104;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber4/B2";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Bombard centain area with heavy damage.";
                return uds;

            case 105:
                // Ids 105 and 108 share the same name and description and differ only in path.
                uds.name = "Su27";
                uds.unitType = 105;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber5/Su27";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Destroy at most 2 helicopters in targe area, can not be attacked by enemy antiair.";
                return uds;

            case 106:
                // getTalentData's talent 6 names 106 as its airSupportType, so
                // getAirSupportData(106) links this entry to that talent.
                uds.name = "JDAM";
                uds.unitType = 105;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber6/MissileLauncher";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Launcher a missile to the target ground immediately.";
                return uds;

            case 107:
                // The same numbers as 104 to 106 and 108, with a different path string.
                uds.name = "Su25";
                uds.unitType = 107;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber7/Su25";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Attck target medium area after a short time.";
                return uds;

            case 108:
                // The same strings as id 105 under a separate id and path.
                uds.name = "Su27";
                uds.unitType = 108;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber8/Su27";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Destroy at most 2 helicopters in targe area, can not be attacked by enemy antiair.";
                return uds;

            case 109:
                // The same description as id 102, with the same life (500) and price.
                uds.name = "F35-B";
                uds.unitType = 109;
                uds.price = 1500;
                uds.life = 500;
                uds.armorType = 1;
                uds.armor = 0;
                uds.trainTime = 0f;
                uds.path = "Bomber9/F35-B";
                uds.attackPriority = 1;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.description = "Bombard centain area rapidly, can not be attacked by enemy antiair.";
                return uds;

            //Buildings
            case 201:
                // Buildings 201 to 229 all set onGrid to true, share armorType 3 and a train time
                // of 18, and each names a preview asset beside its main path.
                uds.name = "Resource Center";
                uds.unitType = 201;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_resourcecenter";
                uds.previewPath = "sa_resourcecenter_preview";
                // Buildings use attackPriority 10, the same as the garrison entries 300 to 303.
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                // Building hotkeys repeat across the two sets (201, 211 and 221 all use Q), so a
                // key resolves to an entry only within one set.
                uds.hotkey = KeyCode.Q;
                uds.description = "Gather resources, need to be built on the platform.";
                uds.exp = 25;
                // Only the building entries 201 to 229 set this flag. Units and garrison points
                // leave it at its UnitDataSet default.
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "资源中心";
                    uds.description = "收集资源，需要建造在资源点上。";
                }
                return uds;

            case 202:
                // Command centers 202, 212 and 222 share price 2000, life 3000 and hotkey U.
                uds.name = "Command Center";
                uds.unitType = 202;
                uds.price = 2000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_commandcenter";
                uds.previewPath = "sa_commandcenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.U;
                uds.description = "Allow constructor to build building nearby.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "指挥中心";
                    uds.description = "允许工程车在其周围建造建筑。";
                }
                return uds;

            case 203:
                // The lowest building price at 800, shared with id 223, and exp 15 instead of the
                // usual 25.
                uds.name = "Barracks";
                uds.unitType = 203;
                uds.price = 800;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_barracks";
                uds.previewPath = "sa_barracks_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.W;
                uds.description = "Train infantries.";
                uds.exp = 15;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "兵营";
                    uds.description = "训练步兵单位。";
                }
                return uds;

            case 204:
                // Price 2000 and life 2500, with hotkey E. Id 224 uses F3 for its counterpart.
                uds.name = "Factory";
                uds.unitType = 204;
                uds.price = 2000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_factory";
                uds.previewPath = "sa_factory_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.E;
                uds.description = "Make land vehicles.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "兵工厂";
                    uds.description = "建造地面车辆。";
                }
                return uds;

            case 205:
                // Radar centers here share price 3000, while their life differs: 2500 for 205 and
                // 215, 2000 for 225.
                uds.name = "Radar Center";
                uds.unitType = 205;
                uds.price = 3000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_radarcenter";
                uds.previewPath = "sa_radarcenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.R;
                uds.description = "Provide Tier 2 technology.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "雷达站";
                    uds.description = "解锁2级科技。";
                }
                return uds;

            case 206:
                uds.name = "Power Plant";
                uds.unitType = 206;
                // The highest building price at 4000, shared with ids 217 and 227.
                uds.price = 4000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_powerplant";
                uds.previewPath = "sa_powerplant_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.Y;
                uds.description = "Provide Tier 3 technology";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "发电厂";
                    uds.description = "解锁3级科技。";
                }
                return uds;

            case 207:
                // Uses the static firebase sight and guard ranges, but moveOutRange still comes
                // from the instance field, so it mixes shared and per-instance values.
                uds.name = "Firebase";
                uds.unitType = 207;
                uds.price = 700;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_firebase";
                uds.previewPath = "sa_firebase_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.I;
                uds.description = "Can garrison 4 infantries.";
                uds.exp = 10;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "防御工事";
                    uds.description = "能够驻扎4名步兵。";
                }
                return uds;

            case 208:
                // Airfields 208, 216 and 226 share price 2000 and hotkey T. Life is 2500 for 208
                // and 216 and 3000 for 226.
                uds.name = "Airfield";
                uds.unitType = 208;
                uds.price = 2000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_airfield";
                uds.previewPath = "sa_airfield_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.T;
                uds.description = "Make fighters and strikers.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "空军基地";
                    uds.description = "建造战斗机和攻击机。";
                }
                return uds;

            case 209:
                // Hotkey O, which building 229 also uses.
                uds.name = "Artillery Field";
                uds.unitType = 209;
                uds.price = 2000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "sa_artilleryfield";
                uds.previewPath = "sa_artilleryfield_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.O;
                uds.description = "Artillery supports on captured points.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "炮兵基地";
                    uds.description = "对已经占领的资源点提供炮火支援。";
                }
                return uds;

            case 211:
                // The same numbers and strings as id 201. It differs in unitType and the asset
                // names.
                uds.name = "Resource Center";
                uds.unitType = 211;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_resourcecenter";
                uds.previewPath = "nl_resourcecenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.Q;
                uds.description = "Gather resources, need to be built on the platform.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "资源中心";
                    uds.description = "收集资源，需要建造在资源点上。";
                }
                return uds;

            case 212:
                // Mirrors id 202 apart from its id and asset names.
                uds.name = "Command Center";
                uds.unitType = 212;
                uds.price = 2000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_commandcenter";
                uds.previewPath = "nl_commandcenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.U;
                uds.description = "Allow constructor to build building nearby.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "指挥中心";
                    uds.description = "允许工程车在其周围建造建筑。";
                }
                return uds;

            case 213:
                // Price 3000 and life 3000, the same life as the command centers.
                uds.name = "Mercenary Camp";
                uds.unitType = 213;
                uds.price = 3000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_camp";
                uds.previewPath = "nl_camp_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.W;
                uds.description = "Recruit mercenaries immediately.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "雇佣兵营";
                    uds.description = "立即招募雇佣兵单位。";
                }
                return uds;

            case 214:
                // Price 3000 and life 2500, with hotkey E, matching the hotkey of factory 204.
                uds.name = "Helipad";
                uds.unitType = 214;
                uds.price = 3000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_helipad";
                uds.previewPath = "nl_helipad_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.E;
                uds.description = "Deploy gunships immediately.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "直升机机场";
                    uds.description = "立即部署直升机单位。";
                }
                return uds;

            case 215:
                // Hotkey R is shared with radar centers 205 and 225.
                uds.name = "Intelligence Center";
                uds.unitType = 215;
                uds.price = 3000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_radarcenter";
                uds.previewPath = "nl_radarcenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.R;
                uds.description = "Destroy enemies reduce legion tech time.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "情报中心";
                    uds.description = "消灭敌军-5军团科技时间。己方单位被消灭时返还5%造价的资金。";
                }
                return uds;

            case 216:
                // The same price and life as airfield 208. Only its text and asset names differ.
                uds.name = "Airfield";
                uds.unitType = 216;
                uds.price = 2000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_airfield";
                uds.previewPath = "nl_airfield_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.T;
                uds.description = "Make strikers.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "飞机场";
                    uds.description = "建造军团空军单位。";
                }
                return uds;

            case 217:
                // Uses the static firebase ranges, so its sight and guard stay at 100 and 70,
                // unlike the other non-defensive buildings.
                uds.name = "War Factory";
                uds.unitType = 217;
                uds.price = 4000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_factory";
                uds.previewPath = "nl_factory_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.Y;
                uds.description = "Deploy legion ground vehicles immediately.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "兵工厂";
                    uds.description = "部署军团地面单位。";
                }
                return uds;

            case 218:
                // Price 1200 and exp 15, shared with missile base 228. Both use the static
                // firebase ranges.
                uds.name = "Missile Launcher";
                uds.unitType = 218;
                uds.price = 1200;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "nl_missilebase";
                uds.previewPath = "nl_missilebase_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.I;
                uds.description = "Can attack ground and air enemies.";
                uds.exp = 15;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "导弹塔";
                    uds.description = "远距离精确打击空中和地面单位。";
                }
                return uds;

            case 221:
                // Numbers and text match 201 and 211. Only the asset names differ.
                uds.name = "Resource Center";
                uds.unitType = 211;
                uds.price = 1500;
                uds.life = 2000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_resourcecenter";
                uds.previewPath = "ga_resourcecenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.Q;
                uds.description = "Gather resources, need to be built on the platform.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "资源中心";
                    uds.description = "收集资源，需要建造在资源点上。";
                }
                return uds;

            case 222:
                // Mirrors ids 202 and 212 apart from its id and asset names.
                uds.name = "Command Center";
                uds.unitType = 222;
                uds.price = 2000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_commandcenter";
                uds.previewPath = "ga_commandcenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.U;
                uds.description = "Allow constructor to build building nearby.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "指挥中心";
                    uds.description = "允许工程车在其周围建造建筑。";
                }
                return uds;

            case 223:
                // The same numbers as id 203, with hotkey W and exp 15.
                uds.name = "Barracks";
                uds.unitType = 223;
                uds.price = 800;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_barracks";
                uds.previewPath = "ga_barracks_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.W;
                uds.description = "Train infantries.";
                uds.exp = 15;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "兵营";
                    uds.description = "训练步兵单位。";
                }
                return uds;

            case 224:
                // Hotkey F3, where factory 204 uses E.
                uds.name = "Factory";
                uds.unitType = 224;
                uds.price = 2000;
                uds.life = 2500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_factory";
                uds.previewPath = "ga_factory_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.F3;
                uds.description = "Deploy emeny ground vehicles.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "飞机场";
                    uds.description = "部署车辆单位。";
                }
                return uds;

            case 225:
                // Life 2000, lower than radar center 205's 2500 at the same price.
                uds.name = "Radar Center";
                uds.unitType = 225;
                uds.price = 3000;
                uds.life = 2000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_radarcenter";
                uds.previewPath = "ga_radarcenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.R;
                uds.description = "Provide Tier 2 technology, deploy gunships.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "直升机平台";
                    uds.description = "解锁2级科技，部署武装直升机。";
                }
                return uds;

            case 226:
                // Life 3000, more than the other airfields' 2500.
                uds.name = "Airfield";
                uds.unitType = 226;
                uds.price = 2000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_airfield";
                uds.previewPath = "ga_airfield_preview";
                uds.attackPriority = 10;
                uds.sightRange = SIGHT_RANGE;
                uds.guardRange = GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.T;
                uds.description = "Make Strikers.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "雷达站";
                    uds.description = "解锁3级科技。";
                }
                return uds;

            case 227:
                // Price 4000 and the static firebase ranges, like 217.
                uds.name = "Space Center";
                uds.unitType = 227;
                uds.price = 4000;
                uds.life = 3000;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_spacecenter";
                uds.previewPath = "ga_spacecenter_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.Y;
                uds.description = "Bmies.";
                uds.exp = 25;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "警戒炮";
                    uds.description = "快速攻击空中和地面单位。";
                }
                return uds;

            case 228:
                // The same numbers as 218. Only the text and asset names differ.
                uds.name = "Missile Launcher";
                uds.unitType = 228;
                uds.price = 1200;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_missilebase";
                uds.previewPath = "ga_missilebase_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.I;
                uds.description = "Attack ground and air enemies.";
                uds.exp = 15;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "导弹塔";
                    uds.description = "精确打击空中和地面单位。";
                }
                return uds;

            case 229:
                // Price 1800 and exp 15. It uses the static firebase ranges like the other
                // defensive buildings.
                uds.name = "Cannon";
                uds.unitType = 229;
                uds.price = 1800;
                uds.life = 1500;
                uds.armorType = 3;
                uds.armor = 0;
                uds.trainTime = 18.0f;
                uds.path = "ga_cannonbase";
                uds.previewPath = "ga_cannonbase_preview";
                uds.attackPriority = 10;
                uds.sightRange = FIREBASE_SIGHT_RANGE;
                uds.guardRange = FIREBASE_GUARD_RANGE;
                uds.moveOutRange = MOVEOUT_RANGE;
                uds.hotkey = KeyCode.O;
                uds.description = "Advanced defence building, attack ground enemies from long range.";
                uds.exp = 15;
                uds.onGrid = true;
                if (isCNLanguage())
                {
                    uds.name = "炮塔";
                    uds.description = "远距离精确打击敌人地面单位。";
                }
                return uds;

            default:
                // The only branch that returns null. countPrice and countThreat dereference the
                // result at once, so an id without a case throws a NullReferenceException there.
                return null;
        }
    }

    //query unit type string
    public string getUnitTypeString(int unitType)
    {
        // The GameTool checks are tried in order: vehicle, jet or ship first, then infantry. Any
        // id none of them accepts, including ids with no getUnitData case, falls through to the
        // building label.
        if (GameTool.isLandAndAirVehicleUnit(unitType) || GameTool.isJetUnit(unitType) || GameTool.isShipUnit(unitType))
        {
            // Each branch returns a hard-coded pair, one string per language, chosen at call time.
            if (isCNLanguage())
            {
                return "机械";
            }
            else
            {
                return "Vehicle";
            }
        }
        else if (GameTool.isInfantryUnit(unitType))
        {
            if (isCNLanguage())
            {
                return "步兵";
            }
            else
            {
                return "Men";
            }
        }
        else
        {
            if (isCNLanguage())
            {
                return "建筑";
            }
            else
            {
                return "Building";
            }
        }
    }
    //query weapon type string
    public string getWeaponTypeString(int weaponType)
    {
        // Maps weapon type 1 to "Normal", 2 to "Anti Armor" and 3 to "Explosion", or to their
        // Chinese labels. Any other value returns an empty string rather than null.
        switch (weaponType)
        {
            case 1:
                if (isCNLanguage())
                {
                    return "反步兵";
                }
                else
                {
                    return "Normal";
                }
            case 2:
                if (isCNLanguage())
                {
                    return "反装甲";
                }
                else
                {
                    return "Anti Armor";
                }
            case 3:
                if (isCNLanguage())
                {
                    return "爆炸";
                }
                else
                {
                    return "Explosion";
                }
            default:
                return "";
        }
    }
    //query armor type string
    public string getArmorTypeString(int armorType)
    {
        // Maps 1 to "Light" and 2 to "Heavy". Both 3 and 4 return "Building", so infantry
        // (armorType 4) and buildings (3) get the same label. Other values return an empty string.
        switch (armorType)
        {
            case 1:
                if (isCNLanguage())
                {
                    return "轻型";
                }
                else
                {
                    return "Light";
                }
            case 2:
                if (isCNLanguage())
                {
                    return "重甲";
                }
                else
                {
                    return "Heavy";
                }
            case 3:
                if (isCNLanguage())
                {
                    return "建筑";
                }
                else
                {
                    return "Building";
                }
            case 4:
                if (isCNLanguage())
                {
                    return "建筑";
                }
                else
                {
                    return "Building";
                }
            default:
                return "";
        }
    }

    //count the price of the unit
    public int countPrice(int unitType)
    {
        // Goes through the static ud, not this, so it needs Awake to have run. For example,
        // countPrice(204) returns 2000, and an unknown id throws because getUnitData returns null.
        return ud.getUnitData(unitType).price;
    }
    //count the threat of the unit
    public void countThreat(int armySetId, int unitType, out int landThreat, out int airThreat, out int antiAirThreat)
    {
        // One lookup through ud, after which the three out values are copied from it.
        // countThreat(…, 37, …) gives 13, 0 and 13. With an unknown id the call throws before any
        // out value is set.
        UnitDataSet uds = ud.getUnitData(unitType);
        landThreat = uds.landThreat;
        airThreat = uds.airThreat;
        antiAirThreat = uds.antiAirThreat;
    }

    //query ability data
    public AbilityDataSet getAbilityData(int abilityId)
    {
        // Unlike getUnitData, the default case returns the new empty object, so callers never
        // receive null but must check its fields to detect an unknown id.
        AbilityDataSet ads = new AbilityDataSet();

        switch (abilityId)
        {
            case 1:
                ads.title = "Attack Move";
                // Command hotkeys are F, C, G, Z, X and R. R is also the hotkey of several units
                // and buildings, so the keys overlap across tables.
                ads.hotKey = KeyCode.F;
                ads.description = "Move to targetpoint, attack any enemies engaging.";
                if (isCNLanguage())
                {
                    ads.title = "移动攻击";
                    ads.description = "移动到目标区域，自动寻找攻击目标。";
                }
                return ads;

            case 2:
                ads.title = "Reverse";
                ads.hotKey = KeyCode.C;
                ads.description = "Vehicle reverse move a short distance.";
                if (isCNLanguage())
                {
                    ads.title = "倒车";
                    ads.description = "向后倒车一段距离。";
                }
                return ads;

            case 3:
                ads.title = "Select Combat Units";
                ads.hotKey = KeyCode.G;
                ads.description = "Select all combat units.";
                if (isCNLanguage())
                {
                    ads.title = "全体作战单位";
                    ads.description = "选择全体作战单位。";
                }
                return ads;

            case 4:
                ads.title = "Auto Get In";
                ads.hotKey = KeyCode.Z;
                ads.description = "Infantry garrision into nearby transport vehicles automatically.";
                if (isCNLanguage())
                {
                    ads.title = "自动登车";
                    ads.description = "步兵自动登上附近的运兵车。";
                }
                return ads;

            case 5:
                ads.title = "Get Out";
                ads.hotKey = KeyCode.X;
                ads.description = "Infantry get out from garrison buildings and vehicles.";
                if (isCNLanguage())
                {
                    ads.title = "退出";
                    ads.description = "步兵退出运兵车或建筑。";
                }
                return ads;

            case 6:
                ads.title = "Stop";
                ads.hotKey = KeyCode.R;
                ads.description = "Stop moving.";
                if (isCNLanguage())
                {
                    ads.title = "停止";
                    ads.description = "停止移动。";
                }
                return ads;

            default:
                return ads;
        }
    }
    //query upgrade data
    public UpgradeDataSet getUpgradeData(int upgradeId)
    {
        // Only ids 400 and 401 are defined. Any other id returns a new empty data set instead of
        // null.
        UpgradeDataSet uds = new UpgradeDataSet();

        switch (upgradeId)
        {
            case 400:
                uds.title = "Add Missile Launcher";
                uds.hotKey = KeyCode.F1;
                uds.description = "Add a missile launcher on the firebase, can attack both ground and air enemies.";
                // getUpgradeData(400).price returns 800 and 401 returns 1000. The price lives only
                // in this table.
                uds.price = 800;
                if (isCNLanguage())
                {
                    uds.title = "安装导弹发射塔";
                    uds.description = "安装导弹发射塔，中距离打击空中和地面目标。";
                }
                return uds;

            case 401:
                uds.title = "Add Field Cannon";
                uds.hotKey = KeyCode.F2;
                uds.description = "Add a heavy cannon on the firebase, cann attack ground enemies in a long range.";
                uds.price = 1000;
                if (isCNLanguage())
                {
                    uds.title = "安装野战炮";
                    uds.description = "安装一门野战炮，远距离打击地面目标。";
                }
                return uds;

            default:
                return uds;
        }
    }

    //query talent data
    public TalentDataSet getTalentData(int talentId)
    {
        // Cases 1 to 18 each set their own id. The default returns a fresh object whose id is left
        // unset, and getAirSupportData reads that id to know when to stop its scan.
        TalentDataSet tds = new TalentDataSet();

        switch (talentId)
        {
            case 1:
                tds.id = 1;
                // Talent types used are 1, 2, 3 and 4. Only type-2 entries (2, 3 and 6) set
                // airSupportType, cooldown, wait time and iconRadius.
                tds.type = 1;
                tds.name = "Elite Force";
                tds.description = "When a unit levels up to vertain level, refund 100% of its cost, ground vehicle add laser guard system.";
                tds.iconPath = "talent_1";
                if (isCNLanguage())
                {
                    tds.name = "精英部队";
                    tds.description = "当单位升级时，退还100%造价，地面车辆获得激光防护系统。";
                }
                return tds;

            case 2:
                tds.id = 2;
                tds.type = 2;
                tds.targetType = 2;
                // Talent 2 alone sets targetType, to 2. Its airSupportType 121 lets
                // getAirSupportData(121) return this entry after checking talent 1.
                tds.airSupportType = 121;
                tds.airSupportCoolDownTime = 150;
                tds.airSupportWaitTime = 0;
                tds.iconRadius = 3;
                tds.name = "Field Promotion";
                tds.description = "Level up target unit instantly and recover 50% HP.";
                tds.iconPath = "talent_2";
                if (isCNLanguage())
                {
                    tds.name = "战地晋升";
                    tds.description = "直接升级目标单位为老兵等级，立即恢复50%生命值。";
                }
                return tds;

            case 3:
                tds.id = 3;
                tds.type = 2;
                // Talent 3 sets iconType 2 and iconRadius 10, where talents 2 and 6 leave iconType
                // unset and use radius 3.
                tds.airSupportType = 122;
                tds.airSupportCoolDownTime = 120;
                tds.airSupportWaitTime = 0;
                tds.iconType = 2;
                tds.iconRadius = 10;
                tds.name = "Rapid Repair";
                tds.description = "Repair vehicles in the target area of 33% hp.";
                tds.iconPath = "talent_3";
                if (isCNLanguage())
                {
                    tds.name = "快速修理";
                    tds.description = "立即修理区域内机械单位33%生命值";
                }
                return tds;

            case 4:
                tds.id = 4;
                tds.type = 1;
                tds.name = "Time Stone";
                tds.description = "Fighters and bombers -50% reloading time.";
                tds.iconPath = "talent_4";
                if (isCNLanguage())
                {
                    tds.name = "时间宝石";
                    tds.description = "战斗机与轰炸机-50%装弹时间。";
                }
                return tds;

            case 5:
                tds.id = 5;
                tds.type = 1;
                tds.name = "Aired-based laser system";
                tds.description = "Fighters and bombers install laser guard system.";
                tds.iconPath = "talent_5";
                if (isCNLanguage())
                {
                    tds.name = "机载激光防护系统";
                    tds.description = "战斗机与轰炸机获得机载激光防护系统。";
                }
                return tds;

            case 6:
                tds.id = 6;
                tds.type = 2;
                // airSupportType 106 matches getUnitData case 106, so getAirSupportData(106)
                // returns this talent at the sixth step of its scan.
                tds.airSupportType = 106;
                tds.airSupportCoolDownTime = 180;
                // The only nonzero wait time, at 0.5. The other type-2 talents wait 0.
                tds.airSupportWaitTime = 0.5f;
                tds.iconRadius = 3;
                tds.name = "Quake";
                tds.description = "Fire a missile to the target point immediately.";
                tds.iconPath = "talent_6";
                if (isCNLanguage())
                {
                    tds.name = "雷神之锤";
                    tds.description = "直接打击目标区域。";
                }
                return tds;

            case 7:
                tds.id = 7;
                tds.type = 1;
                tds.name = "Hit and run";
                tds.description = "When captured 1 point, light vehicles can attack when moving";
                tds.iconPath = "talent_7";
                if (isCNLanguage())
                {
                    tds.name = "移动火力";
                    tds.description = "当占领一个资源点时，悍马和雄鹿能够在移动时攻击。";
                }
                return tds;

            case 8:
                tds.id = 8;
                tds.type = 1;
                tds.name = "Elite Infantry";
                tds.description = "When captured 1 point, all infantries upgrade to vertain level.";
                tds.iconPath = "talent_8";
                if (isCNLanguage())
                {
                    tds.name = "精英步兵";
                    tds.description = "当占领一个资源点时，所有步兵单位升级为老兵等级。";
                }
                return tds;

            case 9:
                tds.id = 9;
                tds.type = 1;
                tds.name = "Modulal Weapon";
                tds.description = "When captured 2 points, main battle tanks add gatting guns.";
                tds.iconPath = "talent_9";
                if (isCNLanguage())
                {
                    tds.name = "模块化武器";
                    tds.description = "当占领两个资源点时，主战坦克增加一门机枪。";
                }
                return tds;

            case 10:
                tds.id = 10;
                tds.type = 1;
                tds.name = "Elite Air Force";
                tds.description = "When captured 2 points, all air forces upgrade to vertain level.";
                tds.iconPath = "talent_10";
                if (isCNLanguage())
                {
                    tds.name = "精英空军";
                    tds.description = "当占领两个资源点时，所有空军单位升级为老兵等级。";
                }
                return tds;

            case 11:
                tds.id = 11;
                tds.type = 1;
                tds.name = "Over Watch";
                tds.description = "When captured 3 points, artillery field fire speed +100%.";
                tds.iconPath = "talent_11";
                if (isCNLanguage())
                {
                    tds.name = "监视炮火";
                    tds.description = "当占领三个资源点时，炮兵营地+100%开火速度。";
                }
                return tds;

            case 12:
                tds.id = 12;
                tds.type = 1;
                tds.name = "Elite Armor";
                tds.description = "When captured 2 points, all ground vehicles upgrade to vertain level.";
                tds.iconPath = "talent_12";
                if (isCNLanguage())
                {
                    tds.name = "精英装甲";
                    tds.description = "当占领三个资源点时，  所有地面装甲单位升级为老兵等级。";
                }
                return tds;

            case 13:
                tds.id = 13;
                // Talents 13 and 18 use type 4, while 15 and 16 use type 3. This class attaches no
                // behaviour to the type values.
                tds.type = 4;
                tds.name = "Black Gold";
                tds.description = "+2000 Cash at one time, -30s legion time.";
                tds.iconPath = "talent_13";
                if (isCNLanguage())
                {
                    tds.name = "黑金";
                    tds.description = "直接获得2000现金，-30秒军团科技时间。";
                }
                return tds;

            case 14:
                tds.id = 14;
                tds.type = 1;
                tds.name = "Rifle Grenade";
                tds.description = "Rifleman can fire rifle grenades, -30s legion time.";
                tds.iconPath = "talent_14";
                if (isCNLanguage())
                {
                    tds.name = "掷弹兵";
                    tds.description = "步枪兵能够发射枪榴弹，-30秒军团科技时间。";
                }
                return tds;

            case 15:
                tds.id = 15;
                tds.type = 3;
                tds.name = "Centauro";
                tds.description = "Unlock Centauro in the camp, unlock -30s legion time.";
                tds.iconPath = "talent_15";
                if (isCNLanguage())
                {
                    tds.name = "人马座";
                    tds.description = "佣兵营中解锁人马座火力支援车，-30秒军团科技时间。";
                }
                return tds;

            case 16:
                tds.id = 16;
                tds.type = 3;
                tds.name = "Supply Line";
                tds.description = "Unit supply time -50%, unlock -30s legion time.";
                tds.iconPath = "talent_16";
                if (isCNLanguage())
                {
                    tds.name = "补给线";
                    tds.description = "单位刷新时间-50%，-30秒军团科技时间。";
                }
                return tds;

            case 17:
                tds.id = 17;
                tds.type = 1;
                tds.name = "Elite Mercenary";
                tds.description = "Units made in Mercenary Camp will be upgraded to vertain level, -30s legion time.";
                tds.iconPath = "talent_17";
                if (isCNLanguage())
                {
                    tds.name = "精英雇佣兵";
                    tds.description = "雇佣兵营生产单位出厂时自动升级为老兵等级，-30秒军团科技时间。";
                }
                return tds;

            case 18:
                tds.id = 18;
                tds.type = 4;
                tds.name = "Warlord";
                tds.description = "Unlock Scud-b in War Factory, unlock legion tech.";
                tds.iconPath = "talent_18";
                if (isCNLanguage())
                {
                    tds.name = "战争领主";
                    tds.description = "解锁Scud-b导弹发射车，直接解锁军团科技。";
                }
                return tds;

            default:
                return tds;
        }
    }
    //query unit ability data
    public UnitAbilityDataSet getUnitAbilityData(int abilityId)
    {
        // Built on demand like the other tables. By the section comments, type 1 marks a building
        // choice, 2 a unit choice and 3 a firebase weapon. The default returns an empty object,
        // not null.
        UnitAbilityDataSet uads = new UnitAbilityDataSet();

        switch (abilityId)
        {
            //begin of infantry select
            case 11:
                uads.id = 11;
                uads.name = "Grenadier";
                uads.type = 2;
                uads.requirement = 0;
                // index holds a unit id. Infantry choices 11 to 14 point to 91 to 94, so
                // getUnitData(uads.index) reaches the unit's stats.
                uads.index = 91;
                // Icon paths mostly follow Icons/Units/unit_<index>_0. The firebase and weapon
                // choices below point to other units' icons.
                uads.iconPath = "Icons/Units/unit_91_0";
                uads.description = "Basic infantry, can garrison into buildings.";
                return uads;

            case 12:
                uads.id = 12;
                uads.name = "Missile Infantry";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 92;
                uads.iconPath = "Icons/Units/unit_92_0";
                uads.description = "Can attack both air and ground vehicles.";
                return uads;

            case 13:
                uads.id = 13;
                uads.name = "Rifleman";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 93;
                uads.iconPath = "Icons/Units/unit_93_0";
                uads.description = "Very effect against infantries and ground vehicles.";
                return uads;

            case 14:
                uads.id = 14;
                uads.name = "Javelin";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 94;
                uads.iconPath = "Icons/Units/unit_94_0";
                uads.description = "Very effect against infantries and ground vehicles.";
                return uads;
            //end of infantry select

            //begin skill select
            case 111:
                uads.id = 111;
                uads.name = "Tank";
                uads.type = 2;
                // requirement is stored as given. Values across the unit choices range from 0 to
                // 9, and this class does not check them.
                uads.requirement = 2;
                uads.index = 11;
                uads.iconPath = "Icons/Units/unit_11_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 112:
                uads.id = 112;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 12;
                uads.iconPath = "Icons/Units/unit_13_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 113:
                uads.id = 113;
                uads.name = "Odin";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 13;
                uads.iconPath = "Icons/Units/unit_13_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 114:
                uads.id = 114;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 14;
                uads.iconPath = "Icons/Units/unit_14_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 115:
                uads.id = 115;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 15;
                uads.iconPath = "Icons/Units/unit_15_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 116:
                uads.id = 116;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 16;
                uads.iconPath = "Icons/Units/unit_16_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 117:
                uads.id = 117;
                uads.name = "Leopard MLRS";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 17;
                uads.iconPath = "Icons/Units/unit_17_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 121:
                uads.id = 121;
                uads.name = "Rocket Pickup";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 21;
                uads.iconPath = "Icons/Units/unit_21_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 122:
                uads.id = 122;
                uads.name = "T-72";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 22;
                uads.iconPath = "Icons/Units/unit_22_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 123:
                uads.id = 123;
                uads.name = "Challenger II";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 23;
                uads.iconPath = "Icons/Units/unit_23_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 124:
                uads.id = 124;
                uads.name = "Warrior";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 24;
                uads.iconPath = "Icons/Units/unit_24_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 125:
                uads.id = 125;
                uads.name = "Gladiator";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 25;
                uads.iconPath = "Icons/Units/unit_25_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 126:
                uads.id = 126;
                uads.name = "Stormer";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 26;
                uads.iconPath = "Icons/Units/unit_26_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 127:
                uads.id = 127;
                uads.name = "M-500";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 27;
                uads.iconPath = "Icons/Units/unit_27_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;


            case 128:
                uads.id = 128;
                uads.name = "Scud-b";
                uads.type = 2;
                // requirement 7 appears only here. The other unit and building choices use 0, 1,
                // 2, 3, 5, 6 or 9.
                uads.requirement = 7;
                uads.index = 28;
                uads.iconPath = "Icons/Units/unit_28_0";
                uads.description = "";
                return uads;

            case 129:
                uads.id = 129;
                uads.name = "Lav-25";
                uads.type = 2;
                uads.requirement = 1;
                uads.index = 29;
                uads.iconPath = "Icons/Units/unit_29_0";
                uads.description = "Additional anti-tank rocket launcher.";
                return uads;

            case 130:
                uads.id = 130;
                uads.name = "Armored Excavator";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 30;
                uads.iconPath = "Icons/Units/unit_30_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 131:
                uads.id = 131;
                uads.name = "Leopard 3";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 31;
                uads.iconPath = "Icons/Units/unit_31_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 132:
                uads.id = 132;
                uads.name = "Autocannon Truck";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 32;
                uads.iconPath = "Icons/Units/unit_32_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 133:
                uads.id = 133;
                uads.name = "BTR-100";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 33;
                uads.iconPath = "Icons/Units/unit_33_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 134:
                uads.id = 134;
                uads.name = "Transport Truck";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 34;
                uads.iconPath = "Icons/Units/unit_34_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 135:
                uads.id = 135;
                uads.name = "Garm";
                uads.type = 2;
                uads.requirement = 1;
                uads.index = 35;
                uads.iconPath = "Icons/Units/unit_35_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 136:
                uads.id = 136;
                uads.name = "MGS";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 36;
                uads.iconPath = "Icons/Units/unit_36_0";
                uads.description = "";
                return uads;

            case 137:
                uads.id = 137;
                uads.name = "Scud-B";
                uads.type = 2;
                uads.requirement = 9;
                uads.index = 37;
                uads.iconPath = "Icons/Units/unit_37_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 138:
                uads.id = 138;
                uads.name = "Mi-24";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 38;
                uads.iconPath = "Icons/Units/unit_38_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 139:
                uads.id = 139;
                uads.name = "UH-60";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 39;
                uads.iconPath = "Icons/Units/unit_39_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 140:
                uads.id = 140;
                uads.name = "Scud-B";
                uads.type = 2;
                uads.requirement = 0;
                // Ids 137 and 140 both point at index 37 with the same icon, but their
                // requirements are 9 and 0.
                uads.index = 37;
                uads.iconPath = "Icons/Units/unit_37_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            //High Tech
            case 141:
                uads.id = 141;
                uads.name = "Orca";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 41;
                uads.iconPath = "Icons/Units/unit_41_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 142:
                uads.id = 142;
                uads.name = "Hound";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 42;
                uads.iconPath = "Icons/Units/unit_42_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 143:
                uads.id = 143;
                uads.name = "Stag";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 43;
                uads.iconPath = "Icons/Units/unit_43_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 144:
                uads.id = 144;
                uads.name = "Gladiator";
                uads.type = 2;
                uads.requirement = 1;
                uads.index = 44;
                uads.iconPath = "Icons/Units/unit_44_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 145:
                uads.id = 145;
                uads.name = "Whale Shark";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 45;
                uads.iconPath = "Icons/Units/unit_45_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 146:
                uads.id = 146;
                uads.name = "Typhoon";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 46;
                uads.iconPath = "Icons/Units/unit_46_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 147:
                uads.id = 147;
                uads.name = "Armata 2.0";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 47;
                uads.iconPath = "Icons/Units/unit_47_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 148:
                uads.id = 148;
                uads.name = "Champion";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 48;
                uads.iconPath = "Icons/Units/unit_48_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 149:
                uads.id = 149;
                uads.name = "Hoplite";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 49;
                uads.iconPath = "Icons/Units/unit_49_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 150:
                uads.id = 150;
                uads.name = "Quake";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 50;
                uads.iconPath = "Icons/Units/unit_50_0";
                uads.description = "High tech main battle tank unit with laser interupt device.";
                return uads;

            case 161://helicopter
                // The helicopter choices 161 to 165 point to gunship ids 61 to 65, with
                // requirements of 0, 3 or 6.
                uads.id = 161;
                uads.name = "AH-64";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 61;
                uads.iconPath = "Icons/Units/unit_61_0";
                uads.description = "Fast speed gunship with interupt laser device.";
                return uads;

            case 162://helicopter
                uads.id = 162;
                uads.name = "Battle Hawk";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 62;
                uads.iconPath = "Icons/Units/unit_62_0";
                uads.description = "Powerful bombardment gunship.";
                return uads;

            case 163://helicopter
                uads.id = 163;
                uads.name = "Mi-24";
                uads.type = 2;
                uads.requirement = 6;
                uads.index = 63;
                uads.iconPath = "Icons/Units/unit_63_0";
                uads.description = "Fast speed gunship with interupt laser device.";
                return uads;

            case 164://helicopter
                uads.id = 164;
                uads.name = "MBB";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 64;
                uads.iconPath = "Icons/Units/unit_64_0";
                uads.description = "";
                return uads;

            case 165://helicopter
                uads.id = 165;
                uads.name = "Peace Fotress";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 65;
                uads.iconPath = "Icons/Units/unit_65_0";
                uads.description = "";
                return uads;

            case 170:
                // Aircraft choices 170 to 174 point to index 70 to 74, and several share the
                // description text.
                uads.id = 170;
                uads.name = "Valkyrie";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 70;
                uads.iconPath = "Icons/Units/unit_70_0";
                uads.description = "Bomber";
                return uads;

            case 171:
                uads.id = 171;
                uads.name = "F-15";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 71;
                uads.iconPath = "Icons/Units/unit_71_0";
                uads.description = "Bomber";
                return uads;

            case 172:
                uads.id = 172;
                uads.name = "Tyr";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 72;
                uads.iconPath = "Icons/Units/unit_72_0";
                uads.description = "Fighter";
                return uads;

            case 173:
                uads.id = 173;
                uads.name = "Valkyrie";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 73;
                uads.iconPath = "Icons/Units/unit_73_0";
                uads.description = "Bomber";
                return uads;

            case 174:
                uads.id = 174;
                uads.name = "Claw";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 74;
                uads.iconPath = "Icons/Units/unit_74_0";
                uads.description = "Bomber";
                return uads;

            case 180:
                // Ship choices 180 to 189 point to index 80 to 89, and all leave the description
                // empty.
                uads.id = 180;
                uads.name = "Priavteer Class";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 80;
                uads.iconPath = "Icons/Units/unit_80_0";
                uads.description = "";
                return uads;

            case 181:
                uads.id = 181;
                uads.name = "Guardian Class";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 81;
                uads.iconPath = "Icons/Units/unit_81_0";
                uads.description = "";
                return uads;

            case 182:
                uads.id = 182;
                uads.name = "Command Class";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 82;
                uads.iconPath = "Icons/Units/unit_82_0";
                uads.description = "";
                return uads;

            case 183:
                uads.id = 183;
                uads.name = "Conquer Class";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 83;
                uads.iconPath = "Icons/Units/unit_83_0";
                uads.description = "";
                return uads;

            case 184:
                uads.id = 184;
                uads.name = "Conquer Class";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 84;
                uads.iconPath = "Icons/Units/unit_84_0";
                uads.description = "";
                return uads;

            case 185:
                uads.id = 185;
                uads.name = "Trident Class";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 85;
                uads.iconPath = "Icons/Units/unit_85_0";
                uads.description = "";
                return uads;

            case 186:
                uads.id = 186;
                uads.name = "Poseidon Class";
                uads.type = 2;
                uads.requirement = 2;
                uads.index = 86;
                uads.iconPath = "Icons/Units/unit_86_0";
                uads.description = "";
                return uads;

            case 187:
                uads.id = 187;
                uads.name = "Athena Class";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 87;
                uads.iconPath = "Icons/Units/unit_87_0";
                uads.description = "";
                return uads;

            case 188:
                uads.id = 188;
                uads.name = "Titan Class";
                uads.type = 2;
                uads.requirement = 3;
                uads.index = 88;
                uads.iconPath = "Icons/Units/unit_88_0";
                uads.description = "";
                return uads;

            case 189:
                uads.id = 189;
                uads.name = "Visby Class";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 89;
                uads.iconPath = "Icons/Units/unit_89_0";
                uads.description = "";
                return uads;
            //end of skill select

            case 101:
                uads.id = 101;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                // Choices 101 to 103 point to the constructor ids 1 to 3.
                uads.index = 1;
                uads.iconPath = "Icons/Units/unit_1_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 102:
                uads.id = 102;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 2;
                uads.iconPath = "Icons/Units/unit_2_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            case 103:
                uads.id = 103;
                uads.name = "Tank";
                uads.type = 2;
                uads.requirement = 0;
                uads.index = 3;
                uads.iconPath = "Icons/Units/unit_3_0";
                uads.description = "Main battle tank unit with heavy armor.";
                return uads;

            //begin of building select
            case 201:
                uads.id = 201;
                uads.name = "Miner";
                // Building choices use type 1 and an index equal to their own id, which matches a
                // getUnitData building case.
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 201;
                uads.iconPath = "Icons/Units/unit_201_0";
                uads.description = "Gather resources and recover the hp of units nearby.";
                return uads;

            case 202:
                uads.id = 202;
                uads.name = "Shipyard";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 202;
                uads.iconPath = "Icons/Units/unit_202_0";
                uads.description = "Build on the harbor zone and make ships.";
                return uads;

            case 203:
                uads.id = 203;
                uads.name = "Barracks";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 203;
                uads.iconPath = "Icons/Units/unit_203_0";
                uads.description = "Train infantries.";
                return uads;

            case 204:
                uads.id = 204;
                uads.name = "Factory";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 204;
                uads.iconPath = "Icons/Units/unit_204_0";
                uads.description = "Make land armors and helicopters.";
                return uads;

            case 205:
                uads.id = 205;
                uads.name = "Radar Center";
                uads.type = 1;
                uads.requirement = 1;
                uads.index = 205;
                uads.iconPath = "Icons/Units/unit_205_0";
                uads.description = "Provide Tier 2 technology.";
                return uads;

            case 206:
                uads.id = 206;
                uads.name = "Power Plant";
                uads.type = 1;
                uads.requirement = 2;
                uads.index = 206;
                uads.iconPath = "Icons/Units/unit_206_0";
                uads.description = "Provide Tier 3 technology, prepare to launch the space shuttle.";
                return uads;

            case 207:
                uads.id = 207;
                uads.name = "Firebase";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 207;
                uads.iconPath = "Icons/Units/unit_207_0";
                uads.description = "Defence building, can garrison 4 infantries and add turret.";
                return uads;

            case 208:
                uads.id = 208;
                uads.name = "Airfield";
                uads.type = 1;
                uads.requirement = 2;
                uads.index = 208;
                uads.iconPath = "Icons/Units/unit_208_0";
                uads.description = "Make fighters and strikers.";
                return uads;

            case 209:
                uads.id = 209;
                uads.name = "Artillery Field";
                uads.type = 1;
                // requirement 5 appears only on this building choice. Other buildings use 0, 1, 2
                // or 6.
                uads.requirement = 5;
                uads.index = 209;
                uads.iconPath = "Icons/Units/unit_209_0";
                uads.description = "Make fighters and strikers.";
                return uads;

            case 211:
                uads.id = 211;
                uads.name = "Miner";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 211;
                uads.iconPath = "Icons/Units/unit_211_0";
                uads.description = "Gather resources and recover the hp of units nearby.";
                return uads;

            case 212:
                uads.id = 212;
                uads.name = "Command Center";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 212;
                uads.iconPath = "Icons/Units/unit_212_0";
                uads.description = "Build on the harbor zone and make ships.";
                return uads;

            case 213:
                uads.id = 213;
                uads.name = "Mercenary Camp";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 213;
                uads.iconPath = "Icons/Units/unit_213_0";
                uads.description = "Train infantries, deploy one Scout Drone for free.";
                return uads;

            case 214:
                uads.id = 214;
                uads.name = "Helipad";
                uads.type = 1;
                uads.requirement = 1;
                uads.index = 214;
                uads.iconPath = "Icons/Units/unit_214_0";
                uads.description = "Deploy ground vehicles.";
                return uads;

            case 215:
                uads.id = 215;
                uads.name = "Radar Center";
                uads.type = 1;
                uads.requirement = 1;
                uads.index = 215;
                uads.iconPath = "Icons/Units/unit_215_0";
                uads.description = "Provide Tier 2 technology, deploy gunships.";
                return uads;

            case 216:
                uads.id = 216;
                uads.name = "Airfield";
                uads.type = 1;
                uads.requirement = 6;
                uads.index = 216;
                uads.iconPath = "Icons/Units/unit_216_0";
                uads.description = "Provide Tier 3 technology.";
                return uads;

            case 217:
                uads.id = 217;
                uads.name = "War Factory";
                uads.type = 1;
                uads.requirement = 6;
                uads.index = 217;
                uads.iconPath = "Icons/Units/unit_217_0";
                uads.description = "Make fighters and bombers.";
                return uads;

            case 218:
                uads.id = 218;
                uads.name = "Missile Base";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 218;
                uads.iconPath = "Icons/Units/unit_218_0";
                uads.description = "Defence building, attack ground and air enemies.";
                return uads;

            case 221:
                uads.id = 221;
                uads.name = "Resource Center";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 221;
                uads.iconPath = "Icons/Units/unit_221_0";
                uads.description = "Gather resources and recover the hp of units nearby.";
                return uads;

            case 222:
                uads.id = 222;
                uads.name = "Command Center";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 222;
                uads.iconPath = "Icons/Units/unit_222_0";
                uads.description = "Build on the harbor zone and make ships.";
                return uads;

            case 223:
                uads.id = 223;
                uads.name = "Barracks";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 223;
                uads.iconPath = "Icons/Units/unit_223_0";
                uads.description = "Train infantries, deploy one Scout Drone for free.";
                return uads;

            case 224:
                uads.id = 224;
                uads.name = "Factory";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 224;
                uads.iconPath = "Icons/Units/unit_224_0";
                uads.description = "Deploy ground vehicles.";
                return uads;

            case 225:
                uads.id = 225;
                uads.name = "Radar Center";
                uads.type = 1;
                uads.requirement = 1;
                uads.index = 225;
                uads.iconPath = "Icons/Units/unit_225_0";
                uads.description = "Provide Tier 2 technology, deploy gunships.";
                return uads;

            case 226:
                uads.id = 226;
                uads.name = "Airfield";
                uads.type = 1;
                uads.requirement = 2;
                uads.index = 226;
                uads.iconPath = "Icons/Units/unit_226_0";
                uads.description = "Provide Tier 3 technology.";
                return uads;

            case 227:
                uads.id = 227;
                uads.name = "Space Center";
                uads.type = 1;
                uads.requirement = 2;
                uads.index = 227;
                uads.iconPath = "Icons/Units/unit_227_0";
                uads.description = "Make fighters and bombers.";
                return uads;

            case 228:
                uads.id = 228;
                uads.name = "Missile Base";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 228;
                uads.iconPath = "Icons/Units/unit_228_0";
                uads.description = "Defence building, attack ground and air enemies.";
                return uads;

            case 229:
                uads.id = 229;
                uads.name = "Cannon Base";
                uads.type = 1;
                uads.requirement = 2;
                uads.index = 229;
                uads.iconPath = "Icons/Units/unit_229_0";
                uads.description = "Defence building, attack ground and air enemies.";
                return uads;

            case 6:
                // A building choice whose id, 6, sits outside the 201 to 229 range. Its index of
                // 303 points at the flag-point firebase in getUnitData, and it reuses building
                // 207's icon.
                uads.id = 6;
                uads.name = "Firebase";
                uads.type = 1;
                uads.requirement = 0;
                uads.index = 303;
                uads.iconPath = "Icons/Units/unit_207_0";
                uads.description = "Build on flag point, can garrison 4 infantries.";
                return uads;
            //end of building select

            //begin of firebase weapon select
            case 31:
                // Weapon choices 31 to 33 are the only entries here that set price (300, 400 and
                // 400). Their index values 0, 1 and 2 are positions, not getUnitData ids.
                uads.id = 31;
                uads.name = "Missile Turret";
                uads.type = 3;
                uads.requirement = 0;
                uads.index = 0;
                uads.price = 300;
                uads.iconPath = "Icons/Units/unit_21_0";
                uads.description = "Flown in by helicopter, attack ground and air targets.";
                return uads;

            case 32:
                uads.id = 32;
                uads.name = "Rocket Artillery";
                uads.type = 3;
                uads.requirement = 0;
                uads.index = 1;
                uads.price = 400;
                uads.iconPath = "Icons/Units/unit_17_0";
                uads.description = "Flown in by helicopter, attack ground targets with rocket salvos.";
                return uads;

            case 33:
                uads.id = 33;
                uads.name = "Howitzer";
                uads.type = 3;
                uads.requirement = 0;
                uads.index = 2;
                uads.price = 400;
                uads.iconPath = "Icons/Units/unit_16_0";
                uads.description = "Flown in by helicopter, attack ground targets from afar.";
                return uads;
            //end of firebase weapon select

            default:
                return uads;
        }
    }

    public TalentDataSet getAirSupportData(int id)
    {
        // Scans talent ids 1 to 29 in order and returns the first whose airSupportType equals id.
        // For example, 122 matches talent 3 and 106 matches talent 6.
        for (int i = 1; i < 30; i++)
        {
            TalentDataSet td = getTalentData(i);
            // getTalentData always returns an object, so the null test never fails. The loop ends
            // early at the first id whose talent has no positive id, and an unmatched id returns
            // null.
            if (td != null && td.id > 0)
            {
                // Talents that are not type 2 leave airSupportType unset. An id equal to that
                // unset value would match talent 1 first.
                if (td.airSupportType == id)
                {
                    return td;
                }
            }
            else
            {
                break;
            }
        }
        return null;
    }

    public SubFactionDataSet getSubFactionData(int id)
    {
        // Ids follow factionId × 10 + subFactionId, so 23 is faction 2, sub-faction 3. Cases break
        // rather than return, so every path ends at the single return below.
        SubFactionDataSet uds = new SubFactionDataSet();

        switch (id)
        {
            case 11:
                uds.id = 11;
                uds.factionId = 1;
                uds.subFactionId = 1;
                uds.subFactionName = "Athens";
                uds.subFactionDescription = "Laser techonogly";
                if (isCNLanguage())
                {
                    uds.subFactionName = "激光专精";
                    uds.subFactionDescription = "主战单位使用激光武器瘫痪敌人";
                }
                // unit1 to unit10 and navy1 to navy4 hold unit ids. Faction 1 rosters share unit8
                // to unit10 (79, 76 and 70), and only sub-faction 14 swaps navy1 to 89.
                uds.unit1 = 41;
                uds.unit2 = 42;
                uds.unit3 = 43;
                uds.unit4 = 45;
                uds.unit5 = 50;
                uds.unit6 = 51;
                uds.unit7 = 52;
                uds.unit8 = 79;
                uds.unit9 = 76;
                uds.unit10 = 70;
                uds.navy1 = 85;
                uds.navy2 = 86;
                uds.navy3 = 87;
                uds.navy4 = 88;
                break;

            case 12:
                uds.id = 12;
                uds.factionId = 1;
                uds.subFactionId = 2;
                uds.subFactionName = "Sparta";
                uds.subFactionDescription = "Anti rocket defence";
                if (isCNLanguage())
                {
                    uds.subFactionName = "导弹防御";
                    uds.subFactionDescription = "主战单位配备小型导弹防御系统。";
                }
                uds.unit1 = 47;
                uds.unit2 = 42;
                uds.unit3 = 43;
                uds.unit4 = 45;
                uds.unit5 = 46;
                uds.unit6 = 53;
                uds.unit7 = 52;
                uds.unit8 = 79;
                uds.unit9 = 76;
                uds.unit10 = 70;
                uds.navy1 = 85;
                uds.navy2 = 86;
                uds.navy3 = 87;
                uds.navy4 = 88;
                break;

            case 13:
                uds.id = 13;
                uds.factionId = 1;
                uds.subFactionId = 3;
                uds.subFactionName = "Collins";
                uds.subFactionDescription = "Rapid armor";
                if (isCNLanguage())
                {
                    uds.subFactionName = "快速反应";
                    uds.subFactionDescription = "主战单位使用轮式战车，速度更快。";
                }
                uds.unit1 = 44;
                uds.unit2 = 42;
                uds.unit3 = 49;
                uds.unit4 = 48;
                uds.unit5 = 46;
                uds.unit6 = 51;
                uds.unit7 = 52;
                uds.unit8 = 79;
                uds.unit9 = 76;
                uds.unit10 = 70;
                uds.navy1 = 85;
                uds.navy2 = 86;
                uds.navy3 = 87;
                uds.navy4 = 88;
                break;

            case 14:
                uds.id = 14;
                uds.factionId = 1;
                uds.subFactionId = 4;
                uds.subFactionName = "Crete";
                uds.subFactionDescription = "Fire suppression";
                if (isCNLanguage())
                {
                    uds.subFactionName = "装甲精英";
                    uds.subFactionDescription = "拥有更为强大的主战单位，同时造价也更昂贵。";
                }
                uds.unit1 = 54;
                uds.unit2 = 42;
                uds.unit3 = 43;
                uds.unit4 = 55;
                uds.unit5 = 56;
                uds.unit6 = 51;
                uds.unit7 = 52;
                uds.unit8 = 79;
                uds.unit9 = 76;
                uds.unit10 = 70;
                uds.navy1 = 89;
                uds.navy2 = 86;
                uds.navy3 = 87;
                uds.navy4 = 88;
                break;

            //Legion

            case 21:
                uds.id = 21;
                uds.factionId = 2;
                uds.subFactionId = 1;
                uds.subFactionName = "Fotress";
                uds.subFactionDescription = "Balanced army";
                if (isCNLanguage())
                {
                    uds.subFactionName = "平衡战术";
                    uds.subFactionDescription = "拥有平衡的单位阵容。";
                }
                // Faction 2 rosters all share unit5 27, unit8 to unit10 (74, 78 and 75) and navy
                // 80 to 83, and differ in their ground slots.
                uds.unit1 = 31;
                uds.unit2 = 32;
                uds.unit3 = 33;
                uds.unit4 = 34;
                uds.unit5 = 27;
                uds.unit6 = 35;
                uds.unit7 = 36;
                uds.unit8 = 74;
                uds.unit9 = 78;
                uds.unit10 = 75;
                uds.navy1 = 80;
                uds.navy2 = 81;
                uds.navy3 = 82;
                uds.navy4 = 83;
                break;

            case 22:
                uds.id = 22;
                uds.factionId = 2;
                uds.subFactionId = 2;
                uds.subFactionName = "Iron Tide";
                uds.subFactionDescription = "Lower cost main battle tank and artillery in early stage.";
                if (isCNLanguage())
                {
                    uds.subFactionName = "钢铁洪流";
                    uds.subFactionDescription = "主站单位成本更低，初期拥有远程火力。";
                }
                uds.unit1 = 21;
                uds.unit2 = 19;
                uds.unit3 = 33;
                uds.unit4 = 18;
                uds.unit5 = 27;
                uds.unit6 = 37;
                uds.unit7 = 38;
                uds.unit8 = 74;
                uds.unit9 = 78;
                uds.unit10 = 75;
                uds.navy1 = 80;
                uds.navy2 = 81;
                uds.navy3 = 82;
                uds.navy4 = 83;
                break;

            case 23:
                uds.id = 23;
                uds.factionId = 2;
                uds.subFactionId = 3;
                uds.subFactionName = "Highlander";
                uds.subFactionDescription = "Heavy armor";
                if (isCNLanguage())
                {
                    uds.subFactionName = "防御战术";
                    uds.subFactionDescription = "主战单位更加坚固，但速度也更慢。";
                }
                uds.unit1 = 23;
                uds.unit2 = 25;
                uds.unit3 = 24;
                uds.unit4 = 26;
                uds.unit5 = 27;
                uds.unit6 = 35;
                uds.unit7 = 36;
                uds.unit8 = 74;
                uds.unit9 = 78;
                uds.unit10 = 75;
                uds.navy1 = 80;
                uds.navy2 = 81;
                uds.navy3 = 82;
                uds.navy4 = 83;
                break;

            case 24:
                uds.id = 24;
                uds.factionId = 2;
                uds.subFactionId = 4;
                uds.subFactionName = "Black Hawk";
                uds.subFactionDescription = "Heavy fire";
                if (isCNLanguage())
                {
                    uds.subFactionName = "火力压制";
                    uds.subFactionDescription = "强大的地面和空中火力压制。";
                }
                uds.unit1 = 31;
                uds.unit2 = 28;
                uds.unit3 = 29;
                uds.unit4 = 34;
                uds.unit5 = 27;
                uds.unit6 = 39;
                uds.unit7 = 36;
                uds.unit8 = 74;
                uds.unit9 = 78;
                uds.unit10 = 75;
                uds.navy1 = 80;
                uds.navy2 = 81;
                uds.navy3 = 82;
                uds.navy4 = 83;
                break;

            default:
                // An unknown id gives a "Random" entry whose id, faction and roster fields are
                // left at their defaults. In Chinese mode the name comes from
                // Language.getWordRandom.
                uds.subFactionName = "Random";
                if (isCNLanguage())
                {
                    uds.subFactionName = Language.getWordRandom();
                }
                break;
        }

        return uds;
    }

    //query language
    public bool isCNLanguage()
    {
        // Reads the static Option.languageCN on every call rather than caching it, so each lookup
        // reflects the flag's current value.
        if (Option.languageCN)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
