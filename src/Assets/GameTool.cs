/*
 * Static helpers shared across scenes: scene loading, cached lookups of scene objects, saved
 * flags, random rolls, id tables for unit types, and player and team relations. The cached
 * references are static, so they outlive a scene load; Awake fills most of them and each getter
 * finds the object again by name when its cache reads null, as Unity reports for destroyed objects
 * after a Single-mode load. Saved values go through Saving under fixed key strings, and the unit
 * and building creators combine the cached managers with UnitData to instantiate prefabs for a
 * player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameTool : MonoBehaviour {
	private static ToolManager tm;
	private static EffectManager em;
	private static Transform managerTransform;
	private static mainCamera mc;
	private static PlayerSet playerSet;
	private static AudioSource highlightButtonSound;

	void Awake () {
		// Each GameObject.Find here throws if that name is not in the scene. The EffectManager
		// cache is not set here, so only getEffectManager fills it.
		managerTransform = GameObject.Find ("manager").transform;
		tm = managerTransform.GetComponent<ToolManager> ();
		mc = GameObject.Find ("mainCamera").GetComponent<mainCamera> ();
		playerSet = GameObject.Find ("manager").GetComponent<PlayerSet> ();
		highlightButtonSound = GameObject.Find ("highlightButtonSound").GetComponent<AudioSource> ();
	}

	public static void loadMap (string mapName) {
		// Returns at once and switches scenes when loading finishes; loadMapDirect switches on the
		// next frame. Both replace every open scene.
		SceneManager.LoadSceneAsync (mapName,LoadSceneMode.Single);
	}

	public static void loadMapDirect (string mapName) {
		SceneManager.LoadScene (mapName,LoadSceneMode.Single);
	}

	public static int getMapId (string mapName) {
		// Falls back to 0 when MapData has no entry for the name.
		MapDataSet mapData = MapData.getMapData (mapName);

		if (mapData != null) {
			return mapData.mapId;
		}

		return 0;
	}

	public static bool isStartPage () {
		// Only the exact name StartPage01 counts as the start page.
		if (SceneManager.GetActiveScene ().name == "StartPage01") {
			return true;
		} else {
			return false;
		}
	}

	public static void loadStartPage () {
		// The integer Random.Range excludes its upper bound, so Range(1, 2) always yields 1 and
		// the name is StartPage01.
		string mapName = "StartPage0" + UnityEngine.Random.Range (1, 2).ToString ();
		loadMap (mapName);
	}

	public static void loadStartPageDirect () {
		string mapName = "StartPage0" + UnityEngine.Random.Range (1, 2).ToString ();
		loadMapDirect (mapName);
	}

	public static ToolManager getToolManager () {
		// Each of these getters works the same way: look up once, cache in the static field, and
		// look up again whenever the cached object has been destroyed.
		if (tm == null) {
			tm = getManagerTransform ().GetComponent<ToolManager> ();
		}
		return tm;
	}

	public static EffectManager getEffectManager () {
		if (em == null) {
			em = getManagerTransform ().GetComponent<EffectManager> ();
		}
		return em;
	}

	public static Transform getManagerTransform () {
		if (managerTransform == null) {
			managerTransform = GameObject.Find ("manager").transform;
		}
		return managerTransform;
	}

	public static mainCamera getMainCamera () {
		if (mc == null) {
			mc = GameObject.Find ("mainCamera").GetComponent<mainCamera> ();
		}
		return mc;
	}

	public static PlayerSet getPlayerSet () {
		if (playerSet == null) {
			playerSet = GameObject.Find ("manager").GetComponent<PlayerSet> ();
		}
		return playerSet;
	}

	public static AudioSource getHighlightButtonSound () {
		if (highlightButtonSound == null) {
			highlightButtonSound = GameObject.Find ("highlightButtonSound").GetComponent<AudioSource> ();
		}
		return highlightButtonSound;
	}





	public static void loadRandomMissionMap () {
		// Repeats act as weights: of 10 entries Green Zone has 3, Railway, Smoke Valley and
		// Overpass 2 each, and Crossroads 1, so Green Zone loads 30% of the time and Crossroads
		// 10%.
		List<string> maps = new List<string> ();
		maps.Add ("Railway");
		maps.Add ("Railway");
		maps.Add ("Smoke Valley");
		maps.Add ("Smoke Valley");
		maps.Add ("Crossroads");
		maps.Add ("Green Zone");
		maps.Add ("Green Zone");
		maps.Add ("Green Zone");
		maps.Add ("Overpass");
		maps.Add ("Overpass");


		// Range(0, Count) gives an index from 0 to Count - 1.
		loadMap (maps[UnityEngine.Random.Range (0, maps.Count)]);
	}

	public static void changeAudio (AudioSource audioSource,string type) {
		// A null or unmatched type leaves the source's volume, spread and distance range
		// untouched.
		if (type != null) {
			switch (type) {
			case "Unit":
				audioSource.volume = Config.UNIT_AUDIO_VOLUME;
				audioSource.spread = Config.UNIT_AUDIO_SPREAD;
				audioSource.minDistance = Config.UNIT_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.UNIT_AUDIO_RANGE_MAX;
				break;
			case "Heli":
				audioSource.volume = Config.HELI_AUDIO_VOLUME;
				audioSource.spread = Config.HELI_AUDIO_SPREAD;
				audioSource.minDistance = Config.HELI_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.HELI_AUDIO_RANGE_MAX;
				break;
			case "Plane":
				audioSource.volume = Config.PLANE_AUDIO_VOLUME;
				audioSource.spread = Config.PLANE_AUDIO_SPREAD;
				audioSource.minDistance = Config.PLANE_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.PLANE_AUDIO_RANGE_MAX;
				break;
			case "Jet":
				audioSource.volume = Config.JET_AUDIO_VOLUME;
				audioSource.spread = Config.JET_AUDIO_SPREAD;
				audioSource.minDistance = Config.JET_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.JET_AUDIO_RANGE_MAX;
				break;
			case "MachineGun":
				audioSource.volume = Config.MACHINEGUN_AUDIO_VOLUME;
				audioSource.spread = Config.MACHINEGUN_AUDIO_SPREAD;
				audioSource.minDistance = Config.MACHINEGUN_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.MACHINEGUN_AUDIO_RANGE_MAX;
				break;
			case "AutoCannon":
				audioSource.volume = Config.AUTOCANNON_AUDIO_VOLUME;
				audioSource.spread = Config.AUTOCANNON_AUDIO_SPREAD;
				audioSource.minDistance = Config.AUTOCANNON_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.AUTOCANNON_AUDIO_RANGE_MAX;
				break;
			case "Cannon":
				audioSource.volume = Config.CANNON_AUDIO_VOLUME;
				audioSource.spread = Config.CANNON_AUDIO_SPREAD;
				audioSource.minDistance = Config.CANNON_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.CANNON_AUDIO_RANGE_MAX;
				break;
			case "Missile":
				audioSource.volume = Config.MISSILE_AUDIO_VOLUME;
				audioSource.spread = Config.MISSILE_AUDIO_SPREAD;
				audioSource.minDistance = Config.MISSILE_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.MISSILE_AUDIO_RANGE_MAX;
				break;
			case "Aegis":
				audioSource.volume = Config.AEGIS_AUDIO_VOLUME;
				audioSource.spread = Config.AEGIS_AUDIO_SPREAD;
				audioSource.minDistance = Config.AEGIS_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.AEGIS_AUDIO_RANGE_MAX;
				break;
			case "Explosion":
				audioSource.volume = Config.EXPLOSION_AUDIO_VOLUME;
				audioSource.spread = Config.EXPLOSION_AUDIO_SPREAD;
				audioSource.minDistance = Config.EXPLOSION_AUDIO_RANGE_MIN;
				audioSource.maxDistance = Config.EXPLOSION_AUDIO_RANGE_MAX;
				break;

			default:
				break;
			}
		}

	}


	public static bool isNewVersionFirstRun () {
		string get = Saving.getString ("LastPlayedVerison");

		string read = Option.currentVersion;

		// True only when both strings exist and differ; if either is null the run is not treated
		// as a new version.
		if (read != null && get != null && !read.Equals(get)) {
			return true;
		} else {
			return false;
		}


	}
	public static void writeLastPlayedVersion () {
		// Stores the running version so later calls to isNewVersionFirstRun return false until the
		// version changes.
		Saving.setString ("LastPlayedVerison", Option.currentVersion);
	}

	public static void clearLastPlayedVersion (string input) {
		Saving.setString ("LastPlayedVerison", input);
	}



	public static bool isSoundVolumnHadSet () {
		// Only a stored 1 counts as set; any other stored number reads as not set.
		int get = Saving.getInt ("isSoundVolumnHadSet");
		if(get == 1){
			return true;
		}else{
			return false;
		}
	}
	public static void writeIsSoundVolumnHadSet () {
		Saving.setInt ("isSoundVolumnHadSet",1);
	}
	public static void clearIsSoundVolumnHadSet (int input) {
		// Any int may be written; only 1 reads back as set.
		Saving.setInt ("isSoundVolumnHadSet", input);
	}




	public static bool isMusicVolumnHadSet () {
		// Same rule as the sound flag, under its own key.
		int get = Saving.getInt ("isMusicVolumnHadSet");
		if(get == 1){
			return true;
		}else{
			return false;
		}
	}
	public static void writeIsMusicVolumnHadSet () {
		Saving.setInt ("isMusicVolumnHadSet",1);
	}
	public static void clearIsMusicVolumnHadSet (int input) {
		Saving.setInt ("isMusicVolumnHadSet", input);
	}



	public static bool coinResult (float winRate) {
		// Rolls 0 to 99. With winRate 0.25 the threshold is 25, so rolls 0 to 24 win: a 25%
		// chance. A winRate of 1 or more always wins and 0 or less never does.
		int result = UnityEngine.Random.Range (0, 100);
		if (result < Mathf.RoundToInt (100f * winRate)) {
			return true;
		} else {
			return false;
		}
	}



	public static float getRandomFloat (float min, float max) {
		// The roll is in steps of 1/100, so with min 2 and max 4 a roll of 37 gives 2 + 2 * 0.37 =
		// 2.74; the largest result is min + 0.99 * (max - min), so max itself is never returned.
		return min + (max - min) * ((UnityEngine.Random.Range (0, 100) * 1f) / 100f);
	}





	public static bool isUnderNormalSetting () {
		// Quality levels are indices into the project's quality list; only level 0 is under
		// normal, levels 0 to 1 are under high and levels 0 to 2 are under ultra.
		if (QualitySettings.GetQualityLevel () < 1) {
			return true;
		} else {
			return false;
		}
	}
	public static bool isUnderHighSetting () {
		if (QualitySettings.GetQualityLevel () < 2) {
			return true;
		} else {
			return false;
		}
	}
	public static bool isUnderUltraSetting () {
		if (QualitySettings.GetQualityLevel () < 3) {
			return true;
		} else {
			return false;
		}
	}
	public static float countAngle (Vector3 input1, Vector3 input2) {
		// Vector3.Angle is unsigned, 0 to 180; the sign comes from the cross product's y. With
		// input1 forward and input2 right, Cross gives (0, 1, 0), so the result is +90; with
		// input2 left it is -90.
		float angle = Vector3.Angle (input1, input2);
		if (Vector3.Cross (input1, input2).y < 0) {
			angle = -angle;
		}
		return angle;
	}


	public static bool isResourceBuilding (int type) {
		// A building counts as a resource building if it is any faction's mine or shipyard.
		if (isLandResourceBuilding (type) || isHarborResourceBuilding(type)) {
			return true;
		}
		return false;
	}
	public static bool isLandResourceBuilding (int type) {
		if (type == Config.GA_MINE_BUILDING_ID || type == Config.SA_MINE_BUILDING_ID || type == Config.NL_MINE_BUILDING_ID) {
			return true;
		}
		return false;
	}
	public static bool isHarborResourceBuilding (int type) {
		if (type == Config.GA_SHIPYARD_ID || type == Config.SA_SHIPYARD_ID || type == Config.NL_SHIPYARD_ID) {
			return true;
		}
		return false;
	}
	public static bool isMiner (int type) {
		// Checks the same three mine ids as isLandResourceBuilding.
		if (type == Config.GA_MINE_BUILDING_ID || type == Config.SA_MINE_BUILDING_ID || type == Config.NL_MINE_BUILDING_ID) {
			return true;
		}
		return false;
	}
	public static bool isHarbor (int type) {
		// Checks the same three shipyard ids as isHarborResourceBuilding.
		if (type == Config.GA_SHIPYARD_ID || type == Config.SA_SHIPYARD_ID || type == Config.NL_SHIPYARD_ID) {
			return true;
		}
		return false;
	}
	public static bool isSmallConstruction (int type) {
		switch (type) {
		case 207: case 217: case 303: return true;
		default: break;
		}
		return false;
	}

	public static bool isConrtuctionUnit(int type) {
		if (type == 1 || type == 2 || type == 3) {
			return true;
		}
		return false;
	}
	public static bool isDefenceBuilding (int type) {
		switch (type) {
		case 207: return true;
		case 218: return true;
		case 228: return true;
		case 229: return true;
		default: break;
		}
		return false;
	}

	public static bool isJetUnit (int type) {
		// Unit type ids work as ranges: 10 to 49 land vehicles, 60 to 69 gunships, 70 to 79 jets,
		// 80 to 90 ships, 90 to 99 infantry, and 201 to 399 buildings in isBuilding.
		if (type >= 70 && type <= 79) {
			return true;
		}
		return false;
	}
	public static bool isFighterUnit (int type) {
		if (type == 71 || type == 72) {
			return true;
		}
		return false;
	}
	public static bool isBomberUnit (int type) {
		if (type == 73 || type == 74) {
			return true;
		}
		return false;
	}
	public static bool isShipUnit (int type) {
		if (type >= 80 && type <= 90) {
			return true;
		}
		return false;
	}
	public static bool isMercenaryUnit (int type) {
		switch (type) {
		case 12: case 21: case 28: case 32: case 34: case 37: return true;
		default: break;
		}
		return false;
	}
	public static bool isLandVehicleUnit (int type) {
		if (type >= 10 && type < 50) {
			return true;
		}
		return false;
	}

	public static bool isGunshipUnit (int type) {
		if (type >= 60 && type < 70) {
			return true;
		}
		return false;
	}
	public static bool isVehicleUnit (int type) {
		// Covers 1 to 69, so it includes the construction ids 1 to 3 but no jets.
		if (type >= 1 && type < 70) {
			return true;
		}
		return false;
	}
	public static bool isLandAndAirVehicleUnit (int type) {
		// Inclusive of 70, one more id than isVehicleUnit.
		if (type >= 1 && type <= 70) {
			return true;
		}
		return false;
	}

	public static bool isAPCUnit (int type) {
		switch (type) {
		case 22: case 31: case 34: return true;
		default: break;
		}
		return false;
	}

	public static bool isInfantryUnit (int type) {
		if (type >= 90 && type <= 99) {
			return true;
		}
		return false;
	}

	public static bool isEnemyTeam (string selfTeamId, string targetTeamId) {
		// Every branch reduces to an inequality test, so for any pair of ids this returns the
		// opposite of isFriendTeam.
		if (selfTeamId=="1") {
			if (targetTeamId == "1") {
				return false;
			} else {
				return true;
			}
		} else if (selfTeamId=="2") {
			if (targetTeamId == "2") {
				return false;
			} else {
				return true;
			}
		} else {
			if (selfTeamId == targetTeamId) {
				return false;
			} else {
				return true;
			}
		}
	}
	public static bool isFriendTeam (string selfTeamId, string targetTeamId) {
		if (selfTeamId == targetTeamId) {
			return true;
		} else {
			return false;
		}
	}



	public static bool isEnemyPlayer (string selfPlayerId, string targetPlayerId) {
		// Players 1 and 3 are allied, as are 2 and 4, and neither group treats player 8 as an
		// enemy. Any other player is the enemy of every id but its own, so self 8 with target 1
		// returns true while self 1 with target 8 returns false.
		if (selfPlayerId=="1" || selfPlayerId=="3") {
			if (targetPlayerId == "1" || targetPlayerId == "3" || targetPlayerId == "8") {
				return false;
			} else {
				return true;
			}
		} else if (selfPlayerId=="2" || selfPlayerId=="4") {
			if (targetPlayerId == "2" || targetPlayerId == "4" || targetPlayerId == "8") {
				return false;
			} else {
				return true;
			}
		} else {
			if (selfPlayerId == targetPlayerId) {
				return false;
			} else {
				return true;
			}
		}
	}
	public static bool isFriendPlayer (string selfPlayerId, string targetPlayerId) {
		// Because target 8 also enters this first branch, target 8 is a friend of every player.
		// Self 2 with target 1 skips this branch, enters the next and returns false; an unlisted
		// self id is a friend only of itself.
		if (selfPlayerId=="1" || selfPlayerId=="3" || targetPlayerId == "8") {
			if (targetPlayerId == "1" || targetPlayerId == "3" || targetPlayerId == "8") {
				return true;
			} else {
				return false;
			}
		} else if (selfPlayerId=="2" || selfPlayerId=="4" || targetPlayerId == "8") {
			if (targetPlayerId == "2" || targetPlayerId == "4" || targetPlayerId == "8") {
				return true;
			} else {
				return false;
			}
		} else {
			if (selfPlayerId == targetPlayerId) {
				return true;
			} else {
				return false;
			}
		}
	}

	public static string getTeamId(string playerId) {
		// Players 1 and 3 map to team 1, 2 and 4 to team 2, the two neutral players to their
		// Config team ids, and anything else to -1.
		if (playerId == "1" || playerId == "3") {
			return "1";
		} else if (playerId == "2" || playerId == "4") {
			return "2";
		} else if (playerId == Config.NEUTRAL_HOSTILE_PLAYER_ID) {
			return Config.NEUTRAL_HOSTILE_TEAM_ID;
		} else if (playerId == Config.NEUTRAL_FRIENDLY_PLAYER_ID) {
			return Config.NEUTRAL_FRIENDLY_TEAM_ID;
		} else {
			return "-1";
		}
	}
	public static string getEnemyTeamId(string playerId) {
		// Neutral players have no enemy team here and get -1.
		if (playerId == "1" || playerId == "3") {
			return "2";
		} else if (playerId == "2" || playerId == "4") {
			return "1";
		} else {
			return "-1";
		}
	}
	public static List<string> getEnemyPlayerId(string playerId) {
		// A new list each call, so callers may change it. Player 7 is an enemy of players 1 to 4
		// and they of it; any other id gets an empty list.
		List<string> outputList = new List<string> ();

		if (playerId == "1" || playerId == "3") {
			outputList.Add ("2");
			outputList.Add ("4");
			outputList.Add ("7");
		} else if (playerId == "2" || playerId == "4") {
			outputList.Add ("1");
			outputList.Add ("3");
			outputList.Add ("7");
		} else if (playerId == "7") {
			outputList.Add ("1");
			outputList.Add ("2");
			outputList.Add ("3");
			outputList.Add ("4");
		}


		return outputList;
	}

	public static List<string> getAlliancePlayerId(string playerId) {
		// The list includes the player itself; ids outside 1 to 4 get an empty list.
		List<string> outputList = new List<string> ();

		if (playerId == "1" || playerId == "3") {
			outputList.Add ("1");
			outputList.Add ("3");
		} else if (playerId == "2" || playerId == "4") {
			outputList.Add ("2");
			outputList.Add ("4");
		}
		return outputList;
	}

	public static string getOtherAlliancePlayerId(string playerId) {
		// Returns the single ally of players 1 to 4, or -1 for any other id.
		if (playerId == "1") {
			return "3";
		} else if (playerId == "2") {
			return "4";
		} else if (playerId == "3") {
			return "1";
		} else if (playerId == "4") {
			return "2";
		}
		return "-1";

	}

	public static int getMaxPlayerNum () {
		string mapName = Application.loadedLevelName;
		// Two players is the default when the loaded level has no map data, and running in VR
		// forces two whatever the map allows.
		int num = 2;
		MapDataSet mapData = MapData.getMapData (mapName);
		if (mapData != null) {
			num = MapData.getMapData (mapName).maxPlayerNum;
		}

		if (Option.runVR) {
			num = 2;
		}

		return num;
	}

	public static Quaternion getRotation (Vector3 input) {
		// Clearing x and z keeps only the y and w parts, leaving a turn about the vertical axis.
		Quaternion quaternion = Quaternion.Euler (input);
		quaternion.x = 0;
		quaternion.z = 0;
		return quaternion;
	}

	public static Quaternion getEndRotation (Quaternion startRotation ,Vector3 turning) {
		// Works in Euler degrees: a start yaw of 350 plus a turning of 20 gives 370, which
		// Quaternion.Euler treats the same as 10.
		Vector3 angle = startRotation.eulerAngles;
		angle += turning;
		return Quaternion.Euler (angle);
	}

	public static bool isBuilding (int unitType) {
		if (unitType > 200 && unitType < 400) {
			return true;
		}else {
			return false;
		}
	}

	public static Transform createUnitForPlayer (int unitTypeInput , string playerIdInput, Vector3 pos, Quaternion rotation) {
		// The player, prefab manager and unit data must all exist; a missing one throws before
		// anything is spawned.
		PlayerManager player = GameTool.getPlayerSet ().getPlayerManager (playerIdInput);
		UnitPrefabManager unitPrefabManager = GameTool.getManagerTransform ().GetComponent<UnitPrefabManager> ();


		UnitDataSet unitData;
		string prefabId = string.Empty;
		unitData = UnitData.ud.getUnitData (unitTypeInput);
		// Units take their prefab key from prefabId, whereas createBuildingForPlayer uses path.
		prefabId = unitData.prefabId;

		Transform newTransform = GameObject.Instantiate (unitPrefabManager.getUnitPrefab (prefabId), pos, rotation);

		UnitStatusControl newUnitStatusControl = newTransform.GetComponent<UnitStatusControl> ();
		// Owner, type, life and armor are set before activeUnit is called, so the unit is active
		// only once its info is filled in.
		newUnitStatusControl.setUnitInfo (player.playerId, unitData.unitType, unitData.life, unitData.armorType);
		newUnitStatusControl.activeUnit ();

		// Population is charged to the owner here; createBuildingForPlayer charges none.
		player.addPop (UnitData.ud.getUnitData(newTransform.GetComponent<UnitStatusControl>().unitType).pop);

		return newTransform;
	}


	public static Transform createBuildingForPlayer (int unitTypeInput , string playerIdInput, Vector3 pos, Quaternion rotation, bool isPrebuilt) {
		PlayerManager player = GameTool.getPlayerSet ().getPlayerManager (playerIdInput);
		UnitPrefabManager unitPrefabManager = GameTool.getManagerTransform ().GetComponent<UnitPrefabManager> ();


		UnitDataSet unitData;
		string prefabId = string.Empty;
		unitData = UnitData.ud.getUnitData (unitTypeInput);
		prefabId = unitData.path;

		Transform newTransform = GameObject.Instantiate (unitPrefabManager.getUnitPrefab (prefabId), pos, rotation);

		UnitStatusControl newUnitStatusControl = newTransform.GetComponent<UnitStatusControl> ();
		newUnitStatusControl.setUnitInfo (player.playerId, unitData.unitType, unitData.life, unitData.armorType);
		newUnitStatusControl.activeUnit ();
		Building newBuildingScript = newTransform.GetComponent<Building> ();
		// Prefabs without a Building component are spawned as they are, and isPrebuilt then has no
		// effect.
		if (newBuildingScript) {
			if (isPrebuilt) {
				// A prebuilt building is marked complete at once; otherwise it keeps the state the
				// prefab gives it.
				newBuildingScript.setBuildCompleted (true);
			}
		}

		return newTransform;

	}

	public static int getLanguageType () {
		// Language codes: 0 for the default language and 1 when the languageCN option is set.
		if (Option.languageCN) {
			return 1;
		}
		return 0;
	}

	public static void writeLanguageType (int input) {
		// Values outside 0 to 1 are stored as 0.
		if (input < 0 || input > 1) {
			input = 0;
		}
		Saving.setInt ("GameLanguageType", input);
	}
	public static int readLanguageType () {
		int outputInt = Saving.getInt ("GameLanguageType");
		// A stored value outside 0 to 1 reads back as 0.
		if (outputInt < 0 || outputInt > 1) {
			outputInt = 0;
		}
		return outputInt;
	}

	public static void setLanguageTypeInOption (int input) {
		// Any input other than 1 turns the languageCN option off.
		if (input == 0) {
			Option.languageCN = false;
		}else if (input == 1) {
			Option.languageCN = true;
		}else {
			Option.languageCN = false;
		}
	}

	public static Sprite getMapImage (string name) {
		// Loads a sprite from the Resources folder under Icons/Maps by map name; a missing asset
		// or one that is not a Sprite gives null.
		return Resources.Load ("Icons/Maps/" + name, typeof(Sprite)) as Sprite;
	}








}
