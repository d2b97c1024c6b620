/*
 * setupPanel must run first. It binds the current player's manager, fills in the icons and names
 * of its faction's talents, and turns on refreshing, after which Update redraws the level, the
 * experience text and the bar each frame. pickButton lights one talent and adds a support-panel
 * button when the talent is an air support. updateTalentButtons relights the whole row from the
 * number of captured points.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// The current player's talents (6 of its faction, lit when reached) and its level and experience bar
public class TalentPanel : MonoBehaviour
{
	public Text levelText;
	public Text expText;
	public Slider expBar;
	public Text capturedPointText;
	public List<Image> talentIcons = new List<Image>();
	public List<Text> talentTexts = new List<Text>();

	private PlayerManager playerManager;
	private bool actived = false;

	void Update()
	{
		if(this.actived)
		{
			this.refreshExpBar();
		}
	}

	public void setupPanel()
	{
		this.playerManager = GameTool.getPlayerSet().getCurrentPlayerManager();

		//faction 1: talents 1-6, faction 2: 7-12, faction 3: 13-18
		int firstTalentId = (this.playerManager.faction - 1) * 6 + 1;

		// The loop runs over talentTexts, so talentIcons needs at least as many entries.
		for(int i=0;i<this.talentTexts.Count;i++)
		{
			TalentDataSet td = UnitData.ud.getTalentData(firstTalentId + i);
			this.talentIcons[i].overrideSprite = Resources.Load(Config.PREFAB_PATH_ICON_TALENT + td.iconPath, typeof(Sprite)) as Sprite;
			this.talentTexts[i].text = td.name;
			this.lightTalent(i, false);
		}

		this.capturedPointText.text = string.Empty;
		this.show(true);
		this.actived = true;
	}

	public void hidePanel()
	{
		this.show(false);
		this.actived = false;
	}

	public bool isTalentPanelActived()
	{
		return this.actived;
	}

	// index: 1-6 on the panel, id: the talent
	public void pickButton(int index, int id)
	{
		// The panel index is one-based, while the icon and text lists are zero-based.
		this.lightTalent(index - 1, true);
		GameTool.getManagerTransform().GetComponent<UISound>().clickTalentButton();

		if(UnitData.ud.getTalentData(id).type == 2)
		{
			GameObject.Find("SupportPanel").GetComponent<ShortCast>().registerNewButton(id);
		}
	}

	public void refreshExpBar()
	{
		this.levelText.text = "Lv." + this.playerManager.currentLevel;
		this.expText.text = this.playerManager.currentLevelExp + "/" + this.playerManager.currentLevelMax;

		// The guard avoids dividing by zero when the level has no maximum; the bar then keeps its
		// last value.
		if(this.playerManager.currentLevelMax > 0)
		{
			this.expBar.value = (float)this.playerManager.currentLevelExp / this.playerManager.currentLevelMax;
		}
	}

	public void updateCapturedPoint(int num)
	{
		this.capturedPointText.text = num + "/3";
	}

	// two talents for each captured point
	public void updateTalentButtons(int num)
	{
		for(int i=0;i<this.talentTexts.Count;i++)
		{
			// For example, with six talents, num 2 lights indices 0 to 3 and greys 4 and 5.
			this.lightTalent(i, i < num * 2);
		}
	}

	private void lightTalent(int i, bool input)
	{
		Color color = Color.gray;
		if(input)
		{
			color = Color.white;
		}
		this.talentIcons[i].color = color;
		this.talentTexts[i].color = color;
	}

	// NetworkManager and MovieManager switch the panel object itself; the contents show only while the talents run
	private void show(bool input)
	{
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(input);
		}
	}
}
