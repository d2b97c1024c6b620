/*
 * Runs an infantry unit's weapon on each physics step. While the unit is in attack state and
 * facing an enemy (or, when garrisoned, while its firebase commander is in attack state), it
 * spaces out calls to OpenFire by shootDelay. Each call starts a short fire animation, after which
 * the gun re-reads the commander's target and fires pooled bullets, grenades or homing rockets
 * that Start created and parked under the unit. With laser aim on (always for type 2), a shot at a
 * non-air target can start an aiming countdown that drives the LaserBeam and a time panel. If the
 * aim holds for the whole countdown, an air strike is called and a cooldown begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGun : MonoBehaviour {
    public string name = string.Empty;
    public int type;//0 = gun, 1 = rocket, 2 = laser
    public float range;
    public float shootDelay;
    /// <summary>
    /// Compared with the commander's current attack target type before firing; 3 lets the gun fire
    /// at any type.
    /// </summary>
    public int attackTargetType;
    /// <summary>
    /// Spread grows with distance: fire and fireGrenade use spread * distance / range, so spread 4
    /// at 25 units with range 50 allows offsets up to 2 units.
    /// </summary>
    public float spread;
    /// <summary>
    /// Both the bullet pool size and the number of bullets per shot; Start raises values below 1 to
    /// 1, and fire reads bulletList[0..bulletNum-1].
    /// </summary>
    public int bulletNum = 1;
    public int grenadeNum = 1;
    public int rocketNum = 1;
    public float grenadeThrowFactor = 2f;
    /// <summary>
    /// Seconds a grenade throw blocks the next one; it is counted down in FixedUpdate and must
    /// reach exactly 0 before another throw.
    /// </summary>
    public float grenadeTime = 8f;

    public GameObject bullet;
    public GameObject bulletAdvanced;
    public GameObject grenade;
    public GameObject grenadeAdvanced;
    public GameObject missile;
    public GameObject missileAdvanced;

    /// <summary>
    /// One clip is picked at random per shot; fire indexes this array without a length check.
    /// </summary>
    public AudioClip[] fireSound;
    public AudioClip[] grenadeSound;

    /// <summary>
    /// Set by OpenFire; while true, FixedUpdate counts fireTimer down and then resolves the shot.
    /// </summary>
    public bool inFireAnimation = false;
    public float fireTime;

    public Transform gunfire;
    public Transform rifleMuzzle;
    public Transform grenadeMuzzle;
    public bool unlockGrenade = false;

    public LaserBeam laserBeam;
    public bool laserAim = false;

    /// <summary>
    /// Projectile pools filled once in Start; shots reuse these instances instead of creating new
    /// ones.
    /// </summary>
    private List<BulletControl> bulletList = new List<BulletControl>();
    private List<Rocket> grenedeList = new List<Rocket>();
    private List<Rocket> rocketList = new List<Rocket>();

    private Vector3 hidePos = Config.BULLET_HIDE_POSITION;
    private Transform attackTarget;
    private int currentAttackType;

    /// <summary>
    /// Seconds since the last OpenFire; it grows every step and is compared with shootDelay.
    /// </summary>
    private float shootTimeCheck;

    private InfantryCommander commander;
    private UnitStatusControl unit;
    private float time;
    private GameObject b;
    private AudioSource audio;
    private Infantry infantry;

    private float fireTimer;
    private float fireDistance;
    private float fireSpreadFactor;
    private Vector3 fireStartPosition;
    private Vector3 fireTargetPosition;
    private Transform targetBeacon;
    private ParticleSystem gunfireParticle;
    private ParticleSystem grenadeParticle;
    private BulletControl bulletControl;
    private Rocket rocket;
    private float grenadeTimer;

    private UnitStatusControl targetStatus;

    public int airSupportType = 108; 
    private AirSupport airSupport;
    /// <summary>
    /// Aiming state: aimingTimer counts the countdown, aimingTarget is the target being marked,
    /// airSupportCalled keeps a strike to one per period, and aimCoolDownTimer blocks a new aim
    /// after a strike.
    /// </summary>
    private bool aiming;
    private float aimingTimer;
    public float aimingTime = 12f;
    public float aimingRange = 75f;
    private bool airSupportCalled;
    private Transform aimingTarget;
    private TimePanel timePanel;
    private bool upgraded;
    public float aimCoolDownTime = 3f;
    private float aimCoolDownTimer;

    private ToolManager tm;

	/// <summary>
	/// Awake caches the sound source, muzzle particles, time panel and tool manager; the commander
	/// and air support are looked up later in Start.
	/// </summary>
	void Awake(){		
		audio = transform.Find("WeaponSound").GetComponent<AudioSource>();
		if(audio){
			GameTool.changeAudio(audio, "MachineGun");
		}
        unit = transform.GetComponent<UnitStatusControl>();
        infantry = GetComponent<Infantry>();
        gunfireParticle = gunfire.GetComponent<ParticleSystem>();
        if (grenadeMuzzle) {
            grenadeParticle = grenadeMuzzle.GetComponent<ParticleSystem>();
        }

        createTimePanel();
        tm = GameTool.getToolManager();
	}
    
    /// <summary>
    /// Start must run before FixedUpdate uses commander; types 0 and 2 fill the bullet and grenade
    /// pools, type 1 fills the rocket pool.
    /// </summary>
    void Start() {
        commander = transform.GetComponent<InfantryCommander>();
        airSupport = gameObject.AddComponent<AirSupport>(); 
        if (bulletNum < 1) {
            bulletNum = 1;
        }
        if (type == 0 || type == 2) {
            firstReloadBullet();
        }
        else if (type == 1) {
            firstReloadRocket();
        }
    }

	/// <summary>
	/// Each type block first advances cooldowns, keeps or drops the aim and resolves a finished
	/// fire animation; the shared block at the end then decides whether to begin a new fire
	/// animation.
	/// </summary>
	void FixedUpdate () {
        if (type == 0) {
            // Can aim at target
            if (laserAim) {
                // Clamped at 0 so the `<= 0` check that permits a new aim passes on the step after
                // it runs out.
                if (aimCoolDownTimer > 0) {
                    aimCoolDownTimer -= Time.fixedDeltaTime;
                }
                else {
                    aimCoolDownTimer = 0;
                }

                // grenadeTimer can dip below zero for one step; snapping it to 0 here lets the
                // `grenadeTimer == 0` test for a new throw succeed.
                if (grenadeTimer > 0) {
                    grenadeTimer -= Time.fixedDeltaTime;
                }
                else {
                    grenadeTimer = 0;
                }

                if (aiming) {
                    if (aimingTimer > 0f) {
                        aimingTimer -= Time.fixedDeltaTime;
                        // The aim holds only while the current attack target has the same root as
                        // the aimed one, can still be attacked by this team and stays within
                        // aimingRange horizontally; any failure cancels it.
                        if (aiming && aimingTarget != null && attackTarget != null && attackTarget.root == aimingTarget.root && targetStatus && !targetStatus.canNotBeAttacked(unit.teamId) && tm.getDistanceHr(transform.position, attackTarget.position) < aimingRange) {
                            updateLaserBeam();
                            // Update Time Function
                            if (timePanel) {
                                timePanel.loadTimer(aimingTimer);
                            }
                        }
                        else {
                            stopAiming();
                        }
                    }
                    else {
                        // The countdown ran out with the aim held: the strike is called before
                        // stopAiming clears aimingTarget, because callAirSupport prefers that
                        // target.
                        if (!airSupportCalled) {
                            airSupportCalled = true;
                            callAirSupport();
                            aimCoolDownTimer = aimCoolDownTime;
                        }
                        stopAiming();
                    }
                }

                if (inFireAnimation) {
                    if (fireTimer > 0) {
                        fireTimer -= Time.fixedDeltaTime;
                    }
                    else {
                        // The target is re-read at the end of the animation, so the shot goes to
                        // the commander's current target rather than the one present at OpenFire.
                        attackTarget = commander.getCurrentAttackTarget();
                        currentAttackType = commander.getCurrentAttackTargetType();
                        if (attackTarget) {
                            targetStatus = attackTarget.root.GetComponent<UnitStatusControl>();
                        }
                        if (attackTarget) {
                            // A grenade is thrown only when unlocked, a prefab is set, the target
                            // type is 1 and the grenade cooldown is zero; otherwise the rifle
                            // fires.
                            if (unlockGrenade && grenade && currentAttackType == 1 && grenadeTimer == 0) {
                                fireGrenade(attackTarget.position);
                                grenadeTimer = grenadeTime;
                            }
                            else {
                                fire(attackTarget.position);
                            }

                            // Start Aiming Period
                            if (!targetStatus.isAirUnit && !aiming && aimCoolDownTimer <= 0) {
                                startAiming(attackTarget);
                            }
                        }
                        // The animation ends even if no target was found, so the next shot waits
                        // for OpenFire again.
                        fireTimer = 0;
                        inFireAnimation = false;
                    }
                }

                shootTimeCheck += Time.fixedDeltaTime;
            }
            else {
                // Same shot resolution without aiming, so targetStatus is not read here.
                if (grenadeTimer > 0) {
                    grenadeTimer -= Time.fixedDeltaTime;
                }
                else {
                    grenadeTimer = 0;
                }

                if (inFireAnimation) {
                    if (fireTimer > 0) {
                        fireTimer -= Time.fixedDeltaTime;
                    }
                    else {
                        attackTarget = commander.getCurrentAttackTarget();
                        currentAttackType = commander.getCurrentAttackTargetType();
                        if (attackTarget) {
                            if (unlockGrenade && grenade && currentAttackType == 1 && grenadeTimer == 0) {
                                fireGrenade(attackTarget.position);
                                grenadeTimer = grenadeTime;
                            }
                            else {
                                fire(attackTarget.position);
                            }
                        }
                        fireTimer = 0;
                        inFireAnimation = false;
                    }
                }

                shootTimeCheck += Time.fixedDeltaTime;
            }
        }
        else if (type == 1) {
            // Can aim at target
            if (laserAim) {
                if (aimCoolDownTimer > 0) {
                    aimCoolDownTimer -= Time.fixedDeltaTime;
                }
                else {
                    aimCoolDownTimer = 0;
                }

                if (aiming) {
                    if (aimingTimer > 0f) {
                        aimingTimer -= Time.fixedDeltaTime;
                        if (aiming && aimingTarget != null && attackTarget != null && attackTarget.root == aimingTarget.root && targetStatus && !targetStatus.canNotBeAttacked(unit.teamId) && tm.getDistanceHr(transform.position, attackTarget.position) < aimingRange) {
                            updateLaserBeam();
                            // Update Time Function
                            if (timePanel) {
                                timePanel.loadTimer(aimingTimer);
                            }
                        }
                        else {
                            stopAiming();
                        }
                    }
                    else {
                        if (!airSupportCalled) {
                            airSupportCalled = true;
                            callAirSupport();
                            aimCoolDownTimer = aimCoolDownTime;
                        }
                        stopAiming();
                    }
                }

                if (inFireAnimation) {
                    if (fireTimer > 0) {
                        fireTimer -= Time.fixedDeltaTime;
                    }
                    else {
                        attackTarget = commander.getCurrentAttackTarget();
                        currentAttackType = commander.getCurrentAttackTargetType();
                        if (attackTarget) {
                            targetStatus = attackTarget.root.GetComponent<UnitStatusControl>();
                        }
                        // If no attackable target is found, the flag stays set and this check
                        // repeats on every step until one is.
                        if (attackTarget && targetStatus && !targetStatus.canNotBeAttacked(unit.teamId)) {
                            fireRocket(attackTarget);
                            // Start Aiming Period
                            if (!targetStatus.isAirUnit && !aiming && aimCoolDownTimer <= 0) {
                                startAiming(attackTarget);
                            }
                            fireTimer = 0;
                            inFireAnimation = false;
                        }                        
                    }
                }

                shootTimeCheck += Time.fixedDeltaTime;
            }
            else {
                if (inFireAnimation) {
                    if (fireTimer > 0) {
                        fireTimer -= Time.fixedDeltaTime;
                    }
                    else {
                        attackTarget = commander.getCurrentAttackTarget();
                        currentAttackType = commander.getCurrentAttackTargetType();
                        if (attackTarget) {
                            fireRocket(attackTarget);
                        }
                        fireTimer = 0;
                        inFireAnimation = false;
                    }
                }

                shootTimeCheck += Time.fixedDeltaTime;
            }
        }
        else if (type == 2) {
            // Type 2 always runs the aiming logic, whatever laserAim is set to.
            if (aimCoolDownTimer > 0) {
                aimCoolDownTimer -= Time.fixedDeltaTime;
            }
            else {
                aimCoolDownTimer = 0;
            }

            if (aiming) {
                if (aimingTimer > 0f) {
                    aimingTimer -= Time.fixedDeltaTime;
                    if (aiming && aimingTarget != null && attackTarget != null && attackTarget.root == aimingTarget.root && targetStatus && !targetStatus.canNotBeAttacked(unit.teamId) && tm.getDistanceHr(transform.position, attackTarget.position) < aimingRange) {
                        updateLaserBeam();
                        // Update Time Function
                        if (timePanel) {
                            timePanel.loadTimer(aimingTimer);
                        }
                    }
                    else {
                        stopAiming();
                    }
                }
                else {
                    if (!airSupportCalled) {
                        airSupportCalled = true;
                        callAirSupport();
                        aimCoolDownTimer = aimCoolDownTime;
                    }
                    stopAiming();
                }
            }

            if (inFireAnimation) {
                if (fireTimer > 0) {
                    fireTimer -= Time.fixedDeltaTime;
                }
                else {
                    attackTarget = commander.getCurrentAttackTarget();
                    currentAttackType = commander.getCurrentAttackTargetType();
                    if (attackTarget) {
                        targetStatus = attackTarget.root.GetComponent<UnitStatusControl>();
                    }
                    if (attackTarget && targetStatus && !targetStatus.canNotBeAttacked(unit.teamId)) {
                        // Infantry targets are shot with bullets; any other target only starts an
                        // aim, and the fire animation stays active, so this branch is checked
                        // again on the next step.
                        if (targetStatus.isInfantry) {
                            fire(attackTarget.position);
                            fireTimer = 0;
                            inFireAnimation = false;
                        }
                        else {
                            // Start Aiming Period
                            if (!targetStatus.isAirUnit && !aiming && aimCoolDownTimer <= 0) {
                                startAiming(attackTarget);
                            }
                        }
                    }
                    
                }
            }

            shootTimeCheck += Time.fixedDeltaTime;
        }

        // Outside a garrison the gun needs commander status 3, a found enemy, the unit facing it
        // and a matching target type; inside, it needs the firebase commander in status 3 and the
        // unit in position.
        if (!infantry.inGarrison) {
            if (commander.getStatus() == 3 && commander.isFoundEnemyTarget() && commander.enemyFaced) {
                if (attackTargetType == 3 || attackTargetType == commander.currentAttackTargetType) {     
                    attackTarget = commander.getCurrentAttackTarget();
                    // With shootDelay 1.5 and a 0.02 s fixed step, a new fire animation starts at
                    // most every 75 steps.
                    if (shootTimeCheck >= shootDelay) {
                        infantry.isFiring = true;
                        OpenFire();
                        shootTimeCheck = 0;
                    }
                }
            }
        }
        else {
            if (infantry && infantry.currentFirebase && infantry.fireBaseCommander && infantry.fireBaseCommander.status == 3 && commander.isFoundEnemyTarget() && infantry.onPosition) {
                attackTarget = commander.getCurrentAttackTarget();
                if (shootTimeCheck >= shootDelay) {
                    infantry.isFiring = true;
                    OpenFire();
                    shootTimeCheck = 0;
                }
            }
        }
    }

    /// <summary>
    /// All bullets share one aim point offset by 0 to fireSpreadFactor on x and z; flight time is
    /// distance / bullet speed, e.g. 25 units at speed 50 gives 0.5 s.
    /// </summary>
    private void fire(Vector3 position) {
        audio.clip = fireSound[Random.Range(0, fireSound.Length)];
        audio.Play();
        if (gunfireParticle) {
            gunfireParticle.Play();
        }

        fireStartPosition = rifleMuzzle.position;
        fireDistance = Vector3.Distance(fireStartPosition, position);
        fireSpreadFactor = spread * fireDistance / range;
        fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0, Random.Range(0f, fireSpreadFactor));
        	
        for (int i = 0; i < bulletNum; i++){
			bulletControl = bulletList[i];
			time = fireDistance / bulletControl.speed;
            // Bullets are told the root of the current attackTarget, not just the position passed
            // in.
            bulletControl.attackTarget = attackTarget.root;
            bulletControl.fire(fireStartPosition, fireTargetPosition, time, i);
		}
    }

    /// <summary>
    /// Pooled bullets and grenades are created at the muzzle, parented to the unit and moved to the
    /// hide position until fired.
    /// </summary>
    private void firstReloadBullet() {
        fireStartPosition = rifleMuzzle.position;
        if (bullet) {
            for (int i = 0; i < bulletNum; i++) {
                b = Instantiate(bullet, fireStartPosition, transform.rotation);
                bulletControl = b.GetComponent<BulletControl>();
                bulletList.Add(bulletControl);
                bulletControl.unit = unit;
                bulletControl.turret = transform;
                b.transform.parent = transform;
                b.transform.localPosition = hidePos;
            }
        }

        if (grenade) {
            for (int i = 0; i < grenadeNum; i++) {
                b = Instantiate(grenade, fireStartPosition, transform.rotation);
                rocket = b.GetComponent<Rocket>();
                // Grenades are set up as ballistic rockets carrying this unit's team and player
                // ids.
                rocket.setRocketInfo(RocketGuidanceTypes.Balistic, unit.getTeamId(), unit.getPlayerId(), transform);
                grenedeList.Add(rocket);
                b.transform.parent = transform;
                b.transform.localPosition = hidePos;
            }
        }
        unit.refreshViewAfterReload();
    }

    /// <summary>
    /// Without a missile prefab no rocket pool is built and refreshViewAfterReload is not called.
    /// </summary>
    private void firstReloadRocket() {
        if (missile) {
            fireStartPosition = rifleMuzzle.position;
            for (int i = 0; i < rocketNum; i++) {
                b = Instantiate(missile, fireStartPosition, transform.rotation);
                rocket = b.GetComponent<Rocket>();
                rocket.setRocketInfo(RocketGuidanceTypes.Balistic, unit.getTeamId(), unit.getPlayerId(), transform); ;
                rocketList.Add(rocket);
                b.transform.parent = transform;
                b.transform.localPosition = hidePos;
            }
            unit.refreshViewAfterReload();
        }
    }

	/// <summary>
	/// Only starts the fire animation; the shot itself happens in FixedUpdate once fireTime seconds
	/// have passed.
	/// </summary>
	public void OpenFire(){				
        fireTimer = fireTime;
        inFireAnimation = true;
    }

    /// <summary>
    /// Grenades are detached from the unit, placed at the grenade muzzle and thrown under gravity
    /// at the ground point below the target, each with an offset between -fireSpreadFactor and
    /// +fireSpreadFactor.
    /// </summary>
    private void fireGrenade(Vector3 targetPos) {
        fireStartPosition = grenadeMuzzle.position;
        fireDistance = Vector3.Distance(fireStartPosition, targetPos);
        fireSpreadFactor = spread * fireDistance / range;
        
        for (int i = 0; i < grenadeNum; i++) {
            rocket = grenedeList[i];
            // Pool entries that compare as null, such as destroyed objects, are skipped.
            if (rocket) {
                rocket.transform.parent = null;
                rocket.transform.position = fireStartPosition;
                rocket.transform.LookAt(targetPos);
                rocket.setGravity(true);
                rocket.setAddForceFactor(grenadeThrowFactor);
                rocket.FireBalisticRocket(tm.getGroundHitPoint(targetPos), 1, new Vector3(Random.Range(-fireSpreadFactor, fireSpreadFactor), 0, Random.Range(-fireSpreadFactor, fireSpreadFactor)), null);
            }            
        }
        StartCoroutine(PlayGrenadeEffectFast());
    }

    /// <summary>
    /// Every pooled rocket is detached and fired as a homing rocket at the target transform, along
    /// with the current attack target type.
    /// </summary>
    private void fireRocket(Transform target) {
        fireStartPosition = rifleMuzzle.position;
        for (int i = 0; i < rocketNum; i++) { 
            rocket = rocketList[i];
            rocket.transform.parent = null;
            rocket.transform.position = fireStartPosition;
            rocket.transform.LookAt(target.position);
            rocket.FireHomingRocket(target, currentAttackType, null); 
        }
        StartCoroutine(PlayMissileEffectFast());
    }
    
    /// <summary>
    /// Plays the grenade muzzle flash and a random grenade clip 0.05 s after the throw.
    /// </summary>
    private IEnumerator PlayGrenadeEffectFast(){
		yield return new WaitForSeconds(0.05f);
		if(grenadeParticle != null){
            grenadeParticle.Play ();
		}
		if(grenadeSound != null && audio != null) {
            audio.clip = grenadeSound[Random.Range(0, grenadeSound.Length)];
			audio.Play ();
		}
	}

    /// <summary>
    /// Missile launches reuse the grenade muzzle particle and the rifle fire clips.
    /// </summary>
    private IEnumerator PlayMissileEffectFast(){
		yield return new WaitForSeconds(0.05f);
		if(grenadeParticle != null){
            grenadeParticle.Play();
		}
		if(fireSound != null && audio != null){
            audio.clip = fireSound[Random.Range(0, fireSound.Length)];
			audio.Play ();
		}
	}

    /// <summary>
    /// The strike is aimed at aimingTarget if set, otherwise at attackTarget; it starts above this
    /// unit at Config.PLANE_HEIGHT and ends at the target's current position.
    /// </summary>
    public void callAirSupport() {
        // AirSupport
        airSupport.teamId = unit.teamId;
        airSupport.playerId = unit.playerId;
        airSupport.airSupportType = airSupportType;

        Transform target = aimingTarget ? aimingTarget : attackTarget;
        Vector3 temp = target.position - transform.position;
        temp = temp.normalized;
        temp.y = 0;
        Vector3 start = transform.position;
        start.y = Config.PLANE_HEIGHT;
        Vector3 end = target.position;
        airSupport.summonPoint = start;
        airSupport.targetPoint = end;
        airSupport.CallAirSupportInfantry(target);
    }

    public void setAiming(bool input) {
        aiming = input;
    }

    /// <summary>
    /// Resets airSupportCalled so each aiming period can call one strike, and takes its length from
    /// countAimTime.
    /// </summary>
    public void startAiming(Transform target) {
        aiming = true;
        aimingTimer = countAimTime();
        aimingTarget = target;
        airSupportCalled = false;
        openLaserBeam(aimingTarget);
        if (timePanel) {
            timePanel.open(true);
        }
    }

    /// <summary>
    /// Undoes startAiming: turns off the beam, hides the panel and clears all aiming state, so a
    /// later startAiming begins fresh.
    /// </summary>
    public void stopAiming() {
        stopLaserBeam();
        if (timePanel) {
            timePanel.open(false);
        }
        aiming = false;
        aimingTimer = 0;
        aimingTarget = null;
        airSupportCalled = false;
    }

    public bool isAiming() {
        return aiming;
    }

    /// <summary>
    /// LaserBeam.AssignNewTarget fires only when the beam has no target; with one already set it
    /// stops the beam instead, so a new aim works only after stopAiming has cleared it.
    /// </summary>
    public void openLaserBeam(Transform target) {
        laserBeam.AssignNewTarget(target);
    }

    public void stopLaserBeam() {
        if (laserBeam) {
            laserBeam.StopLaserFire();
        }
    }

    /// <summary>
    /// Only turns the beam off once the aim target is gone; LaserBeam's own FixedUpdate follows the
    /// target while it exists.
    /// </summary>
    private void updateLaserBeam() {
        if (aimingTarget) {
        }
        else {
            stopLaserBeam();
        }
    }

    /// <summary>
    /// The panel is spawned 7.5 units above the selection frame and parented to it so it follows
    /// the unit; without a SelectedUI child timePanel stays null, and every use checks for that.
    /// </summary>
    public void createTimePanel() {
        SelectedUI frame = transform.GetComponentInChildren<SelectedUI>();
        if (frame) {
            GameObject tpObj = (GameObject)Instantiate(Resources.Load(Config.TIMEPANEL_PATH), frame.selectFrame.position + new Vector3(0, 7.5f, 0), Quaternion.identity);
            tpObj.transform.parent = frame.selectFrame;
            timePanel = tpObj.GetComponent<TimePanel>(); ;
            timePanel.open(false);
        }
    }

    public bool isUpgraded() {
        return upgraded;
    }
    
    /** Research **/
    public void upgradeWeapon() {
        if (upgraded) {
            // already upgraded
            return;
        }

        upgraded = true;
        if (type == 0) {
            if (bulletAdvanced) {
                bullet = bulletAdvanced;
            }
            // A bonus of 0.2 turns range 60 into 72, which also lowers fireSpreadFactor at the
            // same distance.
            range *= (1 + Config.LEVELUP_GUN_RANGE_BONUS);
        }
        else if (type == 1) {
            if (missileAdvanced) {
                missile = missileAdvanced;
            }
            range *= (1 + Config.LEVELUP_MISSILE_TURRET_RANGE_BONUS);
        }
        else if (type == 2) {
            if (bulletAdvanced) {
                bullet = bulletAdvanced;
            }
            range *= (1 + Config.LEVELUP_GUN_RANGE_BONUS);
        }
    }

    /// <summary>
    /// Units above level 0 aim for 80% of aimingTime, so 12 s becomes 9.6 s.
    /// </summary>
    public float countAimTime() {
        if (unit.currentLevel > 0) {
            return aimingTime * 0.8f;
        }
        return aimingTime;
    }

    /// <summary>
    /// Enables the aiming path for types 0 and 1; type 2 aims regardless.
    /// </summary>
    public void activeLaserAim() {
        laserAim = true;
    }
}
