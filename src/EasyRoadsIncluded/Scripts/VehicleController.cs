/*
 * Drives a Rigidbody vehicle through Unity WheelColliders, either as a wheeled car or, with
 * isTrack set, as a tracked vehicle whose wheel meshes, track bones and track textures follow the
 * colliders. Awake and Start cache the rigidbody, the speed cap, the smoke emitters and the
 * per-wheel mesh offsets; a caller then feeds Move each physics step with steering, throttle and
 * handbrake. Move watches for input changes and stalls through the shared lighted flag, steers the
 * first two colliders, applies motor torque or an in-place rotation, caps speed, sets brake
 * torque, then syncs visuals in updateWheels and pushes the body down. Start must run before Move,
 * since wheelSize and the offset arrays are created there.
 */
using UnityEngine;

public class VehicleController : MonoBehaviour
{
    public bool isTrack;
    public Vector3 centerOfMassOffset;

    /// <summary>
    /// Start fills its TTAxisPointer, which is used as the component index into the Vector2 track
    /// texture offsets, so it must resolve to 0 or 1.
    /// </summary>
    public TrackTextureDirectionSettings trackTextireAnimationSettings;

    // Default WheelCollider per Wheel
    [SerializeField] private WheelCollider[] m_WheelColliders = new WheelCollider[4];

    // Default WheelMesh per Wheel
    [SerializeField] private GameObject[] m_WheelMeshes = new GameObject[4];

    // Default Track per WheelBone
    [SerializeField] private GameObject[] m_TrackBones = new GameObject[4];

    /// <summary>
    /// Their renderers supply the materials whose texture offsets scroll in updateWheels; they are
    /// only read when isTrack is set.
    /// </summary>
    [SerializeField] GameObject leftTrack;
    [SerializeField] GameObject rightTrack;

    /// <summary>
    /// Extra wheel meshes with no colliders of their own; when isTrack is set they copy the
    /// rotation of collider 2 (right) or collider 3 (left).
    /// </summary>
    [SerializeField] private GameObject[] upWheelsLeft = new GameObject[2];
    [SerializeField] private GameObject[] upWheelsRight = new GameObject[2];

    #region[Wheel Smoke]
    /// <summary>
    /// Replaced in Awake when found under Particles/WheelSmoke, stopped in Start, and played while
    /// wheel 3 (left) or wheel 2 (right) slips past m_SlipLimit.
    /// </summary>
    [SerializeField] private ParticleSystem m_WheelSmoke_Left;
    [SerializeField] private ParticleSystem m_WheelSmoke_Right;
    #endregion

    /// <summary>
    /// Degrees applied to front colliders 0 and 1 at full steering input.
    /// </summary>
    [SerializeField] private float m_MaximumSteerAngle = Config.MAX_STEER_ANGLE;

    /// <summary>
    /// Full torque over all wheels while accelerating.
    /// </summary>
    [SerializeField] private float m_FullTorqueOverAllWheels;
    /// <summary>
    /// Maximum handbrake torque to be added when handbrake is used.
    /// </summary>
    [SerializeField] private float m_MaxHandbrakeTorque;
    [SerializeField] private float m_Downforce = 100f;

    [SerializeField] private SpeedType m_SpeedType;

    /// <summary>
    /// Handle tire slip for drifting
    /// </summary>
    [SerializeField] private float m_SlipLimit;

    /// <summary>
    /// Brake Force (divided equally between all wheels)
    /// </summary>
    [SerializeField] private float m_BrakeTorque;

    /// <summary>
    /// Returns whether car is in a skidding state
    /// </summary>
    public bool Skidding { get; private set; }
    public float BrakeInput { get; private set; }
    private float m_SteerAngle;

    /// <summary>
    /// Core torque factor variable.
    /// </summary>
    private float m_CurrentTorque;
    private Rigidbody m_Rigidbody;

    /// <summary>
    /// Shows current angle of the steer of the car.
    /// </summary>
    public float CurrentSteerAngle { get { return m_SteerAngle; } }
    /// <summary>
    /// Shows current speed of the car in MPH.
    /// </summary>
    public float CurrentSpeed { get { return m_Rigidbody.velocity.magnitude * 2.2369363f; } }
    /// <summary>
    /// Shows current input of acceleration [-1f to 1f].
    /// </summary>
    public float AccelInput { get; private set; }

