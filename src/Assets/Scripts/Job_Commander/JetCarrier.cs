/*
 * Runs a carrier or airfield's squadron of jets, where each index of activeJets is a slot that
 * lines up with the same index in parkingPoints, the skijump point lists and targetOffests. On a
 * carrier, FixedUpdate counts down the training of one slot every physics step. Every 50 steps it
 * heals nearby units if the aura is on, starts refilling the lowest empty slot, and sends jets at
 * the commander's target or back to the carrier. Airfields skip FixedUpdate and get their jets
 * only through trainJet and setJet.
 */
using UnityEngine;
using System.Collections.Generic;

public class JetCarrier : MonoBehaviour {

	/// <summary>
	/// A null entry marks an empty slot; clearSlot empties one and checkLostJet later refills it.
	/// </summary>
	public List<Jet> activeJets = new List<Jet>();
	/// <summary>
	/// Sideways distance for each slot's aim point around the target, indexed like activeJets.
	/// </summary>
	public List<float> targetOffests;
	public List<Transform> parkingPoints;
	public List<Transform> skijumpPointsAir;
	public List<Transform> skijumpPointsLand;
	public List<Transform> skijumpPointsLand2;
	public Transform jetPrefab;
	public int jetId;
	public bool isAirField;

	public float attackRange = 180;
	public int maxJetNum = 6;
	public float reloadingTime = 20;
	private ShipCommander commander;
	private UnitStatusControl unit;
	private UnitPrefabManager unitPrefabManager;
	private float jetTrainTime;
	private float jetTrainTimer;
	private bool jetCreated = false;
    private PlayerSet playerSet;
    public float repairRange = 100;
	private bool repairAuraAvailable;

	private ToolManager tm;

	/// <summary>
	/// Starts at 25, so the first throttled pass runs on the 26th physics step and every 50th step
	/// after that.
	/// </summary>
	private int frame = 25;
	/// <summary>
	/// -1 means no slot is being trained.
	/// </summary>
	private int currentTrainIndex = -1;
	private List<UnitStatusControl> unitList = new List<UnitStatusControl>();

	void Awake () {
		tm = GameTool.getToolManager();
		commander = GetComponent<ShipCommander> ();
		unit = GetComponent<UnitStatusControl> ();
		unitPrefabManager = GameObject.Find("manager").GetComponent<UnitPrefabManager>();
		playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();
		UnitDataSet ud = UnitData.ud.getUnitData (jetId);
		// Replaces the inspector value with the carrier unit type's guard range.
		attackRange = UnitData.ud.getUnitData (unit.unitType).guardRange;
		jetTrainTime = ud.trainTime;
		// Airfields pre-fill maxJetNum empty slots so the index-based methods work; carriers get
		// their slots from addJets.
		if (isAirField) {
			for (int i = 0; i < maxJetNum; i++) {
				activeJets.Add (null);
			}
		}
	}

	void FixedUpdate () {
		if (isAirField) {
			return;
		}

		// train jet
		if (currentTrainIndex != -1) {
			if (jetTrainTimer > 0) {
				jetTrainTimer -= Time.fixedDeltaTime;
			} else {
				if (unit && !unit.isDead) {
					activeJets [currentTrainIndex] = createJet (parkingPoints [currentTrainIndex].position).GetComponent<Jet> ();
					if (activeJets [currentTrainIndex].isSkijump) {
						activeJets [currentTrainIndex].setCarrier (this, parkingPoints [currentTrainIndex], skijumpPointsAir [currentTrainIndex], skijumpPointsLand [currentTrainIndex], skijumpPointsLand2 [currentTrainIndex], currentTrainIndex);
					} else {
						activeJets [currentTrainIndex].setCarrier (this, parkingPoints [currentTrainIndex], currentTrainIndex);
					}
					currentTrainIndex = -1;
				}
			}
		}

		if (frame < 50) {
			frame++;
			return;
		}
		frame = 1;

		if (repairAuraAvailable) {
			unitList = tm.detectUnitsNoBuildingForHealing (tm.getGroundHitPoint (transform.position), repairRange, unit.teamId);
			for (int i = 0; i < unitList.Count; i++) {
				unitList[i].addHealBuff (1.5f);
			}
		}

		// Only after addJets has run, and only one slot trains at a time.
		if (jetCreated && currentTrainIndex == -1) {
			checkLostJet ();
		}

		if (commander) {
			if (commander.currentAttackTarget != null) {
				callAirForceToAttack (commander.currentAttackTarget);
			} else {
				callAirForceBack ();
			}
		}
	}

	public void callAirForceToAttack (Transform target) {
		for (int i = 0; i < activeJets.Count; i++) {
			if (activeJets[i] != null) {
				// Flattens the carrier-to-target direction and turns it 90° about Y, giving a line
				// across the approach; a target straight ahead on +Z gives (1,0,0), so slot i aims
				// targetOffests[i] units along X from the target.
				Vector3 dir = target.position - transform.position;
				dir.y = 0;
				dir = Quaternion.Euler (0, 90, 0) * dir;
				dir = dir.normalized;
				activeJets [i].attackTarget (target, target.position + dir * targetOffests [i]);
			}
		}
	}

	public void callAirForceBack () {
		for (int i = 0; i < activeJets.Count; i++) {
			if (activeJets[i] != null) {
				activeJets [i].backToCarrier ();
			}
		}
	}

