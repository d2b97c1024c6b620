/*
 * Shows the end-of-match panel. Each show method fills in the result text and starts a 2.5 second
 * fade-in, which Update plays out. In a campaign, showCampaignEndGamePanel also compares the time
 * left with a best record saved per map. When the record is beaten, Update runs a second stage: it
 * waits, then slides the current score panel onto the best-record panel while fading out the old
 * labels. Awake keeps the campaign manager only when it reports itself active; without one, the
 * record titles stay blank.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndGamePanel : MonoBehaviour {

    public Text endGameText;
    public Text endGameReasonText;
    public Text bestRecordTitle;
    public TimeWriter bestRecordTimer;
    public Text currentScoreTitle;
    public TimeWriter currentScoreTimer;
    public Transform bestRecordPanel;
    public Transform currentScorePanel;

    public Vector3 bestRecordPanelPos;
    public Vector3 currentScorePanelPos;

    private float bestRecord;
    private float currentScore;
    private bool isMission;

    private float changeTime1 = 2f;
    private float changeTime2 = 1f;
    private float changeTimer2 = 1f;
    private float textTime = 2.5f;
    private float timer;
    private bool started;
    private float factor;
    private Color tempColor;
    private Color tempColor2;

    private CampaignManager cm;
    private ToolManager tm;

    private bool breakRecord;

    // Use this for initialization
    void Awake () {
        tempColor = endGameText.color;
        // The fade starts from the text's own colour at zero alpha.
        tempColor.a = 0;

        GameObject campaignManagerObj = GameObject.Find("CampaignManager");
        if (campaignManagerObj)
        {
            cm = campaignManagerObj.GetComponent<CampaignManager>();

            // A manager that is present but not active counts as no campaign, so no records are
            // read or saved.
            if (cm && cm.isActived)
            {

            }
            else
            {
                cm = null;
            }
        }

        tm = GameTool.getToolManager();
        
		if (cm == null)
        {
            bestRecordTitle.text = string.Empty;
            currentScoreTitle.text = string.Empty;
        }
    }
	
	// Update is called once per frame
	void Update () {

        // The fade-in runs with factor = (2.5 - timer) / 2.5, so at timer 1.25 the text is half
        // visible. It holds at full alpha after that.
        if (started)
        {
            if (timer>0)
            {
                timer -= Time.deltaTime;
                factor = (textTime - timer) * 1f / textTime;
                tempColor.a = factor * 1f;
                endGameText.color = tempColor;
                endGameReasonText.color = tempColor;
            }
            else
            {
                tempColor.a = 1f;
                endGameText.color = tempColor;
                endGameReasonText.color = tempColor;
            }
        }

        // The record animation also writes tempColor, which this fade uses too.
        if (breakRecord)
        {
            // Stage one waits for changeTime1, two seconds. When it runs out, the colours are
            // captured and both TimeWriters are disabled so that they stop rewriting their boards.
            if (changeTime1 > 0)
            {
                changeTime1 -= Time.deltaTime;
                if (changeTime1 <= 0)
                {
                    changeTimer2 = changeTime2;
                    tempColor = currentScoreTitle.color;
                    tempColor2 = currentScoreTimer.board.color;

                    bestRecordTimer.enabled = false;
                    currentScoreTimer.enabled = false;

                }
            }
            else if (changeTimer2 > 0)
            {
                // Stage two runs for changeTime2, one second. Halfway through, the panel is midway
                // between the two saved positions and both labels are at half alpha.
                changeTimer2 -= Time.deltaTime;
                factor = (changeTime2 - changeTimer2) / changeTime2;
                currentScorePanel.localPosition = Vector3.Lerp(currentScorePanelPos, bestRecordPanelPos, factor);

                tempColor.a = Mathf.Lerp(1f, 0f, factor);
                currentScoreTitle.color = tempColor;
                tempColor2.a = Mathf.Lerp(1f, 0f, factor);
                bestRecordTimer.board.color = tempColor2;
            }
            else
            {
                // The final state is set exactly, since the last frame of stage two can stop short
                // of factor 1.
                currentScorePanel.localPosition = bestRecordPanelPos;
                tempColor.a = 0;
                currentScoreTitle.color = tempColor;
                tempColor2.a = 0;
                bestRecordTimer.board.color = tempColor2;
            }
        }

    }

    public void showEndGamePanel(bool isVictory, int reason)
    {
        endGameText.enabled = true;
        endGameReasonText.enabled = true;
        bestRecordTitle.text = string.Empty;
        currentScoreTitle.text = string.Empty;
        // Reason 1 means a base was destroyed and 2 means time ran out with a point count. Any
        // other value leaves the reason text as it was before.
        if (!Option.languageCN)
        {
            if (isVictory)
            {
                endGameText.text = "Victory";
                if (reason == 1)
                {
                    endGameReasonText.text = "Enemy base destroyed";
                }
                else if (reason == 2)
                {
                    endGameReasonText.text = "Capture more points when time out";
                }
            }
            else
            {
                endGameText.text = "Defeated";
                if (reason == 1)
                {
                    endGameReasonText.text = "Base destroyed";
                }
                else if (reason == 2)
                {
                    endGameReasonText.text = "Capture less points when time out";
                }
            }
        }
        else
        {
            if (isVictory)
            {
                endGameText.text = Language.CN_VICTORY;
                if (reason == 1)
                {
                    endGameReasonText.text = Language.CN_VICTORY_1;
                }
                else if (reason == 2)
                {
                    endGameReasonText.text = Language.CN_VICTORY_2;
                }
            }
            else
            {
                endGameText.text = Language.CN_FAILED;
                if (reason == 1)
                {
                    endGameReasonText.text = Language.CN_FAILED_1;
                }
                else if (reason == 2)
                {
                    endGameReasonText.text = Language.CN_FAILED_2;
                }
            }
        }
        // Resetting the timer restarts the fade every time a panel is shown.
        timer = textTime;
        started = true;
    }

    /// <summary>
    /// Only reason 1 uses a Language entry; reason 2 is written as fixed English text.
    /// </summary>
    public void showDrawGamePanel(int reason)
    {
        
        endGameText.text = "Draw Game";
        bestRecordTitle.text = string.Empty;
        currentScoreTitle.text = string.Empty;
        if (reason == 1)
        {
            endGameReasonText.text = Language.CN_DRAW_1;
        }
        else if (reason == 2)
        {
            endGameReasonText.text = "Capture equal points when time out";
        }
        timer = textTime;
        started = true;
    }

    public void showCampaignEndGamePanel(bool isVictory)
    {
        endGameText.enabled = true;
        endGameReasonText.enabled = false;
        bestRecordTitle.enabled = true;
        bestRecordTimer.GetComponent<Text>().enabled = true;
        currentScoreTitle.enabled = true;
        currentScoreTimer.GetComponent<Text>().enabled = true;

        // Both positions are captured before any movement, since the record animation moves
        // between them.
        bestRecordPanelPos = bestRecordPanel.localPosition;
        currentScorePanelPos = currentScorePanel.localPosition;

        if (!Option.languageCN)
        {
            if (isVictory)
            {
                endGameText.text = "Mission Accomplished";
                endGameReasonText.text = string.Empty;
            }
            else
            {
                endGameText.text = "Mission Failed";
                endGameReasonText.text = string.Empty;
            }

            bestRecordTitle.text = "Best Record: ";
            currentScoreTitle.text = "Time Left: ";
        }
        else
        {
            if (isVictory)
            {
                endGameText.text = Language.CN_MISSION_ACCOMPLISHED;
                endGameReasonText.text = string.Empty;
            }
            else
            {
                endGameText.text = Language.CN_MISSION_FAILED;
                endGameReasonText.text = string.Empty;
            }

            bestRecordTitle.text = Language.CN_MISSION_BEST_RECORD_TITLE;
            currentScoreTitle.text = Language.CN_MISSION_TIME_LEFT_TITLE;
        }

        if (cm)
        {
            bestRecord = loadBestRecord();
            // Zero or less is treated as no record yet. That covers a map with no saved value if
            // Saving returns 0 for a missing key.
            if (bestRecord > 0)
            {
                bestRecordTimer.loadTimer(bestRecord);
            }
            else
            {
                bestRecordTimer.board.text = "--:--:--";
            }
            currentScore = cm.taskManager.getCurrentScore();
            currentScoreTimer.loadTimer(currentScore);
            // A higher time left is better. For example, a stored 40 against a current 55 saves 55
            // and starts the record animation.
            if (currentScore > bestRecord)
            {
                breakRecord = true;
                bestRecord = currentScore;
                saveBestRecord(bestRecord);
            }
        }

        isMission = true;
        timer = textTime;
        started = true;
    }

    // best record
    private float loadBestRecord()
    {

        return getBestRecord();
    }

    private float getBestRecord()
    {
        // Records are stored under the map id as a string, so each map keeps one best value.
        int mapId = GameTool.getMapId(SceneManager.GetActiveScene().name);

        return Saving.getFloat(mapId.ToString());
        
    }

    private void saveBestRecord(float input)
    {
        int mapId = GameTool.getMapId(SceneManager.GetActiveScene().name);

        Saving.setFloat(mapId.ToString(), input);
    }
}
