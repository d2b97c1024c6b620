/*
 * Flies a helicopter or VTOL unit on every physics step. It spins the rotors and runs scripted
 * vertical moves: the factory lift-off, take-off and landing. It then steers toward the
 * commander's attack target, or toward the point given by setTarget, using forward force and yaw
 * torque, and tilts the body model to match. Finally it pins altitude to a gentle sine bob around
 * the flight height. The destroy state set by setDestroy overrides everything else, and a Carrier
 * or UnitCarrier on the same object is driven from here: arriving at its drop point starts a
 * landing, the landing unloads it and starts a take-off, and a finished take-off sends it back.
 */
using UnityEngine;

public class Propeller : MonoBehaviour {

	/// <summary>
	/// Forward thrust in local space, applied on each steering step; setMaxForwardSpeed scales it
	/// in place.
	/// </summary>
	public Vector3 forwardForceMax = new Vector3(0, 0, 100);
	public float turnSpeed = 0.1f;

	/// <summary>
	/// Largest pitch in degrees; the pitch factor, running 0..1, maps linearly onto +max..-max.
	/// </summary>
	public float maxHeadingAngle = 45;

	private bool arrival = true;
	private bool targetAimed = true;
	/// <summary>
	/// Half-width in degrees of the cone in which a target counts as aimed: at 5, any angle from -5
	/// to 5 sets targetAimed.
	/// </summary>
	private float angleCheck = 5;
	
	private float raiseDistance = 1f;
	/// <summary>
	/// Base cruise altitude; Start adds the map centre's height when an InitializeMap is present.
	/// </summary>
	private float flightHeight = Config.HELI_FLIGHT;
	private float takeOffTime = 4.5f;

	private Vector3 tempPos = Vector3.zero;

	public float rotorSpeed = 33;
	public Transform main_Rotor_Transform;
	public Transform main_Rotor_Transform2;
	public Transform tail_Rotor_Transform;

	public bool isVtol;

	public Transform body;

	/// <summary>
	/// Roll factor runs 0..1 with 0.5 meaning level; Lerp(max, -max, factor) turns 0.6 into -9
	/// degrees at a 45 degree limit, and headingFactor works the same way for pitch.
	/// </summary>
	private float rollingFactor = .5f;
	/// <summary>
	/// Horizontal distance at which a move counts as arrived; Start lowers it to 10 for a Carrier.
	/// </summary>
	private float arriveDistance = Config.MIN_DISTANCE_FROM_HELI_TERMINAL;
	private float headingFactor = .5f;
	private Vector3 force = Vector3.zero;

	private float rollingSpeed = 1f;
	private float balanceSpeed = 0.5f;
	private float maxRollingAngle = 45f;
	private float headingSpeed = 1f;
	private float headingBalanceSpeed = 0.5f;

	public Transform vtolAxis;

	public bool isDoorGun;
	public RocketTurretHeli doorGun;

	private bool isOutOfFactory = false;
	private float angle;
	private float distance;
	private Vector3 targetPos;
	/// <summary>
	/// Reset from forwardForceMax on every step, then scaled down near the goal.
	/// </summary>
	private Vector3 forwardForce = new Vector3 (0f, 0f, 100f);

	private HelicopterDriver driver;
	private HelicopterCommander commander;
	private Transform beacon;
	/// <summary>
	/// Phase in radians for the hover bob, advanced by 0.02 per step.
	/// </summary>
	private float frameCount;
	private float tempDistance;

	private bool isTakeOff = false;
	private bool isLanding = false;
	private Vector3 startPos;
	private Vector3 endPos;
	private float takeOffTimer;
	private Rigidbody rigid;

	private Carrier carrier;
	private UnitCarrier unitCarrier;

	private bool reverse;
	private Vector3 direct;
	private Vector3 forward2;
	private float angle2;
	private Quaternion rotation;
	private Vector3 temp;
	private Vector3 direction;

	private bool isShortDistanceAndLargeAngle;
	private UnitStatusControl unit;
	private bool isInAttackRange = false;

	private bool isInDestroy = false;
	private Vector3 destroySpeed;
	private float destroyTimer;
	/// <summary>
	/// Seconds of scripted spin and push after setDestroy before helicopterExplode is called.
	/// </summary>
	private float destroyTime = 5f;
	public GameObject heliCollider;

