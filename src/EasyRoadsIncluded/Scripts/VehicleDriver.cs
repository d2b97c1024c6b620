/*
 * Steers a vehicle by chasing a separate "Token" transform that a NavMeshAgent moves along a path,
 * so the agent does the pathfinding and this script only turns the offset to the token into
 * throttle, steering and brake input. Awake detaches the token and caches the agent,
 * VehicleController, VehicleCommander and ToolManager, so it must run before setTarget or
 * countData. Each FixedUpdate calls countData to compute accel, steer, brakeFactor and turning,
 * then applies the reverse, freeze, slow and interrupt timers before handing the values to
 * VehicleController.Move. Wherever connectType is 2 the agent is left untouched.
 */
using UnityEngine;
using UnityEngine.AI;

public class VehicleDriver : MonoBehaviour
{
    #region[控制领域]

    /// <summary>
    /// 控制转弯标志。
    /// </summary>
    public bool needFaceEnemy;

    /// <summary>
    /// 加速。
    /// </summary>
    public float accel;
    /// <summary>
    /// 转向
    /// </summary>
    public float steer;
    
    /// <summary>
    /// 刹车。
    /// </summary>
    public float brakeFactor;

    /// <summary>
    /// 转弯允许标志。
    /// </summary>
    public bool turning;

    /// <summary>
    /// 禁锢车辆标志
    /// </summary>
    public bool freeze;

    #endregion

    #region[Token]
    /// <summary>
    /// The point the vehicle drives toward; it is unparented in Awake so its agent can move it
    /// independently of the vehicle body.
    /// </summary>
    public Transform token;
    private bool reverse;
    private NavMeshAgent agent;
    /// <summary>
    /// 车控
    /// </summary>
    private VehicleController tankController;
    /// <summary>
    /// 目标点
    /// </summary>
    private Vector3 targetPos;
    /// <summary>
    /// 目标点方向
    /// </summary>
    private Vector3 direction;
    /// <summary>
    /// 转弯角度。
    /// </summary>
    private float turnAngle = Config.MIN_TURN_ANGLE;
    /// <summary>
    /// 与Token差角
    /// </summary>
    private float angle;
    /// <summary>
    /// 目标点距离
    /// </summary>
    private float distance;
    /// <summary>
    /// 完成距离
    /// </summary>
    private float arriveDistance = Config.MIN_DISTANCE_FROM_TERMINAL;

    /// <summary>
    /// Lag distance between vehicle and token at which the token's agent speed falls to zero; see
    /// the factor calculation at the end of countData.
    /// </summary>
    private float max = Config.MAX_TOKEN_DISTANCE;
    private float factor;
    /// <summary>
    /// Target token point move speed.
    /// </summary>
    private float topTokenSpeed = Config.TOP_TOKEN_SPEED;

    Vector3 currentTargetPoint;
    #endregion


    /// <summary>
    /// 到达后是否暂时停住。
    /// </summary>
    private bool arrive = false;

    #region[Source]
    /// <summary>
    /// Local forward axis that every steering angle is measured against.
    /// </summary>
    Vector3 head = new Vector3(0, 0, 1);
    float slowTimer = 0;
    float freezeTimer = 0;
    float interuptTimer = 0;
    VehicleCommander commander;
    bool isFactoryMove = false;
    int connectType;

    float tempMaxSpeed;
    float topSpeed;
    float currentSpeedFactor = 1f;
    #endregion

    void Awake()
    {
        if(token == null)
        {
            token = transform.Find("Token");
        }

        // Detaching keeps the token from following the vehicle's own transform, so it can lead the
        // vehicle along the path.
        token.parent = null;

        agent = token.GetComponent<NavMeshAgent>();

        // The agent sits on the token, not on the vehicle, and stays disabled until activeUnit or
        // the end of a factory move enables it.
        agent.enabled = false;

        tankController = GetComponent<VehicleController>();
        topSpeed = tankController.getStartTopSpeed();

        commander = GetComponent<VehicleCommander>();

        tm = GameTool.getToolManager();
    }

    void FixedUpdate()
    {
        // countData must run first: it overwrites accel and steer, which the steps below then flip
        // or zero.
        countData();


        // Reverse is applied by negating the computed inputs, so countData's accel of 1 becomes -1
        // and the vehicle backs toward a token behind it.
        if (reverse)
        {
            accel = -accel;
            steer = -steer;
        }


        // Freeze overrides all movement while the timer lasts; setFreeze grants only 0.1 seconds,
        // so a caller must keep calling it to hold the vehicle.
        if (freezeTimer > 0)
        {
            freezeTimer -= Time.fixedDeltaTime;
            steer = 0;
            accel = 0;
            brakeFactor = 1;
            turning = false;
        }
        else
        {
            freeze = false;
            freezeTimer = 0;
        }


        tempMaxSpeed = topSpeed;
        
        // The speed cap is rebuilt from topSpeed every step; the interrupt check runs after the
        // slow check, so it overrides an active slow factor and caps speed at 1.
        if(slowTimer > 0)
        {
            slowTimer -= Time.fixedDeltaTime;
            tempMaxSpeed = topSpeed * currentSpeedFactor;
        }
        else
        {
            tempMaxSpeed = topSpeed;
        }

        if (interuptTimer > 0)
        {
            interuptTimer -= Time.fixedDeltaTime;
            tempMaxSpeed = 1;
        }

        // Only pushes a new top speed to the controller when it differs from the current one.
        if (tempMaxSpeed != tankController.getTopSpeed())
        {
            tankController.setTopSpeed(tempMaxSpeed);
        }

        tankController.Move(steer, accel, brakeFactor, turning);
    }

