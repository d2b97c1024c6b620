/*
 * Drives a ghost building that follows the player's placement input, decides each physics step
 * whether its spot is valid, and hands off to the builder's Build component once construction
 * begins. Validity comes from two sources that meet in colliderTimer: OnTriggerStay and
 * checkBuildRange reset the timer, and FixedUpdate counts it down and turns it into isAlert.
 * Placement works in two modes. Grid mode uses BuildingGrid snapping and per-node checks.
 * Otherwise the preview snaps to a BuildingPlatform or ResourcePoint, depending on the building
 * flags. The preview moves from step 1 (being placed) to step 2 (built) when the builder touches
 * it after placePreview succeeded. Awake must run before setPreviewInfoSingle, which uses
 * playerSet.
 */
using UnityEngine;
using System.Collections.Generic;

public class Preview : MonoBehaviour {	
	public string playerId;
	public string teamId;
	public bool isRefinery;
	public bool isHarbor;
	public bool isFlagFirebase;
	public bool isFireBase;
	public bool isHiding;
	public bool isAlert;
	public bool isPlaced;
	public bool isFriendlyUnitIn;
	public bool isNearResourcePoint;
	public bool isNearBuildPlatform;
	public Build build;
	public Transform builder;
	public int buildType;

	public ResourcePoint resourcePoint;
	public BuildingPlatform buildPlatform;
	public AudioClip placementSound;
	[HideInInspector]
	public Vector3 offset;
	public bool isPlacedOnGrid; 
	public Transform firstNode;
	public BuildingGrid currentBuildingGrid;
	public int gridRow; //The vertical height of the blueprint.
	public int gridColumn; //The horizontal width of the blueprint.
	
	/// <summary>
	/// 1 while the preview is being positioned; OnTriggerStay switches it to 2 when the assigned
	/// builder reaches a placed preview, which changes the tags and the collision rules.
	/// </summary>
	private int step;

	private Transform block;
	private Transform normal;
	private Transform alert;
	
	private Vector3 hidePos = Config.HIDE_POS;
	private bool buildStarted = false;
	
	/// <summary>
	/// Set to colliderTime by any blocking contact or failed range check and decremented by
	/// FixedUpdate; the preview is in alert while it is above zero. A blocking contact therefore
	/// keeps the alert on for 0.08 s after it ends, which is four steps at a 0.02 s fixed step.
	/// </summary>
	private float colliderTimer = 0;
	private float colliderTime = 0.08f;
	private float checkTimer = 0;
	/// <summary>
	/// Delay before StartBuild is called once building has started; FixedUpdate counts this value
	/// down directly.
	/// </summary>
	private float checkTime = 1f;
	private bool finished = false;
	private AudioSource uiSound;
	private MeshRenderer[] normalRendererList;
	private MeshRenderer[] alertRendererList;
	private PlayerSet playerSet;
	private string currentPlayerId = string.Empty;

	private bool isShown;
	private MeshRenderer[] meshRendererList;
	private SkinnedMeshRenderer[] skinnedMeshRendererList;

	private UnitStatusControl unit;

	/// <summary>
	/// Grid node indices covered by the preview's footprint, recomputed by the grid on every move
	/// and passed to Building.isNodeOccupied to detect overlap.
	/// </summary>
	private List<int> currentActiveNodeList = new List<int>();
	/// <summary>
	/// Offset from the preview's origin to firstNode, in nodeSet's local space and flattened to y =
	/// 0, so that it turns with the preview.
	/// </summary>
	private Vector3 firstNodeOffset;
	private UnitStatusControl tempUnit;
	private int currentRow;
	private int currentColumn;
	private Building tempBuilding;
	private Transform nodeSet;
	private Color nodeColorNormal;
	private Color nodeColorAlter;
	private Color nodeColorTemp;
	private List<BuildingGridNode> nodeList = new List<BuildingGridNode>();
	private ToolManager tm;
	private List<ResourcePoint> resourcePointList = new List<ResourcePoint>();
	private ResourcePoint currentResourcePoint;
	private float buildRange = Config.BUILD_RANGE;
	private float findBuildingPlatformDistance = 25f;
	private BuildingPlatform currentBuildingPlatform;
	public Icon3D directionArrow;

	/// <summary>
	/// Defaults the owner to the local player; setPreviewInfoSingle can later overwrite playerId
	/// and teamId.
	/// </summary>
	void Awake(){
		playerSet = GameTool.getPlayerSet();
		currentPlayerId = playerSet.getCurrentPlayerId();
		playerId = currentPlayerId;
		teamId = playerSet.getTeamId(playerId);
		uiSound = GameObject.Find("mainCameraUISound").GetComponent<AudioSource>();
		tm = GameTool.getToolManager();
	}