	void Start(){

		driver = GetComponent<HelicopterDriver>();
		commander = GetComponent<HelicopterCommander>();

		// Distances to targets are measured from this child, not from the root.
		beacon = transform.Find("Beacon");

		rigid = GetComponent<Rigidbody>();

		carrier = GetComponent<Carrier>();
		unitCarrier = GetComponent<UnitCarrier>();

		if (GameTool.getManagerTransform().GetComponent<InitializeMap>()) {
			// With a map, cruise altitude is HELI_FLIGHT above the map centre point's y.
			flightHeight = Config.HELI_FLIGHT + GameTool.getManagerTransform().GetComponent<InitializeMap>().getCenterPoint().position.y;
		}

		// Rates become per-step increments: a 90 degree turn angle moves the roll factor by 0.02
		// per step, against a 0.01 pull back to level.
		rollingSpeed = rollingSpeed * 0.02f / 90f;
		balanceSpeed = balanceSpeed * 0.02f;

		headingSpeed = headingSpeed * 0.02f;
		headingBalanceSpeed = headingBalanceSpeed * 0.02f;

		unit = GetComponent<UnitStatusControl>();

		if (carrier) {
			arriveDistance = 10f;
		}

    }

	void FixedUpdate(){

		// Rotors turn by rotorSpeed degrees every step, before any early return, so they keep
		// spinning during lift-off, destruction and door-gun fire.
		if (isVtol) {
			main_Rotor_Transform.Rotate (0, rotorSpeed, 0, Space.Self);
			main_Rotor_Transform2.Rotate (0, rotorSpeed, 0, Space.Self);
		} else {
			main_Rotor_Transform.Rotate (0, rotorSpeed, 0, Space.Self);
			if (tail_Rotor_Transform) {
				tail_Rotor_Transform.RotateAround(tail_Rotor_Transform.position, tail_Rotor_Transform.right, rotorSpeed);
			}
		}

		// Applies a constant yaw torque plus the push given to setDestroy until the timer runs
		// out, then calls helicopterExplode; the rest of the method is skipped.
		if (isInDestroy) {
			rigid.AddTorque (new Vector3 (0f, 5000f, 0f));
			rigid.AddForce (destroySpeed * 100f);
			if (destroyTimer > 0)
				destroyTimer -= Time.fixedDeltaTime;

			if (destroyTimer <= 0)
				unit.helicopterExplode ();

			return;
		}

		// Until activeUnit is called or this lift-off finishes, only the factory lift-off moves
		// the unit.
		if (!isOutOfFactory) {
			if (isTakeOff) {
				if (takeOffTimer > 0) {
					takeOffTimer -= Time.fixedDeltaTime;
					// Fraction elapsed: with takeOffTime 4.5 and 3.6 s left, (4.5-3.6)/4.5 = 0.2
					// of the way; only y is taken, so the unit rises straight up.
					tempPos = Vector3.Lerp (startPos, endPos, (takeOffTime - takeOffTimer) / takeOffTime);
					transform.position = new Vector3 (transform.position.x, tempPos.y, transform.position.z);
				} else {
					takeOffTimer = 0f;
					isTakeOff = false;
					isOutOfFactory = true;

					// The commander is told only after isOutOfFactory is set.
					GetComponent<HelicopterCommander> ().factoryMoveDone ();
				}
			}

			return;
		}

		if (isTakeOff) {
			if (takeOffTimer > 0) {
				takeOffTimer -= Time.fixedDeltaTime;
				tempPos = Vector3.Lerp (startPos, endPos, (takeOffTime - takeOffTimer) / takeOffTime);
				transform.position = new Vector3 (transform.position.x, tempPos.y, transform.position.z);
			} else {
				takeOffTimer = 0f;
				isTakeOff = false;

				// At the end of a take-off, a carrier that has already dropped its load (isBack)
				// is sent to its exit point.
				if (carrier) {
					if (carrier.isBack) {
						carrier.backToPosition ();
					}
				}

				if (unitCarrier) {
					if (unitCarrier.isBack) {
						unitCarrier.backToPosition ();
					}
				}
			}
		} else {
			if (isLanding) {
				if (takeOffTimer > 0f) {
					takeOffTimer -= Time.fixedDeltaTime;
					tempPos = Vector3.Lerp (startPos, endPos, (takeOffTime - takeOffTimer) / takeOffTime);
					// Landing moves the whole position, not only y, so the unit glides down onto
					// the drop point.
					transform.position = tempPos;
				} else {
					takeOffTimer = 0f;
					isLanding = false;
					transform.position = endPos;

					// Once down, cargo is dropped and the unit climbs straight back to flight
					// height over the same spot.
					if (carrier) {
						carrier.unloadCargo ();
						takeOff (transform.position);
					}

					if (unitCarrier) {
						unitCarrier.unloadCargo ();
						takeOff (transform.position);
					}
				}
			}
		}

		rotation = body.localRotation;
		temp = rotation.eulerAngles;

		forwardForce = forwardForceMax;
		// While the door gun fires, the unit gets no force, torque, tilt or hover bob for this
		// step.
		if (isDoorGun && doorGun.isFiring ()) {
			return;
		}
		if (commander.currentAttackTarget != null) {
			// Distance is horizontal only, so altitude never keeps a target out of range.
			distance = Vector3.Distance (new Vector3 (beacon.position.x, 0, beacon.position.z), new Vector3 (commander.currentAttackTarget.position.x, 0, commander.currentAttackTarget.position.z));
			targetPos = commander.currentAttackTarget.position;
			if (distance < unit.getAttackRange ()) {
				isInAttackRange = true;
			} else {
				isInAttackRange = false;
			}

			// In range, the heading error is taken against the weapon's aim axis; out of range it
			// is taken against the nose, so the unit flies toward the target first.
			if (isInAttackRange) {
				angle = countWeaponAngle (transform, targetPos);
				if (angle >= -angleCheck && angle <= angleCheck) {
					targetAimed = true;
				} else {
					targetAimed = false;
				}
			} else {
				angle = countAngle (transform, targetPos);
				targetAimed = false;
			}
		}else {
			// With no attack target, targetPos from setTarget is the goal.
			distance = Vector3.Distance (new Vector3 (beacon.position.x, 0, beacon.position.z), new Vector3 (targetPos.x, 0, targetPos.z));
			isInAttackRange = false;
			targetAimed = false;
			angle = countAngle (transform, targetPos);
		}

		// Steers while a move is unfinished or an attack target is outside the aim cone; otherwise
		// the body only relaxes toward level.
		if ((commander.currentAttackTarget == null && !arrival)||(commander.currentAttackTarget != null && !targetAimed)) {

			direction = commander.currentMovePoint - transform.position;
			direction.y = 0;

			isShortDistanceAndLargeAngle = false;

			if (distance <= 15f) {
				// Within 15 units, thrust eases off linearly: at distance 6 it is 0.4 of
				// forwardForceMax.
				forwardForce = Vector3.Lerp (Vector3.zero, forwardForce, distance / 15f);

				// Near the goal but turned away by more than 30 degrees, the unit brakes and turns
				// on the spot.
				if (Mathf.Abs (angle) > 30f) {
					isShortDistanceAndLargeAngle = true;
				}
			}

			// On arrival the commander stops, and a carrier that is still outbound is marked
			// returning and starts landing at its drop point.
			if (distance <= arriveDistance) {
				arrival = true;
				commander.arrivePoint ();
				setReverse (false);

				commander.stop ();

				if (carrier) {
					if (!carrier.isBack) {
						carrier.isBack = true;
						land (carrier.targetPos);
					}
				}

				if (unitCarrier) {
					if (!unitCarrier.isBack) {
						unitCarrier.isBack = true;
						land (unitCarrier.targetPos);
					}
				}
			}

			if (!isShortDistanceAndLargeAngle) {
				rigid.AddRelativeForce (forwardForce);

				force = forwardForce;
			} else {
				instantBrake ();
			}

			// Yaw torque grows with the signed error, so a target on the right (positive angle)
			// turns the unit right.
			rigid.AddTorque (new Vector3 (0, angle * turnSpeed, 0));

			if (body == null) return;

			// Turning pushes the roll factor only while it is strictly inside (0,1); the block
			// after pulls it toward 0.5 by balanceSpeed and snaps it to 0.5 once it is within
			// 0.49..0.51.
			if (rollingFactor > 0f && rollingFactor < 1f) {
				rollingFactor += angle * rollingSpeed;
			}

			if (rollingFactor < 0.49f) {
				rollingFactor += balanceSpeed;
				if (rollingFactor > 0.51f) {
					rollingFactor = 0.5f;
				}
			} else {
				if (rollingFactor > 0.51f) {
					rollingFactor -= balanceSpeed;
					if (rollingFactor < 0.49f) {
						rollingFactor = 0.5f;
					}
				} else {
					rollingFactor = 0.5f;
				}
			}

			// Forward thrust lowers the pitch factor, tilting toward +maxHeadingAngle, and reverse
			// thrust raises it; below 0.49 the net drift is 0.02 out against 0.01 back per step.
			if (headingFactor > 0f && headingFactor < 1f) {
				if (force.z < 0f) {
					headingFactor += headingSpeed;
				} else {
					headingFactor -= headingSpeed;
				}
			}

			if (headingFactor < 0.49f) {
				headingFactor += headingBalanceSpeed;
				if (headingFactor > 0.51f) {
					headingFactor = 0.5f;
				}
			} else {
				if (headingFactor > 0.51f) {
					headingFactor -= headingBalanceSpeed;
					if (headingFactor < 0.49f) {
						headingFactor = 0.5f;
					}
				} else {
					headingFactor = 0.5f;
				}
			}


			// A VTOL rolls its body but pitches only vtolAxis.
			if (!isVtol) {
				temp.z = Mathf.Lerp (maxRollingAngle, -maxRollingAngle, rollingFactor);
				temp.x = Mathf.Lerp (maxHeadingAngle, -maxHeadingAngle, headingFactor);

				rotation.eulerAngles = temp;
				body.localRotation = rotation;
			} else {
				temp.z = Mathf.Lerp (maxRollingAngle, -maxRollingAngle, rollingFactor);

				rotation.eulerAngles = temp;
				body.localRotation = rotation;

				rotation = vtolAxis.localRotation;
				temp = rotation.eulerAngles;
				temp.x = Mathf.Lerp (maxHeadingAngle, -maxHeadingAngle, headingFactor);
				rotation.eulerAngles = temp;

				if(vtolAxis)
					vtolAxis.localRotation = rotation;
			}
		} else {
			// When not steering, roll and pitch relax toward level at the balance rates.
			if (rollingFactor != 0.5f) {
				rotation = body.localRotation;
				temp = rotation.eulerAngles;
				if (rollingFactor < 0.49f) {
					rollingFactor += balanceSpeed;
					if (rollingFactor > 0.51f) {
						rollingFactor = 0.5f;
					}
				} else {
					if (rollingFactor > 0.51f) {
						rollingFactor -= balanceSpeed;
						if (rollingFactor < 0.49f) {
							rollingFactor = 0.5f;
						}
					} else {
						rollingFactor = 0.5f;
					}
				}
				temp.z = Mathf.Lerp (maxRollingAngle, -maxRollingAngle, rollingFactor);
			}

			if (headingFactor != 0.5f) {
				if (headingFactor < 0.49f) {
					headingFactor += headingBalanceSpeed;
					if (headingFactor > 0.51f) {
						headingFactor = 0.5f;
					}
				} else {
					if (headingFactor > 0.51f) {
						headingFactor -= headingBalanceSpeed;
						if (headingFactor < 0.49f) {
							headingFactor = 0.5f;
						}
					} else {
						headingFactor = 0.5f;
					}
				}
				if (!isVtol) {
					temp.x = Mathf.Lerp (maxHeadingAngle, -maxHeadingAngle, headingFactor);
				}
			}

			if (!isVtol) {
				rotation.eulerAngles = temp;
				body.localRotation = rotation;
			} else {
				rotation.eulerAngles = temp;
				body.localRotation = rotation;
				if(vtolAxis){
					rotation = vtolAxis.localRotation;
					temp = rotation.eulerAngles;
					temp.x = Mathf.Lerp (maxHeadingAngle, -maxHeadingAngle, headingFactor);
					rotation.eulerAngles = temp;
					vtolAxis.localRotation = rotation;
				}
			}
		}
			
		// In normal flight, altitude is overwritten each step with flightHeight plus raiseDistance
		// times sin(frameCount), a bob of ±1 with a period of about 314 steps.
		if (isOutOfFactory && !isLanding && !isTakeOff) {
			if (frameCount <= 360) {
				frameCount += 0.02f;
			} else if (frameCount > 360) {
				frameCount = 0f;
			}

			tempDistance = raiseDistance * Mathf.Sin (frameCount);
			transform.position = new Vector3 (transform.position.x, flightHeight + tempDistance, transform.position.z);
		}

	}

