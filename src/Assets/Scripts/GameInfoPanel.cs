/*
 * Runs the in-game info bar: resources, timer, population, attack-move toggle, camera height and
 * mission shortcut. In VR mode, Start finds three towers named Tower1 to Tower3. Each frame,
 * Update counts how many each player owns, writes those counts into players "1" and "2" as their
 * scores and lights up to three icons per side. writePopText starts a red flash on the population
 * text when no population room is left, and Update plays out that flash. The camera reference
 * comes in through setCamera and the player manager through setPlayerManager, so both must be set
 * before the methods that use them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameInfoPanel : MonoBehaviour
{

    public TimeWriter timeWriter;
    public Text resourceText;
    public Text populartionText;
    public Button attackMoveStatusButton;
    public Text attackMoveStatusButtonText;
    public Button cameraStatusButton;
    public Text cameraStatusButtonText;
    public Button helpButton;
    public Text helpButtonText;
    public SteamVRHandleHelp handle;
    public Button missionTargetButtonVR;

    public List<Image> player1IconList = new List<Image>();
    public List<Image> player2IconList = new List<Image>();

    private mainCamera mainCamera;

    private int player1Score;
    private int player2Score;

    private bool isAttackMoveMode = true;
    private int cameraStatus = 1; // 1 - low, 2 - high

    private List<Tower> towerList = new List<Tower>();

    /// <summary>
    /// Read once when the component is created, so later changes to Option.runVR do not switch this
    /// panel's mode.
    /// </summary>
    private bool isVR = Option.runVR;

    private PlayerSet playerSet;
    private PlayerManager playerManager;

    private Color startPopTextColor;
    /// <summary>
    /// Each flash cycle lasts popWarningTime and there are popWarnigCount cycles: three red pulses
    /// of 0.75 seconds each.
    /// </summary>
    private Color alertPopTextColor = Color.red;
    private float popWarningTime = 0.75f;
    private int popWarnigCount = 3;
    private float popWarningTimer;
    private Color tempPopTextColor;
    private int tempWarningCount;

    void Start()
    {
        if (isVR)
        {
            attackMoveStatusButtonText = attackMoveStatusButton.GetComponentInChildren<Text>();
            cameraStatusButtonText = cameraStatusButton.GetComponentInChildren<Text>();
            if (isAttackMoveMode)
            {
                attackMoveStatusButtonText.text = "Attack Move is On";
            }
            else
            {
                attackMoveStatusButtonText.text = "Attack Move is Off";
            }

            if (cameraStatus==1)
            {
                cameraStatusButtonText.text = "Camera: Near";
            }
            else if (cameraStatus==2)
            {
                cameraStatusButtonText.text = "Camera: Middle";
            }
            else if (cameraStatus==3)
            {
                cameraStatusButtonText.text = "Camera: Far";
            }

            // Tower objects must exist under these exact names when Start runs.
            for (int i=1;i<4;i++)
            {
                towerList.Add(GameObject.Find("Tower"+i.ToString()).GetComponent<Tower>());
            }
        }

        playerSet = GameObject.Find("manager").GetComponent<PlayerSet>();
        startPopTextColor = populartionText.color;
        // Matches the alert colour's alpha to the text's, so that the flash changes hue but not
        // transparency.
        alertPopTextColor.a = startPopTextColor.a;
    }

    void Update()
    {
        if (isVR)
        {
            // Scores are counted from zero each frame, so a captured or lost tower shows up on the
            // next frame.
            player1Score = 0;
            player2Score = 0;
            for (int i = 0; i < towerList.Count; i++)
            {
                if (towerList[i].ownerId == "1")
                {
                    player1Score++;
                }
                else if (towerList[i].ownerId == "2")
                {
                    player2Score++;
                }
            }
            playerSet.getPlayerManager("1").currentScore = player1Score;
            playerSet.getPlayerManager("2").currentScore = player2Score;

            refreshPlayerIcon();
        }

        // The first half of each cycle blends toward red and the second half blends back. At timer
        // 0.5 that is the first half, with t = (0.75 - 0.5) / 0.375, about 0.67.
        if (tempWarningCount>0 && popWarningTimer>0)
        {
            if (popWarningTimer > popWarningTime / 2)
            {
                tempPopTextColor = Color.Lerp(startPopTextColor, alertPopTextColor, (popWarningTime - popWarningTimer) / (popWarningTime / 2));
                populartionText.color = tempPopTextColor;
            }
            else
            {
                tempPopTextColor = Color.Lerp(alertPopTextColor, startPopTextColor, (popWarningTime / 2f - popWarningTimer) / (popWarningTime / 2));
                populartionText.color = tempPopTextColor;
            }
            popWarningTimer -= Time.deltaTime;
            // Each cycle ends by restoring the original colour. The timer restarts only while
            // pulses remain.
            if (popWarningTimer<=0)
            {
                tempWarningCount--;
                populartionText.color = startPopTextColor;
                if (tempWarningCount > 0)
                {
                    popWarningTimer = popWarningTime;
                }
            }
        }
        
    }

    public void writeResourceText(int input)
    {
        resourceText.text = input.ToString();
    }

    public void updateTimer(float input)
    {
        timeWriter.loadTimer(input);
    }

    public void clickAttackMoveStatusButton()
    {
        if (isAttackMoveMode)
        {
            isAttackMoveMode = false;
        }
        else
        {
            isAttackMoveMode = true;
        }

        if (isAttackMoveMode)
        {
            attackMoveStatusButtonText.text = "Attack Move is On";
        }
        else
        {
            attackMoveStatusButtonText.text = "Attack Move is Off";
        }
    }

    public bool getAttackMoveMode()
    {
        return isAttackMoveMode;
    }

    /// <summary>
    /// Steps between the two heights, 1 then 2 and back to 1. mainCamera must already be set
    /// through setCamera.
    /// </summary>
    public void clickCameraStatusButton()
    {
        cameraStatus++;
        if (cameraStatus>2)
        {
            cameraStatus = 1;
        }
        mainCamera.changeCameraStatusVR(cameraStatus);
        if (cameraStatus == 1)
        {
            cameraStatusButtonText.text = "Camera: Low";
        } 
        else if (cameraStatus == 2)
        {
            cameraStatusButtonText.text = "Camera: High";
        }
    }

    public void changeCameraStatus(int input)
    {
        cameraStatus = input;
        // Any value above 2 falls back to 1. Values below 1 pass through but update no label.
        if (cameraStatus > 2)
        {
            cameraStatus = 1;
        }
        mainCamera.changeCameraStatusVR(cameraStatus);
        if (cameraStatus == 1)
        {
            cameraStatusButtonText.text = "Camera: Low";
        }
        else if (cameraStatus == 2)
        {
            cameraStatusButtonText.text = "Camera: High";
        }
    }

    public int getCameraStatus()
    {
        return cameraStatus;
    }

    public void setCamera(mainCamera input)
    {
        mainCamera = input;
        if (Option.runVR)
        {
            // Takes the camera's current status so that the label matches the camera.
            cameraStatus = mainCamera.getVRCameraStatus();
            if (cameraStatus == 1)
            {
                cameraStatusButtonText.text = "Camera: Low";
            }
            else if (cameraStatus == 2)
            {
                cameraStatusButtonText.text = "Camera: High";
            }
        }
    }

    public void refreshPlayerIcon()
    {
        // Player 1 with a score of 2 gets icons 0 and 1 lit and icon 2 hidden. Each icon list
        // needs at least three entries.
        for (int i=0;i<3;i++)
        {
            if (player1Score>i)
            {
                player1IconList[i].enabled = true;
            }
            else
            {
                player1IconList[i].enabled = false;
            }

            if (player2Score>i)
            {
                player2IconList[i].enabled = true;
            }
            else
            {
                player2IconList[i].enabled = false;
            }
        }
    }


    public void writePopText()
    {
        // Zero or negative free room starts the flash at full red, with a new set of three pulses.
        if (playerManager.getRestPop()<=0)
        {
            populartionText.color = alertPopTextColor;
            tempWarningCount = popWarnigCount;
            popWarningTimer = popWarningTime;
        }
        else
        {
            populartionText.color = startPopTextColor;
        }
        populartionText.text = playerManager.getCurrentPop().ToString() + " / " + playerManager.getMaxPop().ToString();
    }

    public void setPlayerManager(PlayerManager input)
    {
        playerManager = input;
    }

    public void clickHelpButton()
    {
        handle.show(true);
    }

    public void clickMissionTargetButton()
    {
        // Vector3.zero stands for no current mission, and the camera does not move for it.
        if (playerSet.getCurrentMissionPosition() != Vector3.zero)
        {
            mainCamera.moveCamera(playerSet.getCurrentMissionPosition());
        }
    }

    public void removeMissionTargetButton()
    {
        if (missionTargetButtonVR)
        {
            missionTargetButtonVR.gameObject.SetActive(false);
        }
    }
}
