/*
 * Drives the player's view and turns mouse, keyboard or SteamVR controller input into selections
 * and orders. Each frame, Update runs any active screen fade first. It then stops early before
 * game start, during a movie or while options are open; otherwise it applies pending one-shot
 * hotkeys and reads input through either the VR pass or the desktop pass. Orders go to
 * NFSelectManager.temp and GroupControl.gc, and the camera is clamped by getFixedPosition or, in
 * fixed mode, getFixedViewPosition. Other scripts set shared state through public setters that a
 * later Update reads, such as clickBuildButton, setAirSupport, setGameInfoPanel, setGameStart,
 * changeCamera and the fade methods. Awake must run before Start, and initializeCamera sets
 * basePoint, which the H key and grip button return to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;

public class mainCamera : MonoBehaviour
{
    /// <summary>
    /// Only Start reads this: it puts the camera at this height above the world origin, before
    /// initializeCamera or defaultCamera place it. The height limits used during play come from
    /// Config instead.
    /// </summary>
    public float heightAboveGround = 50;
    /// <summary>
    /// Start replaces any assigned value with a new empty GameObject placed at the position of the
    /// scene object named mainCamera, so an inspector value does not survive past Start.
    /// </summary>
    public GameObject startPoint;

    /// <summary>
    /// Ownership key compared by string equality with each hovered object's
    /// UnitStatusControl.playerId. A match sets hitOwnUnit, which turns a click into a selection
    /// instead of an order. It is also passed as the owner filter to every tm query in this class,
    /// so a wrong value makes the selection hotkeys find nothing.
    /// </summary>
    public string playerId = "0";
    /// <summary>
    /// Checked only when playerId differs. An equal teamId sets hitAllianceUnit, and every attack
    /// branch requires hitAllianceUnit to be false, so allied units and buildings get move orders
    /// or a neutral cursor instead of attacks.
    /// </summary>
    public string teamId = "0";

    /// <summary>
    /// Rewritten from the Left Alt state in every desktop gameplay frame, so a value set from
    /// outside lasts at most until the next Update that reaches the key polling.
    /// </summary>
    public bool showAllHPBar;
    /// <summary>
    /// Preview placer used by both build flows. clickBuildButton calls build.CreatePreview before
    /// setting buttonBuild, so this must be assigned in the inspector or through setBuild before
    /// any build button is pressed.
    /// </summary>
    public Build build;

    /// <summary>
    /// Awake overwrites both border transforms with the ones InitializeMap returns. Start and
    /// resizeMap copy their positions into maxPos/minPos, so moving these transforms has no effect
    /// on clamping until resizeMap runs.
    /// </summary>
    public Transform maxBoarder;
    public Transform minBoarder;
    /// <summary>
    /// Map setup component found in Awake; it supplies the borders and the center point whose y is
    /// added to every height limit in Start.
    /// </summary>
    private InitializeMap initializeMap;

    public Transform centerPoint;
    private GameInfoPanel gameInfoPanel;
    /// <summary>
    /// Clamp box for getFixedPosition, which the free camera, the VR camera and every moveCamera
    /// call use. Only x and z are clamped; y passes through unchanged.
    /// </summary>
    private Vector3 maxPos;
    private Vector3 minPos;
    /// <summary>
    /// Clamp box for the fixed camera: maxPos/minPos shifted by the Config view offsets.
    /// getFixedViewPosition uses it for fixed-mode panning and minimap jumps.
    /// </summary>
    private Vector3 maxViewPos;
    private Vector3 minViewPos;
    private Vector3 miniMapPos;
    private Transform level;
    /// <summary>
    /// True while the selection holds at least one object. checkSelectedGroup recomputes it at the
    /// start of every gameplay frame, and the hotkey and click branches test it before they index
    /// NFSelectManager.temp.objects[0].
    /// </summary>
    private bool objectSelected;

    private bool buildingSelected;

    /// <summary>
    /// Held-key flags. W, S, A, D, Q and E are rewritten from Input.GetKey every desktop frame, but
    /// only the free-camera branch uses them for movement. Esc, Space and H are latched by
    /// GetKeyDown and cleared once Update acts on them.
    /// </summary>
    private bool keyW;
    private bool keyS;
    private bool keyA;
    private bool keyD;
    private bool keyQ;
    private bool keyE;
    private bool keyC;
    private bool keyZ;
    private bool keyX;
    private bool keyLeftAlt;
    private bool keyLeftShift;
    private bool keyP;
    private bool keyO;
    private bool keyL;
    private bool keyH;
    private bool keyEsc;

    /// <summary>
    /// Opens the double-press window for recalling a group. It is set on the first digit press and
    /// stays true until groupKeyTimer runs out; a second press of the same digit inside the window
    /// moves the camera to that group.
    /// </summary>
    private bool groupKeyPressed;
    /// <summary>
    /// World units of height changed in each frame that the scroll wheel moves, in both camera
    /// modes. Only the sign of the wheel axis matters, not its size.
    /// </summary>
    private float zoomRate = 10f;

    public GameObject fadeMask;
    /// <summary>
    /// Group digit pressed this frame, or -1 for none; both digit branches rebuild it each frame.
    /// Key 0 maps to index 0, so groups use indices 0 to 9 and the group list must have at least
    /// ten entries.
    /// </summary>
    private int num = -1;
    /// <summary>
    /// Previous group index of an object being reassigned with Ctrl+digit. -1 means it had no
    /// group, so nothing needs to be removed.
    /// </summary>
    private int groupNum = -1;
    /// <summary>
    /// Digit of the first press in the group double-press window. A second press moves the camera
    /// only if it matches this digit.
    /// </summary>
    private int pressedKey = -1;

    // Double select to select all units of same type
    private bool leftMouseClicked;
    /// <summary>
    /// Seconds left in the double-click window, counted down in Update. At zero it clears
    /// leftMouseClicked, so the next click selects afresh instead of widening the selection.
    /// </summary>
    private float leftMouseClickTimer;
    private float leftMouseClickTime = Config.DOUBLE_SELECT_SAME_UNIT_TIME;
    /// <summary>
    /// Radius passed to tm.getSameTypeUnit around the first clicked unit when the second click of a
    /// double-click widens the selection.
    /// </summary>
    private float clickedUnitRange = Config.SELECT_SAME_UNIT_RANGE;
    /// <summary>
    /// First unit of a possible double-click, with its unitType. The second click widens the
    /// selection only if it hits this same GameObject.
    /// </summary>
    private GameObject clickedUnit;
    private int clickedUnitType;
    private List<GameObject> clickedUnitGroup;

    // Double select to return to the group
    private float groupKeyTime = Config.DOUBLE_RETURN_GROUP_TIME;
    private GameObject returnUnit;
    private float groupKeyTimer;

    private float cameraBackDistance;

    private int unitPerRow = 5;
    private float columnDistance = 5f;
    private float rowDistance = 6f;
    private Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// Both stay Vector3.zero, so Start places the camera at (0, heightAboveGround, 0) looking at
    /// the world origin until initializeCamera or defaultCamera moves it.
    /// </summary>
    private Vector3 camerStartPoint = Vector3.zero;
    private Vector3 camerLookToPoint = Vector3.zero;
    /// <summary>
    /// These start as raw Config values. In desktop mode Start adds the map center's y to each one,
    /// turning them into absolute world heights instead of heights above the center.
    /// </summary>
    private float minCameraHeight = Config.MIN_CAMERA_HEIGHT;
    private float maxCameraHeight = Config.MAX_CAMERA_HEIGHT;
    private float maxCameraHeightFixed = Config.MAX_CAMERA_FIXED_HEIGHT;
    private float minCameraAngle = Config.MIN_CAMERA_ANGLE;
    private float maxCameraAngle = Config.MAX_CAMERA_ANGLE;
    private float minCameraFieldOfView = Config.MIN_CAMERA_FIELD;
    private float maxCameraFieldOfView = Config.MAX_CAMERA_FIELD;
    /// <summary>
    /// Spans built from the raw Config values. setFieldOfView divides by cameraHeightRange, and
    /// both field-of-view setters scale by cameraFieldRange. Start shifts both ends of the height
    /// range by the same center offset, so these spans stay valid.
    /// </summary>
    private float cameraHeightRange = Config.MAX_CAMERA_HEIGHT - Config.MIN_CAMERA_HEIGHT;
    private float cameraFieldRange = Config.MAX_CAMERA_FIELD - Config.MIN_CAMERA_FIELD;
    /// <summary>
    /// Pitch and roll of the free camera. They are read as Euler angles in 0–360 and shifted into
    /// -180–180 before being compared with the angle limits.
    /// </summary>
    private float cameraAngle;
    private float cameraAngle2;
    /// <summary>
    /// World units moved per frame, not scaled by Time.deltaTime, for edge scrolling and WASD
    /// panning; setScrollSpeed replaces it.
    /// </summary>
    private float cameraMoveSpeed = Config.CAMERA_MOVE_SPEED;
    private float cameraRotateSpeed = Config.CAMERA_ROTATE_SPEED;
    /// <summary>
    /// Found in Start, and found again by setInOption if the reference was lost; it is told
    /// whenever option mode changes.
    /// </summary>
    private MiniMapCamera miniMapCamera;

    // Hotkey stuffs
    private bool mouseMid;
    private bool hotkeyAttackMove;
    private bool hotkeyStopMove;
    private bool hotkeyReverseMove;
    private bool hotkeySelectCombatUnits;
    private bool hotkeySelectCombatPlanes;

    private bool hotkeySelectConstructor;
    private bool hotkeyGetIn;
    private bool hotkeyGetOut;
    private bool hotkeyCancelBuild;

    /// <summary>
    /// Set by clickAirSupportButton. While true, the next pointer hit is read as an air support
    /// target, following airSupport.targetType, instead of a normal click. setAirSupport must
    /// therefore have supplied airSupport first.
    /// </summary>
    private bool buttonAirSupport;
    private bool buttonBuild;
    /// <summary>
    /// Index, in the list from tm.getAllConstructors, of the constructor that the next
    /// selectConstructor call picks. It wraps to 0 when past the end.
    /// </summary>
    private int currentConstructorIndex;

    /// <summary>
    /// Air support set by setAirSupport. Its targetType and airSupportType decide how the targeting
    /// branch in Update treats the pointer.
    /// </summary>
    AirSupport airSupport;
    Vector3 airSupportTarget;
    Vector3 buildTarget;

    // Cursor stuffs
    private Transform cursorHitUnit;
    private UnitStatusControl cursorHitUnitStatus;
    private bool hitOwnUnit;
    private bool hitAllianceUnit;

    // Camera Move stuffs
    private int cameraChangeType;
    private float cameraChangeTime;
    private float cameraChangeTimer;
    private Transform cameraChangeTarget;
    private Vector3 cameraChangeTargetPos;
    private Vector3 cameraChangeStartPos;
    private Vector3 cameraChangeEndPos;
    private Quaternion cameraChangeStartRotation;
    private Quaternion cameraChangeEndRotaion;
    private Quaternion cameraChangeStartRotation2;
    private Quaternion cameraChangeEndRotaion2;
    private float cameraChangeFactor;

    private PlayerManager pm;
    private ToolManager tm;
    private CampaignManager cm;
    private List<GameObject> objects;
    /// <summary>
    /// During a Ctrl+digit assignment this is replaced by NFSelectManager.temp.groupLists and then
    /// assigned back; it is indexed by group digit 0 to 9.
    /// </summary>
    private List<List<GameObject>> groupLists = new List<List<GameObject>>();
    private Ray ray;
    private Ray rayGround;
    private RaycastHit hit;
    private RaycastHit hitAir;
    private RaycastHit hitGround;
    private Vector3 fixedPosition;
    private GameObject g;
    /// <summary>
    /// Alert state set by warning(). While warningTimer is above zero, Space on the desktop moves
    /// the camera to warningPos and ends the alert early.
    /// </summary>
    private bool isWarning;
    private Vector3 warningPos;
    private bool keySpace;
    private float warningTimer;
    private float warningTime = Config.WARNING_TIME;
    /// <summary>
    /// fixedCameraAngle is the pitch at the maximum fixed height. tempFixedCameraAngle is the
    /// current pitch, which setFieldOfViewFixed recomputes as fixedCameraAngle times the height
    /// factor, so the fixed camera looks down more steeply the higher it is.
    /// </summary>
    private float fixedCameraAngle = Config.FIXED_CAMERA_ANGLE;
    private float tempFixedCameraAngle = Config.FIXED_CAMERA_ANGLE;
    /// <summary>
    /// Positions of the CheckPanel objects, copied in Start. ClickOnValidArea compares their x and
    /// y with Input.mousePosition, so the panels must sit at screen-pixel coordinates.
    /// </summary>
    private Vector3 checkPos1;
    private Vector3 checkPos2;
    private Vector3 checkPos3;
    private Vector3 checkPos4;
    private Vector3 checkPos5;
    private Vector3 checkPos6;
    private float maxX1;
    private float maxY1;
    private float minX2;
    private float maxY2;
    private float minX5;
    private float maxY5;
    private float maxX6;
    private float minY6;
    private int buildButtonNum;
    /// <summary>
    /// Declared new to hide the inherited Component.camera member. Awake sets it to this object's
    /// Camera and, in VR, disables that camera.
    /// </summary>
    private new Camera camera;
    private AbilityUI abilityUI;
    private AbilityUI infantryAbilityUI;

    private MovieManager movieManager;

    private bool inMovie;
    /// <summary>
    /// Movie being played. playMovie calls passMovie on the previous one before replacing it, and
    /// stopMovie ends it and clears the reference.
    /// </summary>
    private MovieTask currentMovieTask;

    private Vector3 bottomPoint;
    private Vector3 tempPosition;
    private MainMenuPanel mainMenu;
    /// <summary>
    /// Edge-scroll margins in pixels, each one hundredth of the screen size by integer division. On
    /// a 1920×1080 screen minWidthFixed is 19 and maxWidthFixed 1901, minHeightFixed is 10 and
    /// maxHeightFixed 1070. They are computed once in Start, so a later resolution change does not
    /// update them.
    /// </summary>
    private float maxHeightFixed;
    private float minHeightFixed;
    private float maxWidthFixed;
    private float minWidthFixed;
    /// <summary>
    /// Shared scratch value: the glide fraction in Update, and the height fraction in
    /// setFieldOfViewFixed.
    /// </summary>
    private float factor;
    private HotkeyManager hotkeyManager;
    private OptionPanel optionPanel;

    // 非游戏状态
    private bool inOption;
    private bool gameStarted;
    /// <summary>
    /// Rebindable keys that Update polls for camera movement and the global hotkeys; setHotkey
    /// replaces them.
    /// </summary>
    private KeyCode keyCodeW = KeyCode.W;
    private KeyCode keyCodeA = KeyCode.A;
    private KeyCode keyCodeS = KeyCode.S;
    private KeyCode keyCodeD = KeyCode.D;
    private KeyCode keyCodeQ = KeyCode.Q;
    private KeyCode keyCodeE = KeyCode.E;
    private KeyCode keyCodeF = KeyCode.F;
    private KeyCode keyCodeR = KeyCode.R;
    private KeyCode keyCodeC = KeyCode.C;
    private KeyCode keyCodeG = KeyCode.G;
    private KeyCode keyCodeZ = KeyCode.Z;
    private KeyCode keyCodeX = KeyCode.X;
    private KeyCode keyCodeH = KeyCode.H;
    private KeyCode keyCodeSpace = KeyCode.Space;
    /// <summary>
    /// Where VR floating arrows are parked when updateVRArrow switches or hides them; they are
    /// moved out of view here rather than deactivated.
    /// </summary>
    private Vector3 hidePos = Config.HIDE_POS;
    /// <summary>
    /// Counts gameplay frames in which inOption is set while neither the main menu nor the option
    /// panel is shown. It is reset only when it passes 60.
    /// </summary>
    private int errorCount;

    private UnitDetail unitDetail;
    private UnitStatusControl tempInfantryUnitStatusControl;
    /// <summary>
    /// Records whether the available-firebase markers are on, so firebaseEnterArrow calls
    /// tm.showAvailableFirebases only when the infantry-selected state changes.
    /// </summary>
    private bool showEnterArrow;
    private Firebase tempFirebase;
    private TargetArrow tempTargetArrow;
    private UnitStatusControl tempFriendlyTarget;
    /// <summary>
    /// Read once when the component is created. Every VR or desktop branch in this class tests this
    /// copy, not the live Option flag.
    /// </summary>
    private bool isRunVR = Option.runVR;

    /// <summary>
    /// Cached x-extent of the map plus a 400-unit margin. 0 means not yet computed, and getMapRange
    /// fills it on first use.
    /// </summary>
    private float mapRange;
    /// <summary>
    /// Build-preview press state. A press starts previewButtonClickTimer; once the timer reaches
    /// zero while the button is still held, the preview turns toward the pointer instead of
    /// following it.
    /// </summary>
    private bool previewButtonClicked;
    private float previewButtonClickTimer;
    private float previewButtonClickTime = Config.BUILDING_PREVIEW_CLICK_TIME;
    /// <summary>
    /// Rotation with pitch Config.FIXED_CAMERA_ANGLE and zero yaw and roll, built in Awake;
    /// changeCameraToMaxHeight glides toward it.
    /// </summary>
    private Quaternion fixedCameraRotation;
    private UnityEngine.UI.Image fadeMaskImage;
    /// <summary>
    /// Fade state for the full-screen mask. fadeTimer counts down from fadeTime, the first or last
    /// fadeBlackTime seconds hold full black, and isFadeIn selects the direction.
    /// </summary>
    private float fadeTimer;
    private float fadeFactor;
    private float fadeTime = 1f;
    private float fadeBlackTime = 0.1f;
    private Color fadeColor;
    private bool isFadeIn = true;

    // VR

    public SteamVR_TrackedObject viveHead;
    public SteamVR_TrackedObject viveLeft;
    public SteamVR_TrackedObject viveRight;
    public Camera viveCamera;
    public VRSelectionBox vrSelectionBox;

    /// <summary>
    /// Found on the manager object in Awake. Its mission queries decide where the VR grip button
    /// moves the camera.
    /// </summary>
    private PlayerSet playerSet;
    private SteamVR_Controller.Device device;
    private Vector2 vrDirection;

    /// <summary>
    /// Minimum drag spans for a VR box selection: 3.5 world units on x and z for the ground box,
    /// and 0.35 units on the mirror's local x and y for the advanced box.
    /// </summary>
    private float minVRSelectionBoxDragRange = 3.5f;
    private float minVRSelectionBoxDragRangeAdvanced = 0.35f;
    /// <summary>
    /// Trigger edge flags for this frame (Start on press, End on release), plus drag state that
    /// lasts across frames: where the drag began, whether it began on the ground, and whether a
    /// drag is active.
    /// </summary>
    private bool vrRightTriggerDraggingStart;
    private bool vrRightTriggerDraggingEnd;
    private Vector3 vrRightTriggerStartPos;
    private bool vrRightTriggerDraggingOnGround;
    private bool vrRightTriggerDraggingStarted;

    /// <summary>
    /// Arrow currently shown at the VR pointer, or null when all are parked. updateVRArrow compares
    /// against it, so the switch-and-open work runs only when the arrow type changes.
    /// </summary>
    private FloatingArrow currentVRArrow;
    public FloatingArrow vrMoveArrow;
    public FloatingArrow vrAttackMoveArrow;
    public FloatingArrow vrHoverArrow;
    public FloatingArrow vrHoverAttackArrow;
    public FloatingArrow vrHoverUpgradeArrow;

    public VRSelectionBoxAdvanced vrSelectionBoxAdvanced;
    public Transform vrSelectionMirror;
    public Transform vrSelectionMirrorPoint;
    /// <summary>
    /// changeCameraStatusVR records vrCameraStartAngle and vrCameraStartHeight. vrCameraEndHeight
    /// is the preset height it picks, and countCameraMovePoint also uses it as the camera height in
    /// VR.
    /// </summary>
    private float vrCameraStartAngle;
    private float vrCameraEndAngle;
    private float vrCameraStartHeight;
    private float vrCameraEndHeight;
    /// <summary>
    /// Multiplier applied per frame to the touchpad axis when the VR camera slides, which happens
    /// when vrCameraTransport is off.
    /// </summary>
    private float vrCameraMoveSpeed = Config.VR_CAMERA_MOVE_SPEED;
    private float vrCameraChangeTimer;
    /// <summary>
    /// vrFastSelectTimer is the double-press window for the menu button; vrFastMoveTimer is the
    /// cooldown after a VR attack-move order. Both last 0.25 s.
    /// </summary>
    private float vrFastSelectTimer;
    private float vrFastMoveTimer;
    private Vector3 vrCameraDirection;
    /// <summary>
    /// Units found by the last VR box selection; cleared whenever a new drag starts.
    /// </summary>
    private List<UnitStatusControl> vrSelectionBoxCoverUnitList = new List<UnitStatusControl>();

    /// <summary>
    /// VR height preset chosen by changeCameraStatusVR (1 for near, any other value for middle) and
    /// reported by getVRCameraStatus.
    /// </summary>
    private int currentCameraStatus = 1;
    private float fixedVRCameraHeightNear = Config.FIXED_VR_CAMERA_HEIGHT_NEAR;
    private float fixedVRCameraHeightMiddle = Config.FIXED_VR_CAMERA_HEIGHT_MIDDLE;
    private float fixedVRCameraHeightFar = Config.FIXED_VR_CAMERA_HEIGHT_FAR;
    private float minVRCameraField = Config.MIN_VR_CAMERA_FIELD;
    private float maxVRCameraField = Config.MAX_VR_CAMERA_FIELD;
    private float vrCameraChangeTime = Config.VR_CAMERA_CHANGE_TIME;
    /// <summary>
    /// Menu-button state: 1 after a first press selected all combat units, 2 after a second press
    /// within the window picked a building, 0 when idle.
    /// </summary>
    private int vrFastSelectType = 1;
    private float vrFastSelectTime = 0.25f;
    private float vrFastMoveTime = 0.25f;
    private bool isVRSelectionAdvacnedOnly = Option.isVRSelectionAdvancedOnly;

    /// <summary>
    /// When true, releasing the right touchpad teleports the VR camera to the ground point under
    /// the laser. When false, holding the touchpad slides the camera by the touchpad axis.
    /// </summary>
    private bool vrCameraTransport = true;

    // Interface
    private bool useFreeCamera = Option.useFreeCamera;

    /// <summary>
    /// Gathers scene references and sets the starting camera state. The results of GameObject.Find
    /// are used at once, so the scene must contain objects named MenuPanel, GameOptionPanel,
    /// UnitDetailPanel and manager or Awake throws; CampaignManager is optional. Start relies on
    /// the InitializeMap and borders fetched here.
    /// </summary>
    void Awake()
    {
        tm = GameTool.getToolManager();
        // Detached from any parent, so every later write to transform.position and rotation is a
        // plain world value that a moving parent cannot offset.
        transform.parent = null;
        initializeMap = GameTool.getManagerTransform().GetComponent<InitializeMap>();
        movieManager = GameTool.getManagerTransform().GetComponent<MovieManager>();

        // Border transforms come from InitializeMap and replace any inspector assignment; Start
        // turns them into the clamp boxes.
        maxBoarder = initializeMap.getMaxBorader();
        minBoarder = initializeMap.getMinBorader();

        mainMenu = GameObject.Find("MenuPanel").GetComponent<MainMenuPanel>();
        optionPanel = GameObject.Find("GameOptionPanel").GetComponent<OptionPanel>();
        unitDetail = GameObject.Find("UnitDetailPanel").GetComponent<UnitDetail>();
        playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();

        // rotation is reset to a pure pitch. The same value is kept in fixedCameraRotation as the
        // end rotation for changeCameraToMaxHeight.
        rotation = Quaternion.identity;
        rotation.eulerAngles = new Vector3(Config.FIXED_CAMERA_ANGLE, 0, 0);
        fixedCameraRotation = rotation;

        if (!isRunVR)
        {
            camera = GetComponent<Camera>();
            fadeMask.SetActive(true);
            fadeMaskImage = fadeMask.GetComponent<UnityEngine.UI.Image>();
            // Setting fadeTimer equal to fadeTime makes the first frames of Update run a fade-in
            // from black.
            fadeTimer = fadeTime;
        }
        else
        {
            camera = GetComponent<Camera>();

            // Avoid Two VR Cameras
            camera.enabled = false;

            // Avoid move with head
            if (vrSelectionMirrorPoint)
            {
                vrSelectionMirrorPoint.parent = null;
            }
        }

        // A campaign manager is optional. When it is absent, cm stays null and
        // clickObjectiveButton does nothing.
        GameObject _campaignManager = GameObject.Find("CampaignManager");
        if (_campaignManager)
        {
            cm = _campaignManager.GetComponent<CampaignManager>();
        }

        // The mask is made fully opaque at start, so nothing shows before the first fade-in step.
        // In VR fadeMaskImage stays null, so only the activation happens.
        fadeMask.SetActive(true);
        if (fadeMaskImage)
        {
            fadeColor = fadeMaskImage.color;
            fadeColor.a = 1f;
            fadeMaskImage.color = fadeColor;
        }
    }

    /// <summary>
    /// Runs after every Awake, so initializeMap and the border transforms are ready. It reads the
    /// CheckPanel screen positions, computes the edge-scroll margins, places the camera at its
    /// start, and builds the clamp boxes. It also turns the Config height limits into absolute
    /// heights by adding the map center's y.
    /// </summary>
    void Start()
    {
        centerPoint = initializeMap.getCenterPoint();
        checkPos1 = GameObject.Find("CheckPanel1").transform.position;
        checkPos2 = GameObject.Find("CheckPanel2").transform.position;
        checkPos5 = GameObject.Find("CheckPanel5").transform.position;
        checkPos6 = GameObject.Find("CheckPanel6").transform.position;
        // Only these corner values are kept. Panels 1 and 2 bound the bottom-left and bottom-right
        // screen regions that ClickOnValidArea rejects; panels 5 and 6 bound a third region that
        // is rejected only while the unit detail panel is shown.
        maxX1 = checkPos1.x;
        maxY1 = checkPos1.y;
        minX2 = checkPos2.x;
        maxY2 = checkPos2.y;
        minX5 = checkPos5.x;
        maxY5 = checkPos5.y;
        maxX6 = checkPos6.x;
        minY6 = checkPos6.y;
        minHeightFixed = Screen.height / 100;
        maxHeightFixed = Screen.height - minHeightFixed;
        minWidthFixed = Screen.width / 100;
        maxWidthFixed = Screen.width - minWidthFixed;
        level = GameObject.Find("level").transform;
        miniMapCamera = GameObject.Find("miniMapCamera").transform.GetComponent<MiniMapCamera>();
        // startPoint is rebuilt as a fresh empty object at the mainCamera object's position, and
        // the camera then moves to its start height above the origin.
        startPoint = new GameObject();
        startPoint.transform.position = GameObject.Find("mainCamera").transform.position;
        transform.position = new Vector3(camerStartPoint.x, heightAboveGround, camerStartPoint.z);
        transform.LookAt(camerLookToPoint);
        maxPos = maxBoarder.position;
        minPos = minBoarder.position;
        // View clamp box for the fixed camera: the map borders shifted by the Config offsets.
        // resizeMap recalculates it the same way.
        maxViewPos = maxPos + Config.MAX_VIEW_POINT_OFFSET;
        minViewPos = minPos + Config.MIN_VIEW_POINT_OFFSET;
        hotkeyManager = GameTool.getManagerTransform().GetComponent<HotkeyManager>();

        if (!isRunVR)
        {
            // Heights become absolute by adding the map center's y. For example, with a center y
            // of 20, a Config minimum of 30 becomes 50 world units. Every height comparison in
            // Update uses these shifted values.
            minCameraHeight = Config.MIN_CAMERA_HEIGHT + initializeMap.getCenterPoint().position.y;
            maxCameraHeight = Config.MAX_CAMERA_HEIGHT + initializeMap.getCenterPoint().position.y;
            maxCameraHeightFixed = Config.MAX_CAMERA_FIXED_HEIGHT + initializeMap.getCenterPoint().position.y;
            setSSAO(Option.openSSAO);
        }
        else
        {
            // The same center offset is applied to the three VR height presets used by
            // changeCameraStatusVR.
            fixedVRCameraHeightNear = Config.FIXED_VR_CAMERA_HEIGHT_NEAR + initializeMap.getCenterPoint().position.y;
            fixedVRCameraHeightMiddle = Config.FIXED_VR_CAMERA_HEIGHT_MIDDLE + initializeMap.getCenterPoint().position.y;
            fixedVRCameraHeightFar = Config.FIXED_VR_CAMERA_HEIGHT_FAR + initializeMap.getCenterPoint().position.y;
            minVRCameraField = Config.MIN_VR_CAMERA_FIELD;
            maxVRCameraField = Config.MAX_VR_CAMERA_FIELD;
            setSSAO(false);
            // Sets the far clip of the VR headset camera from the current quality level.
            setVRCameraFarclip();
        }
    }

    /// <summary>
    /// Per-frame driver with early exits in a fixed order. An active desktop fade takes the whole
    /// frame. Before game start, during a movie or while options are open, only cursor and arrow
    /// cleanup runs. Otherwise pending one-shot hotkeys are applied, the VR or desktop pass reads
    /// input, issues orders and moves the camera, and Esc and the firebase markers are handled
    /// last.
    /// </summary>
    void Update()
    {
        // Fade
        if (fadeTimer > 0f && !isRunVR)
        {
            // The countdown runs before the alpha is computed, so the first frame already advances
            // the fade by one frame's time.
            fadeTimer -= Time.deltaTime;
            if (isFadeIn)
            {
                if (fadeMaskImage)
                {
                    // A fade-in holds full black for the first fadeBlackTime seconds, then lerps
                    // alpha from 1 to 0 over the rest. With fadeTime 1 and fadeBlackTime 0.1,
                    // fadeTimer 0.55 gives factor (0.9 − 0.55) / 0.9 ≈ 0.39 and alpha ≈ 0.61; at
                    // fadeTimer 0 the alpha reaches 0.
                    if (fadeTimer > fadeTime - fadeBlackTime)
                    {
                        fadeColor = fadeMaskImage.color;
                        fadeColor.a = 1f;
                        fadeMaskImage.color = fadeColor;
                    }
                    else
                    {
                        fadeFactor = (fadeTime - fadeBlackTime - fadeTimer) / (fadeTime - fadeBlackTime);
                        fadeColor = fadeMaskImage.color;
                        fadeColor.a = Mathf.Lerp(1f, 0f, fadeFactor);
                        fadeMaskImage.color = fadeColor;
                    }
                }
                if (fadeTimer <= 0f)
                {
                    // Once fully faded in, the mask is deactivated so it no longer covers the
                    // screen.
                    fadeMask.SetActive(false);
                }
            }
            else
            {
                if (fadeMask == null)
                {
                    fadeMask.SetActive(true);
                }
                if (fadeMaskImage)
                {
                    // A fade-out uses the same factor formula, so alpha rises from 0 as the timer
                    // runs down, and it is forced to 1 for the last fadeBlackTime seconds. With
                    // fadeTime 2 and fadeBlackTime 0.1, fadeTimer 1 gives factor 0.9 / 1.9 ≈ 0.47.
                    if (fadeTimer > fadeBlackTime)
                    {
                        fadeFactor = (fadeTime - fadeBlackTime - fadeTimer) / (fadeTime - fadeBlackTime);
                        fadeColor = fadeMaskImage.color;
                        fadeColor.a = Mathf.Lerp(0f, 1f, fadeFactor);
                        fadeMaskImage.color = fadeColor;
                    }
                    else
                    {
                        fadeColor = fadeMaskImage.color;
                        fadeColor.a = 1f;
                        fadeMaskImage.color = fadeColor;
                    }
                }
                if (fadeTimer <= 0f)
                {
                    // A finished fade-out becomes a fade-in of the same fadeTime at once, which is
                    // why fadeOutCamera returns twice its duration.
                    isFadeIn = true;
                    fadeTimer = fadeTime;
                }
            }

            // The rest of Update is skipped while a fade runs, so the field of view is refreshed
            // here to stay matched to the current height.
            if (!useFreeCamera)
            {
                setFieldOfViewFixed();
            }
            else
            {
                setFieldOfView();
            }

            return;
        }

        // Gameplay gate. Before setGameStart the desktop GUI is held in option mode; during a
        // movie or while options are open, only cursor and arrow cleanup runs.
        if (!gameStarted || inMovie || inOption)
        {
            if (!gameStarted)
            {
                if (!isRunVR)
                {
                    gui.temp.inOption = true;
                }
                return;
            }
            // Recovers an inOption flag left set while no menu is visible: after more than 60 such
            // frames, setInOption(false) clears it.
            if (inOption && mainMenu && !mainMenu.isShown && optionPanel && !optionPanel.isShown)
            {
                errorCount++;
                if (errorCount > 60)
                {
                    errorCount = 0;
                    setInOption(false);
                    return;
                }
            }
            if (!isRunVR)
            {
                gui.temp.setCursorState("normal");
                // A running movie can move the camera, so the free-camera field of view is
                // refreshed from the height each frame.
                if (inMovie)
                {
                    setFieldOfView();
                }
            }
            else
            {
                updateVRArrow(0);
            }
            return;
        }

        // Infantry found in the current selection, or null. It enables garrison orders and drives
        // firebaseEnterArrow at the end of the frame.
        tempInfantryUnitStatusControl = NFSelectManager.temp.getInfantry();
        // Null selection entries are handed to deselect and objectSelected is refreshed first,
        // because the hotkey handlers below read NFSelectManager.temp.objects[0] only when
        // objectSelected is true.
        checkSelectedGroup();

        // One-shot flags set by keys or UI buttons are consumed here and cleared whether or not
        // anything was selected, so a press never carries over to a later selection. Stop and
        // reverse act on the whole selection, but only when its first object is tagged NFUnit.
        if (hotkeyStopMove)
        {
            if (objectSelected)
            {
                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                {
                    GroupControl.gc.StopMove(NFSelectManager.temp.objects);
                }
            }
            hotkeyStopMove = false;
        }
        if (hotkeyReverseMove)
        {
            if (objectSelected)
            {
                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                {
                    GroupControl.gc.ReverseMove(NFSelectManager.temp.objects, 12f);
                }
            }
            hotkeyReverseMove = false;
        }
        if (hotkeySelectCombatUnits)
        {
            selectAllCombatUnits();
            hotkeySelectCombatUnits = false;
        }
        if (hotkeySelectCombatPlanes)
        {
            selectAllCombatPlanes();
            hotkeySelectCombatPlanes = false;
        }
        if (hotkeySelectConstructor)
        {
            selectConstructor();
            hotkeySelectConstructor = false;
        }
        // Get in and get out are passed on for the whole selection without a tag check.
        if (hotkeyGetIn)
        {
            if (objectSelected)
            {
                GroupControl.gc.AutoGetIn(NFSelectManager.temp.objects);
            }
            hotkeyGetIn = false;
        }
        if (hotkeyGetOut)
        {
            if (objectSelected)
            {
                GroupControl.gc.GetOut(NFSelectManager.temp.objects);
            }
            hotkeyGetOut = false;
        }
        // Cancel acts on the first selected object only, and only if it carries a Building
        // component.
        if (hotkeyCancelBuild)
        {
            if (objectSelected)
            {
                Building temp = NFSelectManager.temp.objects[0].GetComponent<Building>();
                if (temp)
                {
                    temp.CancelBuild();
                }
            }
            hotkeyCancelBuild = false;
        }
        // Countdown for the double-click window opened by a single select. Once it expires, the
        // next click starts a fresh selection.
        if (leftMouseClicked)
        {
            if (leftMouseClickTimer > 0f)
            {
                leftMouseClickTimer -= Time.deltaTime;
            }
            else
            {
                leftMouseClicked = false;
            }
        }

        // VR pass. Only the SteamVR path reads controllers; the Oculus and PSVR paths only
        // re-clamp the camera position.
        if (isRunVR)
        {
            if (Option.isSteamVR)
            {
                // Cursor results and this frame's button edges are reset, so a missing or invalid
                // right controller leaves every press false this frame.
                this.hit = default(RaycastHit);
                cursorHitUnit = null;
                cursorHitUnitStatus = null;
                hitOwnUnit = false;
                hitAllianceUnit = false;
                bool rightTriggerDown = false;
                bool rightTriggerUp = false;
                bool rightSpecialSkill = false;
                bool rightMenuButton = false;
                Vector3 rightRawDirection = Vector3.zero;

                vrCameraDirection = viveHead.transform.forward;

                if (viveRight && viveRight.isValid)
                {
                    // Release is tested before press, so if both edges report in one frame the
                    // release wins. When neither fires, both edge flags are cleared, and only
                    // vrRightTriggerDraggingStarted carries a drag into later frames.
                    device = SteamVR_Controller.Input((int)viveRight.index);

                    if (device.GetPressUp(SteamVR_Controller.ButtonMask.Trigger))
                    {
                        rightTriggerUp = true;
                        vrRightTriggerDraggingStart = false;
                        vrRightTriggerDraggingEnd = true;
                    }
                    else if (device.GetPressDown(SteamVR_Controller.ButtonMask.Trigger))
                    {
                        rightTriggerDown = true;
                        vrRightTriggerDraggingStart = true;
                        vrRightTriggerDraggingEnd = false;
                    }
                    else
                    {
                        vrRightTriggerDraggingStart = false;
                        vrRightTriggerDraggingEnd = false;
                    }

                    if (device.GetPressDown(SteamVR_Controller.ButtonMask.ApplicationMenu))
                    {
                        rightMenuButton = true;
                    }

                    // Grip returns the view. In a mission game it moves to the current mission
                    // position unless that is Vector3.zero; otherwise it moves to basePoint, set
                    // by initializeCamera.
                    if (device.GetPressDown(SteamVR_Controller.ButtonMask.Grip))
                    {
                        if (playerSet.getIsMissionGame())
                        {
                            if (playerSet.getCurrentMissionPosition() != Vector3.zero)
                            {
                                moveCamera(playerSet.getCurrentMissionPosition());
                            }
                        }
                        else
                        {
                            moveCamera(basePoint);
                        }
                    }

                    // Laser direction of the right controller; it stays Vector3.zero when the
                    // controller is invalid.
                    rightRawDirection = viveRight.getLaserDirection();
                }

                // Cooldown after a VR attack-move order. While it is above zero, a trigger release
                // on open ground gives a plain formation move instead.
                if (vrFastMoveTimer > 0f)
                {
                    vrFastMoveTimer -= Time.deltaTime;
                } 

                // Menu-button double press. A first press (the else branch below) selects all
                // combat units and opens a vrFastSelectTime window. A second press inside that
                // window switches to type 2 and selects a building instead; type 2 ignores further
                // presses until the window runs out.
                if (vrFastSelectTimer > 0f)
                {
                    if (vrFastSelectType == 1)
                    {
                        if (rightMenuButton)
                        {
                            vrFastSelectType = 2;
                            // Building list from tm.pickBuildingList with the fixed argument 204.
                            // Each entry must carry a TrainUnit component, because its inTraining
                            // flag is read without a null check.
                            List<UnitStatusControl> buildings = tm.pickBuildingList(playerId, 204);
                            UnitStatusControl unitStatusControl = null;
                            if (buildings != null && buildings.Count > 0)
                            {
                                // The loop does not stop at a match, so the last building not in
                                // training wins; if every building is training, the first one is
                                // used.
                                for (int i = 0; i < buildings.Count; i++ )
                                {
                                    TrainUnit temp = buildings[i].GetComponent<TrainUnit>();
                                    if (!temp.inTraining)
                                    {
                                        unitStatusControl = buildings[i];
                                    }
                                }
                                if (unitStatusControl == null)
                                {
                                    unitStatusControl = buildings[0];
                                }
                                NFSelectManager.temp.deselectAll();
                                objectSelected = false;
                                buildingSelected = false;
                                clearHotkey();
                                NFSelectManager.temp.addObject(unitStatusControl.gameObject);
                                unitStatusControl.SayWhat();
                            }
                            else
                            {
                                NFSelectManager.temp.deselectAll();
                                objectSelected = false;
                                buildingSelected = false;
                                clearHotkey();
                            }
                        }
                        else
                        {
                            vrFastSelectTimer -= Time.deltaTime;
                        }
                    }
                    else if (vrFastSelectType == 2)
                    {
                        vrFastSelectTimer -= Time.deltaTime;
                    }
                }
                else
                {
                    // First press: replaces the selection with all combat units, voices the first
                    // one, and sets rightSpecialSkill, which later in this frame cancels build
                    // placement or air support targeting. A second press within the window does
                    // not set it.
                    if (rightMenuButton)
                    {
                        vrFastSelectType = 1;
                        vrFastSelectTimer = vrFastSelectTime;
                        NFSelectManager.temp.deselectAll();
                        objectSelected = false;
                        buildingSelected = false; 
                        clearHotkey();

                        List<GameObject> units = tm.getAllCombatUnits(playerId);
                        if (units.Count > 0)
                        {
                            for (int i = 0; i < units.Count; i++)
                            {
                                NFSelectManager.temp.addObject(units[i]);
                            }
                            units[0].GetComponent<UnitStatusControl>().SayWhat();
                        }
                        rightSpecialSkill = true;
                    }
                    else
                    {
                        // With no press and no open window, the type returns to idle.
                        vrFastSelectType = 0;
                    }
                }

                // VR build placement follows the desktop flow. A trigger press starts a hold
                // timer, and after previewButtonClickTime of holding, the preview turns toward the
                // laser point. Release places it and the menu button cancels; otherwise the
                // preview follows the laser and hides when the laser misses layer mask 65536.
                if (buttonBuild)
                {
                    clearHotkey();

                    if (device.GetPressDown(SteamVR_Controller.ButtonMask.Trigger))
                    {
                        previewButtonClicked = true;
                        previewButtonClickTimer = previewButtonClickTime;
                    }

                    Ray rayBuild = new Ray(viveRight.transform.position, rightRawDirection);
                    RaycastHit hitBuild = default(RaycastHit);
                    // Any pointer arrow is hidden while a building preview is active.
                    updateVRArrow(0);

                    if (previewButtonClicked)
                    {
                        if (previewButtonClickTimer > 0)
                        {
                            previewButtonClickTimer -= Time.deltaTime;
                        }
                        else
                        {
                            previewButtonClickTimer = 0;
                            if (Physics.Raycast(rayBuild, out hitBuild, Mathf.Infinity, 65536))
                            {
                                if (build.currentPreview)
                                {
                                    build.currentPreview.changeDirection(hitBuild.point);
                                }
                            }
                        }

                        // PlacePreview decides success. Only a successful placement ends build
                        // mode and clears the selection; on failure the player can aim again.
                        if (device.GetPressUp(SteamVR_Controller.ButtonMask.Trigger))
                        {
                            previewButtonClicked = false;
                            if (build.currentPreview)
                            {
                                buildTarget = build.currentPreview.transform.position;
                                if (build.PlacePreview(buildTarget))
                                {
                                    buttonBuild = false;
                                    NFSelectManager.temp.deselectAll();
                                    objectSelected = false;
                                }
                            }
                        }
                        else if (rightSpecialSkill)
                        {
                            previewButtonClicked = false;
                            build.RemoveBuild();
                            buttonBuild = false;
                        }
                    }
                    else if (rightSpecialSkill)
                    {
                        build.RemoveBuild();
                        buttonBuild = false;
                    }
                    else if (Physics.Raycast(rayBuild, out hitBuild, Mathf.Infinity, 65536))
                    {
                        if (build.currentPreview)
                        {
                            build.currentPreview.refresh(hitBuild.point);
                        }
                    }
                    else if (build.currentPreview)
                    {
                        build.currentPreview.hide();
                    }
                }

                // Selection ray from the right controller along its laser. The drag logic, the
                // pointer raycast and the touchpad teleport below all reuse it.
                ray = new Ray(viveRight.transform.position, rightRawDirection);

                this.hit = default(RaycastHit);
                this.hitAir = default(RaycastHit);

                // Advanced-only mode always measures drags in the local space of
                // vrSelectionMirror. A start on mask 65536 is re-projected: a second ray from the
                // head through that point is cast against mask -2147483648 to find the matching
                // point on the mirror.
                if (isVRSelectionAdvacnedOnly)
                {
                    if (vrRightTriggerDraggingStart)
                    {
                        if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 65536))
                        {
                            Ray raySelect = new Ray(viveHead.transform.position, (this.hit.point - viveHead.transform.position));

                            if (Physics.Raycast(raySelect, out this.hitAir, Mathf.Infinity, -2147483648))
                            {
                                // InverseTransformPoint turns the hit into mirror-local
                                // coordinates, so the box is compared and drawn on the mirror's
                                // local x and y axes.
                                vrRightTriggerStartPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                                vrRightTriggerDraggingStarted = true;
                                vrRightTriggerDraggingOnGround = true;
                            }
                            else
                            {
                                // Vector3.zero marks a drag that found no start point; the
                                // in-progress branch checks for it and keeps the box hidden.
                                vrRightTriggerStartPos = Vector3.zero;
                                vrRightTriggerDraggingStarted = false;
                            }
                        }
                        else if (Physics.Raycast(ray, out this.hitAir, Mathf.Infinity, -2147483648))
                        {
                            vrRightTriggerStartPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                            vrRightTriggerDraggingStarted = true;
                            vrRightTriggerDraggingOnGround = false;
                        }
                        else
                        {
                            vrRightTriggerStartPos = Vector3.zero;
                            vrRightTriggerDraggingStarted = false;
                        }
                        vrSelectionBoxAdvanced.hide();
                        vrSelectionBoxCoverUnitList.Clear();
                    }
                    else if (vrRightTriggerDraggingEnd)
                    {
                        if (vrRightTriggerDraggingStarted)
                        {
                            if (Physics.Raycast(ray, out this.hitAir, Mathf.Infinity, -2147483648))
                            {
                                Vector3 raycastHitPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                                // Both local spans must exceed 0.35, or the release selects
                                // nothing. A drag from (0, 0) to (0.5, 0.2) fails because its y
                                // span is only 0.2.
                                if (Mathf.Abs(vrRightTriggerStartPos.x - raycastHitPos.x) > minVRSelectionBoxDragRangeAdvanced && Mathf.Abs(vrRightTriggerStartPos.y - raycastHitPos.y) > minVRSelectionBoxDragRangeAdvanced)
                                {
                                    vrSelectionBoxAdvanced.refresh(vrRightTriggerStartPos, vrSelectionMirror.InverseTransformPoint(hitAir.point));
                                    vrSelectionBoxCoverUnitList = tm.findUnitsInVRSelectionBoxAdvanced(viveHead.transform, vrSelectionMirror.transform, vrRightTriggerStartPos, vrSelectionMirror.InverseTransformPoint(hitAir.point), playerId);
                                    // An empty result leaves the previous selection untouched.
                                    // Only a non-empty box replaces it, and only the first unit
                                    // voices a reply.
                                    if (vrSelectionBoxCoverUnitList.Count > 0)
                                    {
                                        NFSelectManager.temp.deselectAll();
                                        for (int i = 0; i < vrSelectionBoxCoverUnitList.Count; i++)
                                        {
                                            NFSelectManager.temp.addObject(vrSelectionBoxCoverUnitList[i].gameObject);
                                            if (i == 0)
                                            {
                                                vrSelectionBoxCoverUnitList[i].SayWhat();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        vrRightTriggerDraggingStart = false;
                        vrRightTriggerDraggingEnd = false;
                        vrRightTriggerDraggingStarted = false;
                        vrSelectionBoxAdvanced.hide();
                    }
                    else if (vrRightTriggerDraggingStarted)
                    {
                        if (vrRightTriggerStartPos != Vector3.zero)
                        {
                            if (Physics.Raycast(ray, out this.hitAir, Mathf.Infinity, -2147483648))
                            {
                                Vector3 raycastHitPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                                if (Mathf.Abs(vrRightTriggerStartPos.x - raycastHitPos.x) > minVRSelectionBoxDragRangeAdvanced && Mathf.Abs(vrRightTriggerStartPos.y - raycastHitPos.y) > minVRSelectionBoxDragRangeAdvanced)
                                {
                                    vrSelectionBoxAdvanced.refresh(vrRightTriggerStartPos, vrSelectionMirror.InverseTransformPoint(hitAir.point));
                                }
                                else
                                {
                                    vrSelectionBoxAdvanced.hide();
                                }
                            }
                            else
                            {
                                vrSelectionBoxAdvanced.hide();
                            }
                        }
                        else
                        {
                            vrSelectionBoxAdvanced.hide();
                        }
                    }
                    else if (vrSelectionMirrorPoint)
                    {
                        vrSelectionMirrorPoint.position = transform.position;
                        if (vrCameraDirection.x != 0f || vrCameraDirection.z != 0f)
                        {
                            vrSelectionMirrorPoint.forward = new Vector3(vrCameraDirection.x, 0f, vrCameraDirection.z);
                        }
                    }
                }
                else
                {
                    if (vrRightTriggerDraggingStart)
                    {
                        if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 65536))
                        {
                            vrRightTriggerStartPos = this.hit.point;
                            vrRightTriggerDraggingStarted = true;
                            vrRightTriggerDraggingOnGround = true;
                        }
                        else if (Physics.Raycast(ray, out this.hitAir, Mathf.Infinity, -2147483648))
                        {
                            vrRightTriggerStartPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                            vrRightTriggerDraggingStarted = true;
                            vrRightTriggerDraggingOnGround = false;
                        }
                        else
                        {
                            vrRightTriggerStartPos = Vector3.zero;
                            vrRightTriggerDraggingStarted = false;
                        }
                        vrSelectionBox.hide();
                        vrSelectionBoxAdvanced.hide();
                        vrSelectionBoxCoverUnitList.Clear();
                    }
                    else if (vrRightTriggerDraggingEnd)
                    {
                        if (vrRightTriggerDraggingOnGround)
                        {
                            if (vrRightTriggerDraggingStarted)
                            {
                                if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 65536))
                                {
                                    // Both the x and z spans must exceed 3.5 world units. A drag
                                    // from (10, 0, 10) to (15, 0, 12) fails because its z span is
                                    // only 2.
                                    if (Mathf.Abs(vrRightTriggerStartPos.x - this.hit.point.x) > minVRSelectionBoxDragRange)
                                    {
                                        if (Mathf.Abs(vrRightTriggerStartPos.z - this.hit.point.z) > minVRSelectionBoxDragRange)
                                        {
                                            vrSelectionBox.refresh(vrRightTriggerStartPos, this.hit.point);
                                            vrSelectionBoxCoverUnitList = tm.findUnitsInVRSelectionBox(vrRightTriggerStartPos, this.hit.point, playerId);
                                            if (vrSelectionBoxCoverUnitList.Count > 0)
                                            {
                                                NFSelectManager.temp.deselectAll();
                                                for (int i = 0; i < vrSelectionBoxCoverUnitList.Count; i++)
                                                {
                                                    NFSelectManager.temp.addObject(vrSelectionBoxCoverUnitList[i].gameObject);
                                                    if (i == 0)
                                                    {
                                                        vrSelectionBoxCoverUnitList[i].SayWhat();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The drag state is reset on every release, whether or not a box was
                            // accepted.
                            vrRightTriggerDraggingStart = false;
                            vrRightTriggerDraggingEnd = false;
                            vrRightTriggerDraggingStarted = false;
                            vrSelectionBox.hide();
                            vrSelectionBoxCoverUnitList.Clear();
                        }
                        else
                        {
                            if (vrRightTriggerDraggingStarted)
                            {
                                if (Physics.Raycast(ray, out this.hitAir, Mathf.Infinity, -2147483648))
                                {
                                    Vector3 raycastHitPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                                    if (Mathf.Abs(vrRightTriggerStartPos.x - raycastHitPos.x) > minVRSelectionBoxDragRangeAdvanced && Mathf.Abs(vrRightTriggerStartPos.y - raycastHitPos.y) > minVRSelectionBoxDragRangeAdvanced)
                                    {
                                        vrSelectionBoxAdvanced.refresh(vrRightTriggerStartPos, vrSelectionMirror.InverseTransformPoint(hitAir.point));
                                        vrSelectionBoxCoverUnitList = tm.findUnitsInVRSelectionBoxAdvanced(viveHead.transform, vrSelectionMirror.transform, vrRightTriggerStartPos, vrSelectionMirror.InverseTransformPoint(hitAir.point), playerId);
                                        if (vrSelectionBoxCoverUnitList.Count > 0)
                                        {
                                            NFSelectManager.temp.deselectAll();
                                            for (int i = 0; i < vrSelectionBoxCoverUnitList.Count; i++)
                                            {
                                                NFSelectManager.temp.addObject(vrSelectionBoxCoverUnitList[i].gameObject);
                                                if (i == 0)
                                                {
                                                    vrSelectionBoxCoverUnitList[i].SayWhat();
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            vrRightTriggerDraggingStart = false;
                            vrRightTriggerDraggingEnd = false;
                            vrRightTriggerDraggingStarted = false;
                            vrSelectionBoxAdvanced.hide();
                        }
                    }
                    else if (vrRightTriggerDraggingStarted)
                    {
                        if (vrRightTriggerDraggingOnGround)
                        {
                            if (vrRightTriggerStartPos != Vector3.zero)
                            {
                                if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 65536))
                                {
                                    if (Mathf.Abs(vrRightTriggerStartPos.x - this.hit.point.x) > minVRSelectionBoxDragRange)
                                    {
                                        if (Mathf.Abs(vrRightTriggerStartPos.z - this.hit.point.z) > minVRSelectionBoxDragRange)
                                        {
                                            vrSelectionBox.refresh(vrRightTriggerStartPos, this.hit.point);
                                        }
                                        else
                                        {
                                            vrSelectionBox.hide();
                                        }
                                    }
                                    else
                                    {
                                        vrSelectionBox.hide();
                                    }
                                }
                                else
                                {
                                    vrSelectionBox.hide();
                                }
                            }
                            else
                            {
                                vrSelectionBox.hide();
                            }
                        }
                        else
                        {
                            if (vrRightTriggerStartPos != Vector3.zero)
                            {
                                if (Physics.Raycast(ray, out this.hitAir, Mathf.Infinity, -2147483648))
                                {
                                    Vector3 raycastHitPos = vrSelectionMirror.InverseTransformPoint(hitAir.point);
                                    if (Mathf.Abs(vrRightTriggerStartPos.x - raycastHitPos.x) > minVRSelectionBoxDragRangeAdvanced && Mathf.Abs(vrRightTriggerStartPos.y - raycastHitPos.y) > minVRSelectionBoxDragRangeAdvanced)
                                    {
                                        vrSelectionBoxAdvanced.refresh(vrRightTriggerStartPos, vrSelectionMirror.InverseTransformPoint(hitAir.point));
                                    }
                                    else
                                    {
                                        vrSelectionBoxAdvanced.hide();
                                    }
                                }
                                else
                                {
                                    vrSelectionBoxAdvanced.hide();
                                }
                            }
                            else
                            {
                                vrSelectionBoxAdvanced.hide();
                            }
                        }
                    }
                    else if (vrSelectionMirrorPoint)
                    {
                        vrSelectionMirrorPoint.position = transform.position;
                        if (vrCameraDirection.x != 0f || vrCameraDirection.z != 0f)
                        {
                            vrSelectionMirrorPoint.forward = new Vector3(vrCameraDirection.x, 0f, vrCameraDirection.z);
                        }
                    }
                }

                // Pointer raycast for commands, using layer mask 2080319487. A hit on layer 5
                // counts as no hit and hides the arrow.
                if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 2080319487))
                {
                    if (hit.transform.gameObject.layer != 5)
                    {
                        // Tags are read on the root transform of the hit collider, so pointing at
                        // any child collider targets the whole unit or building.
                        cursorHitUnit = hit.collider.transform.root;
                        // Air support targeting overrides normal clicks. Type 1 aims at a ground
                        // spot with a TargetArrow, type 2 applies to one friendly unit, and any
                        // other type cancels targeting at once.
                        if (buttonAirSupport)
                        {
                            if (airSupport.targetType != 1 && airSupport.targetType != 2)
                            {
                                buttonAirSupport = false;
                                hotkeyAttackMove = false;
                            }
                            if (airSupport.targetType == 1)
                            {
                                updateVRArrow(0);

                                // The target marker is created on the first targeting frame from
                                // the air support's TalentDataSet, then moved each later frame to
                                // the ground point under the pointer.
                                if (tempTargetArrow == null)
                                {
                                    TalentDataSet talentDataSet = UnitData.ud.getAirSupportData(airSupport.airSupportType);
                                    tempTargetArrow = createTargetArrow(talentDataSet.iconType, getFixedPosition(hit.point));
                                    tempTargetArrow.start(talentDataSet.iconRadius, talentDataSet.airSupportWaitTime);
                                }
                                else
                                {
                                    tempTargetArrow.refresh(getFixedPosition(tm.getGroundHitPoint(hit.point)));
                                }

                                // A trigger press fires. On a unit or building the target is its
                                // root position, otherwise the clamped hit point. The marker plays
                                // its click and is released, so the next targeting session creates
                                // a new one.
                                if (rightTriggerDown)
                                {
                                    clearHotkey();
                                    buttonAirSupport = false;
                                    if (cursorHitUnit.CompareTag("NFUnit"))
                                    {
                                        airSupportTarget = cursorHitUnit.position;
                                    }
                                    else if (cursorHitUnit.CompareTag("NFBuilding"))
                                    {
                                        airSupportTarget = cursorHitUnit.position;
                                    }
                                    else
                                    {
                                        airSupportTarget = getFixedPosition(hit.point);
                                    }

                                    airSupport.castToGround(airSupportTarget);
                                    if (tempTargetArrow)
                                    {
                                        tempTargetArrow.click();
                                        tempTargetArrow = null;
                                    }
                                }
                                else if (rightSpecialSkill)
                                {
                                    buttonAirSupport = false;
                                    hotkeyAttackMove = false;
                                    if (tempTargetArrow)
                                    {
                                        tempTargetArrow.close();
                                        tempTargetArrow = null;
                                    }
                                }
                            }
                            else if (airSupport.targetType == 2)
                            {
                                if (cursorHitUnit.CompareTag("NFUnit"))
                                {
                                    tempFriendlyTarget = cursorHitUnit.GetComponent<UnitStatusControl>();
                                    if (tempFriendlyTarget.playerId == playerId && tempFriendlyTarget.isActiveUnit() && tempFriendlyTarget.canLevelUp())
                                    {
                                        updateVRArrow(5);
                                        if (rightTriggerUp)
                                        {
                                            airSupport.castToUnit(tempFriendlyTarget);
                                            clearHotkey();
                                            currentVRArrow.click();
                                            buttonAirSupport = false;
                                        }
                                        else if (rightSpecialSkill)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                    }
                                    else
                                    {
                                        updateVRArrow(5);
                                        if (rightSpecialSkill)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                        else if (rightTriggerUp)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                    }
                                }
                                else if (cursorHitUnit.CompareTag("NFBuilding"))
                                {
                                    tempFriendlyTarget = cursorHitUnit.GetComponent<UnitStatusControl>();
                                    if (tempFriendlyTarget.playerId == playerId && !tempFriendlyTarget.isNeutralBuilding)
                                    {
                                        updateVRArrow(5);
                                        if (rightSpecialSkill)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                        else if (rightTriggerUp)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                    }
                                }
                                else if (cursorHitUnit.CompareTag("NFFirebase"))
                                {
                                    tempFriendlyTarget = cursorHitUnit.GetComponent<UnitStatusControl>();
                                    if (tempFriendlyTarget.playerId == playerId && !tempFriendlyTarget.isNeutralBuilding)
                                    {
                                        updateVRArrow(5);
                                        if (rightSpecialSkill)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                        else if (rightTriggerUp)
                                        {
                                            buttonAirSupport = false;
                                            hotkeyAttackMove = false;
                                        }
                                    }
                                }
                                else
                                {
                                    updateVRArrow(5);
                                    if (rightSpecialSkill)
                                    {
                                        buttonAirSupport = false;
                                        hotkeyAttackMove = false;
                                    }
                                }
                            }
                            else
                            {
                                buttonAirSupport = false;
                                hotkeyAttackMove = false;
                            }
                        }
                        else if (cursorHitUnit.CompareTag("NFUnit"))
                        {
                            cursorHitUnitStatus = cursorHitUnit.GetComponent<UnitStatusControl>();
                            if (cursorHitUnitStatus.playerId == playerId)
                            {
                                hitOwnUnit = true;
                            }
                            else if (cursorHitUnitStatus.teamId == teamId)
                            {
                                hitAllianceUnit = true;
                            }

                            if (rightTriggerDown)
                            {
                                clearHotkey();

                                if (hitOwnUnit)
                                {
                                    // With infantry selected, pressing on one of this player's
                                    // APCs orders the selection to garrison into it.
                                    if (tempInfantryUnitStatusControl && cursorHitUnitStatus.isAPC)
                                    {
                                        updateVRArrow(1);
                                        currentVRArrow.click();
                                        GroupControl.gc.FormationGarrison(NFSelectManager.temp.objects, cursorHitUnit);
                                        tempInfantryUnitStatusControl.SayYes();
                                    }
                                    else if (leftMouseClicked)
                                    {
                                        if (cursorHitUnit.gameObject == clickedUnit)
                                        {
                                            clickedUnitGroup = tm.getSameTypeUnit(clickedUnit.transform.position, clickedUnitRange, playerId, clickedUnitType);
                                            for (int i = 0; i < clickedUnitGroup.Count; i++)
                                            {
                                                if (clickedUnitGroup[i] != clickedUnit)
                                                {
                                                    NFSelectManager.temp.addObject(clickedUnitGroup[i]);
                                                }
                                            }
                                        }
                                        leftMouseClicked = false;
                                    }
                                    else
                                    {
                                        NFSelectManager.temp.deselectAll();
                                        if (cursorHitUnitStatus.canBeSelected)
                                        {
                                            NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                            cursorHitUnitStatus.SayWhat();
                                            objectSelected = true;
                                            buildingSelected = false;
                                            leftMouseClicked = true;
                                            leftMouseClickTimer = leftMouseClickTime;
                                            clickedUnit = cursorHitUnit.gameObject;
                                            clickedUnitType = cursorHitUnitStatus.unitType;
                                        }
                                    }
                                }
                                else
                                {
                                    clearHotkey();

                                    // Pressing on another player's unit with something selected.
                                    // If a building is selected, only a factory sets a relay
                                    // point. Units attack a revealed non-allied target and
                                    // otherwise move to the point, using attack-move when the info
                                    // panel's attack-move mode is on.
                                    if (NFSelectManager.temp.hasUnitSelected())
                                    {
                                        if (NFSelectManager.temp.objects[0].CompareTag("NFBuilding"))
                                        {
                                            Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                            if (building.isFactory)
                                            {
                                                gui.temp.setCursorState("move");
                                                building.setRelayPoint(getFixedPosition(hit.point));
                                                building.transform.GetComponent<UnitStatusControl>().SayYes();
                                            }
                                        }
                                        else if (cursorHitUnitStatus.revealed && !hitAllianceUnit)
                                        {
                                            updateVRArrow(4);
                                            currentVRArrow.click();
                                            GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                        }
                                        else
                                        {
                                            updateVRArrow(1);
                                            currentVRArrow.click();
                                            if (gameInfoPanel.getAttackMoveMode())
                                            {
                                                GroupControl.gc.MoveToAttack(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                            }
                                            else
                                            {
                                                GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                            }
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                    }
                                    else
                                    {
                                        updateVRArrow(0);
                                    }
                                }
                            }
                            else if (NFSelectManager.temp.hasUnitSelected())
                            {
                                if (!hitOwnUnit)
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isAPC && cursorHitUnitStatus.playerId == "0")
                                        {
                                            updateVRArrow(1);
                                        }
                                        else if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            updateVRArrow(4);
                                        }
                                        else
                                        {
                                            updateVRArrow(1);
                                        }
                                    }
                                    else
                                    {
                                        if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            updateVRArrow(4);
                                        }
                                        else
                                        {
                                            updateVRArrow(1);
                                        }
                                    }
                                }
                                else
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isAPC)
                                        {
                                            updateVRArrow(1);
                                        }
                                        else
                                        {
                                            updateVRArrow(3);
                                        }
                                    }
                                    else
                                    {
                                        updateVRArrow(3);
                                    }
                                }
                            }
                            else if (!hitOwnUnit)
                            {
                                updateVRArrow(0);
                            }
                            else
                            {
                                updateVRArrow(3);
                            }
                        }
                        else if (cursorHitUnit.CompareTag("NFBuilding"))
                        {
                            cursorHitUnitStatus = cursorHitUnit.GetComponent<UnitStatusControl>();
                            if (cursorHitUnitStatus.playerId == playerId)
                            {
                                hitOwnUnit = true;
                            }
                            else if (cursorHitUnitStatus.teamId == teamId)
                            {
                                hitAllianceUnit = true;
                            }

                            if (rightTriggerDown)
                            {
                                clearHotkey();
                                
                                if (hitOwnUnit)
                                {
                                    NFSelectManager.temp.deselectAll();
                                    if (cursorHitUnitStatus.canBeSelected)
                                    {
                                        NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                        cursorHitUnitStatus.SayWhat();
                                        objectSelected = true;
                                        buildingSelected = false;
                                        clickedUnit = cursorHitUnit.gameObject;
                                        clickedUnitType = cursorHitUnitStatus.unitType;
                                    }
                                }
                                else if (NFSelectManager.temp.hasUnitSelected())
                                {
                                    if (cursorHitUnitStatus.revealed && !hitAllianceUnit)
                                    {
                                        updateVRArrow(4);
                                        currentVRArrow.click();
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else
                                    {
                                        updateVRArrow(1);
                                        currentVRArrow.click();
                                        if (gameInfoPanel.getAttackMoveMode())
                                        {
                                            GroupControl.gc.MoveToAttack(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                        }
                                        else
                                        {
                                            GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                        }
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else
                                {
                                    updateVRArrow(0);
                                }
                            }
                            else if (NFSelectManager.temp.hasUnitSelected())
                            {
                                if (!hitOwnUnit)
                                {
                                    if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        updateVRArrow(4);
                                    }
                                    else
                                    {
                                        updateVRArrow(1);
                                    }
                                }
                                else
                                {
                                    updateVRArrow(3);
                                }
                            }
                            else if (!hitOwnUnit)
                            {
                                updateVRArrow(0);
                            }
                            else
                            {
                                updateVRArrow(3);
                            }
                        }
                        else if (cursorHitUnit.CompareTag("NFFirebase"))
                        {
                            cursorHitUnitStatus = cursorHitUnit.GetComponent<UnitStatusControl>();
                            tempFirebase = cursorHitUnit.GetComponent<Firebase>();
                            if (cursorHitUnitStatus.playerId == playerId)
                            {
                                hitOwnUnit = true;
                            }
                            else if (cursorHitUnitStatus.teamId == teamId)
                            {
                                hitAllianceUnit = true;
                            }

                            if (rightTriggerDown)
                            {
                                clearHotkey();

                                if (tempInfantryUnitStatusControl)
                                {
                                    if (!hitOwnUnit && cursorHitUnitStatus.isNeutralBuilding && cursorHitUnitStatus.playerId == "0")
                                    {
                                        if (tempFirebase && !tempFirebase.isBaseFirebase)
                                        {
                                            updateVRArrow(1);
                                            currentVRArrow.click();
                                            GroupControl.gc.FormationGarrison(NFSelectManager.temp.objects, cursorHitUnit);
                                            tempInfantryUnitStatusControl.SayYes();
                                        }
                                        else
                                        {
                                            updateVRArrow(1);
                                            currentVRArrow.click();
                                            if (gameInfoPanel.getAttackMoveMode())
                                            {
                                                GroupControl.gc.MoveToAttack(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                            }
                                            else
                                            {
                                                GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                            }
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                    }
                                    else if (!hitOwnUnit && !hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        updateVRArrow(4);
                                        currentVRArrow.click();
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else if (hitOwnUnit && tempInfantryUnitStatusControl != null && tempFirebase && !tempFirebase.isBaseFirebase)
                                    {
                                        updateVRArrow(1);
                                        currentVRArrow.click();
                                        GroupControl.gc.FormationGarrison(NFSelectManager.temp.objects, cursorHitUnit);
                                        tempInfantryUnitStatusControl.SayYes();
                                    }
                                    else
                                    {
                                        NFSelectManager.temp.deselectAll();
                                        if (cursorHitUnitStatus.canBeSelected)
                                        {
                                            NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                            cursorHitUnitStatus.SayWhat();
                                            objectSelected = true;
                                            buildingSelected = false;
                                            clickedUnit = cursorHitUnit.gameObject;
                                            clickedUnitType = cursorHitUnitStatus.unitType;
                                        }
                                    }
                                }
                                else if (hitOwnUnit)
                                {
                                    NFSelectManager.temp.deselectAll();
                                    if (cursorHitUnitStatus.canBeSelected)
                                    {
                                        NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                        cursorHitUnitStatus.SayWhat();
                                        objectSelected = true;
                                        buildingSelected = false;
                                        clickedUnit = cursorHitUnit.gameObject;
                                        clickedUnitType = cursorHitUnitStatus.unitType;
                                    }
                                }
                                else if (NFSelectManager.temp.hasUnitSelected())
                                {
                                    if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        updateVRArrow(4);
                                        currentVRArrow.click();
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else
                                    {
                                        updateVRArrow(1);
                                        currentVRArrow.click();
                                        if (gameInfoPanel.getAttackMoveMode())
                                        {
                                            GroupControl.gc.MoveToAttack(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                        }
                                        else
                                        {
                                            GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                        }
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else
                                {
                                    updateVRArrow(0);
                                }
                            }
                            else if (NFSelectManager.temp.hasUnitSelected())
                            {
                                if (!hitOwnUnit)
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isFireBase && cursorHitUnitStatus.playerId == "0" && tempFirebase && !tempFirebase.isBaseFirebase)
                                        {
                                            updateVRArrow(1);
                                        }
                                        else if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            updateVRArrow(4);
                                        }
                                        else
                                        {
                                            updateVRArrow(0);
                                        }
                                    }
                                    else
                                    {
                                        if (cursorHitUnitStatus.isFireBase && cursorHitUnitStatus.playerId == "0")
                                        {
                                            updateVRArrow(0);
                                        }
                                        else if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            updateVRArrow(4);
                                        }
                                        else
                                        {
                                            updateVRArrow(0);
                                        }
                                    }
                                }
                                else
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isFireBase && tempFirebase && !tempFirebase.isBaseFirebase)
                                        {
                                            updateVRArrow(1);
                                        }
                                        else
                                        {
                                            updateVRArrow(3);
                                        }
                                    }
                                    else
                                    {
                                        updateVRArrow(3);
                                    }
                                }
                            }
                            else if (!hitOwnUnit)
                            {
                                updateVRArrow(0);
                            }
                            else
                            {
                                updateVRArrow(3);
                            }
                        }
                        else if (rightSpecialSkill)
                        {
                            clearHotkey();
                            updateVRArrow(0);
                        }
                        else if (rightTriggerUp)
                        {
                            clearHotkey();

                            if (objectSelected)
                            {
                                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                                {
                                    updateVRArrow(1);
                                    currentVRArrow.click();
                                    // Selections whose first object is on layer 11, 12 or 13 get
                                    // FormationAirMove instead of ground formation orders.
                                    if (NFSelectManager.temp.objects[0].layer == 11 || NFSelectManager.temp.objects[0].layer == 12 || NFSelectManager.temp.objects[0].layer == 13)
                                    {
                                        GroupControl.gc.FormationAirMove(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                    else
                                    {
                                        // VR attack-move is rate-limited. It runs only when
                                        // vrFastMoveTimer has expired and then restarts it, so a
                                        // second release within 0.25 s becomes a plain formation
                                        // move.
                                        if (gameInfoPanel.getAttackMoveMode() && vrFastMoveTimer <= 0f)
                                        {
                                            GroupControl.gc.MoveToAttack(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                            vrFastMoveTimer = vrFastMoveTime;
                                        }
                                        else
                                        {
                                            GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                        }
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFBuilding"))
                                {
                                    // A selected factory gets a relay point. A selected firebase
                                    // sets the relay point on its FireBaseCommander, so the first
                                    // selected object must carry that component.
                                    Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                    if (building.isFactory)
                                    {
                                        updateVRArrow(0);
                                        building.setRelayPoint(getFixedPosition(hit.point));
                                        building.transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFFirebase"))
                                {
                                    Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                    updateVRArrow(0);
                                    FireBaseCommander firebaseCommander = NFSelectManager.temp.objects[0].transform.GetComponent<FireBaseCommander>();
                                    firebaseCommander.setRelayPoint(getFixedPosition(hit.point));
                                    building.transform.GetComponent<UnitStatusControl>().SayYes();
                                }
                            }
                        }
                        else
                        {
                            updateVRArrow(1);
                        }
                    }
                    else
                    {
                        updateVRArrow(0);
                    }
                }
                else
                {
                    updateVRArrow(0);
                }

                // Warning countdown. In VR there is no Space jump; the alert only expires.
                if (isWarning)
                {
                    if (warningTimer > 0)
                    {
                        warningTimer -= Time.deltaTime;
                    }
                    else
                    {
                        isWarning = false;
                    }
                }

                // tempPosition is the working position that any VR movement below adjusts before
                // the single clamp at the end.
                tempPosition = transform.position;
                bottomPoint = tm.getGroundHitPoint(transform.position);

                // Teleport mode: releasing the touchpad jumps to the laser's ground point through
                // moveCamera, which sets the height and back-offset. It then returns, so the final
                // clamp, Esc handling and firebaseEnterArrow are skipped this frame.
                if (vrCameraTransport)
                {
                    if (viveRight && viveRight.isValid)
                    {
                        device = SteamVR_Controller.Input((int)viveRight.index);
                        if (device.GetPressUp(SteamVR_Controller.ButtonMask.Touchpad))
                        {
                            if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 65536))
                            {
                                moveCamera(getFixedPosition(hit.point));
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (viveRight && viveRight.isValid)
                    {
                        device = SteamVR_Controller.Input((int)viveRight.index);
                        if (device.GetPress(SteamVR_Controller.ButtonMask.Touchpad))
                        {
                            vrDirection = device.GetAxis(EVRButtonId.k_EButton_Axis0);
                            // Slide mode adds the touchpad axis times vrCameraMoveSpeed per frame,
                            // not per second. With speed 2 and axis (0.5, −1), the camera moves 1
                            // on x and −2 on z each frame.
                            tempPosition = tempPosition + new Vector3(vrDirection.x * vrCameraMoveSpeed, 0, vrDirection.y * vrCameraMoveSpeed);
                        }
                    }
                }
            }
            else if (Option.isOculus)
            {
                tempPosition = transform.position;
                bottomPoint = tm.getGroundHitPoint(transform.position);
            }
            else if (Option.isPSVR)
            {
                tempPosition = transform.position;
                bottomPoint = tm.getGroundHitPoint(transform.position);
            }

            // Otherwise the VR pass ends by clamping x and z into the map box.
            transform.position = getFixedPosition(tempPosition);

        }
        else
        {
            // Desktop glide started by changeCamera; the factor is elapsed time over total, so
            // changeTime 2 and timer 1.5 give 0.25. Input is ignored until the glide ends. Then
            // the exact end pose is set, Option.hideUI is cleared and the movie flag is cleared.
            if (cameraChangeTimer > 0f)
            {
                cameraChangeTimer -= Time.deltaTime;
                factor = (cameraChangeTime - cameraChangeTimer) / cameraChangeTime;
                transform.position = Vector3.Lerp(cameraChangeStartPos, cameraChangeEndPos, factor);
                transform.rotation = Quaternion.Lerp(cameraChangeStartRotation, cameraChangeEndRotaion, factor);
                if (!useFreeCamera)
                {
                    setFieldOfViewFixed();
                } else 
                {
                    setFieldOfView();
                }
                if (cameraChangeTimer <= 0f)
                {
                    transform.position = cameraChangeEndPos;
                    transform.rotation = cameraChangeEndRotaion;
                    Option.hideUI = false;
                    setMovie(false);
                }
                return;
            }

            // Held-key polling for free-camera movement. The flags are set in both modes, but only
            // the free-camera branch below reads them.
            if (Input.GetKey(keyCodeW))
            {
                keyW = true;
            }
            else
            {
                keyW = false;
            }

            if (Input.GetKey(keyCodeS))
            {
                keyS = true;
            }
            else
            {
                keyS = false;
            }

            if (Input.GetKey(keyCodeA))
            {
                keyA = true;
            }
            else
            {
                keyA = false;
            }

            if (Input.GetKey(keyCodeD))
            {
                keyD = true;
            }
            else
            {
                keyD = false;
            }

            if (Input.GetKey(keyCodeQ))
            {
                keyQ = true;
            }
            else
            {
                keyQ = false;
            }

            if (Input.GetKey(keyCodeE))
            {
                keyE = true;
            }
            else
            {
                keyE = false;
            }

            if (Input.GetKeyDown(keyCodeSpace))
            {
                keySpace = true;
            }

            // The middle mouse button or Left Command enables mouse-look in the free camera.
            if (Input.GetKey(KeyCode.Mouse2) || Input.GetKey(KeyCode.LeftCommand))
            {
                mouseMid = true;
            }
            else
            {
                mouseMid = false;
            }

            if (Input.GetKey(KeyCode.LeftShift))
            {
                keyLeftShift = true;
            }
            else
            {
                keyLeftShift = false;
            }

            if (Input.GetKey(KeyCode.LeftAlt))
            {
                keyLeftAlt = true;
            }
            else
            {
                keyLeftAlt = false;
            }

            // F1–F9 go straight to the unit detail panel's upper hotkeys.
            if (Input.GetKeyDown(KeyCode.F1))
            {
                unitDetail.clickUpperHotkey(KeyCode.F1);
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                unitDetail.clickUpperHotkey(KeyCode.F2);
            }

            if (Input.GetKeyDown(KeyCode.F3))
            {
                unitDetail.clickUpperHotkey(KeyCode.F3);
            }

            if (Input.GetKeyDown(KeyCode.F4))
            {
                unitDetail.clickUpperHotkey(KeyCode.F4);
            }

            if (Input.GetKeyDown(KeyCode.F5))
            {
                unitDetail.clickUpperHotkey(KeyCode.F5);
            }

            if (Input.GetKeyDown(KeyCode.F6))
            {
                unitDetail.clickUpperHotkey(KeyCode.F6);
            }

            if (Input.GetKeyDown(KeyCode.F7))
            {
                unitDetail.clickUpperHotkey(KeyCode.F7);
            }

            if (Input.GetKeyDown(KeyCode.F8))
            {
                unitDetail.clickUpperHotkey(KeyCode.F8);
            }

            if (Input.GetKeyDown(KeyCode.F9))
            {
                unitDetail.clickUpperHotkey(KeyCode.F9);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                keyEsc = true;
            }

            // Global key codes
            if (!useFreeCamera)
            {
                // The fixed camera pans by screen edge, so its movement letters double as unit
                // hotkeys: A attack-move, D reverse, Q combat units, E planes, W constructor, C
                // get in, X get out, S stop. The free camera needs WASD to move and uses F, C, G,
                // Z, X and R instead.
                if (Input.GetKeyDown(keyCodeA))
                {
                    // Attack-move stays armed until clearHotkey runs; the next left click on open
                    // ground turns it into a MoveToAttack order.
                    hotkeyAttackMove = true;
                    unitDetail.ClickGlobalButton(1);
                }

                if (Input.GetKeyDown(keyCodeD))
                {
                    hotkeyReverseMove = true;
                    unitDetail.ClickGlobalButtonHotkey(2);
                }

                // Extra Hotkeys
                if (Input.GetKeyDown(keyCodeQ))
                {
                    hotkeySelectCombatUnits = true;
                }

                if (Input.GetKeyDown(keyCodeE))
                {
                    hotkeySelectCombatPlanes = true;
                }

                if (Input.GetKeyDown(keyCodeW))
                {
                    hotkeySelectConstructor = true;
                }

                if (Input.GetKeyDown(keyCodeC))
                {
                    hotkeyGetIn = true;
                    unitDetail.ClickGlobalButtonHotkey(4);
                }

                if (Input.GetKeyDown(keyCodeX))
                {
                    hotkeyGetOut = true;
                    unitDetail.ClickGlobalButtonHotkey(5);
                }

                if (Input.GetKeyDown(keyCodeS))
                {
                    hotkeyStopMove = true;
                    unitDetail.ClickGlobalButton(6);
                }
            }
            else
            {
                if (Input.GetKeyDown(keyCodeF))
                {
                    hotkeyAttackMove = true;
                    unitDetail.ClickGlobalButton(1);
                }

                if (Input.GetKeyDown(keyCodeC))
                {
                    hotkeyReverseMove = true;
                    unitDetail.ClickGlobalButtonHotkey(2);
                }

                // Extra Hotkeys
                if (Input.GetKeyDown(keyCodeG))
                {
                    hotkeySelectCombatUnits = true;
                    unitDetail.ClickGlobalButton(3);
                }

                if (Input.GetKeyDown(keyCodeZ))
                {
                    hotkeyGetIn = true;
                    unitDetail.ClickGlobalButtonHotkey(4);
                }

                if (Input.GetKeyDown(keyCodeX))
                {
                    hotkeyGetOut = true;
                    unitDetail.ClickGlobalButtonHotkey(5);
                }

                if (Input.GetKeyDown(keyCodeR))
                {
                    hotkeyStopMove = true;
                    unitDetail.ClickGlobalButton(6);
                }
            }

            // O, P, L and H are read by literal key name, not through the rebindable codes.
            if (Input.GetKeyDown("o"))
            {
                keyO = true;
            }

            if (Input.GetKeyDown("p"))
            {
                keyP = true;
            }

            if (Input.GetKeyDown("l"))
            {
                keyL = true;
            }

            if (Input.GetKeyDown("h"))
            {
                keyH = true;
            }

            if (keyLeftAlt)
            {
                showAllHPBar = true;
            }
            else
            {
                showAllHPBar = false;
            }

            // Group double-press countdown. When it runs out, the next digit opens a new window.
            if (groupKeyPressed)
            {
                if (groupKeyTimer > 0)
                {
                    groupKeyTimer -= Time.deltaTime;
                }
                else
                {
                    groupKeyPressed = false;
                }
            }

            // Ctrl+digit stores the current selection as group num. Only one digit counts per
            // frame, checked from 1 to 9 and then 0.
            if (Input.GetKey(KeyCode.LeftControl))
            {
                num = -1;
                if (Input.GetKeyDown("1") == true)
                {
                    num = 1;
                }
                else if (Input.GetKeyDown("2") == true)
                {
                    num = 2;
                }
                else if (Input.GetKeyDown("3") == true)
                {
                    num = 3;
                }
                else if (Input.GetKeyDown("4") == true)
                {
                    num = 4;
                }
                else if (Input.GetKeyDown("5") == true)
                {
                    num = 5;
                }
                else if (Input.GetKeyDown("6") == true)
                {
                    num = 6;
                }
                else if (Input.GetKeyDown("7") == true)
                {
                    num = 7;
                }
                else if (Input.GetKeyDown("8") == true)
                {
                    num = 8;
                }
                else if (Input.GetKeyDown("9") == true)
                {
                    num = 9;
                }
                else if (Input.GetKeyDown("0") == true)
                {
                    num = 0;
                }

                if (!num.Equals(-1))
                {
                    groupLists = NFSelectManager.temp.groupLists;
                    objects = NFSelectManager.temp.objects;

                    // Old members of the group lose their number before the list is cleared.
                    for (int i = 0; i < groupLists[num].Count; i++)
                    {
                        g = groupLists[num][i];
                        if (g != null)
                        {
                            g.GetComponent<UnitStatusControl>().assignNumber(-1);
                        }
                    }
                    groupLists[num].Clear();

                    // Each selected object leaves any earlier group and joins this one, so an
                    // object belongs to at most one group. Null entries are removed from the
                    // selection list.
                    for (int i = 0; i < objects.Count; i++)
                    {
                        g = objects[i];
                        if (g != null)
                        {
                            groupNum = g.GetComponent<UnitStatusControl>().getGroupNumber();
                            if (!groupNum.Equals(-1))
                            {
                                groupLists[groupNum].Remove(g);
                            }
                            g.GetComponent<UnitStatusControl>().assignNumber(num);
                            groupLists[num].Add(g);
                        }
                        else
                        {
                            objects.Remove(g);
                        }
                    }
                    NFSelectManager.temp.groupLists = groupLists;
                    NFSelectManager.temp.objects = objects;
                }
            }
            else
            {
                // A digit without Ctrl recalls group num and replaces the selection with the
                // group's non-null, selectable members. A second press of the same digit within
                // groupKeyTime also moves the camera to the member at index Count / 2, for example
                // index 2 of 5.
                num = -1;
                if (Input.GetKeyDown("1") == true)
                {
                    num = 1;
                }
                else if (Input.GetKeyDown("2") == true)
                {
                    num = 2;
                }
                else if (Input.GetKeyDown("3") == true)
                {
                    num = 3;
                }
                else if (Input.GetKeyDown("4") == true)
                {
                    num = 4;
                }
                else if (Input.GetKeyDown("5") == true)
                {
                    num = 5;
                }
                else if (Input.GetKeyDown("6") == true)
                {
                    num = 6;
                }
                else if (Input.GetKeyDown("7") == true)
                {
                    num = 7;
                }
                else if (Input.GetKeyDown("8") == true)
                {
                    num = 8;
                }
                else if (Input.GetKeyDown("9") == true)
                {
                    num = 9;
                }
                else if (Input.GetKeyDown("0") == true)
                {
                    num = 0;
                }

                if (!num.Equals(-1))
                {
                    if (!groupKeyPressed)
                    {
                        groupKeyPressed = true;
                        pressedKey = num;
                        groupKeyTimer = groupKeyTime;
                    }
                    else
                    {
                        if (num == pressedKey)
                        {
                            if (NFSelectManager.temp.groupLists[num].Count > 0)
                            {
                                returnUnit = NFSelectManager.temp.groupLists[num][NFSelectManager.temp.groupLists[num].Count / 2];
                                if (returnUnit != null)
                                {
                                    moveCamera(returnUnit.transform.position);
                                    returnUnit.GetComponent<UnitStatusControl>().SayWhat();
                                }
                            }
                        }
                    }

                    NFSelectManager.temp.deselectAll();
                    
                    for (int i = 0; i < NFSelectManager.temp.groupLists[num].Count; i++)
                    {
                        g = NFSelectManager.temp.groupLists[num][i];
                        if (g != null && g.GetComponent<UnitStatusControl>().canBeSelected)
                        {
                            NFSelectManager.temp.addObject(g);
                        }
                    }
                }
            }

            // Mouse ray for this frame; the cursor results are cleared before any branch can read
            // stale values.
            ray = camera.ScreenPointToRay(Input.mousePosition);
            this.hit = default(RaycastHit);
            cursorHitUnit = null;
            cursorHitUnitStatus = null;
            hitOwnUnit = false;
            hitAllianceUnit = false;

            // Desktop build placement. A left press outside the UI regions starts the hold timer
            // and hides the drag box. After previewButtonClickTime of holding, the preview turns
            // toward the cursor; otherwise it follows the cursor on mask 65536 and hides when the
            // cursor is off it. A left release places it; a right press cancels and removes it.
            if (buttonBuild)
            {
                clearHotkey();
                gui.temp.setCursorState("hover");

                if (Input.GetMouseButtonDown(0) && ClickOnValidArea(Input.mousePosition))
                {
                    previewButtonClicked = true;
                    previewButtonClickTimer = previewButtonClickTime;
                    gui.temp.setShowDragBox(false);
                }

                if (previewButtonClicked)
                {
                    if (previewButtonClickTimer > 0)
                    {
                        previewButtonClickTimer -= Time.deltaTime;
                    }
                    else
                    {
                        previewButtonClickTimer = 0;
                        Ray rayBuild = camera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hitBuild = default(RaycastHit);
                        if (Physics.Raycast(rayBuild, out hitBuild, Mathf.Infinity, 65536))
                        {
                            if (build.currentPreview)
                            {
                                build.currentPreview.changeDirection(hitBuild.point);
                            }
                        }
                    }
                }
                else
                {
                    Ray rayBuild = camera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitBuild = default(RaycastHit);
                    if (Physics.Raycast(rayBuild, out hitBuild, Mathf.Infinity, 65536))
                    {
                        if (build.currentPreview)
                        {
                            build.currentPreview.refresh(hitBuild.point);
                        }
                    }
                    else if (build.currentPreview)
                    {
                        build.currentPreview.hide();
                    }
                }

                // With no preview, a release simply leaves build mode. With a preview, build mode
                // ends only if PlacePreview succeeds.
                if (Input.GetMouseButtonUp(0) && ClickOnValidArea(Input.mousePosition))
                {
                    previewButtonClicked = false;
                    if (build.currentPreview)
                    {
                        buildTarget = build.currentPreview.transform.position;
                        if (build.PlacePreview(buildTarget))
                        {
                            gui.temp.setCursorState("move");
                            buttonBuild = false;
                            gui.temp.setShowDragBox(true);
                        }
                    }
                    else
                    {
                        gui.temp.setShowDragBox(true);
                        buttonBuild = false;
                    }
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    previewButtonClicked = false;
                    gui.temp.setShowDragBox(true);
                    build.RemoveBuild();
                    buttonBuild = false;

                }
            }

            // A cursor past the right edge of the screen skips all hover and click handling.
            if (Input.mousePosition.x < Screen.width)
            {
                if (Physics.Raycast(ray, out this.hit, Mathf.Infinity, 2080319487))
                {
                    cursorHitUnit = hit.collider.transform.root;

                    // Desktop air support follows the VR flow. Left click fires, right click
                    // cancels, and the cursor shape shows whether the target is valid; a type 2
                    // cast is accepted only on an own active unit that can level up.
                    if (buttonAirSupport)
                    {
                        if (airSupport.targetType == 1)
                        {
                            gui.temp.setCursorState("hoverTarget");
                            if (tempTargetArrow == null)
                            {
                                TalentDataSet talentDataSet = UnitData.ud.getAirSupportData(airSupport.airSupportType);
                                tempTargetArrow = createTargetArrow(talentDataSet.iconType, getFixedPosition(hit.point));
                                tempTargetArrow.start(talentDataSet.iconRadius, talentDataSet.airSupportWaitTime);
                            }
                            else
                            {
                                tempTargetArrow.refresh(getFixedPosition(tm.getGroundHitPoint(hit.point)));
                            }

                            if (Input.GetMouseButtonDown(0) && ClickOnValidArea(Input.mousePosition))
                            {
                                clearHotkey();
                                gui.temp.setCursorState("hoverTarget");
                                buttonAirSupport = false;
                                if (cursorHitUnit.CompareTag("NFUnit"))
                                {
                                    airSupportTarget = cursorHitUnit.position;
                                }
                                else if (cursorHitUnit.CompareTag("NFBuilding"))
                                {
                                    airSupportTarget = cursorHitUnit.position;
                                }
                                else
                                {
                                    airSupportTarget = getFixedPosition(hit.point);
                                }

                                airSupport.castToGround(airSupportTarget);
                                if (tempTargetArrow)
                                {
                                    tempTargetArrow.click();
                                    tempTargetArrow = null;
                                }
                            }
                            else if (Input.GetMouseButtonDown(1) && ClickOnValidArea(Input.mousePosition))
                            {
                                buttonAirSupport = false;
                                hotkeyAttackMove = false;
                                if (tempTargetArrow)
                                {
                                    tempTargetArrow.close();
                                    tempTargetArrow = null;
                                }
                            }
                        }
                        else if (airSupport.targetType == 2)
                        {
                            if (cursorHitUnit.CompareTag("NFUnit"))
                            {
                                tempFriendlyTarget = cursorHitUnit.GetComponent<UnitStatusControl>();
                                if (tempFriendlyTarget.playerId == playerId && tempFriendlyTarget.isActiveUnit() && tempFriendlyTarget.canLevelUp())
                                {
                                    gui.temp.setCursorState("hoverFriendlyTarget");
                                    if (Input.GetMouseButtonDown(0) && ClickOnValidArea(Input.mousePosition))
                                    {
                                        airSupport.castToUnit(tempFriendlyTarget);
                                        clearHotkey();
                                        gui.temp.setCursorState("hoverFriendlyTarget");
                                        buttonAirSupport = false;
                                    }
                                    else if (Input.GetMouseButtonDown(1) && ClickOnValidArea(Input.mousePosition))
                                    {
                                        buttonAirSupport = false;
                                        hotkeyAttackMove = false;
                                    }
                                }
                                else
                                {
                                    gui.temp.setCursorState("friendlyTarget");
                                    if (Input.GetMouseButtonDown(1) && ClickOnValidArea(Input.mousePosition))
                                    {
                                        buttonAirSupport = false;
                                        hotkeyAttackMove = false;
                                    }
                                }
                            }
                            else
                            {
                                gui.temp.setCursorState("friendlyTarget");
                                if (Input.GetMouseButtonDown(1) && ClickOnValidArea(Input.mousePosition))
                                {
                                    buttonAirSupport = false;
                                    hotkeyAttackMove = false;
                                }
                            }
                        }
                        else
                        {
                            buttonAirSupport = false;
                            hotkeyAttackMove = false;
                        }
                    }
                    else if (cursorHitUnit.CompareTag("NFUnit"))
                    {
                        cursorHitUnitStatus = cursorHitUnit.GetComponent<UnitStatusControl>();
                        if (cursorHitUnitStatus.playerId == playerId)
                        {
                            hitOwnUnit = true;
                        }
                        else if (cursorHitUnitStatus.teamId == teamId)
                        {
                            hitAllianceUnit = true;
                        }

                        // Clicks on units count only outside the UI regions tested by
                        // ClickOnValidArea.
                        if (ClickOnValidArea(Input.mousePosition))
                        {
                            // Shift+left on an own unit. A double-click widens to same-type units
                            // as usual. Otherwise an already selected unit is removed, while a new
                            // one is added after any npc selection and any selected buildings are
                            // dropped, so shift never mixes units with buildings.
                            if (Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftShift))
                            {
                                clearHotkey();

                                if (hitOwnUnit)
                                {
                                    if (leftMouseClicked)
                                    {
                                        if (cursorHitUnit.gameObject == clickedUnit)
                                        {
                                            clickedUnitGroup = tm.getSameTypeUnit(clickedUnit.transform.position, clickedUnitRange, playerId, clickedUnitType);
                                            for (int i = 0; i < clickedUnitGroup.Count; i++)
                                            {
                                                if (clickedUnitGroup[i] != clickedUnit)
                                                {
                                                    NFSelectManager.temp.addObject(clickedUnitGroup[i]);
                                                }
                                            }
                                        }
                                        leftMouseClicked = false;
                                    }
                                    else
                                    {
                                        if (cursorHitUnit.gameObject.GetComponent<UnitStatusControl>().isSelected)
                                        {
                                            unitDeselected(cursorHitUnit.gameObject);
                                        }
                                        else
                                        {
                                            if (NFSelectManager.temp.objects.Count > 0 && NFSelectManager.temp.objects[0].CompareTag("npc"))
                                            {
                                                NFSelectManager.temp.deselect();
                                            }
                                            NFSelectManager.temp.deselectBuildings();
                                            if (cursorHitUnitStatus.canBeSelected)
                                            {
                                                NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                                cursorHitUnitStatus.SayWhat();
                                                objectSelected = true;
                                                buildingSelected = false;
                                                leftMouseClicked = true;
                                                leftMouseClickTimer = leftMouseClickTime;
                                                clickedUnit = cursorHitUnit.gameObject;
                                                clickedUnitType = cursorHitUnitStatus.unitType;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (Input.GetMouseButtonDown(0))
                            {
                                clearHotkey();

                                if (hitOwnUnit)
                                {
                                    if (leftMouseClicked)
                                    {
                                        if (cursorHitUnit.gameObject == clickedUnit)
                                        {
                                            clickedUnitGroup = tm.getSameTypeUnit(clickedUnit.transform.position, clickedUnitRange, playerId, clickedUnitType);
                                            for (int i = 0; i < clickedUnitGroup.Count; i++)
                                            {
                                                if (clickedUnitGroup[i] != clickedUnit)
                                                {
                                                    NFSelectManager.temp.addObject(clickedUnitGroup[i]);
                                                }
                                            }
                                        }
                                        leftMouseClicked = false;
                                    }
                                    else if (!keyLeftShift)
                                    {
                                        NFSelectManager.temp.deselectAll();
                                        if (cursorHitUnitStatus.canBeSelected)
                                        {
                                            NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                            cursorHitUnitStatus.SayWhat();
                                            objectSelected = true;
                                            buildingSelected = false;
                                            leftMouseClicked = true;
                                            leftMouseClickTimer = leftMouseClickTime;
                                            clickedUnit = cursorHitUnit.gameObject;
                                            clickedUnitType = cursorHitUnitStatus.unitType;
                                        }
                                    }
                                }
                                else if (!keyLeftShift)
                                {
                                    NFSelectManager.temp.deselectAll();
                                }
                            }
                            else if (Input.GetMouseButtonDown(1))
                            {
                                clearHotkey();

                                if (NFSelectManager.temp.objects.Count > 0)
                                {
                                    if (NFSelectManager.temp.objects[0].CompareTag("NFBuilding"))
                                    {
                                        Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                        if (building.isFactory)
                                        {
                                            gui.temp.setCursorState("move");
                                            building.setRelayPoint(getFixedPosition(hit.point));
                                            building.transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                    }
                                    else if (!hitOwnUnit && !hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        gui.temp.setCursorState("attack");
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else if (hitOwnUnit && cursorHitUnitStatus.isAPC)
                                    {
                                        if (tempInfantryUnitStatusControl != null)
                                        {
                                            gui.temp.setCursorState("enter");
                                            GroupControl.gc.FormationGarrison(NFSelectManager.temp.objects, cursorHitUnit);
                                            tempInfantryUnitStatusControl.SayYes();
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("move");
                                            GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                    }
                                    else
                                    {
                                        gui.temp.setCursorState("move");
                                        GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                            }
                            else if (NFSelectManager.temp.hasUnitSelected())
                            {
                                if (!hitOwnUnit)
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isAPC && cursorHitUnitStatus.playerId == "0")
                                        {
                                            gui.temp.setCursorState("hoverEnter");
                                        }
                                        else if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            gui.temp.setCursorState("hoverEnemy");
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("normal");
                                        }
                                    }
                                    else
                                    {
                                        if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            gui.temp.setCursorState("hoverEnemy");
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("normal");
                                        }
                                    }
                                }
                                else
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isAPC)
                                        {
                                            gui.temp.setCursorState("hoverEnter");
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("hover");
                                        }
                                    }
                                    else
                                    {
                                        gui.temp.setCursorState("hover");
                                    }
                                }
                            }
                            else if (!hitOwnUnit)
                            {
                                gui.temp.setCursorState("normal");
                            }
                            else
                            {
                                gui.temp.setCursorState("hover");
                            }
                        }
                    }
                    else if (cursorHitUnit.CompareTag("NFBuilding"))
                    {
                        cursorHitUnitStatus = cursorHitUnit.GetComponent<UnitStatusControl>();
                        if (cursorHitUnitStatus.playerId == playerId)
                        {
                            hitOwnUnit = true;
                        }
                        else if (cursorHitUnitStatus.teamId == teamId)
                        {
                            hitAllianceUnit = true;
                        }

                        if (Input.GetMouseButtonDown(0))
                        {
                            clearHotkey();

                            if (ClickOnValidArea(Input.mousePosition) && !keyLeftShift)
                            {
                                if (hitOwnUnit)
                                {
                                    NFSelectManager.temp.deselectAll();
                                    if (cursorHitUnitStatus.canBeSelected)
                                    {
                                        NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                        cursorHitUnitStatus.SayWhat();
                                        objectSelected = true;
                                        buildingSelected = false;
                                        clickedUnit = cursorHitUnit.gameObject;
                                        clickedUnitType = cursorHitUnitStatus.unitType;
                                    } 

                                }
                                else
                                {
                                    NFSelectManager.temp.deselectAll();
                                }
                            }
                        }
                        else if (Input.GetMouseButtonDown(1))
                        {
                            clearHotkey();

                            if (NFSelectManager.temp.objects.Count > 0 && ClickOnValidArea(Input.mousePosition) && objectSelected)
                            {
                                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                                {
                                    if (!hitOwnUnit && !hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        gui.temp.setCursorState("attack");
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else
                                    {
                                        gui.temp.setCursorState("move");
                                        GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFBuilding"))
                                {

                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFFirebase"))
                                {
                                    if (!hitOwnUnit && !hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        gui.temp.setCursorState("attack");
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else
                                    {
                                        Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                        gui.temp.setCursorState("move");
                                        FireBaseCommander firebaseCommander = NFSelectManager.temp.objects[0].transform.GetComponent<FireBaseCommander>();
                                        firebaseCommander.setRelayPoint(getFixedPosition(hit.point));
                                        building.transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                            }
                        }
                        else if (ClickOnValidArea(Input.mousePosition))
                        {
                            if (NFSelectManager.temp.hasUnitSelected())
                            {
                                if (!hitOwnUnit)
                                {
                                    if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        gui.temp.setCursorState("hoverEnemy");
                                    }
                                    else
                                    {
                                        gui.temp.setCursorState("normal");
                                    }
                                }
                                else
                                {
                                    gui.temp.setCursorState("hover");
                                }
                            }
                            else if (!hitOwnUnit)
                            {
                                gui.temp.setCursorState("normal");
                            }
                            else
                            {
                                gui.temp.setCursorState("hover");
                            }
                        }

                    }
                    else if (cursorHitUnit.CompareTag("NFFirebase"))
                    {
                        cursorHitUnitStatus = cursorHitUnit.GetComponent<UnitStatusControl>();
                        tempFirebase = cursorHitUnit.GetComponent<Firebase>();
                        if (cursorHitUnitStatus.playerId == playerId)
                        {
                            hitOwnUnit = true;
                        }
                        else if (cursorHitUnitStatus.teamId == teamId)
                        {
                            hitAllianceUnit = true;
                        }

                        if (Input.GetMouseButtonDown(0))
                        {
                            clearHotkey();

                            if (ClickOnValidArea(Input.mousePosition) && !keyLeftShift)
                            {
                                if (hitOwnUnit)
                                {
                                    NFSelectManager.temp.deselectAll();
                                    if (cursorHitUnitStatus.canBeSelected)
                                    {
                                        NFSelectManager.temp.addObject(cursorHitUnit.gameObject);
                                        cursorHitUnitStatus.SayWhat();
                                        objectSelected = true;
                                        buildingSelected = false;
                                        clickedUnit = cursorHitUnit.gameObject;
                                        clickedUnitType = cursorHitUnitStatus.unitType;
                                    }

                                }
                                else
                                {
                                    NFSelectManager.temp.deselectAll();
                                }
                            }
                        }
                        else if (Input.GetMouseButtonDown(1))
                        {
                            clearHotkey();

                            if (NFSelectManager.temp.objects.Count > 0 && ClickOnValidArea(Input.mousePosition) && objectSelected)
                            {
                                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                                {
                                    if (!hitOwnUnit && cursorHitUnitStatus.isNeutralBuilding && cursorHitUnitStatus.playerId == "0")
                                    {
                                        if (tempInfantryUnitStatusControl != null && tempFirebase && !tempFirebase.isBaseFirebase && tempFirebase.maxGarrisonNum > 0)
                                        {
                                            gui.temp.setCursorState("enter");
                                            GroupControl.gc.FormationGarrison(NFSelectManager.temp.objects, cursorHitUnit);
                                            tempInfantryUnitStatusControl.SayYes();
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("move");
                                            GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                    }
                                    else if (!hitOwnUnit && !hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        gui.temp.setCursorState("attack");
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else if (hitOwnUnit && tempInfantryUnitStatusControl != null && tempFirebase && !tempFirebase.isBaseFirebase && tempFirebase.maxGarrisonNum > 0)
                                    {
                                        gui.temp.setCursorState("enter");
                                        GroupControl.gc.FormationGarrison(NFSelectManager.temp.objects, cursorHitUnit);
                                        tempInfantryUnitStatusControl.SayYes();
                                    }
                                    else
                                    {
                                        gui.temp.setCursorState("move");
                                        GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFBuilding"))
                                {

                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFFirebase"))
                                {
                                    if (!hitOwnUnit && !hitAllianceUnit && cursorHitUnitStatus.revealed)
                                    {
                                        gui.temp.setCursorState("attack");
                                        GroupControl.gc.FormationAttack(NFSelectManager.temp.objects, cursorHitUnit);
                                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayAttack();
                                    }
                                    else
                                    {
                                        Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                        gui.temp.setCursorState("move");
                                        FireBaseCommander firebaseCommander = NFSelectManager.temp.objects[0].transform.GetComponent<FireBaseCommander>();
                                        firebaseCommander.setRelayPoint(getFixedPosition(hit.point));
                                        building.transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }

                            }
                        }
                        else if (ClickOnValidArea(Input.mousePosition))
                        {
                            if (NFSelectManager.temp.hasUnitSelected())
                            {
                                if (!hitOwnUnit)
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isFireBase && cursorHitUnitStatus.playerId == "0" && tempFirebase && !tempFirebase.isBaseFirebase && tempFirebase.maxGarrisonNum > 0)
                                        {
                                            gui.temp.setCursorState("hoverEnter");
                                        }
                                        else if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            gui.temp.setCursorState("hoverEnemy");
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("normal");
                                        }
                                    }
                                    else
                                    {
                                        if (cursorHitUnitStatus.isFireBase && cursorHitUnitStatus.playerId == "0")
                                        {
                                            gui.temp.setCursorState("normal");
                                        }
                                        else if (!hitAllianceUnit && cursorHitUnitStatus.revealed)
                                        {
                                            gui.temp.setCursorState("hoverEnemy");
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("normal");
                                        }
                                    }
                                }
                                else
                                {
                                    if (tempInfantryUnitStatusControl != null)
                                    {
                                        if (cursorHitUnitStatus.isFireBase && tempFirebase && !tempFirebase.isBaseFirebase && tempFirebase && tempFirebase.maxGarrisonNum > 0)
                                        {
                                            gui.temp.setCursorState("hoverEnter");
                                        }
                                        else
                                        {
                                            gui.temp.setCursorState("hover");
                                        }
                                    }
                                    else
                                    {
                                        gui.temp.setCursorState("hover");
                                    }
                                }
                            }
                            else if (!hitOwnUnit)
                            {
                                gui.temp.setCursorState("normal");
                            }
                            else
                            {
                                gui.temp.setCursorState("hover");
                            }
                        }
                    }
                    else
                    {
                        // Ground or an untagged hit. A left click either fires a pending
                        // attack-move for selected units or, without shift, clears the selection.
                        // clearHotkey runs afterwards, so attack-move lasts for one click.
                        gui.temp.setCursorState("normal");

                        if (Input.GetMouseButtonDown(0))
                        {
                            if (ClickOnValidArea(Input.mousePosition))
                            {
                                if (objectSelected)
                                {
                                    if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                                    {
                                        if (hotkeyAttackMove)
                                        {
                                            gui.temp.setCursorState("move");
                                            GroupControl.gc.MoveToAttack(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                        else if (!keyLeftShift)
                                        {
                                            NFSelectManager.temp.deselectAll();
                                            objectSelected = false;
                                            buildingSelected = false;
                                        }
                                    }
                                    else if (!keyLeftShift)
                                    {
                                        NFSelectManager.temp.deselectAll();
                                        objectSelected = false;
                                        buildingSelected = false;
                                    }
                                }
                            }
                            clearHotkey();
                        }
                        else if (Input.GetMouseButtonDown(1))
                        {
                            clearHotkey();

                            // Right click on ground: units move, using FormationAirMove for air
                            // layers 11–13. A factory sets its relay point, and a firebase sets
                            // its commander's relay point.
                            if (ClickOnValidArea(Input.mousePosition) && objectSelected)
                            {
                                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit"))
                                {
                                    if (ClickOnValidArea(Input.mousePosition))
                                    {
                                        gui.temp.setCursorState("move");
                                        if (NFSelectManager.temp.objects[0].layer == 11 || NFSelectManager.temp.objects[0].layer == 12 || NFSelectManager.temp.objects[0].layer == 13)
                                        {
                                            GroupControl.gc.FormationAirMove(NFSelectManager.temp.objects, getFixedPosition(hit.point));
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                        else
                                        {
                                            GroupControl.gc.FormationMove(NFSelectManager.temp.objects, getFixedPosition(hit.point), keyLeftShift);
                                            NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                                        }
                                    }
                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFBuilding"))
                                {
                                    Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                    if (building.isFactory)
                                    {
                                        gui.temp.setCursorState("move");
                                        building.setRelayPoint(getFixedPosition(hit.point));
                                        building.transform.GetComponent<UnitStatusControl>().SayYes();
                                    }
                                }
                                else if (NFSelectManager.temp.objects[0].CompareTag("NFFirebase"))
                                {
                                    Building building = NFSelectManager.temp.objects[0].transform.GetComponent<Building>();
                                    gui.temp.setCursorState("move");
                                    FireBaseCommander firebaseCommander = NFSelectManager.temp.objects[0].transform.GetComponent<FireBaseCommander>();
                                    firebaseCommander.setRelayPoint(getFixedPosition(hit.point));
                                    building.transform.GetComponent<UnitStatusControl>().SayYes();
                                }
                            }
                        }
                    }

                }
            }

            // Desktop alert: pressing Space while the alert is live jumps to warningPos and ends
            // it. Space is consumed either way.
            if (isWarning)
            {
                if (warningTimer > 0)
                {
                    warningTimer -= Time.deltaTime;
                }
                else
                {
                    isWarning = false;
                }
            }
            if (keySpace)
            {
                if (isWarning)
                {
                    moveCamera(warningPos);
                    isWarning = false;
                }
                keySpace = false;
            }

            // H returns to basePoint, the target last passed to initializeCamera.
            if (keyH)
            {
                moveCamera(basePoint);
                keyH = false;
            }

            // Fixed camera. Height comes only from the wheel, between minCameraHeight above the
            // ground under the camera and maxCameraHeightFixed. X and z come from edge scrolling,
            // the pitch follows height, and yaw is set to 0.
            if (!useFreeCamera)
            {
                tempPosition = transform.position;
                bottomPoint = tm.getGroundHitPoint(transform.position);

                if (Input.GetAxis("Mouse ScrollWheel") != 0f)
                {
                    if (Input.GetAxis("Mouse ScrollWheel") > 0)
                    {
                        // Zooming in stops at ground height plus minCameraHeight. With zoomRate
                        // 10, ground y 0 and minimum 30, y 60 drops to 50, but y 35 would reach
                        // 25, so it is set to 30.
                        if (tempPosition.y - zoomRate > bottomPoint.y + minCameraHeight)
                        {
                            tempPosition = new Vector3(tempPosition.x, tempPosition.y - zoomRate, tempPosition.z);
                        }
                        else
                        {
                            tempPosition = new Vector3(tempPosition.x, bottomPoint.y + minCameraHeight, tempPosition.z);
                        }
                    }
                    else
                    {
                        // Zooming out stops at maxCameraHeightFixed, an absolute height not tied
                        // to the ground.
                        if (tempPosition.y + zoomRate < maxCameraHeightFixed)
                        {
                            tempPosition = new Vector3(tempPosition.x, tempPosition.y + zoomRate, tempPosition.z);
                        }
                        else
                        {
                            tempPosition = new Vector3(tempPosition.x, maxCameraHeightFixed, tempPosition.z);
                        }
                    }
                    setFieldOfViewFixed();
                }

                // While the pointer is inside a margin, edge scrolling moves cameraMoveSpeed per
                // frame along world x and z; in a corner it moves on both axes.
                if (Input.mousePosition.x < minWidthFixed)
                {
                    tempPosition.x -= cameraMoveSpeed;
                }
                if (Input.mousePosition.x > maxWidthFixed)
                {
                    tempPosition.x += cameraMoveSpeed;
                }
                if (Input.mousePosition.y < minHeightFixed)
                {
                    tempPosition.z -= cameraMoveSpeed;
                }
                if (Input.mousePosition.y > maxHeightFixed)
                {
                    tempPosition.z += cameraMoveSpeed;
                }

                // Panning can bring the camera over higher ground, so the floor is checked again
                // after the moves. bottomPoint still comes from the position at the start of the
                // frame.
                if (tempPosition.y < bottomPoint.y + minCameraHeight)
                {
                    tempPosition = new Vector3(tempPosition.x, bottomPoint.y + minCameraHeight, tempPosition.z);
                }

                // Fixed mode clamps to the view box, then setFieldOfViewFixed recomputes the
                // pitch, which is applied with yaw and roll set to zero.
                transform.position = getFixedViewPosition(tempPosition);
                setFieldOfViewFixed();
                rotation = transform.rotation;
                rotation.eulerAngles = new Vector3(tempFixedCameraAngle, 0, 0);
                transform.rotation = rotation;
            }
            else
            {
                // Free camera with the middle mouse button. Horizontal mouse motion turns around
                // world up. Vertical motion pitches only while the current Euler x is on the
                // allowed side of a limit, and the clamp below corrects any overshoot.
                if (mouseMid)
                {
                    transform.Rotate(0, Input.GetAxis("Mouse X") * cameraRotateSpeed, 0, Space.World);
                    if (Input.GetAxis("Mouse Y") < 0)
                    {
                        Vector3 temp = transform.rotation.eulerAngles;
                        if (temp.x <= maxCameraAngle)
                        {
                            transform.Rotate(-Input.GetAxis("Mouse Y") * cameraRotateSpeed, 0, 0, Space.Self);
                        }
                    }
                    else
                    {
                        Vector3 temp = transform.rotation.eulerAngles;
                        if (temp.x >= minCameraAngle)
                        {
                            transform.Rotate(-Input.GetAxis("Mouse Y") * cameraRotateSpeed, 0, 0, Space.Self);
                        }
                    }
                }

                tempPosition = transform.position;
                bottomPoint = tm.getGroundHitPoint(transform.position);

                // Free-camera zoom has the same floor but stops at maxCameraHeight, then refreshes
                // the field of view.
                if (Input.GetAxis("Mouse ScrollWheel") != 0f)
                {
                    if (Input.GetAxis("Mouse ScrollWheel") > 0)
                    {
                        if (tempPosition.y - zoomRate > bottomPoint.y + minCameraHeight)
                        {
                            tempPosition = new Vector3(tempPosition.x, tempPosition.y - zoomRate, tempPosition.z);
                        }
                        else
                        {
                            tempPosition = new Vector3(tempPosition.x, bottomPoint.y + minCameraHeight, tempPosition.z);
                        }
                    }
                    else
                    {
                        if (tempPosition.y + zoomRate < maxCameraHeight)
                        {
                            tempPosition = new Vector3(tempPosition.x, tempPosition.y + zoomRate, tempPosition.z);
                        }
                        else
                        {
                            tempPosition = new Vector3(tempPosition.x, maxCameraHeight, tempPosition.z);
                        }
                    }

                    setFieldOfView();
                }

                // W and S move along forward flattened to the ground plane, so height does not
                // change, but the step shrinks with pitch: at 60° pitch it is half of
                // cameraMoveSpeed. A and D use the local x axis, which stays horizontal because
                // roll is forced to 0 below.
                if (keyW)
                {
                    tempPosition = tempPosition + new Vector3(transform.forward.x * cameraMoveSpeed, 0, transform.forward.z * cameraMoveSpeed);
                }

                if (keyS)
                {
                    tempPosition = tempPosition + new Vector3(-transform.forward.x * cameraMoveSpeed, 0, -transform.forward.z * cameraMoveSpeed);
                }

                if (keyA)
                {
                    tempPosition = tempPosition + transform.TransformVector(new Vector3(-cameraMoveSpeed, 0, 0));
                }

                if (keyD)
                {
                    tempPosition = tempPosition + transform.TransformVector(new Vector3(cameraMoveSpeed, 0, 0));
                }

                // Q and E turn by cameraRotateSpeed degrees per frame around world up.
                if (keyQ)
                {
                    transform.Rotate(0, -cameraRotateSpeed, 0, Space.World);
                }

                if (keyE)
                {
                    transform.Rotate(0, cameraRotateSpeed, 0, Space.World);
                }

                transform.position = getFixedPosition(tempPosition);
                // Euler x runs from 0 to 360, so values of 180 and above are lowered by 360 (350
                // becomes −10) before being compared with the angle limits. A 0.1-degree tolerance
                // stops tiny overshoots from snapping.
                cameraAngle = transform.rotation.eulerAngles.x;
                if (cameraAngle >= 180)
                {
                    cameraAngle -= 360;
                }
                if(cameraAngle > maxCameraAngle + 0.1f)
                {
                    rotation.eulerAngles = new Vector3(maxCameraAngle, transform.rotation.eulerAngles.y, 0);
                    transform.rotation = rotation;
                }
                else if (cameraAngle < minCameraAngle - 0.1f)
                {
                    rotation.eulerAngles = new Vector3(minCameraAngle, transform.rotation.eulerAngles.y, 0);
                    transform.rotation = rotation;
                }

                // Any roll picked up from combined yaw and pitch rotations is removed, keeping the
                // horizon level.
                cameraAngle2 = transform.rotation.eulerAngles.z;
                if (cameraAngle2 >= 180)
                {
                    cameraAngle2 -= 360;
                }
                if (cameraAngle2 != 0)
                {
                    rotation.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
                    transform.rotation = rotation;
                }

                if (transform.rotation.z != 0)
                {
                    rotation = transform.rotation;
                    rotation.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
                    transform.rotation = rotation;
                }

            }
        }

        // Esc latched above toggles the main menu.
        if (keyEsc)
        {
            mainMenu.turnHotkey();
            keyEsc = false;
        }

        // Runs at the end of every frame that reaches this point.
        firebaseEnterArrow();
    }

    /// <summary>
    /// Turns the available-firebase markers on when the selection contains infantry and off when it
    /// no longer does, calling tm.showAvailableFirebases only on a change.
    /// </summary>
    void firebaseEnterArrow()
    {
        if (tempInfantryUnitStatusControl)
        {
            if (!showEnterArrow)
            {
                tm.showAvailableFirebases(playerId, true);
                showEnterArrow = true;
            }
        }
        else
        {
            if (showEnterArrow)
            {
                tm.showAvailableFirebases(playerId, false);
                showEnterArrow = false;
            }
        }
    }

    /// <summary>
    /// Both helpers place the camera at once with no glide: this one with the map clamp box, the
    /// next one with the fixed-view box.
    /// </summary>
    private void moveCameraDirect(Vector3 position)
    {
        transform.position = getFixedPosition(position);
    }

    private void moveCameraDirectFixedView(Vector3 position)
    {
        transform.position = getFixedViewPosition(position);
    }

    /// <summary>
    /// Clamps x and z independently into [minPos, maxPos] and keeps y. With minPos (0, _, 0) and
    /// maxPos (100, _, 100), input (120, 40, −5) returns (100, 40, 0). The result is built in the
    /// shared fixedPosition field; Vector3 is a struct, so the caller receives a copy.
    /// </summary>
    public Vector3 getFixedPosition(Vector3 position)
    {
        if (position.x < minPos.x)
        {
            fixedPosition.x = minPos.x;
            fixedPosition.y = position.y;

            if (position.z < minPos.z)
            {
                fixedPosition.z = minPos.z;
            }
            else if (position.z > maxPos.z)
            {
                fixedPosition.z = maxPos.z;
            }
            else
            {
                fixedPosition.z = position.z;
            }
        }
        else if (position.x > maxPos.x)
        {
            fixedPosition.x = maxPos.x;
            fixedPosition.y = position.y;

            if (position.z < minPos.z)
            {
                fixedPosition.z = minPos.z;
            }
            else if (position.z > maxPos.z)
            {
                fixedPosition.z = maxPos.z;
            }
            else
            {
                fixedPosition.z = position.z;
            }
        }
        else
        {
            fixedPosition.x = position.x;
            fixedPosition.y = position.y;

            if (position.z < minPos.z)
            {
                fixedPosition.z = minPos.z;
            }
            else if (position.z > maxPos.z)
            {
                fixedPosition.z = maxPos.z;
            }
            else
            {
                fixedPosition.z = position.z;
            }
        }
        return fixedPosition;
    }

    /// <summary>
    /// Same clamp as getFixedPosition, but against the fixed-camera view box.
    /// </summary>
    public Vector3 getFixedViewPosition(Vector3 position)
    {
        if (position.x < minViewPos.x)
        {
            fixedPosition.x = minViewPos.x;
            fixedPosition.y = position.y;

            if (position.z < minViewPos.z)
            {
                fixedPosition.z = minViewPos.z;
            }
            else if (position.z > maxViewPos.z)
            {
                fixedPosition.z = maxViewPos.z;
            }
            else
            {
                fixedPosition.z = position.z;
            }
        }
        else if (position.x > maxViewPos.x)
        {
            fixedPosition.x = maxViewPos.x;
            fixedPosition.y = position.y;

            if (position.z < minViewPos.z)
            {
                fixedPosition.z = minViewPos.z;
            }
            else if (position.z > maxViewPos.z)
            {
                fixedPosition.z = maxViewPos.z;
            }
            else
            {
                fixedPosition.z = position.z;
            }
        }
        else
        {
            fixedPosition.x = position.x;
            fixedPosition.y = position.y;

            if (position.z < minViewPos.z)
            {
                fixedPosition.z = minViewPos.z;
            }
            else if (position.z > maxViewPos.z)
            {
                fixedPosition.z = maxViewPos.z;
            }
            else
            {
                fixedPosition.z = position.z;
            }
        }
        return fixedPosition;
    }

    /// <summary>
    /// Maps height linearly onto field of view: the minimum height gives the minimum field, and
    /// each unit of height adds cameraFieldRange / cameraHeightRange degrees. For example, with
    /// heights 30–130 and fields 40–60, height 80 gives 50. Heights outside the range extrapolate
    /// past the limits. The far clip is fixed at 320.
    /// </summary>
    public void setFieldOfView()
    {
        camera.fieldOfView = cameraFieldRange * ((transform.position.y - minCameraHeight) / cameraHeightRange) + minCameraFieldOfView;
        camera.farClipPlane = 320;
    }

    /// <summary>
    /// Fixed-camera version. The factor is 0 at minimum height and 1 at maxCameraHeightFixed, and
    /// it sets both the field of view and the pitch that Update applies (fixedCameraAngle ×
    /// factor), so at factor 0.5 the pitch is half the fixed angle. Above factor 0.95 the far clip
    /// drops to 159; otherwise it is 320.
    /// </summary>
    public void setFieldOfViewFixed()
    {
        factor = (transform.position.y - minCameraHeight) / (maxCameraHeightFixed - minCameraHeight);
        tempFixedCameraAngle = fixedCameraAngle * factor;
        camera.fieldOfView = cameraFieldRange * factor + minCameraFieldOfView;
        if (factor > 0.95f)
        {
            camera.farClipPlane = 159;
        }
        else
        {
            camera.farClipPlane = 320;
        }
    }

    /// <summary>
    /// Switches the VR height preset: 1 is near, while 2 and any other value give middle. The
    /// camera is levelled to zero rotation, moved to that height at the x and z that Update last
    /// left in tempPosition, and clamped. vrCameraEndHeight also becomes the height
    /// countCameraMovePoint uses in VR.
    /// </summary>
    public void changeCameraStatusVR(int cameraStatus)
    {
        rotation = transform.rotation;
        vrCameraStartAngle = rotation.eulerAngles.x;
        vrCameraStartHeight = transform.position.y;

        switch (cameraStatus)
        {
            case 1:
                vrCameraEndHeight = fixedVRCameraHeightNear;
                break;
            case 2:
                vrCameraEndHeight = fixedVRCameraHeightMiddle;
                break;
            default:
                vrCameraEndHeight = fixedVRCameraHeightMiddle;
                break;
        }

        currentCameraStatus = cameraStatus;
        tempPosition.y = vrCameraEndHeight;
        rotation = transform.rotation;
        rotation.eulerAngles = new Vector3(0f, 0f, 0f);
        transform.rotation = rotation;
        transform.position = getFixedPosition(tempPosition);


    }

    /// <summary>
    /// Adds the object to the shared selection, marks its UnitStatusControl as selected and sets
    /// objectSelected; checkSelectedGroup recomputes that flag next frame.
    /// </summary>
    public void unitSelected(GameObject g)
    {
        NFSelectManager.temp.addObject(g);
        g.GetComponent<UnitStatusControl>().isSelected = true;
        objectSelected = true;
    }

    /// <summary>
    /// Removes the object from the selection list directly and clears its isSelected flag;
    /// objectSelected is left for checkSelectedGroup to refresh.
    /// </summary>
    public void unitDeselected(GameObject g)
    {
        NFSelectManager.temp.objects.Remove(g);
        g.GetComponent<UnitStatusControl>().isSelected = false;
    }

    /// <summary>
    /// Hands null selection entries to NFSelectManager.temp.deselect, then sets objectSelected from
    /// whether any selection remains. Update calls it before any code reads objects[0].
    /// </summary>
    public void checkSelectedGroup() { 
    if (NFSelectManager.temp.hasUnitSelected()) {
            for (int i = 0; i < NFSelectManager.temp.countSelectedGroup(); i++)
            {
                GameObject g = NFSelectManager.temp.objects[i];
                if (g == null)
                {
                    NFSelectManager.temp.deselect(g);
                }
            }
            if (!NFSelectManager.temp.hasUnitSelected())
            {
                objectSelected = false;
            }else{
                objectSelected = true;
            }
        }else{
            objectSelected = false;
        }
    }

    public bool isObjectSelected()
    {
        return objectSelected;
    }

    /// <summary>
    /// Jumps to a world point. countCameraMovePoint places the camera at the preset height and
    /// backs it off along −z so it looks at the point, then getFixedPosition clamps the result.
    /// </summary>
    public void moveCamera(Vector3 pos)
    {
        moveCameraDirect(countCameraMovePoint(pos));
    }

    /// <summary>
    /// Minimap jumps use the fixed-view box in fixed mode and the map box in free mode.
    /// </summary>
    public void moveCameraByMiniMap(Vector3 pos)
    {
        if (!useFreeCamera)
        {
            moveCameraDirectFixedView(countCameraMovePoint(pos));
        }
        else
        {
            moveCameraDirect(countCameraMovePoint(pos));
        }
    }

    /// <summary>
    /// Starts or restarts the alert; the latest position replaces any earlier one.
    /// </summary>
    public void warning(Vector3 pos)
    {
        isWarning = true;
        warningPos = pos;
        warningTimer = warningTime;
    }

    /// <summary>
    /// Returns false when a screen point lies over the UI. The rejected areas are the bottom-left
    /// region up to (maxX1, maxY1), the bottom-right region from minX2 up to maxY2, and, while the
    /// unit detail panel is shown, the box from (minX5, minY6) to (maxX6, maxY5). With maxX1 300
    /// and maxY1 200, a click at (100, 150) is rejected.
    /// </summary>
    public bool ClickOnValidArea(Vector3 input)
    {
        if (unitDetail.getShown())
        {
            return !(input.x <= maxX1 && input.y <= maxY1 || input.x >= minX2 && input.y <= maxY2 || (input.x >= minX5 && input.y <= maxY5 && input.x <= maxX6 && input.y >= minY6));
        }
        else
        {
            return !(input.x <= maxX1 && input.y <= maxY1 || input.x >= minX2 && input.y <= maxY2);
        }
    }

    /// <summary>
    /// Arms air support targeting; setAirSupport must have supplied airSupport before the next
    /// gameplay frame.
    /// </summary>
    public void clickAirSupportButton()
    {
        buttonAirSupport = true;
    }

    /// <summary>
    /// Creates the preview at once and leaves its placement to Update from the next frame.
    /// </summary>
    public void clickBuildButton(int num)
    {
        build.CreatePreview();
        buildButtonNum = num;
        buttonBuild = true;
    }

    public void setBuild(Build build)
    {
        this.build = build;
    }

    /// <summary>
    /// Places the camera on target for a new game and stores target as basePoint for H and the grip
    /// button. Unless the saved CameraType is "1", it starts at the fixed maximum height with the
    /// fixed field of view; with "1" it uses the default height and the free field of view. The
    /// desktop then fades in; VR hides the advanced box and calls
    /// gameInfoPanel.changeCameraStatus(2), so gameInfoPanel must be set first.
    /// </summary>
    public void initializeCamera(Vector3 target)
    {
        if (!isRunVR)
        {
            Vector3 temp = transform.position;
            if (Saving.getString("CameraType") != "1")
            {
                temp.y = Config.MAX_CAMERA_FIXED_HEIGHT + initializeMap.getCenterPoint().position.y;
                transform.position = temp;
                rotation = transform.rotation;
                rotation.eulerAngles = new Vector3(Config.FIXED_CAMERA_ANGLE, 0, 0);
                transform.rotation = rotation;
                moveCamera(target);
                basePoint = target;
                setFieldOfViewFixed();
            }
            else
            {
                temp.y = Config.DEFAULT_CAMERA_HEIGHT + initializeMap.getCenterPoint().position.y;
                transform.position = temp;
                rotation = transform.rotation;
                rotation.eulerAngles = new Vector3(Config.FIXED_CAMERA_ANGLE, 0, 0);
                transform.rotation = rotation;
                moveCamera(target);
                basePoint = target;
                setFieldOfView();
            }
            fadeInCamera();
        }
        else
        {
            vrSelectionBoxAdvanced.hide();
            gameInfoPanel.changeCameraStatus(2);
            moveCamera(target);
            basePoint = target;
        }
    }

    /// <summary>
    /// Resets the view like initializeCamera but keeps basePoint. The height is reset only when
    /// setCameraHeightMax is true, and a Vector3.zero target leaves the camera where it is.
    /// </summary>
    public void defaultCamera(Vector3 target, bool setCameraHeightMax)
    {
        if (!isRunVR)
        {
            Vector3 temp = transform.position;
            if (Saving.getString("CameraType") != "1")
            {
                if (setCameraHeightMax)
                {
                    temp.y = Config.MAX_CAMERA_FIXED_HEIGHT + initializeMap.getCenterPoint().position.y;
                    transform.position = temp;
                    rotation = transform.rotation;
                    rotation.eulerAngles = new Vector3(Config.FIXED_CAMERA_ANGLE, 0, 0);
                }
                transform.rotation = rotation;
                if (target != Vector3.zero)
                {
                    moveCamera(target);
                }
                setFieldOfViewFixed();
            }
            else
            {
                if (setCameraHeightMax)
                {
                    temp.y = Config.DEFAULT_CAMERA_HEIGHT + initializeMap.getCenterPoint().position.y;
                    transform.position = temp;
                    rotation = transform.rotation;
                    rotation.eulerAngles = new Vector3(Config.FIXED_CAMERA_ANGLE, 0, 0);
                    transform.rotation = rotation;
                }
                if (target != Vector3.zero)
                {
                    moveCamera(target);
                }
                setFieldOfView();
            }
        }
        else
        {
            vrSelectionBoxAdvanced.hide();
            gameInfoPanel.changeCameraStatus(2);
            if (target != Vector3.zero)
            {
                moveCamera(target);
            }
        }
    }

    /// <summary>
    /// UI-button entry points. Each one only sets a one-shot flag, which the next gameplay Update
    /// applies and clears.
    /// </summary>
    public void clickAttackMoveButton()
    {
        hotkeyAttackMove = true;
    }

    public void clickStopMoveButton()
    {
        hotkeyStopMove = true;
    }

    public void clickReverseMoveButton()
    {
        hotkeyReverseMove = true;
    }

    public void clickSelectCombatUnitsButton()
    {
        hotkeySelectCombatUnits = true;
    }

    public void clickGetInButton()
    {
        hotkeyGetIn = true;
    }

    public void clickGetOutButton()
    {
        hotkeyGetOut = true;
    }

    public void clickCancelBuildButton()
    {
        hotkeyCancelBuild = true;
    }

    /// <summary>
    /// Only attack-move is cleared here; Update clears the other flags when it consumes them.
    /// </summary>
    public void clearHotkey()
    {
        hotkeyAttackMove = false;
    }

    public void setAirSupport(AirSupport input)
    {
        airSupport = input;
    }

    /// <summary>
    /// While true, Update skips all gameplay input; a finished camera glide sets it back to false.
    /// </summary>
    public void setMovie(bool input)
    {
        inMovie = input;
    }

    /// <summary>
    /// End-of-game screens start their movie first, then show the result panel.
    /// </summary>
    public void playEndGameMovie(MovieTask movieTask, bool isVictory, int reason)
    {

        playMovie(movieTask);
        movieManager.showEndGamePanel(isVictory, reason);

    }

    public void playDrawGameMovie(MovieTask movieTask, int reason)
    {

        playMovie(movieTask);
        movieManager.showDrawGamePanel(reason);

    }

    public void playCampaignEndGameMovie(MovieTask movieTask, bool isVictory)
    {
        playMovie(movieTask);
        movieManager.showCampaignEndGamePanel(isVictory);
    }

    /// <summary>
    /// One movie at a time: passMovie is called on any current one before the new one starts, and
    /// isTaskMovie chooses which start call is used. inMovie is set first, so gameplay input stops
    /// from the next Update.
    /// </summary>
    public void playMovie(MovieTask movieTask)
    {
        inMovie = true;
        if (currentMovieTask)
        {
            currentMovieTask.passMovie();
        }
        currentMovieTask = movieTask;

        if (currentMovieTask.isTaskMovie)
        {
            currentMovieTask.startTaskMovie();
        }
        else
        {
            currentMovieTask.startMovie();
        }

    }

    /// <summary>
    /// Clears the movie flag and ends the current movie with the end call that matches its kind.
    /// </summary>
    public void stopMovie()
    {
        inMovie = false;
        if (currentMovieTask)
        {
            if (currentMovieTask.isTaskMovie)
            {
                currentMovieTask.endTaskMovie();
            }
            else if (currentMovieTask.isMenuMovie)
            {
                currentMovieTask.endMovie();
            }
            else
            {
                currentMovieTask.endMovie();
            }
            currentMovieTask = null;
        }
    }

    public bool isPlayingMovie()
    {
        return inMovie;
    }

    /// <summary>
    /// Rebuilds both clamp boxes from the current border transforms; call it after the borders
    /// move.
    /// </summary>
    public void resizeMap()
    {
        maxPos = maxBoarder.position;
        minPos = minBoarder.position;
        maxViewPos = maxPos + Config.MAX_VIEW_POINT_OFFSET;
        minViewPos = minPos + Config.MIN_VIEW_POINT_OFFSET;
    }

    /// <summary>
    /// Stores the flag that Update's gate reads. On the desktop it also tells the minimap camera
    /// and the GUI, finding the minimap camera again if the reference was lost.
    /// </summary>
    public void setInOption(bool input)
    {
        inOption = input;
        if (!isRunVR)
        {
            if (miniMapCamera == null)
            {
                miniMapCamera = GameObject.Find("miniMapCamera").transform.GetComponent<MiniMapCamera>();
            }
            if (miniMapCamera)
            {
                miniMapCamera.setInOption(input);
            }
            gui.temp.inOption = input;
        }
    }

    /// <summary>
    /// Rebinds the keys that Update polls; the new codes take effect from the next frame.
    /// </summary>
    public void setHotkey(KeyCode w, KeyCode s, KeyCode a, KeyCode d, KeyCode q, 
        KeyCode e, KeyCode f, KeyCode r, KeyCode c, KeyCode g, 
        KeyCode z, KeyCode x, KeyCode h, KeyCode space)
    {
        keyCodeW = w;
        keyCodeS = s;
        keyCodeA = a;
        keyCodeD = d;
        keyCodeQ = q;
        keyCodeE = e;
        keyCodeF = f;
        keyCodeR = r;
        keyCodeC = c;
        keyCodeG = g;
        keyCodeZ = z;
        keyCodeX = x;
        keyCodeH = h;
    }

    /// <summary>
    /// Sets up and closes the option panel, then lets Update past its game-start gate and opens
    /// help if the info panel is set.
    /// </summary>
    public void setGameStart()
    {
        optionPanel.setup();
        optionPanel.close();
        gameStarted = true;
        if (gameInfoPanel)
        {
            gameInfoPanel.clickHelpButton();
        }
        gui.temp.setBackGround();
    }

    /// <summary>
    /// Pan distance per frame, not scaled by frame time, so the effective speed rises with frame
    /// rate.
    /// </summary>
    public void setScrollSpeed(float input)
    {
        cameraMoveSpeed = input;
    }

    /// <summary>
    /// Degrees per frame for Q/E turning, and the multiplier on mouse movement while the middle
    /// button is held.
    /// </summary>
    public void setCameraRotateSpeed(float input)
    {
        cameraRotateSpeed = input;
    }

    public bool isGameStarted()
    {
        return gameStarted;
    }

    /// <summary>
    /// Plain data record of a position with an index and row and column sort keys.
    /// </summary>
    public class PositionInfo{
        public Vector3 position;
        public int index;
        public float rowSort;
        public float columnSort;
    }

    // Click on icon
    public void clickSingleIcon(GameObject unit)
    {
        NFSelectManager.temp.deselectAll();
        NFSelectManager.temp.addObject(unit);
        if (!isRunVR)
        {
            moveCamera(unit.transform.position);
        }
        unit.GetComponent<UnitStatusControl>().SayWhat();
    }

    /// <summary>
    /// Replaces the selection with the given units and moves the camera to the first. The list must
    /// be non-empty, because objects[0] is read.
    /// </summary>
    public void clickMultiUnitsIcon(List<UnitStatusControl> input)
    {
        NFSelectManager.temp.deselectAll();
        for (int i = 0; i < input.Count; i++)
        {
            NFSelectManager.temp.addObject(input[i].transform.gameObject);
        }
        if (!isRunVR)
        {
            moveCamera(NFSelectManager.temp.objects[0].transform.position);
        }
        NFSelectManager.temp.objects[0].GetComponent<UnitStatusControl>().SayWhat();
    }

    /// <summary>
    /// Loads and spawns the marker prefab for icon type 1 or 2. Other types return null, and
    /// callers call start on the result.
    /// </summary>
    TargetArrow createTargetArrow(int type, Vector3 position)
    {
        if (type == 1)
        {
            GameObject tempArrow = (GameObject)Instantiate(Resources.Load(Config.TARGETARROW_ICON_PATH), position, Quaternion.identity);
            return tempArrow.transform.GetComponent<TargetArrow>();
        } else if (type == 2)
        {
            GameObject tempArrow = (GameObject)Instantiate(Resources.Load(Config.REPARARROW_ICON_PATH), position, Quaternion.identity);
            return tempArrow.transform.GetComponent<TargetArrow>();
        }
        return null;
    }

    // Camera Transform
    Vector3 countCameraMovePoint(Vector3 input)
    {
        input.y = 0f;
        if (!isRunVR)
        {
            float tempHorizontal = maxCameraHeightFixed / Mathf.Tan(Mathf.PI * fixedCameraAngle / 180f);
            return input + new Vector3(0f, maxCameraHeightFixed, -tempHorizontal);
        }
        else
        {
            float tempHorizontal = vrCameraEndHeight / Mathf.Tan(Mathf.PI * fixedCameraAngle / 180f);
            return input + new Vector3(0f, vrCameraEndHeight, -tempHorizontal);
        }
    }

    /// <summary>
    /// VR-only form of the same computation, always using vrCameraEndHeight.
    /// </summary>
    Vector3 countCameraMovePointVR(Vector3 input)
    {
        input.y = 0f;
        float tempHorizontal = vrCameraEndHeight / Mathf.Tan(Mathf.PI * fixedCameraAngle / 180f);
        return input + new Vector3(0f, vrCameraEndHeight, -tempHorizontal);
    }

    /// <summary>
    /// Map x width plus a fixed 400-unit margin; z is not considered. Borders at x 0 and 600 give
    /// 1000.
    /// </summary>
    void countMapRange()
    {
        float temp;
        temp = Mathf.Abs(maxBoarder.position.x - minBoarder.position.x);
        temp += 400f;
        mapRange = temp;
    }

    /// <summary>
    /// Computes the value on the first call and caches it; a computed 0 would be recomputed on
    /// every call.
    /// </summary>
    public float getMapRange()
    {
        if (mapRange == 0)
        {
            countMapRange();
        }

        return mapRange;
    }

    /// <summary>
    /// Glides from the current pose to the desktop jump spot over the target, ending at the fixed
    /// rotation.
    /// </summary>
    public void changeCameraToMaxHeight(float changeTime, Vector3 targetPos)
    {
        cameraChangeType = 1;
        changeCamera(changeTime, transform.position, transform.rotation, countCameraMovePoint(targetPos), fixedCameraRotation);
    }

    /// <summary>
    /// Only records the glide. The desktop Update runs it, and only after game start with no movie
    /// or option screen active, because those checks come first. When the glide ends, Update clears
    /// the movie flag and Option.hideUI.
    /// </summary>
    public void changeCamera(float changeTime, Vector3 startPos, Quaternion startRotation, Vector3 endPos, Quaternion endRotation)
    {
        cameraChangeTime = changeTime;
        cameraChangeTimer = changeTime;
        cameraChangeStartPos = startPos;
        cameraChangeEndPos = endPos;
        cameraChangeStartRotation = startRotation;
        cameraChangeEndRotaion = endRotation;
    }

    /// <summary>
    /// Restarts a fade-in with the timer set to 1 second, keeping the current fadeTime and
    /// fadeBlackTime, and returns fadeTime.
    /// </summary>
    public float fadeInCamera()
    {
        if (!isRunVR)
        {
            isFadeIn = true;
            fadeTimer = 1f;
            fadeMask.SetActive(true);
        }
        return fadeTime;
    }

    /// <summary>
    /// Fade-in with input seconds of full black followed by input2 seconds of fading; (0.5, 1.5)
    /// gives fadeTime 2 and returns 2. These values stay in effect for later fades.
    /// </summary>
    public float fadeInCamera(float input, float input2)
    {
        if (!isRunVR)
        {
            isFadeIn = true;
            fadeTime = input + input2;
            fadeTimer = fadeTime;
            fadeBlackTime = input;
            fadeMask.SetActive(true);
        }
        return fadeTime;
    }

    /// <summary>
    /// Fades to black over input seconds, after which Update fades back in for another input
    /// seconds, so the return value is the total: 1.5 gives 3. fadeBlackTime keeps the value from
    /// earlier calls.
    /// </summary>
    public float fadeOutCamera(float input)
    {
        if (!isRunVR)
        {
            fadeTime = input;
            isFadeIn = false;
            fadeTimer = fadeTime;
            fadeMask.SetActive(true);
        }

        return 2 * fadeTime;
    }

    // Campaign
    public void clickObjectiveButton(int input)
    {
        if(cm && cm.isActived)
        {
            cm.taskManager.clickObjectiveButton(input);
        }
    }

    public void setGameInfoPanel(GameInfoPanel input)
    {
        gameInfoPanel = input;
    }

    public int getVRCameraStatus()
    {
        return currentCameraStatus;
    }

    /// <summary>
    /// Replaces the selection with every combat unit of this player and voices the first one; an
    /// empty list just clears the selection.
    /// </summary>
    private void selectAllCombatUnits()
    {
        NFSelectManager.temp.deselectAll();
        List<GameObject> units = tm.getAllCombatUnits(playerId);
        for (int i = 0; i < units.Count; i++)
        {
            NFSelectManager.temp.addObject(units[i]);
        }
        if (units.Count > 0)
        {
            units[0].GetComponent<UnitStatusControl>().SayWhat();
        }
    }

    private void selectAllCombatPlanes()
    {
        NFSelectManager.temp.deselectAll();
        List<GameObject> planes = tm.getAllCombatPlanes(playerId);
        for (int i = 0; i < planes.Count; i++)
        {
            NFSelectManager.temp.addObject(planes[i]);
        }
        if (planes.Count > 0)
        {
            planes[0].GetComponent<UnitStatusControl>().SayWhat();
        }
    }

    /// <summary>
    /// Cycles through constructors, one per call: with three, calls select indices 0, 1 and 2, then
    /// wrap to 0. The selection is cleared first and the camera jumps to the chosen constructor; a
    /// null entry leaves the index unchanged.
    /// </summary>
    private void selectConstructor()
    {
        NFSelectManager.temp.deselectAll();
        List<GameObject> constructors = tm.getAllConstructors(playerId);
        if (constructors.Count > 0)
        {
            if (currentConstructorIndex >= constructors.Count)
            {
                currentConstructorIndex = 0;
            }
            if (constructors[currentConstructorIndex])
            {
                NFSelectManager.temp.addObject(constructors[currentConstructorIndex]);
                moveCamera(constructors[currentConstructorIndex].transform.position);
                constructors[currentConstructorIndex].GetComponent<UnitStatusControl>().SayWhat();
                currentConstructorIndex++;
            }
        }
    }

    public void clickSelectAllCombatUnits()
    {
        selectAllCombatUnits();
    }

    public void clickSelectAllCombatPlanes()
    {
        selectAllCombatPlanes();
    }

    public void clickSelectConstructor()
    {
        selectConstructor();
    }

    /// <summary>
    /// Home position for the H key and the grip button; only initializeCamera sets it.
    /// </summary>
    private Vector3 basePoint;

    /// <summary>
    /// Shows one VR pointer arrow at this.hit.point: 1 move, 2 attack-move, 3 hover, 4 attack, 5
    /// upgrade; any other value parks every arrow at hidePos. The other arrows are parked and the
    /// new one opened only when the type changes. Callers that then call currentVRArrow.click rely
    /// on a type from 1 to 5 having been set.
    /// </summary>
    void updateVRArrow(int type)
    {
        switch(type)
        {
            case 1:
                if (currentVRArrow != vrMoveArrow)
                {
                    vrAttackMoveArrow.transform.position = hidePos;
                    vrHoverArrow.transform.position = hidePos;
                    vrHoverAttackArrow.transform.position = hidePos;
                    vrHoverUpgradeArrow.transform.position = hidePos;
                    currentVRArrow = vrMoveArrow;
                    currentVRArrow.open();
                }
                currentVRArrow.transform.position = this.hit.point;    
                break;
            case 2:
                if (currentVRArrow != vrAttackMoveArrow)
                {
                    vrMoveArrow.transform.position = hidePos;
                    vrHoverArrow.transform.position = hidePos;
                    vrHoverAttackArrow.transform.position = hidePos;
                    vrHoverUpgradeArrow.transform.position = hidePos;
                    currentVRArrow = vrAttackMoveArrow;
                    currentVRArrow.open();
                }
                currentVRArrow.transform.position = this.hit.point;
                break;
            case 3:
                if (currentVRArrow != vrHoverArrow)
                {
                    vrMoveArrow.transform.position = hidePos;
                    vrAttackMoveArrow.transform.position = hidePos;
                    vrHoverAttackArrow.transform.position = hidePos;
                    vrHoverUpgradeArrow.transform.position = hidePos;
                    currentVRArrow = vrHoverArrow;
                    currentVRArrow.open();
                }
                currentVRArrow.transform.position = this.hit.point;
                break;
            case 4:
                if (currentVRArrow != vrHoverAttackArrow)
                {
                    vrMoveArrow.transform.position = hidePos;
                    vrAttackMoveArrow.transform.position = hidePos;
                    vrHoverArrow.transform.position = hidePos;
                    vrHoverUpgradeArrow.transform.position = hidePos;
                    currentVRArrow = vrHoverAttackArrow;
                    currentVRArrow.open();
                }
                currentVRArrow.transform.position = this.hit.point;
                break;
            case 5:
                if (currentVRArrow != vrHoverUpgradeArrow)
                {
                    vrMoveArrow.transform.position = hidePos;
                    vrAttackMoveArrow.transform.position = hidePos;
                    vrHoverArrow.transform.position = hidePos;
                    vrHoverAttackArrow.transform.position = hidePos;
                    currentVRArrow = vrHoverUpgradeArrow;
                    currentVRArrow.open();
                }
                currentVRArrow.transform.position = this.hit.point;
                break;
            default:
                if (currentVRArrow != null)
                {
                    vrMoveArrow.transform.position = hidePos;
                    vrAttackMoveArrow.transform.position = hidePos;
                    vrHoverArrow.transform.position = hidePos;
                    vrHoverAttackArrow.transform.position = hidePos;
                    vrHoverUpgradeArrow.transform.position = hidePos;
                    currentVRArrow = null;
                }
                break;
        }
    }

    public void setSSAO(bool input)
    {
    }

    /// <summary>
    /// Applies only to SteamVR: quality level 0 uses the low far clip, level 1 normal, and level 2
    /// and above high.
    /// </summary>
    public void setVRCameraFarclip()
    {
        if (Option.isSteamVR)
        {
            int level = QualitySettings.GetQualityLevel();
            if (level < 1)
            {
                viveCamera.farClipPlane = Config.VR_CAMERA_FARCLIP_LOW;
            }
            else if (level < 2)
            {
                viveCamera.farClipPlane = Config.VR_CAMERA_FARCLIP_NORMAL;
            }
            else if (level < 3)
            {
                viveCamera.farClipPlane = Config.VR_CAMERA_FARCLIP_HIGH;
            }
            else if (level < 4)
            {
                viveCamera.farClipPlane = Config.VR_CAMERA_FARCLIP_HIGH;
            }
            else
            {
                viveCamera.farClipPlane = Config.VR_CAMERA_FARCLIP_HIGH;
            }
        }
    }
    
    public GameInfoPanel getGameInfoPanel()
    {
        return gameInfoPanel;
    }
}
