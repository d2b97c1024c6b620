/*
 * Runs a neutral camp that two teams capture by tug-of-war. Once activeCamp has been called,
 * FixedUpdate spawns guards and waits until every guard is dead. It then asks countScore about
 * every 26 physics ticks which team has more live units nearby, and moves a shared score 5 toward
 * that side. When the score reaches +30 or -30, the camp goes to team 1 or team 2: both players of
 * that team get the bonus and experience, createUnit spawns mercenaries for the player with the
 * most units in range, and nearby units of the owning team are healed. An ordinary camp then runs
 * a revive countdown, resets to neutral and spawns new guards; sendScore and createGuardRPC let
 * outside code set the score and guard state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MercenaryCamp : MonoBehaviour
{
    /// <summary>
    /// Owning team as a string: "0" is neutral and "1" and "2" are the teams. FixedUpdate and
    /// sendScore reset it to "0" whenever the score lies between the capture thresholds.
    /// </summary>
    public string ownerId = "0";
    /// <summary>
    /// While true, no scoring happens. It starts true and is cleared only when guards are spawned,
    /// so a camp cannot be scored before its first guards exist.
    /// </summary>
    public bool captured = true;
    /// <summary>
    /// Resources given to each player of the capturing team. Start scales this by
    /// Config.VR_RESOURCE_FACTOR when Option.runVR is set, rounding up.
    /// </summary>
    public int bonus = 1000;
    public int exp = 10;

    /// <summary>
    /// FixedUpdate first receives the raw unit difference from countScore into team1Score, then
    /// overwrites both counters with the per-turn step. After a turn, at most one of them is
    /// maxScorePerTurn and the other is 0.
    /// </summary>
    public int team1Score = 0;  //team1 counter
    public int team2Score = 0;  //team2 counter
    public int score = 0;       //>0:team1 else team2
    private int tempScore;
    public Transform ui;
    public Canvas canvas;
    /// <summary>
    /// The bar runs from 0 to 2 * maxScore (set in activeCamp) and shows maxScore + score. So 30 is
    /// neutral, 60 is a team 1 capture and 0 is a team 2 capture; captures reset it to maxScore
    /// before hiding it.
    /// </summary>
    public Slider bar;
    public Text timeTextBoard;

    /// <summary>
    /// Start overwrites this with Config.CAMP_REVIVE_TIME, so the inspector value is replaced at
    /// runtime.
    /// </summary>
    public float reviveTime = 180;
    /// <summary>
    /// createGuard indexes this list by guardPoint index, so it needs at least as many entries as
    /// guardPoint; null entries are skipped.
    /// </summary>
    public Transform[] guardUnitList;
    /// <summary>
    /// createUnit pairs these spawn lists index by index with summonPoint/targetPoint (or the ...2
    /// arrays), and those arrays must be at least as long.
    /// </summary>
    public Transform[] spawnUnitList;
    public Transform[] spawnUnitList2;
    public Transform[] summonPoint;
    public Transform[] summonPoint2;
    public Transform[] targetPoint;
    public Transform[] targetPoint2;
    public Transform[] guardPoint;
    public bool guardCreated;
    /// <summary>
    /// activeCamp copies this into reviveTimer. A positive value delays the first guard spawn and
    /// shows the timer text instead of the bar.
    /// </summary>
    public float startTime;
    public float reviveTimer;

    float scanRange = Config.CAMP_SCAN_RANGE;
    /// <summary>
    /// With these values, a neutral camp needs six one-sided scoring turns to be captured (0, 5, 10
    /// … 30). Swinging a camp from -25 to a team 1 capture takes eleven.
    /// </summary>
    int maxScore = 30;
    int maxScorePerTurn = 5;

    int frame;
    NetworkManager nm;
    string currentPlayerId = "";
    PlayerManager playerManager1;
    PlayerManager playerManager2;
    PlayerManager playerManager3;
    PlayerManager playerManager4;
    Transform camera;
    PlayerSet playerSet;

    TimeWriter timeWriter;

    /// <summary>
    /// Guards spawned by SpawnGuardUnit. checkGuard treats the camp as defended while any entry is
    /// non-null and not dead, and FixedUpdate clears the list when the revive timer expires.
    /// </summary>
    List<UnitStatusControl> guardList = new List<UnitStatusControl>();

    Vector3 hidePos = new Vector3(-1000, -1000, -1000);
    Vector3 barPos;
    /// <summary>
    /// FixedUpdate does nothing until activeCamp sets this, because the camera, player managers,
    /// uiSound and timeWriter are only looked up there.
    /// </summary>
    public bool actived = false;
    public int uniqueCampType = 1;  //1:steal vehicle 2:another
    public bool repairFriendly = true;
    /// <summary>
    /// For a unique camp, Start detaches this vehicle from the camp and createUnit destroys it when
    /// the camp is taken.
    /// </summary>
    public Transform vehicle;

    UISound uiSound;

    int addScore;

    public Transform campTower;

    List<UnitStatusControl> unitList = new List<UnitStatusControl>();

    FloatingText floatingText;
    Vector3 arrowPos = new Vector3(0, 12, 0);
    FloatingArrow arrow;
    GameObject icon;

    /// <summary>
    /// Id of the leading team's player with the most units in range at the last countScore call, or
    /// empty when neither team led. It picks the player manager whose mercenaries spawn.
    /// </summary>
    string winPlayerNum = "";
    string tempBonusStr = "";
    PlayerManager playerManager;
    ToolManager tm;

    public bool isUniqueCamp = false;
    /// <summary>
    /// Fetches the tool manager early because FixedUpdate and countScore depend on its distance and
    /// team helpers.
    /// </summary>
    void Awake()
    {
        tm = GameTool.getToolManager();
    }
    void Start () 
    {
        // The overhead UI stays hidden until FixedUpdate finds the camera close enough.
        canvas.enabled = false;
        reviveTime = Config.CAMP_REVIVE_TIME;
        if (isUniqueCamp)
        {
            // Unparented so the vehicle no longer moves with the camp; createUnit destroys it when
            // the camp is taken.
            vehicle.parent = null;
        }
        createFloatingText();

        if (Option.runVR)
        {
            bonus = Mathf.CeilToInt(bonus * Config.VR_RESOURCE_FACTOR);
        }

        // Creates the capture arrow above the camp, labels it by language and starts it closed.
        // FixedUpdate opens it while guards live, and a capture closes it.
        icon = (GameObject)Instantiate(Resources.Load(Config.CAPTUREARROW_ICON_PATH), transform.position + arrowPos, Quaternion.identity);
        arrow = icon.transform.GetComponent<FloatingArrow>();
        Text name = arrow.GetComponentInChildren<Text>();
        if (name)
        {
            if (Option.languageCN)
            {
                name.text = Language.CN_ARROW_CAMP;
            }
            else
            {
                name.text = "Mercenary Camp";
            }
        }
        arrow.close();

        playerSet = GameTool.getPlayerSet();
    }

    void FixedUpdate()
    {
        if (!actived)
        {
            return;
        }
        // Uses horizontal distance from the tool manager. Within 150 units the UI copies the
        // camera rotation so it faces the viewer.
        if (tm.getDistanceHr(transform.position, camera.position) <= 150)
        {
            ui.rotation = camera.rotation;
            canvas.enabled = true;
        }
        else
        {
            canvas.enabled = false;
        }

        // While the revive timer runs, the camp cannot be scored; the bar reappears during the
        // last 10 seconds.
        if (reviveTimer > 0)
        {
            reviveTimer -= Time.fixedDeltaTime;
            timeWriter.loadTimer(reviveTimer);

            if (reviveTimer < 10)
            {
                showBar(true);
            }

            // On expiry, the camp returns to neutral with no owner and an empty guard list, so the
            // next tick goes to createGuard.
            if (reviveTimer <= 0)
            {
                reviveTimer = 0;
                guardCreated = false;
                score = 0;
                ownerId = "0";
                playerManager = null;
                timeTextBoard.enabled = false;
                bar.enabled = true;
                bar.value = maxScore;
                guardList.Clear();
            }
        }
        else
        {
            // Spawning guards also clears captured, which is what allows scoring once the guards
            // are killed.
            if (!guardCreated)
            {
                createGuard();
                showBar(true);
                captured = false;
            }
            else
            {
                // While any guard is alive, the arrow is shown and scoring is skipped.
                if (checkGuard())
                {
                    if (arrow && !arrow.isOpen())
                    {
                        arrow.open();
                    }
                    return;
                }

                if (!captured)
                {
                    // Scores one turn when frame passes 25. Resetting to 1 and counting up again
                    // leaves 26 ticks between turns.
                    if (frame > 25)
                    {
                        frame = 1;

                        // Trace: 3 live team 1 units and 1 team 2 unit in range give a raw 2,
                        // which becomes +5 for team 1. Only the sign of the difference matters.
                        countScore(transform.position, scanRange, out team1Score, out winPlayerNum);

                        if (team1Score > 0)
                        {
                            team1Score = maxScorePerTurn;
                            team2Score = 0;
                        }
                        else if (team1Score < 0)
                        {
                            team1Score = 0;
                            team2Score = maxScorePerTurn;
                        }
                        else    //team1Score == 0
                        {
                            team1Score = 0;
                            team2Score = 0;
                        }

                        // The score moves by 5 in either direction or stays put; for example, -10
                        // becomes -5 after a team 1 turn.
                        score += team1Score - team2Score;

                        // Team 2 capture. The turn that reaches -30 had a negative count, so
                        // winPlayerNum names player 2 or 4.
                        if (score <= -maxScore)
                        {
                            score = -maxScore;
                            ownerId = "2";
                            if (playerSet.currentPlayerId == "2")
                            {
                                uiSound.missionCompleteTriggered();
                            }
                            // Mercenaries go only to the player with the most units in range. The
                            // resource and experience reward goes to player 2 and, if present,
                            // player 4.
                            playerManager = playerSet.getPlayerManager(winPlayerNum);
                            if (playerManager)
                            {
                                createUnit();
                            }
                            playerManager2.addResource(bonus);
                            playerManager2.addExp(exp);
                            if (playerManager4)
                            {
                                playerManager4.addResource(bonus);
                                playerManager4.addExp(exp);
                            }
                            // The bonus text appears only when the local player's team now owns
                            // the camp.
                            if (ownerId == tm.getTeamId(playerSet.currentPlayerId))
                            {
                                tempBonusStr = bonus.ToString();
                                floatingText.open("+" + tempBonusStr, Color.green, 2, 30, null);
                            }

                            if (repairFriendly && repairFriendly)
                            {
                                // Heals by 20 every unit of the owning team within tower sight
                                // range of the ground point under the camp.
                                unitList = tm.pickUnitsAroundPoint(tm.getGroundHitPoint(transform.position), Config.TOWER_SIGHT_RANGE, ownerId, "", null, 2);
                                for (int i = 0; i < unitList.Count; i++)
                                {
                                    unitList[i].recoverHP(20);
                                }
                            }
                            // Setting captured stops further scoring until the revive timer
                            // restores the guards. A unique camp, or one with no revive time,
                            // stays captured.
                            captured = true;
                            if (!isUniqueCamp && reviveTime > 0)
                            {
                                bar.value = maxScore;
                                bar.enabled = false;
                                timeTextBoard.enabled = true;
                                reviveTimer = reviveTime;
                                showBar(false);
                            }
                            else
                            {
                                bar.value = maxScore;
                                bar.enabled = false;
                                timeTextBoard.enabled = false;
                                showBar(false);
                            }
                            if (arrow && arrow.isOpen())
                            {
                                arrow.close();
                            }
                        }
                        else if (score >= maxScore)
                        {
                            score = maxScore;
                            ownerId = "1";
                            if (playerSet.currentPlayerId == "1")
                            {
                                uiSound.missionCompleteTriggered();
                            }
                            playerManager = playerSet.getPlayerManager(winPlayerNum);
                            if (playerManager)
                            {
                                createUnit();
                            }
                            playerManager1.addResource(bonus);
                            playerManager1.addExp(exp);

                            if (playerManager3)
                            {
                                playerManager3.addResource(bonus);
                                playerManager3.addExp(exp);
                            }
                            if (ownerId == tm.getTeamId(playerSet.currentPlayerId))
                            {
                                tempBonusStr = bonus.ToString();
                                floatingText.open("+" + tempBonusStr, Color.green, 2, 30, null);
                            }
                            if (repairFriendly)
                            {
                                unitList = tm.pickUnitsAroundPoint(tm.getGroundHitPoint(transform.position), Config.TOWER_SIGHT_RANGE, ownerId, "", null, 2);
                                for (int i = 0; i < unitList.Count; i++)
                                {
                                    unitList[i].recoverHP(20);
                                }
                            }

                            captured = true;
                            if (!isUniqueCamp && reviveTime > 0)
                            {
                                bar.value = maxScore;
                                bar.enabled = false;
                                timeTextBoard.enabled = true;
                                reviveTimer = reviveTime;
                                showBar(false);
                            }
                            else
                            {
                                bar.value = maxScore;
                                bar.enabled = false;
                                timeTextBoard.enabled = false;
                                showBar(false);
                            }
                            if (arrow && arrow.isOpen())
                            {
                                arrow.close();
                            }
                        }
                        else
                        {
                            // Still contested: the bar shows the tug position and the camp stays
                            // neutral.
                            bar.value = maxScore + score;
                            ownerId = "0";
                        }
                    }
                    else
                    {
                        frame++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the prefab's population cost to the winning player before instantiating, then hands the
    /// new unit to that player through activeMercenaryUnit. playerManager must already be set.
    /// Vehicles are sent to drive out to targetPoint.
    /// </summary>
    void SpawnUnit(Transform input, Transform summonPoint, Transform targetPoint)
    {
        playerManager.addPop(UnitData.ud.getUnitData(input.GetComponent<UnitStatusControl>().unitType).pop);
        Transform target = Instantiate(input, summonPoint.position, summonPoint.rotation);
        UnitStatusControl targetStatus = target.GetComponent<UnitStatusControl>();
        UnitDataSet targetInfo = UnitData.ud.getUnitData(targetStatus.unitType);
        targetStatus.setUnitInfo(targetStatus.playerId, targetStatus.unitType, targetInfo.life, targetInfo.armorType);
        targetStatus.activeMercenaryUnit(playerManager.playerId);

        // Re-fetched if still null, since createUnit is public and can run before Start or
        // activeCamp has assigned it.
        if(playerSet == null)
        {
            playerSet = GameTool.getPlayerSet();
        }
        // Only the local player's own mercenaries announce themselves.
        if (playerManager.playerId == playerSet.currentPlayerId)
        {
            targetStatus.SayReady();
        }

        VehicleCommander vehicleCommander = target.GetComponent<VehicleCommander>();
        if (vehicleCommander)
        {
            vehicleCommander.outOfCamp(targetPoint.position);
        }
    }

    /// <summary>
    /// Spawns a guard at its point with full life from the unit data and records it. Only recorded
    /// guards count in checkGuard, so a guard left out of guardList would not hold off scoring.
    /// </summary>
    void SpawnGuardUnit(Transform input, Transform summonPoint)
    {
        if (input)
        {
            Transform target = Instantiate(input, summonPoint.position, summonPoint.rotation);
            UnitStatusControl targetStatus = target.GetComponent<UnitStatusControl>();      //very important
            UnitDataSet targetInfo = UnitData.ud.getUnitData(targetStatus.unitType);
            targetStatus.setUnitInfo(targetStatus.playerId, targetStatus.unitType, targetInfo.life, targetInfo.armorType);     //very important
            targetStatus.activeCampUnit();      //very important
            guardList.Add(targetStatus);        //very important
        }
    }

    /// <summary>
    /// Spawns the camp tower at the child named GuardTowerPoint and does nothing if that child is
    /// absent. The tower goes to playerManager's player, which must already be set.
    /// </summary>
    void SpawnGuardTower()
    {
        Transform target;
        Transform summonPoint = transform.Find("GuardTowerPoint");
        if (summonPoint == null)
        {
            return;
        }
        target = Instantiate(campTower, summonPoint.position, summonPoint.rotation);
        UnitStatusControl targetStatus = target.GetComponent<UnitStatusControl>();
        UnitDataSet targetInfo = UnitData.ud.getUnitData(targetStatus.unitType);
        targetStatus.setUnitInfo(targetStatus.playerId, targetStatus.unitType, targetInfo.life, targetInfo.armorType);
        targetStatus.activeMercenaryUnit(playerManager.playerId);
    }

    void createGuard()
    {
        for (int i = 0; i < guardPoint.Length; i++)
        {
            SpawnGuardUnit(guardUnitList[i], guardPoint[i]);
        }
        guardCreated = true;
    }

    /// <summary>
    /// Ends any revive countdown and marks guards as created without spawning any locally, so
    /// FixedUpdate skips createGuard. checkGuard then sees only guards already in guardList, and
    /// captured is left unchanged.
    /// </summary>
    public void createGuardRPC()
    {
        reviveTimer = 0;
        guardCreated = true;
    }

    /// <summary>
    /// Applies a score received from elsewhere using the same thresholds as FixedUpdate, but grants
    /// no resources, spawns nothing and heals nothing. Out-of-range values are clamped; for
    /// example, 42 becomes 30 with owner "1". Unlike FixedUpdate, it starts the revive timer for
    /// every non-unique camp without checking reviveTime.
    /// </summary>
    public void sendScore(int tempScore)
    {
        score = tempScore;

        if (score <= -maxScore)
        {
            score = -maxScore;
            ownerId = "2";
            if (playerSet.currentPlayerId == "2")
            {
                if (uiSound)
                {
                    uiSound.missionCompleteTriggered();
                }
            }
            captured = true;
            bar.value = maxScore;
            bar.enabled = false;
            if (!isUniqueCamp)
            {
                timeTextBoard.enabled = true;
                reviveTimer = reviveTime;
            }
            showBar(false);
        }
        else if (score >= maxScore)
        {
            score = maxScore;
            ownerId = "1";
            if (playerSet.currentPlayerId == "1")
            {
                if (uiSound)
                {
                    uiSound.missionCompleteTriggered();
                }
            }
            captured = true;
            bar.value = maxScore;
            bar.enabled = false;
            if (!isUniqueCamp)
            {
                timeTextBoard.enabled = true;
                reviveTimer = reviveTime;
            }
            showBar(false);
        }
        else
        {
            bar.value = maxScore + score;
            ownerId = "0";
        }
    }

    /// <summary>
    /// Returns true while at least one recorded guard exists and is not dead. An empty list counts
    /// as undefended.
    /// </summary>
    bool checkGuard()
    {
        if (guardList == null) return false;

        for (int i = 0; i < guardList.Count; i++)
        {
            if (guardList[i] != null && !guardList[i].isDead)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// mercenaryType 2 uses the second lists only when spawnUnitList2 has entries. Any other type,
    /// or an empty second list, falls back to the first lists. playerManager must be set first.
    /// </summary>
    public void createUnit()
    {
        if (isUniqueCamp)
        {
            if (vehicle)
            {
                Destroy(vehicle.gameObject);
            }
        }

        int team = playerManager.mercenaryType;
        if(team == 1)
        {
            for (int i = 0; i < spawnUnitList.Length; i++)
            {
                SpawnUnit(spawnUnitList[i], summonPoint[i], targetPoint[i]);
            }
        }
        else if(team == 2 && spawnUnitList2 != null && spawnUnitList2.Length > 0)
        {
            for (int i = 0; i < spawnUnitList2.Length; i++)
            {
                SpawnUnit(spawnUnitList2[i], summonPoint2[i], targetPoint2[i]);
            }
        }
        else
        {
            for (int i = 0; i < spawnUnitList.Length; i++)
            {
                SpawnUnit(spawnUnitList[i], summonPoint[i], targetPoint[i]);
            }
        }
    }

    void showBar(bool input)
    {
        bar.gameObject.SetActive(input);
    }

    /// <summary>
    /// Must run before the camp does anything. It caches the network manager, all four player
    /// managers, the sound component and the main camera (found by the name "mainCamera"). It also
    /// sets the bar to 0..60 at neutral and loads startTime into the revive timer.
    /// </summary>
    public void activeCamp()
    {
        nm = GameTool.getManagerTransform().transform.GetComponent<NetworkManager>();
        playerSet = GameTool.getPlayerSet();
        playerManager1 = playerSet.getPlayerManager("1");
        playerManager2 = playerSet.getPlayerManager("2");
        playerManager3 = playerSet.getPlayerManager("3");
        playerManager4 = playerSet.getPlayerManager("4");
        uiSound = GameTool.getManagerTransform().GetComponent<UISound>();

        ownerId = "0";
        camera = GameObject.Find("mainCamera").transform;
        bar.maxValue = maxScore * 2;
        bar.value = maxScore;
        timeTextBoard.enabled = false;
        reviveTimer = startTime;
        if (reviveTimer > 0)
        {
            bar.enabled = false;
            timeTextBoard.enabled = true;
        }

        timeWriter = timeTextBoard.GetComponent<TimeWriter>();
        barPos = bar.transform.localPosition;
        actived = true;
    }

    /// <summary>
    /// Creates the floating text used to show the capture bonus above the camp.
    /// </summary>
    void createFloatingText()
    {
        GameObject icon = (GameObject)Instantiate(Resources.Load(Config.FLOATINGTEXT_FOR_CAMP_PATH), transform.position + Config.BUILDING_ICON_OFFSET, Quaternion.identity);
        floatingText = icon.GetComponent<FloatingText>();
    }

    /// <summary>
    /// Counts live units tagged NFUnit within horizontal range of point. The out parameter score
    /// (not the field) is the team 1 count minus the team 2 count. winPlayerId is set only when one
    /// team leads.
    /// </summary>
    public void countScore(Vector3 point, float range, out int score, out string winPlayerId)
    {
        GameObject[] unitOnMap = GameObject.FindGameObjectsWithTag("NFUnit");
        GameObject temp;
        UnitStatusControl tempC;
        int team1Count = 0;
        int team2Count = 0;
        int player1Count = 0;
        int player3Count = 0;
        int player2Count = 0;
        int player4Count = 0;

        //calculate
        if (unitOnMap != null && unitOnMap.Length > 0) //not null
        {
            for (int i = 0; i < unitOnMap.Length; i++) //count all units
            {
                temp = unitOnMap[i];
                tempC = temp.transform.GetComponent<UnitStatusControl>();

                if (tempC != null && !tempC.isDead)
                {
                    if (tm.getDistanceHr(temp.transform.position, point) <= range)      //very important
                    {
                        // Units of any other team id are ignored. Team units whose player id is
                        // not one of that team's two ids count toward the team but toward neither
                        // player.
                        if (tempC.getTeamId() == "1") //team 1
                        {
                            team1Count++;
                            if (tempC.getPlayerId() == "1")
                            {
                                player1Count++;
                            }
                            else if (tempC.getPlayerId() == "3")
                            {
                                player3Count++;
                            }
                        }
                        else if (tempC.getTeamId() == "2") //team 2
                        {
                            team2Count++;
                            if (tempC.getPlayerId() == "2")
                            {
                                player2Count++;
                            }
                            else if (tempC.getPlayerId() == "4")
                            {
                                player4Count++;
                            }
                        }
                    }
                }
            }
        }

        // When the teams are equal, score is 0 and winPlayerId stays empty.
        score = team1Count - team2Count;
        winPlayerId = "";
        //find winPlayerId
        if (score > 0) //team1 winning
        {
            // For example, player 1 with 2 units and player 3 with 1 gives "1"; a 2–2 split goes
            // to a 50% coin flip.
            if (player1Count > player3Count)
            {
                winPlayerId = "1";
            }
            else if (player1Count < player3Count)
            {
                winPlayerId = "3";
            }
            else
            {
                if(GameTool.coinResult(0.5f))
                {
                    winPlayerId = "1";
                }
                else
                {
                    winPlayerId = "3";
                }
            }
        }
        else if (score < 0) //team2 winning
        {
            if (player2Count > player4Count)
            {
                winPlayerId = "2";
            }
            else if (player2Count < player4Count)
            {
                winPlayerId = "4";
            }
            else
            {
                if (GameTool.coinResult(0.5f))
                {
                    winPlayerId = "2";
                }
                else
                {
                    winPlayerId = "4";
                }
            }
        }
    }
}