	public void setDestroy(Vector3 input){
		isInDestroy = true;
		// Hands the body to physics so that gravity pulls it down while FixedUpdate adds the spin
		// and push.
		rigid.useGravity = true;
		rigid.isKinematic = false;
		destroySpeed = input;
		destroyTimer = destroyTime;

		if (heliCollider) {
			heliCollider.SetActive (true);
		}
	}

	public void setTarget(Vector3 input){
		targetPos = input;
		// Clearing arrival makes FixedUpdate steer toward the point.
		arrival = false;
	}

	/// <summary>
	/// Signed horizontal angle from the nose to the point, in -180..180: Vector3.Angle on the
	/// flattened vectors gives the size, and the point's local x gives the sign, negative to the
	/// left. A point exactly on the nose line gives 0 if ahead and 180 if behind.
	/// </summary>
	private float countAngle(Transform trans, Vector3 targetPoint){
		direct = targetPoint - trans.position;
		direct.y = 0;

		forward2 = trans.forward;
		forward2.y = 0;
		angle2 = Vector3.Angle (forward2, direct);

		direct = trans.InverseTransformPoint(targetPoint);
		if (direct.x < 0) {
			return -angle2;
		}
		else if (direct.x == 0){
			if (direct.z < 0)
				return 180;
			else
				return 0;
		}
		return angle2;
	}