    /// <summary>
    /// Previous isTurning value; when it differs from the current call, lighted is cleared, which
    /// resets the wheel colliders.
    /// </summary>
    bool lastTurning = false;
    private Vector2 leftTrackTextureOffset = Vector2.zero;
    private Vector2 rightTrackTextureOffset = Vector2.zero;

    float v;
    /// <summary>
    /// Only zero versus non-zero matters: going from 0 to 0.3 or from 0.3 to 0 clears lighted,
    /// while 0.3 to 0.8 does not.
    /// </summary>
    float lastAccel = 0;

    /// <summary>
    /// Cleared whenever Move sees a state change or a timeout; Move then calls freezeWheels once
    /// and sets it back to true, so at most one reset happens per call.
    /// </summary>
    bool lighted = true;


    #region[Source]
    int wheelSize;
    Material leftTrackMaterial;
    Material rightTrackMaterial;

    /// <summary>
    /// Per-wheel offsets captured in Start: mesh minus collider on the x axis only, and track bone
    /// minus mesh. updateWheels re-adds them every step.
    /// </summary>
    Vector3[] wheelStartOffset;
    Vector3[] boneStartOffset;
    #endregion

    /// <summary>
    /// jamTimer counts throttle held below 5 mph, and turnTimer counts continuous turning. Both use
    /// the same Config.JAM_TIME limit and reset when their condition ends.
    /// </summary>
    float jamTimer;
    float jamTime = Config.JAM_TIME;
    float turnTimer;
    VehicleDriver driver;

    public void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();

        // The offset is added to the centre of mass Unity computed from the colliders, in the
        // body's local space.
        m_Rigidbody.centerOfMass += centerOfMassOffset;

        // Setting the cap here gives CapSpeed a limit from the very first Move call.
        setTopSpeed(topSpeedStart);

