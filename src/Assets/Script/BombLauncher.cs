/*
 * A launcher on a flying unit that decides each physics step, by its `type` mode, whether to drop
 * bombs or fire rockets toward a target. setTarget stores the target point. For mode 1 it also
 * works out three drop ranges and three scattered drop points along the flight direction, which
 * FixedUpdate uses as the horizontal distance from `head` to the target shrinks. Modes 2 and 3
 * fire one salvo of homing rockets at air or ground units found near the target. Mode 5 fires one
 * shot per launch point on a timer, and mode 6 fires at the transform given to setAttackTarget.
 * fire spawns bomb prefabs aimed at a point, while fireMissile spawns rockets that home on a
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombLauncher : MonoBehaviour {

	/// <summary>
	/// Vector3.zero also means "no target yet": mode 4 launches only once this is non-zero.
	/// </summary>
	public Vector3 targetPos = Vector3.zero;
	public GameObject bullet;

    public AudioClip fireSound;

    /// <summary>
    /// Bombs left to release. Mode 1 counts it down from 3 to 0, one drop point per step, and
    /// loadBomb caps it at 3. Mode 5 uses it as the number of shots, compared with missileFiredNum.
    /// </summary>
    public int bombNum;
    public float dropRange;
    public float dropDistance;
    public float missileLaunchRange;
    public float missileSearchRange;
    public float missileLaunchTime;

    public int missileNum = 1;
    public float missileTime = 0.04f;
    public int missileTargetNum;
    public int type = 1;// 1:bomb  2:aa 3:an
    /// <summary>
    /// Half-width of the square scatter added to each aim point, drawn separately on X and Z.
    /// </summary>
    public int dice;

    public Transform head;
    public bool inFlight = false;

    public GameObject[] missilePoints;

	private int damage;
    /// <summary>
    /// Derived in setTarget from dropRange and dropDistance. For example, dropRange 50 and
    /// dropDistance 10 give 60, 50 and 40, so the first bomb releases earliest.
    /// </summary>
    private float dropRange1;
    private float dropRange2;
    private float dropRange3;
    private BombControl bulletControl;
    private Rocket rocket;
    private float distance;

    private Vector3 temp;
    private UnitStatusControl unitStatus;
    private Vector3 dropPoint1;
    private Vector3 dropPoint2;
    private Vector3 dropPoint3;
    private Vector3 direction;

    private bool missileFired;
    private string playerId;
    private List<GameObject> missileTargetList = new List<GameObject>();
    private int connectType;

    /// <summary>
    /// Index into missilePoints for the next mode 5 shot, and a count of shots already fired.
    /// </summary>
    private int missileFiredNum;
    private float missileLaunchTimer;

	private Transform attackTarget;
	private UnitStatusControl attackTargetStatus;
	/// <summary>
	/// Countdown between mode 6 shots. It starts at 0, so the first shot can go as soon as the
	/// target is in range.
	/// </summary>
	private float missileTimer;

    private AudioSource audioSource;
	private ToolManager tm;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		if (audioSource)
		{
			GameTool.changeAudio(audioSource, "Cannon");
		}
		tm = GameTool.getToolManager ();
	}

    /// <summary>
    /// Damage is read from the prefab: modes 1, 4 and 5 read it from BombControl and all other
    /// modes from Rocket. The prefab must carry the matching component.
    /// </summary>
    void Start () 
	{
        if (type == 1 || type == 4 || type == 5)
        {
			damage = bullet.GetComponent<BombControl>().damage;
        }
		else
		{
			damage = bullet.GetComponent<Rocket>().damage;
        }                   
        unitStatus = GetComponent<UnitStatusControl> ();
    }

    void FixedUpdate()
	{
        // connectType 2 skips all launching.
        if (connectType == 2)
        {
            return;
        }
        if (type == 1)
        {
            if (inFlight && bombNum > 0)
			{
				if (head != null)
				{
					// If head is null, distance keeps its previous value.
					distance = tm.getDistanceHr(head.position, targetPos);
				}

                // The three checks run one after another in the same step, so several bombs can
                // drop at once. With bombNum 3, distance 35 and ranges 60/50/40, all three fire. A
                // launcher loaded with fewer than 3 bombs starts at the matching later drop point.
                if (bombNum == 3 && distance < dropRange1)
                {
                    fire(1);
                    bombNum--;
                }
                if (bombNum == 2 && distance < dropRange2)
                {
                    fire(2);
                    bombNum--;
                }
                if (bombNum == 1 && distance < dropRange3)
                {
                    fire(3);
                    bombNum--;

                }
            }

        }
        else if (type == 2)  //导弹
        {
            if (inFlight && !missileFired && head != null)
            {
                distance = tm.getDistanceHr(head.position, targetPos);
                if (distance <= missileLaunchRange && !missileFired )
                {
                    playerId = GetComponent<UnitStatusControl>().playerId;
                    missileTargetList = tm.detectEnemyAirUnit(targetPos, missileSearchRange, playerId);
                    // Counts down from missileTargetNum-1 and skips indices past the detected
                    // list, so one rocket goes per found unit, up to missileTargetNum. With
                    // missileTargetNum 4 and 2 units found, indices 1 and 0 fire.
                    for (int i = missileTargetNum -1; i >= 0; i--)
                    {
                        if(missileTargetList.Count > i)
                        {
                            Vector3 point = transform.position + transform.up * 2 + transform.forward * 3;
                            fireMissile(point, missileTargetList[i].transform);
                        }
                    }
                    // Set even when no unit was found, so detection runs only once per launcher.
                    missileFired = true;
                }
            }
        }
        else if (type == 3)  //AN
        {
            if (inFlight && !missileFired && head != null)
            {
                distance = tm.getDistanceHr(head.position, targetPos);
                if (distance <= missileLaunchRange && !missileFired)
                {
                    playerId = GetComponent<UnitStatusControl>().playerId;
                    missileTargetList = tm.detectEnemyGroundUnit(targetPos, missileSearchRange, playerId);
                    for (int i = missileTargetNum - 1; i >= 0; i--)
                    {
                        if (missileTargetList.Count > i)
                        {
                            Vector3 point = transform.position + transform.up * 2 + transform.forward * 3;
                            fireMissile(point, missileTargetList[i].transform);
                        }
                    }
                    missileFired = true;
                }
            }
        }
        else if (type == 4)
        {
            // Mode 4 does not check inFlight. It releases one bomb per step toward dropPoint1
            // until bombNum reaches zero.
            if (targetPos != Vector3.zero && bombNum > 0)
            {
                fire(1);
                bombNum--;
            }

        }
        else if (type == 5)
        {
            if (inFlight && missileFiredNum < bombNum)
            {
                // The timer starts at 0, so the first shot goes as soon as the target is in range.
                // missilePoints needs at least bombNum entries.
                if (missileLaunchTimer > 0)
                {
                    missileLaunchTimer -= Time.fixedDeltaTime;
                }
                else if (head != null) 
                {
                    distance = tm.getDistanceHr(head.position, targetPos);
                    if (distance <= missileLaunchRange)
                    {
                        fire(missilePoints[missileFiredNum].transform.position, missileFiredNum);
                        missileFired = true;
                        missileFiredNum++;
                        missileLaunchTimer = missileLaunchTime;
                    }
                }
            }
        }
		else if (type == 6)
		{
			if (inFlight && missileNum > 0)
			{
				// missileNum counts down and picks missilePoints[missileNum - 1], so launch points
				// are used from last to first. A slot is still consumed, and the timer restarted,
				// when the target is already dead.
				if (missileTimer > 0) {
					missileTimer -= Time.fixedDeltaTime;
				} else if (head != null) {
					if (attackTarget != null){
						distance = tm.getDistanceHr(head.position, attackTarget.position);
						if (distance <= missileLaunchRange && !missileFired){
							playerId = GetComponent<UnitStatusControl>().playerId;
							if (attackTarget && attackTargetStatus && !attackTargetStatus.isDead){
								fireMissile (missilePoints[missileNum - 1].transform.position, attackTarget.transform);
							}
							missileTimer = missileTime;
							missileNum--;
						}
					}
				}
			}
		}
    }

    /// <summary>
    /// Spawns the prefab at launchPoint. If it has a BombControl, it aims the bomb at targetPos
    /// plus a fresh random scatter.
    /// </summary>
    public void fire(Vector3 launchPoint, int num)
    {
        temp = targetPos;
        GameObject child = Instantiate(bullet, launchPoint, transform.rotation);
        bulletControl = child.GetComponent<BombControl>();
        if (bulletControl != null)
        {
            temp = targetPos + new Vector3(Random.Range(-dice, dice), 0, Random.Range(-dice, dice));
            child.transform.LookAt(temp);
            bulletControl.launch(temp);
        }
    }

    /// <summary>
    /// Spawns at a point 2 units up and 3 units forward in local axes, then sends the bomb to the
    /// drop point chosen by num. Any other num falls back to dropPoint1.
    /// </summary>
    void fire(int num)
    {
        Vector3 point = transform.position + transform.up * 2 + transform.forward * 3;
        GameObject child = Instantiate(bullet, point, transform.rotation);
        temp = dropPoint1;
        bulletControl = child.GetComponent<BombControl>();
        if (bulletControl != null)
        {
            if (num == 1)
            {
                temp = dropPoint1;
            }
            else if (num == 2)
            {
                temp = dropPoint2;
            }
            else if (num == 3)
            {
                temp = dropPoint3;
            }
            child.transform.LookAt(temp);
            bulletControl.launch(temp);

        }
    }

    /// <summary>
    /// The spawned object is turned toward the target whether or not it has a Rocket. Modes 2 and 6
    /// pass 1 to FireHomingRocket and mode 3 passes 2. The fire sound plays only when both the clip
    /// and the AudioSource exist.
    /// </summary>
    public void fireMissile(Vector3 launchPoint ,Transform missileTarget)
    {
		
		GameObject child = Instantiate(bullet, launchPoint, transform.rotation);
		child.transform.LookAt (missileTarget.position);
        rocket = child.GetComponent<Rocket>();
        if (rocket != null)
        {
			if (type == 2 || type == 6) {
				rocket.FireHomingRocket (missileTarget, 1, null);
			}else if (type == 3) {
				rocket.FireHomingRocket (missileTarget, 2, null);
			}
        }

        if (fireSound && audioSource)
        {
            audioSource.clip = fireSound;
            audioSource.Play();
        }
    }

    public int getDamage()
	{
        return damage;
    }

	/// <summary>
	/// Adds one bomb up to a cap of 3 and reports whether the launcher is now full. From 1 it
	/// becomes 2 and returns false. From 2 or 3 it ends at 3 and returns true.
	/// </summary>
	public bool loadBomb ()
    {
			if (bombNum < 3)
			{
				bombNum++;
			}

			if (bombNum == 3)
			{
				return true;
			}
			return false;
	}

	/// <summary>
	/// Must be called before FixedUpdate can launch in modes 1 to 5; mode 6 uses setAttackTarget
	/// instead. In mode 1, dropPoint1 lies dropDistance before the target along the BomberDriver
	/// direction and dropPoint3 lies dropDistance past it. Paired with the falling ranges, this
	/// walks the bombs along the flight path.
	/// </summary>
	public void setTarget (Vector3 point){
		if (type == 1) {
			targetPos = point;

			direction = GetComponent<BomberDriver> ().direction;


			dropRange2 = dropRange;
			dropRange1 = dropRange2 + dropDistance;
			dropRange3 = dropRange2 - dropDistance;

			dropPoint2 = point + new Vector3 (Random.Range (-dice, dice), 0, Random.Range (-dice, dice));
			dropPoint1 = point + new Vector3 (Random.Range (-dice, dice), 0, Random.Range (-dice, dice)) - direction * dropDistance;
			dropPoint3 = point + new Vector3 (Random.Range (-dice, dice), 0, Random.Range (-dice, dice)) + direction * dropDistance; 
		} else if (type == 2) {
			targetPos = point;
			direction = GetComponent<BomberDriver> ().direction;
		} else if (type == 3) {
			targetPos = point;
			direction = GetComponent<BomberDriver> ().direction;
		} else if (type == 4) {
			targetPos = point;
			dropPoint1 = point + new Vector3 (Random.Range (-dice, dice), 0, Random.Range (-dice, dice));
		}else if(type ==5){
			targetPos = point;
		}
        
    }

    private void OnTriggerEnter(Collider other)
	{
        if (other.transform.root.CompareTag("NFUnit") && other.transform.root != transform.root)
        {
            unitStatus.totalDestroy();
        }
    }

	/// <summary>
	/// The target's root UnitStatusControl is cached so mode 6 can skip dead targets. target must
	/// not be null.
	/// </summary>
	public void setAttackTarget (Transform target)
	{
		attackTarget = target;
		attackTargetStatus = target.root.GetComponent<UnitStatusControl> ();
	}

}
