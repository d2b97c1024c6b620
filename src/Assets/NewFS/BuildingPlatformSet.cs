/*
 * Collects every object tagged BuildingPlatform at start and keeps those of type 1. Each frame it
 * hides or shows all of them according to the flag set by setShow.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingPlatformSet : MonoBehaviour
{
	public List<Transform> buildingPlateformTransformList;
	public List<BuildingPlatform> buildingPlatformList;

    bool show;

	void Start () 
	{
		GameObject[] platforms = GameObject.FindGameObjectsWithTag("BuildingPlatform");
		for(int i = 0; i < platforms.Length; i++)
		{
			buildingPlateformTransformList.Add(platforms[i].transform);
		}
		for(int i = 0; i < buildingPlateformTransformList.Count; i++)
		{
            BuildingPlatform bp = buildingPlateformTransformList[i].GetComponent<BuildingPlatform>();
            if (bp && bp.type == 1)
            {
                buildingPlatformList.Add(bp);
            }
		}
	}
	void Update () 
	{
        // The state is applied again every frame, so platforms follow setShow from the next Update
        // on.
        if (!show)
        {
            for (int i = 0; i < buildingPlatformList.Count; i++)
            {
                buildingPlatformList[i].hide();
            }
        }
        else
        {
            for (int i = 0; i < buildingPlatformList.Count; i++)
            {
                buildingPlatformList[i].show();
            }
        }
	}

    public void setShow(bool input)
    {
        show = input;
    }
}
