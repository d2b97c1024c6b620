/*
 * Builds each game scene in code instead of loading a saved one. Build turns a requested scene
 * name into a builder, and Load runs that builder under an inactive root, activates the root,
 * lifts its children to the top level, and then runs the prefab placements held back in the shared
 * placed list. World assembles the battlefield that the start page and every map share, and
 * delegates the base, camp, resource point, panel, movie and VR parts to the smaller builders
 * below it. Many components are wired by direct field assignment. Others are filled by reflection,
 * where every public field of a given type receives an asset named after that field. The placed
 * list is meant to be filled only while a builder runs, because Load clears it before building and
 * runs it after.
 */
using System.Collections.Generic;
using System.Linq;
using Michsky.UI.ModernUIPack;
using UnityEngine;
using UnityEngine.UI;
using static Make;

// The scene builders: the splash MainPage, the start page StartPage01 and one builder for every map.
// A scene is built inactive and then woken at once, as Unity loads one: every object is there before any Awake.
public static class Scenes
{
	// Every map the game loads by name: MapData's skirmish and challenge maps, the random mission maps, Config's default.
	public static readonly string[] Maps = new[] { 101, 102, 103, 104, 105, 201, 202, 203, 204, 205, 301, 302, 303, 304, 305 }
		.SelectMany(id => new[] { MapData.getMapData(id).name, MapData.getMapData(id).path })
		.Concat(new[] { Config.DEFAULT_MAP, "Smoke Valley", "Crossroads", "Green Zone", "Overpass" }).Distinct().ToArray();

	/// <summary>
	/// Returns false and builds nothing when the name matches neither page and no map. The caller
	/// can use that result to fall back to loading the scene in the usual way.
	/// </summary>
	public static bool Build(string name)
	{
		// A VR request is the map name plus Config.VR_MAP_SUFFIX, and the suffix is cut off before
		// the Maps lookup. For example, "Crossroads" followed by the suffix looks up "Crossroads".
		// The two page checks below still test the full name, so only map names get this trimming.
		string map = name.EndsWith(Config.VR_MAP_SUFFIX) ? name.Substring(0, name.Length - Config.VR_MAP_SUFFIX.Length) : name;
		if (name == "MainPage")
			Load(Splash);
		else if (name == "StartPage01")
			Load(r => World(r, true, false));
		else if (Maps.Contains(map))
			Load(r => World(r, false, GameTool.getMapId(map) > 300));
		else
			return false;
		return true;
	}

	/// <summary>
	/// Makes a square ARGB32 texture with no mipmaps, used as blank radar marker images of the
	/// given side length.
	/// </summary>
	static Texture2D Tex(int size) => new Texture2D(size, size, TextureFormat.ARGB32, false);

	// Builds the scene under an inactive root, wakes it whole, then lets its objects stand at the top
	// (loaded by the engine, the scene wakes once the builder is done; called directly, when the root wakes).
	static void Load(System.Action<Transform> build)
	{
		// Cleared first so that placements queued by an earlier build are never run again in this
		// scene.
		placed.Clear();
		GameObject loading = new GameObject("loading");
		// The root is deactivated before anything is added. Components added under an inactive
		// object do not get Awake until it activates, so every builder can wire fields in any
		// order before any script runs.
		loading.SetActive(false);
		build(loading.transform);
		// Activating the root wakes the whole hierarchy in one go, which matches the "every object
		// exists before any Awake" rule in the class comment.
		loading.SetActive(true);
		// The children are copied to a list first, because reparenting them while walking
		// transform's own child enumeration would change that collection mid-loop. Passing true to
		// SetParent keeps their world positions and rotations.
		foreach (Transform t in loading.transform.Cast<Transform>().ToList())
			t.SetParent(null, true);
		// The root is empty by this point, so destroying it immediately leaves only the top-level
		// scene objects behind.
		Object.DestroyImmediate(loading);
		// Placements run last, so the instantiated prefabs find a fully active scene around them.
		foreach (System.Action place in placed)
			place();
	}

	// Prefab instances the map holds (its neutral fire bases), placed once the scene stands
	static readonly List<System.Action> placed = new List<System.Action>();

	/// <summary>
	/// The splash scene has a tagged main camera, a canvas, and a MainPage component whose unit
	/// anchor, title image, loading text and version texts are wired here. Its version texts start
	/// empty.
	/// </summary>
	static void Splash(Transform root)
	{
		Go<Camera>("Main Camera", root, new Vector3(0, 1, -10), "MainCamera");
		Transform canvas = Ui("Canvas", root, 960, 540, 1920, 1080).transform;
		Add<Canvas>(canvas.gameObject);
		MainPage page = Go<MainPage>("MainPage", root);
		page.unitTransform = Go("Unit", root, new Vector3(0, 0, 0)).transform;
		page.titleImage = Ui<Image>("Title", canvas, 0, 200);
		page.loadingText = Txt("LoadingText", canvas, "Loading...", 0, -400);
		page.versionText = Txt("VersionText", canvas, "", 700, -480);
		page.versionDateText = Txt("VersionDateText", canvas, "", 700, -510);
		// The title is chosen when the scene is built, so it depends on Option.runVR at build
		// time.
		Ui<Text>("TitleText", canvas, 0, 100).text = Option.runVR ? Option.gameTitleVR : Option.gameTitleNormal;
	}

