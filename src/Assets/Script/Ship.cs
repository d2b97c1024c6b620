/*
 * Drives a ship's wake particles, its turret firing-arc tests and its destruction sequence. Update
 * plays or stops both wake systems from the speed of the NavMeshAgent or, when connectType is 2 or
 * no agent exists, the Rigidbody. shipExplode(1) sets fires, then calls shipExplode(0) after
 * burningTime. Any other type scatters the explosionGroup parts, spawns the main explosion and
 * calls startDetroy. That sets inDestroy, so Update tilts and sinks the hull and finally parks it
 * at Config.HIDE_POS. The explosion field starts as the prefab's UnitExplosion and is replaced by
 * the spawned instance's one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ship : MonoBehaviour {

    public Transform mainBody;
    public GameObject shipObstacle;
    public Transform [] explosionGroup;
    /// <summary>
    /// Read in step with explosionGroup by index, so it needs at least as many entries as
    /// explosionGroup for the parts that get a new Rigidbody.
    /// </summary>
    public int [] explosionGroupMass;
    public Transform [] burningPoints;
    public Transform explosionPrefab;
    public Transform explosionSmallPrefab;
    public Transform burningPrefab;
    public bool frontAiming;
    public bool sideAiming;
    public float forwardAimingAngle = 80.0f;
    public float forwardTurningAngle = 60.0f;
    public float sideAimingAngle = 45.0f;
    public float sideTurningAngle = 35.0f;
    public ParticleSystem frontWave;
    public ParticleSystem tailWave;
    /// <summary>
    /// This and the three fields below are counted down or applied by Update only after startDetroy
    /// has set inDestroy.
    /// </summary>
    public float destroyTime = 7.5f;
    public float destroyTurnTime = 3.0f;
    public float destroyDownSpeed = 1.0f;
    /// <summary>
    /// Degrees per frame, because Update passes it to RotateAround without scaling by
    /// Time.deltaTime.
    /// </summary>
    public float destroyTurnSpeed = 5.0f;
    public float burningTime = 7.5f;
    public GameObject hiddenAegisSystem;

    private ShipWorkingPart shipWorkingPart;
    private Vector3 faceEnemyDirection;
    private Vector3 forwardDirection;
    private Vector3 cVec;
    private float tAngle;
    private bool inDestroy = false;
    private UnitExplosion explosion;
    private UnityEngine.AI.NavMeshAgent agent;
    private Rigidbody rigid;
    private int connectType;
    private List<Transform> tempTransformList = new List<Transform>();

    // Use this for initialization
    void Start () {
        if (explosionPrefab)
        {
            explosion = explosionPrefab.GetComponent<UnitExplosion>();
        }
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        rigid = GetComponent<Rigidbody>();

        frontWave.Stop();
        tailWave.Stop();

        shipWorkingPart = GetComponent<ShipWorkingPart>();

    }
	
	// Update is called once per frame
	void Update () {
        if (connectType != 2 && agent)
        {
            // A squared speed above 9 means a speed above 3 units per second.
            if (agent.velocity.sqrMagnitude > 9.0f)
            {
                frontWave.Play();
                tailWave.Play();
            }
            else
            {
                frontWave.Stop();
                tailWave.Stop();
            }
            // The sinking runs only inside the agent branch, so a ship handled by the Rigidbody
            // branch is never sunk or hidden here.
            if (inDestroy)
            {
                // Phase one tilts the bow about the local right axis and sinks at 0.35 of
                // destroyDownSpeed per frame. Both timers are reduced, so with defaults 3.0 s of
                // tilting leaves 4.5 s of destroyTime.
                if (destroyTurnTime > 0)
                {
                    destroyTurnTime -= Time.deltaTime;
                    destroyTime -= Time.deltaTime;
                    transform.RotateAround(transform.position, -transform.right, destroyTurnSpeed);
                    transform.Translate(0.35f * destroyDownSpeed * Vector3.down);
                }
                else if (destroyTime > 0)
                {
                    destroyTime -= Time.deltaTime;
                    // Translate works in local space, so the tilted hull moves along its own down
                    // axis.
                    transform.Translate(destroyDownSpeed * Vector3.down);
                }
                else
                {
                    // Runs every frame once both timers have run out, keeping the hull parked at
                    // the hide position.
                    transform.position = Config.HIDE_POS;
                    Destroy(shipObstacle);
                }
            }
        }
        else
        {
            if(rigid)
            {
                if (rigid.velocity.sqrMagnitude > 9.0f)
                {
                    frontWave.Play();
                    tailWave.Play();
                }
                else
                {
                    frontWave.Stop();
                    tailWave.Stop();
                }
            }

        }
    }

    /// <summary>
    /// frontAiming takes priority over sideAiming, and a ship with neither flag can never aim.
    /// </summary>
    public bool faceAimed(Vector3 targetPos, int turretPositionType)
    {
        if(frontAiming)
            return frontAimed(targetPos);
        else if(sideAiming)
            return sideAimed(targetPos, turretPositionType);
        return false;
    }

    public bool frontAimed(Vector3 targetPos)
    {
        // Both vectors are flattened onto the XZ plane so that height difference does not change
        // the angle.
        faceEnemyDirection = targetPos - transform.position;
        faceEnemyDirection.y = 0.0f;
        forwardDirection = transform.forward;
        forwardDirection.y = 0.0f;
        cVec = Vector3.Cross(forwardDirection, faceEnemyDirection);
        tAngle = Vector3.Angle(forwardDirection, faceEnemyDirection);
        // A negative cross-product y makes the angle negative, giving a signed angle in the range
        // -180 to 180.
        if (cVec.y < 0.0f)
        {
            tAngle = -tAngle;
        }

        // With the default 80, a target 90 degrees off the bow on either side fails and one at 70
        // passes.
        if (tAngle < -forwardAimingAngle)
        {
            return false;
        }
        else if (tAngle > forwardAimingAngle)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Splits the horizon into a bow cone, a stern cone and the broadside between them, all sized
    /// by sideAimingAngle.
    /// </summary>
    public bool sideAimed(Vector3 targetPos, int turretPositionType)
    {
        faceEnemyDirection = targetPos - transform.position;
        faceEnemyDirection.y = 0.0f;
        forwardDirection = transform.forward;
        forwardDirection.y = 0.0f;
        cVec = Vector3.Cross(forwardDirection, faceEnemyDirection);
        tAngle = Vector3.Angle(forwardDirection, faceEnemyDirection);
        if (cVec.y < 0.0f)
        {
            tAngle = -tAngle;
        }

        // The empty branches fall through to the stern test, so only targets within
        // sideAimingAngle of the bow are decided here.
        if (tAngle < -sideAimingAngle)
        {
        }
        else if (tAngle > sideAimingAngle)
        {
        }
        else
        {
            // right side
            if(turretPositionType == 1)
            {
                return true;
            }
            return false;
        }

        // Repeats the measurement against the stern direction. With the default 45, a target at 90
        // degrees is 90 from the stern and returns true for any turret type. A target at 170
        // degrees is 10 from the stern and passes only for type -1.
        cVec = Vector3.Cross(-forwardDirection, faceEnemyDirection);
        tAngle = Vector3.Angle(-forwardDirection, faceEnemyDirection);
        if (cVec.y < 0.0f)
        {
            tAngle = -tAngle;
        }

        if (tAngle < -sideAimingAngle)
        {
            return true;
        }
        else if (tAngle > sideAimingAngle)
        {
            return true;
        }
        else
        {
            // left side
            if(turretPositionType == -1)
            {
                return true;
            }
            return false;
        }
    }

    public void startDetroy()
    {
        // Detaching the enabled NavMeshObstacle keeps other agents steering around the wreck site
        // while the hull itself sinks away.
        shipObstacle.SetActive(true);
        shipObstacle.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = true;
        shipObstacle.transform.parent = null;       
        inDestroy = true;
    }

    /// <summary>
    /// Type 1 means burn first and explode later. Any other value explodes at once.
    /// </summary>
    public void shipExplode(int type)
    {
        if (type != 1)
        {
            for (int i = 0; i < explosionGroup.Length; i++)
            {
                Transform obj = explosionGroup[i];
                if (obj)
                {
                    // Each part is unparented so it moves on its own physics instead of following
                    // the sinking hull.
                    obj.parent = null;
                    if (!obj.GetComponent<Rigidbody>())
                    {
                        obj.gameObject.AddComponent<Rigidbody>();
                        obj.GetComponent<Rigidbody>().mass = explosionGroupMass[i];
                    }

                    // Parts that already have a mesh or box collider keep it and get no
                    // DestructableDoodads push. Added mesh colliders are made convex because Unity
                    // requires convex mesh colliders on non-kinematic rigidbodies.
                    if (!obj.GetComponent<MeshCollider>() && !obj.GetComponent<BoxCollider>())
                    {
                        obj.gameObject.AddComponent<MeshCollider>().convex = true;
                        DestructableDoodads des = obj.GetComponent<DestructableDoodads>();
                        if (des == null)
                        {
                            des = obj.gameObject.AddComponent<DestructableDoodads>();
                        }

                        if (des)
                        {
                            des.setDestroyTime();
                            if (explosionPrefab && explosion)
                            {
                                // The push takes the part's distance from the ship centre, so each
                                // part gets its own value.
                                float dist = Vector3.Distance(transform.position, obj.position);
                                des.push(explosion.explosionIntense, transform.position, dist, explosion.explosionOffset);
                            }
                        }
                    }
                }
            }

            Rigidbody rigid = GetComponent<Rigidbody>();
            if (rigid)
            {
                // The hull's own Rigidbody is frozen so that the scripted sinking in Update is not
                // fought by physics.
                rigid.isKinematic = true;
                rigid.velocity = Vector3.zero;
                rigid.angularVelocity = Vector3.zero;
            }

            startDetroy();
            StartCoroutine(PlayExplosionEffectTotal(transform.position));

            if (transform.Find("Beacon"))
            {
                Destroy(transform.Find("Beacon").gameObject);
            }

            if (transform.Find("ShipCore"))
            {
                Destroy(transform.Find("ShipCore").gameObject);
            }
        }
        else
        {
            Rigidbody rigid = GetComponent<Rigidbody>();
            if (rigid)
            {
                rigid.isKinematic = true;
                rigid.velocity = Vector3.zero;
                rigid.angularVelocity = Vector3.zero;
            }
            startBurning();
            // After burningTime this coroutine calls shipExplode(0), so a burning ship always ends
            // in the full explosion path.
            StartCoroutine(delayedExplode(burningTime));
        }
    }

    void startBurning()
    {
        if (burningPrefab && burningPoints != null)
        {
            for (int i = 0; i < burningPoints.Length; i++)
            {
                // Each point may get nothing, a lasting fire or a small explosion. With the
                // default burningTime of 7.5, the delay is drawn between 0.75 and 6.0 seconds, so
                // every effect is scheduled before delayedExplode fires.
                if (GameTool.coinResult(0.5f))
                {
                    if (GameTool.coinResult(0.5f))
                        StartCoroutine(PlayBurningEffect(GameTool.getRandomFloat(burningTime * 0.1f, burningTime * 0.8f), burningPoints[i].position));
                    else
                        StartCoroutine(PlayExplosionEffect(GameTool.getRandomFloat(burningTime * 0.1f, burningTime * 0.8f), burningPoints[i].position));
                }
            }
        }

    }

    IEnumerator delayedExplode(float input)
    {
        yield return new WaitForSeconds(input);
        shipExplode(0);
    }

    IEnumerator PlayBurningEffect(float waitTime, Vector3 position)
    {
        yield return new WaitForSeconds(waitTime);
        // The position was captured when the effect was scheduled, but parenting to the ship makes
        // the fire follow the hull afterwards.
        Transform burningEffect = Instantiate(burningPrefab, position, transform.rotation);
        burningEffect.parent = transform;
    }

    IEnumerator PlayExplosionEffect(float waitTime, Vector3 position)
    {
        yield return new WaitForSeconds(waitTime);

        if (explosionSmallPrefab)
        {
            Transform effect = Instantiate(explosionSmallPrefab, position, transform.rotation);
            UnitExplosion smallExplosion = effect.transform.GetComponent<UnitExplosion>();
            smallExplosion.explode();
        }
    }

    IEnumerator PlayExplosionEffectTotal(Vector3 explodePos)
    {
        // Spawns the main explosion one frame after shipExplode.
        yield return null;

        if (explosionPrefab)
        {
            Transform effect = Instantiate(explosionPrefab, explodePos, transform.rotation);          
            explosion = effect.transform.GetComponent<UnitExplosion>();

            if (explosion != null && explosionGroup != null)
            {
                for (int i = 0; i < explosionGroup.Length; i++)
                {
                    tempTransformList.Add(explosionGroup[i]);
                }
                // The detached explosionGroup parts are handed to the explosion as its
                // exceptionList before explode is called.
                explosion.exceptionList = tempTransformList;
                explosion.explode();
            }
        }
    }

    public void activeAegisSystem()
    {
        // Only activates the object that hiddenAegisSystem references.
        hiddenAegisSystem.SetActive(true);
    }
}
