using UnityEngine;

// The box drawn on the selection mirror (the plane in front of the VR player) while the trigger drags a selection.
// It is a child of mainCamera.vrSelectionMirror: the corners come in the mirror's local space.
public class VRSelectionBoxAdvanced : MonoBehaviour
{
    public void refresh(Vector3 startPos, Vector3 endPos)
    {
        transform.localPosition = (startPos + endPos) / 2f;
        transform.localScale = new Vector3(Mathf.Abs(startPos.x - endPos.x), Mathf.Abs(startPos.y - endPos.y), transform.localScale.z);
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
