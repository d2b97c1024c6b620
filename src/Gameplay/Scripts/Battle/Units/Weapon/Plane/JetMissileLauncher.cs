/*
 * Pre-spawns munitions, arms a salvo on request and releases it one item per timed interval from
 * FixedUpdate, while exposing the salvo's progress to callers. In Start, rockets (type 1) or bombs
 * (types 2 and 3) are instantiated on each missilePoints entry with physics frozen, and
 * autoCannonNum cannon bullets are parked at the hidden position. fire arms a salvo; FixedUpdate
 * then launches rockets at the locked target or drops bombs, and for type 3 it fires every cannon
 * round before dropping bombs at the stored target position. When a salvo ends, setFireDone starts
 * a fireDoneTime delay after which isFireDone reports true. reload returns every munition to its
 * mount and clears the state.
 */
using System.Collections.Generic;
using UnityEngine;

public class JetMissileLauncher : MonoBehaviour
{
    public GameObject bullet;//missile type

    /// <summary>
    /// Selects the branch taken in fire and FixedUpdate and which pools the ForceReload methods
    /// create; values other than 1, 2 and 3 arm and fire nothing.
    /// </summary>
    public int type = 1;//1rocket 2bomb 3autoCannon & bomb
    public float fireRange = 100.0f;
    /// <summary>
    /// Shots per rocket or bomb salvo; launched indices run from 0 to missileNum - 1 into rockets
    /// or bombs, which hold one entry per missilePoints element, so it must not exceed
    /// missilePoints.Length.
    /// </summary>
    public int missileNum = 1;
    /// <summary>
    /// Interval between releases, counted down in FixedUpdate; the first release also waits this
    /// long because arming sets the timer to it.
    /// </summary>
    public float missileTime = 0.04f;
    /// <summary>
    /// fireOpened, fireDone and fireFinallyDone form the salvo state: not opened means not started,
    /// opened but not done means firing, and opened and finally done means finished after the extra
    /// fireDoneTime delay.
    /// </summary>
    private bool fireOpened;
    private bool fireDone;
    /// <summary>
    /// Seconds between the last release and isFireDone becoming true.
    /// </summary>
    public float fireDoneTime = 3.0f;
    public AudioClip fireSound;

    public Transform[] missilePoints;
    public float bombSpread;

    private bool fireFinallyDone;
    /// <summary>
    /// Read from the bullet prefab in Start and returned by getDamage; stays 0 if the prefab has
    /// neither a BombControl nor a Rocket.
    /// </summary>
    private int damage;
    private BombControl bulletControl;
    private Rocket rocket;
    private float missileTimer;
    private float fireDoneTimer;
    private AudioSource audioSource;
    /// <summary>
    /// Rocket target locked by fireMissile; rockets are released only while it exists and its root
    /// unit is alive.
    /// </summary>
    private Transform currentMissileTarget;

    private List<Rocket> rockets = new List<Rocket>();
    private List<BombControl> bombs = new List<BombControl>();

    private UnitStatusControl unit;
    /// <summary>
    /// Shots still to release in the current rocket or bomb salvo; zero means no such salvo is
    /// running.
    /// </summary>
    private int missileFireNum;
    public Transform launcher;
    public bool changeAudioVolumne = true;
    private GameObject b;
    private Vector3 dropPoint;
    private Vector3 tempPos;
    private Vector3 offset;
    public GameObject autoCannonBullet;
    public Transform autoCannonPoint;
    public AudioClip[] autoCannonFireSound;
    /// <summary>
    /// Rounds per type 3 strafing run and the size of the pre-spawned bullet pool.
    /// </summary>
    public int autoCannonNum = 10;
    public float autoCannonTime = 0.02f;
    /// <summary>
    /// Half-width of the horizontal scatter of each cannon round around the ground point below
    /// targetPos.
    /// </summary>
    public float autoCannonSpread = 0.01f;
    private float autoCannonTimer;
    private Transform target;
    /// <summary>
    /// Target position captured when a type 3 salvo is armed; later rounds and bombs aim at this
    /// stored point even if the target moves.
    /// </summary>
    private Vector3 targetPos;
    private int autoCannonFireNum;
    private List<BombControl> autoCannonBullets = new List<BombControl>();
    private Vector3 hidePos = Config.BULLET_HIDE_POSITION;