	// The start page and the maps share one world: the managers, the cameras, the players and their bases,
	// the towers and the game UI. The start page adds its menus; a challenge map its campaign tasks.
	static void World(Transform root, bool startPage, bool mission)
	{
		GameObject manager = Go("manager", root);
		// UnitData and UnitPrefabManager have to exist before Prefabs.Assign, which is given both
		// of them.
		UnitData unitData = Add<UnitData>(manager);
		UnitPrefabManager prefabs = Add<UnitPrefabManager>(manager);
		Prefabs.Assign(prefabs, unitData);
		Add<ToolManager>(manager);
		EffectManager effects = Add<EffectManager>(manager);
		// The effect prefabs are named by index: Explosion0 to Explosion10 (11 in all) and Flame0
		// to Flame4. The second argument to Prefabs.Effect is false for the explosions and true
		// for the flames.
		effects.explosions = Enumerable.Range(0, 11).Select(i => Prefabs.Effect("Explosion" + i, false)).ToArray();
		effects.flames = Enumerable.Range(0, 5).Select(i => Prefabs.Effect("Flame" + i, true)).ToArray();
		InitializeMap initializeMap = Add<InitializeMap>(manager);
		PlayerSet playerSet = Add<PlayerSet>(manager);
		NetworkManager network = Add<NetworkManager>(manager);
		MovieManager movieManager = Add<MovieManager>(manager);
		MusicManager music = Add<MusicManager>(manager);
		music.musicAudio = Add<AudioSource>(manager);
		music.menuMusic = Clip("Menu", 90);
		music.gameMusic = new List<AudioClip> { Clip("Game1", 120), Clip("Game2", 150), Clip("Game3", 180) };
		UISound uiSound = Add<UISound>(manager);
		Add<HotkeyManager>(manager);
		Add<BuildingGridManager>(manager);
		Add<BuildingPlatformSet>(manager);
		TowerManager towerManager = Add<TowerManager>(manager);
		Add<ResourceData>(manager);
		Add<Camoflage>(manager).metalRust = Art<Texture>("Textures/MetalRust");
		UnitInfoManager unitInfo = Add<UnitInfoManager>(manager);
		Add<Icons>(manager).selectFrameNormal = Art<Material>("Materials/SelectFrame");
		Add<NFSelectManager>(manager);
		Add<GroupControl>(manager);
		MapNodeThemeManager themes = Add<MapNodeThemeManager>(manager);
		Warning warning = Add<Warning>(manager);
		// Reflection fills every public AudioClip field on UISound and Warning with a clip of the
		// field's own name. A new clip field on either class is therefore filled automatically, as
		// long as a clip by that name can be made.
		foreach (Component c in new Component[] { uiSound, warning })   // their clicks, mission sounds and spoken warnings
			foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
				f.SetValue(c, Clip(f.Name, 1.5f));
		AIPlans(Add<AIPlanSetting>(manager));
		// The build node set is an empty child of the manager object, not of the scene root.
		playerSet.buildNodeSet = Go("BuildNodeSet", manager.transform).transform;
		playerSet.combatUnits = Arts<Sprite>(3);
		playerSet.combatPlanes = Arts<Sprite>(3);
		playerSet.constructors = Arts<Sprite>(3);

		// the ground, the map's borders, the build grid
		BoxCollider ground = Go<BoxCollider>("level", root, Vector3.zero, "level", 16);
		ground.center = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(2000, 1, 2000);
		// The water collider sits 3 units below the ground plane, is twice as wide, and is only
		// 0.1 thick. It gets layer 6 and no tag.
		BoxCollider water = Go<BoxCollider>(Config.WATER_COLLIDER_NAME, root, new Vector3(0, -3, 0), null, 6);
		water.size = new Vector3(4000, 0.1f, 4000);
		// Both border markers are empty objects at opposite corners, (-400, -400) and (400, 400),
		// with the centre marker at the default base height above the origin.
		Go("MapMinBoarder", root, new Vector3(-400, 0, -400));
		Go("MapMaxBoarder", root, new Vector3(400, 0, 400));
		Go("MapCenterPoint", root, new Vector3(0, Config.DEFAULT_BASE_HEIGHT, 0));
		BuildingGrid grid = Go<BuildingGrid>("BuildingGrid", root, new Vector3(-500, 0, -500), "BuildingGrid");   // its rows and columns count from the map's corner
		// The grid uses its own transform as its block set, so the blocks it holds become children
		// of the grid.
		grid.blockTotalSet = grid.transform;

		// the dressing: a random theme (military base, residents, industry) for each block of the map, and the
		// sun and night lights with the search lights that sweep at night
		foreach (var f in typeof(MapNodeThemeManager).GetFields().Where(f => f.FieldType == typeof(Transform[])))
			f.SetValue(themes, new[] { Prefabs.Doodad(f.Name) });
		RandomMap randomMap = Go<RandomMap>("RandomMap", root);
		string[] blocks = { "up", "leftUp", "rightUp", "left", "right", "center", "leftDown", "rightDown", "down", "small" };
		// Each row is the x and z of the block in the same position in blocks. For example,
		// "leftUp" (index 1) sits at (-280, 0, 200).
		float[,] at = { { -120, 170 }, { -280, 200 }, { 280, 200 }, { -300, 90 }, { 300, -90 }, { -100, -60 }, { -280, -200 }, { 280, -200 }, { 120, -170 }, { 100, 60 } };
		for (int i = 0; i < blocks.Length; i++)
		{
			MapNodeSet set = Go<MapNodeSet>(blocks[i], randomMap.transform, new Vector3(at[i, 0], 0, at[i, 1]));
			// Blocks get four nodes with types 1 to 4, and the last block, "small", gets a single
			// node of type 5. The offsets follow from n: odd n gives x -30 and even n gives x 30,
			// while n above 2 gives z 30. So Node3 sits at (-30, 0, 30) within its block.
			for (int n = 1; n <= (i == 9 ? 1 : 4); n++)
				Go<MapNode>("Node" + n, set.transform, new Vector3(n % 2 == 0 ? 30 : -30, 0, n > 2 ? 30 : -30)).type = i == 9 ? 5 : n;
			// Set is given the block's name with its set, so each entry in blocks has to match the
			// name Set resolves on RandomMap.
			Set(randomMap, blocks[i], set);
		}
		EnvironmentTool environment = Go<EnvironmentTool>("EnvironmentTool", root);
		environment.lightMain = Go<Light>("Sun", environment.transform);
		// The sun object serves as the general light and as the main day light, and the moon
		// object serves as both night light fields.
		environment.light = environment.lightMain.gameObject;
		environment.dayLightMain = environment.light;
		environment.nightLight = environment.nightLightMain = Go<Light>("Moon", environment.transform).gameObject;
		Fill(environment);
		// Every public Material field on EnvironmentTool is loaded from "Materials/" plus the
		// field name.
		foreach (var f in typeof(EnvironmentTool).GetFields().Where(f => f.FieldType == typeof(Material)))
			f.SetValue(environment, Art<Material>("Materials/" + f.Name));
		for (int i = 0; i < 2; i++)
		{
			// There are two search lights, at x -60 and x 60 and height 8, both of type 3. The
			// Light sits on a "LightMesh" child, and that child is stored as lightObject.
			FlashLight search = Go<FlashLight>("SearchLight" + (i + 1), root, new Vector3(i == 0 ? -60 : 60, 8, 0));
			search.type = 3;
			search.light = Go<Light>("Light", Go("LightMesh", search.transform).transform);
			search.lightObject = search.light.transform.parent;
		}

		// the players
		PlayerManager[] players = new PlayerManager[4];
		// Four player managers are created, with ids "1" to "4", base numbers 1 to 4, and colours
		// 0 to 3.
		for (int i = 0; i < 4; i++)
		{
			GameObject pm = Go("player_manager_" + (i + 1), root);
			players[i] = Add<PlayerManager>(pm);
			players[i].playerId = (i + 1).ToString();
			players[i].baseNum = i + 1;
			players[i].color = i;
			// Both experience tables are the same for every player.
			players[i].expList = new[] { 100, 200, 300, 400, 500 };
			players[i].legionExpList = new[] { 100, 150, 200, 250, 300, 350 };
			// its ally and its enemies: players 1 and 3 against 2 and 4, and the neutral hostile 7 against all
			players[i].alliancePlayers = new List<string> { ((i + 2) % 4 + 1).ToString() };
			players[i].enemyPlayers = new List<string> { ((i + 1) % 4 + 1).ToString(), ((i + 3) % 4 + 1).ToString(), "7" };
			players[i].playerBuff = Add<PlayerBuff>(pm);
			players[i].airSupport = Add<AirSupport>(pm);
			// Each player object carries an AIBuildPlan, but it starts disabled.
			Add<AIBuildPlan>(pm).enabled = false;
		}
		playerSet.playerManager1 = players[0];
		playerSet.playerManager2 = players[1];
		playerSet.playerManager3 = players[2];
		playerSet.playerManager4 = players[3];

		// the control towers between the bases, and each player's base
		Tower[] towers = new Tower[3];
		// The three towers stand on the z = 0 line at x -200, 0 and 200. Base uses index 0 or 2 as
		// the near or far tower depending on the side.
		for (int i = 0; i < 3; i++)
		{
			Tower tower = towers[i] = Go<Tower>("Tower" + (i + 1), root, new Vector3(-200 + 200 * i, 0, 0), "Tower");
			tower.towerId = i + 1;
			tower.flag1Transform = Missions.Flag("Flag1", tower.transform);
			tower.flag2Transform = Missions.Flag("Flag2", tower.transform);
			Add<AudioSource>(tower.gameObject);
			Add<TaticPoint>(tower.gameObject).isLand = true;   // on land: the computer's infantry companies go for it
			Add<BoxCollider>(tower.gameObject).size = new Vector3(10, 20, 10);
			// Each tower's platform is of type 2 and sits 20 units along x from the tower.
			tower.platform = Platform(root, "TowerPlatform" + (i + 1), tower.transform.position + new Vector3(20, 0, 0), 2);
		}
		// the mercenary camps on the flanks, guarded, giving armour to the side that takes them
		MercenaryCamp[] camps = { Camp(root, "Camp1", new Vector3(-320, 0, 0), prefabs), Camp(root, "Camp2", new Vector3(320, 0, 0), prefabs) };
		// neutral fire bases infantry can take, one before each side's base
		foreach (float z in new[] { -150f, 150f })
			placed.Add(() => Object.Instantiate(prefabs.building301, new Vector3(60, 0, z), Quaternion.identity).GetComponent<UnitStatusControl>().isPreBuilded = true);   // stands built on the map
		BaseSet[] bases = new BaseSet[4];
		// The bases have to be built after the towers and camps, because Base reads both arrays.
		for (int i = 0; i < 4; i++)
			bases[i] = Base(root, i + 1, towers, camps);
		for (int i = 0; i < 4; i++)
			bases[i].transform.parent.GetComponent<HomeBaseInfo>().enemyBase = bases[i % 2 == 0 ? 1 : 0].transform;

		// the cameras and their sound sources
		GameObject camObject = Go("mainCamera", root, new Vector3(0, 57.5f, -400), "MainCamera");
		Camera camera = Add<Camera>(camObject);
		camera.fieldOfView = 60;
		Add<AudioListener>(camObject);
		mainCamera mc = Add<mainCamera>(camObject);
		Add<gui>(camObject).cursorMaterial = Art<Material>("Materials/Cursor");
		Add<gui>(camObject).hoverEnterCursor = Arts<Texture>(4);   // the enter cursor's four frames
		// Each sound gets its own child AudioSource named after the sound, on the camera, so they
		// can play at the same time.
		foreach (string sound in new[] { "shortCastSound", "mainCameraUISound", "mainCameraUISound2", "mainCameraUISound3", "mainCameraTaskSound",
			"mainCameraBuildingVoice", "mainCameraUnitVoice", "mainCameraWarningSound", "highlightButtonSound" })
			Go<AudioSource>(sound, camObject.transform);
		if (Option.runVR)
			VrRig(mc);
		// The minimap camera is turned 90 degrees about x, so it looks straight down from
		// Config.MINI_MAP_CAMERA_HEIGHT. It is orthographic, so the image has no perspective.
		GameObject miniMap = Go("miniMapCamera", root, new Vector3(0, Config.MINI_MAP_CAMERA_HEIGHT, 0));
		Add<Camera>(miniMap).orthographic = true;
		miniMap.transform.rotation = Quaternion.Euler(90, 0, 0);
		MiniMapCamera miniMapCamera = Add<MiniMapCamera>(miniMap);
		RadarSystem radar = Add<RadarSystem>(miniMap);
		// The radar starts disabled. Its marker textures are blank squares of 8 for units, 12 for
		// buildings and 16 for the three towers.
		radar.enabled = false;
		radar.EnemyTag = new[] { "NFUnit", "NFBuilding", "NFFirebase", "Tower" };
		radar.unitTexture = new[] { Tex(8), Tex(8) };
		radar.buildingTexture = new[] { Tex(12), Tex(12) };
		radar.towerTexture = new[] { Tex(16), Tex(16), Tex(16) };

		// the page control, the movies, the campaign
		GameObject total = Go("TotalControl", root);
		Add<PageControl>(total);
		Add<TestFrame>(total).startUnitTypes = new[] { 11, 13, 93, 93, 22, 61 };   // tanks, two riflemen, an APC, a helicopter
		MovieTool movieTool = Go<MovieTool>("MovieTool", root);
		// The land and navy summon points (z -330 and -380) match the positions of the land and
		// navy menu movies made below.
		movieTool.landUnitSummonPoint = Go("LandUnitSummonPoint", movieTool.transform, new Vector3(0, 0, -330)).transform;
		movieTool.navyUnitSummonPoint = Go("NavyUnitSummonPoint", movieTool.transform, new Vector3(0, 0, -380)).transform;
		movieTool.landUnits = new[] { 11, 13, 14, 22, 36 };
		movieTool.navyUnits = new[] { 80, 85 };
		movieTool.menuMovies = new[] { Movie(movieTool.transform, "MenuMovieNavy", new Vector3(0, 0, -380), true), Movie(movieTool.transform, "MenuMovieLand", new Vector3(0, 0, -330), true) };
		movieTool.winMovies = new[] { Movie(movieTool.transform, "WinMovie", Vector3.zero, false) };
		movieTool.loseMovies = new[] { Movie(movieTool.transform, "LoseMovie", Vector3.zero, false) };
		movieTool.testMovie = Enumerable.Range(1, 3).Select(i => Movie(movieTool.transform, "TestMovie" + i, new Vector3(0, 0, -300), false)).ToArray();
		// menuMovies holds the navy movie at index 0 and the land movie at index 1, so the test
		// fields read them crosswise by index.
		movieTool.testMovieLand = movieTool.menuMovies[1];
		movieTool.testMovieNavy = movieTool.menuMovies[0];
		CampaignManager campaign = Go<CampaignManager>("CampaignManager", root);
		campaign.playerColors = new[] { 0, 1 };
		// Campaign tasks are added only for maps above id 300, and they need the player managers
		// created above.
		if (mission)
			Missions.Build(campaign, players);

		// the game UI
		Transform canvas = Ui("Canvas_Normal", root, 960, 540, 1920, 1080).transform;
		Add<Canvas>(canvas.gameObject);
		// The VR canvas exists only when Option.runVR is set. Every "vr ?? x" below therefore puts
		// that element on the VR canvas in a VR build and on the normal parent otherwise.
		Transform vr = Option.runVR ? Ui("Canvas_SteamVR", root, 960, 540, 1920, 1080).transform : null;
		MapSettings mapSettings = Go<MapSettings>("MapSettings", root);   // the map's settings: its manager, canvas and ground
		mapSettings.manager = manager.transform;
		mapSettings.canvas = canvas;
		// The camera's fade mask is an image on the normal canvas, so the mainCamera component
		// made above gets it here.
		mc.fadeMask = Ui<Image>("FadeMask", canvas).gameObject;
		initializeMap.leftUIPanel = Ui("LeftUIPanel", canvas, -860, -440).transform;
		initializeMap.rightUIPanel = Ui("RightUIPanel", canvas, 760, -440).transform;
		initializeMap.topUIPanel = Ui("TopUIPanel", canvas, 0, 500).transform;
		Transform left = initializeMap.leftUIPanel, right = initializeMap.rightUIPanel, top = initializeMap.topUIPanel;
		// the screen corners the mouse does not give orders in: minimap, support panel, unit detail
		Transform checkPanels = Ui("CheckPanels", root, 0, 0).transform;
		float[,] checks = { { 220, 220 }, { 1500, 250 }, { 0, 0 }, { 0, 0 }, { 600, 250 }, { 1500, 0 } };
		// Six check panels are made, each from one row of checks. They hang off the scene root,
		// not off the canvas.
		for (int i = 0; i < 6; i++)
			Ui("CheckPanel" + (i + 1), checkPanels, checks[i, 0], checks[i, 1]);

		InfoPanel("GameInfoPanel_Normal", top, false);
		// In a VR build the three select buttons go on the VR canvas, and the left panel stays
		// without them.
		playerSet.selectAllCombatUnitsImage = Btn("SelectAllCombatUnits", vr ?? left, mc.clickSelectAllCombatUnits, "", 250, 100).GetComponent<Image>();
		playerSet.selectAllConstructorImage = Btn("SelectConstructor", vr ?? left, mc.clickSelectConstructor, "", 250, 60).GetComponent<Image>();
		playerSet.selectAllCombatPlanesImage = Btn("SelectAllCombatPlanes", vr ?? left, mc.clickSelectAllCombatPlanes, "", 250, 20).GetComponent<Image>();
		// The tower score manager starts disabled. Its two score texts and three tower icons sit
		// on the top panel at x -100/100 and x -40/0/40.
		towerManager.enabled = false;
		towerManager.score1 = Txt("Team1Score", top, "", -100, 0);
		towerManager.score2 = Txt("Team2Score", top, "", 100, 0);
		towerManager.tower1Texture = Ui<RawImage>("Tower1Icon", top, -40, 0);
		towerManager.tower2Texture = Ui<RawImage>("Tower2Icon", top, 0, 0);
		towerManager.tower3Texture = Ui<RawImage>("Tower3Icon", top, 40, 0);
		towerManager.blueStar = Art<Texture>("Icons/BlueStar");
		towerManager.whiteStar = Art<Texture>("Icons/WhiteStar");
		towerManager.redStar = Art<Texture>("Icons/RedStar");

		GameObject miniMapPanel = Ui("MiniMapPanel", left, 0, 0, 200, 200);
		miniMapCamera.miniMapPanel = miniMapPanel.transform;
		// The minimap image is a child of the minimap panel, which the camera receives as well.
		miniMapCamera.miniMapImage = Ui<Image>("MiniMap", miniMapPanel.transform);
		Fill(miniMapCamera);
		Ui("RadarPoint", miniMapPanel.transform);

		UnitDetail detail = Ui<UnitDetail>("UnitDetailPanel", vr ?? canvas, 0, -440);   // on the canvas the build shows
		DetailPanel(detail, mc);
		// the order buttons: attack-move, reverse, select combat units, get in, get out, stop
		AbilityUI orders = Ui<AbilityUI>("NormalPanel", vr ?? canvas, 300, -380);
		// Each lambda gets its own Select parameter i. So button k calls ClickUpperButton(k) for k
		// from 1 to 6, with x running from -175+50 = -125 to -175+300 = 125.
		orders.upperButton = Enumerable.Range(1, 6).Select(i => Btn("OrderButton" + i, orders.transform, () => orders.ClickUpperButton(i), "", -175 + 50 * i, 0)).ToList();
		ShortCast shortCast = Ui<ShortCast>("SupportPanel", vr ?? right, 0, 150);
		// The support buttons pass their zero-based index to clickButton and sit at x -150, -50,
		// 50 and 150.
		shortCast.buttons = Enumerable.Range(0, 4).Select(i => Btn("SupportButton" + (i + 1), shortCast.transform, () => shortCast.clickButton(i), "", -150 + 100 * i, 0)).ToArray();
		foreach (Button b in shortCast.buttons)
			Ui<Image>("Image", b.transform);
		// One "Cooldown" slider is made under each support button, so sliders[k] belongs to
		// buttons[k].
		shortCast.sliders = shortCast.buttons.Select(b => Ui<Slider>("Cooldown", b.transform)).ToArray();
		// Both type arrays are sized to the four buttons and start at zero.
		shortCast.airSupportTypes = new int[4];
		shortCast.targetTypes = new int[4];

		TalentPanel talents = Ui<TalentPanel>("TalentPanel", canvas, -800, 300);
		Fill(talents, 6);
		// A single TalentPanel fills the normal slot, the VR slot and the network manager's slot.
		// The VR block below replaces only the VR slot.
		playerSet.talentPanelNormal = playerSet.talentPanelVR = network.talentPanel = talents;
		// The unit info manager starts disabled, and its panel starts hidden.
		unitInfo.enabled = false;
		unitInfo.unitInfoPanel = Ui("UnitInfoPanel", canvas, 600, -200);
		unitInfo.unitInfoPanel.SetActive(false);
		Fill(unitInfo);
		// The texts are moved after Fill. Every Text under the unit info manager's object,
		// inactive ones included, moves into the panel. Passing false keeps their local layout
		// values instead of their world positions.
		foreach (Text t in unitInfo.GetComponentsInChildren<Text>(true))
			t.transform.SetParent(unitInfo.unitInfoPanel.transform, false);
		warning.warningText = Txt("WarningText", canvas, "", 0, 300);

		// the pause menu and the option panel (which writes the menu's labels in the chosen language too)
		MainMenuPanel menu = Ui<MainMenuPanel>("MenuPanel", canvas);
		OptionPanel option = Ui<OptionPanel>("GameOptionPanel", canvas);
		menu.optionPanel = option;
		menu.menuButton = Btn("MenuButton", top, menu.turn, "Menu (ESC)", 850, 0);
		// The order in this array counts. Index 1 becomes the option button, and indices 0 to 4
		// give the option panel the label texts it rewrites by language.
		menu.buttons = new[] { Btn("ResumeButton", menu.transform, menu.resume, "Resume", 0, 100), Btn("OptionButton", menu.transform, menu.goToOption, "Option", 0, 50),
			Btn("RestartButton", menu.transform, menu.restart, "Restart", 0, 0), Btn("MainMenuButton", menu.transform, menu.toMainMenu, "Main Menu", 0, -50),
			Btn("QuitButton", menu.transform, menu.quitGame, "Quit Game", 0, -100) };
		menu.optionButton = menu.buttons[1];
		option.menuButtonText = Label(menu.menuButton);
		option.menuTitleText = Txt("MenuTitle", menu.transform, "Menu", 0, 150);
		option.resumeTitleText = Label(menu.buttons[0]);
		option.optionTitleText = Label(menu.buttons[1]);
		option.restartTitleText = Label(menu.buttons[2]);
		option.mainMenuTitleText = Label(menu.buttons[3]);
		option.quitTitleText = Label(menu.buttons[4]);
		option.optionPageTitleText = Txt("OptionTitle", option.transform, "Option", 0, 150);
		option.soundVolumeTitleText = Txt("SoundVolumeTitle", option.transform, "", -150, 100);
		option.soundVolumeSlider = Ui<Slider>("SoundVolumeSlider", option.transform, 0, 100);
		option.musicVolumeTitleText = Txt("MusicVolumeTitle", option.transform, "", -150, 50);
		option.musicVolumeSlider = Ui<Slider>("MusicVolumeSlider", option.transform, 0, 50);
		option.scrollSpeedTitleText = Txt("ScrollSpeedTitle", option.transform, "", -150, 0);
		option.scrollSpeedSlider = Ui<Slider>("ScrollSpeedSlider", option.transform, 0, 0);
		option.saveButtonText = Label(Btn("SaveButton", option.transform, option.saveAndClose, "Save and Close", -100, -100));
		option.defaultSettingText = Label(Btn("DefaultButton", option.transform, option.defaultSetting, "Default Setting", 100, -100));
		movieManager.mainMenuPanel = menu;
		// The movie manager is given the pause menu, the whole game canvas and the talent panel,
		// which are the parts it handles while a movie plays.
		movieManager.gameUI = canvas;
		movieManager.talentPanel = talents.transform;

		// The end panel's buttons call the pause menu's main menu and restart actions, so the menu
		// has to exist first.
		EndPanel("EndGamePanel_Normal", canvas, menu);
		network.Canvas_Normal = canvas;
		if (Option.runVR)
		{
			// the SteamVR build's panels float before the player; NetworkManager turns the normal canvas off
			Add<Canvas>(vr.gameObject);
			InfoPanel("GameInfoPanel_SteamVR", vr, true);
			EndPanel("EndGamePanel_SteamVR", vr, menu);
			playerSet.talentPanelVR = Ui<TalentPanel>("TalentPanel_SteamVR", vr, -800, 300);
			Fill(playerSet.talentPanelVR, 6);
			network.Canvas_SteamVR = vr;
		}
		network.radarSystem = radar;

		// The mission info panel holds a timer and three objective rows at y -30, -60 and -90,
		// each with an icon on the left and a description on the right.
		Transform missionInfo = Ui("MissionInfoPanel", vr ?? canvas, -760, 100).transform;   // on the canvas the build shows
		Txt("MissionTimeTitle", missionInfo, "", 0, 40);
		Add<TimeWriter>(Txt("MissionTimeBoard", missionInfo, "", 0, 20).gameObject);
		for (int i = 1; i <= 3; i++)
		{
			Transform row = Ui("Row", Ui("Objective" + i, missionInfo, 0, -30 * i).transform).transform;
			Ui<Image>("MissionIcon" + i, row, -80, 0);
			Txt("MissionDescription" + i, row, "", 40, 0);
		}
		Txt("Tip", Ui<Image>("MissionTipPanel", vr ?? canvas, 0, 200).transform);
		// The network manager is given the whole mission panel as its task panel.
		network.taskPanel = missionInfo;

		// The start menus come last, since they use the movie tool's summon point and land menu
		// movie and the main camera built above.
		if (startPage)
			StartMenus(root, movieTool, camera);
	}

