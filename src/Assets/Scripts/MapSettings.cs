/*
 * Prepares a loaded map scene and can strip shadows. Awake finds the level terrain, the map
 * collider root and PathCollider-tagged objects, moves the manager, canvas, terrain and every
 * child of MapObjects and MapBuildings to the scene root, then destroys the collider objects.
 * Start runs setVRShadow when VR or shadow filtering is enabled in Option.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class MapSettings : MonoBehaviour {
	public Transform manager, canvas;
	public Transform terrain;
	public Transform objects;
	public GameObject colliders;
	public GameObject[] pathColliders;

	bool isRunVR = false;
	
	Transform temp;
	GameObject tempObject;
	
	void Awake () {

		isRunVR = Option.runVR;

		// A scene object named "level" must exist, or the transform access throws before any other
		// setup runs.
		terrain = GameObject.Find("level").transform;
		colliders = GameObject.Find("MapColliders");
		pathColliders = GameObject.FindGameObjectsWithTag("PathCollider");
		
		terrain.tag = "level";
		terrain.gameObject.layer = 16;		
		manager.parent = null;
		canvas.parent = null;
		terrain.parent = null;
		
		
		if(GameObject.Find("MapObjects"))
		{
			objects = GameObject.Find("MapObjects").transform;
			// Walks children from last to first because each unparent removes that child and
			// shifts later indices; with three children a forward loop would detach index 0 and
			// then skip the child that moved into it.
			for(int i = objects.childCount - 1; i >= 0; --i)
			{
				temp = objects.GetChild(i);
				if(temp != null)
					if(temp.parent == objects)
						temp.parent = null;
			}
		}
		if(GameObject.Find("MapBuildings"))
		{
			objects = GameObject.Find("MapBuildings").transform;
			for(int i = objects.childCount - 1; i >= 0; --i)
			{
				temp = objects.GetChild(i);
				if(temp != null)
					if(temp.parent == objects)
						temp.parent = null;
			}
		}
		
		if(colliders)
			if(colliders.activeSelf == true)
				Destroy(colliders);
		
		if(pathColliders != null){
			for(int i = 0; i < pathColliders.Length; ++i){
				tempObject = pathColliders[i];
				if(tempObject)
					Destroy(tempObject);
			}
		}
	
    }

	// Use this for initialization
	void Start () {
		

		if(Option.runVR || Option.filterShadow){
			setVRShadow();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void setVRShadow()
	{
		int i = 0;
		
		//find all object
		//then set the Cast Shadow of objects to off.
		MeshRenderer[] meshRenderers = FindObjectsOfType<MeshRenderer>();
		string tempName = string.Empty;        //resolved the problem that VR stops when there is a unit/building name with "_c" word
                                               
		for ( i = 0; i < meshRenderers.Length; i++)
		{
			var item = meshRenderers[i];
			
			if (item != null)
			{
				if (item.transform != null)
				{
					if (item.materials[0] != null)
					{
                        tempName = item.sharedMaterials[0].name;
						// Shadows stay on only when the first shared material name contains "_c"
						// or "_vr" or equals "Ground"; for example "Rock" is switched off while
						// "Tree_c" is left alone.
						if (!tempName.Contains("_c") && !tempName.Contains("_vr") && tempName != "Ground")
						{
							item.shadowCastingMode = ShadowCastingMode.Off;
							item.receiveShadows = false;
						}
					}
				}
			}
		}


		// Skinned renderers follow the same material-name rule as the mesh renderers above.
		SkinnedMeshRenderer[] skinnedMeshRenderers = FindObjectsOfType<SkinnedMeshRenderer>();
		for (i = 0; i < skinnedMeshRenderers.Length; i++)
		{
			var item = skinnedMeshRenderers[i];
			if (item.materials[0])
			{
                tempName = item.sharedMaterials[0].name;
				if (!tempName.Contains("_c") && !tempName.Contains("_vr") && tempName != "Ground")
				{
					item.shadowCastingMode = ShadowCastingMode.Off;
					item.receiveShadows = false;
				}
			}
		}
	}
}
