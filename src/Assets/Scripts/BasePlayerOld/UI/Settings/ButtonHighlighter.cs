/*
 * Drives a four-part corner highlight around a UI image. Awake records each part's resting
 * position and a start point pushed diagonally outward. open(1) then slides the parts inward while
 * fading them in over closeTime, and switches to step 2 when the timer runs out. Step 2 cycles
 * highlightFrame sprites on the main Image, one per Update call. open(3) shows a static highlight
 * sprite, and close hides everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonHighlighter: MonoBehaviour
{
    /// <summary>
    /// Awake, Update, open and hideParts index elements 0 to 3 here and in highlightPartImage, so
    /// each array needs at least four entries.
    /// </summary>
    public Transform[] highlightPart;
    public Image[] highlightPartImage;
    public Sprite transparent;
    public Sprite highlight;
    public Sprite[] highlightFrame;
    public int step;
    public bool isActive;
    public float closeRange = 100;
    public float closeTime = 2.5f;
    /// <summary>
    /// Both lists are parallel to highlightPart by index: the end entry is the resting local
    /// position and the start entry is the offset position the slide begins from.
    /// </summary>
    private List<Vector3> partStartPos = new List<Vector3>();
    private List<Vector3> partEndPos = new List<Vector3>();
    private float closeTimer;
    private float factor;
    private Vector3 tempPos;
    private Color tempColor;
    private Image image;
    private int frameCount;


    private void Awake()
    {
        image = GetComponent<Image>();
        for (int i = 0; i < 4; i ++)
        {
            tempPos = highlightPart[i].localPosition;
            partEndPos.Add(tempPos);
            // Each corner moves outward along its own diagonal: 0 up-left, 1 up-right, 2
            // down-right, 3 down-left. With closeRange 100, a part resting at (50, 50) starts at
            // (-50, 150).
            if (i == 0)
            {
                partStartPos.Add(new Vector3(tempPos.x - closeRange, tempPos.y + closeRange, tempPos.z));
            }
            else if (i == 1)
            {
                partStartPos.Add(new Vector3(tempPos.x + closeRange, tempPos.y + closeRange, tempPos.z));
            }
            else if (i == 2)
            {
                partStartPos.Add(new Vector3(tempPos.x + closeRange, tempPos.y - closeRange, tempPos.z));
            }
            else if (i == 3)
            {
                partStartPos.Add(new Vector3(tempPos.x - closeRange, tempPos.y - closeRange, tempPos.z));
            }
        }
        hideMainImage();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActive)
        {
            return;
        }

        if (step == 1)
        {
            if (closeTimer > 0)
            {
                // Progress runs from 0 toward 1 as the timer drains. With closeTime 2.5 and
                // closeTimer 1.5, factor is 0.4, so each part is 40% of the way home at alpha 0.4.
                factor = (closeTime - closeTimer) / closeTime;
                for (int i = 0; i < 4; i ++)
                {
                    highlightPart[i].localPosition = Vector3.Lerp(partStartPos[i], partEndPos[i], factor);
                    tempColor = highlightPartImage[i].color;
                    tempColor.a = factor;
                    highlightPartImage[i].color = tempColor;
                }
                closeTimer -= Time.deltaTime;
            }
            else
            {
                // The loop stops before factor reaches exactly 1, so the parts are hidden rather
                // than left at their last interpolated state.
                step = 2;
                hideParts();
            }
        }
        else if (step == 2)
        {
            // Advances one sprite per rendered frame, so the speed depends on frame rate.
            // highlightFrame needs at least 30 sprites.
            if (frameCount < 30)
            {
                image.overrideSprite = highlightFrame[frameCount];
                frameCount ++;
            }
            else
            {
                frameCount = 0;
                image.overrideSprite = highlightFrame[frameCount];
            }
        }
    }

    private void hideParts()
    {
        for (int i = 0; i < 4; i ++)
        {
            highlightPartImage[i].overrideSprite = transparent;
        }
    }

    private void hideMainImage()
    {
        image.overrideSprite = transparent;
    }

    public void open(int input)
    {
        isActive = true;
        step = input;
        // The timer is reset on every open, so reopening with step 1 restarts the slide from the
        // outer positions.
        closeTimer = closeTime;
        if (step == 1)
        {
            hideMainImage();
            for (int i = 0; i < 4; i ++)
            {
                // A null overrideSprite lets each part show its own Image.sprite again after
                // hideParts replaced it with the transparent sprite.
                highlightPartImage[i].overrideSprite = null;
            }
        }
        else if (step == 2)
        {
            hideParts();
        }
        else if (step == 3)
        {
            // Step 3 has no branch in Update, so this sprite stays unchanged until close or
            // another open.
            hideParts();
            image.overrideSprite = highlight;
        }
    }

    public void close()
    {
        isActive = false;
        hideParts();
        image.overrideSprite = transparent;
    }
}