	// Use this for initialization
	void Start () {
		// Expects children named "Normal" and "Alert"; without them the following
		// GetComponentsInChildren calls throw.
		normal = transform.Find("Normal");
		alert = transform.Find("Alert");
		normalRendererList = normal.GetComponentsInChildren<MeshRenderer>();
		alertRendererList = alert.GetComponentsInChildren<MeshRenderer>();
		step = 1;

		// The preview stays hidden until FixedUpdate finds a builder on the local player's team.
		meshRendererList = GetComponentsInChildren<MeshRenderer>();
		skinnedMeshRendererList = GetComponentsInChildren<SkinnedMeshRenderer>();
		show(false);
		isShown = false;

		//Setup Colliders
		BoxCollider[] collList = GetComponentsInChildren<BoxCollider>();
		if(collList != null){
			for(int i = 0; i < collList.Length; i++){
				if(collList[i].transform != transform && !collList[i].isTrigger){
					collList[i].enabled = false;
				}
			}
		}	

		MeshCollider[] meshCollList = GetComponentsInChildren<MeshCollider>();
		if(meshCollList != null){
			for(int i = 0; i < meshCollList.Length; i++){
				meshCollList[i].enabled = false;
			}
		}
		if(directionArrow){
			directionArrow.activeIcon();
		}

		resourcePointList = playerSet.getAvailableResourcePoint(playerId);
	}
	
