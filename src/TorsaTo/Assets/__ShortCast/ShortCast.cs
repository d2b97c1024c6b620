/*
 * Drives a row of ability buttons that each call an air support and then wait out their own
 * cooldown. Start builds parallel per-slot lists indexed like buttons and shows every slot as
 * empty. setPlayer must then bind the current player's AirSupport; FixedUpdate does nothing until
 * it is set. registerNewButton fills slots in order from talent data. clickButton copies the
 * slot's types onto the AirSupport and hands targeting to the camera; activeCoolDown then starts
 * the cooldown on that slot, and FixedUpdate counts it down, driving the slider, until the button
 * is reactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class ShortCast : MonoBehaviour
{
    public PlayerManager playerManager;
    public PlayerSet playerSet;
    public string playerId = string.Empty;
    public string teamId = string.Empty;
    public AirSupport airSupport;

    public Button[] buttons;
    /// <summary>
    /// sliders, airSupportTypes and targetTypes are indexed with the same slot numbers as buttons.
    /// </summary>
    public Slider[] sliders;
    public List<Image> buttonImages = new List<Image>();
    public List<Image> buttonBackgrounds = new List<Image>();
    public List<Vector3> buttonPos = new List<Vector3>();

    /// <summary>
    /// created marks filled slots and actived gates clicks; cooldowns holds each slot's full
    /// cooldown in seconds and cooldownTimers the time left.
    /// </summary>
    public List<bool> created = new List<bool>();
    public List<bool> actived = new List<bool>();
    public List<float> cooldowns = new List<float>();
    public List<float> cooldownTimers = new List<float>();

    public int[] airSupportTypes;
    public int[] targetTypes;

    private Vector3 hidePos = Config.HIDE_POS;
    /// <summary>
    /// Count of filled slots, which is also the index of the next slot registerNewButton fills.
    /// </summary>
    public int activeButtonNum;

    public AudioClip repairSound;
    private AudioSource audio;

    private mainCamera camera;
    /// <summary>
    /// Slot of the last accepted click; activeCoolDown starts the cooldown on this slot.
    /// </summary>
    private int currentPressedButtonNum;

    private List<ButtonHighlighter> buttonHighlighters = new List<ButtonHighlighter>();

    void Start()
    {
        this.playerSet = GameTool.getPlayerSet();

        for (int i = 0; i < this.buttons.Length; i++)
        {
            this.buttonHighlighters.Add(this.createButtonHighlighter(this.buttons[i]));
            this.buttonPos.Add(this.buttons[i].transform.localPosition);
            this.buttonImages.Add(this.buttons[i].GetComponent<Image>());
            // Each button needs a child named "Image"; that child is the background shown only for
            // filled slots.
            this.buttonBackgrounds.Add((this.buttons[i].transform.Find("Image")).GetComponent<Image>());
            this.hide(i);
            // Placeholder cooldown of 1 second until registerNewButton sets the talent's value;
            // slots start active with no time left.
            this.cooldowns.Add(1f);
            this.cooldownTimers.Add(0);
            this.created.Add(false);
            this.actived.Add(true);
        }

        this.camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        this.audio = this.camera.transform.Find("shortCastSound").GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (this.airSupport)
        {
            for (int i = 0; i < this.buttons.Length; i++)
            {
                // Only filled slots with time left count down. Each tick keeps the button disabled
                // and sets the slider to the fraction left, e.g. 3 of 6 seconds gives 0.5.
                if (this.created[i] && this.cooldownTimers[i] > 0f)
                {
                    this.buttons[i].animator.Play("Disabled");

                    this.actived[i] = false;
                    this.cooldownTimers[i] -= Time.fixedDeltaTime;
                    this.sliders[i].value = this.cooldownTimers[i] / this.cooldowns[i];

                    // Reaching zero reactivates the button; the timer stays at or just below zero,
                    // so the outer test stops the countdown.
                    if (this.cooldownTimers[i] <= 0f)
                    {
                        this.actived[i] = true;
                        this.abilityActived(i);
                    }
                }
            }
        }
    }

    public void setPlayer()
    {
        this.playerId = this.playerSet.getCurrentPlayerId();
        this.playerManager = this.playerSet.getPlayerManager(this.playerId);
        this.teamId = this.playerManager.teamId;

        this.airSupport = this.playerManager.transform.GetComponentInChildren<AirSupport>();
        this.airSupport.playerId = this.playerId;
        this.airSupport.teamId = this.teamId; 
        this.airSupport.shortCast = this;
        this.airSupport.setInfo(this.playerManager);


        // The camera gets the same AirSupport, so targeting after a button click acts on this
        // player's support.
        this.camera.setAirSupport(this.airSupport);
    }

    private void hide(int num)
    {
        Sprite image = Resources.Load(Config.PREFAB_PATH_ICON_TALENT + "talent_empty", typeof(Sprite)) as Sprite;
        this.buttonImages[num].overrideSprite = image;
        this.buttonBackgrounds[num].enabled = false; 
    }

    private void hideSlider(int num)
    {
        // Parks the slider at the shared hide position in world space; resetSilder brings it back
        // to its parent's origin.
        this.sliders[num].transform.position = this.hidePos;
    }

    private void resetSilder(int num)
    {
        this.sliders[num].transform.localPosition = Vector3.zero;
    }

    private void registerButton(int num)
    {
        this.created[num] = true;
        // activeButton runs first, hiding the slider and opening the highlighter with 2 if it is
        // closed.
        this.activeButton(num);

        this.activeButtonNum++;
    }

    public void registerNewButton(int talentId)
    {
        TalentDataSet td = UnitData.ud.getTalentData(talentId);

        // registerButton increments activeButtonNum, so below the new slot is activeButtonNum - 1:
        // with two slots filled, this talent goes into index 2.
        this.registerButton(this.activeButtonNum);

        Sprite image = Resources.Load(Config.PREFAB_PATH_ICON_TALENT + td.iconPath, typeof(Sprite)) as Sprite;
        this.buttonImages[this.activeButtonNum - 1].overrideSprite = image;
        this.buttonBackgrounds[this.activeButtonNum - 1].enabled = true;
        this.airSupportTypes[this.activeButtonNum - 1] = td.airSupportType;
        this.targetTypes[this.activeButtonNum - 1] = td.targetType;

        this.cooldowns[this.activeButtonNum - 1] = td.airSupportCoolDownTime;

        // Opens the highlighter again with 1, after activeButton may already have opened it with
        // 2.
        this.buttonHighlighters[this.activeButtonNum - 1].open(1);
    }

    private void freezeButton(int num)
    {
        this.buttons[num].animator.Play("Disabled");
        this.resetSilder(num);
        // Setting the timer to the full cooldown makes FixedUpdate count it down from the next
        // tick, with the slider back in view.
        this.cooldownTimers[num] = this.cooldowns[num];
    }

    public bool isButtonActive(int num)
    {
        return this.actived[num];
    }

    private void activeButton(int num)
    {
        this.buttons[num].animator.Play("Normal");
        this.hideSlider(num);

        if (this.buttonHighlighters[num].isActive == false)
        {
            this.buttonHighlighters[num].open(2);
        }
    }

    private void abilityTriggered(int num)
    {
        this.freezeButton(num);
        this.actived[num] = false;
    }

    private void abilityActived(int num)
    {
        this.activeButton(num);
    }

    public void clickButton(int num)
    {
        if(this.isButtonActive(num) == false)
        {
            // Clicks on a slot still cooling down are ignored.
            return;
        }

        this.airSupport.airSupportType = this.airSupportTypes[num];
        this.airSupport.targetType = this.targetTypes[num];
        this.currentPressedButtonNum = num;
        // The cooldown does not start here; it starts when activeCoolDown is called, using the
        // slot stored above.
        this.camera.clickAirSupportButton();

        if (this.buttonHighlighters[num].isActive)
        {
            this.buttonHighlighters[num].close();
        }
    }

    // call airsupport without using button
    public void callAirSupport(int input, Vector3 targetPos)
    {
        // Leaves targetType and every cooldown untouched.
        this.airSupport.airSupportType = input;
        this.airSupport.castToGround(targetPos);
    }

    public void activeCoolDown()
    {
        this.abilityTriggered(this.currentPressedButtonNum);
    }

    public ButtonHighlighter createButtonHighlighter(Button button)
    {
        if (button)
        {
            GameObject buttonHighlighterObject;
            // Option.runVR picks between the flat and the VR highlighter prefab.
            if (Option.runVR == false)
            {
                buttonHighlighterObject = Instantiate(Resources.Load(Config.BUTTON_HIGHLIGHTER_PATH), button.transform.position, Quaternion.identity) as GameObject;
            }
            else
            {
                buttonHighlighterObject = Instantiate(Resources.Load(Config.BUTTON_HIGHLIGHTER_VR_PATH), button.transform.position, Quaternion.identity) as GameObject;
            }
            
            // Parented to the button so it moves with it.
            buttonHighlighterObject.transform.parent = button.transform;
            return buttonHighlighterObject.GetComponent<ButtonHighlighter>();
        }

        // With no button, Start adds this null to buttonHighlighters at that slot.
        return null;
    }

    public void playSound(int type)
    {
        switch (type)
        {
            // Only type 1 plays a sound; every other value does nothing.
            case 1: // repair
                this.audio.clip = this.repairSound;
                this.audio.Play();
                break;

            default:
                break;
        }
    }
}
