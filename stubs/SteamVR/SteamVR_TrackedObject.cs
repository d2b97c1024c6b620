// Stands in for the SteamVR plugin's SteamVR_TrackedObject: a headset or controller posed by its transform,
// which the host sets; the laser points along the transform's forward.
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour
{
	public enum EIndex { None = -1, Hmd, Device1, Device2, Device3, Device4 }
	public EIndex index;
	public bool isValid = true;

	public Vector3 getLaserDirection() { return transform.forward; }
}
