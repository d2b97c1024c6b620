/*
 * Mirrors the NavMeshAgent's destination into movePoint and, when the debug panel is on, shows it
 * with a detached child marker; otherwise the marker is destroyed at start.
 */
using UnityEngine;
using UnityEngine.AI;

public class VehicleToken : MonoBehaviour
{
    public Vector3 movePoint;
    private Transform target;
    NavMeshAgent agent;
    int connectType;
    bool isDebug = Option.showDebugPanel;
    void Start()
    {
        target = transform.Find("target");
        agent = GetComponent<NavMeshAgent>();

        if (isDebug)
        {
            target.parent = null;
        }
        else
        {
            Destroy(target.gameObject);
        }
    }

    public void broadcastMoveTarget()
    {
        if (agent)
        {
            // Destinations with x at or above 100000 leave movePoint unchanged.
            if (agent.destination.x < 100000f)
            {
                movePoint = agent.destination;
                if (target)
                {
                    target.position = movePoint;
                }
            }
        }
    }
}
