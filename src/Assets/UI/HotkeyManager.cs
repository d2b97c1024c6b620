/*
 * Holds Inspector-editable key codes whose defaults match their names. On Start it caches the
 * mainCamera component of the scene object named "mainCamera".
 */
using UnityEngine;

public class HotkeyManager : MonoBehaviour {

    public KeyCode keyCodeW = KeyCode.W;
    public KeyCode keyCodeA = KeyCode.A;
    public KeyCode keyCodeS = KeyCode.S;
    public KeyCode keyCodeD = KeyCode.D;

    public KeyCode keyCodeQ = KeyCode.Q;
    public KeyCode keyCodeE = KeyCode.E;
    public KeyCode keyCodeF = KeyCode.F;
    public KeyCode keyCodeR = KeyCode.R;
    public KeyCode keyCodeC = KeyCode.C;
    public KeyCode keyCodeG = KeyCode.G;

    public KeyCode keyCodeZ = KeyCode.Z;
    public KeyCode keyCodeX = KeyCode.X;

    public KeyCode keyCodeH = KeyCode.H;

    public KeyCode keyCodeSpace = KeyCode.Space;

    mainCamera mainCamera;

    void Start () {
        // GameObject.Find returns null when no object has that name, so the GetComponent call
        // would then throw.
        mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
    }
}
