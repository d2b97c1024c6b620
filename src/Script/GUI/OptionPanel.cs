/*
 * Runs the in-game options panel, which shows or hides itself by moving its transform and keeps
 * three sliders in step with stored settings. open loads saved values into the sliders, shows the
 * panel and tells the main camera it is in the options. saveAndClose stores and applies the slider
 * values, then hides the panel and clears that camera flag. setup runs the load and then the save,
 * applying stored settings without opening the panel. In VR both volumes are pinned to 1 and 0.25,
 * and Awake sets every label to English or Chinese.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPanel : MonoBehaviour
{
	public Slider soundVolumeSlider;
	public Slider musicVolumeSlider;
	public Slider scrollSpeedSlider;
	public bool isShown = false;
	public Text menuButtonText;//Menu (ESC)
	public Text menuTitleText;//Menu
	public Text optionTitleText;//Option
	public Text restartTitleText;//Restart
	public Text mainMenuTitleText;//Main Menu
	public Text quitTitleText;//Quit Game
	public Text resumeTitleText;//Resume
	public Text optionPageTitleText;//Option
	public Text scrollSpeedTitleText;//Scroll Speed
	public Text soundVolumeTitleText;//Master Sound Volume
	public Text musicVolumeTitleText;//Music Volume
	public Text saveButtonText;//Save and Close
	public Text defaultSettingText;//Default Setting

	/// <summary>
	/// The panel is hidden by moving it to this world position; it is not deactivated here.
	/// </summary>
	Vector3 hidePos = Config.HIDE_POS;
	Vector3 startPos;

	UISound uiSound;
	mainCamera mainCamera;
	PageControl pageControl;
	MusicManager musicManager;

	int languageType= 0;

	void Awake(){
		if (Option.runVR) {
			startPos = transform.localPosition;
		} else {
			// Outside VR the shown position is offset half a screen left and down from the parent;
			// in VR it keeps the position set in the scene.
			startPos = new Vector3 (-Screen.width / 2, -Screen.height / 2, 0);
		}
		show (false);
		uiSound = GameTool.getManagerTransform ().GetComponent<UISound> ();
		musicManager = GameTool.getManagerTransform ().GetComponent<MusicManager> ();
		mainCamera = GameObject.Find ("mainCamera").GetComponent<mainCamera> ();
		pageControl = GameObject.Find ("TotalControl").GetComponent<PageControl> ();

		languageType = GameTool.getLanguageType ();
		changeLanguageForOptionMenu (languageType);

	}

	void show(bool input){
		isShown = input;
		if (isShown) {
			transform.localPosition = startPos;
		} else {
			transform.position = hidePos;
		}
	}

	public void close(){
		show (false);
		if (mainCamera == null) {
			mainCamera = GameObject.Find ("mainCamera").GetComponent<mainCamera> ();
		}
		if (mainCamera) {
			mainCamera.setInOption (false);
			if (!mainCamera.isGameStarted ()) {
				if (!pageControl) {
					pageControl = GameObject.Find ("TotalControl").GetComponent<PageControl> ();
				}
			}
		}
	}

	public void open(){
		// The isShown guard stops a second open from reloading stored values over slider edits
		// that were not yet saved.
		if (!isShown) {
			loadOptionValue ();
			show (true);
			if (mainCamera == null) {
				mainCamera = GameObject.Find ("mainCamera").GetComponent<mainCamera> ();
			}
			if (mainCamera) {
				mainCamera.setInOption (true);
			}
		}
	}

	public void setup(){
		loadOptionValue ();
		saveOptionValue ();
	}

	public void saveAndClose(){
		uiSound.clickButton ();
		saveOptionValue ();
		close ();
	}

	/// <summary>
	/// Only moves the sliders; nothing is applied or stored until saveAndClose.
	/// </summary>
	public void defaultSetting(){
		uiSound.clickButton ();
		soundVolumeSlider.value = 1;
		if (musicVolumeSlider) {
			musicVolumeSlider.value = 0.25f;
		}
		scrollSpeedSlider.value = (Config.CAMERA_MOVE_SPEED-Config.CAMERA_MIN_MOVE_SPEED)/(Config.CAMERA_MAX_MOVE_SPEED-Config.CAMERA_MIN_MOVE_SPEED);
	}

	void loadOptionValue(){
		float volumeTemp = Saving.getFloat ("SoundVolume");
		if (Option.runVR) {
			soundVolumeSlider.value = 1;
			if (musicVolumeSlider) {
				musicVolumeSlider.value = 0.25f;
			}
		} else {
			// On a first run the flag is written and the volume starts at 1; after that, a
			// negative stored value also falls back to 1.
			if (!GameTool.isSoundVolumnHadSet ()) {
				soundVolumeSlider.value = 1;
				GameTool.writeIsSoundVolumnHadSet ();
			} else if (volumeTemp >= 0) {
				soundVolumeSlider.value = volumeTemp;
			} else {
				soundVolumeSlider.value = 1;
			}
			if (musicVolumeSlider) {
				if (!GameTool.isMusicVolumnHadSet ()) {
					musicVolumeSlider.value = 0.25f;
					GameTool.writeIsMusicVolumnHadSet ();
				} else {
					volumeTemp = Saving.getFloat ("MusicVolume");
					if (volumeTemp >= 0) {
						musicVolumeSlider.value = volumeTemp;
					} else {
						musicVolumeSlider.value = 0.25f;
					}
				}
			}
		}


		volumeTemp = Saving.getFloat ("CameraMoveSpeed");
		// Normalizes the stored speed to the slider's 0..1 range: with a minimum of 10 and a
		// maximum of 50, a stored 30 gives (30 - 10) / 40 = 0.5. A result of 0 or less, as for a
		// speed at or below the minimum, is replaced by the default speed's position.
		volumeTemp = (volumeTemp-Config.CAMERA_MIN_MOVE_SPEED)/(Config.CAMERA_MAX_MOVE_SPEED-Config.CAMERA_MIN_MOVE_SPEED);
		if (volumeTemp > 0) {
			scrollSpeedSlider.value = volumeTemp;
		} else {
			scrollSpeedSlider.value = (Config.CAMERA_MOVE_SPEED-Config.CAMERA_MIN_MOVE_SPEED)/(Config.CAMERA_MAX_MOVE_SPEED-Config.CAMERA_MIN_MOVE_SPEED);
		}
	}

	void saveOptionValue(){
		float temp = 0;
		if(mainCamera == null)
		{
			mainCamera = GameObject.Find ("mainCamera").GetComponent<mainCamera> ();
		}
		// Nothing is stored or applied unless the main camera is found.
		if(mainCamera)
		{
			if (!Option.runVR) {
				temp = soundVolumeSlider.value;
				AudioListener.volume = temp;
				Saving.setFloat ("SoundVolume", temp);
				if (musicVolumeSlider) {
					temp = musicVolumeSlider.value;
					if (musicManager&&musicManager.musicAudio) {
						musicManager.musicAudio.volume = temp;
					}
					Saving.setFloat ("MusicVolume", temp);
				}
			} else {
				// In VR the sliders are ignored, and fixed volumes are applied and stored.
				AudioListener.volume = 1;
				if (musicManager&&musicManager.musicAudio) {
					musicManager.musicAudio.volume = 0.25f;
				}
				Saving.setFloat ("SoundVolume", 1);
				Saving.setFloat ("MusicVolume", 0.25f);
			}
			// Inverse of the mapping in loadOptionValue: slider 0.5 over a range of 10 to 50 gives
			// 0.5 * 40 + 10 = 30.
			temp = scrollSpeedSlider.value*(Config.CAMERA_MAX_MOVE_SPEED-Config.CAMERA_MIN_MOVE_SPEED)+Config.CAMERA_MIN_MOVE_SPEED;
			mainCamera.setScrollSpeed (temp);
			Saving.setFloat ("CameraMoveSpeed",temp);
		}
	}

	void changeLanguageForOptionMenu(int input){
		// Any type other than 1, not only 0, gets the English labels.
		if (input == 0) {
			//english
			menuButtonText.text = "Menu (ESC)";//Menu (ESC)
			menuTitleText.text = "Menu";//Menu
			optionTitleText.text = "Option";//Option
			restartTitleText.text = "Restart";//Restart
			mainMenuTitleText.text = "Main Menu";//Main Menu
			quitTitleText.text = "Quit Game";//Quit Game
			resumeTitleText.text = "Resume";//Resume
			optionPageTitleText.text = "Option";//Option
			scrollSpeedTitleText.text = "Scroll Speed";//Scroll Speed
			soundVolumeTitleText.text = "Master Sound Volume";//Master Sound Volume
			musicVolumeTitleText.text = "Music Volume";//Music Volume
			saveButtonText.text = "Save and Close";//Save and Close
			defaultSettingText.text = "Default Setting";//Default Setting
		} else if (input == 1) {
			//chinese
			menuButtonText.text = Language.CN_GAME_MENU_BUTTON;
			menuTitleText.text = Language.CN_GAME_MENU_TITLE;
			optionTitleText.text = Language.CN_GAME_MENU_OPTION;
			restartTitleText.text = Language.CN_GAME_MENU_RESTART;
			mainMenuTitleText.text = Language.CN_GAME_MENU_MAINPAGE;
			quitTitleText.text = Language.CN_GAME_MENU_QUIT;
			resumeTitleText.text = Language.CN_GAME_MENU_RESUME;
			optionPageTitleText.text = Language.CN_GAME_MENU_OPTION;
			scrollSpeedTitleText.text = Language.CN_OPTION_SCROLL_SPEED;
			soundVolumeTitleText.text = Language.CN_OPTION_SOUND_VOLUME;
			musicVolumeTitleText.text = Language.CN_OPTION_MUSIC_VOLUME;
			saveButtonText.text = Language.CN_OPTION_SAVE_AND_CLOSE;
			defaultSettingText.text = Language.CN_OPTION_DEFAULT_SETTING;
		} else {
			//english
			menuButtonText.text = "Menu (ESC)";//Menu (ESC)
			menuTitleText.text = "Menu";//Menu
			optionTitleText.text = "Option";//Option
			restartTitleText.text = "Restart";//Restart
			mainMenuTitleText.text = "Main Menu";//Main Menu
			quitTitleText.text = "Quit Game";//Quit Game
			resumeTitleText.text = "Resume";//Resume
			optionPageTitleText.text = "Option";//Option
			scrollSpeedTitleText.text = "Scroll Speed";//Scroll Speed
			soundVolumeTitleText.text = "Master Sound Volume";//Master Sound Volume
			musicVolumeTitleText.text = "Music Volume";//Music Volume
			saveButtonText.text = "Save and Close";//Save and Close
			defaultSettingText.text = "Default Setting";//Default Setting
		}
	}
}