    ToolManager tm;

    /// <summary>
    /// Set up target for token to move.
    /// </summary>
    /// <param name="position"></param>
    public void setTarget(Vector3 position)
    {
        // The target is projected through the tool manager's ground hit point; currentTargetPoint
        // is later compared with the token position to detect final arrival.
        currentTargetPoint = tm.getGroundHitPoint(position);

        if (connectType != 2 && agent)
        {
            // Resume clears the stop set by stop(), so the agent moves toward the new destination.
            agent.Resume();

            agent.SetDestination(currentTargetPoint);
        }
    }

    /// <summary>
    /// Use navmeshSampleAgent to drag token to specific place.
    /// </summary>
    /// <param name="position"></param>
    public void setTargetFactoryMove(Vector3 position)
    {
        // A factory move skips pathfinding: the token is placed straight at the point with the
        // agent disabled, and countData finishes the move once the vehicle reaches the token.
        isFactoryMove = true;

        currentTargetPoint = tm.getGroundHitPoint(position);

        token.position = tm.getGroundHitPoint(position);

        if (connectType != 2 && agent)
        {
            agent.enabled = false;
        }
    }

    /// <summary>
    /// 计算单位数据。
    /// </summary>
    public void countData()
    {
        if (token != null)
        {
            // Arrival is first judged between the vehicle and the token, not the final target.
            distance = tm.getDistanceHr(token.position, transform.position);

            if (distance <= arriveDistance)
            {
                // For a normal move the vehicle brakes and waits while the token's agent runs at
                // full speed again; commander.arrivePoint is called on every physics step while
                // the vehicle is near the token and the token is near currentTargetPoint.
                if (!isFactoryMove)
                {
                    accel = 0;
                    steer = 0;
                    brakeFactor = 1;
                    turning = false;

                    if (connectType != 2)
                    {
                        agent.speed = topTokenSpeed;
                    }

                    arrive = true;

                    distance = tm.getDistanceHr(token.position, currentTargetPoint);

                    if (distance <= arriveDistance)
                    {
                        commander.arrivePoint();
                    }

                }
                else
                {
                    // Ending a factory move re-enables the agent disabled in setTargetFactoryMove
                    // and, because isFactoryMove is cleared, notifies the commander once.
                    isFactoryMove = false;

                    if (connectType != 2)
                    {
                        agent.enabled = true;
                    }

                    commander.factoryMoveDone();
                }

                return;
            }


            arrive = false;
            brakeFactor = 0;


            // Token position in the vehicle's local space, flattened and normalized: positive z
            // means ahead, positive x means to the right.
            targetPos = transform.InverseTransformPoint(token.position);
            direction = targetPos;
            direction.y = 0;
            direction = direction.normalized;




            // While reversing, a token ahead leaves nothing to do: the vehicle stops and only the
            // token's agent speed is set from the lag factor before returning.
            if (reverse)
            {
                if (direction.z >= 0)
                {
                    accel = 0;
                    steer = 0;
                    turning = false;

                    factor = (max - distance) / max;

                    if (factor < 0 || turning) factor = 0;

                    if (connectType != 2)
                    {
                        agent.speed = factor * topTokenSpeed;
                    }

                    return;
                }
                else
                {
                    // Mirroring the direction lets the forward steering logic run as if the rear
                    // were the nose; FixedUpdate then flips accel and steer back.
                    direction = -direction;

                    if (direction.z > 0)
                    {
                        angle = Vector3.Angle(head, direction);

                        if (!turning)
                        {
                            if (angle <= turnAngle)
                            {
                                accel = 1;
                                if (direction.x > 0)
                                {
                                    steer = 1 * angle / turnAngle + 0.1f;
                                }
                                else
                                {
                                    steer = -1 * angle / turnAngle - 0.1f;
                                }

                                turning = false;
                            }
                            else
                            {
                                accel = 0;

                                if (direction.x > 0)
                                {
                                    steer = 1;
                                }
                                else
                                {
                                    steer = -1;
                                }

                                turning = true;
                            }
                        }
                        else
                        {
                            if (angle < 5)
                            {
                                accel = 1;

                                if (direction.x > 0)
                                {
                                    steer = 0.2f * angle;
                                }
                                else
                                {
                                    steer = -0.2f * angle;
                                }

                                turning = false;
                            }
                            else
                            {
                                accel = 0;

                                if (direction.x > 0)
                                {
                                    steer = 1;
                                }
                                else
                                {
                                    steer = -1;
                                }

                                turning = true;
                            }
                        }
                    }
                }
            }
            else
            {
                if (direction.z > 0)
                {
                    angle = Vector3.Angle(head, direction);

                    // Not yet pivoting: within turnAngle the vehicle drives and steers in
                    // proportion, e.g. with a turnAngle of 30 and an angle of 15, steer is 15/30 +
                    // 0.1 = 0.6; beyond it the vehicle stops, turns at full lock and sets turning.
                    if (!turning)
                    {
                        if (angle <= turnAngle)
                        {
                            accel = 1;
                            if (direction.x > 0)
                            {
                                steer = 1 * angle / turnAngle + 0.1f;
                            }
                            else
                            {
                                steer = -1 * angle / turnAngle - 0.1f;
                            }

                            turning = false;
                        }
                        else
                        {
                            accel = 0;

                            if (direction.x > 0)
                            {
                                steer = 1;
                            }
                            else
                            {
                                steer = -1;
                            }

                            turning = true;
                        }
                    }
                    else
                    {
                        // Once pivoting, it keeps pivoting until the angle drops under 5 degrees,
                        // then drives with 0.2 steer per degree, e.g. 4 degrees gives 0.8; the gap
                        // between 5 and turnAngle keeps it from switching modes every step.
                        if (angle < 5)
                        {
                            accel = 1;

                            if (direction.x > 0)
                            {
                                steer = 0.2f * angle;
                            }
                            else
                            {
                                steer = -0.2f * angle;
                            }

                            turning = false;
                        }
                        else
                        {
                            accel = 0;

                            if (direction.x > 0)
                            {
                                steer = 1;
                            }
                            else
                            {
                                steer = -1;
                            }

                            turning = true;
                        }
                    }
                }
                else
                {
                    // A token behind the vehicle in forward mode makes it pivot in place toward
                    // the token's side, with an x of exactly 0 turning right.
                    accel = 0;

                    if (direction.x >= 0)
                    {
                        steer = 1;
                        turning = true;
                    }
                    else
                    {
                        steer = -1;
                        turning = true;
                    }
                }
            }

            // The token slows as the vehicle lags: with max 20 and distance 5, factor is 0.75 and
            // the agent runs at 75% of topTokenSpeed; at or past max, or while pivoting, the token
            // stops so the vehicle can catch up.
            factor = (max - distance) / max;

            if (factor < 0 || turning) factor = 0;

            if (connectType != 2)
            {
                agent.speed = factor * topTokenSpeed;
            }
        }
    }

