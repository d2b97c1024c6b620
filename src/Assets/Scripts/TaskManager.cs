/*
 * Runs a timed sequence of tasks and drives the mission HUD for them. Awake picks the candidate
 * first tasks, and setupTask must then be called: it chooses one first task plus an optional
 * follow-up, destroys the unused ones, caches the UI objects and sets begin. After that,
 * FixedUpdate runs a tip state machine held in tipStep (fade in, type out, fade out). While no tip
 * is shown, the same method counts down the task timer and polls the current task's objectives.
 * Finishing a task either shows its end tip or loads the next task directly, and campaign success
 * or failure is reported through an optional CampaignManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Nothing in FixedUpdate runs until this is true; setupTask sets it only after every UI
    /// reference has been cached.
    /// </summary>
    public bool begin;   
    public bool isCompleted;
    public Task currentTask;
    public AudioClip objectiveCompletedSound;
    public AudioClip taskBeginSound;
    public AudioClip taskCompletedSound;
    public Task[] testTasks;
    public Task[] availableTask;
    public Task[] availableTaskVR;

    /// <summary>
    /// -1 means no task has been loaded yet; loadTask increments it before starting each task, so
    /// the first task is index 0.
    /// </summary>
    public int currentTaskIndex = -1;

    int maxObjectiveNum = 3;
    TimeWriter currentTaskTimeBoard;
    float currentTaskTime;
    float currentTaskTimer;
    List<Task> taskList = new List<Task>();

    Transform objectivePanel;
    Transform tipPanel;
    Vector3 taskPanelStartPos;
    Vector3 objectivePanelStartPos;
    Vector3 tipPanelStartPos;
    /// <summary>
    /// Panels are hidden by moving them far off screen rather than being deactivated, so their
    /// saved start positions can be restored later.
    /// </summary>
    Vector3 hidePos = new Vector3(-100000, -100000, -100000);

    Text objectiveTitleText;

    List<Transform> objectivePanelList = new List<Transform>();
    List<Vector3> objectivePanelStartPosList = new List<Vector3>();
    List<Text> description = new List<Text>();
    List<Image> icon = new List<Image>();

    Text tipText;
    Image tipImage;

    AudioSource audio;

    Color tipImageStartColor;
    Color tipImageEndColor;

    Color white = Color.white;
    Color green = Color.green;
    Color gray = Color.grey;
    Color red = Color.red;

    /// <summary>
    /// Seconds for the tip panel to fade in or out; showTime is overwritten per task with its start
    /// or end tip time.
    /// </summary>
    float changeTime = 0.5f;
    float showTime = 12;
    float wordTime = 0.01f;

    float changeTimer;
    float showTimer;
    float wordTimer;

    float movieTime;

    int maxWord;

    string currentTip = string.Empty;

    Color tempColor;

    float temp;

    /// <summary>
    /// Tip state: 0 means no tip (task timer and objectives run), 1 fades the tip in, 2 shows it
    /// and types it out, 3 fades it out.
    /// </summary>
    int tipStep;

    bool isEndTip;

    mainCamera mainCamera;
    MovieTool movieTool;
    InitializeMap map;

    /// <summary>
    /// Counts FixedUpdate ticks so objectives are only polled once every 25 ticks.
    /// </summary>
    int frame = 1;

    float taskCheckTime = 1;
    float taskCheckTimer;

    Task[] firstTaskList;
    Task[] lastTaskList;

    CampaignManager cm;

    Vector3 targetPos = Vector3.zero;

    bool fadeOutActived;
    float fadeOutTime = 2;

    bool allMissionCompleted;

    bool taskEnded;

    string titleStr = string.Empty;

    float currentScore;

    void Awake()
    {
        audio = GameObject.Find("mainCameraTaskSound").GetComponent<AudioSource>();
        this.mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        movieTool = GameObject.Find("MovieTool").GetComponent<MovieTool>();
        NetworkManager nm = GameObject.Find("manager").GetComponent<NetworkManager>();

        if (Option.languageCN) {
            titleStr = Language.CN_MISSION_TIME_LEFT + ": ";
        }
        else {
            titleStr = "Time Left: ";
        }

        // Whenever test tasks are assigned they are used in both VR and non-VR mode; otherwise the
        // mode chooses between the two task arrays.
        if (testTasks != null && testTasks.Length > 0) {
            if (!Option.runVR) {
                firstTaskList = testTasks;
            }
            else {
                firstTaskList = testTasks;
            }
        }
        else {
            if (!Option.runVR) {
                firstTaskList = availableTask;
            }
            else {
                firstTaskList = availableTaskVR;
            }
        }
        
        // Needs a child named LastTaskList; every Task under it is a possible follow-up and is
        // destroyed by pickTask unless chosen.
        lastTaskList = transform.Find("LastTaskList").GetComponentsInChildren<Task>();

        GameObject cmo = GameObject.Find("CampaignManager");
        // The campaign manager is optional; missionFailed and missionAccomplished do nothing
        // without it.
        if (cmo) {
            cm = cmo.GetComponent<CampaignManager>();
        }
    }

    void FixedUpdate()
    {
        if (!begin) {
            return;
        }

        if (tipStep == 1) {
            if (changeTimer > 0) {
                changeTimer -= Time.fixedDeltaTime;
                // Alpha ramps from 0 to 1 over changeTime, e.g. with 0.25 s of the 0.5 s left,
                // temp is 0.5 and the image gets half its original alpha.
                temp = (changeTime - changeTimer) / changeTime;
                tempColor = tipImage.color;
                tempColor.a = temp * tipImageStartColor.a;
                tipImage.color = tempColor;
                tempColor = tipText.color;
                tempColor.a = temp;
                tipText.color = tempColor;                
            }
            else {
                // Snaps both alphas to full so the fade ends exactly at the panel's starting
                // opacity before switching to the show step.
                changeTimer = 0;
                temp = 1;
                tempColor = tipImage.color;
                tempColor.a = temp * tipImageStartColor.a;
                tipImage.color = tempColor;
                tempColor = tipText.color;
                tempColor.a = temp;
                tipText.color = tempColor;
                tipStep = 2;
                showTimer = showTime;
            }
        }
        else if (tipStep == 2) {
            if (showTimer > 0) {
                showTimer -= Time.fixedDeltaTime;
                // Adds one character whenever wordTimer has run out; when a physics tick is longer
                // than wordTime this works out to one character every other tick.
                if (wordTimer > 0) {
                    wordTimer -= Time.fixedDeltaTime;
                }
                else {
                    wordTimer = wordTime;
                    maxWord++;
                }

                // For an end tip with another task queued, the 2 s camera fade starts once less
                // than 1.5 s of show time is left, so with the 0.5 s tip fade-out it ends about
                // when the next task loads.
                if (isEndTip && !fadeOutActived && currentTaskIndex + 1 < taskList.Count && showTimer < fadeOutTime - changeTime) {
                    this.mainCamera.fadeOutCamera(fadeOutTime);
                    fadeOutActived = true;
                }
            }
            else {
                showTimer = 0;
                tipStep = 3;
                changeTimer = changeTime;
                writeTip(string.Empty, white);
            }

            
            // Clamps the typed length so Substring never reads past the end of the tip.
            if (maxWord > currentTip.Length) {
                maxWord = currentTip.Length;
            }
            writeTip(currentTip.Substring(0, maxWord), green);
        }
        else if (tipStep == 3) {
            if (changeTimer > 0) {
                changeTimer -= Time.fixedDeltaTime;
                // Mirror of the fade-in: alpha falls from 1 to 0 as changeTimer runs down.
                temp = (changeTimer) / changeTime;                
                tempColor = tipImage.color;
                tempColor.a = temp * tipImageStartColor.a;
                tipImage.color = tempColor;
                tempColor = tipText.color;
                tempColor.a = temp;
                tipText.color = tempColor;
            }
            else {
                changeTimer = 0;
                temp = 0;
                tempColor = tipImage.color;
                tempColor.a = temp * tipImageStartColor.a;
                tipImage.color = tempColor;
                tempColor = tipText.color;
                tempColor.a = temp;
                tipText.color = tempColor;
                tipStep = 0;
                // Only an end tip advances the sequence, after it has fully faded out: the next
                // task is loaded, or the last task marks the whole run completed with the
                // remaining time as the score.
                if (isEndTip) {
                    isEndTip = false;
                    finalizeTaskInfo();
                    if (currentTaskIndex + 1 < taskList.Count) {
                        loadTask(taskList[currentTaskIndex + 1]);
                    }
                    else {
                        isCompleted = true;
                        currentScore = currentTaskTimer;
                        missionAccomplished();
                    }                            
                }                
            }
            writeTip(string.Empty, white);
        }
        else {
            // First idle tick after setup: every task runs its pre-task step, then the first task
            // is loaded; taskList needs at least one entry here.
            if (currentTaskIndex == -1) {
                for (int i = 0; i < taskList.Count; ++i) {
                    if (taskList[i]) {
                        taskList[i].runPreTask();
                    }
                }
                loadTask(taskList[currentTaskIndex + 1]);
            }

            // Set on timeout or success, this stops the timer and polling while the end tip plays
            // or after the run has finished.
            if (taskEnded) {
                return;
            }

            //monitor current task timer
            if (currentTaskTimer > 0) {
                currentTaskTimer -= Time.fixedDeltaTime;
                currentTaskTimeBoard.loadTimer(currentTaskTimer);
            }
            else {
                // Running out of time fails the mission with a score of 0 and sets taskEnded so
                // the failure is reported only once.
                currentTaskTimer = 0;
                currentTaskTimeBoard.loadTimer(currentTaskTimer);
                currentScore = currentTaskTimer;
                missionFailed();
                taskEnded = true;
            }

            // Polling waits one second after a task starts; taskCheckTimer is not reset
            // afterwards, so later checks depend only on the frame counter.
            if (taskCheckTimer > 0) {
                taskCheckTimer -= Time.fixedDeltaTime;
            }
            else {
                if (frame < 25) {
                    frame++;
                }
                else {
                    frame = 1;
                    if(currentTask != null) {
                        allMissionCompleted = true;
                        for (int i = 0; i < currentTask.missionTowerList.Length; ++i) {
                            // Copies each tower's icon text into the matching objective row; the
                            // rows only exist for the first maxObjectiveNum towers.
                            updateObjective(i, currentTask.missionTowerList[i].iconText.text);
                            if (!currentTask.missionTowerList[i].missionCompleted) {
                                allMissionCompleted = false;
                            }
                        }

                        // The task counts as done only when every tower in missionTowerList
                        // reports missionCompleted, and the remaining time becomes the score.
                        if (allMissionCompleted) {
                            taskEnded = true;
                            currentScore = currentTaskTimer;
                            endTask();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops every non-null event in each of the current task's event arrays; null or empty arrays
    /// are skipped.
    /// </summary>
    void stopAllTaskEvents() {
        if (currentTask != null) {
            if (currentTask.preEvent != null && currentTask.preEvent.Length > 0) {
                for (int i = 0; i < currentTask.preEvent.Length; ++i) {
                    if (currentTask.preEvent[i] != null) {
                        currentTask.preEvent[i].stopEvent();                        
                    }
                }
            }
            if (currentTask.startEvent != null && currentTask.startEvent.Length > 0) {
                for (int i = 0; i < currentTask.startEvent.Length; ++i) {
                    if (currentTask.startEvent[i] != null) {
                        currentTask.startEvent[i].stopEvent();
                    }
                }
            }
            if (currentTask.randomEvent1 != null && currentTask.randomEvent1.Length > 0) {
                for (int i = 0; i < currentTask.randomEvent1.Length; ++i) {
                    if (currentTask.randomEvent1[i] != null) {
                        currentTask.randomEvent1[i].stopEvent();
                    }
                }
            }
            if (currentTask.randomEventEasy != null && currentTask.randomEventEasy.Length > 0) {
                for (int i = 0; i < currentTask.randomEventEasy.Length; ++i) {
                    if (currentTask.randomEventEasy[i] != null) {
                        currentTask.randomEventEasy[i].stopEvent();
                    }
                }
            }
            if (currentTask.randomEventHard != null && currentTask.randomEventHard.Length > 0) {
                for (int i = 0; i < currentTask.randomEventHard.Length; ++i) {
                    if (currentTask.randomEventHard[i] != null) {
                        currentTask.randomEventHard[i].stopEvent();
                    }
                }
            }
        }
    }

    void showObjectivePanel(bool input) {
        if (input) {
            objectivePanel.localPosition = objectivePanelStartPos;
        }
        else {
            objectivePanel.localPosition = hidePos;
        }
    }

    void showTipPanel(bool input) {
        if (input) {
            tipPanel.localPosition = tipPanelStartPos;
        }
        else {
            tipPanel.localPosition = hidePos;
        }
    }

    void writeTip(string input, Color color) {
        tipText.text = input;
        tipText.color = color;
    }

    void writeObjectiveTitle(string input, Color color) {
        objectiveTitleText.text = input;
        objectiveTitleText.color = color;
    }

    void initialTaskInfo() {        
        writeObjectiveTitle(string.Empty, white);
        writeTip(string.Empty, white);
    }

    /// <summary>
    /// Clears the HUD text and stops the finished task's events; it runs before the next task is
    /// loaded.
    /// </summary>
    void finalizeTaskInfo() {
        writeObjectiveTitle(string.Empty, white);
        writeTip(string.Empty, white);

        stopAllTaskEvents();
    }

    /// <summary>
    /// Moves the camera to the task's FirstCameraPoint child if it exists and resizes the map when
    /// the task asks for it, then starts the task and its timer.
    /// </summary>
    void startTask() {        
        Transform startPoint = currentTask.transform.Find("FirstCameraPoint");
        if (startPoint) {
            this.mainCamera.moveCamera(startPoint.position);
        }

        if (currentTask.changeMapScale) {
            map.resizeMap(currentTask.minBorder.position, currentTask.maxBorder.position);
        }

        showTime = currentTask.startTipTime;

        initialTaskInfo();
        playTaskBeginEffect();
        currentTask.startTask();        
        currentTaskTime = currentTask.taskTime;
        currentTaskTimer = currentTaskTime;

        taskEnded = false;        

        writeObjectiveTitle(titleStr, green);

        // Restarts the tip machine at fade-in with an empty typed prefix for the task's start tip.
        tipStep = 1;
        changeTimer = changeTime;
        showTimer = showTime;
        maxWord = 0;

        currentTip = currentTask.getStartTipText();

        taskCheckTimer = taskCheckTime;
    }

    void updateObjective(int index, Sprite sp, string input) {
        icon[index].sprite = sp;
        description[index].text = input;
    }

    void updateObjective(int index, string input) {        
        description[index].text = input;
    }

    /// <summary>
    /// With an end tip, the tip machine is rerun and the sequence continues from its fade-out step;
    /// otherwise it moves on at once. Both paths either load the next task or report the whole run
    /// as accomplished.
    /// </summary>
    void endTask() {
        if (currentTask.hasEndTip()) {
            if (Option.languageCN) {
                currentTip = Language.CN_TASK_END_TIP;
            }
            else {
                currentTip = currentTask.getEndTipText();
            }
            isEndTip = true;
                        
            tipStep = 1;
            changeTimer = changeTime;
            showTime = currentTask.endTipTime;
            showTimer = showTime;
            maxWord = 0;
        }
        else {
            finalizeTaskInfo();
            if (currentTaskIndex + 1 < taskList.Count) {
                loadTask(taskList[currentTaskIndex + 1]);
            }
            else {
                isCompleted = true;
                missionAccomplished();
            }
        }
        
    }

    /// <summary>
    /// Reports failure to the campaign manager and a warning; both are skipped when no campaign
    /// manager exists.
    /// </summary>
    public void missionFailed() {
        if (cm) {
            cm.MissionFailed();
            Warning.temp.MissionFailed("1");
        }
    }

    public void missionAccomplished() {
        if (cm) {
            cm.MissionAccomplished();
        }
    }
    

    /// <summary>
    /// Shows one objective row for each of the task's towers, up to the maxObjectiveNum rows, and
    /// hides the rest. missionIconList must have an entry for each row shown.
    /// </summary>
    void loadTask(Task input) {
        currentTask = input;
        currentTaskIndex++;

        for (int i = 0; i < objectivePanelList.Count; ++i) {
            if (i < currentTask.missionTowerList.Length) {
                objectivePanelList[i].localPosition = objectivePanelStartPosList[i];
                if (Option.languageCN) {
                    updateObjective(i, currentTask.missionIconList[i], Language.CN_MISSION_START);
                }
                else {
                    updateObjective(i, currentTask.missionIconList[i], "Capture this point.");
                }
            }
            else {
                objectivePanelList[i].localPosition = hidePos;
            }
        }

        startTask();
    }

    /// <summary>
    /// Unlike the other two effects, this one does not interrupt a clip that is already playing.
    /// </summary>
    public void playObjectiveCompletedEffect() {
        if (!audio.isPlaying) {
            audio.clip = objectiveCompletedSound;
            audio.Play();
        }
    }

    public void playTaskBeginEffect() {
        audio.clip = taskBeginSound;
        audio.Play();
    }

    public void playTaskCompletedEffect() {
        audio.clip = taskCompletedSound;
        audio.Play();
    }

    /// <summary>
    /// Must run after Awake, since pickTask uses the lists chosen there. It looks up the HUD
    /// objects by name, and any that are missing make it throw.
    /// </summary>
    public void setupTask() {
        taskList = pickTask();

        map = GameTool.getManagerTransform().GetComponent<InitializeMap>();

        objectivePanel = GameObject.Find("MissionInfoPanel").transform;
        tipPanel = GameObject.Find("MissionTipPanel").transform;
        tipText = tipPanel.Find("Tip").GetComponent<Text>();
        tipImage = tipPanel.GetComponent<Image>();

        objectivePanelStartPos = objectivePanel.localPosition;
        tipPanelStartPos = tipPanel.localPosition;

        // Rows are found by the names MissionDescription1..3 and MissionIcon1..3; each row's panel
        // is the icon's grandparent.
        for (int i = 0; i < maxObjectiveNum; ++i) {
            description.Add(GameObject.Find("MissionDescription" + (i+1).ToString()).GetComponent<Text>());
            icon.Add(GameObject.Find("MissionIcon" + (i + 1).ToString()).GetComponent<Image>());
            objectivePanelList.Add(icon[i].transform.parent.parent);
            objectivePanelStartPosList.Add(objectivePanelList[i].localPosition);
        }
        
        tipImageStartColor = tipImage.color;
        tipImageEndColor = tipImageStartColor;
        tipImageEndColor.a = 0;

        objectiveTitleText = GameObject.Find("MissionTimeTitle").GetComponent<Text>();

        currentTaskTimeBoard = GameObject.Find("MissionTimeBoard").GetComponent<TimeWriter>();

        begin = true;
    }

    /// <summary>
    /// Returns the chosen first task followed by its next task, if it picks one, and destroys every
    /// other candidate. With no candidates the list is empty.
    /// </summary>
    List<Task> pickTask() {
        List<Task> result = new List<Task>();

        int index = 0;

        if (firstTaskList != null && firstTaskList.Length > 0) {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with task 0. A
            // saved index that is out of range picks a random task instead.
            if(PlayerPrefs.GetInt("LastMissionIndex") >=0
                && PlayerPrefs.GetInt("LastMissionIndex") < firstTaskList.Length)
            {
                index = PlayerPrefs.GetInt("LastMissionIndex");
            }
            else {
                index = Random.Range(0, firstTaskList.Length);
            }
            
            
            result.Add(firstTaskList[index]);
            Task lastTask = firstTaskList[index].pickNextTask();
            if (lastTask) {
                result.Add(lastTask);
            }

            for (int i = 0; i < firstTaskList.Length; ++i) {
                if (firstTaskList[i]) {
                    if (!result.Contains(firstTaskList[i])) {
                        Destroy(firstTaskList[i].gameObject);
                    }
                }
            }

            for (int i = 0; i < lastTaskList.Length; ++i) {
                if (lastTaskList[i]) {
                    if (!result.Contains(lastTaskList[i])) {
                        Destroy(lastTaskList[i].gameObject);
                    }
                }
            }

            // Saving the chosen index makes the next run repeat the same first task while the
            // index stays in range.
            PlayerPrefs.SetInt("LastMissionIndex", index);
        }

        return result;
    }

    public Vector3 getTargetPos() {
        return targetPos;
    }

    /// <summary>
    /// input is an objective row index and is used directly as an index into the current task's
    /// tower list.
    /// </summary>
    public void clickObjectiveButton(int input) {        
        this.mainCamera.moveCamera(currentTask.missionTowerList[input].transform.position);
    }

    /// <summary>
    /// Seconds left on the task timer when the run ended: 0 after a timeout.
    /// </summary>
    public float getCurrentScore() {
        return currentScore;
    }
}
