/*
 * Holds one mission step: its tips, time limit, timed events, mission towers and follow-up tasks.
 * Awake caches the managers and swaps in the Chinese tips when that language is selected.
 * runPreTask opens the pre-game events, and startTask opens the start events, plays or skips an
 * opening clip, activates the mission towers and schedules random events by the difficulty of
 * player "2". pickNextTask picks a random follow-up when several are listed.
 */
using UnityEngine;

#pragma warning disable 612, 414

//在该脚本中添加各种复杂的演出效果
public class Task : MonoBehaviour
{
	// name of the task, wont be displayed as title
	public string title;//任务名称
	public MissionTower[] missionTowerList;
 	public Sprite[] missionIconList;
	public string startTip;//战术指导
	public string endTip;//任务完成评价
	public string startTipCN, endTipCN;
    public float startTipTime = 5f;//战术指导文本移动动画时间
    public float endTipTime = 5f;//完成评价文本移动动画时间
    #region Task Events
    public float taskTime = 180f;//任务时间限制
	public Task nextTask;
    /// <summary>
    /// A single entry is picked at random by pickNextTask and written into nextTask.
    /// </summary>
    public Task[] nextTaskList;//若有多个任务后续任务包，则随机选择一个后续任务
    public TaskEvent[] preEvent;
	/// <summary>
	/// Parallel to preEvent: entry i is the time passed to preEvent[i], so it must be at least as
	/// long; the same pairing holds for startEventTime.
	/// </summary>
	public float[] preEventTime;
	public TaskEvent[] startEvent;
	public float[] startEventTime;
	public TaskEvent[] randomEvent1;
	/// <summary>
	/// Each random event pool pairs entry i with a low and a high time; the chosen event's delay is
	/// drawn between them, so the time arrays must be at least as long as their event arrays.
	/// </summary>
	public float[] randomEvent1TimeLow;
	public float[] randomEvent1TimeHigh;
	public TaskEvent[] randomEventEasy;
	public float[] randomEventEasyTimeLow;
	public float[] randomEventEasyTimeHigh;
	public TaskEvent[] randomEventHard;
	public float[] randomEventHardTimeLow;
	public float[] randomEventHardTimeHigh;
    #endregion

    #region 镜头片段
    public bool isCompleted;
	public bool changeMapScale;
	public Transform minBorder, maxBorder;
	public MovieTask[] startMovie;
	#endregion

    #region Temp Variables
    private TaskManager taskManager;
    private Color white = Color.white;
    private Color green = Color.green;
    private Color gray = Color.grey;
    private Color red = Color.red;
    private PlayerSet playerSet;
    private mainCamera mainCamera;
    private bool allowRandomEvent = true;
    private ToolManager tm;
    #endregion

    #region 游戏中相关事件
    void Awake()//建立任务系统
    {
        taskManager = GameObject.Find("TaskSet").GetComponent<TaskManager>();
        playerSet = GameTool.getPlayerSet();
        mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        tm = GameTool.getToolManager();

        if (Option.languageCN)
        {
            // The swap happens once in Awake, so the getters and hasEndTip below see the Chinese
            // texts for the rest of the task.
            startTip = startTipCN;
            endTip = endTipCN;
        }
    }

    // 游戏开始前发生的事件
    public void runPreTask()
    {
        if (preEvent != null && preEvent.Length > 0)
        {
            for (int i = 0; i < preEvent.Length; i++)
            {
                preEvent[i].openEvent(preEventTime[i]);
            }
        }
    }

