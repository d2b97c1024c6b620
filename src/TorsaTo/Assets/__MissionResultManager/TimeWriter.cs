/*
 * Turns a time in seconds into a zero-padded text readout and keeps a UI Text showing it. The
 * readout, and an optional title, turn red under a threshold and green otherwise. loadTimer does
 * the formatting, stores the result in timeString and sets inAlter. Update copies timeString to
 * the board every frame and picks the colour from inAlter, so the screen follows a call on the
 * next frame. loadEmptyTimer clears the readout the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeWriter : MonoBehaviour
{
    public float timeFloat;
    public int timeInt;

    public int minutesInt;
    public int secondsInt;
    public int microSecondsInt; // hundredths of a second

    private string minutesStr = string.Empty;
    private string secondsStr = string.Empty;
    private string microSecondsStr = string.Empty;

    public Text board;
    
    public string timeString = string.Empty;
    public bool inAlter;
    public Text title;
    public float alterTime = 10f;

    public bool smallTime; // mission complete timer just needs seconds and hundredths, no minutes

    private void Awake()
    {
        // Falls back to a Text on the same GameObject when none was assigned in the Inspector;
        // Update writes to board every frame.
        if (!board)
        {
            this.board = this.GetComponent<Text>();
        }
    }

    private void Update()
    {
        this.board.text = this.timeString;
        
        if(this.inAlter)
        {
            this.board.color = Color.red;

            if(this.title)
            {
                this.title.color = Color.red;
            }
        }
        else
        {
            this.board.color = Color.green;

            if (this.title)
            {
                this.title.color = Color.green;
            }
        }
    }

    public string loadTimer(float input)
    {
        this.timeFloat = input;
        // Truncates toward zero, so 75.5 becomes 75 whole seconds.
        this.timeInt = (int)this.timeFloat;

        this.minutesInt = this.timeInt / 60;
        // Seconds within the current minute: 75 gives minutes 1 and seconds 75 - 60 = 15.
        this.secondsInt = this.timeInt - (this.timeInt / 60) * 60;

        // 각 10초 이하 남았을때는 타이머 색 변경
        if (this.minutesInt == 0 && this.secondsInt < this.alterTime)
        {
            // Seconds are compared as whole numbers: with alterTime 10, an input of 9.8 gives 9 <
            // 10 and sets the alert, while 10.5 gives 10 and clears it.
            this.inAlter = true;
        }
        else
        {
            this.inAlter = false;
        }

        // Hundredths after the whole second: 75.5 gives 7550 - (7550 / 100) * 100 = 7550 - 7500 =
        // 50.
        this.microSecondsInt = (int)(this.timeFloat * 100f) - ((int)(this.timeFloat * 100f) / 100) * 100;

        // Pads to two digits; minutes of 100 or more are written with all their digits.
        if (this.minutesInt < 10)
        {
            this.minutesStr = "0" + this.minutesInt.ToString();
        }
        else
        {
            this.minutesStr = this.minutesInt.ToString();
        }

        if (this.secondsInt < 10)
        {
            this.secondsStr = "0" + this.secondsInt.ToString();
        }
        else
        {
            this.secondsStr = this.secondsInt.ToString();
        }

        if (this.microSecondsInt < 10)
        {
            this.microSecondsStr = "0" + this.microSecondsInt.ToString();
        }
        else
        {
            this.microSecondsStr = this.microSecondsInt.ToString();
        }

        // smallTime drops the minutes part, so 75.5 reads "15:50" instead of "01:15:50".
        if (this.smallTime == true)
        {
            this.timeString = this.secondsStr + ":" + this.microSecondsStr;
        }
        else
        {
            this.timeString = this.minutesStr + ":" + this.secondsStr + ":" + this.microSecondsStr;
        }

        return this.timeString;
    }

    public string loadEmptyTimer()
    {
        // Update writes this empty string to the board on the next frame.
        this.timeString = string.Empty;

        return this.timeString;
    }
}
