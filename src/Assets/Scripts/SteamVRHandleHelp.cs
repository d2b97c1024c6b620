using UnityEngine;

// The help labels around the SteamVR controller (trigger, menu, grip, touchpad), opened by the help button of GameInfoPanel.
public class SteamVRHandleHelp : MonoBehaviour
{
    public void show(bool input)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(input);
        }
    }
}
