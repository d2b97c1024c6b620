using UnityEngine;

public class RocketTail : MonoBehaviour {

	ParticleSystem particleSystem;
	private float lifeTime=5f;
	private bool launched;

	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(launched){
			lifeTime-=Time.fixedDeltaTime;
			if(lifeTime <= 0f){
				Destroy(gameObject);
			}
		}
	}

	public void destroy(){

	}
}
