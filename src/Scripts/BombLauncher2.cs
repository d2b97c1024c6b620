using UnityEngine;

public class BombLauncher2 : MonoBehaviour
{
	public GameObject bullet;
	public Transform target; // current target
	public Vector3 targetPos = Vector3.zero;
	public float searchArea = 150; // the area to look for an enemy
	public float searchDistance = 350; // launcher distance
	private GameObject rocket;
	private int attackType;
	private float distance;
	private Transform temp;
	private string playerId;
	private bool fired;
	private UnitStatusControl unitStatus;
	private ToolManager tm;

	// Simulating a rocket launcher
	// This script acts as a bomb that can be launched towards an enemy
	// using actual weapons. 

	void Awake()
	{
		tm = GameTool.getToolManager();
	}

	void Start ()
	{
		playerId = transform.GetComponent<UnitStatusControl>().playerId;
		unitStatus = GetComponent<UnitStatusControl>();
	}

	void FixedUpdate ()
	{
		// A targetPos of exactly Vector3.zero means "no point set", so the world origin can never
		// be aimed at. Once fired is set, this launcher never launches again.
		if (!fired && targetPos != Vector3.zero)
		{
			// track distance from point
			distance = Vector3.Distance(transform.position, targetPos);

			//if target is undefined
			if (target == null)
			{
				// range of target from launcher
				if (distance <= searchDistance)
				{
					// search for nearest air enemy, if none, search for nearest ground enemy
					// airEnemy has higher searchArea
					temp = tm.detectNearestAirEnemyBeaconForCommander(transform.position, 1.5f * searchArea, playerId);
					if (temp == null)
					{
						temp = tm.detectNearestGroundEnemyBeaconForCommander(targetPos, searchArea, tm.getTeamId(playerId));
						if (temp != null) attackType = 1;
					}
					else
					{
						// attackType 2 marks an air target and 1 a ground target. It is passed to
						// FireHomingRocket.
						attackType = 2;
					}

					if (temp != null)
					{
						// Set before launching, so the launch happens at most once even if target
						// is later cleared.
						fired = true;

						target = temp;
						// load must come first, because fire aims and launches the rocket that
						// load creates.
						load();
						fire();
					}
				}
			}
		}
	}

		public void load()
		{
			rocket = Instantiate(bullet, transform.position, transform.rotation);
			rocket.GetComponent<Rocket>().playerId = playerId;
		}

		public void fire()
		{
			rocket.transform.LookAt(target);
			rocket.GetComponent<Rocket>().FireHomingRocket(target, attackType, null);
		}

	public void setTarget(Vector3 point)
	{
		targetPos = point;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.CompareTag("NFUnit"))
		{
			// Contact with this unit's own colliders is ignored; touching another NFUnit destroys
			// this unit.
			if (other.transform.root != transform.root)
			{
				unitStatus.totalDestroy();
			}
		}
	}

}
