/*
 * Rotates a turret toward a target or heading taken from the Commander on its root object each
 * physics step, levels its cannon pitch, fires reusable bullet objects with random spread and
 * plays a recoil slide and a hull impulse. Start calls reload, which creates the one or two bullet
 * objects that fire and fire2 later detach and launch. FixedUpdate does all the work: it counts
 * down the cooldown timers, picks a target, turns the turret, fires if aimed and in range, then
 * steps the pitch and recoil state. Twin cannons fire in sequence, first then second, sharing one
 * cooldown.
 */
using UnityEngine;
using System.Collections;

public class Turret : MonoBehaviour {
	public int weaponType = 0;

	private float damage = 0f;

	public float range = 0.0f;

	public float shootDelay = 0f;

	private Transform attackTarget;
	private UnitStatusControl attackTargetUnitStatus;
	/// <summary>
	/// Cooldown in seconds, counted down each physics step; a shot is allowed at zero or below, and
	/// it is reset to shootDelay after a full volley.
	/// </summary>
	private float shootTimeCheck;
	/// <summary>
	/// Gap between the first and second barrels of a twin turret, set to twinCannonFireTime when
	/// the first barrel fires.
	/// </summary>
	private float twinCannonFireTimer;
	private Commander unit;

	public bool mainWeapon = false;
	public bool isAutoCannon = false;

	// 攻击目标类型 1 地面 2 空中
	public int attackTargetType = 0;
	/// <summary>
	/// Target type of the current target, from the Commander or set when the turret picks its own
	/// target; firing needs it to equal attackTargetType.
	/// </summary>
	private int currentAttackTargeType = 1;
	public bool canMoveAttack = false;

	// 先要建立向量
	private Vector3 rotate = new Vector3(0, 1, 0);
	// 目标向量
	private Vector3 rotate2;
	private int currentStatus = 0;
	/// <summary>
	/// True while the yaw error is within ±cannonAngleCheck degrees of the target or move point.
	/// </summary>
	private bool aimed = false;

	BulletControl bulletControl;
	BulletControl bulletControl2;

	// 游戏对象之间的角度
	float tAngle = 0;

	public float turretSpeed = 0f;
	public float cannonMaxAngle = 0f;
	public float cannonRotateSpeed = 0.0f;

	Vector3 targetPos = Vector3.zero;
	Vector3 aimPos = Vector3.zero;

	// 炮塔angleX
	float cannonAngle = 0f;
	float cannonLocalAngle = 0f;

	// 参考枪角度检查值
	float cannonAngleCheck = 5f;
	// 参考枪角度检查值
	float cannonAngleCheck2 = 1f;

	// 辅助参数
	float factor;

	Quaternion rotation = Quaternion.identity;

	Vector3 direction;

	GameObject b;

	GameObject b2;

	UnitStatusControl unitStatus;

	public GameObject bullet;

	public GameObject bulletAdvanced;

	public float spread;

	public string name = "";

	public bool isTwinCannon = false;

	public Transform cannonSet;
	public Transform cannon;

	public Transform cannon2;

	public ParticleSystem gunfire;

	public ParticleSystem gunfire2;

	public AudioClip[] fireSound;


	private bool inFireAnimation = false;

	public bool actived = false;

//***********************************反炮特效*************************************

	public LaserBeam laserBeam;

	public GameObject hiddenPart;

	private bool inFire2Animation = false;

	public int bulletNum = 1;

	public int fireAnimationFrame2 = 20;

	private Vector3 movePoint;

	private VehicleDriver driver;

	public float fireAnimationRange = 1f;

	private float fireDistance;

	private float fireSpreadFactor;

	private float time;

	private Vector3 fireStartPosition;

	private Vector3 fire2StartPosition;

	private Vector3 fireTargetPosition;

	private Transform targetBeacon;

	private int fireAnimationFrameCount;

	private int fire2AnimationFrameCount;

	private Vector3 cannonFireStartPosition;

	private Vector3 cannonFireEndPosition;

	private Vector3 cannon2FireStartPosition;

	private Vector3 cannon2FireEndPosition;

	private float tempFactor;

	private int connectType = 0;

	private int temp;

	private Quaternion turnY;

