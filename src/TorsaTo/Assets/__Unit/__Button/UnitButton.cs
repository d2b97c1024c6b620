/*
 * Scales a button up and shows its name while the pointer is over it, and restores both when the
 * pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UnitButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Vector3 normalScale;

    public float scaleRate = 1f;
    private Vector3 highlightedScale;

    public Text nameText;
    public string name;

    AudioSource audio;

    private void Awake()
    {
        this.nameText.text = string.Empty;

        this.normalScale = this.transform.localScale;
        // scaleRate multiplies the scale found at Awake: 1.2 on a scale of 1 gives 1.2.
        this.highlightedScale = this.normalScale * this.scaleRate;
    }

    private void Start()
    {
        this.audio = GameTool.getHighlightButtonSound();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.transform.localScale = this.highlightedScale;
        this.nameText.text = this.name;

        // The hover sound plays only once a name has been written.
        if(this.audio && this.name != string.Empty)
        {
            this.audio.Play();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.transform.localScale = this.normalScale;
        this.nameText.text = string.Empty;
    }

    public void writeName(string input)
    {
        // Shown from the next pointer enter onward.
        this.name = input;
    }
}
