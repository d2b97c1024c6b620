using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provide general functions. 
/// </summary>
public class ToolManager : MonoBehaviour {

	float beaconSize = 1f;	//unit beacon size
	float flightHeight = Config.HELI_FLIGHT;    //approximate flight height for helicoptor

	/// <summary>
	/// Gets the distance between two points in HR.
	/// </summary>
	/// <returns>The distance hr.</returns>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	public float getDistanceHr (Vector3 start, Vector3 end) {
		end.y = start.y;
		return Vector3.Distance (start, end);
	}

	/// <summary>
	/// Gets the distance between two units in HR.
	/// Note: use the beacon as distance reference.
	/// </summary>
	/// <returns>The distance hr.</returns>
	/// <param name="unit">Unit.</param>
	/// <param name="target">Target.</param>
	public float unitDistance (Transform unit, Transform target) {	
		Transform unitBeacon = unit.Find ("Beacon");
		if (unitBeacon == null) {
			unitBeacon = unit;
		}
		Transform targetBeacon = target.Find ("Beacon");
		if (targetBeacon == null) {
			targetBeacon = target;
		}	
		Vector3 dist = targetBeacon.position - unitBeacon.position;
		dist.y = 0f;
		return dist.magnitude;
	}

	 /// <summary>
	 /// Gets the ground hit point.
	 /// </summary>
	 /// <returns>The ground hit point.</returns>
	 /// <param name="point">Point.</param>
	 public Vector3 getGroundHitPoint(Vector3 point) {
		Ray ray = new Ray (new Vector3(point.x, 100f, point.z), Vector3.down);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 16) ;
		return hit.point;
	}

	/// <summary>
	/// Gets the ground hit point.
	/// </summary>
	/// <returns>The ground hit point.</returns>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	public Vector3 getGroundHitPoint(Vector3 start, Vector3 end) {
		Ray ray = new Ray (start, end - start);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 16) ;	
		return hit.point;
	}

    /// <summary>
    /// Determines whether this instance is enemy player the specified targetId selfId.
    /// </summary>
    /// <returns><c>true</c> if this instance is enemy player the specified targetId selfId; otherwise, <c>false</c>.</returns>
    /// <param name="targetId">Target identifier.</param>
    /// <param name="selfId">Self identifier.</param>
	private bool isEnemyPlayer(string targetId, string selfId)	{
		if (targetId != selfId && targetId != "0") {
			return true;
		}
		return false;
	}

    /// <summary>
    /// Determines whether this instance is alliance player the specified targetId selfId.
    /// </summary>
    /// <returns><c>true</c> if this instance is alliance player the specified targetId selfId; otherwise, <c>false</c>.</returns>
    /// <param name="targetId">Target identifier.</param>
    /// <param name="selfId">Self identifier.</param>
	private bool isAlliancePlayer(string targetId, string selfId)	{
		if (targetId == selfId && targetId != "0") {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the enemy player identifier.
	/// </summary>
	/// <returns>The enemy player identifier.</returns>
	/// <param name="playerId">Player identifier.</param>
	public List<string> getEnemyPlayerId(string playerId) {
		List<string> playerIdList = new List<string> ();
		if (playerId == "1" || playerId == "3") {
			playerIdList.Add ("2");
			playerIdList.Add ("4");
			playerIdList.Add ("7");
		} else if (playerId == "2" || playerId == "4") {
			playerIdList.Add ("1");
			playerIdList.Add ("3");
			playerIdList.Add ("7");
		} else if (playerId == "7") {
			playerIdList.Add ("1");
			playerIdList.Add ("2");
			playerIdList.Add ("3");
			playerIdList.Add ("4");
		}
		return playerIdList;
	}
	/// <summary>
	/// Gets the alliance player identifier.
	/// </summary>
	/// <returns>The alliance player identifier.</returns>
	/// <param name="playerId">Player identifier.</param>
	public List<string> getAlliancePlayerId(string playerId) {
		List<string> playerIdList = new List<string> ();
		if (playerId == "1" || playerId == "3") {
			playerIdList.Add ("1");
			playerIdList.Add ("3");
		} else if (playerId == "2" || playerId == "4") {
			playerIdList.Add ("2");
			playerIdList.Add ("4");
		}
		return playerIdList;
	}

    /// <summary>
    /// Gets the hit point.
    /// </summary>
    /// <returns>The hit point.</returns>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
      private RaycastHit getHitPoint(Vector3 start, Vector3 end) {
		Ray ray = new Ray (start, end - start);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 27);	
		return hit;
	}

    /// <summary>
    /// Damage the specified targetPos, area, damageType, damage and attacker.
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    /// <param name="area">Area.</param>
    /// <param name="damageType">Damage type.</param>
    /// <param name="damage">Damage.</param>
    /// <param name="attacker">Attacker.</param>
	public void Damage(Vector3 targetPos, float area, int damageType, int damage, UnitStatusControl attacker) {
		List<Transform> damageList = new List<Transform> ();
		Transform root;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (targetPos, area, 1 << 27);
        if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				root = cArray [i].transform.root;
				if(!damageList.Contains(root)) {
					damageList.Add (root);
					unitStatusC = root.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						unitStatusC.takeDamage (damageType, damage, attacker);
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Gets the damage hit point.
	/// </summary>
	/// <returns>The damage hit point.</returns>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	public Vector3 getDamageHitPoint(Vector3 start, Vector3 end) {
		RaycastHit hitTemp = new RaycastHit();
		RaycastHit hit = new RaycastHit();
		hitTemp = getHitPoint (end, start);
		if (hitTemp.point == Vector3.zero) {
			hit = getHitPoint (start, end);
		} else {
			hit = getHitPoint (hitTemp.point, end);
		}
		if (hit.point == Vector3.zero) {
			if (hitTemp.point == Vector3.zero) {
				return end;
			}
			hitTemp = getHitPoint (hitTemp.point, start);
			if (hitTemp.point == Vector3.zero) {
				hit = getHitPoint (start, end);
			} else {
				hit = getHitPoint (hitTemp.point, end);
			}
			if (hit.point == Vector3.zero) {
				return hitTemp.point;
			} else {
				return hit.point;
			}
		} else {
			return hit.point;
		}
	}
		
	/// <summary>
	/// Gets the damage hit point.
	/// </summary>
	/// <returns>The damage hit point.</returns>
	/// <param name="rocket">Rocket.</param>
	public Vector3 getDamageHitPoint(Transform rocket) {
		Vector3 start = rocket.position;
		Vector3 end = start - rocket.forward*10;
		return getDamageHitPoint (end, start);
	}
		
	/// <summary>
	/// Counts the damage.
	/// </summary>
	/// <returns>The damage.</returns>
	/// <param name="type">Type.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="armorType">Armor type.</param>
	public int CountDamage(int type, int damage, int armorType) {
		int adjustedDamage = damage;
		if (adjustedDamage < 0) {
			adjustedDamage = 0;
			return adjustedDamage;
		}
		if (armorType == 1) {
			switch (type) {
				case 1:
					break;
				case 2:
					adjustedDamage = (int)(1.2f * adjustedDamage);
					break;
				case 3:
					break;
				case 4:
					adjustedDamage = (int)(0.4f * adjustedDamage);
					break;
				default:
					adjustedDamage = 0;
					break;
			}
		} else if (armorType == 2) {
			switch (type) {
				case 1:
					adjustedDamage = (int)(0.6f * adjustedDamage);
					break;
				case 2:
					break;
				case 3:
					adjustedDamage = (int)(0.6f * adjustedDamage);
					break;
				case 4:
					adjustedDamage = (int)(0.2f * adjustedDamage);
					break;
				default:
					adjustedDamage = 0;
					break;
			}
		} else if (armorType == 3) {
			switch (type) {
				case 1:
					adjustedDamage = (int)(0.5f * adjustedDamage);
					break;
				case 2:
					adjustedDamage = (int)(1f * adjustedDamage);
					break;
				case 3:
					adjustedDamage = (int)(1.3f * adjustedDamage);
					break;
				case 4:
					adjustedDamage = (int)(0.2f * adjustedDamage);
					break;
				default:
					adjustedDamage = 0;
					break;
			}
		} else if (armorType == 4) {
			switch (type) {
				case 1:
					adjustedDamage = (int)(1f * adjustedDamage);
					break;
				case 2:
					adjustedDamage = (int)(0.4f * adjustedDamage);
					break;
				case 3:
					adjustedDamage = (int)(1.2f * adjustedDamage);
					break;
				case 4:
					break;
				default:
					adjustedDamage = 0;
					break;
			}
		} 
		return adjustedDamage;
	}

	/// <summary>
	/// Gets the identifier of the team.
	/// </summary>
	/// <returns>The team identifier.</returns>
	/// <param name="playerId">Player identifier.</param>
	public string getTeamId(string playerId) {
		if (playerId == "1" || playerId == "3") {
			return "1";
		} else if (playerId == "2" || playerId == "4") {
			return "2";
		} else if (playerId == Config.NEUTRAL_HOSTILE_PLAYER_ID) {
			return Config.NEUTRAL_HOSTILE_TEAM_ID;
		} else if (playerId == Config.NEUTRAL_FRIENDLY_PLAYER_ID) {
			return Config.NEUTRAL_FRIENDLY_TEAM_ID;
		}
		return "-1";
	}

    /// <summary>
    /// Gets the enemy team identifier.
    /// </summary>
    /// <returns>The enemy team identifier.</returns>
    /// <param name="playerId">Player identifier.</param>
	public string getEnemyTeamId(string playerId) {
		if (playerId == "1" || playerId == "3") {
			return "2";
		} else if (playerId == "2" || playerId == "4") {
			return "1";
		} 
		return "-1";
	}

    /// <summary>
    /// Detects the nearest air enemy beacon for commander.
    /// </summary>
    /// <returns>The nearest air enemy beacon for commander.</returns>
    /// <param name="point">Point.</param>
    /// <param name="range">Range.</param>
    /// <param name="teamId">Team identifier.</param>
    public Transform detectNearestAirEnemyBeaconForCommander(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		float temDistance = 0;
		float distance = 99999;
		Transform nearestBeacon = null;
		point.y = flightHeight;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					unitStatusC = beacon.root.GetComponent<UnitStatusControl> ();
					if (isEnemyPlayer(unitStatusC.getTeamId (), teamId) 
						&& !unitStatusC.canNotBeLocked (teamId)) {
						temDistance = Vector3.Distance(beacon.position, point);
						if (temDistance < distance) {
							distance = temDistance;
							nearestBeacon = beacon;
						}
					}
				}
			}
		}
		return nearestBeacon;
	}

    /// <summary>
    /// Detects the nearest ground enemy beacon for commander.
    /// </summary>
    /// <returns>The nearest ground enemy beacon for commander.</returns>
    /// <param name="point">Point.</param>
    /// <param name="range">Range.</param>
    /// <param name="teamId">Team identifier.</param>
    public Transform detectNearestGroundEnemyBeaconForCommander(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		float temDistance = 0;
		float distance = 99999;
		Transform nearestBeacon = null;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					unitStatusC = beacon.root.GetComponent<UnitStatusControl> ();
					if (isEnemyPlayer(unitStatusC.getTeamId (), teamId)
						&& !unitStatusC.canNotBeAttacked (teamId)) {
						temDistance = Vector3.Distance(beacon.position, point);
						if (temDistance < distance) {
							distance = temDistance;
							nearestBeacon = beacon;
						}
					}
				}
			}
		}
		return nearestBeacon;
	}

	//Detect navy beacon
	public Transform detectNearestNavyEnemyBeaconForCommander(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		float temDistance = 0;
		float distance = 99999;
		Transform nearestBeacon = null;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 18);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("NavalCore")) {
					unitStatusC = beacon.root.GetComponent<UnitStatusControl> ();
					if (isEnemyPlayer(unitStatusC.getTeamId (), teamId) 
						&& !unitStatusC.canNotBeAttacked (teamId)) {
						temDistance = Vector3.Distance(beacon.position, point);
						if (temDistance < distance) {
							distance = temDistance;
							nearestBeacon = beacon;
						}
					}
				}
			}
		}
                if (nearestBeacon && nearestBeacon.root.Find("Beacon")) {
                    return nearestBeacon;
                }
		return null;
	}

    /// <summary>
    /// Detects the enemy air unit.
    /// </summary>
    /// <returns>The enemy air unit.</returns>
    /// <param name="position">Position.</param>
    /// <param name="range">Range.</param>
    /// <param name="playerId">Player identifier.</param>
    public List<GameObject> detectEnemyAirUnit(Vector3 position, float range, string playerId) {
		List<GameObject> teamList = new List<GameObject> ();
		GameObject go;
		string temPlayerId = string.Empty;
		position.y = flightHeight;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (position, range, 1 << 9);
		if (cArray != null) {
			for (int i = 0; i < cArray.Length; i++) {
				go = cArray [i].gameObject;
				if (go.CompareTag ("Beacon")) {
					go = cArray [i].transform.root.gameObject;
					unitStatusC = go.GetComponent<UnitStatusControl> ();
					temPlayerId = unitStatusC.getPlayerId ();
					if (isEnemyPlayer (temPlayerId, playerId) 
						&& getTeamId (temPlayerId) != getTeamId (playerId)
						&& unitStatusC) {
						if (!unitStatusC.canNotBeLocked (getTeamId (playerId))) {
							if (!teamList.Contains (go)) {
								teamList.Add (go);
							}
						}
					}
				}
			}
		}
		return teamList;
	}

    /// <summary>
    /// Detects the enemy ground unit.
    /// </summary>
    /// <returns>The enemy ground unit.</returns>
    /// <param name="position">Position.</param>
    /// <param name="range">Range.</param>
    /// <param name="playerId">Player identifier.</param>
    public List<GameObject> detectEnemyGroundUnit(Vector3 position, float range, string playerId) {
		List<GameObject> teamList = new List<GameObject> ();
		GameObject go;
		string temPlayerId = string.Empty;
		position = getGroundHitPoint (position);
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (position, range, 1 << 8);
		if (cArray != null) {
			for (int i = 0; i < cArray.Length; i++) {
				go = cArray [i].gameObject;
				if (go.CompareTag ("Beacon")) {
					go = cArray [i].transform.root.gameObject;
					unitStatusC = go.GetComponent<UnitStatusControl> ();
					temPlayerId = unitStatusC.getPlayerId ();
					if (isEnemyPlayer (temPlayerId, playerId) && getTeamId (temPlayerId) != getTeamId (playerId) && unitStatusC) {
						if (!unitStatusC.canNotBeAttacked (getTeamId (playerId))) {
							if (!teamList.Contains (go)) {
								teamList.Add (go);
							}
						}
					}
				}
			}
		}
		return teamList;
	}

	/// <summary>
	/// Picks the units around point in range.
    /// Range: if range equals to zero, it means infinity.
    /// AllianceType: 
    /// 0 - ENEMY, 
    /// 1 - SAME PLAYER, 
    /// 2 - SAME TEAM, 
    /// 3 - NEUTRAL,
    /// other - units that are not ready.
	/// </summary>
	/// <returns>The units around point.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitTypeList">Unit type list.</param>
	/// <param name="allianceType">Alliance type.</param>
	public List<UnitStatusControl> pickUnitsAroundPoint(Vector3 point, float range, string teamId, string playerId, List<int> unitTypeList, int allianceType) {
		List<UnitStatusControl> targetList = new List<UnitStatusControl> ();
		Transform beacon;
		UnitStatusControl unitStatusC;
		float temDist = 0f;
		Collider[] cArray = Physics.OverlapSphere (point, range > 0f ? range + flightHeight : 99999f, (1 << 8) | (1 << 9));
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitTypeList != null && !unitTypeList.Contains(unitStatusC.unitType)) {
						continue;
					}
					if (!unitStatusC.isActiveUnit ()) {
						continue;
					}
					temDist = getDistanceHr (point, beacon.position);
					if (range>0f && temDist>range) {
						continue;
					}
					if (allianceType == 1) {
						if (unitStatusC.playerId == playerId 
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (allianceType == 2) {
						if (unitStatusC.teamId == teamId 
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else  if (allianceType == 0) {
						if (isEnemyPlayer (unitStatusC.teamId, teamId)
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (allianceType == 3) {
						if (unitStatusC.teamId == Config.NEUTRAL_FRIENDLY_TEAM_ID
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (!unitStatusC.isReadyUnit(teamId)) {
						targetList.Add (unitStatusC);
					}
				}
			}
		}
		return targetList;
	}

	/// <summary>
	/// Counts the units in tower range. 
	/// </summary>
	/// <returns>The units in tower range.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public int countUnitsInTowerRange(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		int unitNum = 0;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon") && beacon.root != null) {
					beacon = cArray [i].transform.root.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (unitStatusC.isActiveUnit ()) {
							if (isAlliancePlayer (unitStatusC.getTeamId (), teamId)) {
								unitNum++;
							}
						}
					}
				}
			}
		}
		point.y = flightHeight;
		cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon") && beacon.root != null) {
					beacon = cArray [i].transform.root.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (unitStatusC.isActiveUnit ()) {
							if (isAlliancePlayer (unitStatusC.getTeamId (), teamId)) {
								unitNum++;
							}
						}
					}
				}
			}
		}
		return unitNum;
	}

	/// <summary>
	/// Counts the units in mission tower range.
	/// </summary>
	/// <returns>The units in mission tower range.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="playerId">Player identifier.</param>
	public int countUnitsInMissionTowerRange(Vector3 point, float range, string playerId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		int unitNum = 0;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon") && beacon.root != null) {
					beacon = cArray [i].transform.root.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (unitStatusC.isActiveUnit ()) {
							if (unitStatusC.getPlayerId() == playerId) {
								unitNum++;
							}
						}
					}
				}
			}
		}
		point.y = flightHeight;
		cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon") && beacon.root != null) {
					beacon = cArray [i].transform.root.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (unitStatusC.isActiveUnit ()) {
							if (unitStatusC.getPlayerId() == playerId) {
								unitNum++;
							}
						}
					}
				}
			}
		}
		return unitNum;
	}

	/// <summary>
	/// Reveals the enemies by radar system.
	/// </summary>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public void RevealEnemies(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon") && beacon.root != null) {
					beacon = cArray [i].transform.root.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (isEnemyPlayer (unitStatusC.getTeamId (), teamId)) {
							unitStatusC.Revealed (teamId);
						}
					}
				}
			}
		}
		point.y = flightHeight;
		cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon") && beacon.parent != null) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (isEnemyPlayer (unitStatusC.getTeamId (), teamId)) {
							unitStatusC.Revealed (teamId);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Detects the units no building for healing.
	/// </summary>
	/// <returns>The units no building for healing.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public List<UnitStatusControl> detectUnitsNoBuildingForHealing(Vector3 point, float range, string teamId) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl> ();
		Transform beacon;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (!unitStatusC.isBuilding) {
							if (unitStatusC.isActiveUnit ()) {
								if (unitStatusC.teamId == teamId) {
									unitList.Add (unitStatusC);
								}
							}
						}
					}
				}
			}
		}
		point.y = flightHeight;
		cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC) {
						if (!unitStatusC.isBuilding) {
							if (!unitStatusC.isDead) {
								if (unitStatusC.teamId == teamId) {
									unitList.Add (unitStatusC);
								}
							}
						}
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Devides the team.
	/// </summary>
	/// <param name="team">Team.</param>
	/// <param name="num">Number.</param>
	/// <param name="targetPoint">Target point.</param>
	/// <param name="picked">Picked.</param>
	/// <param name="rest">Rest.</param>
	public void devideTeam(List<GameObject> team, int num, Vector3 targetPoint, 
		out List<GameObject> picked, out List<GameObject> rest) {
		float temDistance = 0f;
		float distance = 0f;
		List<GameObject> tempTeam = new List<GameObject> ();
		List<GameObject> nearestTeam = new List<GameObject> ();
		tempTeam.AddRange (team);
		if (num > team.Count) {
			num = team.Count;
		}
		GameObject target;
		for (int i = 0;i < num; i++) {
			target = tempTeam [tempTeam.Count-1];
			distance = 99999;
			for (int j = tempTeam.Count - 1; j >= 0; j--) {
				temDistance = getDistanceHr (tempTeam [j].transform.position, targetPoint);
				if (temDistance < distance) {
					distance = temDistance;
					target = tempTeam [j];
				}
			}
			nearestTeam.Add (target);
			tempTeam.Remove (target);
		}
		picked = nearestTeam;
		rest = tempTeam;
	}

	/// <summary>
	/// Picks the nearest units.
	/// </summary>
	/// <returns>The nearest units.</returns>
	/// <param name="team">Team.</param>
	/// <param name="num">Number.</param>
	/// <param name="targetPoint">Target point.</param>
	public List<Transform> pickNearestUnits(List<Transform> team, int num, Vector3 targetPoint) {
		float temDistance = 0f;
		float distance = 0f;
		List<Transform> tempTeam = new List<Transform> ();
		List<Transform> nearestTeam = new List<Transform> ();
		tempTeam.AddRange (team);
		if (num > team.Count) {
			num = team.Count;
		}
		Transform target;
		for (int i = 0;i < num; i++) {
			target = tempTeam [tempTeam.Count-1];
			distance = 99999;
			for (int j = tempTeam.Count - 1; j >= 0; j--) {
				temDistance = getDistanceHr (tempTeam [j].position, targetPoint);
				if (temDistance < distance) {
					distance = temDistance;
					target = tempTeam [j];
				}
			}
			nearestTeam.Add (target);
			tempTeam.Remove (target);
		}
		return nearestTeam;
	}

	/// <summary>
	/// Picks the nearest units.
	/// </summary>
	/// <returns>The nearest units.</returns>
	/// <param name="team">Team.</param>
	/// <param name="num">Number.</param>
	/// <param name="targetPoint">Target point.</param>
	public List<GameObject> pickNearestUnits(List<GameObject> team, int num, Vector3 targetPoint) {
		float temDistance = 0f;
		float distance = 0f;
		List<GameObject> tempTeam = new List<GameObject> ();
		List<GameObject> nearestTeam = new List<GameObject> ();
		tempTeam.AddRange (team);
		if (num > team.Count) {
			num = team.Count;
		}
		GameObject target;
		for (int i = 0;i < num; i++) {
			target = tempTeam [tempTeam.Count-1];
			distance = 99999;
			for (int j = tempTeam.Count - 1; j >= 0; j--) {
				temDistance = getDistanceHr (tempTeam [j].transform.position, targetPoint);
				if (temDistance < distance) {
					distance = temDistance;
					target = tempTeam [j];
				}
			}
			nearestTeam.Add (target);
			tempTeam.Remove (target);
		}
		return nearestTeam;
	}
		
	/// <summary>
	/// Picks the nearest building for garrison.
	/// </summary>
	/// <returns>The nearest building for garrison.</returns>
	/// <param name="targetPoint">Target point.</param>
	/// <param name="range">Range.</param>
	public Firebase pickNearestBuildingForGarrison(Vector3 targetPoint, float range) {
		float temDistance = 0f;
		float distance = 99999;
		Transform beacon;
		UnitStatusControl unitStatusC;
		Firebase firebase;
		Firebase nearestFirebase = null;
		Collider[] cArray = Physics.OverlapSphere (targetPoint, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")
					&& beacon.parent != null
					&& beacon.parent.CompareTag("NFFirebase")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					firebase = unitStatusC.GetComponent<Firebase> ();
					if (unitStatusC 
						&& unitStatusC.isActiveUnit ()
						&& unitStatusC.isNeutralBuilding
						&& unitStatusC.playerId == "0"
						&& firebase) {
						temDistance = getDistanceHr (unitStatusC.transform.position, targetPoint);
						if (temDistance < distance) {
							distance = temDistance;
							nearestFirebase = firebase;
						}
					}
				}
			}
		}
		return nearestFirebase;
	}

	/// <summary>
	/// Determines whether this instance is on sea the specified point.
	/// </summary>
	/// <returns><c>true</c> if this instance is on sea the specified point; otherwise, <c>false</c>.</returns>
	/// <param name="point">Point.</param>
	public bool isOnSea(Vector3 point) {
		Vector3 landPoint = getGroundHitPoint (point);
		Vector3 seaPoint = getSeaHitPoint (point);
		if (landPoint.y <= seaPoint.y) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Gets the sea hit point.
	/// </summary>
	/// <returns>The sea hit point.</returns>
	/// <param name="point">Point.</param>
	public Vector3 getSeaHitPoint(Vector3 point) {
		Ray ray = new Ray (new Vector3(point.x, 100f, point.z), Vector3.down);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 6) ;
		return hit.point;
	}

	/// <summary>
	/// Picks the list of buildings by player identifier.
	/// </summary>
	/// <returns>The building list.</returns>
	/// <param name="playerId">Player identifier.</param>
	public List<UnitStatusControl> pickBuildingList(string playerId, int buildingType) {
		return pickBuildingList (playerId, buildingType, true, "NFBuilding");
	}

	/// <summary>
	/// Picks the building list.
	/// </summary>
	/// <returns>The building list.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="buildingType">Building type.</param>
	/// <param name="onlyCompleted">If set to <c>true</c> only completed.</param>
	/// <param name="name">Name.</param>
	public List<UnitStatusControl> pickBuildingList(string playerId, int buildingType, bool onlyCompleted, string name) {
		List<UnitStatusControl> buildingList = new List<UnitStatusControl> ();
		Transform firebase;
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag(name);
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				firebase = goArray [i].transform;
				unitStatusC = firebase.GetComponent<UnitStatusControl> ();
				if (unitStatusC != null) {
					if (unitStatusC.unitType == buildingType
						&& !unitStatusC.isDead
						&& unitStatusC.playerId == playerId) {
						if ((onlyCompleted && unitStatusC.isCompleted) || (!onlyCompleted)) {
							buildingList.Add (unitStatusC);
						}
					}
				}
			}
		}
		return buildingList;
	}
		
	/// <summary>
	/// Finds the units around point. 
	/// </summary>
	/// <returns>The units around point.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitTypeList">Unit type list.</param>
	/// <param name="allianceType">Alliance type.</param>
	/// <param name="includeAirUnits">If set to <c>true</c> include air units.</param>
	/// <param name="includeBuilding">If set to <c>true</c> include building.</param>
	public List<UnitStatusControl> findUnitsAroundPoint(
		Vector3 point, float range, 
		string teamId, string playerId, 
		List<int> unitTypeList, int allianceType,
		bool includeAirUnits, bool includeBuilding
	) {
		List<UnitStatusControl> targetList = new List<UnitStatusControl> ();
		Transform beacon;
		UnitStatusControl unitStatusC;
		float temDist = 0f;
		Collider[] cArray = Physics.OverlapSphere (point, range > 0f ? range + flightHeight : 99999f, (1 << 8) | (1 << 9));
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitTypeList != null && !unitTypeList.Contains(unitStatusC.unitType)) {
						continue;
					}
					if (!unitStatusC.isActiveUnit ()) {
						continue;
					}
					if (!includeAirUnits && (unitStatusC.isAirUnit || unitStatusC.isAirSupportUnit)) {
						continue;
					}
					if (!includeBuilding && unitStatusC.isBuilding) {
						continue;
					}
					temDist = getDistanceHr (point, beacon.position);
					if (range>0f && temDist>range) {
						continue;
					}
					if (allianceType == 1) {
						if (unitStatusC.playerId == playerId 
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (allianceType == 2) {
						if (unitStatusC.teamId == teamId 
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (allianceType == 0) {
						if (isEnemyPlayer (unitStatusC.teamId, teamId)
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (allianceType == 3) {
						if (unitStatusC.teamId == Config.NEUTRAL_FRIENDLY_TEAM_ID
							&& unitStatusC.isReadyUnit(teamId)) {
							targetList.Add (unitStatusC);
						}
					} else if (!unitStatusC.isReadyUnit(teamId)) {
						targetList.Add (unitStatusC);
					}
				}
			}
		}
		return targetList;
	}

	/// <summary>
	/// Finds the player building near point.
	/// </summary>
	/// <returns>The player building near point.</returns>
	/// <param name="point">Point.</param>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitTypeList">Unit type list.</param>
	public List<UnitStatusControl> findPlayerBuildingNearPoint(Vector3 point, string teamId, string playerId, List<int> unitTypeList) {
		return findUnitsAroundPoint (point, 0.1f, teamId, playerId, unitTypeList, 1, false, true);
	}

	/// <summary>
	/// Check the player has the specific building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitType">Unit type.</param>
	public bool hasBuilding(string playerId, int unitType) {
		GameObject[] goArray = GameObject.FindGameObjectsWithTag ("NFBuilding");
		if (goArray != null) {
			UnitStatusControl unitStatusC;
			for (int i = 0; i < goArray.Length; i++) {
				unitStatusC = goArray[i].gameObject.GetComponent<UnitStatusControl> ();
				if (unitStatusC.unitType == unitType
					&& unitStatusC.playerId == playerId
					&& unitStatusC.isCompleted
					&& !unitStatusC.isDead) {
						return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Check the player has T1 building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	public bool hasT1Building(string playerId) {
		return hasT1Building(playerId, 1) || hasT1Building(playerId, 2) || hasT1Building(playerId, 3);
	}

	/// <summary>
	/// Check the player has T1 building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="faction">Faction.</param>
	public bool hasT1Building(string playerId, int faction) {
		int buildingType = 204;
		if (faction == 1) {
			buildingType = 224;
		} else if (faction == 2) {
			buildingType = 204;
		} else if (faction == 3) {
			buildingType = 213;
		}
		return hasBuilding (playerId, buildingType);
	}

	/// <summary>
	/// Check the player has T2 building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	public bool hasT2Building(string playerId) {
		return hasT2Building(playerId, 1) || hasT2Building(playerId, 2) || hasT2Building(playerId, 3);
	}

	/// <summary>
	/// Check the player has T2 building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="faction">Faction.</param>
	public bool hasT2Building(string playerId, int faction) {
		int buildingType = 205;
		if (faction == 1) {
			buildingType = 225;
		} else if (faction == 2) {
			buildingType = 205;
		} else if (faction == 3) {
			buildingType = 215;
		}
		return hasBuilding (playerId, buildingType);
	}

	/// <summary>
	/// Check the player has T3 building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	public bool hasT3Building(string playerId) {
		return hasT3Building(playerId, 1) || hasT3Building(playerId, 2) || hasT3Building(playerId, 3);
	}

	/// <summary>
	/// Check the player has T3 building.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="faction">Faction.</param>
	public bool hasT3Building(string playerId, int faction) {
		int buildingType = 206;
		if (faction == 1) {
			buildingType = 227;
		} else if (faction == 2) {
			buildingType = 206;
		} else if (faction == 3) {
			buildingType = 217;
		}
		return hasBuilding (playerId, buildingType);
	}

	/// <summary>
	/// Check the player has radar.
	/// </summary>
	/// <returns>Has building.</returns>
	/// <param name="playerId">Player identifier.</param>
	public bool hasLegionRadar(string playerId) {
		int buildingType = 215;
		return hasBuilding (playerId, buildingType);
	}

	/// <summary>
	/// Check the player has the specific unit.
	/// </summary>
	/// <returns>Has unit.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitType">Unit type.</param>
	public bool hasUnit(string playerId, int unitType) {
		GameObject[] goArray = GameObject.FindGameObjectsWithTag ("NFUnit");
		if (goArray != null) {
			UnitStatusControl unitStatusC;
			for (int i = 0; i < goArray.Length; i++) {
				unitStatusC = goArray [i].gameObject.GetComponent<UnitStatusControl> ();
				if (unitStatusC.unitType == unitType
				    && unitStatusC.playerId == playerId
				    && !unitStatusC.isDead) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Gets all combat units.
	/// </summary>
	/// <returns>The all units.</returns>
	/// <param name="playerId">Player identifier.</param>
	public List<GameObject> getAllCombatUnits(string playerId) {
		List<GameObject> unitsList = new List<GameObject>();
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag ("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				unitStatusC = goArray [i].GetComponent<UnitStatusControl> ();
				if (unitStatusC && unitStatusC.getPlayerId () == playerId 
				    && unitStatusC.isSelectableUnit() 
				    && !isConstructionUnit(unitStatusC.unitType) 
					&& !unitStatusC.isJet
				    && unitStatusC.unitType < 100) {
					unitsList.Add (unitStatusC.gameObject);
				}
			}
		}
		return unitsList;
	}

	/// <summary>
	/// Gets all combat planes.
	/// </summary>
	/// <returns>The all units.</returns>
	/// <param name="playerId">Player identifier.</param>
	public List<GameObject> getAllCombatPlanes(string playerId) {
		List<GameObject> unitsList = new List<GameObject>();
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag ("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				unitStatusC = goArray [i].GetComponent<UnitStatusControl> ();
				if (unitStatusC && unitStatusC.getPlayerId () == playerId 
					&& unitStatusC.isSelectableUnit() 
					&& !isConstructionUnit(unitStatusC.unitType) 
					&& unitStatusC.isJet
					&& unitStatusC.unitType < 100) {
					unitsList.Add (unitStatusC.gameObject);
				}
			}
		}
		return unitsList;
	}

	/// <summary>
	/// Gets all constructors.
	/// </summary>
	/// <returns>The all constructors.</returns>
	/// <param name="playerId">Player identifier.</param>
	public List<GameObject> getAllConstructors(string playerId) {
		List<GameObject> unitsList = new List<GameObject>();
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag ("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				unitStatusC = goArray [i].GetComponent<UnitStatusControl> ();
				if (unitStatusC && unitStatusC.getPlayerId () == playerId 
					&& unitStatusC.isSelectableUnit() 
					&& isConstructionUnit(unitStatusC.unitType)
					&& unitStatusC.unitType < 100) {
					unitsList.Add (unitStatusC.gameObject);
				}
			}
		}
		return unitsList;
	}

	/// <summary>
	/// Gets the same type unit.
	/// </summary>
	/// <returns>The same type unit.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="type">Type.</param>
	public List<GameObject> getSameTypeUnit(Vector3 point, float range, string playerId, int type) {
		List<GameObject> temList = new List<GameObject>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		string temPlayerId = string.Empty;
		int temUnitType = 0;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					temPlayerId = unitStatusC.getPlayerId ();
					temUnitType = unitStatusC.unitType;
					if (temPlayerId == playerId 
						&& temUnitType == type 
						&& unitStatusC.isSelectableUnit()) {
						temList.Add (beacon.gameObject);
					}
				}
			}
		}
		point.y = flightHeight;
		cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					temPlayerId = unitStatusC.getPlayerId ();
					temUnitType = unitStatusC.unitType;
					if (temPlayerId == playerId 
						&& temUnitType == type 
						&& unitStatusC.isSelectableUnit()) {
						temList.Add (beacon.gameObject);
					}
				}
			}
		}
		return temList;
	}
	
	/// <summary>
	/// Shows the available firebases.
	/// </summary>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="isShown">If set to <c>true</c> is shown.</param>
	public void showAvailableFirebases(string playerId, bool isShown) {
		GameObject[] goArray = GameObject.FindGameObjectsWithTag ("NFFirebase");
		if (goArray != null) {
			UnitStatusControl unitStatusC;
			Firebase firebase;
			for (int i = 0; i < goArray.Length; i++) {
				unitStatusC = goArray [i].GetComponent<UnitStatusControl> ();
				if (unitStatusC) {
					if (unitStatusC.playerId == playerId || unitStatusC.playerId == "0") {
						if (!unitStatusC.isDead) {
							if (unitStatusC.isFireBase) {
								firebase = unitStatusC.transform.GetComponent<Firebase> ();
								if (firebase && !firebase.isBaseFirebase) {
									if (isShown) {
										unitStatusC.activeEnterArrow ();
									} else {
										unitStatusC.closeEnterArrrow ();
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is small construction the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is small construction the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isSmallConstruction(int type) {
		if (type == 207 
			|| type == 217
			|| type == 303) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is construction unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is construction unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isConstructionUnit(int type) {
		if (type == 1 
			|| type == 2
			|| type == 3) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is defence building the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is defence building the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isDefenceBuilding(int type) {
		if (type == 207 
			|| type == 217
			|| type == 218) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is jet unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is jet unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isJetUnit(int type) {
		if ((type >= 74 && type <= 76) 
			|| type == 70) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is fight unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is fight unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isFighterUnit(int type) {
		if(type == 76 
			|| type == 74 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is bomber unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is bomber unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isBomberUnit(int type) {
		if(type == 70 
			|| type == 75 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is ship unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is ship unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isShipUnit(int type) {
		if(type >= 80 && type <= 90) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is vehicle unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is vehicle unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isVehicleUnit(int type) {
		if(type >= 10 && type <= 60) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is APC unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is APC unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isAPCUnit(int type) {
		if(type == 33 
			|| type == 43
			|| type == 49 
			|| type == 24) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is infantry unit the specified type.
	/// </summary>
	/// <returns><c>true</c> if this instance is infantry unit the specified type; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isInfantryUnit(int type) {
		if(type >= 90 
			&& type <= 99) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Finds the units in VRS election box advanced.
	/// </summary>
	/// <returns>The units in VRS election box advanced.</returns>
	/// <param name="source">Source.</param>
	/// <param name="box">Box.</param>
	/// <param name="startPos">Start position.</param>
	/// <param name="endPos">End position.</param>
	/// <param name="playerId">Player identifier.</param>
	public List<UnitStatusControl> findUnitsInVRSelectionBoxAdvanced(
		Transform source, Transform box,
        Vector3 startPos, Vector3 endPos, 
        string playerId
	)
	{
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		Vector3 arrow;
		Vector3 temArrow;
		Vector3 temArrow2;
		Vector3 position = box.InverseTransformPoint(source.position);
		Vector3 start;
		Vector3 temStart = startPos - position;
		start = temStart.normalized;
		Vector3 end;
		Vector3 temEnd = endPos - position;
		end = temEnd.normalized;
		Vector3 temTarget;

		GameObject[] goArray = GameObject.FindGameObjectsWithTag("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				if (beacon.Find ("Beacon")) {
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (!unitStatusC.isActiveUnit () ||
					    unitStatusC.isAirSupportUnit ||
					    unitStatusC.isBuilding ||
					    unitStatusC.inGarrsion () ||
					    unitStatusC.playerId != playerId
					) {
						continue;
					}
					arrow = box.InverseTransformPoint (beacon.position);
					temTarget = arrow - position;
					temTarget = temTarget.normalized;
					//default two vector cross
					temArrow = Vector3.Cross (start, temTarget);
					temArrow2 = Vector3.Cross (end, temTarget);
					if (
						temArrow.y < 0 && temArrow2.y < 0 
						|| temArrow.y > 0 && temArrow2.y > 0 
						|| temTarget.y < start.y && temTarget.y < end.y
						|| temTarget.y > start.y && temTarget.y > end.y
					) {
						continue;
					}
					if (unitStatusC.isControlableUnit()) {
						unitList.Add (unitStatusC);
					}
				}
			}
		}
		return unitList;
	}
	/// <summary>
	/// Finds the units in VRS election box.
	/// </summary>
	/// <returns>The units in VRS election box.</returns>
	/// <param name="startPos">Start position.</param>
	/// <param name="endPos">End position.</param>
	/// <param name="playerId">Player identifier.</param>
	public List<UnitStatusControl> findUnitsInVRSelectionBox(
		Vector3 startPos, Vector3 endPos, 
		string playerId
	) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
        float buffer = 3f;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				if (beacon.Find ("Beacon")) {
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (!unitStatusC.isActiveUnit () || 
					    unitStatusC.isAirSupportUnit ||
					    unitStatusC.isBuilding ||
					    unitStatusC.inGarrsion () ||
					    unitStatusC.playerId != playerId
					) {
						continue;
					}
					//z-axis and inner x-axis
					if (
						beacon.position.x < startPos.x - buffer && beacon.position.x < endPos.x - buffer
						|| beacon.position.x > startPos.x + buffer && beacon.position.x > endPos.x + buffer
						|| beacon.position.z < startPos.z - buffer && beacon.position.z < endPos.z - buffer
						|| beacon.position.z > startPos.z + buffer && beacon.position.z > endPos.z + buffer
					) {
						continue;
					}
					unitList.Add (unitStatusC);
				}
			}
		}
		return unitList;
	}
	/// <summary>
	/// Detects the unit of type fast by player identifier.
	/// </summary>
	/// <returns>The unit of type fast by player identifier.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitTypeList">Unit type list.</param>
	public List<UnitStatusControl> detectUnitOfTypeFastByPlayerId(string playerId, List<int> unitTypeList) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				unitStatusC = beacon.GetComponent<UnitStatusControl> ();
				if (unitTypeList != null) {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
					    && unitStatusC.isOutOfFactory 
					    && unitTypeList.Contains(unitStatusC.unitType)) {
						unitList.Add (unitStatusC);
					}
				} else {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
					     && unitStatusC.isOutOfFactory) {
						unitList.Add (unitStatusC);
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Detects the building of type fast by player identifier.
	/// </summary>
	/// <returns>The building of type fast by player identifier.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitTypeList">Unit type list.</param>
	public List<UnitStatusControl> detectBuildingOfTypeFastByPlayerId(string playerId, List<int> unitTypeList) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("NFBuilding");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				unitStatusC = beacon.GetComponent<UnitStatusControl> ();
				if (unitTypeList != null) {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
					    && unitStatusC.isCompleted 
					    && unitTypeList.Contains(unitStatusC.unitType)) {
						unitList.Add (unitStatusC);
					}
				} else {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
					    && unitStatusC.isCompleted) {
						unitList.Add (unitStatusC);
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Detects the unit of type fast.
	/// </summary>
	/// <returns>The unit of type fast.</returns>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="unitType">Unit type.</param>
	public List<UnitStatusControl> detectUnitOfTypeFast(string teamId, int unitType) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				unitStatusC = beacon.GetComponent<UnitStatusControl> ();
				if (unitType != -1) {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.teamId == teamId 
					    && unitStatusC.isOutOfFactory 
					    && unitStatusC.unitType == unitType) {
						unitList.Add (unitStatusC);
					}
				} else {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.teamId == teamId 
					    && unitStatusC.isOutOfFactory) {
						unitList.Add (unitStatusC);
					}
				}
			}
		}
		return unitList;
	}
	/// <summary>
	/// Detects the unit of type fast.
	/// </summary>
	/// <returns>The unit of type fast.</returns>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="unitTypeList">Unit type list.</param>
	public List<UnitStatusControl> detectUnitOfTypeFast(string teamId, List<int> unitTypeList) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("NFUnit");
		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				unitStatusC = beacon.GetComponent<UnitStatusControl> ();
				if (unitTypeList != null) {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.teamId == teamId 
						&& unitStatusC.isOutOfFactory 
						&& unitTypeList.Contains(unitStatusC.unitType)) {
						unitList.Add (unitStatusC);
					}
				} else {
					if (unitStatusC && !unitStatusC.isDead && unitStatusC.teamId == teamId 
						&& unitStatusC.isOutOfFactory) {
						unitList.Add (unitStatusC);
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Picks the nearest searching unit.
	/// </summary>
	/// <returns>The nearest searching unit.</returns>
	/// <param name="source">Source.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="isAirUnitIncluded">If set to <c>true</c> is air unit included.</param>
	public UnitStatusControl pickNearestSearchingUnit(Transform source, float range, string teamId, bool isAirUnitIncluded) {
		List<UnitStatusControl> enemyList = findUnitsAroundPoint (source.position, range, teamId, string.Empty, null, 0, isAirUnitIncluded, false);
		if (enemyList == null || enemyList.Count == 0) {
			return null;
		}
		Transform enemy;
		float temDistance = 0f;
		float distance = 99999;
		int mark = -1;	//-1 no enemy units around
		Vector3 position = source.position;
		for (int i = 0; i < enemyList.Count; i++) {
			enemy = enemyList [i].transform;
			temDistance = getDistanceHr (position, enemy.position);
			if (temDistance < distance) {
				distance = temDistance;
				mark = i;
			}
		}
		if (mark == -1) {
			return null;
		}
		return enemyList[mark];
	}

	/// <summary>
	/// Gets the destructable Bunker.
	/// </summary>
	/// <returns>The destructable.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	public List<Transform> getDestructable(Vector3 point, float range) {
		List<Transform> destructableList = new List<Transform> ();
		Collider[] cArray = Physics.OverlapSphere(point, range, 1 << 11);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				destructableList.Add (cArray [i].transform);
			}
		}
		return destructableList;
	}

	/// <summary>
	/// Gets the small object for repair.
	/// </summary>
	/// <returns>The small object.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	public List<Transform> getSmallObject(Vector3 point, float range) {
		List<Transform> destructableList = new List<Transform> ();
		Collider[] cArray = Physics.OverlapSphere(point, range, 1 << 29);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				destructableList.Add (cArray [i].transform);
			}
		}
		return destructableList;
	}

	/// <summary>
	/// Filters the infantry.
	/// </summary>
	/// <returns>The infantry.</returns>
	/// <param name="team">Team.</param>
	public List<GameObject> filterInfantry(List<GameObject> team) {
		List<GameObject> filteredTeam = new List<GameObject>();
		for (int i = 0; i < team.Count; i++) {
			if (team [i].GetComponent<InfantryCommander> ()) {
				filteredTeam.Add (team [i]);
			}
		}
		return filteredTeam;
	}

	/// <summary>
	/// Filters the firebase.
	/// </summary>
	/// <returns>The firebase.</returns>
	/// <param name="team">Team.</param>
	public List<GameObject> filterFirebase(List<GameObject> team) {
		List<GameObject> filteredTeam = new List<GameObject>();
		Firebase firebase;
		for (int i = 0; i < team.Count; i++) {
			firebase = team [i].GetComponent<Firebase> ();
			if (firebase && !firebase.isBaseFirebase && team [i].GetComponent<UnitStatusControl>().isCompleted) {
				filteredTeam.Add (team [i]);
			}
		}
		return filteredTeam;
	}

	/// <summary>
	/// Filters the APC.
	/// </summary>
	/// <returns>The APC.</returns>
	/// <param name="team">Team.</param>
	public List<GameObject> filterAPC(List<GameObject> team) {
		List<GameObject> filteredTeam = new List<GameObject>();
		for (int i = 0; i < team.Count; i++) {
			if (team [i].GetComponent<APC> () && team [i].GetComponent<UnitStatusControl> ().isOutOfFactory) {
				filteredTeam.Add (team [i]);
			}
		}
		return filteredTeam;
	}

	/// <summary>
	/// Detects the firebase.
	/// </summary>
	/// <returns>The firebase.</returns>
	/// <param name="team">Team.</param>
	/// <param name="range">Range.</param>
	/// <param name="exceptBaseDefence">If set to <c>true</c> except base defence.</param>
	public List<GameObject> detectFirebase(List<GameObject> team, float range, bool exceptBaseDefence) {
		if (team == null || team.Count == 0) {
			return null;
		}
		List<GameObject> firebaseList = new List<GameObject> ();
		GameObject beacon, infantry;
		string playerId = string.Empty;
		UnitStatusControl unitStatusC;
		Firebase firebase;
		int infantryType = 0;
		string infantryPlayerId = string.Empty;
		for (int i = 0; i < team.Count; i++) {
			infantry = team [i];
			if (infantry.GetComponent<Infantry> ()) {
				infantryPlayerId = infantry.GetComponent<UnitStatusControl> ().playerId;
				Collider[] cArray = Physics.OverlapSphere (infantry.transform.position, range, 1 << 8);
				if (cArray != null) {
					for (int j = 0; j < cArray.Length; j++) {
						beacon = cArray [j].gameObject;
						if (beacon.CompareTag ("Beacon")) {
							beacon = cArray [j].transform.parent.gameObject;
							unitStatusC = beacon.GetComponent<UnitStatusControl> ();
							playerId = unitStatusC.getPlayerId ();
							if (playerId == infantryPlayerId 
								&& unitStatusC.isFireBase 
								&& unitStatusC.isCompleted
							) {
								if (exceptBaseDefence) {
									firebase = unitStatusC.GetComponent<Firebase> ();
									if (firebase && firebase.isBaseFirebase) {
										continue;
									}
								}
								if (!firebaseList.Contains (beacon)) {
									firebaseList.Add (beacon);
								}
							} else if (playerId == "0" 
								&& unitStatusC.isFireBase
							) {
								//increase neutral for capturing
								if (!firebaseList.Contains (beacon)) {
									firebaseList.Add (beacon);
								}
							}
						}
					}
				}
			}
		}
		return firebaseList;
	}

	/// <summary>
	/// Detects the APC.
	/// </summary>
	/// <returns>The APC.</returns>
	/// <param name="team">Team.</param>
	/// <param name="range">Range.</param>
	public List<GameObject> detectAPC(List<GameObject> team, float range) {
		if (team == null || team.Count == 0) {
			return null;
		}
		List<GameObject> APCList = new List<GameObject> ();
		GameObject beacon, infantry;
		string playerId = string.Empty;
		UnitStatusControl unitStatusC;
		int infantryType = 0;
		string infantryPlayerId = string.Empty;
		for (int i = 0; i < team.Count; i++) {
			infantry = team [i];
			if (infantry.GetComponent<Infantry> ()) {
				infantryPlayerId = infantry.GetComponent<UnitStatusControl> ().playerId;
				Collider[] cArray = Physics.OverlapSphere (infantry.transform.position, range, 1 << 8);
				if (cArray != null) {
					for (int j = 0; j < cArray.Length; j++) {
						beacon = cArray [j].gameObject;
						if (beacon.CompareTag ("Beacon")) {
							beacon = cArray [j].transform.root.gameObject;
							unitStatusC = beacon.GetComponent<UnitStatusControl> ();
							playerId = unitStatusC.getPlayerId ();
							if (playerId == infantryPlayerId && unitStatusC.isAPC
								&& unitStatusC.isOutOfFactory) { //must be an APC
								if (!APCList.Contains (beacon)) {
									APCList.Add (beacon);
								}
							}
						}
					}
				}
			}
		}
		return APCList;
	}

	/// <summary>
	/// Detects the infantry.
	/// </summary>
	/// <returns>The infantry.</returns>
	/// <param name="team">Team.</param>
	/// <param name="range">Range.</param>
	/// <param name="type">Type.</param>
	public List<GameObject> detectInfantry(List<GameObject> team, float range, int type) {
		if (team == null || team.Count == 0) {
			return null;
		}
		List<GameObject> infantryList = new List<GameObject> ();
		GameObject beacon, fireBase;
		string playerId = string.Empty;
		UnitStatusControl unitStatusC;
		int fireBaseType = 0;
		string fireBasePlayerId = string.Empty;
		for (int i = 0; i < team.Count; i++) {
			fireBase = team [i];
			if (type == 1) {//search unloaded infantry
				if (fireBase.GetComponent<Firebase> ()) {
					fireBasePlayerId = fireBase.GetComponent<UnitStatusControl> ().playerId;
					Collider[] cArray = Physics.OverlapSphere (fireBase.transform.position, range, 1 << 8);
					if (cArray != null) {
						for (int j = 0; j < cArray.Length; j++) {
							beacon = cArray [j].gameObject;
							if (beacon.CompareTag ("Beacon")) {
								beacon = cArray [j].transform.root.gameObject;
								unitStatusC = beacon.GetComponent<UnitStatusControl> ();
								playerId = unitStatusC.getPlayerId ();
								if (playerId == fireBasePlayerId && unitStatusC.isInfantry
									&& unitStatusC.canBeSelected) {
									if (!infantryList.Contains (beacon.gameObject)) {
										infantryList.Add (beacon.gameObject);
									}
								}
							}
						}
					}
				}
			} else if (type == 2) {
				//search undeploy APC
				if (fireBase.GetComponent<APC> ()) {
					fireBasePlayerId = fireBase.GetComponent<UnitStatusControl> ().playerId;
					Collider[] cArray = Physics.OverlapSphere (fireBase.transform.position, range, 1 << 8);
					if (cArray != null) {
						for (int j = 0; j < cArray.Length; j++) {
							beacon = cArray [j].gameObject;
							if (beacon.CompareTag ("Beacon")) {
								beacon = cArray [j].transform.root.gameObject;
								unitStatusC = beacon.GetComponent<UnitStatusControl> ();
								playerId = unitStatusC.getPlayerId ();
								if (playerId == fireBasePlayerId && unitStatusC.isInfantry
									&& unitStatusC.canBeSelected) {
									if (!infantryList.Contains (beacon.gameObject)) {
										infantryList.Add (beacon.gameObject);
									}
								}
							}
						}
					}
				}
			}
		}
		return infantryList;
	}

	/// <summary>
	/// Gets the units of type by player identifier.
	/// </summary>
	/// <returns>The units of type by player identifier.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitType">Unit type.</param>
	public List<UnitStatusControl> getUnitsOfTypeByPlayerId(string playerId, int unitType) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		UnitStatusControl unitStatusC;
		GameObject[] goArray;
		if (unitType > 200) {
			if (unitType > 300) {
				goArray = GameObject.FindGameObjectsWithTag("NFFirebase");
			} else {
				goArray = GameObject.FindGameObjectsWithTag("NFBuilding");
			}
		} else {
			goArray = GameObject.FindGameObjectsWithTag("NFUnit");
		}

		if (goArray != null) {
			for (int i = 0; i < goArray.Length; i++) {
				beacon = goArray [i].transform;
				unitStatusC = beacon.GetComponent<UnitStatusControl> ();
				if (unitType != -1) {
					if (unitStatusC.isBuilding) {
						if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
							&& unitStatusC.isCompleted
							&& unitStatusC.unitType == unitType) {
							unitList.Add (unitStatusC);
						}
					} else {
						if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
							&& unitStatusC.isOutOfFactory 
							&& unitStatusC.unitType == unitType) {
							unitList.Add (unitStatusC);
						}
					}
				} else {
					if (unitStatusC.isBuilding) {
						if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
							&& unitStatusC.isCompleted) {
							unitList.Add (unitStatusC);
						}
					} else {
						if (unitStatusC && !unitStatusC.isDead && unitStatusC.playerId == playerId 
							&& unitStatusC.isOutOfFactory) {
							unitList.Add (unitStatusC);
						}
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Gets the units in area.
	/// </summary>
	/// <returns>The units in area.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="playerIdList">Player identifier list.</param>
	/// <param name="includeBuilding">If set to <c>true</c> include building.</param>
	public List<UnitStatusControl> getUnitsInArea(Vector3 point, float range, List<string> playerIdList, bool includeBuilding) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		string temPlayerId = string.Empty;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, (1 << 8) | (1 << 9));
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && playerIdList.Contains(unitStatusC.playerId)) {
						if (!includeBuilding && unitStatusC.isBuilding) {
							continue;
						}
						if (!unitList.Contains (unitStatusC)) {
							unitList.Add (unitStatusC);
						}
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Gets the enemy units in area. 
	/// </summary>
	/// <returns>The enemy units in area.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="includeBuilding">If set to <c>true</c> include building.</param>
	public List<UnitStatusControl> getEnemyUnitsInArea(Vector3 point, float range, string playerId, bool includeBuilding) {
		return getUnitsInArea (point, range, getEnemyPlayerId (playerId), includeBuilding);
	}

	/// <summary>
	/// Gets the alliance units in area.
	/// </summary>
	/// <returns>The alliance units in area.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="includeBuilding">If set to <c>true</c> include building.</param>
	public List<UnitStatusControl> getAllianceUnitsInArea(Vector3 point, float range, string playerId, bool includeBuilding) {
		return getUnitsInArea (point, range, getAlliancePlayerId (playerId), includeBuilding);
	}
	/// <summary>
	/// Gets the units in area from player identifier.
	/// </summary>
	/// <returns>The units in area from player identifier.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="includeBuilding">If set to <c>true</c> include building.</param>
	public List<UnitStatusControl> getUnitsInAreaFromPlayerId(Vector3 point, float range, string playerId, bool includeBuilding) {
		List<UnitStatusControl> unitList = new List<UnitStatusControl>();
		Transform beacon;
		string temPlayerId = string.Empty;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, (1 << 8) | (1 << 9));
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC != null && unitStatusC.isActiveUnit() && unitStatusC.playerId == playerId) {
						if (!includeBuilding && unitStatusC.isBuilding) {
							continue;
						}
						unitList.Add (unitStatusC);
					}
				}
			}
		}
		return unitList;
	}

	/// <summary>
	/// Counts the threat in area.
	/// </summary>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamIdList">Team identifier list.</param>
	/// <param name="landThreats">Land threats.</param>
	/// <param name="airThreats">Air threats.</param>
	/// <param name="antiAirThreats">Anti air threats.</param>
	public void countThreatInArea(Vector3 point, float range, 
		List<string> teamIdList, out int landThreats, out int airThreats, out int antiAirThreats) {
		landThreats = 0;
		airThreats = 0;
		antiAirThreats = 0;
		Transform beacon;
		string temPlayerId = string.Empty;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && teamIdList.Contains(unitStatusC.teamId)) {
						landThreats += unitStatusC.landThreat;
						airThreats += unitStatusC.airThreat;
						antiAirThreats += unitStatusC.antiAirThreat;
					}
				}
			}
		}
		point.y = flightHeight;
		cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && teamIdList.Contains(unitStatusC.teamId)) {
						landThreats += unitStatusC.landThreat;
						airThreats += unitStatusC.airThreat;
						antiAirThreats += unitStatusC.antiAirThreat;
					}
				}
			}
		}
	}
	/************
	 * AI methods
	 ************/
	/// <summary>
	/// Detects the ground units for AI.
	/// </summary>
	/// <returns>The ground units for AI.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public List<UnitStatusControl> detectGroundUnitsForAI(Vector3 point, float range, string teamId) {
		List<UnitStatusControl> teamList = new List<UnitStatusControl> ();
		Transform beacon;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && unitStatusC.teamId == teamId) {
						teamList.Add (unitStatusC);
					}
				}
			}
		}
		return teamList;
	}

	/// <summary>
	/// Detects the air units for AI.
	/// </summary>
	/// <returns>The air units for AI.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public List<UnitStatusControl> detectAirUnitsForAI(Vector3 point, float range, string teamId) {
		List<UnitStatusControl> teamList = new List<UnitStatusControl> ();
		point.y = flightHeight;
		Transform beacon;
		UnitStatusControl unitStatusC;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform;
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && unitStatusC.teamId == teamId) {
						teamList.Add (unitStatusC);
					}
				}
			}
		}
		return teamList;
	}

	/// <summary>
	/// Detects the units for AI.
	/// </summary>
	/// <returns>The units for AI.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public List<UnitStatusControl> detectUnitsForAI(Vector3 point, float range, string teamId) {
		List<UnitStatusControl> teamList = new List<UnitStatusControl> ();
		teamList.AddRange (detectGroundUnitsForAI (point, range, teamId));
		teamList.AddRange(detectAirUnitsForAI(point, range, teamId));
		return teamList;
	}

	/// <summary>
	/// Chooses the bomb target for AI.
	/// </summary>
	/// <returns>The bomb target for AI.</returns>
	/// <param name="targets">Targets.</param>
	/// <param name="range">Range.</param>
	public UnitStatusControl chooseBombTargetForAI(List<UnitStatusControl> targets, float range) {
		if (targets == null || targets.Count == 0) {
			return null;
		}
		int threat = 0;
		int temThreat = 0;
		int mark = 0;
		string teamId = targets [0].teamId;
		for (int i = 0; i < targets.Count; i++) {
			temThreat = countLandThreats (targets [i].transform.position, range, teamId);
			if (temThreat > threat) {
				mark = i;
				threat = temThreat;
			}
		}
		return targets [mark];
	}

	/// <summary>
	/// Chooses the air force target for AI.
	/// </summary>
	/// <returns>The air force target for AI.</returns>
	/// <param name="targets">Targets.</param>
	/// <param name="range">Range.</param>
	public UnitStatusControl chooseAirForceTargetForAI(List<UnitStatusControl> targets, float range) {
		if (targets == null || targets.Count == 0) {
			return null;
		}
		int threat = 0;
		int temThreat = 0;
		int mark = 0;
		string teamId = targets [0].teamId;
		for (int i = 0; i < targets.Count; i++) {
			temThreat = countAirThreats (getGroundHitPoint(targets [i].transform.position), range, teamId);
			if (temThreat > threat) {
				mark = i;
				threat = temThreat;
			}
		}
		return targets [mark];
	}

	/// <summary>
	/// Count units of player AI.
	/// </summary>
	/// <returns>The of player.</returns>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="unitTyoe">Unit tyoe.</param>
	public int countUnitForPlayer(string playerId, int unitTyoe) {
		UnitStatusControl unitStatusC;
		int number = 0;
		GameObject[] GameObjectArray = GameObject.FindGameObjectsWithTag("NFUnit");
		if (GameObjectArray != null) {
			for (int i = 0; i < GameObjectArray.Length; i++) {
				if (GameObjectArray [i]) {
					unitStatusC = GameObjectArray [i].GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.playerId == playerId
					    && unitStatusC.unitType == unitTyoe) {
						number++;
					}
				}
			}
		}
		GameObjectArray = GameObject.FindGameObjectsWithTag("NFBuilding");
		if (GameObjectArray != null) {
			for (int i = 0; i < GameObjectArray.Length; i++) {
				if (GameObjectArray [i]) {
					unitStatusC = GameObjectArray [i].GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.playerId == playerId
					    && unitStatusC.unitType == unitTyoe) {
						number++;
					}
				}
			}
		}
		return number;
	}

	/// <summary>
	/// Counts the land threats.
	/// </summary>
	/// <returns>The land threats.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public int countLandThreats(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		int threat = 0;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && unitStatusC.teamId == teamId) {
						threat += unitStatusC.landThreat;
					}
				}
			}
		}
		return threat;
	}

	/// <summary>
	/// Counts the air threats.
	/// </summary>
	/// <returns>The air threats.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public int countAirThreats(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		int threat = 0;
		point.y = flightHeight;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 9);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && unitStatusC.teamId == teamId) {
						threat += unitStatusC.airThreat;
					}
				}
			}
		}
		return threat;
	}

	/// <summary>
	/// Counts the sea threats.
	/// </summary>
	/// <returns>The sea threats.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	public int countSeaThreats(Vector3 point, float range, string teamId) {
		Transform beacon;
		UnitStatusControl unitStatusC;
		int threat = 0;
		Collider[] cArray = Physics.OverlapSphere (point, range, 1 << 18);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("NavalCore")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isActiveUnit() && unitStatusC.teamId == teamId) {
						threat += unitStatusC.landThreat;
					}
				}
			}
		}
		return threat;
	}

	/// <summary>
	/// Chooses the bomb target.
	/// </summary>
	/// <returns>The bomb target.</returns>
	/// <param name="targets">Targets.</param>
	/// <param name="range">Range.</param>
	public UnitStatusControl chooseBombTarget(List<UnitStatusControl> targets, float range) {
		if (targets == null || targets.Count == 0) {
			return null;
		}
		int threat = 0;
		int temThreat = 0;
		int mark = 0;
		string teamId = targets [0].teamId;
		for (int i = 0; i < targets.Count; i++) {
			temThreat = countLandThreats (targets [i].transform.position, range, teamId);
			if (temThreat > threat) {
				mark = i;
				threat = temThreat;
			}
		}
		return targets [mark];
	}

	/// <summary>
	/// Chooses the repair target.
	/// </summary>
	/// <returns>The repair target.</returns>
	/// <param name="targets">Targets.</param>
	/// <param name="range">Range.</param>
	public UnitStatusControl chooseRepairTarget(List<UnitStatusControl> targets, float range) {
		if (targets == null || targets.Count == 0) {
			return null;
		}
		int mark = 0;
		for (int i = 0; i < targets.Count; i++) {
			if (targets [i] && targets [i].getHPRate () < 0.8f) {
				return targets [i];
			}
		}
		return targets [mark];
	}

	/// <summary>
	/// Chooses the air force target.
	/// </summary>
	/// <returns>The air force target.</returns>
	/// <param name="targets">Targets.</param>
	/// <param name="range">Range.</param>
	public UnitStatusControl chooseAirForceTarget(List<UnitStatusControl> targets, float range) {
		if (targets == null || targets.Count == 0) {
			return null;
		}
		int threat = 0;
		int temThreat = 0;
		int mark = 0;
		string teamId = targets [0].teamId;
		for (int i = 0; i < targets.Count; i++) {
			temThreat = countAirThreats (getGroundHitPoint(targets [i].transform.position), range, teamId);
			if (temThreat > threat) {
				mark = i;
				threat = temThreat;
			}
		}
		return targets [mark];
	}
	/// <summary>
	/// Detects the firebase.
	/// </summary>
	/// <returns>The firebase.</returns>
	/// <param name="point">Point.</param>
	/// <param name="range">Range.</param>
	/// <param name="teamId">Team identifier.</param>
	/// <param name="exceptBaseDefence">If set to <c>true</c> except base defence.</param>
	public List<UnitStatusControl> detectFirebase(Vector3 point, float range, string teamId, bool exceptBaseDefence) {
		List<UnitStatusControl> teamList = new List<UnitStatusControl> ();
		Transform beacon;
		UnitStatusControl unitStatusC;
		Firebase firebase;
		Collider[] cArray = Physics.OverlapSphere(point, range, 1 << 8);
		if (cArray != null) {
			for(int i = 0; i < cArray.Length; i++) {
				beacon = cArray[i].transform;
				if (beacon.CompareTag ("Beacon")) {
					beacon = cArray [i].transform.parent.transform; 
					unitStatusC = beacon.GetComponent<UnitStatusControl> ();
					if (unitStatusC && unitStatusC.isFireBase && !unitStatusC.isDead && unitStatusC.teamId == teamId) {
						if (exceptBaseDefence) {
							firebase = beacon.GetComponent<Firebase> ();
							if (firebase && firebase.isBaseFirebase) {
								continue;
							}
						}
						teamList.Add (unitStatusC);
					}
				}
			}
		}
		return teamList;
	}

	/// <summary>
	/// Counts the threats.
	/// </summary>
	/// <param name="unitList">Unit list.</param>
	/// <param name="landThreatsOut">Land threats out.</param>
	/// <param name="airThreatsOut">Air threats out.</param>
	/// <param name="antiAirThreatsOut">Anti air threats out.</param>
	public void countThreats(List<UnitStatusControl> unitList, 
		out int landThreatsOut, out int airThreatsOut, out int antiAirThreatsOut) {
		UnitStatusControl unitStatusC;
		int landThreats = 0;
		int airThreats = 0;
		int antiAirThreats = 0;
		if (unitList != null) {
			for (int i = 0; i < unitList.Count; i++) {
				unitStatusC = unitList [i];
				if (unitStatusC) {
					landThreats += unitStatusC.landThreat;
					airThreats += unitStatusC.airThreat;
					antiAirThreats += unitStatusC.antiAirThreat;
				}
			}
		}
		landThreatsOut = landThreats;
		airThreatsOut = airThreats;
		antiAirThreatsOut = antiAirThreats;
	}
	/************
	 * AI methods END
	 ************/
	/*********
	 * EDITOR
	 *********/
	/// <summary>
	/// Create the unit from prefab.
	/// </summary>
	/// <returns>The unit from prefab.</returns>
	/// <param name="input">Input.</param>
	/// <param name="point">Point.</param>
	/// <param name="playerId">Player identifier.</param>
	public UnitStatusControl createUnitFromPrefab(Transform input, 
		Vector3 point, string playerId) {
		Transform outputTransform = Instantiate (input, point, Quaternion.identity);
		if (!outputTransform) {
			return null;
		}
		UnitStatusControl outputUnit = outputTransform.GetComponent<UnitStatusControl> ();
		outputUnit.changePlayerId (playerId);
		outputUnit.activeUnit ();
		return outputUnit;
	}

	/// <summary>
	/// Gets the radar system.
	/// </summary>
	/// <returns>The radar system.</returns>
	public RadarSystem getRadarSystem() {
		GameObject camGo = GameObject.Find ("miniMapCamera");
		if (camGo) {
			return camGo.GetComponent<RadarSystem> ();
		}
		return null;
	}

	public void setRadarSystem(bool input) {
		RadarSystem radar = getRadarSystem ();
		if (radar) {
			radar.enabled = input;
		}
	}
}
