/*
 * Wraps PlayerPrefs in static helpers for strings, ints and floats, plus fixed keys for the scene,
 * the start flag, the current player and the hotkeys. Army-set keys join a field name to the set
 * index with an underscore, and getUnitVehicleId turns a stored choice into a vehicle id by adding
 * a base per unit type. The setters change PlayerPrefs only; save forces the pending values to
 * disk.
 */
using UnityEngine;

public class Saving : MonoBehaviour {

    public int scout_v_id;
    public int apc_v_id;
    public int tank_v_id;
    public int firesupport_v_id;
    public int helicopter_v_id;
    public int artillery_v_id;
    public int airsupport_v_id;
    public int mercenary_v_id;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Writes the "CurrentScene" key, but getCurrentSceneName below reads the loaded scene from
    /// Application instead of this key.
    /// </summary>
    public static void setCurrentSceneName(string name) {
        PlayerPrefs.SetString("CurrentScene", name);
    }

    public static string getCurrentSceneName() {
        return Application.loadedLevelName;
    }

    public static string getString(string name) {
        return PlayerPrefs.GetString(name);
    }

    /// <summary>
    /// PlayerPrefs returns 0, 0f or an empty string for a missing key, so unset values read as zero
    /// or empty.
    /// </summary>
    public static int getInt(string name) {
        return PlayerPrefs.GetInt(name);
    }

    public static float getFloat(string name) {
        return PlayerPrefs.GetFloat(name);
    }

    public static void setString(string name, string value) {
        PlayerPrefs.SetString(name, value);
    }

    public static void setInt(string name, int value) {
        PlayerPrefs.SetInt(name, value);
    }

    public static void setFloat(string name, float value) {
        PlayerPrefs.SetFloat(name, value);
    }

    /// <summary>
    /// Builds the key as name + "_" + index, so set 2 of "tank_v_id" is stored under "tank_v_id_2".
    /// </summary>
    public static void setArmySetString(int index, string name, string value) {
        setString(name + "_" + index, value);
    }

    public static void setArmySetInt(int index, string name, int value) {
        setInt(name + "_" + index, value);
    }

    public static int getArmySetInt(int index, string name) {
        return PlayerPrefs.GetInt(name + "_" + index);
    }

    public static void save() {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The base for each type is the type number times ten plus one, and the stored choice is added
    /// to it. For example, unitType 3 with "tank_v_id_2" holding 1 gives 31 + 1 = 32; an unset key
    /// reads 0 and gives 31. Types outside 1 to 7 return 0.
    /// </summary>
    public static int getUnitVehicleId(int index, int unitType) {
        switch (unitType) {
            case 1:
                return 11 + Saving.getArmySetInt(index, "scout_v_id");
            case 2:
                return 21 + Saving.getArmySetInt(index, "apc_v_id");
            case 3:
                return 31 + Saving.getArmySetInt(index, "tank_v_id");
            case 4:
                return 41 + Saving.getArmySetInt(index, "firesupport_v_id");
            case 5:
                return 51 + Saving.getArmySetInt(index, "helicopter_v_id");
            case 6:
                return 61 + Saving.getArmySetInt(index, "artillery_v_id");
            case 7:
                return 71 + Saving.getArmySetInt(index, "superweapon_v_id");
            default:
                return 0;
        }
    }

    /// <summary>
    /// Compares the input with four Config names in order; a name that matches none returns 0, the
    /// same result as set 0.
    /// </summary>
    public static int getArmySetId(string input) {
        int output = 0;
        if (input == Config.ARMY_SET_0_NAME) {
            output = 0;
        } else if (input == Config.ARMY_SET_1_NAME) {
            output = 1;
        } else if (input == Config.ARMY_SET_2_NAME) {
            output = 2;
        } else if (input == Config.ARMY_SET_AI_NAME) {
            output = 3;
        }
        return output;
    }

    public static void started(int input) {
        PlayerPrefs.SetInt("Started", input);
    }

    /// <summary>
    /// Only a stored 1 counts as started; an unset key reads 0 and returns false.
    /// </summary>
    public static bool isStarted() {
        if (PlayerPrefs.GetInt("Started") == 1) {
            return true;
        } else {
            return false;
        }
    }

    public static void setCurrentPlayerId(string input) {
        PlayerPrefs.SetString("CurrentPlayerId", input);
    }

    public static string getCurrentPlayerId() {
        return PlayerPrefs.GetString("CurrentPlayerId");
    }

    /// <summary>
    /// Stores each key's enum name under "KeyCode" plus the parameter's letter; this method does
    /// not call PlayerPrefs.Save.
    /// </summary>
    public static void saveHotkey(KeyCode w,
                             KeyCode a,
                             KeyCode s,
                             KeyCode d,
                             KeyCode q,
                             KeyCode e,
                             KeyCode f,
                             KeyCode r,
                             KeyCode c,
                             KeyCode g,
                             KeyCode z,
                             KeyCode x) {

        PlayerPrefs.SetString("KeyCodeW", w.ToString());
        PlayerPrefs.SetString("KeyCodeA", a.ToString());
        PlayerPrefs.SetString("KeyCodeS", s.ToString());
        PlayerPrefs.SetString("KeyCodeD", d.ToString());
        PlayerPrefs.SetString("KeyCodeQ", q.ToString());
        PlayerPrefs.SetString("KeyCodeE", e.ToString());
        PlayerPrefs.SetString("KeyCodeF", f.ToString());
        PlayerPrefs.SetString("KeyCodeR", r.ToString());
        PlayerPrefs.SetString("KeyCodeC", c.ToString());
        PlayerPrefs.SetString("KeyCodeG", g.ToString());
        PlayerPrefs.SetString("KeyCodeZ", z.ToString());
        PlayerPrefs.SetString("KeyCodeX", x.ToString());
    }

    /// <summary>
    /// Takes only the letter suffix, so "W" reads "KeyCodeW"; a key never saved returns an empty
    /// string.
    /// </summary>
    public static string getHotkeyString(string input) {
        return PlayerPrefs.GetString("KeyCode" + input);
    }
}
