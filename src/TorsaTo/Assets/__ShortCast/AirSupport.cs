using System.Collections.Generic;
using UnityEngine;

// Carries out an air support: a talent of UnitData (121 Field Promotion, 122 Rapid Repair, 106 Quake)
// or a strike flown by the air support unit of that number in UnitData (101-109, 108 called by MainGun's laser aim)
public class AirSupport : MonoBehaviour
{
    public string playerId = string.Empty;
    public string teamId = string.Empty;
    public ShortCast shortCast;
    public int airSupportType;
    public int targetType = 1; // 1 = ground, 2 = own unit
    public Vector3 summonPoint;
    public Vector3 targetPoint;

    public void setInfo(PlayerManager playerManager)
    {
        this.summonPoint = playerManager.airSupportSummonPoint.position;
        this.summonPoint.y = Config.PLANE_HEIGHT;
    }

    public void castToGround(Vector3 point)
    {
        this.targetPoint = point;
        TalentDataSet td = UnitData.ud.getAirSupportData(this.airSupportType);

        if (this.airSupportType == 121)
        {
            // Field Promotion on the player's unit there
            List<UnitStatusControl> units = GameTool.getToolManager().getUnitsInAreaFromPlayerId(point, td.iconRadius, this.playerId, false);
            for (int i = 0; i < units.Count; i++)
            {
                if (units[i].canLevelUp())
                {
                    this.promote(units[i]);
                    break;
                }
            }
        }
        else if (this.airSupportType == 122)
        {
            // Rapid Repair: vehicles in the area get 33% hp back
            List<UnitStatusControl> units = GameTool.getToolManager().detectUnitsNoBuildingForHealing(point, td.iconRadius, this.teamId);
            for (int i = 0; i < units.Count; i++)
            {
                if (!units[i].isInfantry)
                {
                    units[i].recoverHP(33f);
                }
            }
            if (this.shortCast)
            {
                this.shortCast.playSound(1);
            }
        }
        else
        {
            this.summon(null);
        }

        if (this.shortCast)
        {
            this.shortCast.activeCoolDown();
        }
    }

    public void castToUnit(UnitStatusControl unit)
    {
        this.targetPoint = unit.transform.position;
        if (this.airSupportType == 121)
        {
            this.promote(unit);
        }

        if (this.shortCast)
        {
            this.shortCast.activeCoolDown();
        }
    }

    // an infantry's laser has marked the target; summonPoint and targetPoint are set by MainGun
    public void CallAirSupportInfantry(Transform target)
    {
        this.summon(target);
    }

    // Field Promotion: level up instantly and recover 50% HP
    private void promote(UnitStatusControl unit)
    {
        unit.directLevelUp(true);
        unit.recoverHP(50f);
    }

    // the air support unit flies from the summon point to the target (a missile launcher appears over the target)
    private void summon(Transform target)
    {
        UnitDataSet uds = UnitData.ud.getUnitData(this.airSupportType);
        Transform prefab = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>().getUnitPrefab(Config.PREFAB_PATH_UNIT + uds.path);

        Vector3 start = this.summonPoint;
        if (prefab.GetComponent<MissileLauncher>())
        {
            start = this.targetPoint + Vector3.up * Config.PLANE_HEIGHT;
        }
        Vector3 direction = this.targetPoint - start;
        direction.y = 0;
        if (direction == Vector3.zero)
        {
            direction = Vector3.forward;
        }

        Transform plane = Instantiate(prefab, start, Quaternion.LookRotation(direction));
        UnitStatusControl unit = plane.GetComponent<UnitStatusControl>();
        unit.setUnitInfo(this.playerId, this.airSupportType, uds.life, uds.armorType);
        unit.activeUnit();

        PlaneCommander planeCommander = plane.GetComponent<PlaneCommander>();
        if (planeCommander)
        {
            planeCommander.playerId = this.playerId;
        }

        PlaneDriver planeDriver = plane.GetComponent<PlaneDriver>();
        if (planeDriver)
        {
            planeDriver.fly(start, this.targetPoint);
        }

        BomberDriver bomberDriver = plane.GetComponent<BomberDriver>();
        if (bomberDriver)
        {
            bomberDriver.fly(start, this.targetPoint);
        }

        GunShipCannon gunShipCannon = plane.GetComponent<GunShipCannon>();
        if (gunShipCannon)
        {
            gunShipCannon.setTarget(this.targetPoint);
        }

        BombLauncher bombLauncher = plane.GetComponent<BombLauncher>();
        if (bombLauncher)
        {
            if (target)
            {
                bombLauncher.setAttackTarget(target);
            }
            bombLauncher.setTarget(this.targetPoint);
            bombLauncher.inFlight = true;
        }
    }
}
