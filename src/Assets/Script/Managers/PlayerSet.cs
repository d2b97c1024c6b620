/*
 * Manages the player slots of a match and their setup, teams and end of game. Awake gathers the
 * four PlayerManager slots, the map's four bases and scene tools. autoRegisterPlayer walks the
 * slots up to maxPlayerNum and calls registerPlayer for each active one, taking its data from the
 * scene slot or from saved PlayerPrefs keys; registerPlayer fills in the PlayerManager, links it
 * to its start base, adds it to the team and type lists and starts AI for computer players.
 * startGame must come after registration: it sets gameStarted and the VR time limit, after which
 * FixedUpdate refreshes the resource text and counts down the timer. Loss checks scan objects
 * tagged NFBuilding and NFUnit, and playerLose, draws and campaign results hand off to MovieTool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
public class PlayerSet : MonoBehaviour
{
	/// <summary>
	/// Local player's id as a string "1" to "4"; stays "-1" until registerPlayer,
	/// autoRegisterPlayer or setCurrentPlayerId sets it.
	/// </summary>
	public string currentPlayerId = "-1";
	public string currentNetworkId = "-1";
	/// <summary>
	/// Set only by setCurrentPlayerId; read by playerDrawGame and timeOutGameCheck.
	/// </summary>
	public string currentTeamId = "-1";
	/// <summary>
	/// Bounds the slot loop in autoRegisterPlayer, which indexes playerList, so it must not exceed
	/// the four slots added in Awake.
	/// </summary>
	public int maxPlayerNum;
	public PlayerManager playerManager1;
	public PlayerManager playerManager2;
	public PlayerManager playerManager3;
	public PlayerManager playerManager4;
	/// <summary>
	/// The four slots in id order: index i holds player id i+1, which autoRegisterPlayer relies on
	/// when matching currentPlayerId and building PlayerPrefs keys.
	/// </summary>
	public List<PlayerManager> playerList = new List<PlayerManager>();
	/// <summary>
	/// Registered players in registration order; autoRegisterPlayer walks it to create start units
	/// and set up bases.
	/// </summary>
	public List<PlayerManager> activePlayerList = new List<PlayerManager>();
	public List<PlayerManager> humanPlayerList = new List<PlayerManager>();
	public List<PlayerManager> aiPlayerList = new List<PlayerManager>();
	public List<PlayerManager> team1 = new List<PlayerManager>();
	public List<PlayerManager> team2 = new List<PlayerManager>();
	/// <summary>
	/// Filled through addPlayerToTeam for team ids "3" and "4".
	/// </summary>
	public List<PlayerManager> teamHostile = new List<PlayerManager>();
	public List<PlayerManager> teamNeutral = new List<PlayerManager>();
	public Transform buildNodeSet;
	public Image selectAllCombatUnitsImage;
	public Image selectAllConstructorImage;
	public Image selectAllCombatPlanesImage;
	/// <summary>
	/// These three arrays are indexed by faction minus one in setSelectCombatUnitButtons, so each
	/// needs at least three sprites.
	/// </summary>
	public Sprite[] combatUnits;
	public Sprite[] combatPlanes;
	public Sprite[] constructors;
	public TalentPanel talentPanelNormal;
	public TalentPanel talentPanelVR;

	/// <summary>
	/// Scratch references reused by several methods; temp is overwritten by every slot lookup.
	/// </summary>
	private PlayerManager tempPlayerManager;
	private PlayerManager temp;
	private AIBuildPlan ai;
	private BaseSet base1;
	private BaseSet base2;
	private BaseSet base3;
	private BaseSet base4;
	private InitializeMap map;
	private List<int> baseList = new List<int>();
	/// <summary>
	/// Set by startGame and cleared by playerLose and playerDrawGame; FixedUpdate and both loss
	/// checks do nothing while it is false.
	/// </summary>
	private bool gameStarted;
	private UnitStatusControl[] team1BuildingList;
	private UnitStatusControl[] team2BuildingList;
	private MovieTool movieTool;
	private UnitPrefabManager unitPrefabManager;
	/// <summary>
	/// True only when the saved VR game time is above zero; VRGameTimer then counts down from
	/// VRGameTime in FixedUpdate.
	/// </summary>
	private bool limitedGameTime;
	private float VRGameTime;
	private float VRGameTimer;
	private Vector3 currentMissionPosition = Vector3.zero;
	private GameInfoPanel gameInfoPanel;
	private PlayerManager currentPlayerManager;
	private EnvironmentTool environmentTool;
	private CampaignManager campaignManager;
	/// <summary>
	/// True when an active CampaignManager is found in Awake, or when PlayerPrefs "IsMissionGame"
	/// is "Yes" during autoRegisterPlayer; it turns off start resources, start units, loss checks
	/// and the timeout check.
	/// </summary>
	private bool isMissionGame;

	/// <summary>
	/// The scene must hold an object named MovieTool; the environment tool is kept only outside VR,
	/// and the campaign manager only marks a mission game when it reports itself active.
	/// </summary>
	void Awake() {
		map = GetComponent<InitializeMap>();

		movieTool = GameObject.Find("MovieTool").GetComponent<MovieTool>();
		unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		GameObject tempEnvironmentTool = GameObject.Find("EnvironmentTool");
		if (!Option.runVR && tempEnvironmentTool) {
			environmentTool = tempEnvironmentTool.GetComponent<EnvironmentTool>();
		}
		if (GameObject.Find("CampaignManager")) {
			campaignManager = GameObject.Find("CampaignManager").GetComponent<CampaignManager>();
			if (campaignManager && campaignManager.isActived) {
				isMissionGame = true;
			}
		}
		base1 = map.getBase(1);
		base2 = map.getBase(2);
		base3 = map.getBase(3);
		base4 = map.getBase(4);
		baseList.Add(0);
		baseList.Add(1);
		// Slots are added in fixed order so playerList[i] is player id i+1.
		playerList.Add(playerManager1);
		playerList.Add(playerManager2);
		playerList.Add(playerManager3);
		playerList.Add(playerManager4);
		maxPlayerNum = GameTool.getMaxPlayerNum();
	}

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Does nothing until startGame has run and a current player exists. In VR with a time limit,
	/// the timer drops by fixedDeltaTime each step; for example 600 seconds at a 0.02 step lasts
	/// 30000 steps. At zero or below, non-mission games run timeOutGameCheck and the method returns
	/// before the panel is updated.
	/// </summary>
	void FixedUpdate () {
		if (gameStarted) {
			if (currentPlayerManager) {
				if (Option.runVR) {
					if (limitedGameTime) {
						if (VRGameTimer > 0) {
							VRGameTimer -= Time.fixedDeltaTime;
						} else {
							if (!isMissionGame) {
								timeOutGameCheck();
							}
							return;
						}
						gameInfoPanel.updateTimer(VRGameTimer);
					}
					gameInfoPanel.writeResourceText(currentPlayerManager.currentResource);
				} else {
					gameInfoPanel.writeResourceText(currentPlayerManager.currentResource);
				}
			}
		}
	}

	//建立一名玩家
	public void registerPlayer(string playerId, string playerName, string networkId, string playerType, bool isCurrentPlayer, bool isServer, string armySet, int difficulty, int color, int baseNum, int mercenartId, int faction) {
		// getPlayerManager returns null for any id other than "1" to "4", so playerId must be one
		// of those.
		tempPlayerManager = getPlayerManager(playerId);
		tempPlayerManager.playerName = playerName;
		tempPlayerManager.networkId = networkId;
		tempPlayerManager.isActive = true;
		//玩家資訊
		tempPlayerManager.playerId = playerId;
		tempPlayerManager.teamId = GameTool.getTeamId(playerId);
		tempPlayerManager.enemyTeamId = GameTool.getEnemyTeamId(playerId);
		// The enemy team from GameTool is replaced here: team "1" gets enemy "2", and any other
		// team gets "1".
		if (tempPlayerManager.teamId == "1") {
			tempPlayerManager.enemyTeamId = "2";
		} else {
			tempPlayerManager.enemyTeamId = "1";
		}
		//玩家基地設定
		tempPlayerManager.color = color;
		tempPlayerManager.baseNum = baseNum;
		tempPlayerManager.startBaseSet = getBaseSet(baseNum);
		// Faction 0 means pick one at random: a roll of 0.2 gives 1, 0.5 gives 2 and 0.9 gives 3;
		// the army set is also forced to random.
		if (faction == 0) {
			float rand = UnityEngine.Random.Range(0f, 1f);
			if (rand <= 0.33f) {
				faction = 1;
			} else if (rand <= 0.66f) {
				faction = 2;
			} else {
				faction = 3;
			}
			armySet = "0";
		}
		tempPlayerManager.faction = faction;
		// Random.Range with ints excludes the upper bound, so a random army set is "1" to "4".
		if (armySet == "0") {
			if (faction == 1) {
				int rand = UnityEngine.Random.Range(1, 5);
				armySet = rand + "";
			} else if (faction == 2) {
				int rand = UnityEngine.Random.Range(1, 5);
				armySet = rand + "";
			} else if (faction == 3) {
				int rand = UnityEngine.Random.Range(1, 5);
				armySet = rand + "";
			} else {
				armySet = UnityEngine.Random.Range(1, 5) + "";
			}
		}
		tempPlayerManager.armySet = armySet;
		
		// Moves the base's camera start point to the far side of its target at the original
		// height: start (0,10,0) and target (10,0,10) give (20,10,20). This changes the shared
		// BaseSet transform itself, so registering the same base again mirrors it back.
		if (baseNum != 0) {
			Vector3 tempVector = tempPlayerManager.startBaseSet.cameraTargetPoint.position - tempPlayerManager.startBaseSet.cameraStartPoint.position;
			tempVector = tempPlayerManager.startBaseSet.cameraTargetPoint.position + tempVector;
			tempVector.y = tempPlayerManager.startBaseSet.cameraStartPoint.position.y;
			tempPlayerManager.startBaseSet.cameraStartPoint.position = tempVector;
		}
		tempPlayerManager.cameraStartPoint = tempPlayerManager.startBaseSet.cameraStartPoint;
		tempPlayerManager.cameraTargetPoint = tempPlayerManager.startBaseSet.cameraTargetPoint;
		tempPlayerManager.airSupportSummonPoint = tempPlayerManager.startBaseSet.airSupportSummonPoint;
		tempPlayerManager.aiRelayPoint1 = tempPlayerManager.startBaseSet.aiRelayPoint1;
		tempPlayerManager.aiNavyRelayPoint1 = tempPlayerManager.startBaseSet.aiNavyRelayPoint1;
		// Every player, human or not, gets its AIBuildPlan pointed at its start base.
		tempPlayerManager.transform.GetComponent<AIBuildPlan>().homeBase = tempPlayerManager.startBaseSet;
		addPlayerToTeam(playerId, tempPlayerManager.teamId);
		activePlayerList.Add(tempPlayerManager);
		tempPlayerManager.isServer = isServer;
		// Mission games take the color from the campaign list by id minus one, so player "1" uses
		// playerColors[0].
		if (isMissionGame) {
			tempPlayerManager.color = campaignManager.playerColors[int.Parse(playerId) - 1];
		}
		// In AI test mode every slot runs the AI; slot "1" is flagged as a player at difficulty 3
		// but still gets ShortCastAI and a started AIBuildPlan.
		if (Option.AITest) {
			tempPlayerManager.isPlayer = false;
			tempPlayerManager.isAI = true;
			if (tempPlayerManager.playerId == "1") {
				tempPlayerManager.difficulty = 3;
				tempPlayerManager.isPlayer = true;
				tempPlayerManager.isAI = false;
			} else {
				tempPlayerManager.difficulty = difficulty;
			}
			if (!isMissionGame) {
				tempPlayerManager.addResource(Config.PLAYER_START_RESOURCE);
			}
			// Difficulties 0 to 3 pick a resource factor; any other value leaves the factor
			// unchanged.
			if (tempPlayerManager.difficulty == 0) {
				tempPlayerManager.aiResourceFactor = Config.EASY_AI_RESOURCE_RATE;
			} else if (tempPlayerManager.difficulty == 1) {
				tempPlayerManager.aiResourceFactor = Config.NORMAL_AI_RESOURCE_RATE;
			} else if (tempPlayerManager.difficulty == 2) {
				tempPlayerManager.aiResourceFactor = Config.HARD_AI_RESOURCE_RATE;
			} else if (difficulty == 3) {
				tempPlayerManager.aiResourceFactor = Config.BRUTAL_AI_RESOURCE_RATE;
			}
			aiPlayerList.Add(tempPlayerManager);
			// AddComponent adds a new ShortCastAI on each call, so registering the same slot twice
			// gives it two.
			ShortCastAI script = tempPlayerManager.gameObject.AddComponent<ShortCastAI>();
			script.setPlayer(tempPlayerManager);
			ai = tempPlayerManager.gameObject.GetComponent<AIBuildPlan>();
			ai.enabled = true;
			ai.startAI(faction, false);

			if (isCurrentPlayer) {
				tempPlayerManager.isCurrentPlayer = true;
				currentPlayerId = playerId;
				currentNetworkId = networkId;
				currentPlayerManager = tempPlayerManager;
			} else {
				tempPlayerManager.isCurrentPlayer = false;
			}
		} else {
			// Any type other than "Computer" is treated as a human player; autoRegisterPlayer
			// passes "Player", "Computer" or the saved type string.
			if (playerType == "Computer") {
				tempPlayerManager.isPlayer = false;
				tempPlayerManager.isAI = true;
				tempPlayerManager.difficulty = difficulty;
				if (!isMissionGame) {
					tempPlayerManager.addResource(Config.PLAYER_START_RESOURCE);
				}
				// Difficulties 0, 2 and 3 set a resource factor here; other values keep the factor
				// already on the PlayerManager.
				if (difficulty == 0) {
					tempPlayerManager.aiResourceFactor = Config.EASY_AI_RESOURCE_RATE;
				} else if (difficulty == 2) {
					tempPlayerManager.aiResourceFactor = Config.HARD_AI_RESOURCE_RATE;
				} else if (difficulty == 3) {
					tempPlayerManager.aiResourceFactor = Config.BRUTAL_AI_RESOURCE_RATE;
				}
				aiPlayerList.Add(tempPlayerManager);
				ShortCastAI script = tempPlayerManager.gameObject.AddComponent<ShortCastAI>();
				script.setPlayer(tempPlayerManager);
				ai = tempPlayerManager.gameObject.GetComponent<AIBuildPlan>();
				ai.enabled = true;
				// The second argument tells the AI whether this is a mission game.
				ai.startAI(faction, isMissionGame);
			} else {
				tempPlayerManager.mercenaryType = mercenartId;
				tempPlayerManager.isPlayer = true;
				tempPlayerManager.isAI = false;
				if (!isMissionGame) {
					tempPlayerManager.addResource(Config.PLAYER_START_RESOURCE);
				}
				humanPlayerList.Add(tempPlayerManager);
				if (isCurrentPlayer) {
					tempPlayerManager.isCurrentPlayer = true;
					currentPlayerId = playerId;
					currentNetworkId = networkId;
					currentPlayerManager = tempPlayerManager;
					// Only the local human player's select-all buttons are switched to its
					// faction's sprites.
					setSelectCombatUnitButtons(faction);
				} else {
					tempPlayerManager.isCurrentPlayer = false;
				}
			}
		}
	}

	/// <summary>
	/// Every registration is made with isServer true. For each slot below maxPlayerNum, a slot
	/// marked active in the scene is registered from its own fields; otherwise it is registered
	/// from PlayerPrefs keys "Player{n}..." when "Player{n}IsActive" is "Yes". baseNum always comes
	/// from the scene slot. A saved Color that is not an integer string makes int.Parse throw.
	/// </summary>
	public void autoRegisterPlayer() {
		bool isServer = false;
		int baseNum = 0;
		isServer = true;
		currentPlayerId = Saving.getString("CurrentPlayerId");
		if (!isMissionGame) {
			if (PlayerPrefs.GetString("IsMissionGame") == "Yes") {
				isMissionGame = true;
			}
		}
		for (int i = 0; i < maxPlayerNum; i++) {
			temp = playerList[i];
			bool isCurrentPlayer = false;
			if (currentPlayerId == (i + 1).ToString()) {
				isCurrentPlayer = true;
			}
			if (playerList[i].isFixed) {
				baseNum = playerList[i].baseNum;
			} else {
				baseNum = playerList[i].baseNum;
			}
			if (playerList[i].isActive) {
				string type = string.Empty;
				if (playerList[i].isPlayer) {
					type = "Player";
				} else {
					type = "Computer";
				}
				registerPlayer(playerList[i].playerId, playerList[i].playerName, playerList[i].networkId, type, isCurrentPlayer, isServer, playerList[i].armySet, playerList[i].difficulty, playerList[i].color, baseNum, playerList[i].mercenaryType, playerList[i].faction);
			} else {
				if (PlayerPrefs.GetString("Player" + (i + 1).ToString() + "IsActive") == "Yes") {
					registerPlayer(PlayerPrefs.GetString("Player" + (i + 1).ToString() + "Id"), PlayerPrefs.GetString("Player" + (i + 1).ToString() + "Name"), PlayerPrefs.GetString("Player" + (i + 1).ToString() + "NetworkId"), PlayerPrefs.GetString("Player" + (i + 1).ToString() + "Type"), isCurrentPlayer, isServer, PlayerPrefs.GetString("Player" + (i + 1).ToString() + "ArmySet"), getDifficulty(PlayerPrefs.GetString("Player" + (i + 1).ToString() + "Difficulty")), int.Parse(PlayerPrefs.GetString("Player" + (i + 1).ToString() + "Color")), baseNum, PlayerPrefs.GetInt("Player" + (i + 1).ToString() + "MercenaryId"), PlayerPrefs.GetInt("Player" + (i + 1).ToString() + "Faction"));
				}
			}
		}
		// After registration: testing mode creates test units, sets up bases and activates camps;
		// movie mode does nothing more; mission games close experience and pass control to the
		// campaign; other games create start units, set up bases and start experience for each
		// active player in registration order.
		if (Option.isTesting) {
			TestFrame.tf.createStartUnit();
			for (int j = 0; j < activePlayerList.Count; j++) {
				activePlayerList[j].startBaseSet.setupBase(activePlayerList[j]);
			}
			GameObject[] camps = GameObject.FindGameObjectsWithTag("Camp");
			foreach (GameObject camp in camps) {
				camp.transform.GetComponent<MercenaryCamp>().activeCamp();
			}
		} else if (Option.isMakingMovie) {
		} else {
			if (isMissionGame) {
				for (int j = 0; j < activePlayerList.Count; j++) {
					activePlayerList[j].closeExp();
				}
				campaignManager.setupTask();
			} else {
				for (int j = 0; j < activePlayerList.Count; j++) {
					createStartUnit(activePlayerList[j]);
					activePlayerList[j].startBaseSet.setupBase(activePlayerList[j]);
					activePlayerList[j].startExp();
				}
			}
		}
	}

	/// <summary>
	/// Factions 1, 2 and 3 use sprite index 0, 1 and 2; any other faction leaves the images as they
	/// are.
	/// </summary>
	public void setSelectCombatUnitButtons(int faction) {
		if (faction == 1) {
			selectAllCombatUnitsImage.sprite = combatUnits[0];
			selectAllConstructorImage.sprite = constructors[0];
			selectAllCombatPlanesImage.sprite = combatPlanes[0];
		} else if (faction == 2) {
			selectAllCombatUnitsImage.sprite = combatUnits[1];
			selectAllConstructorImage.sprite = constructors[1];
			selectAllCombatPlanesImage.sprite = combatPlanes[1];
		} else if (faction == 3) {
			selectAllCombatUnitsImage.sprite = combatUnits[2];
			selectAllConstructorImage.sprite = constructors[2];
			selectAllCombatPlanesImage.sprite = combatPlanes[2];
		}
	}

	public PlayerManager getPlayerManager(string id) {
		switch (id) {
			case "1":
				return playerManager1;
			case "2":
				return playerManager2;
			case "3":
				return playerManager3;
			case "4":
				return playerManager4;
			default:
				return null;
		}
	}

	/// <summary>
	/// Linear search that returns the first slot whose networkId matches, or null if none does.
	/// </summary>
	public PlayerManager getPlayerManagerFromNetworkId(string networkId) {
		for (int i = 0; i < playerList.Count; i++) {
			temp = playerList[i];
			if (temp.networkId == networkId) {
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// Checks each slot's live networkId, or failing that its saved PlayerPrefs network id; a later
	/// match replaces an earlier one, and the result is empty when nothing matches.
	/// </summary>
	private string getPlayerFromNetworkId(string networkId) {
		string result = string.Empty;
		for (int i = 0; i < playerList.Count; i++) {
			temp = playerList[i];
			if (temp.networkId == networkId) {
				result = temp.playerId;
			} else {
				if (PlayerPrefs.GetString("Player" + (i + 1).ToString() + "NetworkId") == networkId) {
					result = PlayerPrefs.GetString("Player" + (i + 1).ToString() + "Id");
				}
			}
		}
		return result;
	}

	public string getCurrentPlayerId() {
		return currentPlayerId;
	}

	/// <summary>
	/// Looked up from currentPlayerId each time, so it returns null while the id is still "-1".
	/// </summary>
	public PlayerManager getCurrentPlayerManager() {
		return getPlayerManager(currentPlayerId);
	}

	public BaseSet getStartBase(string id) {
		PlayerManager pm = getPlayerManager(id);
		if (pm == null) {
			return null;
		}
		return pm.startBaseSet;
	}

	/// <summary>
	/// Adds the player only if the list does not already hold it; team ids other than "1" to "4"
	/// are ignored.
	/// </summary>
	public void addPlayerToTeam(string playerId, string teamId) {
		PlayerManager pm = getPlayerManager(playerId);
		switch (teamId) {
			case "1":
				if (!team1.Contains(pm)) {
					team1.Add(pm);
				}
				break;
			case "2":
				if (!team2.Contains(pm)) {
					team2.Add(pm);
				}
				break;
			case "3":
				if (!teamHostile.Contains(pm)) {
					teamHostile.Add(pm);
				}
				break;
			case "4":
				if (!teamNeutral.Contains(pm)) {
					teamNeutral.Add(pm);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Odd ids 1, 3 and 5 map to team "1" and even ids 2, 4 and 6 to team "2"; the Config neutral
	/// ids map to "3" and "4", "0" maps to "0", and anything else gives an empty string.
	/// </summary>
	public string getTeamId(string id) {
		PlayerManager pm = getPlayerManager(id);
		if (id == "1" || id == "3" || id == "5") {
			return "1";
		} else if (id == "2" || id == "4" || id == "6") {
			return "2";
		} else if (id == Config.NEUTRAL_HOSTILE_PLAYER_ID) {
			return "3";
		} else if (id == Config.NEUTRAL_FRIENDLY_PLAYER_ID) {
			return "4";
		} else if (id == "0") {
			return "0";
		}
		return string.Empty;
	}

	public List<string> getPlayerIdList(List<PlayerManager> playerList) {
		List<string> result = new List<string>();
		for (int i = 0; i < playerList.Count; i++) {
			result.Add(playerList[i].playerId);
		}
		return result;
	}

	/// <summary>
	/// Accepts either a digit string or one of the Config difficulty names; unknown input falls
	/// back to 0.
	/// </summary>
	public int getDifficulty(string input) {
		if (input == "0") {
			return 0;
		} else if (input == "1") {
			return 1;
		} else if (input == "2") {
			return 2;
		} else if (input == "3") {
			return 3;
		} else if (input == Config.DIFFICULTY_0_NAME) {
			return 0;
		} else if (input == Config.DIFFICULTY_1_NAME) {
			return 1;
		} else if (input == Config.DIFFICULTY_2_NAME) {
			return 2;
		} else if (input == Config.DIFFICULTY_3_NAME) {
			return 3;
		}
		return 0;
	}

	//取得某角色的建築基地資訊
	public BaseSet getBaseSet(int num) {
		switch (num) {
			case 1:
				return base1;
			case 2:
				return base2;
			case 3:
				return base3;
			case 4:
				return base4;
			default:
				return null;
		}
	}

	//新增開場武裝
	public void createStartUnit(PlayerManager playerManager) {
		playerManager.setPop(0);
		UnitDataSet unitData = null;
		string path = string.Empty;
		if (playerManager.faction == 1) {
			unitData = UnitData.ud.getUnitData(2);
			path = unitData.prefabId;
		} else if (playerManager.faction == 2) {
			unitData = UnitData.ud.getUnitData(1);
			path = unitData.prefabId;
		} else if (playerManager.faction == 3) {
			unitData = UnitData.ud.getUnitData(3);
			path = unitData.prefabId;
		} else {
			unitData = UnitData.ud.getUnitData(3);
			path = unitData.prefabId;
		}
		// Fetched again here in case Awake's lookup left it null.
		if (unitPrefabManager == null) {
			unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		}
		if(campaignManager == null || !isMissionGame){
			GameObject[] camps = GameObject.FindGameObjectsWithTag("Camp");
			foreach (GameObject camp in camps) {
				camp.transform.GetComponent<MercenaryCamp>().activeCamp();
			}
			Transform unit = unitPrefabManager.getUnitPrefab(path);
			if (unit) {
				Transform temp = Instantiate(unit, playerManager.airSupportSummonPoint.position, playerManager.airSupportSummonPoint.rotation);
				temp.GetComponent<UnitStatusControl>().setUnitInfo(playerManager.playerId, unitData.unitType, unitData.life, unitData.armorType);
				temp.GetComponent<UnitStatusControl>().activeUnit();
				playerManager.addPop(UnitData.ud.getUnitData(temp.GetComponent<UnitStatusControl>().unitType).pop);
			}
			if (campaignManager) {
				campaignManager.gameObject.SetActive(false);
			}
		}
		//Build startBuilding
		if (playerManager.faction == 1) {
			unitData = UnitData.ud.getUnitData(222);
			path = unitData.path;
		} else if (playerManager.faction == 2) {
			unitData = UnitData.ud.getUnitData(202);
			path = unitData.path;
		} else if (playerManager.faction == 3) {
			unitData = UnitData.ud.getUnitData(212);
			path = unitData.path;
		} else {
			unitData = UnitData.ud.getUnitData(212);
			path = unitData.path;
		}
		if (campaignManager == null || !isMissionGame) {
			Transform unit = unitPrefabManager.getUnitPrefab(path);
			if (unit) {
				Transform temp = Instantiate(unit, playerManager.startBaseSet.harborPoint.transform.position, playerManager.startBaseSet.harborPoint.transform.rotation);
				temp.GetComponent<UnitStatusControl>().setUnitInfo(playerManager.playerId, unitData.unitType, unitData.life, unitData.armorType);
				temp.GetComponent<UnitStatusControl>().activeUnit();
				temp.GetComponent<Building>().setBuildCompleted(true);
				playerManager.addPop(UnitData.ud.getUnitData(temp.GetComponent<UnitStatusControl>().unitType).pop);
				playerManager.startBaseSet.harborPoint.hasBuilding = true;
				playerManager.startBaseSet.harborPoint.playerId = playerManager.playerId;
			}
			if (campaignManager) {
				campaignManager.gameObject.SetActive(false);
			}
		}
	}

	//設定目前角色名稱
	public void setCurrentPlayerId() {
		// Reads PlayerPrefs directly, whereas autoRegisterPlayer reads the same key through
		// Saving, and also derives the local team.
		currentPlayerId = PlayerPrefs.GetString("CurrentPlayerId");
		currentTeamId = getTeamId(currentPlayerId);
	}

	/// <summary>
	/// Loss found this way is reported with reason 1.
	/// </summary>
	public void checkPlayerLose(string playerIdInput) {
		if (isPlayerLose(playerIdInput)) {
			playerLose(playerIdInput, 1);
		}
	}

	//檢查角色是否敗北
	public bool isPlayerLose(string playerIdInput) {
		// Always false before the game starts and in mission games. Otherwise the player's team
		// has lost only when no living NFBuilding and no living worker NFUnit belongs to that
		// team, so an ally's building keeps a player in the game.
		if (!gameStarted) {
			return false;
		}
		if (isMissionGame) {
			return false;
		}
		string checkTeamId = getTeamId(playerIdInput);
		GameObject[] nfBuilding = GameObject.FindGameObjectsWithTag("NFBuilding");
		UnitStatusControl tempControl;
		if (nfBuilding != null && nfBuilding.Length > 0) {
			for (int i = 0; i < nfBuilding.Length; i++) {
				if (nfBuilding[i] != null) {
					tempControl = nfBuilding[i].GetComponent<UnitStatusControl>();
					if (tempControl) {
						if (!tempControl.isDead) {
							if (tempControl.teamId == checkTeamId) {
								return false;
							}
						}
					}
				}
			}
		}
		GameObject[] nfWorker = GameObject.FindGameObjectsWithTag("NFUnit");
		if (nfWorker != null && nfWorker.Length > 0) {
			for (int i = 0; i < nfWorker.Length; i++) {
				if (nfWorker[i] != null) {
					tempControl = nfWorker[i].GetComponent<UnitStatusControl>();
					if (tempControl) {
						if (tempControl.isWorker) {
							if (!tempControl.isDead) {
								if (tempControl.teamId == checkTeamId) {
									return false;
								}
							}
						}
					}
				}
			}
		}
		return true;
	}

	public bool isTargetPlayerLose(string playerIdInput) {
		// Same test as isPlayerLose but matched on the exact player id rather than the team.
		if (!gameStarted) {
			return false;
		}
		if (isMissionGame) {
			return false;
		}
		//檢查有無建築
		GameObject[] nfBuilding = GameObject.FindGameObjectsWithTag("NFBuilding");
		UnitStatusControl tempControl;
		if (nfBuilding != null && nfBuilding.Length > 0) {
			for (int i = 0; i < nfBuilding.Length; i++) {
				if (nfBuilding[i] != null) {
					tempControl = nfBuilding[i].GetComponent<UnitStatusControl>();
					if (tempControl) {
						if (!tempControl.isDead) {
							if (tempControl.playerId == playerIdInput) {
								return false;
							}
						}
					}
				}
			}
		}
		//檢查有無工人
		GameObject[] nfWorker = GameObject.FindGameObjectsWithTag("NFUnit");
		if (nfWorker != null && nfWorker.Length > 0) {
			for (int i = 0; i < nfWorker.Length; i++) {
				if (nfWorker[i] != null) {
					tempControl = nfWorker[i].GetComponent<UnitStatusControl>();
					if (tempControl) {
						if (tempControl.isWorker) {
							if (!tempControl.isDead) {
								if (tempControl.playerId == playerIdInput) {
									return false;
								}
							}
						}
					}
				}
			}
		}
		return true;
	}

	public bool getGameStarted() {
		return gameStarted;
	}

	public void setGameStarted(bool input) {
		gameStarted = true;
	}

	/// <summary>
	/// currentPlayerManager must already be set by registration or the calls below fail. In VR a
	/// saved time above zero turns on the limit, and non-mission VR games drop the mission target
	/// button.
	/// </summary>
	public void startGame(GameInfoPanel input) {
		gameInfoPanel = input;
		if (Option.runVR) {
			float temp = getVRGameTimeFloat();
			if (temp > 0f) {
				limitedGameTime = true;
				VRGameTime = temp;
				VRGameTimer = VRGameTime;
			} else {
				limitedGameTime = false;
			}
			if (!isMissionGame) {
				input.GetComponent<GameInfoPanel>().removeMissionTargetButton();
			}
		}
		setGameStarted(true);
		currentPlayerManager.setGameInfoPanel(gameInfoPanel);
		gameInfoPanel.setPlayerManager(currentPlayerManager);
		gameInfoPanel.writePopText();
		
		if (environmentTool) {
			int temp = Saving.getInt("DayNightCircleSetting");
			// Only saved day/night settings 0, 1 and 2 are applied; the environment tool starts
			// either way.
			if ((temp >= 0) && (temp < 3)) {
				environmentTool.setDayNightCircle(temp);
			}
			environmentTool.start();
		}
	}

	/// <summary>
	/// Ignored in testing and movie modes. The local side loses when the loser is the current
	/// player or on the same team; with current player "1", loser "3" shares team "1" and plays the
	/// lose movie, while loser "2" plays the win movie.
	/// </summary>
	public void playerLose(string playerIdInput, int reason) {
		if (Option.isTesting) {
			return;
		}
		if (Option.isMakingMovie) {
			return;
		}
		gameStarted = false;
		if (playerIdInput == currentPlayerId || getTeamId(playerIdInput) == getTeamId(currentPlayerId)) {
			movieTool.playLoseMovie(reason);
		} else {
			movieTool.playWinMovie(reason);
		}
	}

	public void playerCampaignFinished(bool isVictory) {
		if (isVictory) {
			movieTool.playCampaignWinMovie();
		} else {
			movieTool.playCampaignLoseMovie();
		}
	}

	/// <summary>
	/// The draw movie plays whichever team is passed.
	/// </summary>
	public void playerDrawGame(string teamIdInput, int reason) {
		gameStarted = false;

		if (teamIdInput == currentTeamId) {
			movieTool.playDrawGameMovie(reason);
		} else {
			movieTool.playDrawGameMovie(reason);
		}
	}
	//離開遊戲
	public void playerQuit() {
	}
	//遠端單位離開遊戲，另一個角色獲勝
	public void playerQuitRPC(string playerIdInput) {
		// The quitting player is marked defeated, and its team is passed to playerLose as player
		// id "1" or "2", which maps back to the same team.
		PlayerManager player = getPlayerManager(playerIdInput);
		if (player) {
			player.isDefeated = true;
			if (player.teamId == "1") {
				playerLose("1", 0);
			} else {
				playerLose("2", 0);
			}
		}
	}

	/// <summary>
	/// Compares the scores of slots 1 and 2 only: 120 against 90 calls playerLose("2", 2), which
	/// plays the win movie for a local player on team 1; equal scores end in a draw.
	/// </summary>
	public void timeOutGameCheck() {
		if (isPlayerLose(currentTeamId)) {
			playerLose(currentTeamId, 1);
		} else {
			if (playerManager1.currentScore > playerManager2.currentScore) {
				playerLose("2", 2);
			} else if (playerManager1.currentScore < playerManager2.currentScore) {
				playerLose("1", 2);
			} else {
				playerDrawGame("1", 2);
			}
		}
	}

	/// <summary>
	/// Zero or below means no time limit; startGame reads this once when the game starts.
	/// </summary>
	public float getVRGameTimeFloat() {
		return Saving.getFloat("VR_GAME_TIME");
	}

	public void setVRGameTimeFloat(float value) {
		Saving.setFloat("VR_GAME_TIME", value);
	}

	/// <summary>
	/// VR builds are rotated to the player's start base; otherwise all players share the
	/// buildNodeSet rotation.
	/// </summary>
	public Quaternion getPlayerBuildRotation(string playerId) {
		Quaternion temp = Quaternion.identity;
		if (Option.runVR) {
			temp = getPlayerManager(playerId).startBaseSet.transform.rotation;
		} else {
			temp = getBuildNodeSet().rotation;
		}
		return temp;
	}

	/// <summary>
	/// Teams "1" and "2" are enemies of each other and of the hostile neutral team, which is the
	/// enemy of both; any other team gets an empty list.
	/// </summary>
	public List<string> getEnemyTeamIdFromTeamId(string teamId) {
		List<string> result = new List<string>();
		if (teamId == "1") {
			result.Add("2");
			result.Add(Config.NEUTRAL_HOSTILE_TEAM_ID);
		} else if (teamId == "2") {
			result.Add("1");
			result.Add(Config.NEUTRAL_HOSTILE_TEAM_ID);
		} else if (teamId == Config.NEUTRAL_HOSTILE_TEAM_ID) {
			result.Add("1");
			result.Add("2");
		}
		return result;
	}

	public List<string> getEnemyTeamIdFromPlayerId(string playerId) {
		return getEnemyTeamIdFromTeamId(getTeamId(playerId));
	}

	/// <summary>
	/// Player-id form of the enemy table: team "1" faces players 2, 4 and the hostile neutral
	/// player; other teams get an empty list.
	/// </summary>
	public List<string> getEnemyPlayerIdFromTeamId(string teamId) {
		List<string> result = new List<string>();
		if (teamId == "1") {
			result.Add("2");
			result.Add("4");
			result.Add(Config.NEUTRAL_HOSTILE_PLAYER_ID);
		} else if (teamId == "2") {
			result.Add("1");
			result.Add("3");
			result.Add(Config.NEUTRAL_HOSTILE_PLAYER_ID);
		}
		return result;
	}

	/// <summary>
	/// Friends are the team's own two player ids plus the friendly neutral player.
	/// </summary>
	public List<string> getFriendPlayerIdFromTeamId(string teamId) {
		List<string> result = new List<string>();
		if (teamId == "1") {
			result.Add("1");
			result.Add("3");
			result.Add(Config.NEUTRAL_FRIENDLY_PLAYER_ID);
		} else if (teamId == "2") {
			result.Add("2");
			result.Add("4");
			result.Add(Config.NEUTRAL_FRIENDLY_PLAYER_ID);
		}
		return result;
	}

	public List<string> getFriendPlayerIdFromPlayerId(string playerId) {
		return getFriendPlayerIdFromTeamId(getTeamId(playerId));
	}

	public List<string> getEnemyPlayerIdFromPlayerId(string playerId) {
		return getEnemyPlayerIdFromTeamId(getTeamId(playerId));
	}

	/// <summary>
	/// Replaces the remaining time without changing whether the limit is on.
	/// </summary>
	public void setVRTimer(float input) {
		VRGameTimer = input;
	}

	public void setCurrentMissionPosition(Vector3 input) {
		currentMissionPosition = input;
	}

	public Vector3 getCurrentMissionPosition() {
		return currentMissionPosition;
	}

	public bool getIsMissionGame() {
		return isMissionGame;
	}

	public Transform getBuildNodeSet() {
		return buildNodeSet;
	}

	/// <summary>
	/// Collects the harbor points of bases owned by the given player; base3 and base4 are checked
	/// for existence first, while base1 and base2 must exist.
	/// </summary>
	public List<ResourcePoint> getAvailableResourcePoint(string playerIdInput) {
		List<ResourcePoint> result = new List<ResourcePoint>();
		if (base1.getPlayerId() == playerIdInput) {
			result.Add(base1.harborPoint);
		}
		if (base2.getPlayerId() == playerIdInput) {
			result.Add(base2.harborPoint);
		}
		if (base3 && base3.getPlayerId() == playerIdInput) {
			result.Add(base3.harborPoint);
		}
		if (base4 && base4.getPlayerId() == playerIdInput) {
			result.Add(base4.harborPoint);
		}
		return result;
	}
}
