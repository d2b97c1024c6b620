/*
 * Drives one factory robot arm through a timed job run in FixedUpdate. The arm slides off its
 * track spot by the factory's crane offset and bends two joints in. It then works, twisting a
 * third joint if it holds a wheel, bends back, slides back and is parked far below the scene.
 * startWork places the robot, attaches the part and arms the first phase. Each phase counts timer
 * down from totalTime, then clears its flag, sets the next flag and reloads the timer. Start must
 * run before startWork, since it reads the crane offset and records every joint pose the phases
 * interpolate between.
 */
using UnityEngine;

public class Robot : MonoBehaviour
{
    public Transform axis1;
    public Transform axis2;
    public Transform axis3;
    public Transform robotHand;
    /// <summary>
    /// Parking spot 1000 units straight below the track position, used to keep the robot out of
    /// view while idle.
    /// </summary>
    private Vector3 hidePos;
    public bool isLeft;
    private Factory factory;
    public Vector3 offset;
    public bool trackMoveTo;//标志机器人是否下轨
    public float axis1TurnAngle = -30;//机器人在轨道上的第一个关节转角
    public float axis2TurnAngle = 30;//机器人在轨道上的第二个关节转角
    public float axis3TurnAngle = 45;//机器人在轨道上的第三个关节转角
    public bool trackMoveBack;//标志机器人是否返回到轨道上
    public float trackMoveTime = 1;//机器人下轨时间
    public float workInTime = 0.5f;//进入戳孔所需时间
    public float workTime = 1f;//工作所需时间
    public float workOutTime = 0.5f;//退出戳孔所需时间
    /// <summary>
    /// Crane offset read from the Factory and added to the track position to get where the track
    /// move ends.
    /// </summary>
    private Vector3 moveOffset;
    public bool workIn;//标志进入戳孔
    public bool work;//标志工作
    public bool workOut;//标志退出戳孔
    public float timer;//工作计时
    public float totalTime;//工作总时间

    public bool isCarrier = false;//标记机器人是否抓着工作件机壳
    public bool isCarringWheel = false;//标记机器人是否抓着工作件轮子

    public Vector3 startPos;//机器人在轨道上的位置

    public Transform currentPart;//机器人正在组装的零件的transform
    private Vector3 startLocalPos;//机器人在轨道上的位置
    private Quaternion axis1RotationStart;//机器人轨道上时轴1的initial rotation
    private Quaternion axis1RotationEnd;//机器人轨道上时轴1的final rotation
    private Quaternion axis2RotationStart;//机器人轨道上时轴2的initial rotation
    private Quaternion axis2RotationEnd;//机器人轨道上时轴2的final rotation
    private Quaternion axis3RotationStart;//机器人轨道上时轴3的initial rotation
    private Quaternion axis3RotationEnd;//机器人轨道上时轴3的final rotation
    private Quaternion wheelRotationStart;//要装的轮子的initial rotation
    private Quaternion wheelRotationEnd;//要装的轮子的final rotation
    private Vector3 trackMoveStartPos;//机器人下轨开始的位置
    private Vector3 trackMoveEndPos;//机器人下轨结束的位置

    public ParticleSystem spark;//机器人产生的普通粒子特效
    public Light pointLight;//烟尘打上去时灯光爆闪
    private float lightTime = 0.15f;//灯光持续时间
    private float lightTimer;//计时器
    private UnitStatusControl parentUnit;

