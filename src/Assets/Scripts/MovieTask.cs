/*
 * Drives the main camera through a scripted shot. While started is true, each frame moves or turns
 * a target node and a camera node, puts the camera at the camera node, aims it at the target node
 * and counts a timer down. startMovie or startTaskMovie set up the timer and the first segment.
 * When the timer runs out, Update advances to the next pair of move points, loops, hands over to
 * nextMovieTask, replays a menu movie, or calls endMovie to give the camera back. createUnits can
 * spawn units, buildings and jets for both players beforehand, and the tracking types lock onto
 * the nearest unit of a chosen kind found by searchUnits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//电影任务
public class MovieTask : MonoBehaviour{

	public MovieType type;

    public Transform targetNode;
    public Transform cameraNode;
    public float targetSpeed;//镜头目标移动速度
    public float angleSpeed;//镜头目标围绕目标点环绕速度
    public float cameraSpeed;//摄像机移动速度（镜头始终看着目标点）
    /// <summary>
    /// Segment k runs from movePoints[k-1] to movePoints[k] and lasts moveTimeList[k] seconds, so
    /// the point-based types need at least two points and never read moveTimeList[0].
    /// </summary>
    public Transform[] movePoints;//目标的移动点列表
    public float[] moveTimeList;//目标点在对应点的时间
	public float endTaskMovieTime = 2f;
    public bool isLooping;//完成当前移动点后是否继续执行列表中的移动，同时也影响了摄像机
    /// <summary>
    /// Passed to searchUnits as its type filter; startTaskMovie also uses it to pick the search
    /// radius, 300 for value 1 and 150 otherwise.
    /// </summary>
    public int trackUnitType;//镜头跟踪目标类型
    /// <summary>
    /// For MoveBetweenPoints and MoveAroundUnit the start methods overwrite this with the current
    /// segment's duration, and setTaskMovieTime can replace it from outside.
    /// </summary>
    public float movieTime;//镜头持续时间
	public float fadeOutTime = 2f;
	public float fadeInTime = 5f;
	public float fadeInTime2 = 5f;
	private mainCamera camera;
	private Vector3 tempPos;
	private Quaternion tempRotation;
	/// <summary>
	/// Seconds left in the current shot or segment; Update animates while it is above zero and runs
	/// the end-of-shot logic on the first frame it is zero or below.
	/// </summary>
	private float timer;
	/// <summary>
	/// Local pose of both nodes captured in Start, used by resetCameraPoints and the task-movie
	/// endings to put the nodes back after a shot has moved them.
	/// </summary>
	private Vector3 targetPos;
	private Vector3 cameraPos;
	private Quaternion targetRotation;
	
    public bool started;//电影镜头是否开始
	public bool isEndGameMovie = false; //是否为游戏结束电影
	public bool isMenuMovie = false; //是否为游戏开始电影
	public bool isTaskMovie = false; //是否为任务前电影
	public bool showTaskPanel = false;//在VR中游戏任务电影中显示任务面板
	public MovieTask nextMovieTask = null;//下一个任务电影对象
	public Transform endTaskTarget; //任务电影结束时摄像机转移的位置
	public bool startWithFadeIn; //是否先淡入
	public bool endWithFadeOut; //是否先淡出

	/*Unit Setting*/
	public bool isCreateUnit; //是否为创建单位
	public bool isUnitAttackMove; //单位是否攻击性移动
	public bool isJetAttackMove; //战机是否攻击性移动
	public bool isScud = false;//是否是导弹测试
	public Transform lightTransform; //场景灯光
	public Transform lightPoint; //灯光角度点
	public Transform cameraUnitPrefab; //镜头附属的单位的预设
	public Transform cameraUnitPoint; //镜头附属的单位的位置
	public Transform cameraUnitTargetPoint; //镜头附属的单位的目标位置
	public string cameraUnitPlayerId = "1";
	private UnitStatusControl cameraUnit; //镜头附属的单位
	public float moveBackSpeed = 0.1f; //镜头回拉的速度
	public float moveBackTime = 2f; //镜头回拉的时间
	/// <summary>
	/// Rotation range used only during the final pull-back of MoveAroundUnit, computed in
	/// startTaskMovie from the first segment.
	/// </summary>
	private Quaternion startRotation2;
	private Quaternion endRotation2;
	//上边单位
	public Transform[] createPlayer1UnitPrefabs;
	public Transform[] createPlayer1UnitPoints;
	public Transform[] createPlayer1UnitTargetPoints;
	public Transform[] createPlayer1BuildingPrefabs;
	public Transform[] createPlayer1BuildingPoints;
	public Transform[] createPlayer1AFBuidlingPrefabs;
	public Transform[] createPlayer1AFBuildingPoints;
	public Transform[] createPlayer1AFJetPrefabs;
	public Transform[] createPlayer1AFJetPoints;
	public Transform[] createPlayer1AFJetTargetPoints;
	public bool isPlayer1AFJetParking = false;//第一组空军的飞机是否是默认停泊的，如果不是，则飞机会飞离起飞点
	private List<Transform> player1UnitList = new List<Transform>();
	private List<Transform> player1BuildingList = new List<Transform>();
	private List<Transform> player1AFBuildingList = new List<Transform>();
	private List<Transform> player1JetList = new List<Transform>();
	//下边单位
	public Transform[] createPlayer2UnitPrefabs = null;
	public Transform[] createPlayer2UnitPoints = null;
	public Transform[] createPlayer2UnitTargetPoints = null;
	public Transform[] createPlayer2BuildingPrefabs;
	public Transform[] createPlayer2BuildingPoints;
	public Transform[] createPlayer2AFBuidlingPrefabs;
	public Transform[] createPlayer2AFBuildingPoints;
	public Transform[] createPlayer2AFJetPrefabs;
	public Transform[] createPlayer2AFJetPoints;
	public Transform[] createPlayer2AFJetTargetPoints;
	public bool isPlayer2AFJetParking = false;//同上
	private List<Transform> player2UnitList = new List<Transform>();
	private List<Transform> player2BuildingList = new List<Transform>();
	private List<Transform> player2AFBuildingList = new List<Transform>();
	private List<Transform> player2JetList = new List<Transform>();
	
	Vector3 taskMoviePoint; //任务中镜头的移动点(在该点上方)
	MovieManager movieManager;
	MovieTool movieTool;

	/*地图测试的单位颜色*/
	public int player1Color = 1;
	public int player2Color = 2;

	/*镜头粒子系统开关*/
	public bool enablePraticles = true;
	
	Vector3 startPos, endPos;
	Quaternion startRotation, endRotation;
	/// <summary>
	/// Progress through the current segment, from 0 at its start to 1 when the timer reaches zero.
	/// </summary>
	float factor;
	UnitStatusControl trackedUnit; //被镜头跟踪的目标
	/// <summary>
	/// Read once when the component is created; startMovie checks Option.runVR directly instead.
	/// </summary>
	private bool isRunVR = Option.runVR;
	/// <summary>
	/// Set when the closing fade has been requested, so the fade is not asked for again on later
	/// frames.
	/// </summary>
	private bool fadeOutActived = false;
	
	//平滑移动的索引
	Transform movePoint1 = null;
	Transform movePoint2 = null;
	/// <summary>
	/// Index of the move point the current segment ends at; the start methods set it to 1, so
	/// segment 1 runs first.
	/// </summary>
	int currentMoveIndex = 0; //当前移动节点

	//任务相关
	TaskManager taskManager;


	//工具
	ToolManager tm;
	List<UnitStatusControl> unitList = new List<UnitStatusControl>();
	/// <summary>
	/// Default radius for unit search; startTaskMovie replaces it according to trackUnitType before
	/// tracking starts.
	/// </summary>
	float searchRange = 150f;

	/// <summary>
	/// The tool manager is fetched here so that Start, Update and any early call to createUnits or
	/// startMovie can already use it.
	/// </summary>
	void Awake(){
		tm = GameTool.getToolManager();
	}

    void Start()
    {
        // Falls back to children named targetNode and cameraNode when the fields were not
        // assigned.
        if (targetNode == null)
        {
            targetNode = this.transform.Find("targetNode");
        }
        if (cameraNode == null)
        {
            cameraNode = this.transform.Find("cameraNode");
        }
		// These scene objects are looked up by name, so Start fails if any of them is missing or
		// lacks the component.
		camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
		targetPos = targetNode.localPosition;
		cameraPos = cameraNode.localPosition;
		targetRotation = targetNode.localRotation;

		movieManager = GameObject.Find("manager").GetComponent<MovieManager>();
		movieTool = GameObject.Find("MovieTool").transform.GetComponent<MovieTool>();
		taskManager = GameObject.Find("CampaignManager").transform.GetComponentInChildren<TaskManager>();
		// Applies the player colours at load time; createUnits applies them again before spawning.
		if(isCreateUnit){
			preparePlayerManager();
		}
	}

	void Update(){
		if(started){
			// Task shots support every MovieType; other shots only combine straight motion and
			// rotation, or hold still in VR.
			if(isTaskMovie) { //如果是任务中的镜头
				if(timer>0){
					timer -= Time.deltaTime;
					tm.RevealEnemies( this.transform.position,10000f,"1" );//镜头中不应该有迷雾，因此要强行显示敌人
					if(endWithFadeOut && !fadeOutActived){ //如果需要执行最后的Fade out
						/*如果是镜头是按运动的节点依次执行，必须只有最后一个节点的镜头才能进行最后的Fadeout*/
						if(type != MovieType.MoveBetweenPoints || (type == MovieType.MoveBetweenPoints && currentMoveIndex == movePoints.Length-1)){
							if(timer < fadeOutTime){
								camera.fadeOutCamera(fadeOutTime);
								fadeOutActived = true;
							}
						}
					}
					// Every case except FadeOut ends by placing the camera on cameraNode and
					// looking at targetNode, so the shot always frames the target node.
					switch(type){
						case MovieType.Static:
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						case MovieType.MoveAlongLine:
							// Speeds are added per frame and not scaled by Time.deltaTime, so the
							// distance covered over a shot depends on the frame rate.
							targetNode.Translate(targetNode.forward*targetSpeed, Space.World);
							cameraNode.Translate(cameraNode.forward*cameraSpeed, Space.World);
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						case MovieType.RotateAroundPoint:
							// Rotating about its own position leaves targetNode where it is and
							// only turns it by angleSpeed degrees each frame.
							targetNode.RotateAround(targetNode.position,targetNode.up,angleSpeed);
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						case MovieType.MoveBetweenPoints:
							// Example: with movieTime 4 and timer 1, factor is 0.75, so the target
							// sits three quarters of the way from startPos to endPos.
							factor = (movieTime-timer)/movieTime;
							targetNode.position = Vector3.Lerp(startPos,endPos,factor);
							targetNode.rotation = Quaternion.Lerp(startRotation,endRotation,factor);
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						case MovieType.MoveAroundUnit:
							
							// The target node is pinned to the unit created by createUnits, so
							// createUnits must have spawned cameraUnit before this type plays.
							factor = (movieTime-timer)/movieTime;
							targetNode.position = cameraUnit.transform.position;
							
							// Example: with moveBackTime 2 and timer 0.5, factor is (2-0.5)/2 =
							// 0.75 within the pull-back rotation range.
							if(moveBackSpeed>0 && timer <= moveBackTime){ //如果在最后一段要后移
								factor = (moveBackTime-timer)/(moveBackTime);
								// The camera node slides backwards along its local z by
								// moveBackSpeed each frame of the final moveBackTime seconds.
								cameraNode.localPosition += new Vector3(0,0,-moveBackSpeed);
								targetNode.rotation = Quaternion.Lerp(startRotation2,endRotation2,factor);
							} else {
								targetNode.rotation = Quaternion.Lerp(startRotation,endRotation,factor);
							}
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						case MovieType.TrackUnitAndMove:
							// A search runs only while nothing is locked. A unit that is dead but
							// still exists stays locked, and the target node stays where the unit
							// last was.
							if(trackedUnit == null){
								unitList = searchUnits(targetNode.position,searchRange,trackUnitType);
								if(unitList != null && unitList.Count>0){
									trackedUnit = findNearestUnit(targetNode.position,unitList);
								}
							}
							if(trackedUnit != null && !trackedUnit.isDead){
								targetNode.position = trackedUnit.transform.position;
							}
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						// The per-frame code matches TrackUnitAndMove; the difference is that
						// startTaskMovie detaches cameraNode from its parent for this type.
						case MovieType.TrackUnitAndNotMove:
						
							if(trackedUnit == null){
								unitList = searchUnits(targetNode.position,searchRange,trackUnitType);
								if(unitList != null && unitList.Count>0){
									trackedUnit = findNearestUnit(targetNode.position,unitList);
								}
							}
							if(trackedUnit != null && !trackedUnit.isDead){
								targetNode.position = trackedUnit.transform.position;
							}
							camera.transform.position = cameraNode.position;
							camera.transform.LookAt(targetNode.position);
							break;
						// Nothing is animated; the shot just waits out the timer that
						// startTaskMovie took from the camera's fade-out.
						case MovieType.FadeOut:
							
							break;
					}
				} else { //如果镜头时间结束
					// A menu shot rewinds to segment 1 and lets movieTool pick the next menu
					// movie. In VR it returns with the timer still at or below zero, so this check
					// repeats on every later frame.
					if(isMenuMovie){//如果是游戏开始的电影
						if(isRunVR){
							return;
						}
						currentMoveIndex = 1;
						movePoint1 = movePoints[currentMoveIndex-1];
						movePoint2 = movePoints[currentMoveIndex];
						startPos = movePoint1.position; startRotation = movePoint1.rotation;
						endPos = movePoint2.position; endRotation = movePoint2.rotation;
						movieTime = moveTimeList[currentMoveIndex];
						timer = movieTime;
						movieTool.pickMenuMovie().playMenuMovie();
						return;
					} else if(type == MovieType.MoveBetweenPoints){ //因为移动摄像机时要跳跃式移动，这里要特殊处理
						if(currentMoveIndex<movePoints.Length-1){
							currentMoveIndex++;
							movePoint1 = movePoints[currentMoveIndex-1];
							movePoint2 = movePoints[currentMoveIndex];
							startPos = movePoint1.position; startRotation = movePoint1.rotation;
							endPos = movePoint2.position; endRotation = movePoint2.rotation;
							movieTime = moveTimeList[currentMoveIndex];
							timer = movieTime;
							return;
						} else {
							if(isLooping){
								currentMoveIndex = 1;
								movePoint1 = movePoints[currentMoveIndex-1];
								movePoint2 = movePoints[currentMoveIndex];
								startPos = movePoint1.position; startRotation = movePoint1.rotation;
								endPos = movePoint2.position; endRotation = movePoint2.rotation;
								movieTime = moveTimeList[currentMoveIndex];
								timer = movieTime;
								return;
							}
						}
					} else if(type == MovieType.MoveAroundUnit){
						if(currentMoveIndex<movePoints.Length-1){
							currentMoveIndex++;
							movePoint1 = movePoints[currentMoveIndex-1];
							movePoint2 = movePoints[currentMoveIndex];
							startPos = movePoint1.position; startRotation = movePoint1.rotation;
							endPos = movePoint2.position; endRotation = movePoint2.rotation;
							movieTime = moveTimeList[currentMoveIndex];
							timer = movieTime;
							return;
						} else {
							if(isLooping){
								currentMoveIndex = 1;
								movePoint1 = movePoints[currentMoveIndex-1];
								movePoint2 = movePoints[currentMoveIndex];
								startPos = movePoint1.position; startRotation = movePoint1.rotation;
								endPos = movePoint2.position; endRotation = movePoint2.rotation;
								movieTime = moveTimeList[currentMoveIndex];
								timer = movieTime;
								return;
							}
						}
					}
					
					// Hands over to the next shot in the chain, or ends the shot when there is
					// none.
					if(nextMovieTask){//如果还有下一段镜头，以后的镜头可能还是任务中的电影镜头或者电影镜头
						if(isMenuMovie){
							//1.这里会重置smooth camera中的状态
							currentMoveIndex = 1;
							movePoint1 = movePoints[currentMoveIndex-1];
							movePoint2 = movePoints[currentMoveIndex];
							startPos = movePoint1.position; startRotation = movePoint1.rotation;
							endPos = movePoint2.position; endRotation = movePoint2.rotation;
							movieTime = moveTimeList[currentMoveIndex];
							timer = movieTime;
						}
						//2.继续执行下一段镜头
						changeTaskMovie();
					} else {
						if(isMenuMovie){//如果是游戏开始的电影
							if(isRunVR){
								return;
							}
							currentMoveIndex = 1;
							movePoint1 = movePoints[currentMoveIndex-1];
							movePoint2 = movePoints[currentMoveIndex];
							startPos = movePoint1.position; startRotation = movePoint1.rotation;
							endPos = movePoint2.position; endRotation = movePoint2.rotation;
							movieTime = moveTimeList[currentMoveIndex];
							timer = movieTime;
							movieTool.pickMenuMovie().playMenuMovie();
						} else { //如果不是游戏开始的镜头，那么停止镜头播放
							endMovie();
						}
					}
				}
			} else { //如果不是任务菜单的电影镜头
				// In VR the nodes are not moved, so the camera holds the framing set in startMovie
				// until the timer ends.
				if(isRunVR){
					if(timer>0){
						timer -= Time.deltaTime;
						camera.transform.position = cameraNode.position;
						camera.transform.LookAt(targetNode.position);
					} else { //如果镜头时间结束
						endMovie();
					}
				} else {
					// All three motions are applied together every frame, so a shot with zero
					// speeds and zero angle stays still.
					if(timer>0){
						timer -= Time.deltaTime;
						targetNode.Translate(targetNode.forward*targetSpeed, Space.World);
						targetNode.RotateAround(targetNode.position,targetNode.up,angleSpeed);
						cameraNode.Translate(cameraNode.forward*cameraSpeed, Space.World);
						camera.transform.position = cameraNode.position;
						camera.transform.LookAt(targetNode.position);
					} else { //如果镜头时间结束
						endMovie();
					}
				}
			}
			
			
		}
	}

	/// <summary>
	/// Both branches start the timer and the first segment the same way; the non-VR branch also
	/// turns off the radar and gui.temp first.
	/// </summary>
	public void startMovie(){
		if(Option.runVR){
			camera.setMovie(true);
			timer = movieTime;
			started = true;
			// Detaching lets the target node move in world space without following its former
			// parent.
			targetNode.parent = null;
			/*镜头无位移*/
			if(type == MovieType.MoveBetweenPoints){
				currentMoveIndex = 1;
				movePoint1 = movePoints[currentMoveIndex-1];
				movePoint2 = movePoints[currentMoveIndex];
				startPos = movePoint1.position; startRotation = movePoint1.rotation;
				endPos = movePoint2.position; endRotation = movePoint2.rotation;
				movieTime = moveTimeList[currentMoveIndex];
				timer = movieTime;
			}

			if(type == MovieType.MoveAroundUnit){
				currentMoveIndex = 1;
				movePoint1 = movePoints[currentMoveIndex-1];
				movePoint2 = movePoints[currentMoveIndex];
				startPos = movePoint1.position; startRotation = movePoint1.rotation;
				endPos = movePoint2.position; endRotation = movePoint2.rotation;
				movieTime = moveTimeList[currentMoveIndex];
				timer = movieTime;
			}

			// The end-game shot frames a point 50 units along the camera's current forward
			// direction from the camera's current position.
			if(isEndGameMovie){ /*如果是结束电影镜头，暂时隐藏用户界面，同时将目标位置与摄像机位置放在正前方*/
				Option.hideUI = true;
				Vector3 dir = camera.transform.forward; /*方向矢量X50m*/
				targetNode.position = camera.transform.position + dir*50;
				cameraNode.position = camera.transform.position;
				
			} else if(isTaskMovie){ /*如果是任务开始的镜头，暂时隐藏用户界面*/
				Option.hideUI = true;
			}
		} else {
			tm.setRadarSystem(false);
			gui.temp.enabled = false;//游戏性能：要取消战场上方的UI
			camera.setMovie(true);
			timer = movieTime;
			started = true;
			targetNode.parent = null; /*让镜头观察点脱离其之前所属的父节点*/
			/*镜头无位移*/
			if(type == MovieType.MoveBetweenPoints){
				currentMoveIndex = 1;
				movePoint1 = movePoints[currentMoveIndex-1];
				movePoint2 = movePoints[currentMoveIndex];
				startPos = movePoint1.position; startRotation = movePoint1.rotation;
				endPos = movePoint2.position; endRotation = movePoint2.rotation;
				movieTime = moveTimeList[currentMoveIndex];
				timer = movieTime;
			}

			if(type == MovieType.MoveAroundUnit){
				currentMoveIndex = 1;
				movePoint1 = movePoints[currentMoveIndex-1];
				movePoint2 = movePoints[currentMoveIndex];
				startPos = movePoint1.position; startRotation = movePoint1.rotation;
				endPos = movePoint2.position; endRotation = movePoint2.rotation;
				movieTime = moveTimeList[currentMoveIndex];
				timer = movieTime;
			}

			if(isEndGameMovie){ /*如果是结束电影镜头，暂时隐藏用户界面，同时将目标位置与摄像机位置放在正前方*/
				Option.hideUI = true;
				Vector3 dir = camera.transform.forward; /*方向矢量X50m*/
				targetNode.position = camera.transform.position + dir*50;
				cameraNode.position = camera.transform.position;
				
			} else if(isTaskMovie){ /*如果是任务开始的镜头，暂时隐藏用户界面*/
				Option.hideUI = true;
			}
		}
		
	}

	/// <summary>
	/// Puts both nodes back to the local pose captured in Start.
	/// </summary>
	void resetCameraPoints(){
		targetNode.localPosition = targetPos;
		targetNode.localRotation = targetRotation;
		cameraNode.localPosition = cameraPos;
	}

	/// <summary>
	/// Only stops Update from animating; the camera mode, radar and UI are left as they are.
	/// </summary>
	public void passMovie(){
		this.started = false;
	}

	/// <summary>
	/// Restores the radar and gui.temp in every case, then finishes according to the kind of shot.
	/// </summary>
	public void endMovie(){
		this.started = false;
		tm.setRadarSystem(true);
		gui.temp.enabled = true;
		if(isEndGameMovie){ /*结束游戏*/
			Transform totalControl = GameObject.Find("TotalControl").transform;
			// Ending the end-game shot leaves the match for the start page.
			GameTool.loadStartPage();
		} else if(isTaskMovie){/*完成一个电影镜头*/
			// With a follow-up target, the camera is handed to a transition toward endTaskTarget
			// over endTaskMovieTime, and the nodes are not reset.
			if(endTaskTarget && endTaskMovieTime>0){
				camera.changeCameraToMaxHeight(endTaskMovieTime, endTaskTarget.position);
				camera.setMovie(false);
				Option.hideUI = false;
			} else {
				// Without a target, the camera returns to the pose saved by startTaskMovie, so
				// this path relies on startTaskMovie having run for this shot.
				camera.setMovie(false);
				timer = movieTime;
				started = false;
				targetNode.localPosition = targetPos;
				cameraNode.localPosition = cameraPos;
				targetNode.localRotation = targetRotation;
				camera.transform.position = lastCameraPos;
				camera.transform.rotation = lastCameraRotation;
				camera.defaultCamera(Vector3.zero,false);
				Option.hideUI = false;
			}
			
		} else if(isMenuMovie){ /*结束游戏菜单电影*/
			camera.setMovie(false);
			timer = movieTime;
			started = false;
			Option.hideUI = false; /*设置显示UI*/
		}
	}

	/// <summary>
	/// Looks at most two links ahead. Example: for a chain A→B→C→D, calling on A returns C's
	/// endTaskTarget, and calling on a shot with no next shot returns its own.
	/// </summary>
	public Transform getEndTaskPoint(){
		MovieTask mt = this;
		if(nextMovieTask!=null){
			mt = nextMovieTask;
		}
		if(mt.nextMovieTask!=null){
			mt = mt.nextMovieTask;
		}
		return mt.endTaskTarget;
	}

	/// <summary>
	/// Starts the next shot through the camera, then stops this one and rewinds its nodes.
	/// </summary>
	public void changeMenuMovie(){
		if(nextMovieTask){ /*开始任务时电影*/
			nextMovieTask.playTaskMovie();
		}
		started = false;
		resetCameraPoints();
	}

	/// <summary>
	/// Clears started before handing over so this component stops driving the camera while the next
	/// shot plays.
	/// </summary>
	public void changeTaskMovie(){//此时已经在播放电影镜头，任务菜单的功能应该是显示任务
		if(nextMovieTask){
			started = false;
			nextMovieTask.playTaskMovie();
		} else {
			endMovie();
		}
	}

	public void setTaskMoviePoint(Vector3 point){
		taskMoviePoint = point;
	}

	public void setTaskMovieTime(float input){
		movieTime = input;
	}

	Vector3 lastCameraPos;
	Quaternion lastCameraRotation;
	/// <summary>
	/// Saves the camera pose first, so that endMovie and endTaskMovie can restore it, then starts
	/// the timer and aims the camera at once so the first frame already shows the shot.
	/// </summary>
	public void startTaskMovie(){
		tm.setRadarSystem(false);
		gui.temp.enabled = false;//游戏性能：要取消战场上方的UI
		Option.hideUI = true;
		tm.RevealEnemies( this.transform.position,10000f,"1" );//镜头中不应该有迷雾，因此要强行显示敌人
		lastCameraPos = camera.transform.position;
		lastCameraRotation = camera.transform.rotation;
		camera.setMovie(true);
		timer = movieTime;
		started = true;
		// The fade-in is requested before the type-specific setup, so it also applies to the
		// FadeOut type.
		if(startWithFadeIn){
			camera.fadeInCamera(fadeInTime,fadeInTime2);
		}
		if(type == MovieType.FadeOut){
			// The fade lasts half of movieTime, and the shot's timer becomes whatever
			// fadeOutCamera returns; the camera stays at the saved pose.
			timer = camera.fadeOutCamera(movieTime/2);
			camera.transform.position = lastCameraPos;
			camera.transform.rotation = lastCameraRotation;
		} else {
			camera.transform.position = cameraNode.position;
			camera.transform.LookAt(targetNode.position);
		}
		if(type == MovieType.TrackUnitAndNotMove){
			// Detaching keeps the camera node in place while the target node follows the tracked
			// unit.
			cameraNode.parent = null;
			switch(trackUnitType){
				case 1:
					searchRange = 300f;
					break;
				case 2:
					searchRange = 150f;
					break;
				default:
					searchRange = 150f;	
					break;
			}
		} else if(type == MovieType.TrackUnitAndMove){
			switch(trackUnitType){
				case 1:
					searchRange = 300f;
					break;
				case 2:
					searchRange = 150f;
					break;
				default:
					searchRange = 150f;
					break;
			}
		} else if(type == MovieType.MoveBetweenPoints){ /*不流畅*/
			currentMoveIndex = 1;
			movePoint1 = movePoints[currentMoveIndex-1];
			movePoint2 = movePoints[currentMoveIndex];
			startPos = movePoint1.position; startRotation = movePoint1.rotation;
			endPos = movePoint2.position; endRotation = movePoint2.rotation;
			movieTime = moveTimeList[currentMoveIndex];
			timer = movieTime;
		} else if(type == MovieType.MoveAroundUnit){ /*不流畅*/
			currentMoveIndex = 1;
			movePoint1 = movePoints[currentMoveIndex-1];
			movePoint2 = movePoints[currentMoveIndex];
			startPos = movePoint1.position; startRotation = movePoint1.rotation;
			endPos = movePoint2.position; endRotation = movePoint2.rotation;
			movieTime = moveTimeList[currentMoveIndex];
			timer = movieTime;
			// Quaternion.Lerp clamps its fraction to 0..1. Example: with movieTime 10 and
			// moveBackTime 2, the pull-back runs from 0.8 of the way through the first segment's
			// rotation to 1.1, clamped to endRotation.
			startRotation2 = Quaternion.Lerp(startRotation,endRotation,(movieTime-moveBackTime)/movieTime);
			endRotation2 = Quaternion.Lerp(startRotation,endRotation,(movieTime+0.5f*moveBackTime)/movieTime);
		}
		
	}

	/// <summary>
	/// Same restore as the plain task ending in endMovie, but the radar and gui.temp are not
	/// switched back on here.
	/// </summary>
	public void endTaskMovie(){
		camera.setMovie(false);
		timer = movieTime;
		started = false;
		targetNode.localPosition = targetPos;
		cameraNode.localPosition = cameraPos;
		targetNode.localRotation = targetRotation;
		camera.transform.position = lastCameraPos;
		camera.transform.rotation = lastCameraRotation;
		camera.defaultCamera(Vector3.zero,false);
		Option.hideUI = false;//结束时要显示
	}

	/// <summary>
	/// Both play methods pass this shot to the camera's playMovie.
	/// </summary>
	public void playTaskMovie(){
		camera.playMovie(this);
	}

	public void playMenuMovie(){
		camera.playMovie(this);
	}
	
	/*搜索单位*/
	List<UnitStatusControl> searchUnits(Vector3 point,float range,int type){//type: 0地面 1空中 2海上
		// Returns an empty list, not null, when nothing matches.
		List<UnitStatusControl> out_list = new List<UnitStatusControl>();
		Transform unit;
		UnitStatusControl us;
		float dist = 0;
		// The overlap sphere is enlarged by Config.HELI_FLIGHT and filtered by the distance from
		// tm.getDistanceHr below; the layer mask is 768.
		Collider[] colliders = Physics.OverlapSphere(point,range+Config.HELI_FLIGHT, 768);
		
		if(colliders!=null){
			for(int i=0;i<colliders.Length;i++){
				unit = colliders[i].transform;
				// Only colliders tagged Beacon count, and the unit is read from the beacon's
				// parent; every other collider is skipped.
				if(unit.CompareTag("Beacon")){
					unit = colliders[i].transform.parent.transform;
					us = unit.GetComponent<UnitStatusControl>();
					dist = tm.getDistanceHr(point,unit.position);
					// A range of zero or less turns off the distance cutoff, so every beacon
					// inside the sphere is considered.
					if(range>0 && dist>range){
						continue;
					}
					if(type == 0 && !us.isAirUnit && !us.isShip && GameTool.isLandAndAirVehicleUnit(us.unitType)){ /*如果扫描地面，必须是地面可动单位，且不是医疗兵以及其它不可动的小地物*/
						out_list.Add(us);
					} else if(type == 1 && us.isAirUnit ){
						out_list.Add(us);
					} else if(type == 2 && us.isShip){
						out_list.Add(us);
					}
				} else {
					continue;
				}
			}
		}
		
		return out_list;
	}

	/*对象列表中找到最近的单位*/
	public UnitStatusControl findNearestUnit(Vector3 point,List<UnitStatusControl> list){
		// Linear scan that keeps the first unit with the smallest distance from tm.getDistanceHr;
		// returns null for a null or empty list.
		if(list==null || list.Count==0){
			return null;
		}
		Transform un;
		float dist = 0;
		// Units at a distance of 99999 or more are never picked, so a list holding only such units
		// gives null.
		float min = 99999;
		int ind = -1;
		Vector3 temp_point = point;				
		for(int i=0;i<list.Count;i++){ //找寻最近节点
			un = list[i].transform;
			dist = tm.getDistanceHr(temp_point,un.position);
			if(dist<min){ //更近，更新最近
				min = dist;
				ind = i;
			}
		}
		if(ind == -1){
			return null;
		}
		return list[ind];
	}

	/// <summary>
	/// Sets the colours of players "1" and "2" on their player managers from player1Color and
	/// player2Color.
	/// </summary>
	void preparePlayerManager(){
		PlayerSet ps = GameTool.getPlayerSet();
		ps.getPlayerManager("1").color = player1Color;
		ps.getPlayerManager("2").color = player2Color;
	}
	
	/*批量创建地面和空中单位进行一次任务，该方法一定要在电影开始前进行，不然跳跃感明显*/
	public void createUnits(){
		// Aligns the scene light with lightPoint when both are set, so the spawned scene is lit
		// from that angle.
		if(lightTransform!=null && lightPoint!=null){
			lightTransform.rotation = lightPoint.rotation;
		}
		preparePlayerManager();
		// Any camera unit from an earlier call is destroyed first, so only one exists at a time.
		if(cameraUnit){
			Destroy(cameraUnit.gameObject);
		}
		if(cameraUnitPrefab!=null){ //创建镜头附属的单位
			cameraUnit = tm.createUnitFromPrefab(cameraUnitPrefab,cameraUnitPoint.position,cameraUnitPlayerId);
			cameraUnit.transform.rotation = cameraUnitPoint.rotation;
			if(cameraUnitTargetPoint!=null){
				// A target point is optional; without one the unit stays where it was spawned.
				if(isUnitAttackMove){ //攻击移动
					cameraUnit.GetComponent<Commander>().AttackMoveToPosition(cameraUnitTargetPoint.position);
				} else { //普通移动
					cameraUnit.GetComponent<Commander>().MoveToPosition(cameraUnitTargetPoint.position);
				}
			}
			if(!enablePraticles){
				ParticleSystem[] ps = cameraUnit.GetComponentsInChildren<ParticleSystem>();
				if(ps!=null){
					for(int i=0;i<ps.Length;i++){
						ps[i].gameObject.SetActive(false);
					}
				}
			}
			if(isScud){
				RocketTurret rt = cameraUnit.GetComponentInChildren<RocketTurret>();
				if(rt){/*如果有导弹，测试*/
					rt.testTrackPosition(cameraUnit.transform.position+new Vector3(100,0,0));
				}
			}
		}
		// When particles are disabled the method stops here, so none of the batch groups below are
		// created.
		if(!enablePraticles){
			return;
		}
		// Each group uses parallel arrays indexed by the same i, so the prefab and target arrays
		// must be at least as long as the point array.
		for(int i=0;i<createPlayer1UnitPoints.Length;i++){
			player1UnitList.Add(tm.createUnitFromPrefab(createPlayer1UnitPrefabs[i],createPlayer1UnitPoints[i].position,"1").transform);
			player1UnitList[i].transform.rotation = createPlayer1UnitPoints[i].transform.rotation;
			if(createPlayer1UnitTargetPoints[i]!=null){
				if(isUnitAttackMove){ //攻击移动
					player1UnitList[i].GetComponent<Commander>().AttackMoveToPosition(createPlayer1UnitTargetPoints[i].position);
				} else { //普通移动
					player1UnitList[i].GetComponent<Commander>().MoveToPosition(createPlayer1UnitTargetPoints[i].position);
				}
				if(isScud){
					RocketTurret rt = player1UnitList[i].GetComponentInChildren<RocketTurret>();
					if(rt){/*如果有导弹，测试*/
						rt.testTrackPosition(player1UnitList[i].transform.position+new Vector3(120,0,0));
					}
				}
			}
		}
		for(int i=0;i<createPlayer1BuildingPoints.Length;i++){
			// Buildings are placed at tm.getGroundHitPoint of their point, and take the point's
			// rotation.
			player1BuildingList.Add(tm.createUnitFromPrefab(createPlayer1BuildingPrefabs[i],tm.getGroundHitPoint(createPlayer1BuildingPoints[i].position),"1").transform);
			if(createPlayer1BuildingPoints[i]!=null){
				player1BuildingList[i].transform.rotation = createPlayer1BuildingPoints[i].transform.rotation;
			}
		}
		for(int i=0;i<createPlayer1AFBuildingPoints.Length;i++){
			player1AFBuildingList.Add(tm.createUnitFromPrefab(createPlayer1AFBuidlingPrefabs[i],tm.getGroundHitPoint(createPlayer1AFBuildingPoints[i].position),"1").transform);
			if(createPlayer1AFBuildingPoints[i]!=null){
				player1AFBuildingList[i].transform.rotation = createPlayer1AFBuildingPoints[i].transform.rotation;
			}
		}
		for(int i=0;i<createPlayer1AFJetPoints.Length;i++){ /*先创建飞机*/
			
			// Jets are spawned at height Config.HELI_FLIGHT above their point's x and z, with the
			// prefab's rotation.
			Vector3 point = createPlayer1AFJetPoints[i].position;
			point.y = Config.HELI_FLIGHT;
			UnitStatusControl us = tm.createUnitFromPrefab(createPlayer1AFJetPrefabs[i],point,"1");
			us.transform.rotation = createPlayer1AFJetPrefabs[i].transform.rotation;
			player1JetList.Add(us.transform);
			// With more than one airfield building, jets are paired to buildings two at a time:
			// jets 0 and 1 go to building 0, jets 2 and 3 to building 1. Otherwise all jets go to
			// building 0, so at least one airfield building is needed.
			if(player1AFBuildingList.Count > 1){
				player1AFBuildingList[i/2].GetComponent<JetCarrier>().setJet(us.GetComponent<Jet>());
			} else {
				player1AFBuildingList[0].GetComponent<JetCarrier>().setJet(us.GetComponent<Jet>());
			}
			us.activeUnit();
			// A jet that is not parked has its gears closed, gets status 0, is detached from its
			// carrier and is put back at its flight point with that point's rotation.
			if(!isPlayer1AFJetParking){ /*如果飞机不在停泊状态，而是处于飞行状态*/
				Jet jt = us.GetComponent<Jet>();
				jt.testCloseGears();
				jt.setStatus(0);
				jt.isBacking = false;
				us.transform.parent = null;
				us.transform.position = point;
				us.transform.rotation = createPlayer1AFJetPoints[i].rotation;
			}
			if(createPlayer1AFJetTargetPoints[i]!=null){
				if(isJetAttackMove){ //攻击性移动
					player1JetList[i].GetComponent<Commander>().AttackMoveToPosition(createPlayer1AFJetTargetPoints[i].position);
				} else {
					player1JetList[i].GetComponent<Commander>().MoveToPosition(createPlayer1AFJetTargetPoints[i].position);
				}
			}
		}

		// The second player's groups repeat the first player's steps under player id "2", without
		// the missile test on ground units.
		for(int i=0;i<createPlayer2UnitPoints.Length;i++){
			player2UnitList.Add(tm.createUnitFromPrefab(createPlayer2UnitPrefabs[i],createPlayer2UnitPoints[i].position,"2").transform);
			player2UnitList[i].transform.rotation = createPlayer2UnitPoints[i].transform.rotation;
			if(createPlayer2UnitTargetPoints[i]!=null){
				if(isUnitAttackMove){ //攻击移动
					player2UnitList[i].GetComponent<Commander>().AttackMoveToPosition(createPlayer2UnitTargetPoints[i].position);
				} else { //普通移动
					player2UnitList[i].GetComponent<Commander>().MoveToPosition(createPlayer2UnitTargetPoints[i].position);
				}
			}
		}
		for(int i=0;i<createPlayer2BuildingPoints.Length;i++){
			player2BuildingList.Add(tm.createUnitFromPrefab(createPlayer2BuildingPrefabs[i],tm.getGroundHitPoint(createPlayer2BuildingPoints[i].position),"2").transform);
			if(createPlayer2BuildingPoints[i]!=null){
				player2BuildingList[i].transform.rotation = createPlayer2BuildingPoints[i].transform.rotation;
			}
		}
		for(int i=0;i<createPlayer2AFBuildingPoints.Length;i++){
			player2AFBuildingList.Add(tm.createUnitFromPrefab(createPlayer2AFBuidlingPrefabs[i],tm.getGroundHitPoint(createPlayer2AFBuildingPoints[i].position),"2").transform);
			if(createPlayer2AFBuildingPoints[i]!=null){
				player2AFBuildingList[i].transform.rotation = createPlayer2AFBuildingPoints[i].transform.rotation;
			}
		}
		for(int i=0;i<createPlayer2AFJetPoints.Length;i++){ /*先创建飞机*/
			
			Vector3 point = createPlayer2AFJetPoints[i].position;
			point.y = Config.HELI_FLIGHT;
			UnitStatusControl us = tm.createUnitFromPrefab(createPlayer2AFJetPrefabs[i],point,"2");
			us.transform.rotation = createPlayer2AFJetPrefabs[i].transform.rotation;
			player2JetList.Add(us.transform);
			if(player2AFBuildingList.Count > 1){
				player2AFBuildingList[i/2].GetComponent<JetCarrier>().setJet(us.GetComponent<Jet>());
			} else {
				player2AFBuildingList[0].GetComponent<JetCarrier>().setJet(us.GetComponent<Jet>());
			}
			us.activeUnit();
			if(!isPlayer2AFJetParking){ /*如果飞机不在停泊状态，而是处于飞行状态*/
				Jet jt = us.GetComponent<Jet>();
				jt.testCloseGears();
				jt.setStatus(0);
				jt.isBacking = false;
				us.transform.parent = null;
				us.transform.position = point;
				us.transform.rotation = createPlayer2AFJetPoints[i].rotation;
			}
			if(createPlayer2AFJetTargetPoints[i]!=null){
				if(isJetAttackMove){ //攻击性移动
					player2JetList[i].GetComponent<Commander>().AttackMoveToPosition(createPlayer2AFJetTargetPoints[i].position);
				} else {
					player2JetList[i].GetComponent<Commander>().MoveToPosition(createPlayer2AFJetTargetPoints[i].position);
				}
			}
		}
	}
}