    /// <summary>
    /// 到达目的地。
    /// </summary>
    /// <returns></returns>
    public bool isArrive()
    {
        return arrive;
    }

    /// <summary>
    /// 立刻停止。
    /// </summary>
    public void stop()
    {
        // Halts the token's agent as well as braking the vehicle; setTarget resumes the agent.
        if (agent)
        {
            agent.Stop();
        }

        brakeFactor = 1;
    }

    /// <summary>
    /// 刹车。
    /// </summary>
    public void Brake()
    {
        stop();
    }

    /// <summary>
    /// 改变前进反转状态。
    /// </summary>
    public void setReverse(bool input)
    {
        reverse = input;
    }

    public bool isReverse()
    {
        return reverse;
    }

    /// <summary>
    /// Caps top speed at rate times topSpeed for slowTime seconds; a later call replaces both
    /// values rather than stacking.
    /// </summary>
    public void setMaxSpeedRate(float rate, float slowTime)
    {
        currentSpeedFactor = rate;
        slowTimer = slowTime;
    }

    /// <summary>
    /// For interuptTime seconds FixedUpdate caps top speed at 1.
    /// </summary>
    public void interuptVehicle(float interuptTime)
    {
        interuptTimer = interuptTime;
    }

    public void activeUnit()
    {
        agent.enabled = true;
    }

    public void setFreeze()
    {
        freeze = true;
        freezeTimer = 0.1f;
    }

    public void moveAgent(Vector3 position)
    {
        setTargetFactoryMove(position);
    }


    /// <summary>
    /// Changes the base top speed permanently and compounds: two calls with 0.5 leave a quarter of
    /// the start speed.
    /// </summary>
    public void setTopSpeedRate(float rate)
    {
        tankController.topSpeedStart *= rate;

        tankController.setTopSpeed(tankController.topSpeedStart);
        topSpeed = tankController.topSpeedStart;
    }

    public bool isInterupted()
    {
        if (interuptTimer > 0)
        {
            return true;
        }

        return false;
    }
}
