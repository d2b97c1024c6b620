/*
 * Holds one unit's or building's health, experience, team and fog-of-war visibility, and runs its
 * death sequence. Awake and Start cache sibling components and load stats from UnitData.ud by
 * unitType. FixedUpdate waits until PlayerSet knows the local player, then settles team membership
 * and handles box-drag selection on every step. On every 50th step it ages reveal timers, toggles
 * renderers and engine audio, reveals nearby enemies, and applies build progress and healing.
 * takeDamage leads to destory and destroyEffect at zero health, which pick an explode, roll-over
 * or crash path. Experience enters through addUnitExp and leaves through spreadExp, and a single
 * level-up raises max HP and makes resetWeapon rebuild the weapon list in UnitStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

/// <summary>
/// Sits on the unit's root object: RevealEnemies and spreadExp reach it from a ground Beacon
/// collider through its root, and from an air Beacon collider through its parent.
/// </summary>
public class UnitStatusControl : MonoBehaviour {

	// 2015.06.20 default health
	public int currentHealth;
	public int initialHealth;
	// 2015.06.23
	public int armorType;
	// 2015.06.26
	public int currentExp;
	/// <summary>
	/// A maxExp of zero makes hasExp false, and setUnitExp never lets currentExp rise above it.
	/// </summary>
	public int maxExp;
	/// <summary>
	/// Only 0 and 1 occur here, because levelUp and directLevelUp both refuse once the level is 1
	/// or more.
	/// </summary>
	public int currentLevel;
	/// <summary>
	/// The experience this unit is worth when killed. It is set from UnitDataSet in setUnitInfo,
	/// then paid to the killer in takeDamage and spread to teams in spreadExp.
	/// </summary>
	public int exp;
	public bool isDead;
	// 2015.07.10
	public float attackRange;
	public bool attackGround;
	public bool attackAir;
	public int mainWeaponType;	// 1: main gun, 2: turret
	public int mainWeaponAttackType;
	public bool faceEnemy;
	/// <summary>
	/// spreadExp multiplies this by 1.25 before querying, so the default of 100 searches a radius
	/// of 125.
	/// </summary>
	public float expRange = 100f;
	public float sightRange = 3200f;
	public float guardrange = 3300f;
	public float moveOutRange = 3150f;
	public float navyGuardRange = 3300f;

	public int unitType;
	public string playerId;

	/// <summary>
	/// A value of -1 means the unit is in no control group, and removeFromGroup puts it back to -1.
	/// </summary>
	public int groupNumber = -1;
	public float selectFrameSize = 1.7f;

	public string teamId;

	/// <summary>
	/// A value of -1 disables PlayBurningEffect entirely. Any other value is passed to
	/// EffectManager as the flame kind.
	/// </summary>
	public int burningFlameIndex = -1;

	// 2015.08.09 Team
	public string currentPlayerId = "-1";
	/// <summary>
	/// "-1" means the local player is not known yet. FixedUpdate and reassignTeamId both test for
	/// it before resolving.
	/// </summary>
	public string currentPlayerTeamId = "-1";

	// 2015.08.09 Environment Unit
	public bool canBeSelected = true;
	public bool canBeDamaged = true;

	// 2015.08.15 Recruit Status
	public Transform[] upgradeKit;
	public GameObject upgradeKit2;

	// LOD
	public Transform[] explosionGroup;
	public float[] explosionGroupMass;
	public Transform explosionPrefab;
	FlameEffect burningFlameEffect;

	public Transform vehicleBase;
	public Transform vehicleBaseAddon;
	public Transform vehicleLeftAddon;
	public Transform vehicleRightAddon;
	public Transform vehicleLeftAddon2;
	public Transform vehicleRightAddon2;
	public Transform vehicleWheels;
	public List<Transform> vehicleWheelsLeft;
	public List<Transform> vehicleWheelsRight;
	public Transform vehicleWeapon;
	public Transform heliWeapon;
	public Transform[] weapon;
	public Vector3[] weaponPos;

	// 2015.11.08 FogOfWar add global
	public bool constantReveal;
	public bool revealed;
	/// <summary>
	/// Each flag says whether team N currently sees this unit. Revealed sets it, and FixedUpdate
	/// clears it once the matching timer runs out.
	/// </summary>
	public bool revealedTeam1;
	public bool revealedTeam2;
	public bool revealedTeam3;
	public bool revealedTeam4;
	public List<string> alliancePlayers = new List<string>();
	public List<string> enemyPlayers = new List<string>();
	/// <summary>
	/// These timers count down in 50-step ticks, not in seconds, because FixedUpdate subtracts 1
	/// only once per 50 fixed steps.
	/// </summary>
	private float revealTimerTeam1;
	private float revealTimerTeam2;
	private float revealTimerTeam3;
	private float revealTimerTeam4;
	private float revealTime = Config.ENEMY_REVEAL_TIME;
	/// <summary>
	/// Mirrors the last state passed to show, so visibility checks call show only when the state
	/// changes.
	/// </summary>
	private bool isShown = true;

	// 2015.11.08 : i7 Optimize
	int frame = 1;

	// 2015.11.21 Add new unit type ctrls
	public bool isAirUnit = false;
	public bool isAirSupportUnit = false;
	public bool isCampBonusUnit = false;
	public bool isJet = false;

	// 2015.11.24 
	public bool hasWeapon = false;

	// 2015.12.24 
	public bool isSelected = false;

	// 2015.12.25 AI
	public int aiStatus = -1; // -1: null, 0: defence, 1:ready to attack, 2 :attack, 3: attack player bases

	public int landThreat;
	public int airThreat;
	public int antiAirThreat;
	public bool attacked;
	public int selectPriority;
	public List<int> unitAbilityList = new List<int>();

	// 2015.11.21
	private MainGun mainGun;
	private Turret[] turrets;
	private RocketTurret[] missileTurrets;
	private RocketTurretHeli[] missileTurretsHeli;
	private Turret mainTurret;
	private RocketTurret mainMissileTurret;
	private RocketTurretHeli mainMissileTurretHeli;
	private JetMissileLauncher mainJetMissileLauncher;
	private Commander commander;

	// 2015.12.30 force hide by other WeaponryCamera
	public bool forceHide;
	public bool forceShown;

	// 2015.11.14 Add LOD
	private bool inDeadAnimation = false;
	private Vector3[] dragPos;
	private Vector3 screenPos;
	private bool audioPlaying = false;

	// 2015.11.21
	private Transform temp;
	private Transform effect;
	private FlameEffect burningEffect;
	private List<Transform> tempTransformList = new List<Transform>();
	/// <summary>
	/// One-shot guards for upgrades. Buff n uses slot n-1 in applyUpdates and applyBuildingUpdates;
	/// slot 5 is addTankMaximumSpeed and slot 10 is addFieldSupport.
	/// </summary>
	private bool[] updateList = new bool[17];

	// 2015.11.21 Add new type of unit
	public bool isWorker;
	public bool isInfantry;
	public bool isShip;
	public bool isFireBase;
	public bool isAPC;

	// 2015.12.02
	public bool isNeutralBuilding;
	public bool isBuilding;
	public bool isPreBuilded;
	public bool isCompleted;
	private Ship ship;

	AudioSource audio;
	private bool isCurrentPlayerUnit = false;
	private bool isCurrentPlayerTeamUnit = false;
	MeshRenderer[] meshRendererList;
	SkinnedMeshRenderer[] skinnedMeshRendererList;

	private PlayerManager playerManager;
	private PlayerSet playerSet;
	private Build build;
	private Building building;
	private TrainUnit trainUnit;
	private UnitVoice unitVoice;
	private BuildingVoice buildingVoice;
	private UnitExplosion explosion;
	private Camera camera;
	mainCamera mainCamera;
	public bool isOutOfFactory;
	public bool isTrackUnit;
	private Factory factory;
	private Transform beacon;
	private ParticleSystem[] particleList;
	private Texture currentCamoflage;
	private Firebase firebase;
	private Infantry infantry;
	private float distance;
	/// <summary>
	/// Becomes true once teamId has been accepted or resolved. While it is false, FixedUpdate keeps
	/// trying to resolve the team.
	/// </summary>
	bool teamAssigned = false;
	private Transform hiddenExplosionGroup;
	private Vector3 hiddenExplosionGroupStartPos;
	private float attackedTimer;
	private float attackedTime = Config.ATTACKTED_TIME;

	private Icon3D repairIcon;
	private Icon3D hackIcon;
	private Icon3D upgradeIcon;
	private FloatingArrow enterArrow;
	private VehicleDriver driver;
	private Propeller propeller;
	private AudioSource upgradeAudio;
	private Rigidbody rigid;
	private bool healSelf = false;

	/// <summary>
	/// True when the local player's team sees this unit by team membership alone, without any timed
	/// reveal.
	/// </summary>
	private bool startRevealed=false;

	// Doodad
	public DestructableDoodads detructable;
	/// <summary>
	/// The HP added per 50-step tick while a building is under construction. It is computed in
	/// startBuild.
	/// </summary>
	private int buildingAddHPAmount;
	private float vehicleSlowTime = Config.VEHICLE_SLOW_TIME;
	private float vehicleSlowRate = Config.VEHICLE_SLOW_RATE;

	private Jet jet;
	private bool isSuperJet = false;

	// 2016.02.29
	private bool isRunVR = Option.runVR;
	private float flightHeight = Config.HELI_FLIGHT;
	/// <summary>
	/// Adds flight height to the share radius, so the sphere around a ground unit still reaches
	/// aircraft beacons up at flight altitude.
	/// </summary>
	private float expSharingRange = Config.EXP_SHARE_RANGE+Config.HELI_FLIGHT;
	private JetCarrier jetCarrier;

	// 2016.03.16
	UnitStatus unitStatus = new UnitStatus();

	// 2016.08.04
	private UnitSkin unitSkin;

	// 2017.11.19
	private UnitVoice unitVoiceTemp;

	// 2017.12.13
	private float healBuffTimer = 0f;

	// 2017.12.20
	private string neutralHostileTeamId = Config.NEUTRAL_HOSTILE_TEAM_ID;
	private string neutralFriendlyTeamId = Config.NEUTRAL_FRIENDLY_TEAM_ID;
	private ToolManager tm;
	private EffectManager em;

	void Awake() {
		tm = GameTool.getToolManager();
		em = GameTool.getEffectManager();
		playerSet = GameTool.getPlayerSet();
		// Links the UnitStatus record back to this component before any stats are written into it.
		unitStatus.addUnitStatusControl(this);

		build = GetComponent<Build>();
		building = GetComponent<Building>();
		firebase = GetComponent<Firebase>();
		// A building that is already complete when it wakes starts with self-healing on.
		if (isBuilding && building && building.buildCompleted) {
			healSelf = true;
		}
		// These firebase ranges are replaced again further down if UnitData has an entry for
		// unitType.
		if (firebase) {
			sightRange = UnitData.FIREBASE_SIGHT_RANGE;
			guardrange = UnitData.FIREBASE_GUARD_RANGE;
		}
		trainUnit = GetComponent<TrainUnit>();
		unitSkin = GetComponent<UnitSkin>();
		commander = GetComponent<Commander>();
		beacon = transform.Find ("Beacon");
		rigid = GetComponent<Rigidbody> ();

		// 2016.07.18
		createIcons();

		// Vehicles and aircraft use their own AudioSource. Infantry take the one on the FootSound
		// child, and ships get none here.
		if (!isInfantry && !isShip) {
			audio = GetComponent<AudioSource>();
			if (audio) {
				audio.enabled = true;
			}
			driver = GetComponent<VehicleDriver>();
			if (isAirUnit) {
				propeller = GetComponent<Propeller>();
				jet = GetComponent<Jet>();
				if (jet != null) {
					isJet = true;
					if (jet.canNotBeLocked) {
						isSuperJet = true;
					}
				}
			}
		} else if (isInfantry) {
			audio = transform.Find ("FootSound").transform.GetComponent<AudioSource> ();
			infantry = GetComponent<Infantry> ();
			// Infantry stay in the attacked state twice as long after a hit.
			attackedTime = Config.ATTACKTED_TIME * 2f;
		} else if (isShip) {
			ship = GetComponent<Ship>();
			jetCarrier = GetComponent<JetCarrier>();
		}

		// 2015.08.14
		if (upgradeKit != null && upgradeKit.Length > 0) {
			// The first kit part supplies the level-up sound. Every kit part stays hidden until
			// addUpgradeKit switches it on.
			upgradeAudio = upgradeKit[0].GetComponent<AudioSource>();
			if (upgradeAudio) {
				GameTool.changeAudio(upgradeAudio, "Unit");
			}
			for (int i = 0; i < upgradeKit.Length; i++) {
				if (upgradeKit[i]) {
					upgradeKit[i].gameObject.SetActive(false);
				}
			}
		}
		
		// Routes the engine sound into a mixer group by kind: ground units, jets, propeller craft,
		// then any other aircraft.
		if (audio) {
			audio.dopplerLevel = Option.unitSoundDopperLevel;
			if (!isAirUnit) {
				GameTool.changeAudio(audio, "Unit");
			} else if (jet) {
				GameTool.changeAudio(audio, "Jet");
			}else if (propeller) {
				GameTool.changeAudio(audio, "Heli");
			} else {
				GameTool.changeAudio(audio, "Plane");
			}
		}

		// Fills the shared static UnitData.ud on first use. Every later lookup in this class goes
		// through it.
		if (UnitData.ud == null) {
			UnitData.ud = GameTool.getManagerTransform().GetComponent<UnitData>();
		}

		if (isBuilding) {
			buildingVoice = GetComponent<BuildingVoice>();
		} else {
			unitVoice = GetComponent<UnitVoice>();
		}

		// Neutral buildings are forced to player and team "0". isEnemyPlayer skips team "0", so
		// RevealEnemies never marks them.
		if (isNeutralBuilding) {
			playerId = "0";
			teamId = "0";
			UnitDataSet unitData = UnitData.ud.getUnitData(unitType);
			if (unitData != null) {
				sightRange = unitData.sightRange;
				guardrange = unitData.guardRange;
				moveOutRange = unitData.moveOutRange;
				armorType = unitData.armorType;
				unitStatus.unitName = unitData.name;
				unitStatus.armorType = UnitData.ud.getArmorTypeString(unitData.armorType);
			}
			
			// 2016.07.07 bundle animation renew
			hiddenExplosionGroup = transform.Find("HiddenExplosionGroup");
			// Drops the hidden explosion group 2000 units below its start position. destroyEffect
			// restores its local position when the building dies.
			if (isBuilding && hiddenExplosionGroup != null) {
				hiddenExplosionGroupStartPos = hiddenExplosionGroup.localPosition;
				hiddenExplosionGroup.position = new Vector3(hiddenExplosionGroupStartPos.x,
				                                            hiddenExplosionGroupStartPos.y-2000f,
				                                            hiddenExplosionGroupStartPos.z);
			}
			
			// Neutral buildings skip player lookup and the UnitData override below. Start and
			// FixedUpdate also return early for them.
			return;
		}

		if (playerSet) {
			currentPlayerId = playerSet.getCurrentPlayerId();
			currentPlayerTeamId = playerSet.getTeamId(currentPlayerId);

			// The lists are shared by reference with the PlayerManager, so later alliance changes
			// made there are seen here too.
			playerManager = playerSet.getPlayerManager(playerId);
			if (playerManager != null) {
				alliancePlayers = playerManager.alliancePlayers;
				enemyPlayers = playerManager.enemyPlayers;
			} else if (playerId == "7") {
				teamId = "3";
				alliancePlayers = new List<string>();
				enemyPlayers = new List<string>();
				enemyPlayers.Add("1");
				enemyPlayers.Add("2");
				enemyPlayers.Add("3");
				enemyPlayers.Add("4");
			} else if (playerId == "8") {
				teamId = "4";
				alliancePlayers = new List<string>();
				enemyPlayers = new List<string>();
				alliancePlayers.Add("1");
				alliancePlayers.Add("2");
				alliancePlayers.Add("3");
				alliancePlayers.Add("4");
				alliancePlayers.Add("7");
				// playerId 7 environmtnt
				// playerId 8 observer
			}
		}

		// 2015.08.09 temporary
		if (GameObject.Find("mainCamera")) {
			// The camera is needed for box-drag selection. Without a mainCamera object,
			// FixedUpdate skips selection.
			camera = GameObject.Find("mainCamera").GetComponent<Camera>();
			this.mainCamera = GameObject.Find ("mainCamera").GetComponent<mainCamera>();
		}

		factory = GetComponent<Factory>();
		// When an entry exists, UnitData overrides inspector ranges and armor and resets health to
		// full life.
		UnitDataSet u = UnitData.ud.getUnitData(unitType);
		if (u != null) {
			sightRange = u.sightRange;
			guardrange = u.guardRange;
			moveOutRange = u.moveOutRange;
			armorType = u.armorType;
			initialHealth = u.life;
			currentHealth = u.life;
			landThreat = u.landThreat;
			airThreat = u.airThreat;
			antiAirThreat = u.antiAirThreat;
			// 2016.03.16
			unitStatus.unitName = u.name;
			unitStatus.currentLife = u.life;
			unitStatus.maxLife= u.life;			// 2016.07.20
			unitStatus.maxExp = u.maxExp;
			unitStatus.currentExp = 0;
			unitStatus.armorType = UnitData.ud.getArmorTypeString(u.armorType);
			if (isShip) {
				navyGuardRange = u.navyGuardRange;
				if (jetCarrier) {
					attackRange = jetCarrier.attackRange;
				}
			}
		}
		
		// Neutral hostile units take the global guard and move-out ranges instead of the per-type
		// ones.
		if (playerId == Config.NEUTRAL_HOSTILE_PLAYER_ID) {
			teamId = Config.NEUTRAL_HOSTILE_TEAM_ID;
			guardrange = UnitData.ud.GUARD_RANGE;
			moveOutRange = UnitData.ud.MOVEOUT_RANGE;
		}

		// 2016.07.07 bundle animation renew
		hiddenExplosionGroup = transform.Find("HiddenExplosionGroup");
		if (isBuilding && hiddenExplosionGroup != null) {
			hiddenExplosionGroupStartPos = hiddenExplosionGroup.localPosition;
			hiddenExplosionGroup.position = new Vector3(hiddenExplosionGroupStartPos.x,
			                                            hiddenExplosionGroupStartPos.y-2000f,
			                                            hiddenExplosionGroupStartPos.z);
		}

		// Renderers start enabled, so marking the unit shown lets the first tick's show(false)
		// actually run.
		isShown = true;
	}

	void Start() {
		// A completed building that was not placed pre-built starts self-healing.
		if (isBuilding) {
			// isPreBuilded will be ready in 1 frame late
			if (!isPreBuilded && isCompleted) {
				healSelf = true;
			}
		}

		// Caches the prefab asset's UnitExplosion, which explode reads for push strength.
		// PlayExposionEffect later replaces it with the spawned instance.
		if (explosionPrefab) {
			explosion = explosionPrefab.GetComponent<UnitExplosion>();
		}

		if (isNeutralBuilding) {
			return;
		}

		// Runs after Awake has found jet, which resetWeapon needs in order to pick up the jet
		// missile launcher.
		resetWeapon ();

		// 캐시해보자
		meshRendererList = GetComponentsInChildren<MeshRenderer>();	// 2015.12.24 slow speed
		// The renderer caches are what show toggles. refreshSkin re-reads the mesh renderers after
		// a recolor.
		skinnedMeshRendererList = GetComponentsInChildren<SkinnedMeshRenderer>();
		Transform particles = transform.Find("Particles");
		if (particles) {
			particleList = particles.GetComponentsInChildren<ParticleSystem>();
		}

		// The initial ownership flags use the ids Awake read. FixedUpdate and reassignTeamId may
		// recompute them later.
		if (playerId == currentPlayerId) {
			isCurrentPlayerUnit = true;
		} else {
			isCurrentPlayerUnit = false;
		}

		if (teamId == currentPlayerTeamId) {
			isCurrentPlayerTeamUnit = true;
		} else {
			isCurrentPlayerTeamUnit = false;
		}

		// Either flag keeps the unit visible regardless of fog, unless forceHide is set.
		if (constantReveal || Option.showAll) {
			forceShown = true;
		} else {
			forceShown = false;
		}
	}

	// 2015.11.21 only call this update if it is not neutral building 
	void FixedUpdate() {
		// Nothing runs without a PlayerSet, for neutral buildings, or after death.
		if (playerSet == null || isNeutralBuilding || isDead) {
			return;
		}

		// 2016.08.22 attacked status
		if (attackedTimer > 0f) {
			// The attacked flag stays true while the timer set by takeDamage counts down in
			// fixed-step seconds.
			attackedTimer -= Time.fixedDeltaTime;
			attacked = true;
		} else {
			attacked = false;
		}

		// 2017.12.13 heal buff
		if (healBuffTimer > 0f) {
			healBuffTimer -= Time.fixedDeltaTime;
		}

		// Team resolution repeats each step until it succeeds.
		if (!teamAssigned) {
			// Waits until PlayerSet reports a local player, because every comparison below depends
			// on it.
			if (playerSet == null || playerSet.currentPlayerId == "-1") {
				return;
			}
			currentPlayerId = playerSet.getCurrentPlayerId();
			currentPlayerTeamId = playerSet.getTeamId(currentPlayerId);
			// An empty teamId is resolved from PlayerSet, along with recoloring and the ally and
			// enemy lists, and reassignTeamId then marks the team as assigned. A teamId that is
			// already set is accepted as it is.
			if (teamId == string.Empty) {
				currentPlayerId = playerSet.getCurrentPlayerId();
				currentPlayerTeamId = playerSet.getTeamId(currentPlayerId);
				
				teamId = playerSet.getTeamId(playerId);
				if (teamId == currentPlayerTeamId) {
					isCurrentPlayerTeamUnit = true;
				} else {
					isCurrentPlayerTeamUnit = false;
				}
				
				playerManager = playerSet.getPlayerManager(playerId);
				if (playerManager != null) {
					alliancePlayers = playerManager.alliancePlayers;
					enemyPlayers = playerManager.enemyPlayers;
					if (meshRendererList != null && meshRendererList.Length > 0) {
						changeCamoflage(playerManager.color);
					}
				} else if (playerId == "7") {
					teamId = "3";
					alliancePlayers = new List<string>();
					enemyPlayers = new List<string>();
					enemyPlayers.Add("1");
					enemyPlayers.Add("2");
					enemyPlayers.Add("3");
					enemyPlayers.Add("4");
				} else if (playerId=="8") {
					teamId = "4";
					alliancePlayers = new List<string>();
					enemyPlayers = new List<string>();
					alliancePlayers.Add("1");
					alliancePlayers.Add("2");
					alliancePlayers.Add("3");
					alliancePlayers.Add("4");
					alliancePlayers.Add("7");
				}
				
				if (playerId == currentPlayerId) {
					isCurrentPlayerUnit = true;
				} else {
					isCurrentPlayerUnit = false;
					// Buildings not owned by the local player drop their line.
					Building b = GetComponent<Building>();
					if (b) {
						b.removeLine();
					}
				}
				if (teamId == currentPlayerTeamId) {
					isCurrentPlayerTeamUnit = true;
				} else {
					isCurrentPlayerTeamUnit = false;
				}

				if (teamId == currentPlayerTeamId) {
					startRevealed = true;
				}

				reassignTeamId();
			} else {
				teamAssigned = true;
			}
		}


		// Box-drag selection runs every fixed step, but only for the local player's ground-level
		// units that are not buildings, and not in VR.
		if (playerId == currentPlayerId) {
			if (!isRunVR) {
				// 왼쪽 아래 드래그해서 유닛 선택하기
				if (gameObject != null && camera != null) {
					if (!isAirSupportUnit) {
						if (!isBuilding) {
							// 마우스를 누르고 있는 상태
							if (gui.temp.mouseDrag) {
								dragPos = gui.temp.dragLocations();
								screenPos = camera.WorldToScreenPoint(transform.position);
								// The unit's screen point must lie strictly inside the box, where
								// dragPos[0] is the lower corner and dragPos[1] the upper. Objects
								// tagged NFBuilding are excluded.
								if (screenPos.x > dragPos[0].x && screenPos.x < dragPos[1].x &&
								    screenPos.y > dragPos[0].y && screenPos.y < dragPos[1].y &&
								    tag != "NFBuilding") {
									// select unit
									if (!isSelected && canBeSelected) {
										// Clears any selected buildings so units and buildings are
										// never selected together. The voice then comes from
										// whichever object is first in the selection.
										NFSelectManager.temp.deselectBuildings();
										mainCamera.unitSelected(gameObject);
										unitVoiceTemp = NFSelectManager.temp.objects[0].transform.GetComponent<UnitVoice>();
										if (unitVoiceTemp) {
											unitVoiceTemp.SayWhat();
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		// Everything below this point, including reveal, build progress, healing and the flip
		// check, runs once per 50 steps. At a fixedDeltaTime of 0.02 that is once a second.
		if (frame < 50) {
			frame++;
			return;
		} else {
			frame = 1;

			// Team 1 units age the team 2 and team 3 reveal timers, and team 2 units age team 1
			// and team 3. Timers of other teams are not aged in this block.
			if (teamId == "1") {
				// ENEMY (2)
				if (revealedTeam2) {
					revealTimerTeam2--;
					if (revealTimerTeam2 <= 0) {
						revealedTeam2 = false;
					}
				}
				
				if (revealedTeam3) {
					revealTimerTeam3--;
					if (revealTimerTeam3 <= 0) {
						revealedTeam3 = false;
					}
				}
			} else if (teamId == "2") {
				// ENEMY (1)
				if (revealedTeam1) {
					revealTimerTeam1--;
					if (revealTimerTeam1 <= 0) {
						revealedTeam1 = false;
					}
				}
				
				if (revealedTeam3) {
					revealTimerTeam3--;
					if (revealTimerTeam3 <= 0) {
						revealedTeam3 = false;
					}
				}
			}

			// Visibility to the local player begins from team membership. A timed reveal by the
			// local team adds to it, and a team 3 reveal makes the unit visible whatever the local
			// team is.
			revealed = startRevealed;
			if (!revealed) {
				if (revealedTeam1 && currentPlayerTeamId == "1") {
					revealed = true;
				} else if (revealedTeam2 && currentPlayerTeamId == "2") {
					revealed = true;
				}
				if (revealedTeam3) {
					revealed = true;
				}
			}

			// forceHide overrides everything, then forceShown, then the fog result. show is called
			// only when the state differs from isShown.
			if (!forceHide) {
				if (forceShown) {
					if (!isShown) {
						show(true);
					}
				} else {
					if (revealed) {
						if (!isShown) {
							show(true);
						}
					} else {
						if (isShown) {
							show(false);
						}
					}
				}
			} else {
				if (isShown) {
					show(false);
				}
			}

			if (revealed) {
				if (!isBuilding && !isFireBase && audio) {
					if (!isAirUnit) {
						// Ground engine sound starts once speed reaches 3.0 and stops below it.
						// audioPlaying records only what this block started.
						Vector3 v = rigid.velocity;
						if (v.magnitude >= 3.0f) {
							if (!audio.isPlaying) {
								audio.Play ();
								audioPlaying = true;
							}
						} else {
							if (audioPlaying) {
								audio.Stop ();
								audioPlaying = false;
							}
						} 
					} else {
						// Jet audio is left alone while visible. Other aircraft loop their sound
						// continuously.
						if (jet) {
						} else {
							if (!audio.isPlaying) {
								audio.Play ();
							}
						}
					}
				}
			} else {
				// Hidden units go silent so fog does not leak their position through sound.
				if (!isBuilding && !isFireBase) {
					if (audio) {
						audio.Stop ();
					}
					if (!isAirUnit) {
						audioPlaying = false;
					}
				}
			}

		}

		// 은신
		RevealEnemies(transform.position, sightRange, teamId);

		// An unfinished building gains buildingAddHPAmount per tick until it is marked complete.
		if (isBuilding && !isCompleted) {
			buildingAddHP();
		} else {
			// 완료된 건물
			if (healSelf) {
				// Each recoverHP(1f) adds 1% of max HP per tick. Self-healing and an active heal
				// buff stack to 2%, for example 20 HP per second on 1000 max HP.
				recoverHP(1f);
			}

			// 2017.12.13 heal buff
			if (healBuffTimer > 0f) {
				recoverHP(1f);
			}


			// 기체가 하이재킹 중일 때
			if (driver) {
				// Shows the hack icon while the vehicle driver reports an interruption.
				if (driver.isInterupted()) {
					activeHackIcon();
				}
			}
		}

		if (!isAirUnit) {
			// A ground unit whose up vector points downward has flipped over and is destroyed.
			// inDeadAnimation stops this from firing again while it dies.
			if (transform.up.y < 0 && !inDeadAnimation) {
				destory();
			}
		}
	}

	// 2015.06.23
	public void takeDamage(int attackType, int d, UnitStatusControl attacker) {
		// Dead or invulnerable units ignore all damage.
		if (isDead || !canBeDamaged)
			return;

		// 6분기 추가
		if (attackType == 2) {
			// Attack type 2 also slows the vehicle's top speed by the configured rate for the
			// configured time.
			if (driver) {
				driver.setMaxSpeedRate(vehicleSlowRate, vehicleSlowTime);
			}
		}

		// The ToolManager turns raw damage into final damage using the armor type. Health can go
		// below zero.
		currentHealth -= tm.CountDamage(attackType, d, armorType);
		if (building) {
			// Reports the remaining health fraction to the building, for example 250 of 1000 gives
			// 0.25.
			building.checkParts(currentHealth * 1f / initialHealth);
		}
		// 2015.06.28
		if (currentHealth <= 0) {
			// The killer earns this unit's exp only if it is not neutral hostile, this unit is not
			// neutral friendly, and the two are on different teams. Through addUnitExp's sharing
			// mode, a killer that cannot level up any more passes the exp to its nearest eligible
			// ally.
			if (attacker && attacker.teamId != neutralHostileTeamId && teamId != neutralFriendlyTeamId && attacker.teamId != teamId) {
				attacker.addUnitExp (exp);
			}
			destory ();
		} else {
			// A surviving hit restarts the attacked timer.
			attacked = true;
			attackedTimer = attackedTime;
		}
	}

	public void totalDestroy() {
		destory();
	}


	// 2015.06.28
	private void destory() {
		// Guards against a second call, for example a flip check and lethal damage landing in the
		// same step.
		if (isDead) {
			return;
		}

		isDead = true;
		canBeSelected = false;
		canBeDamaged = false;

		// Team experience is handed out while teamId and position still describe the living unit.
		spreadExp();

		UnitDataSet unitData = UnitData.ud.getUnitData (unitType);
		if (playerManager != null && unitData != null) {
			// Gives the unit's population back. Players of faction 3 also get the unit refunded.
			playerManager.subPop (unitData.pop);

			// 2016.07.18 legion refund
			if (playerManager.faction == 3) {
				playerManager.refundLegionUnit(unitType);
			}
		}

		// 2015.11.21 Add LOD, new destroy methods
		// 2016.07.18 add ice method
		int destroyType = countDestroyType();

		//게임을 졌을 경우 처리할 기능
		if (teamId == "1" || teamId == "2") {
			// Only teams 1 and 2 can lose, and only the loss of a building or worker triggers the
			// check.
			if (isBuilding || isWorker) {
				playerSet.checkPlayerLose(playerId);
			}
		}

		destroyEffect(destroyType);
	}

	private int countDestroyType() {
		// Result 0 explodes, 1 rolls over and explodes 5 s later, 2 is a propeller crash, and 3 is
		// a jet crash. Tracked units and ships roll with 0.5, aircraft with 0.75, and everything
		// else explodes.
		if (isTrackUnit) {
			if (GameTool.coinResult(0.5f)) {
				return 1;
			}
			return 0;
		} else if (isShip) {
			if (GameTool.coinResult(0.5f)) {
				return 1;
			}
			return 0;
		} else if (isAirUnit) {
			if (jet) {
				if (GameTool.coinResult(0.75f)) {
					return 3;
				} else {
					return 0;
				}
			} else {
				if (GameTool.coinResult(0.75f)) {
					return 2;
				} else {
					return 0;
				}
			}
		} else {
			return 0;
		}
	}

	// 2015.11.08  removal by RemoveBuild
	void destroyEffect(int type) {
		// 2016.07.29 metal rust
		if (!isInfantry && !isBuilding) {
			// Vehicles and ships get the rusted texture. Changing skin can touch renderers, so
			// changeMetalRust reapplies visibility afterward.
			changeMetalRust();
		}


		if (driver && driver.token) {
			Destroy(driver.token.gameObject);
		}

		// 2015.12.24 Remove selected group
		if (isSelected) {
			// Removes the unit from the selection so the selection list does not keep a dying
			// object.
			NFSelectManager.temp.objects.Remove(gameObject);
		}

		if (isFireBase) {
			Firebase fb = GetComponent<Firebase>();
			// A base firebase kills its garrison; other firebases eject theirs.
			if (fb.isBaseFirebase) {
				fb.killGarrison();
			} else {
				fb.getOut();
			}
			if (enterArrow) {
				Destroy(enterArrow.gameObject);
			}
			fb.enabled = false;
		} else if(isAPC){
			APC apc = GetComponent<APC>();
			apc.getOut();
			apc.enabled = false;
		}

		
		if (build) {
			build.RemoveBuild();
		}
		
		// Infantry take their own path: a death animation, removal of the UI children, and
		// destruction after 5 s. The vehicle teardown below is skipped entirely.
		if (isInfantry) {
			// 2017.05.27 Explosion
			GetComponent<Infantry>().deadAnimation();
			if (transform.Find("Damage")) {
				Destroy(transform.Find("Damage").gameObject);
			}
			if (transform.Find("Beacon")) {
				Destroy(transform.Find("Beacon").gameObject);
			}
			if (transform.Find("SelectedUI")) {
				Destroy(transform.Find("SelectedUI").gameObject);
			}
			// The assignment both caches the MainGun and tests for it.
			if (mainGun = transform.GetComponent<MainGun>()) {
				// 2016.08.31 PGM
				mainGun.stopLaserBeam();
				mainGun.enabled = false;
			}
			Destroy(gameObject, 5f);
			return;
		} else if (isShip) {
			// Stops a dying ship's navigation. Ship.shipExplode handles the visual death further
			// down.
			NavMeshAgent agent = transform.GetComponent<NavMeshAgent>();
			if (agent) {
				agent.enabled = false;
			}
		}
		JetCarrier carrier = GetComponent<JetCarrier>();
		if (carrier) {
			carrier.destroyAirForce();
			carrier.enabled = false;
		}
		if (jet) {
			jet.releaseSlot();
			jet.enabled = false;
			JetMissileLauncher launcher = GetComponent<JetMissileLauncher>();
			if (launcher) {
				launcher.enabled = false;
			}
		}

		// 2015.09.07 Doodads
		if (detructable) {
			detructable.transform.parent = null;
			detructable.destroyBuilding();
		}

		// Building's structures
		if (factory) {
			if (factory.currentUnitStaus!=null) {
				factory.currentUnitStaus.totalDestroy();
			}
			factory.enabled = false;
		}
		if (trainUnit) {
			// Cancels each queued slot by its 1-based index before switching training off.
			for (int i=1; i<=trainUnit.trainQueue.Count; i++) {
				trainUnit.CancelUnitQueue(i);
			}
			trainUnit.enabled = false;
		}
		if (isBuilding) {
			Building b = GetComponent<Building>();
			// An unfinished building of type 303 resets the infantry that was building it back to
			// this spot.
			if (!b.buildCompleted && unitType == 303 &&
			    b.infantryBuilder && b.infantryBuilder.GetComponent<Infantry>()) {
				b.infantryBuilder.GetComponent<Infantry>().reset(transform);
			}
			b.destroyBuilding();
			// A dead resource building frees its resource point and stops refinery and shipyard
			// work. Any other building frees its platform for a new one.
			if (GameTool.isResourceBuilding(unitType)) {
				if (b.resourcePoint) {
					ResourcePoint p = b.resourcePoint.GetComponent<ResourcePoint>();
					if (p) {
						p.hasBuilding = false;
						p.playerId = string.Empty;
					}
				}
				// 정제 싹 다
				Refinery r = transform.GetComponent<Refinery>();
				if (r) {
					r.removeFloatingText();
					r.containerStopWork();
				}
				Shipyard s = transform.GetComponent<Shipyard>();
				if (s) {
					s.removeFloatingText();
				}
				Animator anim = GetComponent<Animator>();
				if (anim) {
					anim.enabled = false;
				}
			} else {
				if (b.buildingPlatform) {
					b.buildingPlatform.GetComponent<BuildingPlatform>().hasBuilding = false;
					b.buildingPlatform.GetComponent<BuildingPlatform>().playerId = string.Empty;
				}
			}
			Airport airport;
			// Detaches the airport's transporter so it is not destroyed along with this object.
			if (airport = transform.GetComponent<Airport>()) {
				UnitStatusControl c = airport.transporter.GetComponent<UnitStatusControl>();
				if (c) {
					c.transform.parent = null;
				}
			}
		}

		// start the destroy animation
		inDeadAnimation = true;

		// drop the unit and let it explode
		if (rigid = GetComponent<Rigidbody>()) {
			rigid.useGravity = false;
		}
		VehicleCommander v = GetComponent<VehicleCommander>();
		if (v) {
			v.enabled = false;
		}
		if (driver) {
			driver.enabled = false;
		}
		HelicopterCommander h = GetComponent<HelicopterCommander>();
		if (h) {
			h.enabled = false;
		}
		HelicopterDriver hd = GetComponent<HelicopterDriver>();
		if (hd) {
			hd.enabled = false;
		}
		Propeller p1 = GetComponent<Propeller>();
		if (p1) {
			p1.enabled = false;
		}
		UnitVoice uv = GetComponent<UnitVoice>();
		if (uv) {
			uv.enabled = false;
		}

		
		// Only the first Turret found in the children is cleared and disabled here.
		Turret t = GetComponentInChildren<Turret>();
		if (t) {
			t.cleanTarget();
			t.destroyBullet();
			t.enabled = false;
		}
		RocketTurret mt = GetComponentInChildren<RocketTurret>();
		if (mt) {
			mt.destroyRockets();
			mt.enabled = false;
		}
		RocketTurretHeli mh = GetComponentInChildren<RocketTurretHeli>();
		if (mh) {
			mh.cleanTarget();
			mh.destroyRockets();
			mh.enabled = false;
		}
		JetMissileLauncher l = GetComponent<JetMissileLauncher>();
		if (l) {
			l.destroyRockets();
		}

		AegisLauncher aegis = transform.GetComponentInChildren<AegisLauncher>();
		if (aegis) {
			aegis.enabled = false;
		}

		if (transform.Find("SelectedUI")) {
			Destroy(transform.Find("SelectedUI").gameObject);
		}
		if (transform.Find("Effects")) {
			Destroy(transform.Find("Effects").gameObject);
		}
		if (transform.Find("Damage")) {
			Destroy(transform.Find("Damage").gameObject);
		}

		// 2016.07.07 bundle animation renew
		if (isBuilding && hiddenExplosionGroup != null) {
			hiddenExplosionGroup.localPosition = hiddenExplosionGroupStartPos;
		}

		// Ships hand the death type to Ship.shipExplode and are removed after 25 s, whatever the
		// type.
		if (isShip) {
			ship.shipExplode(type);
			Destroy(gameObject, 25f);
		} else {
			if (type == 0) { // explode
				// 建筑物是爆炸的
				explode();
			} else if (type == 1) { // falling
				// 坦克会滚落
				NavMeshObstacle naviObstacle = gameObject.AddComponent<NavMeshObstacle>();
				// Leaves a 5 by 5 by 7.5 navigation obstacle so other units path around the wreck.
				naviObstacle.size = new Vector3(5f, 5f, 7.5f);
				if (rigid) {
					rigid.isKinematic = true;
					rigid.velocity = Vector3.zero;
					rigid.angularVelocity = Vector3.zero;
				}
				// Flames start at the death position, and the wreck explodes after the 5 s delay.
				StartCoroutine(PlayBurningEffect(transform.position));
				StartCoroutine(tankExplode(5f));
			} else if (type == 2 ) { // fast falling
				// 비행기는 추락한다
				if (p1) {
					// The propeller was disabled above and is re-enabled only to drive the crash.
					// helicopterExplode and fighterExplode are the public calls that end the two
					// crash paths.
					p1.enabled = true;
					p1.setDestroy(transform.forward);
				}
				StartCoroutine(PlayBurningEffect(transform.position));
			} else if (type == 3) { // fast falling, jet
				// 戦闘機が壊れる
				if (jet) {
					jet.enabled = true;
					jet.setDestroy(transform.forward);
				}
				StartCoroutine(PlayBurningEffect(transform.position));
			} else {
				// default 터지기
				explode();
			}
		}
	}



	IEnumerator tankExplode(float input) {
		yield return new WaitForSeconds(input);
		explode ();
	}

	public void helicopterExplode() {
		Propeller r = GetComponent<Propeller>();
		if (r) {
			r.enabled = false;
		}
		explode();
	}

	public void fighterExplode() {
		Jet j = GetComponent<Jet>();
		if (j) {
			j.enabled = false;
		}
		explode();
	}

	// 2016.08.27 unit explosion v3
	private void explode() {
		// explosion point
		Transform explosionPoint = transform.Find("ExplosionPoint");
		
		// 2016.08.27 : force unit explosion parts to blow off

		for (int i=0; i<explosionGroup.Length; i++) {
			// Each explosion part is detached and given a rigidbody whose mass comes from the
			// matching index of explosionGroupMass. The two arrays must therefore line up.
			temp = explosionGroup[i];
			if (temp) {
				temp.parent = null;
				if (!temp.GetComponent<Rigidbody>()) {
					temp.gameObject.AddComponent<Rigidbody>();
					temp.GetComponent<Rigidbody>().mass = explosionGroupMass[i];
				}
				// Only parts that have no collider yet get a convex MeshCollider, a
				// DestructableDoodads timer and the explosion push.
				if (!temp.GetComponent<MeshCollider>() && !temp.GetComponent<BoxCollider>()) {
					temp.gameObject.AddComponent<MeshCollider>().convex = true;
					DestructableDoodads d = temp.GetComponent<DestructableDoodads>();
					if (d == null) {
						d = temp.gameObject.AddComponent<DestructableDoodads>();
					}
					if (d) {
						d.setDestroyTime();

						if (explosionPrefab && explosion) {
							Vector3 explosionPos;
							if (explosionPoint) {
								explosionPos = explosionPoint.position;
							} else {
								explosionPos = transform.position;
								// With no ExplosionPoint child, a jet blows up 2 units behind its
								// centre.
								if (jet) {
									explosionPos += -transform.forward*2f;
								}
							}
							distance = Vector3.Distance(explosionPos, temp.position);
							
							// The distance is clamped to at least 1, so a part 0.3 away is pushed
							// as if it were 1 away.
							if (distance <= 1f) {
								distance = 1f;
							}
							d.push(explosion.explosionIntense, explosionPos,distance, explosion.explosionOffset);
						}
					}
				}
			}
		}

		// add flame effect if needed
		if (burningFlameEffect) {
			// Returns the flame effect held in burningFlameEffect, which is the last one
			// PlayBurningEffect created.
			burningFlameEffect.returnEffect();
		}

		// 2017.12.20 make explosion effect for each unit models
		StartCoroutine(PlayExposionEffect(transform.position));

		// remove them
		if (transform.Find("Body")) {
			Destroy(transform.Find("Body").gameObject);
		}
		if (transform.Find("Beacon")) {
			Destroy(transform.Find("Beacon").gameObject);
		}
		if (transform.Find("Turret")) {
			Destroy(transform.Find("Turret").gameObject);
		}
		if (transform.Find("Wheels")) {
			Destroy(transform.Find("Wheels").gameObject);
		}

		// Moves the hollowed root far off the map. The explosion coroutine was already given the
		// real position, and the object is destroyed 10 s later.
		transform.position = new Vector3(-5000f, -5000f, -5000f);
		
		Destroy(gameObject, 10f);
	}

	IEnumerator PlayExposionEffect(Vector3 explodePos) {
		// Waits one frame, then spawns the explosion at the position captured before the root was
		// moved away.
		yield return null;
		if (explosionPrefab) {
			effect = Instantiate(explosionPrefab, explodePos, transform.rotation);
			explosion = effect.transform.GetComponent<UnitExplosion>();
			if (explosion != null) {
				// 2016.08.29 we don't need those, pieces of unit - unit debris manager
				if (explosionGroup != null) {
					for (int i=0; i<explosionGroup.Length; i++) {
						// The explosion is told to leave the unit's own debris parts alone.
						tempTransformList.Add(explosionGroup[i]);
					}
					explosion.exceptionList = tempTransformList;
				}
				explosion.explode();
			}
		}
	}

	IEnumerator PlayBurningEffect(Vector3 explodePos) {
		yield return null;
		// A value of -1 means this unit never burns.
		if (burningFlameIndex != -1) {
			Transform burningPointSet = transform.Find("BurningPointSet");
			if (burningPointSet) {
				Transform[] burningPoints = burningPointSet.GetComponentsInChildren<Transform>();
				if (burningPoints != null && burningPoints.Length > 0) {
					for (int i=0; i<burningPoints.Length; i++) {
						// GetComponentsInChildren also returns the container itself, so the
						// container is skipped and each real point gets its own flame.
						if (burningPoints[i].transform!=burningPointSet) {
							// Only the last flame stays in burningFlameEffect, and that is the one
							// explode returns.
							burningFlameEffect = em.createFlameEffect(burningFlameIndex, burningPoints[i].position, burningPoints[i].rotation);
							burningFlameEffect.transform.parent = burningPoints[i].transform;
						}
					}
				}
			} else {
				burningFlameEffect = em.createFlameEffect(burningFlameIndex, explodePos, transform.rotation);
				burningFlameEffect.transform.parent = transform;
				burningFlameEffect.transform.position = transform.position;
			}
		}
	}

	// 2015.11.08
	public float getCurrentSpeed() {
		return commander.getCurrentSpeed();
	}

	// 2015.11.14
	public int getPathCount() {
		return commander.getPathCount();
	}

	// 2015.11.24
	public float getAttackRange() {
		return attackRange;
	}

	// 2015.07.06 player ID
	public string getPlayerId() {
		return playerId;
	}

	// 2015.12.05 player ID
	public string getTeamId () {
		return teamId;
	}

	// 2015.07.06
	public void setUnitInfo(string playerId, int unitType, int life, int armorType) {
		// Sets owner and type, copies stats from UnitData, then recolors and repaints for the
		// owner.
		this.playerId = playerId;
		this.unitType = unitType;
		UnitDataSet ud = UnitData.ud.getUnitData(unitType);
		if (ud != null) {
			exp = ud.exp;
			unitStatus.unitType = unitType;
			// Types 96 to 99 also record speed and a vehicleId of -1 in UnitStatus.
			if (unitType>=96 && unitType<=99) {
				unitStatus.unitName = ud.name;
				unitStatus.vehicleId = -1;
				unitStatus.armorType = UnitData.ud.getArmorTypeString(ud.armorType);
				unitStatus.speed = ud.speed;
				unitStatus.currentLife = ud.life;
				unitStatus.maxLife = ud.life;
				unitStatus.maxExp = ud.maxExp;
				unitStatus.currentExp = 0;
				initialHealth = ud.life;
				currentHealth = ud.life;
				landThreat = ud.landThreat;
				airThreat = ud.airThreat;
				antiAirThreat = ud.antiAirThreat;
				maxExp = ud.maxExp;
			} else {
				unitStatus.unitName = ud.name;
				unitStatus.armorType = UnitData.ud.getArmorTypeString(ud.armorType);
				unitStatus.currentLife = ud.life;
				unitStatus.maxLife = ud.life;
				unitStatus.maxExp = maxExp;
				unitStatus.currentExp = currentExp;
				initialHealth = ud.life;
				currentHealth = ud.life;
				this.armorType = ud.armorType;
				landThreat = ud.landThreat;
				airThreat = ud.airThreat;
				antiAirThreat = ud.antiAirThreat;
				maxExp = ud.maxExp;
			}
		}
		// Compares against whatever local player id is known at this moment, which may still be
		// "-1".
		if (playerId == currentPlayerId) {
			setCurrentPlayerUnit(true);
		} else {
			setCurrentPlayerUnit(false);
		}

		// 2015.08.19
		AirSupport a = GetComponent<AirSupport>();
		if (a) {
			a.playerId = playerId;
		}

		// 2017.11.18 팀컬러 공병 버그
		TrainUnit t = GetComponent<TrainUnit>();
		if (t) {
			t.playerId = playerId;
		}
		// 색칠하고
		changePlayerId(playerId);

		// 2016.07.27 playermanager
		if (playerManager == null) {
			// Falls back to looking up the manager here if changePlayerId found none earlier.
			playerManager = playerSet.getPlayerManager(playerId);
		}
		if (playerManager) {
			changeCamoflage(playerManager.color);
			changeTrainUnitAbility(playerManager.faction, playerManager.armySet);
		} else if (playerId == Config.NEUTRAL_HOSTILE_PLAYER_ID) {
			// 2017.12.24 뉴트럴 버그 수정
			changeCamoflage(9);
		} else if (playerId == Config.NEUTRAL_FRIENDLY_PLAYER_ID) {
			changeCamoflage(10);
		}
	}

	// 유닛을 group에서 제거함
	public void removeFromGroup () {
		// Asks the select manager to drop the unit from its group, then marks it as grouped
		// nowhere.
		NFSelectManager.temp.removeFromGroup(gameObject, groupNumber);
		groupNumber = -1;
	}

	// 2015.07.10 Group number
	public void assignNumber (int number) {
		groupNumber = number;
	}
	public int getGroupNumber () {
		return groupNumber;
	}

	// 2015.11.08 Fog of War
	// 이 유닛이 Revealed 됨!
	public void Revealed(string teamIdInput) {
		// Every new sighting resets the team's timer to the full revealTime, so a unit that stays
		// in sight never fades.
		if (teamIdInput == "1") {
			revealedTeam1 = true;
			revealTimerTeam1 = revealTime;
		} else if (teamIdInput == "2") {
			revealedTeam2 = true;
			revealTimerTeam2 = revealTime;
		} else if (teamIdInput == "3") {
			revealedTeam3 = true;
			revealTimerTeam3 = revealTime;
		} else if (teamIdInput == "4") {
			revealedTeam4 = true;
			revealTimerTeam4 = revealTime;
		}
	}

	public bool isRevealedByTeamId(string teamIdInput) {
		if (teamIdInput == "1") {
			return revealedTeam1;
		} else if (teamIdInput == "2") {
			return revealedTeam2;
		} else if (teamIdInput == "3") {
			// Teams 3 and 4 see every unit. Ids outside 1 to 4 see none.
			return true;
		} else if (teamIdInput == "4") {		// 2016.01.25
			return true;		// 竞技场观战就都是可见的
		} else {
			return false;
		}
	}

	// 2015.11.08  Reveal
	public bool isRevealedByCurrentPlayer() {
		return revealed;
	}

	public void setCurrentPlayerUnit(bool current) {
		isCurrentPlayerUnit = current;
	}

	// 2015.12.24 Indirect Fire Weapon, Artillery may want to hide
	public void hide() {
		show(false);
	}

	// 2015.11.08  Remove, 2015.11.27 Improve
	private void show(bool isShow) {
		// 캐시해보자
		if (meshRendererList != null) {
			// Each entry is null-checked because explode destroys child parts that may still sit
			// in the cache.
			for (int i=0; i<meshRendererList.Length; i++) {
				if (meshRendererList[i]) {
					meshRendererList[i].enabled = isShow;
				}
			}
		}
		if (skinnedMeshRendererList != null) {
			for (int i=0; i<skinnedMeshRendererList.Length; i++) {
				if (skinnedMeshRendererList[i]) {
					skinnedMeshRendererList[i].enabled = isShow;
				}
			}
		}
		if (particleList != null) {
			for (int i=0; i<particleList.Length; i++) {
				if (particleList[i]) {
					// Particles are hidden by stopping emission, not by disabling a renderer.
					particleList[i].enableEmission = isShow;
				}
			}
		}

		isShown = isShow;
		
	}

	public bool currentShowStatus() {
		// The owner always sees its own units; anyone else sees them only when revealed.
		if (isCurrentPlayerUnit) {
			return true;
		}
		if (revealed) {
			return true;
		}
		return false;
	}

	public void buildCompleted() {
		isCompleted = true;
		healSelf = true;
	}
	
	// finish construction
	public void setBuildCompleted() {
		// Completing construction also applies the upgrades that only buildings get.
		building.setBuildCompleted(true);
	    applyBuildingUpdates();
	}

	// 2015.12.23 PlayerManager
	public PlayerManager getPlayerManagerOfUnit() {
		return playerSet.getPlayerManager(playerId);
	}


	public int getPlayerColor() {
		// Returns color 0 when the player has no manager.
		if (playerSet && playerSet.getPlayerManager(playerId)) {
			return playerSet.getPlayerManager(playerId).color;
		} else {
			return 0;
		}
	}

	// 2015.07.27 Unit Voice

	public void SayYes() {
		if (isBuilding) {
			buildingVoice.SayYes();
		} else {
			unitVoice.SayYes();
		}
	}
	
	// 2016.08.08
	public void SayWhat() {
		if (isBuilding) {
			if (isCompleted) {
				buildingVoice.SayWhat();
			} else {
				buildingVoice.SayWhatInConstruction();
			}
		} else {
			unitVoice.SayWhat();
		}
	}
	
	public void SayReady() {
		if (isBuilding) {
			buildingVoice.SayReady();
		} else {
			unitVoice.SayReady();
		}
	}
	
	public void SayAttack() {
		if (isBuilding) {
			// Only SayAttack tolerates a building without a BuildingVoice.
			if (buildingVoice) {
				buildingVoice.SayAttack();
			}
		} else {
			unitVoice.SayAttack();
		}
	}

	// 2015.11.15 AI Enemy Logic 
	public bool isFriend(string id) {
		// A unit's own player always counts as a friend. isEnemy checks only the enemy list, so an
		// id on neither list is neither friend nor enemy.
		if (id == playerId) {
			return true;
		}
		if (alliancePlayers.Contains(id)) {
			return true;
		}

		return false;
	}

	public bool isEnemy(string id) {
		if (enemyPlayers.Contains(id)) {
			return true;
		}
		return false;
	}

	public List<string> getAlliancePlayers() {
		return alliancePlayers;
	}

	public List<string> getEnemyPlayers() {
		return enemyPlayers;
	}

	// 2015.11.15 AI Enemy Logic 
	public void activeUnit() {
		// Leaving the factory is what isActiveUnit and the targeting checks look for in
		// non-building units. A building instead becomes complete and passes its owner to
		// TrainUnit and AirSupport.
		isOutOfFactory = true;
		if (!isBuilding) {
			if (commander) {
				commander.activeUnit();
			}
		} else {
			isCompleted = true;
			TrainUnit t = GetComponent<TrainUnit>();
			if (t) {
				t.playerId = playerId;
			}
			AirSupport a = GetComponent<AirSupport>();
			if (a) {
				a.playerId = playerId;
			}
		}

		// 2015.11.21 new Type of Unit
		Turret t1 = transform.GetComponentInChildren<Turret>();
		if (t1) {
			// Only the first Turret in the children is switched on. Every RocketTurret is
			// activated.
			t1.actived = true;
		}
		RocketTurret[] t1r = transform.GetComponentsInChildren<RocketTurret>();
		if (t1r != null && t1r.Length > 0) {
			for (int i=0; i<t1r.Length; i++) {
				if (t1r[i]) {
					t1r[i].setActive(true);
				}
			}
		}
		AegisLauncher aegis = transform.GetComponentInChildren<AegisLauncher>();
		if (aegis) {
			aegis.enabled = true;
			aegis.isActived = true;
		}

		// Applies the owner's upgrade buffs, settles team and starting reveal, then re-applies
		// color and visibility.
		applyUpdates();
		reassignTeamId();
        refreshShow();

		// 2015.12.27
		APC apc = GetComponent<APC>();
		if (apc) {
			apc.hideInfantries();
		}
	}

	// 2015.08.09 Camouflage
	public void refreshShow() {
		// Recolors, then re-applies the current visibility so a recolor never reveals a unit
		// hidden by fog.
		changeCamoflage();
		if (isShown) {
			show(true);
		} else {
			show(false);
		}
	}
	// 2015.08.09
	public void activeCampUnit() {
		// Makes the unit neutral hostile with camouflage 6 and activates it. The global guard and
		// move-out ranges are set after activation, with 125 as the naval guard range for ships.
		changePlayerId(Config.NEUTRAL_HOSTILE_PLAYER_ID);
		changeCamoflage(6);
		activeUnit();
		guardrange = UnitData.ud.GUARD_RANGE;
		if (isShip) {
			navyGuardRange = 125f;
		}
		moveOutRange = UnitData.ud.MOVEOUT_RANGE;
	}
	// 2015.08.17
	public void activeMercenaryUnit(string pid) {
		// Sets owner and color but does not call activeUnit.
		isCampBonusUnit = true;
		changePlayerId(pid);
		changeCamoflage(playerSet.getPlayerManager(pid).color);
	}
	// 2015.08.17
	public void activeNormalUnit(string pid) {
		changePlayerId(pid);
		changeCamoflage(playerSet.getPlayerManager(pid).color);
		activeUnit();
	}
	public bool getIsShown() {
		return isShown;
	}

	// 2015.09.07 Add Missile Homing
	public bool faceTarget(Transform target) {
		// Ignores height and tests the angle to the target against 5 degrees. A target 10 ahead
		// and 0.5 to the side is about 2.9 degrees off, so it returns true.
		Vector3 dir = target.transform.position-transform.position;
		dir.y = 0;
		float angle = Vector3.Angle(transform.forward, dir);
		if (angle <= 5f) {
			return true;
		} else {
			return false;
		}
	}
	// 2015.09.08 Missile Homing
	public Transform getTargetForHomingMissile (Transform missile) {
		// Homing missiles always steer at the beacon, whichever missile asks.
		return beacon;
	}
	// 2015.09.09 Self Hitbox
	public Transform getBeacon() {
		return beacon;
	}
	// 2015.08.09
	public void changeCamoflage() {
		if (playerManager) {
			changeCamoflage(playerManager.color);
		}
	}

	// 2016.08.01 PGM
	public void changeCamoflage(int num) {
		// 2016.08.04 texture & team color (material) separated 
		// 2017.12.24 뉴트럴 버그 수정
		if (unitSkin && num!=-1) {
			unitSkin.changeTeamColor(num);
			refreshSkin();
		}
	}

	// 2016.07.29 PGM
	public void changeMetalRust() {
		if (unitSkin) {
			unitSkin.changeTextureRust();
		}

		// 2016.07.19 이전에 숨기고 나타나기 아이콘이 끄지도 않았는데 무조건 켜버리는 문제
		if (!forceHide) {
			if (forceShown) {
				if (!isShown) {
					show(true);
				}
			} else {
				if (revealed) {
					if (!isShown) {
						show(true);
					}
				} else {
					if (isShown) {
						show(false);
					}
				}
			}
		} else {
			if (isShown) {
				show(false);
			}
		}
		
	}

	public void refreshSkin() {
		// Infantry keep their cached mesh list; other units re-read it after a skin change.
		if (!isInfantry) {
			meshRendererList = GetComponentsInChildren<MeshRenderer>();
		}
		show(isShown);
	}

	public void refreshViewAfterReload() {
		if (!isInfantry) {
			meshRendererList = GetComponentsInChildren<MeshRenderer>();
		}
		show(isShown);
	}

	public void refreshView() {
		show(isShown);
	}
	
	public Texture getCurrentCamoflage() {
		return currentCamoflage;
	}
	
	// 2015.09.30 Status UI Update
	public void refreshWeapon() {
		// 2016.03.16 initialize weapon info
		resetWeapon();
		applyUpdates();
		changeCamoflage(playerManager.color);
	}
	private void resetWeapon() {
		// Weapon info is cleared first. Carriers return straight after, so they list no weapons
		// and keep their current attack fields.
		unitStatus.clearWeaponInfo();
		if (GetComponent<UnitCarrier>() || GetComponent<Carrier>() || GetComponent<LandingShip>()) {
			return;
		}
		
		mainGun = GetComponent<MainGun>();
		turrets = GetComponentsInChildren<Turret>();
		if (isAirUnit) {
			missileTurretsHeli = GetComponentsInChildren<RocketTurretHeli>();
			// jet is set in Awake, which is why this method runs only from Start onward.
			if (jet) {
				mainJetMissileLauncher = GetComponent<JetMissileLauncher>();
			}
		} else {
			missileTurrets = GetComponentsInChildren<RocketTurret>();
		}

		if (mainGun != null) {
			// At level 1 each weapon is upgraded once; isUpgraded keeps repeated calls from
			// stacking.
			if (!mainGun.isUpgraded() && currentLevel == 1) {
				mainGun.upgradeWeapon();
			}
			// attackTargetType 1 or 3 enables ground attack, and 2 or 3 enables air attack. The
			// same rule is used for every weapon below.
			if (mainGun.attackTargetType == 1 || mainGun.attackTargetType == 3) {
				attackGround = true;
			}
			if (mainGun.attackTargetType == 2 || mainGun.attackTargetType == 3) {
				attackAir = true;
			}
			
			if (mainGun.bullet) {
				BulletControl bc = mainGun.bullet.GetComponent<BulletControl>();
				// The listed interval is spread over the bullets per shot, so a delay of 1.2 with
				// 3 bullets shows as 0.4.
				unitStatus.addWeaponInfo(
						mainGun.type,
						mainGun.name,
						bc.damage,
						mainGun.shootDelay/mainGun.bulletNum,
						mainGun.range,
						UnitData.ud.getWeaponTypeString(bc.damageType),
						mainGun.attackTargetType);
			} else if (mainGun.missile) {
				Rocket r = mainGun.missile.GetComponent<Rocket>();
				if (r) {
					unitStatus.addWeaponInfo(
						mainGun.type,
						mainGun.name,
						r.damage,
						mainGun.shootDelay,
						mainGun.range,
						UnitData.ud.getWeaponTypeString(r.damageType),
						mainGun.attackTargetType);
				}
			}
		}
		
		for (int i = 0; i < turrets.Length; i++) {
			Turret t = turrets[i];
			if (!t.isUpgraded() && currentLevel == 1) {
				t.upgradeWeapon();
			}
			if (t.mainWeapon) {
				// A turret flagged as the main weapon becomes mainTurret. mainWeaponAttackType is
				// 2 if that turret can hit air and 1 otherwise.
				mainTurret = t;
				// 2016.09.27 : attack type but use main weapon (e.g. 파이어 버드)
				if (t.attackTargetType == 2 || t.attackTargetType == 3) {
					mainWeaponAttackType = 2;
				} else {
					mainWeaponAttackType = 1;
				}
			}
			if (t.attackTargetType == 1 || t.attackTargetType == 3) {
				attackGround = true;
			}
			if (t.attackTargetType == 2 || t.attackTargetType == 3) {
				attackAir = true;
			}
			
			BulletControl tb = t.bullet.GetComponent<BulletControl>();
			// A twin cannon shows double damage per shot.
			if (t.isTwinCannon) {
				unitStatus.addWeaponInfo (
					t.weaponType,
					t.name,
					2*tb.damage,
					t.shootDelay,
					t.range,
					UnitData.ud.getWeaponTypeString(tb.damageType),
					t.attackTargetType);
			} else {
				unitStatus.addWeaponInfo (
					t.weaponType,
					t.name,
					tb.damage,
					t.shootDelay,
					t.range,
					UnitData.ud.getWeaponTypeString(tb.damageType),
					t.attackTargetType);
			}
		}

		if (isAirUnit) {
			for (int i = 0; i < missileTurretsHeli.Length; i++) {
				RocketTurretHeli t = missileTurretsHeli[i];
				if (!t.isUpgraded() && currentLevel == 1) {
					t.upgradeWeapon();
				}
				if (t.mainWeapon) {
					mainMissileTurretHeli = t;
					// 2016.09.27 : attack type but use main weapon (e.g. 파이어 버드)
					if (t.attackTargetType == 2 || t.attackTargetType == 3) {
						mainWeaponAttackType = 2;
					} else {
						mainWeaponAttackType = 1;
					}
				}
				if (t.attackTargetType == 1 || t.attackTargetType == 3) {
					attackGround = true;
				}
				if (t.attackTargetType == 2 || t.attackTargetType == 3) {
					attackAir = true;
				}

				if (t.isGunTube) {
					Cannon c = t.GetComponentInChildren<Cannon>();
					if (c) {
						BulletControl tb = t.RocketTypesPrefab.GetComponent<BulletControl>();
						// The listed delay is the reload time when it is longer than the fire
						// time. Otherwise it is the fire time, multiplied by gattingSpeedFactor
						// for gatling-type launchers.
						if (t.reloadTime > t.fireTime) {
							unitStatus.addWeaponInfo(
								t.weaponType,
								t.name,
								c.bulletNum*tb.damage,
								t.reloadTime,
								t.range,
								UnitData.ud.getWeaponTypeString(tb.damageType),
								t.attackTargetType);
						} else {
							if (t.gattingCount <= 0) {
								unitStatus.addWeaponInfo(
									t.weaponType,
									t.name,
									c.bulletNum*tb.damage,
									t.fireTime,
									t.range,
									UnitData.ud.getWeaponTypeString(tb.damageType),
									t.attackTargetType);
							} else {
								unitStatus.addWeaponInfo(
									t.weaponType,
									t.name,
									c.bulletNum*tb.damage,
									t.fireTime*t.gattingSpeedFactor,
									t.range,
									UnitData.ud.getWeaponTypeString(tb.damageType),
									t.attackTargetType);
							}
						}
					}
				} else {
					Rocket r = t.RocketTypesPrefab.GetComponent<Rocket>();
					if (r) {
						if (t.reloadTime > t.fireTime) {
							unitStatus.addWeaponInfo(
								t.weaponType,
								t.name,
								r.damage,
								t.reloadTime,
								t.range,
								UnitData.ud.getWeaponTypeString(r.damageType),
								t.attackTargetType);
						} else {
							if (t.gattingCount <= 0) {
								unitStatus.addWeaponInfo(
									t.weaponType,
									t.name,
									r.damage,
									t.fireTime,
									t.range,
									UnitData.ud.getWeaponTypeString(r.damageType),
									t.attackTargetType);
							} else {
								unitStatus.addWeaponInfo(
									t.weaponType,
									t.name,
									r.damage,
									t.fireTime*t.gattingSpeedFactor,
									t.range,
									UnitData.ud.getWeaponTypeString(r.damageType),
									t.attackTargetType);
							}
						}
					}
				}
			}
		} else {
			for (int i = 0; i < missileTurrets.Length; i++) {
				RocketTurret t = missileTurrets[i];
				if (!t.isUpgraded() && currentLevel == 1) {
					t.upgradeWeapon();
				}

				// Ground missile turrets are switched on here, as well as in activeUnit.
				t.setActive(true);

				if (t.mainWeapon) {
					mainMissileTurret = t;
					// 2016.09.27 : attack type but use main weapon (e.g. 파이어 버드)
					if (t.attackTargetType == 2 || t.attackTargetType == 3) {
						mainWeaponAttackType = 2;
					} else {
						mainWeaponAttackType = 1;
					}
				}
				if (t.attackTargetType == 1 || t.attackTargetType == 3) {
					attackGround = true;
				}
				if (t.attackTargetType == 2 || t.attackTargetType == 3) {
					attackAir = true;
				}
				if (t.isGunTube) {
					Cannon c = t.GetComponentInChildren<Cannon>();
					if (c) {
						BulletControl tb = t.RocketTypesPrefab.GetComponent<BulletControl>();
						if (t.reloadTime > t.fireTime) {
							unitStatus.addWeaponInfo(
								t.weaponType,
								t.name,
								c.bulletNum*tb.damage,
								t.reloadTime,
								t.range,
								UnitData.ud.getWeaponTypeString(tb.damageType),
								t.attackTargetType);
						} else {
							unitStatus.addWeaponInfo(
								t.weaponType,
								t.name,
								c.bulletNum*tb.damage,
								t.fireTime,
								t.range,
								UnitData.ud.getWeaponTypeString(tb.damageType),
								t.attackTargetType);
						}
					}
				} else {
					Rocket r = t.RocketTypesPrefab.GetComponent<Rocket>();
					if (r) {
						if (t.reloadTime > t.fireTime) {
							unitStatus.addWeaponInfo(
								t.weaponType,
								t.name,
								r.damage,
								t.reloadTime,
								t.range,
								UnitData.ud.getWeaponTypeString(r.damageType),
								t.attackTargetType);
						} else {
							unitStatus.addWeaponInfo(
								t.weaponType,
								t.name,
								r.damage,
								t.fireTime,
								t.range,
								UnitData.ud.getWeaponTypeString(r.damageType),
								t.attackTargetType);
						}
					}
				}
			}
		}
		
		// The main weapon is chosen in this order: carrier, main gun, main turret, ground missile
		// turret, air missile turret. Units with none report range 0 and no weapon.
		if (jetCarrier) {
			attackRange = jetCarrier.attackRange;
			attackGround = true;
			attackAir = true;
			mainWeaponType = 2;
			mainWeaponAttackType = 3;
		} else if (mainGun) {
			mainWeaponType = 1;
			attackRange = mainGun.range;
			hasWeapon = true;
		} else if (mainTurret) {
			mainWeaponType = 2;
			attackRange = mainTurret.range;
			hasWeapon = true;
		} else if (mainMissileTurret) {
			mainWeaponType = 2;
			attackRange = mainMissileTurret.range;
			hasWeapon = true;
		} else if (mainMissileTurretHeli) {
			mainWeaponType = 2;
			attackRange = mainMissileTurretHeli.range;
			hasWeapon = true;
		} else {
			// weaponless
			mainWeaponType = 0;
			attackRange = 0;
			hasWeapon = false;
		}

	}
	
	// 2015.08.09 playerManager
	public void changePlayerId(string input) {
		playerId = input;
		teamId = playerSet.getTeamId(playerId);
		playerManager = playerSet.getPlayerManager(playerId);
		// Starting reveal is recomputed from scratch below, and only once the team has been
		// assigned.
		startRevealed = false;


		if (playerManager != null) {
			alliancePlayers = playerManager.alliancePlayers;
			enemyPlayers = playerManager.enemyPlayers;
		} else if (playerId == "7") {
			teamId = "3";
			alliancePlayers = new List<string>();
			enemyPlayers = new List<string>();
			enemyPlayers.Add("1");
			enemyPlayers.Add("2");
			enemyPlayers.Add("3");
			enemyPlayers.Add("4");
		} else if (playerId == "8") {
			teamId = "4";
			alliancePlayers = new List<string>();
			enemyPlayers = new List<string>();
			alliancePlayers.Add("7");
		}

		// A team sees its own units, and teams 3 and 4 see everything. That is why team 4 is
		// marked for teams 1 and 2.
		if (teamId == "1") {
			revealedTeam1 = true;
			revealedTeam2 = false;
			revealedTeam3 = false;
			revealedTeam4 = true;
		} else if (teamId == "2") {
			revealedTeam1 = false;
			revealedTeam2 = true;
			revealedTeam3 = false;
			revealedTeam4 = true;
		} else if (teamId == "3") {
			revealedTeam1 = true;
			revealedTeam2 = true;
			revealedTeam3 = true;
			revealedTeam4 = true;
		} else if (teamId == "4") {
			revealedTeam1 = true;
			revealedTeam2 = true;
			revealedTeam3 = true;
			revealedTeam4 = true;
		}

		if (teamAssigned) {
			if (revealedTeam1 && currentPlayerTeamId == "1") {
				startRevealed = true;
			} else if (revealedTeam2 && currentPlayerTeamId == "2") {
				startRevealed = true;
			} else if (revealedTeam3 && currentPlayerTeamId == "3") {
				startRevealed = true;
			} else if (revealedTeam4 && currentPlayerTeamId == "4") {
				startRevealed = true;
			}
		}
	}

	// 2017.12.03 Infantry garrison 방식 구현
	public bool inGarrsion() {
		// True only for infantry that are currently inside a garrison.
		if (isInfantry && infantry.inGarrison) {
			return true;
		}
		return false;
	}
	public bool canNotBeAttacked(string teamId) {
		// 땅에 있는 것들
		if (!isRevealedByTeamId(teamId) || inGarrsion() || (!isBuilding && !isOutOfFactory) || isDead || !canBeDamaged) {
			return true;
		}

		return false;
	}

	public bool canNotBeLocked(string teamId) {
		// 2015.10.09 jet prepared bug, jet cannot be targeted by enemy
		// 공중에 있는 것들
		if (!isRevealedByTeamId(teamId) || isSuperJet || isDead || !canBeDamaged) {
			// Lock-on is also refused against jets whose Jet component is marked as unlockable.
			return true;
		}
		return false;
	}


	public bool isTargetableUnit(string teamId) {
		// 선택됨
		if (isDead || !isRevealedByTeamId(teamId) || inGarrsion() || (!isBuilding && !isOutOfFactory)) {
			return false;
		}
		return true;
	}

	public bool isTargetableUnit() {
		// 선택됨
		if (isControlableUnit() && !inGarrsion()) {
			return true;
		}
		return false;
	}


	public bool isAttackTargetableUnit() {
		// 선택됨 (딱 하나 invulnerability만 아님
		if (isDead || inGarrsion() || (!isBuilding && !isOutOfFactory)) {
			return false;
		}
		return true;
	}

	public bool isActiveUnit() {
		// 움직이는 것이 가능한 유닛인가의 체크
		if (!isDead) {
			// A unit counts as active once it is out of the factory; a building counts once it is
			// completed.
			if ((!isBuilding && isOutOfFactory) || (isBuilding && isCompleted)) {
				return true;
			}
		}
		return false;
	}

	public bool isControlableUnit() {
		// 움직이는 것이 가능한 유닛인가의 체크
		if (isActiveUnit() && canBeSelected) {
			return true;
		}
		return false;
	}

	public bool isSelectableUnit() {
		if (isTargetableUnit()) {
			return true;
		}
		return false;
	}


	// 2015.12.28 Ready Unit Check
	public bool isReadyUnit(string teamId) {
		// 선택됨
		if (isDead || !isRevealedByTeamId(teamId) || (!isBuilding && !isOutOfFactory)) {
			// Unlike isTargetableUnit, garrisoned infantry still count as ready.
			return false;
		}
		return true;
	}


	// 2015.12.06
	public bool canGetExp() {
		// Team 3, dead units, buildings and units still in the factory never receive shared
		// experience.
		if (teamId != "3" && !isDead && isOutOfFactory && !isBuilding) {
			return true;
		}
		return false;
	}

	public void spreadExp() {
		spreadExp(transform.position, expRange, teamId, exp);
	}

	public void reassignTeamId() {
		// teamAssigned is set only for teams 1 to 4, so FixedUpdate keeps retrying for any other
		// id.
		startRevealed = false;

		if (teamId == "1") {
			teamAssigned = true;
			revealedTeam1 = true;
			revealedTeam2 = false;
			revealedTeam3 = false;
			revealedTeam4 = true;

		} else if (teamId == "2") {
			teamAssigned = true;
			revealedTeam1 = false;
			revealedTeam2 = true;
			revealedTeam3 = false;
			revealedTeam4 = true;
		} else if (teamId == "3") {
			teamAssigned = true;
			revealedTeam1 = true;
			revealedTeam2 = true;
			revealedTeam3 = true;
			revealedTeam4 = true;
		} else if (teamId == "4") {
			teamAssigned = true;
			revealedTeam1 = true;
			revealedTeam2 = true;
			revealedTeam3 = true;
			revealedTeam4 = true;
		}

		if (teamAssigned) {
			// Ownership flags are refreshed only if the local player was still unknown when they
			// were last computed.
			if (currentPlayerId == "-1") {
				currentPlayerId = playerSet.getCurrentPlayerId();
				currentPlayerTeamId = playerSet.getTeamId(currentPlayerId);
				if (playerId == currentPlayerId) {
					isCurrentPlayerUnit = true;
				} else {
					isCurrentPlayerUnit = false;
				}
				if (teamId == currentPlayerTeamId) {
					isCurrentPlayerTeamUnit = true;
				} else {
					isCurrentPlayerTeamUnit = false;
				}
			}
			if (revealedTeam1 && currentPlayerTeamId == "1") {
				startRevealed = true;
			} else if (revealedTeam2 && currentPlayerTeamId == "2") {
				startRevealed = true;
			} else if (revealedTeam3 && currentPlayerTeamId == "3") {
				startRevealed = true;
			} else if (revealedTeam4 && currentPlayerTeamId == "4") {
				startRevealed = true;
			}
		}
	}

	public PlayerManager getPlayerManager() {
		return playerManager;
	}

	public PlayerBuff getPlayerBuff() {
		return playerManager.playerBuff;
	}


	public bool hasPlayerBuff(int num) {
		// Returns false when the unit has no PlayerManager.
		if (playerManager != null && playerManager.hasPlayerBuff(num)) {
			return true;
		}
		return false;
	}

	// 2016.11.27
	public void addHP(int input) {
		// Healing clamps to max health, so 950 plus 100 with a maximum of 1000 gives 1000. A
		// negative input lowers health without any floor.
		if (currentHealth+input > initialHealth) {
			currentHealth = initialHealth;
		} else {
			currentHealth+= input;
		}
	}

	// 2018.02.13 빌드세션에서 빌드중인 유닛을 적들이 더 이상 죽이지 못하도록 하기 위함
	public void setHP(int input) {
		currentHealth = input;
	}
	
	// 2016.11.27
	public void addPercentHP(float input) {
		// input is a percentage and the division is integer: 1% of 500 adds 5, while 1% of 50 adds
		// 0.
		addHP(Mathf.CeilToInt(initialHealth*input)/100);
	}

	public float getHPRate() {
		return currentHealth * 1f / initialHealth;
	}

	// 2016.08.22
	// 2017.12.13 Heal Buff
	private void repairHP(float input) {
		activeRepairIcon();
		addPercentHP(input);
	}
	// 2017.12.13 Heal Buff
	private void heal(float input) {
		activeRepairIcon();
		addPercentHP(input);
	}

	public void setFullHP() {
		currentHealth = initialHealth;
	}

	public void startBuild(float buildTime) {
		// Sized so the 50-step ticks fill health over buildTime. With 1000 HP, a fixedDeltaTime of
		// 0.02 and 10 s, that is 100 per one-second tick.
		buildingAddHPAmount = Mathf.RoundToInt(initialHealth*50*Time.fixedDeltaTime/buildTime);
		// Construction starts at 1 HP plus 5%, for example 1 + 50 = 51 on 1000 max HP.
		setHP(1);
		addPercentHP(5f);
	}

	private void buildingAddHP() {
		addHP(buildingAddHPAmount);
	}

	// 2017.12.13 Heal Buff
	public void recoverHP(float input) {
		// Both branches add the same percentage and show the same icon; they differ only in the
		// method called.
		if (isInfantry) {
			heal(input);
		} else {
			repairHP(input);
		}
	}

	public void addInfantryRifleGrenade() {
		// Slot 3 is also the one applyUpdates sets for buff 4, so whichever of the two runs first
		// marks it.
		if (updateList[3]) {
			return;
		}
		if (unitType != 99) {
			// A unit of any other type just marks the upgrade as applied.
			updateList[3] = true;
			return;
		}
		if (mainGun) {
			mainGun.unlockGrenade = true;
			updateList[3] = true;
		}
	}

	public void addTankMaximumSpeed(int num) {
		if (updateList[5]) {
			return;
		}
		if (!isTrackUnit) {
			updateList[5] = true;
			return;
		}
		// Turns a percentage bonus into a multiplier, so 20 gives 1.2.
		float rate = (100+num)/100f;
		if (driver == null) {
			driver = GetComponent<VehicleDriver>();
		}
		driver.setTopSpeedRate(rate);
		updateList[5] = true;
	}

	public void addFastTrack() {
		// Unit types 1 to 9 that can gain experience start with 25% of maxExp.
		if (unitType > 0 && unitType < 10 && maxExp > 0) {
			addUnitExpOnStart(0.25f);
		}
	}

	public void addFieldSupport() {
		if (updateList[10]) {
			return;
		}
		if (infantry && mainGun) {
			if (unitType == 98 || unitType == 99) {
				mainGun.activeLaserAim();
			}
		}
		updateList[10] = true;
	}

	public void applyUpdates() {
		// Each owner buff is applied once per unit, guarded by slot n-1 for buff n. A buff whose
		// unit types don't match still marks its slot.
		if (hasPlayerBuff(4) && !updateList[3]) {
			// 2016.10.06
			if (unitType == 72 || unitType == 73) {
				JetCarrier jc = GetComponent<JetCarrier>();
				if (jc) {
					jc.reloadingTime *= 0.5f;
				}
			}
			updateList[3] = true;
		}
		if (hasPlayerBuff(5) && !updateList[4]) {
			if (unitType == 72 || unitType == 73) {
				upgradeKit2.SetActive(true);
			}
			updateList[4] = true;
		}
		if (hasPlayerBuff(7) && !updateList[6]) {
			if (unitType == 31 || unitType == 30) {
				RocketTurret r = GetComponentInChildren<RocketTurret>();
				if (r) {
					r.canMoveAttack = true;
					r.range*=1.2f;
				}
			}
			updateList[6] = true;
		}
		if (hasPlayerBuff(8) && !updateList[7]) {
			if (isInfantry) {
				// Here addUnitExpOnStart with 1f means the unit starts fully trained, which
				// triggers an immediate level-up.
				addUnitExpOnStart(1f);
			}
			updateList[7] = true;
		}
		if (hasPlayerBuff(9) && !updateList[8]) {
			// 사이몬
			if (unitType == 11) {
				Turret t = GetComponentInChildren<Turret>();
				if (t) {
					t.hiddenPart.SetActive(true);
					resetWeapon ();
					changeCamoflage(playerManager.color);
				}
			}
			updateList[8] = true;
		}
		if (hasPlayerBuff(10) && !updateList[9]) {
			if (isAirUnit) {
				addUnitExpOnStart(1f);
			}
			updateList[9] = true;
		}
		if (hasPlayerBuff(12) && !updateList[11]) {
			if (driver) {
				addUnitExpOnStart(1f);
			}
			updateList[11] = true;
		}
		if (hasPlayerBuff(14) && !updateList[13]) {
			if (unitType == 95) {
				MainGun m = GetComponent<MainGun>();
				if (m) {
					m.unlockGrenade = true;
				}
			}
			updateList[13] = true;
		}
		if (hasPlayerBuff(17) && !updateList[16]) {
			if (unitType == 21 || unitType == 32 || unitType == 34) {
				addUnitExpOnStart(1f);
			}
			updateList[16] = true;
		}

	}
	
	public void applyBuildingUpdates() {
		// Buff 16 halves the camp refresh time of three building types, once.
		if (hasPlayerBuff(16) && !updateList[15]) {
			// 용병 기지의 건설 속도가 빨라진다
			if (unitType == 213 || unitType == 214 || unitType == 217) {
				TrainUnit t = GetComponent<TrainUnit>();
				if (t) {
					t.changeCampRefreshTime(0.5f);
				}
			}
			updateList[15] = true;
		}

	}
	// 2016.08.01 to use in building class
	public UnitStatus getUnitStatus() {
		return unitStatus;
	}

	// 2016.07.18 PGM
	public void createIcons() {
		SelectedUI ui = transform.GetComponentInChildren<SelectedUI>();
		if (ui) {
			GameObject ico;
			// Vehicles that have a Commander get a repair icon and a hack icon. Buildings get a
			// repair icon, and infantry get a healing icon stored in the same repairIcon field.
			if (commander != null && !isInfantry && !isBuilding) {
				ico = Instantiate(Resources.Load(Config.REPAIR_ICON_PATH), ui.selectFrame.position+Config.VEHICLE_ICON_OFFSET, Quaternion.identity) as GameObject;
				ico.transform.parent = ui.selectFrame;
				repairIcon = ico.transform.GetComponent<Icon3D>();
				repairIcon.initialize(transform);
				
				ico = Instantiate(Resources.Load(Config.HACK_ICON_PATH), ui.selectFrame.position+Config.VEHICLE_ICON_OFFSET, Quaternion.identity) as GameObject;
				ico.transform.parent = ui.selectFrame;
				hackIcon = ico.transform.GetComponent<Icon3D>();
				hackIcon.initialize(transform);
			} else if (isBuilding) {
				ico = Instantiate(Resources.Load(Config.REPAIR_ICON_PATH), ui.selectFrame.position+Config.BUILDING_ICON_OFFSET, Quaternion.identity) as GameObject;
				ico.transform.parent = ui.selectFrame;
				repairIcon = ico.transform.GetComponent<Icon3D>();
				repairIcon.initialize(transform);
				if (isFireBase) {
					Firebase fb = GetComponent<Firebase>();
					// Only firebases that can hold a garrison get the floating enter arrow. It is
					// placed at the HP bar and starts closed.
					if (fb && fb.maxGarrisonNum > 0) {
						ico = Instantiate(Resources.Load(Config.ENTERARROW_ICON_PATH), ui.getHPBarPos(), Quaternion.identity) as GameObject;
						enterArrow = ico.transform.GetComponent<FloatingArrow>();
						if (Option.languageCN) {
							Text txt = enterArrow.GetComponentInChildren<Text>();
							if (txt) {
								txt.text = Language.CN_ARROW_ENTER;
							}
						}
						enterArrow.close();
					}
				}
			} else if (isInfantry) {
				ico = Instantiate(Resources.Load(Config.HEALING_ICON_PATH), ui.selectFrame.position+Config.VEHICLE_ICON_OFFSET, Quaternion.identity) as GameObject;
				ico.transform.parent = ui.selectFrame;
				repairIcon = ico.transform.GetComponent<Icon3D>();
				repairIcon.initialize(transform);
			}
		}
	}

	public void createUpgradeIcon() {
		SelectedUI ui = transform.GetComponentInChildren<SelectedUI>();
		if (ui) {
			GameObject ico;
			// The veteran icon is sized differently for vehicles and infantry. Buildings get none.
			if (commander != null && !isInfantry && !isBuilding) {
				ico = Instantiate(Resources.Load(Config.VETERAN_ICON_PATH), ui.selectFrame.position+Config.VEHICLE_ICON_OFFSET, Quaternion.identity) as GameObject;
				ico.transform.parent = ui.selectFrame;
				upgradeIcon = ico.transform.GetComponent<Icon3D>();
				upgradeIcon.initialize(transform);
				upgradeIcon.maxScale = Config.VETERAN_ICON_VEHICLE_SCALE;
			} else if (isInfantry) {
				ico = Instantiate(Resources.Load(Config.VETERAN_ICON_PATH), ui.selectFrame.position+Config.VEHICLE_ICON_OFFSET, Quaternion.identity) as GameObject;
				ico.transform.parent = ui.selectFrame;
				upgradeIcon = ico.transform.GetComponent<Icon3D>();
				upgradeIcon.initialize(transform);
				upgradeIcon.maxScale = Config.VETERAN_ICON_INFANTRY_SCALE;
			}
		}
	}

	public void activeRepairIcon() {
		// The repair icon shows only while health is below maximum.
		if (repairIcon && currentHealth < initialHealth) {
			repairIcon.activeIcon(Config.REPAIR_ICON_TIME);
		}
	}

	public void activeHackIcon() {
		if (hackIcon && driver) {
			hackIcon.activeIcon(Config.HACK_ICON_TIME);
		}
	}

	public void activeUpgradeIcon() {

		if (upgradeIcon) {
			upgradeIcon.activeIcon(Config.VETERAN_ICON_TIME);

		}
	}

	public void activeEnterArrow() {
		if (enterArrow) {
			enterArrow.open();
		}
	}
	public void closeEnterArrrow() {
		if (enterArrow) {
			enterArrow.close();
		}
	}

	public int getCurrentExp() {
		return currentExp;
	}

	public void addUnitExp(int input, bool isSharing) {
		// A unit that can no longer level up passes the experience to its nearest eligible ally
		// instead of keeping it.
		if (isSharing && !canLevelUp()) {
			shareExp(input);
			return;
		}
		if (Option.runVR) {
			// In VR, gained experience is scaled by the configured factor and rounded up.
			input = Mathf.CeilToInt(input*Config.VR_UNIT_EXP_FACTOR);
		}
		setUnitExp(currentExp+input);
		if (currentExp >= maxExp) {
			levelUp();
		}
	}

	public void addUnitExp(int input) {
		addUnitExp(input, true);
	}

	public void addUnitExpOnStart(float input) {
		// Sets experience to a fraction of maxExp instead of adding to it, for example 0.25 of 200
		// gives 50. Only units still at level 0 and below the maximum are affected.
		if (currentExp >= maxExp) {
			return;
		}
		if (currentLevel >= 1) {
			return;
		}
		setUnitExp(Mathf.CeilToInt(maxExp*input));
		if (currentExp >= maxExp) {
			levelUp();
		}
	}

	private void setUnitExp(int input) {
		// Caps experience at maxExp, so 230 with a maximum of 200 is stored as 200.
		if (input < maxExp) {
			currentExp = input;
		} else {
			currentExp = maxExp;
		}
	}

	private void shareExp(int input) {
		UnitStatusControl nearestUnit = pickNearestPlayerExpUnit();
		if (nearestUnit != null) {
			nearestUnit.addUnitExp(input);
		}
	}

	private void levelUp() {
		// Experience stops at a single level: once at level 1, further level-ups are ignored.
		if (currentLevel >= 1) {
			return;
		}
		currentLevel = 1;
		showUpgradeEffect(true);
		levelUpBonus();
	}

	public void directLevelUp(bool hasEffect) {
		if (currentLevel >= 1) {
			return;
		}
		// Fills experience to the maximum without adding any, then applies the same bonus as a
		// normal level-up.
		currentExp = maxExp;
		currentLevel = 1;
		showUpgradeEffect(hasEffect);
		levelUpBonus();
	}

	private void levelUpBonus() {
		float amount = Config.LEVELUP_MAXHP_BONUS;
		// Raises max and current health by the same rounded-up share, so a factor of 0.2 on 500
		// adds 100 to both. resetWeapon then upgrades the weapons now that the level is 1.
		int addHP = Mathf.CeilToInt(initialHealth*1f*amount);
		initialHealth+=addHP;
		currentHealth+=addHP;
		unitStatus.maxLife = initialHealth;
		unitStatus.currentLife = currentHealth;
		unitStatus.maxExp = maxExp;
		unitStatus.currentExp = currentExp;

		resetWeapon();
		healSelf = true;
		// Buff 1 refunds the unit's full price to the owner on level-up.
		if (hasPlayerBuff(1)) {
			playerManager.addResource(Mathf.CeilToInt(UnitData.ud.getUnitData(unitType).price*1f));
		}
	}


	private void addUpgradeKit() {
		if (upgradeKit != null && upgradeKit.Length > 0) {
			if (upgradeAudio) {
				// Makes the level-up sound carry over the configured range without a Doppler
				// shift.
				upgradeAudio.maxDistance = Config.LEVELUP_AUDIO_RANGE;
				upgradeAudio.minDistance = Config.HELI_AUDIO_RANGE_MIN;
				upgradeAudio.dopplerLevel = 0f;
			}
			for (int i = 0; i < upgradeKit.Length; i++) {
				if (upgradeKit[i]) {
					upgradeKit[i].gameObject.SetActive(true);
				}
			}
		}
		if (playerManager) {
			// 2016.05.13 Unit Info UI
			refreshWeapon();
		}
	}

	public void showUpgradeEffect(bool includeEffect) {
		addUpgradeKit();

		if (includeEffect) {
			// The sound plays only when the unit is visible to the local player.
			if (isShown && upgradeAudio) {
				upgradeAudio.Play();
			}
			createUpgradeIcon();
			activeUpgradeIcon();
		}

	}

	public bool hasExp() {
		if (maxExp > 0) {
			return true;
		}
		return false;
	}

	public bool canLevelUp() {
		// True only at level 0 with experience still below the maximum.
		if (currentExp < maxExp && currentLevel == 0) {
			return true;
		}

		return false;
	}

	public bool isCurrentPlayer() {
		if (playerSet && playerSet.getCurrentPlayerId()==playerId) {
			return true;
		}
		return false;
	}

	public bool canBeInterupted() {
		if (driver && isActiveUnit() && !isDead) {
			return true;
		}
		return false;
	}

	public void interupt() {
		if (driver) {
			driver.interuptVehicle(1f);
		}
	}

	public bool canBeRepaired() {
		// 2016.08.22 and done building
		if (!isInfantry && !isBuilding && transform.parent == null && jet==null && isActiveUnit()) {
			return true;
		}
		return false;
	}
	
	public void addHealBuff(float timer) {
		// Heal buffs last at least 1.5 s, and a new call replaces the remaining time instead of
		// adding to it.
		if (timer < 1.5f) {
			timer = 1.5f;
		}
		healBuffTimer = timer;
	}

	public void addHealBuff() {
		addHealBuff(1.5f);
	}

	// 2017.11.18 air craft carrier hack
	private void changeTrainUnitAbility(int faction, string subFaction) {
	}

	/*
	 * Detect Enemy using beacon in range
	 * @param        center of sphere
	 * @param range  
	 * @parma teamId player teamId(different team only be detected)
	 */
	private void RevealEnemies(Vector3 point, float range, string teamId) {
		// Ground beacons are taken from layer 8 within sight range, and the unit is found on the
		// collider's root.
		Collider[] colliderList = Physics.OverlapSphere(point, range, 1 << 8);
		if (colliderList != null) {
			for (int i = 0; i < colliderList.Length; i++) {
				temp = colliderList[i].transform;
				if (temp.CompareTag("Beacon") && temp.root != null) {
					temp = colliderList[i].transform.root.transform;
					UnitStatusControl other = temp.GetComponent<UnitStatusControl>();
					if (other) {
						// Any unit on another team, apart from team "0", is marked as seen by this
						// unit's team.
						if (isEnemyPlayer(other.getTeamId(), teamId)) {
							other.Revealed(teamId);
						}
					}
				}
			}
		}

		// The same sight radius is then checked at flight height against layer 9. The unit there
		// is found on the beacon's parent instead of its root.
		point.y = flightHeight;
		Collider[] airColliderList = Physics.OverlapSphere(point, range, 1 << 9);
		if (airColliderList != null) {
			for (int i = 0; i < airColliderList.Length; i++) {
				temp = airColliderList[i].transform;
				if (temp.CompareTag("Beacon") && temp.parent != null) {
					temp = airColliderList[i].transform.parent.transform;
					UnitStatusControl other = temp.GetComponent<UnitStatusControl>();
					if (other) {
						if (isEnemyPlayer(other.getTeamId(), teamId)) {
							other.Revealed(teamId);
						}
					}
				}
			}
		}
	}

	/*
	 * Return Enemy Player
	 * If targetId is not equal to selfId, return Enemy Player.
	 */
	private bool isEnemyPlayer(string targetId, string selfId) {
		// Team "0" is never treated as an enemy, so it never receives reveals.
		if (targetId != selfId && targetId != "0") {
			return true;
		}
		return false;
	}

	/*
	 * pick nearest unit && playing player && check null => add exp && break
	 */
	private UnitStatusControl pickNearestPlayerExpUnit() {
		Transform it;
		UnitStatusControl other;
		float distance = 0;
		float minimalDistance = 99999;
		UnitStatusControl minimalDistanceUnit = null;
		// Queries the ground and air beacon layers, then keeps the closest unit by horizontal
		// distance.
		Collider[] colliderList = Physics.OverlapSphere(transform.position, expSharingRange, (1 << 8)|(1 << 9));
		if (colliderList != null) {
			for (int i = 0; i < colliderList.Length; i++) {
				it = colliderList[i].transform;
				// mesure distance with beacon collider
				if (it.CompareTag("Beacon")) {
					// Units that are inactive or cannot level up any more are skipped, and so is
					// this unit's own beacon.
					other = it.parent.GetComponent<UnitStatusControl>();
					if (other == null
					    || !other.isActiveUnit()
					    || !other.canLevelUp()
					    || it.parent == transform ) {
						continue;
					}
					distance = getDistanceHr(transform.position, it.position);
					if (distance > expSharingRange) {
						continue;
					}
					// Only units of the same player that are ready for this unit's team qualify.
					// The strict comparison keeps the first of any equally close units.
					if (other.playerId==playerId && other.isReadyUnit(teamId)
					    && distance < minimalDistance) {
						minimalDistance = distance;
						minimalDistanceUnit = other;
					}
				}
			}
		}
		return minimalDistanceUnit;
	}

	public float getDistanceHr(Vector3 start, Vector3 end) {
		// Flattens the end point to the start's height, so a helicopter directly above a unit is
		// at distance 0.
		end.y = start.y;
		return Vector3.Distance(start, end);
	}

	/*
	 * Detect enemy using beacon in range
	 * @param range exp share range
	 * @parma teamId  teamId(different team only be detected)
	 */
	public void spreadExp(Vector3 point, float range, string teamId, int exp) {
		List<Transform> checkList = new List<Transform>();
		List<string> playerExpList = new List<string>();
		// The search reaches 25% beyond the given range.
		range *= 1.25f;
		Collider[] colliderList = Physics.OverlapSphere(point, range, (1 << 8)|(1 << 9));
		if (colliderList != null) {
			for (int i = 0; i < colliderList.Length; i++) {
				temp = colliderList[i].transform;
				if (temp.CompareTag("Beacon")) {
					temp = colliderList[i].transform.root.transform;
					UnitStatusControl other = temp.GetComponent<UnitStatusControl>();
					string otherTeamId = other.getTeamId();
					// Each eligible enemy team near the dead unit is counted once, however many of
					// its units are nearby.
					if (isEnemyExpTeam(otherTeamId, teamId) && other.canGetExp()
					    && !playerExpList.Contains(otherTeamId)) {
						playerExpList.Add(otherTeamId);
					}
				}
			}
		}
		for (int i = 0; i < playerExpList.Count; i++) {
			if (playerExpList[i] != null && playerExpList[i] != string.Empty) {
				// teamId "4" means arena dev
				if (playerExpList[i] == "1") {
					playerSet.getPlayerManager("1").addExpByDestroyEnemy(exp);
					playerSet.getPlayerManager("3").addExpByDestroyEnemy(exp);
				} else if (playerExpList[i] == "2") {
					playerSet.getPlayerManager("2").addExpByDestroyEnemy(exp);
					playerSet.getPlayerManager("4").addExpByDestroyEnemy(exp);
				}
			}
		}
	}

	private bool isEnemyExpTeam(string teamId, string selfId) {
		// Teams "-1", "0" and "4" and the dead unit's own team never earn experience.
		if (teamId != selfId && teamId!="-1" && teamId!="0" && teamId!="4") {
			return true;
		}
		return false;
	}
}
