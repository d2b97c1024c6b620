using UnityEngine;

public class RocketTube : MonoBehaviour {

	public Transform TubeTransform;
	public AudioClip RocketLaunchSFX;

	public bool RocketLoaded;
	public Rocket CurrentRocket;

	public ParticleSystem gunfire;

	public bool fireMove = false;
	public Transform fireMoveTransform;
	public float fireMoveRange = 0.15f;

	private RocketTurret parentRocketTurret;

	private RocketTurretHeli parentRocketTurretHeli;

	private float addForceFactor;


	//内部声音
	private AudioSource audioSource;

	private int moveFrame = 30;
	private Vector3 startPos;
	private Vector3 endPos;
	private int currentMoveFrame = 0;

		//火力对本体产生力
	public Rigidbody launcherRigid;
	public Rigidbody launcherRigid2;
	public float gunForce = 10000;
	public float gunForce2 = 10000;

	void Awake()
	{
		// The Inspector value is always replaced by this object's own transform, so the tube pose
		// is the GameObject's pose.
		TubeTransform = gameObject.transform;

		audioSource = GetComponent<AudioSource> ();
		if (audioSource) {
			GameTool.changeAudio (audioSource, "Missile");
		}
	}

	void Start()
	{
		if(fireMove)
		{
			startPos = fireMoveTransform.localPosition;
			// The recoil end pose is the start pose pulled back along local z by fireMoveRange;
			// with the default 0.15, a barrel at z 1.0 recoils to z 0.85.
			endPos = startPos - new Vector3(0f,0f,fireMoveRange);
		}
	}

	void FixedUpdate()
	{
		if(CurrentRocket != null)
		{
			// This pins a loaded rocket to the tube every physics step until Fire clears
			// CurrentRocket.
			CurrentRocket.transform.position = TubeTransform.position;
			CurrentRocket.transform.rotation = TubeTransform.rotation;
		}

		if(fireMove && currentMoveFrame > 0)
		{
			// With moveFrame 30, the first step after firing uses t = 0/30 and holds endPos. Later
			// steps ease back toward startPos, and the 1f forces float division.
			fireMoveTransform.localPosition = Vector3.Lerp(endPos,startPos,1f* (moveFrame-currentMoveFrame)/moveFrame);
			currentMoveFrame = currentMoveFrame - 1;
			if(currentMoveFrame <= 0)
			{
				// After the last step the barrel snaps exactly to startPos, so rounding error in
				// the interpolation does not leave it off its rest pose.
				fireMoveTransform.localPosition = startPos;
				currentMoveFrame = 0;
			}
		}
	}

	public void DestroyRocket()
	{
		if (RocketLoaded) {
			CurrentRocket.Detonate (false);
		}
	}

	public void LoadTube(Rocket rocket)
	{
		if (TubeTransform != null && rocket != null) {

			// Any rocket already held is replaced by reference here and is not destroyed.
			CurrentRocket = rocket;
			CurrentRocket.transform.position = TubeTransform.position;
			CurrentRocket.transform.rotation = TubeTransform.rotation;
			RocketLoaded = true;

		}
	}

	public void RemoveRocket()
	{
		if (CurrentRocket != null) {
			Destroy (CurrentRocket.gameObject);
			CurrentRocket = null;
			RocketLoaded = false;
		}
	}


	/// <summary>
	/// Recoil is applied even if the tube was empty, because applyGunForce runs regardless of what
	/// Fire did.
	/// </summary>
	public void FireTube(Vector3 target,int attackType, Vector3 volleySpread)
	{
		Fire (target, attackType,volleySpread);
		applyGunForce ();
	}

	public void FireTube(Transform target, int attackType)
	{
		Fire (target, attackType);
		applyGunForce ();
	}

	void Fire(Vector3 targetIn, int attackType, Vector3 targetingOffset)
	{
		if (RocketLoaded) {
			if (CurrentRocket != null) {
				// The rocket is unparented so it flies independently. Nulling CurrentRocket below
				// stops FixedUpdate from snapping it back.
				CurrentRocket.transform.parent = null;

				CurrentRocket.setAddForceFactor (addForceFactor);
				CurrentRocket.FireBalisticRocket (targetIn, attackType, targetingOffset,this);

				CurrentRocket = null;
			}
			RocketLoaded = false;
		}
	}

	void Fire(Transform targetIn, int attackType)
	{
		if (RocketLoaded) {

			if (CurrentRocket != null) {
				CurrentRocket.transform.parent = null;

				// Unlike the ballistic path, a homing rocket is not given addForceFactor.
				CurrentRocket.FireHomingRocket(targetIn,attackType, this);
				
				CurrentRocket = null;
			}
			RocketLoaded = false;
		}
	}

	public void fireEffect()
	{
		fireEffect (false,Vector3.zero);
	}
		
	public void fireEffect(bool isDrop,Vector3 pos)
	{
		if (gunfire != null) {
			gunfire.Play ();
		}
		if (RocketLaunchSFX!= null && audioSource) {
			audioSource.clip = RocketLaunchSFX;
			audioSource.Play ();
		}

		if(fireMove)
		{
			// This starts the recoil by snapping the barrel to endPos and arming the countdown
			// that FixedUpdate plays back.
			fireMoveTransform.localPosition = endPos;
			currentMoveFrame = moveFrame;
		}
	}

	public void setParentTurret(RocketTurret input)
	{
		parentRocketTurret = input;
	}

	public void setParentTurret(RocketTurretHeli input)
	{
		parentRocketTurretHeli = input;
	}

	public void setAddForceFactor(float input)
	{
		addForceFactor = input;
	}


	private void applyGunForce()
	{
		//后坐力，出口是唯一的。
		if (launcherRigid) {
			launcherRigid.AddForce (-transform.forward * gunForce, ForceMode.Impulse);
		}

		if (launcherRigid2) {
		//添加前向拉力。最大速度为2
			if (launcherRigid2.velocity.magnitude < 2) {
				launcherRigid2.AddForce (transform.forward * gunForce2, ForceMode.Impulse);
			}
		}
	}
}
