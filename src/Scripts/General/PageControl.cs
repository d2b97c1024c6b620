/*
 * Decides, when the scene loads, whether to go straight into a match or stay on the menu. Awake
 * records in PlayerPrefs whether an active CampaignManager makes this a mission game, and hides
 * the mission panels if not. Start begins the match right away for testing, for movie making, for
 * missions, or when the static pageStatus already says GAME_PAGE; it also calls
 * NetworkManager.StartGame in each of these cases. Otherwise Update plays one menu movie, and the
 * component disables itself once a game has started.
 */
using UnityEngine;

public class PageControl : MonoBehaviour {

	/// <summary>
	/// Static, so its value carries across scene loads and decides which branch Start takes.
	/// </summary>
	public static int pageStatus = (int)GameStatus.START_PAGE;

	public MovieManager movie;
	private MovieTool movieTool;

	private mainCamera mainCamera;

	private bool gameStarted = false;

	private bool menuMovieStarted = false;

	private bool isMissionGame = false;


	void Awake()
	{
		mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>();

		this.movie = GameTool.getManagerTransform().GetComponent<MovieManager>();

		GameObject campaignManager = GameObject.Find("CampaignManager");

		// Counts as a mission game only if the CampaignManager object exists, has the component,
		// and that component is active.
		if(!!campaignManager)
		{
			CampaignManager cm = campaignManager.GetComponent<CampaignManager>();
			if(!!cm && cm.isActived)
			{
				this.isMissionGame = true;
			}
		}		

		if(!this.isMissionGame)
		{
			PlayerPrefs.SetString("IsMissionGame", "No");
			GameObject missionInfoPanel = GameObject.Find("MissionInfoPanel");
			if(!!missionInfoPanel)
				missionInfoPanel.SetActive(false);

			missionInfoPanel = GameObject.Find("MissionTipPanel");
			if(!!missionInfoPanel)
				missionInfoPanel.SetActive(false);
		}
		else
		{
			PlayerPrefs.SetString("IsMissionGame", "Yes");
		}
	}

	void Start () {

		// Found here in Start, after Awake, so StartGame and Update must not run before this line.
		this.movieTool = GameObject.Find("MovieTool").transform.GetComponent<MovieTool>();
		Option.hideUI = true;

		if(Option.isTesting || Option.isMakingMovie)
		{
			TestFrame.tf.prepareStartGame();

			PlayerPrefs.SetString("IsSingleGame", "Yes");
			this.StartGame();
			GameTool.getManagerTransform().GetComponent<NetworkManager>().StartGame();

			return;
		}

		if(this.isMissionGame)
		{
			// Missions mark both player slots active and run as a single game.
			PlayerPrefs.SetString("Player" + ((int)PlayerSeq.PLAYER_1).ToString() + "IsActive", "Yes");
			PlayerPrefs.SetString("Player" + ((int)PlayerSeq.PLAYER_2).ToString() + "IsActive", "Yes");
			PlayerPrefs.SetString("IsSingleGame", "Yes");
			this.StartGame();
			GameTool.getManagerTransform().GetComponent<NetworkManager>().StartGame();
			return;
		}

		if(pageStatus == (int)GameStatus.GAME_PAGE)
		{
			PlayerPrefs.SetString("IsSingleGame", "Yes");
			this.StartGame();
			GameTool.getManagerTransform().GetComponent<NetworkManager>().StartGame();
		}
		else 
		{
			PageControl.pageStatus = (int)GameStatus.START_PAGE;
			PlayerPrefs.SetString("PlayerType", string.Empty);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Once a game starts or the page is GAME_PAGE, the component disables itself so this check
		// stops running.
		if(!gameStarted && pageStatus != (int)GameStatus.GAME_PAGE)
		{
			if(!menuMovieStarted)
			{
				// Set first so the menu movie is started only once.
				menuMovieStarted = true;
				if(!Option.isMakingMovie)
				{
					this.pickMenuMovie().playMenuMovie();
				}
				else
				{
					this.movieTool.playTestMovie();
				}
			}
		}
		else
		{
			this.enabled = false;
		}
	}

	private void StartGame()
	{
		// Sets INITIAL_PAGE, stops any camera movie and removes the movie units before the match
		// takes over the scene.
		PageControl.pageStatus = (int)GameStatus.INITIAL_PAGE;


		
		if(this.mainCamera.isPlayingMovie())
		{
			this.mainCamera.stopMovie();
		}

		this.movieTool.removeUnit();
		gameStarted = true;
	}

	private MovieTask pickMenuMovie()
	{
		return movieTool.pickMenuMovie();
	}
}