    void Start()
    {
        // A Factory must exist on this object or a parent, because its offset is read just below.
        factory = GetComponentInParent<Factory>();
        parentUnit = GetComponentInParent<UnitStatusControl>();
        moveOffset = factory.getCraneOffset();
        
        startPos = transform.position;
        startLocalPos = transform.localPosition;
        if (pointLight)
        {
            pointLight.enabled = false;
        }

        hidePos = startPos + new Vector3(0, -1000, 0);
        hide();

        // Turning by +angle records the end pose, then turning by -2*angle swings to the mirrored
        // side for the start pose. With axis1TurnAngle -30, the end is -30 and the start +30 from
        // the authored pose, so the in and out phases sweep 60 degrees.
        axis1.RotateAround(axis1.position, axis1.right, axis1TurnAngle);
        axis2.RotateAround(axis2.position, axis2.right, axis2TurnAngle);
        axis1RotationEnd = axis1.rotation;
        axis2RotationEnd = axis2.rotation;
        axis1.RotateAround(axis1.position, axis1.right, -2 * axis1TurnAngle);
        axis2.RotateAround(axis2.position, axis2.right, -2 * axis2TurnAngle);
        axis1RotationStart = axis1.rotation;
        axis2RotationStart = axis2.rotation;

        // The wheel-twist joint starts at its authored pose and ends turned -axis3TurnAngle about
        // its up axis. The last turn restores the authored pose.
        axis3RotationStart = axis3.rotation;
        axis3.RotateAround(axis3.position, axis3.up, -axis3TurnAngle);
        axis3RotationEnd = axis3.rotation;
        axis3.RotateAround(axis3.position, axis3.up, +axis3TurnAngle);
    }

