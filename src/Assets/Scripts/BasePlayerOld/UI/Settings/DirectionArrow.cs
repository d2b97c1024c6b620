/*
 * Cycles through the arrow transforms, showing one at a time at its original local position and
 * parking the rest at Config.HIDE_POS, stepping every movingTime seconds while active; open(true)
 * restarts the cycle from the first arrow and open(false) hides them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DirectionArrow: MonoBehaviour
{
    public Transform[] arrow;
    public float movingTime = 0.5f;
    /// <summary>
    /// Resting local positions captured in Start, indexed like arrow; showArrow restores from here,
    /// so Start must run before open is called.
    /// </summary>
    private List<Vector3> startPosList = new List<Vector3>();
    private Vector3 hidePos = Config.HIDE_POS;
    private float movingTimer;
    private int index;
    private int maxNum;
    private bool actived;


    private void Start()
    {
        maxNum = arrow.Length;
        for(int i = 0; i < arrow.Length; i ++)
        {
            startPosList.Add(arrow[i].localPosition);
            arrow[i].position = hidePos;
        }
    }

    private void Update()
    {
        if (actived)
        {
            if (movingTimer > 0)
            {
                movingTimer -= Time.deltaTime;
            }
            else
            {
                // index climbs to maxNum inclusive, which matches no arrow, so with 3 arrows the
                // order is 0, 1, 2, all hidden, then 0 again.
                if (index < maxNum)
                {
                    index ++;
                }
                else
                {
                    index = 0;
                }
                movingTimer = movingTime;
                showArrow(index);
            }
        }        
    }

    public void open(bool input)
    {
        if (input)
        {
            index = 0;
            movingTimer = movingTime;
            showArrow(index);
            actived = true;
        }
        else
        {
            showArrow(-1);
            actived = false;
        }
    }

    private void showArrow(int input)
    {
        for(int i = 0; i < arrow.Length; i ++)
        {
            if(i == input)
            {
                arrow[i].localPosition = startPosList[i];
            }
            else
            {
                arrow[i].position = hidePos;
            }
        }
    }

    public bool isActived()
    {
        return actived;
    }
}
