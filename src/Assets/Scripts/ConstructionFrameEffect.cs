/*
 * Particle effect on a construction frame. showEffect toggles its child systems. destroyEffect,
 * once the frame detaches it, stops emission and removes the object after 10 seconds of fixed
 * time, so live particles can fade.
 */
using UnityEngine;

public class ConstructionFrameEffect : MonoBehaviour {

	ParticleSystem[] particleList;

	bool inDestroy;

	float lifeTime = 10.0f;

	void Start () {
		particleList = GetComponentsInChildren<ParticleSystem> ();
	}

	/// <summary>
	/// Counts down only after destroyEffect; before that the effect lives as long as its parent.
	/// </summary>
	void FixedUpdate () {
		if (inDestroy) {
			if (lifeTime > 0.0f) {
				lifeTime -= Time.fixedDeltaTime;
			} else {
				Destroy (gameObject);
			}
		}
	}

	public void showEffect (bool input) {
		if (particleList != null) {
			for (int i = 0; i < particleList.Length; i++) {
				if (input) {
					particleList [i].Play ();
				} else {
					particleList [i].Stop ();
				}

			}
		}
	}

	public void destroyEffect () {
		if (particleList != null) {
			for (int i = 0; i < particleList.Length; i++) {
				particleList [i].Stop ();
			}

		}
		inDestroy = true;
	}
}