    private ToolManager tm;
    void Awake()
    {
        // launcher must be assigned, since its AudioSource is fetched here before anything else
        // runs.
        audioSource = launcher.GetComponent<AudioSource>();
        if (audioSource && changeAudioVolumne)
        {
            GameTool.changeAudio(audioSource, "AutoCannon");
        }
        unit = GetComponent<UnitStatusControl>();
        tm = GameTool.getToolManager();
    }
    // Start is called before the first frame update
    void Start()
    {
        // BombControl is checked first, so a prefab carrying both components takes the bomb
        // damage.
        if (bullet.GetComponent<BombControl>())
        {
            damage = bullet.GetComponent<BombControl>().damage;
        }
        else if(bullet.GetComponent<Rocket>())
        {
            damage = bullet.GetComponent<Rocket>().damage;
        }

        // Each ForceReload method checks type or the cannon prefab itself, so only the pools this
        // launcher uses are created.
        ForceReloadRockets();
        ForceReloadBombs();
        ForceReloadAutoCannonBullets();
    }

    void FixedUpdate()
    {
        // Each branch acts only while shots remain, so FixedUpdate does nothing until fire arms a
        // salvo.
        if (type == 1)
        {
            if (missileFireNum > 0)
            {
                if (missileTimer > 0)
                {
                    missileTimer -= Time.fixedDeltaTime;
                }
                else
                {
                    // Resetting the timer before the shot spaces releases by missileTime; with
                    // 0.04 and a 0.02 fixed step, a release happens about every third physics
                    // step, depending on float rounding.
                    missileTimer = missileTime;
                    if(currentMissileTarget)
                    {
                        // This local unit is the target's status, not the launcher's own unit
                        // field.
                        UnitStatusControl unit = currentMissileTarget.root.GetComponent<UnitStatusControl>();
                        if(unit && !unit.isDead)
                        {
                            // missileNum - missileFireNum turns the countdown into an ascending
                            // index: with missileNum 4 the shots use rockets 0, 1, 2 and 3.
                            fireMissile(missileNum - missileFireNum, currentMissileTarget);
                            missileFireNum--;
                        }
                        else
                        {
                            // A dead or destroyed target cancels the remaining rockets, and the
                            // check below finishes the salvo in the same step.
                            missileFireNum = 0;
                        }
                    }
                    else
                    {
                        missileFireNum = 0;
                    }
                    
                    if (missileFireNum <= 0)
                    {
                        setFireDone();
                    }
                }
            }
        }
        else if(type == 2)
        {
            if (missileFireNum > 0)
            {
                if (missileTimer > 0)
                {
                    missileTimer -= Time.fixedDeltaTime;
                }
                else
                {
                    missileTimer = missileTime;

                    // Bombs need no target check; each falls toward the ground along its own
                    // mount's forward direction.
                    fireBomb(missileNum - missileFireNum);
                    missileFireNum--;
                    if (missileFireNum <= 0)
                    {
                        setFireDone();
                    }
                }
            }
        }
        else if (type == 3)
        {
            // Type 3 strafes first: every cannon round is fired before any bomb, and only then
            // does the bomb countdown run.
            if (autoCannonFireNum > 0)
            {
                if (autoCannonTimer > 0)
                {
                    autoCannonTimer -= Time.fixedDeltaTime;
                }
                else
                {
                    autoCannonTimer = autoCannonTime;
                    fireAutoCannon(autoCannonNum - autoCannonFireNum);
                    autoCannonFireNum--;
                }
            }
            else
            {
                if (missileFireNum > 0)
                {
                    if (missileTimer > 0)
                    {
                        missileTimer -= Time.fixedDeltaTime;
                    }
                    else
                    {
                        missileTimer = missileTime;

                        // Type 3 bombs go through fireBomb2, which aims at the stored target
                        // position rather than along the mount.
                        fireBomb2(missileNum - missileFireNum);
                        missileFireNum--;
                        if (missileFireNum <= 0)
                        {
                            setFireDone();
                        }
                    }
                }
            }  
        }

        // After the last release, isFiring already returns false, but isFireDone stays false until
        // fireDoneTimer runs out.
        if (fireDone && !fireFinallyDone)
        {
            if (fireDoneTimer > 0)
            {
                fireDoneTimer -= Time.fixedDeltaTime;
            }
            else
            {
                fireFinallyDone = true;
            }
        }
    }

