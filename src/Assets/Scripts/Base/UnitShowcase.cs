/*
 * Plays a typewriter-style unit caption beside a rotating model. Space first moves the panel far
 * off-screen and starts the show; pressing it again resets everything. While running, targetPoint
 * turns by rotateSpeed each frame, and after waitTime each description line is typed into the
 * matching text one character every wordTime seconds. F1 to F4 reset the show and load a fixed
 * four-line caption, so description needs at least four entries and text at least as many as
 * description.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 612, 414
public class UnitShowcase : MonoBehaviour
{
    public string title = string.Empty;
    public float waitTime = 0.5f;
    public float wordTime = 0.2f;
    public float rotateSpeed;
	public string[] description;
	public Text[] text;
	public Transform createPoint;
	public Transform targetPoint;
	public Transform panel;//调配文字panel的位置
    public Camera cm;

    #region temp
    public float wordTimer;
    private int index;
    private string words;
    private bool started;
    private Vector3 startPos;
    private float waitTimer;
    #endregion

    private void Start()
    {
        // The panel's starting spot is saved so resume can bring it back after start moves it
        // away.
        startPos = panel.localPosition;
        wordTimer = wordTime;
        waitTimer = waitTime;
        words = string.Empty;

        for (int i = 0; i < text.Length; i++)
        {
            text[i].text = string.Empty;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (started == false)
            {
                start();
            }
            else
            {
                resume();
            }
        }

		if (Input.GetKeyDown(KeyCode.F1))
		{
			resume();

			description[0] = "Type-10";
			description[1] = "Class: Main Battle Tank";
			description[2] = "Weapon: 120 mm smoothbore cannon";
			description[3] = "Trait: +33% move speed";
		}

		if (Input.GetKeyDown(KeyCode.F2))
		{
			resume();

			description[0] = "AH-64 Apache";
			description[1] = "Class: Gunship";
			description[2] = "Weapon: AGM-114 Hellfire";
			description[3] = "Trait: +20% reload speed";
		}

		if (Input.GetKeyDown(KeyCode.F3))
		{
			resume();

			description[0] = "Scud-B";
			description[1] = "Class: Super Weapon";
			description[2] = "Weapon: SS-1c missile";
			description[3] = "Trait: Massive destruction";
		}

		if (Input.GetKeyDown(KeyCode.F4))
		{
			resume();

			description[0] = "T-14 Armata";
			description[1] = "Class: Main Battle Tank";
			description[2] = "Weapon: 125 mm smoothbore cannon";
			description[3] = "Trait: Suppressing fire";
		}

        if (started == true)
        {
            // The turn is per frame, not scaled by deltaTime, so its speed follows the frame rate.
            targetPoint.Rotate(0, -rotateSpeed, 0);
            if (waitTimer > 0)
            {
                waitTimer -= Time.deltaTime;
            }
            else
            {
                if (index < description.Length)
                {
                    if (words.Length < description[index].Length)
                    {
                        if (wordTimer > 0)
                        {
                            wordTimer -= Time.deltaTime;
                        }
                        else
                        {
                            wordTimer = wordTime;
                            // Reveals one more character each time the timer runs out; with
                            // wordTime 0.2 a ten-character line takes about two seconds.
                            words = description[index].Substring(0, words.Length + 1);
                            text[index].text = words;
                        }
                    }
                    else
                    {
                        // A finished line clears the buffer and moves to the next, which costs one
                        // extra frame between lines.
                        words = string.Empty;
                        index++;
                    }
                }
            }  
        }
    }

    private void start()
    {
        // Moving the panel to a far-off point takes it out of view while the caption plays.
        panel.localPosition = new Vector3(-5000, -5000, -5000);
        started = true;
    }

    private void resume()
    {
        panel.localPosition = startPos;
        // Resetting index, buffer and wait timer makes the next start type every line again from
        // the beginning.
        started = false;
        for (int i = 0; i < text.Length; i++)
        {
            text[i].text = string.Empty;
        }

        waitTimer = waitTime;
        words = string.Empty;
        index = 0;
    }
}
