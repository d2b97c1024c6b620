/*
 * Animates flags by swapping meshes and runs a capture-style mission objective for team "1". Flag
 * reads its frames from the MeshFilter children of meshContainerFBX and, while active, steps
 * through them on the fixed-update clock. MissionTower does nothing until the game has started and
 * activeMissionTower has been called. It then samples units around itself every 25th fixed step,
 * raising its score while only team "1" is present and lowering it whenever team "2" is. The score
 * sets flag1's height and visibility, and the icon text shows either the team "2" count or
 * completion, after which FixedUpdate stops working.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flag : MonoBehaviour
{
	public MeshFilter[] meshCache;
	/// <summary>
	/// Remembers which container the cache was last built from, so CheckIfMeshHasChanged rebuilds
	/// only when meshContainerFBX points at a different transform.
	/// </summary>
	public Transform meshCached;
	public Transform meshContainerFBX;
	int currentFrame = 0;
	int meshCacheCount = 0;
	MeshFilter meshFilter;
	Renderer rendererComponent;
	Transform transformCache;
	float frameTimer;
	/// <summary>
	/// Seconds of fixed time per animation frame.
	/// </summary>
	float frameTime = 0.06f;
	public bool isActived;

	void Start () {
		transformCache = transform;
		// Runs before the renderer check because FillCacheArray also fetches the Renderer when it
		// rebuilds the cache.
		CheckIfMeshHasChanged();
		if(!rendererComponent){
			GetRequiredComponents();
		}
		frameTimer = frameTime;
	}
	
	void GetRequiredComponents () {
		rendererComponent = GetComponent<Renderer>();
	}
	
	/// <summary>
	/// Builds one MeshFilter entry per child of meshContainerFBX, in child order, and shows the
	/// last one. Starting on the last index makes the first advance wrap to child 0: with 10
	/// children currentFrame is 9, and the next advance gives (9+1)%10 = 0.
	/// </summary>
	void FillCacheArray () {
		GetRequiredComponents();
		meshFilter = transformCache.GetComponent<MeshFilter>();
		meshCacheCount = meshContainerFBX.childCount;
		meshCached = meshContainerFBX;
		meshCache = new MeshFilter[meshCacheCount];
		for (int i = 0; i < meshCacheCount; i++) {
			meshCache[i] = meshContainerFBX.GetChild(i).GetComponent<MeshFilter>();
		}
		currentFrame = meshCacheCount-1;
		meshFilter.sharedMesh = meshCache[currentFrame].sharedMesh;
	}

	void CheckIfMeshHasChanged () {
		if(meshCached != meshContainerFBX && meshContainerFBX!=null){
			FillCacheArray();
		}
	}

	void FixedUpdate () {
		if(!isActived){
			return;
		}
		// The timer counts down only while positive, and the advance happens on the first step
		// after it has run out, so each frame lasts frameTime plus up to one fixed step.
		if(frameTimer>0){
			frameTimer -= Time.fixedDeltaTime;
		}
		else{
			frameTimer = frameTime;
			currentFrame++;
			// Wraps back to the first cached mesh after the last.
			currentFrame %= meshCacheCount;
	    	Animate();
		}
	}

	void Animate () {
		// Shows the current child's mesh by assigning it to this object's MeshFilter.
		meshFilter.sharedMesh = meshCache[currentFrame].sharedMesh;
	}

	public void setActive (bool input) {
		isActived = input;
	}
}

public class MissionTower : MonoBehaviour {

	/// <summary>
	/// "0" means no owner; it becomes "1" only when the mission is completed.
	/// </summary>
	public string ownerId = "0";
    public int towerId;
    public PlayerManager playerManager1;
    public PlayerManager playerManager2;
    public PlayerManager playerManager3;
    public PlayerManager playerManager4;
    public int team1Score;
    public int team2Score;
    public int score;
    public Transform flag1Transform;
	public Transform flag2Transform;
	Flag flag1;
	Flag flag2;
    public bool isActived;
    public bool missionCompleted;
    public int missionType;
    public int enemyNum;
    public Task currentTask;
    NetworkManager nm;
    int lastScore;
    PlayerSet playerSet;
    float factor;
    bool hasFlag;
    AudioSource audio;
    int addScore;
    FloatingArrow arrow;
    GameObject icon;
    public Text iconText;
    ToolManager tm;
    bool isLanuageCN;
    public float searchRange = 100;
    /// <summary>
    /// Score needed for completion; at 4 points per evaluation that takes at least 25 evaluations
    /// with no team "2" unit in range.
    /// </summary>
    int maxScore = 100;
    int maxScorePerTurn = 4;
    /// <summary>
    /// Counts fixed steps so the range scan runs once every 25 steps.
    /// </summary>
    int frame = 1;

	Vector3 flagLowPos = new Vector3 (0.049f, 0.89f, 0.0f);
	Vector3 flagTopPos = new Vector3 (0.049f, 3.797f, 0.0f);
	/// <summary>
	/// Parks a flag far below the tower to hide it.
	/// </summary>
	Vector3 hidePos = new Vector3 (0.049f, -100.0f, 0.0f);
	Vector3 arrowPos = new Vector3 (0, 18.0f, 0);

	void Awake () {
		tm = GameTool.getToolManager();
		// The scene must contain these four named objects; otherwise Find returns null and the
		// GetComponent call fails.
		playerManager1 = GameObject.Find("player_manager_1").GetComponent<PlayerManager>();
		playerManager2 = GameObject.Find("player_manager_2").GetComponent<PlayerManager>();
		playerManager3 = GameObject.Find("player_manager_3").GetComponent<PlayerManager>();
		playerManager4 = GameObject.Find("player_manager_4").GetComponent<PlayerManager>();
		flag1 = flag1Transform.GetComponent<Flag>();
		flag2 = flag2Transform.GetComponent<Flag>();
		isLanuageCN = Option.languageCN;
	}

	void Start () {
		nm = GameTool.getManagerTransform().transform.GetComponent<NetworkManager>();
		playerSet = GameTool.getManagerTransform().transform.GetComponent<PlayerSet>();
		setOwnerId("0");
		flag1Transform.localPosition = hidePos;
		flag2Transform.localPosition = hidePos;
		flag1Transform.GetComponent<MeshRenderer>().material.mainTexture = null;
		flag1Transform.GetComponent<MeshRenderer>().material.color = Color.blue;
		flag2Transform.GetComponent<MeshRenderer>().material.mainTexture = null;
		flag2Transform.GetComponent<MeshRenderer>().material.color = Color.red;
		audio = GetComponent<AudioSource>();
		audio.Play();
		// The arrow icon is spawned as a separate object above the tower, not as a child of it.
		icon = (GameObject)Instantiate (Resources.Load (Config.CAPTUREARROW_ICON_PATH), transform.position+arrowPos, Quaternion.identity);
		iconText = icon.GetComponentInChildren<Text>();
		arrow = icon.transform.GetComponent<FloatingArrow>();
		if(Option.languageCN){
			Text text = arrow.GetComponentInChildren<Text>();
			if(text){
				text.text = Language.CN_ARROW_CAPTURE;
			}
		}
		flag2Transform.localPosition = hidePos;
		flag2.setActive(false);
		// The arrow stays closed until activeMissionTower opens it.
		arrow.close();
	}

	void FixedUpdate () {
		if(!nm.isGameStarted() || !isActived || missionCompleted){
			return;
		}
		if(frame<25){
			frame++;
		}
		else{
			frame = 1;
			if(missionType == 1){
				team1Score = tm.countUnitsInMissionTowerRange(transform.position, searchRange, "1");
				team2Score = tm.countUnitsInMissionTowerRange(transform.position, searchRange, "2");
				// Any team "2" unit in range takes precedence: 3 team "1" units and 1 team "2"
				// unit still give -4.
				if(team2Score>0){
					addScore = -maxScorePerTurn;
				}
				else if(team1Score>0){
					addScore = maxScorePerTurn;
				}
				else{
					addScore = 0;
				}
				score += addScore;
				// Clamped at 0, so the score stays between 0 and maxScore.
				if(score<0){
					score = 0;
				}
				// Below maxScore, ownerId is set back to "0" on every evaluation and the icon
				// shows how many team "2" units are in range.
				if(score < maxScore){
					setOwnerId("0");
					writeEnemyNum(team2Score);
				}
				else if(score >= maxScore){
					score = maxScore;
					Warning.temp.MissionCompleted("1", transform);
					setOwnerId("1");
					writeMissionCompleted();
					// Setting missionCompleted makes every later FixedUpdate return at once, so
					// score and flag stay as they are.
					missionCompleted = true;
				}
				lastScore = score;
				if(score>0){
					// Flag height follows the score linearly: a score of 40 gives factor 0.4,
					// which is 40% of the way from flagLowPos to flagTopPos.
					factor = (float)score/(float)maxScore;
					flag1Transform.localPosition = Vector3.Lerp(flagLowPos, flagTopPos, factor);
					flag1.setActive(true);
					hasFlag = true;
				}
				else if(score <= 0){
					flag1Transform.localPosition = hidePos;
					flag1.setActive(false);
					hasFlag = false;
				}
			}
		}
	}

	void setOwnerId (string input) {
		ownerId = input;
	}

	public void writeEnemyNum (int input) {
		if(isLanuageCN){
			iconText.text = Language.CN_MISSION_ENEMIES_LEFT + input.ToString();
		}
		else{
			iconText.text = "Enemies left: " + input.ToString();
		}
	}

	public void writeMissionCompleted () {
		if(isLanuageCN){
			iconText.text = Language.CN_MISSION_COMPLETED;
		}
		else{
			iconText.text = "Mission Completed";
		}
	}

	/// <summary>
	/// Enables scoring, stores the task and shows the arrow.
	/// </summary>
	public void activeMissionTower (Task input) {
		currentTask = input;
		isActived = true;
		arrow.open();
	}

	/// <summary>
	/// Stops scoring by clearing isActived; missionCompleted is left unchanged.
	/// </summary>
	public void completeMissionTower () {
		isActived = false;
		arrow.open();
	}
}
