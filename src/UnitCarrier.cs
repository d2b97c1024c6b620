/*
 * Carries units to a drop point under a Propeller-driven helicopter. loadCargo hangs a vehicle
 * from the crane hand or hides an infantry unit, and sets both the drop point and a distant exit
 * point. Propeller lands at the drop point and calls unloadCargo, then calls backToPosition after
 * climbing. The carrier removes itself near the exit point or after 60 seconds, whichever comes
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCarrier : MonoBehaviour
{

	public Transform cranehand;

	public Vector3 targetPos;
	public bool isBack = false;

	public Transform[] outPos;
	public Firebase firebase;

	/// <summary>
	/// Spawn position recorded in Awake; the exit point is projected from it.
	/// </summary>
	private Vector3 initialPos;
	private Vector3 backPos;

	private HelicopterCommander commander;
	private Propeller propeller;

	private int currentCargoId = -1;

	private UnitStatusControl targetUnit;

	private int connectType;

	private float distance;

	private Quaternion rotation = Quaternion.identity;

	/// <summary>
	/// Lifetime in seconds; at zero the carrier destroys itself whatever it is doing.
	/// </summary>
	private float timer = 60f;

	public GameObject ropes;

	private List<UnitStatusControl> targets = new List<UnitStatusControl> ();

	void Awake ()
	{

		commander = GetComponent<HelicopterCommander> ();
		propeller = GetComponent<Propeller> ();

		initialPos = transform.position;

		activeCraneHand (false);
	}

	void FixedUpdate ()
	{

		// isBack is set on arrival, before landing; once the carrier is within 30 units of backPos
		// it is removed a second later.
		if (isBack) {
			distance = Vector3.Distance (transform.position, backPos);

			if (distance < 30f) {
				Destroy (gameObject, 1f);
			}
		}

		if (timer > 0f) {
			timer -= Time.fixedDeltaTime;
		} else {
			Destroy (gameObject, 1f);
		}

		// Zeroing the quaternion's x and z leaves only yaw on the crane hand, so the hanging load
		// stays upright.
		rotation = cranehand.rotation;
		rotation.x = 0f;
		rotation.z = 0f;

		cranehand.rotation = rotation;
			
	}

	public void loadCargo(UnitStatusControl input, Vector3 inputPosition){
		if (input) {
			targetUnit = input;

			targetUnit.transform.position = cranehand.position;
			targetUnit.transform.parent = cranehand;
			targetUnit.transform.rotation = transform.rotation;

			// The drop point is the helicopter position that puts the crane hand over
			// inputPosition: with the hand 5 below the root, a drop at (10,0,5) gives (10,5,5).
			targetPos = inputPosition - (cranehand.position - transform.position);
			// The exit point lies 100 times the spawn-to-drop offset beyond the spawn, on the far
			// side: spawn (0,0,0) and drop (10,0,5) give (-1000,0,-500).
			backPos = initialPos + 100f * (initialPos - targetPos);

			VehicleDriver driver = targetUnit.GetComponent<VehicleDriver> ();
			// Vehicles are frozen and carried visibly on the ropes, with their navigation token
			// parked at the drop point; infantry is hidden instead.
			if (driver) {
				driver.enabled = false;
				Rigidbody rigid = targetUnit.GetComponent<Rigidbody> ();
				rigid.isKinematic = true;
				rigid.useGravity = false;
				driver.token.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
				driver.token.position = inputPosition;
				activeCraneHand (true);
			} else {
				Infantry inf = targetUnit.GetComponent<Infantry> ();
				inf.gameObject.SetActive (false);
			}
			// Carried units can't be selected until unloaded, and each load is added to targets,
			// so one trip can carry several.
			targetUnit.canBeSelected = false;
			targets.Add (targetUnit);
		}
	}

	public void unloadCargo(){
		if (targets!=null && targets.Count > 0) {
			for (int i = 0; i < targets.Count; i++) {
				targetUnit = targets[i];

				// Vehicles are released where they hang and their token follows them; infantry
				// reappears at the outPos of the same index, keeping its own height, and joins the
				// firebase garrison if one is set.
				targetUnit.transform.parent = null;

				VehicleDriver driver = targetUnit.GetComponent<VehicleDriver> ();
				if (driver) {
					driver.enabled = true;
					Rigidbody rigid = targetUnit.GetComponent<Rigidbody> ();
					rigid.isKinematic = false;
					rigid.useGravity = true;
					driver.token.position = targetUnit.transform.position;
					driver.token.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = true;
					targetUnit.canBeSelected = true;
					targetUnit.activeUnit ();
				} else {
					Infantry inf = targetUnit.GetComponent<Infantry> ();
					inf.gameObject.SetActive (true);
					if (outPos.Length > i) {
						Vector3 pos = outPos [i].position;
						pos.y = inf.transform.position.y;
						inf.transform.position = pos;
					}
					targetUnit.canBeSelected = true;
					targetUnit.activeUnit ();
					if (firebase) {
						inf.currentFirebase = firebase.transform;
						firebase.garrison (inf);
					}
				}
			}
		}

		activeCraneHand (false);
		GetComponent<UnitStatusControl> ().changeCamoflage ();
	}

	public void setBackPoint(Vector3 input){
		// Overrides the exit point computed by loadCargo.
		backPos = input;
	}

	public void moveToTargetPosition(Vector3 targetPositon){
		commander.MoveToPosition (targetPositon);
	}

	public void backToPosition(){
		commander.MoveToPosition (backPos);
	}

	private void activeCraneHand(bool input){
		if (ropes) {
			ropes.SetActive (input);
			if (input) {
				// Each rope runs from its own origin to the helicopter's root, both given in the
				// rope's local space.
				LineRenderer[] tempLines = ropes.GetComponentsInChildren<LineRenderer> ();
				if (tempLines != null && tempLines.Length > 0) {
					for (int i = 0; i < tempLines.Length; i++) {
						tempLines [i].SetPosition (0, Vector3.zero);
						tempLines [i].SetPosition (1, tempLines [i].transform.InverseTransformPoint(transform.position));
					}
				}
			}
		}
	}

}
