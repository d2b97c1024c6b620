using UnityEngine;
using System.Collections;

public class BulletControl : MonoBehaviour
{
	public int damage;
	public int damageType;
	public float damageArea;
	public Transform hitArmorPrefab;
	public Transform hitStonePrefab;
	public Transform hitWaterPrefab;
	public Transform explosionPrefab;
	public Transform attackTarget;
	public UnitStatusControl unit;
	public Transform turret;
	public bool groundExplosion;
	public float speed = 200.0F;

	Transform effect;
	Vector3 startPos, endPos;
	bool fired;
	float fireTime;
	float fireTimer;
	bool exploded;
	Vector3 hidePos = Config.BULLET_HIDE_POSITION;
	float bulletTime = 0.1f;
	int sequence;

	BoxCollider box;
	ToolManager tm;

	public void Awake()
	{
		box = GetComponent<BoxCollider>();
		box.enabled = false;

		tm = GameTool.getToolManager();
	}
	public void FixedUpdate()
	{
		if (exploded) return;
		if (fired)
		{
			if (fireTimer > 0)
			{
				// The factor starts negative, e.g. (0.5 - 0.7) / 0.5 = -0.4. Lerp clamps it to 0,
				// so a delayed bullet stays at startPos until its turn.
				transform.position = Vector3.Lerp(startPos, endPos, (fireTime - fireTimer) / fireTime);
				fireTimer -= Time.fixedDeltaTime;
			}
			else
			{
				// The timer ran out with no trigger hit, so this is treated as a miss and deals
				// area damage at endPos.
				exploded = true;
				box.enabled = false;
				explode(false);
			}
		}
	}

	public int getDamage()
	{
		return damage;
	}

	public void fire(Vector3 start, Vector3 end, float timeInput)
	{
		fire(start, end, timeInput, 0);
	}
	public void fire(Vector3 start, Vector3 end, float timeInput, int num)
	{
		startPos = start;
		endPos = end;
		sequence = num;
		fired = true;
		fireTime = timeInput;
		// Each bullet in a volley waits bulletTime per index. With fireTime 0.5 and sequence 2,
		// fireTimer starts at 0.7.
		fireTimer = fireTime + bulletTime * sequence;
		transform.forward = end - start;
		box.enabled = true;
	}

	void explode(bool isHit)
	{
		exploded = true;

		// hit
		if (isHit)
		{
			// get hit point
			Vector3 hitPoint;
			// when bullet hit the ground
			if (Vector3.Distance(startPos, endPos) > Vector3.Distance(startPos, transform.position))
			{
				hitPoint = transform.position;
			}
			else
			{
				hitPoint = endPos;
			}
			RaycastHit hit = getDamageHit(attackTarget, startPos, hitPoint);

			UnitStatusControl take = attackTarget.GetComponent<UnitStatusControl>();
			// when the bullet hits what player wants to attack 
			// and the attack target is not infantry (infantry can be hit twice or no damage at all
			if (!groundExplosion && hit.point != Vector3.zero && hit.collider.transform.root == attackTarget && take && !take.isInfantry)
			{
				// armor damage
				if (attackTarget.GetComponent<UnitStatusControl>().isBuilding == false)
				{
					// heavy armor projectile
					if (hitArmorPrefab)
					{
						StartCoroutine(PlayHitArmorEffect(hit.point));
					}

					take.takeDamage(damageType, damage, unit);

					transform.position = hidePos;
				}
				// stone damage
				else
				{
					if (hitStonePrefab)
					{
						StartCoroutine(PlayHitStoneEffect(hit.point));
					}

					take.takeDamage(damageType, damage, unit);

					transform.position = hidePos;
				}
			}
			// not hit the attack target, explosion effect and explosion damage
			else
			{
				// explosion effect and explosion damage
				if (explosionPrefab)
				{
					// ground explosion no damage
					// hit the air unit 
					if (!groundExplosion && attackTarget && attackTarget.GetComponent<UnitStatusControl>().isAirUnit)
					{
						StartCoroutine(PlayExplosionEffect(hitPoint));
						// air damage covers twice the area
						tm.Damage(hitPoint, 2 * damageArea, damageType, damage, unit);
					}
					else
					{
						// where the ground is
						StartCoroutine(PlayExplosionEffect(tm.getGroundHitPoint(hitPoint)));
						// damage at the hit point
						tm.Damage(hitPoint, damageArea, damageType, damage, unit);
					}
				}

				transform.position = hidePos;
			}
		}
		// not hit, explosion effect and explosion damage
		else
		{
			// explosion effect and explosion damage
			if (explosionPrefab)
			{
				if (attackTarget)
				{
					// hit air unit
					if (attackTarget.GetComponent<UnitStatusControl>().isAirUnit)
					{
						StartCoroutine(PlayExplosionEffect(endPos));

						// no ground damage when air unit don't hit, air damage is 2 * damageArea
						tm.Damage(endPos, 2 * damageArea, damageType, damage, unit);
					}
					else
					{
						StartCoroutine(PlayExplosionEffect(tm.getGroundHitPoint(endPos)));
						tm.Damage(endPos, damageArea, damageType, damage, unit);
					}
				}
				else
				{
					StartCoroutine(PlayExplosionEffect(tm.getGroundHitPoint(endPos)));
					tm.Damage(endPos, damageArea, damageType, damage, unit);
				}
			}

			transform.position = hidePos;
		}

		returnToUnit();
	}