	// A game info panel: resources, population, game time, help (the VR one: attack-move and camera
	// buttons, the towers held, the way to the mission).
	static void InfoPanel(string name, Transform parent, bool vr)
	{
		// The parts common to both versions are built first: the resource and population texts, a
		// timer, a help button and the handle help object. Fill runs last, after the VR-only
		// parts.
		GameInfoPanel info = Ui<GameInfoPanel>(name, parent);
		info.resourceText = Txt("ResourceText", info.transform, "", 300, 0);
		info.populartionText = Txt("PopulationText", info.transform, "", 450, 0);
		info.timeWriter = Add<TimeWriter>(Txt("TimeBoard", info.transform, "", 0, -20).gameObject);
		info.helpButton = Btn("HelpButton", info.transform, info.clickHelpButton, "?", 800, 0);
		info.handle = Ui<SteamVRHandleHelp>("HandleHelp", info.transform);
		if (vr)
		{
			info.attackMoveStatusButton = Btn("AttackMoveStatusButton", info.transform, info.clickAttackMoveStatusButton, " ", 0, -60);
			info.cameraStatusButton = Btn("CameraStatusButton", info.transform, info.clickCameraStatusButton, " ", 0, -100);
			info.attackMoveStatusButtonText = Label(info.attackMoveStatusButton);
			info.cameraStatusButtonText = Label(info.cameraStatusButton);
			info.missionTargetButtonVR = Btn("MissionTargetButton", info.transform, info.clickMissionTargetButton, "Mission", 0, -140);
			// Each help label's object name is the text before its colon plus "Help", so "Trigger:
			// select" becomes "TriggerHelp".
			foreach (string label in new[] { "Trigger: select", "Menu: all combat units", "Grip: home", "Touchpad: move" })
				Txt(label.Substring(0, label.IndexOf(':')) + "Help", info.handle.transform, label).gameObject.SetActive(false);   // until the help button shows them
			// The tower icons sit in two rows of three. Team 1's are at x -100, -70 and -40, and
			// team 2's at x 40, 70 and 100, all at y 30.
			for (int i = 0; i < 3; i++)
			{
				info.player1IconList.Add(Ui<Image>("Team1Tower" + (i + 1), info.transform, -100 + 30 * i, 30));
				info.player2IconList.Add(Ui<Image>("Team2Tower" + (i + 1), info.transform, 40 + 30 * i, 30));
			}
		}
		Fill(info);
	}

