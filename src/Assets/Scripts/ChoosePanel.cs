/*
 * Cycles one button through a fixed set of options. The kind of option depends on the first
 * non-empty array among strings, textures and colours, and Awake records that as type 1, 2 or 3.
 * clickButton advances and wraps the index, and setOption sends it to the setter for that type.
 * When hasForbiddenList is set, the first value is held back until setForbiddenList has been
 * called; Update then applies it once. The string and texture setters skip forbidden indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoosePanel : MonoBehaviour {

    public string[] optionStr;
    public Texture[] optionTexture;
    public float[] optionTextureHeight;
    public float[] optionTextureWidth;
    public Color[] optionColor;
    public Text buttonText;
    public RawImage buttonImage;
    public Button button;
    public bool hasForbiddenList;

    private int type=0; // 1 - string, 2 - texture, 3 - color
    private int count;
    private int currentIndex;

    private Rect rect;

    private List<int> forbiddenList = new List<int>();

    private bool forbiddenListReceived;

    private bool firstValue;
    private Image tempImage;

    private void Awake()
    {
        if (optionStr != null && optionStr.Length > 0)
        {
            type = 1;
            count = optionStr.Length;
            buttonImage.enabled = false;
        }
        else if (optionTexture != null && optionTexture.Length > 0)
        {
            type = 2;
            count = optionTexture.Length;
            buttonText.enabled = false;
        }
        else if (optionColor != null && optionColor.Length > 0)
        {
            type = 3;
            count = optionColor.Length;
            buttonText.enabled = false;
            tempImage = button.GetComponent<Image>();
        }

        // Without a forbidden list the first option can be shown at once. Otherwise Update waits
        // for the list.
        if (!hasForbiddenList)
        {
            setOption(currentIndex);
        }
    }

    private void Update()
    {
        if (hasForbiddenList)
        {
            // firstValue ensures this deferred first display runs only once.
            if (forbiddenListReceived && !firstValue)
            {
                firstValue = true;
                setOption(currentIndex);
            }
        }
    }

    public void clickButton()
    {
        // Wraps around the end: with three options, index 2 advances to 3 and becomes 0.
        currentIndex++;
        if (currentIndex >= count)
        {
            currentIndex %= count;
        }

        setOption(currentIndex);
    }

    public string getStringValue()
    {
        // Returns the displayed label, not an entry looked up by index.
        return buttonText.text;
    }

    public int getIndex()
    {
        return currentIndex;
    }

    public void setOption(int num)
    {
        switch (type)
        {
            case 1: setString(num); break;
            case 2: setImage(num); break;
            case 3: setColor(num); break;
        }
    }

    public void setString(int num)
    {
        currentIndex = num;

        // If every option is forbidden, the requested one is shown anyway rather than leaving the
        // button blank.
        if (forbiddenList.Count == count)
        {
            buttonText.text = optionStr[num]; return;
        }

        else if (forbiddenList.Contains(num))
        {
            // Scans forward with wrap-around for the next allowed index. With four options and
            // indices 1 and 2 forbidden, a request for 1 tries 2 and then settles on 3.
            for (int i = 0; i < count; i++)
            {
                num++;
                if (num >= count)
                {
                    num %= count;
                }
                if (forbiddenList.Contains(num))
                {
                    continue;
                }
                currentIndex = num;
                buttonText.text = optionStr[num];
                return;
            }
        }
        else
        {
            buttonText.text = optionStr[num];
        }

        
    }

    public void setDefaultValue()
    {
        setOption(0);
    }

    public void setString(string value)
    {
        buttonText.text = value;
        // If several entries match, the last one sets the index. If none match, the label changes
        // but the index stays where it was.
        for (int i = 0; i < optionStr.Length; i++)
        {
            if (optionStr[i]==value)
            {
                currentIndex = i;
            }
        }
    }

    public void setImage(int num)
    {
        if (forbiddenList.Count == count)
        {
            setImageProperty(num);
            return;
        }

        else if (forbiddenList.Contains(num))
        {
            for (int i = 0; i < count; i++)
            {
                num++;
                if (num >= count)
                {
                    num %= count;
                }
                if (forbiddenList.Contains(num))
                {
                    continue;
                }
                setImageProperty(num);
                return;
            }
        }
        else
        {
            setImageProperty(num);
        }
    }

    /// <summary>
    /// Sets the texture together with its own uvRect size, so each option can show a different part
    /// of its image.
    /// </summary>
    public void setImageProperty(int num)
    {
        currentIndex = num;
        buttonImage.texture = optionTexture[num];
        rect = buttonImage.uvRect;
        rect.height = optionTextureHeight[num];
        rect.width = optionTextureWidth[num];
        buttonImage.uvRect = rect;
    }

    public void setForbiddenList(List<int> list)
    {
        // Keeps the caller's list object, so later changes the caller makes to it still affect
        // which options are skipped.
        forbiddenList = list;
        forbiddenListReceived = true;
    }

    public void setColor(int num)
    {
        // Only type 3 sets tempImage, so for other types this does nothing.
        if (tempImage)
        {
            currentIndex = num;
            tempImage.color = optionColor[num];
        }
        
    }

    public int getOptionCount()
    {
        return count;
    }

    public void setActive(bool input)
    {
        Button button = GetComponentInChildren<Button>();
        button.enabled = input;
    }

    public void writeOptionText(List<string> input)
    {
        // input needs at least as many entries as optionStr. The current option is redrawn
        // afterwards so that the new text appears.
        for (int i=0;i<optionStr.Length;i++)
        {
            optionStr[i] = input[i];
        }
        setOption(currentIndex);
    }
}
