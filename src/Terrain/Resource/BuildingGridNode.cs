/*
 * Marks one cell of a building placement preview as blocked or free by swapping its mesh between
 * the normal and alter materials. setupNode supplies the owner, team and preview. FixedUpdate
 * checks the ground height and sea under the cell, and OnTriggerStay checks overlapping objects. A
 * blocked cell ignores overlaps and is held blocked for colliderTime. After that, FixedUpdate
 * re-tests it, and getIsAlter reports the result.
 */
using UnityEngine;

public class BuildingGridNode : MonoBehaviour
{
    public Material normal;
    public Material alter;
    public Material clean;
    private string playerId;
    private string teamId;

    private Color clearColor = Color.clear;
    private Transform block;
    private BuildingGrid grid;
    private Color normalColor;
    private Color alterColor;
    private MeshRenderer meshRender;
    private Material material;
    private UnitStatusControl tempUnit;
    private Building tempBuilding;
    private float colliderTimer;
    /// <summary>
    /// At a 0.02 s fixed step, a 0.05 s hold runs down over three FixedUpdate calls (0.03, 0.01,
    /// -0.01), and the fourth call re-tests.
    /// </summary>
    private float colliderTime = 0.05f;
    private bool isAlter;
    private Preview currentPreview;
    private Vector3 groundPoint;
    private float groundRange = Config.BUILDING_NODE_GROUND_RANGE;
    private ToolManager tm;

    void Start()
    {
        tm = GameTool.getToolManager();
        meshRender = GetComponent<MeshRenderer>();
        material = meshRender.material;
    }

    void FixedUpdate()
    {
        // While the hold runs nothing is re-tested. OnTriggerStay also returns early while isAlter
        // is set, so only this height check can clear the cell.
        if(colliderTimer>0)
        {
            colliderTimer = colliderTimer - Time.fixedDeltaTime;
        }
        else
        {
            if (currentPreview)
            {
                groundPoint = tm.getGroundHitPoint(transform.position);
                // Example: with ground at y 2.0, the preview at y 2.6 and a range of 0.5, the gap
                // of 0.6 blocks the cell and restarts the hold. Sea under the cell blocks at any
                // height.
                if (Mathf.Abs(groundPoint.y - currentPreview.transform.position.y) > groundRange || tm.isOnSea(transform.position))
                {
                    colliderTimer = colliderTime;
                    meshRender.material = alter;
                    isAlter = true;
                }
                else
                {
                    // Clearing here lets OnTriggerStay test overlaps again; anything still
                    // overlapping re-blocks the cell.
                    meshRender.material = normal;
                    isAlter = false;
                }
            }
        }
    }

    /// <summary>
    /// Fetches the renderer here as well as in Start, so the node works whichever runs first. It
    /// tints the current material with normalColor, but later blocked and free states swap whole
    /// materials.
    /// </summary>
    public void setupNode(string playerIdInput,string teamIdInput, BuildingGrid gridInput,Color normalColorInput,Color alterColorInput,Preview previewInput)
    {
        playerId = playerIdInput;
        teamId = teamIdInput;
        grid = gridInput;
        normalColor = normalColorInput;
        alterColor = alterColorInput;
        meshRender = GetComponent<MeshRenderer>();
        material = meshRender.material;
        meshRender.material.color = normalColor;
        currentPreview = previewInput;
    }

    public bool getIsAlter()
    {
        return isAlter;
    }

    void OnTriggerStay(Collider other)
    {
        if(isAlter)
        {
            return;
        }
        block = other.transform.root;
        // These tags block regardless of owner or visibility.
        if (other.CompareTag("BuildBlocker")||other.CompareTag("BuildingPlatform")||other.CompareTag("ResourcePoint"))
        {
            colliderTimer = colliderTime;
            meshRender.material = alter;
            isAlter = true;
            return;
        }


        if (other.CompareTag("NFBuilding") || other.CompareTag("NFFirebase"))
        {
            tempUnit = other.transform.root.GetComponent<UnitStatusControl>();
            tempBuilding = tempUnit.GetComponent<Building>();
            // A building blocks only when it is revealed to this team and reports this cell's
            // position as occupied.
            if (tempUnit.isRevealedByTeamId(teamId) &&tempBuilding.isNodeOccupied(transform.position))
            {
                colliderTimer = colliderTime;
                meshRender.material = alter;
                isAlter = true;
                return;
            }
        }

        if (other.CompareTag("NFUnit"))
        {
            tempUnit = other.transform.root.GetComponent<UnitStatusControl>();
            // The same player's units never block. Any other player's unit, allies included,
            // blocks once revealed to this team.
            if (tempUnit.playerId != playerId && tempUnit.isRevealedByTeamId(teamId))
            {
                colliderTimer = colliderTime;
                meshRender.material = alter;
                isAlter = true;
                return;
            }
        }
    }
}