	// An end-of-game panel: Victory, Defeated or Draw and why, the record, and the way on.
	static void EndPanel(string name, Transform parent, MainMenuPanel menu)
	{
		// The end panel's contents come from Fill. The two buttons added after it reuse the pause
		// menu's main menu and restart actions.
		EndGamePanel end = Ui<EndGamePanel>(name, parent, 0, 100);
		Fill(end);
		Btn(name + "MainMenu", end.transform, menu.toMainMenu, "Main Menu", -100, -200);
		Btn(name + "Restart", end.transform, menu.restart, "Restart", 100, -200);
	}

	// The computer's plans for each faction: what it trains on land and at sea, and the talents it picks.
	static void AIPlans(AIPlanSetting setting)
	{
		// Index f in train and navy is the unit list for faction f, and AIPlan f+1 receives them.
		int[][] train = { new[] { 91, 92, 13, 22, 24, 25, 35, 72 }, new[] { 93, 94, 11, 30, 31, 36, 17, 71, 61 }, new[] { 95, 14, 15, 16, 32, 33, 63, 64, 74 } };
		int[][] navy = { new[] { 85, 86 }, new[] { 80, 81 }, new[] { 80, 89 } };
		AIPlan[] plans = new AIPlan[3];
		for (int f = 0; f < 3; f++)
		{
			AIPlan plan = plans[f] = Go<AIPlan>("AIPlan" + (f + 1), setting.transform);
			plan.trainPlan = train[f];
			plan.navyTrainPlan = navy[f];
			// The talents for faction f are the six ids from f*6+1 up. For example, f = 1 gives 7
			// to 12, and the second plan takes the same ids in reverse, 12 down to 7. ToArray
			// makes a new array, so talentPlan1 keeps its order.
			plan.talentPlan1 = Enumerable.Range(f * 6 + 1, 6).ToArray();
			plan.talentPlan2 = plan.talentPlan1.Reverse().ToArray();
		}
		// The test plans and the plan lists follow the same faction order, 0 to 2. Each VR list is
		// the same array object as its normal list.
		setting.ga_test = plans[0];
		setting.sa_test = plans[1];
		setting.nl_test = plans[2];
		setting.ga_plans = setting.ga_plans_vr = new[] { plans[0] };
		setting.sa_plans = setting.sa_plans_vr = new[] { plans[1] };
		setting.nl_plans = setting.nl_plans_vr = new[] { plans[2] };
	}

