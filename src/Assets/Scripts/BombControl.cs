/*
 * Flies a bomb in a straight line to a target point and explodes it there. launch records the
 * start and target, sets the flight time to distance divided by speed, detaches the bomb from its
 * parent and starts its particles. FixedUpdate then moves it each step. On arrival it stops the
 * tail, plays the sound, applies area damage through the ToolManager and spawns the explosion
 * prefab. Afterwards a bomb with a parentLauncher is reset and reparented for reuse, and one
 * without is destroyed.
 */
using UnityEngine;

public class BombControl : MonoBehaviour {

    public Vector3 startPos;
    public Vector3 targetPos;
    public float speed;
    public int damage;
    public int damageType;
    public float area;
    public AudioClip explodeSound;
    public Transform explosionPrefab;

    private float time;
    private float timer;
    public Transform parentLauncher;
    private Transform explosion;
    private Rigidbody rigid;
    private AudioSource audio;
    private bool launched = false;
    private float distance;
	private bool exploded;
	private RocketTail tail;
    private Vector3 hidePos = Config.BULLET_HIDE_POSITION;

	private ToolManager tm;
	private ParticleSystem[] particles;

	void Awake()
	{
		tm = GameTool.getToolManager ();
		particles = GetComponentsInChildren<ParticleSystem> ();
	}

	void Start () 
	{
		rigid = GetComponent<Rigidbody>();
		rigid.useGravity = false;

		audio = GetComponent<AudioSource>();
		tail = GetComponentInChildren<RocketTail> ();

		showParticles(false);
	}

	public void FixedUpdate()
	{
		if (launched && !exploded) {
			if (timer > 0) {
				timer -= Time.fixedDeltaTime;
				// The timer drops before the Lerp, so the bomb already moves on its first step:
				// with time = 1 s and a 0.02 s step, the fraction is 0.02.
				transform.position = Vector3.Lerp (startPos, targetPos, (time - timer) / time);
			} else {
				if (tail) {
					tail.destroy ();
				}

				exploded = true;
				if (explodeSound) {
					audio.clip = explodeSound;
					audio.Play ();
				}

				tm.Damage(transform.position, area, damageType, damage, null);
				PlayEffect (targetPos);

				transform.position = new Vector3 (transform.position.x, -3000, transform.position.z);

				returnToUnit ();
			}
		}
	}

	private void PlayEffect(Vector3 position)
	{
		if (explosionPrefab) {
			explosion = Instantiate (explosionPrefab, position, Quaternion.identity);
		}
	}

    public void launch(Vector3 target)
	{
		startPos = transform.position;
		targetPos = target;
		distance = Vector3.Distance (startPos, targetPos);
		time = distance / speed;
		timer = time;
		transform.parent = null;
		transform.LookAt (targetPos);
		launched = true;

		showParticles (true);
	}

	public void showParticles(bool input)
	{
		for (int i = 0; i < particles.Length; i ++) {
			if (input) {
				particles [i].Play ();
			} else {
				particles [i].Stop ();
			}
		}
	}

	private void returnToUnit()
	{
		if (rigid) {
			rigid.velocity = Vector3.zero;
		}

		if (parentLauncher) {
			showParticles (false);
			// Clearing exploded and launched lets a later launch call fly this bomb again.
			exploded = false;
			launched = false;
			transform.parent = parentLauncher;
			transform.localPosition = hidePos;
		} else {
			transform.position = hidePos;
			Destroy (gameObject);
		}
	}

}
