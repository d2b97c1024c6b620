/*
 * Draws a square radar with immediate-mode GUI in the lower-left corner of the screen, marking
 * tagged objects within range of this object's position. OnGUI fetches the objects for each tag in
 * EnemyTag and hands them to DrawNav. DrawNav filters them by distance, team and visibility, maps
 * them to radar pixels through ConvertToNavPosition, and picks a texture and size for each kind.
 * OnGUI then moves and turns a separate UI marker to show the main camera's place and heading. In
 * VR the component disables itself.
 */
using UnityEngine;

public class RadarSystem : MonoBehaviour
{
	public float Size = 400;
	public float Distance = 100;
	public float Scale = 1;

	public float ScaleIndicator = 1;
	public float ScaleIndicatorBuilding = 1;
	public float ScaleIndicatorTower = .5f;
	public Texture2D[] unitTexture;
	public Texture2D[] buildingTexture;
	public Texture2D[] towerTexture;
	public string[] EnemyTag;

	public Color ColorMult = Color.white;

	public Texture2D NavCompass;

	/// <summary>
	/// Top-left corner of the radar square in GUI coordinates, where y grows downward, so
	/// Screen.height - Size puts the square flush with the bottom edge.
	/// </summary>
	Vector2 inposition;

	RectTransform radarPoint;
	Transform cameraTransform;
 
	Vector2 cameraPos;
	Vector3 tempPos;
	Quaternion cameraRotation;
	Quaternion radarPointRotation;
 
	string currentTeamId;
 
	PlayerSet playerSet;
 
	Texture2D tempTexture;
	UnitStatusControl tempUnitStatus;

	string tempTeamId;
	float tempScaleIndicator;

	Vector2 pos;
	Tower tower1;
	Tower tower2;
	Tower tower3;

	Vector2 res;
 
	void Awake()
	{
		inposition = new Vector2 (0, UnityEngine.Screen.height - Size);
	}

	void Start()
	{
		if (Option.runVR) {
			enabled = false;
			return;
		}

		cameraTransform = GameObject.Find ("mainCamera").transform;
		radarPoint = GameObject.Find ("RadarPoint").GetComponent<RectTransform> ();
		playerSet = GameTool.getPlayerSet ();
		currentTeamId = playerSet.currentTeamId;
		if (GameObject.Find ("Tower1")) {
			tower1 = GameObject.Find ("Tower1").GetComponent<Tower> ();
			tower2 = GameObject.Find ("Tower2").GetComponent<Tower> ();
			tower3 = GameObject.Find ("Tower3").GetComponent<Tower> ();
		}
		mainCamera mainCamera = cameraTransform.GetComponent<mainCamera> ();
		// Tower markers scale with the map range; a range of 2800 turns the default .5 into 1.
		ScaleIndicatorTower *= (mainCamera.getMapRange ()/1400);
		GUI.color = ColorMult;
	}
 
	/// <summary>
	/// Maps world x/z to radar pixels, with this object at the centre of a square Size*Scale world
	/// units wide. With Size 400, Scale 1 and the radar at the origin, the point (50, 0, 50) gives
	/// x = 250 and y = inposition.y + 150, so positive z moves up on screen.
	/// </summary>
	private Vector2 ConvertToNavPosition(Vector3 pos)
	{
		res = Vector2.zero;
		res.x = inposition.x + (pos.x - transform.position.x + Size * Scale / 2) / Scale;
		res.y = inposition.y + (-(pos.z - transform.position.z) + Size * Scale / 2) / Scale;
 
		return res;
	}
 
