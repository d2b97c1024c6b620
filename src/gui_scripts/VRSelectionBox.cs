using UnityEngine;

// The box drawn on the ground while the right VR controller's trigger drags a selection.
public class VRSelectionBox : MonoBehaviour
{
    // startPos and endPos are opposite corners on the ground (world space)
    public void refresh(Vector3 startPos, Vector3 endPos)
    {
        transform.position = (startPos + endPos) / 2f;
        transform.localScale = new Vector3(Mathf.Abs(startPos.x - endPos.x), transform.localScale.y, Mathf.Abs(startPos.z - endPos.z));
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
