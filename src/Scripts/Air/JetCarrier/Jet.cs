/*
 * Drives a carrier-launched aircraft on each physics step as an integer state machine. It launches
 * from a parking slot, climbs to cruise height and flies toward a goal with forward force and yaw
 * torque. It then fires its launcher, returns, lands through timed interpolations, rearms and
 * waits. FixedUpdate picks one of three behaviours, checked in this order: drone, carrier-based
 * (targets come from attackTarget), or order-driven (move points come from setTargetPos, with an
 * optional ski-jump launch and recovery path). setCarrier must run first because it supplies the
 * carrier, the parking point and, for ski-jump jets, the deck points. The timed phases share
 * timer, factor, startPos/endPos and startRotation/endRotation, which each transition reloads for
 * the next phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class Jet : MonoBehaviour {
	/// <summary>
	/// Values stored in status and compared only for equality; setStatus takes a raw int, so
	/// callers must pass one of these.
	/// </summary>
	private const int JET_STATUS_MOVING=0;
	private const int JET_STATUS_LANDING_1=1;
	private const int JET_STATUS_LANDING_2=2;
	private const int JET_STATUS_INGARAGE=3;
	private const int JET_STATUS_READY=4;
	private const int JET_STATUS_RELOADING=5;
	private const int JET_STATUS_LANDING_4=11;
	private const int JET_STATUS_LANDING_5=12;
	private const int JET_STATUS_LANDING_6=13;
	private const int JET_STATUS_SKIJUMP_9=41;
	/// <summary>
	/// Launcher type for which yaw torque is skipped while it is firing, so the jet holds its
	/// heading during the attack.
	/// </summary>
	private const int JET_MISSILE_TYPE_MAIN=2;

	public Transform target;
	public Transform body;
	public int parkingNum;
	/// <summary>
	/// Applied with AddRelativeForce in every flying state and during the fall after setDestroy, so
	/// it acts along the jet's own axes.
	/// </summary>
	public Vector3 forwardForce;
	public ParticleSystem glow;
	public ParticleSystem tail;
	public bool isSkijump;
	public bool isDrone;
	public bool hasGear,hasGearFan;
	/// <summary>
	/// Awake multiplies rollingSpeed and balanceSpeed by 0.02, turning them into per-step changes
	/// to rollingFactor; e.g. 1.0 becomes 0.02, and 25 steps take the roll from level (0.5) to full
	/// bank (1).
	/// </summary>
	public float turnSpeed=1.0f;
	public float rollingSpeed=1.0f;
	public float balanceSpeed=0.5f;
	public float maxRollingAngle=45.0f;
	public float maxTurningAngle=20.0f;
	public float dropBombAngle=30.0f;
	public bool isCarrierBased=true;
	public bool canNotBeLocked=true;
	public float gearTime=1.0f;
	/// <summary>
	/// Parallel lists indexed together: setupGears writes gearStartRotation[i] and
	/// gearEndRotation[i] and reads gearAngle[i], so each must already hold at least gearList.Count
	/// entries (likewise for the fan lists) or Awake throws.
	/// </summary>
	public List<Transform> gearList=new List<Transform>();
	public List<Quaternion> gearStartRotation=new List<Quaternion>();
	public List<Quaternion> gearEndRotation=new List<Quaternion>();
	public List<Vector3> gearAngle=new List<Vector3>();
	public List<Transform> gearFanList=new List<Transform>();
	public List<Quaternion> gearFanStartRotation=new List<Quaternion>();
	public List<Quaternion> gearFanEndRotation=new List<Quaternion>();
	public List<Vector3> gearFanAngle=new List<Vector3>();
	private float gearTimer;
	private bool isGearClosing;
	private float gearFactor;
	/// <summary>
	/// 0 means bank of +maxRollingAngle, 1 means -maxRollingAngle, 0.5 is level; see adjust.
	/// </summary>
	private float rollingFactor=0.5f;
	public float parkingDistance=15.0f;
	private float landingTime1=3.0f;
	private float landingTime2=3.0f;
	/// <summary>
	/// Cruise altitude; it is a world y after take-off but a carrier-local y when the jet is
	/// parented during landing.
	/// </summary>
	private float height=Config.PLANE_HEIGHT;
	private Vector3 currentTargetPos;
	private Transform parkingPoint;
	private Rigidbody rigid;
	private float angle;
	private Vector3 direction;
	private Vector3 targetPos;
	private float distance;
	public JetCarrier carrier;
	private JetMissileLauncher launcher;
	private Quaternion rotation;
	private Vector3 temp;

	/// <summary>
	/// timer counts down the current timed phase; factor is that phase's progress, computed as (T -
	/// timer) / T.
	/// </summary>
	private int status;
	private float timer;
	private float factor;
	private Quaternion bodyStartRotation;
	private Quaternion startRotation;
	private Quaternion endRotation;
	private Vector3 startPos;
	private Vector3 endPos;

	private UnitStatusControl unit;
	private AudioSource audio;
	private TrainUnit trainUnit;
	private bool isSoundOn;
	private bool isGlowOn;
	private bool isTailOn;
	/// <summary>
	/// Step counter for the effect refresh in FixedUpdate.
	/// </summary>
	private int frame=1;

	/// <summary>
	/// targetPos2 is the move point from setTargetPos; currentAttackTarget is what the order-driven
	/// branch fires at.
	/// </summary>
	private Vector3 targetPos2;
	private Transform currentAttackTarget;
	private Vector3 currentAttackTargetPos;
	private Vector3 tempPos;
	/// <summary>
	/// isBacking starts true in Awake and is cleared only when an order-driven take-off completes,
	/// so a jet never heads for a move point before it has launched.
	/// </summary>
	public bool inOrder;
	public bool isBacking;
	private Transform skijumpPointAir;
	private Transform skijumpPointLand;
	private Transform skijumpPointLand2;
	/// <summary>
	/// Share of the ski-jump take-off time spent rolling along the deck before climbing; set in the
	/// ski-jump setCarrier overload.
	/// </summary>
	private float skijumpTakingOffFactor;
	public float skijumpTakingOffAngle=15.0f;
	public float skijumpLandTime1=4.0f;
	public float skijumpLandTime2=5.0f;
	public float skijumpLandTime3=1.0f;
	public float skijumpLandTime4=1.0f;
	public float skijumpLandTime5=1.0f;
	public float skijumpTakingOffTime=1.0f;
	/// <summary>
	/// inGarage is written only in the order-driven branch; isArrivingMovePoint is true while
	/// within parkingDistance of targetPos2.
	/// </summary>
	private bool inGarage;
	private bool isArrivingMovePoint;
	private ToolManager tm;

	/// <summary>
	/// Hands the rigidbody to physics with gravity; from then on FixedUpdate only pushes the jet
	/// forward until destroyTimer, reset here to destroyTime (5 s), runs out.
	/// </summary>
	public void setDestroy(Vector3 input){
		isInDestroy=true;
		rigid.useGravity=true;
		rigid.isKinematic=false;
		destroySpeed=input;
		destroyTimer=destroyTime;
		if(fighterCollider){
			fighterCollider.SetActive(true);
		}
	}

	private bool isInDestroy;
	private Vector3 destroySpeed;
	public GameObject fighterCollider;
	private float destroyTimer;
	private float destroyTime=5.0f;

	/// <summary>
	/// body must be assigned before Awake, since its rest rotation is captured here and restored
	/// after every roll and pitch.
	/// </summary>
	private void Awake(){
		tm=GameTool.getToolManager();
		rigid=GetComponent<Rigidbody>();
		launcher=GetComponent<JetMissileLauncher>();
		rollingSpeed*=0.02f;
		balanceSpeed*=0.02f;
		bodyStartRotation=body.localRotation;
		unit=GetComponent<UnitStatusControl>();
		audio=GetComponent<AudioSource>();
		setupGears();
		isBacking=true;
	}

	private void FixedUpdate(){
		// Without body nothing can be animated, so the component disables itself.
		if(body==null){
			enabled=false;
			return;
		}
		// Gear animation advances in every state, including during the destroy fall.
		processGear();
		if(isInDestroy){
			if(destroyTimer>0){
				destroyTimer-=Time.fixedDeltaTime;
			}
			// No state logic runs while destroying; fighterExplode is called on the step the timer
			// reaches zero and on every later step that reaches here.
			rigid.AddRelativeForce(forwardForce);
			if(destroyTimer<=0){
				unit.fighterExplode();
			}
			return;
		}
		// frame runs from 1 up to 25, and the else branch runs on every 25th step; only then are
		// the sound, glow and tail flags pushed to the effects. They are forced off when unit is
		// missing or not revealed to the current player.
		if(frame<25){
			frame++;
		}else{
			frame=1;
			if(unit && unit.isRevealedByCurrentPlayer()){
				if(isSoundOn){
					setJetSound(true);
				}else{
					setJetSound(false);
				}
				if(isGlowOn){
					setJetGlow(true);
				}else{
					setJetGlow(false);
				}
				if(isTailOn){
					setJetTail(true);
				}else{
					setJetTail(false);
				}
			}else{
				setJetSound(false);
				setJetGlow(false);
				setJetTail(false);
			}
		}
		// Drones never land: READY climbs once a target exists, and MOVING chases target.position
		// with the tail kept off.
		if(isDrone){
			if(status==JET_STATUS_MOVING){
				if(target){
					targetPos=target.position;
					direction=targetPos-transform.position;
					direction.y=0;
					rigid.AddRelativeForce(forwardForce);
					angle=countAngle(transform.forward,direction);
					rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
					isSoundOn=true;
					isGlowOn=true;
					isTailOn=false;
					adjust();
				}
			}else if(status==JET_STATUS_READY){
				// Drone launch: unparent, then rise straight up from the current world position to
				// height over landingTime2.
				if(target!=null){
					status=JET_STATUS_RELOADING;
					timer=landingTime2;
					transform.parent=null;
					startPos=transform.position;
					endPos=transform.position;
					endPos.y=height;
					isSoundOn=true;
					isGlowOn=true;
					isTailOn=false;
				}
			}else if(status==JET_STATUS_RELOADING){
				if(timer>0){
					timer-=Time.fixedDeltaTime;
					// Pattern shared by all timed phases: timer is decremented before factor is
					// computed, so the first factor is fixedDeltaTime/T, and the else branch snaps
					// to exact end values. E.g. T=3 with a 0.02 step starts at 0.0067 and takes
					// about 150 steps.
					factor=(landingTime2-timer)/landingTime2;
					transform.position=Vector3.Lerp(startPos,endPos,factor);
				}else{
					transform.position=endPos;
					status=JET_STATUS_MOVING;
					isSoundOn=true;
					isGlowOn=true;
					isTailOn=true;
				}
			}
		}else if(isCarrierBased){
			if(status==JET_STATUS_MOVING){
				// A target equal to the carrier transform (set by backToCarrier), or a finished
				// launcher, puts a carrier-based jet on its return path.
				if(target!=carrier.transform && !launcher.isFireDone()){
					// Steers toward the position captured in attackTarget, not the target's live
					// position.
					targetPos=currentTargetPos;
					direction=targetPos-transform.position;
					direction.y=0;
					rigid.AddRelativeForce(forwardForce);
					angle=countAngle(transform.forward,direction);
					// The empty branch deliberately applies no torque: a main-type launcher that
					// is firing keeps the jet on its current heading.
					if(launcher.type==JET_MISSILE_TYPE_MAIN && launcher.isFiring()){
					} else{
						rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
					}
					adjust();
					if(target!=carrier.transform && launcher.isFireNotStart()){
						distance=tm.getDistanceHr(transform.position,targetPos);
						// Fires only while the launcher has not started, the horizontal distance
						// is under fireRange, and the heading is within dropBombAngle of the
						// flattened direction.
						if(distance<launcher.fireRange && Vector3.Angle(transform.forward,direction)<=dropBombAngle){
							launcher.fire(target);
						}
					}
				}else{
					targetPos=parkingPoint.position;
					direction=targetPos-transform.position;
					direction.y=0;
					rigid.AddRelativeForce(forwardForce);
					// forward is flattened so pitch does not change the turn angle.
					angle=countAngle(new Vector3(transform.forward.x,0,transform.forward.z),direction);
					rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
					adjust();
					distance=tm.getDistanceHr(transform.position,targetPos);
					// Capture point: the jet is reparented to the carrier and its local pose
					// recorded; the end pose is the parking point raised to height in carrier
					// space, so LANDING_1 glides over the slot while moving with the carrier.
					if(distance<parkingDistance){
						status=JET_STATUS_LANDING_1;
						timer=landingTime1;
						transform.parent=carrier.transform;
						rotation=body.localRotation;
						startRotation=transform.localRotation;
						endRotation=parkingPoint.localRotation;
						startPos=transform.localPosition;
						endPos=parkingPoint.localPosition;
						endPos.y=height;
						isTailOn=false;
					}
				}
			}else if(status==JET_STATUS_LANDING_1){
				if(timer>0){
					timer-=Time.fixedDeltaTime;
					factor=(landingTime1-timer)/landingTime1;
					// Body roll is eased back to rest while the hull turns to the parking
					// rotation.
					body.localRotation=Quaternion.Lerp(rotation,bodyStartRotation,factor);
					transform.localRotation=Quaternion.Lerp(startRotation,endRotation,factor);
					transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
				}else{
					body.localRotation=bodyStartRotation;
					transform.localRotation=endRotation;
					transform.localPosition=endPos;
					status=JET_STATUS_LANDING_2;
					// LANDING_2 descends straight down from height to the slot, with the gear
					// lowering over gearTime.
					timer=landingTime2;
					startPos=transform.localPosition;
					endPos=parkingPoint.localPosition;
					isTailOn=false;
					openGear();
				}
			}else if(status==JET_STATUS_LANDING_2){
				if(timer>0){
					timer-=Time.fixedDeltaTime;
					factor=(landingTime2-timer)/landingTime2;
					transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
				}else{
					transform.localPosition=endPos;
					status=JET_STATUS_INGARAGE;
					isSoundOn=false;
					isGlowOn=false;
					isTailOn=false;
					// A jet that fired waits carrier.reloadingTime in INGARAGE; one that returned
					// without firing is reloaded and READY immediately.
					if(launcher.isFireDone()){
						timer=carrier.reloadingTime;
					}else{
						launcher.reload();
						status=JET_STATUS_READY;
					}
				}
			}else if(status==JET_STATUS_INGARAGE){
				if(timer>0){
					timer-=Time.fixedDeltaTime;
				}else{
					launcher.reload();
					status=JET_STATUS_READY;
					isSoundOn=false;
					isGlowOn=false;
					isTailOn=false;
				}
			}else if(status==JET_STATUS_READY){
				// A carrier-based launch requires a target that is not the carrier and that
				// carrier.inAttackRange accepts.
				if(target!=null && target!=carrier.transform && carrier.inAttackRange(target)){
					status=JET_STATUS_RELOADING;
					timer=landingTime2;
					transform.parent=null;
					startPos=transform.position;
					endPos=transform.position;
					endPos.y=height;
					isSoundOn=true;
					isGlowOn=true;
					isTailOn=false;
					closeGear();
				}
			}else if(status==JET_STATUS_RELOADING){
				if(timer>0){
					timer-=Time.fixedDeltaTime;
					factor=(landingTime2-timer)/landingTime2;
					transform.position=Vector3.Lerp(startPos,endPos,factor);
				}else{
					transform.position=endPos;
					status=JET_STATUS_MOVING;
					isSoundOn=true;
					isGlowOn=true;
					isTailOn=true;
				}
			}
		}else if(carrier!=null){
			// Order-driven branch; it is reached only when isDrone and isCarrierBased are both
			// false and a carrier is set.
			if(isSkijump){
				if(status==JET_STATUS_MOVING){
					inGarage=false;
					// The jet flies to the move point only while an order is active, it is not
					// returning, and the launcher is not done; otherwise it heads home.
					if(inOrder && !isBacking && !launcher.isFireDone()){
						// Altitude is pinned to height on every step instead of being left to
						// physics.
						tempPos=transform.position;
						tempPos.y=height;
						transform.position=tempPos;
						if(launcher && !launcher.isFireDone() && currentAttackTarget!=null && launcher.isFireNotStart()){
							distance=tm.getDistanceHr(transform.position,currentAttackTarget.position);
							// This angle test uses direction as left by the previous step, which
							// points at targetPos2 rather than at the attack target.
							if(distance<launcher.fireRange && Vector3.Angle(transform.forward,direction)<=dropBombAngle){
								launcher.fire(currentAttackTarget);
							}
						}					
						direction=targetPos2-transform.position;
						direction.y=0;
						rigid.AddRelativeForce(forwardForce);
						angle=countAngle(new Vector3(transform.forward.x,0,transform.forward.z),direction);
						// Read by isInSearchingTarget.
						if(direction.magnitude<=parkingDistance){isArrivingMovePoint=true;}else{isArrivingMovePoint=false;}
						if(launcher.type==JET_MISSILE_TYPE_MAIN && launcher.isFiring()){
						} else{
							rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
						}
						adjust();
					}else{
						// Once the launcher is done during an active order, isBacking is set so
						// the jet keeps returning.
						if(inOrder && !isBacking && launcher.isFireDone()){
							backToCarrier2();	
						}					
						// Ski-jump jets return to the air point over the deck instead of the
						// parking point.
						targetPos=skijumpPointAir.position;
						direction=targetPos-transform.position;
						direction.y=0;
						rigid.AddRelativeForce(forwardForce);
						angle=countAngle(new Vector3(transform.forward.x,0,transform.forward.z),direction);
						rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
						adjust();
						distance=tm.getDistanceHr(transform.position,targetPos);
						if(distance<parkingDistance){
							status=JET_STATUS_LANDING_1;
							timer=skijumpLandTime1;
							transform.parent=carrier.transform;
							rotation=body.localRotation;
							startRotation=transform.localRotation;
							endRotation=skijumpPointAir.localRotation;
							startPos=transform.localPosition;
							endPos=skijumpPointAir.localPosition;
							endPos.y=height;
							isTailOn=false;
							isGlowOn=true;
							isSoundOn=true;
						}
					}
				}else if(status==JET_STATUS_LANDING_1){
					inGarage=false;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpLandTime1-timer)/skijumpLandTime1;
						body.localRotation=Quaternion.Lerp(rotation,bodyStartRotation,factor);
						transform.localRotation=Quaternion.Lerp(startRotation,endRotation,factor);
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						body.localRotation=bodyStartRotation;
						transform.localRotation=endRotation;
						transform.localPosition=endPos;
						// Recovery chain: air point, LANDING_4 to the land2 point
						// (skijumpLandTime2), LANDING_5 to the land point (time3), LANDING_6
						// turning to the parking rotation (time4), LANDING_2 to the slot (time5),
						// then INGARAGE.
						status=JET_STATUS_LANDING_4;
						timer=skijumpLandTime2;
						startRotation=transform.localRotation;
						endRotation=skijumpPointLand2.localRotation;
						startPos=transform.localPosition;
						endPos=skijumpPointLand2.localPosition;
						isTailOn=false;
						isGlowOn=true;
						isSoundOn=true;
						openGear();
					}
				}else if(status==JET_STATUS_LANDING_4){
					inGarage=false;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpLandTime2-timer)/skijumpLandTime2;
						transform.localRotation=Quaternion.Lerp(startRotation,endRotation,factor);
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						transform.localRotation=endRotation;
						transform.localPosition=endPos;
						status=JET_STATUS_LANDING_5;
						timer=skijumpLandTime3;
						// endRotation still holds land2's rotation, which the jet has just snapped
						// to, so LANDING_5 only moves and does not turn.
						startRotation=transform.localRotation;
						startPos=transform.localPosition;
						endPos=skijumpPointLand.localPosition;
						isTailOn=false;
						isGlowOn=false;
						isSoundOn=false;
					}
				}else if(status==JET_STATUS_LANDING_5){
					inGarage=false;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpLandTime3-timer)/skijumpLandTime3;
						transform.localRotation=Quaternion.Lerp(startRotation,endRotation,factor);
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						transform.localRotation=endRotation;
						transform.localPosition=endPos;
						status=JET_STATUS_LANDING_6;
						timer=skijumpLandTime4;
						startRotation=transform.localRotation;
						// startPos and endPos are both the land point, so LANDING_6 only turns in
						// place.
						endRotation=parkingPoint.localRotation;
						startPos=transform.localPosition;
						endPos=skijumpPointLand.localPosition;
						isTailOn=false;
						isGlowOn=false;
						isSoundOn=false;
					}
				}else if(status==JET_STATUS_LANDING_6){
					inGarage=true;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpLandTime4-timer)/skijumpLandTime4;
						transform.localRotation=Quaternion.Lerp(startRotation,endRotation,factor);
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						transform.localRotation=endRotation;
						transform.localPosition=endPos;
						status=JET_STATUS_LANDING_2;
						timer=skijumpLandTime5;
						startPos=transform.localPosition;
						endPos=parkingPoint.localPosition;
						isTailOn=false;
						isGlowOn=false;
						isSoundOn=false;
					}
				}else if(status==JET_STATUS_LANDING_2){
					inGarage=true;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpLandTime5-timer)/skijumpLandTime5;
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{	
						transform.localPosition=endPos;
						status=JET_STATUS_INGARAGE;
						isTailOn=false;
						isGlowOn=false;
						isSoundOn=false;
						// Ski-jump jets always wait reloadingTime, whether or not they fired.
						timer=carrier.reloadingTime;
					}
				}else if(status==JET_STATUS_INGARAGE){
					inGarage=true;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
					}else{
						launcher.reload();
						// Rearming also restores the jet to 100 percent HP.
						unit.addPercentHP(100);
						status=JET_STATUS_READY;
						isSoundOn=false;
						isGlowOn=false;
						isTailOn=false;
					}
				}else if(status==JET_STATUS_READY){
					inGarage=true;
					// With an order active, SKIJUMP_9 slides from the slot to the land point over
					// skijumpLandTime5; RELOADING is then the deck run and climb.
					if(inOrder){
						status=JET_STATUS_SKIJUMP_9;
						timer=skijumpLandTime5;
						startPos=transform.localPosition;
						endPos=skijumpPointLand.localPosition;
					}
				}else if(status==JET_STATUS_SKIJUMP_9){
					inGarage=true;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpLandTime5-timer)/skijumpLandTime5;
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						status=JET_STATUS_RELOADING;
						timer=skijumpTakingOffTime;
						// Once unparented the carrier no longer carries the jet; startPos.y is the
						// start of the climb.
						transform.parent=null;
						startPos=transform.position;
						isSoundOn=true;
						isGlowOn=true;
						isTailOn=false;
					}
				}else if(status==JET_STATUS_RELOADING){
					inGarage=false;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(skijumpTakingOffTime-timer)/skijumpTakingOffTime;
						// For the first skijumpTakingOffFactor of the time the jet only rolls
						// forward. After that the gear retracts once and a remapped factor drives
						// climb and pitch; e.g. with a fraction of 0.25, a raw 0.5 becomes
						// (0.5-0.25)/0.75 ≈ 0.33.
						if(factor<=skijumpTakingOffFactor){
							rigid.AddRelativeForce(forwardForce);
						}else{
							if(!isGearClosing){
								closeGear();
							}
							rigid.AddRelativeForce(forwardForce);
							factor=(factor-skijumpTakingOffFactor)/(1-skijumpTakingOffFactor);
							tempPos=transform.position;
							tempPos.y=Mathf.Lerp(startPos.y,height,factor);
							transform.position=tempPos;
							rotation=body.localRotation;
							temp=rotation.eulerAngles;
							// The nose pitches up to -skijumpTakingOffAngle over the first 20% of
							// the climb and back to 0 over the rest; with 15°, remapped 0.1 gives
							// -7.5°, 0.2 gives -15°, 0.6 gives -7.5°, 1 gives 0°.
							if(factor<0.2f){
								temp.x=Mathf.Lerp(0.0f,-skijumpTakingOffAngle,5.0f*factor);
							}else{
								temp.x=Mathf.Lerp(0.0f,-skijumpTakingOffAngle,(1.0f-factor)/0.8f);
							}
							rotation.eulerAngles=temp;
							body.localRotation=rotation;
						}
					}else{
						status=JET_STATUS_MOVING;
						// The body returns to rest and isBacking clears, so the next MOVING step
						// heads for targetPos2.
						body.localRotation=bodyStartRotation;
						isSoundOn=true;
						isGlowOn=true;
						isTailOn=true;
						isBacking=false;
					}
				}
			}else{
				// Same order logic as the ski-jump path, but it lands on the parking point using
				// landingTime1/2 and launches vertically.
				if(status==JET_STATUS_MOVING){
					inGarage=false;
					if(inOrder && !isBacking && !launcher.isFireDone()){
						tempPos=transform.position;
						tempPos.y=height;
						transform.position=tempPos;
						if(launcher && !launcher.isFireDone() && currentAttackTarget!=null && launcher.isFireNotStart()){
							distance=tm.getDistanceHr(transform.position,currentAttackTarget.position);
							if(distance<launcher.fireRange && Vector3.Angle(transform.forward,direction)<=dropBombAngle){
								launcher.fire(currentAttackTarget);
							}
						}						
						direction=targetPos2-transform.position;
						direction.y=0;
						rigid.AddRelativeForce(forwardForce);
						angle=countAngle(new Vector3(transform.forward.x,0,transform.forward.z),direction);
						if(launcher.type==JET_MISSILE_TYPE_MAIN && launcher.isFiring()){
						} else{
							rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
						}
						adjust();
					}else{
						if(inOrder && !isBacking && launcher.isFireDone()){
							backToCarrier2();	
						}					
						targetPos=parkingPoint.position;
						direction=targetPos-transform.position;
						direction.y=0;
						rigid.AddRelativeForce(forwardForce);
						angle=countAngle(new Vector3(transform.forward.x,0,transform.forward.z),direction);
						rigid.AddTorque(new Vector3(0,angle*turnSpeed,0));
						adjust();
						distance=tm.getDistanceHr(transform.position,targetPos);
						if(distance<parkingDistance){
							status=JET_STATUS_LANDING_1;
							timer=landingTime1;
							transform.parent=carrier.transform;
							rotation=body.localRotation;
							startRotation=transform.localRotation;
							endRotation=parkingPoint.localRotation;
							startPos=transform.localPosition;
							endPos=parkingPoint.localPosition;
							endPos.y=height;
							isTailOn=false;
						}
					}
				}else if(status==JET_STATUS_LANDING_1){
					inGarage=false;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(landingTime1-timer)/landingTime1;
						body.localRotation=Quaternion.Lerp(rotation,bodyStartRotation,factor);
						transform.localRotation=Quaternion.Lerp(startRotation,endRotation,factor);
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						body.localRotation=bodyStartRotation;
						transform.localRotation=endRotation;
						transform.localPosition=endPos;
						status=JET_STATUS_LANDING_2;
						timer=landingTime2;
						startPos=transform.localPosition;
						endPos=parkingPoint.localPosition;
						isTailOn=false;
						openGear();
					}
				}else if(status==JET_STATUS_LANDING_2){
					// Here inGarage is already true during the final descent.
					inGarage=true;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(landingTime2-timer)/landingTime2;
						transform.localPosition=Vector3.Lerp(startPos,endPos,factor);
					}else{
						transform.localPosition=endPos;
						status=JET_STATUS_INGARAGE;
						isSoundOn=false;
						isGlowOn=false;
						isTailOn=false;
						timer=carrier.reloadingTime;
					}
				}else if(status==JET_STATUS_INGARAGE){
					inGarage=true;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
					}else{
						launcher.reload();
						unit.addPercentHP(100);
						status=JET_STATUS_READY;
						isSoundOn=false;
						isGlowOn=false;
						isTailOn=false;
					}
				}else if(status==JET_STATUS_READY){
					inGarage=true;
					// A parked jet launches only with an order; after manualBackToCarrier clears
					// inOrder it stays in READY.
					if(inOrder){
						status=JET_STATUS_RELOADING;
						timer=landingTime2;
						transform.parent=null;
						startPos=transform.position;
						endPos=transform.position;
						endPos.y=height;
						isSoundOn=true;
						isGlowOn=true;
						isTailOn=false;
						closeGear();
					}
				}else if(status==JET_STATUS_RELOADING){
					inGarage=false;
					if(timer>0){
						timer-=Time.fixedDeltaTime;
						factor=(landingTime2-timer)/landingTime2;
						transform.position=Vector3.Lerp(startPos,endPos,factor);
					}else{
						transform.position=endPos;
						status=JET_STATUS_MOVING;
						isSoundOn=true;
						isGlowOn=true;
						isTailOn=true;
						isBacking=false;
					}
				}
			}
		}
	}

	/// <summary>
	/// A null targetUnit sends a carrier-based jet home instead.
	/// </summary>
	public void attackTarget(Transform targetUnit,Vector3 targetPosInput){
		if(targetUnit){
			target=targetUnit;
			currentTargetPos=targetPosInput;
		}else{
			backToCarrier();
		}
	}

	/// <summary>
	/// targetPoint must be non-null because its position is read at once.
	/// </summary>
	public void setDroneTarget(Transform targetPoint){
		target=targetPoint;
		currentTargetPos=target.position;
	}

	public void backToCarrier(){
		// In the carrier-based branch, target equal to the carrier transform is the return signal.
		if(target!=carrier.transform){
			target=carrier.transform;
		}
		isBacking=true;
	}

	/// <summary>
	/// Only raises the flag read by the order-driven branch; target is left untouched.
	/// </summary>
	public void backToCarrier2(){
		isBacking=true;
	}

	/// <summary>
	/// Clearing inOrder means that after landing the jet waits in READY until setTargetPos issues a
	/// new order.
	/// </summary>
	public void manualBackToCarrier(){
		backToCarrier2();
		clearAttackTarget();
		inOrder=false;
	}

	/// <summary>
	/// No check is made; a value outside the constants matches no branch, so the jet does nothing.
	/// </summary>
	public void setStatus(int input){
		status=input;
	}

	/// <summary>
	/// Parents the jet to the carrier, snaps it to the slot pose, copies the player and team ids,
	/// and sets READY. Drones take the carrier TrainUnit's relayPoint as target. Effects are
	/// stopped at once rather than at the next 25-step refresh.
	/// </summary>
	public void setCarrier(JetCarrier input,Transform parkingPointInput,int num){
		carrier=input;
		parkingPoint=parkingPointInput;
		parkingNum=num;
		transform.parent=carrier.transform;
		transform.localPosition=parkingPoint.localPosition;
		transform.localRotation=parkingPoint.localRotation;
		UnitStatusControl inputUnit=carrier.GetComponent<UnitStatusControl>();
		unit.playerId=inputUnit.playerId;
		unit.teamId=inputUnit.teamId;
		status=JET_STATUS_READY;
		if(isDrone){
			trainUnit=input.transform.GetComponent<TrainUnit>();
			setDroneTarget(trainUnit.relayPoint);
		}
		audio.Stop();
		glow.Stop();
		tail.Stop();
	}

	/// <summary>
	/// Calls the base overload first, then stores the deck points. For ski-jump jets the take-off
	/// fraction is land→land2 distance over land→air distance; e.g. 20/80 gives 0.25, so all three
	/// points must be set.
	/// </summary>
	public void setCarrier(JetCarrier input,Transform parkingPointInput,Transform skijumpPointAirInput,Transform skijumpPointLandInput,Transform skijumpPointLand2Input,int num){
		setCarrier(input,parkingPointInput,num);
		skijumpPointAir=skijumpPointAirInput;
		skijumpPointLand=skijumpPointLandInput;
		skijumpPointLand2=skijumpPointLand2Input;
		if(isSkijump){
			skijumpTakingOffFactor=Vector3.Distance(skijumpPointLand.position,skijumpPointLand2.position)/Vector3.Distance(skijumpPointLand.position,skijumpPointAir.position);
		}
	}

	/// <summary>
	/// Banks body around its local z from the latest turn angle.
	/// </summary>
	private void adjust(){
		if(body==null){
			return;
		}
		rotation=body.localRotation;
		temp=rotation.eulerAngles;
		// Beyond maxTurningAngle, rollingFactor steps by rollingSpeed toward 1 for a positive
		// angle (target to the right) or toward 0 for a negative one, then is clamped to 0..1.
		if(Mathf.Abs(angle)>maxTurningAngle){
			if(rollingFactor>=0.0f && rollingFactor<=1.0f){
				if(angle>0){
					rollingFactor+=rollingSpeed;
				}else{
					rollingFactor-=rollingSpeed;
				}
			}
			if(rollingFactor<0){
				rollingFactor=0;
			}else if(rollingFactor>1){
				rollingFactor=1;
			}
		}else{
			// Within maxTurningAngle it eases back by balanceSpeed per step; the 0.49–0.51 band
			// snaps to 0.5 so the roll settles instead of oscillating. E.g. from 1.0 at 0.01 per
			// step it reaches the band in about 50 steps.
			if(rollingFactor<0.49f){
				rollingFactor+=balanceSpeed;
				if(rollingFactor>0.51f){
					rollingFactor=0.5f;
				}		
			}else if(rollingFactor>0.51f){
				rollingFactor-=balanceSpeed;
				if(rollingFactor<0.49f){
					rollingFactor=0.5f;
				}			
			}else{
				rollingFactor=0.5f;
			}
		}
		// Factor 0 gives +max, 0.5 gives 0 and 1 gives -max; with max 45, a factor of 0.75 gives
		// -22.5°.
		temp.z=Mathf.Lerp(maxRollingAngle,-maxRollingAngle,rollingFactor);
		rotation.eulerAngles=temp;
		body.localRotation=rotation;
	}

	/// <summary>
	/// Returns this jet's parking slot to the carrier, if one is set.
	/// </summary>
	public void releaseSlot(){
		if(carrier){
			carrier.clearSlot(parkingNum);
		}
	}

	public bool isJetSoundOn(){
		return isSoundOn;
	}

	public bool isJetGlowOn(){
		return isGlowOn;
	}

	public bool isJetTailOn(){
		return isTailOn;
	}

	/// <summary>
	/// Play or Stop is called only on a change, so an effect that is already playing is not
	/// restarted.
	/// </summary>
	public void setJetSound(bool input){
		if(input){
			if(!audio.isPlaying){
				audio.Play();
			}
		}else{
			if(audio.isPlaying){
				audio.Stop();
			}
		}
	}

	public void setJetGlow(bool input){
		if(input){
			if(!glow.isPlaying){
				glow.Play();
			}
		}else{
			if(glow.isPlaying){
				glow.Stop();
			}
		}
	}

	public void setJetTail(bool input){
		if(input){
			if(!tail.isPlaying){
				tail.Play();
			}
		}else{
			if(tail.isPlaying){
				tail.Stop();
			}
		}
	}

	/// <summary>
	/// The current gear pose becomes the start rotation, and the end rotation is that pose turned
	/// by gearAngle. Fans are set up only when hasGear is also true.
	/// </summary>
	private void setupGears(){
		if(hasGear){
			for(int i=0;i<gearList.Count;i++){
				gearStartRotation[i]=gearList[i].localRotation;
				gearEndRotation[i]=GameTool.getEndRotation(gearStartRotation[i],gearAngle[i]);
			}
			if(hasGearFan){
				for(int i=0;i<gearFanList.Count;i++){
					gearFanStartRotation[i]=gearFanList[i].localRotation;
					gearFanEndRotation[i]=GameTool.getEndRotation(gearFanStartRotation[i],gearFanAngle[i]);
				}
			}
		}
	}

	/// <summary>
	/// Snaps to the start rotations, then processGear animates start→end over gearTime.
	/// </summary>
	private void closeGear(){
		if(hasGear){
			for(int i=0;i<gearList.Count;i++){
				gearList[i].localRotation=gearStartRotation[i];
			}
			if(hasGearFan){
				for(int i=0;i<gearFanList.Count;i++){
					gearFanList[i].localRotation=gearFanStartRotation[i];
				}
			}
			isGearClosing=true;
			gearTimer=gearTime;
		}
	}

	/// <summary>
	/// Snaps to the end rotations, then processGear animates end→start over gearTime.
	/// </summary>
	private void openGear(){
		if(hasGear){
			for(int i=0;i<gearList.Count;i++){
				gearList[i].localRotation=gearEndRotation[i];
			}
			if(hasGearFan){
				for(int i=0;i<gearFanList.Count;i++){
					gearFanList[i].localRotation=gearFanEndRotation[i];
				}
			}
			isGearClosing=false;
			gearTimer=gearTime;
		}
	}
	
	/// <summary>
	/// gearTimer drops before gearFactor is computed, so the last step can exceed 1, which
	/// Quaternion.Lerp clamps. Nothing moves once gearTimer is at or below zero.
	/// </summary>
	private void processGear(){
		if(hasGear){
			if(gearTimer>0){
				gearTimer-=Time.fixedDeltaTime;
				gearFactor=(gearTime-gearTimer)/gearTime;
				if(isGearClosing){
					for(int i=0;i<gearList.Count;i++){
						gearList[i].localRotation=Quaternion.Lerp(gearStartRotation[i],gearEndRotation[i],gearFactor);
					}
					if(hasGearFan){
						for(int i=0;i<gearFanList.Count;i++){
							gearFanList[i].localRotation=Quaternion.Lerp(gearFanStartRotation[i],gearFanEndRotation[i],gearFactor);
						}
					}
				}else{
					for(int i=0;i<gearList.Count;i++){
						gearList[i].localRotation=Quaternion.Lerp(gearEndRotation[i],gearStartRotation[i],gearFactor);
					}
					if(hasGearFan){
						for(int i=0;i<gearFanList.Count;i++){
							gearFanList[i].localRotation=Quaternion.Lerp(gearFanEndRotation[i],gearFanStartRotation[i],gearFactor);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Used by the order-driven branch: stores the move point and activates the order.
	/// </summary>
	public void setTargetPos(Vector3 input){
		targetPos2=input;
		inOrder=true;
	}

	/// <summary>
	/// Vector3.Angle is unsigned (0–180), so the sign comes from the cross product's y. With
	/// Unity's axes, forward (0,0,1) against right (1,0,0) gives y=+1, so a target on the right
	/// yields a positive angle, which positive y torque turns toward.
	/// </summary>
	private float countAngle(Vector3 input1,Vector3 input2){
		float angle;
		angle=Vector3.Angle(input1,input2);
		if(Vector3.Cross(input1,input2).y<0){
			angle=-angle;
		}
		return angle;
	}

	/// <summary>
	/// input must be non-null because its position is read at once.
	/// </summary>
	public void setAttackTarget(Transform input){
		currentAttackTarget=input;
		currentAttackTargetPos=currentAttackTarget.position;
	}

	public void clearAttackTarget(){
		currentAttackTarget=null;
		currentAttackTargetPos=Vector3.zero;
	}

	/// <summary>
	/// Updated only by the order-driven branch; it is true from the final recovery phases until the
	/// take-off run begins.
	/// </summary>
	public bool isInGarage(){
		return inGarage;
	}

	/// <summary>
	/// True only in MOVING while within parkingDistance of the move point.
	/// </summary>
	public bool isInSearchingTarget(){
		if(status==JET_STATUS_MOVING && isArrivingMovePoint){
			return true;
		}
		return false;
	}

	public void testCloseGears(){
		closeGear();
	}
}
