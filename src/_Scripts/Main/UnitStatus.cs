/*
 * Holds a unit's stats and weapon list, plus a link to the UnitStatusControl that holds live
 * health. addUnitStatusControl must run before getCurrentLife because it sets that link. It also
 * loads the unit icon and sets the control's select priority from the unit type.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitStatus
{
	public int unitType;
	public int vehicleId;
	public int currentLife;
	public int maxLife;
	public int currentExp;
	public int maxExp;
	public string unitName=string.Empty;

	public string armorType = string.Empty;
	public List<WeaponInfo> weaponList = new List<WeaponInfo>();

	public float speed;


	public Sprite icon;
    private UnitStatusControl unitStatusControl;

	#region accessors
	/// <summary>
	/// Example: unitType 3 gives icon path PREFAB_PATH_ICON_UNIT + "unit_3_0" and selectPriority
	/// 30; a missing resource leaves icon null.
	/// </summary>
	public void addUnitStatusControl(UnitStatusControl input)
	{
		unitStatusControl = input;
        string prefabPathStr = Config.PREFAB_PATH_ICON_UNIT;
        prefabPathStr += "unit_" + input.unitType + "_0";
        unitStatusControl.selectPriority = input.unitType * 10;
		icon = (Sprite)Resources.Load(prefabPathStr, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Passes the current count as index, so the new weapon goes at the end of the list.
	/// </summary>
	public void addWeaponInfo(int id, string name, int damage, float attackSpeed, float attackRange, string damageType, int attackTargetType)
	{
		int count = 0;
		
		if (weaponList != null)
		{
			count = weaponList.Count;
		}

		writeWeaponInfo(count, id,  name,  damage,  attackSpeed,  attackRange,  damageType, attackTargetType);
	}

	/// <summary>
	/// Appends to weaponList. dps is damage over attackSpeed, rounded: 50 / 1.5 = 33.3 gives 33.
	/// When attackSpeed is not positive, dps stays 0.
	/// </summary>
	public void writeWeaponInfo(int index,int id, string name, int damage, float attackSpeed, float attackRange, string damageType, int attackTargetType)
	{
		WeaponInfo data = new WeaponInfo();
		data.weaponId = id;
		data.weaponName = name;
		data.damage = damage;
		data.attackSpeed = attackSpeed;
		data.attackRange = attackRange;
		data.damageType = damageType;
		data.attackTargetType = attackTargetType;
		if (attackSpeed > 0){
			data.dps = Mathf.RoundToInt(damage / attackSpeed);
        }


			weaponList.Add(data);
	}

	public void clearWeaponInfo(){
		weaponList.Clear();
	}

	public int getCurrentLife()
	{
		return unitStatusControl.currentHealth;
	}

	public int getWeaponNum()
	{
		return weaponList.Count;
	}
	#endregion
}

/// <summary>
/// Plain record of one weapon; dps is set only by writeWeaponInfo.
/// </summary>
public class WeaponInfo
{
	public string weaponName=string.Empty;
	public int weaponId;
	public int damage;
	public float attackSpeed;
	public float attackRange;
	public string damageType=string.Empty;
	public int attackTargetType;

public int dps;


}
