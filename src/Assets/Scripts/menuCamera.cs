/*
 * Camera controller for the battle map. Awake takes the map borders and the movie manager from the
 * manager object and detaches the camera to the scene root. Start reads the corners of the UI
 * check panels, places the camera and sets its height limits from the map's center point.
 * getFixedPosition keeps positions inside the border box, field of view follows camera height, and
 * moveCamera recenters the view on a ground point. Selection goes through the shared
 * NFSelectManager.temp list, with objectSelected as a cached flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class menuCamera : MonoBehaviour{
	public class PositionInfo{
		public Vector3 position;
		public int index;
		public float rowSort;
		public float columnSort;
	}
	public static menuCamera temp;
	public GameObject startPoint;

	public Transform maxBoarder;
	public Transform minBoarder;
	public Transform centerPoint;

	public float heightAboveGround = 50f;
	public float zoomRate = 10f;

	public string playerId = "0";
	private InitializeMap initializeMap;
	private Vector3 maxPos;
	private Vector3 minPos;
	private int num = -1;
	private int groupNum = -1;
	private int pressedKey = -1;
	private float clickedUnitRange = Config.SELECT_SAME_UNIT_RANGE;
	private float groupKeyTime = Config.DOUBLE_RETURN_GROUP_TIME;
	private float leftMouseClickTime = Config.DOUBLE_SELECT_SAME_UNIT_TIME;
	private int unitPerRow = 5;
	private float columnDistance = 5f;
	private float rowDistance = 6f;
	private Transform level;
	private bool objectSelected = false;
	private bool buildingSelected = false;
	private Vector3 a;
	private Vector3 b;
	private Vector3 c;
	private Vector3 d;
	private Material mat;
	private Quaternion rotation = Quaternion.identity;
	private Vector3 camerStartPoint = Vector3.zero;
	private Vector3 camerLookToPoint = Vector3.zero;
	private bool keyW;
	private bool keyS;
	private bool keyA;
	private bool keyD;
	private bool keyQ;
	private bool keyE;
	private bool keyLeftAlt;
	private bool keyLeftShift;
	private bool keyP;
	private bool keyO;
	private bool keyL;
	private bool keyH;
	private bool keyF1;
	private bool keyF2;
	private bool keyF3;
	private bool keyF4;
	private bool keyF5;
	private bool keyF6;
	private bool keyEsc;
	private bool groupKeyPressed = false;
	private GameObject clickedUnit;
	private int clickedUnitType;
	private List<GameObject> clickedUnitGroup;
	private GameObject returnUnit;
	private float groupKeyTimer;
    private bool leftMouseClicked = false;
	private float leftMouseClickTimer;
	private float cameraBackDistance;
	private bool mouseMid = false;
	private bool hotkeyAttackMove = false;
	private bool hotkeyStopMove = false;
	private bool hotkeyReverseMove = false;
	private bool hotkeyGarrison = false;
	private bool hotkeyGetIn = false;
	private bool hotkeyGetOut = false;
	private bool buttonAirSupport = false;
	private bool buttonBuild = false;
	private AirSupport airSupport;
	private Vector3 airSupportTarget;
	private Vector3 buildTarget;
	private float cameraAngle;
	private float cameraAngle2;
	private float minCameraHeight = Config.MIN_CAMERA_HEIGHT;
	private float maxCameraHeight = Config.MAX_CAMERA_HEIGHT;
	private float minCameraAngle = Config.MIN_CAMERA_ANGLE;
	private float maxCameraAngle = Config.MAX_CAMERA_ANGLE;
	private float minCameraFieldOfView = Config.MIN_CAMERA_FIELD;
	private float maxCameraFieldOfView = Config.MAX_CAMERA_FIELD;
	private float cameraHeightRange = Config.MAX_CAMERA_HEIGHT - Config.MIN_CAMERA_HEIGHT;
	private float cameraFieldRange = Config.MAX_CAMERA_FIELD - Config.MIN_CAMERA_FIELD;
	private float cameraMoveSpeed = Config.CAMERA_MOVE_SPEED;
	private float cameraRotateSpeed = Config.CAMERA_ROTATE_SPEED;
	private Transform cursorHitUnit;
	private UnitStatusControl cursorHitUnitStatus;
	private bool hitOwnUnit;
	private PlayerManager pm;
	private List<GameObject> objects;
	private Ray ray;
	private RaycastHit hit;
	private Vector3 fixedPosition;
	private GameObject g;
	private Ray mRay;
	private Ray mRay2;
	private Ray mRay3;
	private Ray mRay4;
	private RaycastHit mHit;
	private bool isWarning = false;
	private Vector3 warningPos;
    private bool keySpace;
	private float warningTimer;
	private float warningTime = Config.WARNING_TIME;

	private Vector3 checkPos1;
	private Vector3 checkPos2;
	private Vector3 checkPos3;
	private Vector3 checkPos4;
	private float maxX1;
	private float maxY1;
	private float minX2;
	private float maxY2;
	private float minX3;
	private float maxY3;
	private float maxX4;
	private float minY4;

	private BuildUI buildUI;
	private int buildButtonNum;

	private List<List<GameObject>> groupLists = new List<List<GameObject>> ();
	private Camera camera;
	private bool ignoreMouseInput = false;
	private AbilityUI abilityUI;
	private AbilityUI infantryAbilityUI;
	private MovieManager movieManager;
	private bool inMovie = false;
	private MovieTask currentMovieTask;
	private Vector3 bottomPoint;
	private bool moved;
	private Vector3 tempPosition;
	private MainMenuPanel mainMenu;
	private bool enableMouseClicks;

	void Awake(){
		initializeMap = GameTool.getManagerTransform ().transform.GetComponent<InitializeMap> ();
		movieManager = GameTool.getManagerTransform ().transform.GetComponent<MovieManager> ();
		// Making the camera a root object means a parent transform no longer offsets its world
		// position and clamping.
		this.transform.parent = null;
		maxBoarder = initializeMap.getMaxBorader ();
		minBoarder = initializeMap.getMinBorader ();
	}
	
	// Use this for initialization
	void Start () {
		centerPoint = initializeMap.getCenterPoint ();
		// The corners of the four check panels bound the UI regions that ClickOnValidArea rejects,
		// so these GameObjects must exist in the scene.
		checkPos1 = GameObject.Find ("CheckPanel1").transform.position;
		checkPos2 = GameObject.Find ("CheckPanel2").transform.position;
		checkPos3 = GameObject.Find ("CheckPanel3").transform.position;
		checkPos4 = GameObject.Find ("CheckPanel4").transform.position;
		maxX1 = checkPos1.x;
		maxY1 = checkPos1.y;
		minX2 = checkPos2.x;
		maxY2 = checkPos2.y;
		minX3 = checkPos3.x;
		maxY3 = checkPos3.y;
		maxX4 = checkPos4.x;
		minY4 = checkPos4.y;
		level = GameObject.Find ("level").transform;
		startPoint = new GameObject ();
		startPoint.transform.position =  GameObject.Find ("mainCamera").transform.position;
		// Stored in a static field so other code can reach the active camera through
		// menuCamera.temp.
		temp = this;
		// camerStartPoint and camerLookToPoint keep their zero values here, so the camera starts
		// above the origin and looks at it.
		this.transform.position = new Vector3 (camerStartPoint.x, heightAboveGround, camerStartPoint.z);
		this.transform.LookAt (camerLookToPoint);
		maxPos = maxBoarder.position;
		minPos = minBoarder.position;
		camera = GetComponent<Camera> ();
		setFieldOfView ();
		abilityUI = GameObject.Find ("NormalPanel").GetComponentInChildren<AbilityUI> ();
		infantryAbilityUI = GameObject.Find ("InfantryPanel").GetComponentInChildren<AbilityUI> ();
		// The height limits are shifted by the center point's height, so they count from the map's
		// ground level rather than from world zero.
		minCameraHeight = Config.MIN_CAMERA_HEIGHT + initializeMap.getCenterPoint ().position.y;
		maxCameraHeight = Config.MAX_CAMERA_HEIGHT + initializeMap.getCenterPoint ().position.y;
	}
	
	// Update is called once per frame
	void Update () {
        // Clears the per-frame moved flag. The movie check returns early and no other per-frame
        // work follows.
        moved = false;
		if (inMovie) {
			return;
		}
	}
	/// <summary>
	/// Clamps x and z separately to the box between minPos and maxPos and passes y through. With
	/// minPos (0,_,0) and maxPos (100,_,100), an input of (-5,30,120) becomes (0,30,100). The
	/// result is built in the shared fixedPosition field and returned as a copy.
	/// </summary>
	public Vector3 getFixedPosition(Vector3 position){
		if (position.x < minPos.x) {
			fixedPosition.x = minPos.x;
			fixedPosition.y = position.y;
			if (position.z < minPos.z) {
				fixedPosition.z = minPos.z;
			} else if (position.z > maxPos.z) {
				fixedPosition.z = maxPos.z;
			} else {
				fixedPosition.z = position.z;
			}
		} else if (position.x > maxPos.x) {
			fixedPosition.x = maxPos.x;
			fixedPosition.y = position.y;
			if (position.z < minPos.z) {
				fixedPosition.z = minPos.z;
			} else if (position.z > maxPos.z) {
				fixedPosition.z = maxPos.z;
			} else {
				fixedPosition.z = position.z;
			}
		} else {
			fixedPosition.x = position.x;
			fixedPosition.y = position.y;
			if (position.z < minPos.z) {
				fixedPosition.z = minPos.z;
			} else if (position.z > maxPos.z) {
				fixedPosition.z = maxPos.z;
			} else {
				fixedPosition.z = position.z;
			}
		}
		return fixedPosition;
	}
	public void setFieldOfView(){
		// Linear map from height to field of view, without clamping. With a minimum height of 10,
		// a height range of 40, a minimum FOV of 30 and an FOV range of 30, a height of 30 gives
		// 30*(20/40)+30 = 45.
		camera.fieldOfView = cameraFieldRange * ((this.transform.position.y - minCameraHeight) / cameraHeightRange) + minCameraFieldOfView;
	}
	public void unitSelected(GameObject g){
		NFSelectManager.temp.addObject (g);
		g.GetComponent<UnitStatusControl> ().isSelected = true;
		objectSelected = true;
	}
	public void unitDeselected(GameObject g){
		// Unlike unitSelected, this leaves objectSelected unchanged, and checkSelectedGroup
		// recomputes it.
		NFSelectManager.temp.objects.Remove (g);
		g.GetComponent<UnitStatusControl> ().isSelected = false;
	}
	public void checkSelectedGroup(){
		if (NFSelectManager.temp.hasUnitSelected ()) {
			for (int i = 0; i < NFSelectManager.temp.countSelectedGroup (); i++) {
				GameObject u = NFSelectManager.temp.objects [i];
				// Unity's == reports destroyed objects as null, so units destroyed while selected
				// are handed to deselect here.
				if (u == null) {
					NFSelectManager.temp.deselect (u);
				}
			}
			if (!NFSelectManager.temp.hasUnitSelected ()) {
				objectSelected = false;
			} else {
				objectSelected = true;
			}
		} else {
			objectSelected = false;
		}
	}
	public bool isObjectSelected(){
		return objectSelected;
	}
	public void moveCamera(Vector3 pos){
		float xTimesXRate;
		Vector3 p = this.transform.position;
		float h = p.y;
		// DeltaAngle turns the 0–360 Euler pitch into a signed angle, and its absolute value is
		// converted to radians for Mathf.Tan.
		float x = Mathf.Abs (Mathf.DeltaAngle (0f, this.transform.eulerAngles.x)) * Mathf.Deg2Rad;
		// Horizontal distance from the camera to where its view ray meets ground level. At a
		// height of 50 with a 45° pitch, the tangent is 1, so the distance is 50. The camera must
		// be pitched below horizontal, because at 0° the tangent is zero.
		xTimesXRate = h / Mathf.Tan (x);
		// Forward is flattened to the xz plane and normalized, so the camera keeps its height and
		// steps back from pos along its horizontal view direction.
		this.transform.position = new Vector3 (pos.x, this.transform.position.y, pos.z) - xTimesXRate * (new Vector3(this.transform.forward.x,0,this.transform.forward.z)).normalized;
	}
	public void warning(Vector3 pos){
		isWarning = true;
		warningPos = pos;
		// Stores the position and restarts the countdown from Config.WARNING_TIME, so a second
		// call replaces the earlier warning.
		warningTimer = warningTime;
	}
	public bool ClickOnValidArea(Vector3 input){
		bool result;
		// Returns false when the point lies in any UI region: bottom-left (up to maxX1 and maxY1),
		// bottom-right (from minX2, up to maxY2), or the box from minX3 to maxX4 by minY4 to
		// maxY3. && binds tighter than ||, so the third clause is one complete box. With maxX1=200
		// and maxY1=150, a point at (100,100) is rejected.
		if (!(input.x <= maxX1 && input.y <= maxY1 || input.x >= minX2 && input.y <= maxY2 ||
		    input.x >= minX3 && input.y <= maxY3 && input.x <= maxX4 && input.y >= minY4)) {
			result = true;
		} else {
			result = false;
		}
		return (result);
	}
	public void clickAirSupportButton(){
		buttonAirSupport = true;
	}
	public void setBuildUI(Transform panel){
		buildUI = panel.GetComponent<BuildUI> ();
	}
	public void initializeCamera(Vector3 start, Vector3 target){
		// The given y is discarded, and the camera is placed at Config.DEFAULT_CAMERA_HEIGHT above
		// the map center. The field of view is then updated to match that height.
		start.y = Config.DEFAULT_CAMERA_HEIGHT + initializeMap.getCenterPoint ().position.y;
		this.transform.position = start;
		this.transform.LookAt (target);
		setFieldOfView ();
	}
	public void clickArrackMoveButton(){
		// The button handlers below only raise a flag and do nothing else.
		hotkeyAttackMove = true;
	}
	public void clickStopMoveButton(){
		hotkeyStopMove = true;
	}
	public void clickReverseMoveButton(){
		hotkeyReverseMove = true;
	}
	public void clickGarrisonButton(){
		hotkeyGarrison = true;
	}
	public void clickGetInButton(){
		hotkeyGetIn = true;
	}
	public void clickGetOutButton(){
		hotkeyGetOut = true;
	}
	public void clearHotkey(){
		// Only the attack-move and reverse-move flags are reset; every other hotkey and button
		// flag stays as it is.
		hotkeyAttackMove = false;
		hotkeyReverseMove = false;
	}
	public void setAirSupport(AirSupport input){
		airSupport = input;
	}
	public void setMovie(bool input){
		inMovie = input;
	}
	public void playMovie(MovieTask movieTask){
		// The task is kept as currentMovieTask before it starts. The inMovie flag is set
		// separately through setMovie.
		currentMovieTask = movieTask;
		movieTask.startMovie ();
	}
}
