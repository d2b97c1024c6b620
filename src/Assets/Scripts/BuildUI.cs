/*
 * Drives the unit or building command panel: whichever of train unit, air support, building or
 * fire base was handed in last decides what the buttons do and which of them are locked. Start
 * builds lists that run parallel to abilityButton: animators, lock flags, reason codes and button
 * codes, and these are looked up by index from then on. While active, Update redraws the five
 * training-queue slots and the progress slider, then re-runs the lock rules for the current
 * target. Clicks arrive as numeric codes; getButtonIndex turns a code into a list index, and
 * locked or unknown codes are dropped before any action runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildUI : MonoBehaviour {

    public List<Button> queueButton;
    public List<Animator> queueButtonAnimator;
    /// <summary>
    /// One flag per queue button, filled with false in Start; no shown code sets it again.
    /// </summary>
    public List<bool> queueButtonLocked;

    public List<Button> abilityButton;
    public List<Animator> abilityButtonAnimator;
    public List<bool> abilityButtonLocked;
    /// <summary>
    /// Reason code per ability button, at the same index as abilityButton. getWarningString turns
    /// it into a message only while that button is locked, so reason 1 on a locked button shows
    /// "Need Power Plant."
    /// </summary>
    public List<int> reason;

    public List<Image> backGround;
    public List<Image> fill;
    public Slider slider;

    public TrainUnit trainUnit;
    public AirSupport airSupport;

    private bool isActive;

    private string playerId = "-1";
    private Vector3 hidePos = Config.HIDE_POS;

    private Build build;
    private Firebase firebase;
    private int queueCount;
    private mainCamera camera;

    public AbilityButton button;

    private Vector3 cd1Pos;

    /// <summary>
    /// Code of each ability button, taken from its InfoUI num. getButtonIndex searches this list to
    /// turn a click code into the index used by the lock, reason and animator lists.
    /// </summary>
    public List<int> abilityButtonCode;

    private Color temp;

    private UISound uiSound;

    private PlayerSet playerSet;
    private PlayerManager playerManager;
    private ToolManager tm;
    void Awake()
    {
        camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        button = GetComponentInChildren<AbilityButton>();

        uiSound = GameTool.getManagerTransform().GetComponent<UISound>();

        playerSet = GameTool.getPlayerSet();
        tm = GameTool.getToolManager();
        
    }

    

    // Use this for initialization
    void Start() {

        // Every queue slot image starts hidden; Update shows the slots again once a training queue
        // has entries.
        for (int i=0;i<backGround.Count;i++)
        {
            backGround[i].enabled = false;
            fill[i].enabled = false;
            if (queueButton.Count > 0)
            {
            }
        }
        
        for (int i=0;i<queueButton.Count;i++)
        {
            queueButtonAnimator.Add(queueButton[i].GetComponent<Animator>());
            queueButtonLocked.Add(false);
        }
        // These lists line up with abilityButton only if each ability button has an InfoUI. A
        // button without one adds a lock flag and an animator but no code, which shifts every
        // later code onto the wrong index.
        for (int i=0;i<abilityButton.Count;i++)
        {
            reason.Add(0);
            abilityButtonAnimator.Add(abilityButton[i].GetComponent<Animator>());
            abilityButtonLocked.Add(false);
            if (abilityButton[i].GetComponent<InfoUI>())
            {
                abilityButtonCode.Add(abilityButton[i].GetComponent<InfoUI>().num);
            }
        }

    }

    // Update is called once per frame
    void Update() {

        // Nothing is redrawn or re-locked until setActive(true) is called.
        if (isActive)
        {
            if (trainUnit != null && trainUnit.inTraining)
            {
                queueCount = trainUnit.trainQueue.Count;
                // The slot count is fixed at five, so backGround and fill need at least five
                // entries. With three units queued, slots 0 to 2 are shown and slots 3 and 4 are
                // hidden.
                for (int i=0;i<5;i++)
                {
                    if (i < queueCount)
                    {
                        backGround[i].enabled = true;
                        fill[i].enabled = true;
                    }
                    else
                    {
                        backGround[i].enabled = false;
                        fill[i].enabled = false;
                    }
                }
                slider.value = trainUnit.getCurrentProgress();
            }
            else if (trainUnit != null)
            {
                // When nothing is training, the slider is shown full and every slot is hidden.
                slider.value = 1;

                for (int i = 0; i < 5; i++)
                {
                    backGround[i].enabled = false;
                    fill[i].enabled = false;
                }
            }
            // Locks are worked out again every frame, so they follow building tiers as soon as
            // those change.
            restrictButtons();
        }
    }

    /// <summary>
    /// Clears the building, so restrictButtons falls through to the training rules. The fire base
    /// reference is left as it is.
    /// </summary>
    public void SetTrainUnit(TrainUnit trainUnit, string playerId)
    {
        build = null;
        this.trainUnit = trainUnit;
        this.playerId = playerId;
        playerManager = playerSet.getPlayerManager(playerId);
    }

    public void SetAirSupport(AirSupport airSupport, string playerId)
    {
        build = null;
        this.airSupport = airSupport;
        this.airSupport.playerId = playerId;
        playerManager = playerSet.getPlayerManager(playerId);
    }

    /// <summary>
    /// Clears the train unit and air support, so only the building rules apply next.
    /// </summary>
    public void SetBuild(Build build, string playerId)
    {
        this.build = build;
        trainUnit = null;
        this.airSupport = null;
        this.playerId = playerId;
        playerManager = playerSet.getPlayerManager(playerId);
    }

    public void SetFirebase(Firebase firebase, string playerId)
    {
        this.firebase = firebase;
        this.playerId = playerId;
        playerManager = playerSet.getPlayerManager(playerId);
    }

    /// <summary>
    /// Clears only the building and train unit; air support, fire base and player id stay as they
    /// were.
    /// </summary>
    public void SetEmpty()
    {
        build = null;
        trainUnit = null;
    }

    /// <summary>
    /// Routes a code by its range after the lock check: below 100 trains a unit, 100 to 199 is air
    /// support, 200 to 399 is a build order, and 400 to 499 does nothing. For example, 150 goes to
    /// AirSupportButtonClicked.
    /// </summary>
    public void ButtonClicked(int num)
    {
        if (!checkAbilityButton(num))
        {
            return;
        }

        if (num < 100)
        {
            TrainButtonClicked(num);
        }
        else if (num<200) //air support
        {
            AirSupportButtonClicked(num);
        }
        else if (num<400)
        {
            BuildButtonClicked(num);
        }
        else if (num < 500)
        {

        }
    }

    public void TrainButtonClicked(int num)
    {
        // A player id of "-1", the starting value, means no owner has been set yet, so the click
        // is ignored.
        if (playerId=="-1")
        {
            return;
        }
        if (!checkAbilityButton(num))
        {
            return;
        }
        uiSound.clickButton();
        trainUnit.AddToTrainQueue(num, playerId);
    }

    public void AirSupportButtonClicked(int num)
    {
        uiSound.clickButton();
        camera.clickAirSupportButton();
    }

    public void BuildButtonClicked(int num)
    {
        if (!checkAbilityButton(num))
        {
            return;
        }
        uiSound.clickButton();
        // The camera enters placement mode only when the building accepts the order.
        if (build.ClickBuild(num))
        {
            camera.clickBuildButton(num);
        }

    }

    public void QueueButtonClicked(int num)
    {
        if (playerId=="-1")
        {
            return;
        }
        // num is passed straight through to CancelUnitQueue.
        trainUnit.CancelUnitQueue(num);
    }

    public void setActive(bool input)
    {
        isActive = input;
    }


    /// <summary>
    /// The first set target wins: a fire base beats a building, and a building beats a train unit.
    /// </summary>
    public void restrictButtons()
    {
        if (firebase)
        {
            restrictFirebaseButton();
        }
        else if (build)
        {
            restrictBuildButton();
        }
        else if (trainUnit)
        {
            restrictTrainButton();
        }
    }

    public void refreshFirebaseInfo(Firebase fb)
    {
        firebase = fb;
        restrictFirebaseButton();
    }

    /// <summary>
    /// Gates ability buttons 0 and 1 together. They are locked with reason 3 once the fire base is
    /// upgraded, and with reason 1 if hasT2Building(playerId, 1) is false. Otherwise both are
    /// unlocked.
    /// </summary>
    public void restrictFirebaseButton()
    {
        if (firebase.upgraded)
        {
            setAbilityButtonLocked(0, true);
            setAbilityButtonLocked(1, true);
            reason[0] = 3;
            reason[1] = 3;
        }
        else if (!tm.hasT2Building(playerId,1))
        {
            setAbilityButtonLocked(0, true);
            setAbilityButtonLocked(1, true);
            reason[0] = 1;
            reason[1] = 1;
        }
        else
        {
            setAbilityButtonLocked(0, false);
            setAbilityButtonLocked(1, false);
            reason[0] = 0;
            reason[1] = 0;
        }
    }

    /// <summary>
    /// Panels with fewer than five ability buttons are left alone. Only button 4 is gated: it is
    /// locked with reason 1 before a tier-2 building exists and with reason 4 once a tier-3
    /// building exists, so it can be used only in between.
    /// </summary>
    public void restrictBuildButton()
    {
        if (abilityButton.Count < 5)
        {
            return;
        }

        if (!tm.hasT2Building(playerId))
        {
            setAbilityButtonLocked(4, true);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 0;
            reason[3] = 0;
            reason[4] = 1;
        }
        else if (tm.hasT3Building(playerId))
        {
            setAbilityButtonLocked(4, true);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 0;
            reason[3] = 0;
            reason[4] = 4;
        }
        else
        {
            setAbilityButtonLocked(4, false);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 0;
            reason[3] = 0;
            reason[4] = 0;
        }
    }

    /// <summary>
    /// Unlocks button groups by progress. With no tier-2 building, buttons 2 to 6 are locked with
    /// reason 1. With tier 2 but no tier 3, buttons 5 and 6 are locked with reason 2. With tier 3,
    /// button 6 stays locked with reason 6 until the player manager has item 1. Buttons 0 and 1 are
    /// never locked here. Any panel that gets this far needs at least seven buttons.
    /// </summary>
    public void restrictTrainButton()
    {
        if (abilityButton.Count < 3)
        {
            return;
        }
        // A panel with exactly three buttons is left without any restriction.
        if (abilityButton.Count == 3)
        {
            // spwan spot does not have to restrict
            return;
        }

        if (!tm.hasT2Building(playerId))
        {
            setAbilityButtonLocked(2, true);
            setAbilityButtonLocked(3, true);
            setAbilityButtonLocked(4, true);
            setAbilityButtonLocked(5, true);
            setAbilityButtonLocked(6, true);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 1;
            reason[3] = 1;
            reason[4] = 1;
            reason[5] = 1;
            reason[6] = 1;
        }
        else if (!tm.hasT3Building(playerId))
        {
            setAbilityButtonLocked(2, false);
            setAbilityButtonLocked(3, false);
            setAbilityButtonLocked(4, false);
            setAbilityButtonLocked(5, true);
            setAbilityButtonLocked(6, true);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 0;
            reason[3] = 0;
            reason[4] = 0;
            reason[5] = 2;
            reason[6] = 2;
        }
        else if (!playerManager.hasItem(1))
        {
            setAbilityButtonLocked(2, false);
            setAbilityButtonLocked(3, false);
            setAbilityButtonLocked(4, false);
            setAbilityButtonLocked(5, false);
            setAbilityButtonLocked(6, true);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 0;
            reason[3] = 0;
            reason[4] = 0;
            reason[5] = 0;
            reason[6] = 6;
        }
        else
        {
            setAbilityButtonLocked(2, false);
            setAbilityButtonLocked(3, false);
            setAbilityButtonLocked(4, false);
            setAbilityButtonLocked(5, false);
            setAbilityButtonLocked(6, false);
            reason[0] = 0;
            reason[1] = 0;
            reason[2] = 0;
            reason[3] = 0;
            reason[4] = 0;
            reason[5] = 0;
            reason[6] = 0;
        }
        
    }

    

    /// <summary>
    /// Returns the first index whose code matches, or -1 if no button has that code.
    /// </summary>
    private int getButtonIndex(int num)
    {
        int index = -1;
        for (int i=0;i<abilityButtonCode.Count;i++)
        {
            if (abilityButtonCode[i]==num)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    private int getAbilityButtonCode(int index)
    {
        return abilityButtonCode[index];
    }

    private bool checkAbilityButton(int num)
    {
        int index = getButtonIndex(num);
        // Returns false for unknown codes as well as locked ones, so callers need no separate -1
        // check.
        if (index==-1 || abilityButtonLocked[index])
        {
            return false;
        }
        return true;
    }

    public string getWarningString(int num)
    {
        int index = getButtonIndex(num);
        if (index==-1)
        {
            return string.Empty;
        }

        // An unlocked button never produces a warning, whatever its reason code.
        if (abilityButtonLocked[index])
        {
            switch (reason[index])
            {
                case 0: return string.Empty;
                case 1: return "Need Power Plant.";
                case 2: return "Need Command Center.";
                case 3: return "Have ready been upgraded.";
                case 4: return "Can only build one.";
                case 5: return "Need to active command ability: Special Force.";
                case 6: return "Need to capture the super mercenary camp.";
                default: return string.Empty;
            }
        }

        return string.Empty;

    }

    public void setAbilityButtonLocked(int index, bool input)
    {
        // Acts only when the flag actually changes, which is the same as
        // abilityButtonLocked[index] != input. This stops the animator from being retriggered
        // every frame by restrictButtons. Locking also fires "Normal" so that the button leaves
        // the pressed look.
        if ((!abilityButtonLocked[index] && input != false) || (abilityButtonLocked[index] && !input))
        {
            abilityButtonLocked[index] = input;
            abilityButtonAnimator[index].SetBool("Locked", input);
            if (input)
            {
                abilityButtonAnimator[index].SetTrigger("Normal");
            }
        }
    }

    public void pressAbilityButton(int index)
    {
        if (!abilityButtonLocked[index])
        {
            abilityButtonAnimator[index].SetTrigger("Pressed");
        }
    }

    /// <summary>
    /// A hotkey gives a position, not a code, so it is mapped back to the button's code and then
    /// goes through the same lock checks as a click.
    /// </summary>
    public void hotkeyClicked(int index)
    {
        int code = getAbilityButtonCode(index);
        ButtonClicked(code);
    }

    public void setButtonNormal(int num)
    {
        // No -1 check here, so num must belong to an existing button.
        int index = getButtonIndex(num);
        abilityButtonAnimator[index].SetTrigger("Normal");
        abilityButtonAnimator[index].Play("Normal");
    }

    public void setButtonPressed(int num)
    {
        int index = getButtonIndex(num);
        abilityButtonAnimator[index].SetTrigger("Pressed");
        abilityButtonAnimator[index].Play("Pressed");
    }
}