	// One player's base: its info object, camera points, resource points and the places the computer builds on.
	static BaseSet Base(Transform root, int num, Tower[] towers, MercenaryCamp[] camps)
	{
		// Even base numbers are the top side (team "2"), and odd numbers are the bottom side (team
		// "1"). Base 1 sits at (0, -300), base 2 at (0, 300), base 3 at (-150, -300) and base 4 at
		// (150, 300).
		bool top = num % 2 == 0;
		Vector3 pos = new Vector3(num <= 2 ? 0 : top ? 150 : -150, 0, top ? 300 : -300);
		HomeBaseInfo info = Go<HomeBaseInfo>("MainBase" + num + "Info", root, pos);
		info.playerId = num.ToString();
		info.teamId = top ? "2" : "1";
		info.isTopBase = top;
		// The near and far towers mirror by side. A top base is nearest tower index 2 at x 200,
		// and a bottom base is nearest index 0 at x -200.
		info.nearTower = towers[top ? 2 : 0].transform;
		info.middleTower = towers[1].transform;
		info.farTower = towers[top ? 0 : 2].transform;
		info.campSmall = camps;
		info.campMedium = info.campLarge = new MercenaryCamp[0];
		BaseSet b = Go<BaseSet>("MainBase" + num, info.transform);
		// Top bases are turned 180 degrees, so every local point below faces the enemy. For base 2
		// at z 300, DefencePointFront's local z of 60 ends up at world z 240.
		b.transform.rotation = Quaternion.Euler(0, top ? 180 : 0, 0);
		Transform t = b.transform;
		// Every named point is an empty child of the BaseSet, so it takes on the base's position
		// and rotation.
		System.Func<string, Vector3, Transform> point = (name, local) => Go(name, t, local).transform;
		point("DefencePointFront", new Vector3(0, 0, 60));
		point("DefencePointLeft", new Vector3(-50, 0, 30));
		point("DefencePointRight", new Vector3(50, 0, 30));
		b.cameraStartPoint = point("CameraStartPoint", new Vector3(0, Config.DEFAULT_CAMERA_HEIGHT, -40));
		b.cameraTargetPoint = point("CameraTargetPoint", new Vector3(0, 0, 10));
		b.aiRelayPoint1 = point("AIRelayPoint", new Vector3(0, 0, 80));
		b.aiNavyRelayPoint1 = point("AINavyRelayPoint", new Vector3(-80, 0, 80));
		b.airSupportSummonPoint = point("AirSupportSummonPoint", new Vector3(15, 0, 25));
		// The headquarters point at the base's centre is made a harbour resource point. The point
		// at (-40, 0, 20) is made an ordinary one and gets a container system.
		b.harborPoint = Resource(point("HeadquarterPoint", Vector3.zero), true);
		b.resourcePoint = Resource(point("ResourcePoint", new Vector3(-40, 0, 20)), false);
		string[] sets = { "", "_2", "_3" };
		// The three suffixed sets are separately named objects placed at identical local
		// positions.
		foreach (string s in sets)
		{
			// within Config.BUILD_RANGE of the command centre, 20 m apart, clear of it and of the resource point
			Set(b, "aiBarracks" + s, Places(t, "Barracks" + s, 4, -60, -20), "aiFactory" + s, Places(t, "Factory" + s, 4, 40, -20),
				"aiAirField" + s, Places(t, "AirField" + s, 2, 0, -60), "aiGuardTowerLight" + s, Places(t, "GuardTowerLight" + s, 4, -20, 40),
				"aiGuardTowerHeavy" + s, Places(t, "GuardTowerHeavy" + s, 4, 20, 20), "aiT2" + s, point("T2" + s, new Vector3(-20, 0, -40)), "aiT3" + s, point("T3" + s, new Vector3(20, 0, -40)));
		}
		return b;
	}

