/*
 * Runs a capture point that two teams contest by having units near it. After the game starts,
 * every 25th fixed step counts team "1" and "2" units in scanRange and moves a score by 4 toward
 * the side with more units, between -maxScore and maxScore. A full score captures the point, and
 * coming back through zero releases it; both raise warnings and a TowerManager color change. The
 * score's sign and size decide which flag shows and how high it stands. Every 100th fixed step the
 * owner's nearby units get a heal buff and both of its player managers get resources, while the
 * arrow opens unless the local player's team owns the point.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Tower : MonoBehaviour {

	public string ownerId = "0";
	/// <summary>
	/// Resources paid per payout; in VR mode Awake scales it and rounds up, so 10 with a factor of
	/// 0.75 becomes 8.
	/// </summary>
	int resourceAmount = Config.TOWER_RESOURCE_AMOUNT;
    float scanRange = Config.TOWER_SCAN_RANGE;
    float sight = Config.TOWER_SIGHT_RANGE;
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
    NetworkManager nm;
    int lastScore;
    Transform camera;
    PlayerSet playerSet;
    TowerManager towerManager;
    float factor;
    bool hasFlag;
    AudioSource audio;
    Color temp;
    int addScore;
    int maxScore = 100;
    int maxScorePerTurn = 4;
    int frame = 1;
    int frame2 = 1;
    List<UnitStatusControl> unitList = new List<UnitStatusControl>();
    int tempRepairRate;
    float repairTime = Config.TOWER_REPAIR_TIME;
    float towerRepairRange = Config.TOWER_SCAN_RANGE;
    FloatingText floatingText;
    FloatingArrow arrow;
    GameObject icon;
    public BuildingPlatform platform;
    TaticPoint taticPoint;
    ToolManager tm;
    /// <summary>
    /// Refreshed every fixed step from PlayerSet and compared with ownerId through getTeamId to
    /// decide whether the local player's team holds the point.
    /// </summary>
    string currentPlayerId = string.Empty;

	Vector3 flagLowPos = new Vector3 (0.049f, 0.89f, 0.0f);
	Vector3 flagTopPos = new Vector3 (0.049f, 3.797f, 0.0f);
	Vector3 hidePos = new Vector3 (0.049f, -100.0f, 0.0f);
	Vector3 arrowPos = new Vector3 (0, 18.0f, 0);

	void Awake () {
		tm = GameTool.getToolManager();
		playerManager1 = GameObject.Find("player_manager_1").GetComponent<PlayerManager>();
		playerManager2 = GameObject.Find("player_manager_2").GetComponent<PlayerManager>();
		playerManager3 = GameObject.Find("player_manager_3").GetComponent<PlayerManager>();
		playerManager4 = GameObject.Find("player_manager_4").GetComponent<PlayerManager>();
		flag1 = flag1Transform.GetComponent<Flag>();
		flag2 = flag2Transform.GetComponent<Flag>();
		if(Option.runVR){
			resourceAmount = Mathf.CeilToInt(resourceAmount * Config.VR_RESOURCE_FACTOR);
		}
	}

	void Start () {
		nm = GameTool.getManagerTransform().transform.GetComponent<NetworkManager>();
		playerSet = GameTool.getManagerTransform().transform.GetComponent<PlayerSet>();
		towerManager = GameTool.getManagerTransform().transform.GetComponent<TowerManager>();
		setOwnerId("0");
		camera = GameObject.Find("mainCamera").transform;
		flag1Transform.localPosition = hidePos;
		flag2Transform.localPosition = hidePos;
		flag1Transform.GetComponent<MeshRenderer>().material.mainTexture = null;
		flag1Transform.GetComponent<MeshRenderer>().material.color = Color.blue;
		flag2Transform.GetComponent<MeshRenderer>().material.mainTexture = null;
		flag2Transform.GetComponent<MeshRenderer>().material.color = Color.red;
		audio = GetComponent<AudioSource>();
		audio.Play();
		taticPoint = GetComponent<TaticPoint>();
		// Spawns the pop-up used to show resource income above the tower.
		createFloatingText();
		if(platform){
			platform.hide();
		}
		icon = (GameObject)Instantiate (Resources.Load (Config.CAPTUREARROW_ICON_PATH), transform.position+arrowPos, Quaternion.identity);
		arrow = icon.transform.GetComponent<FloatingArrow>();
		if(Option.languageCN){
			Text text = arrow.GetComponentInChildren<Text>();
			if(text){
				text.text = Language.CN_ARROW_CAPTURE;
			}
		}
		arrow.close();
	}

	void FixedUpdate () {
		if(!nm.isGameStarted()){
			return;
		}
		currentPlayerId = playerSet.currentPlayerId;
		if(frame<25){
			frame++;
		}
		else{
			frame = 1;
			team1Score = tm.countUnitsInTowerRange(transform.position, scanRange, "1");
			team2Score = tm.countUnitsInTowerRange(transform.position, scanRange, "2");
			// Only the sign of the difference matters: 5 against 3 gives +4, the same as 1 against
			// 0, and equal counts leave the score unchanged.
			if(team1Score-team2Score>0){
				addScore = maxScorePerTurn;
			}
			else if(team1Score-team2Score<0){
				addScore = -maxScorePerTurn;
			}
			else{
				addScore = 0;
			}
			score += addScore;
			// At either extreme the score is clamped and the owner set. The warning fires only
			// when ownership changes, but changeColor runs on every evaluation at the extreme.
			if (score <= -maxScore) {
				score = -maxScore;
				if (ownerId != "2") {
					Warning.temp.ControlPointCaptured ("2", transform);
				}
				setOwnerId ("2");
				towerManager.changeColor (this);
			}
			else if (score >= maxScore) {
				score = maxScore;
				if (ownerId != "1") {
					Warning.temp.ControlPointCaptured ("1", transform);
				}
				setOwnerId ("1");
				towerManager.changeColor (this);
			}
			else if (score >= 0 && lastScore<0) {
				setOwnerId ("0");
				towerManager.changeColor (this);
				Warning.temp.ControlPointLost ("2", transform);
			}
			else if (score <= 0 && lastScore>0) {
				setOwnerId ("0");
				towerManager.changeColor (this);
				Warning.temp.ControlPointLost ("1", transform);
			}
			lastScore = score;
			if(score>0){
				factor = (float)score/(float)maxScore;
				flag1Transform.localPosition = Vector3.Lerp(flagLowPos, flagTopPos, factor);
				flag1.setActive(true);
				flag2Transform.localPosition = hidePos;
				flag2.setActive(false);
				hasFlag = true;
			}
			else if(score<0){
				// Negated so team "2" raises flag2 the same way; a score of -25 gives factor 0.25.
				factor = (float)(-score)/(float)maxScore;
				flag2Transform.localPosition = Vector3.Lerp(flagLowPos, flagTopPos, factor);
				flag2.setActive(true);
				flag1Transform.localPosition = hidePos;
				flag1.setActive(false);
				hasFlag = true;
			}
			else{
				flag1Transform.localPosition = hidePos;
				flag1.setActive(false);
				flag2Transform.localPosition = hidePos;
				flag2.setActive(false);
				hasFlag = false;
			}
			// An owned point reveals enemies within sight on every scan, and an unowned point
			// opens the arrow instead.
			if(ownerId=="1"){
				tm.RevealEnemies(transform.position, sight, "1");
			}
			else if(ownerId=="2"){
				tm.RevealEnemies(transform.position, sight, "2");
			}
			else if(arrow && !arrow.isOpen()){
				arrow.open();
			}
			// The capture sound plays only while a flag is up, that is, while the score is not
			// zero.
			if(hasFlag){
				audio.UnPause();
			}
			else{
				audio.Pause();
			}
		}
		// A separate counter, so healing and payout run once every 100 fixed steps, a quarter as
		// often as the scan.
		if(frame2<100){
			frame2++;
		}
		else{
			frame2 = 1;
			if (ownerId == "1") {
				// Each of the owner's units found within towerRepairRange of the ground point
				// below the tower gets a heal buff of repairTime.
				unitList = tm.detectUnitsNoBuildingForHealing (tm.getGroundHitPoint(transform.position), towerRepairRange, ownerId);
				for (int i = 0; i < unitList.Count; i++) {
					unitList[i].addHealBuff (repairTime);
				}
				// Team "1" pays player managers 1 and 3; team "2" below pays 2 and 4.
				playerManager1.addResource(resourceAmount);
				playerManager3.addResource(resourceAmount);
				// Only the local player's team sees the income pop-up and gets the arrow closed;
				// other players get the arrow opened.
				if(ownerId == tm.getTeamId(currentPlayerId)){
					floatingText.open("+"+resourceAmount.ToString(), Color.green, 0.48f, 30.0f, null);
					if (arrow && arrow.isOpen ()) {
						arrow.close ();
					}
				}
				else if(arrow && !arrow.isOpen()){
					arrow.open();
				}
			}
			else if (ownerId == "2") {
				unitList = tm.detectUnitsNoBuildingForHealing (tm.getGroundHitPoint(transform.position), towerRepairRange, ownerId);
				for (int i = 0; i < unitList.Count; i++) {
					unitList[i].addHealBuff (repairTime);
				}
				playerManager2.addResource(resourceAmount);
				playerManager4.addResource(resourceAmount);
				if(ownerId == tm.getTeamId(currentPlayerId)){
					floatingText.open("+"+resourceAmount.ToString(), Color.green, 0.48f, 30.0f, null);
					if (arrow && arrow.isOpen ()) {
						arrow.close ();
					}
				}
				else if(arrow && !arrow.isOpen()){
					arrow.open();
				}
			}
			else if(arrow && !arrow.isOpen()){
				arrow.open();
			}
		}
	}

	void createFloatingText () {
		GameObject obj = (GameObject)Instantiate (Resources.Load (Config.FLOATINGTEXT_FOR_TOWER_PATH), transform.position+Config.BUILDING_ICON_OFFSET, Quaternion.identity);
		floatingText = obj.GetComponent<FloatingText>();
	}

	void setOwnerId (string input) {
		ownerId = input;
	}

	/// <summary>
	/// True for land or coastal points; false when the object has no TaticPoint.
	/// </summary>
	public bool isInfantryReachTower () {
		if(taticPoint){
			if(taticPoint.isLand || taticPoint.isCoastal){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True for sea or coastal points; false without a TaticPoint.
	/// </summary>
	public bool isNavyReachTower () {
		if(taticPoint){
			if(taticPoint.isSea || taticPoint.isCoastal){
				return true;
			}
		}
		return false;
	}

	public bool isCostalTower () {
		if(taticPoint && taticPoint.isCoastal){
			return true;
		}
		return false;
	}
}
