/*
 * Drives a helicopter-mounted weapon through a fixed-step state machine. The weapon is either a
 * set of cannons firing pooled bullets or a set of rocket tubes. While the turret is free, each
 * FixedUpdate takes the target and attack type from the root Commander. TrackPosition starts an
 * engagement once the root Propeller reports aim and the target is in range. The engagement then
 * runs prepareFire, fire, finishFire and reload in that order, each on its own countdown, and the
 * HelicopterDriver is frozen during the first two. Ammunition is created once, a frame after
 * Start, and reused afterwards; the static helpers turn a transform toward a point in steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketTurretHeli : MonoBehaviour {
    public string name = string.Empty;
    public int weaponType = 0;
    /// <summary>
    /// A value of 3 skips the check that the commander's current attack type matches this one; any
    /// other value must equal that type or the turret will not engage.
    /// </summary>
    public int attackTargetType = 3;
    public float range;
    public RocketGuidanceTypes GuidanceType;
    public GameObject RocketTypesPrefab;
    public GameObject RocketTypesPrefabAdvanced;
    /// <summary>
    /// Phase durations in seconds. Each is counted down by Time.fixedDeltaTime in FixedUpdate and
    /// restored to its full value when its phase ends.
    /// </summary>
    public float prepareFireTime = 3;
    public float fireTime = 0.25f;
    public float finishFireTime = 1;
    /// <summary>
    /// For rocket tubes this delay is paid once per tube during reload. For cannons it is paid once
    /// before the whole magazine counter is refilled.
    /// </summary>
    public float reloadTime = 0.25f;
    public bool isGunTube;
    public Transform[] gattingBarrels;
    /// <summary>
    /// Multiplier on the first fire interval, reached when currentGattingCount equals gattingCount.
    /// For example, with gattingCount 10, a count of 5 and a factor of 0.5, Lerp gives 0.75.
    /// </summary>
    public float gattingSpeedFactor = 1;
    private float gattingTime = 10;

    public Cannon[] cannons;
    public RocketTube[] RocketTubes;

    public LaserBeam laserBeam;

    private bool CanControlSelf = true;
    /// <summary>
    /// Yaw and pitch tolerance in degrees used by aimToPointHr and aimToPointVt. Start cuts it to 1
    /// degree for cannons and unguided rockets, so those aim tighter than homing rockets.
    /// </summary>
    private float angleCheckHr = 10f;
    private float angleCheckVt = 10f;
    private bool laserAvailable = true;
    /// <summary>
    /// ForceReloadRockets adds one rocket per tube, in tube order. ReloadRocket relies on this when
    /// it puts rockets[i] back into tube i.
    /// </summary>
    private List<Rocket> rockets = new List<Rocket>();
    public int gattingCount;
    /// <summary>
    /// Maximum horizontal scatter, applied when the target sits at full range; the scatter shrinks
    /// in proportion at shorter distances.
    /// </summary>
    public float BalisticVolleySpread;
    /// <summary>
    /// Size of the bullet pool. currentBulletNum counts down from maxBulletNum-1 to -1, so every
    /// pooled bullet is fired once per volley.
    /// </summary>
    public int maxBulletNum = 5;
    private List<BulletControl> bulletList = new List<BulletControl>();
    /// <summary>
    /// Local position where pooled bullets wait under the turret while not in flight.
    /// </summary>
    private Vector3 hidePos = Config.BULLET_HIDE_POSITION;
    public bool mainWeapon;

    /// <summary>
    /// Recomputed during each tick's phases; when it ends the tick true, the driver's movement is
    /// frozen.
    /// </summary>
    public bool freezeMove = false;

    /// <summary>
    /// currentTarget follows the commander only while CanControlSelf is true. aimedTarget and
    /// aimedAttackType are latched when an engagement starts and are used for the whole volley.
    /// </summary>
    private Transform currentTarget;
    private Transform aimedTarget;
    private UnitStatusControl aimedTargetStatus;
    private int currentAttackType;
    private int aimedAttackType;

    private int tubeSize;

    private bool AimingAtTarget = false;

    private Commander commander;

    /// <summary>
    /// Index into RocketTubes or cannons while firing. During rocket reload it is reused as the
    /// cursor over the tubes.
    /// </summary>
    private int currentVolleyTube = 0;

    private HelicopterDriver driver;

    /// <summary>
    /// Phase flags hand off to one another in order. A phase can begin in the same tick that the
    /// previous one ends, because the blocks are checked one after another. firing stays true from
    /// the start of an engagement until finishFire ends.
    /// </summary>
    private bool prepareFire;
    private bool fire;
    private bool finishFire;
    private bool reload;
    private bool firing;

    private Vector3 aimPosition;
    private float prepareFireTimer;
    private float fireTimer;
    private float finishFireTimer;
    private float reloadTimer;

    private Propeller p;

    private UnitStatusControl parentUnit;

    /// <summary>
    /// Last position seen for the commander's target. Cannons aim at it when the latched target
    /// stops being targetable.
    /// </summary>
    private Vector3 lastAimPos;
    /// <summary>
    /// Taken from the first cannon only and applied to every cannon by resetCannon.
    /// </summary>
    private Quaternion cannonStartRotation;
    private float fireDistance;
    private float spread;
    private Vector3 targetingOffset;

    private Transform currentGattingBarrel;
    private float gattingTimer = 0;
    private float gattingFactor = 1;
    private int currentGattingCount = 0;

    private bool upgraded = false;
    private ToolManager tm;

    /// <summary>
    /// Index of the next pooled bullet to fire; -1 means the magazine is empty.
    /// </summary>
    private int currentBulletNum = 0;
    private BulletControl bulletControl;

    void Awake(){
        // Fetched in Awake so that TrackPosition can measure unit distances through it.
        tm = GameTool.getToolManager ();
    }

	// Use this for initialization
	void Start () {
        // Every RocketTube among the children is registered with this turret, whether the weapon
        // is a gun or a rocket launcher.
        RocketTubes = gameObject.GetComponentsInChildren<RocketTube>();
        commander = transform.root.GetComponent<Commander>();
        parentUnit = transform.root.GetComponent<UnitStatusControl>();
        for (int i = 0; i < RocketTubes.Length; i++) {
            RocketTubes[i].setParentTurret(this);
        }
        // Timers start at full length, so the first phase waits its whole duration.
        prepareFireTimer = prepareFireTime;
        fireTimer = fireTime;
        finishFireTimer = finishFireTime;
        reloadTimer = reloadTime;

        driver = transform.root.transform.GetComponent<HelicopterDriver>();
        p = transform.root.transform.GetComponent<Propeller>();

        gattingFactor = 1;

        // Cannon mode needs at least one entry in cannons, because the rest rotation is read from
        // cannons[0].
        if (isGunTube) {
            tubeSize = cannons.Length;
            angleCheckHr *= 0.1f;
            angleCheckVt *= 0.1f;
            cannonStartRotation = cannons[0].transform.localRotation;

            for (int i = 0; i < cannons.Length; i++) {
                cannons [i].setBullet (RocketTypesPrefab);
            }
            // Ammunition is created by a coroutine rather than inline.
            StartCoroutine (firstReload ());
        } else {
            tubeSize = RocketTubes.Length;
            if (GuidanceType == RocketGuidanceTypes.None) {
                angleCheckHr *= 0.1f;
                angleCheckVt *= 0.1f;
            }
            StartCoroutine (firstReload ());
        }
	}

    IEnumerator firstReload(){
        // Waits one frame before creating the bullets or rockets.
        yield return null;
        if (isGunTube) {
            ForceReloadBullets ();
        } else {
            ForceReloadRockets ();
        }
    }
	
    void FixedUpdate() {
        // While free, the turret follows the commander's target every tick and drops any laser.
        // Once TrackPosition clears CanControlSelf, currentTarget stops being refreshed.
        if (CanControlSelf) {
            if (laserBeam) {
                stopLaserBeam();
            }
            currentTarget = commander.getCurrentAttackTarget();
            currentAttackType = commander.getCurrentAttackTargetType();
        }

        //Weapon rate reducing when gatting rocket
        if (currentGattingCount > 0) {//After fire gatting rockets, the rate goes down
            // The spin-up decays over gattingTimer. When the timer reaches zero, the count and the
            // factor return to rest; until then, the factor scales with currentGattingCount /
            // gattingCount.
            gattingTimer -= Time.fixedDeltaTime;
            if (gattingTimer <= 0) {
                gattingTimer = 0;
                currentGattingCount = 0;
                gattingFactor = 1;
            } else {
                gattingFactor = Mathf.Lerp(1, gattingSpeedFactor, currentGattingCount * 1.0f / gattingCount);
            }

            // Even-indexed barrels spin one way and odd-indexed barrels the other, at 2 degrees
            // per count per tick.
            if (currentGattingCount > 0 && gattingBarrels != null) {
                for (int i = 0; i < gattingBarrels.Length; i++) {
                    currentGattingBarrel = gattingBarrels[i];
                    if (i % 2 == 0) {
                        currentGattingBarrel.RotateAround(currentGattingBarrel.position, currentGattingBarrel.forward, 2 * currentGattingCount);
                    } else {
                        currentGattingBarrel.RotateAround(currentGattingBarrel.position, currentGattingBarrel.forward, -2 * currentGattingCount);
                    }
                }
            }
        }

        //Check if the weapon target still suit the current targets
        if (isGunTube) {
            // With no usable target, meaning a commander status other than 3, no target or a
            // mismatched attack type, cannons return to rest and the tick ends. An engagement
            // already under way (AimingAtTarget) carries on.
            if (commander.getStatus() != 3 || currentTarget == null || 
                (attackTargetType != 3 && currentAttackType != attackTargetType)) {
                if (!AimingAtTarget) {
                    resetCannon();
                    return;
                }
            }
        }

        //额外加的，原来的判断似乎不完善,会出现武器调回初始位置的情况
        if (currentTarget != null && attackTargetType != 3 && currentAttackType != attackTargetType) {
            // Any phase in progress also pauses while the attack type mismatches, because this
            // return comes before all phase handling.
            return;
        }

        //is the turret being controlled by commander
        if (CanControlSelf) {
            freezeMove = false;
            //Don't know why this can not be used dierectly, should be something wrong with the commander system
            if (currentTarget != null) {
                // Stored every tick the target is seen. It is the fallback aim point for cannons
                // later in the volley.
                lastAimPos = currentTarget.position;
                // May latch the target, set prepareFire and take the turret off commander control
                // for this and later ticks.
                TrackPosition(currentTarget.position);
            }
            if (laserBeam) {
                stopLaserBeam();
            }
        } else if (laserBeam) {
            // While engaged, the laser stays on the target as long as that target can be
            // interrupted. Otherwise the laser is shut off.
            if (aimedTargetStatus && aimedTargetStatus.canBeInterupted()) {
                openLaserBeam(currentTarget);
                aimedTargetStatus.interupt();
            } else {
                stopLaserBeam();
            }
        }

        if (AimingAtTarget) {
            //prepare to fire
            if (prepareFire) {
                // The helicopter is held still while the weapon winds up.
                freezeMove = true;
                if (prepareFireTimer > 0) {
                    prepareFireTimer -= Time.fixedDeltaTime;
                } else {
                    // Only this first interval is scaled by gattingFactor. For example, a fireTime
                    // of 0.25 with a factor of 0.75 gives 0.1875; later shots reset to plain
                    // fireTime.
                    prepareFireTimer = prepareFireTime;
                    prepareFire = false;
                    fire = true;

                    if (currentGattingCount > 0) {
                        fireTimer = fireTime * gattingFactor;
                    } else {
                        fireTimer = fireTime;
                    }

                    currentVolleyTube = 0;
                }
            }
            //fire the rockets one by one
            if (fire) {
                freezeMove = true;
                if (!isGunTube) {
                    // Rocket volleys fire one tube per interval until every tube has launched.
                    if (currentVolleyTube < tubeSize) {
                        if (fireTimer > 0) {
                            fireTimer -= Time.fixedDeltaTime;
                        } else {
                            if (GuidanceType == RocketGuidanceTypes.None) {
                                //balistic rockets don't track the target, the fire direction is fixed
                                //the range and spread is restricted by this game, no relation to physical calculation in real world
                                spread = fireDistance / range * BalisticVolleySpread;
                                targetingOffset = new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread));
                                // Unguided rockets use aimPosition, stored when the engagement
                                // started, not the target's current position.
                                RocketTubes[currentVolleyTube].FireTube(aimPosition, aimedAttackType, targetingOffset);
                            } else if (GuidanceType == RocketGuidanceTypes.Homing) {
                                //guided rockets track the target, fire direction is calculated before launch
                                if (hasAimedTarget()) {
                                    RocketTubes[currentVolleyTube].FireTube(aimedTarget, aimedAttackType);
                                } else {
                                    // A homing volley ends early when the latched target is gone
                                    // or no longer targetable.
                                    fire = false;
                                    finishFire = true;
                                    finishFireTimer = finishFireTime;
                                    currentVolleyTube = 0;
                                }
                            }
                            //current tube finish, reset the timer and fire the next tube
                            fireTimer = fireTime;
                            currentVolleyTube++;
                        }
                    } else {//all tubes have been fired, finish volley
                        fire = false;
                        finishFire = true;
                        finishFireTimer = finishFireTime;
                        currentVolleyTube = 0;
                    }
                } else {
                    // Cannons fire one bullet per interval, round-robin over the cannons, until
                    // the counter drops below zero. With maxBulletNum 5, indices 4 to 0 fire five
                    // shots.
                    if (currentBulletNum >= 0) {
                        if (fireTimer > 0) {
                            fireTimer -= Time.fixedDeltaTime;
                        } else {
                            if (hasAimedTarget()) {
                                // The cannon is given the live target when it is still targetable.
                                // Otherwise the cannon has its target cleared and fires at
                                // lastAimPos.
                                cannons[currentVolleyTube].setAttackTarget(aimedTarget);
                                cannons[currentVolleyTube].fireBullet(bulletList[currentBulletNum], aimedTarget.position, aimedAttackType);
                            } else {
                                cannons[currentVolleyTube].setAttackTarget(null);
                                cannons[currentVolleyTube].fireBullet(bulletList[currentBulletNum], lastAimPos, aimedAttackType);
                            }
                            currentBulletNum--;
                            fireTimer = fireTime;
                            currentVolleyTube++;
                            // Wraps back to the first cannon, so shots alternate across all
                            // cannons.
                            if (currentVolleyTube >= tubeSize) {
                                currentVolleyTube = 0;
                            }
                        }
                    } else {
                        fire = false;
                        finishFire = true;
                        finishFireTimer = finishFireTime;
                        currentVolleyTube = 0;
                    }
                }
            }
            //finish fire, wait a little while and reload (rocket tube have ammo limitation)
            if (finishFire) {
                freezeMove = false;
                if (finishFireTimer > 0) {
                    finishFireTimer -= Time.fixedDeltaTime;
                } else {
                    // firing is cleared here, so isFiring reports false during reload.
                    finishFireTimer = finishFireTime;
                    finishFire = false;
                    reload = true;
                    reloadTimer = reloadTime;
                    firing = false;
                }
            }
            //reload and return to nature state
            if (reload) {
                freezeMove = false;
                // Cannons wait once and then refill the counter. The same pooled bullet objects
                // are reused, not recreated.
                if (isGunTube) {
                    if (reloadTimer > 0) {
                        reloadTimer -= Time.fixedDeltaTime;
                    } else {
                        reloadTimer = reloadTime;
                        currentVolleyTube = 0;
                        currentBulletNum = maxBulletNum-1;

                        reload = false;
                        // Hands control back to the commander, so TrackPosition can start a new
                        // engagement on the next tick.
                        AimingAtTarget = false;
                        CanControlSelf = true;
                    }
                } else {
                    // Rocket tubes reload one per reloadTime; ReloadRocket leaves still-loaded
                    // tubes untouched.
                    if (currentVolleyTube < tubeSize) {
                        if (reloadTimer > 0) {
                            reloadTimer -= Time.fixedDeltaTime;
                        } else {
                            reloadTimer = reloadTime;
                            ReloadRocket(currentVolleyTube);
                            currentVolleyTube++;
                        }
                    } else {
                        currentVolleyTube = 0;
                        reload = false;
                        AimingAtTarget = false;
                        CanControlSelf = true;
                    }
                }
            }
        } else if (isGunTube) {
            // A cannon that is not aiming returns to its rest rotation every tick.
            resetCannon();
        }

        if(freezeMove){
            // Reached only when prepareFire or fire set the flag during this tick.
            driver.freezeMove();
        }
    }

    /// <summary>
    /// Puts the rocket created for tube num back into it, hidden, and does nothing if the tube is
    /// still loaded. rockets[num] must already exist from ForceReloadRockets.
    /// </summary>
    public void ReloadRocket(int num) {
        if (!RocketTubes[num].RocketLoaded) {
            rockets[num].show(false);
            RocketTubes[num].LoadTube(rockets[num]);
            RocketTubes[num].RocketLoaded = true;
        }
    }

    /// <summary>
    /// Empties each tube and loads a freshly instantiated, hidden rocket into it. Each rocket is
    /// tagged with guidance, team, player and root owner and is parented to its tube. A tube gets a
    /// new rocket only if RemoveRocket left it unloaded.
    /// </summary>
    public void ForceReloadRockets() {
        for (int i = 0; i < RocketTubes.Length; i++) {
            // Remove any existing rocket in the tube
            if (RocketTubes[i].RocketLoaded) {
                RocketTubes[i].RemoveRocket();
            }
            if (!RocketTubes[i].RocketLoaded) {
                GameObject m = Instantiate(RocketTypesPrefab, Vector3.zero, Quaternion.identity); // Spawn a new missile
                rockets.Add(m.GetComponent<Rocket>()); // Add it to the list of current missiles
                rockets[rockets.Count - 1].setRocketInfo(GuidanceType, parentUnit.teamId, parentUnit.playerId, transform.root);
                m.transform.parent = RocketTubes[i].transform;
                rockets[rockets.Count - 1].show(false);
                RocketTubes[i].LoadTube(rockets[rockets.Count - 1]);
                RocketTubes[i].RocketLoaded = true;
            }
        }
        //update weapon status info panel
        transform.root.GetComponent<UnitStatusControl>().refreshViewAfterReload();
    }

    /// <summary>
    /// Instantiates maxBulletNum bullets from the current prefab. Each is parented to the turret,
    /// parked at hidePos and tied to the root unit and this turret.
    /// </summary>
    public void ForceReloadBullets() {

        for (int i = 0; i < maxBulletNum; i++) {
            GameObject bullet = Instantiate(RocketTypesPrefab, Vector3.zero, transform.rotation); // Spawn a new missile
            bullet.transform.parent = transform;
            bullet.transform.localPosition = hidePos;
            bulletControl = bullet.GetComponent<BulletControl>();
            bulletControl.unit = transform.root.GetComponent<UnitStatusControl>();
            bulletControl.turret = transform;

            bulletList.Add(bulletControl);
        }
        //update weapon status info panel
        transform.root.GetComponent<UnitStatusControl>().refreshViewAfterReload();
        // Points the counter at the last pooled bullet, so the next volley fires the whole list.
        currentBulletNum = bulletList.Count-1;
    }

    public void SetTarget(Transform targetIn) {
        currentTarget = targetIn;
    }

    /// <summary>
    /// Puts every cannon back to the rotation the first cannon had at Start.
    /// </summary>
    private void resetCannon() {
        for (int i = 0; i < cannons.Length; i++) {
            cannons[i].transform.localRotation = cannonStartRotation;
        }
    }

    /// <summary>
    /// When the Propeller reports aim, the turret is marked aiming, even if the target is out of
    /// range, in which case no phase starts. In range, with a targetable target, the target and
    /// attack type are latched, prepareFire is armed and commander control is released.
    /// </summary>
    private void TrackPosition(Vector3 positionToTrack) {

        if (isGunTube) {
            if (p.isTargetAimed()) {
                AimingAtTarget = true;
                fireDistance = tm.unitDistance(transform.root, currentTarget);
            
                if (fireDistance <= range) {
                    aimedTarget = currentTarget;
                    if (aimedTarget) {
                        aimedTargetStatus = aimedTarget.root.GetComponent<UnitStatusControl>();
                    }
                        
                    if (hasAimedTarget()) {
                        aimedAttackType = currentAttackType;
                        prepareFire = true;
                        aimPosition = positionToTrack;
                        prepareFireTimer = prepareFireTime;

                        CanControlSelf = false;
                        firing = true;
                    }
                }
                // Cannons are also pointed each tick, even if the target is out of range.
                for (int i = 0; i < cannons.Length; i++) {
                    Vector3 target = positionToTrack;

                    // Zeroing the local x turns LookAt into pitch only; for example, a local (3,
                    // 2, 10) becomes (0, 2, 10).
                    target = cannons[i].transform.InverseTransformPoint(target);
                    target.x = 0;
                    target = cannons[i].transform.TransformPoint(target);

                    //calculte targeting (calculated target is balistic rocket fireing direction)
                    cannons[i].transform.LookAt(target);
                }
            } else {
                AimingAtTarget = false;
            }
        } else {
            //Check if this tube is aimed at the position
            if (p.isTargetAimed()) {
                AimingAtTarget = true;
                fireDistance = tm.unitDistance(transform.root, currentTarget);
                if (fireDistance <= range) {
                    aimedTarget = currentTarget;
                    if (aimedTarget) {
                        aimedTargetStatus = aimedTarget.root.GetComponent<UnitStatusControl>();
                            
                        // The laser opens only on a target that can be interrupted, and it
                        // interrupts that target at once.
                        if (laserBeam && aimedTargetStatus && aimedTargetStatus.canBeInterupted()) {
                            openLaserBeam(currentTarget);
                            aimedTargetStatus.interupt();
                        } else if (laserBeam) {
                            stopLaserBeam();
                        }
                    }
                        
                    if (hasAimedTarget()) {
                        aimedAttackType = currentAttackType;
                        prepareFire = true;
                        aimPosition = positionToTrack;
                        prepareFireTimer = prepareFireTime;
                        CanControlSelf = false;
                        firing = true;
                    }
                }
            } else {
                AimingAtTarget = false;
            }
        }
    }

    /// <summary>
    /// Flattens the target to the transform's height and signs the yaw angle by cross.y. The turn
    /// step is rotAngle × speed × dt. For example, at 90 degrees, unguided, a speed of 100 and a dt
    /// of 0.02, rotAngle is 0.51 and the step is 1.02 degrees. Returns true once inside
    /// angleCheckHr; it needs a RocketTurretHeli under trans.
    /// </summary>
    public static bool aimToPointHr(Transform trans,Vector3 targetPoint, float rotationSpeed) {
        RocketTurretHeli rkt=trans.GetComponentInChildren<RocketTurretHeli>();
        Vector3 target = targetPoint;
        bool finish = false;
        target.y = trans.position.y;
        float angle = Vector3.Angle(target - trans.position, trans.forward);
        Vector3 cross = Vector3.Cross(trans.forward, target - trans.position);

        if (cross.y < 0) {
            angle = -angle;
        }

        float rotAngle=0;
        if(rkt.GuidanceType==RocketGuidanceTypes.None){
            rotAngle= Mathf.Abs(angle) / 180f+0.01f;
        }else{
            rotAngle = Mathf.Abs(angle) / 180f+0.1f;
        }
        
        if (angle < -rkt.angleCheckHr) {
            trans.RotateAround(trans.position, trans.up, -1 * rotAngle * rotationSpeed * Time.fixedDeltaTime);
        } else if (angle > rkt.angleCheckHr) {
            trans.RotateAround(trans.position, trans.up, rotAngle * rotationSpeed * Time.fixedDeltaTime);
        } else {
            finish=true;
        }
        return finish;
    }
    /// <summary>
    /// The pitch counterpart of aimToPointHr. It copies trans's world x into the target, signs the
    /// angle by cross.x, rotates about trans.right and returns true once inside angleCheckVt.
    /// </summary>
    public static bool aimToPointVt(Transform trans,Vector3 targetPoint, float rotationSpeed) {
		RocketTurretHeli rkt=trans.GetComponentInChildren<RocketTurretHeli>();
        Vector3 target = targetPoint;
        bool finish = false;
        target.x = trans.position.x;
		float angle = Vector3.Angle (target - trans.position, trans.forward);
		Vector3 cross = Vector3.Cross(trans.forward, target - trans.position);
		
		if (cross.x < 0) {
			angle = -angle;
		}

        float rotAngle = 0;
        if (rkt.GuidanceType == RocketGuidanceTypes.None) {
            rotAngle = Mathf.Abs(angle) / 180f + 0.01f;
        } else {
            rotAngle = Mathf.Abs(angle) / 180f + 0.1f;
        }
		if (angle < -rkt.angleCheckVt) {
            trans.RotateAround(trans.position, trans.right, -1 * rotAngle * rotationSpeed * Time.fixedDeltaTime);
        } else if (angle > rkt.angleCheckVt) {
            trans.RotateAround(trans.position, trans.right, rotAngle * rotationSpeed * Time.fixedDeltaTime);
        } else {
            finish = true;
        }
        return finish;
    }

    /// <summary>
    /// Works only once. The new prefab affects only ammunition created afterwards by the
    /// ForceReload methods, and range grows by the configured bonus fraction.
    /// </summary>
    public void upgradeWeapon() {
        if (upgraded) {
            return;
        }
        upgraded = true;

        if (RocketTypesPrefabAdvanced) {
            RocketTypesPrefab = RocketTypesPrefabAdvanced;
        }
        range *=  (1+Config.LEVELUP_TURRET_RANGE_BONUS);
    }

    public bool isUpgraded() {
        return upgraded;
    }

    /// <summary>
    /// True only when a target is latched, its status component was found and the status reports
    /// the unit as targetable.
    /// </summary>
    public bool hasAimedTarget() {
        if (aimedTarget != null && aimedTargetStatus != null && aimedTargetStatus.isTargetableUnit()) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Ignored when lasers are unavailable, when the target is null or when the beam is already on
    /// that target.
    /// </summary>
    public void openLaserBeam(Transform target) {
        if (!laserAvailable || target == null || target == laserBeam.CurrentTarget) {
            return;
        }
        laserBeam.AssignNewTarget(target);
    }

    public void stopLaserBeam() {
        // Does nothing when the beam has no current target.
        if (laserBeam.CurrentTarget == null)
            return;
        if (laserBeam) {
            laserBeam.StopLaserFire();
        }
    }

    public void cleanTarget() {
        // Shuts off the laser, if there is one, through stopLaserBeam.
        if (laserBeam) {
            stopLaserBeam();
        }
    }

    public void setLaserAvailable() {
        laserAvailable = true;
    }

    /// <summary>
    /// Destroys every rocket, after destroyMissileTarget, and every pooled bullet, skipping entries
    /// that are already null.
    /// </summary>
    public void destroyRockets() {
        if (rockets != null) {
            for (int i = 0; i < rockets.Count; i++) {
                if (rockets[i] != null) {
                    rockets[i].destroyMissileTarget();
                    Destroy(rockets[i].gameObject); // Destroy the missiles 
                }
            }
        }
        if (bulletList != null) {
            for (int i = 0; i < bulletList.Count; i++) {
                if (bulletList[i] != null) {
                    Destroy(bulletList[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// True from the start of an engagement until its finishFire phase ends.
    /// </summary>
    public bool isFiring() {
        return firing;
    }
}