    /// <summary>
    /// 发射(参数为锁定目标的Transform)
    /// </summary>
    /// <param name="targetInput">锁定目标的Transform</param>
    public void fire(Transform targetInput)
    {
        // Type 1 locks the target and arms a rocket salvo, type 2 ignores targetInput and arms a
        // bomb salvo, and type 3 arms both the cannon and bomb countdowns.
        if (type == 1)
        {
            fireMissile(targetInput);
        }
        else if(type == 2)
        {
            fireBomb();
        }
        else if (type == 3)
        {
            missileFireNum = missileNum;
            missileTimer = missileTime;
            autoCannonFireNum = autoCannonNum;
            autoCannonTimer = autoCannonTime;
            fireOpened = true;
            fireDone = false;

            target = targetInput;
            // Only the position is kept for type 3, captured at this call, so target must not be
            // null here.
            targetPos = target.position;
        }
    }

    /// <summary>
    /// 发射导弹
    /// </summary>
    /// <param name="missileTarget">锁定的Transform</param>
    public void fireMissile(Transform missileTarget)
    {
        // Arming only sets counters and flags; FixedUpdate releases the rockets later.
        missileFireNum = missileNum;
        currentMissileTarget = missileTarget;
        missileTimer = missileTime;
        fireOpened = true;
        fireDone = false;
        fireFinallyDone = false;
    }

    /// <summary>
    /// 发射炸弹
    /// </summary>
    public void fireBomb()
    {
        // Same arming as fireMissile but without a target; it is used for type 2.
        missileFireNum = missileNum;
        missileTimer = missileTime;
        fireOpened = true;
        fireDone = false;
        fireFinallyDone = false;
    }

    /// <summary>
    /// 发射炸弹
    /// </summary>
    /// <param name="num"></param>
    public void fireBomb(int num)
    {
        // Aims at the point getGroundHitPoint returns between the mount and 500 units along its
        // forward direction, then scatters it horizontally by up to bombSpread.
        dropPoint = tm.getGroundHitPoint(missilePoints[num].position, missilePoints[num].position + missilePoints[num].forward * 500);
        tempPos = missilePoints[num].position;
        // Uses the bomb pre-spawned on that mount; clearing isKinematic hands it to physics before
        // launch.
        bulletControl = bombs[num];
        if (bulletControl != null)
        {
            dropPoint = dropPoint + new Vector3(Random.Range(-bombSpread, bombSpread), 0, Random.Range(-bombSpread, bombSpread));
            bulletControl.transform.LookAt(dropPoint);
            bulletControl.GetComponent<Rigidbody>().isKinematic = false;
            bulletControl.launch(dropPoint);
        }
    }

