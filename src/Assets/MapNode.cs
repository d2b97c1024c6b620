/*
 * Marks a spot where a map piece is spawned. Awake stores the start position, the theme manager
 * and the ToolManager. creatNode instantiates a prefab at the ground point found from that
 * position with this node's rotation, detaches its Firebase children to the scene root, then
 * unparents this marker and moves it to y -500.
 */
using UnityEngine;

public class MapNode : MonoBehaviour
{
	public int type ;
	public NodeTheme nodeTheme ;
	public Transform nodeTransform ;
	public int index ;
	public bool assigned = false ;
	public Transform[] assignedTransform;
	Transform createdTransform ;
	MapNodeThemeManager manager ;
	Firebase[] firebaseList ;

	Vector3 startPos ;

	ToolManager tm ;
	// Use this for initialization
	void Awake () {
		manager = GameTool.getManagerTransform ().GetComponent<MapNodeThemeManager> ();
		tm = GameTool.getToolManager ();
		// Kept because creatNode moves this object to y -500; every spawn is placed from this
		// original position.
		startPos = this.transform.position;
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	//Create the Transform by theme and type.
	public void creatNode (NodeTheme theme)
	{
		// A non-empty assignedTransform overrides the theme, and one of its entries is picked at
		// random. Otherwise the manager's pick for this type is used, so type must map to a
		// non-empty set.
		if (assigned && assignedTransform != null && assignedTransform.Length > 0) {
			createdTransform = Transform.Instantiate (assignedTransform [Random.Range (0, assignedTransform.Length)], tm.getGroundHitPoint (startPos), this.transform.rotation);
			firebaseList = createdTransform.GetComponentsInChildren<Firebase> ();
			if (firebaseList != null && firebaseList.Length > 0) {
				for (int i = 0; i < firebaseList.Length; i++) {
					firebaseList [i].transform.parent = null;
				}
			}
		} else {
			manager.getNodeTransform (theme, type, out nodeTransform, out index);

			createdTransform = Transform.Instantiate (nodeTransform, tm.getGroundHitPoint (startPos), this.transform.rotation);
			firebaseList = createdTransform.GetComponentsInChildren<Firebase> ();
			if (firebaseList != null && firebaseList.Length > 0) {
				for (int i = 0; i < firebaseList.Length; i++) {
					firebaseList [i].transform.parent = null;
				}
			}
		}
		this.transform.parent = null;
		this.transform.position = new Vector3 (this.transform.position.x, -500f, this.transform.position.z);
	}
}