    // 游戏开始后发生的事件
    public void startTask()
    {
        if (startEvent != null && startEvent.Length > 0)
        {
            for (int i = 0; i < startEvent.Length; i++)
            {
                startEvent[i].openEvent(startEventTime[i]);
            }
        }

        if (startMovie != null && startMovie.Length > 0)//开场电影播放
        {
            if (Option.runVR)
            {
                // In VR no clip plays; the camera jumps to the ground point under the first clip's
                // end point.
                mainCamera.moveCamera(tm.getGroundHitPoint(startMovie[0].getEndTaskPoint().position));
            }
            else
            {
                // Outside VR one opening clip is chosen at random and plays itself.
                startMovie[Random.Range(0, startMovie.Length)].playTaskMovie();
            }
        }

        for (int i = 0; i < missionTowerList.Length; i++)
        {
            missionTowerList[i].activeMissionTower(this);
            // The mission position is set once per tower, in list order.
            playerSet.setCurrentMissionPosition(missionTowerList[i].transform.position);
        }


        // 随即激活一个临时事件
        // some random events
        int tempSid = 0;
        float tempTime = 0;
        
        // One event from the general pool is opened with a delay drawn uniformly between its low
        // and high time, whatever the difficulty.
        if (randomEvent1 != null && randomEvent1.Length > 0 && randomEvent1TimeLow != null && randomEvent1TimeLow.Length > 0
            && randomEvent1TimeHigh != null && randomEvent1TimeHigh.Length > 0) {
			tempSid = Random.Range (0, randomEvent1.Length);
			TaskEvent randomEventEasy1 = randomEvent1 [tempSid];
			if (randomEventEasy1 != null) {
				tempTime = Random.Range (randomEvent1TimeLow [tempSid], randomEvent1TimeHigh [tempSid]);
				randomEventEasy1.openEvent (tempTime);
			}
		}
        

        // Difficulty 0 adds one easy event and difficulty 2 or above adds one hard event;
        // difficulty 1 gets only the general event.
        if (playerSet.getPlayerManager("2").difficulty == 0 
            && randomEventEasy != null && randomEventEasy.Length > 0 && randomEventEasyTimeLow != null && randomEventEasyTimeLow.Length > 0 && randomEventEasyTimeHigh != null && randomEventEasyTimeHigh.Length > 0)
        {
            tempSid = Random.Range(0, randomEventEasy.Length);
            TaskEvent randomEventEasy2 = randomEventEasy[tempSid];
            if (randomEventEasy2 != null)
            {
                tempTime = Random.Range(randomEventEasyTimeLow[tempSid], randomEventEasyTimeHigh[tempSid]);
                randomEventEasy2.openEvent(tempTime);
            }
        }

        if (playerSet.getPlayerManager("2").difficulty >= 2
            && randomEventHard != null && randomEventHard.Length > 0 && randomEventHardTimeLow != null
            && randomEventHardTimeLow.Length > 0 && randomEventHardTimeHigh != null && randomEventHardTimeHigh.Length > 0) {
			tempSid = Random.Range (0, randomEventHard.Length);
			TaskEvent randomEventHard1 = randomEventHard [tempSid];
			if (randomEventHard1 != null) {
				tempTime = Random.Range (randomEventHardTimeLow [tempSid], randomEventHardTimeHigh [tempSid]);
				randomEventHard1.openEvent (tempTime);
			}
		}
    }
    #endregion


    #region 设置任务文本
    public string getStartTipText()
    {
        return startTip;
    }

    public string getEndTipText()
    {
        return endTip;
    }
    #endregion

    #region 设置任务文本
    public bool hasEndTip()
    {
        // True only for a non-null, non-empty tip.
        if (endTip!=null && !endTip.Equals(string.Empty))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 处理任务的包装目录叉（随机选择后续任务）
    public Task pickNextTask()
    {
        // Returns null when the list is empty or the drawn slot is null; nextTask is then left as
        // it was.
        if (nextTaskList!=null && nextTaskList.Length>0)
        {
            int next = Random.Range(0, nextTaskList.Length);
            if (next< nextTaskList.Length && nextTaskList[next]!=null)
            {
                nextTask = nextTaskList[next];
                return nextTask;
            }    
        }

        return null;
    }
    #endregion 
}
