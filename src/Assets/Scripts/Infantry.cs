/// <summary>
/// Runs an infantry unit's behaviour on each physics step. It lowers the visible body toward the
/// ground under it, tells the InfantryCommander when the current move point is reached, and chooses
/// the animator stance from its firing, guard and movement state. While UnitStatusControl reports
/// the unit as attacked, the NavMeshAgent is slowed. Other components call the public methods to
/// hide and restore the unit, send it to a firebase, and move it into, within and out of firebases
/// and APCs. Entering turns off the agent, selection and damage, and the matching exit call turns
/// them back on at a computed exit point.
/// </summary>
public class Infantry : UnityEngine.MonoBehaviour
{
	public int status;

	public float speed;

	/// <summary>
	/// Value sent to the animator's "stance" parameter: 0 in deadAnimation, 1 when idle, 2 during
	/// guard or after firing, 3 on the step firing starts, and 11 while moving.
	/// </summary>
	public int unitStance;

	public int index;

	public bool isDead;

	public bool isFiring;

	public float groundDistance;

	public float bodyOffset;

	public UnityEngine.Transform buildingFirebase;

	public Building building;

	public bool isHidden;

	public float fireAnimationTime = 0.68f;

	public float guardAnimationTime = 1f;

	/// <summary>
	/// Fraction of groundDistance by which the body is lowered. With 0.25 and a groundDistance of
	/// 2, the body's local y becomes -0.5.
	/// </summary>
	public float adjustFactor = 0.25f;

	public bool isGoingToGarrison;

	public bool inGarrison;

	/// <summary>
	/// False while the unit slides between garrison points after moveInFirebase, and set back to
	/// true once the slide timer runs out.
	/// </summary>
	public bool onPosition = true;

	public bool hiding = true;

	public UnityEngine.Transform currentFirebase;

	public UnityEngine.Transform currentGarrisonPoint;

	public FireBaseCommander fireBaseCommander;

	private UnityEngine.Animator animator;

	private UnityEngine.AI.NavMeshAgent agent;

	private float arriveDistance = Config.MIN_DISTANCE_FROM_PATHPOINT_INFANTRY;

	private int lastStance = -100;

	private float maxSpeed;

	private InfantryCommander commander;

	private UnitStatusControl unit;

	private float initialSpeed;

	private float fireAnimationTimer;

	private bool inFiringAnimation;

	private float guardAnimationTimer;

	private bool inGuardAnimation;

	private bool inDeadAnimation;

	private MainGun gun;

	private UnityEngine.Ray ray;

	private UnityEngine.RaycastHit hit;

	private UnityEngine.Transform body;

	private UnityEngine.Vector3 startPos;

	private UnityEngine.Vector3 hidePos;

	private float moveTime;

	private float moveTimer;

	private mainCamera camera;

	private UnityEngine.Vector3 tempVelocity;

	private float distance;

	private UnitStatusControl unitStatus;

	private bool isSuppressed;

	private float normalSpeed;

	private float suppressedSpeed;

	private ToolManager tm;
	
	#region MonoBehaviour Callbacks

	private void Awake()
	{
		animator = GetComponent<UnityEngine.Animator>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		// The agent stops at 80% of the arrival radius, so it ends up inside the radius and the
		// arrival check in FixedUpdate can fire.
		agent.stoppingDistance = arriveDistance * 0.8f;
		unit = GetComponent<UnitStatusControl>();
		gun = GetComponent<MainGun>();
		body = transform.Find("Body");
		camera = UnityEngine.GameObject.Find("mainCamera").GetComponent<mainCamera>();
		unitStatus = GetComponent<UnitStatusControl>();
		tm = GameTool.getToolManager();
		normalSpeed = agent.speed;
		// A normal speed of 5 gives a suppressed speed of 0.75.
		suppressedSpeed = normalSpeed * 0.15f;
		commander = GetComponent<InfantryCommander>();
		
	}