    public void fireBomb2(int num)
    {
        offset = transform.InverseTransformVector(missilePoints[num].position - transform.position);
        offset.y = 0;
        offset.z = 0;
        offset = transform.TransformVector(offset);
        // The aim point comes from targetPos, stored when fire was called, not from the mount.
        dropPoint = tm.getGroundHitPoint(targetPos);
        tempPos = missilePoints[num].position;
        bulletControl = bombs[num];
        if (bulletControl != null)
        {
            dropPoint = dropPoint + new Vector3(Random.Range(-bombSpread, bombSpread), 0, Random.Range(-bombSpread, bombSpread));
            bulletControl.transform.LookAt(dropPoint);
            bulletControl.GetComponent<Rigidbody>().isKinematic = false;
            bulletControl.launch(dropPoint);

            // Unlike fireBomb, each bomb released here plays fireSound.
            if (fireSound && audioSource)
            {
                audioSource.clip = fireSound;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// 发射机炮
    /// </summary>
    /// <param name="num"></param>
    public void fireAutoCannon(int num)
    {
        dropPoint = tm.getGroundHitPoint(targetPos);
        tempPos = autoCannonPoint.position;
        // Each round is a new instance of autoCannonBullet at the cannon point rather than one
        // taken from the pre-spawned pool.
        b = Instantiate(autoCannonBullet, tempPos, autoCannonPoint.rotation);
        bulletControl = b.GetComponent<BombControl>();
        if (bulletControl != null)
        {
            dropPoint = dropPoint + new Vector3(Random.Range(-autoCannonSpread, autoCannonSpread), 0, Random.Range(-autoCannonSpread, autoCannonSpread));
            b.transform.LookAt(dropPoint);
            bulletControl.GetComponent<Rigidbody>().isKinematic = false;
            bulletControl.launch(dropPoint);

            // A random clip is picked per round; integer Random.Range excludes the upper bound, so
            // every clip can be chosen.
            if (autoCannonFireSound != null && autoCannonFireSound.Length > 0 && audioSource)
            {
                audioSource.clip = autoCannonFireSound[Random.Range(0, autoCannonFireSound.Length)];
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// 发射导弹
    /// </summary>
    public void fireMissile(int num, Transform missileTarget)
    {
        // rockets[num] is the rocket that ForceReloadRockets mounted on missilePoints[num].
        rockets[num].transform.LookAt(missileTarget.position);
        rocket = rockets[num];
        if (rocket != null && missileTarget)
        {
            rocket.GetComponent<Rigidbody>().isKinematic = false;
            // The rocket takes the launcher unit's team id at the moment of firing.
            rocket.teamId = unit.teamId;
            rocket.FireHomingRocket(missileTarget, 1, null);

            if(fireSound && audioSource)
            {
                audioSource.clip = fireSound;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// 装填
    /// </summary>
    public void reload()
    {
        // Clearing all three flags returns the state to not started, so isFireNotStart is true
        // again.
        fireOpened = false;
        fireDone = false;
        fireFinallyDone = false;
        // The Reload methods only move existing munitions back to their mounts and rely on the
        // lists built by the ForceReload methods in Start.
        ReloadRockets();
        ReloadBombs();
        ReloadAutoCannonBullets();
    }

    public bool isFiring()
    {
        if (fireOpened && !fireDone)
        {
            return true;
        }
        return false;
    }

    public bool isFireDone()
    {
        if (fireOpened && fireFinallyDone)
        {
            return true;
        }
        return false;
    }

    public bool isFireNotStart()
    {
        if (!fireOpened)
        {
            return true;
        }
        return false;
    }

    public int getDamage()
    {
        return damage;
    }

    private void setFireDone()
    {
        // fireDone ends the release phase at once, while fireFinallyDone waits for fireDoneTimer
        // to count down in FixedUpdate.
        fireDone = true;
        fireFinallyDone = false;
        fireDoneTimer = fireDoneTime;
    }

    /// <summary>
    /// 强制装填火箭
    /// </summary>
    public void ForceReloadRockets()
    {
        if (type == 1)
        {
            for (int i = 0; i < missilePoints.Length; i++)
            {
                GameObject rocket = Instantiate(bullet, missilePoints[i].position, missilePoints[i].rotation);
                rockets.Add(rocket.GetComponent<Rocket>());
                // Each rocket keeps its own guidance type and gets this unit's team and player
                // ids, with this transform as owner.
                rockets[i].setRocketInfo(rockets[i].GuidanceType, unit.teamId, unit.playerId, transform);
                // Frozen physics and parenting keep the rocket riding on its mount until
                // fireMissile makes it non-kinematic.
                rockets[i].GetComponent<Rigidbody>().isKinematic = true;
                rockets[i].transform.parent = missilePoints[i];
                rockets[i].transform.localPosition = Vector3.zero;
                rockets[i].transform.rotation = missilePoints[i].rotation;
            }
            // The unit refreshes its view once, after all rockets are mounted.
            unit.refreshViewAfterReload();
        }
    }

    /// <summary>
    /// 装填火箭
    /// </summary>
    public void ReloadRockets()
    {
        if (type == 1)
        {
            for (int i = 0; i < missilePoints.Length; i++)
            {
                // Re-parents and re-centres each rocket on its mount, pairing rockets[i] with
                // missilePoints[i] by index.
                rockets[i].transform.parent = missilePoints[i];
                rockets[i].transform.localPosition = Vector3.zero;
                rockets[i].transform.rotation = missilePoints[i].rotation;
                rockets[i].GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }

    /// <summary>
    /// 强制装填炸弹
    /// </summary>
    public void ForceReloadBombs()
    {
        if (type == 2 || type == 3)
        {
            for (int i = 0; i < missilePoints.Length; i++)
            {
                GameObject bomb = Instantiate(bullet, missilePoints[i].position, missilePoints[i].rotation);
                bombs.Add(bomb.GetComponent<BombControl>());
                bombs[i].transform.parent = missilePoints[i];
                bombs[i].transform.localPosition = Vector3.zero;
                bombs[i].transform.rotation = missilePoints[i].rotation;
                // Each bomb records this transform as its launcher.
                bombs[i].parentLauncher = transform;
                bombs[i].GetComponent<Rigidbody>().isKinematic = true;
            }
            unit.refreshViewAfterReload();
        }
    }

    /// <summary>
    /// 装填炸弹
    /// </summary>
    public void ReloadBombs()
    {
        if (type == 2 || type == 3)
        {
            for (int i = 0; i < missilePoints.Length; i++)
            {
                bombs[i].transform.parent = missilePoints[i];
                bombs[i].transform.localPosition = Vector3.zero;
                bombs[i].transform.rotation = missilePoints[i].rotation;
                bombs[i].GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }

    /// <summary>
    /// 强制装填机炮
    /// </summary>
    public void ForceReloadAutoCannonBullets()
    {
        if(autoCannonBullet == null)
        {
            return;
        }
        // Each pooled bullet is placed at the hidden local position under this transform with
        // physics frozen, and refreshViewAfterReload runs once per bullet.
        for (int i = 0; i < autoCannonNum; i++)
        {
            GameObject bullet = Instantiate(autoCannonBullet, Vector3.zero, transform.rotation);
            bullet.transform.parent = transform;
            bullet.transform.localPosition = hidePos;
            BombControl control = bullet.GetComponent<BombControl>();
            control.parentLauncher = transform;
            autoCannonBullets.Add(control);
            autoCannonBullets[i].GetComponent<Rigidbody>().isKinematic = true;
            unit.refreshViewAfterReload();
        }
    }

    /// <summary>
    /// 装填机炮
    /// </summary>
    public void ReloadAutoCannonBullets()
    {
        if (autoCannonBullet == null)
        {
            return;
        }
        for (int i = 0; i < autoCannonNum; i++)
        {
            // Pooled bullets are moved under the root transform at hidePos and frozen again.
            autoCannonBullets[i].transform.parent = transform.root;
            autoCannonBullets[i].transform.localPosition = hidePos;
            autoCannonBullets[i].GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    public void destroyRockets()
    {
        // Entries whose objects were already destroyed compare equal to null in Unity and are
        // skipped.
        if (rockets != null)
        {
            for (int i = 0; i < rockets.Count; i++)
            {
                if(rockets[i] != null)
                {
                    // Each rocket's destroyMissileTarget is called before its GameObject is
                    // destroyed.
                    rockets[i].destroyMissileTarget();
                    Destroy(rockets[i].gameObject);
                }
            }
        }
        if (bombs != null)
        {
            for (int i = 0; i < bombs.Count; i++)
            {
                if (bombs[i] != null)
                {
                    Destroy(bombs[i].gameObject);
                }
            }
        }
        if (autoCannonBullets != null)
        {
            for (int i = 0; i < autoCannonBullets.Count; i++)
            {
                if (autoCannonBullets[i] != null)
                {
                    Destroy(autoCannonBullets[i].gameObject);
                }
            }
        }
    }
}
