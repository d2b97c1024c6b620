/*
 * Drives a laser defence that targets the nearest markable rocket in range, aims a turret and
 * cannon at it, and runs a fire and cool-down cycle in FixedUpdate. Start finds the owning
 * UnitStatusControl and the audio source. The first FixedUpdate after that only caches the team
 * id. Each later tick keeps the LaserBeam in line with the current target, rotates the turret and
 * cannon, then advances the timers. A target is chosen and marked, damage lands when fireTime runs
 * out, and coolDownTime must pass before the next target is chosen.
 */
using UnityEngine;

public class LaserAegisLauncher : MonoBehaviour
{
    public AudioClip[] fireSound;
    public Transform cannon;
    public Transform firePoint;
    public bool isActived;
    public LaserBeam laserBeam;
    public Transform turret;
    public Transform direction;

    /// <summary>
    /// The rocket being engaged. It is kept across cycles until it is null or can no longer be
    /// attacked.
    /// </summary>
    private Rocket currentTargetRocket;

    /// <summary>
    /// With the defaults, each engagement is 3.5 s of beam time and then 10 s of cool-down, so one
    /// 5-damage hit lands about every 13.5 s.
    /// </summary>
    public float fireTime = 3.5f;
    public float coolDownTime = 10.0f;
    private float coolDownTimer;
    private float fireTimer;
    private bool fired;
    public float searchRange = 150.0f;

    private UnitStatusControl unit;
    private Transform unitTransform;
    private AudioSource audio;
    private ToolManager tm;
    private string teamId = string.Empty;
    private Quaternion tempRotation;
    private Vector3 tempAngle1;
    private Vector3 tempAngle2;

    void Awake()
    {
        tm = GameTool.getToolManager();
    }
    // Start is called before the first frame update
    void Start()
    {
        unit = transform.root.GetComponent<UnitStatusControl>();
        // When the root unit is a building, the owning unit is taken from two levels up the
        // hierarchy instead.
        if(unit.isBuilding)
        {
            unit = transform.parent.parent.GetComponent<UnitStatusControl>();
        }
        unitTransform = unit.transform;
        // If the cannon has no AudioSource, playFireSound does nothing.
        audio = cannon.GetComponent<AudioSource>();
        if (audio)
        {
            GameTool.changeAudio(audio, "Aegis");
        }
    }