	private void Start()
	{
		// Read in Start, after Awake has filled in agent. It is the speed used for the slide
		// inside a firebase.
		maxSpeed = agent.speed - 0.1f;
		initialSpeed = agent.speed;
	}
	
	private void FixedUpdate()
	{
		if (isDead)
		{
			return;
		}
		// The agent is off while garrisoned, so movement inside a firebase is a timed lerp. With
		// moveTime 2 and moveTimer 0.5, the lerp fraction is 0.75.
		if (!onPosition && inGarrison)
		{
			if (moveTimer > 0f)
			{
				moveTimer -= UnityEngine.Time.fixedDeltaTime;
				transform.position = UnityEngine.Vector3.Lerp(startPos, currentGarrisonPoint.position, (moveTime - moveTimer) / moveTime);
				transform.LookAt(new UnityEngine.Vector3(currentGarrisonPoint.position.x, transform.position.y, currentGarrisonPoint.position.z));
			}
			else
			{
				// Once the slide ends, a unit whose commander is in status 3 turns to face the
				// commander's attack target.
				if (commander.status == 3)
				{
					transform.LookAt(new UnityEngine.Vector3(commander.currentAttackTargetPos.x, transform.position.y, commander.currentAttackTargetPos.z));
				}
				onPosition = true;
			}
		}
		if (!isHidden)
		{
			// Casts from 5 units above the unit at the body's horizontal position, straight down
			// for up to 100 units, limited by the layer mask.
			ray = new UnityEngine.Ray(new UnityEngine.Vector3(body.position.x, transform.position.y + 5f, body.position.z), UnityEngine.Vector3.down);
			Infantry infantry = this;
			infantry.hit = default(UnityEngine.RaycastHit);
			UnityEngine.Physics.Raycast(ray, out hit, 100, 65536);
			// If the hit point lies outside ±200, the body goes back to zero offset.
			if (hit.point.y > -200f && hit.point.y < 200f)
			{
				groundDistance = transform.position.y - hit.point.y;
				body.localPosition = new UnityEngine.Vector3(0f, -1f * adjustFactor * groundDistance, 0f);
			}
			else
			{
				body.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
			}
			bodyOffset = body.localPosition.y;
		}
		// Arrival uses horizontal distance only, so a height difference does not stop the move
		// point from being reached.
		if (commander.currentMovePointList.Count > 0)
		{
			distance = tm.getDistanceHr(transform.position, commander.currentMovePoint);
			if (distance < arriveDistance)
			{
				commander.arrivePoint();
			}
		}
		if (unit != null)
		{
			// Suppression is read from UnitStatusControl.attacked on each step, so it ends as soon
			// as that flag clears.
			isSuppressed = unit.attacked;
		}
		if (!isSuppressed)
		{
			if (agent != null)
			{
				agent.speed = normalSpeed;
			}
			if (inGuardAnimation)
			{
				if (guardAnimationTimer > 0f)
				{
					guardAnimationTimer -= UnityEngine.Time.fixedDeltaTime;
				}
				else
				{
					guardAnimationTimer = 0f;
					inGuardAnimation = false;
				}
			}
			if (inFiringAnimation)
			{
				if (fireAnimationTimer > 0f)
				{
					fireAnimationTimer -= UnityEngine.Time.fixedDeltaTime;
				}
				else
				{
					fireAnimationTimer = 0f;
					inFiringAnimation = false;
					// When the post-fire timer runs out, the agent gets back the speed that was
					// read in Start.
					agent.speed = initialSpeed;
				}
				unitStance = 2;
				animator.SetBool("suppressed", value: false);
				animator.SetInteger("stance", unitStance);
				lastStance = unitStance;
			}
			else if (isFiring)
			{
				unitStance = 3;
				animator.SetBool("suppressed", value: false);
				animator.SetInteger("stance", unitStance);
				lastStance = unitStance;
				inFiringAnimation = true;
				fireAnimationTimer = fireAnimationTime;
				agent.speed = 0f;
				isFiring = false;
			}
			else
			{
				speed = getInfantrySpeed();
				// A unit outside a garrison counts as moving when its horizontal speed is above
				// 0.4 and below twice maxSpeed and its commander status is not 0. For example,
				// with maxSpeed 3.4 the range is 0.4 to 6.8. Inside a garrison, the unit counts as
				// moving while the slide timer runs.
				if ((!inGarrison && speed > 0.4f && speed < 2f * maxSpeed && commander.status != 0) || (inGarrison && moveTimer > 0f))
				{
					unitStance = 11;
				}
				else if (commander.status == 3)
				{
					// The guard timer restarts on every step while status is 3, so the guard
					// stance lasts guardAnimationTime after the status changes.
					unitStance = 2;
					inGuardAnimation = true;
					guardAnimationTimer = guardAnimationTime;
				}
				else if (inGuardAnimation)
				{
					unitStance = 2;
				}
				else
				{
					unitStance = 1;
				}
				// The int overload of Random.Range excludes its upper bound, so index is 1 or 2.
				index = UnityEngine.Random.Range(1, 3);
				animator.SetBool("suppressed", value: false);
				animator.SetInteger("index", index);
				animator.SetInteger("stance", unitStance);
				lastStance = unitStance;
			}
		}
		else
		{
			if (agent != null)
			{
				agent.speed = suppressedSpeed;
			}
			if (inGuardAnimation)
			{
				if (guardAnimationTimer > 0f)
				{
					guardAnimationTimer -= UnityEngine.Time.fixedDeltaTime;
				}
				else
				{
					guardAnimationTimer = 0f;
					inGuardAnimation = false;
				}
			}
			if (inFiringAnimation)
			{
				if (fireAnimationTimer > 0f)
				{
					fireAnimationTimer -= UnityEngine.Time.fixedDeltaTime;
				}
				else
				{
					fireAnimationTimer = 0f;
					inFiringAnimation = false;
					agent.speed = initialSpeed;
				}
				unitStance = 2;
				animator.SetBool("suppressed", value: true);
				animator.SetInteger("stance", unitStance);
				lastStance = unitStance;
			}
			else if (isFiring)
			{
				unitStance = 3;
				animator.SetBool("suppressed", value: true);
				animator.SetInteger("stance", unitStance);
				lastStance = unitStance;
				inFiringAnimation = true;
				fireAnimationTimer = fireAnimationTime;
				agent.speed = 0f;
				isFiring = false;
			}
			else
			{
				speed = getInfantrySpeed();
				if ((!inGarrison && speed > 0.4f && speed < 2f * maxSpeed && commander.status != 0) || (inGarrison && moveTimer > 0f))
				{
					unitStance = 11;
				}
				else if (commander.status == 3)
				{
					unitStance = 2;
					inGuardAnimation = true;
					guardAnimationTimer = guardAnimationTime;
				}
				else if (inGuardAnimation)
				{
					unitStance = 2;
				}
				else
				{
					unitStance = 1;
				}
				animator.SetBool("suppressed", value: true);
				animator.SetInteger("stance", unitStance);
				lastStance = unitStance;
			}
		}
	}
	#endregion
	

