/*
 * Reveals the buttons one after another by growing each one's vertical scale from 0 to 1 over
 * changeTime seconds. Start flattens every button, and openMenu re-enables the component and
 * resets the index and timer. Update then grows only the current button and moves to the next one
 * when its timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public Button[] buttons;
	private float changeTimer;
	private int currentNum = 0;
	private bool isOpening;
	public float changeTime = 0.05f;
	private float changeFactor;
	public bool isActive = false;
	private Vector3 startScale = new Vector3(1, 0, 1);
	private Vector3 endScale = new Vector3(1, 1, 1);

	void Start () {
		initializeMenu ();
	}
	
	void Update () {
		if (isOpening && currentNum < buttons.Length) {
			changeTimer -= Time.deltaTime;
			// Fraction of this button's reveal that has elapsed. With changeTime 0.05 and a 0.02 s
			// frame, the timer drops to 0.03 and the factor is 0.4. Vector3.Lerp clamps values
			// above 1 when the timer goes negative.
			changeFactor = (changeTime - changeTimer) / changeTime;
			buttons [currentNum].transform.localScale = Vector3.Lerp (startScale, endScale, changeFactor);
			if (changeTimer <= 0) {
				currentNum++;
				if (currentNum >= buttons.Length) {
					isOpening = false;
				} else {
					changeTimer = changeTime;
				}
			}
		}
	}
	private void initializeMenu(){
		for(int i=0;i<buttons.Length;i++){
			buttons [i].transform.localScale = startScale;
		}
	}
	public void openMenu(){
		isActive = true;
		this.enabled = true;
		isOpening = true;
		currentNum = 0;
		changeTimer = changeTime;
		for(int i=0;i<buttons.Length;i++){
			buttons [i].transform.localScale = startScale;
		}
	}
	public void hideMenu(){
		isActive = false;
		this.enabled = false;
	}
}
