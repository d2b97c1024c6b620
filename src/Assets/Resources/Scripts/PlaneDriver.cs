/*
 * The plane follows a state machine driven by step and started by fly. It goes straight to an
 * entry point on a circle around the target, goes round that circle at constant speed for
 * attackTime seconds, then flies straight back to the start and destroys itself.
 */
using UnityEngine;

// Flies a gunship to its target, circles over it while its cannon fires, then flies back and leaves
public class PlaneDriver : MonoBehaviour {

    public int step; // 0 = waiting, 1 = flying to the target, 2 = circling over it, 3 = flying back
    public float speed = 30f;
    public float radius = 40f;
    public float attackTime = Config.GUNSHIP_ATTACK_TIME;

    Vector3 startPoint;
    Vector3 targetPoint;
    float angle;
    float timer;

    public void fly(Vector3 start, Vector3 target)
    {
        startPoint = start;
        targetPoint = target;
        targetPoint.y = start.y;
        transform.position = start;
        step = 1;
    }

    void FixedUpdate()
    {
        if (step == 1)
        {
            // The entry point lies on the circle, on the side facing the start. For example, a
            // start at (100,y,0), a target at the origin and a radius of 40 give (40,y,0).
            Vector3 entry = targetPoint + (startPoint - targetPoint).normalized * radius;
            if (moveTo(entry))
            {
                angle = Mathf.Atan2(entry.z - targetPoint.z, entry.x - targetPoint.x);
                timer = attackTime;
                step = 2;
            }
        }
        else if (step == 2)
        {
            // The angular step is arc length over radius, so the plane keeps its linear speed on
            // the circle. The defaults give 30/40 = 0.75 rad per second.
            angle += speed / radius * Time.fixedDeltaTime;
            Vector3 point = targetPoint + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
            transform.LookAt(point);
            transform.position = point;
            timer -= Time.fixedDeltaTime;
            if (timer <= 0)
            {
                step = 3;
            }
        }
        else if (step == 3)
        {
            if (moveTo(startPoint))
            {
                Destroy(gameObject);
            }
        }
    }

    bool moveTo(Vector3 point)
    {
        if (point != transform.position)
        {
            transform.LookAt(point);
        }
        transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.fixedDeltaTime);
        return transform.position == point;
    }
}