	void DrawNav(GameObject[] targetLists,string targetTag)
	{
		for (int i = 0; i < targetLists.Length; i++)
		{
			if (Vector3.Distance(transform.position, targetLists[i].transform.position) <= Distance * Scale)
			{
				pos = ConvertToNavPosition(targetLists[i].transform.position);
				// Only these four tags draw anything. Tower objects that carry a
				// UnitStatusControl, and enemy NFFirebase objects, reach a continue and get no
				// marker.
				if (targetTag== "NFUnit" || targetTag== "NFBuilding" || targetTag== "NFFirebase" || targetTag == "Tower") {
					tempUnitStatus = targetLists [i].transform.GetComponent<UnitStatusControl> ();
					if (tempUnitStatus) {
						tempTeamId = tempUnitStatus.teamId;
						if (isFriend (tempTeamId)) {//friend
							if (targetTag == "NFUnit") {
								tempTexture = unitTexture [0];
								tempScaleIndicator = ScaleIndicator;
							} else if (targetTag == "NFBuilding" || targetTag == "NFFirebase") {
								tempTexture = buildingTexture [0];
								tempScaleIndicator = ScaleIndicatorBuilding;
							} else {
								continue;
							}
						} else {//enemy
							if (tempUnitStatus.getIsShown ()) {
								if (targetTag == "NFUnit") {
									tempTexture = unitTexture [1];
									tempScaleIndicator = ScaleIndicator;
								} else if (targetTag == "NFBuilding") {
									tempTexture = buildingTexture [1];
									tempScaleIndicator = ScaleIndicatorBuilding;
								} else {
									continue;
								}
							} else {
								continue;
							}
						}
					} else {

						// Objects without UnitStatusControl are matched against the three cached
						// towers for their ownerId: "0" uses towerTexture[0], the player's own
						// team [1], and any other team [2].
						tempScaleIndicator = ScaleIndicatorTower;
						if (tower1 != null) {
							if (targetLists [i].transform == tower1.transform) {
								tempTeamId = tower1.ownerId;
							} else if (targetLists [i].transform == tower2.transform) {
								tempTeamId = tower2.ownerId;
							} else if (targetLists [i].transform == tower3.transform) {
								tempTeamId = tower3.ownerId;
							}

							if (tempTeamId == "0") {
								tempTexture = towerTexture [0];
							} else if (tempTeamId == currentTeamId) {
								tempTexture = towerTexture [1];
							} else {
								tempTexture = towerTexture [2];
							}
						}
					}
					// Centres the texture on pos; a 32-pixel texture at Scale 1 and indicator 1
					// spans pos - 16 to pos + 16.
					GUI.DrawTexture (new Rect (pos.x - (tempTexture.width / Scale) * tempScaleIndicator / 2, pos.y - (tempTexture.height / Scale) * tempScaleIndicator / 2, (tempTexture.width / Scale) * tempScaleIndicator, (tempTexture.height / Scale) * tempScaleIndicator), tempTexture);
				} else {
					continue;
				}

				
			}
		}
	}
 
	void OnGUI()
	{
		for (int i = 0; i < EnemyTag.Length; i++) {
			DrawNav (GameObject.FindGameObjectsWithTag (EnemyTag [i]), EnemyTag [i]);
		}
		GUIUtility.RotateAroundPivot(transform.eulerAngles.y, inposition + new UnityEngine.Vector2(Size / 2, Size / 2));

		if (NavCompass) {
			cameraPos= ConvertToNavPosition (cameraTransform.position);
			tempPos = radarPoint.position;
			tempPos.x = cameraPos.x;
			// RectTransform positions count y upward from the screen bottom, so the GUI y is
			// flipped.
			tempPos.y = UnityEngine.Screen.height - cameraPos.y;
			radarPoint.position = tempPos;
			cameraRotation = cameraTransform.localRotation;
			radarPointRotation = radarPoint.localRotation;
			// q and -q are the same rotation, so the sign of w decides which sign of y feeds the
			// marker's z, keeping its heading consistent.
			if (cameraRotation.w >= 0) {
				radarPointRotation.z = -cameraRotation.y;
			} else {
				radarPointRotation.z = cameraRotation.y;
			}
			radarPoint.localRotation = radarPointRotation;
		}
	}
 
	public bool isFriend(string id)
	{
		if (id == currentTeamId) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Recomputes the radar corner from the current screen height, since Awake sets it only once.
	/// </summary>
	public void resetRadarSystem(){
		inposition = new Vector2 (0, UnityEngine.Screen.height - Size);
	}
}
