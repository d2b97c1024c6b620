/*
 * Holds inspector-set data for one base: owner and team, the enemy base, three towers, mercenary
 * camps by size and a top-base flag. It has no behaviour.
 */
using UnityEngine;

public class HomeBaseInfo : MonoBehaviour
{
    public string playerId;

    public string teamId;

    public Transform enemyBase;

    public Transform nearTower;

    public Transform middleTower;

    public Transform farTower;

    public MercenaryCamp[] campSmall;

    public MercenaryCamp[] campMedium;

    public MercenaryCamp[] campLarge;

    public bool isTopBase;   

    void Start()
    {

    }
}
