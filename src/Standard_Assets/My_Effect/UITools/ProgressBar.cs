/*
 * Draws a horizontal bar filled from a 0–1 fraction or a current/maximum pair, with optional
 * percentage or ratio text, and can move itself off-screen and back. Start must run first, because
 * the setters and show rely on the bar rect, width and starting positions it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public Transform frame;
	public Transform backGround;
	public Transform bar;
	public Text barText;
	public int progress;
	public bool showText = false;

	Vector3 hidePos = Config.HIDE_POS;
	Vector3 startPos;

	float progressFloat;
	float width;

	RectTransform barRect;
	Vector3 barStartPos;

	// Use this for initialization
	void Start(){
		barRect = bar.GetComponent<RectTransform> ();
		width = transform.GetComponent<RectTransform> ().rect.width;
		barStartPos = barRect.localPosition;
		startPos = transform.localPosition;
	}

	void Update()
	{
	}

	void updateProgress(float progressInput){
		progressFloat = progressInput;
		if (barRect) {
			// Scales the fill along X and shifts it left by half the width it lost. With width 200
			// and progress 0.25, the scale is 0.25 and the shift is 75.
			barRect.transform.localScale = new Vector3 (progressFloat, 1, 1);
			if (progressInput == 1) {
				barRect.localPosition = barStartPos;
			} else {
				barRect.localPosition = new Vector3 (barStartPos.x-width*((1-progressFloat)/2), barStartPos.y, barStartPos.z);
			}
		}
	}

	public void setProgress(float progressInput, bool textTypeInput){
		// Floored percent: 0.456 gives 45, shown as "45%". A value of zero shows no text.
		progress = Mathf.FloorToInt (progressInput*100);
		updateProgress (progressInput);
		if (textTypeInput&&progress>0) {
			barText.text = progress.ToString () + "%";
		} else {
			barText.text = string.Empty;
		}
	}

	public void setProgress(float progressInput){
		setProgress (progressInput, showText);
	}

	public void setProgress(int currentHP, int maxHP, bool textTypeInput){
		// A zero maximum leaves the bar and text unchanged, which avoids dividing by zero.
		if (maxHP == 0) {
			return;
		}
		progressFloat = currentHP*1.0f / (maxHP*1.0f);
		updateProgress (progressFloat);
		if (textTypeInput) {
			barText.text = currentHP.ToString () + "/" + maxHP.ToString ();
		} else {
			barText.text = string.Empty;
		}
	}

	public void setProgress(int currentHP, int maxHP){
		setProgress (currentHP, maxHP, showText);
	}

	public void setShowText(bool input){
		showText = input;
	}

	public void show(bool input){
		if (input) {
			transform.localPosition = startPos;
		} else {
			transform.position = hidePos;
		}
	}
}