	// A platform a building (type 1) or a flag fire base (type 2) is placed on.
	static BuildingPlatform Platform(Transform root, string name, Vector3 pos, int type)
	{
		// The platform is tagged "BuildingPlatform" and given layer 20. Its Body child holds a
		// MeshRenderer part, and it gets two materials.
		BuildingPlatform p = Go<BuildingPlatform>(name, root, pos, "BuildingPlatform", 20);
		p.type = type;
		p.body = Go("Body", p.transform).transform;
		Go<MeshRenderer>("Part", p.body);
		p.normal = Arts<Material>(2);
		// A trigger sphere of radius 6 marks the area around the platform.
		SphereCollider area = Add<SphereCollider>(p.gameObject);
		area.radius = 6;
		area.isTrigger = true;
		return p;
	}

	// A mercenary camp: guards that hold it, the capture bar and revive timer over it, the armour it gives.
	static MercenaryCamp Camp(Transform root, string name, Vector3 pos, UnitPrefabManager prefabs)
	{
		// The camp's UI floats 12 units above it, with its own canvas, capture bar and timer.
		MercenaryCamp camp = Go<MercenaryCamp>(name, root, pos, "Camp");
		Transform t = camp.transform;
		camp.ui = Go("UI", t, new Vector3(0, 12, 0)).transform;
		camp.canvas = Add<Canvas>(camp.ui.gameObject);
		camp.bar = Go<Slider>("Bar", camp.ui);
		camp.timeTextBoard = Go<Text>("TimeBoard", camp.ui);
		Add<TimeWriter>(camp.timeTextBoard.gameObject);
		camp.guardUnitList = new[] { prefabs.ac3mev01, prefabs.ac3mev01, prefabs.ac3sai01 };
		// One guard point is made for each guard in the list, at x -10, 0 and 10, 10 units in
		// front.
		camp.guardPoint = camp.guardUnitList.Select((u, i) => Go("GuardPoint" + (i + 1), t, new Vector3(-10 + 10 * i, 0, 10)).transform).ToArray();
		// spawnUnitList and spawnUnitList2 are the same array object, and so are the two summon
		// arrays and the two target arrays. Each summon point at z -10 pairs with a target point
		// at z -30 with the same x, -6 or 6.
		camp.spawnUnitList = camp.spawnUnitList2 = new[] { prefabs.ac3mev02, prefabs.ac3mev02 };
		camp.summonPoint = camp.summonPoint2 = camp.spawnUnitList.Select((u, i) => Go("SummonPoint" + (i + 1), t, new Vector3(-6 + 12 * i, 0, -10)).transform).ToArray();
		camp.targetPoint = camp.targetPoint2 = camp.summonPoint.Select((p, i) => Go("TargetPoint" + (i + 1), t, new Vector3(-6 + 12 * i, 0, -30)).transform).ToArray();
		camp.campTower = prefabs.building302;
		// The guard tower point is made as a child but not stored on the camp.
		Go("GuardTowerPoint", t, new Vector3(0, 0, 20));
		Add<AudioSource>(camp.gameObject);
		return camp;
	}

	static Transform[] Places(Transform parent, string name, int n, float x, float z)
	{
		// Places are laid out in two columns 20 apart, starting a new row every two places. With n
		// = 4 and a corner at (-60, -20), they land at (-60, -20), (-40, -20), (-60, 0) and (-40,
		// 0).
		return Enumerable.Range(0, n).Select(i => Go(name + (i + 1), parent, new Vector3(x + (i % 2) * 20, 0, z + (i / 2) * 20)).transform).ToArray();
	}

	static ResourcePoint Resource(Transform at, bool harbor)
	{
		// The point is tagged "ResourcePoint" and put on layer 19, with a trigger sphere of radius
		// 8 around it.
		at.tag = "ResourcePoint";
		at.gameObject.layer = 19;
		SphereCollider area = Add<SphereCollider>(at.gameObject);
		area.radius = 8;
		area.isTrigger = true;
		ResourcePoint p = Add<ResourcePoint>(at.gameObject);
		p.isHarbor = harbor;
		p.toolip = Go("Tooltip", at).transform;
		p.totalPart = Go("Preview", at).transform;
		// A harbour point returns here, so it has a tooltip and a preview but no container system.
		if (harbor)
			return p;
		// the containers a refinery built here has its crane carry in, one each cycle
		ContainerSystem containers = Add<ContainerSystem>(at.gameObject);
		// The crane, hand and grasp are nested in that order, and each has its own AudioSource,
		// which is read back into the matching audio field.
		containers.crane = Go<AudioSource>("Crane", at, new Vector3(0, 8, 0)).transform;
		containers.craneHand = Go<AudioSource>("CraneHand", containers.crane).transform;
		containers.craneGrasp = Go<AudioSource>("CraneGrasp", containers.craneHand).transform;
		containers.craneAudio = containers.crane.GetComponent<AudioSource>();
		containers.craneHandAudio = containers.craneHand.GetComponent<AudioSource>();
		containers.craneGraspAudio = containers.craneGrasp.GetComponent<AudioSource>();
		// Eight containers sit in two rows of four, 3 apart. Container 6 (i = 5) lands at x -6+3*1
		// = -3 and z 6+3*1 = 9.
		containers.containerList = Enumerable.Range(0, 8).Select(i => Go<MeshRenderer>("Container" + (i + 1), at, new Vector3(-6 + 3 * (i % 4), 0, 6 + 3 * (i / 4))).transform).ToList();
		containers.containerMaterials = Arts<Material>(3);
		containers.targetPoint = Go("ContainerTarget", at, new Vector3(0, 0, -6)).transform;
		// The step times are nine entries of 0.5.
		containers.stepTime = Enumerable.Repeat(0.5f, 9).ToArray();
		return p;
	}

	static MovieTask Movie(Transform parent, string name, Vector3 pos, bool menu)
	{
		MovieTask m = Go<MovieTask>(name, parent, pos);
		m.targetNode = Go("targetNode", m.transform, Vector3.zero).transform;
		m.cameraNode = Go("cameraNode", m.targetNode, new Vector3(20, 12, -25)).transform;   // turning the target node takes the camera round it
		m.isMenuMovie = menu;
		m.isLooping = menu;
		// Menu movies loop and run for 600. Win, lose and test movies play once for
		// Config.END_GAME_MOVIE_TIME.
		m.movieTime = menu ? 600 : Config.END_GAME_MOVIE_TIME;
		m.angleSpeed = 0.2f;
		return m;
	}

