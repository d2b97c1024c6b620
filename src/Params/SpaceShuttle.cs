/*
 * Flies a shuttle once launch() detaches it. Its lifeTime counts down through a waiting phase, a
 * linear thrust ramp up to pushForce and a full-thrust phase, and the object is destroyed when
 * lifeTime runs out. The SpaceShuttleLauncher that registered itself through setLauncher is told
 * to light its own fire when the waiting phase ends.
 */
using UnityEngine;

public class SpaceShuttle : MonoBehaviour {

	public Vector3 pushForce;
	float prepareTimer;
	float accTimer;
	float factor;
	bool launched;
	Vector3 tempForce;
	Rigidbody rigid;
	public float prepareTime = 5.0f;
	public float accTime = 10.0f;
	public float lifeTime = 15.0f;
	SpaceShuttleLauncher spaceShuttleLauncher;
	UnitStatusControl launcher;
	ParticleSystem[] particles;
	AudioSource audioSource;

	void Start () {
		rigid = GetComponent<Rigidbody>();
		particles = GetComponentsInChildren<ParticleSystem>();
		for(int i=0;i<particles.Length;i++){
			particles[i].Stop();
		}
		audioSource = GetComponent<AudioSource>();
		if(audioSource){
			GameTool.changeAudio(audioSource, "Missile");
		}
	}

	void FixedUpdate () {
		if(launched){
			// lifeTime also counts the waiting phase; with the defaults, 5 plus 10 seconds use up
			// all 15, so the flight ends about when the ramp finishes.
			if(lifeTime>0){
				lifeTime -= Time.fixedDeltaTime;
				if(prepareTimer>0){
					prepareTimer -= Time.fixedDeltaTime;
					if(prepareTimer<=0 && spaceShuttleLauncher){
						spaceShuttleLauncher.launcherLightFire();
					}
				}
				else if(accTimer>0){
					accTimer -= Time.fixedDeltaTime;
					// With accTime 10 and 7.5 seconds left, factor is 0.25, so a quarter of
					// pushForce is applied.
					factor = (accTime-accTimer)/accTime; 
					tempForce = Vector3.Lerp(Vector3.zero, pushForce, factor);
				}
				else{
					tempForce = pushForce;
				}
				// tempForce starts at zero, so the waiting phase adds no thrust.
				rigid.AddRelativeForce(tempForce);
			}
			else{
				finishLaunch();
			}
		}
	}

	public void launch () {
		// Unparents the shuttle so it moves independently of the launcher.
		transform.parent = null;
		prepareTimer = prepareTime;
		accTimer = accTime;
		launched = true;
		lightFire();
	}

	public void finishLaunch () {
		if(launcher && launcher.isActiveUnit()){
			// Widens the launcher's sight range once the flight ends, if that unit is still
			// active.
			launcher.sightRange = 3000.0f;
		}
		Destroy(gameObject, 1.0f);
	}

	void lightFire () {
		for(int i=0;i<particles.Length;i++){
			particles[i].Play();
		}
		if(audioSource){
			audioSource.Play();
		}
	}

	public void setLauncher (SpaceShuttleLauncher input) {
		spaceShuttleLauncher = input;
		launcher = input.GetComponent<UnitStatusControl>();
	}
}
