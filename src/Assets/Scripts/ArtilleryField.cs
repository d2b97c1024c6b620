/*
 * Drives a battery of cannons, each tied by index to one of the owning player's towers, through
 * four states. In state 0 it idles. In state 1 it rises, rotating from rest to the "direction"
 * child's rotation over prepareTime. In state 2 it fires, and in state 3 it lowers back. A cannon
 * rises when its tower is captured and lowers when the tower is lost. While firing, it
 * periodically looks near its tower for the nearest enemy ground beacon and launches that cannon's
 * preloaded rocket from above the target. All per-cannon arrays must be at least as long as
 * cannon.
 */
using UnityEngine;

public class ArtilleryField : MonoBehaviour {

	public Transform[] cannon;
	public Transform[] cannonBody;
	public ParticleSystem[] gunfire;
	public AudioSource[] audioSource;
	public AudioClip[] fireSound;
	public AudioClip riseSound;
	public float searchRange = 100;
	public float fireHeight = 100;
	public int[] status;
	public float[] prepareTimer;
	public float[] fireTimer;
	public float[] cannonTimer;
	/// <summary>
	/// Recoil positions for cannonBody: firing snaps it to cannonEndPos, then it slides back to
	/// cannonStartPos over cannonTime.
	/// </summary>
	public Vector3 cannonStartPos = new Vector3 (0, 0, 0);
	public Vector3 cannonEndPos = new Vector3 (-1, 0, 0);
	public float prepareTime = 3f;
	public float fireTime = 10f;
	public float cannonTime = 1f;

	public Transform rocketPrefab;
	public BombControl[] rockets;
	public Transform[] firePoint;

	private Quaternion startRotation;
	private Quaternion endRotation;

	private UnitStatusControl unit;
	private PlayerSet playerSet;
	private PlayerManager pm;

	private ToolManager tm;
	private bool towerCaptured;
	private Vector3 targetPos;
	private Transform targetUnit;
	private Tower currentTower;
	private string teamId;
	private float factor;
	private Transform direction;
	private Vector3 tempPos;

