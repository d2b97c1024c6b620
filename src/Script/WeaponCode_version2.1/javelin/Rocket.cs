/*
 * Runs one pooled rocket. It stays hidden under its launcher until FireHomingRocket or
 * FireBalisticRocket sets it up, and then FixedUpdate moves it once per physics step. A homing
 * flight goes through stages: an optional gravity drop, up to three timed acceleration phases,
 * then a timed glide onto the aim point. Javelin variants instead pitch up and are thrown on a
 * computed arc. A ballistic flight gives the Rigidbody a computed launch velocity. A trigger hit,
 * an expired lifetime or hp falling to zero ends the flight, and returnToUnit then resets the
 * rocket under its launcher, or destroys it when it has none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour {
	public string playerId;

	public Transform explosionPrefab;									// Particle effect that spawns when we hit something
	public Transform hitArmorPrefab;									// Particle effect that spawns when we hit something
	public Transform hitStonePrefab;									// Particle effect that spawns when we hit something
	public Transform hitWaterPrefab;									// Particle effect that spawns when we hit something
	public Transform currentTarget;
	public float balisticSpeed = 50f;									// velocity of bullet
	public float homingSpeed = 150f;									// homing speed
	/// <summary>
	/// Each of the three acceleration phases lasts its Time in seconds and ramps speed between
	/// fractions of homingSpeed. With homingSpeed 150, phase 1 goes from 0 to 30, phase 2 from 30
	/// to 75 and phase 3 from 75 to 150. A phase whose time is 0 is skipped entirely.
	/// </summary>
	public float homingAccelTime1 = 0.1f;
	public float homingAccelTime2 = 0.1f;
	public float homingAccelTime3 = 0.1f;
	public float homingAccelFactor1 = 0.2f;
	public float homingAccelFactor2 = 0.5f;
	public float homingAccelFactor3 = 1f;
	/// <summary>
	/// Picks which stage end starts the particle effects: 1 is after the drop, 2 is after phase 1,
	/// 3 is after phase 2. Any other value starts them at launch.
	/// </summary>
	public int fireStep = 1;
	/// <summary>
	/// Which acceleration phase (2 or 3) turns a non-javelin rocket's nose toward missileTarget.
	/// wingStep picks the phase that unfolds the wings in the same way.
	/// </summary>
	public int homingStep = 2;
	public int wingStep = 2;
	/// <summary>
	/// Total duration of the javelin throw arc in seconds. Homing javelins spend half of it on
	/// physics and half gliding straight to the aim point.
	/// </summary>
	public float javelinThrowTime = 5f;
	/// <summary>
	/// Copied into currentLifeTime at every launch. When that countdown reaches zero, the rocket
	/// detonates as a miss.
	/// </summary>
	public float lifeTime;
	/// <summary>
	/// Seconds the homing rocket falls under gravity before thrust and the acceleration phases
	/// begin.
	/// </summary>
	public float homingDropTime;
	public bool isJavelin;
	public bool isJavelinHomingMissile;
	public bool isGunshipMissile;
	public bool isScudMissile;
	public float damageArea;

	public int damageType;
	public int damage;
	public Transform JavelinParticleSystem;
	public RocketGuidanceTypes GuidanceType = RocketGuidanceTypes.Homing;
	/// <summary>
	/// When true, ballistic rockets do not detonate on damage colliders, and misses use the
	/// ground-hit effects placed by the ground hit point.
	/// </summary>
	public bool balisticHitGround;
	/// <summary>
	/// When true, homing rockets detonate on any damage collider, friendly units included.
	/// </summary>
	public bool homingFriendlyHit;
	public bool hasCamoflage;

	public ParticleSystem glowParticleSystem;
	public ParticleSystem flameParticleSystem;
	public ParticleSystem tailParticleSystem;
	public bool isFoldWings;
	public Transform wings;

	private Vector3 throwSpeed = Vector3.zero;
	/// <summary>
	/// Collider tags compared in OnTriggerEnter to tell unit damage volumes, terrain and water
	/// apart.
	/// </summary>
	private string damageName = Config.DAMAGE_COLLIDER_NAME;
	private string unitName = Config.UNIT_COLLIDER_NAME;
	private string levelName = Config.TERRAIN_COLLIDER_NAME;
	private string waterName = Config.WATER_COLLIDER_NAME;
	/// <summary>
	/// Copied from the launcher's UnitStatusControl by FireHomingRocket only. They are read by
	/// isFriend and isEnemy.
	/// </summary>
	private List<string> alliancePlayers = new List<string>();
	private List<string> enemyPlayers = new List<string>();
	private Vector3 homingVelocity = Vector3.zero;
	private Vector3 homingStartPos = Vector3.zero;
	private Vector3 originTargetPos;
	/// <summary>
	/// Gravity multiplier the javelin arc is solved for. JavelinThrow turns it into
	/// javelinDownForce, which FixedUpdate applies every step on top of normal gravity.
	/// </summary>
	private float javelinFactor = 7f;
	private float homingDistance;
	private float homingTime;
	private float homingTimer;
	private float javelinDownForce;
	private Vector3 wingsOpenScale = new Vector3(1f, 1f, 1f);
	private float currentLifeTime;
	private float homingDropTimer;
	private float homingAccelTimer1;
	private float homingAccelTimer2;
	private float homingAccelTimer3;
	private float javelinThrowTimer;
	private float timeFactor;
	/// <summary>
	/// Scud missiles first climb this far along the tube's forward axis before the ballistic arc
	/// takes over.
	/// </summary>
	private float scudMissileHeight = 15f;
	private float scudMissileTime = 1f;
	private float scudMissileTimer;
	private bool rocketLaunched;
	private bool scudMissilePulled;
	private bool exploded;
	private bool isClient;
	private int attackType;
	public string teamId;
	private MeshRenderer[] meshRendererList;
	private Transform parentLauncher;
	public Transform missileTarget;
	private Transform explosion;
	private UnitStatusControl targetUnit;
	private Transform lastTarget;
	private Vector3 targetDirection;
	private Quaternion targetRotation;
	private Vector3 firstDirection;
	private Rigidbody rigid;
	private bool isFalling;
	private float balisticAddForceFactor;
	private UnitStatusControl parentUnitStatus;
	private BoxCollider myCollider;
	private Vector3 wingsStartScale;
	private bool isHitWater;
	private Vector3 scudMissileForce;
	private RocketTube fireTube;
	/// <summary>
	/// Local position under the launcher where the idle rocket is parked.
	/// </summary>
	private Vector3 hidePos = Config.BULLET_HIDE_POSITION;
	private ToolManager tm;
	/// <summary>
	/// Reduced by getDamage. returnToUnit restores it to startHP, so every launch starts at full
	/// strength.
	/// </summary>
	public int hp;
	private int startHP;
	public bool marked;
	private Transform attackTarget;

	void Awake () {

		// Captures the inspector value before any damage so returnToUnit can restore it later.
		startHP = hp;

		myCollider = gameObject.GetComponent<BoxCollider> ();
		// The collider stays off until a fire call, so a parked rocket cannot trigger hits inside
		// its launcher.
		myCollider.enabled = false;

		// Find requires child objects named Glow, Flame and Tail, each carrying a ParticleSystem.
		glowParticleSystem = this.transform.Find("Glow").GetComponent<ParticleSystem>();
		flameParticleSystem = this.transform.Find("Flame").GetComponent<ParticleSystem>();
		tailParticleSystem = this.transform.Find("Tail").GetComponent<ParticleSystem>();

		rigid = GetComponent<Rigidbody>();
		rigid.useGravity = false;

		// Water hits fall back to the general explosion effect when no water prefab is assigned.
		if(hitWaterPrefab == null){
			hitWaterPrefab = explosionPrefab;
		}

		if(!rocketLaunched){
			if(glowParticleSystem){
				glowParticleSystem.Stop();
				flameParticleSystem.Stop();
			}
			if(tailParticleSystem){
				tailParticleSystem.Stop();
			}
		}
		tm = GameTool.getToolManager ();
	}

	void Start(){
		if(!rocketLaunched){
			playParticaleEffect(false);
		}

		// Camouflage is dropped when the manager object has no Camoflage component.
		if(hasCamoflage && GameTool.getManagerTransform().GetComponent<Camoflage>() == null){
			hasCamoflage = false;
		}

		if(isFoldWings && wings != null){
			wingsStartScale = wings.localScale;
		}
		// The aim point starts as a child at the rocket's origin. Fire calls detach it and place
		// it at the target, and returnToUnit reattaches it.
		missileTarget = new GameObject ("RocketTarget").transform;
		missileTarget.parent = this.transform;
		missileTarget.localPosition = Vector3.zero;
	}

	// ---------------------------
	void FixedUpdate () {

		// While the rocket is parked or has exploded, it only mirrors its launcher's visibility.
		// The launcher's UnitStatusControl is looked up once and cached, and camouflage is applied
		// at that moment.
		if(!rocketLaunched||exploded){
			if (parentLauncher && parentUnitStatus == null) {
				parentUnitStatus = parentLauncher.GetComponent<UnitStatusControl> ();
				if(hasCamoflage && parentUnitStatus){
					parentUnitStatus.changeCamoflage();
				}
			}
			if(parentUnitStatus){
				show(parentUnitStatus.getIsShown());
			}
			return;
		}

		if(rocketLaunched){
			currentLifeTime -= Time.fixedDeltaTime;
		}
		// Lifetime expiry detonates with isHitTarget false, so area damage still lands wherever
		// the rocket is.
		if(currentLifeTime <= 0f){
			exploded = true;
			Detonate (false);
			return;
		}
		if(GuidanceType == RocketGuidanceTypes.Homing){

			// While the target unit can be attacked, lastTarget follows currentTarget as long as
			// the unit is active. Otherwise it keeps the last known transform, and missileTarget
			// is moved onto it.
			if(targetUnit && targetUnit.isAttackTargetableUnit()){
				if(targetUnit && targetUnit.isActiveUnit()){
					lastTarget = currentTarget;
				}
				if(lastTarget){
					missileTarget.position = lastTarget.position;
				}
			}

			// Drop stage: the rocket falls with gravity. When the drop ends with a tube present,
			// gravity is turned off again and the tube plays its effect at the current position.
			if(homingDropTimer >0){
				rigid.useGravity = true;
				homingDropTimer -= Time.fixedDeltaTime;
				if(homingDropTimer <= 0){
					if(fireTube){
						rigid.useGravity = false;
						fireTube.fireEffect(true,transform.position);
					}
					// Effects start here for fireStep 1. They also start here when the phases that
					// fireStep 2 or 3 waits for have zero length and so will never run.
					if(fireStep == 1 || (fireStep==2 && (homingAccelTime1 == 0))||(fireStep == 3 && homingAccelTime1 == 0 && homingAccelTime2 == 0)){
						playParticaleEffect(true);
					}
				}
			}else if(homingAccelTimer1 >0f){
				// timeFactor runs from 0 to 1 across the phase. With time 0.1 and a 0.02 step, the
				// second step gives timer 0.08, factor 0.2 and speed 150*0.2*0.2 = 6. The timer >
				// 0 check keeps a zero time from being divided by.
				timeFactor = (homingAccelTime1-homingAccelTimer1)/homingAccelTime1;
				homingVelocity = transform.forward;
				homingVelocity *= homingSpeed * homingAccelFactor1 * timeFactor;
				rigid.velocity = homingVelocity;
				homingAccelTimer1-=Time.fixedDeltaTime;
				if(homingAccelTimer1 <= 0){
					// Saves the heading at the end of phase 1 as the start of the turn that phase
					// 2 interpolates.
					firstDirection = transform.forward;
					if(fireStep == 2 || (fireStep==3 && homingAccelTime2 == 0)){
						playParticaleEffect(true);
					}
				}
			}else if(homingAccelTimer2 >0f){
				timeFactor = (homingAccelTime2-homingAccelTimer2)/homingAccelTime2;
				if(isFoldWings && wings != null && wingStep == 2){
					wings.localScale = Vector3.Lerp(wingsStartScale, wingsOpenScale, timeFactor);
				}
				// A javelin pitches from its saved heading toward straight up instead of toward
				// the target.
				if(isJavelin){
					targetDirection = Vector3.up;
					transform.forward = Vector3.Lerp(firstDirection.normalized, targetDirection.normalized, timeFactor);
				}else if(homingStep == 2){
					targetDirection = missileTarget.position - transform.position;
					transform.forward = Vector3.Lerp(firstDirection.normalized, targetDirection.normalized, timeFactor);
				}
				homingVelocity = transform.forward;
				// Speed rises linearly from homingSpeed*factor1 to homingSpeed*factor2, which is
				// 30 to 75 with the defaults.
				homingVelocity *= homingSpeed * homingAccelFactor1 + homingSpeed*(homingAccelFactor2-homingAccelFactor1)*timeFactor;
				if(isJavelin){
					// Zeroing the vertical part keeps the javelin moving level while its nose
					// rises.
					homingVelocity.y = 0f;
				}
				rigid.velocity = homingVelocity;
				homingAccelTimer2-=Time.fixedDeltaTime;
				if(homingAccelTimer2 <= 0){
					firstDirection = transform.forward;
					if(fireStep==3){
						playParticaleEffect(true);
					}
				}
			}else if(homingAccelTimer3 >0f){
				timeFactor = (homingAccelTime3-homingAccelTimer3)/homingAccelTime3;
				if(isFoldWings && wings != null && wingStep == 3){
					wings.localScale = Vector3.Lerp(wingsStartScale, wingsOpenScale, timeFactor);
				}
				if(isJavelin){
					targetDirection = Vector3.up;
					transform.forward = Vector3.Lerp(firstDirection.normalized, targetDirection.normalized, timeFactor);
				}else if(homingStep == 3){
					targetDirection = missileTarget.position - transform.position;
					transform.forward = Vector3.Lerp(firstDirection.normalized, targetDirection.normalized, timeFactor);
				}
				homingVelocity = transform.forward;
				// Speed rises from homingSpeed*factor2 to homingSpeed*factor3, which is 75 to 150
				// with the defaults. Javelins keep their vertical velocity in this phase.
				homingVelocity *= homingSpeed * homingAccelFactor2  + homingSpeed*(homingAccelFactor3-homingAccelFactor2)*timeFactor;
				rigid.velocity = homingVelocity;
				homingAccelTimer3-=Time.fixedDeltaTime;
				if(homingAccelTimer3 <= 0){
					// Sets up the final glide: homingTime is the distance divided by homingSpeed.
					// For example, 300 units at 150 gives 2 seconds.
					homingStartPos = transform.position;
					homingDistance = Vector3.Distance(transform.position, missileTarget.position);
					homingTime = homingDistance/homingSpeed;
					homingTimer = homingTime;
					if(isJavelin){
						JavelinThrow();
					}
				}

			}else if(!isJavelin){
				homingTimer -= Time.fixedDeltaTime;
				if(homingTimer < 0f){
					homingTimer = 0f;
					// The rocket snaps onto the aim point and detonates as a non-hit, so only area
					// damage and the generic effect apply.
					transform.position = missileTarget.position;
					exploded = true;
					Detonate(false);
					return;
				}
				transform.position = Vector3.Lerp(homingStartPos, missileTarget.position, (homingTime-homingTimer)/homingTime);
				transform.LookAt(missileTarget);
			}else if(isJavelin && isJavelinHomingMissile){
				// First half of the throw, for example 2.5 of 5 seconds: a physics arc with extra
				// downward force, with the nose following velocity. At the midpoint gravity is
				// turned off and the position is recorded for the second half.
				if(javelinThrowTimer > 0){
					if(javelinThrowTimer > javelinThrowTime*0.5f){
						javelinThrowTimer-=Time.fixedDeltaTime;
						rigid.AddForce(javelinDownForce*Vector3.down,ForceMode.Acceleration);
						if(rigid.velocity != Vector3.zero){
							transform.rotation = Quaternion.LookRotation(rigid.velocity);
						}
						if(javelinThrowTimer <= javelinThrowTime*0.5f){
							homingStartPos = transform.position;
							rigid.useGravity = false;
						}
					}else{
						javelinThrowTimer-=Time.fixedDeltaTime;
						// Second half: a straight interpolation from the recorded midpoint to the
						// aim point over the remaining half of the throw time.
						transform.position = Vector3.Lerp(homingStartPos, missileTarget.position, (0.5f*javelinThrowTime-javelinThrowTimer)/(0.5f*javelinThrowTime));
						transform.LookAt(missileTarget);					
					}
					if(javelinThrowTimer <= 0f){
						javelinThrowTimer = 0f;
						transform.position = missileTarget.position;
						exploded = true;
						Detonate(false);
						return;
					}
				}
			}else if(isJavelin && !isJavelinHomingMissile){
				// A non-homing javelin flies the whole throw on physics. JavelinThrow made
				// currentTarget the aim point itself, so the tracking step copies missileTarget
				// onto itself and leaves it fixed.
				if(javelinThrowTimer > 0){
					javelinThrowTimer-=Time.fixedDeltaTime;
					rigid.AddForce(javelinDownForce*Vector3.down,ForceMode.Acceleration);
					if(rigid.velocity != Vector3.zero){
						transform.rotation = Quaternion.LookRotation(rigid.velocity);
					}
					if(javelinThrowTimer <= 0f){
						javelinThrowTimer = 0f;
						transform.position = missileTarget.position;
						exploded = true;
						Detonate(false);
						return;
					}
				}
			}
		}else if(GuidanceType == RocketGuidanceTypes.Balistic){
			if(isScudMissile){
				// A scud climbs along the tube with gravity off. When its timer ends, the climb
				// velocity is cleared and the precomputed arc velocity is applied with gravity on,
				// once only.
				if(!scudMissilePulled){
					scudMissileTimer-=Time.fixedDeltaTime;
					if(scudMissileTimer <= 0f){
						rigid.velocity = Vector3.zero;
						rigid.useGravity = true;
						rigid.AddForce(scudMissileForce,ForceMode.VelocityChange);
						scudMissilePulled = true;
					}
				}
				if(balisticAddForceFactor > 0f){
					rigid.AddForce(javelinDownForce*Vector3.down,ForceMode.Acceleration);
				}
				if(rigid.velocity != Vector3.zero){
					transform.rotation = Quaternion.LookRotation(rigid.velocity);
					// isFalling turns true at the first step with downward velocity.
					// OnTriggerEnter uses it to ignore unit hits while the rocket is still
					// climbing.
					if(!isFalling){
						if(rigid.velocity.y < 0f){
							isFalling = true;
						}
					}
				}
			}else{
				if(balisticAddForceFactor > 0f){
					rigid.AddForce(javelinDownForce*Vector3.down,ForceMode.Acceleration);
				}
				if(rigid.velocity != Vector3.zero){
					transform.rotation = Quaternion.LookRotation(rigid.velocity);
					if(!isFalling){
						if(rigid.velocity.y < 0f){
							isFalling = true;
						}
					}
				}
			}
		}
	}

	// ---------------------------
	public void FireHomingRocket (Transform target, int attackType, RocketTube tube) {

		currentLifeTime = lifeTime;

		// Friend and enemy lists are refreshed from the launcher at every homing launch.
		if(parentLauncher != null){
			alliancePlayers = parentLauncher.GetComponent<UnitStatusControl>().getAlliancePlayers();
			enemyPlayers = parentLauncher.GetComponent<UnitStatusControl>().getEnemyPlayers();
		}
		show(true);

		fireTube = tube;

		if(glowParticleSystem){
			glowParticleSystem.Play();
			flameParticleSystem.Play();
		}
		if(tailParticleSystem){
			tailParticleSystem.Play();
		}

		if(homingDropTime == 0 && fireTube){
			fireTube.fireEffect();
		}

		// Without a target, the rocket is reset back into its launcher straight away and never
		// flies.
		if(target){
			currentTarget = target;
			originTargetPos = currentTarget.position;
			this.attackType = attackType;

			if(rigid){
				rigid.useGravity = false;
			}
			targetUnit = currentTarget.root.GetComponent<UnitStatusControl>();

			// Seeds lastTarget with the point the target unit chooses for homing missiles. This is
			// used until the tracking in FixedUpdate replaces it.
			lastTarget = targetUnit.getTargetForHomingMissile(transform);

		}else{
			returnToUnit();
			return;
		}
		GuidanceType = RocketGuidanceTypes.Homing;

		// Reloading every stage timer from its configured duration makes each launch replay the
		// full drop and acceleration sequence.
		homingDropTimer = homingDropTime;
		homingAccelTimer1 = homingAccelTime1;
		homingAccelTimer2 = homingAccelTime2;
		homingAccelTimer3 = homingAccelTime3;

		// Effects start at launch only when no earlier stage is going to start them. Otherwise
		// FixedUpdate starts them when the matching stage ends.
		if(fireStep == 1){
			if(homingDropTime == 0){
				playParticaleEffect(true);
			}
		}else if(fireStep == 2){
			if(homingDropTime == 0 && homingAccelTime1 == 0){
				playParticaleEffect(true);
			}
		}else if(fireStep == 3){
			if(homingDropTime == 0 && homingAccelTime1 == 0 && homingAccelTime2 == 0){
				playParticaleEffect(true);
			}
		}else{
			playParticaleEffect(true);
		}

		if(isJavelin){
			javelinThrowTimer = javelinThrowTime;
		}

		// Detaching the aim point keeps it at the target's launch position, independent of the
		// rocket's movement.
		missileTarget.parent = null;
		missileTarget.position = originTargetPos;
		GuidanceType = RocketGuidanceTypes.Homing;
		myCollider.enabled = true;
		rocketLaunched = true;

		// The launch heading is the starting point for the phase 2 turn when phase 1 has zero
		// length.
		firstDirection = transform.forward;
	}

	public void FireBalisticRocket (Vector3 targetPos, int attackType, Vector3 targetingOffset, RocketTube tube) {
		currentLifeTime = lifeTime;
		isFalling = false;
		this.attackType = attackType;

		fireTube = tube;

		show(true);
		if(glowParticleSystem){
			glowParticleSystem.Play();
			flameParticleSystem.Play();
		}
		if(tailParticleSystem){
			tailParticleSystem.Play();
		}


		if(fireTube){
			fireTube.fireEffect();
		}

		playParticaleEffect(true);
		GuidanceType = RocketGuidanceTypes.Balistic;
		missileTarget.parent = null;
		missileTarget.position = targetPos + targetingOffset;
		currentTarget = missileTarget;
		// Gunship missiles fly in a straight line at balisticSpeed with gravity off. Other rockets
		// get an arc from calculateBestThrowSpeed.
		if(isGunshipMissile){
			throwSpeed = (missileTarget.position-transform.position).normalized * balisticSpeed;
		}else{
			throwSpeed = calculateBestThrowSpeed (transform.position, missileTarget.position);
		}
		if(!rigid){
			rigid = GetComponent<Rigidbody>();
		}
		if(!isScudMissile){
			rigid.AddForce(throwSpeed,ForceMode.VelocityChange);
		}else{
			// The arc is solved from the point scudMissileHeight ahead along the tube. The climb
			// time is that height divided by the arc velocity's component along the tube. For
			// example, a height of 15 and a component of 30 give a 0.5 second climb at 30 units
			// per second.
			scudMissileForce = calculateBestThrowSpeed(transform.position+tube.transform.forward*scudMissileHeight, missileTarget.position);
			scudMissileTime = scudMissileHeight/(Vector3.Project(scudMissileForce, tube.transform.forward)).magnitude;
			scudMissileTimer = scudMissileTime;
			scudMissilePulled = false;
			rigid.useGravity = false;
			rigid.velocity = tube.transform.forward*(scudMissileHeight/scudMissileTime);
		}

		if(isGunshipMissile){
			rigid.useGravity = false;
		}else{
			rigid.useGravity = true;
		}

		myCollider.enabled = true;
		rocketLaunched = true;

		// setAddForceFactor must be called before firing, because both this extra force and the
		// arc computed above use the factor.
		if(balisticAddForceFactor > 0){
			javelinDownForce = rigid.mass*(balisticAddForceFactor-1) * Physics.gravity.magnitude;
		}

		if(isFoldWings && wings != null){
			wings.localScale = wingsOpenScale;
		}

	}

	/// <summary>
	/// Replaces the current velocity with an arc that reaches missileTarget after javelinThrowTime,
	/// under javelinFactor times gravity.
	/// </summary>
	public void JavelinThrow(){
		if(JavelinParticleSystem){
			StartCoroutine(PlayEffectJavelin (transform.position));
		}
		playParticaleEffect(true);
		if(!isJavelinHomingMissile){
			currentTarget = missileTarget;
		}
		throwSpeed = calculateJavelinThrowSpeed (transform.position, missileTarget.position);
		rigid.velocity = Vector3.zero;
		transform.forward = throwSpeed;
		rigid.AddForce(throwSpeed,ForceMode.VelocityChange);
		rigid.useGravity = true;
		javelinDownForce = rigid.mass*(javelinFactor-1) * Physics.gravity.magnitude;
	}

	/// <summary>
	/// Waits one frame before spawning the throw effect at the position captured at the throw.
	/// </summary>
	IEnumerator PlayEffectJavelin (Vector3 transformPos) 
	{
		yield return null;
		Transform effectJavelin = MonoBehaviour.Instantiate(JavelinParticleSystem, transformPos, Quaternion.identity);
	}

	/// <summary>
	/// Horizontal speed is fixed at balisticSpeed, so the flight time is the horizontal distance
	/// divided by that speed. Vertical speed is diffY/t + 0.5*g*factor*t. For example, 100 units
	/// away at speed 50 gives t = 2; with diffY 0 and factor 1 that gives 9.81 upward.
	/// </summary>
	private Vector3 calculateBestThrowSpeed (Vector3 origin, Vector3 target)
	{
		Vector3 diff = target - origin;
		Vector3 diffXZ = diff;
		diffXZ.y = 0f;

		float diffY = diff.y;
		float magDiffXZ = diffXZ.magnitude;
		float throwTime = magDiffXZ / balisticSpeed;
		float y = 0f;
		y = diffY/throwTime + 0.5f * Physics.gravity.magnitude * balisticAddForceFactor * throwTime;
		float xzSpeed = magDiffXZ / throwTime;
		Vector3 dir = diffXZ.normalized;
		dir *= xzSpeed;
		dir.y = y;
		return dir;
	}

	/// <summary>
	/// Same solution with the flight time fixed at javelinThrowTime. For example, 200 units away
	/// over 5 seconds gives a horizontal speed of 40; with diffY -20 the vertical speed is -4 +
	/// 0.5*9.81*7*5 = 167.675.
	/// </summary>
	private Vector3 calculateJavelinThrowSpeed (Vector3 origin, Vector3 target){
		Vector3 diff = target - origin;
		Vector3 diffXZ = diff;
		diffXZ.y = 0f;

		float diffY = diff.y;
		float magDiffXZ = diffXZ.magnitude;

		float throwTime = javelinThrowTime;
		float y = 0f;
		y = diffY/throwTime + 0.5f * Physics.gravity.magnitude * javelinFactor * throwTime;
		float xzSpeed = magDiffXZ / throwTime;
		Vector3 dir = diffXZ.normalized;
		dir *= xzSpeed;
		dir.y = y;
		return dir;
	}

	// ------------------------------------------------------
	void OnTriggerEnter(Collider other) {
		// Colliders belonging to its own launcher and anything touched after exploding are
		// ignored.
		if(exploded || other.transform.root == parentLauncher){
			return;
		}

		// Ballistic rockets hit units only while falling and only when balisticHitGround is false.
		// Terrain and water always end the flight as a miss.
		if(GuidanceType == RocketGuidanceTypes.Balistic){
			if(other.CompareTag(damageName)){
				if(!balisticHitGround&&isFalling){
					attackTarget = other.transform.root;
					exploded = true;
					Detonate (true);
				}
			}else if(other.CompareTag(levelName)){
				exploded = true;
				Detonate (false);		// he missed
			}else if(other.CompareTag(waterName)){
				exploded = true;
				isHitWater = true;
				Detonate (false);		// he missed
			}
		}else{
			if(other.CompareTag(damageName)){
				if(homingFriendlyHit||(!isFriendUnit(other.transform))){
					attackTarget = other.transform.root;
					exploded = true;
					Detonate (true);
				}
				
			}else if(other.CompareTag(levelName)){
				// A homing rocket passes through terrain while it still has a lastTarget. It only
				// detonates on terrain once the target is lost.
				if(lastTarget == null){
					exploded = true;
					Detonate (false);		// he missed
				}
			}else if(other.CompareTag(waterName)){
				isHitWater = true;
				exploded = true;
				Detonate (false);		// he missed
			}		
		}
	}

	private bool isFriendUnit(Transform unitTransform){
		// An object whose root has no UnitStatusControl counts as not friendly, so a homing rocket
		// can hit it.
		if(unitTransform.root.GetComponent<UnitStatusControl>() == null){
			return false;
		}
		return isFriend(unitTransform.root.GetComponent<UnitStatusControl>().playerId);
	}

	public void Detonate (bool isHitTarget) {
		// Area damage is applied at the rocket's position on every detonation, hit or miss,
		// credited to the launcher's unit.
		tm.Damage (transform.position, damageArea, damageType, damage, parentUnitStatus);

		if(isHitTarget){
			// Hit effects depend on the target: buildings and objects without unit status get the
			// stone effect at the damage hit point, non-infantry units get the armor effect, and
			// infantry get a plain explosion.
			UnitStatusControl target = attackTarget.GetComponent<UnitStatusControl>();
			if(target != null){
				if(target.isBuilding){
					PlayHitStoneEffect (tm.getDamageHitPoint(transform));
				}else if(!target.isInfantry){
					PlayHitArmorEffect (tm.getDamageHitPoint(transform));
				}else{
					PlayExplosionEffect (transform.position);
				}
			}else{
				PlayHitStoneEffect (tm.getDamageHitPoint(transform));
			}
		}else if(balisticHitGround){
			if(isHitWater){
				PlayHitWaterEffect (tm.getGroundHitPoint(transform.position));
			}else{
				PlayHitStoneEffect (tm.getGroundHitPoint(transform.position));
			}
		}else{
			PlayExplosionEffect (transform.position);
		}
		returnToUnit ();
	}

	/// <summary>
	/// Used when the rocket is shot down. It plays an explosion but applies no area damage before
	/// resetting.
	/// </summary>
	private void blocked(){
		PlayExplosionEffect (transform.position);
		exploded = true;
		returnToUnit();
	}

	// ----------------------------------
	void PlayExplosionEffect (Vector3 position) {
		if(explosionPrefab) {
			explosion = Instantiate(explosionPrefab, position, Quaternion.identity);
		}
	}

	void PlayHitArmorEffect (Vector3 position) {
		if(explosionPrefab) {
			explosion = Instantiate(explosionPrefab, position, Quaternion.identity);
		}
	}

	void PlayHitStoneEffect (Vector3 position) {
		if(explosionPrefab) {
			explosion = Instantiate(explosionPrefab, position, Quaternion.identity);
		}
	}

	/// <summary>
	/// hitWaterPrefab may be the explosionPrefab set in Awake as its fallback.
	/// </summary>
	void PlayHitWaterEffect (Vector3 position) {
		if(hitWaterPrefab) {
			explosion = Instantiate(hitWaterPrefab, position, Quaternion.identity);
		}
	}
	// ------------------------------------------------------
	public void show(bool isShow){
		// Renderers are queried again on every call, so children added later are also shown or
		// hidden.
		meshRendererList = GetComponentsInChildren<MeshRenderer>();
		if(meshRendererList != null){
			for(int i=0;i<meshRendererList.Length;i++){
				meshRendererList[i].enabled = isShow;
			}
		}
	}

	public void setRocketInfo(RocketGuidanceTypes type, string teamIdInput, string playerIdInput, Transform parentLauncherInput){
		GuidanceType = type;
		teamId = teamIdInput;
		playerId = playerIdInput;
		parentLauncher = parentLauncherInput;
	}

	/// <summary>
	/// A player counts as a friend when it is the rocket's own player or is in the alliance list
	/// copied at the last homing launch.
	/// </summary>
	public bool isFriend(string id){
		if(id == playerId){
			return true;
		}
		if(alliancePlayers.Contains(id)){
			return true;		
		}	
		return false;
	}

	public bool isEnemy(string id){
		if(enemyPlayers.Contains(id)){
			return true;
		}
		return false;
	}

	public void playParticaleEffect(bool isPlay){
		if(isPlay){
			if(glowParticleSystem != null){
				glowParticleSystem.Play();
				flameParticleSystem.Play();
			}
			if(tailParticleSystem){
				tailParticleSystem.Play();
			}
		}else{
			if(glowParticleSystem != null){
				glowParticleSystem.Stop();
				flameParticleSystem.Stop();
			}
			if(tailParticleSystem){
				tailParticleSystem.Stop();
			}
		}
	}

	public void setAddForceFactor(float input){
		balisticAddForceFactor = input;
	}

	public string getTeamId(){
		return teamId;
	}

	public int getHP(){
		return hp;
	}

	public bool isMarked(){
		return marked;
	}

	public void markRocket(){
		marked = true;
	}

	/// <summary>
	/// Only a flying, unmarked, undestroyed rocket from another team can be marked.
	/// </summary>
	public bool canBeMarked(string input){
		if(marked == false && rocketLaunched && hp >0 && exploded == false && input != teamId)
		{
			return true;
		}else{
			return false;
		}
	}

	public bool canBeAttacked(string input){
		if(rocketLaunched && exploded == false && hp >0 && input != teamId)
		{
			return true;
		}else{
			return false;
		}
	}

	public bool canBeAttacked(){
		if(rocketLaunched && hp >0 && exploded == false)
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// The exact negation of the parameterless canBeAttacked.
	/// </summary>
	public bool canNotBeAttacked(){
		if(!rocketLaunched || hp <=0 || exploded == true)
		{
			return true;
		}else{
			return false;
		}
	}

	public void getDamage(int input){
		hp -= input;

		// Reaching zero shoots the rocket down through blocked, which resets it through
		// returnToUnit.
		if(hp <= 0){
			blocked();	
		}
	}

	/// <summary>
	/// During flight the aim point is detached from the rocket, so destroying the rocket alone
	/// would leave it in the scene.
	/// </summary>
	public void destroyMissileTarget(){
		if(missileTarget){
			Destroy(missileTarget.gameObject);
		}
	}

	private void returnToUnit(){
		marked = false;
		hp = startHP;
		if(missileTarget){
			missileTarget.parent = transform;
			missileTarget.localPosition = Vector3.zero;
		}
		if(rigid){
			rigid.useGravity = false;
			rigid.velocity = Vector3.zero;
		}
		if(glowParticleSystem){
			glowParticleSystem.Stop();
			flameParticleSystem.Stop();
		}
		if(tailParticleSystem){
			tailParticleSystem.Stop();
		}

		if(isScudMissile){
			scudMissilePulled = false;
		}

		// With a launcher, the rocket is parked at hidePos with its flags and collider cleared,
		// ready to fire again. Without one, the rocket object is destroyed.
		if(parentLauncher){
			exploded = false;
			rocketLaunched = false;
			myCollider.enabled = false;
			transform.parent = parentLauncher;
			transform.localPosition = hidePos;
		}else{
			transform.position = hidePos;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// True gives a dynamic body under gravity. False makes it kinematic, so physics no longer
	/// moves it.
	/// </summary>
	public void setGravity(bool input){
		if(rigid == null){
			rigid = GetComponent<Rigidbody>();
		}
		if(rigid){
			if(input){
				rigid.useGravity = true;
				rigid.isKinematic = false;
			}else{
				rigid.useGravity = false;
				rigid.isKinematic = true;
			}
		}
	}
}