		/// <summary>
		/// Like countAngle, but a door-gun unit aims along its left side (-right) and signs by the
		/// point's local z: behind is negative, and a point straight out to the right gives 180.
		/// </summary>
		private float countWeaponAngle(Transform trans, Vector3 targetPoint){
		direct = targetPoint - trans.position;
		direct.y = 0;

		if (isDoorGun) {
			forward2 = -trans.right;
		} else {
			forward2 = trans.forward;
		}
		forward2.y = 0;
		angle2 = Vector3.Angle (forward2, direct);

		if (isDoorGun) {
			direct = trans.InverseTransformPoint(targetPoint);
			if (direct.z < 0) {
				return -angle2;
			}
			else if (direct.z == 0){
				if (direct.x > 0)
					return 180;
				else
					return 0;
			}
			return angle2;
		}

		direct = trans.InverseTransformPoint(targetPoint);
		if (direct.x < 0) {
			return -angle2;
		}
		else if (direct.x == 0){
			if (direct.z < 0)
				return 180;
			else
				return 0;
		}
		return angle2;
	}

	/// <summary>
	/// Starts a climb from the current position to flightHeight over takeOffTime; endPos keeps
	/// target's x and z, but FixedUpdate applies only y.
	/// </summary>
	public void takeOff(Vector3 target){
		takeOffTimer = takeOffTime;
		startPos = transform.position;
		endPos = target;
		endPos.y = flightHeight;
		isTakeOff = true;
	}

