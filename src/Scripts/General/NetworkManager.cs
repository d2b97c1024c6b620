/*
 * Sets up the match scene and starts the single player once the game begins. Start finds the UI
 * and manager components and disables the canvases of other platforms. It wires the game info and
 * end game panels for the active VR platform, or the normal ones, into the camera and
 * MovieManager. Until StartGame sets gameStartd, Update only hides the info panel. On the first
 * frame after that, Update registers player "1" through PlayerSet, aims the camera at that player,
 * enables the tower, unit info and radar components and switches to game music. The connection and
 * server queries return fixed values.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkManager : MonoBehaviour {
	public string registeredGameName = "Armor_Clash";
	public bool isRefreshing = false;
	public string playerId = "-1";
	public string networkId = "-1";
	public Transform manager;
	public PlayerManager playerManager;

	public PlayerManager pm0;
	public PlayerManager pm1;

	private float refreshingLength = 0.5f;
	public bool playerManagerFound = false;
	public bool serverFound = false;
	private PlayerManager tempPlayerManager;
	public Text resourceText;
	public PlayerSet playerSet;
	public TalentPanel talentPanel;
	public Transform Canvas_Normal;
	public Transform Canvas_SteamVR;
	public Transform Canvas_Oculus;
	public Transform Canvas_PSVR;
	public GameInfoPanel gameInfoPanel;
	public RadarSystem radarSystem;
	public Transform taskPanel;
	public Transform taskPanelVR;
	private ShortCast shortCast;
	private mainCamera camera;
	private bool isSinglePlayer = false;
	private Vector3 hidePos = Config.HIDE_POS;
	private bool gameStartd = false;
	private MovieManager movie;
	private GameObject gameInfoPanelObject;

	private EndGamePanel endGamePanl;
	private MusicManager musicManager;

	void Start () {
		manager = this.transform;
		resourceText = GameObject.Find("ResourceText").GetComponent<Text>();
		shortCast = GameObject.Find("SupportPanel").GetComponent<ShortCast>();
		camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
		movie = GameTool.getManagerTransform().transform.GetComponent<MovieManager>();

		musicManager = GameObject.Find("manager").transform.GetComponent<MusicManager>();

		// If runVR is set but none of the three platform flags is, no canvas is disabled, and
		// gameInfoPanel and the end game panel keep their earlier values.
		if(Option.runVR)
		{
			if(Option.isSteamVR)
			{
				// The double negation uses Unity's object-to-bool conversion, so canvases that are
				// unassigned or destroyed are skipped.
				if(!!Canvas_Normal)
				{
					Canvas_Normal.gameObject.SetActive(false);
				}

				if(!!Canvas_Oculus)
				{
					Canvas_Oculus.gameObject.SetActive(false);
				}

				if(!!Canvas_PSVR)
				{
					Canvas_PSVR.gameObject.SetActive(false);
				}

				gameInfoPanel = GameObject.Find("GameInfoPanel_SteamVR").transform.GetComponent<GameInfoPanel>();

				movie.endGamePanel = GameObject.Find("EndGamePanel_SteamVR").transform.GetComponent<EndGamePanel>();
			}
			else if(Option.isOculus)
			{
				if(!!Canvas_Normal)
				{
					Canvas_Normal.gameObject.SetActive(false);
				}

				if(!!Canvas_SteamVR)
				{
					Canvas_SteamVR.gameObject.SetActive(false);
				}

				if(!!Canvas_PSVR)
				{
					Canvas_PSVR.gameObject.SetActive(false);
				}

				gameInfoPanel = GameObject.Find("GameInfoPanel_Oculus").transform.GetComponent<GameInfoPanel>();

				movie.endGamePanel = GameObject.Find("EndGamePanel_Oculus").transform.GetComponent<EndGamePanel>();
			}
			else if (Option.isPSVR)
			{
				if(!!Canvas_Normal)
				{
					Canvas_Normal.gameObject.SetActive(false);
				}

				if(!!Canvas_SteamVR)
				{
					Canvas_SteamVR.gameObject.SetActive(false);
				}

				if(!!Canvas_Oculus)
				{
					Canvas_Oculus.gameObject.SetActive(false);
				}

				gameInfoPanel = GameObject.Find("GameInfoPanel_PSVR").transform.GetComponent<GameInfoPanel>();

				movie.endGamePanel = GameObject.Find("EndGamePanel_PSVR").transform.GetComponent<EndGamePanel>();
			}
		}
		else
		{
			if(!!Canvas_SteamVR)
			{
				Canvas_SteamVR.gameObject.SetActive(false);
			}

			if(!!Canvas_Oculus)
			{
				Canvas_Oculus.gameObject.SetActive(false);
			}

			if(!!Canvas_PSVR)
			{
				Canvas_PSVR.gameObject.SetActive(false);
			}

			gameInfoPanel = GameObject.Find("GameInfoPanel_Normal").transform.GetComponent<GameInfoPanel>();

			movie.endGamePanel = GameObject.Find("EndGamePanel_Normal").transform.GetComponent<EndGamePanel>();
		}

		// The chosen end game panel always starts hidden, whichever platform branch ran.
		movie.endGamePanel.gameObject.SetActive(false);

		gameInfoPanelObject = gameInfoPanel.transform.gameObject;
		// Camera and info panel are given references to each other so either can reach the other.
		camera.setGameInfoPanel(gameInfoPanel);

        gameInfoPanel.setCamera(this.camera);

		playerSet = this.GetComponent<PlayerSet>();

		// Marks the save as started with 0 here, and with 1 again once the player is registered in
		// Update.
		Saving.started(0);	

		isSinglePlayer = false;

		// Menu music plays only if StartGame has not already been called before this Start.
		if(!gameStartd)
			musicManager.playMenuMusic();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Before the game starts, the info panel is hidden again every frame, and nothing else
		// runs.
		if(!gameStartd)
		{
			if(!!gameInfoPanelObject)
				gameInfoPanelObject.SetActive(false);

			return;
		}

		// playerManagerFound makes this setup block run on one frame only.
		if(playerManagerFound == false) 
		{
			Option.hideUI = false;
			// The current player id is set to "1" before PlayerSet registers players, so the
			// manager fetched just after is the one for player "1".
			Saving.setCurrentPlayerId("1");

			playerSet.setCurrentPlayerId();

			playerSet.autoRegisterPlayer();
			playerManager = playerSet.getPlayerManager("1");

			playerManagerFound = true;
			playerId = playerManager.playerId;
			Warning.temp.playerId = playerId;
			shortCast.setPlayer();
			camera.playerId = playerId;
			// Team id is derived from the player id by GameTool, not read from the PlayerManager.
			camera.teamId = GameTool.getTeamId(playerId);
			camera.initializeCamera(playerManager.cameraTargetPoint.position);

			//restart game save
			Saving.started(1);
			Saving.setCurrentPlayerId(playerId);

			talentPanel.gameObject.SetActive(true);

			manager.GetComponent<UnitInfoManager>().enabled = true;
			manager.GetComponent<TowerManager>().enabled = true;
			radarSystem.enabled = true;
			this.gameInfoPanelObject.SetActive(true);

			// PlayerSet receives the platform-specific info panel chosen in Start.
			playerSet.startGame(gameInfoPanel);

			musicManager.stopMusic();
			musicManager.playRandomGameMusic();
		} 
	}

	public void restartGame()
	{
		GameTool.loadMap(Config.DEFAULT_MAP);
	}

	private void Destroyplayer()
	{
		Debug.Log("Destroy Player...");
	}

	public void StartServer()
	{
		if(isSinglePlayer)
		{
			return;
		}
	}



	/// <summary>
	/// Can be called before this component's Start has looked up the camera, so it finds the camera
	/// itself when needed.
	/// </summary>
	public void StartGame()
	{
		gameStartd = true;
		if(camera == null)
		{
			camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
		}
		
		if(camera != null)
		{
			camera.setGameStart();
		}
	}

	/// <summary>
	/// Connection queries report fixed values: no connections, never full, not connected.
	/// </summary>
	public int currentConnections()
	{
		return 0;
	}
	
	public int maxConnections()
	{
		return 0;
	}
	
	public bool isFull()
	{
		return false;
	}
	
	
	
	public string connectionType() 
	{
		return "Not Connected";
	}
	
	public void closeServer()
	{
	}
	
	public void disconnectFromServer()
	{
	}
	
	public void kickPlayer(int num)
	{
	}
	
	
	public void kickAllPlayers()
	{
	}

	public bool isGameStarted()
	{
		return gameStartd;
	}
}
