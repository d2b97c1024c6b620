using System.Collections.Generic;
using UnityEngine;

// A computer player's army: new units go to the armour division, the infantry division or the air force company;
// the division attacks along the towers toward the enemy base, and a hero company defends the base
public class CorpsAI : MonoBehaviour
{
    public string playerId;            //the player of the corps
    public string teamId;            //the team of the corps
    public PlayerManager playerManager;
    public BaseSet homeBase;            //the base, its towers on the way and the enemy base
    public DivisionAI armorDivision;            //armour division
    public InfantryDivisionAI infantryDivision;            //infantry division, following the armour or holding the towers
    public CompanyAI airForceCompany;            //air force company
    public CompanyAI heroCompany;            //emergency company defending the base

    private List<GameObject> knownUnits = new List<GameObject>();            //units already in the corps
    private Transform[] towers;
    private float defendTimer;
    private int frame = 1;
    private ToolManager tm;

    public void setPlayer(PlayerManager pm, BaseSet baseSet)
    {
        playerManager = pm;
        playerId = pm.playerId;
        teamId = pm.teamId;
        homeBase = baseSet;
        towers = new Transform[] { homeBase.nearTower, homeBase.middleTower, homeBase.farTower };
        tm = GameTool.getToolManager();

        armorDivision = gameObject.AddComponent<DivisionAI>();
        armorDivision.corpsAI = this;
        armorDivision.divisionTarget = pickTarget();
        airForceCompany = createCompany(CompanyType.AirForce, armorDivision);
        heroCompany = createCompany(CompanyType.Hero, armorDivision);

        infantryDivision = gameObject.AddComponent<InfantryDivisionAI>();
        infantryDivision.infantryComapny1 = gameObject.AddComponent<InfantryCompanyAI>();
        infantryDivision.infantryComapny2 = gameObject.AddComponent<InfantryCompanyAI>();
        infantryDivision.infantryComapny3 = gameObject.AddComponent<InfantryCompanyAI>();
        infantryDivision.setPlayerId(playerId);
        infantryDivision.setArmorDivision(armorDivision);
        infantryDivision.setTower(towers[0], towers[1], towers[2]);
    }

    void FixedUpdate()
    {
        if (frame < Config.TATIC_FRAME_COUNT)
        {
            frame++;
            return;
        }
        frame = 1;

        enlist();
        if (defend()) return;

        Transform target = pickTarget();
        armorDivision.divisionOrder(target);
        airForceCompany.checkActiveTeam();
        if (airForceCompany.activeNum > 0) airForceCompany.companyOrder(target);

        if (isOwnTower(0)) infantryDivision.defendNearTower(); else infantryDivision.passNearTower();
        if (isOwnTower(1)) infantryDivision.defendMiddleTower(); else infantryDivision.passMiddleTower();
        if (isOwnTower(2)) infantryDivision.defendFarTower(); else infantryDivision.passFarTower();
    }

    public CompanyAI createCompany(CompanyType type, DivisionAI division)            //set up a new company
    {
        CompanyAI company = gameObject.AddComponent<CompanyAI>();
        company.type = type;
        company.difficulty = playerManager.difficulty;
        company.playerId = playerId;
        company.teamId = teamId;
        company.armySet = playerManager.armySet;
        company.playerManager = playerManager;
        company.corpsAI = this;
        company.divisionAI = division;
        company.isHeroCompany = type == CompanyType.Hero;
        return company;
    }

    public void getUnitThreat(GameObject input, out int landThreat, out int airThreat, out int antiAirThreat)            //threat of one unit
    {
        UnitStatusControl unit = input.GetComponent<UnitStatusControl>();
        landThreat = unit.landThreat;
        airThreat = unit.airThreat;
        antiAirThreat = unit.antiAirThreat;
    }

    public Vector3 getFront()            //where the army is: its first attacking unit, else the base
    {
        for (int i = 0; i < armorDivision.companies.Count; i++)
        {
            armorDivision.companies[i].checkActiveTeam();
            if (armorDivision.companies[i].activeNum > 0) return armorDivision.companies[i].activeTeam[0].transform.position;
        }
        return homeBase.transform.position;
    }

    private void enlist()            //put the player's new units into the corps
    {
        for (int i = knownUnits.Count - 1; i >= 0; i--)
        {
            if (knownUnits[i] == null) knownUnits.RemoveAt(i);
        }

        List<GameObject> units = tm.getAllCombatUnits(playerId);
        units.AddRange(tm.getAllCombatPlanes(playerId));
        for (int i = 0; i < units.Count; i++)
        {
            if (knownUnits.Contains(units[i])) continue;
            knownUnits.Add(units[i]);

            UnitStatusControl unit = units[i].GetComponent<UnitStatusControl>();
            if (unit.isJet)
            {
                airForceCompany.addToAirForceCompany(units[i]);
                continue;
            }
            if (GameTool.isAPCUnit(unit.unitType))
            {
                infantryDivision.addAPC(unit);
            }
            else if (unit.isInfantry)
            {
                infantryDivision.addInfantry(unit);
            }
            if (!inInfantryDivision(unit)) armorDivision.addUnit(units[i]);            //armour, and infantry the infantry companies have no room for
        }
    }

    private bool inInfantryDivision(UnitStatusControl unit)
    {
        InfantryCompanyAI[] companies = { infantryDivision.infantryComapny1, infantryDivision.infantryComapny2, infantryDivision.infantryComapny3 };
        for (int i = 0; i < companies.Length; i++)
        {
            if (companies[i].apc == unit || companies[i].infantryTeam.Contains(unit)) return true;
        }
        return false;
    }

    private bool defend()            //enemies in the base: the whole division becomes the hero company until the base is clear for a while
    {
        List<UnitStatusControl> enemies = tm.getEnemyUnitsInArea(homeBase.transform.position, Config.AI_DETECT_ENEMY_RANGE, playerId, false);
        if (enemies.Count > 0)
        {
            defendTimer = Config.AI_DEFEND_TIME;
            heroCompany.addToHeroCompany(armorDivision);
            heroCompany.companyOrder(enemies[0].transform);
            return true;
        }
        if (defendTimer <= 0) return false;

        defendTimer -= Config.TATIC_FRAME_COUNT * Time.fixedDeltaTime;
        if (defendTimer > 0) return true;

        heroCompany.checkActiveTeam();            //back to the division
        for (int i = 0; i < heroCompany.activeTeam.Count; i++)
        {
            armorDivision.addUnit(heroCompany.activeTeam[i]);
        }
        heroCompany.activeTeam.Clear();
        return false;
    }

    private Transform pickTarget()            //the first tower on the way not yet the team's, then the enemy base
    {
        for (int i = 0; i < towers.Length; i++)
        {
            if (!isOwnTower(i)) return towers[i];
        }
        return homeBase.enemyBase;
    }

    private bool isOwnTower(int num)
    {
        return towers[num].GetComponent<Tower>().ownerId == teamId;
    }
}

public enum CompanyType            //kind of company
{
    Armor,            //formed in the armour division
    AirForce,            //jets
    Hero            //emergency company defending the base
}
