/*
 * Lets a builder unit choose, pay for, preview and place a building. ClickBuild stores the chosen
 * type in buildType and previewType and charges its price. CreatePreview then spawns a Preview
 * object and, for the local player, shows the matching placement aids. PlacePreview snaps the
 * cursor point to the ground and asks the Preview to accept it. In rapid mode it builds at once;
 * otherwise it walks the builder to the site with construct step 1, and StartBuild runs later.
 * StartBuild checks the platform or resource point, swaps the preview for a construction frame
 * plus building, and marks that slot as taken.
 */
using UnityEngine;

public class Build : MonoBehaviour {

	/// <summary>
	/// Copied from UnitStatusControl in Start and handed to every spawned preview, frame and
	/// building.
	/// </summary>
	public string playerId;

	/// <summary>
	/// Set only by sendBuildInfo. SpawnBuilding branches on this value, while the other methods
	/// branch on currentData.unitType.
	/// </summary>
	public int buildType = 201;

	/// <summary>
	/// Key for every UnitData lookup: price, refund, preview path and spawned type. Awake sets it
	/// to -1, so lookups use -1 until sendBuildInfo runs.
	/// </summary>
	public int previewType = 201;

	public Vector3 point;

	public Vector3 target;

	Vector3 offset = new Vector3(0.0f, 10.0f, 0.0f);

	public GameObject preview;

	public Preview currentPreview;

	public GameObject frame;

	public GameObject building;

	public BuildingPlatform buildingPlatform;

	public ResourcePoint resourcePoint;

	/// <summary>
	/// Last ground-snapped point passed to PlacePreview, stored whether or not placement succeeds.
	/// </summary>
	public Vector3 buildTargetPosition;

	/// <summary>
	/// When true, an accepted PlacePreview builds at once instead of sending the builder to the
	/// site first.
	/// </summary>
	public bool isRapidBuild;

	UnitDataSet currentData;

	VehicleCommander commander;

	InfantryCommander infantry;

	UnitStatusControl unit;

	ResourceData resourceData;

	BuildingPlatformSet buildingPlatformSet;

	TowerManager towerManager;

	string prefabPathStr = Config.PREFAB_PATH_BUILDING;

	string constructionSmallStr = "Construction/ConstructionSmall/ConstructionSmall";

	string constructionMediumStr = "Construction/ConstructionMedium/ConstructionMedium";

	string constructionLargeStr = "Construction/ConstructionLarge/ConstructionLarge";

	string loadString = string.Empty;

	/// <summary>
	/// New previews spawn here plus 20 on Y, so a preview first appears at (-5000, -4980, -5000).
	/// </summary>
	Vector3 previewTarget = new Vector3 (-5000, -5000, -5000);

	Vector3 hidePos = new Vector3 (-10000, -10000, -10000);

	int connectType;

	UnitPrefabManager unitPrefabManager;

	PlayerSet playerSet;

	ToolManager tm;

	void Awake () {
		tm = GameTool.getToolManager ();
		unitPrefabManager = GameTool.getManagerTransform ().GetComponent<UnitPrefabManager> ();
		previewType = -1;
	}

	/// <summary>
	/// The object needs either a VehicleCommander or an InfantryCommander, because goToConstruct
	/// and setCommanderStep use infantry whenever commander is missing.
	/// </summary>
	void Start () {
		commander = GetComponent<VehicleCommander> ();
		infantry = GetComponent<InfantryCommander> ();
		unit = GetComponent<UnitStatusControl> ();
		playerId = unit.playerId;
		resourceData = GameTool.getManagerTransform ().GetComponent<ResourceData> ();
		buildingPlatformSet = GameTool.getManagerTransform ().GetComponent<BuildingPlatformSet> ();
		towerManager = GameTool.getManagerTransform ().GetComponent<TowerManager> ();
		playerSet = GameTool.getPlayerSet ();
	}
	
	public void setTarget (Vector3 target) {
		this.target = target;
	}