	// The unit detail panel: name, type, armour and weapon texts, the ability, queue and order buttons, the unit icons.
	static void DetailPanel(UnitDetail d, mainCamera mc)
	{
		Transform t = d.transform;
		// Ability buttons pass 1 to 9 to clickAbilityButton and sit from x -200 to 200 in steps of
		// 50.
		d.upperButton = Enumerable.Range(0, 9).Select(i => Btn("AbilityButton" + (i + 1), t, () => d.clickAbilityButton(i + 1), "", -200 + 50 * i, 60)).ToList();
		foreach (Button b in d.upperButton)
		{
			Add<HighlightedAbilityButton>(b.gameObject);
			Ui<Slider>("Slider", b.transform);
			Txt("Number", b.transform);
		}
		// The slider and number lists are found through the child names "Slider" and "Number" made
		// in the loop above, so those names have to stay in step.
		d.sliderList = d.upperButton.Select(b => b.transform.Find("Slider").GetComponent<Slider>()).ToList();
		d.numberTextList = d.upperButton.Select(b => b.transform.Find("Number").GetComponent<Text>()).ToList();
		d.queuePanel = Ui("QueuePanel", t, 0, 110).transform;
		d.trainProgressBar = Bar("trainProgressBar", d.queuePanel, 0, 30);
		// The queue buttons pass 1 to 5 and start unlocked. Each has an Image used as its
		// background and a "Fill" image child.
		d.queueButton = Enumerable.Range(0, 5).Select(i => Btn("QueueButton" + (i + 1), d.queuePanel, () => d.QueueButtonClicked(i + 1), "", -100 + 50 * i, 0)).ToList();
		d.queueButtonAnimator = d.queueButton.Select(b => b.GetComponent<Animator>()).ToList();
		d.queueButtonLocked = d.queueButton.Select(b => false).ToList();
		d.backGround = d.queueButton.Select(b => b.GetComponent<Image>()).ToList();
		d.fill = d.queueButton.Select(b => Ui<Image>("Fill", b.transform)).ToList();
		string[] globals = { "AttackMoveButton", "ReverseButton", "SelectCombatUnitsButton", "GetInButton", "GetOutButton", "StopMoveButton" };
		// The six global buttons pass 1 to 6 to ClickGlobalButton and sit from x 300 to 550.
		// Cancel is appended as g[6] at x 600, so the indices used below are reverse 1, get in 3,
		// get out 4 and cancel 6.
		Button[] g = globals.Select((n, i) => Btn(n, t, () => d.ClickGlobalButton(i + 1), "", 300 + 50 * i, 60)).Append(Btn("CancelButton", t, d.ClickCancelBuildButton, "", 600, 60)).ToArray();
		foreach (Button b in g)
			Add<HighlightedAbilityButton>(b.gameObject);
		d.reverseButton = g[1];
		d.getInButton = g[3];
		d.getOutButton = g[4];
		d.cancelButton = g[6];
		d.reverseButtonAnimator = g[1].animator;
		d.getInButtonAnimator = g[3].animator;
		d.getOutButtonAnimator = g[4].animator;
		d.cancelButtonAnimator = g[6].animator;
		d.cancelButtonHighlightedAbilityButton = g[6].GetComponent<HighlightedAbilityButton>();
		d.singleUnitFrame = Ui("SingleUnitFrame", t, -600, 0).transform;
		d.multiUnitFrame = Ui("MultiUnitFrame", t, -600, 0).transform;
		d.icon = Btn("UnitIcon", d.singleUnitFrame, d.ClickSingleUnitIcon).GetComponent<Image>();
		foreach (string n in new[] { "armorTypeTitle", "unitName", "unitTypeName", "unitType", "armorType", "weapon1DamageTitle", "weapon1TypeTitle", "weapon1TargetTitle",
			"weapon1Name", "weapon1Damage", "weapon1Type", "weapon1Target", "weapon2DamageTitle", "weapon2TypeTitle", "weapon2TargetTitle", "weapon2Name", "weapon2Damage", "weapon2Type", "weapon2Target" })
			Set(d, n, Txt(n, d.singleUnitFrame, "", 150, 0));
		d.singleIconHPBar = Bar("singleIconHPBar", d.singleUnitFrame, 0, -40);
		d.singleIconHPBar.showText = true;   // the selected unit's HP written on its bar
		for (int i = 0; i < 12; i++)
		{
			// The copy is needed because a for loop's variable is shared across iterations.
			// Without it every icon's lambda would see the loop's final value, 12.
			int index = i;
			// The icons form two rows of six. Icon 8 (i = 7) lands at x -150+50*1 = -100 and y
			// 20-50 = -30.
			Button b = Btn("UnitIcon" + (i + 1), d.multiUnitFrame, () => d.ClickMultiUnitsIcon(index), "", -150 + 50 * (i % 6), 20 - 50 * (i / 6));
			d.iconButtonList.Add(b);
			d.iconList.Add(b.GetComponent<Image>());
			d.iconNum.Add(Txt("Num", b.transform));
			Bar("HPBar", b.transform);
			Bar("ExpBar", b.transform);
			Ui<Image>("unitLevel", b.transform);
		}
		Fill(d);
	}