    void FixedUpdate()
    {
        if (unit == null || unit.isDead)
        {
            if(laserBeam && laserBeam.isFiring() || laserBeam.CurrentTarget != null)
            {
                laserBeam.StopLaserFire();
            }
            // Disabling the component stops further FixedUpdate calls, so a dead unit's launcher
            // stays idle.
            enabled = false;
            return;
        }
        // teamId starts empty, so the first tick only caches it and activates the launcher.
        // Targeting starts on the next tick.
        if (teamId == string.Empty)
        {
            teamId = unit.getTeamId();
            isActived = true;
            return;
        }
        if (isActived)
        {
            // The beam follows the target every tick. It is stopped when nothing attackable is
            // held. It is reassigned, with a sound, only when it points at a different transform,
            // so the sound plays once per new target.
            if (currentTargetRocket == null || currentTargetRocket.canNotBeAttacked())
            {
                if(laserBeam.isFiring() || laserBeam.CurrentTarget != null)
                {
                    laserBeam.StopLaserFire();
                }
            }
            else
            {
                if(currentTargetRocket.transform != laserBeam.CurrentTarget)
                {
                    laserBeam.AssignNewTarget(currentTargetRocket.transform);
                    playFireSound();
                }
            }

            if (currentTargetRocket != null && currentTargetRocket.canBeAttacked(teamId))
            {
                // The direction helper's local Euler angles are split so the turret only yaws (y)
                // and the cannon only pitches (x).
                direction.forward = currentTargetRocket.transform.position - transform.position;
                tempRotation = direction.localRotation;
                tempAngle1 = tempRotation.eulerAngles;
                tempAngle2 = tempAngle1;
                tempAngle1.x = 0;
                tempAngle1.z = 0;
                tempAngle2.y = 0;
                tempAngle2.z = 0;
                turret.localRotation = Quaternion.Euler(tempAngle1);
                cannon.localRotation = Quaternion.Euler(tempAngle2);
            }

            // No new target is chosen while cooling down. fired is cleared when the timer crosses
            // zero.
            if (coolDownTimer > 0)
            {
                coolDownTimer -= Time.fixedDeltaTime;
                if (coolDownTimer <= 0)
                {
                    fired = false;
                }
            }
            else
            {
                // An engagement starts only when not already firing. The current target is kept if
                // it can still be attacked; otherwise the nearest markable rocket is searched for
                // and marked. If none is found, fired stays false and the search repeats next
                // tick.
                if(!fired)
                {
                    if (currentTargetRocket == null)
                    {
                        currentTargetRocket = searchRocket();
                        if (currentTargetRocket)
                        {
                            currentTargetRocket.markRocket();
                            fired = true;
                            fireTimer = fireTime;
                        }
                    }
                    else if (currentTargetRocket.canBeAttacked())
                    {
                        fired = true;
                        fireTimer = fireTime;
                    }
                    else
                    {
                        currentTargetRocket = searchRocket();
                        if (currentTargetRocket)
                        {
                            currentTargetRocket.markRocket();
                            fired = true;
                            fireTimer = fireTime;
                        }
                    }
                }

                if (fired && fireTimer > 0)
                {
                    fireTimer -= Time.fixedDeltaTime;
                    // When the fire timer runs out, damage is applied once and the cool-down
                    // starts. The beam stays on through the cool-down unless the target is gone or
                    // can no longer be attacked.
                    if (fireTimer <= 0)
                    {
                        coolDownTimer = coolDownTime;
                        fired = false;
                        if (currentTargetRocket != null) currentTargetRocket.getDamage(5);
                        if(currentTargetRocket == null || !currentTargetRocket.canBeAttacked())
                        {
                            laserBeam.StopLaserFire();
                        }
                    }
                }
            }
        }
    }

    public Rocket searchRocket()
    {
        Transform tempTransform;
        Rocket tempRocket;
        Rocket searchResult = null;
        // The start distance is a large sentinel. Any closer candidate replaces it, so the loop
        // keeps the nearest rocket that canBeMarked for this team, measured with tm.getDistanceHr.
        float distance = 1000000;
        // The search centres on the owning unit, not the launcher, and mask 1 << 10 limits it to
        // physics layer 10.
        Collider[] connectedUnits = Physics.OverlapSphere(unitTransform.position, searchRange, 1 << 10);
        if (connectedUnits != null)
        {
            for (int i = 0; i < connectedUnits.Length; i++)
            {
                tempTransform = connectedUnits[i].transform;
                if (tempTransform)
                {
                    if (tempTransform.CompareTag("Rocket"))
                    {
                        tempTransform = connectedUnits[i].transform;
                        tempRocket = tempTransform.GetComponent<Rocket>();
                        if (tempRocket)
                        {
                            if (tempRocket.canBeMarked(teamId) &&
                                tm.getDistanceHr(tempRocket.transform.position, unitTransform.position) < distance)
                            {
                                searchResult = tempRocket;
                                distance = tm.getDistanceHr(tempRocket.transform.position, unitTransform.position);
                            }
                        }
                    }
                }
            }
        }
        // Returns null when no collider qualifies.
        return searchResult;
    }

    private void playFireSound()
    {
        if (audio && fireSound != null && fireSound.Length > 0)
        {
            // Int Random.Range excludes the upper bound, so the index runs from 0 to Length - 1.
            audio.clip = fireSound[Random.Range(0, fireSound.Length)];
            audio.Play();
        }
    }
}