	private Vector3 cVec;

	private bool upgraded = false;

	private AudioSource audioSource;

	private ToolManager tm;

	private Vector3 tempRotation;
	private Quaternion tempLocalRotation;

	private Rigidbody tankRigid;

	private Transform bullet1, bullet2;

	private float twinCannonFireTime = 0.2f;

	/// <summary>
	/// Sideways offset of the first cannon from the turret pivot, measured once in Awake.
	/// </summary>
	private float twinCannonDistance;

	public float gunForce = 27500f;

	void Awake() {
		cannonFireStartPosition = cannon.localPosition;
		// Recoil pulls the barrel back along local -z; start (0,0,2) with fireAnimationRange 1
		// gives an end of (0,0,1).
		cannonFireEndPosition = cannonFireStartPosition - Vector3.forward * fireAnimationRange;
		if (cannon2) {
			cannon2FireStartPosition = cannon2.localPosition;
			cannon2FireEndPosition = cannon2FireStartPosition - Vector3.forward * fireAnimationRange;
		}

		unitStatus = transform.root.GetComponent<UnitStatusControl> ();
		unit = transform.root.GetComponent<Commander> ();
		damage = bullet.GetComponent<BulletControl>().getDamage();

		// The driver is optional and is only read when the turret faces the move point.
		if(transform.root.GetComponent<VehicleDriver>()) {
			driver = transform.root.GetComponent<VehicleDriver>();
		}

		audioSource = GetComponent<AudioSource>();
		if (audioSource) {
			if (isAutoCannon) {
				GameTool.changeAudio (audioSource, "AutoCannon");
			} else {
				GameTool.changeAudio (audioSource, "Cannon");
			}
		}

		tm = GameTool.getToolManager ();

		tankRigid = transform.root.GetComponent<Rigidbody> ();

		if (isTwinCannon) {
			// Zeroing local y and z keeps only the sideways part; a cannon at local (0.4,0.3,1.2)
			// becomes (0.4,0,0), and TransformPoint then applies the turret's scale.
			Vector3 b1 = transform.InverseTransformPoint (cannon.position);
			b1.y = 0;
			b1.z = 0;
			b1 = transform.TransformPoint (b1);
			twinCannonDistance = Vector3.Distance (b1, transform.position);
		}
	}

	// Use this for initialization
	void Start () {
		reload ();
	}

