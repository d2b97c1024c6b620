/*
 * Flies a weapon add-on to a firebase and installs it. Firebase.createFirebaseWeaponRPC spawns
 * this helicopter and calls loadCargo, which shows the chosen cargo model, works out where the
 * helicopter must hover, sets a far-off return point and shows the ropes. unloadCargo then hides
 * the cargo and turns on the matching addon weapon on the target's Firebase, and backToPosition
 * sends the HelicopterCommander to the return point. FixedUpdate runs a lifetime countdown, unless
 * connectType is 2, and keeps the crane hand level.
 */
using UnityEngine;

public class Carrier : MonoBehaviour
{
    public Transform cranehand;
    private Vector3 initialPos;
    public GameObject[] cargo;
    public Vector3 targetPos;
    public bool isBack;
    private Vector3 backPos;
    private HelicopterCommander commander;
    private Propeller propeller;
    private Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// Seconds of fixed-step time before the carrier destroys itself.
    /// </summary>
    private float timer = 60f;
    private UnitStatusControl targetUnit;
    private int connectType = 0; // 0 is in the sky, 1 is back, 2 is on it's feet
    public GameObject ropes;
    private int currentCargoId = -1;
    // Use this for initialization
    void Awake()
    {
        commander = GetComponent<HelicopterCommander>();
        propeller = GetComponent<Propeller>();
        initialPos = transform.position;
        activeCraneHand(false);
    }

    void FixedUpdate()
    {

        if(connectType == 2)
        {
            return;
        }
        // Once the timer reaches zero, a one-second delayed Destroy is issued on every later step.
        if (timer > 0f)
        {
            timer -= Time.fixedDeltaTime;
        } else
        {
            Destroy(this.gameObject, 1.0f);
        }

        // Zeroing the x and z parts of the rotation drops pitch and roll and keeps the heading, so
        // the crane hand hangs level while the helicopter tilts.
        rotation = cranehand.rotation;
        rotation.x = 0f;
        rotation.z = 0f;
        cranehand.rotation = rotation;
    }

    public void loadCargo(UnitStatusControl input, int weaponId, Vector3 inputPosition)
    {
        if (input)
        {
            targetUnit = input;
            currentCargoId = weaponId;
            // A weaponId past the end of cargo skips the model and leaves targetPos unchanged.
            // Only ids 0 to 2 have a case.
            if(cargo != null && cargo.Length > currentCargoId){
                switch(currentCargoId)
                {
                    case 0:
                        cargo[0].SetActive(true);
                        // Subtracting the cargo's offset from the helicopter gives the hover point
                        // that puts the cargo on the mount. For example, cargo 5 below the
                        // helicopter and a mount at (10,2,10) give targetPos (10,7,10).
                        targetPos = inputPosition - (cargo[0].transform.position - transform.position);
                    break;
                    case 1:
                        cargo[1].SetActive(true);
                        targetPos = inputPosition - (cargo[1].transform.position - transform.position);
                    break;
                    case 2:
                        cargo[2].SetActive(true);
                        targetPos = inputPosition - (cargo[2].transform.position - transform.position);
                    break;
                }
            } 
            // Extends the line from targetPos through the spawn point 100 times further out. For
            // example, spawn (0,0,-30) and target (0,0,0) give backPos (0,0,-3030).
            backPos = initialPos + 100 * (initialPos - targetPos);
            activeCraneHand(true);
        }
    }

    public void unloadCargo()
    {

        // Nothing is installed if the target firebase is gone or dead. The ropes then stay shown.
        if (targetUnit != null && !targetUnit.isDead)
        {
            if(cargo != null && cargo.Length > currentCargoId)
            {
                switch(currentCargoId)
                {
                    case 0:
                        cargo[0].SetActive(false);
                    break;
                    case 1:
                        cargo[1].SetActive(false);
                    break;
                    case 2:
                        cargo[2].SetActive(false);
                    break;
                }
            }
            Firebase firebase = targetUnit.GetComponent<Firebase>();
            // Setting weaponInstalled here is what lets FireBaseCommander start scanning for
            // enemies without a garrison.
            if (firebase && firebase.addonWeapon != null && firebase.addonWeapon.Length > currentCargoId)
            {
                firebase.addonWeapon[currentCargoId].SetActive(true);
                firebase.currentWeapon = firebase.addonWeapon[currentCargoId].transform;
                firebase.weaponInstalled = true;
                targetUnit.activeUnit();
            }
            activeCraneHand(false);
        }
    }

    public void backToPosition()
    {
        commander.MoveToPosition(backPos);
    }

    private void activeCraneHand(bool input)
    {
        if (ropes)
        {
            ropes.SetActive(input);
            if (input)
            {
                LineRenderer[] tempRenderers = ropes.GetComponentsInChildren<LineRenderer>();
                if (tempRenderers != null && tempRenderers.Length > 0)
                {
                    for (int a = 0; a < tempRenderers.Length; a++)
                    {
                        // Point 0 sits at the renderer's own origin and point 1 at the carrier's
                        // position in the renderer's local space, so each rope spans from its
                        // attachment to the carrier.
                        tempRenderers[a].SetPosition(0, Vector3.zero);
                        tempRenderers[a].SetPosition(1, tempRenderers[a].transform.InverseTransformPoint(transform.position));
                    }
                }
            }
        }
    }

}