	/// <summary>
	/// Runs three stages in order every physics step: visibility by builder team, a validity check
	/// that sets isAlert, and then the build timeout and material choice, both of which read that
	/// isAlert. The grid and free-placement branches repeat the last two stages.
	/// </summary>
	void FixedUpdate(){
		// The builder's UnitStatusControl is fetched again each step, so a change of builder takes
		// effect on the next step.
		if(builder){
			unit = builder.GetComponent<UnitStatusControl>();
		}

		if(unit){
			if(unit.currentPlayerTeamId == unit.teamId){
				if(!isShown){
					show(true);
					isShown = true;
				}
			}else{
				if(isShown){
					show(false);
					isShown = false;
				}
			}
		}else{
			if(isShown){
				show(false);
				isShown = false;
			}	
		}

		if(isPlacedOnGrid){
			// Outside the range of any available resource point, the timer is held at full, so a
			// grid preview can never be valid there.
			if(!checkBuildRange()){
				colliderTimer = colliderTime;
			}
			if(colliderTimer > 0){
				colliderTimer -= Time.fixedDeltaTime;
			}

			if(isFireBase){
				// A firebase on the grid also goes into alert if any of its grid nodes reports an
				// alert state.
				if(colliderTimer > 0 || !checkNodeList()){
					setAlert(true);
				}else{
					setAlert(false);
				}
			}else if(!isRefinery && !isFlagFirebase){
				// After step 2 the validity check is frozen; only the refinery and flag-firebase
				// branches keep watching for a building appearing on their target.
				if(step == 1){
					if(colliderTimer > 0 || !checkNodeList()){
						setAlert(true);
					}else{
						setAlert(false);
					}
				}
			}else if(isFlagFirebase){
				if(step == 1){
					buildPlatform = findBuildingPlatform(2);
				}else if(buildPlatform.hasBuilding){
					setAlert(true);
				}
			}else{
				if(step == 1){
					if(isHarbor){
						resourcePoint = findResourcePoint(2);
					}else{
						resourcePoint = findResourcePoint(1);
					}
					if(resourcePoint != null){
						// A point is usable if it is free or belongs to a different player; only a
						// point this player has already built on is rejected.
						if(!resourcePoint.hasBuilding || resourcePoint.playerId != playerId){
							setNearResourcePoint(true);
							setAlert(false);
						}else{
							setNearResourcePoint(false);
							setAlert(true);
						}
					}else{
						setNearResourcePoint(false);
						setAlert(true);
					}
				}else if(resourcePoint.hasBuilding){
					setAlert(true);
				}
			}

			// Once the builder has triggered step 2, any alert cancels the build, and an
			// alert-free countdown of checkTime starts it. finished makes either outcome happen
			// only once.
			if(buildStarted && !finished){
				if(!isAlert){
					if(checkTime > 0){
						checkTime -= Time.fixedDeltaTime;
					}else{
						finished = true;
						build.StartBuild(transform.position);
					}
				}else{
					finished = true;
					Warning.temp.canNotBuildHere(playerId, transform);
					build.RemoveBuild();
					// Cancelling a firebase also resets the infantry builder's state, if it has an
					// InfantryCommander.
					if(isFireBase){
						InfantryCommander ic;
						if (ic = builder.GetComponent<InfantryCommander>()){
							ic.reset();
						}
					}
				}
			}

			// Mode 0 hides both the normal and the alert renderers; otherwise mode 2 (alert) is
			// shown only when isAlert is set and the near/placed shortcut above it does not apply.
			if(teamId != currentPlayerId){
				changeMaterial(0);
			}else{
				if(isFireBase){
					if (!isAlert && !isPlaced){
						changeMaterial(1);
					} else if (isAlert) {
						changeMaterial(2);
					} else {
						changeMaterial(1);
					}
				}else if(!isRefinery && !isFlagFirebase){
					// A non-placed preview snapped to a platform shows the normal look even if
					// isAlert is set, because this test comes before the alert test.
					if(isNearBuildPlatform && !isPlaced){
						changeMaterial(1);
					}else if(isAlert){
						changeMaterial(2);
					}else{
						changeMaterial(1);
					}
				}else if(isFlagFirebase){
					if(isNearBuildPlatform && !isPlaced){
						changeMaterial(1);
					}else if(isAlert){
						changeMaterial(2);
					}else{
						changeMaterial(1);
					}
				}else{
					if(isNearResourcePoint && !isPlaced){
						changeMaterial(1);
					}else if(isAlert){
						changeMaterial(2);
					}else{
						changeMaterial(1);
					}
				}	
			}		
		}else{
			// Free placement has no range check, so the timer only comes from trigger contacts.
			if(colliderTimer > 0){
				colliderTimer -= Time.fixedDeltaTime;
			}

			if(isFireBase){
				if(colliderTimer > 0 ){
					setAlert(true);
				}else{
					setAlert(false);
				}
			}else if(!isRefinery && !isFlagFirebase){
				if(step == 1){
					buildPlatform = findBuildingPlatform(1);
					// Ordinary buildings need a type-1 platform within
					// findBuildingPlatformDistance. findBuildingPlatform itself accepts up to 1.5
					// times that distance, so a platform 30 units away is found but still gives an
					// alert.
					if(buildPlatform != null && buildPlatform.type == 1){
						if(!buildPlatform.hasBuilding || buildPlatform.playerId != playerId){
							if(tm.getDistanceHr(buildPlatform.transform.position, transform.position) <= findBuildingPlatformDistance){
								setNearBuildPlateform(true, buildPlatform);
								setAlert(false);
							}else{
								setNearBuildPlateform(false, buildPlatform);
								setAlert(true);
							}
						}else{
							setNearBuildPlateform(false, null);
							setAlert(true);
						}
					}else{
						setNearBuildPlateform(false, null);
						setAlert(true);
					}
				}else if(buildPlatform.hasBuilding){
					setAlert(true);
				}
			}else if(isFlagFirebase){
				if(step == 1){
					buildPlatform = findBuildingPlatform(2);
					
					if(buildPlatform != null && buildPlatform.type == 2){
						if(!buildPlatform.hasBuilding || buildPlatform.playerId != playerId){
							// The flag firebase marks itself near without storing the platform;
							// placement later uses the buildPlatform field.
							setNearBuildPlateform(true, null);
							setAlert(false);
						}else{
							setNearBuildPlateform(false, null);
							setAlert(true);
						}
					}else{
						setNearBuildPlateform(false, null);
						setAlert(true);
					}
				}else if(buildPlatform.hasBuilding){
					setAlert(true);
				}
			}else{
				if(step == 1){
					
					if(isHarbor){
						resourcePoint = findResourcePoint(2);
					}else{
						resourcePoint = findResourcePoint(1);
					}
					if(resourcePoint != null){
						if(!resourcePoint.hasBuilding || resourcePoint.playerId != playerId){
							setNearResourcePoint(true);
							setAlert(false);
						}else{
							setNearResourcePoint(false);
							setAlert(true);
						}
					}else{
						setNearResourcePoint(false);
						setAlert(true);
					}

				}else if(resourcePoint.hasBuilding){
					setAlert(true);
				}
			}
			if(buildStarted && !finished){
				if(!isAlert){
					if(checkTime > 0){
						checkTime -= Time.fixedDeltaTime;
					}else{
						finished = true;
						build.StartBuild(transform.position);
					}
				}else{
					finished = true;
					Warning.temp.canNotBuildHere(playerId, transform);
					build.RemoveBuild();
					if(isFireBase){
						InfantryCommander ic;
						if (ic = builder.GetComponent<InfantryCommander>()){
							ic.reset();
						}
					}
				}
			}
			if(teamId != currentPlayerId){
				changeMaterial(0);
			}else{
				if(isFireBase){
					if (!isAlert && !isPlaced){
						changeMaterial(1);
					} else if (isAlert) {
						changeMaterial(2);
					} else {
						changeMaterial(1);
					}
				}else if(!isRefinery && !isFlagFirebase){
					if(isNearBuildPlatform && !isPlaced){
						changeMaterial(1);
					}else if(isAlert){
						changeMaterial(2);
					}else{
						changeMaterial(1);
					}
				}else if(isFlagFirebase){
					if(isNearBuildPlatform && !isPlaced){
						changeMaterial(1);
					}else if(isAlert){
						changeMaterial(2);
					}else{
						changeMaterial(1);
					}
				}else{
					if(isNearResourcePoint && !isPlaced){
						changeMaterial(1);
					}else if(isAlert){
						changeMaterial(2);
					}else{
						changeMaterial(1);
					}
				}
			}	
		}		
	}