	public void destroyAirForce () {
		for (int i = 0; i < activeJets.Count; i++) {
			if (activeJets[i] != null) {
				activeJets [i].GetComponent<UnitStatusControl> ().totalDestroy ();
			}
		}
	}

	public void addJets () {
		if (isAirField) {
			return;
		}
		// Appends one jet per parking point, so slot i matches parkingPoints[i] only when the list
		// starts empty.
		for(int i=0;i < maxJetNum;i++){
            Transform t = createJet(parkingPoints[i].position);
			activeJets.Add (t.GetComponent<Jet> ());
		}

		for (int i = 0; i < activeJets.Count; i++) {
			if (activeJets[i] != null) {
				if (activeJets[i].isSkijump) {
					activeJets[i].setCarrier (this, parkingPoints [i], skijumpPointsAir [i], skijumpPointsLand [i], skijumpPointsLand2 [i], i);
				}else {
					activeJets[i].setCarrier (this, parkingPoints [i], i);
				}
			}
		}
		jetCreated = true;
	}

	public bool inAttackRange (Transform targetInput) {
		// Horizontal distance; the bound is inclusive.
		if (tm.getDistanceHr (transform.position, targetInput.position) <= attackRange) {
			return true;
		} else {
			return false;
		}
	}

	public Transform createJet (Vector3 pos) {
		return createJet (pos, jetId);
	}
	public Transform createJet (Vector3 pos, int id) {
        UnitDataSet ud = UnitData.ud.getUnitData (id);
        string jetPrefabId = ud.prefabId;
		// Looked up again here in case this runs before Awake has set it.
		if (unitPrefabManager == null) {
			unitPrefabManager = GameObject.Find("manager").GetComponent<UnitPrefabManager>();
		}
		Transform t = Instantiate (unitPrefabManager.getUnitPrefab(jetPrefabId), pos, Quaternion.identity);
		// Owner and camouflage colour come from the carrier's own unit, so unit must be set.
		t.GetComponent<UnitStatusControl> ().setUnitInfo (unit.playerId, ud.unitType, ud.life, ud.armorType);
        UnitStatusControl us = t.GetComponent<UnitStatusControl>();
        if (us) {
            us.activeUnit();
			us.changeCamoflage (playerSet.getPlayerManager(unit.playerId).color);
        }
		return t;
	}

	/// <summary>
	/// Picks the lowest empty slot and restarts the training timer; leaves the index at -1 when
	/// every slot is full.
	/// </summary>
	private void checkLostJet () {
		for (int i = 0; i < maxJetNum; i++) {
			if (activeJets [i] == null) {
				currentTrainIndex = i;
				jetTrainTimer = jetTrainTime;
				break;
			}
		}
	}
	public void clearSlot (int num) {
		activeJets [num] = null;
	}

	public void activeRepairAura () {
		repairAuraAvailable = true;
	}

	/// <summary>
	/// Lowest empty slot index, or -1 when all are full.
	/// </summary>
	public int getEmptySlotNum () {
		for (int i = 0; i < maxJetNum; i++) {
			if (activeJets [i] == null) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// True only when every slot is empty.
	/// </summary>
	public bool isReadyForHugeBomber () {
		for (int i = 0; i < maxJetNum; i++) {
			if (activeJets [i] != null) {
				return false;
			}
		}
		return true;
	}

	public bool hasHugeBomber () {
		for (int i = 0; i < maxJetNum; i++) {
			if (activeJets [i] != null && activeJets[i].GetComponent<UnitStatusControl>() && activeJets[i].GetComponent<UnitStatusControl>().unitType == Config.HUGE_BOMBER_ID) {
				return true;
			}
		}
		return false;
	}
	
	public int countEmptySlot () {
		int c = 0;
		for (int i = 0; i < maxJetNum; i++) {
			if (activeJets [i] == null) {
				c += 1;
            }
		}
		return c;
	}

	public void trainJet (int num, int id) {
		// The huge bomber keeps slot num but takes its parking and skijump points from index 2;
		// here only skijump jets get setCarrier.
		if (id == Config.HUGE_BOMBER_ID) {
			activeJets [num] = createJet(parkingPoints[num].position, id).GetComponent<Jet>();
			if (activeJets[num].isSkijump) {
				activeJets [num].setCarrier (this, parkingPoints [2], skijumpPointsAir [2], skijumpPointsLand [2], skijumpPointsLand2 [2], num);
			}
		} else {
			activeJets [num] = createJet(parkingPoints[num].position, id).GetComponent<Jet>();
			if (activeJets[num].isSkijump) {
				activeJets [num].setCarrier (this, parkingPoints [num], skijumpPointsAir [num], skijumpPointsLand [num], skijumpPointsLand2 [num], num);
			}
		}
	}

	public void setJet (Jet input) {
		// Assumes a free slot; a full carrier yields -1 and indexing fails, so check
		// countEmptySlot first.
		int slotNum = getEmptySlotNum ();
		activeJets [slotNum] = input;
		if (activeJets [slotNum].isSkijump) {
			activeJets [slotNum].setCarrier (this, parkingPoints [slotNum], skijumpPointsAir [slotNum], skijumpPointsLand [slotNum], skijumpPointsLand2 [slotNum], slotNum);
		}
	}
}
