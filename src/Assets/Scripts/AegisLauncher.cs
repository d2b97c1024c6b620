/*
 * Runs an anti-rocket turret on a burst-then-cooldown cycle driven from FixedUpdate. Start builds
 * a pool of bulletNum hidden AegisShell objects. On each active step the launcher keeps or finds
 * the nearest markable Rocket within searchRange of the unit. It then splits the aim into turret
 * yaw and cannon pitch, marks the rocket and sends one pooled shell at it. A burst ends when the
 * ammo runs out or fireTime passes after its first shot. coolDownTimer then counts down and
 * refills the ammo to currentMaxBulletNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class AegisLauncher : MonoBehaviour {

    public GameObject bullet;
	public float spread;
    public AudioClip[] fireSound;
    public Transform cannon;
    public Transform firePoint;

    private Rocket currentTargetRocket;
    public int bulletNum = 1;
    public int fireFrame = 1;
    public float fireTime = 3.5f;
    public float coolDownTime = 10f;

    private int tempFireFrame;
    private int currentFireNum;
    private float coolDownTimer;
    private float fireTimer;
    private bool fired;

    private string teamId = string.Empty;
    public float searchRange = 150f;
    public bool isActived;
    public Transform turret;
    public Transform direction;
    private UnitStatusControl unit;
    private Transform unitTransform;

    private float time;
    private AudioSource audio;
    private Vector3 fireStartPosition;
	private Vector3 fireTargetPosition;
	private float fireDistance;

	private AegisShell aegisShell;
	private int currentMaxBulletNum = 1;
	private List<AegisShell> shellList = new List<AegisShell>();
	private Vector3 targetPosition;

	private Quaternion tempRotation;
	private Vector3 tempAngle1;
	private Vector3 tempAngle2;

	private ToolManager tm;

	void Awake()
	{
		tm = GameTool.getToolManager();
	}

    // Use this for initialization
    void Start () 
	{
        unit = transform.root.GetComponent<UnitStatusControl>();
        unitTransform = unit.transform;
        audio = cannon.GetComponent<AudioSource>();
        if (audio)
        {
            GameTool.changeAudio(audio, "Aegis");
        }
        currentFireNum = currentMaxBulletNum;
        tempFireFrame = 0;
		reloadRocket ();
		setMaxBulletNum (bulletNum);
    }

    // Update is called once per frame
    void FixedUpdate () 
	{
        if (unit == null || unit.isDead)
        {
            enabled = false;
            return;
        }

        if (teamId == string.Empty)
        {
            teamId = unit.getTeamId();
        }
        else if (isActived)
		{
            if (coolDownTimer > 0)   //디코드가 0보다 크면 쿨다운중
            {
                coolDownTimer -= Time.fixedDeltaTime;

                if (coolDownTimer <= 0)
                {
                    currentFireNum = currentMaxBulletNum;
                    tempFireFrame = 0;
                    fired = false;
                }
            }
            else   //쿨다운이 당장 필요없고 디코드가 0 이하일때 
            {
                // fireTimer starts on the first shot of a burst. When it runs out, the burst is
                // cut short and cooldown starts even if ammo remains.
                if(fireTimer > 0)
                {
                    fireTimer -= Time.fixedDeltaTime;
                    if (fireTimer <= 0)
                    {
                        coolDownTimer = coolDownTime;
                        return;
                    }
                }
				// tempFireFrame spaces firing attempts. With fireFrame = 1, one step attempts, the
				// next only counts down to 0, and the step after attempts again, so there is one
				// attempt every two steps.
				if (tempFireFrame > 0)
				{
					tempFireFrame --;
				}
				else
				{
					// The current target is kept across steps and is only replaced once it becomes
					// null, for example after the Rocket object is destroyed.
					if (currentTargetRocket == null) {
						currentTargetRocket = searchRocket ();
					}

					if(currentTargetRocket != null && currentTargetRocket.canBeAttacked(teamId))
					{
						// Pointing the helper transform at the target gives one rotation. Its
						// local Euler angles are split below into yaw for the turret and pitch for
						// the cannon.
						direction.forward = currentTargetRocket.transform.position - transform.position;
				
						//calculate turret and barrels rotation
						tempRotation = direction.localRotation;
						tempAngle1 = tempRotation.eulerAngles;
						tempAngle2 = tempAngle1;

						//turret yaw only
						tempAngle1.x = 0;
						tempAngle1.z = 0;
						turret.localRotation = Quaternion.Euler (tempAngle1);

						//change barrels local pitch
						tempAngle2.y = 0;
						tempAngle2.z = 0;
						cannon.localRotation = Quaternion.Euler (tempAngle2);

						//lookAt target and fire
						if (currentFireNum>0) {
							// currentFireNum is decremented before firing, so it also serves as
							// the shell index: with bulletNum = 3 the shells go out as indexes 2,
							// 1, 0.
							currentTargetRocket.markRocket ();
							currentFireNum--;
							fire (currentTargetRocket, currentFireNum);
							if (!fired) {
								fireTimer = fireTime;
							}
							fired = true;
						}

						// An empty magazine starts cooldown right away. The end of cooldown
						// refills currentFireNum and clears fired, so the next burst restarts
						// fireTimer.
						if (currentFireNum <= 0) {
							coolDownTimer = coolDownTime;
						}
					}
					tempFireFrame = fireFrame;
				}
			}
		}
	}

    private void reloadRocket()
    {
		for (int i = 0; i < bulletNum; i++) {
			GameObject rocket = Instantiate (bullet, fireStartPosition, transform.rotation) as GameObject;
			aegisShell = rocket.GetComponent<AegisShell> ();
			shellList.Add (aegisShell);
			aegisShell.hide ();
		}
    }

    private void fire( Rocket target,int num)
    {
		targetPosition = target.transform.position;

		fireStartPosition = firePoint.position;
		fireDistance = Vector3.Distance(fireStartPosition, targetPosition);

		// Spread is random on x and z only, so the aim point lies in a square of side 2 × spread
		// around the rocket, at the rocket's height.
		fireTargetPosition = targetPosition + new Vector3 (Random.Range (-spread, spread), 0, Random.Range (-spread, spread));

		aegisShell = shellList [num];
		aegisShell.enabled = true;
		aegisShell.transform.position = fireStartPosition;
		aegisShell.transform.LookAt (fireTargetPosition);
		// Flight time uses the distance to the rocket before spread is added: 100 units at speed
		// 200 gives 0.5 s.
		time = fireDistance / aegisShell.speed;

		aegisShell.setTargetRocket (target);
		aegisShell.fire(fireStartPosition, fireTargetPosition, time);

        audio.clip = fireSound[Random.Range(0, fireSound.Length - 1)];
        audio.Play();
    }

    public Rocket searchRocket()
    {
		Transform m;
		Rocket r;
        Rocket rocket = null;
        // Only rockets closer than this starting value can be chosen. Each closer match lowers it,
        // so the loop ends holding the nearest.
        float dis = 1000000;
        Collider[] colliders = Physics.OverlapSphere(unitTransform.position, searchRange, 1024);
        if (colliders != null)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                m = colliders[i].transform;
                if (m && m.CompareTag("Rocket")) //1024 = NF
                {
					m = colliders [i].transform;
                    r = m.GetComponent<Rocket>();
                    if (r && r.canBeMarked(teamId) && tm.getDistanceHr (r.transform.position, unitTransform.position) < dis)
					{
						rocket = r;
						dis = tm.getDistanceHr (r.transform.position, unitTransform.position);
                    }
                }
            }
        }
        return rocket;
    }

	public void setMaxBulletNum(int input)
	{
		// Clamps the requested burst size to the pool size: with bulletNum = 3, an input of 5
		// gives 3 and an input of 2 gives 2.
		if (input <= bulletNum) {
			currentMaxBulletNum = input;
		} else {
			currentMaxBulletNum = bulletNum;
		}
	}
}
