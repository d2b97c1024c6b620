/*
 * Drives a selection detail panel each frame from the objects in NFSelectManager.temp.objects,
 * with a separate path for zero, one, two to twelve, and more than twelve selected objects. For a
 * single object it fills the name, type, armor and weapon labels, loads its abilities into the
 * upper buttons with lock states, shows a training queue and an HP/experience bar. For several
 * objects it sorts them by selectPriority into an icon grid; above twelve, equal priorities are
 * collapsed into one icon with a count. The panel is rebuilt only when isSameSelectedUnits reports
 * a change against the lastSelectedUnits snapshot; otherwise Update only refreshes lock states,
 * info-panel tooltips and bars. Elements are shown and hidden by moving them between captured
 * start positions and hidePos, so setup (run from Start) must capture those positions and fill the
 * per-button lists before Update reads them. Click and hotkey handlers forward actions to
 * mainCamera, TrainUnit, Build or Firebase.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UnitDetail : MonoBehaviour
{
  /// <summary>
  /// Its colour becomes showColor in setup, and hideColor is the same colour with alpha 0, so
  /// showText hides title labels by making them transparent rather than clearing their text.
  /// </summary>
  public Text armorTypeTitle;

  public Text unitName;
  public Text unitTypeName;
  public Text unitType;
  public Text armorType;

  /// <summary>
  /// The title labels are hidden through showText's colour change, while the name, damage, type and
  /// target labels are hidden by setting their text to empty.
  /// </summary>
  public Text weapon1DamageTitle;
  public Text weapon1TypeTitle;
  public Text weapon1TargetTitle;
  public Text weapon1Name;
  public Text weapon1Damage;
  public Text weapon1Type;
  public Text weapon1Target;

  public Text weapon2DamageTitle;
  public Text weapon2TypeTitle;
  public Text weapon2TargetTitle;
  public Text weapon2Name;
  public Text weapon2Damage;
  public Text weapon2Type;
  public Text weapon2Target;

  /// <summary>
  /// Placed at queuePanelStartPos only when the single selected object has a TrainUnit; otherwise
  /// it is moved to hidePos.
  /// </summary>
  public Transform queuePanel;
  public List<Button> queueButton;
  public List<Animator> queueButtonAnimator;
  public List<bool> queueButtonLocked;

  public List<Image> backGround;
  /// <summary>
  /// Update indexes fill[0] to fill[4] directly, so this list needs at least five entries; slot i
  /// shows the icon of the i-th queued unit.
  /// </summary>
  public List<Image> fill;
  public ProgressBar trainProgressBar;

  /// <summary>
  /// upperButton is the master list for the parallel lists that follow: setup appends one Animator,
  /// link, locked flag, Image, requirement and start position per button, so index i in each refers
  /// to upperButton[i] only when those lists start empty.
  /// </summary>
  public List<Button> upperButton;
  public List<Animator> upperButtonAnimator;
  public List<bool> upperButtonLocked;
  /// <summary>
  /// Requirement codes read by the lock logic: 1, 2 and 3 need a tier building, 4 and 5 combine a
  /// unit-count limit with a tier building, 6 needs legionReached, 7 needs player buff 18 and 9
  /// needs legionLevel3; 0 or any other value gets no lock check.
  /// </summary>
  public List<int> upperButtonRequirement;
  /// <summary>
  /// Holds the ability loaded into each slot; clearButton resets each entry to the matching empty
  /// UnitAbilityDataSet from defaultUpperButtonAbility.
  /// </summary>
  public List<UnitAbilityDataSet> upperButtonAbility = new List<UnitAbilityDataSet>();
  /// <summary>
  /// Filled in setup from each upper button; Update polls isHighlighted on these to decide which
  /// ability tooltip to show.
  /// </summary>
  private List<HighlightedAbilityButton> upperButtonLink = new List<HighlightedAbilityButton>();
  public List<Image> upperButtonImage;
  public List<Vector3> upperButtonStartPos;

  /// <summary>
  /// sliderList and numberTextList are parallel; checkCampUnit writes both by the same index.
  /// </summary>
  public List<Slider> sliderList;
  public List<Text> numberTextList;

  /// <summary>
  /// Each global button (get out, get in, reverse, cancel) has a start position captured in setup,
  /// a show flag set by checkUnit or Update, and a HighlightedAbilityButton link fetched in Awake.
  /// </summary>
  public Button getOutButton;
  public Animator getOutButtonAnimator;
  public Vector3 getOutButtonStartPos;
  public bool showGetOutButton = false;
  HighlightedAbilityButton getOutButtonLink;
  public Button getInButton;
  public Animator getInButtonAnimator;
  public Vector3 getInButtonStartPos;
  public bool showGetInButton = false;
  HighlightedAbilityButton getInButtonLink;
  public Button reverseButton;
  public Animator reverseButtonAnimator;
  public Vector3 reverseButtonStartPos;
  public bool showReverseButton = false;
  HighlightedAbilityButton reverseButtonLink;
  public Button cancelButton;
  public Animator cancelButtonAnimator;
  public HighlightedAbilityButton cancelButtonHighlightedAbilityButton;
  public Vector3 cancelButtonStartPos;
  public bool showCancelButton = false;
  HighlightedAbilityButton cancelButtonLink;

  /// <summary>
  /// Single-selection icon with its own HP and experience bars; iconUnitVeteran records whether the
  /// veteran sprite is already showing so it is swapped only once.
  /// </summary>
  public Image icon;
  public ProgressBar singleIconHPBar;
  public ProgressBar singleIconExpBar;
  public Image iconUnitLevel;
  public bool iconUnitVeteran;
  public Sprite normalLevel;
  public Sprite veteranLevel;

  /// <summary>
  /// Multi-selection icon slots; iconStartPos and the HP, experience, level and veteran lists are
  /// appended in setup from each icon's children, so their indexes line up with iconList.
  /// </summary>
  public List<Image> iconList = new List<Image>();
  public List<Vector3> iconStartPos = new List<Vector3>();
  public List<Text> iconNum = new List<Text>();
  public List<Button> iconButtonList = new List<Button>();
  public List<ProgressBar> iconHPBarList = new List<ProgressBar>();
  public List<ProgressBar> iconExpBarList = new List<ProgressBar>();
  public List<Image> iconUnitLevelList = new List<Image>();
  public List<bool> iconUnitVeteranList = new List<bool>();

  public Transform singleUnitFrame;
  public Transform multiUnitFrame;

  /// <summary>
  /// Shared off-screen position; every hide in this class moves a transform here instead of
  /// disabling it.
  /// </summary>
  private Vector3 hidePos = Config.HIDE_POS;
  private Vector3 startPos;
  /// <summary>
  /// Starts true so the show(false) call in setup actually moves the panel off-screen on the first
  /// frame.
  /// </summary>
  private bool isShown = true;

  /// <summary>
  /// Snapshot of the selection from the last rebuild, compared element by element in
  /// isSameSelectedUnits to skip rebuilding on unchanged frames.
  /// </summary>
  private List<GameObject> lastSelectedUnits = new List<GameObject>();
  private string currentIconPath = string.Empty;

  GameObject selectedUnit;
  UnitStatusControl tempUnitStatusControl;
  UnitStatus temp;
  TrainUnit trainUnit;
  Build build;

  /// <summary>
  /// Assigned the unit's own unitAbilityList reference in loadUnitAbility, not a copy.
  /// </summary>
  List<int> tempUnitAbilityList = new List<int>();
  Color showColor;
  Color hideColor;
  Building lastSelectedBuilding;
  int queueCount;
  Vector3 queuePanelStartPos;
  Sprite sp;
  List<UnitAbilityDataSet> defaultUpperButtonAbility = new List<UnitAbilityDataSet>();
  /// <summary>
  /// Set by Update to 1 for one object, 2 for two to twelve and 3 for more than twelve;
  /// ClickMultiUnitsIcon uses it to choose between picking one unit and picking a whole priority
  /// group.
  /// </summary>
  int status = 0;
  /// <summary>
  /// Next free upper-button slot; clearButton resets it to 0 and loadUnitAbility advances it once
  /// per ability, so abilities fill slots in list order.
  /// </summary>
  int currentButtonIndex = 0;
  UnitAbilityDataSet tempUnitAbilityData;
  UISound uiSound;
  mainCamera mainCamera;
  UnitInfoManager unitInfoManager;
  /// <summary>
  /// Scratch value shared by the lock logic in Update and addUnitAbility; it carries the warning
  /// for the button just checked into showUnitInfoPanel.
  /// </summary>
  string warningStr = string.Empty;
  PlayerSet playerSet;

  private List<UnitStatusControl> tempUnits = new List<UnitStatusControl>();
  /// <summary>
  /// Selection sorted by selectPriority; its order defines which unit each multi icon and each HP
  /// bar slot stands for.
  /// </summary>
  private List<UnitStatusControl> sortedUnitList = new List<UnitStatusControl>();
  /// <summary>
  /// For selections above twelve, holds the last index in sortedUnitList of each priority group,
  /// one entry per shown icon.
  /// </summary>
  private List<int> unitTypeList = new List<int>();
  private bool unitIconSet = false;
  private Building building;
  private UnitDataSet tempUnitData = new UnitDataSet();
  private Vector3 singleUnitFrameStartPos;
  private Vector3 multiUnitFrameStartPos;
  Sprite tempSprite;
  HotkeyManager hotkeyManager;
  /// <summary>
  /// Construction state of lastSelectedBuilding at the last rebuild; when the building's state
  /// differs, isSameSelectedUnits returns false and the panel is rebuilt.
  /// </summary>
  bool lastBuildingCompleted;
  ToolManager tm;

  /// <summary>
  /// 0 selects English and 1 the Language CN constants in getWarningStr; any other value makes
  /// getWarningStr return an empty string.
  /// </summary>
  int languageType;

  /// <summary>
  /// Runs before Start, so the four global button links exist before setup and the first Update.
  /// </summary>
  void Awake()
  {
    languageType = GameTool.getLanguageType();

    tm = GameTool.getToolManager();

    getOutButtonLink = getOutButton.GetComponent<HighlightedAbilityButton>();
    getInButtonLink = getInButton.GetComponent<HighlightedAbilityButton>();
    reverseButtonLink = reverseButton.GetComponent<HighlightedAbilityButton>();
    cancelButtonLink = cancelButton.GetComponent<HighlightedAbilityButton>();
  }

  void Start()
  {
    setup();
  }

  /// <summary>
  /// Picks a branch by selection count each frame; in each branch a changed selection triggers a
  /// full rebuild and an unchanged one only refreshes live state.
  /// </summary>
  void Update()
  {
    if (NFSelectManager.temp.objects.Count == 1)
    {
      status = 1;
      show(true);
      // The single-unit frame and multi-unit frame share the panel, so one is placed at its start
      // position and the other at hidePos.
      singleUnitFrame.localPosition = singleUnitFrameStartPos;
      multiUnitFrame.localPosition = hidePos;
      selectedUnit = NFSelectManager.temp.objects[0];
      
      warningStr = string.Empty;

      // Unchanged selection: re-evaluate building buttons, lock states, tooltips and bars without
      // reloading abilities or labels.
      if (isSameSelectedUnits())
      {
        // For a building, the flags are only ever set to true here; they return to false when a
        // rebuild resets them. A completed non-base Firebase gets the get-out button; an
        // unfinished building that is not a base Firebase gets the cancel button.
        if (building != null)
        {
          Firebase firebase = building.GetComponent<Firebase>();
          if (building.buildCompleted)
          {
            if (firebase != null)
            {
              if (!firebase.isBaseFirebase)
              {
                showGetOutButton = true;
              }
            }
          }
          else
          {
            if (firebase == null || (firebase != null && !firebase.isBaseFirebase))
            {
              showCancelButton = true;
            }
          }

          // Repositioned every frame because showCancelButton may have been set by the check just
          // above.
          if(showCancelButton)
          {
            cancelButton.transform.localPosition = cancelButtonStartPos;
          }
          else
          {
            cancelButton.transform.localPosition = hidePos;
          }
        }

        // Re-runs the lock rules every frame so a button unlocks as soon as its requirement is
        // met, without reselecting. Requirement 7 has no branch here, so such a button keeps the
        // lock state addUnitAbility gave it.
        for (int i = 0; i < upperButton.Count; i++)
        {
          // Reset per button so a warning from one button is not shown in the tooltip of the next.
          warningStr = string.Empty;
          // While the selected building is still under construction, every upper button is locked
          // whatever its requirement.
          if(building != null && building.buildCompleted == false)
          {
            upperButtonLocked[i] = true;
            upperButtonAnimator[i].SetBool("Locked", true);
          }
          else if (upperButtonRequirement[i] == 1)
          {
            if (!tm.hasT1Building(playerSet.currentPlayerId))
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(1);
            }
            else
            {
              // The Normal trigger fires only on the locked-to-unlocked transition, so an already
              // unlocked button is not re-triggered every frame.
              if(upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }
          else if (upperButtonRequirement[i] == 2)
          {
            if (!tm.hasT2Building(playerSet.currentPlayerId))
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(2);
            }
            else
            {
              if (upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }
          else if (upperButtonRequirement[i] == 3)
          {
            if (!tm.hasT3Building(playerSet.currentPlayerId))
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(3);
            }
            else
            {
              if (upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }
          else if (upperButtonRequirement[i] == 4)
          {
            // The count check runs before the tier check, so with more than zero units of type 35
            // the button locks with warning 4 even when hasT3Building is true; only with none does
            // a missing tier 3 building give warning 3.
            if (tm.countUnitForPlayer(playerSet.getCurrentPlayerId(), 35) > 0)
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(4);
            }
            else if (!tm.hasT3Building(playerSet.currentPlayerId))
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(3);
            }
            else
            {
              if (upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }
          else if (upperButtonRequirement[i] == 5)
          {
            // Same pattern as requirement 4, with unit type 209, warning 5, and a tier 2 building
            // as the fallback check.
            if (tm.countUnitForPlayer(playerSet.getCurrentPlayerId(), 209) > 0)
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(5);
            }
            else if (!tm.hasT2Building(playerSet.currentPlayerId))
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(2);
            }
            else
            {
              if (upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }
          else if (upperButtonRequirement[i] == 6)
          {
            if (!playerSet.getCurrentPlayerManager().legionReached)
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(6);
            }
            else
            {
              if (upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }
          else if (upperButtonRequirement[i] == 9)
          {
            if (!playerSet.getCurrentPlayerManager().legionLevel3())
            {
              upperButtonLocked[i] = true;
              upperButtonAnimator[i].SetBool("Locked", true);
              warningStr = getWarningStr(9);
            }
            else
            {
              if (upperButtonLocked[i])
              {
                upperButtonLocked[i] = false;
                upperButtonAnimator[i].SetBool("Locked", false);
                upperButtonAnimator[i].SetTrigger("Normal");
              }
            }
          }

          // warningStr at this point holds the value computed for button i, so the tooltip shows
          // this button's current lock reason.
          if (upperButtonLink[i].isHighlighted())
          {
            showUnitInfoPanel(i, warningStr);
          }
        }

        // Checked in this order and only the first highlighted one shows its panel; ids 0 to 3
        // match the cases in showGlobalInfoPanel.
        if(getOutButtonLink.isHighlighted())
        {
          showGlobalInfoPanel(0);
        }
        else if (getInButtonLink.isHighlighted())
        {
          showGlobalInfoPanel(1);
        }
        else if (reverseButtonLink.isHighlighted())
        {
          showGlobalInfoPanel(2);
        }
        else if(cancelButtonLink.isHighlighted())
        {
          showGlobalInfoPanel(3);
        }

        updateSingeUnitHPBar();
        checkCampUnit(tempUnitStatusControl);
      }
      else
      {
        // Rebuild path. clearButton also empties lastSelectedUnits, so the new snapshot must be
        // taken after it.
        clearButton();
        clearIconNum();

        showGetOutButton = false;
        showGetInButton = false;
        showReverseButton = false;
        showCancelButton = false;

        sortedUnitList.Clear();
        lastSelectedUnits.Clear();
        lastSelectedUnits.AddRange(NFSelectManager.temp.objects);

        lastSelectedBuilding = null;

        trainUnit = this.selectedUnit.transform.GetComponent<TrainUnit>();
        build = this.selectedUnit.transform.GetComponent<Build>();
        tempUnitStatusControl = this.selectedUnit.GetComponent<UnitStatusControl>();
        building = this.selectedUnit.GetComponent<Building>();

        // Without a UnitStatusControl the rebuild stops here with the buttons cleared; the
        // snapshot is already taken, so the next frame takes the unchanged-selection path.
        if (tempUnitStatusControl == null)
        {
          return;
        }

        // Remembering the building and its completion state makes isSameSelectedUnits force a
        // rebuild once construction finishes.
        if (building)
        {
          lastSelectedBuilding = building;
          lastBuildingCompleted = building.buildCompleted;
        }

        pickupIcon(tempUnitStatusControl);

        // Abilities fill upper slots starting at 0 because clearButton just reset
        // currentButtonIndex.
        loadUnitAbility(tempUnitStatusControl);

        if (trainUnit)
        {
          queuePanel.localPosition = queuePanelStartPos;
        }
        else
        {
          queuePanel.localPosition = hidePos;
        }

        if (build)
        {
          // Hands the Build component to mainCamera so later build clicks act on this object.
          mainCamera.setBuild(build);
        }

        temp = tempUnitStatusControl.getUnitStatus();

        unitName.text = temp.unitName;
        // In VR the text labels are skipped; setup already emptied them with clearText.
        if (!Option.runVR)
        {
          tempUnitData = UnitData.ud.getUnitData(temp.unitType);
          if (tempUnitData != null)
          {
            unitTypeName.text = tempUnitData.typeName;
          }
          else
          {
            unitTypeName.text = string.Empty;
          }
          unitType.text = UnitData.ud.getUnitTypeString(temp.unitType);
          showText(armorTypeTitle, true);
          armorType.text = temp.armorType;

          // Up to two weapons are shown. attackTargetType 1 maps to ground, 2 to air, 3 to both,
          // and any other value to an empty label; with exactly one weapon the second-weapon
          // titles are made transparent and its labels emptied.
          if (temp.weaponList.Count > 0)
          {
            showText(weapon1DamageTitle, true);
            showText(weapon1TypeTitle, true);
            showText(weapon1TargetTitle, true);
            // With Chinese selected, weapon names come from fixed Language labels rather than
            // weaponName; dps and damageType are shown as stored.
            if(Option.languageCN)
            {
              weapon1Name.text = Language.CN_WEAPON01_NAME;
              weapon1Damage.text = temp.weaponList[0].dps.ToString();
              weapon1Type.text = temp.weaponList[0].damageType;
              if (temp.weaponList[0].attackTargetType == 1)
              {
                weapon1Target.text = Language.CN_WEAPON_GROUND;
              }
              else if (temp.weaponList[0].attackTargetType == 2)
              {
                weapon1Target.text = Language.CN_WEAPON_AIR;
              }
              else if (temp.weaponList[0].attackTargetType == 3)
              {
                weapon1Target.text = Language.CN_WEAPON_BOTH;
              }
              else
              {
                weapon1Target.text = string.Empty;
              }

              if (temp.weaponList.Count > 1)
              {
                showText(weapon2DamageTitle, true);
                showText(weapon2TypeTitle, true);
                showText(weapon2TargetTitle, true);
                weapon2Name.text = Language.CN_WEAPON02_NAME;
                weapon2Damage.text = temp.weaponList[1].dps.ToString();
                weapon2Type.text = temp.weaponList[1].damageType;
                if (temp.weaponList[1].attackTargetType == 1)
                {
                  weapon2Target.text = Language.CN_WEAPON_GROUND;
                }
                else if (temp.weaponList[1].attackTargetType == 2)
                {
                  weapon2Target.text = Language.CN_WEAPON_AIR;
                }
                else if (temp.weaponList[1].attackTargetType == 3)
                {
                  weapon2Target.text = Language.CN_WEAPON_BOTH;
                }
                else
                {
                  weapon2Target.text = string.Empty;
                }
              }
              else
              {
                showText(weapon2DamageTitle, false);
                showText(weapon2TypeTitle, false);
                showText(weapon2TargetTitle, false);
                weapon2Name.text = string.Empty;
                weapon2Damage.text = string.Empty;
                weapon2Type.text = string.Empty;
                weapon2Target.text = string.Empty;
              }
            }
            else
            {
              // English path; e.g. a first weapon with attackTargetType 2 shows "Air" and its dps
              // formatted by ToString.
              weapon1Name.text = temp.weaponList[0].weaponName;
              weapon1Damage.text = temp.weaponList[0].dps.ToString();
              weapon1Type.text = temp.weaponList[0].damageType;
              if (temp.weaponList[0].attackTargetType == 1)
              {
                weapon1Target.text = "Ground";
              }
              else if (temp.weaponList[0].attackTargetType == 2)
              {
                weapon1Target.text = "Air";
              }
              else if (temp.weaponList[0].attackTargetType == 3)
              {
                weapon1Target.text = "G/A";
              }
              else
              {
                weapon1Target.text = string.Empty;
              }

              if (temp.weaponList.Count > 1)
              {
                showText(weapon2DamageTitle, true);
                showText(weapon2TypeTitle, true);
                showText(weapon2TargetTitle, true);
                weapon2Name.text = temp.weaponList[1].weaponName;
                weapon2Damage.text = temp.weaponList[1].dps.ToString();
                weapon2Type.text = temp.weaponList[1].damageType;
                if (temp.weaponList[1].attackTargetType == 1)
                {
                  weapon2Target.text = "Ground";
                }
                else if (temp.weaponList[1].attackTargetType == 2)
                {
                  weapon2Target.text = "Air";
                }
                else if (temp.weaponList[1].attackTargetType == 3)
                {
                  weapon2Target.text = "G/A";
                }
                else
                {
                  weapon2Target.text = string.Empty;
                }
              }
              else
              {
                showText(weapon2DamageTitle, false);
                showText(weapon2TypeTitle, false);
                showText(weapon2TargetTitle, false);
                weapon2Name.text = string.Empty;
                weapon2Damage.text = string.Empty;
                weapon2Type.text = string.Empty;
                weapon2Target.text = string.Empty;
              }
            }
          }
          else
          {
            showText(weapon1DamageTitle, false);
            showText(weapon1TypeTitle, false);
            showText(weapon1TargetTitle, false);
            weapon1Name.text = string.Empty;
            weapon1Damage.text = string.Empty;
            weapon1Type.text = string.Empty;
            weapon1Target.text = string.Empty;

            showText(weapon2DamageTitle, false);
            showText(weapon2TypeTitle, false);
            showText(weapon2TargetTitle, false);
            weapon2Name.text = string.Empty;
            weapon2Damage.text = string.Empty;
            weapon2Type.text = string.Empty;
            weapon2Target.text = string.Empty;
          }
        }

        // checkUnit sets the global button flags and addGlobalAbilityButton places the buttons
        // from them, so the calls must stay in this order.
        checkUnit(tempUnitStatusControl);
        addGlobalAbilityButton();
        updateSingeUnitHPBar();
      }

      // Runs on both single-selection paths so the queue and progress bar update every frame.
      if (trainUnit != null)
      {
        if (trainUnit.inTraining == true)
        {
          // Five queue slots: with three queued units, fill[0] to fill[2] show their icons and
          // fill[3] and fill[4] are disabled.
          queueCount = trainUnit.trainQueue.Count;
          for (int i = 0; i < 5; i++)
          {
            if (i < queueCount)
            {
              fill[i].enabled = true;
              fill[i].overrideSprite = trainUnit.getTrainIcon(i);
            }
            else
            {
              fill[i].enabled = false;
            }
          }

          // The bar is set to the complement of getCurrentProgress; e.g. 0.25 gives 0.75.
          trainProgressBar.setProgress(1f - trainUnit.getCurrentProgress(), true);
        }
        else
        {
          trainProgressBar.setProgress(0f, true);

          for (int i = 0; i < 5; i++)
          {
            fill[i].enabled = false;
          }
        }
      }
    }
    else if (NFSelectManager.temp.objects.Count > 12)
    {
      status = 3;
      if (isSameSelectedUnits())
      {
        // This branch reads the Animator state named "Highlighted" instead of the links, and has
        // no cancel-button case.
        AnimatorStateInfo state1 = getOutButtonAnimator.GetCurrentAnimatorStateInfo(0);
        if (state1.IsName("Highlighted"))
        {
          showGlobalInfoPanel(0);
        }
        else
        {
          AnimatorStateInfo state2 = getInButtonAnimator.GetCurrentAnimatorStateInfo(0);
          if (state2.IsName("Highlighted"))
          {
            showGlobalInfoPanel(1);
          }
          else
          {
            AnimatorStateInfo state3 = reverseButtonAnimator.GetCurrentAnimatorStateInfo(0);
            if (state3.IsName("Highlighted"))
            {
              showGlobalInfoPanel(2);
            }
          }
        }
      }
      else
      {
        clearButton();
        clearIconNum();

        sortedUnitList.Clear();
        lastSelectedUnits.Clear();
        lastSelectedUnits.AddRange(NFSelectManager.temp.objects);

        lastSelectedBuilding = null;

        showGetOutButton = false;
        showGetInButton = false;
        showReverseButton = false;
        showCancelButton = false;

        show(true);
        singleUnitFrame.localPosition = hidePos;
        multiUnitFrame.localPosition = multiUnitFrameStartPos;

        // Sorting first is required: pickupIconsLargeNum groups only adjacent units with equal
        // selectPriority.
        sortedUnitList = getUnitList();
        pickupIconsLargeNum(sortedUnitList);
        addGlobalAbilityButton();
      }
    }
    else if (NFSelectManager.temp.objects.Count > 1)
    {
      status = 2;
      if (isSameSelectedUnits())
      {
        // Same tooltip lookup by Animator state, here including the cancel button as id 3.
        AnimatorStateInfo state1 = getOutButtonAnimator.GetCurrentAnimatorStateInfo(0);
        if (state1.IsName("Highlighted"))
        {
          showGlobalInfoPanel(0);
        }
        else
        {
          AnimatorStateInfo state2 = getInButtonAnimator.GetCurrentAnimatorStateInfo(0);
          if (state2.IsName("Highlighted"))
          {
            showGlobalInfoPanel(1);
          }
          else
          {
            AnimatorStateInfo state3 = reverseButtonAnimator.GetCurrentAnimatorStateInfo(0);
            if (state3.IsName("Highlighted"))
            {
              showGlobalInfoPanel(2);
            }
            else
            {
              AnimatorStateInfo state4 = cancelButtonAnimator.GetCurrentAnimatorStateInfo(0);
              if (state4.IsName("Highlighted"))
              {
                showGlobalInfoPanel(3);
              }
            }
          }
        }

        updateMultiUnitsHPBar();
      }
      else
      {
        clearButton();
        clearIconNum();

        sortedUnitList.Clear();
        lastSelectedUnits.Clear();
        lastSelectedUnits.AddRange(NFSelectManager.temp.objects);

        lastSelectedBuilding = null;

        showGetOutButton = false;
        showGetInButton = false;
        showReverseButton = false;
        showCancelButton = false;

        show(true);
        singleUnitFrame.localPosition = hidePos;
        multiUnitFrame.localPosition = multiUnitFrameStartPos;

        sortedUnitList = getUnitList();
        // In this range each selected unit gets its own icon slot, in sorted order.
        pickupIcons(sortedUnitList);
        addGlobalAbilityButton();
        updateMultiUnitsHPBar();
      }
    }
    else
    {
      // Nothing selected: dropping trainUnit, build and building means later ability clicks and
      // queue clicks find no target.
      showGetOutButton = false;
      showGetInButton = false;
      showReverseButton = false;
      showCancelButton = false;
      trainUnit = null;
      build = null;
      building = null;

      lastSelectedUnits.Clear();
      lastSelectedBuilding = null;
      sortedUnitList.Clear();
      show(false);
    }
  }

  /// <summary>
  /// Moves the panel only when the requested state differs from isShown, so repeated calls each
  /// frame leave the transform untouched.
  /// </summary>
  public void show(bool input)
  {
    if (input != isShown)
    {
      if (input)
      {
        isShown = true;
        this.transform.localPosition = startPos;
      }
      else
      {
        isShown = false;
        this.transform.localPosition = hidePos;
      }
    }
  }

  /// <summary>
  /// Hides by colour alpha, keeping the label's text and layout.
  /// </summary>
  public void showText(Text target, bool input)
  {
    if (input)
    {
      target.color = showColor;
    }
    else
    {
      target.color = hideColor;
    }
  }

  /// <summary>
  /// num is passed unchanged to CancelUnitQueue, and nothing happens unless a TrainUnit is selected
  /// and active.
  /// </summary>
  public void QueueButtonClicked(int num)
  {
    if (trainUnit && trainUnit.isActiveAndEnabled)
    {
      trainUnit.CancelUnitQueue(num);
    }
  }

  public TrainUnit getTrainUnit()
  {
    return trainUnit;
  }

  public void setTrainUnit(TrainUnit input)
  {
    trainUnit = input;
  }

  public bool getShown()
  {
    return isShown;
  }

  /// <summary>
  /// currentLevel 1 shows the veteran sprite and sets iconUnitVeteran; level 0 and every other
  /// value show the normal sprite.
  /// </summary>
  private void pickupIcon(UnitStatusControl unit)
  {
    icon.overrideSprite = unit.getUnitStatus().icon;
    iconUnitVeteran = false;
    if (unit.currentLevel == 0)
    {
      iconUnitLevel.overrideSprite = normalLevel;
    }
    else if (unit.currentLevel == 1)
    {
      iconUnitLevel.overrideSprite = veteranLevel;
      iconUnitVeteran = true;
    }
    else
    {
      iconUnitLevel.overrideSprite = normalLevel;
    }
  }

  /// <summary>
  /// Only acts for twelve units or fewer. Slot i shows units[i]; spare slots go to hidePos.
  /// checkUnit runs per unit, so the global button flags become the union over the whole selection.
  /// </summary>
  private void pickupIcons(List<UnitStatusControl> units)
  {
    if (units.Count <= 12)
    {
      for (int i = 0; i < iconList.Count; i++)
      {
        if (i < units.Count)
        {
          iconList[i].transform.localPosition = iconStartPos[i];
          iconList[i].overrideSprite = units[i].getUnitStatus().icon;
          checkUnit(units[i]);
          // The experience bar is shown only for units whose hasExp is true.
          iconExpBarList[i].show(units[i].hasExp());
          iconUnitVeteranList[i] = false;
          if (units[i].currentLevel == 0)
          {
            iconUnitLevelList[i].overrideSprite = normalLevel;
          }
          else if (units[i].currentLevel == 1)
          {
            iconUnitLevelList[i].overrideSprite = veteranLevel;
            iconUnitVeteranList[i] = true;
          }
          else
          {
            iconUnitLevelList[i].overrideSprite = normalLevel;
          }
        }
        else
        {
          iconList[i].transform.localPosition = hidePos;
        }
      }
    }
  }

  /// <summary>
  /// Collapses a sorted selection into one icon per run of equal selectPriority with its count.
  /// Example with 13 units of priorities 1×4, 2×6, 5×3: icons read "4", "6", "3" and unitTypeList
  /// becomes [3, 9, 12].
  /// </summary>
  private void pickupIconsLargeNum(List<UnitStatusControl> units)
  {
    unitTypeList.Clear();
    if (units.Count > 12)
    {
      // lastInt starts at -1 as a sentinel so the first unit opens a group for any priority other
      // than -1.
      int lastInt = -1;
      int iconIndex = -1;
      int num = 0;
      for (int i = 0; i < units.Count; i++)
      {
        checkUnit(units[i]);
        if (units[i].selectPriority != lastInt)
        {
          // Closing the previous group: its count goes to its icon and i - 1, the last index of
          // that group, is recorded.
          if (iconIndex >= 0)
          {
            iconNum[iconIndex].text = num.ToString();
            unitTypeList.Add(i - 1);
          }
          num = 1;
          iconIndex++;
          // With more groups than icon slots the loop stops; the remaining units are neither
          // counted nor passed to checkUnit.
          if (iconIndex >= iconList.Count)
          {
            break;
          }

          iconList[iconIndex].transform.localPosition = iconStartPos[iconIndex];
          iconList[iconIndex].overrideSprite = units[i].getUnitStatus().icon;
          lastInt = units[i].selectPriority;
        }
        else
        {
          num++;
        }
      }

      // Closes the last group when the loop ended normally; after a break iconIndex equals
      // iconList.Count and this is skipped.
      if(iconIndex < iconList.Count)
      {
        iconNum[iconIndex].text = num.ToString();
        unitTypeList.Add(units.Count - 1);
      }

      // Hides the slots after the last used one; e.g. three groups with eight slots hide slots 3
      // to 7.
      if(iconIndex < iconList.Count - 1)
      {
        for (int i = iconIndex + 1; i < iconList.Count; i++)
        {
          iconList[i].transform.localPosition = hidePos;
        }
      }
    }
  }

  /// <summary>
  /// Builds the list in selection order from each object's UnitStatusControl, which may add null
  /// entries, then sorts by priority.
  /// </summary>
  private List<UnitStatusControl> getUnitList()
  {
    List<UnitStatusControl> result = new List<UnitStatusControl>();

    for (int i = 0; i < NFSelectManager.temp.objects.Count; i++)
    {
      result.Add(NFSelectManager.temp.objects[i].GetComponent<UnitStatusControl>());
    }

    result.Sort(CompareBySelectPriority);

    return result;
  }

  /// <summary>
  /// Non-null units come before nulls and are ordered by ascending selectPriority. List.Sort is not
  /// stable, so units with equal priority may come out in any order.
  /// </summary>
  public static int CompareBySelectPriority(UnitStatusControl x, UnitStatusControl y)
  {
    if (x == null)
    {
      if (y == null)
      {
        return 0;
      }
      else
      {
        return 1;
      }
    }
    else
    {
      if (y == null)
      {
        return -1;
      }
      else
      {
        return x.selectPriority.CompareTo(y.selectPriority);
      }
    }
  }

  /// <summary>
  /// abilityId -1 marks an empty ability slot, which stays hidden. Otherwise the button is placed,
  /// its data and requirement stored, and its icon loaded from Resources by iconPath.
  /// </summary>
  private void addUnitAbility(int abilityId, int index)
  {
    if (abilityId != -1)
    {
      upperButton[index].transform.localPosition = upperButtonStartPos[index];
      tempUnitAbilityData = UnitData.ud.getUnitAbilityData(abilityId);
      upperButtonAbility[index] = tempUnitAbilityData;
      upperButtonRequirement[index] = tempUnitAbilityData.requirement;
      sp = Resources.Load(tempUnitAbilityData.iconPath, typeof(Sprite)) as Sprite;
      upperButtonImage[index].overrideSprite = sp;

      // Same lock rules as Update, plus requirement 7 (player buff 18). A requirement of 0 or any
      // unlisted value leaves the lock state clearButton set, which is unlocked.
      warningStr = string.Empty;
      if(building != null && building.buildCompleted == false)
      {
        upperButtonLocked[index] = true;
        upperButtonAnimator[index].SetBool("Locked", true);
      }
      else if (upperButtonRequirement[index] == 1)
      {
        if (!tm.hasT1Building(playerSet.currentPlayerId))
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(1);
        }
        else
        {
          // For requirement 1 the unlock runs even if the button was already unlocked; the other
          // requirements reset only a locked button.
          upperButtonLocked[index] = false;
          upperButtonAnimator[index].SetBool("Locked", false);
          upperButtonAnimator[index].SetTrigger("Normal");
        }
      }
      else if (upperButtonRequirement[index] == 2)
      {
        if (!tm.hasT2Building(playerSet.currentPlayerId))
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(2);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
      else if (upperButtonRequirement[index] == 3)
      {
        if (!tm.hasT3Building(playerSet.currentPlayerId))
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(3);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
      else if (upperButtonRequirement[index] == 4)
      {
        if (tm.countUnitForPlayer(playerSet.getCurrentPlayerId(), 35) > 0)
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(4);
        }
        else if (!tm.hasT3Building(playerSet.currentPlayerId))
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(3);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
      else if (upperButtonRequirement[index] == 5)
      {
        if (tm.countUnitForPlayer(playerSet.getCurrentPlayerId(), 209) > 0)
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(5);
        }
        else if (!tm.hasT2Building(playerSet.currentPlayerId))
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(2);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
      else if (upperButtonRequirement[index] == 6)
      {
        if (!playerSet.getCurrentPlayerManager().legionReached)
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(6);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
      else if (upperButtonRequirement[index] == 7)
      {
        if (!playerSet.getCurrentPlayerManager().hasPlayerBuff(18))
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(7);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
      else if (upperButtonRequirement[index] == 9)
      {
        if (!playerSet.getCurrentPlayerManager().legionLevel3())
        {
          upperButtonLocked[index] = true;
          upperButtonAnimator[index].SetBool("Locked", true);
          warningStr = getWarningStr(9);
        }
        else
        {
          if (upperButtonLocked[index])
          {
            upperButtonLocked[index] = false;
            upperButtonAnimator[index].SetBool("Locked", false);
            upperButtonAnimator[index].SetTrigger("Normal");
          }
        }
      }
    }
  }

  /// <summary>
  /// Resets every upper slot to hidden, unlocked and empty, clears the labels and drops all
  /// references to the previous selection, including the lastSelectedUnits snapshot.
  /// </summary>
  private void clearButton()
  {
    for (int i = 0; i < upperButton.Count; i++)
    {
      upperButtonLocked[i] = false;
      upperButtonImage[i].overrideSprite = null;
      upperButtonRequirement[i] = 0;
      upperButton[i].transform.localPosition = hidePos;
      // Restores the empty ability so a stale click or tooltip does not act on the previous unit's
      // ability.
      upperButtonAbility[i] = defaultUpperButtonAbility[i];
      upperButtonAnimator[i].SetBool("Locked", false);
      upperButtonAnimator[i].SetTrigger("Normal");
    }
    currentButtonIndex = 0;

    unitName.text = string.Empty;
    unitType.text = string.Empty;
    armorType.text = string.Empty;
    showText(weapon1DamageTitle, false);
    showText(weapon1TypeTitle, false);
    showText(weapon1TargetTitle, false);
    weapon1Name.text = string.Empty;
    weapon1Damage.text = string.Empty;
    weapon1Type.text = string.Empty;
    showText(weapon2DamageTitle, false);
    showText(weapon2TypeTitle, false);
    showText(weapon2TargetTitle, false);
    weapon2Name.text = string.Empty;
    weapon2Damage.text = string.Empty;
    weapon2Type.text = string.Empty;
    warningStr = string.Empty;

    trainUnit = null;
    build = null;
    building = null;
    lastSelectedUnits.Clear();
    lastSelectedBuilding = null;
  }

  private void clearIconNum()
  {
    for (int i = 0; i < iconNum.Count; i++)
    {
      iconNum[i].text = string.Empty;
    }
  }

  /// <summary>
  /// Abilities map to slots in list order, so the first ability lands on the button for F1, the
  /// second on F2, and so on.
  /// </summary>
  private void loadUnitAbility(UnitStatusControl unitStatusControl)
  {
    tempUnitAbilityList = unitStatusControl.unitAbilityList;
    for (int i = 0; i < tempUnitAbilityList.Count; i++)
    {
      addUnitAbility(tempUnitAbilityList[i], currentButtonIndex);
      currentButtonIndex++;
    }

    checkCampUnit(unitStatusControl);
  }

  /// <summary>
  /// For a TrainUnit marked isCamp, the first num sliders, where num is the unit's ability count,
  /// show the refresh factor only while currentCampUnit is 0 or below, and their labels show
  /// currentCampUnit. E.g. two abilities, four sliders, currentCampUnit 0, factor 0.4: sliders 0
  /// and 1 read 0.4 with "0", sliders 2 and 3 read 0 with empty text.
  /// </summary>
  private void checkCampUnit(UnitStatusControl input)
  {
    if (trainUnit && trainUnit.isCamp)
    {
      int num = input.unitAbilityList.Count;
      float refreshBarFactor = trainUnit.getCampUnitRefreshFactor();
      for (int i = 0; i < sliderList.Count; i++)
      {
        if (i < num)
        {
          if (trainUnit.currentCampUnit <= 0)
          {
            sliderList[i].value = refreshBarFactor;
          }
          else
          {
            sliderList[i].value = 0;
          }
          numberTextList[i].text = trainUnit.currentCampUnit.ToString();
        } 
        else
        {
          sliderList[i].value = 0;
          numberTextList[i].text = string.Empty;
        }
      }
    }
    else
    {
      // Any other selection resets every slider and label.
      for (int i = 0; i < sliderList.Count; i++)
      {
        sliderList[i].value = 0;
        numberTextList[i].text = string.Empty;
      }
    }
  }

  /// <summary>
  /// index is 1-based like the F-key number, so slot index - 1 is read. Ability type 1 starts a
  /// build, type 2 queues a unit on the TrainUnit and type 3 buys a Firebase weapon.
  /// </summary>
  public void clickAbilityButton(int index)
  {
    if(building != null && building.buildCompleted == false)
    {
      return;
    }
    if (upperButtonLocked[index - 1])
    {
      return;
    }
    uiSound.clickButton();
    UnitAbilityDataSet tempAbilityData = upperButtonAbility[index - 1];
    if (tempAbilityData.type == 1)
    {
      // mainCamera is told only when ClickBuild returns true.
      if (build && build.ClickBuild(tempAbilityData.index))
      {
        mainCamera.clickBuildButton(tempAbilityData.index);
      }
    }
    else if (tempAbilityData.type == 2)
    {
      if (trainUnit)
      {
        // The icon is loaded again from Resources so the queue can display it in a fill slot.
        tempSprite = Resources.Load(tempAbilityData.iconPath, typeof(Sprite)) as Sprite;
        trainUnit.AddToTrainQueue(tempAbilityData.index, playerSet.currentPlayerId, tempSprite);
      }
    }
    else if (tempAbilityData.type == 3)
    {
      Firebase firebase = building.transform.GetComponent<Firebase>();
      // Ids 31, 32 and 33 all call createFirebaseWeapon with the ability's index and price; any
      // other id does nothing.
      switch (tempAbilityData.id)
      {
        case 31:
          firebase.createFirebaseWeapon(tempAbilityData.index, tempAbilityData.price);
          break;
        case 32:
          firebase.createFirebaseWeapon(tempAbilityData.index, tempAbilityData.price);
          break;
        case 33:
          firebase.createFirebaseWeapon(tempAbilityData.index, tempAbilityData.price);
          break;
      }
    }
  }

  /// <summary>
  /// index is 0-based, so the hotkey label is getKeyCode(index + 1): slot 0 shows F1. Types 1 and 2
  /// read name, price and description from UnitData by the ability's index; type 2 also shows
  /// typeName, and type 3 uses the ability's own fields.
  /// </summary>
  public void showUnitInfoPanel(int index, string warningStr)
  {
    if(upperButtonAbility[index].type == 1)
    {
      UnitDataSet build = UnitData.ud.getUnitData((int)upperButtonAbility[index].index);
      unitInfoManager.loadUnitInfo(build.name, getKeyCode(index + 1).ToString(), build.price, string.Empty, build.description, warningStr);
    }
    else if (upperButtonAbility[index].type == 2)
    {
      UnitDataSet unit = UnitData.ud.getUnitData((int)upperButtonAbility[index].index);

      unitInfoManager.loadUnitInfo(unit.name, getKeyCode(index + 1).ToString(), unit.price, unit.typeName, unit.description, warningStr);
    }
    else if (upperButtonAbility[index].type == 3)
    {
      unitInfoManager.loadUnitInfo(upperButtonAbility[index].name, getKeyCode(index + 1).ToString(), upperButtonAbility[index].price, string.Empty, upperButtonAbility[index].description, warningStr);
    }
  }

  /// <summary>
  /// Ids 0 to 3 mean get out, board vehicles, reverse move and cancel building. Outside VR the
  /// first three titles get the key from hotkeyManager.keyCodeQ, keyCodeW or keyCodeD in brackets;
  /// cancel never shows a key.
  /// </summary>
  public void showGlobalInfoPanel(int id)
  {
    if(Option.languageCN)
    {
      if (id == 0)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_GETOUT_1 + " (" + hotkeyManager.keyCodeQ + ")", Language.CN_ABILITY_GETOUT_2);
        }
        else
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_GETOUT_1, Language.CN_ABILITY_GETOUT_2);
        }
      }
      else if (id == 1)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_AUTOBOARD_1 + " (" + hotkeyManager.keyCodeW + ")", Language.CN_ABILITY_AUTOBOARD_2);
        }
        else
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_AUTOBOARD_1, Language.CN_ABILITY_AUTOBOARD_2);
        }
      }
      else if (id == 2)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_REVERSEMOVE_1 + " (" + hotkeyManager.keyCodeD + ")", Language.CN_ABILITY_REVERSEMOVE_2);
        }
        else
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_REVERSEMOVE_1, Language.CN_ABILITY_REVERSEMOVE_2);
        }
      }
      else if(id == 3)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_CANCELBUILDING_1, Language.CN_ABILITY_CANCELBUILDING_2);
        }
        else
        {
          unitInfoManager.loadUnitInfo(Language.CN_ABILITY_CANCELBUILDING_1, Language.CN_ABILITY_CANCELBUILDING_2);
        }
      }
    }
    else
    {
      if (id == 0)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo("Get Out" + " (" + hotkeyManager.keyCodeQ + ")", "Infantry get out from garrison buildings and vehicles.");
        }
        else
        {
          unitInfoManager.loadUnitInfo("Get Out", "Infantry get out from garrison buildings and vehicles.");
        }
      }
      else if (id == 1)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo("Board Vehicles" + " (" + hotkeyManager.keyCodeW + ")", "Infantry garrision into nearby transport vehicles automatically.");
        }
        else
        {
          unitInfoManager.loadUnitInfo("Board Vehicles", "Infantry garrision into nearby transport vehicles automatically.");
        }
      }
      else if (id == 2)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo("Reverse Move" + " (" + hotkeyManager.keyCodeD + ")", "Vehicles reverse move and jets turn back to the airfield.");
        }
        else
        {
          unitInfoManager.loadUnitInfo("Reverse Move", "Vehicles reverse move and jets turn back to the airfield.");
        }
      }
      else if (id == 3)
      {
        if (!Option.runVR)
        {
          unitInfoManager.loadUnitInfo("Cancel Building", "Cancel current building and refund.");
        }
        else
        {
          unitInfoManager.loadUnitInfo("Cancel Building", "Cancel current building and refund.");
        }
      }
    }
  }

  public void closeInfoPanel()
  {
    unitInfoManager.closeUnitInfo();
  }

  /// <summary>
  /// Maps 1 to 9 to F1 to F9 and anything else to KeyCode.None; getKeyIndex is its inverse and
  /// returns 0 for other keys.
  /// </summary>
  public KeyCode getKeyCode(int index)
  {
    switch (index)
    {
      case 1:
        return KeyCode.F1;
      case 2:
        return KeyCode.F2;
      case 3:
        return KeyCode.F3;
      case 4:
        return KeyCode.F4;
      case 5:
        return KeyCode.F5;
      case 6:
        return KeyCode.F6;
      case 7:
        return KeyCode.F7;
      case 8:
        return KeyCode.F8;
      case 9:
        return KeyCode.F9;
      default:
        return KeyCode.None;
    }
  }

  public int getKeyIndex(KeyCode keyCode)
  {
    switch (keyCode)
    {
      case KeyCode.F1:
        return 1;
      case KeyCode.F2:
        return 2;
      case KeyCode.F3:
        return 3;
      case KeyCode.F4:
        return 4;
      case KeyCode.F5:
        return 5;
      case KeyCode.F6:
        return 6;
      case KeyCode.F7:
        return 7;
      case KeyCode.F8:
        return 8;
      case KeyCode.F9:
        return 9;

      default: return 0;
    }
  }

  /// <summary>
  /// Converts F1 to F9 into a 1-based slot, plays the Pressed then Normal triggers on that button,
  /// runs the click and marks it highlighted, so the key must map to an existing button.
  /// </summary>
  public void clickUpperHotkey(KeyCode keyCode)
  {
    int i = getKeyIndex(keyCode);
    upperButtonAnimator[i - 1].SetTrigger("Pressed");
    upperButtonAnimator[i - 1].SetTrigger("Normal");
    clickAbilityButton(i);
    upperButtonLink[i - 1].highlightedByHotkey();
  }

  /// <summary>
  /// ClickGlobalButton runs first; for 2, 4 and 5 the matching Click method then runs a second time
  /// before the button is marked as highlighted by hotkey.
  /// </summary>
  public void ClickGlobalButtonHotkey(int num)
  {
    ClickGlobalButton(num);
    switch(num)
    {
      case 2:
        ClickReverseMoveButton();
        reverseButtonLink.highlightedByHotkey();
        break;
      case 4:
        ClickGetInButton();
        getInButtonLink.highlightedByHotkey();
        break;
      case 5:
        ClickGetOutButton();
        getOutButtonLink.highlightedByHotkey();
        break;
    }
  }

  /// <summary>
  /// 1 attack move, 2 reverse move, 3 select combat units, 4 get in, 5 get out, 6 stop; other
  /// values do nothing.
  /// </summary>
  public void ClickGlobalButton(int num)
  {
    switch (num)
    {
      case 1:
        ClickAttackMoveButton();
        break;
      case 2:
        ClickReverseMoveButton();
        break;
      case 3:
        ClickSelectCombatUnitsButton();
        break;
      case 4:
        ClickGetInButton();
        break;
      case 5:
        ClickGetOutButton();
        break;
      case 6:
        ClickStopMoveButton();
        break;
    }
  }

  public void ClickAttackMoveButton()
  {
    mainCamera.clickAttackMoveButton();
  }

  public void ClickStopMoveButton()
  {
    mainCamera.clickStopMoveButton();
  }

  /// <summary>
  /// The plain Click methods also play the button's Pressed and Normal triggers; the Manual
  /// variants below only forward to mainCamera.
  /// </summary>
  public void ClickReverseMoveButton()
  {
    mainCamera.clickReverseMoveButton();
    reverseButtonAnimator.SetTrigger("Pressed");
    reverseButtonAnimator.SetTrigger("Normal");
  }

  public void ClickCancelBuildButton()
  {
    mainCamera.clickCancelBuildButton();
    cancelButtonAnimator.SetTrigger("Pressed");
    cancelButtonAnimator.SetTrigger("Normal");
  }

  public void ClickReverseMoveButtonManual()
  {
    mainCamera.clickReverseMoveButton();
  }

  public void ClickGetOutButtonManual()
  {
    mainCamera.clickGetOutButton();
  }

  public void ClickCancelBuildButtonManual()
  {
    mainCamera.clickCancelBuildButton();
  }

  public void ClickSelectCombatUnitsButton()
  {
    mainCamera.clickSelectCombatUnitsButton();
  }

  public void ClickGetInButton()
  {
    mainCamera.clickGetInButton();
    getInButtonAnimator.SetTrigger("Pressed");
    getInButtonAnimator.SetTrigger("Normal");
  }

  public void ClickGetOutButton()
  {
    mainCamera.clickGetOutButton();
    getOutButtonAnimator.SetTrigger("Pressed");
    getOutButtonAnimator.SetTrigger("Normal");
  }

  public void ClickGetInButtonManual()
  {
    mainCamera.clickGetInButton();
  }

  /// <summary>
  /// The flags are only ever set to true, so calling this for several units gives the union of
  /// their buttons, and callers must reset the flags before a rebuild. A non-base Firebase gets
  /// cancel while unfinished and get out once done.
  /// </summary>
  public void checkUnit(UnitStatusControl unit)
  {
    Firebase firebase = unit.GetComponent<Firebase>();
    if (unit != null && unit.isDead == false && firebase != null)
    {
      if (firebase.isBaseFirebase == false)
      {
        if(!unit.isCompleted)
        {
          showCancelButton = true;
        }
        else
        {
          showGetOutButton = true;
        }
      }
    }
    else 
    {
      // Vehicles, helicopters and jets get reverse; an APC also gets get out and get in. Infantry
      // gets get in, and an unfinished building gets cancel.
      if (unit != null && unit.isDead == false && (unit.GetComponent<VehicleDriver>() != null || unit.GetComponent<HelicopterDriver>() != null || unit.GetComponent<Jet>() != null))
      {
        showReverseButton = true;
        if (unit.GetComponent<APC>() != null)
        {
          showGetOutButton = true;
          showGetInButton = true;
        }
      }
      else if (unit != null && unit.isDead == false && unit.isInfantry)
      {
        showGetInButton = true;
      }
      else if (unit != null && unit.isDead == false && unit.isBuilding && !unit.isCompleted)
      {
        showCancelButton = true;
      }
    }
  }

  /// <summary>
  /// Places each of the four global buttons at its start position or at hidePos according to its
  /// flag.
  /// </summary>
  public void addGlobalAbilityButton()
  {
    if(showGetOutButton)
    {
      getOutButton.transform.localPosition = getOutButtonStartPos;
    }
    else
    {
      getOutButton.transform.localPosition = hidePos;
    }

    if (showGetInButton)
    {
      getInButton.transform.localPosition = getInButtonStartPos;
    }
    else
    {
      getInButton.transform.localPosition = hidePos;
    }

    if (showReverseButton)
    {
      reverseButton.transform.localPosition = reverseButtonStartPos;
    }
    else
    {
      reverseButton.transform.localPosition = hidePos;
    }

    if (showCancelButton)
    {
      cancelButton.transform.localPosition = cancelButtonStartPos;
    }
    else
    {
      cancelButton.transform.localPosition = hidePos;
    }
  }

  /// <summary>
  /// Order matters: the same units reselected in a different order return false and cause a
  /// rebuild. With a building selected, only the first object and whether its construction state
  /// changed are compared.
  /// </summary>
  public bool isSameSelectedUnits()
  {
    if (NFSelectManager.temp.objects.Count != lastSelectedUnits.Count)
    {
      return false;
    }

    if (lastSelectedBuilding)
    {
      if (NFSelectManager.temp.objects[0] != lastSelectedUnits[0])
      {
        return false;
      }
      else
      {
        if(lastSelectedBuilding.buildCompleted != lastBuildingCompleted)
        {
          return false;
        }
      }
    }
    else
    {
      for (int i = 0; i < lastSelectedUnits.Count; i++)
      {
        if (NFSelectManager.temp.objects[i] != lastSelectedUnits[i])
        {
          return false;
        }
      }
    }

    return true;
  }
  public void ClickSingleUnitIcon()
  {
    mainCamera.clickSingleIcon(NFSelectManager.temp.objects[0]);
  }

  /// <summary>
  /// With status 2, index picks one unit from sortedUnitList. With status 3 it picks a priority
  /// group via unitTypeList; with [3, 9, 12], index 0 gives GetRange(0, 4), 1 gives GetRange(4, 6)
  /// and 2 gives GetRange(10, 3).
  /// </summary>
  public void ClickMultiUnitsIcon(int index)
  {
    if (status == 2)
    {
      if (sortedUnitList != null && sortedUnitList.Count > 0)
      {
        mainCamera.clickSingleIcon(sortedUnitList[index].transform.gameObject);
      }
    }
    else if (status == 3)
    {
      if (sortedUnitList != null && sortedUnitList.Count > 0)
      {
        if (index == 0)
        {
          mainCamera.clickMultiUnitsIcon(sortedUnitList.GetRange(0, unitTypeList[0] + 1));
        }
        else if (index > 0)
        {
          mainCamera.clickMultiUnitsIcon(sortedUnitList.GetRange(unitTypeList[index - 1] + 1, unitTypeList[index] - unitTypeList[index - 1]));
        }
      }
    }
  }

  /// <summary>
  /// Updates HP from currentHealth over initialHealth, and experience only for units with hasExp;
  /// the level sprite turns veteran once, when currentLevel first reaches 1.
  /// </summary>
  public void updateSingeUnitHPBar()
  {
    if (tempUnitStatusControl != null)
    {
      singleIconHPBar.setProgress(tempUnitStatusControl.currentHealth, tempUnitStatusControl.initialHealth);
      if (tempUnitStatusControl.hasExp())
      {
        singleIconExpBar.show(true);
        singleIconExpBar.setProgress(tempUnitStatusControl.currentExp, tempUnitStatusControl.maxExp);
        if (tempUnitStatusControl.currentLevel == 1 && !iconUnitVeteran)
        {
          iconUnitVeteran = true;
          iconUnitLevel.overrideSprite = veteranLevel;
        }
      }
      else
      {
        singleIconExpBar.show(false);
      }
    }
  }

  /// <summary>
  /// Called only for two to twelve units, where slot i matches sortedUnitList[i], so the icon lists
  /// must be at least as long as the selection.
  /// </summary>
  public void updateMultiUnitsHPBar()
  {
    if (sortedUnitList != null)
    {
      for (int i = 0; i < sortedUnitList.Count; i++)
      {
        iconHPBarList[i].setProgress(sortedUnitList[i].currentHealth, sortedUnitList[i].initialHealth);
        if (sortedUnitList[i].hasExp())
        {
          iconExpBarList[i].setProgress(sortedUnitList[i].currentExp, sortedUnitList[i].maxExp);
          if (sortedUnitList[i].currentLevel == 1 && !iconUnitVeteranList[i])
          {
            iconUnitVeteranList[i] = true;
            iconUnitLevelList[i].overrideSprite = veteranLevel;
          }
        }
      }
    }
  }

  /// <summary>
  /// Used in VR, where even the title labels are emptied by text rather than hidden by colour.
  /// </summary>
  void clearText()
  {
    armorTypeTitle.text = string.Empty;

    unitTypeName.text = string.Empty;
    unitName.text = string.Empty;
    unitType.text = string.Empty;
    armorType.text = string.Empty;
    weapon1DamageTitle.text = string.Empty;
    weapon1TypeTitle.text = string.Empty;
    weapon1TargetTitle.text = string.Empty;
    weapon1Name.text = string.Empty;
    weapon1Damage.text = string.Empty;
    weapon1Type.text = string.Empty;
    weapon1Target.text = string.Empty;

    weapon2DamageTitle.text = string.Empty;
    weapon2TypeTitle.text = string.Empty;
    weapon2TargetTitle.text = string.Empty;
    weapon2Name.text = string.Empty;
    weapon2Damage.text = string.Empty;
    weapon2Type.text = string.Empty;
    weapon2Target.text = string.Empty;
  }

  /// <summary>
  /// Positions must be captured before anything is moved to hidePos, so startPos is read before
  /// show(false). Also fetches the managers and builds the per-button and per-icon lists that
  /// Update indexes.
  /// </summary>
  public void setup()
  {
    startPos = this.transform.localPosition;
    queuePanelStartPos = queuePanel.localPosition;

    showColor = armorTypeTitle.color;
    hideColor = showColor;
    hideColor.a = 0;

    show(false);

    uiSound = GameTool.getManagerTransform().GetComponent<UISound>();
    playerSet = GameTool.getManagerTransform().GetComponent<PlayerSet>();
    unitInfoManager = GameTool.getManagerTransform().GetComponent<UnitInfoManager>();
    mainCamera = GameTool.getMainCamera();
    hotkeyManager = GameTool.getManagerTransform().GetComponent<HotkeyManager>();

    for (int i = 0; i < upperButton.Count; i++)
    {
      upperButtonAnimator.Add(upperButton[i].GetComponent<Animator>());
      upperButtonLink.Add(upperButton[i].GetComponent<HighlightedAbilityButton>());
      // Buttons start locked and hidden until a selection loads abilities into them.
      upperButtonLocked.Add(true);
      upperButtonImage.Add(upperButton[i].GetComponent<Image>());
      upperButtonRequirement.Add(0);

      upperButtonStartPos.Add(upperButton[i].transform.localPosition);
      upperButton[i].transform.localPosition = hidePos;

      defaultUpperButtonAbility.Add(new UnitAbilityDataSet());
    }
    upperButtonAbility.Clear();
    upperButtonAbility.AddRange(defaultUpperButtonAbility);

    getInButtonStartPos = getInButton.transform.localPosition;
    getOutButtonStartPos = getOutButton.transform.localPosition;
    reverseButtonStartPos = reverseButton.transform.localPosition;
    cancelButtonStartPos = cancelButton.transform.localPosition;
    singleUnitFrameStartPos = singleUnitFrame.localPosition;
    multiUnitFrameStartPos = multiUnitFrame.localPosition;

    for (int i = 0; i < iconList.Count; i++)
    {
      iconStartPos.Add(iconList[i].transform.localPosition);
      // Each icon needs children named "HPBar", "ExpBar" and "unitLevel"; Find returns null
      // otherwise and the GetComponent call then fails.
      iconHPBarList.Add(iconList[i].transform.Find("HPBar").GetComponent<ProgressBar>());
      iconExpBarList.Add(iconList[i].transform.Find("ExpBar").GetComponent<ProgressBar>());
      iconUnitLevelList.Add(iconList[i].transform.Find("unitLevel").GetComponent<Image>());
      iconUnitVeteranList.Add(false);
    }

    if(Option.runVR)
    {
      clearText();
    }
  }

  /// <summary>
  /// Picks a message by language, then by requirement type and, for types 1 to 3, by the player's
  /// faction 1, 2 or 3. Types 4 to 9 ignore faction, and an unknown type, faction or language gives
  /// an empty string, as do faction 3 with types 2 and 3 in English.
  /// </summary>
  public string getWarningStr(int type)
  {
    int faction = playerSet.getCurrentPlayerManager().faction;
    string input = string.Empty;

    if (languageType == 0)
    {
      switch (type)
      {
        case 1:
          if (faction == 1)
          {
            input = "Need a Factory.";
          }
          else if (faction == 2)
          {
            input = "Need a Factory.";
          }
          else if (faction == 3)
          {
            input = "Need a Mercenary Camp.";
          }
          break;
        case 2:
          if (faction == 1)
          {
            input = "Need a Radar Center.";
          }
          else if (faction == 2)
          {
            input = "Need a Radar Center.";
          }
          else if (faction == 3)
          {
            input = string.Empty;
          }
          break;
        case 3:
          if (faction == 1)
          {
            input = "Need a Space Center.";
          }
          else if (faction == 2)
          {
            input = "Need a Power Plant.";
          }
          else if (faction == 3)
          {
            input = string.Empty;
          }
          break;
        case 4:
          input = "Can only have one Avenger.";
          break;
        case 5:
          input = "Can only have one Artillery Field.";
          break;
        case 6:
          input = "Need the Legion Technology.";
          break;
        case 7:
          input = "Need to reach level 6.";
          break;
        case 9:
          input = "Need to reach level 3.";
          break;
      }
    }
    else if (languageType == 1)
    {
      switch (type)
      {
        case 1:
          if (faction == 1)
          {
            input = Language.CN_NEED_T1_BUILDING_GAIA;
          }
          else if (faction == 2)
          {
            input = Language.CN_NEED_T1_BUILDING_STEEL_ALLIANCE;
          }
          else if (faction == 3)
          {
            input = Language.CN_NEED_T1_BUILDING_LEGION;
          }
          break;
        case 2:
          if (faction == 1)
          {
            input = Language.CN_NEED_T2_BUILDING_GAIA;
          }
          else if (faction == 2)
          {
            input = Language.CN_NEED_T2_BUILDING_STEEL_ALLIANCE;
          }
          else if (faction == 3)
          {
            input = Language.CN_NEED_T2_BUILDING_LEGION;
          }
          break;
        case 3:
          if (faction == 1)
          {
            input = Language.CN_NEED_T3_BUILDING_GAIA;
          }
          else if (faction == 2)
          {
            input = Language.CN_NEED_T3_BUILDING_STEEL_ALLIANCE;
          }
          else if (faction == 3)
          {
            input = Language.CN_NEED_T3_BUILDING_LEGION;
          }
          break;
        case 4:
          input = Language.CN_ONLY_HAVE_ONE_AVENGER_AT_MAX;
          break;
        case 5:
          input = Language.CN_ONLY_HAVE_ONE_ARTILLERY_FIELD_AT_MAX;
          break;
        case 6:
          input = Language.CN_NEED_LEGION_TECHNOLOGY;
          break;
        case 7:
          input = Language.CN_NEED_LEVEL_6;
          break;
        case 9:
          input = Language.CN_NEED_LEVEL_3;
          break;
      }
    }

    return input;
  }
}
