/*
 * Animates a marker made of a bobbing arrow and a target whose scale pulses, and hides or shows
 * the whole object by zeroing or restoring its own scale. Start resets and hides it, so nothing
 * moves until open() is called, and close() freezes it hidden. In the idle loop the arrow moves
 * down over arrowTime and back up over arrowTime2, while the target grows over targetTime, holds
 * for targetTime2 and snaps back. click() runs a one-shot pass where the arrow drops from high
 * above and the target scales toward four times its end size; when that pass ends the idle loop
 * resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingArrow : MonoBehaviour
{
    public Transform arrow;
    public bool clickShowTarget;
    public bool clickShowTargetInverse;
    public float arrowTime = 1;
    public float arrowTime2 = 0.25f;
    public float targetTime = 1;
    public float targetTime2 = 0.25f;
    public float arrowRange = 1.5f;
    public Vector3 targetStartScale = new Vector3(0,0,0);
    public Vector3 targetEndScale = new Vector3(1,1,1);
    public Transform target;
    private float arrowTimer;
    private float targetTimer;
    private float targetTimer2;
    private bool arrowDown;
    private Vector3 arrowStartPos;
    private Vector3 arrowEndPos;
    private Vector3 arrowPos;
    private Vector3 targetScale = new Vector3(1,1,1);
    private bool showArrow;
    private bool showTarget;
    private Vector3 startScale;
    /// <summary>
    /// Guards hide and show so repeated calls do nothing; while it is true Update returns at once,
    /// so the timers stop where they were.
    /// </summary>
    private bool isHidden;
    private bool inClick;
    private Vector3 clickArrowStartPos;
    private Vector3 clickTargetEndScale;

    private void Awake()
    {
        startScale = new Vector3(1,1,1);
        // The bob spans arrowRange above and below the arrow's resting local position: with
        // arrowRange 1.5 and rest y 0, the arrow moves between y 1.5 and y -1.5, and a click drops
        // it from y 16.5.
        if (arrow)
        {
            showArrow = true;
            arrowStartPos = arrow.localPosition;
            arrowStartPos.y += arrowRange;
            arrowEndPos = arrowStartPos;
            arrowEndPos.y -= 2 * arrowRange;
            arrowDown = true;
            clickArrowStartPos = arrowStartPos;
            clickArrowStartPos.y += 10 * arrowRange;
            clickTargetEndScale = 4 * targetEndScale;
        }
        // The idle pulse runs only when the two scales differ, though clickShowTarget can still
        // drive the target during a click.
        if (target && targetStartScale != targetEndScale)
        {
            showTarget = true;
        }
    }

    // Use this for initialization
    void Start ()
    {
        reset();
        hide();
    }
	
    private void Update()
    {
        if (isHidden)
        {
            return;
        }
		// Click mode ends as soon as either the arrow or the target animation finishes, since each
		// branch clears inClick.
		if (inClick)
        {
            if (showArrow)
            {
                if (arrowTimer > 0)
                {
                    arrow.localPosition
                        = Vector3.Lerp(clickArrowStartPos, arrowEndPos, (arrowTime - arrowTimer) / arrowTime);
                    arrowTimer -= Time.deltaTime;
                }
                else
                {
                    arrow.localPosition = arrowEndPos;
                    inClick = false;
                }
            }
            if(clickShowTarget || showTarget)
            {
                // The inverse option shrinks from the enlarged scale to the start scale; otherwise
                // the target grows toward the enlarged scale and then snaps back to the start
                // scale.
                if (clickShowTargetInverse)
                {
                    if (targetTimer > 0)
                    {
                        target.localScale = Vector3.Lerp(clickTargetEndScale, targetStartScale, (targetTime - targetTimer) / targetTime);
                        targetTimer -= Time.deltaTime;
                    }
                    else
                    {
                        target.localScale = targetStartScale;
                        inClick = false;
                    }
                }

                else
                {
                    if (targetTimer > 0)
                    {
                        target.localScale = Vector3.Lerp(targetStartScale, clickTargetEndScale, (targetTime - targetTimer) / targetTime);
                        targetTimer -= Time.deltaTime;
                    }
                    else
                    {
                        target.localScale = targetStartScale;
                        inClick = false;
                    }
                }
            }
        }
        else
        {
            if (showArrow)
            {
                if (arrowDown)
                {
                    if (arrowTimer > 0)
                    {
                        arrow.localPosition
                            = Vector3.Lerp(arrowStartPos, arrowEndPos, (arrowTime - arrowTimer) / arrowTime);
                        arrowTimer -= Time.deltaTime;
                    }
                    else
                    {
                        arrow.localPosition = arrowEndPos;
                        arrowDown = false;
                        arrowTimer = arrowTime2;
                    }
                }
                else
                {
                    if (arrowTimer > 0)
                    {
                        arrow.localPosition = Vector3.Lerp(arrowEndPos, arrowStartPos, (arrowTime2 - arrowTimer) / arrowTime2);
                        arrowTimer -= Time.deltaTime;
                    }
                    else
                    {
                        arrow.localPosition = arrowStartPos;
                        arrowDown = true;
                        arrowTimer = arrowTime;
                    }
                }
            }
            if (showTarget)
            {
                if (targetTimer > 0)
                {
                    target.localScale = Vector3.Lerp(targetStartScale, targetEndScale, (targetTime - targetTimer) / targetTime);
                    targetTimer -= Time.deltaTime;
                }
                else
                {
                    target.localScale = targetEndScale;
                    // After reaching full size the target holds for targetTime2 seconds, then both
                    // timers reload and the scale returns to targetStartScale for the next pulse.
                    if (targetTimer2 > 0)
                    {
                        targetTimer2 -= Time.deltaTime;
                    }
                    else
                    {
                        targetTimer = targetTime;
                        targetTimer2 = targetTime2;
                        target.localScale = targetStartScale;
                    }
                }
            }
        }
    }

    private void reset()
    {
        inClick = false;
        arrowDown = true;
        arrowTimer = arrowTime;
        targetTimer = targetTime;
        targetTimer2 = targetTime2;
        if (showArrow)
        {
            arrow.localPosition = arrowStartPos;
        }
        if (clickShowTarget || showTarget)
        {
            target.localScale = targetStartScale;
        }
    }

    private void hide()
    {
        if (!isHidden)
        {
            transform.localScale = Vector3.zero;
            isHidden = true;
        }
    }

    private void show()
    {
        if (isHidden)
        {
            // Restores the fixed unit scale set in Awake, not whatever scale the object had in the
            // scene.
            transform.localScale = startScale;
            isHidden = false;
        }
    }

    public void open()
    {
        reset();
        show();
    }

    public void close()
    {
        hide();
    }

    public void click()
    {
        reset();
        // reset puts everything at the idle start first; the shortened timers then make the next
        // Update place the arrow along the drop from clickArrowStartPos.
        arrowTimer = arrowTime * 0.75f;
        targetTimer = targetTime * 0.75f;
        inClick = true;
    }

    public bool isOpen()
    {
        return (!isHidden);
    }
}