	/// <summary>
	/// Any preview still pending is removed first, with its refund, before the new type is set.
	/// Returns true only when the price was spent; on failure it shows the not-enough-funds
	/// warning. It does not spawn the preview itself; CreatePreview does that.
	/// </summary>
	public bool ClickBuild (int num) {
		if (preview != null) {
			RemoveBuild ();
		}

		sendBuildInfo (num);

		previewType = buildType;

		UnitDataSet data = UnitData.ud.getUnitData (previewType);
		if (data == null) {
			return false;
		}

		int price = data.price;
		if (unit.getPlayerManagerOfUnit ().spendResource (price)) {
			return true;
		}

		Warning.temp.NotEnoughFunds (playerId);
		return false;
	}

	/// <summary>
	/// Step 1 tells the commander it is heading to a build site; setCommanderStep(0) clears it
	/// after building or cancelling.
	/// </summary>
	public void goToConstruct (Vector3 p) {
		if (commander) {
			commander.Move (p);
			commander.setConstructStep (1);
		} else {
			infantry.Move (p);
			infantry.setConstructStep (1);
		}
	}

	public void setCommanderStep (int num) {
		if (commander) {
			commander.setConstructStep (num);
		} else {
			infantry.setConstructStep (num);
		}
	}

	/// <summary>
	/// Refunds only while a preview exists, so a second call, or one after StartBuild has run, pays
	/// nothing back.
	/// </summary>
	public void RemoveBuild () {

		UnitDataSet data = UnitData.ud.getUnitData (previewType);
		if (data != null && preview != null) {
			int price = data.price;
			unit.getPlayerManagerOfUnit ().refund (price);
			CancelPreview ();
			setCommanderStep (0);
		}

	}

	/// <summary>
	/// Rejects the build without spending or refunding if the Preview flags an alert, or if the
	/// chosen slot is unfit. Types above 300 check a platform only for 303. Land resource buildings
	/// need a free non-harbor point, harbor ones a free harbor point, and other off-grid buildings
	/// a free platform.
	/// </summary>
	public void StartBuild (Vector3 target) {
		if (currentPreview.isAlert) {
			return;
		}

		currentData = UnitData.ud.getUnitData (previewType);
		if (currentData == null) {
			return;
		}

		if (currentData.unitType > 300) {
			if (currentData.unitType == 303) {
				buildingPlatform = currentPreview.buildPlatform.GetComponent<BuildingPlatform> ();
				if (buildingPlatform && buildingPlatform.hasBuilding) {
					return;
				}
			}
		} else if (GameTool.isLandResourceBuilding (currentData.unitType)) {
			resourcePoint = currentPreview.resourcePoint.GetComponent<ResourcePoint> ();
			if (resourcePoint == null || resourcePoint.hasBuilding || resourcePoint.isHarbor) {
				return;
			}
		} else if (GameTool.isHarborResourceBuilding (currentData.unitType)) {
			resourcePoint = currentPreview.resourcePoint.GetComponent<ResourcePoint> ();
			if (resourcePoint == null || resourcePoint.hasBuilding || !resourcePoint.isHarbor) {
				return;
			}
		} else if (!currentPreview.isPlacedOnGrid) {
			buildingPlatform = currentPreview.buildPlatform.GetComponent<BuildingPlatform> ();
			if (buildingPlatform && buildingPlatform.hasBuilding) {
				return;
			}

		}

		// Resource buildings snap to the resource point's position. All others use the ground hit
		// under the target.
		if (GameTool.isLandResourceBuilding (currentData.unitType)) {
			if (resourcePoint && !resourcePoint.isHarbor) {
				target = resourcePoint.transform.position;
			}
		} else if (GameTool.isHarborResourceBuilding (currentData.unitType)) {
			if (resourcePoint && resourcePoint.isHarbor) {
				target = resourcePoint.transform.position;
			}
		} else {
			target = tm.getGroundHitPoint (target);
		}

		// Unity's Destroy is deferred to the end of the frame, so the preview's rotation read by
		// SpawnBuildingOut below is still valid.
		DestroyObject (preview);

		if (isResourceBuilding (currentData.unitType)) {
			hideResourcePointPreview ();
		}

		setTarget (target);

		SpawnBuildingOut (playerId, currentData, preview.transform.rotation);

		setCommanderStep (0);

		// Marking the slot as taken, with its owner, makes the hasBuilding checks above reject
		// later builds on the same platform or resource point.
		if (currentData.unitType > 300) {
			if (currentData.unitType == 303) { // firebase
				if (!currentPreview.isPlacedOnGrid) {
					if (buildingPlatform) {
						buildingPlatform.hasBuilding = true;
						buildingPlatform.playerId = playerId;
					}
				}	
			}
		} else if (isResourceBuilding (currentData.unitType)) {
			resourcePoint.hasBuilding = true;
			resourcePoint.playerId = playerId;
		} else {

			if (!currentPreview.isPlacedOnGrid) {
				if (buildingPlatform) {
					buildingPlatform.hasBuilding = true;
					buildingPlatform.playerId = playerId;
				}
			}
		}

	}

