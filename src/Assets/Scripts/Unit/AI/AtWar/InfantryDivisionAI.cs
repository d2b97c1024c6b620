/*
 * Splits one AI player's infantry across three companies and passes division orders to them. New
 * APCs and infantry go to the first company with room, tried in order 1, 2, 3, and a unit that
 * fits nowhere is not assigned. setTower maps companies to the near, middle and far towers
 * infantry can reach. setPlayerId and setArmorDivision copy shared settings into every company,
 * while each defend and pass method forwards to the company mapped to that tower.
 */
using UnityEngine;

public class InfantryDivisionAI : MonoBehaviour {
    //3 Infantry Company
    public InfantryCompanyAI infantryComapny1;
    public InfantryCompanyAI infantryComapny2;
    public InfantryCompanyAI infantryComapny3;

    private DivisionAI armorDivision;
    private Tower towerNear;
    private Tower towerMiddle;
    private Tower towerFar;
    //preset tower
    private InfantryCompanyAI teamNear;
    private InfantryCompanyAI teamMiddle;
    private InfantryCompanyAI teamFar;

    private Transform currentTarget;
    private string playerId;
    private string teamId;
    private int faction;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /* action */
    /**
     * Add a unit based  on priority
     * 
     **/
    public void addAPC(UnitStatusControl newUnit) {
        // An APC goes to the first company without a live one; when all three have one it is not
        // assigned.
        if(!infantryComapny1.isAPCAvailable()) {
            infantryComapny1.addAPC(newUnit);
        }else if(!infantryComapny2.isAPCAvailable()) {
            infantryComapny2.addAPC(newUnit);
        }else if (!infantryComapny3.isAPCAvailable()) {
            infantryComapny3.addAPC(newUnit);
        }
    }

    public void addInfantry(UnitStatusControl newUnit) {
        // Types 91, 93 and 95 use the rifle-man quota; with the defaults 4 and 2, a company
        // already holding two of them refuses a third even when it has free slots.
        if(newUnit.unitType == 91 || newUnit.unitType == 93 || newUnit.unitType == 95) {
            if(!infantryComapny1.isInfantryTeamFull() && infantryComapny1.countRifleMan() < infantryComapny1.maxRifleManNum) {
                infantryComapny1.addInfantry(newUnit);
            } else if (!infantryComapny2.isInfantryTeamFull() && infantryComapny2.countRifleMan() < infantryComapny2.maxRifleManNum) {
                infantryComapny2.addInfantry(newUnit);
            }else if (!infantryComapny3.isInfantryTeamFull() && infantryComapny3.countRifleMan() < infantryComapny3.maxRifleManNum) {
                infantryComapny3.addInfantry(newUnit);
            }
        }else {
            // Other types fill the remaining slots: with the defaults, Count 3 with 1 rifle man
            // means 2 others, which is not below 4 - 2 = 2, so company 2 is tried next.
            if (!infantryComapny1.isInfantryTeamFull() && infantryComapny1.infantryTeam.Count - infantryComapny1.countRifleMan() < (infantryComapny1.maxInfantryTeamNum - infantryComapny1.maxRifleManNum)) {
                infantryComapny1.addInfantry(newUnit);
            } else if (!infantryComapny2.isInfantryTeamFull() && infantryComapny2.infantryTeam.Count - infantryComapny2.countRifleMan() < (infantryComapny2.maxInfantryTeamNum - infantryComapny2.maxRifleManNum)) {
                infantryComapny2.addInfantry(newUnit);
            } else if (!infantryComapny3.isInfantryTeamFull() && infantryComapny3.infantryTeam.Count - infantryComapny3.countRifleMan() < (infantryComapny3.maxInfantryTeamNum - infantryComapny3.maxRifleManNum)) {
                infantryComapny3.addInfantry(newUnit);
            }
        }

    }

    
    
    