	/// <summary>
	/// Read by the material selection in FixedUpdate and by refresh, which uses it to snap onto
	/// resourcePoint.
	/// </summary>
	public void setNearResourcePoint(bool input){
		isNearResourcePoint = input;
	}

	/// <summary>
	/// The platform argument is stored separately from buildPlatform, which refresh and
	/// placePreview use.
	/// </summary>
	public void setNearBuildPlateform(bool input, BuildingPlatform platform){
		isNearBuildPlatform = input;
		currentBuildingPlatform = platform;
	}

	/// <summary>
	/// Returns 1 only for non-refinery, non-flag previews whose last checkBuildRange found a
	/// resource point in range; otherwise 0.
	/// </summary>
	public int getPreviewLineStatus(){
		if(!isRefinery && !isFlagFirebase && currentResourcePoint != null){
			return 1;
		}else{
			return 0;
		}
	}

	public ResourcePoint getCurrentResourcePoint(){
		return currentResourcePoint;
	}

	public void setAlert(bool input){
		isAlert = input;
	}

	//Helps with grid and player input
	public void refresh(Vector3 target){
		// Vector3.zero serves as the "no adjusted position" value from the grid, so a real target
		// at the world origin would not be snapped.
		Vector3 adjusted_location = Vector3.zero;

		bool needRotate = false;
		Quaternion rotation = transform.rotation;

		if (isPlacedOnGrid){
			if (currentBuildingGrid){
				adjusted_location = currentBuildingGrid.countAdjustedPreviewPosition(target, this);
				if (adjusted_location != Vector3.zero){
					target = adjusted_location;
				}
			}
			refreshPreview(target, needRotate, rotation);
		}else{
			if(isNearBuildPlatform && buildPlatform){
				needRotate = true;
				rotation = buildPlatform.transform.rotation;
				Vector3 c = buildPlatform.transform.position;
				// The snap test compares distances at the cursor's height, so only the horizontal
				// distance counts. A cursor within 25 units of the platform jumps onto the
				// platform's exact position.
				adjusted_location = new Vector3(c.x, target.y, buildPlatform.transform.position.z);
				if(Vector3.Distance(target, adjusted_location) <= findBuildingPlatformDistance){
					target = buildPlatform.transform.position;
				}
			}else if(isNearResourcePoint && resourcePoint){
				needRotate = true;
				rotation = resourcePoint.transform.rotation;
				Vector3 c = resourcePoint.transform.position;
				adjusted_location = new Vector3(c.x, target.y, resourcePoint.transform.position.z);
				if(Vector3.Distance(target, adjusted_location) <= findBuildingPlatformDistance){
					target = resourcePoint.transform.position;
				}
			}
			refreshPreview(target, needRotate, rotation);
		}
	}