    /// <summary>
    /// Only one phase runs per step, tested in this order. Progress is (totalTime - timer) /
    /// totalTime, running 0 to 1. With totalTime 0.5 and a 0.02 step, a phase takes 25 steps. An
    /// overshoot past 1 is clamped by Lerp, and a zero timer skips the division.
    /// </summary>
    private void FixedUpdate()
    {
        if (trackMoveTo)//如果是正在下轨
        {
            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
                transform.position = Vector3.Lerp(trackMoveStartPos, trackMoveEndPos, (totalTime - timer) / totalTime);
            }
            else
            {
                trackMoveTo = false;
                workIn = true;
                totalTime = workInTime;
                timer = totalTime;
            }
        }
        else if (workIn)
        {
            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
                axis1.rotation = Quaternion.Lerp(axis1RotationStart, axis1RotationEnd, (totalTime - timer) / totalTime);
                axis2.rotation = Quaternion.Lerp(axis2RotationStart, axis2RotationEnd, (totalTime - timer) / totalTime);
            }
            else
            {
                // At the end of bending in, the part is released into the scene root, so it stays
                // in place when the arm pulls back.
                if(currentPart)currentPart.parent = null;
                workIn = false;
                work = true;
                totalTime = workTime;
                timer = totalTime;
                if (spark)
                {
                    spark.Play();
                    // The light flash happens only while the parent unit is revealed, and only
                    // together with a spark effect.
                    if (pointLight && parentUnit.revealed)
                    {
                        pointLight.enabled = true;
                        lightTimer = lightTime;
                    }
                }
            }
        }
        else if (work)
        {
            // Counts the flash down so the light goes off after lightTime, 0.15 s, into the work
            // phase.
            if (lightTimer > 0)
            {
                lightTimer -= Time.fixedDeltaTime;
            }
            else 
            {
                lightTimer = 0;
                if (pointLight)
                {
                    pointLight.enabled = false;
                }
            }

            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
                // The third joint twists only when holding a wheel, and the same check decides
                // whether it untwists when bending back.
                if (isCarringWheel)
                {
                    axis3.rotation = Quaternion.Lerp(axis3RotationStart, axis3RotationEnd, (totalTime - timer) / totalTime);
                }
            }
            else
            {
                work = false;
                workOut = true;
                totalTime = workOutTime;
                timer = totalTime;
            }

        }
        else if (workOut)
        {
            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
                axis1.rotation = Quaternion.Lerp(axis1RotationEnd, axis1RotationStart, (totalTime - timer) / totalTime);
                axis2.rotation = Quaternion.Lerp(axis2RotationEnd, axis2RotationStart, (totalTime - timer) / totalTime);
                if (isCarringWheel)
                {
                    axis3.rotation = Quaternion.Lerp(axis3RotationEnd, axis3RotationStart, (totalTime - timer) / totalTime);
                }
            }
            else
            {
                workOut = false;
                trackMoveBack = true;
                totalTime = trackMoveTime;
                timer = totalTime;
            }
        }
        else if (trackMoveBack)
        {
            if (timer > 0)
            {
                timer -= Time.fixedDeltaTime;
                transform.position = Vector3.Lerp(trackMoveEndPos, trackMoveStartPos, (totalTime - timer) / totalTime);
            }
            else
            {
                // Zeroed timers with every flag false leave FixedUpdate idle until the next
                // startWork.
                trackMoveBack = false;
                hide();
                totalTime = 0;
                timer = totalTime;
            }
        }


    }

    /// <summary>
    /// Sum of all phase durations; the track move counts twice, out and back. Defaults give 1*2 +
    /// 0.5 + 1 + 0.5 = 4 seconds, before rounding to whole fixed steps.
    /// </summary>
    public float getTotalWorkTime()
    {
        return trackMoveTime * 2 + workInTime + workTime + workOutTime;
    }

    public void hide()
    {
        transform.position = hidePos;
        if (pointLight)
        {
            pointLight.enabled = false;
        }
    }

    /// <summary>
    /// Aborts any running phase, parks the robot and leaves the joints in the bent-in pose.
    /// </summary>
    public void reset()
    {
        hide();
        axis1.rotation = axis1RotationEnd;
        axis2.rotation = axis2RotationEnd;
        axis3.rotation = axis3RotationStart;

        trackMoveTo = false;
        workIn = false;
        work = false;
        workOut = false;
        trackMoveBack = false;
        totalTime = 0;
        timer = 0;
    }

    public void putOnTrack()
    {
        transform.position = startPos;
        axis1.rotation = axis1RotationEnd;
        axis2.rotation = axis2RotationEnd;
        axis3.rotation = axis3RotationStart;
    }

    /// <summary>
    /// Moves the robot by the world gap between its hand and the wheel, then puts back its original
    /// local x. Only local y and z follow the wheel.
    /// </summary>
    public void putOnTrack(Transform wheel)
    {
        transform.position = startPos;
        axis1.rotation = axis1RotationEnd;
        axis2.rotation = axis2RotationEnd;
        axis3.rotation = axis3RotationStart;

        Vector3 dis = wheel.position - robotHand.position;
        transform.position += dis;
        transform.localPosition = new Vector3(startLocalPos.x,transform.localPosition.y,transform.localPosition.z);
    }

    /// <summary>
    /// Wheels are always attached to the hand, and other parts only when isCarrier is true, so they
    /// ride along during the slide off the track.
    /// </summary>
    public void startWork(Transform targetPart, bool isWheel,bool isCarrier)
    {
        currentPart = targetPart;
        this.isCarrier = isCarrier;
        isCarringWheel = isWheel;
        if (isWheel)
        {
            putOnTrack(currentPart);
            currentPart.parent = robotHand;
        }
        else {
            putOnTrack();
            if (isCarrier)
            {
                currentPart.parent = robotHand;
            }
        }
        

        // Joints are set to the start pose after placement so the bending-in phase sweeps them
        // toward the end pose.
        axis1.rotation = axis1RotationStart;
        axis2.rotation = axis2RotationStart;
        axis3.rotation = axis3RotationStart;

        // Arms the first phase. The slide runs from wherever putOnTrack left the robot to that
        // point plus the crane offset, over trackMoveTime.
        trackMoveTo = true;
        trackMoveStartPos = transform.position;
        if (isLeft)
            trackMoveEndPos = trackMoveStartPos + moveOffset;
        else
            trackMoveEndPos = trackMoveStartPos + moveOffset;
        totalTime = trackMoveTime;
        timer = totalTime;
    }
}
