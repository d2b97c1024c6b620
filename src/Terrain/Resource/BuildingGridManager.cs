/*
 * Caches the BuildingGrid component of the object tagged BuildingGrid at Start and returns it from
 * getGrid, null before then.
 */
using UnityEngine;

public class BuildingGridManager : MonoBehaviour
{
    private BuildingGrid buildingGrid;

    void Start()
    {
        buildingGrid = GameObject.FindGameObjectWithTag("BuildingGrid").GetComponent<BuildingGrid>();
    }

    private void Update()
    {
        
    }

    public BuildingGrid getGrid()
    {
        return buildingGrid;
    }

}
