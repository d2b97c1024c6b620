/*
 * Maps between world positions and integer grid-node keys on a square lattice laid out in
 * blockTotalSet's local space, and works out which nodes a rotated building preview covers. A key
 * packs row and column as row*1000000+column, and node centres sit blockDistance apart, with
 * columns along local x and rows along local z. Positions snap by converting to a key and back.
 * Preview placement asks the Preview to translate between its own position and its first node.
 * countActiveNodeList(Preview) finds that first node the same way and hands its row and column to
 * the overload that lists the covered keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingGrid : MonoBehaviour
{

    public Color blockColorNormal;
    public Color blockColorAlter;
    public float gridSize=1;
    public float blockSize = 4.8f;

    public float blockHeightNormal = -1.0f;

    public float blockHeightDown = -2.2f;

    public Transform[] blockSets;

    public Transform blockTotalSet;
    List<Transform> blockNodes=new List<Transform>();

    List<Transform> blocks = new List<Transform>();

    List<int> blockTable = new List<int>();

    private int maxRow;

    private int maxColumn;

    private float blockDistance = 5.0f;

    private int tempBlock;

    private Vector3 tempBlockPos;

    private int currentActivedNode;

    void Start()
    {
        
    }

    /// <summary>
    /// Packs a grid cell into one key; row 2, column 3 gives 2000003, which getNodePositionFromKey
    /// splits back apart with division and remainder.
    /// </summary>
    private int getBlock(int inputRow,int inputColumn)
    {
        return inputRow*1000000+inputColumn;
    }

    /// <summary>
    /// Lists the keys of the cells a preview's footprint covers, starting from the given cell. The
    /// footprint runs along whichever of this grid's four horizontal axes the preview faces, with
    /// gridRow and gridColumn swapped when it faces along x. A facing that matches no axis, or a
    /// missing preview, yields an empty list.
    /// </summary>
    public List<int> countActiveNodeList(Preview currentPreview, int currentRow, int currentColumn)
    {
        List<int> result = new List<int>();
        if(currentPreview)
        {
            // Unity's Vector3 equality is approximate, so a preview turned noticeably off an axis
            // matches none of the branches and covers nothing.
            Vector3 direct = currentPreview.transform.forward.normalized;
            if(direct== transform.TransformDirection(new Vector3(0, 0, 1)))
            {
                // Facing +z, rows run back from currentRow and columns run forward; a 2-by-3
                // preview at row 5, column 5 gives rows 5 and 4 and columns 5, 6 and 7, six keys
                // in all.
                for (int row=currentRow;row>(currentRow- currentPreview.gridRow);row--)
                {
                    for (int column = currentColumn; column < (currentColumn + currentPreview.gridColumn); column++)
                    {
                        tempBlock = getBlock(row, column);
                        if (tempBlock>= 0)
                        {
                            result.Add(tempBlock);
                        }
                    }
                }
            }
            else if (direct == transform.TransformDirection(new Vector3(0, 0, -1)))
            {
                for (int row = currentRow; row < (currentRow + currentPreview.gridRow); row++)
                {
                    for (int column = currentColumn; column > (currentColumn - currentPreview.gridColumn); column--)
                    {
                        tempBlock = getBlock(row, column);
                        if (tempBlock >= 0)
                        {
                            result.Add(tempBlock);
                        }
                    }
                }
            }
            else if (direct == transform.TransformDirection(new Vector3(-1, 0, 0)))
            {
                // Facing -x, the preview's columns are laid along grid rows and its rows along
                // grid columns, both counting upward.
                for (int row = currentRow; row < (currentRow + currentPreview.gridColumn); row++)
                {
                    for (int column = currentColumn; column < (currentColumn + currentPreview.gridRow); column++)
                    {
                        tempBlock = getBlock(row, column);
                        if (tempBlock >= 0)
                        {
                            result.Add(tempBlock);
                        }
                    }
                }
            }
            else if (direct == transform.TransformDirection(new Vector3(1, 0, 0)))
            {
                for (int row = currentRow; row > (currentRow - currentPreview.gridColumn); row--)
                {
                    for (int column = currentColumn; column > (currentColumn - currentPreview.gridRow); column--)
                    {
                        tempBlock = getBlock(row, column);
                        if (tempBlock >= 0)
                        {
                            result.Add(tempBlock);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reverses getBlock: key 2000003 gives column 3 and row 2, which is local point (15, 0, 10)
    /// with blockDistance 5. That point is then converted to world space at the grid's local zero
    /// height.
    /// </summary>
    public Vector3 getNodePositionFromKey(int input)
    {
        int tempRow = 0;
        int tempColumn = 0;
        tempColumn = input%1000000;
        tempRow= input / 1000000;
        Vector3 result = new Vector3(tempColumn*blockDistance,0,tempRow*blockDistance);
        result = blockTotalSet.TransformPoint(result);
        return result;
    }
    public int getNodeKeyFromPosition(Vector3 input)
    {
        // Rounding to the nearest multiple of blockDistance snaps any point to its closest node;
        // local x 12.4 becomes column 2.
        Vector3 adjustInput = blockTotalSet.InverseTransformPoint(input);
        int tempRow = 0;
        int tempColumn = 0;
        int result = 0;
        tempColumn = Mathf.RoundToInt(adjustInput.x / blockDistance);
        tempRow = Mathf.RoundToInt(adjustInput.z / blockDistance);
        result= tempRow * 1000000 + tempColumn;
        return result;
    }

    /// <summary>
    /// Snaps a preview so its first node lands on a grid node, keeping the first node's height,
    /// then converts that node position back into the preview's own position.
    /// </summary>
    public Vector3 countAdjustedPreviewPosition(Vector3 input,Preview previewInput)
    {
        input = previewInput.getFirstNodePosition(input);
        int tempKey = getNodeKeyFromPosition(input);
        Vector3 result = getNodePositionFromKey(tempKey);
        result.y = input.y;
        result = previewInput.getPreviewPositionFromNode(result);
        return result;
    }

    /// <summary>
    /// Snaps a world point horizontally to the nearest node and keeps its original height.
    /// </summary>
    public Vector3 countAdjustedPosition(Vector3 input)
    {
        int tempKey = getNodeKeyFromPosition(input);
        Vector3 result = getNodePositionFromKey(tempKey);
        result.y = input.y;
        return result;
    }
    /// <summary>
    /// Returns null rather than an empty list when there is no preview.
    /// </summary>
    public List<int> countActiveNodeList(Preview input)
    {
        if(input== null)
        {
            return null;
        }
        int currentRow = 0;
        int currentColumn = 0;
        Vector3 tempFirst = blockTotalSet.InverseTransformPoint(input.getFirstNodePosition(input.transform.position));
        currentColumn = Mathf.RoundToInt(tempFirst.x / blockDistance);
        currentRow = Mathf.RoundToInt(tempFirst.z / blockDistance);
        return countActiveNodeList(input,currentRow, currentColumn);
    }

}
