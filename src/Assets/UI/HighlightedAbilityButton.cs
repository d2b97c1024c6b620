/*
 * Scales a UI button up while it is highlighted, either by the pointer hovering over it or by a
 * short hotkey pulse. It returns to its original scale only when neither source still holds it.
 * Pointer entry also plays a shared highlight sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HighlightedAbilityButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    Vector3 normalScale;
    Vector3 highlightedScale;
    public float scaleRate = 1.0f;

    public bool isHighlightedByMouse = false;
    public bool isHighlightedByHotkey = false;

    float hotkeyTimer = 0.0f;
    float hotkeyTime = 0.15f;

    public bool hasInfoUI = false;
    InfoUI infoUI;

    AudioSource audio;

    private void Awake()
    {
        normalScale = transform.localScale;
        // Scale is captured once here, so a scaleRate set in the Inspector applies but later
        // changes do not; for example, scale 1 with rate 1.2 gives 1.2.
        highlightedScale = normalScale * scaleRate;

        // infoUI is fetched only if hasInfoUI was already true when Awake ran.
        if (hasInfoUI)
        {
            infoUI = GetComponent<InfoUI>();
        }
    }

    private void Start()
    {
        audio = GameTool.getHighlightButtonSound();
    }

    private void Update()
    {
        if (isHighlightedByHotkey)
        {
            hotkeyTimer -= Time.deltaTime;

            // The pulse lasts hotkeyTime (0.15 seconds), and each new hotkey call restarts it; if
            // the pointer still hovers when it ends, the button stays enlarged.
            if (hotkeyTimer <= 0.0f)
            {
                isHighlightedByHotkey = false;

                if (!isHighlightedByMouse)
                {
                    transform.localScale = normalScale;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isHighlightedByHotkey)
        {
            transform.localScale = highlightedScale;
        }

        isHighlightedByMouse = true;

        if (audio != null)
        {
            audio.Play();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // While a hotkey pulse is active the button stays enlarged, and Update restores the scale
        // once the timer runs out.
        if (!isHighlightedByHotkey)
        {
            transform.localScale = normalScale;
        }

        isHighlightedByMouse = false;
    }

    public void highlightedByHotkey()
    {
        isHighlightedByHotkey = true;
        transform.localScale = highlightedScale;
        hotkeyTimer = hotkeyTime;
    }

    public bool isHighlighted()
    {
        if (isHighlightedByMouse || isHighlightedByHotkey)
        {
            return true;
        }

        return false;
    }
}
