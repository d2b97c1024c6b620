// Stand-in for the Unity engine: particle systems and animators. They keep their settings and
// play state (the animator its current state's name) and show nothing.
using System.Collections.Generic;

namespace UnityEngine {
public class ParticleSystem : Component {
	public bool isPlaying { get; private set; }
	public bool enableEmission = true;
	public float emissionRate = 10f;
	public Color startColor = Color.white;
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class Animator : Behaviour {
	public float speed = 1f;
	readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
	string state = "";
	public void SetBool(string name, bool value) => parameters[name] = value;
	public void SetInteger(string name, int value) => parameters[name] = value;
	public void SetTrigger(string name) => parameters[name] = true;
	public void Play(string stateName) => state = stateName;
	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
}

public struct AnimatorStateInfo {
	readonly string state;
	internal AnimatorStateInfo(string state) { this.state = state; }
	public bool IsName(string name) => name == state || name == "Base Layer." + state;
}
}
