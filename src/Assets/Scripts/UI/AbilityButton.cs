/*
 * Forwards a clicked button number to the assigned BuildUI, and at Start collects its Button, the
 * child Slider used for the cooldown effect and that slider's local position.
 */
using UnityEngine;
using UnityEngine.UI;
public class AbilityButton : MonoBehaviour
{
    public BuildUI buildUI;
    public bool locked;
    private Vector3 hidePos = Config.HIDE_POS;
    private Button button;
    private Slider cd;  //cooling down effects
    private float cdTime;
    private float cdTimer;
    private Vector3 cdPos;
    private float result;
    private AirSupport airSupport;

    private void Start()
    {
        button = GetComponent<Button>();
        cd = GetComponentInChildren<Slider>();
        cdPos = cd.transform.localPosition;
    }

    private void Update()
    {
        // buildUI must be assigned, since it is read every frame.
        airSupport = buildUI.airSupport;
        if (airSupport)
        {
        }
    }

    public void clicked(int num)
    {
        buildUI.ButtonClicked(num);
    }
}
