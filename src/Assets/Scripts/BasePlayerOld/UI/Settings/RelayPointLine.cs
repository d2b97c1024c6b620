/*
 * Shows a LineRenderer line while the parent unit is selected and hides it otherwise, checking
 * every physics step. Under an ordinary unit the line runs to the point given by setTarget, with
 * the child FloatingArrow opened and closed alongside; under a Build root it links the build's
 * current preview to that preview's resource point.
 */
using UnityEngine;

public class RelayPointLine : MonoBehaviour
{
    public LineRenderer line;
    public UnitStatusControl unit;
    public int type = 1;  //1: Action Unit, 2: Building
    private Vector3 targetPos;
    private Vector3 offset = new Vector3(0, 5, 0);
    private bool closed;
    private FloatingArrow arrow;
    private Build build;
    private int status;

    private void Awake()
    {
        build = transform.root.GetComponent<Build>();
        if (build)
        {
            type = 2;
        }
        line = GetComponent<LineRenderer>();
        unit = transform.parent.GetComponent<UnitStatusControl>();
        arrow = transform.GetComponentInChildren<FloatingArrow>();
        // closed starts false, so this first close() really hides the line and the arrow.
        close();
    }

    void FixedUpdate()
    {
        if (type == 1)
        {
            if (unit.isSelected)
            {
                open();
            }
            else
            {
                close();
            }
        }
        else if (type == 2)
        {
            if (unit.isSelected)
            {
                // Only preview status 1 draws the building line, offset 5 up at both ends and 5
                // wide; any other status, or no preview, pins the start to the root and closes.
                if (build && build.currentPreview)
                {
                    status = build.currentPreview.getPreviewLineStatus();
                    if (status == 1)
                    {
                        targetPos = build.currentPreview.getCurrentResourcePoint().transform.position;
                        line.SetPosition(0, build.currentPreview.transform.position + offset);
                        line.SetPosition(1, targetPos + offset);
                        line.SetWidth(5, 5);
                        // closed is cleared directly rather than through open(), so the arrow
                        // stays closed for buildings.
                        closed = false;
                    }
                    else
                    {
                        line.SetPosition(0, transform.root.position);
                        close();
                    }
                }
                else
                {
                    line.SetPosition(0, transform.root.position);
                    close();
                }
            }
            else
            {
                close();
            }
        }
    }

    public void close()
    {
        // The closed flag lets close and open act only on a change of state, so calling them every
        // FixedUpdate repeats no work.
        if (!closed)
        {
            closed = true;
            line.SetPosition(1, Vector3.zero);  //hide the line
            line.SetWidth(0, 0);  //hide the line
            if (arrow)
            {
                arrow.close();
            }
        }
    }

    public void open()
    {
        if (closed)
        {
            closed = false;
            line.SetPosition(1, targetPos);  //show the line
            line.SetWidth(1, 1);  //show the line
            if (arrow)
            {
                arrow.open();
            }
        }
    }

    public void setTarget(Vector3 pos)
    {
        // Stored in this object's local space, so the target keeps its place relative to the unit;
        // the arrow is placed at the same local point.
        targetPos = transform.InverseTransformPoint(pos);
        line.SetPosition(1, targetPos);
        if (arrow)
        {
            arrow.transform.localPosition = targetPos;
        }
    }
}
