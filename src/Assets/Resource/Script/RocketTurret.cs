/*
 * Drives a unit-mounted launcher on every physics step. It takes a target from the root Commander,
 * from its own nearest-enemy search, or from a main turret, then yaws the turret and pitches
 * TubeSet toward that target. Once aimed, it runs a timed cycle of prepareFire, fire, finishFire
 * and reload. Rocket mode fires one RocketTube per fireTime, while gun mode fires pooled
 * BulletControl objects through the cannons in turn. TrackPosition locks a target by setting
 * AimingAtTarget and clearing CanControlSelf; finishFire clears AimingAtTarget, and the end of
 * reload restores CanControlSelf. Nothing past the commander and death checks runs until
 * setActive(true) is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketTurret : MonoBehaviour
{
    public string name = string.Empty;
    public int weaponType;  //1 = bullet, 2 = missile
    /// <summary>
    /// Compared with the commander's target type: 3 accepts either type, while any other value
    /// rejects targets of a different type and sends the turret back toward its rest pose.
    /// </summary>
    public int attackTargetType = 3;    //1 = Ground, 2 = Air, 3 = All
    /// <summary>
    /// On a ship turret, -1 makes fixDirection rest facing the root's backward direction. The value
    /// is also passed to ShipCommander.faceAimed.
    /// </summary>
    public int turretPositionType = 1; //1 = ground, -1 = air/ship
    /// <summary>
    /// Degrees added to each barrel's local z per rotateGattingBarrels call, scaled by the current
    /// factor. Zero disables spinning.
    /// </summary>
    public float gattingBarrelsSpeed = 5;

    /// <summary>
    /// Maximum distance, as measured by tm.unitDistance, at which an aimed target is accepted. It
    /// is also the divisor for ballistic and howitzer spread, and upgradeWeapon scales it once.
    /// </summary>
    public float range;
    public RocketGuidanceTypes GuidanceType;

    //Vehicle Object parts

    public GameObject RocketTypesPrefab;    //default rocket type
    /// <summary>
    /// Swapped in by upgradeWeapon. Only ammunition instantiated after the swap uses it, because
    /// ReloadRocket reuses the rocket objects that already exist.
    /// </summary>
    public GameObject RocketTypesPrefabAdvanced;    //advanced rocket type after levelup

    /// <summary>
    /// Selects the bullet path: cannons and a bullet pool replace RocketTubes, and Start narrows
    /// both aim tolerances from 10 to 1 degree.
    /// </summary>
    public bool isGunTube;  //some turret is bullet only (Ex. Vulcan)
    /// <summary>
    /// Gun tubes only: aims with calculateHowtizerAngle and fires through fireHowtizer with a
    /// random spread offset.
    /// </summary>
    public bool isHowitzer; //make bullet shoot to target in high air
    /// <summary>
    /// Scud launchers skip yaw entirely and raise TubeSet straight up. They also animate
    /// holderLeft, holderRight and centerLauncher during the prepare and finish phases.
    /// </summary>
    public bool isScudLauncher; //make scud extra
    /// <summary>
    /// When set, the turret searches for a target of its own if the commander gives none, and the
    /// vehicle driver is never frozen during a volley.
    /// </summary>
    public bool canMoveAttack;
    public bool isAddonTurret;  //this turret is addon for other turret
    public bool isShipTurret;
    /// <summary>
    /// Checked through ShipCommander.faceAimed each step. While that check fails, the turret
    /// behaves as if it had no target and returns to its rest pose.
    /// </summary>
    public bool needFaceEnemy;  //ship need face to enemy first before attack, set this true
    /// <summary>
    /// The pitching part. rotateTubeSet drives its local x rotation, and its forward is compared
    /// with the launch direction to measure pitch error.
    /// </summary>
    public Transform TubeSet;

    public Cannon[] cannons;
    public Transform[] gattingBarrels;
    public RocketTube[] RocketTubes;

    /// <summary>
    /// Scatter radius at full range. The radius actually used scales linearly with fireDistance /
    /// range.
    /// </summary>
    public float BalisticVolleySpread;
    /// <summary>
    /// Scales gravity in calculateBestThrowAngle and is handed to every RocketTube in Start.
    /// </summary>
    public float addForceFactor;

    public bool noCheckVt;  //skip vt, some bullet launcher is pure horizontal launcher
    /// <summary>
    /// Makes the pitch target the forward of a child named fixedDirection, found in Start, instead
    /// of the computed launch direction.
    /// </summary>
    public bool fixedVt;    //fix vt for some special turret (bullet type)

    /// <summary>
    /// An attached turret takes the main turret's target when the commander has none. Unless
    /// isAttachedAndFree is set, it also uses the main turret's aim state instead of yawing on its
    /// own.
    /// </summary>
    public bool isAttached;
    public bool isAttachedAndFree;
    public Turret mainTurret;
    public RocketTurret mainRocketTurret;
    /// <summary>
    /// Rocket objects created by ForceReloadRockets. ReloadRocket reuses rockets[i] for tube i, so
    /// this order must match RocketTubes.
    /// </summary>
    private List<Rocket> rockets = new List<Rocket>();

    /// <summary>
    /// Yaw speed in degrees per second before factor scaling; see rotateTurret for the effective
    /// per-step amount.
    /// </summary>
    public float RotationSpeed = 200.0f;
    public float rotateSpeedVt = 150f;

    public Transform holderLeft;
    public Transform holderRight;
    public Transform centerLauncher;
    /// <summary>
    /// Phase durations in seconds. Each has a matching countdown timer that is reset from it when
    /// its phase starts.
    /// </summary>
    public float prepareFireTime = 3.0f;
    public float fireTime = 0.25f;
    public float finishFireTime = 1.0f;
    public float reloadTime = 0.25f;

    public bool mainWeapon = true;
    public bool hasShipTurretPart;
    public Transform shipTurretPart1;
    public Transform shipTurretPart2;

    /// <summary>
    /// Seconds the ship turret part takes to swing between its start rotation and its end rotation,
    /// which is turned 120 degrees around local z.
    /// </summary>
    public float shipTurretPartTime = 1f;

    public LaserBeam laserBeam;


    //Dynamic
    private bool CanControlSelf = true;
    /// <summary>
    /// True from target lock in TrackPosition until finishFire ends. While it holds, the idle
    /// branches in FixedUpdate do not return early, so a volley runs to completion even if the
    /// target disappears.
    /// </summary>
    private bool AimingAtTarget;
    private Transform currentTarget;
    private Transform aimedTarget;
    private UnitStatusControl aimedTargetStatus;
    private int currentAttackType;
    private int aimedAttackType;
    private Vector3 throwAngle = Vector3.zero;

    private bool mainTurretAimed;
    /// <summary>
    /// Yaw and pitch tolerances in degrees. Start divides them by ten for gun tubes and ballistic
    /// rockets.
    /// </summary>
    private float angleCheckHr = 10f;
    private float angleCheckVt = 10f;

    private bool actived = false;
    private Commander commander;

    private int tubeSize = 0;
    private bool freezeMove = false;

    /// <summary>
    /// Index shared by firing and reloading: the next tube or cannon to fire, or the next tube to
    /// reload. The end of prepare, fire and reload each reset it to 0.
    /// </summary>
    private int currentVolleyTube;

    private VehicleDriver driver;

    private bool prepareFire = false;
    private bool fire = false;
    private bool finishFire = false;
    private bool reload = false;

    private Vector3 aimPosition;
    /// <summary>
    /// Countdowns for the four phases. Each decreases by Time.fixedDeltaTime per step and triggers
    /// its phase change when it reaches zero or below.
    /// </summary>
    private float prepareFireTimer;
    private float fireTimer;
    private float finishFireTimer;
    private float reloadTimer;

    /// <summary>
    /// True once the turret has reached its rest pose. Idle steps skip fixDirection while it holds,
    /// and TrackPosition clears it.
    /// </summary>
    private bool directionFixed = false;
    private bool laserAvailable = true;

    //auto system
    private float rocketSpeed;
    /// <summary>
    /// Source of team, player and owner for created rockets. It is set in Start or by
    /// setParentUnit.
    /// </summary>
    private UnitStatusControl parentUnit;
    /// <summary>
    /// Distance measured when the last lock was checked. It drives the volley spread.
    /// </summary>
    private float fireDistance;
    //override temp var
    private Vector3 tempForward;
    private Vector3 tempTarget;
    private float angle;
    /// <summary>
    /// Last tracked target position. Gun volleys fire here if the aimed target is lost mid-volley.
    /// </summary>
    private Vector3 lastAimPos;
    private Vector3 turretDirection;
    private Quaternion turnY;
    private Quaternion turnX;
    private float spread = 0f;
    private Vector3 targetingOffset;
    private int currentStatus;
    private UnitStatusControl unitStatus;


    //bullet launcher
    private Transform currentGattingBarrel;

    public int maxBulletNum = 5;

    private List<BulletControl> bulletList = new List<BulletControl>();

    private bool upgraded = false;

    private GameObject clientScudMissile;

    private ShipCommander shipCommander;
    /// <summary>
    /// Counts down a part swing; a positive value means a swing is in progress and blocks the rest
    /// of FixedUpdate.
    /// </summary>
    private float shipTurretPartTimer = 0f;
    private Quaternion shipTurretPartStartRotation;
    private Quaternion shipTurretPartEndRotation;
    /// <summary>
    /// Direction of the current or last swing: true means opening toward the end rotation, false
    /// means closing back to the start rotation.
    /// </summary>
    private bool isShipTurretPartOpen = false;

    /// <summary>
    /// Scratch value reused by aiming, phase animation and the rotate helpers. rotateTubeSet,
    /// rotateTurret and rotateGattingBarrels all read whatever value was last stored here.
    /// </summary>
    private float factor;

    private Transform fixedDirection;

    private Vector3 toTarget;
    private Vector3 toTargetXZ;
    private float y, xz, t, v0y, v0xz;
    private Vector3 result;

    private ToolManager tm;
    /// <summary>
    /// Index into bulletList of the next bullet to fire. It counts down, and -1 means the magazine
    /// is empty.
    /// </summary>
    private int currentBulletNum;
    private BulletControl bulletControl;
    private Vector3 hidePos = Config.BULLET_HIDE_POSITION;

    private void Awake()
    {
        // Rest direction for fixDirection until setTurretDirection or the ship rule in
        // fixDirection replaces it.
        turretDirection = transform.root.forward;
        // Either component may be missing at Awake. FixedUpdate retries the commander lookup and
        // disables this component if the status is null.
        commander = transform.root.GetComponent<Commander>();
        unitStatus = transform.root.GetComponent<UnitStatusControl>();
        tm = GameTool.getToolManager();
    }
    // Use this for initialization
    void Start()
    {
        parentUnit = transform.root.GetComponent<UnitStatusControl>();

        if (RocketTubes != null)
        {
            for (int i = 0; i < RocketTubes.Length; i++)
            {
                // Each tube gets its turret and force factor here, before firstReload loads it a
                // frame later.
                RocketTubes[i].setParentTurret(this);
                RocketTubes[i].setAddForceFactor(addForceFactor);
            }
        }
        // Timers start full, so the first run of each phase waits its whole duration.
        prepareFireTimer = prepareFireTime;
        fireTimer = fireTime;
        finishFireTimer = finishFireTime;
        reloadTimer = reloadTime;

        driver = transform.root.transform.GetComponent<VehicleDriver>();

        if (isShipTurret)
        {
            shipCommander = transform.root.GetComponent<ShipCommander>();
            // The end pose is the start pose turned -120 degrees about z. Both poses are cached so
            // the opening and closing lerps always run between the same two rotations.
            if (hasShipTurretPart && shipTurretPart1)
            {
                shipTurretPartStartRotation = shipTurretPart1.localRotation;
                Vector3 endRot = shipTurretPartStartRotation.eulerAngles;
                endRot = endRot + new Vector3(0, 0, -120);
                shipTurretPartEndRotation = Quaternion.Euler(endRot);
            }
        }

        if (isGunTube)
        {
            // Gun tubes narrow the 10-degree tolerances to 1 degree.
            angleCheckHr = angleCheckHr * 0.1f;
            angleCheckVt = angleCheckVt * 0.1f;
            if (cannons != null)
            {
                for (int i = 0; i < cannons.Length; i++)
                {
                    cannons[i].setBullet(RocketTypesPrefab);
                }
            }

            // Ammunition creation is deferred by one frame through firstReload.
            StartCoroutine(firstReload());
            // tubeSize counts cannons here and RocketTubes below. The volley and reload loops stop
            // at it.
            tubeSize = cannons.Length;
        }
        else
        {
            // The prefab's ballistic speed feeds calculateBestThrowAngle. Gun tubes never set this
            // value.
            rocketSpeed = RocketTypesPrefab.transform.GetComponent<Rocket>().balisticSpeed;
            if (GuidanceType == RocketGuidanceTypes.Ballistic)
            {
                angleCheckHr = angleCheckHr * 0.1f;
                angleCheckVt = angleCheckVt * 0.1f;
            }
            StartCoroutine(firstReload());
            tubeSize = RocketTubes.Length;
        }


        if (fixedVt)
        {
            // Null if no child of that name exists. TrackPosition reads its forward when fixedVt
            // is set.
            fixedDirection = transform.Find("fixedDirection");
        }
    }

    private void FixedUpdate()
    {
        // Retries the lookup on each step until a commander exists. The move-attack setting is
        // passed to the commander only on this lookup path.
        if (commander == null)
        {
            commander = transform.root.GetComponent<Commander>();
            if (commander == null)
            {
                return;
            }
            commander.setCanMoveAttack(canMoveAttack);
        }

        // A dead unit, or one with no status component, switches this component off, so
        // FixedUpdate stops running.
        if (unitStatus == null || unitStatus.isDead)
        {
            this.enabled = false;
            return;
        }

        if (!actived)
        {
            return;
        }

        // The commander's choice is read fresh on each step and may be overridden below.
        currentStatus = commander.getStatus();
        currentTarget = commander.getCurrentAttackTarget();
        currentAttackType = commander.getCurrentAttackTargetType();

        if (canMoveAttack)
        {
            // The turret runs its own search only when the commander gives no target and the
            // commander status is neither 0 nor 6.
            if (currentStatus != 0 && currentStatus != 6 && currentTarget == null)
            {
                if (attackTargetType == 1)
                {
                    currentTarget = tm.detectNearestGroundEnemyBeaconForCommander(transform.root.position, range, unitStatus.getTeamId());
                    currentAttackType = 1;
                }
                else if (attackTargetType == 2)
                {
                    currentTarget = tm.detectNearestAirEnemyBeaconForCommander(transform.root.position, range, unitStatus.getTeamId());
                    currentAttackType = 2;
                }
                else if (attackTargetType == 3)
                {
                    // With type 3, an air target wins. The ground search runs only if no air
                    // beacon is in range.
                    currentTarget = tm.detectNearestAirEnemyBeaconForCommander(transform.root.position, range, unitStatus.getTeamId());

                    if (currentTarget)
                    {
                        currentAttackType = 2;
                    }
                    else
                    {
                        currentTarget = tm.detectNearestGroundEnemyBeaconForCommander(transform.root.position, range, unitStatus.getTeamId());
                        currentAttackType = 1;
                    }
                }
            }
        }

        // Four mutually exclusive modes follow: attached, ship, stationary (no move-attack) and
        // move-attack. Each mode returns early when it has no usable target and no volley is under
        // way, after homing the turret and stepping any pending reload.
        if (isAttached)
        {
            // An attached turret borrows its main turret's target only when it has none of its
            // own.
            if (currentTarget == null)
            {
                if (mainTurret)
                {
                    currentTarget = mainTurret.getAttackTarget();
                    currentAttackType = mainTurret.getAttackTargetType();
                }
                else if (mainRocketTurret)
                {
                    currentTarget = mainRocketTurret.getAttackTarget();
                    currentAttackType = mainRocketTurret.getAttackTargetType();
                }
            }

            if (currentTarget == null || (attackTargetType != 3 && currentAttackType != attackTargetType))
            {
                if (!AimingAtTarget)
                {
                    if (!directionFixed)
                    {
                        fixDirection();
                    }

                    // Reload steps one tube per reloadTime; for example, three tubes with
                    // reloadTime 0.25 refill over about 0.75 seconds. CanControlSelf returns only
                    // after the last tube.
                    if (reload)
                    {
                        freezeMove = false;
                        if (currentVolleyTube < tubeSize)
                        {
                            if (reloadTimer > 0)
                            {
                                reloadTimer -= Time.fixedDeltaTime;
                            }
                            else
                            {
                                reloadTimer = reloadTime;
                                if (isGunTube)
                                {
                                    // In this branch a gun tube refills its magazine counter at
                                    // every tube step.
                                    currentBulletNum = maxBulletNum - 1;
                                }
                                else
                                {
                                    ReloadRocket(currentVolleyTube);
                                }
                                currentVolleyTube++;
                            }
                        }
                        else
                        {
                            currentVolleyTube = 0;
                            reload = false;
                            CanControlSelf = true;
                        }
                    }

                    return;
                }
            }
        }
        else if (isShipTurret)
        {
            // While the part is swinging, nothing else happens on this step: no aiming, firing or
            // reload.
            if (hasShipTurretPart && shipTurretPartTimer > 0)
            {
                shipTurretPartTimer -= Time.fixedDeltaTime;
                // Fraction of the swing completed; for example, shipTurretPartTime 1 with a timer
                // of 0.75 gives 0.25.
                factor = (shipTurretPartTime - shipTurretPartTimer) / shipTurretPartTime;

                if (isShipTurretPartOpen)
                {
                    if (shipTurretPart1)
                    {
                        shipTurretPart1.localRotation = Quaternion.Lerp(shipTurretPartStartRotation, shipTurretPartEndRotation, factor);
                    }

                    if (shipTurretPart2)
                    {
                        shipTurretPart2.localRotation = Quaternion.Lerp(shipTurretPartStartRotation, shipTurretPartEndRotation, factor);
                    }
                }
                else
                {
                    if (shipTurretPart1)
                    {
                        shipTurretPart1.localRotation = Quaternion.Lerp(shipTurretPartEndRotation, shipTurretPartStartRotation, factor);
                    }

                    if (shipTurretPart2)
                    {
                        shipTurretPart2.localRotation = Quaternion.Lerp(shipTurretPartEndRotation, shipTurretPartStartRotation, factor);
                    }
                }

                // Snaps to the exact end pose, because TrackPosition and fixDirection compare
                // these rotations with == to decide whether the part is fully open or closed.
                if (shipTurretPartTimer <= 0)
                {
                    if (isShipTurretPartOpen)
                    {
                        if (shipTurretPart1)
                        {
                            shipTurretPart1.localRotation = shipTurretPartEndRotation;
                        }

                        if (shipTurretPart2)
                        {
                            shipTurretPart2.localRotation = shipTurretPartEndRotation;
                        }
                    }
                    else
                    {
                        if (shipTurretPart1)
                        {
                            shipTurretPart1.localRotation = shipTurretPartStartRotation;
                        }

                        if (shipTurretPart2)
                        {
                            shipTurretPart2.localRotation = shipTurretPartStartRotation;
                        }
                    }
                }

                return;
            }

            if (!AimingAtTarget)
            {
                // A ship turret idles when the target type is wrong, when the ship has not yet
                // faced a needFaceEnemy target, or when there is no target.
                if ((attackTargetType != 3 && currentAttackType != attackTargetType) ||
                    (needFaceEnemy && currentTarget != null && !shipCommander.faceAimed(currentTarget.position, turretPositionType)) ||
                    currentTarget == null)
                {
                    if (!directionFixed)
                    {
                        fixDirection();
                    }

                    if (reload)
                    {
                        freezeMove = false;
                        if (currentVolleyTube < tubeSize)
                        {
                            if (reloadTimer > 0)
                            {
                                reloadTimer -= Time.fixedDeltaTime;
                            }
                            else
                            {
                                reloadTimer = reloadTime;
                                if (isGunTube)
                                {
                                }
                                else
                                {
                                    ReloadRocket(currentVolleyTube);
                                }
                                currentVolleyTube++;
                            }
                        }
                        else
                        {
                            currentVolleyTube = 0;
                            reload = false;
                            CanControlSelf = true;
                        }
                    }

                    return;
                }
            }
        }
        else if (!canMoveAttack)
        {
            // A stationary turret also idles whenever the commander status is not 3.
            if (currentStatus != 3 || currentTarget == null || (attackTargetType != 3 && currentAttackType != attackTargetType))
            {
                if (!AimingAtTarget)
                {
                    if (!directionFixed)
                    {
                        fixDirection();
                    }

                    if (reload)
                    {
                        freezeMove = false;
                        if (currentVolleyTube < tubeSize)
                        {
                            if (reloadTimer > 0)
                            {
                                reloadTimer -= Time.fixedDeltaTime;
                            }
                            else
                            {
                                reloadTimer = reloadTime;
                                if (isGunTube)
                                {
                                }
                                else
                                {
                                    ReloadRocket(currentVolleyTube);
                                }
                                currentVolleyTube++;
                            }
                        }
                        else
                        {
                            currentVolleyTube = 0;
                            reload = false;
                            CanControlSelf = true;
                        }
                    }

                    return;
                }
            }
        }
        else
        {
            if (currentTarget == null || (attackTargetType != 3 && currentAttackType != attackTargetType))
            {
                if (!AimingAtTarget)
                {
                    if (!directionFixed)
                    {
                        fixDirection();
                    }

                    if (reload)
                    {
                        freezeMove = false;
                        if (currentVolleyTube < tubeSize)
                        {
                            if (reloadTimer > 0)
                            {
                                reloadTimer -= Time.fixedDeltaTime;
                            }
                            else
                            {
                                reloadTimer = reloadTime;
                                if (isGunTube)
                                {
                                }
                                else
                                {
                                    ReloadRocket(currentVolleyTube);
                                }
                                currentVolleyTube++;
                            }
                        }
                        else
                        {
                            currentVolleyTube = 0;
                            reload = false;
                            CanControlSelf = true;
                        }
                    }

                    return;
                }
            }
        }

        // CanControlSelf is true outside a volley, so the turret keeps tracking until
        // TrackPosition locks on.
        if (CanControlSelf)
        {
            if (laserBeam)
            {
                // The laser is dropped while tracking and reopened by TrackPosition once the
                // target is locked.
                stopLaserBeam();
            }
            freezeMove = false;
            if (currentTarget != null)
            {
                lastAimPos = currentTarget.position;
                if (isAttached)
                {
                    if (!isAttachedAndFree)
                    {
                        if (mainTurret)
                        {
                            // An attached, non-free turret counts as yaw-aimed only when its main
                            // turret is aimed.
                            mainTurretAimed = mainTurret.isAimed();
                        }
                        else if (mainRocketTurret)
                        {
                            mainTurretAimed = mainRocketTurret.AimingAtTarget;
                        }
                    }
                    else
                    {
                        // A free attached turret yaws by itself, so the main turret check is
                        // skipped.
                        mainTurretAimed = true;
                    }
                }

                TrackPosition(currentTarget.position);
            }
            else if (!directionFixed)
            {
                fixDirection();
            }
        }
        else if (laserBeam)
        {
            // While locked, the laser interrupt is re-applied on each step for as long as the
            // target allows it.
            if (aimedTargetStatus && aimedTargetStatus.canBeInterupted())
            {
                openLaserBeam(currentTarget);
                aimedTargetStatus.interupt();
            }
            else
            {
                stopLaserBeam();
            }
        }
        if (AimingAtTarget)
        {
            if (prepareFire)
            {
                if (!isAttached)
                {
                    // Attached turrets never freeze the vehicle; other turrets request a freeze
                    // for the whole volley.
                    freezeMove = true;
                }
                rotateGattingBarrels();
                if (prepareFireTimer > 0)
                {
                    prepareFireTimer -= Time.fixedDeltaTime;

                    //scud scale
                    if (isScudLauncher)
                    {
                        // First half of prepare: the holders swing out from 0 to ±90 degrees. With
                        // prepareFireTime 3 and a timer of 2.25, factor is 0.5 and the holders sit
                        // at ±45.
                        if (prepareFireTimer >= prepareFireTime / 2)
                        {
                            factor = 2f * (prepareFireTime - prepareFireTimer) / prepareFireTime;
                            holderLeft.localRotation = Quaternion.Euler(0, 0, factor * 90);
                            holderRight.localRotation = Quaternion.Euler(0, 0, factor * -90);
                        }
                        else
                        {
                            holderLeft.localRotation = Quaternion.Euler(0, 0, 90);
                            holderRight.localRotation = Quaternion.Euler(0, 0, -90);

                            // Second half of prepare: centerLauncher pitches from 0 to 30 degrees.
                            // A timer of 0.75 gives factor 0.5, which is 15 degrees.
                            factor = (prepareFireTime - 2f * prepareFireTimer) / prepareFireTime;
                            centerLauncher.localRotation = Quaternion.Euler(factor * 30, 0, 0);
                        }
                    }

                }
                else
                {
                    // Prepare is done, so the volley starts at tube 0; the first shot still waits
                    // a full fireTime.
                    prepareFireTimer = prepareFireTime;
                    prepareFire = false;
                    fire = true;
                    fireTimer = fireTime;
                    currentVolleyTube = 0;

                    if (isScudLauncher)
                    {
                        // Snaps to the final pose in case the last timed step stopped short of it.
                        centerLauncher.localRotation = Quaternion.Euler(30, 0, 0);
                    }
                }
            }
            if (fire)
            {
                if (!isAttached)
                {
                    freezeMove = true;
                }
                if (!isGunTube)
                {
                    // One rocket tube fires per fireTime until all tubeSize tubes have fired.
                    if (currentVolleyTube < tubeSize)
                    {
                        if (fireTimer > 0)
                        {
                            fireTimer -= Time.fixedDeltaTime;

                        }
                        else
                        {
                            if (GuidanceType == RocketGuidanceTypes.Ballistic)
                            {
                                // Scatter grows with distance; for example, fireDistance 40, range
                                // 80 and BalisticVolleySpread 10 give offsets of up to ±5 on x and
                                // z.
                                spread = (fireDistance / range) * BalisticVolleySpread;
                                targetingOffset = new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread));
                                RocketTubes[currentVolleyTube].FireTube(aimPosition, aimedAttackType, targetingOffset); //balistic missiles don't track
                            }
                            else if (GuidanceType == RocketGuidanceTypes.Homing)
                            {
                                // A homing volley is cut short when the target is no longer
                                // attackable. Unfired tubes stay loaded, and ReloadRocket skips
                                // them.
                                if (hasAimedTarget())
                                {
                                    RocketTubes[currentVolleyTube].FireTube(aimedTarget, aimedAttackType);
                                }
                                else
                                {
                                    fire = false;
                                    finishFire = true;
                                    finishFireTimer = finishFireTime;
                                    currentVolleyTube = 0;
                                }
                            }

                            // The advance is skipped when the homing branch has just ended the
                            // volley.
                            if (fire)
                            {
                                fireTimer = fireTime;
                                currentVolleyTube++;
                            }
                        }
                    }
                    else
                    {
                        fire = false;
                        finishFire = true;
                        finishFireTimer = finishFireTime;
                        currentVolleyTube = 0;
                    }
                }
                else
                {
                    // Gun mode fires until the magazine counter drops below zero, cycling through
                    // the cannons. For example, maxBulletNum 5 with two cannons fires bullets 4,
                    // 3, 2, 1, 0 from cannons 0, 1, 0, 1, 0.
                    if (currentBulletNum >= 0)
                    {
                        rotateGattingBarrels();
                        if (fireTimer > 0)
                        {
                            fireTimer -= Time.fixedDeltaTime;
                        }
                        else
                        {
                            //bullet shoot out from tube
                            if (hasAimedTarget())
                            {
                                cannons[currentVolleyTube].setAttackTarget(aimedTarget);
                                if (isHowitzer)
                                {
                                    spread = (fireDistance / range) * BalisticVolleySpread;
                                    targetingOffset = new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread));
                                    cannons[currentVolleyTube].fireHowtizer(bulletList[currentBulletNum], aimedTarget.position, aimedAttackType, targetingOffset);
                                }
                                else
                                {
                                    cannons[currentVolleyTube].fireBullet(bulletList[currentBulletNum], aimedTarget.position, aimedAttackType);
                                }
                            }
                            else
                            {
                                // The target is gone, so the bullet goes to the last tracked
                                // position without a target handle.
                                cannons[currentVolleyTube].setAttackTarget(null);
                                cannons[currentVolleyTube].fireBullet(bulletList[currentBulletNum], lastAimPos, aimedAttackType);
                            }

                            currentBulletNum--;

                            fireTimer = fireTime;
                            currentVolleyTube++;

                            // Wraps back to the first cannon; the magazine, not the cannon count,
                            // ends a gun volley.
                            if (currentVolleyTube >= tubeSize)
                            {
                                currentVolleyTube = 0;
                            }


                        }
                    }
                    else
                    {
                        fire = false;
                        finishFire = true;
                        finishFireTimer = finishFireTime;
                        currentVolleyTube = 0;
                    }
                }
            }
            if (finishFire)
            {
                if (!isAttached)
                {
                    freezeMove = true;
                }
                if (finishFireTimer > 0)
                {
                    rotateGattingBarrels();
                    finishFireTimer -= Time.fixedDeltaTime;

                    //scud scale
                    if (isScudLauncher)
                    {
                        // Reverse of prepare: the holders close from ±90 to 0 in the first half,
                        // then centerLauncher lowers from 30 to 0 in the second half.
                        if (finishFireTimer >= finishFireTime / 2)
                        {
                            factor = 1 - 2f * (finishFireTime - finishFireTimer) / finishFireTime;
                            holderLeft.localRotation = Quaternion.Euler(0, 0, factor * 90);
                            holderRight.localRotation = Quaternion.Euler(0, 0, factor * -90);
                        }
                        else
                        {
                            holderLeft.localRotation = Quaternion.Euler(0, 0, 0);
                            holderRight.localRotation = Quaternion.Euler(0, 0, 0);

                            factor = 1 - (finishFireTime - 2f * finishFireTimer) / finishFireTime;
                            centerLauncher.localRotation = Quaternion.Euler(factor * 30, 0, 0);
                        }
                    }
                }
                else
                {
                    // The volley is over: reload starts and the lock is released, so the idle
                    // branches can return early again.
                    finishFireTimer = finishFireTime;
                    finishFire = false;
                    reload = true;
                    reloadTimer = reloadTime;
                    AimingAtTarget = false;

                    if (isScudLauncher)
                    {
                        centerLauncher.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                }
            }
        }

        if (reload)
        {
            freezeMove = false;
            // Gun tubes refill the whole magazine after a single reloadTime.
            if (isGunTube)
            {
                if (reloadTimer > 0)
                {
                    reloadTimer -= Time.fixedDeltaTime;

                }
                else
                {
                    reloadTimer = reloadTime;
                    currentVolleyTube = 0;
                    currentBulletNum = maxBulletNum - 1;
                    reload = false;
                    CanControlSelf = true;
                }

            }
            else
            {
                // Rockets reload one tube per reloadTime, and control returns after the last tube.
                if (currentVolleyTube < tubeSize)
                {
                    if (reloadTimer > 0)
                    {
                        reloadTimer -= Time.fixedDeltaTime;
                    }
                    else
                    {
                        reloadTimer = reloadTime;
                        ReloadRocket(currentVolleyTube);
                        currentVolleyTube++;
                    }
                }
                else
                {
                    currentVolleyTube = 0;
                    reload = false;
                    CanControlSelf = true;
                }
            }
        }

        // The freeze request is issued on every step while freezeMove stays set; move-attack units
        // are never frozen.
        if (freezeMove)
        {
            if (driver && !canMoveAttack)
            {
                driver.setFreeze();
            }
        }
    }

    private IEnumerator firstReload()
    {
        // Waits one frame before creating the ammunition.
        yield return null;

        if (isGunTube)
        {
            ForceReloadBullets();
        }
        else
        {
            ForceReloadRockets();
        }


    }

    /// <summary>
    /// Returns a unit launch direction for a lob at constant horizontal speed: flight time t = xz /
    /// speed, and v0y = y/t + ½·g·addForceFactor·t offsets the drop. For example, xz 50, y 0, speed
    /// 25, g 9.81 and factor 1 give t 2, v0y 9.81 and v0xz 25, about 21 degrees up.
    /// </summary>
    private Vector3 calculateBestThrowAngle(Vector3 origin, Vector3 target, float speed)
    {
        toTarget = target - origin;
        toTargetXZ = toTarget;
        toTargetXZ.y = 0;

        y = toTarget.y;
        xz = toTargetXZ.magnitude;

        t = xz / speed;

        v0y = y / t + 0.5f * Physics.gravity.magnitude * addForceFactor * t;
        v0xz = xz / t;

        result = toTargetXZ.normalized;
        result *= v0xz;
        result.y = v0y;

        return result.normalized;
    }

    /// <summary>
    /// Straight line of sight, used for direct-fire guns and non-ballistic rockets.
    /// </summary>
    private Vector3 calculateBestLaunchAngle(Vector3 origin, Vector3 target)
    {
        return (target - origin).normalized;
    }

    /// <summary>
    /// Lobs with a fixed speed of 25; the speed argument is not read.
    /// </summary>
    private Vector3 calculateHowtizerAngle(Vector3 origin, Vector3 target, float speed)
    {
        return calculateBestThrowAngle(origin, target, 25f);
    }

    /// <summary>
    /// Puts the tube's own rocket object back into an empty tube. A loaded tube is left as it is,
    /// so a partly fired volley refills only the spent tubes.
    /// </summary>
    public void ReloadRocket(int num)
    {
        if (!RocketTubes[num].RocketLoaded)
        {
            rockets[num].show(false);
            rockets[num].transform.parent = RocketTubes[num].transform;
            RocketTubes[num].LoadTube(rockets[num]);
            RocketTubes[num].RocketLoaded = true;
        }
    }

    public void ForceReloadRockets()
    {

        // Every tube is emptied and then receives a new instance of the current prefab, which is
        // appended to rockets.
        for (int i = 0; i < RocketTubes.Length; i++)
        {
            if (RocketTubes[i].RocketLoaded)
            {
                RocketTubes[i].RemoveRocket();
            }
            // This check runs after the removal, so a tube is refilled whenever it is no longer
            // marked as loaded.
            if (!RocketTubes[i].RocketLoaded)
            {

                GameObject anotherMissile = (GameObject)GameObject.Instantiate(RocketTypesPrefab, Vector3.zero, Quaternion.identity);
                rockets.Add(anotherMissile.GetComponent<Rocket>());
                // The rocket takes its team, player and owner from parentUnit, which must be set
                // before this runs.
                rockets[rockets.Count - 1].setRocketInfo(GuidanceType, parentUnit.teamId, parentUnit.playerId, transform.root);

                anotherMissile.transform.parent = RocketTubes[i].transform;
                rockets[rockets.Count - 1].show(false);

                RocketTubes[i].LoadTube(rockets[rockets.Count - 1]);
                RocketTubes[i].RocketLoaded = true;
            }
        }
        transform.root.GetComponent<UnitStatusControl>().refreshViewAfterReload();
    }

    /// <summary>
    /// Builds a pool of maxBulletNum bullets parked at the hide position under this turret. Each
    /// call appends to bulletList and resets currentBulletNum to the last index.
    /// </summary>
    public void ForceReloadBullets()
    {
        for (int i = 0; i < maxBulletNum; i++)
        {
            GameObject b = (GameObject)GameObject.Instantiate(RocketTypesPrefab, Vector3.zero, transform.rotation);
            b.transform.parent = transform;
            b.transform.localPosition = hidePos;
            bulletControl = b.GetComponent<BulletControl>();
            bulletControl.unit = transform.root.GetComponent<UnitStatusControl>();
            bulletControl.turret = transform;
            bulletList.Add(bulletControl);
        }
        transform.root.GetComponent<UnitStatusControl>().refreshViewAfterReload();
        currentBulletNum = bulletList.Count - 1;
    }

    /// <summary>
    /// The target lasts only until the next FixedUpdate, which reads the commander's target again.
    /// </summary>
    public void SetTarget(Transform targetIn)
    {
        currentTarget = targetIn;
    }

    public void testTrackPosition(Vector3 pos)
    {
        TrackPosition(pos);
    }
    /// <summary>
    /// Performs one aim step toward targetPosition: yaw first, then pitch. When both are within
    /// tolerance and the target is in range, it locks the target and starts prepareFire. The launch
    /// direction is taken from currentTarget, so currentTarget must not be null.
    /// </summary>
    private void TrackPosition(Vector3 targetPosition)
    {
        if (!isScudLauncher)
        {
            if (isGunTube)
            {
                if (isHowitzer)
                {
                    throwAngle = calculateHowtizerAngle(TubeSet.position, currentTarget.position, rocketSpeed);
                }
                else
                {
                    throwAngle = calculateBestLaunchAngle(TubeSet.position, currentTarget.position);
                }
            }
            else
            {
                if (GuidanceType == RocketGuidanceTypes.Ballistic)
                {
                    throwAngle = calculateBestThrowAngle(TubeSet.position, currentTarget.position, rocketSpeed);
                }
                else
                {
                    throwAngle = calculateBestLaunchAngle(TubeSet.position, currentTarget.position);
                }
            }

            bool yawAimed = false;
            bool pitchAimed = false;
            // Tracking leaves the rest pose, so fixDirection must run again once the turret is
            // idle.
            directionFixed = false;

            if (!isAttached)
            {
                tempForward = transform.forward;
                tempTarget = targetPosition - transform.position;
                // Removes the component along the turret's up axis, so yaw is measured in the
                // turret's own plane.
                tempTarget -= Vector3.Project(tempTarget, transform.up);
                if (tempTarget != transform.up)
                {
                    angle = Vector3.Angle(tempForward, tempTarget);
                }
                else
                {
                    angle = 0;
                }

                Vector3 cross = Vector3.Cross(tempForward, tempTarget);

                // The sign of cross.y gives the turn side. A negative angle calls rotateTurret
                // with a positive argument, which lowers local y.
                if (cross.y < 0)
                {
                    angle = -angle;
                }


                if (GuidanceType == RocketGuidanceTypes.Ballistic)
                {
                    // Turn speed scales with the angle error; for example, 90 degrees gives 0.6
                    // and 0 degrees gives 0.1, so the turret slows as it closes in.
                    factor = Mathf.Abs(angle) / 180 + 0.1f;
                }
                else
                {
                    factor = Mathf.Abs(angle) / 180 + 0.1f;
                }

                if (angle < -angleCheckHr)
                {
                    // rotateTurret multiplies by factor again. For example, factor 0.6,
                    // RotationSpeed 200 and a step of 0.02 pass 2.4, which becomes a turn of 1.44
                    // degrees.
                    rotateTurret(factor * RotationSpeed * Time.fixedDeltaTime);
                    yawAimed = false;
                }
                else if (angle > angleCheckHr)
                {
                    rotateTurret(-1f * factor * RotationSpeed * Time.fixedDeltaTime);
                    yawAimed = false;
                }
                else
                {
                    yawAimed = true;
                }
            }
            else
            {
                //is attached
                if (!isAttachedAndFree)
                {
                    //can use main turret rotation
                    if (mainTurretAimed)
                    {
                        yawAimed = true;
                    }
                    else
                    {
                        yawAimed = false;
                    }
                }
                else
                {
                    //separate toggle mode
                    tempForward = transform.forward;
                    tempTarget = targetPosition - transform.position;
                    tempTarget -= Vector3.Project(tempTarget, transform.up);
                    if (tempTarget != transform.up)
                    {
                        angle = Vector3.Angle(tempForward, tempTarget);
                    }
                    else
                    {
                        angle = 0;
                    }

                    Vector3 cross = Vector3.Cross(tempForward, tempTarget);

                    if (cross.y < 0)
                    {
                        angle = -angle;
                    }


                    if (GuidanceType == RocketGuidanceTypes.Ballistic)
                    {
                        // Free attached ballistic turrets use a lower speed floor of 0.01.
                        factor = Mathf.Abs(angle) / 180 + 0.01f;
                    }
                    else
                    {
                        factor = Mathf.Abs(angle) / 180 + 0.1f;
                    }

                    if (angle < -angleCheckHr)
                    {
                        rotateTurret(factor * RotationSpeed * Time.fixedDeltaTime);
                        yawAimed = false;
                    }
                    else if (angle > angleCheckHr)
                    {
                        rotateTurret(-1f * factor * RotationSpeed * Time.fixedDeltaTime);
                        yawAimed = false;
                    }
                    else
                    {
                        yawAimed = true;
                    }
                }
            }

            if (yawAimed)
            {
                //using in ship turret part

                if (hasShipTurretPart && shipTurretPart1.localRotation == shipTurretPartStartRotation)
                {
                    isShipTurretPartOpen = true;
                    shipTurretPartTimer = shipTurretPartTime;

                    return;
                }

                if (noCheckVt)
                {
                    pitchAimed = true;
                }
                else
                {
                    tempForward = TubeSet.forward;

                    if (fixedVt)
                    {
                        tempTarget = fixedDirection.forward;
                    }
                    else
                    {
                        // Projects the launch direction onto the tube's pitch plane, so only
                        // elevation is compared.
                        tempTarget = throwAngle - Vector3.Project(throwAngle, TubeSet.right);
                    }

                    angle = Vector3.Angle(tempForward, tempTarget);

                    // The cross product, taken in turret space, gives the pitch side through the
                    // sign of its x component.
                    Vector3 cross = transform.InverseTransformVector(Vector3.Cross(tempForward, tempTarget));

                    if (cross.x > 0)
                    {
                        angle = -angle;
                    }

                    // A positive deviation of 90 degrees or more stops pitch adjustment on this
                    // step and skips the fire check.
                    if (angle >= 90)
                    {
                        return;
                    }

                    if (isGunTube)
                    {
                        factor = Mathf.Abs(angle) / 180 + 0.1f;
                    }
                    else if (GuidanceType == RocketGuidanceTypes.Ballistic)
                    {
                        factor = Mathf.Abs(angle) / 180 + 0.01f;
                    }
                    else
                    {
                        factor = Mathf.Abs(angle) / 180 + 0.1f;
                    }

                    if (angle < -angleCheckVt)
                    {
                        pitchAimed = false;
                        rotateTubeSet(factor * rotateSpeedVt * Time.fixedDeltaTime);
                    }
                    else if (angle > angleCheckVt)
                    {
                        pitchAimed = false;
                        rotateTubeSet(-1f * factor * rotateSpeedVt * Time.fixedDeltaTime);
                    }
                    else
                    {
                        pitchAimed = true;
                    }
                }
            }

            if (yawAimed)
            {
                if (pitchAimed)
                {
                    Vector3 target = targetPosition;
                    Vector3 parent = transform.root.transform.position;
                    target.y = parent.y;

                    // The range check uses tm's unit distance to currentTarget, not
                    // targetPosition.
                    fireDistance = tm.unitDistance(transform.root, currentTarget);

                    if (fireDistance <= range)
                    {
                        aimedTarget = currentTarget;
                        if (aimedTarget)
                        {
                            aimedTargetStatus = aimedTarget.root.GetComponent<UnitStatusControl>();
                            if (laserBeam && aimedTargetStatus && aimedTargetStatus.canBeInterupted())
                            {
                                openLaserBeam(currentTarget);
                                aimedTargetStatus.interupt();
                            }
                            else if (laserBeam)
                            {
                                stopLaserBeam();
                            }
                        }
                        // Locks only when the target's status accepts attacks. The attack type is
                        // then fixed for the whole volley.
                        if (hasAimedTarget())
                        {
                            aimedAttackType = currentAttackType;
                            prepareFire = true;
                            aimPosition = targetPosition;
                            prepareFireTimer = prepareFireTime;

                            AimingAtTarget = true;
                            // Clearing CanControlSelf stops further tracking until reload
                            // finishes.
                            CanControlSelf = false;
                        }
                    }
                }
            }
        }
        else
        {
            //Elevation only
            bool pitchAimed = false;
            directionFixed = false;

            tempForward = TubeSet.forward;
            // Scud launchers aim straight up along the turret's up axis, with no yaw.
            tempTarget = transform.up;

            angle = Vector3.Angle(tempForward, tempTarget);

            Vector3 cross = transform.InverseTransformVector(Vector3.Cross(tempForward, tempTarget));

            if (cross.x > 0)
            {
                angle = -angle;
            }

            // Uses half the usual scaling; for example, 90 degrees gives 0.35.
            factor = Mathf.Abs(angle) / 360 + 0.1f;

            if (angle < -angleCheckVt)
            {
                pitchAimed = false;
                rotateTubeSet(factor * rotateSpeedVt * Time.fixedDeltaTime);
            }
            else if (angle > angleCheckVt)
            {
                pitchAimed = false;
                rotateTubeSet(-1f * factor * rotateSpeedVt * Time.fixedDeltaTime);
            }
            else
            {
                pitchAimed = true;
            }

            if (pitchAimed)
            {
                fireDistance = tm.unitDistance(transform.root, currentTarget);

                if (fireDistance <= range)
                {
                    aimedTarget = currentTarget;
                    if (aimedTarget)
                    {
                        aimedTargetStatus = aimedTarget.root.GetComponent<UnitStatusControl>();
                    }
                    if (hasAimedTarget())
                    {
                        aimedAttackType = currentAttackType;
                        prepareFire = true;
                        aimPosition = targetPosition;
                        prepareFireTimer = prepareFireTime;

                        AimingAtTarget = true;
                        CanControlSelf = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Performs one step toward the rest pose: yaw to turretDirection, then pitch TubeSet back to
    /// the turret's forward. directionFixed becomes true only when both are within tolerance, and
    /// the callers then skip this method until tracking clears the flag.
    /// </summary>
    private void fixDirection()
    {
        if (!isScudLauncher)
        {
            bool yawFixed = false;
            bool pitchFixed = false;

            // Addon turrets keep whatever direction setTurretDirection gave them.
            if (!isAddonTurret)
            {
                if (isShipTurret && turretPositionType == -1)
                {
                    turretDirection = -transform.root.forward;
                }
                else
                {
                    turretDirection = transform.root.forward;
                }
            }

            if (isAttached)
            {
                // Attached turrets leave yaw to their main turret.
                yawFixed = true;
            }
            else
            {
                Vector3 cTarget;
                cTarget = new Vector3(transform.forward.x, turretDirection.y, transform.forward.z);
                angle = Vector3.Angle(turretDirection, cTarget);

                Vector3 cross;
                cross = Vector3.Cross(cTarget, turretDirection);

                if (cross.y < 0)
                {
                    angle = -angle;
                }

                Vector3 currentDir = transform.forward;
                Vector3 target = turretDirection;

                // Yaw error between the current forward and the rest direction, signed by cross.y.
                angle = Vector3.Angle(currentDir, target);
                cross = Vector3.Cross(currentDir, target);

                if (cross.y < 0)
                {
                    angle = -angle;
                }

                if (isGunTube)
                {
                    factor = Mathf.Abs(angle) / 180 + 0.1f;
                }
                else if (GuidanceType == RocketGuidanceTypes.Ballistic)
                {
                    factor = Mathf.Abs(angle) / 180 + 0.01f;
                }
                else
                {
                    factor = Mathf.Abs(angle) / 180 + 0.1f;
                }
                if (angle < -angleCheckHr)
                {
                    rotateTurret(factor * RotationSpeed * Time.fixedDeltaTime);

                }
                else if (angle > angleCheckHr)
                {
                    rotateTurret(-1f * factor * RotationSpeed * Time.fixedDeltaTime);

                }
                else
                {
                    yawFixed = true;
                }
            }

            if (yawFixed)
            {
                if (noCheckVt)
                {
                    pitchFixed = true;
                }
                else
                {
                    tempForward = TubeSet.forward;

                    tempTarget = transform.forward;

                    angle = Vector3.Angle(tempForward, tempTarget);

                    Vector3 cross = transform.InverseTransformVector(Vector3.Cross(tempForward, tempTarget));

                    if (cross.x > 0)
                    {
                        angle = -angle;
                    }

                    if (GuidanceType == RocketGuidanceTypes.Ballistic)
                    {
                        factor = Mathf.Abs(angle) / 180 + 0.01f;
                    }
                    else
                    {
                        factor = Mathf.Abs(angle) / 180 + 0.1f;
                    }

                    if (angle < -angleCheckVt)
                    {
                        rotateTubeSet(factor * rotateSpeedVt * Time.fixedDeltaTime);
                        pitchFixed = false;
                    }
                    else if (angle > angleCheckVt)
                    {
                        rotateTubeSet(-1f * factor * rotateSpeedVt * Time.fixedDeltaTime);
                        pitchFixed = false;
                    }
                    else
                    {
                        //using in ship turret part

                        if (hasShipTurretPart && shipTurretPart1.localRotation == shipTurretPartEndRotation)
                        {
                            isShipTurretPartOpen = false;
                            shipTurretPartTimer = shipTurretPartTime;

                            return;
                        }
                        pitchFixed = true;

                    }
                }
            }

            if (yawFixed && pitchFixed != false)
            {
                directionFixed = true;
            }
            else
            {
                directionFixed = false;
            }
        }
        else
        {
            // Scud launchers only lower TubeSet back to the turret's forward.
            bool pitchFixed = false;

            tempForward = TubeSet.forward;

            tempTarget = transform.forward;

            angle = Vector3.Angle(tempForward, tempTarget);

            Vector3 cross = transform.InverseTransformVector(Vector3.Cross(tempForward, tempTarget));

            if (cross.x > 0)
            {
                angle = -angle;
            }

            if (GuidanceType == RocketGuidanceTypes.Ballistic)
            {
                factor = Mathf.Abs(angle) / 180 + 0.01f;
            }
            else
            {
                factor = Mathf.Abs(angle) / 180 + 0.1f;
            }

            if (angle < -angleCheckVt)
            {
                rotateTubeSet(factor * rotateSpeedVt * Time.fixedDeltaTime);
                pitchFixed = false;
            }
            else if (angle > angleCheckVt)
            {
                rotateTubeSet(-1f * factor * rotateSpeedVt * Time.fixedDeltaTime);
                pitchFixed = false;
            }
            else
            {
                pitchFixed = true;

            }


            if (pitchFixed)
            {
                directionFixed = true;
            }
            else
            {
                directionFixed = false;
            }
        }
    }

    public void getCommander()
    {
        commander = transform.root.GetComponent<Commander>();
    }

    /// <summary>
    /// Clears directionFixed, so the next idle step turns toward the new direction.
    /// </summary>
    public void setTurretDirection(Vector3 input)
    {
        turretDirection = input;
        directionFixed = false;
    }

    /// <summary>
    /// Runs only once; later calls return immediately. The prefab swap affects only ammunition
    /// created afterward, and range grows by the config bonus; for example, 100 becomes 120 with a
    /// bonus of 0.2.
    /// </summary>
    public void upgradeWeapon()
    {
        if (upgraded)
        {
            return;
        }
        upgraded = true;
        if (RocketTypesPrefabAdvanced)
        {
            RocketTypesPrefab = RocketTypesPrefabAdvanced;
        }
        range = range * (1f + Config.LEVELUP_TURRET_RANGE_BONUS);
    }

    /// <summary>
    /// Read by attached turrets that borrow this turret's target.
    /// </summary>
    public Transform getAttackTarget()
    {
        return currentTarget;
    }
    public int getAttackTargetType()
    {
        return currentAttackType;
    }

    /// <summary>
    /// FixedUpdate does nothing past its death check until this is set to true.
    /// </summary>
    public void setActive(bool input)
    {
        actived = input;
    }

    public bool isUpgraded()
    {
        return upgraded;
    }

    public bool hasAimedTarget() //returns true only if the missile or bullet has something valid to guide or launch at
    {
        return (aimedTarget != null && aimedTargetStatus != null && aimedTargetStatus.isAttackTargetableUnit());
    }

    public void setParentUnit(UnitStatusControl input)
    {
        parentUnit = input;
    }

    /// <summary>
    /// Skips reassignment when the laser is unavailable, the target is null, or the target is
    /// already assigned, so calling this on every step does not restart the beam.
    /// </summary>
    public void openLaserBeam(Transform target)
    {
        if (!laserAvailable || target == null || target == laserBeam.CurrentTarget)
        {
            return;
        }
        laserBeam.AssignNewTarget(target);
    }

    /// <summary>
    /// Returns early when the beam has no target.
    /// </summary>
    public void stopLaserBeam()
    {
        if (laserBeam.CurrentTarget == null)
        {
            return;
        }
        if (laserBeam)
        {
            laserBeam.StopLaserFire();
        }


    }

    public void cleanTarget()
    {
        if (laserBeam)
        {
            stopLaserBeam();
        }



    }

    public void setLaserAvailable()
    {
        laserAvailable = true;
    }

    /// <summary>
    /// Destroys every pooled rocket and bullet object, clearing each rocket's missile target first.
    /// The lists still hold the destroyed entries afterward.
    /// </summary>
    public void destroyRockets()
    {
        if (rockets != null)
        {
            for (int i = 0; i < rockets.Count; i++)
            {
                if (rockets[i] != null)
                {
                    rockets[i].destroyMissileTarget();
                    Destroy(rockets[i].gameObject);
                }
            }
        }

        if (bulletList != null)
        {
            for(int i = 0; i < bulletList.Count; i++) 
            {
                if(bulletList[i] != null) 
                {
                    Destroy(bulletList[i].gameObject);
                }
            }
        }

       
    }

    /// <summary>
    /// Adds rotateSpeed × factor to the local x angle, so the step is the caller's amount scaled by
    /// factor a second time.
    /// </summary>
    private void rotateTubeSet(float rotateSpeed)
    {
        Quaternion temp = TubeSet.localRotation;
        tempRotation = temp.eulerAngles;
        tempRotation.x += rotateSpeed * factor;
        temp.eulerAngles = tempRotation;
        TubeSet.localRotation = temp;
    }

    /// <summary>
    /// Subtracts rotateSpeed × factor from local y, so a positive argument turns in the negative
    /// direction about y.
    /// </summary>
    private void rotateTurret(float rotateSpeed)
    {
        tempLocalRotation = transform.localRotation;
        tempRotation = tempLocalRotation.eulerAngles;
        tempRotation.y -= rotateSpeed * factor;
        tempLocalRotation.eulerAngles = tempRotation;
        transform.localRotation = tempLocalRotation;
    }

    /// <summary>
    /// Scratch values shared by the rotate helpers.
    /// </summary>
    private Vector3 tempRotation;
    private Quaternion tempLocalRotation;
    /// <summary>
    /// Spins each barrel about local z by gattingBarrelsSpeed × factor. factor holds whatever the
    /// last aim or animation step left, so the spin speed follows that value.
    /// </summary>
    private void rotateGattingBarrels()
    {
        if (gattingBarrelsSpeed != 0 && gattingBarrels != null && gattingBarrels.Length > 0)
        {
            for (int i = 0; i < gattingBarrels.Length; i++)
            {
                tempLocalRotation = gattingBarrels[i].localRotation;
                tempRotation = tempLocalRotation.eulerAngles;
                tempRotation.z += gattingBarrelsSpeed * factor;
                tempLocalRotation.eulerAngles = tempRotation;
                gattingBarrels[i].localRotation = tempLocalRotation;
            }
        }
    }

}
