/*
 * Drives the main-menu UI: the option page (language, scroll speed, sound and music volume), the
 * 1V1 and 2V2 skirmish setup pages, and the challenge page. Slider values are read from Saving
 * when the option menu opens, applied live every frame while it is open, and written back when it
 * closes. Language changes relabel every text and selector, then refresh the map titles and best
 * records. Starting a game writes per-player settings to Saving, sets PageControl.pageStatus to 3
 * and loads the map after a delay. A small two-phase timer in Update cycles the challenge preview
 * images with a crossfade.
 */
using Michsky.UI.ModernUIPack;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvancedUI : MonoBehaviour
{
    //首页
    public HorizontalSelector languageSelector;
    
    public Slider scrollSpeedSlider;
    public Slider soundVolumeSlider;
    public Slider musicVolumeSlider;

    public Text languageTitle;
    public Text scrollSpeedTitle;
    public Text soundVolumeTitle;
    public Text musicVolumeTitle;

    public Text OptionTitle;
    public Text skirmishTitle;

    /// <summary>
    /// One label per skirmish map entry; every one of them gets the same translated "Map" caption
    /// in changeLanguage.
    /// </summary>
    public Text[] skirmishMapTitle;

    //--------------------2V2
    public Text MapTitle2v2;
    public Image map2v2;
    /// <summary>
    /// Map id chosen by openSkirmish2V2Page; startGame2V2 looks up the map name to load from it.
    /// </summary>
    public int mapId2V2;
    public HorizontalSelector player1FactionSelector;
    public HorizontalSelector player1ColorSelector;

    public HorizontalSelector player2DifficultySelector;
    public HorizontalSelector player2FactionSelector;
    public HorizontalSelector player2ColorSelector;

    public HorizontalSelector player3DifficultySelector;
    public HorizontalSelector player3FactionSelector;
    public HorizontalSelector player3ColorSelector;

    public HorizontalSelector player4DifficultySelector;
    public HorizontalSelector player4FactionSelector;
    public HorizontalSelector player4ColorSelector;

    public Text StartButton2v2;
    public Text BackButton2v2;
//--------------------

    //--------------------1V1
    public Text MapTitle1v1;
    public Image map1v1;
    public int mapId1V1;
    public HorizontalSelector player1FactionSelector1V1;
    public HorizontalSelector player1ColorSelector1V1;
    public HorizontalSelector player2DifficultySelector1V1;
    public HorizontalSelector player2FactionSelector1V1;
    public HorizontalSelector player2ColorSelector1V1;

    public Text StartButton1v1;
    public Text BackButton1v1;
    //--------------------


    //--------------------Challenge
    public Text MapTitleChallenge;
    public Image mapChallenge;
    public Image mapChallenge2;
    /// <summary>
    /// Fully opaque tint of the first challenge preview image, captured in Start;
    /// mapChallengeEndColor is the same color with alpha 0.
    /// </summary>
    private Color mapChallengeStartColor;
    private Color mapChallengeEndColor;
    public int mapIdChallenge;
    /// <summary>
    /// Seconds each challenge preview is held before the crossfade starts.
    /// </summary>
    private float mapChallengeShowTime = 4;
    /// <summary>
    /// Counts down the hold phase; a value above zero means Update is in the hold phase.
    /// </summary>
    private float mapChallengeShowTimer;
    /// <summary>
    /// Seconds the crossfade between two challenge previews lasts.
    /// </summary>
    private float mapChallengeChangeTime = 1.5f;
    /// <summary>
    /// Counts down the crossfade phase, which only runs while mapChallengeShowTimer is zero.
    /// </summary>
    private float mapChallengeChangeTimer;

    public Text StartButtonChallenge;
    public Text BackButtonChallenge;

    public Text bestRecordTitle;
    public TimeWriter bestRecordTimer;
    //--------------------
    
    private mainCamera mainCamera;
    private MusicManager musicManager;

    /// <summary>
    /// True while the option page is open; Update then applies the sliders every frame and watches
    /// the language selector.
    /// </summary>
    private bool isOptionMenuOpend = false;
    private int languageType;
    /// <summary>
    /// Previous frame's languageType, compared against the selector to detect a change.
    /// </summary>
    private int lastLanguageType;

    private PageControl pageControl;

    private Sprite sp;

    /// <summary>
    /// Parallel to mapTitleText: mapId[i] supplies the name shown in mapTitleText[i]. Ids above 300
    /// are treated as challenge maps with a best-record display.
    /// </summary>
    public int[] mapId;
    public Text[] mapTitleText;
    public Text text1v1;
    public Text text2v2;
    public Text textChallenge;
    /// <summary>
    /// Scratch references reused by updateMapTitleText for each challenge entry.
    /// </summary>
    private Text recordTitle;
    private TimeWriter recordTimer;

    /// <summary>
    /// Parallel to the three preview arrays: challengeMapPreview1/2/3[i] are the images for map
    /// challengeMapId[i].
    /// </summary>
    public int[] challengeMapId;
    public Sprite[] challengeMapPreview1;
    public Sprite[] challengeMapPreview2;
    public Sprite[] challengeMapPreview3;
    /// <summary>
    /// The three previews for the currently opened challenge map, cycled by Update.
    /// </summary>
    private List<Sprite> challengeMapPreview;
    private int challengeMapPreviewIndex;
    private float challengeMapBestRecord;

    /// <summary>
    /// Set by the first start click in any mode and never cleared here, so later start clicks are
    /// ignored.
    /// </summary>
    private bool startButtonClicked = false;
    /// <summary>
    /// Crossfade progress from 0 to 1, recomputed every crossfade frame.
    /// </summary>
    private float factor;

    void Awake()
    {
        // After a game has been started, pageStatus is 3, so this menu hides itself and disables
        // the component. Because it is disabled before Start runs, Unity also skips Start and
        // Update.
        if (PageControl.pageStatus == 3) {
            this.transform.position = Config.HIDE_POS;
            this.enabled = false;
            return;
        }

        this.mainCamera = GameTool.getMainCamera();
        this.musicManager = GameTool.getManagerTransform().GetComponent<MusicManager>();
        this.languageType = GameTool.readLanguageType();
        GameTool.setLanguageTypeInOption(this.languageType);
    }

	/// <summary>
	/// Reads saved options into the sliders, then applies and persists them once, which also
	/// relabels the UI in the current language.
	/// </summary>
	void Start ()
    {
        loadOptionValue();
        saveOptionValue(false);
        updateMapTitleText();

        // The second preview image starts fully transparent, so only mapChallenge is visible until
        // a crossfade begins.
        this.mapChallengeStartColor = this.mapChallenge.color;
        this.mapChallengeEndColor = this.mapChallengeStartColor;
        this.mapChallengeEndColor.a = 0f;
        this.mapChallenge2.color = this.mapChallengeEndColor;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Apply without saving (isUpdating true) so slider moves take effect immediately; values
        // are persisted only when the menu closes through clickButton.
        if (isOptionMenuOpend) {
            saveOptionValue(true);

            if (languageSelector) {
                lastLanguageType = languageType;
                // The selector is polled instead of handling an event; changeLanguage runs only on
                // the frame its value differs from the cached one.
                languageType = languageSelector.getValue();
                if (lastLanguageType != languageType) {
                    changeLanguage(languageType);
                }
            }
        }
        
        //修改地图预览图片
        if (this.mapChallengeShowTimer > 0) {
            this.mapChallengeShowTimer -= Time.deltaTime;
            if (this.mapChallengeShowTimer > 0) {
                this.mapChallenge.color = this.mapChallengeStartColor;
                this.mapChallenge2.color = this.mapChallengeEndColor;
            } else {
                // The hold phase has ended. mapChallenge keeps the current image and mapChallenge2
                // takes the next one, with the index wrapping over the three previews (2 becomes
                // 0), ready to fade in.
                this.mapChallenge.color = this.mapChallengeStartColor;
                this.mapChallenge2.color = this.mapChallengeEndColor;
                this.mapChallengeShowTimer = 0;
                //下一阶段
                this.mapChallengeChangeTimer = this.mapChallengeChangeTime;
                this.mapChallenge.sprite = this.challengeMapPreview[this.challengeMapPreviewIndex];
                this.challengeMapPreviewIndex += 1;
                this.challengeMapPreviewIndex %= 3;//0 1 2
                this.mapChallenge2.sprite = this.challengeMapPreview[this.challengeMapPreviewIndex];
                
            }
        } else if (this.mapChallengeChangeTimer > 0) {
            this.mapChallengeChangeTimer -= Time.deltaTime;
            if (this.mapChallengeChangeTimer > 0) {
                // Progress is elapsed over total. With a 1.5 s change time and 0.75 s remaining,
                // factor is (1.5 - 0.75) / 1.5 = 0.5, so both images are half transparent.
                this.factor = (this.mapChallengeChangeTime - this.mapChallengeChangeTimer) / this.mapChallengeChangeTime;
                // mapChallenge fades out while mapChallenge2 fades in at the same rate.
                this.mapChallenge.color = Color.Lerp(this.mapChallengeStartColor, this.mapChallengeEndColor, this.factor);
                this.mapChallenge2.color = Color.Lerp(this.mapChallengeEndColor, this.mapChallengeStartColor, this.factor);
            } else {
                // Once the crossfade ends, both images are given the newly shown sprite and the
                // colors snap back. The visible image is unchanged, and the hold phase restarts.
                this.mapChallenge.color = this.mapChallengeStartColor;
                this.mapChallenge2.color = this.mapChallengeEndColor;
                this.mapChallengeChangeTimer = 0;
                //继续
                this.mapChallengeShowTimer = this.mapChallengeShowTime;
                this.mapChallenge.sprite = this.challengeMapPreview[this.challengeMapPreviewIndex];
                this.mapChallenge2.sprite = this.challengeMapPreview[this.challengeMapPreviewIndex];
                
            }
        }
    }

    /// <summary>
    /// Refreshes each entry of mapTitleText from MapData in the current language. For challenge
    /// maps (id above 300) it also updates the sibling "BestRecordTitle" and "BestRecordTimer"
    /// objects under the title's parent.
    /// </summary>
    public void updateMapTitleText()
    {
        if (!Option.languageCN) {
            for (int i = 0; i < mapId.Length; i++) {
                mapTitleText[i].text = MapData.getMapData(mapId[i]).name;
                
                if (mapId[i] > 300) {//challenge需要更新Record显示文字
                    this.recordTitle = mapTitleText[i].transform.parent.Find("BestRecordTitle").GetComponent<Text>();
                    if (this.recordTitle) {
                        this.recordTitle.text = "Record:";
                    }

                    this.recordTimer = mapTitleText[i].transform.parent.Find("BestRecordTimer").GetComponent<TimeWriter>();
                    if (this.recordTimer) {
                        // The best record is stored under the map id as a string key, the same key
                        // openChallengePage reads.
                        this.recordTimer.loadTimer(Saving.getFloat(mapId[i].ToString()));
                    }
                }
            }
        } else {
            for (int i = 0; i < mapId.Length; i++) {
                mapTitleText[i].text = MapData.getMapData(mapId[i]).nameCN;

                if (mapId[i] > 300) {
                    this.recordTitle = mapTitleText[i].transform.parent.Find("BestRecordTitle").GetComponent<Text>();
                    if (this.recordTitle) {
                        this.recordTitle.text = Language.CN_MISSION_BEST_RECORD_TITLE;
                    }

                    this.recordTimer = mapTitleText[i].transform.parent.Find("BestRecordTimer").GetComponent<TimeWriter>();
                    if (this.recordTimer) {
                        this.recordTimer.loadTimer(Saving.getFloat(mapId[i].ToString()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Persists the language, applies it to Option, then rewrites every caption. The CN or English
    /// branch is chosen by Option.languageCN after setLanguageTypeInOption has run.
    /// </summary>
    public void changeLanguage(int input)
    {
        GameTool.writeLanguageType(input);
        GameTool.setLanguageTypeInOption(input);
        languageSelector.changeLanguage(input);

        if (Option.languageCN) {
            languageTitle.text = Language.CN_OPTION_LAGUAGE;
            scrollSpeedTitle.text = Language.CN_OPTION_SCROLL_SPEED;
            soundVolumeTitle.text = Language.CN_OPTION_SOUND_VOLUME;
            musicVolumeTitle.text = Language.CN_OPTION_MUSIC_VOLUME;
            OptionTitle.text = Language.CN_OPTION_PAGE;
            skirmishTitle.text = Language.CN_SKIRMISH_PAGE;

            for (int i = 0; i < this.skirmishMapTitle.Length; i++) {
                this.skirmishMapTitle[i].text = Language.CN_SKIRMISH_MAP_PAGE;
            }

            this.StartButton2v2.text = Language.CN_BUTTON_START;
            this.StartButton1v1.text = Language.CN_BUTTON_START;
            this.BackButton2v2.text = Language.CN_BUTTON_BACK;
            this.BackButton1v1.text = Language.CN_BUTTON_BACK;
            this.StartButtonChallenge.text = Language.CN_BUTTON_START;
            this.BackButtonChallenge.text = Language.CN_BUTTON_BACK;

            this.text1v1.text = Language.CN_TEXT_1V1;
            this.text2v2.text = Language.CN_TEXT_2V2;
            this.textChallenge.text = Language.CN_TEXT_CHALLENGE;

            this.bestRecordTitle.text = Language.CN_MISSION_BEST_RECORD_TITLE;
        } else {
            languageTitle.text = "Language";
            scrollSpeedTitle.text = "Scroll Speed";
            soundVolumeTitle.text = "Master Volume";
            musicVolumeTitle.text = "Music Volume";
            OptionTitle.text = "Option";
            skirmishTitle.text = "Skirmish";

            for (int i = 0; i < this.skirmishMapTitle.Length; i++) {
                this.skirmishMapTitle[i].text = "Map";
            }

            this.StartButton2v2.text = "Start";
            this.StartButton1v1.text = "Start";
            this.BackButton2v2.text = "End";
            this.BackButton1v1.text = "End";
            this.StartButtonChallenge.text = "Start";
            this.BackButtonChallenge.text = "End";

            this.text1v1.text = "1V1";
            this.text2v2.text = "2V2";
            this.textChallenge.text = "Challenge";

            this.bestRecordTitle.text = "Best Record:";
        }

        // Only faction and difficulty selectors are relabeled; the color and language selectors
        // are handled elsewhere or not at all.
        player1FactionSelector.changeLanguage(input);
        player2DifficultySelector.changeLanguage(input);
        player2FactionSelector.changeLanguage(input);
        player3DifficultySelector.changeLanguage(input);
        player3FactionSelector.changeLanguage(input);
        player4DifficultySelector.changeLanguage(input);
        player4FactionSelector.changeLanguage(input);

        player1FactionSelector1V1.changeLanguage(input);
        player2DifficultySelector1V1.changeLanguage(input);
        player2FactionSelector1V1.changeLanguage(input);

        // Map titles depend on the language too, so they are rebuilt last.
        updateMapTitleText();
    }

    /// <summary>
    /// num 1 opens the option page; any other value closes it and saves the options.
    /// </summary>
    public void clickMenuButton(int num)
    {
        if (num == 1) {
            clickOptionButton();
        } else {
            clickButton();
        }
    }

    /// <summary>
    /// Closing the options persists the current slider values (isUpdating false).
    /// </summary>
    void clickButton()
    {
        this.isOptionMenuOpend = false;
        saveOptionValue(false);
    }

    /// <summary>
    /// Refreshes the sliders from Saving every time the option page opens.
    /// </summary>
    void clickOptionButton()
    {
        this.isOptionMenuOpend = true;
        loadOptionValue();
    }

    /// <summary>
    /// Fills the sliders from Saving. Volumes are skipped in VR. The first time, sound defaults to
    /// 1 and music to 0.25, and a flag is written so later loads use the stored values. Negative
    /// stored volumes fall back to the same defaults.
    /// </summary>
    void loadOptionValue()
    {
        float value = Saving.getFloat("SoundVolume");
        if (!Option.runVR) {
            if (!GameTool.isSoundVolumnHadSet()) {
                soundVolumeSlider.value = 1;
                GameTool.writeIsSoundVolumnHadSet();
            } else {
                if (value >= 0)
                    soundVolumeSlider.value = value;
                else
                    soundVolumeSlider.value = 1;
            }
            
            if (musicVolumeSlider) {
                if (!GameTool.isMusicVolumnHadSet()) {
                    musicVolumeSlider.value = 0.25f;
                    GameTool.writeIsMusicVolumnHadSet();
                } else {
                    value = Saving.getFloat("MusicVolume");
                    if (value >= 0)
                        musicVolumeSlider.value = value;
                    else
                        musicVolumeSlider.value = 0.25f;
                }
            }
        }

        value = Saving.getFloat("CameraMoveSpeed");
        // The stored value is an absolute camera speed; it is mapped to a 0..1 slider fraction. If
        // the minimum were 10 and the maximum 50, a stored 30 gives (30 - 10) / 40 = 0.5.
        value = (value - Config.CAMERA_MIN_MOVE_SPEED) / (Config.CAMERA_MAX_MOVE_SPEED - Config.CAMERA_MIN_MOVE_SPEED);
        // A fraction of zero or below, including a speed exactly at the minimum, falls back to the
        // default camera speed mapped the same way.
        if (value > 0) {
            scrollSpeedSlider.value = value;
        } else {
            scrollSpeedSlider.value = (Config.CAMERA_MOVE_SPEED - Config.CAMERA_MIN_MOVE_SPEED) / (Config.CAMERA_MAX_MOVE_SPEED - Config.CAMERA_MIN_MOVE_SPEED);
        }

        if (languageSelector) {
            languageSelector.setValue(languageType);
        }
    }

    /// <summary>
    /// Applies the sliders to audio and camera scroll speed. When isUpdating is false it also
    /// writes them to Saving. It is called every frame while the options are open and once on close
    /// and in Start.
    /// </summary>
    void saveOptionValue(bool isUpdating)
    {
        float value = 0;
        if (this.mainCamera == null) {
            // The camera reference is looked up by object name if Awake did not obtain one.
            // Without a camera, no audio or scroll setting is applied or saved.
            this.mainCamera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        }

        if (this.mainCamera) {
            if (!Option.runVR) {
                value = soundVolumeSlider.value;
                
                AudioListener.volume = value;
                if (!isUpdating) {
                    Saving.setFloat("SoundVolume", value);
                }

                if (musicVolumeSlider) {
                    value = musicVolumeSlider.value;
                    if (musicManager && musicManager.musicAudio) {
                        musicManager.musicAudio.volume = value;
                    }
                    if (!isUpdating) {
                        Saving.setFloat("MusicVolume", value);
                    }
                }
            } else {
                // In VR the sliders are ignored: master volume is forced to 1 and music to 0.25,
                // matching the defaults in loadOptionValue.
                AudioListener.volume = 1f;
                if (musicManager && musicManager.musicAudio) {
                    musicManager.musicAudio.volume = 0.25f;
                }
                if (!isUpdating) {
                    Saving.setFloat("SoundVolume", 1f);
                    Saving.setFloat("MusicVolume", 0.25f);
                }
            }

            // Inverse of the mapping in loadOptionValue: with a minimum of 10 and a maximum of 50,
            // a slider at 0.5 gives 0.5 * 40 + 10 = 30.
            value = scrollSpeedSlider.value * (Config.CAMERA_MAX_MOVE_SPEED - Config.CAMERA_MIN_MOVE_SPEED) + Config.CAMERA_MIN_MOVE_SPEED;
            this.mainCamera.setScrollSpeed(value);
            if (!isUpdating) {
                Saving.setFloat("CameraMoveSpeed", value);
            }
        }

        // Runs whether or not a camera was found, so every call also relabels the whole UI in the
        // stored language.
        changeLanguage(this.languageType);
    }

    private string getMapName(int mapId)
    {
        MapDataSet mapData = MapData.getMapData(mapId);
        if (!Option.languageCN) {
            return mapData.name;
        } else {
            return mapData.nameCN;
        }
    }
    /// <summary>
    /// Player settings are stored under keys built as "Player" + id + property, for example
    /// "Player2Difficulty".
    /// </summary>
    private void setPlayerProperty(string playerId, string name, string value)
    {
        Saving.setString("Player" + playerId + name, value);
    }
    private void setPlayerProperty(int playerId, string name, string value)
    {
        this.setPlayerProperty(playerId.ToString(), name, value);
    }
    /// <summary>
    /// Integer properties go through Saving.setInt. Faction uses this overload because the
    /// selector's getValue returns an int, while Color is stored as a string.
    /// </summary>
    private void setPlayerProperty(string playerId, string name, int value)
    {
        Saving.setInt("Player" + playerId + name, value);
    }
    private void setPlayerProperty(int playerId, string name, int value)
    {
        this.setPlayerProperty(playerId.ToString(), name, value);
    }

    /// <summary>
    /// Preview images are looked up by the map's English name regardless of the UI language.
    /// </summary>
    private Sprite getMap(int mapId)
    {
        return GameTool.getMapImage(MapData.getMapData(mapId).name);
    }

    public void openSkirmish2V2Page(int mapId)
    {
        this.mapId2V2 = mapId;
        this.changeSkirmish2v2MapTitle();
        this.map2v2.sprite = this.getMap(this.mapId2V2);

        // Colors are drawn from a pool of indices 0..5. Each drawn index is removed, so the four
        // players get different colors.
        List<int> playerColors = new List<int>();
        for (int i = 0; i < 6; i++) {
            playerColors.Add(i);
        }
        int rNum = Random.Range(0, playerColors.Count - 1);
        player1ColorSelector.setValue(playerColors[rNum]);
        playerColors.RemoveAt(rNum);
        rNum = Random.Range(0, playerColors.Count - 1);
        player2ColorSelector.setValue(playerColors[rNum]);
        playerColors.RemoveAt(rNum);
        rNum = Random.Range(0, playerColors.Count - 1);
        player3ColorSelector.setValue(playerColors[rNum]);
        playerColors.RemoveAt(rNum);
        rNum = Random.Range(0, playerColors.Count - 1);
        player4ColorSelector.setValue(playerColors[rNum]);
        playerColors.Clear();
    }

    void changeSkirmish2v2MapTitle()
    {
        MapTitle2v2.text = getMapName(this.mapId2V2);
    }

    /// <summary>
    /// Player 1 is always the human player with difficulty "0". For players 2 to 4, a difficulty
    /// selector at 0 marks the slot as inactive, and only name and ids are written. Otherwise the
    /// slot is a computer player whose stored difficulty is the selector value minus one, for
    /// example selector 2 becomes "1".
    /// </summary>
    void writePlayerDataSkirmish2V2()
    {
        for (int id = 1; id <= 4; id++) {
            if (id == 1) {
                this.setPlayerProperty(id, "Name", "Player1");
                this.setPlayerProperty(id, "Id", "1");
                this.setPlayerProperty(id, "NetworkId", "1");
                this.setPlayerProperty(id, "IsActive", "Yes");
                this.setPlayerProperty(id, "Type", "Player");

                this.setPlayerProperty(id, "Difficulty", "0");
                this.setPlayerProperty(id, "Color", player1ColorSelector.getValue().ToString());
                this.setPlayerProperty(id, "Faction", player1FactionSelector.getValue());
            } else if (id == 2) {
                if(player2DifficultySelector.getValue() != 0) {
                    this.setPlayerProperty(id, "Name", "Player2");
                    this.setPlayerProperty(id, "Id", "2");
                    this.setPlayerProperty(id, "NetworkId", "2");
                    this.setPlayerProperty(id, "IsActive", "Yes");
                    this.setPlayerProperty(id, "Type", "Computer");

                    this.setPlayerProperty(id, "Difficulty", (player2DifficultySelector.getValue() - 1).ToString());
                    this.setPlayerProperty(id, "Color", player2ColorSelector.getValue().ToString());
                    this.setPlayerProperty(id, "Faction", player2FactionSelector.getValue());
                } else {
                    this.setPlayerProperty(id, "Name", "Player2");
                    this.setPlayerProperty(id, "Id", "2");
                    this.setPlayerProperty(id, "NetworkId", "2");
                    this.setPlayerProperty(id, "IsActive", "No");
                }
            } else if (id == 3) {
                if(player3DifficultySelector.getValue() != 0) {
                    this.setPlayerProperty(id, "Name", "Player3");
                    this.setPlayerProperty(id, "Id", "3");
                    this.setPlayerProperty(id, "NetworkId", "3");
                    this.setPlayerProperty(id, "IsActive", "Yes");
                    this.setPlayerProperty(id, "Type", "Computer");

                    this.setPlayerProperty(id, "Difficulty", (player3DifficultySelector.getValue() - 1).ToString());
                    this.setPlayerProperty(id, "Color", player3ColorSelector.getValue().ToString());
                    this.setPlayerProperty(id, "Faction", player3FactionSelector.getValue());
                } else {
                    this.setPlayerProperty(id, "Name", "Player3");
                    this.setPlayerProperty(id, "Id", "3");
                    this.setPlayerProperty(id, "NetworkId", "3");
                    this.setPlayerProperty(id, "IsActive", "No");
                }
            } else if (id == 4) {
                if(player4DifficultySelector.getValue() != 0) {
                    this.setPlayerProperty(id, "Name", "Player4");
                    this.setPlayerProperty(id, "Id", "4");
                    this.setPlayerProperty(id, "NetworkId", "4");
                    this.setPlayerProperty(id, "IsActive", "Yes");
                    this.setPlayerProperty(id, "Type", "Computer");

                    this.setPlayerProperty(id, "Difficulty", (player4DifficultySelector.getValue() - 1).ToString());
                    this.setPlayerProperty(id, "Color", player4ColorSelector.getValue().ToString());
                    this.setPlayerProperty(id, "Faction", player4FactionSelector.getValue());
                } else {
                    this.setPlayerProperty(id, "Name", "Player4");
                    this.setPlayerProperty(id, "Id", "4");
                    this.setPlayerProperty(id, "NetworkId", "4");
                    this.setPlayerProperty(id, "IsActive", "No");
                }
            }
        }
    }

    /// <summary>
    /// Writes the player data before scheduling the load; the shared click flag keeps repeated
    /// clicks from starting more than one load.
    /// </summary>
    public void clickStartGameButton2V2()
    {
        if (this.startButtonClicked)
            return;
        this.startButtonClicked = true;
        writePlayerDataSkirmish2V2();
        startGame2V2();
    }

    void startGame2V2()
    {
        setPageControlStatus();
        // Maps are loaded by their English name, not the translated one shown in the title.
        startGame(MapData.getMapData(this.mapId2V2).name);
    }

    public void openSkirmish1V1Page(int mapId)
    {
        this.mapId1V1 = mapId;
        changeSkirmish1v1MapTitle();
        map1v1.sprite = getMap(mapId1V1);

        // Same distinct-color draw as the 2V2 page, but for two players.
        List<int> playerColors = new List<int>();
        for (int i = 0; i < 6; i++) {
            playerColors.Add(i);
        }
        int rNum = Random.Range(0, playerColors.Count - 1);
        player1ColorSelector1V1.setValue(playerColors[rNum]);
        playerColors.RemoveAt(rNum);
        rNum = Random.Range(0, playerColors.Count - 1);
        player2ColorSelector1V1.setValue(playerColors[rNum]);
        playerColors.Clear();
    }

    void changeSkirmish1v1MapTitle()
    {
        MapTitle1v1.text = getMapName(mapId1V1);
    }

    /// <summary>
    /// Same layout as the 2V2 writer but only for slots 1 and 2. A difficulty selector at 0 leaves
    /// player 2 inactive.
    /// </summary>
    void writePlayerDataSkirmish1V1()
    {
        for (int id = 1; id <= 2; id++) {
            if (id == 1) {
                setPlayerProperty(id, "Name", "Player1");
                setPlayerProperty(id, "Id", "1");
                setPlayerProperty(id, "NetworkId", "1");
                setPlayerProperty(id, "IsActive", "Yes");
                setPlayerProperty(id, "Type", "Player");

                setPlayerProperty(id, "Difficulty", "0");
                setPlayerProperty(id, "Color", player1ColorSelector1V1.getValue().ToString());
                setPlayerProperty(id, "Faction", player1FactionSelector1V1.getValue());
            } else if (id == 2) {
                if(player2DifficultySelector1V1.getValue() != 0) {
                    setPlayerProperty(id, "Name", "Player2");
                    setPlayerProperty(id, "Id", "2");
                    setPlayerProperty(id, "NetworkId", "2");
                    setPlayerProperty(id, "IsActive", "Yes");
                    setPlayerProperty(id, "Type", "Computer");

                    setPlayerProperty(id, "Difficulty", (player2DifficultySelector1V1.getValue() - 1).ToString());
                    setPlayerProperty(id, "Color", player2ColorSelector1V1.getValue().ToString());
                    setPlayerProperty(id, "Faction", player2FactionSelector1V1.getValue());
                } else {
                    setPlayerProperty(id, "Name", "Player2");
                    setPlayerProperty(id, "Id", "2");
                    setPlayerProperty(id, "NetworkId", "2");
                    setPlayerProperty(id, "IsActive", "No");
                }
            }
        }
    }

    public void clickStartGameButton1V1()
    {
        if (this.startButtonClicked)
            return;
        this.startButtonClicked = true;
        writePlayerDataSkirmish1V1();
        startGame1V1();
    }

    public void startGame1V1()
    {
        setPageControlStatus();
        startGame(MapData.getMapData(mapId1V1).name);
    }

    /// <summary>
    /// Status 3 makes Awake hide and disable this menu the next time it runs.
    /// </summary>
    public void setPageControlStatus()
    {
        PageControl.pageStatus = 3;
    }

    void startGame(string mapName)
    {
        StartCoroutine(loadMap(Config.LOAD_DELAY_TIME, mapName));
    }

    /// <summary>
    /// Waits input seconds and then loads the named map directly.
    /// </summary>
    IEnumerator loadMap(float input, string name)
    {
        yield return new WaitForSeconds(input);
        GameTool.loadMapDirect(name);
    }

    /// <summary>
    /// Starts the preview cycle for the chosen challenge map and shows its best record, read from
    /// Saving under the map id string.
    /// </summary>
    public void openChallengePage(int mapId)
    {
        this.mapIdChallenge = mapId;
        this.changeSkirmishChallengeMapTitle();

        this.loadChallengeMapPreview(mapId);
        this.challengeMapBestRecord = Saving.getFloat(mapId.ToString());
        this.bestRecordTimer.loadTimer(this.challengeMapBestRecord);
    }

    void changeSkirmishChallengeMapTitle()
    {
        MapTitleChallenge.text = getMapName(mapIdChallenge);
    }

    public void startGameChallenge()
    {
        setPageControlStatus();
        startGame(MapData.getMapData(mapIdChallenge).name);
    }

    /// <summary>
    /// Challenge games write no player data here; only the page status and map load are set up.
    /// </summary>
    public void clickStartGameButtonChallenge()
    {
        if (this.startButtonClicked)
            return;
        this.startButtonClicked = true;
        startGameChallenge();
    }

    /// <summary>
    /// Returns the three preview sprites of a challenge map by finding its position in
    /// challengeMapId and taking that index from each preview array. The input must be an id listed
    /// in challengeMapId.
    /// </summary>
    public List<Sprite> getChallengeMapPreview(int input)
    {
        List<Sprite> result = new List<Sprite>();
        int index = -1;
        for (int i = 0; i < this.challengeMapId.Length; i++) {
            if (input == this.challengeMapId[i]) {
                index = i;
                break;
            }
        }
        result.Add(this.challengeMapPreview1[index]);
        result.Add(this.challengeMapPreview2[index]);
        result.Add(this.challengeMapPreview3[index]);

        return result;
    }

    /// <summary>
    /// Resets the preview cycle to the hold phase on the first image: both images get preview 0,
    /// mapChallenge is opaque and mapChallenge2 is transparent, so Update takes over from here.
    /// </summary>
    public void loadChallengeMapPreview(int input)
    {
        this.mapChallengeShowTimer = this.mapChallengeShowTime;
        this.challengeMapPreview = this.getChallengeMapPreview(input);
        this.challengeMapPreviewIndex = 0;
        this.mapChallengeShowTimer = this.mapChallengeShowTime;
        this.mapChallengeChangeTimer = 0;
        this.mapChallenge.color = this.mapChallengeStartColor;
        this.mapChallenge2.color = this.mapChallengeEndColor;
        this.mapChallenge.sprite = this.challengeMapPreview[this.challengeMapPreviewIndex];
        this.mapChallenge2.sprite = this.challengeMapPreview[this.challengeMapPreviewIndex];
    }
}
