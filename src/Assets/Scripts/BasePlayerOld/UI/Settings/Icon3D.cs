/*
 * Shows an icon that orbits this object's position about its up axis while a countdown runs, at
 * maxScale while active and at zero scale otherwise. When the countdown ends the object is
 * destroyed if oneTimeUse is set, or the orbit restarts for recircleTime seconds.
 */
using UnityEngine;

public class Icon3D : MonoBehaviour
{
    public Transform icon;
    public float rotateSpeed = 100;
    public float activeTime;
    public Vector3 maxScale = new Vector3(1.0f, 1.0f, 1.0f);
    public float popUpSpeed;
    public bool oneTimeUse;
    public float recircleTime = 1.0f;
    private Transform parentUnit;
    private Vector3 startPos;

    private void Awake()
    {

    }

    private void Start()
    {
        // Each activation moves the icon back to this position, undoing any popUpSpeed rise.
        startPos = icon.localPosition;
    }

    private void Update()
    {
        if (activeTime > 0)
        {
            icon.localScale = maxScale;
            icon.RotateAround(transform.position, transform.up, rotateSpeed * Time.deltaTime);  //当前物体，旋转中心，指定旋转轴，速度
            activeTime -= Time.deltaTime;
            if (activeTime <= 0)
            {
                if (oneTimeUse)
                {
                    Destroy(gameObject);
                }
                else
                {
                    if (recircleTime > 0)
                    {
                        activeIcon(recircleTime);
                    }
                }
            }
            if (popUpSpeed > 0)
            {
                // popUpSpeed is added once per frame, not scaled by deltaTime, so the rise rate
                // follows the frame rate.
                icon.localPosition = new Vector3(icon.localPosition.x, icon.localPosition.y + popUpSpeed, icon.localPosition.z);
            }
        }
        else
        {
            icon.localScale = Vector3.zero;
        }
    }

    public void activeIcon(float input)
    {
        activeTime = input;
        icon.localPosition = startPos;
    }

    public void activeIcon()
    {
        // Clearing oneTimeUse makes the icon repeat every recircleTime seconds instead of being
        // destroyed.
        oneTimeUse = false;
        activeIcon(recircleTime);
    }

    public void initialize(Transform unit)
    {
        parentUnit = unit;
        icon.localScale = Vector3.zero;
        activeTime = 0;
    }
}
