using System.Collections.Generic;
using UnityEngine;

public class TaticPoint : MonoBehaviour {
    public Tower tower;
    public MercenaryCamp camp;
    public bool isLand;
    public bool isCoastal;
    public bool isSea;
    public bool isBase;

    private float range = 60;
    private Vector3 point;

    /* threats */
    private int landThreats;
    private int airThreats;
    private int antiAirThreats;
    private PlayerSet playerSet;
    /* unit list */
    private List<string> teamIdList = new List<string>();
    private ToolManager tm;

	// Use this for initialization
	void Awake () {
        tm = GameTool.getToolManager();
	}
    void Start() {
        playerSet = GameTool.getPlayerSet();

        tower = GetComponent<Tower>();
        MercenaryCamp mc = GetComponent<MercenaryCamp>();
        point = transform.position;
        point.y = 5f;
        if (isSea) {
            range = 100f;
        }else if (isBase) {
            range = 120f;
        }

    }

    // Update is called once per frame
    void Update () {
        
	}

    /* getter, setter */
    /**
     * Assumption: Threats of the tactic are constant while not being captured
     */
    public void countEnemyThreat(string teamId, out int landThreatOut, out int airThreatOut, out int antiAirThreatOut) {
        countEnemyThreat(teamId);       //calc
        landThreatOut = landThreats;
        airThreatOut = airThreats;
        antiAirThreatOut = antiAirThreats;
    }

    /** 
     * Calculates the total threats caused by "Enemy" against "teamId" in a certain range
     */
    private void countEnemyThreat(string teamId) {
        if(playerSet == null) {
            //Awake() is too early
            playerSet = GameTool.getPlayerSet();
            tm = GameTool.getToolManager();
        }
        teamIdList.Clear();
        teamIdList = playerSet.getEnemyTeamIdFromTeamId(teamId);

        tm.countThreatInArea(point, range, teamIdList, out landThreats, out airThreats, out antiAirThreats);


    }

    public int countTotalEnemyThreat(string teamId) {
        countEnemyThreat(teamId);
        return landThreats + airThreats;
    }


    public string getTowerOwner() {
        if (tower) {
            return tower.ownerId;
        }
        return string.Empty;
    }
}