	/// <summary>
	/// Turns the preview to face along one of four directions picked from where input lies relative
	/// to it. Requires currentBuildingGrid to be set even outside grid mode.
	/// </summary>
	public void changeDirection(Vector3 input){
		Quaternion rotation = Quaternion.identity;
		rotation = transform.rotation;
		Vector3 offset = input - transform.position;
		offset.y = 0;

		// The axis with the larger magnitude wins, and ties go to z. For example, an offset of (3,
		// 0, -5) gives (0, 0, -1), and an offset of (0, 0, 0) also ends as (0, 0, -1).
		if (offset.x > 0f){

			if (offset.x > Mathf.Abs(offset.z))
			{
				offset.x = 1f;
				offset.z = 0f;
			}
			else if (offset.z > 0f)
			{
				offset.x = 0f;
				offset.z = 1f;
			}
			else
			{
				offset.x = 0f;
				offset.z = -1f;
			}
		}else if (offset.x <= 0f){
			if (-offset.x > Mathf.Abs(offset.z))
			{
				offset.x = -1f;
				offset.z = 0f;
			}
			else if (offset.z > 0f)
			{
				offset.x = 0f;
				offset.z = 1f;
			}
			else
			{
				offset.x = 0f;
				offset.z = -1f;
			}
		}
		
		if (offset != Vector3.zero){
			// Forward is set to the opposite of the chosen direction, expressed in the grid's
			// frame, so the preview stays aligned with the grid's axes.
			transform.forward = currentBuildingGrid.transform.TransformDirection(-offset);
			rotation = transform.rotation;
			if (isPlacedOnGrid){
				if (currentBuildingGrid){
					// After turning, the footprint may fall on different cells, so the position is
					// snapped again and the node list is recomputed through refreshPreview.
					Vector3 v = currentBuildingGrid.countAdjustedPreviewPosition(transform.position, this);
					if (v != Vector3.zero){
						refreshPreview(v, true, rotation);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Common end point of refresh and changeDirection. It moves the preview, clears isHiding and,
	/// on the grid, refreshes currentActiveNodeList so that trigger checks use the current
	/// footprint.
	/// </summary>
	public void refreshPreview(Vector3 target, bool needRotate, Quaternion rotation){
		transform.position = target;
		isHiding = false;
		if(needRotate){
			transform.rotation = rotation;
		}
		if (isPlacedOnGrid){
			currentActiveNodeList = currentBuildingGrid.countActiveNodeList(this);
		}
	}
	
	/// <summary>
	/// Returns true when the preview is fixed in place and the caller may proceed. On failure it
	/// shows the can't-build warning, except for refineries and flag firebases on the grid, which
	/// return false without a warning.
	/// </summary>
	public bool placePreview(Vector3 target){		
		if (isPlacedOnGrid){
			if(!isRefinery && !isFlagFirebase){
				if(!isAlert){
					placePreviewObject(target, transform.rotation);
					currentActiveNodeList = currentBuildingGrid.countActiveNodeList(this);
					if(playerId == currentPlayerId){
						uiSound.clip = placementSound;
						uiSound.Play();
					}
					// Once placed on the grid, the node visuals and direction arrow are destroyed.
					// nodeList still holds the BuildingGridNode components, so checkNodeList keeps
					// reading them.
					if(nodeSet){
						Destroy(nodeSet.gameObject);
					}
					if(directionArrow){
						Destroy(directionArrow.transform.parent.gameObject);
					}
					return true;
				}else{
					Warning.temp.canNotBuildHere(playerId, transform);
					return false;
				}	
			}
			return false;
			
		}else{
			if(isFireBase){
				if(!isAlert){
					placePreviewObject(target, transform.rotation);
					if(playerId == currentPlayerId){
						uiSound.clip = placementSound;
						uiSound.Play();
					}
					return true;
				}else{
					Warning.temp.canNotBuildHere(playerId, transform);
					return false;
				}
			}else if(!isRefinery && !isFlagFirebase){
				// If the preview never snapped, this falls back to the platform stored on the
				// Build component before giving up.
				if(buildPlatform == null){
					if(build.buildingPlatform != null){
						buildPlatform = build.buildingPlatform;
					}
				}
				if(buildPlatform == null || isAlert){
					Warning.temp.canNotBuildHere(playerId, transform);
					return false;
				}else{
					// Placement snaps to the platform's exact position and rotation, not to the
					// cursor target.
					placePreviewObject(buildPlatform.transform.position, buildPlatform.transform.rotation);
					if(playerId == currentPlayerId){
						uiSound.clip = placementSound;
						uiSound.Play();
					}
					return true;
				}
			}else if(isFlagFirebase){
				if(buildPlatform == null){
					if(build.buildingPlatform != null){
						buildPlatform = build.buildingPlatform;
					}
				}
				if(buildPlatform == null || isAlert){
					Warning.temp.canNotBuildHere(playerId, transform);
					return false;
				}else{
					placePreviewObject(buildPlatform.transform.position, buildPlatform.transform.rotation);
					if(playerId == currentPlayerId){
						uiSound.clip = placementSound;
						uiSound.Play();
					}
					return true;
				}
			}else{
				if(resourcePoint == null){
					if(build.resourcePoint != null){
						resourcePoint = build.resourcePoint;
					}
				}
				if(resourcePoint == null || isAlert){
					Warning.temp.canNotBuildHere(playerId, transform);
					return false;
				}else{
					placePreviewObject(resourcePoint.transform.position, resourcePoint.transform.rotation);
					if(playerId == currentPlayerId){
						uiSound.clip = placementSound;
						uiSound.Play();
					}
					return true;
				}
			}
		}
	}
	
	/// <summary>
	/// Called for each overlapping collider every physics step, and can only raise the alert by
	/// resetting colliderTimer. It also detects when the builder reaches a placed preview and
	/// begins construction.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(isPlacedOnGrid){
			if(step == 1){//If we're simply colliding with things while in step 1, that means this preview is bad.
				if(!isPlaced){
					// In grid mode, other previews never block. Buildings block only if they are
					// revealed to this team and share a grid node with the footprint. Units block
					// only if they are revealed and owned by another player.
					if(other.CompareTag("BuildBlocker") || other.CompareTag("BuildingPlatform") || other.CompareTag("ResourcePoint")){
						colliderTimer = colliderTime;
					}else if(other.CompareTag("Preview1") || other.CompareTag("Preview2")){
					}else if(other.CompareTag("NFBuilding") || other.CompareTag("NFFirebase")){
						tempUnit = other.transform.root.GetComponent<UnitStatusControl>();
						tempBuilding = tempUnit.GetComponent<Building>();
						if(tempUnit.isRevealedByTeamId(playerSet.getTeamId(playerId))){
							if(tempBuilding.isNodeOccupied(currentActiveNodeList)){
								colliderTimer = colliderTime;
							}
						}
					}else if(other.CompareTag("NFUnit")){
						tempUnit = other.transform.root.GetComponent<UnitStatusControl>();
						if(tempUnit.playerId != playerId && tempUnit.isRevealedByTeamId(playerSet.getTeamId(playerId))){
							colliderTimer = colliderTime;
						}
					}
				}else{
					// Once placed, the colliders touching the preview are compared by root so that
					// any part of the builder counts as the builder.
					block = other.transform.root;
			
					if(other.CompareTag("BuildBlocker") && block != builder){
						colliderTimer = colliderTime;
					}else if(other.CompareTag("Preview1") || other.CompareTag("Preview2")){
					}else if(other.CompareTag("NFBuilding") || other.CompareTag("NFFirebase")){
						tempUnit = other.transform.root.GetComponent<UnitStatusControl>();
						tempBuilding = tempUnit.GetComponent<Building>();
						if(tempUnit.isRevealedByTeamId(playerSet.getTeamId(playerId))){
							if(tempBuilding.isNodeOccupied(currentActiveNodeList)){
								colliderTimer = colliderTime;
							}
						}
					}else if(block == builder){
						// buildStarted makes the switch to step 2 happen only once. Retagging to
						// Preview2 lets other previews and step-2 rules tell an active build site
						// from a ghost.
						if(!buildStarted){
							step = 2;
							transform.tag = "Preview2";
							normal.tag = "Preview2";
							alert.tag = "Preview2";
							buildStarted = true;
							// Vehicles are only stopped, while infantry also get startBuild; a
							// builder with neither commander still enters step 2.
							VehicleCommander vc = builder.GetComponent<VehicleCommander>();
							if(vc){
								vc.setConstructStep(2);
								vc.stop();
							}else{
								InfantryCommander ic = builder.GetComponent<InfantryCommander>();
								if(ic){
									ic.setConstructStep(2);
									ic.stop();
									ic.startBuild();
								}
							}

							checkTimer = checkTime;
						}
					}else if(other.CompareTag("NFUnit") && block != builder){
						tempUnit = other.transform.root.GetComponent<UnitStatusControl>();
						if(tempUnit.playerId != playerId && tempUnit.isRevealedByTeamId(playerSet.getTeamId(playerId))){
							colliderTimer = colliderTime;
						}
					}
				}
			}else if(step == 2){
				block = other.transform.root;
			}
		}else{
			if(step == 1){//If we're simply colliding with things while in step 1, that means this preview is bad.
				if(!isPlaced){
					if(other.CompareTag("Obstacle") || other.CompareTag("Doodad") || other.CompareTag("BuildingPlatform") || other.CompareTag("ResourcePoint")){
						colliderTimer = colliderTime;
					}else if(other.CompareTag("Preview1") || other.CompareTag("Preview2")){
						// Off the grid, a preview only collides with this player's own previews,
						// so two players can each show a ghost on the same spot.
						if(other.transform.root.GetComponent<Preview>().playerId == playerId){
							colliderTimer = colliderTime;
						}
					}else if(other.CompareTag("NFBuilding") || other.CompareTag("NFFirebase")){
						if(other.transform.root.GetComponent<UnitStatusControl>().isRevealedByTeamId(playerSet.getTeamId(playerId))){
							colliderTimer = colliderTime;
						}
					}
				}else{
					block = other.transform.root;
					
					if((other.CompareTag("Obstacle") || other.CompareTag("Doodad")) && block != builder){
						colliderTimer = colliderTime;
					}else if(block == builder){
						// The builder starts construction only if there is a resource point or a
						// platform with no building yet; otherwise contact does nothing.
						if(resourcePoint || (buildPlatform && !buildPlatform.hasBuilding)){
							if(!buildStarted){
								step = 2;
								transform.tag = "Preview2";
								normal.tag = "Preview2";
								alert.tag = "Preview2";
								buildStarted = true;
								
								VehicleCommander vc = builder.GetComponent<VehicleCommander>();
								if(vc){
									vc.setConstructStep(2);
									vc.stop();
								}else{
									InfantryCommander ic = builder.GetComponent<InfantryCommander>();
									if(ic){
										ic.setConstructStep(2);
										ic.stop();
										ic.startBuild();
									}
								}

								checkTimer = checkTime;
							}
						}
					}
				}
			}else if(step == 2){//We've begun building, but there might be obstacles in the way.
				block = other.transform.root;
			
				// During construction anything except Preview1 objects, level geometry and the
				// builder raises the alert, which makes FixedUpdate cancel the build. Refineries
				// tolerate their resource point, and flag firebases tolerate everything.
				if(other.CompareTag("Preview1") || other.CompareTag("level") || block == builder){
				}else{
					if(isRefinery){
						if (other.CompareTag("ResourcePoint")){
						   
						}else{
							colliderTimer = colliderTime;
						}
					}else if(isFlagFirebase){

					}else{
						colliderTimer = colliderTime;
					}
				}
			}
		}	
		
    }
	
	/// <summary>
	/// Only this method sets isPlaced, which changes OnTriggerStay from pure blocking checks to
	/// waiting for the builder.
	/// </summary>
	public void placePreviewObject(Vector3 target, Quaternion rotation){
		transform.position = target;
		transform.rotation = rotation;
		isPlaced = true;
		isHiding = false;
	}
	
	/// <summary>
	/// Hiding moves the preview to a fixed far position instead of deactivating it, so its scripts
	/// and physics keep running.
	/// </summary>
	public void hide(){
		transform.position = hidePos;
		isHiding = true;
	}
	
	/// <summary>
	/// Binds the preview to its owner and builder, and registers it on the builder's Build
	/// component. buildType is stored only when that Build exists. Grid setup runs in every case.
	/// </summary>
	public void setPreviewInfoSingle(string playerId, int type, Transform builder){
		this.builder = builder;
		this.playerId = playerId;
		this.teamId = playerSet.getTeamId(playerId);
		if(builder){
			build = builder.root.GetComponent<Build>();
			if(build){
				build.preview = gameObject;
				build.currentPreview = this;
				buildType = type;
			}
		}

		setUpPreviewOnGrid();
	}

	private ResourcePoint findResourcePoint(int type){
		// Only the first collider returned by the layer-masked sphere is examined, so with several
		// points in range the result depends on the order of that list.
		Collider[] c = Physics.OverlapSphere (transform.position, findBuildingPlatformDistance ,524288);
		if(c != null && c.Length > 0){
			if(Vector3.Distance(transform.position, new Vector3(c[0].transform.position.x, transform.position.y, c[0].transform.position.z)) <= findBuildingPlatformDistance){
				if(c[0].transform.root){
					ResourcePoint rp = c[0].transform.root.GetComponent<ResourcePoint>();
					if(rp){
						// Type 1 accepts only non-harbor points and type 2 only harbors. A match
						// of the wrong kind gives null instead of a search for another point.
						if(type == 1){
							if(!rp.isHarbor){
								return rp;
							}else{
								return null;
							}
						}else{
							if(rp.isHarbor){
								return rp;
							}else{
								return null;
							}
						}
					}else{
						return null;
					}
				}else{
					return null;
				}
			}else{
				return null;
			}
		}else{
			return null;
		}
	}

	private BuildingPlatform findBuildingPlatform(int type){
		Collider[] c = Physics.OverlapSphere (transform.position, findBuildingPlatformDistance ,1048576);
		if(c != null && c.Length > 0){
			// This check allows 1.5 times the sphere radius, although the sphere query only
			// returns colliders within that radius.
			if(Vector3.Distance(transform.position, new Vector3(c[0].transform.position.x, transform.position.y, c[0].transform.position.z)) <=(findBuildingPlatformDistance * 1.5f)){
				if(c[0].transform.root){
					BuildingPlatform bp = c[0].transform.root.GetComponent<BuildingPlatform>();
					if(bp && bp.type == type){
						return bp;
					}else{
						return null;
					}
				}else{
					return null;
				}
			}else{
				return null;
			}
		}else{
			return null;
		}
	}

	/// <summary>
	/// Mode 0 hides both looks, 1 shows normal and 2 shows alert; other values change nothing. The
	/// alert list is indexed with the normal list's index, so "Alert" needs at least as many
	/// MeshRenderers as "Normal".
	/// </summary>
	public void changeMaterial(int num){
		if (normalRendererList != null){
			for (int i = 0; i < normalRendererList.Length; i++){							
				if (num == 0) {
					normalRendererList [i].enabled = false;
					alertRendererList [i].enabled = false;
				} else if (num == 1) {
					normalRendererList [i].enabled = true;
					alertRendererList [i].enabled = false;
				} else if (num == 2) {
					normalRendererList [i].enabled = false;
					alertRendererList [i].enabled = true;
				}
			}	
		}
	}

	/// <summary>
	/// Switches every renderer under the preview, including both the Normal and Alert sets, so
	/// FixedUpdate uses it to hide the whole preview from players outside the builder's team.
	/// </summary>
	private void show(bool isShow){
		if(meshRendererList != null){
			for(int i = 0; i < meshRendererList.Length; i++){
				if(meshRendererList[i]){
					meshRendererList[i].enabled = isShow;
				}
			}
		}
		
		if(skinnedMeshRendererList != null){
			for(int i = 0; i < skinnedMeshRendererList.Length; i++){
				if(skinnedMeshRendererList[i]){
					skinnedMeshRendererList[i].enabled = isShow;
				}
			}
		}
	}

	private void findBuildingGrid(){
		currentBuildingGrid = GameTool.getManagerTransform().GetComponent<BuildingGridManager>().getGrid();
	}

	/// <summary>
	/// Converts between the preview's origin and its first grid node. The two methods are inverses,
	/// since they add and subtract the same rotated offset.
	/// </summary>
	public Vector3 getFirstNodePosition(Vector3 input){
		return input + nodeSet.TransformDirection(firstNodeOffset);
	}

	public Vector3 getPreviewPositionFromNode(Vector3 input){
		return input - nodeSet.TransformDirection(firstNodeOffset);
	}

	public List<int> getCurrentActivedNodeList(){
		return currentActiveNodeList;
	}

	/// <summary>
	/// Lets outside code force an alert at once; FixedUpdate then keeps it on until the timer runs
	/// out.
	/// </summary>
	public void setColliderTime(){
		colliderTimer = colliderTime;
		isAlert = true;
	}

	/// <summary>
	/// Passes only when no node in the footprint reports an alert state; an empty node list passes.
	/// </summary>
	public bool checkNodeList(){
		for(int i = 0; i < nodeList.Count; i++){
			if(nodeList[i].getIsAlter() == true){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Only runs in grid mode, and needs playerId and teamId to be set first because each node is
	/// given them.
	/// </summary>
	private void setUpPreviewOnGrid(){
		if(isPlacedOnGrid){
			findBuildingGrid();
			nodeColorNormal = currentBuildingGrid.blockColorNormal;
			nodeColorAlter = currentBuildingGrid.blockColorAlter;
			if(firstNode){
				nodeSet = firstNode.parent;
				// The offset is taken in nodeSet's local space so that getFirstNodePosition stays
				// correct after the preview turns.
				firstNodeOffset = nodeSet.InverseTransformDirection(firstNode.position - transform.position);
				firstNodeOffset.y = 0;
				currentActiveNodeList = currentBuildingGrid.countActiveNodeList(this);
				Transform[] l = nodeSet.GetComponentsInChildren<Transform>();
				for(int i = 0; i < l.Length; i++){
					// Nodes are found by name: each child whose name contains "BlockNode" must
					// have a "BlockElement" child carrying a BuildingGridNode.
					if(l[i].name.Contains("BlockNode")){
						Transform t = l[i].transform.Find("BlockElement");
						if(t){
							BuildingGridNode n = t.GetComponent<BuildingGridNode>();
							nodeList.Add(n);
							n.setupNode(playerId, teamId, currentBuildingGrid, nodeColorNormal, nodeColorAlter, this);
						}
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds the nearest available resource point closer than buildRange, stores it in
	/// currentResourcePoint and returns whether one was found. With points at distances 40 and 15
	/// and a range of 20, the point at 15 is picked; with no points in range, the result is false.
	/// </summary>
	public bool checkBuildRange(){
		currentResourcePoint = null;
		resourcePointList = playerSet.getAvailableResourcePoint(playerId);
		
		// Clearing currentResourcePoint before this early return means getPreviewLineStatus
		// reports 0 when the player has no available points.
		if (resourcePointList.Count <= 0){
			return false;
		}

		float dis = 999999f;
		float d = 0;

		for (int i = 0; i < resourcePointList.Count; i++){
			d = tm.getDistanceHr(transform.position, resourcePointList[i].transform.position);
			if (d < dis && d < buildRange){
				dis = d;
				currentResourcePoint = resourcePointList[i];
			}
		}

		if(currentResourcePoint != null){
			return true;
		}else{
			return false;
		}
	}
}
