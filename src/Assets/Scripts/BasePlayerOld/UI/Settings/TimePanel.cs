/*
 * Keeps a timer panel turned to match the camera named mainCamera while started, and forwards
 * timer loading to the TimeWriter on the same object; open(false) also loads an empty timer and
 * stops the turning.
 */
using UnityEngine;

public class TimePanel : MonoBehaviour
{
    public TimeWriter timeWriter;
    public bool started;
    private Transform mainCamera;
    private Quaternion rotation;

    private void Awake()
    {
        mainCamera = GameObject.Find("mainCamera").transform;
        timeWriter = transform.GetComponent<TimeWriter>();
    }

    private void Update()
    {
        if (started)
        {
            rotation = mainCamera.rotation;
            transform.rotation = rotation;
        }        
    }

    public void loadTimer(float time)
    {
        timeWriter.loadTimer(time);
    }

    public void open(bool input)
    {
        if (input)
        {
        }
        else
        {
            timeWriter.loadEmptyTimer();
        }
        started = input;
    }
}
