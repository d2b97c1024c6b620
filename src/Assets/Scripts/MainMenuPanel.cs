/*
 * Pause menu panel toggled by a menu button or hotkey. It shows by moving back to its starting
 * position and hides by moving to Config.HIDE_POS. On opening it reveals its buttons one at a
 * time, the same way MainMenu does. In single-player games it also freezes Time.timeScale once the
 * reveal finishes. Every action plays the UI click sound, and the scene-changing actions restore
 * timeScale to 1 first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuPanel : MonoBehaviour {

	public Vector3 startPos;
	public bool isShown = false;
	public OptionPanel optionPanel;
	public Button menuButton;
	public Button optionButton;
	public Button[] buttons;

	private float changeTimer;
	private int currentNum = 0;
	private bool isOpening;
	private float changeTime = 0.05f;
	private float changeFactor;
	private Animator animator;
	private UISound uiSound;
	private PlayerSet playerSet;
	private mainCamera mainCamera;
	private bool isSingleGame;
	private Vector3 hidePos = Config.HIDE_POS;
	private Vector3 startScale = new Vector3(1, 0, 1);
	private Vector3 endScale = new Vector3(1, 1, 1);

	// Use this for initialization
	void Start () {
		// The editor-placed position is saved as the shown position before hide() moves the panel
		// away, and both show overloads return to it.
		startPos = transform.localPosition;
		hide ();
		uiSound = GameTool.getManagerTransform ().GetComponent<UISound> ();
		playerSet = GameTool.getPlayerSet ();
		animator = menuButton.GetComponent<Animator> ();
        mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isOpening && currentNum < buttons.Length) {
			changeTimer -= Time.deltaTime;
			changeFactor = (changeTime - changeTimer) / changeTime;
			buttons [currentNum].transform.localScale = Vector3.Lerp (startScale, endScale, changeFactor);
			if (changeTimer <= 0) {
				currentNum++;
				if (currentNum >= buttons.Length) {
					isOpening = false;
					if (isSingleGame) {
						// The pause is applied only after the last button reaches full size,
						// because with timeScale 0 Time.deltaTime is 0 and the reveal timer would
						// stop counting down.
						Time.timeScale = 0;
					}
				} else {
					changeTimer = changeTime;
				}
			}
		}
	}
	public void hide(){
		transform.localPosition = hidePos;
		isShown = false;
		isOpening = false;
	}
	public void show(){
		transform.localPosition = startPos;
		isShown = true;
	}
	public void hide(Transform panel){
		panel.localPosition = hidePos;
	}
	public void show(Transform panel){
		panel.localPosition = startPos;
	}
	public void turn(){
		// Runs before isShown changes. Closing the menu sends "Normal" and opening it sends
		// "Highlighted", so the button's look matches the new state.
		highlightButton ();
		uiSound.clickButton ();
		if (isShown) {
			hide ();
			Cursor.visible = true;
            if (mainCamera == null) { mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>(); }
            if (mainCamera) { mainCamera.setInOption (false); }
			// Single-game mode is read again from PlayerPrefs on each toggle, and only the exact
			// string "Yes" counts. Closing the menu unpauses only in that mode.
			if (PlayerPrefs.GetString ("IsSingleGame") == "Yes") {
				isSingleGame = true; }
			else{
				isSingleGame = false;}
			if(isSingleGame){
				Time.timeScale = 1;
			}
		} else {
			// The option panel is closed before the menu opens, so the two are never shown
			// together.
			optionPanel.close ();
			show ();
			Cursor.visible = true;
            if (mainCamera == null) { mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>(); }
            if (mainCamera) { mainCamera.setInOption (true); }
			if (PlayerPrefs.GetString ("IsSingleGame") == "Yes") {
				isSingleGame = true; }
			else{
				isSingleGame = false;}
			openMenu ();
		}
	}
	public void restart(){
		uiSound.clickButton ();
		// timeScale is global and outlives scene loads, so it is reset here to keep the reloaded
		// scene from starting paused.
		Time.timeScale = 1;
        if (mainCamera == null) { mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>(); }
		PageControl.pageStatus = 3;
		GameTool.loadMapDirect (SceneManager.GetActiveScene ().name);
	}
	public void toMainMenu(){
		uiSound.clickButton ();
		Time.timeScale = 1;
        if (mainCamera == null) { mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>(); }
        if (mainCamera) { mainCamera.setInOption (false); }
		GameTool.loadStartPageDirect ();
	}
	public void quitGame(){
		Time.timeScale = 1;
		PlayerPrefs.SetInt ("LastMissionIndex", -1);
		uiSound.clickButton ();
		Application.Quit ();
	}
	public void goToOption(){
		uiSound.clickButton ();
		// Closing the menu through turn also restores timeScale in single-game mode before the
		// option panel opens.
		if (isShown) {
			turn ();
		}
		optionPanel.open ();
	}
	public void resume(){
		if (isShown) {
			turn ();
		}
	}
	public void turnHotkey(){
		turn ();
	}
	private void highlightButton(){
		if (isShown) {
			animator.SetTrigger ("Normal");
		} else {
			animator.SetTrigger ("Highlighted");
		}
	}
	private void openMenu(){
		isOpening = true;
		currentNum = 0;
		changeTimer = changeTime;
		for(int i=0;i<buttons.Length;i++){
			buttons [i].transform.localScale = startScale;
		}
	}
}