	void FixedUpdate () {
		// The Commander may not exist yet, so it is looked up again each step; setCanMoveAttack is
		// called here only when it was missing in Awake.
		if (unit == null) {
			unit = transform.root.GetComponent<Commander> ();
			if (unit != null) {
				unit.setCanMoveAttack (canMoveAttack);
			} else {
				return;
			}
		}

		if (!actived) {
			return;
		}

		if (shootTimeCheck > 0) {
			shootTimeCheck -= Time.fixedDeltaTime;
		}

		if (isTwinCannon) {
			if (twinCannonFireTimer > 0) {
				twinCannonFireTimer -= Time.fixedDeltaTime;
			}
		}

		currentStatus = unit.getStatus();
		attackTarget = unit.getCurrentAttackTarget ();
		attackTargetUnitStatus = unit.getCurrentAttackTargetUnitStatus ();
		currentAttackTargeType = unit.getCurrentAttackTargetType ();
		movePoint = unit.getCurrentMovePoint();
		rotate2 = transform.forward;
		rotate2.y = 0;

		// When moving while firing is allowed and the Commander gives no target, the turret picks
		// the nearest enemy beacon of its own type within range of the root position.
		if (canMoveAttack) {
			if (currentStatus != 0 && currentStatus != 6 && 
				attackTarget == null) {
				if (attackTargetType == 1) {
					attackTarget = tm.detectNearestGroundEnemyBeaconForCommander (transform.root.position, range, unitStatus.getTeamId ());
					currentAttackTargeType = 1;
				} else if (attackTargetType == 2) {
					attackTarget = tm.detectNearestAirEnemyBeaconForCommander (transform.root.position, range, unitStatus.getTeamId ());
					currentAttackTargeType = 2;
				}
			}
		}

		if (attackTarget != null && currentAttackTargeType != 0) {
			// 以上状态都不符合，就只能是进攻状态了
			targetPos = attackTarget.position;
			aimPos = new Vector3(targetPos.x, transform.position.y, targetPos.z);
			// The sign of the cross product's y says which side the target is on: forward (0,0,1)
			// and a target to the right (1,0,0) give y = 1, so the angle stays positive and the
			// turret turns right.
			cVec = Vector3.Cross(rotate2, aimPos - transform.position);
			direction = (aimPos - transform.position);
			tAngle = Vector3.Angle(
				new Vector3(rotate2.x, 0, rotate2.z),
				new Vector3(direction.x, 0, direction.z)
			);
			if (cVec.y < 0) {
				tAngle *= -1;
			}
			if (tAngle < -cannonAngleCheck || tAngle > cannonAngleCheck) {
				aimed = false;
				// The turn step shrinks with the error: 90 degrees, turretSpeed 200 and a 0.02 s
				// step give 0.5 × 200 × 0.02 = 2 degrees this step.
				factor = tAngle / 180f;
				tempLocalRotation = transform.localRotation;
				tempRotation = tempLocalRotation.eulerAngles;
				tempRotation.y = tempRotation.y + factor * turretSpeed * Time.fixedDeltaTime;
				tempLocalRotation.eulerAngles = tempRotation;
				transform.localRotation = tempLocalRotation;
			} else {
				aimed = true;
			}
			// Firing needs the turret to be aimed, the target within range and the target type to
			// match the turret's type.
			if (aimed && tm.unitDistance(transform.root, attackTarget) <= range && attackTargetType == currentAttackTargeType) {
				// 开火
				if (laserBeam != null && attackTargetUnitStatus && attackTargetUnitStatus.canBeInterupted ()) { // 锁定了战术单位，可以开启能量炮
					// 激活能量炮
					openLaserBeam (attackTarget);
					// Runs on every step that these conditions hold, not only when the beam first
					// locks on.
					attackTargetUnitStatus.interupt (); // 对方战术单位被打断
				} else if (laserBeam != null) {
					stopLaserBeam ();
				}

				// 为错开两个炮口的射击subtitle 方式设计
				if (isTwinCannon) {
					// The first barrel fires only when the cooldown is over and no recoil is
					// running.
					if (shootTimeCheck <= 0 && !inFireAnimation) {
						fire (targetPos);
						twinCannonFireTimer = twinCannonFireTime;
					}
					// The second barrel fires once the gap timer expires while the first recoil is
					// still flagged, and only then does the shared cooldown restart.
					if (shootTimeCheck <= 0 && inFireAnimation && !inFire2Animation && twinCannonFireTimer <= 0) {
						fire2 (targetPos);
						shootTimeCheck = shootDelay;
					}
				} else if (shootTimeCheck <= 0) {
					fire (targetPos);
					shootTimeCheck = shootDelay;
				}
			} else if (laserBeam != null) {
				stopLaserBeam ();
			}
		} else {
			// With no target, the turret faces the move point in these statuses while the unit is
			// far from it and not reversing. Otherwise it turns back to the hull's forward
			// direction without changing aimed.
			if ((currentStatus == 1 || currentStatus == 2 || currentStatus == 6) &&
				Vector3.Distance (transform.root.position, movePoint) > 5f * Config.MIN_DISTANCE_FROM_TERMINAL && driver != null && !driver.isReverse()) {
				targetPos = movePoint;
				aimPos = new Vector3(targetPos.x, transform.position.y, targetPos.z);
				cVec = Vector3.Cross(rotate2, aimPos - transform.position);
				direction = (aimPos - transform.position);
				tAngle = Vector3.Angle(
					new Vector3(rotate2.x, 0, rotate2.z),
					new Vector3(direction.x, 0, direction.z)
				);
				if (cVec.y < 0) {
					tAngle *= -1;
				}
				if (tAngle < -cannonAngleCheck || tAngle > cannonAngleCheck) {
					aimed = false;
					factor = tAngle / 180f;
					tempLocalRotation = transform.localRotation;
					tempRotation = tempLocalRotation.eulerAngles;
					tempRotation.y = tempRotation.y + factor * turretSpeed * Time.fixedDeltaTime;
					tempLocalRotation.eulerAngles = tempRotation;
					transform.localRotation = tempLocalRotation;
				} else {
					aimed = true;
				}
			} else {
				cVec = Vector3.Cross (rotate2, transform.root.forward);
				tAngle = Vector3.Angle (
					new Vector3 (rotate2.x, 0, rotate2.z),
					new Vector3 (transform.root.forward.x, 0, transform.root.forward.z)
				);
				if (cVec.y < 0) {
					tAngle *= -1;
				}
				factor = tAngle / 180f;
				if (tAngle < -cannonAngleCheck || tAngle > cannonAngleCheck) {
					tempLocalRotation = transform.localRotation;
					tempRotation = tempLocalRotation.eulerAngles;
					tempRotation.y = tempRotation.y + factor * turretSpeed * Time.fixedDeltaTime;
					tempLocalRotation.eulerAngles = tempRotation;
					transform.localRotation = tempLocalRotation;
				}
			}
		}

		// Euler x is read as 0..360 and mapped to -180..180, so 350 becomes -10.
		cannonAngle = cannonSet.rotation.eulerAngles.x;
		if (cannonAngle > 180) {
			cannonAngle -= 360;
		}
		cannonLocalAngle = cannonSet.localRotation.eulerAngles.x;
		if (cannonLocalAngle > 180) {
			cannonLocalAngle -= 360;
		}
		// Pitch is pulled back toward the world horizon at a rate scaled by the tilt; cannonAngle
		// 10, cannonMaxAngle 20 and cannonRotateSpeed 2 lower local x by 1 degree per step, with
		// no time scaling.
		if (
			(cannonAngle > 0.5 || cannonAngle < -0.5) || 
			(cannonLocalAngle > - cannonMaxAngle && cannonLocalAngle < cannonMaxAngle)
		) {
			factor = cannonAngle / cannonMaxAngle; 
			tempLocalRotation = cannonSet.localRotation;
			tempRotation = tempLocalRotation.eulerAngles;
			tempRotation.x = tempRotation.x - cannonRotateSpeed * factor;
			tempLocalRotation.eulerAngles = tempRotation;
			cannonSet.localRotation = tempLocalRotation;

			cannonLocalAngle = cannonSet.localRotation.eulerAngles.x;
			if (cannonLocalAngle > 180) {
				cannonLocalAngle -= 360;
			}
			// The result is clamped to ±cannonMaxAngle in local space.
			if (cannonLocalAngle > cannonMaxAngle) {
				rotation.eulerAngles = new Vector3(cannonMaxAngle, 
					cannonSet.localRotation.eulerAngles.y, cannonSet.localRotation.eulerAngles.z);
				cannonSet.localRotation = rotation;
			} else if (cannonLocalAngle < -cannonMaxAngle) {
				rotation.eulerAngles = new Vector3(-cannonMaxAngle, 
					cannonSet.localRotation.eulerAngles.y, cannonSet.localRotation.eulerAngles.z);
				cannonSet.localRotation = rotation;
			}
		}

		if (inFireAnimation) {
			if (!isTwinCannon) {
				// Recoil returns over fireAnimationFrame2 physics steps; with 20 steps and a count
				// of 5, the barrel is 25% of the way back to its start.
				if (fireAnimationFrameCount < fireAnimationFrame2) {
					tempFactor = fireAnimationFrameCount;
					tempFactor /= fireAnimationFrame2;
					cannon.localPosition = Vector3.Lerp(cannonFireEndPosition, cannonFireStartPosition, tempFactor);
					fireAnimationFrameCount ++;
				} else {
					cannon.localPosition = cannonFireStartPosition;
					fireAnimationFrameCount = 0;
					inFireAnimation = false;
				}
			} else {
				if (fireAnimationFrameCount < fireAnimationFrame2) {
					tempFactor = fireAnimationFrameCount;
					tempFactor /= fireAnimationFrame2;
					cannon.localPosition = Vector3.Lerp(cannonFireEndPosition, cannonFireStartPosition, tempFactor);
					fireAnimationFrameCount ++;
				} else {
					// For twin cannons the first barrel waits at its start position; both flags
					// clear only when the second barrel's recoil ends, which keeps fire from
					// repeating before fire2.
					cannon.localPosition = cannonFireStartPosition;
				}

				if (inFire2Animation) {
					if (fire2AnimationFrameCount < fireAnimationFrame2) {
						tempFactor = fire2AnimationFrameCount;
						tempFactor /= fireAnimationFrame2;
						cannon2.localPosition = Vector3.Lerp(cannon2FireEndPosition, cannon2FireStartPosition, tempFactor);
						fire2AnimationFrameCount ++;
					} else {
						cannon2.localPosition = cannon2FireStartPosition;
						fireAnimationFrameCount = 0;
						fire2AnimationFrameCount = 0;
						inFire2Animation = false;
						inFireAnimation = false;
					}
				}
			}
		}

		// Zeroing the y and z parts leaves only x and w, which describe a rotation about local x,
		// so cannonSet keeps pitch only and drops any yaw or roll.
		rotation = cannonSet.localRotation;
		rotation.y = 0f;
		rotation.z = 0f;
		cannonSet.localRotation = rotation;
	}