        // Emitters found at Particles/WheelSmoke/WheelSmokeLeft and WheelSmokeRight replace any
        // assigned in the Inspector; without the Particles or WheelSmoke child, the serialized
        // ones stay.
        Transform particle = transform.Find("Particles");
        if (particle)
        {
            Transform wheelSmoke = particle.Find("WheelSmoke");
            if (wheelSmoke)
            {
                m_WheelSmoke_Left = wheelSmoke.Find("WheelSmokeLeft").GetComponent<ParticleSystem>();
                m_WheelSmoke_Right = wheelSmoke.Find("WheelSmokeRight").GetComponent<ParticleSystem>();
            }
        }

    }
    void Start()
    {
        // The collider count sets wheelSize for every loop, so m_WheelMeshes, and m_TrackBones
        // when isTrack is set, must be at least this long.
        wheelSize = m_WheelColliders.Length;

        wheelStartOffset = new Vector3[wheelSize];
        boneStartOffset = new Vector3[wheelSize];

        // updateWheels converts collider world poses into this transform's local space, so the
        // meshes are expected to share that parent.
        wheelSet = m_WheelColliders[0].transform.parent;

        for (int i = 0; i < wheelSize; i++)
        {
            if (m_WheelMeshes[i] == null) continue;

            // Even indices take x and y from mesh 0 and odd ones from mesh 1, which keeps each
            // side in a line, while z follows that wheel's own collider.
            if (i % 2 == 0)
            {
                m_WheelMeshes[i].transform.localPosition = new Vector3(m_WheelMeshes[0].transform.localPosition.x, m_WheelMeshes[0].transform.localPosition.y, m_WheelColliders[i].transform.localPosition.z);
            }
            else
            {
                m_WheelMeshes[i].transform.localPosition = new Vector3(m_WheelMeshes[1].transform.localPosition.x, m_WheelMeshes[1].transform.localPosition.y, m_WheelColliders[i].transform.localPosition.z);
            }

            // Only the sideways x gap is kept. For example, mesh x 1.2 with collider x 1.0 stores
            // (0.2, 0, 0), so height and length follow the collider pose later.
            wheelStartOffset[i] = m_WheelMeshes[i].transform.localPosition - m_WheelColliders[i].transform.localPosition;
            wheelStartOffset[i].y = 0;
            wheelStartOffset[i].z = 0;

            if (!isTrack) continue;

            if (i % 2 == 0)
            {
                m_TrackBones[i].transform.localPosition = new Vector3(m_TrackBones[0].transform.localPosition.x, m_TrackBones[0].transform.localPosition.y, m_WheelColliders[i].transform.localPosition.z);
            }
            else
            {
                m_TrackBones[i].transform.localPosition = new Vector3(m_TrackBones[1].transform.localPosition.x, m_TrackBones[1].transform.localPosition.y, m_WheelColliders[i].transform.localPosition.z);
            }

            // Full 3D offset of the bone from its aligned mesh, reapplied after each mesh move.
            boneStartOffset[i] = m_TrackBones[i].transform.localPosition - m_WheelMeshes[i].transform.localPosition;
        }

        // Bones beyond the mesh count get no direct update. With 12 meshes, bones 12 and 13 are
        // parented to bones 10 and 11; with 10 meshes, bones 10 to 13 are parented to bones 8 and
        // 9, so they move with those bones.
        if (m_WheelMeshes.Length < m_TrackBones.Length)
        {
            if (m_WheelMeshes.Length == 12)
            {
                m_TrackBones[12].transform.parent = m_TrackBones[10].transform;
                m_TrackBones[13].transform.parent = m_TrackBones[11].transform;
            }
            
            if (m_WheelMeshes.Length == 10)
            {
                m_TrackBones[10].transform.parent = m_TrackBones[8].transform;
                m_TrackBones[11].transform.parent = m_TrackBones[9].transform;
                m_TrackBones[12].transform.parent = m_TrackBones[8].transform;
                m_TrackBones[13].transform.parent = m_TrackBones[9].transform;
            }
        }

        if (m_WheelSmoke_Left) m_WheelSmoke_Left.Stop();
        if (m_WheelSmoke_Right) m_WheelSmoke_Right.Stop();

        // ApplyDrive later gives each collider accel times this value.
        m_CurrentTorque = m_FullTorqueOverAllWheels;

        trackTextireAnimationSettings.TTAxisPointer = TrackTextureDirectionSettings.SwitchAxis(trackTextireAnimationSettings.trackTextureDirection);

        if (isTrack)
        {
            // Renderer.material returns a per-renderer instance, so scrolling one vehicle's tracks
            // leaves other renderers using the same asset unchanged.
            leftTrackMaterial = leftTrack.GetComponent<Renderer>().material;
            rightTrackMaterial = rightTrack.GetComponent<Renderer>().material;
        }

        driver = GetComponent<VehicleDriver>();
    }

    public void Move(float steering, float accel, float handbrake)
    {
        // Overload for normal driving; it passes isTurning as false.
        Move(steering, accel, handbrake, false);
    }

    public void Move(float steering, float accel, float handbrake, bool isTurning)
    {
        // CurrentSpeed is in mph. Above 1 mph the handbrake removes fixedDeltaTime × 120 m/s from
        // the speed and keeps the direction: at a 0.02 step that is 2.4 m/s per call, so 10 m/s
        // becomes 7.6. At or below 0.1 mph the body is stopped outright, and between the two
        // nothing changes here.
        if (handbrake == 1 && CurrentSpeed > 1)
        {
            v = m_Rigidbody.velocity.magnitude;
            v -= Time.fixedDeltaTime * 120f;

            if (v < 0) v = 0;

            m_Rigidbody.velocity *= v / m_Rigidbody.velocity.magnitude;
        }
        else if (handbrake == 1 && CurrentSpeed <= 0.1f)
        {
            m_Rigidbody.velocity = Vector3.zero;
        }

        // These transition checks compare against the previous call's raw, unclamped inputs.
        if (!isTurning)
        {
            if (lastTurning)
            {
                lastTurning = false;
                lighted = false;
            }
            else
            {
                lastTurning = false;
            }
        }
        else
        {
            if (!lastTurning)
            {
                lastTurning = true;
                lighted = false;
            }
            else
            {
                lastTurning = true;
            }
        }

        if (accel == 0)
        {
            if (lastAccel == 0)
            {
                lastAccel = accel;
            }
            else
            {
                lighted = false;
                lastAccel = accel;
            }
        }
        else
        {
            if (lastAccel == 0)
            {
                lastAccel = accel;
                lighted = false;
            }
            else
            {
                lastAccel = accel;
            }
        }

        // Timers advance by fixedDeltaTime per call, so they only track elapsed time when Move
        // runs once per physics step. Throttle held below 5 mph for longer than jamTime triggers a
        // reset and restarts the count.
        if (accel != 0 && CurrentSpeed <= 5)
        {
            jamTimer += Time.fixedDeltaTime;
            if (jamTimer > jamTime)
            {
                lighted = false;
                jamTimer = 0;
            }
        }
        else
        {
            jamTimer = 0;
        }

        // After more than jamTime of continuous turning, the wheels are reset, accel becomes -1
        // and the handbrake is released for this call. Turning skips ApplyDrive, so the -1 reaches
        // only AccelInput, which reverses the track texture scroll.
        if (isTurning)
        {
            turnTimer += Time.fixedDeltaTime;
            if (turnTimer > jamTime)
            {
                lighted = false;
                accel = -1;
                handbrake = 0;
                turnTimer = 0;
            }
        }
        else
        {
            turnTimer = 0;
        }

        // freezeWheels runs before the new torque and brake values are set.
        if (!lighted)
        {
            freezeWheels();
            lighted = true;
        }

        // Steering is clamped to [-1, 1] and handbrake to [0, 1]; AccelInput keeps the clamped
        // throttle for updateWheels.
        steering = Mathf.Clamp(steering, -1, 1);
        AccelInput = accel = Mathf.Clamp(accel, -1, 1);
        handbrake = Mathf.Clamp(handbrake, 0, 1);

        // Only colliders 0 and 1 steer; for example, steering 0.5 with a 30° maximum gives 15°.
        m_SteerAngle = steering * m_MaximumSteerAngle;
        m_WheelColliders[0].steerAngle = m_SteerAngle;
        m_WheelColliders[1].steerAngle = m_SteerAngle;

        // Turning mode rotates the body directly and sets no new torque, so motorTorque keeps
        // whatever ApplyDrive last set.
        if (isTurning)
        {
            turn(steering);
        }
        else
        {
            ApplyDrive(accel);
        }

        // Speed is capped after drive is applied and before the visuals are synced.
        CapSpeed();

        //Set the handbrake.
        if (handbrake > 0f && !isTurning)
        {
            for (int i = 0; i < wheelSize; i++)
            {
                m_WheelColliders[i].brakeTorque = handbrake * m_MaxHandbrakeTorque;
            }
        }
        else
        {
            for (int i = 0; i < wheelSize; i++)
            {
                m_WheelColliders[i].brakeTorque = 0f;
            }
        }

        updateWheels();
        AddDownForce();
    }

    /// <summary>
    /// Disables every non-null collider, then enables each again within the same call.
    /// </summary>
    void freezeWheels()
    {
        for (int i = 0; i < wheelSize; i++)
        {
            if (m_WheelColliders[i] != null)
                m_WheelColliders[i].enabled = false;
        }

        for (int i = 0; i < wheelSize; i++)
        {
            if (m_WheelColliders[i] != null)
                m_WheelColliders[i].enabled = true;
        }
    }

    /// <summary>
    /// Yaws the body around its own up axis by steering × 3.5 degrees per call (3.5° at full lock),
    /// pressing it down before and after.
    /// </summary>
    void turn(float steering)
    {
        AddDownForce();
        transform.RotateAround(transform.position, transform.up, steering * 3.5f);
        AddDownForce();
    }

    Vector3 colliderPos;
    Quaternion rotation;
    /// <summary>
    /// Moves each wheel mesh to its collider's pose plus the stored x offset, and for tracked
    /// vehicles each bone follows its mesh. Meshes 0 and 1 take no rotation from their own
    /// colliders; they copy the rotation of colliders 2 and 3, as do the upper wheels of that side.
    /// Only colliders 2 and 3 are sampled for slip, which drives the right and left smoke.
    /// </summary>
    void updateWheels()
    {
        colliderPos = Vector3.zero;
        rotation = Quaternion.identity;

        for (int i = 0; i < wheelSize; i++)
        {
            // Wheels without a mesh skip the pose, bone and smoke updates.
            if (m_WheelMeshes[i] != null)
            {
                m_WheelColliders[i].GetWorldPose(out colliderPos, out rotation);
                if (isTrack)
                {
                    m_WheelMeshes[i].transform.localPosition = wheelSet.InverseTransformPoint(colliderPos) + wheelStartOffset[i];
                    m_TrackBones[i].transform.localPosition = m_WheelMeshes[i].transform.localPosition + boneStartOffset[i];

                    if (i < 2)
                    {
                    }
                    else if (i == 2)
                    {
                        m_WheelMeshes[0].transform.rotation = rotation;

                        upWheelsRight[0].transform.rotation = rotation;
                        upWheelsRight[1].transform.rotation = rotation;
                        m_WheelMeshes[i].transform.rotation = rotation;

                        m_WheelColliders[i].GetGroundHit(out wheelHit);

                        if (m_WheelSmoke_Right != null)
                        {
                            // Smoke starts when either slip magnitude reaches m_SlipLimit; Play is
                            // only called when the emitter is not already playing, so emission is
                            // not restarted every step.
                            if (Mathf.Abs(wheelHit.forwardSlip) >= m_SlipLimit || Mathf.Abs(wheelHit.sidewaysSlip) >= m_SlipLimit)
                            {
                                if (!m_WheelSmoke_Right.isPlaying)
                                    m_WheelSmoke_Right.Play();
                            }
                            else
                            {
                                m_WheelSmoke_Right.Stop();
                            }
                        }
                    }
                    else if (i == 3)
                    {
                        m_WheelMeshes[1].transform.rotation = rotation;
                        upWheelsLeft[0].transform.rotation = rotation;
                        upWheelsLeft[1].transform.rotation = rotation;

                        m_WheelMeshes[i].transform.rotation = rotation;

                        m_WheelColliders[i].GetGroundHit(out wheelHit);

                        if (m_WheelSmoke_Left != null)
                        {
                            if (Mathf.Abs(wheelHit.forwardSlip) >= m_SlipLimit || Mathf.Abs(wheelHit.sidewaysSlip) >= m_SlipLimit)
                            {
                                if (!m_WheelSmoke_Left.isPlaying)
                                    m_WheelSmoke_Left.Play();
                            }
                            else
                            {
                                m_WheelSmoke_Left.Stop();
                            }
                        }
                    }
                    else
                    {
                        m_WheelMeshes[i].transform.rotation = rotation;
                    }
                }
                else
                {
                    m_WheelMeshes[i].transform.localPosition = wheelSet.InverseTransformPoint(colliderPos) + wheelStartOffset[i];

                    if (i < 2)
                    {
                    }
                    else if (i == 2)
                    {
                        m_WheelMeshes[0].transform.rotation = rotation;
                        m_WheelMeshes[i].transform.rotation = rotation;

                        m_WheelColliders[i].GetGroundHit(out wheelHit);

                        if (m_WheelSmoke_Right != null)
                        {
                            if (Mathf.Abs(wheelHit.forwardSlip) >= m_SlipLimit || Mathf.Abs(wheelHit.sidewaysSlip) >= m_SlipLimit)
                            {
                                if (!m_WheelSmoke_Right.isPlaying)
                                    m_WheelSmoke_Right.Play();
                            }
                            else
                            {
                                m_WheelSmoke_Right.Stop();
                            }
                        }
                    }
                    else if (i == 3)
                    {
                        m_WheelMeshes[1].transform.rotation = rotation;
                        m_WheelMeshes[i].transform.rotation = rotation;

                        m_WheelColliders[i].GetGroundHit(out wheelHit);

                        if (m_WheelSmoke_Left != null)
                        {
                            if (Mathf.Abs(wheelHit.forwardSlip) >= m_SlipLimit || Mathf.Abs(wheelHit.sidewaysSlip) >= m_SlipLimit)
                            {
                                if (!m_WheelSmoke_Left.isPlaying)
                                    m_WheelSmoke_Left.Play();
                            }
                            else
                            {
                                m_WheelSmoke_Left.Stop();
                            }
                        }
                    }
                    else
                    {
                        m_WheelMeshes[i].transform.rotation = rotation;
                    }
                }
            }
        }

        // Scroll per call is -0.2 × speed (m/s) × trackTextureSpeed, with the sign flipped when
        // reversing. For example, 5 m/s with 0.01 gives -0.01, and Repeat wraps 0 - 0.01 to 0.99,
        // keeping the offset in [0, 1).
        if (isTrack)
        {
            trackRpm = -0.2f * m_Rigidbody.velocity.magnitude;

            if (AccelInput < 0)
            {
                trackRpm *= -1;
            }

            leftTrackTextureOffset[trackTextireAnimationSettings.TTAxisPointer] = Mathf.Repeat(leftTrackTextureOffset[trackTextireAnimationSettings.TTAxisPointer] + trackRpm * trackTextureSpeed, 1f);
            rightTrackTextureOffset[trackTextireAnimationSettings.TTAxisPointer] = Mathf.Repeat(rightTrackTextureOffset[trackTextireAnimationSettings.TTAxisPointer] + trackRpm * trackTextureSpeed, 1f);

            // The main texture and the normal map shift together so the bumps stay aligned with
            // the pattern.
            leftTrackMaterial.SetTextureOffset("_MainTex", leftTrackTextureOffset);
            leftTrackMaterial.SetTextureOffset("_BumpMap", leftTrackTextureOffset);

            rightTrackMaterial.SetTextureOffset("_MainTex", rightTrackTextureOffset);
            rightTrackMaterial.SetTextureOffset("_BumpMap", rightTrackTextureOffset);
        }
    }

    float trackRpm;
    WheelHit wheelHit;

    float topSpeed;
    public float topSpeedStart = 20f;
    private float tempSpeed;

    Transform wheelSet;
    public float trackTextureSpeed = 0.01f;
    /// <summary>
    /// Clamps the velocity magnitude to tempSpeed and keeps its direction.
    /// </summary>
    void CapSpeed()
    {
        Vector3 speed = m_Rigidbody.velocity;

        if (speed.magnitude > tempSpeed)
        {
            m_Rigidbody.velocity = tempSpeed * m_Rigidbody.velocity.normalized;
        }
    }


    //forward 'n' backward movement
    void ApplyDrive(float accel)
    {
        // Every non-null collider gets the same torque, so accel 0.5 with 400 gives 200 on each;
        // negative accel drives backwards.
        for (int i = 0; i < wheelSize; i++)
        {
            if (m_WheelColliders[i] != null)
            {
                m_WheelColliders[i].motorTorque = accel * m_CurrentTorque;
            }
        }
    }

    /// <summary>
    /// Rounds fractional steering up to ±1, then drives even-index wheels against odd-index wheels
    /// with opposite torque.
    /// </summary>
    void ApplyTurnDrive(float steeringInput)
    {
        AddDownForce();

        if (steeringInput > -1 && steeringInput < 0)
        {
            steeringInput = -1;
        }
        else if (steeringInput > 0 && steeringInput < 1)
        {
            steeringInput = 1;
        }

        for (int i = 0; i < wheelSize; i++)
        {
            if (m_WheelColliders[i] != null)
            {
                if (i % 2 == 0)
                {
                    m_WheelColliders[i].motorTorque = -steeringInput * m_CurrentTorque;
                }
                else
                {
                    m_WheelColliders[i].motorTorque = steeringInput * m_CurrentTorque;
                }
            }
        }
        AddDownForce();
    }

    void AddDownForce()
    {
        // Pushes 1000 N straight down in world space at the transform's position.
        m_Rigidbody.AddForceAtPosition(Vector3.down * 1000, transform.position);
    }


    public float getStartTopSpeed()
    {
        return topSpeedStart;
    }

    public float getTopSpeed()
    {
        return topSpeed;
    }

    /// <summary>
    /// Stores the cap in mph for getTopSpeed and in m/s for CapSpeed, so 20 becomes 20 / 2.2369363
    /// ≈ 8.94 m/s.
    /// </summary>
    public void setTopSpeed(float input)
    {
        topSpeed = input;
        tempSpeed = topSpeed / 2.2369363f;
    }
}
