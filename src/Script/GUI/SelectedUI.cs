/*
 * Drives the floating status display under a unit. Start caches components and seeds the bars and
 * slot counts: the UnitStatusControl from the parent, and the Building, Firebase or APC from the
 * root. Each frame, Update picks a display mode from the unit's selection state and the camera's
 * show-all flag. In the visible modes it fills the health bar, experience bar, group number, build
 * progress and garrison slots. The slots use maxNum, fixed in Start, and currentNum, which
 * setCurrentSlotNum changes from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedUI : MonoBehaviour {
	public Canvas canvas;
	public Transform selectedUnitPanel;
	public Slider hpbar;
	public Slider progressBar;
	public Transform selectFrame;
	MeshRenderer selectFrameRenderer;
	public Image[] slot;

	mainCamera camera;
	Material originFrameMaterial, tempFrameMaterial;
	UnitStatusControl unit;
	public ProgressBar expBar;
	public Image veteranIcon;
	public Text groupText;
	Icons icons;
	float size;
	Building building;
	Firebase firebase;
	APC apc;
	int maxNum, currentNum;
	/// <summary>
	/// Decides whether refrsshSlot colours the slots or blanks them all. It is set for APCs and
	/// neutral firebases, and for any building once its construction completes.
	/// </summary>
	bool showSlot;
	int maxSlotNum;
	bool upgraded;

	UnityEngine.Color transparent = UnityEngine.Color.clear;
	// Use this for initialization
	void Start () {
		camera = GameObject.Find ("mainCamera").transform.GetComponent<mainCamera> ();
		icons = GameTool.getManagerTransform ().transform.GetComponent<Icons> ();
		selectedUnitPanel = transform.Find ("SelectedUnitPanel");
		Transform groupTextTransform = transform.Find ("GroupText");
		selectFrameRenderer = selectFrame.GetComponent<MeshRenderer> ();
		// Without a renderer on the frame the component disables itself, so Update never runs and
		// the rest of this setup is skipped.
		if (selectFrameRenderer == null) {
			this.enabled = false;
			return;
		}
		originFrameMaterial = icons.selectFrameNormal;
		selectFrameRenderer.materials [0] = originFrameMaterial;
		unit = transform.parent.GetComponent<UnitStatusControl> ();
		size = unit.selectFrameSize;
		selectFrame.localScale = new Vector3 (size, size, size);
		hpbar.maxValue = unit.initialHealth;
		hpbar.value = unit.currentHealth;
		transparent.a = 0;
		if (progressBar) {
			building = transform.root.GetComponent<Building> ();
			progressBar.maxValue = 1;
			progressBar.value = building.getBuildProgress ();
		}
		firebase = transform.root.GetComponent<Firebase> ();
		if (firebase) {
			maxNum = firebase.maxGarrisonNum;
			currentNum = firebase.garrisonInfantry.Count;
			maxSlotNum = slot.Length;
			if (unit.isNeutralBuilding) {
				showSlot = true;
			} else {
				showSlot = false;
			}
		}
		apc = transform.root.GetComponent<APC> ();
		if (apc) {
			maxNum = apc.maxGarrisonNum;
			currentNum = apc.garrisonInfantry.Count;
			showSlot = true;
			maxSlotNum = slot.Length;
			showSlot = true;
			refrsshSlot ();
		}
		if (veteranIcon) {
			veteranIcon.enabled = false;
		}
		canvas.enabled = false;
		// In VR, non-building units get their frame raised one local unit on the Y axis.
		if (Option.runVR&&!unit.isBuilding) {
			Vector3 temp = selectFrame.localPosition;
			temp.y += 1;
			selectFrame.localPosition = temp;
		}
	}

	// Update is called once per frame
	void Update () {
		// A selected unit shows both the canvas and the frame. Otherwise, with the show-all flag
		// set, a revealed unit shows only the canvas. Anything else hides both.
		if (unit.isSelected) {
			// Copying the camera rotation turns the canvas to face the camera, and resetting up
			// keeps the frame level despite that rotation.
			transform.rotation = camera.transform.rotation;
			selectFrame.up = Vector3.up;
			canvas.enabled = true;
			selectFrameRenderer.enabled=true;
			hpbar.maxValue = unit.initialHealth;
			hpbar.value = unit.currentHealth;
			if (groupText) {
				if (unit.groupNumber > 0) {
					groupText.text = unit.groupNumber.ToString ();
				} else {
					groupText.text = string.Empty;
				}
			}
			//setProgressBar
			if (expBar) {
				expBar.setProgress (unit.currentExp, unit.maxExp);
				if (!upgraded) {
					if (unit.currentLevel > 0) {
						upgraded = true;
						if (veteranIcon) {
							veteranIcon.enabled = true;
						}
					}
				}
			}
			setPorgressBar ();
			refrsshSlot ();
		} else if (camera.showAllHPBar) {
			if (unit.revealed) {
				transform.rotation = camera.transform.rotation;
				selectFrame.up = Vector3.up;
				canvas.enabled = true;
				selectFrameRenderer.enabled = false;
				hpbar.maxValue = unit.initialHealth;
				hpbar.value = unit.currentHealth;
				//setProgressBar
				if (expBar) {
					expBar.setProgress (unit.currentExp, unit.maxExp);
					if (!upgraded) {
						if (unit.currentLevel > 0) {
							upgraded = true;
							if (veteranIcon) {
								veteranIcon.enabled = true;
							}
						}
					}
				}
				setPorgressBar ();
				refrsshSlot ();
			} else {
				canvas.enabled = false;
				selectFrameRenderer.enabled = false;
			}
		} else {
			canvas.enabled = false;
			selectFrameRenderer.enabled = false;
		}
	}
	void setPorgressBar(){
		if (progressBar != null) {
				if (building != null) {
				// On completion the bar object is destroyed; Unity's null check on a destroyed
				// object then fails, so later calls skip this block. From then on the slots are
				// shown if any are assigned.
				if (building.buildCompleted) {
					progressBar.enabled = false;
					Destroy(progressBar.gameObject);
					if (slot != null && slot.Length > 0) {
						showSlot = true;
					}
				} else {
					progressBar.value = building.getBuildProgress ();
				}
			}
		}
	}
		
	void refrsshSlot(){
		if (showSlot) {
			if (firebase) {
				// Slots fill in order: occupied slots yellow, free capacity grey, and slots beyond
				// capacity transparent. With 5 slots, maxNum 3 and currentNum 1, slot 0 is yellow,
				// slots 1 and 2 grey, and slots 3 and 4 transparent.
				for (int i = 0; i < maxSlotNum; i++) {
					if (i < currentNum) {
						slot [i].color = UnityEngine.Color.yellow;
					} else if (i < maxNum) {
						slot [i].color = UnityEngine.Color.grey;
					} else {
						slot [i].color = transparent;
					}
				}
			} else if (apc) {
				for (int i = 0; i < maxSlotNum; i++) {
					if (i < currentNum) {
						slot [i].color = UnityEngine.Color.yellow;
					} else if (i < maxNum) {
						slot [i].color = UnityEngine.Color.grey;
					} else {
						slot [i].color = transparent;
					}
				}
			}
		}else{
			for (int i = 0; i < maxSlotNum; i++) {
				slot [i].color = transparent;
			}
		}
	}

	/// <summary>
	/// Takes effect on the next refrsshSlot, which runs each frame while the display is shown.
	/// </summary>
	public void setCurrentSlotNum(int num){
		currentNum = num;
	}
	public Vector3 getHPBarPos(){
		return hpbar.transform.position;
	}
}
