/*
 * Turns the minimap in the screen's bottom-left corner into a control. Screen pixels inside a
 * square of currentMiniMapSize are mapped linearly onto the main camera's border rectangle in
 * world x/z. setMiniMap must run before clicks are handled, since it sets the scale and the
 * clickable bounds. In Update, a held left drag moves the main camera, and a right click sends the
 * selected units to the ground point under the mapped position. setInOption pauses all of this.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapCamera : MonoBehaviour {

    public Image miniMapImage;
	public GameObject testCamera;
	public Transform miniMapFrame;
	public Transform miniMapPanel;

    private Camera camera1;
    private Camera main_camera;
    private mainCamera mc;
    private Transform level;
    private float tempMinX;
    private float tempMinZ;
    private float tempMaxX;
    private float tempMaxZ;
    private float minX;
    private float minY;
    private float maxX;
    private float maxY;
    private Vector3 miniMapPos;
    private bool mouseLeft;
    private Ray ray;
    private RaycastHit hit;
    private bool inOption;
    private Vector3 tempPos;
    private float rangeX;
    private float rangeZ;
    private float currentMiniMapSize;
	public Vector3 currentMouseInputPos;
	public float currentScreenWidth;
	public float currentScreenHeight;
	public Transform leftUp;
	public Transform leftDown;
	public Transform rightUp;
	public Transform rightDown;

    // Use this for initialization
    void Awake(){
        // Detached from its parent so it does not follow that transform around.
        this.transform.parent = null;
        main_camera = GameObject.Find("mainCamera").transform.GetComponent<Camera>();
        mc = main_camera.GetComponent<mainCamera>();
        level = GameObject.Find("level").transform;
    }
	void Start () {
        if (Option.runVR) {
            // Disabling the component in VR stops Update, so the minimap takes no input there.
            this.enabled = false;
        } else {
            loadMiniMapImage ();
        }
	}
	
	// Update is called once per frame
	void Update () {
        // While inOption is set, nothing is processed, and currentMouseInputPos stops updating
        // too.
        if (inOption) {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Mouse0) && isClickInMiniMap(Input.mousePosition)) {
            // Dragging starts only on a press inside the minimap. It then continues while the
            // button is held, even once the mouse leaves the minimap.
            mouseLeft = true;
        } 
        if (Input.GetKeyUp(KeyCode.Mouse0)) {
            mouseLeft = false;
        }
        if (mouseLeft) {
            miniMapPos = getMapPosition(Input.mousePosition);
            mc.moveCameraByMiniMap(miniMapPos);
        }
        if (Input.GetMouseButtonDown(1)) {
            if (mc.isObjectSelected()) {
                // Only the first selected object's tag is checked, yet the whole selection is
                // moved.
                if (NFSelectManager.temp.objects[0].CompareTag("NFUnit") && isClickInMiniMap(Input.mousePosition)) {
                    miniMapPos = getMapPosition(Input.mousePosition);
                    // Casts straight down from height 100 at the mapped x/z to find the ground
                    // point to move to.
                    ray = new Ray(new Vector3(miniMapPos.x, 100, miniMapPos.z), Vector3.down);
                    hit = new RaycastHit();
                    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, -131073) == true) {
                        GroupControl.gc.FormationMove(NFSelectManager.temp.objects, hit.point, false);
                        NFSelectManager.temp.objects[0].transform.GetComponent<UnitStatusControl>().SayYes();
                    }
                }
            }
        }
		currentMouseInputPos = Input.mousePosition;
	}
    /// <summary>
    /// Assumes pixel (0,0) is the minBoarder corner. For example, with a border x from -100 to 100
    /// and size 200, rangeX is 1, so pixel x 50 maps to world x -50. Screen y drives world z.
    /// </summary>
    private Vector3 getMapPosition(Vector3 input) {
        tempPos = Vector3.zero;
        tempPos.x = tempMinX + rangeX * input.x;
        tempPos.z = tempMinZ + rangeZ * input.y;
        return tempPos;
    }
	private Vector3 getWorldPositionFromScreenPoint(Vector3 input){
		// The input is used directly as a world-space ray origin along the main camera's forward.
		// The method returns Vector3.zero when nothing is hit within 1000.
		ray = new Ray (input, mc.transform.forward);
		hit = new RaycastHit ();
		if (Physics.Raycast (ray, out hit, 1000, -131073) == true) {
			return hit.point;
		}
		return Vector3.zero;
	}
    public void setMiniMap(Rect rect, float height, float width, float size) {
        if (!Option.runVR && !Option.radarMapTest) {
            // The minimap size follows the screen width only outside VR and radar testing;
            // otherwise the earlier value is kept.
            if (Screen.width <= Config.SMALL_UI_WIDTH) {
                currentMiniMapSize = 200 * Config.SMALL_UI_SCALE;
            } else if (Screen.width <= Config.NORMAL_UI_WIDTH) {
                currentMiniMapSize = 200;
            } else {
                currentMiniMapSize = 200 * Config.LARGE_UI_SCALE;
            }
        }
        tempMinX = mc.minBoarder.position.x;
        tempMaxX = mc.maxBoarder.position.x;
        tempMinZ = mc.minBoarder.position.z;
        tempMaxZ = mc.maxBoarder.position.z;
        // World units per minimap pixel on each axis, used by getMapPosition.
        rangeX = (tempMaxX - tempMinX) / currentMiniMapSize;
        rangeZ = (tempMaxZ - tempMinZ) / currentMiniMapSize;
        maxX = currentMiniMapSize - 0.02f;
        maxY = currentMiniMapSize - 0.02f;
        minX = 0.02f;
        minY = 0.02f;
        // maxX and maxY start equal, so the else branch runs. Both end up as size minus 0.04; for
        // size 200 the clickable square is 0.02 to 199.96.
        if (maxX > maxY) {
            maxX -= 0.02f;
            maxY = maxX;
        } else {
            maxY -= 0.02f;
            maxX = maxY;
        }
        // Radar testing swaps the image for a live test camera, resized to the given viewport and
        // orthographic size, and hides the image by zeroing its alpha.
        if (Option.radarMapTest) {
            testCamera.SetActive(true);
            camera1 = testCamera.GetComponent<Camera>();
            rect = camera1.rect;
            rect.height = height;
            rect.width = width;
            camera1.rect = rect;
            gui.temp.enabled = false;
            miniMapImage.enabled = false;
            camera1.enabled = true;
            camera1.orthographicSize = size;
            Color tempColor = miniMapImage.color;
            tempColor.a = 0;
            miniMapImage.color = tempColor;
        }
    }
    public void draw(Vector3 a, Vector3 b, Vector3 c, Vector3 d) {
        // camera1 is only assigned in the radar-test branch of setMiniMap.
        a = camera1.WorldToScreenPoint(a);
        b = camera1.WorldToScreenPoint(b);
        c = camera1.WorldToScreenPoint(c);
        d = camera1.WorldToScreenPoint(d);
        GL.PushMatrix();
        // The pixel matrix lets the screen-space corners be drawn directly as a red quad.
        GL.LoadPixelMatrix();
        GL.Begin(GL.QUADS);
        GL.Color(Color.red);
        GL.Vertex(a);
        GL.Vertex(b);
        GL.Vertex(c);
        GL.Vertex(d);
        GL.End();
        GL.PopMatrix();
    }
    public bool isClickInMiniMap(Vector3 input) {
        return input.x >= minX && input.x <= maxX && input.y >= minY && input.y <= maxY;
    }
    public void setInOption(bool input) {
        inOption = input;
    }
    private void loadMiniMapImage() {
        if(miniMapImage){
            miniMapImage.enabled = true;
            miniMapImage.overrideSprite = GameTool.getMapImage (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
        }
    }
}