	IEnumerator PlayHitArmorEffect(Vector3 position)
	{
		// Effects spawn one frame after the impact.
		yield return null;
		if (hitArmorPrefab)
		{
			// hit effect
			effect = Instantiate(hitArmorPrefab, position, transform.rotation);
		}
	}

	IEnumerator PlayHitStoneEffect(Vector3 position)
	{
		yield return null;
		if (hitStonePrefab)
		{
			// hit effect
			effect = Instantiate(hitStonePrefab, position, transform.rotation);
		}
	}

	IEnumerator PlayExplosionEffect(Vector3 position)
	{
		yield return null;
		if (explosionPrefab)
		{
			// explosion effect
			effect = Instantiate(explosionPrefab, position, transform.rotation);
		}
	}

	RaycastHit getHitPoint(Vector3 start, Vector3 end)
	{
		Ray ray = new Ray(start, end - start);
		RaycastHit hit = new RaycastHit();
		// Only layer 27 is tested, with unlimited length.
		Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 27);
		return hit;
	}


	RaycastHit getDamageHit(Transform checkTarget, Vector3 start, Vector3 end)
	{
		RaycastHit hit = new RaycastHit();
		// Cast from the end back toward the start. If the first collider is the target, use it. If
		// it is something else, cast again from that point to the end. If nothing is hit, cast
		// forward from the start.
		hit = getHitPoint(end, start);
		if (hit.point != Vector3.zero && hit.collider.transform.root == checkTarget)
		{
			return hit;
		}
		else if (hit.point != Vector3.zero && hit.collider.transform.root != checkTarget)
		{
			return getHitPoint(hit.point, end);
		}
		else
		{
			return getHitPoint(start, end);
		}
	}



	void OnTriggerEnter(Collider other)
	{
		// Triggers are ignored after exploding and when there is no attackTarget. Such bullets
		// only explode when their timer ends.
		if (!exploded)
		{
			if (attackTarget == null)
			{
				return;
			}
		}
		else
		{
			return;
		}

		// hit
		if (other.CompareTag("Damage") && other.transform.root == attackTarget)
		{
			exploded = true;
			GetComponent<BoxCollider>().enabled = false;

			explode(true);
		}
		}

	public void returnToUnit()
	{
		// A bullet with an owning unit is reset and parked under its turret for reuse. Any other
		// bullet is hidden and destroyed after 5 seconds.
		if (unit)
		{
			exploded = false;
			box.enabled = false;
			fired = false;
			transform.parent = turret;
			transform.localPosition = hidePos;
		}
		else
		{
			transform.position = hidePos;
			Destroy(gameObject, 5f);
		}
	}


}