    /* getter, setter */
    public void setTower(Transform near, Transform middle, Transform far) {
        // All three transforms must carry a Tower component.
        towerNear = near.GetComponent<Tower>();
        towerMiddle = middle.GetComponent<Tower>();
        towerFar = far.GetComponent<Tower>();

        // Companies go in order to reachable towers only, so if near is unreachable but middle and
        // far are reachable, company 1 takes middle, company 2 takes far and company 3 is left
        // unused. An unreachable tower keeps a null team, so its defend and pass calls do nothing.
        if (towerNear.isInfantryReachTower()) {
            teamNear = infantryComapny1;
            if (towerMiddle.isInfantryReachTower()) {
                teamMiddle = infantryComapny2;
                if (towerFar.isInfantryReachTower()) {
                    teamFar = infantryComapny3;
                }
            } else {
                if (towerFar.isInfantryReachTower()) {
                    teamFar = infantryComapny2;
                }
            }
        } else {
            if (towerMiddle.isInfantryReachTower()) {
                teamMiddle = infantryComapny1;
                if (towerFar.isInfantryReachTower()) {
                    teamFar = infantryComapny2;
                }
            } else {
                if (towerFar.isInfantryReachTower()) {
                    teamFar = infantryComapny1;
                }
            }
        }
    }

    /// <summary>
    /// Companies need this before a follow countdown ends, because takeAction reads the armor
    /// division's target.
    /// </summary>
    public void setArmorDivision(DivisionAI input) {
        armorDivision = input;
        infantryComapny1.setArmorDivision(armorDivision);
        infantryComapny2.setArmorDivision(armorDivision);
        infantryComapny3.setArmorDivision(armorDivision);
    }


    /// <summary>
    /// Team and faction are looked up once and copied into each company; defendTower uses them to
    /// test tower ownership and choose how to defend.
    /// </summary>
    public void setPlayerId(string input) {
        playerId = input;
        teamId = GameTool.getTeamId(playerId);
        faction = GameTool.getPlayerSet().getPlayerManager(playerId).faction;

        infantryComapny1.playerId = playerId;
        infantryComapny1.teamId = teamId;
        infantryComapny1.faction = faction;

        infantryComapny2.playerId = playerId;
        infantryComapny2.teamId = teamId;
        infantryComapny2.faction = faction;

        infantryComapny3.playerId = playerId;
        infantryComapny3.teamId = teamId;
        infantryComapny3.faction = faction;
    }

    /* behavior */
    
    /* 鎮守 */
    public void defendNearTower() {
        // Null when setTower found the near tower unreachable by infantry.
        if (teamNear) {
            teamNear.defendTower(towerNear);
        }
    }

    public void defendMiddleTower() {
        if (teamMiddle) {
            teamMiddle.defendTower(towerMiddle);
        }
    }
    public void defendFarTower() {
        if (teamFar) {
            teamFar.defendTower(towerFar);
        }
    }
    /* 跟車 */
    public void passNearTower() {
        // Passing a tower switches its company to following the armor division.
        if (teamNear) {
            teamNear.followArmorDivision();
        }
    }
    public void passMiddleTower() {
        if (teamMiddle) {
            teamMiddle.followArmorDivision();
        }
    }
    public void passFarTower() {
        if (teamFar) {
            teamFar.followArmorDivision();
        }
    }

    /// <summary>
    /// Companies in defend mode are skipped; a company never given an order still has actionType 0
    /// and counts as following. The temp values are overwritten by each countThreats call before
    /// they are added.
    /// </summary>
    public void countFollowingThreats(out int landThreatOutput, out int airThreatOutput, out int antiAirThreatOutput) {
        int temp1 = 0;
        int temp2 = 0;
        int temp3 = 0;

        landThreatOutput = 0;
        airThreatOutput = 0;
        antiAirThreatOutput = 0;

        if (infantryComapny1.isFollowingArmorTroop()) {
            infantryComapny1.countThreats(out temp1, out temp2, out temp3);
            landThreatOutput += temp1;
            airThreatOutput += temp2;
            antiAirThreatOutput += temp3;
        }
        if (infantryComapny2.isFollowingArmorTroop()) {
            infantryComapny2.countThreats(out temp1, out temp2, out temp3);
            landThreatOutput += temp1;
            airThreatOutput += temp2;
            antiAirThreatOutput += temp3;
        }
        if (infantryComapny3.isFollowingArmorTroop()) {
            infantryComapny3.countThreats(out temp1, out temp2, out temp3);
            landThreatOutput += temp1;
            airThreatOutput += temp2;
            antiAirThreatOutput += temp3;
        }
    }
}
