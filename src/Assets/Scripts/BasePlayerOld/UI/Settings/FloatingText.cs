/*
 * Shows a text label that faces the main camera, rises by a given distance and fades to
 * transparent over a set time, optionally playing a sound. When the fade ends it hides itself and
 * destroys its GameObject, unless repeat is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText: MonoBehaviour
{
    public Text content;
    public Color textColor;
    public float textTime;
    public AudioClip sound;
    public bool repeat;
    private float start;
    private float end;
    private float temp;
    private float factor;
    private float timer;
    /// <summary>
    /// Parking position used by close to move the object out of view before it is destroyed.
    /// </summary>
    private Vector3 hidePos = Config.HIDE_POS;
    private Vector3 startPos;
    private Vector3 endPos;
    private AudioSource audioSource;
    private Transform mainCamera;
    private bool started;
    private Quaternion rotation;


    private void Awake()
    {
        audioSource = transform.GetComponent<AudioSource>();
        // Looks the camera up by the exact GameObject name "mainCamera".
        mainCamera = GameObject.Find("mainCamera").transform;
        // The text's initial local position is the origin of every rise, so repeated open calls
        // start from the same spot.
        startPos = content.transform.localPosition;
        content.text = string.Empty;
    }

    private void Update()
    {
        if (started)
        {
            if (timer > 0)
            {
                rotation = mainCamera.rotation;
                // Copying the camera's rotation each frame keeps the text turned toward the
                // viewer.
                transform.rotation = rotation;
                // With time 2 and timer 0.5, factor is 0.75, so a start alpha of 1 fades to 0.25
                // and the text is three quarters of the way up.
                factor = (textTime - timer) / textTime;
                temp = Mathf.Lerp(start, end, factor);
                textColor.a = temp;
                content.color = textColor;
                content.transform.localPosition = Vector3.Lerp(startPos, endPos, factor);
                timer -= Time.deltaTime;
            }
            else
            {
                started = false;
                // With repeat set, the text stays at its last faded state until open or close is
                // called.
                if (!repeat)
                {
                    close();
                }
            }
        }
    }

    public void open(string input, Color color, float time, float range, AudioClip clip)
    {
        content.text = input;
        textColor = color;
        content.color = textColor;
        start = textColor.a;
        end = 0;
        temp = start;
        textTime = time;
        timer = textTime;
        endPos = startPos;
        endPos.y += range;
        // A clip passed to open takes precedence over the default sound.
        if (clip)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
        else if (sound)
        {
            audioSource.clip = sound;
            audioSource.Play();
        }
        started = true;
    }

    public void close()
    {
        transform.position = hidePos;
        started = false;
        // Destruction is delayed by one second.
        Destroy(gameObject, 1f);
    }
}
