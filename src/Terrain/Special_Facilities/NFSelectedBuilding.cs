/*
 * Tracks selection. resetJustBeenSelected raises justBeenSelected, and Update clears it once the
 * object has stayed selected for one second. Deselecting zeroes the counter but leaves the flag
 * set.
 */
using UnityEngine;

public class NFSelectedBuilding : MonoBehaviour {
    public bool isSelected;
    public bool justBeenSelected;
    private float justBeenSelectedCounter;
    private float justBeenSelectedTime = 1.0f;
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (isSelected)
        {
            if (justBeenSelected)
            {
                justBeenSelectedCounter = justBeenSelectedCounter + Time.deltaTime;
                // Example: at 60 frames per second the flag clears after about 60 selected frames.
                if(justBeenSelectedCounter>= justBeenSelectedTime)
                {
                    justBeenSelected = false;
                }
            }
            else
            {
                justBeenSelectedCounter = 0;
            }
        }
        else
        {
            justBeenSelectedCounter = 0;
        }
    }

    public void resetJustBeenSelected()
    {
        justBeenSelected = true;
        justBeenSelectedCounter = 0;
    }
}
