/*
 * Makes a scene object react to nearby explosions. Depending on its flags it either explodes after
 * explosionTime, explodes after a fuse, takes only a push, or breaks loose as a physics body that
 * later sinks and is destroyed. A part of a unit whose unitType is 1 to 300 snaps back into place
 * instead of being destroyed. Callers enter through destroy, which routes by distance, intensity
 * and flags into push, explode, depart and setDestroyTime. FixedUpdate then runs the timers that
 * setDestroyTime or the owning unit's death start. depart turns listed child transforms into new
 * instances of this component, each put straight into its destroy timer.
 */
using UnityEngine;
using System.Collections;

public class DestructableDoodads : MonoBehaviour
{
    public bool isExplosive;
    public bool isDelayedExplosive;

    public int attackType;
    public int damage;
    public int damageType;
    public int damageArea;
    public Transform explosionPrefab;
    public float explosionTime;
    /// <summary>
    /// Set by setDestroyTime, or when the owning unit is gone or dead. While true, FixedUpdate runs
    /// the fuse, stay and revive timers; revive clears it.
    /// </summary>
    private bool inDestroyTime;
    private Transform effect;
    /// <summary>
    /// Seconds a delayed explosive counts down in FixedUpdate before removeParts, depart and
    /// explode run.
    /// </summary>
    public float delayExplodeTimer = 5f;
    public float stayTime = Config.EXPLOSION_PART_STAY_TIME;
    public float reviveTime = Config.BUILDING_PART_REVIVE_TIME;
    /// <summary>
    /// Starts at stayTime. Once it falls below half of stayTime, the part turns kinematic, loses
    /// its colliders and starts sinking.
    /// </summary>
    private float stayTimer;

    /// <summary>
    /// Set when the sinking phase starts; push ignores the part while it is set, and revive clears
    /// it.
    /// </summary>
    private bool removed;
    /// <summary>
    /// True only for non-explosive parts whose root UnitStatusControl has unitType 1 to 300. Such
    /// parts wait to revive rather than being destroyed.
    /// </summary>
    private bool isBuildingPart;
    /// <summary>
    /// Explosion skips any component with this set.
    /// </summary>
    public bool forceAdded;
    public Transform buildingDownEffect;
    public Transform platform;
    private Rigidbody rigid;
    private UnitStatusControl unit;

    private Transform parentTransform;
    private Vector3 startPos;
    private Quaternion startRotation;
    private float reviveTimer;
    /// <summary>
    /// After each applied push, further pushes are ignored until the timer runs out. FixedUpdate
    /// counts it down only while inDestroyTime is set.
    /// </summary>
    private float pushCoolTime = 10f;
    private float pushCoolTimer;
    public float minPushDistance = 1f;
    /// <summary>
    /// destroy ignores a building part while its unit's HP rate is above this value; with 1, only
    /// rates above 1 are ignored.
    /// </summary>
    public float maxUnitHPRateToDepart = 1f;
    /// <summary>
    /// revive waits until the unit's HP rate is at least this; with 0.5, until it is back to half.
    /// </summary>
    public float minUnitHPRateToMerge = 0.5f;

    private Transform explosion;

    /// <summary>
    /// Explosions weaker than this only push the object.
    /// </summary>
    public float minIntense;
    /// <summary>
    /// When positive, explosions farther away than this are ignored entirely; zero or less turns
    /// the check off.
    /// </summary>
    public float maxForceRange;
    public bool noForce = false;

    public bool addRigidbody;
    public float mass;

    public bool removeCollider = false;
    public bool removePartOnDestroy = false;
    public Transform[] removePart;

    /// <summary>
    /// Keeps explode from running twice. It is also set after the break-loose path, so later
    /// destroy calls skip depart.
    /// </summary>
    private bool exploded;

    public bool createDeparts;
    public Transform[] departs;
    /// <summary>
    /// Mass for each departs entry. Entries past its end use departMasses[0], so it needs at least
    /// one element when departs is not empty.
    /// </summary>
    public float[] departMasses;

    public bool isVehiclePart;

    public bool createFlame;
    public int flameEffectIndex;
    public FlameEffect flame;

    private ToolManager tm;
    private EffectManager em;


    void Awake()
    {

        tm = GameTool.getToolManager();
        em = GameTool.getEffectManager();
    }
    void Start()
    {
        // May be null here; destroy and push add a Rigidbody when one is needed.
        rigid = GetComponent<Rigidbody>();
        unit = transform.root.GetComponent<UnitStatusControl>();

        if (isExplosive)
        {
            isBuildingPart = false;
        }
        else if (unit != null)
        {
            if (unit.unitType > 0 && unit.unitType <= 300)
            {
                isBuildingPart = true;

                // Parent and local pose are recorded so revive can put the part back exactly.
                parentTransform = transform.parent;
                startPos = transform.localPosition;
                startRotation = transform.localRotation;
            }
        }

        if (createFlame)
        {
            addFlameEffect(flameEffectIndex);
        }
    }