	/// <summary>
	/// Starts a straight glide from the current position to target, at target's own height, over
	/// takeOffTime.
	/// </summary>
	public void land(Vector3 target){
		takeOffTimer = takeOffTime;
		startPos = transform.position;
		endPos = target;
		isLanding = true;
	}

	public void activeUnit(){
		isOutOfFactory = true;
	}

	public bool isReverse(){
		return reverse;
	}

	public void setReverse(bool input){
		reverse = input;
	}

	public void instantBrake(){
		// Zeroes horizontal velocity and keeps vertical speed.
		if (rigid)
			rigid.velocity = new Vector3 (0f, rigid.velocity.y, 0f);
	}
		
	public void freezeMove(){
		if (rigid)
			rigid.velocity = new Vector3 (0f, rigid.velocity.y, 0f);
	}

	public void setMaxForwardSpeed(float input){
		// Compounds with earlier calls: two calls with 0.5 leave a thrust of 100 at 25.
		forwardForceMax *= input;
	}

	public bool isArrival(){
		return arrival;
	}

	public bool isTargetAimed(){
		return targetAimed;
	}

	public bool isMoving(){
		// Counts as moving only above 1 unit per second.
		if (rigid.velocity.magnitude > 1f)
			return true;
		
		return false;
	}
}
