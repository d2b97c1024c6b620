/*
 * Drives the in-game camera movies: scripted test clips, the end-of-match clips, and the main-menu
 * backdrop clip with a showcase unit. Awake caches the camera, campaign manager and tool manager,
 * and snapshots the starting positions of the scene's menu units and tokens. pickMenuMovie spawns
 * or reuses one showcase unit, readies it for filming and returns the clip for the camera to play.
 * menuUnitMoveForward drives that unit off before the fade-out, and removeUnit destroys it. The
 * end-game methods each pick a random clip, stamp it with the end-game duration and hand it to the
 * matching mainCamera method.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;	

#pragma warning disable 612, 414

//moveTool 用于拍摄新功能的短片
public class MovieTool : MonoBehaviour
{
	public MovieTask[] menuMovies;
	public MovieTask[] menuMoviesVR;
	public MovieTask[] winMovies;//结束游戏的短片
	public MovieTask[] loseMovies;
	public MovieTask[] testMovie;
	public Transform landUnitSummonPoint;
	public Transform navyUnitSummonPoint;
	public Transform buildingPrefab;

	/// <summary>
	/// Unit type ids that pickMenuMovie draws from; landUnits must hold at least one entry when
	/// screenshot mode is off.
	/// </summary>
	public int[] landUnits;//需测试主菜单中出现的对象
	public int[] navyUnits;
	/// <summary>
	/// units, tokens, tokenPos and unitPos are parallel arrays; Awake and moveLandUnit index all
	/// four with the length of units.
	/// </summary>
	public Transform[] units;
	public Transform[] tokens;
	public Vector3[] tokenPos;
	public Vector3[] unitPos;

    public bool isMakingScreenShot;
    public MovieTask testMovieNavy, testMovieLand;
    public int testUnitId;
    public int testColor;


    #region Temp variables
    public float focalSizeLand = 0.45f;
    public float apertureLand = 0.5f;
    public float focalSizeNavy = 0.6f;
    public float apertureNavy = 0.5f;

    private List<MovieTask> tempMenuMovieList = new List<MovieTask>();
    /// <summary>
    /// Cached in Awake and needed by every play method and by the fade in menuUnitMoveForward.
    /// </summary>
    private mainCamera camera;
    private CampaignManager cm;
    /// <summary>
    /// The single showcase unit; it is spawned only while this is null, so repeated menu picks
    /// reuse it until removeUnit destroys it.
    /// </summary>
    private UnitStatusControl unit;//载具
    private bool showGraphicEffects = true;
    /// <summary>
    /// Camouflage index for the menu unit, fixed once per scene load in Awake.
    /// </summary>
    private int tempPlayerColor;
    private int lastPickedLandUnit;
    private int lastPickedNavyUnit;
    private ToolManager tm;
    #endregion

    #region unity相关函数

    void Awake()
    {
        // Find looks the objects up by name, so objects named mainCamera and CampaignManager must
        // exist and be active when this Awake runs.
        camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        cm = GameObject.Find("CampaignManager").GetComponent<CampaignManager>();
        tm = GameTool.getToolManager();

        // The integer overload excludes its upper bound, so the colour is 0 to 6.
        tempPlayerColor = Random.Range(0, 7);

        // 关闭一些画质
        if (GameTool.isUnderHighSetting() || !Option.openSSAO || Option.runVR)
        {
            // Cleared when GameTool.isUnderHighSetting returns true, when SSAO is off, or when
            // running in VR.
            showGraphicEffects = false;
        }

        if (units != null && units.Length > 0)
        {
            for (int i = 0; i < units.Length; i++)
            {
				// Snapshots the starting layout so moveLandUnit can put every unit and token back
				// on each new menu pick; tokens, tokenPos and unitPos must be at least as long as
				// units.
				tokenPos[i] = tokens[i].position;
				unitPos[i] = units[i].position;
            }
        }
    }

    void Update()
    {
        // Debug hotkeys work only while movie-making mode is on; the else-if chain acts on at most
        // one key per frame, with the clip keys checked first.
        if (Option.isMakingMovie)
        {
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                // Keys 1 to 3 play testMovie entries 0 to 2, so testMovie needs as many entries as
                // the keys in use.
                playTestMovie(0);
            }
            else if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                playTestMovie(1);
            }
            else if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                playTestMovie(2);
            }
            else if (Input.GetKeyUp(KeyCode.R))
            {
                // Reloads the current scene by its own name, giving a fresh start for another
                // take.
                GameTool.loadMapDirect(SceneManager.GetActiveScene().name);
            }
            else if (Input.GetKeyUp(KeyCode.F))
            {
                GameTool.loadStartPageDirect();
            }
        }
    }
    #endregion

    //播放片段
    public void playTestMovie()
    {
        // Public entry point that plays the first test clip and does nothing when testMovie is
        // empty.
        if (testMovie.Length > 0)
        {
            playTestMovie(0);
        }
    }

    private void playTestMovie(int input)
    {
        // Plays the clip for its own stored movieTime.
        playTaskMovie(testMovie[input].movieTime, testMovie[input]);
    }

    public void playWinMovie(int reason)//重大胜利/引爆
    {
        // The integer Random.Range excludes the upper bound, so any clip may be chosen; with an
        // empty array it returns 0 and the index fails, so winMovies needs at least one entry.
        MovieTask temp = winMovies[Random.Range(0, winMovies.Length)];
        // Marks the chosen clip as an end-game movie and sets its length to the shared end-game
        // duration before the camera gets it; the same happens in each of the other end-game
        // methods.
        temp.isEndGameMovie = true;
        temp.movieTime = Config.END_GAME_MOVIE_TIME;
        camera.playEndGameMovie(temp, true, reason);
    }

    public void playLoseMovie(int reason)//重大失败/水晶碎
    {
        MovieTask temp = loseMovies[Random.Range(0, loseMovies.Length)];
        temp.isEndGameMovie = true;
        temp.movieTime = Config.END_GAME_MOVIE_TIME;
        camera.playEndGameMovie(temp, false, reason);
    }

    public void playCampaignWinMovie()
    {
        MovieTask temp = winMovies[Random.Range(0, winMovies.Length)];
        temp.isEndGameMovie = true;
        temp.movieTime = Config.END_GAME_MOVIE_TIME;
        camera.playCampaignEndGameMovie(temp, true);
    }

    public void playCampaignLoseMovie()
    {
        MovieTask temp = loseMovies[Random.Range(0, loseMovies.Length)];
        temp.isEndGameMovie = true;
        temp.movieTime = Config.END_GAME_MOVIE_TIME;
        camera.playCampaignEndGameMovie(temp, false);
    }

    public void playDrawGameMovie(int reason)
    {
        // A draw reuses the lose clip pool; only the camera call differs.
        MovieTask temp = loseMovies[Random.Range(0, loseMovies.Length)];
        temp.isEndGameMovie = true;
        temp.movieTime = Config.END_GAME_MOVIE_TIME;
        camera.playDrawGameMovie(temp, reason);
    }
    
    //播放任务片段函数
    public void playTaskMovie(float movieTime, MovieTask movieTask)
    {
        // Hides the advanced UI for the clip when it is active; Find skips inactive objects, so
        // once hidden a later call finds nothing and skips this step.
        GameObject advancedUI = GameObject.Find("AdvancedUI");
        if (advancedUI)
        {
            advancedUI.SetActive(false);
        }

        if (movieTask.isCreateUnit)
        {
            // Units are created before the clip starts so they are in the scene when the camera
            // begins filming.
            movieTask.createUnits();
        }

        // The time is set before playMovie so the camera reads the requested length.
        movieTask.setTaskMovieTime(movieTime);
        camera.playMovie(movieTask);
    }

    //随机挑选一个mainMenu视频
    public MovieTask pickMenuMovie()
    {
        // The list is rebuilt on each call; each branch adds exactly one clip, which is the one
        // returned.
        tempMenuMovieList.Clear();

        bool pickNavyUnit = false;
        // 根据机型选择不同菜单片段
        int tempType = 0;

        // Screenshot mode films the chosen testUnitId in testColor with the dedicated test clips
        // and hides the main menu panel.
        if (isMakingScreenShot)
        {
            tempType = testUnitId;
            // Ship types spawn at the navy point; if the ship carries a JetCarrier, its active
            // jets also get constant reveal and the same camouflage so they match the hull.
            if (GameTool.isShipUnit(tempType))
            {
                if (unit == null)
                {
					unit = cm.createUnitAtPoint("1", tempType, true, false, navyUnitSummonPoint.position, navyUnitSummonPoint.rotation, Vector3.zero);
                    unit.constantReveal = true;
                    JetCarrier jc = unit.GetComponent<JetCarrier>();
                    if (jc)
                    {
                        for (int i = 0; i < jc.activeJets.Count; i++)
                        {
                            jc.activeJets[i].GetComponent<UnitStatusControl>().constantReveal = true;
                            jc.activeJets[i].GetComponent<UnitStatusControl>().changeCamoflage(testColor);
                        }
                    }
                    unit.changeCamoflage(testColor);
                }

                tempMenuMovieList.Add(testMovieNavy);
            }
            else
            {
                if (unit == null)
                {
					unit = cm.createUnitAtPoint("1", tempType, false, false, landUnitSummonPoint.position, landUnitSummonPoint.rotation, Vector3.zero);
                    unit.constantReveal = true;
                    unit.changeCamoflage(testColor);
                    // Air units are lifted two units above the summon point.
                    if (unit.isAirUnit)
                    {
                        unit.transform.position = unit.transform.position + Vector3.up * 2f;
                    }
                }

                tempMenuMovieList.Add(testMovieLand);
            }

            GameObject menuPage = GameObject.Find("MainMenuPagePanel");
            // The menu panel is moved to Config.HIDE_POS rather than deactivated.
            menuPage.transform.position = Config.HIDE_POS;
        }
        else if (pickNavyUnit)
        {
           // The index is the last stored value plus a random offset from 1 to Length-2, wrapped
           // by modulo; for example with 5 entries and a stored 3, offsets 1 to 3 give indices 4,
           // 0 or 1. The picked type id, not the index, is stored for the next call.
           tempType = navyUnits[(lastPickedNavyUnit + Random.Range(1, navyUnits.Length - 1)) % navyUnits.Length];
            lastPickedNavyUnit = tempType;

            if (unit == null)
            {
				unit = cm.createUnitAtPoint("1", tempType, true, false, navyUnitSummonPoint.position, navyUnitSummonPoint.rotation, Vector3.zero);
                unit.constantReveal = true;
                JetCarrier jc = unit.GetComponent<JetCarrier>();
                if (jc)
                {
                    for (int i = 0; i < jc.activeJets.Count; i++)
                    {
                        jc.activeJets[i].GetComponent<UnitStatusControl>().constantReveal = true;
                        jc.activeJets[i].GetComponent<UnitStatusControl>().changeCamoflage(tempPlayerColor);
                    }
                }
                unit.changeCamoflage(tempPlayerColor);
            }

            // VR uses its own clip list when one is set: entry 0 for navy, entry 1 for land, so a
            // land pick in VR needs two entries.
            if (Option.runVR && menuMoviesVR != null && menuMoviesVR.Length > 0)
                tempMenuMovieList.Add(menuMoviesVR[0]);
            else
            {
                tempMenuMovieList.Add(menuMovies[0]);
            }
        }
        else
        {
			tempType = landUnits[(lastPickedLandUnit + Random.Range(1, landUnits.Length - 1)) % landUnits.Length];
            lastPickedLandUnit = tempType;

            if (unit == null)
            {
				unit = cm.createUnitAtPoint("1", tempType, true, false, landUnitSummonPoint.position, landUnitSummonPoint.rotation, Vector3.zero);
                unit.constantReveal = true;
                unit.changeCamoflage(tempPlayerColor);
            }

            if (Option.runVR && menuMoviesVR != null && menuMoviesVR.Length > 0)
                tempMenuMovieList.Add(menuMoviesVR[1]);
            else
            {
                tempMenuMovieList.Add(menuMovies[1]);
            }

            // Resets the scene's other menu units and tokens to their Awake positions so every
            // menu clip starts from the same layout.
            moveLandUnit();
        }

        if (unit)
        {
            // 不需要驾驶员AI
            VehicleDriver vd = unit.GetComponent<VehicleDriver>();
            if (vd)
            {
                // Disabling the driver token's agent keeps the vehicle parked for filming.
                vd.token.GetComponent<NavMeshAgent>().enabled = false;
            }
            NavMeshAgent unitNavmeshAgent = this.GetComponent<NavMeshAgent>();
            if (unitNavmeshAgent)
            {
                unitNavmeshAgent.radius = 0.01f;
            }

            // 设置载具阴影效果
            MeshRenderer[] renderer = FindObjectsOfType<MeshRenderer>();
            for (int i = 0; i < renderer.Length; i++)
            {
                if (renderer[i] != null && renderer[i].transform.root == unit.transform)
                {
                    renderer[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                    renderer[i].receiveShadows = true;
                }
            }
        }
        
        return tempMenuMovieList[0];
    }

    public void removeUnit()
    {
        if (unit)
        {
            // Unity destroys the object at the end of the frame; afterwards the unit reference
            // compares equal to null, so the next pickMenuMovie spawns a new unit.
            Destroy(unit.gameObject);
        }
    }

    public void menuUnitMoveForward()
    {
        if (unit != null)
        {
            // A driven vehicle is steered by moving its token 20 units ahead; an agent-only unit
            // gets its agent enabled and a destination 100 units ahead.
            Vector3 destination = unit.transform.position + 20 * unit.transform.forward;
            VehicleDriver vd = unit.GetComponent<VehicleDriver>();
            if (vd)
            {
                vd.token.position = destination;
            }
            else
            {
                NavMeshAgent nav = unit.GetComponent<NavMeshAgent>();
                if (nav)
                {
                    destination = unit.transform.position + 100f * unit.transform.forward;
                    nav.enabled = true;
                    nav.SetDestination(destination);
                }
            }
        }

        // The fade starts whether or not a unit exists.
        camera.fadeOutCamera(Config.START_DELAY_TIME);
    }

    #region private 函数
    private void moveLandUnit()
    {
		// Puts every menu unit and token back at the position recorded in Awake.
		if (units != null && units.Length > 0) {
			for (int i = 0; i < units.Length; i++) {
				units [i].position = unitPos [i];
				tokens [i].position = tokenPos [i];
			}
		}
    }
    #endregion
}
