/*
 * Searches for enemies around an aim point each physics step and, when one is found, fires a
 * volley of straight bullets or homing rockets at it, then waits fireTime seconds before searching
 * again. Whether volleys are bullets or rockets is decided once in Start by whether the bullet
 * prefab carries a Rocket component. With a PlaneDriver, the search centre is targetPos (set
 * through setTarget), and firing happens only while driver.step is 2. Without one, a Jet supplies
 * the centre and its target must lie within fireRange horizontally. The found target is kept in
 * temp, which fire reads for each bullet's unit and attackTarget, so the search must run before
 * fire; a short coroutine then plays the muzzle flash and sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunShipCannon : MonoBehaviour
{
    /// <summary>
    /// Number of projectiles spawned per volley; each bullet in fire gets its own random scatter,
    /// and fireMissile launches this many rockets at the same target.
    /// </summary>
    public int bulletNum = 1;
    public GameObject bullet;
    /// <summary>
    /// Half-width of the square scatter around the aim point, applied separately on x and z; with
    /// spread 2 each bullet aims within ±2 units of the aim point on both axes.
    /// </summary>
    public float spread;
    /// <summary>
    /// Cooldown in seconds after a volley, counted down in FixedUpdate; with 1.5 and a fixed step
    /// of 0.02 the next search comes about 75 physics steps later.
    /// </summary>
    public float fireTime = 1.5f;

    /// <summary>
    /// Most recently found target beacon; fire reads its root for the bullets' unit and
    /// attackTarget.
    /// </summary>
    Transform temp;
    /// <summary>
    /// Centre of the enemy search; in the Jet path it is overwritten from jet.target before every
    /// search.
    /// </summary>
    public Vector3 targetPos = Vector3.zero;
    public float searchArea = 150.0f;
    public float fireRange = 100.0f;
    bool fired;
    /// <summary>
    /// As the code uses it, 1 searches only for ground enemies, 2 only for air enemies, and 3 tries
    /// air first and falls back to ground; any other value never fires.
    /// </summary>
    public int attackType = 1;//1don't shoot air_ 2shoot air_3shoot air & ground_
    private UnitStatusControl unitStatus;
    private float time;
    private float fireTimer;
    private GameObject b;
    public AudioClip[] fireSound;
    public ParticleSystem gunfire;
    public Transform cannon;
    private AudioSource audio;
    private PlaneDriver driver;
    private Vector3 fireStartPosition;
    private Vector3 fireTargetPosition;
    private float fireDistance;
    private BulletControl bulletControl;
    /// <summary>
    /// While false, FixedUpdate does nothing, and the cooldown countdown is paused too;
    /// activeCannon sets it back to true.
    /// </summary>
    public bool isActived = true;
    private Rocket rocket;
    private int connectType;
    /// <summary>
    /// Set in Start when the bullet prefab has a Rocket, which routes every volley through
    /// fireMissile instead of fire.
    /// </summary>
    private bool missileLauncher;
    private Jet jet;
    private ToolManager tm;
    /// <summary>
    /// Starts empty and is filled lazily from unitStatus in FixedUpdate; an empty value means the
    /// team has not been read yet.
    /// </summary>
    private string teamId = string.Empty;

    void Awake()
    {
        tm = GameTool.getToolManager();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The prefab is checked rather than a spawned instance, so the mode stays fixed for the
        // lifetime of this component.
        if (bullet.GetComponent<Rocket>())
        {
            missileLauncher = true;
        }
        unitStatus = GetComponent<UnitStatusControl>();
        driver = GetComponent<PlaneDriver>();

        if (cannon)
        {
            // The AudioSource lives on the cannon transform, so without a cannon no firing sound
            // is played; fire also needs cannon for its start position.
            audio = cannon.GetComponent<AudioSource>();
            if (audio)
            {
                GameTool.changeAudio(audio, "Cannon");
            }
        }

        jet = GetComponent<Jet>();
    }

    void FixedUpdate()
    {
        // Disabling the component stops further FixedUpdate calls, so a dead unit or one without
        // status stops searching until something re-enables it.
        if (connectType == 2 || unitStatus == null || unitStatus.isDead)
        {
            enabled = false;
            return;
        }
        if (isActived)
        {
            // The step that reads the team id does nothing else, so searching starts one physics
            // step later; if getTeamId returns empty, this repeats every step.
            if (teamId == string.Empty)
            {
                teamId = unitStatus.getTeamId();
            }
            else
            {
                // With a PlaneDriver, firing is considered only while its step is 2; in any other
                // step the cooldown is frozen as well.
                if (driver && driver.step == 2)
                {
                    // Cooldown: while a volley has been fired and time remains, the step only
                    // counts down; once fireTimer reaches zero, the next step clears fired and
                    // searches again.
                    if (fired && fireTimer > 0)
                    {
                        fireTimer -= Time.fixedDeltaTime;
                    }
                    else
                    {
                        // If no target is found below, fired stays false, so the search repeats
                        // every physics step with no delay.
                        fired = false;
                        if (attackType == 3)
                        {
                            // Air is searched first; the ground search runs only when no air enemy
                            // is found within searchArea of targetPos.
                            temp = tm.detectNearestAirEnemyBeaconForCommander(targetPos, searchArea, teamId);
                            if (temp != null)
                            {
                                // fired and fireTimer are set before shooting, so the cooldown
                                // starts from this step whichever weapon is used.
                                fired = true;
                                fireTimer = fireTime;
                                if (missileLauncher)
                                {
                                    fireMissile(temp);
                                }
                                else
                                {
                                    // Straight bullets aim at the point getGroundHitPoint returns
                                    // for the target's position, while homing rockets take the
                                    // target transform itself.
                                    fire(tm.getGroundHitPoint(temp.position));
                                }
                            }
                            else
                            {
                                temp = tm.detectNearestGroundEnemyBeaconForCommander(targetPos, searchArea, teamId);
                                if (temp != null)
                                {
                                    fired = true;
                                    fireTimer = fireTime;
                                    if (missileLauncher)
                                    {
                                        fireMissile(temp);
                                    }
                                    else
                                    {
                                        fire(tm.getGroundHitPoint(temp.position));
                                    }
                                }
                            }
                        }
                        else if (attackType == 2)
                        {
                            temp = tm.detectNearestAirEnemyBeaconForCommander(targetPos, searchArea, teamId);
                            if (temp != null)
                            {
                                fired = true;
                                fireTimer = fireTime;
                                if (missileLauncher)
                                {
                                    fireMissile(temp);
                                }
                                else
                                {
                                    fire(tm.getGroundHitPoint(temp.position));
                                }
                            }
                        }
                        else if (attackType == 1)
                        {
                            temp = tm.detectNearestGroundEnemyBeaconForCommander(targetPos, searchArea, teamId);
                            if (temp != null)
                            {
                                fired = true;
                                fireTimer = fireTime;
                                if (missileLauncher)
                                {
                                    fireMissile(temp);
                                }
                                else
                                {
                                    fire(tm.getGroundHitPoint(temp.position));
                                }
                            }
                        }
                    }
                }
                else if (driver == null)
                {
                    // Without a PlaneDriver the same cooldown logic applies, but targets come from
                    // the Jet component.
                    if (fired && fireTimer > 0)
                    {
                        fireTimer -= Time.fixedDeltaTime;
                    }
                    else
                    {
                        fired = false;
                        // Without a Jet nothing is fired on this path, though fired is still
                        // cleared.
                        if (jet)
                        {
                            // The search centre follows the Jet's current target each time the
                            // cooldown ends, replacing any value given by setTarget.
                            targetPos = jet.target.position;
                            // The range check uses getDistanceHr between this unit and the Jet's
                            // target; if it fails, no search is made and the check repeats next
                            // step.
                            if (tm.getDistanceHr(transform.position, targetPos) <= fireRange)
                            {
                                if (attackType == 3)
                                {
                                    temp = tm.detectNearestAirEnemyBeaconForCommander(targetPos, searchArea, teamId);
                                    if (temp != null)
                                    {
                                        fired = true;
                                        fireTimer = fireTime;
                                        if (missileLauncher)
                                        {
                                            fireMissile(temp);
                                        }
                                        else
                                        {
                                            fire(tm.getGroundHitPoint(temp.position));
                                        }
                                    }
                                    else
                                    {
                                        temp = tm.detectNearestGroundEnemyBeaconForCommander(targetPos, searchArea, teamId);
                                        if (temp != null)
                                        {
                                            fired = true;
                                            fireTimer = fireTime;
                                            if (missileLauncher)
                                            {
                                                fireMissile(temp);
                                            }
                                            else
                                            {
                                                fire(tm.getGroundHitPoint(temp.position));
                                            }
                                        }
                                    }
                                }
                                else if (attackType == 2)
                                {
                                    temp = tm.detectNearestAirEnemyBeaconForCommander(targetPos, searchArea, teamId);
                                    if (temp != null)
                                    {
                                        fired = true;
                                        fireTimer = fireTime;
                                        if (missileLauncher)
                                        {
                                            fireMissile(temp);
                                        }
                                        else
                                        {
                                            fire(tm.getGroundHitPoint(temp.position));
                                        }
                                    }
                                }
                                else if (attackType == 1)
                                {
                                    temp = tm.detectNearestGroundEnemyBeaconForCommander(targetPos, searchArea, teamId);
                                    if (temp != null)
                                    {
                                        fired = true;
                                        fireTimer = fireTime;
                                        if (missileLauncher)
                                        {
                                            fireMissile(temp);
                                        }
                                        else
                                        {
                                            fire(tm.getGroundHitPoint(temp.position));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    public void setTarget(Vector3 point)
    {
        // Only the PlaneDriver path keeps this value; the Jet path overwrites it before each
        // search.
        targetPos = point;
    }

    private void fire(Vector3 position)
    {
        // Bullets start at the cannon transform, while rockets in fireMissile start at this
        // object's own position.
        fireStartPosition = cannon.position;
        // Distance is measured once to the unscattered aim point and shared by every bullet of the
        // volley.
        fireDistance = Vector3.Distance(fireStartPosition, position);

        for (int i = 0; i < bulletNum; i++)
        {
            // Scatter is horizontal only and keeps the aim point's y; float Random.Range can
            // return any value from -spread to spread.
            fireTargetPosition = position + new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread));
            b = Instantiate(bullet, fireStartPosition, transform.rotation);
            b.transform.LookAt(fireTargetPosition);
            bulletControl = b.GetComponent<BulletControl>();
            // Flight time is distance divided by bullet speed; for example, 60 units at speed 120
            // gives 0.5 seconds, which is handed to BulletControl.fire with the bullet index.
            time = fireDistance / bulletControl.speed;
            // The target unit and attackTarget come from the root of temp, so temp must hold the
            // beacon found in the current FixedUpdate.
            bulletControl.unit = temp.root.GetComponent<UnitStatusControl>();
            bulletControl.attackTarget = temp.root;
            bulletControl.fire(fireStartPosition, fireTargetPosition, time, i);
        }
        // Effects are started once per volley, not once per bullet.
        StartCoroutine(PlayEffectFast());
    }

    private void fireMissile(Transform target)
    {
        fireStartPosition = transform.position;
        for (int i = 0; i < bulletNum; i++)
        {
            b = Instantiate(bullet, fireStartPosition, transform.rotation);
            b.transform.LookAt(target.position);
            rocket = b.GetComponent<Rocket>();
            // Each rocket is set to Homing guidance with this unit's team and player ids and the
            // root transform as owner before it is launched at the target.
            rocket.setRocketInfo(RocketGuidanceTypes.Homing, unitStatus.getTeamId(), unitStatus.getPlayerId(), transform.root);
            rocket.FireHomingRocket(target, 1, null);
        }
        StartCoroutine(PlayMissileEffectFast());
    }

    IEnumerator PlayEffectFast()
    {
        // The flash and sound are delayed by 0.05 seconds after the projectiles are spawned.
        yield return new WaitForSeconds(0.05f);
        if (gunfire != null)
        {
            gunfire.Play();
        }
        if (fireSound != null && audio != null)
        {
            // Integer Random.Range excludes the upper bound, so any clip index from 0 to Length -
            // 1 can be picked.
            audio.clip = fireSound[Random.Range(0, fireSound.Length)];
            audio.Play();
        }
    }

    IEnumerator PlayMissileEffectFast()
    {
        // Same sequence as PlayEffectFast, started after a rocket volley.
        yield return new WaitForSeconds(0.05f);
        if (gunfire != null)
        {
            gunfire.Play();
        }
        if (fireSound != null && audio != null)
        {
            audio.clip = fireSound[Random.Range(0, fireSound.Length)];
            audio.Play();
        }
    }

    public void activeCannon()
    {
        // Lets FixedUpdate resume searching after isActived was set to false from outside.
        isActived = true;
    }
}
