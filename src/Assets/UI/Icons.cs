using UnityEngine;
using UnityEngine.UI;

public class Icons : MonoBehaviour {

    public Material selectFrameNormal;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