	/// <summary>
	/// Same spawn path as StartBuild but with no platform or resource checks. In rapid mode the
	/// commander's construct step is left untouched.
	/// </summary>
	public void StartBuildOnGrid (Vector3 target) {

		if (isRapidBuild) {
			currentData = UnitData.ud.getUnitData (previewType);
			if (currentData == null) {
				return;
			}

			target = tm.getGroundHitPoint (target);

			DestroyObject (preview);

			setTarget (target);

			SpawnBuildingOut (playerId, currentData, preview.transform.rotation);
		} else {
			currentData = UnitData.ud.getUnitData (previewType);
			if (currentData == null) {
				return;
			}

			target = tm.getGroundHitPoint (target);

			DestroyObject (preview);

			setTarget (target);

			SpawnBuildingOut (playerId, currentData, preview.transform.rotation);

			setCommanderStep (0);
		}

	}

	/// <summary>
	/// Refunds the current previewType's price and destroys the spawned building object.
	/// </summary>
	public void CancelBuild () {
		UnitDataSet data = UnitData.ud.getUnitData (previewType);
		if (data != null) {
			int price = data.price;
			unit.getPlayerManagerOfUnit ().refund (price);
			DestroyObject (building);
		}
		
	}

	/// <summary>
	/// Placement aids are shown only when this builder belongs to the current player, so other
	/// players' builders spawn a preview but toggle no shared overlays.
	/// </summary>
	public void CreatePreview () {
		currentData = UnitData.ud.getUnitData (previewType);
		if (currentData == null) {
			return;
		}

		SpawnPreviewOut (playerId, currentData);
			
		if (playerId == playerSet.currentPlayerId) {
			if (currentData.unitType > 300) {
				if (currentData.unitType == 303) {
					showFirebasePlatformPreview ();
				}
			} else if (GameTool.isLandResourceBuilding (currentData.unitType)) {
				showResourcePointPreview (1);
			} else if (GameTool.isHarborResourceBuilding (currentData.unitType)) {
				showResourcePointPreview (2);
			} else if (!currentData.onGrid) {
				showBuildingPlatformPreview ();

			} 
		}
		
	}