    void FixedUpdate()
    {
        if (isBuildingPart)
        {
            // The owner is gone, so the part can no longer revive. If setDestroyTime was never
            // called, stayTimer is still zero, so, unless it is a delayed explosive, the final
            // branch destroys it one second later.
            if (unit == null || unit.isDead == true)
            {
                isBuildingPart = false;
                inDestroyTime = true;
            }
        }

        if (inDestroyTime == true)
        {
            if (pushCoolTimer > 0)
            {
                pushCoolTimer -= Time.fixedDeltaTime;
            }

            // Delayed explosives skip the stay and sink sequence. When the fuse reaches zero they
            // explode once, and PlayEffect then destroys the object.
            if (isDelayedExplosive == true)
            {
                if(delayExplodeTimer > 0)
                {
                    delayExplodeTimer -= Time.fixedDeltaTime;
                }
                else
                {
                    if (exploded == false)
                    {

                        removeParts();
                        depart();
                        explode();
                        exploded = true;
                    }
                }
            }
            else if (stayTimer > 0)
            {
                stayTimer -= Time.fixedDeltaTime;

                // For example, with stayTime 4 the part falls freely for 2 seconds, then is frozen
                // and sinks for the remaining 2 seconds.
                if (stayTimer < (stayTime * 0.5f))
                {
                    if (removed == false)
                    {
                        removed = true;

                        // Kinematic mode stops physics, so the manual position change below is the
                        // only motion.
                        rigid.useGravity = false;
                        rigid.isKinematic = true;


                        changeCollider(false);


                        if (flame)
                        {
                            flame.stop();
                        }
                        
                    }

                    // Sinks 2 units per second below its resting place.
                    transform.position = new Vector3(transform.position.x, transform.position.y - (2f * Time.fixedDeltaTime), transform.position.z);

                }

                // Runs on the tick where stayTimer crosses zero, since this branch is entered only
                // while it was still positive.
                if (flame && stayTimer <= 0)
                {
                    flame.returnEffect();
                }

            }
            else
            {


                // Clearing inDestroyTime stops later ticks from calling Destroy again during the
                // one-second delay.
                if (isBuildingPart == false)
                {
                    Destroy(gameObject, 1f);
                    inDestroyTime = false;
                }
                else if (reviveTimer > 0)
                {
                    reviveTimer -= Time.fixedDeltaTime;
                }
                else if(unit)
                {
                    if(unit.getHPRate() >= minUnitHPRateToMerge)
                    {
                        revive();
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Toggles the first collider found in the order mesh, box, capsule, first on this object and
    /// then through GetComponentInChildren. That second search also checks this object first, so it
    /// can hit the same collider again.
    /// </summary>
    private void changeCollider(bool input)
    {
        MeshCollider mesh;
        BoxCollider box;
        CapsuleCollider capsule;

        mesh = transform.GetComponent<MeshCollider>();

        if (mesh)
        {
            mesh.enabled = input;
        }
        else
        {
            box = transform.GetComponent<BoxCollider>();

            if (box)
            {
                box.enabled = input;
            }
            else
            {
                capsule = transform.GetComponent<CapsuleCollider>();

                if (capsule)
                {
                    capsule.enabled = input;
                }
            }


        }



        mesh = transform.GetComponentInChildren<MeshCollider>();

        if (mesh)
        {
            mesh.enabled = input;
        }
        else
        {
            box = transform.GetComponentInChildren<BoxCollider>();

            if (box)
            {
                box.enabled = input;
            }
            else
            {
                capsule = transform.GetComponentInChildren<CapsuleCollider>();

                if (capsule)
                {
                    capsule.enabled = input;
                }
            }


        }
    }

    /// <summary>
    /// Has no effect while already in destroy time, so repeated explosions do not restart the stay
    /// or revive timers.
    /// </summary>
    public void setDestroyTime()
    {
        if (inDestroyTime == false)
        {
            inDestroyTime = true;
            stayTimer = stayTime;

            if (isBuildingPart)
            {
                reviveTimer = reviveTime;
            }
        }
    }

    /// <summary>
    /// Distance from the blast centre is used both for the range check and as the push radius.
    /// </summary>
    public void destroy(float explosionIntense, Vector3 targetPos, float explosionOffset)
    {
        float tempRange = Vector3.Distance(transform.position, targetPos);


            if (maxForceRange > 0 && tempRange > maxForceRange)
            {
                return;
            }


        // Building parts stay attached while their unit is healthier than maxUnitHPRateToDepart.
        if (isBuildingPart)
        {
            if(unit != null && unit.getHPRate() > maxUnitHPRateToDepart)
            {
                return;
            }
        }


        if (explosionIntense < minIntense)
        {
            push(explosionIntense, targetPos, tempRange, explosionOffset);
        }
        else
        {
            if (isExplosive)
            {
                if (exploded == false)
                {

                    removeParts();
                    depart();
                    explode();
                    exploded = true;
                }
            }
            else if (isDelayedExplosive)
            {
                // Delayed explosives become a falling physics body, get pushed, and start their
                // fuse through the inDestroyTime branch in FixedUpdate.
                if (rigid == null)
                {
                    rigid = gameObject.AddComponent<Rigidbody>();
                }
                rigid = GetComponent<Rigidbody>();
                rigid.useGravity = true;
                rigid.isKinematic = false;

                setDestroyTime();
                push(explosionIntense, targetPos, tempRange, explosionOffset);
            }
            else
            {
                  // removeParts runs on every hit, while depart runs only on the first, since
                  // exploded is set at the end of this path.
                  removeParts();
                  if (exploded == false)
                  {
                      depart();
                  }
                
                // Detached so it moves on its own; revive reattaches it to parentTransform.
                transform.parent = null;

                if (removeCollider == false)
                {
                    // A loose building part gets a solid collider. Mesh colliders are made convex
                    // because Unity needs that on a non-kinematic Rigidbody.
                    if (isBuildingPart)
                    {
                        MeshCollider tempMesh = GetComponent<MeshCollider>();

                        if (tempMesh)
                        {
                            tempMesh.enabled = true;
                            tempMesh.isTrigger = false;
                            tempMesh.convex = true;
                        }
                        else
                        {
                            BoxCollider tempBox = transform.GetComponent<BoxCollider>();

                            if (tempBox)
                            {
                                tempBox.enabled = true;
                                tempBox.isTrigger = false;
                            }
                            else
                            {
                                CapsuleCollider tempCapsule = transform.GetComponent<CapsuleCollider>();

                                if (tempCapsule)
                                {
                                    tempCapsule.enabled = true;
                                    tempCapsule.isTrigger = false;
                                }
                            }
                        }


                        BoxCollider temp = transform.GetComponentInChildren<BoxCollider>();

                        if (temp)
                        {
                            temp.enabled = false;
                        }
                    }
                }

                if (rigid == null)
                {
                    rigid = gameObject.GetComponent<Rigidbody>();
                }

                if (rigid == null)
                {
                    rigid = gameObject.AddComponent<Rigidbody>();
                }
                rigid = GetComponent<Rigidbody>();
                rigid.useGravity = true;
                rigid.isKinematic = false;

                // The mass field is applied only when addRigidbody is set; otherwise the Rigidbody
                // keeps its existing or default mass.
                if (addRigidbody == true)
                {
                    rigid.mass = mass;
                }

                setDestroyTime();
                // Vehicle parts fall free without taking the explosion impulse.
                if (isVehiclePart == false)
                {
                    push(explosionIntense, targetPos, tempRange, explosionOffset);
                }

                exploded = true;
            }
        }
    }

    /// <summary>
    /// Ignored while the part is sinking or while the push cooldown is active.
    /// </summary>
    public void push(float explosionIntense, Vector3 targetPos, float explosionRange, float explosionOffset)
    {

        if (removed == true || pushCoolTimer > 0)
        {
            return;
        }

        if (noForce == false)
        {
            if (rigid == null)
            {
                rigid = GetComponent<Rigidbody>();
            }

            if (rigid == null)
            {
                rigid = gameObject.AddComponent<Rigidbody>();
            }
            rigid = GetComponent<Rigidbody>();

            if (rigid)
            {
                // Keeps the radius from dropping toward zero for very close blasts; for example, a
                // distance of 0.3 with minPushDistance 1 uses radius 1.
                if (explosionRange <= minPushDistance)
                {
                    explosionRange = minPushDistance;
                }

                pushCoolTimer = pushCoolTime;
                rigid.AddExplosionForce(explosionIntense, targetPos, explosionRange, explosionOffset, ForceMode.Impulse);
            }
        }
    }


    /// <summary>
    /// PlayEffect waits explosionTime seconds, spawns explosionPrefab and deals area damage through
    /// tm.Damage. It then destroys the object 0.1 seconds later.
    /// </summary>
    public void explode()
    {

        StartCoroutine(PlayEffect());
    }

    /// <summary>
    /// Moves platform down to the ground point found by tm, then spawns buildingDownEffect at this
    /// object's position.
    /// </summary>
    public void destroyBuilding()
    {
        platform.position = tm.getGroundHitPoint(platform.position);
            playerBuildingDownEffect(transform.position);
    }

    void playerBuildingDownEffect(Vector3 position)
    {
        if (buildingDownEffect)
        {
            explosion = Instantiate(buildingDownEffect, position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Undoes the break-loose path. It stops motion, makes the body kinematic, and restores the
    /// recorded parent and pose.
    /// </summary>
    void revive()
    {
        inDestroyTime = false;

        if (rigid)
        {
            rigid.velocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;
            rigid.useGravity = false;
            rigid.isKinematic = true;
        }

        transform.parent = parentTransform;
        transform.localPosition = startPos;
        transform.localRotation = startRotation;

changeCollider(true);
      
        // Re-enabled colliders are triggers, unlike the solid ones destroy sets for a loose part.
        MeshCollider tempMesh = GetComponent<MeshCollider>();
        if (tempMesh)
        {
            tempMesh.enabled = true;
            tempMesh.isTrigger = true;
            tempMesh.convex = true;
        }
        else
        {
            BoxCollider tempBox = transform.GetComponent<BoxCollider>();
            if (tempBox)
            {
                tempBox.enabled = true;
                tempBox.isTrigger = true;
            }
            else
            {
                CapsuleCollider tempCapsule = transform.GetComponent<CapsuleCollider>();

                if (tempCapsule)
                {
                    tempCapsule.enabled = true;
                    tempCapsule.isTrigger = true;
                }
            }
        }
        

        removed = false;

        // Reset so the revived part can be pushed right away by the next explosion.
        pushCoolTimer = 0;

        BoxCollider temp = transform.GetComponentInChildren<BoxCollider>();

        if (temp)
        {
                temp.enabled = true;
        }
    }


    IEnumerator PlayEffect()
    {
        yield return new WaitForSeconds(explosionTime);

        if (explosionPrefab)
        {
            effect = Instantiate(explosionPrefab, transform.position, transform.rotation);
        }


        tm.Damage(transform.position, damageArea, damageType, damage, null);
        Destroy(gameObject, 0.1f);
    }

    /// <summary>
    /// With removeCollider, disables this object's first collider in mesh, box, capsule order. With
    /// removePartOnDestroy, destroys each listed object and skips null entries.
    /// </summary>
    private void removeParts()
    {
        if (removeCollider == true)
        {
            MeshCollider tempMesh = GetComponent<MeshCollider>();

            if (tempMesh)
            {
                tempMesh.enabled = false;
            }
            else
            {
                BoxCollider tempBox = transform.GetComponent<BoxCollider>();

                if (tempBox)
                {
                    tempBox.enabled = false;
                }
                else
                {
                    CapsuleCollider tempCapsule = transform.GetComponent<CapsuleCollider>();

                    if (tempCapsule)
                    {
                        tempCapsule.enabled = false;
                    }
                }
            }
        }

        if (removePartOnDestroy == true)
        {
            for (int i = 0; i < removePart.Length; i++)
            {
                if (removePart[i])
                {
                    Destroy(removePart[i].gameObject);
                }
            }
        }
    }

    private void depart()
    {
        // Marking itself a vehicle part also makes createDestructableDoodads mark each new piece,
        // so none of them is pushed.
        if (isDelayedExplosive)
        {
            isVehiclePart = true;
        }

        if (createDeparts == true)
        {
            Transform temp;

            // For example, with three departs and one mass, every piece gets departMasses[0].
            for (int i = 0; i < departs.Length; i++)
            {
                temp = departs[i];
                temp.parent = null;
                if (departMasses.Length > i)
                {
                    createDestructableDoodads(temp, departMasses[i]);
                }
                else
                {
                    createDestructableDoodads(temp, departMasses[0]);
                }
            }
        }
    }

    /// <summary>
    /// setDestroyTime runs before the new component's Start, so each piece starts its stay timer at
    /// once and is not yet a building part. The Rigidbody and layer 11 are set only when the piece
    /// had no Rigidbody.
    /// </summary>
    private void createDestructableDoodads(Transform unit, float massNum)
    {
        
            unit.gameObject.AddComponent<DestructableDoodads>().setDestroyTime();

            if (unit.GetComponent<Rigidbody>() == false)
            {
                if (isDelayedExplosive)
                {
                    unit.gameObject.GetComponent<DestructableDoodads>().isVehiclePart = true;
                }

                unit.gameObject.AddComponent<Rigidbody>().mass = massNum;
                unit.gameObject.layer = 11;
            }
    }

    /// <summary>
    /// Creates the flame only once and parents it here so it follows the object.
    /// </summary>
    public void addFlameEffect(int input)
    {
        if (flame == null)
        {
            flame = em.createFlameEffect(input, transform.position, transform.rotation);
            flame.transform.parent = transform;
        }
    }

    /// <summary>
    /// Returns false when there is no Rigidbody.
    /// </summary>
    public bool isUseGravity()
    {
        if (rigid && rigid.useGravity == true)
        {
            return true;
        }
        return false;
    }
}
