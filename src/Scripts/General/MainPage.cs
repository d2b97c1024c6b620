/*
 * Plays a timed intro and then opens the start page. First the title image fades in over
 * step1Time. Then the version date and version strings are typed out one character at a time over
 * step2Time each. After both finish, step3Timer counts down, and a loading label pulses until
 * loadTime runs out and the start page is loaded once. Every phase runs in FixedUpdate on
 * countdown timers, and each phase starts the next by setting that phase's timer.
 */
using UnityEngine;

using UnityEngine.UI;

public class MainPage : MonoBehaviour {
	// Use this for initialization

	public float loadTime = 1.0f;

	public float step1Time = 1.0f;
	public float step2Time = 1.0f;
	public float step3Time = 1.0f;
	public float loadingTime = 0.5f;

	public float step1Timer = 0.0f;
	public float step3Timer = 0.0f;

	public float wordTime;
	public float wordTimer;

	public float wordTime2;
	public float wordTimer2;

	public float loadingTimer = 0.0f;

	public Transform unitTransform;
	public Image titleImage;
	public bool loaded = false;

	public Text loadingText;
	public Text versionText;
	public Text versionDateText;

	private string tempVersionStr = string.Empty;
	private string tempVersionDateStr = string.Empty;
	private string versionString;
	private string versionDateString;

	private Color startColor;
	private Color endColor;

	private bool startLoadMap = false;
	private float factor;

	public bool revert = false;

	void Start () {
		// Clears the stored mission index to -1 each time this page starts.
		PlayerPrefs.SetInt("LastMissionIndex", -1);

		versionText.text = string.Empty;
		versionDateText.text = string.Empty;
		versionString = Option.currentVersion;
		versionDateString = Option.currentVersionDate;

		startColor = titleImage.color;
		endColor = startColor;
		endColor.a = 0.0f;

		// Title and loading label start fully transparent; startColor keeps the title's original
		// colour as the fade target.
		titleImage.color = endColor;
		loadingText.color = endColor;
		step1Timer = step1Time;


		// Per-character interval, so the whole string types out in step2Time; for example,
		// step2Time 1.0 and a 10-character date give one character every 0.1 seconds.
		wordTime = step2Time / (float)(versionDateString.Length);
		wordTimer = wordTime;

		wordTime2 = step2Time / (float)(versionString.Length);
		wordTimer2 = wordTime2;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		unitTransform.Rotate(Vector3.up, 0.5f);

		if(step1Timer > 0.0f)
		{
			step1Timer -= Time.fixedDeltaTime;

			if(step1Timer <= 0.0f)
			{
				titleImage.color = startColor;
				step3Timer = step3Time;
			}
			else
			{
				// Fraction of the fade done, rising from 0 to 1 as the timer counts down;
				// step1Time 1.0 with 0.25 left gives 0.75.
				factor = (step1Time - step1Timer) / step1Time;
				titleImage.color = Color.Lerp(endColor,startColor, factor);
			}
		}


		// Set positive only when the title fade ends, so typing starts after the title is fully
		// shown.
		if(step3Timer > 0.0f)
		{

			if(tempVersionDateStr.Length < versionDateString.Length)
			{
				if(wordTimer > 0.0f)
				{
					wordTimer -= Time.fixedDeltaTime;

					if(wordTimer <= 0.0f)
					{
						// The next character is the one at the index equal to the current typed
						// length.
						tempVersionDateStr += versionDateString[tempVersionDateStr.Length];
						versionDateText.text = tempVersionDateStr;
						wordTimer = wordTime;
					}
				}
			}


			if(tempVersionStr.Length < versionString.Length)
			{
				if(wordTimer2 > 0.0f)
				{
					wordTimer2 -= Time.fixedDeltaTime;

					if(wordTimer2 <= 0.0f)
					{
						tempVersionStr += versionString[tempVersionStr.Length];
						versionText.text = tempVersionStr;
						wordTimer2 = wordTime2;
					}
				}
			}

			// step3Timer only counts down once both strings are complete, so step3Time is a pause
			// after typing ends.
			if(tempVersionDateStr.Length >= versionDateString.Length && tempVersionStr.Length >= versionString.Length)
			{
				step3Timer -= Time.fixedDeltaTime;

				// Once negative, step3Timer fails the check above, so this phase ends and the
				// loading phase starts only once.
				if(step3Timer < 0.0f)
				{
					startLoadMap = true;
					loadingTimer = loadingTime;
				}
			}
		}

		// The label fades in over loadingTime, then fades out, with revert toggling the direction
		// each time the timer expires.
		if(startLoadMap)
		{
			if(!revert)
			{
				if(loadingTimer > 0.0f)
				{
					loadingTimer -= Time.fixedDeltaTime;

					if(loadingTimer <= 0.0f)
					{
						loadingText.color = startColor;
						loadingTimer = loadingTime;
						revert= true;
					}
					else
					{
						factor = (loadingTime - loadingTimer) / loadingTime;
						loadingText.color = Color.Lerp(endColor,startColor, factor);
					}
				}
			}
			else
			{
				if(loadingTimer > 0.0f)
				{
					loadingTimer -= Time.fixedDeltaTime;
					
					if(loadingTimer <= 0.0f)
					{
						loadingText.color = endColor;
						loadingTimer = loadingTime;
						revert= false;
					}
					else
					{
						factor = (loadingTime - loadingTimer) / loadingTime;
						loadingText.color = Color.Lerp(startColor,endColor, factor);
					}
				}
			}


			if(loadTime > 0.0f)
			{
				loadTime -= Time.deltaTime ;
			}
			else
			{
				// loaded makes sure the start page is requested only once, even though this branch
				// is reached on every later step.
				if(!loaded)
				{
					loaded = true;
					GameTool.loadStartPage();
				}
			}
		}
	}
}
