/*
 * Plays a target marker in steps: step 0 does nothing, start() enters step 1 where the arrow bobs
 * above a target held at the given radius, and click() enters step 2 where the arrow keeps bobbing
 * while the target shrinks to zero over the given time and the object then destroys itself.
 * close() instead zeroes the scale and destroys the object one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetArrow : MonoBehaviour
{
    public Transform arrow;
    public Transform target;
    public int step;
    public float arrowTime = 0.2f;
    public float arrowTime2 = 0.8f;
    public float arrowRange = 0.75f;
    public float targetRadius = 1;
    public float targetTime = 0.25f;
    private float arrowTimer;
    private float targetTimer;
    private bool arrowDown;
    private Vector3 arrowStartPos;
    private Vector3 arrowEndPos;
    private Vector3 arrowPos;
    private Vector3 targetStartScale = new Vector3(0, 0, 0);
    private Vector3 targetEndScale = new Vector3(1, 1, 1);
    private Vector3 targetScale = new Vector3(1, 1, 1);
    private bool showArrow;
    private bool showTarget;
    private Vector3 startScale;

    private void Awake()
    {
        // The visible scale comes from the scene here, and show() restores it after hide().
        startScale = transform.localScale;
        step = 0;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (step == 0)
        {
            return;
        }
        if (showArrow)
        {
            if (arrowDown)
            {
                if (arrowTimer > 0)
                {
                    arrow.localPosition = Vector3.Lerp(arrowStartPos, arrowEndPos, (arrowTime - arrowTimer) / arrowTime);
                    arrowTimer -= Time.deltaTime;
                }
                else
                {
                    arrow.localPosition = arrowEndPos;
                    arrowDown = false;
                    // The arrow drops over arrowTime (0.2 s by default) and rises over arrowTime2
                    // (0.8 s), a quick fall and slow return.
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
        if(step == 1)
        {

        }
        else if (step == 2)
        {
            // targetTimer is loaded in reset and counts down only in step 2, so the shrink lasts
            // the full time from the click, not from start().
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
                    Destroy(transform.gameObject);
                }
            }
        }
    }

    private void reset()
    {
        arrowDown = true;
        arrowTimer = arrowTime;
        targetTimer = targetTime;
        if (arrow)
        {
            showArrow = false;
            // The bob is measured from the arrow's current local position and the arrow is left at
            // the top, arrowRange above it, so reset expects the arrow at its resting spot; a
            // second reset would lift the range by another arrowRange.
            arrowStartPos = arrow.localPosition;
            arrowStartPos.y += arrowRange;
            arrowEndPos = arrowStartPos;
            arrowEndPos.y -= 2 * arrowRange;
            arrowDown = true;
            arrow.localPosition = arrowStartPos;
        }
        if (target)
        {
            showTarget = false;
            // Only x and y take the radius and z keeps its value: with radius 2 and z 1 the target
            // starts at (2, 2, 1) and shrinks to zero.
            targetStartScale = target.localScale;
            targetStartScale.x = targetRadius;
            targetStartScale.y = targetRadius;
            targetEndScale = Vector3.zero;
            target.localScale = targetStartScale;
        }
    }

    private void hide()
    {
        transform.localScale = Vector3.zero;
    }

    private void show()
    {
        transform.localScale = startScale;
    }

    public void start(float radius, float time)
    {
        targetRadius = radius;
        targetTime = time;
        reset();
        show();
        // reset clears showArrow and showTarget, so the flags are set after it, and step 1 comes
        // last so Update starts from the fresh state.
        showArrow = true;
        showTarget = true;
        step = 1;
    }

    public void click()
    {
        showArrow = true;
        showTarget = true;
        step = 2;
    }

    public void close()
    {
        hide();
        Destroy(gameObject, 1f);
    }

    public void refresh(Vector3 position)
    {
        transform.position = position;
    }
}