	// The start page's menus, on their own canvas (the game UI hides during the menu movie): options, skirmish
	// 1v1 and 2v2 set-up, challenge maps; and the showcase (F1-F4 pick a unit's captions, Space puts the menus
	// away, turns the camera round the menu movie's unit and types the captions out, Space again brings the menus back).
	static void StartMenus(Transform root, MovieTool movieTool, Camera camera)
	{
		// The start menus have their own canvas and AdvancedUI, so they can be hidden separately
		// from Canvas_Normal.
		Transform canvas = Ui("Canvas_StartPage", root, 960, 540, 1920, 1080).transform;
		Add<Canvas>(canvas.gameObject);
		AdvancedUI ui = Ui<AdvancedUI>("AdvancedUI", canvas);
		Transform t = ui.transform;
		Ui("MainMenuPagePanel", t);
		// the 1v1, 2v2 and challenge set-up pages, off the screen until a map of theirs is picked
		Transform[] pages = { Ui("Skirmish1V1Page", t).transform, Ui("Skirmish2V2Page", t).transform, Ui("ChallengePage", t).transform };
		// open(k) brings page k to its parent's origin and sends every other page to
		// Config.HIDE_POS. open(-1) hides all three.
		System.Action<int> open = page => { for (int i = 0; i < pages.Length; i++) pages[i].localPosition = i == page ? Vector3.zero : Config.HIDE_POS; };
		open(-1);
		string[] factions = { "Random", "Gaia", "Steel Alliance", "Legion" }, factionsCN = { Language.CN_HOST_FACTION0, Language.CN_HOST_FACTION1, Language.CN_HOST_FACTION2, "军团" };
		string[] difficulty = { Config.CLOSE_SLOT_STRING, Config.DIFFICULTY_0_NAME, Config.DIFFICULTY_1_NAME, Config.DIFFICULTY_2_NAME, Config.DIFFICULTY_3_NAME };
		string[] difficultyCN = { Language.CN_HOST_DIFFICULTY_OPEN, Language.CN_HOST_DIFFICULTY_EASY, Language.CN_HOST_DIFFICULTY_NORMAL, Language.CN_HOST_DIFFICULTY_HARD, Language.CN_HOST_DIFFICULTY_BRUTAL };
		string[] colors = { "Blue", "Red", "Green", "Yellow", "Purple", "Orange" };
		// A selector with no second list uses its English items for the Chinese list too, which is
		// how the colour selectors are made. Its Previous and Next buttons sit 100 to either side.
		System.Func<Transform, string, string[], string[], int, HorizontalSelector> selector = (parent, name, items, itemsCN, index) =>
		{
			HorizontalSelector s = Ui<HorizontalSelector>(name, parent);
			s.itemList = items.ToList();
			s.itemListCN = (itemsCN ?? items).ToList();
			s.index = index;
			s.label = Txt(name + "Value", s.transform);
			Btn(name + "Previous", s.transform, s.PreviousClick, "", -100, 0);
			Btn(name + "Next", s.transform, s.ForwardClick, "", 100, 0);
			return s;
		};
		ui.languageSelector = selector(t, "LanguageSelector", new[] { "English", "Chinese" }, new[] { "English", "中文" }, 0);
		foreach (string p in new[] { "1V1", "" })
		{
			// The "1V1" pass builds only player 2's selectors on page 0. The "" pass builds
			// players 2 to 4 on page 1. Object names for page 1 carry "2V2", but the field names
			// handed to Set carry no suffix.
			Transform page = pages[p == "" ? 1 : 0];
			Set(ui, "player1FactionSelector" + p, selector(page, "Player1Faction" + (p == "" ? "2V2" : p), factions, factionsCN, 1));
			Set(ui, "player1ColorSelector" + p, selector(page, "Player1Color" + (p == "" ? "2V2" : p), colors, null, 0));
			for (int i = 2; i <= (p == "" ? 4 : 2); i++)
			{
				string n = "Player" + i;
				Set(ui, "player" + i + "DifficultySelector" + p, selector(page, n + "Difficulty" + (p == "" ? "2V2" : p), difficulty, difficultyCN, 2));
				// Player 1 and player 3 start on faction index 1, and players 2 and 4 on index 2.
				// Every computer player starts on difficulty index 2, and player i starts on
				// colour i-1.
				Set(ui, "player" + i + "FactionSelector" + p, selector(page, n + "Faction" + (p == "" ? "2V2" : p), factions, factionsCN, i == 3 ? 1 : 2));
				Set(ui, "player" + i + "ColorSelector" + p, selector(page, n + "Color" + (p == "" ? "2V2" : p), colors, null, i - 1));
			}
		}
		ui.scrollSpeedSlider = Ui<Slider>("ScrollSpeedSlider", t, 0, 100);
		ui.soundVolumeSlider = Ui<Slider>("SoundVolumeSlider", t, 0, 50);
		ui.musicVolumeSlider = Ui<Slider>("MusicVolumeSlider", t, 0, 0);
		Btn("OptionsButton", t, () => ui.clickMenuButton(1), "Option", -800, 0);
		Btn("CloseOptionsButton", t, () => ui.clickMenuButton(0), "Save", -800, -50);
		// Fourteen map ids are laid out five per row, from x -300 to 300 and y 300 downward. Map
		// 203 (i = 7), for example, lands at (-150, 260).
		int[] ids = { 101, 102, 103, 104, 105, 201, 202, 203, 204, 205, 301, 302, 303, 304 };
		ui.mapId = ids;
		ui.mapTitleText = ids.Select((id, i) =>
		{
			// The cast on the last branch gives the conditional expression a delegate type that
			// all three lambdas convert to. Ids below 200 open the 1v1 page, ids below 300 the 2v2
			// page, and the rest the challenge page.
			Button b = Btn("Map" + id, t, id < 200 ? () => ui.openSkirmish1V1Page(id) : id < 300 ? () => ui.openSkirmish2V2Page(id) : (UnityEngine.Events.UnityAction)(() => ui.openChallengePage(id)), "", -300 + 150 * (i % 5), 300 - 40 * (i / 5));
			// id / 100 - 1 turns 1xx, 2xx and 3xx into page indices 0, 1 and 2, so the matching
			// set-up page is moved into view.
			b.onClick.AddListener(() => open(id / 100 - 1));
			// Only challenge maps get a best record title and timer on their button.
			if (id > 300)
			{
				Txt("BestRecordTitle", b.transform);
				Add<TimeWriter>(Txt("BestRecordTimer", b.transform).gameObject);
			}
			return Txt("MapTitle" + id, b.transform);
		}).ToArray();
		ui.challengeMapId = new[] { 301, 302, 303, 304 };
		ui.challengeMapPreview1 = Arts<Sprite>(4);
		ui.challengeMapPreview2 = Arts<Sprite>(4);
		ui.challengeMapPreview3 = Arts<Sprite>(4);
		ui.skirmishMapTitle = new[] { Txt("SkirmishMapTitle1V1", pages[0]), Txt("SkirmishMapTitle2V2", pages[1]) };
		ui.StartButton1v1 = Label(Btn("Start1V1", pages[0], ui.clickStartGameButton1V1, "Start", 300, -300));
		ui.StartButton2v2 = Label(Btn("Start2V2", pages[1], ui.clickStartGameButton2V2, "Start", 300, -350));
		ui.StartButtonChallenge = Label(Btn("StartChallenge", pages[2], ui.clickStartGameButtonChallenge, "Start", 300, -400));
		string[][] pageTexts = { new[] { "MapTitle1v1", "BackButton1v1" }, new[] { "MapTitle2v2", "BackButton2v2" }, new[] { "MapTitleChallenge", "BackButtonChallenge", "bestRecordTitle" } };
		for (int p = 0; p < pages.Length; p++)
			foreach (string n in pageTexts[p])
				Set(ui, n, Txt(n, pages[p]));
		// The challenge page's best record timer has a Text added on the same object.
		ui.bestRecordTimer = Ui<TimeWriter>("BestRecordTimer", pages[2], 0, -200);
		Add<Text>(ui.bestRecordTimer.gameObject);
		Fill(ui);
		// The showcase is given the start page's canvas, the main camera, the land summon point
		// and the land menu movie's target node. Its four caption lines sit at x -600 and y -330,
		// -360, -390 and -420.
		UnitShowcase showcase = Go<UnitShowcase>("UnitShowcase", root);
		showcase.panel = t;
		showcase.cm = camera;
		showcase.createPoint = movieTool.landUnitSummonPoint;
		showcase.targetPoint = movieTool.menuMovies[1].targetNode;
		showcase.rotateSpeed = 0.2f;
		showcase.description = new[] { "", "", "", "" };
		showcase.text = Enumerable.Range(1, 4).Select(i => Txt("ShowcaseLine" + i, canvas, "", -600, -300 - 30 * i)).ToArray();
	}

	// The SteamVR rig the VR build plays with: head, two hands, their selection boxes and arrows.
	static void VrRig(mainCamera mc)
	{
		Transform t = mc.transform;
		// The head is tagged "MainCamera" and given its own Camera.
		mc.viveHead = Go<SteamVR_TrackedObject>("CameraHead", t, Vector3.zero, "MainCamera");
		mc.viveHead.transform.localRotation = Quaternion.Euler(40, 0, 0);   // the player looks down at the battlefield
		mc.viveCamera = Add<Camera>(mc.viveHead.gameObject);
		// The two controllers hang 0.3 to either side of the rig, half a unit below and 0.3 in
		// front, and are bound to tracked devices 1 and 2.
		mc.viveLeft = Go<SteamVR_TrackedObject>("ControllerLeft", t, new Vector3(-0.3f, -0.5f, 0.3f));
		mc.viveRight = Go<SteamVR_TrackedObject>("ControllerRight", t, new Vector3(0.3f, -0.5f, 0.3f));
		mc.viveLeft.index = SteamVR_TrackedObject.EIndex.Device1;
		mc.viveRight.index = SteamVR_TrackedObject.EIndex.Device2;
		mc.vrSelectionBox = Go<VRSelectionBox>("VRSelectionBox", t);
		mc.vrSelectionMirrorPoint = Go("VRSelectionMirrorPoint", t).transform;
		// the selection mirror: a wide plane (layer 31) before the player, crossed by the head's and the controller's rays
		mc.vrSelectionMirror = Go("VRSelectionMirror", mc.vrSelectionMirrorPoint, new Vector3(0, 0, 20), null, 31).transform;
		BoxCollider mirror = Add<BoxCollider>(mc.vrSelectionMirror.gameObject);
		// The mirror is a 400 by 400 trigger plate only 0.1 thick, placed 20 units in front of its
		// mirror point.
		mirror.size = new Vector3(400, 400, 0.1f);
		mirror.isTrigger = true;
		mc.vrSelectionBoxAdvanced = Go<VRSelectionBoxAdvanced>("VRSelectionBoxAdvanced", mc.vrSelectionMirror);
		// Each arrow comes from Prefabs.Arrow under the rig and is handed to Set with the same
		// name.
		foreach (string n in new[] { "vrMoveArrow", "vrAttackMoveArrow", "vrHoverArrow", "vrHoverAttackArrow", "vrHoverUpgradeArrow" })
			Set(mc, n, Prefabs.Arrow(n, t));
	}
}
