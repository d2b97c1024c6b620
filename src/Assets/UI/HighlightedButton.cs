/*
 * Enlarges a UI element by scaleRate while the pointer is over it, and restores the scale captured
 * in Awake when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HighlightedButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    Vector3 normalScale;
    Vector3 highlightedScale;
    public float scaleRate = 1.0f;

    AudioSource audio;

    private void Awake()
    {
        normalScale = transform.localScale;
        highlightedScale = normalScale * scaleRate;
    }

    private void Start()
    {
        audio = GameTool.getHighlightButtonSound();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = highlightedScale;

        // The sound comes from a shared source looked up in Start; if none was found, hovering
        // plays nothing.
        if (audio != null) {
            audio.Play();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = normalScale;
    }
}
