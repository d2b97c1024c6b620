/*
 * Prepares the map scene. Awake removes or hides the blocker objects, flattens the two border
 * markers to ground level and places the center point between them, then scales the UI panels.
 * Start, which Unity runs after Awake, uses those markers to place and size the minimap camera and
 * the radar. The border and center transforms are the shared state, and the getters hand them out
 * lazily to other scripts. Other scripts call activeUnits to bring the pre-placed units and
 * buildings into play, and getBase to look up the main bases.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InitializeMap : MonoBehaviour {
    public Material transparentMaterial;
    public Transform leftUIPanel, rightUIPanel, topUIPanel;
    /// <summary>
    /// Corner markers of the playable area. Awake forces both to y = 0, and their x and z
    /// differences give the map size.
    /// </summary>
    Transform maxBoarder;
    Transform minBoarder;
    Transform centerPoint;
    BaseSet base1, base2, base3, base4;
    Transform sunLight;

    float mapLength;
    float mapWidth;
    float screenHeight;
    float screenWidth;
    mainCamera camera;
    Transform miniMapCamera;
    RectTransform miniMapPanel;
    Rect rect;
    float miniMapHeight;
    float miniMapWidth;
    /// <summary>
    /// Half of the map's longer side, for example 100 for a 200 by 120 map. It is passed to the
    /// minimap camera and is the base of the radar scale.
    /// </summary>
    float miniMapSize;
    RadarSystem radar;
    MeshRenderer meshRenderer;

    GameObject[] playerUnits, neutralUnits;
    GameObject[] playerBuildings, neutralBuildings;

    void Awake () {
        maxBoarder = GameObject.Find("MapMaxBoarder").transform;
        minBoarder = GameObject.Find("MapMinBoarder").transform;
        centerPoint = GameObject.Find("MapCenterPoint").transform;

        //delete all unuse blocker
        GameObject[] blockers = GameObject.FindGameObjectsWithTag("PathCollider");
        foreach (GameObject go in blockers)
        {
            // Unity defers Destroy to the end of the frame, so these objects still exist for the
            // rest of this Awake.
            Destroy(go.gameObject);
        }
        blockers = GameObject.FindGameObjectsWithTag("Blocker");
        for (int i = 0; i < blockers.Length; ++i)
        {
            blockers[i].transform.parent = null;
            Destroy(blockers[i].gameObject);
        }
        // Build blockers are not destroyed: they are detached and only their renderer is switched
        // off, so their other components stay in the scene.
        blockers = GameObject.FindGameObjectsWithTag("BuildBlocker");
        for (int i = 0; i < blockers.Length; ++i)
        {
            blockers[i].transform.parent = null;

            meshRenderer = blockers[i].transform.GetComponent<MeshRenderer>();

            
            // An object without a MeshRenderer is only detached.
            if (meshRenderer)
            {
                meshRenderer.enabled = false;
            }
            
        }
        
        

        // 编辑器中精确放置物件，设置地面高度为 0
        maxBoarder.position = new Vector3(maxBoarder.position.x, 0, maxBoarder.position.z);
        minBoarder.position = new Vector3(minBoarder.position.x, 0, minBoarder.position.z);

        // 将中心点设置为 minBoarder 和 maxBoarder 的中点
        centerPoint.position = new Vector3((minBoarder.position.x + maxBoarder.position.x) / 2f, Config.DEFAULT_BASE_HEIGHT, (minBoarder.position.z + maxBoarder.position.z) / 2f);

		// VR runs skip the flat-screen panel scaling.
		if(!Option.runVR) {
            setUISize();
        }
    }

    void Start () {
        camera = GameObject.Find("mainCamera").transform.GetComponent<mainCamera>();
        miniMapCamera = GameObject.Find("miniMapCamera").transform;
        // Centers the minimap camera over the point placed in Awake, at a fixed configured height.
        miniMapCamera.position = new Vector3(centerPoint.position.x, Config.MINI_MAP_CAMERA_HEIGHT, centerPoint.position.z);

        miniMapPanel = GameObject.Find("MiniMapPanel").GetComponent<RectTransform>();

        screenHeight = Screen.height;
        screenWidth = Screen.width;

        // Map extents along x and z, for example borders at (-100, 0, -60) and (100, 0, 60) give
        // 200 and 120.
        mapLength = maxBoarder.position.x - minBoarder.position.x;
        mapWidth = maxBoarder.position.z - minBoarder.position.z;

        // Panel size as a fraction of the screen; the width loses two pixels before the division.
        miniMapHeight = miniMapPanel.rect.height / screenHeight;
        miniMapWidth = (miniMapPanel.rect.width - 2) / screenWidth;

        // Picks the longer side; when both sides are equal, either branch gives the same value.
        if (mapLength <= mapWidth)
            miniMapSize = mapWidth / 2;
        else
            miniMapSize = mapLength / 2;

        if (!Option.runVR)
        {
            // Only non-VR runs configure the minimap and the radar, so radar stays null in VR.
            miniMapCamera.GetComponent<MiniMapCamera>().setMiniMap(rect, miniMapHeight, miniMapWidth, miniMapSize);
            radar = miniMapCamera.GetComponent<RadarSystem>();


            //set radar 's unit size
            radar.Scale = miniMapSize / 100f;
            
            // Indicator sizes follow the radar scale, for example miniMapSize 100 gives Scale 1,
            // so the indicators equal the configured factors.
            radar.ScaleIndicator = radar.Scale * Config.RADAR_UNIT_SCALE_FACTOR;
            radar.ScaleIndicatorBuilding = radar.Scale * Config.RADAR_BUILDING_SCALE_FACTOR;
            // Runs last because it divides the scale that was just computed by the UI size factor.
            setRadarSize();
        }
    }

    void Update () {

    }

    /// <summary>
    /// Detaches each object tagged NFUnit or NFBuilding from its parent, activates it, reapplies
    /// its current player id and then calls activeUnit.
    /// </summary>
    public void activeUnits()
    {
        playerUnits = GameObject.FindGameObjectsWithTag("NFUnit"); //get all the active units;
        playerBuildings = GameObject.FindGameObjectsWithTag("NFBuilding");

        GameObject child;
        UnitStatusControl unit;
        for (int i = 0; i < playerUnits.Length; ++i)
        {
            child = playerUnits[i];
            child.transform.parent = null;
            child.SetActive(true);
            if (child)
            {
                unit = child.GetComponent<UnitStatusControl>();
                if (unit)
                {
                    // Passing the unit's own playerId re-runs the owner change with the existing
                    // owner.
                    unit.changePlayerId(unit.playerId);
                    unit.activeUnit();
                }

            }
        }
        for (int i = 0; i < playerBuildings.Length; ++i)
        {
            child = playerBuildings[i];
            child.transform.parent = null;
            child.SetActive(true);
            if (child)
            {
                unit = child.GetComponent<UnitStatusControl>();
                if (unit)
                {
                    // Buildings are marked as pre-built before the owner is reapplied and the unit
                    // is activated.
                    unit.isPreBuilded = true;
                    unit.changePlayerId(unit.playerId);
                    unit.activeUnit();
                }
            }
        }
    }


    /// <summary>
    /// Looks up MainBase1 to MainBase4 again on every call and caches them; a base that is not
    /// found keeps whatever reference its field held before. Numbers outside 1 to 4 return null.
    /// </summary>
    public BaseSet getBase(int num)
    {
        GameObject temp = GameObject.Find("MainBase1");
        if (temp) base1 = temp.GetComponent<BaseSet>();
        temp = GameObject.Find("MainBase2");
        if (temp) base2 = temp.GetComponent<BaseSet>();
        temp = GameObject.Find("MainBase3");
        if (temp) base3 = temp.GetComponent<BaseSet>();
        temp = GameObject.Find("MainBase4");
        if (temp) base4 = temp.GetComponent<BaseSet>();

        switch(num)
        {
            case 1: return base1;
            case 2: return base2;
            case 3: return base3;
            case 4: return base4;
            default: return null;
        }
    }

    /// <summary>
    /// Finds the marker by name when the field is still null, for example if Awake has not run yet.
    /// </summary>
    public Transform getMinBorader()
    {
        if (minBoarder == null)
            minBoarder = GameObject.Find("MapMinBoarder").transform;
        return minBoarder;
    }

    public Transform getMaxBorader()
    {
        if (maxBoarder == null)
            maxBoarder = GameObject.Find("MapMaxBoarder").transform;
        return maxBoarder;
    }

    public Transform getCenterPoint()
    {
        if (centerPoint == null)
            centerPoint = GameObject.Find("MapCenterPoint").transform;
        return centerPoint;
    }

    /// <summary>
    /// Moves the borders directly, without recentering or flattening them, then calls the camera's
    /// resizeMap; this relies on camera, which Start assigns.
    /// </summary>
    public void resizeMap(Vector3 min, Vector3 max)
    {
        minBoarder.position = min;
        maxBoarder.position = max;
        camera.resizeMap();
    }
    

    /// <summary>
    /// Screens up to SMALL_UI_WIDTH get the small scale and screens wider than NORMAL_UI_WIDTH get
    /// the large one; widths in between are left unchanged. Each call multiplies the panels'
    /// current scale again.
    /// </summary>
    public void setUISize()
    {
        float screenWidth = Screen.width;

        if (!Option.runVR && !Option.radarMapTest)
        {
            Vector3 tempLeft = leftUIPanel.localScale, tempRight = rightUIPanel.localScale, tempTop = topUIPanel.localScale;
            if (Screen.width <= Config.SMALL_UI_WIDTH)
            {
                tempLeft *= Config.SMALL_UI_SCALE;
                tempRight *= Config.SMALL_UI_SCALE;
                tempTop *= Config.SMALL_UI_SCALE;
                leftUIPanel.localScale = tempLeft;
                rightUIPanel.localScale = tempRight;
                topUIPanel.localScale = tempTop;
            }
            else if (Screen.width > Config.NORMAL_UI_WIDTH)
            {
                tempLeft *= Config.LARGE_UI_SCALE;
                tempRight *= Config.LARGE_UI_SCALE;
                tempTop *= Config.LARGE_UI_SCALE;
                leftUIPanel.localScale = tempLeft;
                rightUIPanel.localScale = tempRight;
                topUIPanel.localScale = tempTop;
            }
        }
    }

    /// <summary>
    /// Uses the same width bands as setUISize: it divides the radar scale and multiplies its size
    /// by the same factor, then rebuilds the radar. Start assigns radar just before calling this.
    /// </summary>
    public void setRadarSize()
    {
        if (!Option.radarMapTest)
        {
            if (Screen.width <= Config.SMALL_UI_WIDTH)
            {
                radar.Scale /= Config.SMALL_UI_SCALE;
                radar.Size *= Config.SMALL_UI_SCALE;
                radar.resetRadarSystem();
            }
            else if (Screen.width > Config.NORMAL_UI_WIDTH)
            {
                radar.Scale /= Config.LARGE_UI_SCALE;
                radar.Size *= Config.LARGE_UI_SCALE;
                radar.resetRadarSystem();
            }
        }
    }
}
