/*
 * Holds the game's tuning values as public static fields, read and written through the class name
 * without any Config instance, and grouped by the banner comments into camera, VR, production, AI,
 * building, vehicle, formation, audio, icon and other settings. None is readonly or const, so code
 * anywhere can change a value at runtime, and any code that reads the field afterwards sees the
 * new value. The initializers run once, in declaration order, before the class is first used. A
 * field derived from another therefore takes that field's value at that moment only.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
	//==============================
	//		Camera Control Setting
	//==============================
	public static string DEFAULT_MAP = "Railway";
	/// <summary>
	/// Appending this suffix to DEFAULT_MAP would give "Railway_VR"; the two are kept as separate
	/// strings, so changing one does not change the other.
	/// </summary>
	public static string VR_MAP_SUFFIX = "_VR";
	/// <summary>
	/// Camera height runs from 2 up to 57.5, and DEFAULT_CAMERA_HEIGHT and MAX_CAMERA_FIXED_HEIGHT
	/// both sit at the top of that range. They are separate fields, so raising MAX_CAMERA_HEIGHT
	/// alone leaves them at 57.5.
	/// </summary>
	public static float MIN_CAMERA_HEIGHT = 2.0f;
	public static float MAX_CAMERA_HEIGHT = 57.5f;	
	public static float MAX_CAMERA_FIXED_HEIGHT = 57.5f;
	public static float DEFAULT_CAMERA_HEIGHT = 57.5f;
	public static float MIN_CAMERA_ANGLE = 0;
	public static float MAX_CAMERA_ANGLE = 65;
	public static float FIXED_CAMERA_ANGLE = 50;
	/// <summary>
	/// CAMERA_MOVE_SPEED starts at the top of its 1.0 to 4.25 range, and CAMERA_ROTATE_SPEED (5)
	/// starts inside its 1 to 9 range; the bounds are plain numbers, so nothing here keeps a
	/// changed speed between them.
	/// </summary>
	public static float CAMERA_MOVE_SPEED = 4.25f;
	public static float CAMERA_MIN_MOVE_SPEED = 1.0f;
	public static float CAMERA_MAX_MOVE_SPEED = 4.25f;
	public static float CAMERA_ROTATE_SPEED = 5;
	public static float CAMERA_MIN_ROTATE_SPEED = 1;
	public static float CAMERA_MAX_ROTATE_SPEED = 9;
	public static float CAMERA_MAP_BOARDER = 100.0f;
	
	//==============================
	//		VR Camera Control Setting
	//==============================
	public static float VR_CAMERA_MOVE_SPEED = 5f;
	/// <summary>
	/// The non-VR field limits span 35 to 60, a narrower band than the VR limits of 30.5 to 111.76
	/// below.
	/// </summary>
	public static float MAX_CAMERA_FIELD = 60;
	public static float MIN_CAMERA_FIELD = 35;
	public static float FIXED_VR_CAMERA_HEIGHT_NEAR = 0.5f; //46 degree for human eyes
	public static float FIXED_VR_CAMERA_HEIGHT_MIDDLE = 17;
	public static float FIXED_VR_CAMERA_HEIGHT_FAR = 38; //57.23 degree
	/// <summary>
	/// By the formula beside it, 111.76 stands for an actual field of view of 167.64 degrees, since
	/// 167.64 × 120 / 180 = 111.76.
	/// </summary>
	public static float MAX_VR_CAMERA_FIELD = 111.76f;  //FOV(degree) = (120/180) x Actual FOV(degree)
	public static float MIN_VR_CAMERA_FIELD = 30.5f;
	public static float VR_CAMERA_CHANGE_TIME = 1.2f;
	public static float VR_HELP_TIME = 10;
	/// <summary>
	/// The far clip distances ascend 200, 250 and 300 from low through normal to high.
	/// </summary>
	public static float VR_CAMERA_FARCLIP_LOW = 200;
	public static float VR_CAMERA_FARCLIP_NORMAL = 250;
	public static float VR_CAMERA_FARCLIP_HIGH = 300;
	//==============================
	//		Camera Control Setting
	//==============================
	public static float DEFAULT_BASE_HEIGHT = 5;
	/// <summary>
	/// The minimap camera height of 200 sits well above MAX_CAMERA_HEIGHT of 57.5.
	/// </summary>
	public static float MINI_MAP_CAMERA_HEIGHT = 200;
	//==============================
	//		Radar Scale Setting
	//==============================
	public static float RADAR_UNIT_SCALE_FACTOR = 0.25f;
	public static float RADAR_BUILDING_SCALE_FACTOR = 0.5f;
	//==============================
	//		Camera Control Setting
	//==============================
	public static Vector3 MAX_VIEW_POINT_OFFSET = new Vector3(-75,0,-135);
	public static Vector3 MIN_VIEW_POINT_OFFSET = new Vector3(75,0,0);
	//==============================
	//		Production Setting
	//==============================
	public static int PLAYER_COLOR_MAX_NUM = 6;
	public static float PLANE_HEIGHT = 30;
	public static float HELI_FLIGHT = 25;
	public static int PLAYER_START_RESOURCE = 6000;
	//==============================
	//		ARTIFICIAL INTELLIGENCE Setting
	//==============================
	public static float EASY_AI_RESOURCE_RATE = 0.5f;
	public static float NORMAL_AI_RESOURCE_RATE = 1.0f;
	public static float HARD_AI_RESOURCE_RATE = 1.3f;
	public static float BRUTAL_AI_RESOURCE_RATE = 1.6f;
	//==============================
	//		Hacker Setting
	//==============================

	public static int TOWER_RESOURCE_AMOUNT = 40;
	/// <summary>
	/// For the tower, scan range is half of sight range (50 against 100); the camp settings below
	/// pair 100 with 150.
	/// </summary>
	public static float TOWER_SCAN_RANGE = 50.0f;
	public static float TOWER_SIGHT_RANGE = 100.0f;
	public static int HOME_RESOURCE_AMOUNT = 100;
	public static float TOWER_REPAIR_TIME = 2.5f;
	//==============================
	//		VR Facility Config
	//==============================
	public static int MAX_POP = 200;
	/// <summary>
	/// MAX_POP_VR is half of MAX_POP, 100 against 200.
	/// </summary>
	public static int MAX_POP_VR = 100;
	/// <summary>
	/// These products are computed once at initialization: VR_GAME_TIME_SHORT is 720 and
	/// VR_GAME_TIME_LONG is 1440, exactly double. Below, RESOURCE_POINT_TIME and LEGION_MAX_TIME
	/// are both 900 and SECOND_FACTORY_TIME is 180.
	/// </summary>
	public static float VR_GAME_TIME_SHORT = 12 * 60;
	public static float VR_GAME_TIME_LONG = 24 * 60;
	public static float VR_RESOURCE_FACTOR = 0.5f;
	public static float VR_EXP_FACTOR = 2.0f;
	public static float VR_UNIT_EXP_FACTOR = 2.0f;
	public static float RESOURCE_POINT_TIME = 15*60;
	public static float SECOND_FACTORY_TIME = 3*60;
	public static float LEGION_MAX_TIME = 15*60;
	public static float LEGION_REDUCE_TIME = 30;
	public static float LEGION_REDUCE_TIME_FOR_UNIT = 5;
	/// <summary>
	/// 0.05 is five percent, so read as a rate it turns 2000 into 100.
	/// </summary>
	public static float LEGION_REFUND_RATE = 0.05f;
	//==============================
	//		UI Setting
	//==============================
	public static float SMALL_UI_SCALE = 0.67f;
	public static float NORMAL_UI_SCALE = 1.0f;
	public static float LARGE_UI_SCALE = 1.67f;
	public static float SMALL_UI_WIDTH = 1024;
	public static float NORMAL_UI_WIDTH = 1920;

	public static float ATTACKTED_TIME = 2.0f;
	public static float VEHICLE_SLOW_TIME = 1.0f;
	public static float VEHICLE_SLOW_RATE = 0.33f;
	//==============================
	//		TIME SETTING
	//==============================
	public static float TRANSLATE_TIME = 12.0f;
	/// <summary>
	/// STANDARD_DAY_TIME evaluates to 270 and STANDARD_NIGHT_TIME to 120, so one day plus one night
	/// totals 390.
	/// </summary>
	public static float STANDARD_DAY_TIME = 4.5f *60;
	public static float STANDARD_NIGHT_TIME = 2.0f *60;
	//==============================
	//		Building Setting
	//=============================		
	public static float BUILDING_NODE_GROUND_RANGE = 3.0f;
	public static float BUILDING_PREVIEW_CLICK_TIME = 0.25f;
	/// <summary>
	/// The mine IDs for SA, GA and NL step by 10 (201, 211, 221), as do the shipyard IDs (202, 212,
	/// 222), and each shipyard ID is its mine ID plus one. T2_BUILDING under Game Setting also
	/// holds 201, but as a separate field, so changing one leaves the other as it was.
	/// </summary>
	public static int SA_MINE_BUILDING_ID = 201;
	public static int GA_MINE_BUILDING_ID = 211;
	public static int NL_MINE_BUILDING_ID = 221;
	public static int SA_SHIPYARD_ID = 202;
	public static int GA_SHIPYARD_ID = 212;
	public static int NL_SHIPYARD_ID = 222;
	
	public static float BUILD_RANGE = 70;
	public static float SPACE_SHUTTLE_PREPARE_TIME = 1;
	//==============================
	//		SA CAMP Setting
	//=============================		
	public static float CAMP_SCAN_RANGE = 100.0f;
	public static float CAMP_SIGHT_RANGE = 150.0f;
	public static float CAMP_REVIVE_TIME = 0.0f;
	//==============================
	//		Vehicle Setting
	//=============================	
	public static float	MIN_MOVING_SPEED = 0.02f;
	/// <summary>
	/// MIN_BRAKE_SPEED shares the value 0.02 with MIN_MOVING_SPEED, but the two are independent
	/// fields.
	/// </summary>
	public static float	MIN_BRAKE_SPEED = 0.02f;
	public static float MIN_STATIC_STEER = 1.2f;
	public static float BRAKE_SPEED = 12.0f;
	public static float SLOW_MOVING_SPEED = 4.0f;
	public static float FAST_MOVING_SPEED = 10.0f;
	
	public static float MIN_TURN_ANGLE = 45.0f;
	public static float MAX_STEER_ANGLE = 60.0f;
	public static float TOP_TOKEN_SPEED = 60.0f/*m/s*/;
	public static float MAX_TOKEN_DISTANCE = 6.0f;
	
	//=========================
	//Vehicle Speed Setting
	//=========================
	public static float VEHICLE_SPEED_FACTOR = 1.0f;
	public static float HUGE_VEHICE_SPEED = 15.0f*VEHICLE_SPEED_FACTOR;
	public static float TANK_SPEED = 20.0f*VEHICLE_SPEED_FACTOR;
	public static float TRACKED_APC_SPEED = 20.0f*VEHICLE_SPEED_FACTOR;
	public static float WHEELED_APC_SPEED = 25.0f*VEHICLE_SPEED_FACTOR;
	public static float HELICOPTER_SPEED = 20.0f*VEHICLE_SPEED_FACTOR;
	public static float SCOUT_SPEED = 45.0f*VEHICLE_SPEED_FACTOR;

	//==============================
	//		Infantry Setting
	//=============================	
	public static float MIN_DISTANCE_FROM_PATHPOINT_INFANTRY = 1.0f;
	public static float MIN_DISTANCE_FROM_PATHPOINT = 2.5f;
	public static float MIN_DISTANCE_FROM_TERMINAL = 2.5f;
	public static float MIN_DISTANCE_FROM_HELI_TERMINAL = 2f;
	public static float MIN_DISTANCE_FROM_TEAM_TERMINAL = 2f;

	public static int HUGE_BOMBER_ID = 70;
	//==============================
	//		Train Setting
	//=============================
	public static float NAVY_UNIT_TRAIN_RATE = 0f;
	public static float INFANTRY_SEARCH_NEUTRAL_BUILDING_RANGE = 1000f;
		//==============================
	//		AI Setting
	//=============================
	public static float OBSTACLE_DISTANCE = 5.0f;
	public static float OBSTACLE_STOP_DISTANCE = 1.0f;
	public static float ATTACK_STOP_RANGE = 0.0f;
	public static float MOVE_CHECK_ANGLE = 3.0f;
	//==============================
	//		General Unit Formation Setting
	//=============================
	public static int FORMATION_ROWNUM = 6;
	public static float FORMATION_ROW_DISTANCE = 3.2f;
	public static float FORMATION_COLUMN_DISTANCE = 3.2f;
	//==============================
	//		INFANTRY FORMATION Setting
	//=============================
	public static float INFANTRY_FORMATION_ROW_DISTANCE = 1.0f;
	public static float INFANTRY_FORMATION_COLUMN_DISTANCE = 1.0f;
	//==============================
	//		Ship Unit Formation Setting
	//=============================
	public static int SHIP_FORMATION_ROWNUM = 6;
	public static float SHIP_FORMATION_ROW_DISTANCE = 5.0f;
	public static float SHIP_FORMATION_COLUMN_DISTANCE = 5.0f;
	//==============================
	//		Unit Detect Object Setting
	//=============================	
	public static float DETECT_OBJECT_SIZE = 5.0f;
	//==============================
	//		Unit Move Setting
	//=============================	
	public static float REFRESH_DISTANCE = 3.0f;
	public static float MIN_FOLLOW_RANGE = 5.0f;
	//==============================
	//		Helicopter State Setting (the numbers the other commanders use)
	//=============================	
	public static int HELI_STATUS_IDLE = 0;
	public static int HELI_STATUS_MOVE = 1;
	public static int HELI_STATUS_FOLLOW = 2;
	public static int HELI_STATUS_ATTACK = 3;
	public static int HELI_STATUS_HARVEST = 4;
	public static int HELI_STATUS_BUILD = 5;
	public static int HELI_STATUS_SENTRY = 6;
	public static int HELI_STANCE_DEFENSIVE = 2;
	public static int HELI_ATTACKTARGET_NONE = 0;
	public static int HELI_ATTACKTARGET_GROUND = 1;
	public static int HELI_ATTACKTARGET_HELI = 2;
	public static int MAIN_WEAPON_TYPE_MINIGUN = 1;
	//==============================
	//		Movie
	//=============================	
	public static float END_GAME_MOVIE_TIME = 10f;
	//==============================
	//		Key
	//=============================	
	public static KeyCode ATTACK_MOVE_KEY = KeyCode.F;
	public static KeyCode STOP_MOVE_KEY = KeyCode.R;
	public static KeyCode REVERSE_MOVE_KEY = KeyCode.C;
	public static KeyCode GARRISON_KEY = KeyCode.G;
	public static KeyCode GETIN_KEY = KeyCode.Z;
	public static KeyCode GETOUT_KEY = KeyCode.X;
	//==============================
	//		Game Setting
	//==============================
	public static float TERRAIN_WIDTH = 2000f;
	/// <summary>
	/// Collider names are plain strings, and a comparison with == must match them exactly,
	/// including case: "level" and "water" are lowercase while the others are capitalized.
	/// </summary>
	public static string UNIT_COLLIDER_NAME = "NFUnit";
	public static string DAMAGE_COLLIDER_NAME = "Damage";
	public static string BEACON_COLLIDER_NAME = "Beacon";
	public static string TERRAIN_COLLIDER_NAME = "level";
	public static string WATER_COLLIDER_NAME = "water";
	public static int T2_BUILDING = 201;
	public static int T3_BUILDING = 205;
	public static int TATIC_FRAME_COUNT = 300;
	public static int AI_BUILD_FRAME_COUNT = 30;
	public static float AI_DETECT_ENEMY_RANGE = 50.0f;
	public static float AI_DEFEND_TIME = 60.0f;
	/// <summary>
	/// AI_T2_BUILDING_TIME evaluates to 180 and AI_T3_BUILDING_TIME to 300.
	/// </summary>
	public static float AI_T2_BUILDING_TIME = 3*60;
	public static float AI_T3_BUILDING_TIME = 5*60;
	public static float DOUBLE_RETURN_GROUP_TIME = 1.0f;
	public static float DOUBLE_SELECT_SAME_UNIT_TIME = 1.0f;
	public static int MAX_TRAIN_QUEUE_COUNT = 5;
	public static float SELECT_SAME_UNIT_RANGE = 200.0f;
	
	//==============================
	//		Game Time Setting
	//==============================	
	public static float WARNING_TIME = 7.0f;
	public static float START_DELAY_TIME = 2.0f;
	public static float LOAD_DELAY_TIME = 2.0f;
	public static float EXPLOSION_PART_STAY_TIME = 10.0f;
	//==============================
	//		Prefab Path Setting
	//==============================	
	public static string PREFAB_PATH_UNIT = "Prefab/Units/";
	public static string PREFAB_PATH_BUILDING = "Prefab/Buildings/";
	public static string PREFAB_PATH_DESTUCTIVE_DOODAD = "Prefab/Doodads/Destructable/";
	public static string PREFAB_PATH_EXPLOSIVE_DOODAD = "Prefab/Doodads/Explosive/";
	public static string PREFAB_PATH_EFFECT = "Prefab/Effects/";
	public static string PREFAB_PATH_ICON_UNIT = "Icons/Units/";
	public static string PREFAB_PATH_ICON_TALENT = "Icons/Units/";
	//==============================
	//		Radar System
	//==============================	
	public static float ENEMY_REVEAL_TIME = 1.1f;
	//==============================
	//		Credit Page
	//==============================
	public static string GAME_NAME = "Armor Clash";
	public static string GAME_AUTHOR = "Example Studio";
	//==============================
	//		MP Setting
	//==============================
	public static int MAX_PLAYER_NUM = 2;
	//==============================
	//		Unit Sound Effect
	//==============================
	//UnitAudio
	public static float UNIT_AUDIO_VOLUME = 1.0f;
	/// <summary>
	/// In every audio group the minimum range is below the maximum and spread is 360. JET and AEGIS
	/// have the narrowest ranges (10 to 30 and 15 to 20), and AEGIS the lowest volume, 0.02.
	/// </summary>
	public static float UNIT_AUDIO_RANGE_MIN = 5f;
	public static float UNIT_AUDIO_RANGE_MAX = 300f;
	public static float UNIT_AUDIO_SPREAD = 360f;

	//HELIAudio
	public static float HELI_AUDIO_VOLUME = 0.8f;
	public static float HELI_AUDIO_RANGE_MIN = 5f;
	public static float HELI_AUDIO_RANGE_MAX = 50f;
	public static float HELI_AUDIO_SPREAD = 360f;
	
	//PlaneAudio
	public static float PLANE_AUDIO_VOLUME = 1.0f;
	public static float PLANE_AUDIO_RANGE_MIN = 20f;
	public static float PLANE_AUDIO_RANGE_MAX = 200f;
	public static float PLANE_AUDIO_SPREAD = 360f;
	
	//JetAudio
	public static float JET_AUDIO_VOLUME = 0.3f;
	public static float JET_AUDIO_RANGE_MIN = 10f;
	public static float JET_AUDIO_RANGE_MAX = 30f;
	public static float JET_AUDIO_SPREAD = 360f;

	

	//WeaponAudio
	public static float MACHINEGUN_AUDIO_VOLUME = 0.3f;
	/// <summary>
	/// MACHINEGUN alone starts its range at 10; the autocannon, cannon, missile and explosion
	/// groups share 15 to 100.
	/// </summary>
	public static float MACHINEGUN_AUDIO_RANGE_MIN = 10f;
	public static float MACHINEGUN_AUDIO_RANGE_MAX = 100f;
	public static float MACHINEGUN_AUDIO_SPREAD = 360f;

	public static float AUTOCANNON_AUDIO_VOLUME = 0.2f;
	public static float AUTOCANNON_AUDIO_RANGE_MIN = 15f;
	public static float AUTOCANNON_AUDIO_RANGE_MAX = 100f;
	public static float AUTOCANNON_AUDIO_SPREAD = 360f;
	
	public static float CANNON_AUDIO_VOLUME = 0.6f;
	public static float CANNON_AUDIO_RANGE_MIN = 15f;
	public static float CANNON_AUDIO_RANGE_MAX = 100f;
	public static float CANNON_AUDIO_SPREAD = 360f;
	
	public static float MISSILE_AUDIO_VOLUME = 0.5f;
	public static float MISSILE_AUDIO_RANGE_MIN = 15f;
	public static float MISSILE_AUDIO_RANGE_MAX = 100f;
	public static float MISSILE_AUDIO_SPREAD = 360f;
	
	//ExplosionAudio
	public static float EXPLOSION_AUDIO_VOLUME = 0.6f;
	public static float EXPLOSION_AUDIO_RANGE_MIN = 15f;
	public static float EXPLOSION_AUDIO_RANGE_MAX = 100f;
	public static float EXPLOSION_AUDIO_SPREAD = 360f;
	
	//ShieldAudio
	public static float AEGIS_AUDIO_VOLUME = 0.02f;
	public static float AEGIS_AUDIO_RANGE_MIN = 15f;
	public static float AEGIS_AUDIO_RANGE_MAX = 20f;
	public static float AEGIS_AUDIO_SPREAD = 360f;
	
	
	
	public static float AIRSUPPORT_TIME = 180f;
	public static float GUNSHIP_ATTACK_TIME = 45f;
	public static float AI_THREAT_SEARCH_RANGE = 130f;
	public static float AI_DEFENPOINT_THREAT_SEARCH_RANGE = 155f;

	public static float BUTTON_PREESED_TIME = 0.01f;
	public static float JAM_TIME = 5f;
	
	
	public static float BUILDING_PART_REVIVE_TIME = 15f;

	public static float MAETRIAL_CHANGE_TIME = 0.5f;
	//==============================
	//		Setup SET Setting
	//==============================
	
	public static string ARMY_SET_0_NAME = "SET_0";
	public static string ARMY_SET_1_NAME = "SET_1";
	public static string ARMY_SET_2_NAME = "SET_2";
	public static string ARMY_SET_AI_NAME = "AISet";
	/// <summary>
	/// The set and difficulty names are strings, not indices, so code that looks them up must match
	/// the text exactly.
	/// </summary>
	public static string DIFFICULTY_0_NAME = "Easy AI";
	public static string DIFFICULTY_1_NAME = "Normal AI";
	public static string DIFFICULTY_2_NAME = "Hard AI";
	public static string DIFFICULTY_3_NAME = "Brutal AI";

	public static string CLOSE_SLOT_STRING = "Open";
	
	public static float AUTO_GARRISON_RANGE = 40;
	public static float AUTO_PICKUP_RANGE = 30;
	
	public static float CARRIER_RANGE = 300;
	//==============================
	//		Score Setting
	//==============================
	public static int START_PLAYER_SCORE = 500;
	/// <summary>
	/// Score values are ints, so adding TOWER_SCORE_SPEED keeps totals whole: from the starting
	/// 500, 25 additions of 4 reach 600.
	/// </summary>
	public static int TOWER_SCORE_SPEED = 4;
	public static float BUILDING_RUIN_HIDE_OFFSET = -1500;
	/// <summary>
	/// The neutral player and team IDs are strings, not ints, so they compare as text: "7" equals
	/// only the string "7", never the number 7.
	/// </summary>
	public static string NEUTRAL_HOSTILE_PLAYER_ID = "7";
	public static string NEUTRAL_FRIENDLY_PLAYER_ID = "8";
	public static string NEUTRAL_HOSTILE_TEAM_ID = "3";
	public static string NEUTRAL_FRIENDLY_TEAM_ID = "4";
	//==============================
	//		Icon Display
	//==============================
	public static Vector3 VEHICLE_ICON_OFFSET = new Vector3(0f, 6f, 0f);
	public static Vector3 INFANTRY_ICON_OFFSET = new Vector3(0f, 2f, 0f);
	public static Vector3 BUILDING_ICON_OFFSET = new Vector3(0f, 12f, 0f);
	/// <summary>
	/// Unlike the prefab folders above, the icon paths include the asset name and have no trailing
	/// slash.
	/// </summary>
	public static string REPAIR_ICON_PATH = "Icons/3DIcon/Wrench/IconWrench";
	public static string HACK_ICON_PATH = "Icons/3DIcon/HackIcon/HackIcon";
	public static string HEALING_ICON_PATH = "Icons/3DIcon/Healing/Healing";
	public static float REPAIR_ICON_TIME = 1.5f;
	public static float HACK_ICON_TIME = 1.5f;
	
	public static string VETERAN_ICON_PATH = "Icons/3DIcon/Veteran/Veteran";
	public static float VETERAN_ICON_TIME = 1f;
	public static Vector3 VETERAN_ICON_VEHICLE_SCALE = new Vector3(0.5f, 0.5f, 0.5f);
	public static Vector3 VETERAN_ICON_INFANTRY_SCALE = new Vector3(0.35f, 0.35f, 0.35f);
	
	
	public static string RELAYPOINT_ICON_PATH = "Icons/3DIcon/RelayPoint/RelayPoint"; 
	public static string ENTERARROW_ICON_PATH = "Icons/3DIcon/EnterArrow/EnterArrowWithText"; 
	public static string BUILDARROW_ICON_PATH = "Icons/3DIcon/BuildArrow/BuildArrow";
	public static string CAPTUREARROW_ICON_PATH = "Icons/3DIcon/CaptureArrow/CaptureArrow";
	public static string TARGETARROW_ICON_PATH = "Icons/3DIcon/TargetArrow/TargetArrow";
	public static string REPARARROW_ICON_PATH = "Icons/3DIcon/RepairArrow/RepairArrow";
	public static string FLOATINGTEXT_PATH = "Icons/3DIcon/FloatingText/FloatingText";
	public static string FLOATINGTEXT_FOR_TOWER_PATH = "Icons/3DIcon/FloatingText/FloatingTextForTower";
	public static string FLOATINGTEXT_FOR_CAMP_PATH = "Icons/3DIcon/FloatingText/FloatingTextForCamp";
	public static string TIMEPANEL_PATH = "Icons/3DIcon/TimePanel/TimePanel";
	public static string BUTTON_HIGHLIGHTER_PATH = "Icons/3DIcon/ButtonHighlighter/ButtonHighlighter";
	public static string BUTTON_HIGHLIGHTER_VR_PATH = "Icons/3DIcon/ButtonHighlighter/ButtonHighlighterVR";
	public static string VRARROW_MOVE_PATH = "Icons/3DIcon/VRArrow/VRMove";
	public static string VRARROW_ATTACK_MOVE_PATH = "Icons/3DIcon/VRArrow/VRAttackMove";
	public static string VRARROW_HOVER_PATH = "Icons/3DIcon/VRArrow/VRHover";
	public static string VRARROW_HOVER_ATTACK_PATH = "Icons/3DIcon/VRArrow/VRHoverAttack";

	//==============================
	//		Experience Setting
	//==============================
	public static float EXP_SHARE_RANGE = 60.0f;
	public static float LEVELUP_AUDIO_RANGE = 300f;
	/// <summary>
	/// The level-up bonuses are fractions: applied as 500 × (1 + 0.1), a 500 max HP becomes 550.
	/// The missile turret range bonuses use 0.15 instead of 0.1.
	/// </summary>
	public static float LEVELUP_MAXHP_BONUS = 0.1f;
	public static float LEVELUP_TURRET_RANGE_BONUS = 0.1f;
	public static float LEVELUP_MISSILE_TURRET_RANGE_BONUS = 0.15f;
	public static float LEVELUP_HELI_MISSILE_TURRET_RANGE_BONUS = 0.15f;
	public static float LEVELUP_GUN_RANGE_BONUS = 0.1f;

	//==============================
	//		GAME OBJECT INIT POS
	//==============================
	public static Vector3 HIDE_POS = new Vector3(-10000,-10000,-10000);
	public static Vector3 EXPLOSION_HIDE_POS = new Vector3(-15000, -15000, -15000);
	public static Vector3 BULLET_HIDE_POSITION = new Vector3(-5000, -5000, -5000);
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
