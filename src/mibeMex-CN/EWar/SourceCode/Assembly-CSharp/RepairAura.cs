/*
 * Every 100 fixed steps while its unit is alive and active, gives a 1.5 heal buff to each
 * same-team non-building unit within repairRange of the ground below it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RepairAura : MonoBehaviour {

	private UnitStatusControl unit;
	public float repairRange = 80.0f;
	private int frame = 1;
	private List<UnitStatusControl> unitList = new List<UnitStatusControl>();
	private ToolManager tm;

	void Awake () {
		tm = GameTool.getToolManager ();
		unit = GetComponent<UnitStatusControl> ();
	}

	void FixedUpdate(){
		if (unit && !unit.isDead && unit.isActiveUnit()) {
			// frame climbs from 1 to 100, the scan fires at 100 and then resets it.
			if (frame < 100) {
				frame++;
			} else {
				frame = 1;
				unitList = tm.detectUnitsNoBuildingForHealing (tm.getGroundHitPoint(transform.position), repairRange, unit.teamId);
				for (int i = 0; i < unitList.Count; i++) {
					unitList [i].addHealBuff (1.5f);
				}
			}
		}
	}
}
