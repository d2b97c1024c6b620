/*
 * Seats up to maxGarrisonNum infantry in a vehicle. OnTriggerStay admits touching infantry of the
 * same player that are headed for this vehicle as their firebase, once the vehicle is out of the
 * factory, and garrison then takes one point from emptyGarrisonPoints for each. getOut hands every
 * point back and releases everyone, and both paths refresh the slot count on the child SelectedUI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class APC : MonoBehaviour {

	public int maxGarrisonNum = 4;
	public bool hideInfantry = true;
	public List<Infantry> garrisonInfantry = new List<Infantry>();
	public List<Transform> garrisonPoints = new List<Transform>();
	public List<GameObject> emptyGarrisonPoints = new List<GameObject>();
	private UnitStatusControl unitStatus;
	private float healTimer;
	private bool firstAid;
	private SelectedUI ui;
	public float outRange = 4.0f;
	private ToolManager tm;

	private UnitStatusControl tempUnit;

	void Awake () {
		ui = GetComponentInChildren<SelectedUI> ();
		unitStatus = GetComponent<UnitStatusControl> ();
		for (int i = 0; i < maxGarrisonNum; i++) {
			// garrisonPoints needs at least maxGarrisonNum entries, or this indexing throws.
			emptyGarrisonPoints.Add (garrisonPoints [i].gameObject);
		}
		firstAid = true;
		tm = GameTool.getToolManager();
	}

	public void refreshAPCSlot(int num){
		ui.setCurrentSlotNum (num);
	}

	public void garrison(Infantry infantry){
		if (garrisonInfantry.Count < maxGarrisonNum) {
			// Skips infantry already inside or bound to another firebase, so a unit touching the
			// trigger over many frames is seated only once.
			if (!garrisonInfantry.Contains (infantry) && infantry.currentFirebase == transform ) {
				garrisonInfantry.Add (infantry);
				refreshAPCSlot (garrisonInfantry.Count);
				List<GameObject> x; 
				// x receives the chosen point, and the second output replaces emptyGarrisonPoints
				// with the points left over.
				tm.devideTeam (emptyGarrisonPoints, 1, infantry.transform.position, out x, out emptyGarrisonPoints);
				infantry.getIntoAPC (x [0].transform, hideInfantry);
			}
		}

	}

	public void hideInfantries(){
		if (garrisonInfantry != null && garrisonInfantry.Count > 0) {
			for (int i = garrisonInfantry.Count - 1; i >= 0; i--) {
				if (garrisonInfantry [i].getUnit ()) {
					garrisonInfantry [i].getUnit ().hide ();
				}
			}
		}
	}

	void OnTriggerStay(Collider other){
		if (other.CompareTag ("NFUnit")) {
			Infantry temp = other.transform.root.GetComponent<Infantry>();
			if (temp && !temp.inGarrison && temp.isGoingToGarrison && temp.currentFirebase == transform  && unitStatus.isOutOfFactory && unitStatus.playerId == temp.getPlayerId()) {
				garrison (temp);
			}
		}
	}

	public void getOut(){
		
		// Walks backwards so removing the current entry does not shift the entries still to visit.
		for (int i = garrisonInfantry.Count - 1; i >= 0;i--){
			emptyGarrisonPoints.Add (garrisonInfantry [i].currentGarrisonPoint.gameObject);
			garrisonInfantry [i].getOutOfAPC ();
			garrisonInfantry.Remove (garrisonInfantry [i]);
			GetComponent<VehicleDriver>().setMaxSpeedRate (0.2f, 0.5f);
		}

		refreshAPCSlot (garrisonInfantry.Count);

	}

	public int getEmptySit(){
		// Free seats, for example 4 seats with 3 infantry inside gives 1.
		return maxGarrisonNum - garrisonInfantry.Count;
	}

	void healInfantry(){
		if (garrisonInfantry == null || garrisonInfantry.Count == 0) {
			return;
		}
		for (int i = 0; i < garrisonInfantry.Count; i++) {
			if (garrisonInfantry [i]) {
				tempUnit = garrisonInfantry [i].GetComponent<UnitStatusControl> ();
				if (tempUnit) {
					tempUnit.recoverHP (2.0f);
				}
			}
		}
	}
}