	void Awake () 
	{
		unit = GetComponent<UnitStatusControl> ();
		tm = GameTool.getToolManager ();
		playerSet = GameTool.getPlayerSet ();
		direction = transform.Find ("direction");

		// Every cannon shares the first cannon's rest rotation and the single raised rotation of
		// the "direction" child.
		startRotation = cannon [0].rotation;
		endRotation = direction.rotation;

		for (int i = 0; i < cannon.Length; i++) {
			audioSource [i] = cannon [i].GetComponent<AudioSource> ();
			if (audioSource [i]) {
				GameTool.changeAudio (audioSource [i], "AutoCannon");
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		ForceReloadRockets ();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if(unit == null || !unit.isActiveUnit()) 
		{
			return;
		}

		if (pm == null) {
			// Nothing runs until the unit has a team; after that, the PlayerManager is cached for
			// good.
			if (unit.teamId == string.Empty) {
				return;
			} else {
				pm = playerSet.getPlayerManager (unit.playerId);
				teamId = unit.teamId;
			}
		}
		
		for (int i = 0; i < cannon.Length; i++) 
		{
			currentTower = getTower (i);
			towerCaptured = checkTowerCaptured (i);

			if (cannonTimer [i] > 0) {
				cannonTimer [i] -= Time.fixedDeltaTime;
				// For example, cannonTime 1 with 0.25 left gives factor 0.75, so the body is three
				// quarters of the way back to its start position.
				factor = (cannonTime - cannonTimer [i]) / cannonTime;
				if (cannonTimer [i] > 0) {
					cannonBody [i].localPosition = Vector3.Lerp (cannonEndPos, cannonStartPos, factor);
				} else {
					cannonBody [i].localPosition = cannonStartPos;
				}
			}

			switch(status [i]){
				case 0:
					if (towerCaptured)
					{
						status [i] = 1;
						prepareTimer [i] = prepareTime;
						cannon [i].rotation = startRotation;

						audioSource [i].clip = riseSound;
						audioSource [i].Play ();
					}
					break;
				case 1:
					if(prepareTimer[i] > 0)
					{
						prepareTimer[i] -= Time.fixedDeltaTime;
						factor = (prepareTime - prepareTimer [i]) / prepareTime;
						cannon[i].rotation = Quaternion.Lerp (startRotation, endRotation, factor);
					}
					else
					{
						status[i] = 2;
						cannon [i].rotation = endRotation;
						// The first shot after rising waits a quarter of fireTime, 2.5 seconds for
						// the default of 10.
						fireTimer [i] = fireTime * 0.25f;
					}
					break;
				case 2:
					if(!towerCaptured)
					{
						status [i] = 3;
						prepareTimer [i] = prepareTime;

						audioSource [i].clip = riseSound;
						audioSource [i].Play ();
					}
					else if(fireTimer[i] > 0)
					{
						fireTimer[i] -= Time.fixedDeltaTime;
					}
					else
					{
						// Player buff 11 halves the firing interval, from 10 to 5 seconds by
						// default.
						if (pm.hasPlayerBuff (11)) {
							fireTimer [i] = fireTime * 0.5f;
						} else {
							fireTimer [i] = fireTime;
						}
						// The timer resets even when no target is found, so the search repeats
						// once per interval.
						searchAndFire(i);
					}
					break;
				case 3:
					if(prepareTimer[i] > 0)
					{
						prepareTimer[i] -= Time.fixedDeltaTime;
						factor = (prepareTime - prepareTimer [i]) / prepareTime;
						cannon[i].rotation = Quaternion.Lerp (endRotation, startRotation, factor);
					}
					else
					{
						status[i] = 0;
						cannon [i].rotation = startRotation;
					}
					break;
			}
		}
	}

	private UnitStatusControl searchTarget()
	{
		return tm.pickNearestSearchingUnit (currentTower.transform, searchRange, teamId, false);
	}

	private bool checkTowerCaptured(int num)
	{
		switch(num)
		{
			case 0:
				return pm.tower1Captured;
			case 1:
				return pm.tower2Captured;
			case 2:
				return pm.tower3Captured;
		}
		// Only indices 0 to 2 map to towers. Any further cannon never sees a capture and stays
		// idle.
		return false;
	}

	private Tower getTower(int num)
	{
		return pm.getTower (num);
	}

	/// <summary>
	/// Creates one rocket per cannon, parented to this object at the origin, and tells it which
	/// launcher owns it.
	/// </summary>
	private void ForceReloadRockets()
	{
		for (int i = 0; i < cannon.Length; i++) 
		{
			Transform rocket = Instantiate (rocketPrefab, Vector3.zero, Quaternion.identity);
			rockets [i] = rocket.GetComponent<BombControl> ();
			rockets [i].transform.parent = transform;
			rockets [i].parentLauncher = transform;
		}
	}

	private void searchAndFire( int num)
	{
		// The search is centred on the tower, not on the cannon.
		targetUnit = tm.detectNearestGroundEnemyBeaconForCommander (getTower (num).transform.position, searchRange, teamId);
		if (targetUnit)
		{
			targetPos = targetUnit.position;

			tempPos = targetPos;
			// The rocket is placed directly above the target at fireHeight and aimed at it, so it
			// does not travel from the cannon.
			tempPos.y = fireHeight;

			gunfire[num].Play ();

			audioSource[num].clip = fireSound[Random.Range(0, fireSound.Length-1)];
			audioSource[num].Play();

			cannonBody [num].localPosition = cannonEndPos;
			cannonTimer [num] = cannonTime;
			
			firePoint[num].position = tempPos;
			rockets[num].transform.position = tempPos;
			rockets [num].transform.LookAt (targetUnit);
			// The rocket is unparented so it moves independently of the battery once launched.
			rockets [num].transform.parent = null;
			rockets [num].launch (targetPos);
		}
	}
}
