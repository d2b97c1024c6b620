/*
 * Describes each playable map as a MapDataSet, looked up either by numeric id or by English name.
 * The name lookup turns the name into a position through a lazily built dictionary and then calls
 * the id lookup, so all map values live in one switch. The Chinese name is filled only while
 * Option.languageCN is on, read through isCNLanguage at call time. Each lookup builds a fresh
 * object, and unknown ids or names yield null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plain data record for one map; nameCN and description start empty, and nameCN stays empty if
/// English was active when the record was built.
/// </summary>
public class MapDataSet {
    public int mapId;
    public string name = string.Empty;
    public string nameCN = string.Empty;
    public string path = string.Empty;
    /// <summary>
    /// Largest number of players the map allows; the id lookup sets 2 for the 100 and 300 series
    /// and 4 for the 200 series.
    /// </summary>
    public int maxPlayerNum;
    public string description = string.Empty;
}

public class MapData : MonoBehaviour {

    /// <summary>
    /// Ids group by hundreds: 101 to 105 and 301 to 305 are two-player maps, 201 to 205 are
    /// four-player maps. Each case fills a new MapDataSet and returns it, so changing a result
    /// never alters later lookups. For example, getMapData(203) gives "Oasis" with 4 players and
    /// path "Oasis", with nameCN "绿洲" only in Chinese mode, while getMapData(106) falls to default
    /// and returns null.
    /// </summary>
    public static MapDataSet getMapData(int mapId) {
        MapDataSet output = new MapDataSet();
        switch (mapId) {
            case 101:
                output.mapId = 101;
                output.name = "Riverside Assault";
                // The language is checked per call, so a record built before a language switch
                // keeps the nameCN it was built with.
                if (isCNLanguage())
                    output.nameCN = "河畔突击";
                output.maxPlayerNum = 2;
                output.path = "Riverside Assault";
                // Every case sets description to empty, so this field carries no text from this
                // table.
                output.description = string.Empty;
                return output;
            case 102:
                output.mapId = 102;
                output.name = "Home Town";
                if (isCNLanguage())
                    output.nameCN = "家园";
                output.maxPlayerNum = 2;
                output.path = "Home Town";
                output.description = string.Empty;
                return output;
            case 103:
                output.mapId = 103;
                output.name = "Twin Lakes";
                if (isCNLanguage())
                    output.nameCN = "湖畔小镇";
                output.maxPlayerNum = 2;
                output.path = "Home Town";
                output.description = string.Empty;
                return output;
            case 104:
                output.mapId = 104;
                output.name = "Desert Strike";
                if (isCNLanguage())
                    output.nameCN = "沙漠突击";
                output.maxPlayerNum = 2;
                output.path = "Desert Strike";
                output.description = string.Empty;
                return output;
            case 105:
                output.mapId = 105;
                output.name = "Railway";
                if (isCNLanguage())
                    output.nameCN = "废弃铁路";
                output.maxPlayerNum = 2;
                output.path = "Railway";
                output.description = string.Empty;
                return output;
            case 201:
                output.mapId = 201;
                output.name = "Green Zone 2";
                if (isCNLanguage())
                    output.nameCN = "绿区2";
                output.maxPlayerNum = 4;
                output.path = "Green Zone 2";
                output.description = string.Empty;
                return output;
            case 202:
                output.mapId = 202;
                output.name = "Central Park";
                if (isCNLanguage())
                    output.nameCN = "中央公园";
                output.maxPlayerNum = 4;
                output.path = "Central Park";
                output.description = string.Empty;
                return output;
            case 203:
                output.mapId = 203;
                output.name = "Oasis";
                if (isCNLanguage())
                    output.nameCN = "绿洲";
                output.maxPlayerNum = 4;
                output.path = "Oasis";
                output.description = string.Empty;
                return output;
            case 204:
                output.mapId = 204;
                output.name = "Urban Combat";
                if (isCNLanguage())
                    output.nameCN = "城市巷战";
                output.maxPlayerNum = 4;
                output.path = "Urban Combat";
                output.description = string.Empty;
                return output;
            case 205:
                output.mapId = 205;
                output.name = "Winter Hunting";
                if (isCNLanguage())
                    output.nameCN = "冬季狩猎";
                output.maxPlayerNum = 4;
                output.path = "Winter Hunting";
                output.description = string.Empty;
                return output;
            case 301:
                output.mapId = 301;
                output.name = "Sand Storm";
                if (isCNLanguage())
                    output.nameCN = "沙暴预警";
                output.maxPlayerNum = 2;
                output.path = "Sand Storm";
                output.description = string.Empty;
                return output;
            case 302:
                output.mapId = 302;
                output.name = "Fog of War";
                if (isCNLanguage())
                    output.nameCN = "战区迷雾";
                output.maxPlayerNum = 2;
                output.path = "Fog of War";
                output.description = string.Empty;
                return output;
            case 303:
                output.mapId = 303;
                output.name = "Lights out";
                if (isCNLanguage())
                    output.nameCN = "全面警戒";
                output.maxPlayerNum = 2;
                output.path = "Lights out";
                output.description = string.Empty;
                return output;
            case 304:
                output.mapId = 304;
                output.name = "Town Center";
                if (isCNLanguage())
                    output.nameCN = "城镇中心";
                output.maxPlayerNum = 2;
                output.path = "Town Center";
                output.description = string.Empty;
                return output;
            // Map 305 shares its English name and path with 301 but has its own Chinese name; the
            // name lookup resolves "Sand Storm" to 301, so 305 can be reached only by its id.
            case 305:
                output.mapId = 305;
                output.name = "Sand Storm";
                if (isCNLanguage())
                    output.nameCN = "沙暴";
                output.maxPlayerNum = 2;
                output.path = "Sand Storm";
                output.description = string.Empty;
                return output;
            // Any other id, including zero and negatives, returns null, so callers must check the
            // result before use.
            default:return null;
        }
    }

    /// <summary>
    /// Maps English map names to positions 0 to 13; it is built on the first call with a non-null
    /// name and then kept for the rest of the run.
    /// </summary>
    static Dictionary<string, int> mapDictionary;
    /// <summary>
    /// Resolves a name in two steps: the dictionary gives a position, and the switch turns that
    /// position into an id for the numeric lookup. For example, "Urban Combat" gives 8, then 204.
    /// Names are matched exactly and case-sensitively by the default comparer, so "urban combat"
    /// returns null, as do null and unknown names.
    /// </summary>
    public static MapDataSet getMapData(string mapName) {
        // A null name skips both the dictionary build and the lookup, which matters because
        // TryGetValue throws on a null key.
        if (mapName != null) {
            if(mapDictionary == null) {
                // The capacity of 14 matches the number of names added; Add throws on a duplicate
                // key, so each name in this list must be unique.
                mapDictionary = new Dictionary<string, int>(14);
                mapDictionary.Add("Riverside Assault", 0);
                mapDictionary.Add("Home Town", 1);
                mapDictionary.Add("Twin Lakes", 2);
                mapDictionary.Add("Desert Strike", 3);
                mapDictionary.Add("Railway", 4);
                mapDictionary.Add("Green Zone 2", 5);
                mapDictionary.Add("Central Park", 6);
                mapDictionary.Add("Oasis", 7);
                mapDictionary.Add("Urban Combat", 8);
                mapDictionary.Add("Winter Hunting", 9);
                mapDictionary.Add("Sand Storm", 10);
                mapDictionary.Add("Fog of War", 11);
                mapDictionary.Add("Lights out", 12);
                mapDictionary.Add("Town Center", 13);
            }
            int index;
            if (mapDictionary.TryGetValue(mapName, out index)) {
                // The positions here must stay in step with the values added above; a position
                // without a case falls through to the final null.
                switch (index) {
                    case 0:
                        return getMapData(101);
                    case 1:
                        return getMapData(102);
                    case 2:
                        return getMapData(103);
                    case 3:
                        return getMapData(104);
                    case 4:
                        return getMapData(105);
                    case 5:
                        return getMapData(201);
                    case 6:
                        return getMapData(202);
                    case 7:
                        return getMapData(203);
                    case 8:
                        return getMapData(204);
                    case 9:
                        return getMapData(205);
                    case 10:
                        return getMapData(301);
                    case 11:
                        return getMapData(302);
                    case 12:
                        return getMapData(303);
                    case 13:
                        return getMapData(304);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the shared language flag unchanged; both lookups read the language only through this
    /// method.
    /// </summary>
    public static bool isCNLanguage() {
        if (Option.languageCN)
            return true;
        else
            return false;
    }
}