	#region 业务方法


	/// <summary>
	/// Stop is called only while the agent is on the NavMesh. Setting isDead and disabling this
	/// component both keep FixedUpdate from changing the stance again, and the death index is 1 to
	/// 3.
	/// </summary>
	public void deadAnimation()
	{
		gun.enabled = false;
		if (agent != null)
		{
			if (agent.isOnNavMesh)
			{
				agent.Stop();
			}
			agent.speed = 0f;
			agent.angularSpeed = 0f;
		}
		isDead = true;
		unitStance = 0;
		index = UnityEngine.Random.Range(1, 4);
		animator.SetInteger("stance", unitStance);
		animator.SetInteger("index", index);
		enabled = false;
	}

	public void startBuild()
	{
		hide();
	}

	/// <summary>
	/// Moves the unit 2000 units down, with gravity and the agent off so it stays there. The
	/// original position is saved in startPos for the parameterless reset.
	/// </summary>
	public void hide()
	{
		isHidden = true;
		startPos = transform.position;
		hidePos = startPos + new UnityEngine.Vector3(0f, -2000f, 0f);
		GetComponent<UnityEngine.Rigidbody>().useGravity = false;
		agent.enabled = false;
		GetComponent<UnitStatusControl>().canBeSelected = false;
		transform.position = hidePos;
		body.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Puts the unit back at the given building's TrainUnit create point instead of at startPos.
	/// </summary>
	public void reset(UnityEngine.Transform building)
	{
		transform.position = building.GetComponent<TrainUnit>().createPoint.position;
		GetComponent<UnitStatusControl>().canBeSelected = true;
		agent.enabled = true;
		GetComponent<UnityEngine.Rigidbody>().useGravity = true;
		isHidden = false;
	}

	public void reset()
	{
		transform.position = startPos;
		GetComponent<UnitStatusControl>().canBeSelected = true;
		agent.enabled = true;
		GetComponent<UnityEngine.Rigidbody>().useGravity = true;
		isHidden = false;
	}

	/// <summary>
	/// Walks to the door position when the Firebase uses a door, and to the transform's position
	/// otherwise. isGoingToGarrison marks the unit as on its way.
	/// </summary>
	public void garrison(UnityEngine.Transform firebase)
	{
		Firebase firebase2 = firebase.GetComponent<Firebase>();
		if (firebase2 != null)
		{
			if (firebase2.useDoor)
			{
				commander.MoveToPosition(isShiftDown: false, firebase2.getDoorPosition());
				isGoingToGarrison = true;
				currentFirebase = firebase;
			}
			else
			{
				commander.MoveToPosition(isShiftDown: false, firebase.position);
				isGoingToGarrison = true;
				currentFirebase = firebase;
			}
			fireBaseCommander = currentFirebase.GetComponent<FireBaseCommander>();
		}
		else
		{
			commander.MoveToPosition(isShiftDown: false, firebase.position);
			isGoingToGarrison = true;
			currentFirebase = firebase;
		}
	}

	/// <summary>
	/// The firebase is taken as the garrison point's root. The agent is turned off before the
	/// position is set directly, and commander status is reset to 0.
	/// </summary>
	public void getIntoFirebase(UnityEngine.Transform garrisonPoint)
	{
		currentFirebase = garrisonPoint.root;
		fireBaseCommander = currentFirebase.GetComponent<FireBaseCommander>();
		isGoingToGarrison = false;
		inGarrison = true;
		agent.enabled = false;
		camera.unitDeselected(gameObject);
		unit.canBeSelected = false;
		unit.canBeDamaged = false;
		transform.position = garrisonPoint.position;
		if (commander == null)
		{
			commander = GetComponent<InfantryCommander>();
		}
		commander.status = 0;
		currentGarrisonPoint = garrisonPoint;
		onPosition = true;
	}

	public void getOutOfFirebase(int num)
	{
		// The exit point is computed before currentFirebase is cleared, because getOuterPosition
		// reads it.
		UnityEngine.Vector3 targetPoint = getOuterPosition(currentFirebase, currentGarrisonPoint.position, num);
		currentFirebase = null;
		fireBaseCommander = null;
		isGoingToGarrison = false;
		inGarrison = false;
		transform.position = targetPoint;
		agent.enabled = true;
		agent.Resume();
		unit.canBeSelected = true;
		unit.canBeDamaged = true;
		commander.status = 0;
	}

	/// <summary>
	/// The unit is parented to the APC root so it moves with the vehicle. Its gun is turned off and
	/// forceHide is set from the argument.
	/// </summary>
	public void getIntoAPC(UnityEngine.Transform garrisonPoint, bool hide)
	{
		currentFirebase = garrisonPoint.root;
		isGoingToGarrison = false;
		inGarrison = true;
		agent.enabled = false;
		camera.unitDeselected(gameObject);
		unit.canBeSelected = false;
		unit.canBeDamaged = false;
		transform.position = garrisonPoint.position;
		commander.status = 0;
		transform.parent = currentFirebase;
		GetComponent<MainGun>().enabled = false;
		unit.forceHide = hide;
		currentGarrisonPoint = garrisonPoint;
	}

	public void getOutOfAPC()
	{
		UnityEngine.Vector3 targetPoint = getAPCOuterPosition(currentFirebase, currentGarrisonPoint.position);
		currentFirebase = null;
		fireBaseCommander = null;
		isGoingToGarrison = false;
		inGarrison = false;
		agent.enabled = true;
		agent.Resume();
		unit.canBeSelected = true;
		unit.canBeDamaged = true;
		commander.status = 0;
		// The unit is unparented before it is placed at the exit point, so the position is a world
		// position.
		transform.parent = null;
		GetComponent<MainGun>().enabled = true;
		transform.position = targetPoint;
		unit.forceHide = false;
	}

	/// <summary>
	/// moveTime equals distance divided by maxSpeed, so 6 units at 3 gives 2 seconds. At zero
	/// distance the old timer value is kept, and FixedUpdate sets onPosition again as soon as the
	/// timer is not positive.
	/// </summary>
	public void moveInFirebase(UnityEngine.Transform movePoint)
	{
		onPosition = false;
		startPos = transform.position;
		currentGarrisonPoint = movePoint;
		float distanceHr = tm.getDistanceHr(startPos, movePoint.position);
		if (distanceHr > 0f)
		{
			moveTime = distanceHr / maxSpeed;
			moveTimer = moveTime;
		}
	}

	public bool isMovingInFireBase()
	{
		if (inGarrison && moveTimer > 0f)
		{
			return true;
		}
		return false;
	}

	public string getPlayerId()
	{
		return unit.playerId;
	}

	/// <summary>
	/// With a door, the exit comes from Firebase.getOutPosition. Otherwise the unit is pushed
	/// outRange further along the horizontal line from the firebase centre through the garrison
	/// point. For example, a point 2 units east with outRange 3 exits 3 units further east, and the
	/// result is then snapped to the ground.
	/// </summary>
	private UnityEngine.Vector3 getOuterPosition(UnityEngine.Transform firebase, UnityEngine.Vector3 position, int num)
	{
		if (firebase.GetComponent<Firebase>().useDoor)
		{
			return tm.getGroundHitPoint(firebase.GetComponent<Firebase>().getOutPosition(num));
		}
		UnityEngine.Vector3 vector = position - currentFirebase.position;
		vector.y = 0f;
		vector = vector.normalized;
		float outRange = firebase.GetComponent<Firebase>().outRange;
		return tm.getGroundHitPoint(position + outRange * vector);
	}

	private UnityEngine.Vector3 getAPCOuterPosition(UnityEngine.Transform apc, UnityEngine.Vector3 position)
	{
		UnityEngine.Vector3 vector = position - currentFirebase.position;
		vector.y = 0f;
		vector = vector.normalized;
		float outRange = apc.GetComponent<APC>().outRange;
		return tm.getGroundHitPoint(position + outRange * vector);
	}

	/// <summary>
	/// Vertical velocity is ignored, so slopes do not add to the speed used to pick the stance.
	/// </summary>
	private float getInfantrySpeed()
	{
		tempVelocity = agent.velocity;
		tempVelocity.y = 0f;
		return tempVelocity.magnitude;
	}

	public void loadInfo(string playerId, string teamId)
	{
		commander.loadInfo(playerId, teamId);
	}
	
	public UnitStatusControl getUnit()
	{
		return unitStatus;
	}
	#endregion
}
