/*
 * Drives a turret's cannon: it works out a spread-offset aim point, spawns or reuses BulletControl
 * projectiles and gives each one its start, end and flight time, then plays a two-phase recoil in
 * FixedUpdate along with muzzle flash, sound and recoil impulses. Awake caches the recoil
 * positions and reads range and spread from a parent RocketTurret or RocketTurretHeli. setBullet
 * has to be called before fire or fireSatteliteHowtizer, because both instantiate the stored
 * prefab. setAttackTarget supplies the target that gets copied into each bullet.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour
{
	public float spread = 0f; // 2d offset of cannons shots
	public Transform cannon; // the cannon object
	public int bulletNum = 1; // For blue howitzer
	public int fireAnimationFrame = 2;
	public int fireAnimationFrame2 = 50;
	public float fireAnimationRange = 0.07f;
	public Vector3 fireCannonPos = Vector3.zero;
	public float gunForce = 10000f;
	public float gunForce2 = 10000f;
	public Rigidbody launcherRigid;
	public Rigidbody launcherRigid2;
	public ParticleSystem gunfire;
	public AudioClip[] fireSound;

	private GameObject bullet;
	private float damage;
	private float range;
	private Transform attackTarget;
	private int temp;
	private float time;
	private GameObject b;
	private bool inFireAnimation;
	private int fireAnimationFrameCount;
	private bool fireAnimationBack;
	private Vector3 cannonFireStartPosition;
	private Vector3 cannonFireEndPosition;
	private float fireDistance;
	private float fireSpreadFactor;
	private Vector3 fireStartPosition;
	private Vector3 fireTargetPosition;
	private BulletControl bulletControl;
	private AudioSource audio;
	private float factor;
	private int connectType;
	private ToolManager tm;

	void Awake()
	{
		tm = GameTool.getToolManager();

		audio = GetComponent<AudioSource>();
		if (audio)
		{
			GameTool.changeAudio(audio, "AutoCannon");
		}
		if (fireCannonPos == Vector3.zero)
		{
			cannonFireStartPosition = cannon.localPosition;
			// With no fireCannonPos set, the recoil end is the rest position pulled back along
			// forward by fireAnimationRange, with y flattened to 0.
			cannonFireEndPosition = cannonFireStartPosition - cannon.forward * fireAnimationRange;
			cannonFireEndPosition.y = 0;
		}
		else
		{
			cannonFireStartPosition = cannon.localPosition;
			cannonFireEndPosition = fireCannonPos;
		}
		// Range and spread come from the first matching parent turret; with neither present, range
		// keeps its default and spread keeps its inspector value.
		if (GetComponentInParent<RocketTurret>())
		{
			range = GetComponentInParent<RocketTurret>().range;
			spread = GetComponentInParent<RocketTurret>().BalisticVolleySpread;
		}
		else if (GetComponentInParent<RocketTurretHeli>())
		{
			range = GetComponentInParent<RocketTurretHeli>().range;
			spread = GetComponentInParent<RocketTurretHeli>().BalisticVolleySpread;
		}
	}

	void Start()
	{

	}

	void FixedUpdate()
	{
		// Recoil is counted in fixed steps: a kick back over fireAnimationFrame steps, then a
		// return over fireAnimationFrame2 steps. With the defaults 2 and 50, the kick lerps at
		// factors 0 and 0.5 and then snaps to the end, and the return takes 50 steps.
		if (inFireAnimation)
		{
			if (!fireAnimationBack)
			{
				if (fireAnimationFrameCount < fireAnimationFrame)
				{
					// Assigning the int count to the float factor first makes the next division
					// floating-point rather than integer.
					factor = fireAnimationFrameCount;
					factor /= fireAnimationFrame;
					cannon.localPosition = Vector3.Lerp(cannonFireStartPosition, cannonFireEndPosition, factor);
					++fireAnimationFrameCount;
				}
				else
				{
					cannon.localPosition = cannonFireEndPosition;
					fireAnimationFrameCount = 0;
					fireAnimationBack = true;
				}
			}
			else
			{
				if (fireAnimationFrameCount < fireAnimationFrame2)
				{
					factor = fireAnimationFrameCount;
					factor /= fireAnimationFrame2;
					cannon.localPosition = Vector3.Lerp(cannonFireEndPosition, cannonFireStartPosition, factor);
					++fireAnimationFrameCount;
				}
				else
				{
					cannon.localPosition = cannonFireStartPosition;
					fireAnimationFrameCount = 0;
					fireAnimationBack = false;
					inFireAnimation = false;
				}
			}
		}
	}

	// offset to shoot from a different spot (editor)
	public void fireHowtizer(Vector3 position, int attackType, Vector3 offset)
	{
		fire(position + offset, attackType);
	}
	public void fireHowtizer(BulletControl bulletInput, Vector3 position, int attackType, Vector3 offset)
	{
		fireBullet(bulletInput, position + offset, attackType);
	}



	public void fireSatteliteHowtizer(Vector3 position)
	{
		// The shell drops straight down from a height of 25 above the target, so the spread is
		// spread * 25 / range. For example, spread 10 and range 250 give an offset of up to 1 on x
		// and z.
		fireDistance = 25.0f;
		fireSpreadFactor = spread * fireDistance / range;
		fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0, Random.Range(0f, fireSpreadFactor));
		fireStartPosition = fireTargetPosition;
		fireStartPosition.y = fireDistance;
		for (int i = 0; i < bulletNum; i++)
		{
			b = Instantiate(bullet, fireStartPosition, transform.rotation);
			b.transform.LookAt(fireTargetPosition);
			bulletControl = b.GetComponent<BulletControl>();
			time = fireDistance / bulletControl.speed;
			bulletControl.unit = transform.root.GetComponent<UnitStatusControl>();
			bulletControl.turret = transform;
			// Passing the index staggers the volley, because BulletControl adds 0.1 s per index to
			// its timer.
			bulletControl.fire(fireStartPosition, fireTargetPosition, time, i);
		}
		// This path runs only the recoil animation; it plays no muzzle effect and applies no gun
		// force.
		inFireAnimation = true;
		fireAnimationFrameCount = 0;
		fireAnimationBack = false;
	}



	public void fire(Vector3 position, int attackType)
	{
		fireStartPosition = cannon.position;
		fireDistance = Vector3.Distance(fireStartPosition, position);
		fireSpreadFactor = spread * fireDistance / range;
		// Offsets are drawn between 0 and fireSpreadFactor on x and z, and the factor grows in
		// proportion to distance over range.
		fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0, Random.Range(0f, fireSpreadFactor));

		for (int i = 0; i < bulletNum; i++)
		{
			b = Instantiate(bullet, fireStartPosition, transform.rotation);
			b.transform.LookAt(fireTargetPosition);
			bulletControl = b.GetComponent<BulletControl>();
			// Flight time is distance over speed: 100 units at speed 200 gives 0.5 s.
			time = fireDistance / bulletControl.speed;
			bulletControl.unit = transform.root.GetComponent<UnitStatusControl>();
			bulletControl.turret = transform;
			// The root is stored because BulletControl compares collider roots against
			// attackTarget to register a hit.
			if (attackTarget)
			{
				bulletControl.attackTarget = attackTarget.root;
			}
			bulletControl.fire(fireStartPosition, fireTargetPosition, time, i);
		}
		StartCoroutine(PlayEffectFast());
		inFireAnimation = true;
		fireAnimationFrameCount = 0;
		fireAnimationBack = false;
		// Snapping to the rest position restarts the recoil cleanly when a new shot lands
		// mid-animation.
		cannon.localPosition = cannonFireStartPosition;
		applyGunForce();
	}

	public void fireBullet(BulletControl bulletInput, Vector3 position, int attackType)
	{
		fireStartPosition = cannon.position;
		fireDistance = Vector3.Distance(fireStartPosition, position);
		fireSpreadFactor = spread * fireDistance / range;
		fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0, Random.Range(0f, fireSpreadFactor));

		// The reused bullet is detached so it can move in world space; BulletControl.returnToUnit
		// parents it back to the turret after it explodes.
		bulletInput.transform.parent = null;
		bulletInput.transform.LookAt(fireTargetPosition);
		bulletControl = bulletInput;

		time = fireDistance / bulletControl.speed;
		if (attackTarget)
		{
			bulletControl.attackTarget = attackTarget.root;
		}
		// The three-argument overload uses sequence 0, so this bullet gets no stagger delay.
		bulletControl.fire(fireStartPosition, fireTargetPosition, time);

		StartCoroutine(PlayEffectFast());
		inFireAnimation = true;
		fireAnimationFrameCount = 0;
		fireAnimationBack = false;
		cannon.localPosition = cannonFireStartPosition;
		applyGunForce();
	}

	IEnumerator PlayEffectFast()
	{
		yield return new WaitForSeconds(0.05f);
		if (gunfire != null)
		{
			gunfire.Play();
		}
		// temp is the last clip index; the int Random.Range excludes its upper bound, so temp + 1
		// lets every clip be picked, and an empty array skips the sound.
		temp = fireSound.Length - 1;
		if (temp > -1)
		{
			audio.clip = fireSound[Random.Range(0, temp + 1)];
			audio.Play();
		}
	}

	public float getDamage()
	{
		return damage;
	}

	public void setAttackTarget(Transform target)
	{
		attackTarget = target;
	}

	public void setBullet(GameObject bulletInput)
	{
		bullet = bulletInput;
		// Damage is cached from the prefab's BulletControl so getDamage can report it without a
		// bullet in flight.
		damage = bullet.GetComponent<BulletControl>().getDamage();
	}

	private void applyGunForce()
	{
		if (launcherRigid)
		{
			// The first body is pushed backward on every shot; the second is pushed forward only
			// while its speed is below 2, which stops impulses from piling up.
			launcherRigid.AddForce(-transform.forward * gunForce, ForceMode.Impulse);
		}
		if (launcherRigid2)
		{
			if (launcherRigid2.velocity.magnitude < 2)
			{
				launcherRigid2.AddForce(transform.forward * gunForce2, ForceMode.Impulse);
			}
		}
	}
}