	private void fire(Vector3 position) {
		if (!isTwinCannon) {
			fireStartPosition = cannon.position;
			fireDistance = Vector3.Distance (fireStartPosition, position);
			// Spread grows with distance: spread 2 at 50 units with range 100 allows up to 1 unit.
			// Random.Range(0, f) adds only positive x and z offsets.
			fireSpreadFactor = spread * fireDistance / range;
			fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0f, Random.Range(0f, fireSpreadFactor));
			// The reused bullet is detached from the turret, placed at the muzzle and faced at the
			// aim point before launch; the flight time is distance divided by bullet speed.
			b.transform.position = fireStartPosition;
			b.transform.parent = null;
			b.transform.LookAt (fireTargetPosition);
			time = fireDistance / bulletControl.speed;
			bulletControl.attackTarget = attackTarget.root;	// 这句一定要放到bulletControl.fire(...)之前，
			bulletControl.fire(fireStartPosition, fireTargetPosition, time);
			StartCoroutine(PlayEffectFast());
			inFireAnimation = true;
			cannon.localPosition = cannonFireEndPosition;
			fireAnimationFrameCount = 0;
			applyGunForce ();
		} else {
			fireStartPosition = cannon.position;
			// The aim point is shifted by the barrel's sideways offset, so the shot runs parallel
			// to the turret axis.
			position -= transform.right * twinCannonDistance;
			fireDistance = Vector3.Distance (fireStartPosition, position);
			fireSpreadFactor = spread * fireDistance / range;
			fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0f, Random.Range(0f, fireSpreadFactor));
			b.transform.position = fireStartPosition;
			b.transform.parent = null;
			b.transform.LookAt (fireTargetPosition);
			time = fireDistance / bulletControl.speed;
			bulletControl.attackTarget = attackTarget.root;	// 这句一定要放到bulletControl.fire(...)之前，
			bulletControl.fire(fireStartPosition, fireTargetPosition, time);
			StartCoroutine(PlayEffectFast());
			inFireAnimation = true;
			cannon.localPosition = cannonFireEndPosition;
			fireAnimationFrameCount = 0;
			applyGunForce ();
		}
	}

	private void fire2(Vector3 position) {
		fire2StartPosition = cannon2.position;
		// The shifted point sets only the distance and spread; subtracting the offset again puts
		// the aim point at the target plus spread.
		position += transform.right * twinCannonDistance;
		fireDistance = Vector3.Distance (fire2StartPosition, position);
		fireSpreadFactor = spread * fireDistance / range;
		fireTargetPosition = position + new Vector3(Random.Range(0f, fireSpreadFactor), 0f, Random.Range(0f, fireSpreadFactor)) - transform.right * twinCannonDistance;
		b2.transform.position = fire2StartPosition;
		b2.transform.parent = null;
		b2.transform.LookAt (fireTargetPosition);
		time = fireDistance / bulletControl.speed;
		bulletControl2.attackTarget = attackTarget.root;	// 这句一定要放到bulletControl.fire(...)之前，
		bulletControl2.fire(fire2StartPosition, fireTargetPosition, time);
		StartCoroutine(PlayEffectFast2());
		inFire2Animation = true;
		cannon2.localPosition = cannon2FireEndPosition;
		fire2AnimationFrameCount = 0;
		applyGunForce ();
	}

	IEnumerator PlayEffectFast(){
		// The flash and sound start 0.05 s after the shot.
		yield return new WaitForSeconds (0.05f);
		if (gunfire != null) {
			gunfire.Play();
		}
		// Random.Range with ints excludes the upper bound, so the index runs over 0..Length-1; an
		// empty array plays nothing.
		temp = fireSound.Length - 1;

		if (temp > -1) {
			audioSource.clip = fireSound[Random.Range(0, temp + 1)];
			audioSource.Play();
		}
	}

	IEnumerator PlayEffectFast2(){
		yield return new WaitForSeconds (0.05f);
		if (gunfire != null) {
			gunfire.Play();
		}
		temp = fireSound.Length - 1;

		if (temp > -1) {
			audioSource.clip = fireSound[Random.Range(0, temp + 1)];
			audioSource.Play();
		}
	}

	private void applyGunForce() {
		// The recoil impulse is applied along -cannon.forward only while the hull moves slower
		// than 2 units per second.
		if (tankRigid.velocity.magnitude < 2) {
			tankRigid.AddForce (- cannon.forward * gunForce, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Read from the bullet prefab in Awake.
	/// </summary>
	public float getDamage() {
		return damage;
	}

	public bool isAimed() {
		return aimed;
	}

	public void getCommander() {
		unit = transform.root.GetComponent<Commander> ();
	}

	public Transform getAttackTarget() {
		return attackTarget;
	}

	public UnitStatusControl getAttackTargetUnitStatus() {
		return attackTargetUnitStatus;
	}

	public int getAttackTargetType() {
		return attackTargetType;
	}

	/// <summary>
	/// Applies at most once; range 50 with a bonus of 0.2 becomes 60, and later calls return early.
	/// </summary>
	public void upgradeWeapon() {
		if (upgraded) {
			return;
		}
		upgraded = true;
		range *= 1 + Config.LEVELUP_TURRET_RANGE_BONUS;
	}

	public void cleanTarget() {
		if (laserBeam != null) {
			stopLaserBeam ();
		}
	}

	public bool isUpgraded() {
		return upgraded;
	}

	public void openLaserBeam(Transform target) {
		// Skips a null target or the beam's current one, because FixedUpdate calls this on every
		// aimed step.
		if (target == null || target == laserBeam.CurrentTarget) {
			return;
		}
		laserBeam.AssignNewTarget (target);
	}

	public void stopLaserBeam () {
		// Returns early when the beam has no target.
		if (laserBeam.CurrentTarget == null) {
			return;
		}
		if (laserBeam != null) {
			laserBeam.StopLaserFire ();
		}
	}

	private void reload() {
		// Creates the first reusable bullet, parks it at the hide offset under the turret and
		// links it to the unit and the turret; fire later detaches it.
		b = Instantiate<GameObject> (bullet, fireStartPosition, transform.rotation);
		b.transform.position = transform.position + Config.BULLET_HIDE_POSITION;
		b.transform.parent = this.transform;
		bulletControl = b.GetComponent<BulletControl>();
		bulletControl.unit = transform.root.GetComponent<UnitStatusControl> ();
		bulletControl.turret = transform;
		transform.root.GetComponent<UnitStatusControl>().refreshViewAfterReload ();
		if (isTwinCannon) {
			// Twin turrets get a second bullet from the same prefab for fire2.
			b2 = Instantiate<GameObject> (bullet, fire2StartPosition, transform.rotation);
			b2.transform.position = transform.position + Config.BULLET_HIDE_POSITION;
			b2.transform.parent = this.transform;
			bulletControl2 = b2.GetComponent<BulletControl>();
			bulletControl2.unit = transform.root.GetComponent<UnitStatusControl> ();
			bulletControl2.turret = transform;
			transform.root.GetComponent<UnitStatusControl>().refreshViewAfterReload ();
		}
	}

	public void destroyBullet() {
		// Destroys only the first bullet object.
		if (b != null) {
			Destroy (b);
		}
	}

	public bool isTargetAimed () {
		return aimed;
	}
}