	/// <summary>
	/// Returns true only when Preview.placePreview accepts the point. Each branch caches the
	/// platform or resource point the preview chose and hides the matching overlay. It then either
	/// builds at once (rapid) or walks the builder there via goToConstruct. On a grid in non-rapid
	/// mode, no platform is cached.
	/// </summary>
	public bool PlacePreview (Vector3 target) {
		target = tm.getGroundHitPoint (target);

		buildTargetPosition = target;

		if (isRapidBuild) {
			if (currentPreview.isPlacedOnGrid) {
				if (currentPreview.placePreview (target)) {
					hideBuildingPlatformPreview ();
					StartBuildOnGrid (target);
					return true;
				}
			} else {
				if (currentPreview.placePreview (target)) {
					if (currentData.unitType > 300) {
						if (currentData.unitType == 303) {
							buildingPlatform = currentPreview.buildPlatform.GetComponent<BuildingPlatform> ();
							hideFirebasePlatformPreview ();
						}
					} else if (isResourceBuilding (currentData.unitType)) {
						resourcePoint = currentPreview.resourcePoint.GetComponent<ResourcePoint> ();
						hideResourcePointPreview ();
					} else {
						buildingPlatform = currentPreview.buildPlatform.GetComponent<BuildingPlatform> ();
						hideBuildingPlatformPreview ();
					}
					StartBuild (target);
					return true;
				}
			}
		} else {
			if (currentPreview.isPlacedOnGrid) {
				if (currentPreview.placePreview (target)) {
					if (currentData.unitType > 300) {
						if (currentData.unitType == 303) {
							hideFirebasePlatformPreview ();
						}
					} else if (isResourceBuilding (currentData.unitType)) {
						resourcePoint = currentPreview.resourcePoint.GetComponent<ResourcePoint> ();
						hideResourcePointPreview ();
					}
					goToConstruct (target);
					return true;
				}
			} else {
				if (currentPreview.placePreview (target)) {
					if (currentData.unitType > 300) {
						if (currentData.unitType == 303) {
							buildingPlatform = currentPreview.buildPlatform.GetComponent<BuildingPlatform> ();
							hideFirebasePlatformPreview ();
						}
					} else if (isResourceBuilding (currentData.unitType)) {
						resourcePoint = currentPreview.resourcePoint.GetComponent<ResourcePoint> ();
						hideResourcePointPreview ();
					} else {
						buildingPlatform = currentPreview.buildPlatform.GetComponent<BuildingPlatform> ();
						hideBuildingPlatformPreview ();
					}
					goToConstruct (target);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Reads currentData, so CreatePreview must have run first. Resource types hide only the
	/// resource overlay; every other type hides both platform overlays.
	/// </summary>
	public void CancelPreview () {

		if (isResourceBuilding (currentData.unitType)) {
			hideResourcePointPreview ();
		} else {
			hideFirebasePlatformPreview ();
			hideBuildingPlatformPreview ();
		}

		DestroyObject (preview);
		preview = null;
	}

	/// <summary>
	/// Spawns at the field target, which StartBuild and StartBuildOnGrid set through setTarget just
	/// before calling this.
	/// </summary>
	void SpawnBuildingOut (string playerId, UnitDataSet unitData, Quaternion rotation) {

		SpawnBuilding (previewType, target, playerId, unitData.life, unitData.armorType, unitData.armor, rotation, unitData.path);
	}

	/// <summary>
	/// Loads two prefabs from one path, "&lt;path&gt;_frame" for the scaffold and "&lt;path&gt;"
	/// for the building, at the same point and rotation, and links them both ways. The last
	/// transform given to the building is the builder for 303. It is null for other types above 300
	/// and for grid-placed buildings, and otherwise the resource point or platform. That object
	/// also gets a back-reference to the building.
	/// </summary>
	void SpawnBuilding (int unitType, Vector3 point, string playerId, int life, int armorType, int armor, Quaternion rotation, string buildingStr) {
	
		if (unitPrefabManager == null) {
			unitPrefabManager = GameTool.getManagerTransform ().GetComponent<UnitPrefabManager> ();
		}

		loadString = buildingStr + "_frame";
		offset = new Vector3 (0.0f, 0.0f, 0.0f);
		frame = Instantiate (unitPrefabManager.getUnitPrefab (loadString), point + offset, rotation).gameObject;

		loadString = buildingStr;
		offset = new Vector3(0.0f, 0.0f, 0.0f);
		building = Instantiate (unitPrefabManager.getUnitPrefab (loadString), point + offset, rotation).gameObject;

		frame.GetComponent<ConstructionFrame> ().setConstructionFrameInfoSingle (playerId, building.transform, this.transform);

		Building buildingComponent = building.GetComponent<Building> ();
		// Copies the Preview's active node list onto the building, so currentPreview must still
		// refer to the placed preview.
		buildingComponent.setCurrentActivedNodeList (currentPreview.getCurrentActivedNodeList ());

		if (buildType > 300) {
			if (buildType == 303) {
				buildingComponent.setBuidlingInfoSingle (playerId, unitType, life, armorType, armor, frame.transform, this.transform);
				if (buildingPlatform) {
					buildingComponent.buildingPlatform = buildingPlatform.transform;
				}
			} else {
				buildingComponent.setBuidlingInfoSingle (playerId, unitType, life, armorType, armor, frame.transform, null);
			}
		} else if (isResourceBuilding (currentData.unitType)) {
			buildingComponent.setBuidlingInfoSingle (playerId, unitType, life, armorType, armor, frame.transform, resourcePoint.transform);
			resourcePoint.building = building.transform;
		} else {

			if (currentPreview.isPlacedOnGrid) {
				buildingComponent.setBuidlingInfoSingle (playerId, unitType, life, armorType, armor, frame.transform, null);
			} else {
				buildingComponent.setBuidlingInfoSingle (playerId, unitType, life, armorType, armor, frame.transform, buildingPlatform.transform);
				if (buildingPlatform) {
					buildingPlatform.building = building.transform;
				}

			}
		}
	}

	void SpawnPreviewOut (string playerId, UnitDataSet unitData) {
		SpawnPreviewSingle (previewType, previewTarget, playerId, unitData.previewPath);
	}

	/// <summary>
	/// Rotation comes from the player's build rotation, and the new Preview becomes currentPreview,
	/// which the placement methods then query.
	/// </summary>
	void SpawnPreviewSingle (int unitType, Vector3 point, string playerId, string previewStr) {
		offset = new Vector3 (0.0f, 20.0f, 0.0f);

		preview = Instantiate (
			unitPrefabManager.getUnitPrefab (previewStr), 
			point + offset, 
			playerSet.getPlayerBuildRotation(playerId)
		).gameObject;

		preview.GetComponent<Preview> ().setPreviewInfoSingle (playerId, unitType, this.transform);
		currentPreview = preview.GetComponent<Preview> ();
	}

	void DestroyObject(GameObject input) {
		if (input != null) {
			Destroy (input);
		}
	}

	public void setBuilding (GameObject building) {
		this.building = building;
	}

	public void sendBuildInfo (int num) {
		buildType = num;
		previewType = buildType;
	}

	/// <summary>
	/// type 1 is passed for land resource buildings and 2 for harbor ones by CreatePreview.
	/// </summary>
	public void showResourcePointPreview (int type) {
		resourceData.show = true;
		resourceData.type = type;
	}

	public void hideResourcePointPreview () {
		resourceData.show = false;
	}

	public void showBuildingPlatformPreview () {
		if (unit.isCurrentPlayer ()) {
			buildingPlatformSet.setShow (true);
		}
	}

	/// <summary>
	/// Hides both the building platform set and the tower platforms, so the call also clears the
	/// 303 overlay.
	/// </summary>
	public void hideBuildingPlatformPreview () {
		if (unit.isCurrentPlayer ()) {
			buildingPlatformSet.setShow (false);
			towerManager.showTowerPlatform (false);
		}
	}

	public void showFirebasePlatformPreview () {
		if (unit.isCurrentPlayer ()) {
			towerManager.showTowerPlatform (true);
		}
	}

	public void hideFirebasePlatformPreview () {
		if (unit.isCurrentPlayer ()) {
			towerManager.showTowerPlatform (false);
		}
	}

	bool isResourceBuilding (int input) {
		return GameTool.isResourceBuilding (input);
	}


}
