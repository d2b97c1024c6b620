/*
 * Holds one player's match state as a Unity component: resources, population, experience levels,
 * items, and faction-specific tower and legion mechanics. Awake caches the network and tool
 * managers, picks the population cap and finds the three scene towers, disabling the component
 * when they are absent or on the start page. FixedUpdate counts down the legion timer every step
 * once it has started, and every 50 steps it either recounts captured towers to grant or revoke
 * buffs, or refreshes the legion radar flag. Experience counts only after startExp, and each level
 * gained calls addTalent, which activates a buff through playerBuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour
{
	public string playerName = string.Empty;
	public string playerId;
	public string teamId;
	public string networkId;
	public string armySet;

	public string enemyTeamId;

	public int difficulty = 0;

	public int currentLevel = 1;
	public int lastLevel = 1;

	public int baseNum = 0;
	
	public int color = (int)PlayerColor.BLUE;
	
	public int currentResource = 0;
	public int currentXP = 0;
	
	public bool playerLost = false;
	public bool isActive = false;
	public bool isPlayer = false;
	public bool isCurrentPlayer = false;
	public bool isServer = false;

	public bool isAI = false;
	public bool isFixed = false;
	public bool forceRemoveAI = false;
	public AIType aiType = AIType.INDIAN;

	public BaseSet startBaseSet;

	public Transform cameraStartPoint;
	public Transform cameraTargetPoint;

	public Transform aiRelayPoint1;
	public Transform aiNavyRelayPoint1;

	public Transform airSupportSummonPoint;

	public List<string> alliancePlayers;
	public List<string> enemyPlayers;
	public AirSupport airSupport;

	//XP data
	public int totalExp;
	public int currentLevelExp;
	public int currentLevelMax;
	public int[] expList;
	/// <summary>
	/// Set when countExp reaches the top level; after that countExp ignores all further experience.
	/// </summary>
	private bool isMaxExp = false;

	//list
	public List<int> items = new List<int>();

	//Faction
	public bool tower1Captured = false;
	public bool tower2Captured = false;
	public bool tower3Captured = false;

	private Tower tower1;
	private Tower tower2;
	private Tower tower3;

	/// <summary>
	/// Recounted every 50 fixed steps for faction 2 and compared with lastCapturedNum to find gains
	/// or losses.
	/// </summary>
	public int towerCaptured = 0;

	public int[] legionExpList;

	/// <summary>
	/// Seconds left before legionReached; counted down in FixedUpdate and cut by talents and by
	/// kills while the radar is held.
	/// </summary>
	public float legionTime = Config.LEGION_MAX_TIME;

	public bool legionReached = false;

	public bool legionTimeStarted = false;

	public int mercenaryType = 1;
	
	//talent
	private bool talentStarted = false;
	public PlayerBuff playerBuff;

	public int armySetId;

	public int faction;

	//Score
	public int currentScore = 0;

	public bool isCampaignAI = false;

	public bool isDefeated = false;

	//AI
	public float aiResourceFactor = 1f;

	/// <summary>
	/// Overwritten in Awake by the normal or VR cap.
	/// </summary>
	private int maxPop = Config.MAX_POP;

	private int currentPop; 

	private NetworkManager nm;

	private float startTimer = 0.0f;



	private TalentPanel talentPanel;

	private GameInfoPanel gameInfoPanel;

	private float VRGameTimer;
	private float VRGameTime = 600.0f;

	/// <summary>
	/// Counts fixed steps from 1 to 50, so the tower and radar checks run once per 50 steps.
	/// </summary>
	private int frame = 1;

	private int lastCapturedNum = 0;

	private ToolManager tm = null;

	private bool hasLegionRadar = false;

	/// <summary>
	/// Fraction of a unit's price that refundUnitCost returns.
	/// </summary>
	private float refundRate = Config.LEGION_REFUND_RATE;
	private UnitDataSet refundUnitData = null;

	// Use this for initialization
	void Awake () {

		this.nm = GameTool.getManagerTransform().transform.GetComponent<NetworkManager>();
		this.tm = GameTool.getToolManager();

		if(!Option.runVR)
		{
			maxPop = Config.MAX_POP;
		}
		else
		{
			maxPop = Config.MAX_POP_VR;
		}

		// Only Tower1 is tested; when it exists, Tower2 and Tower3 are looked up too. A disabled
		// component gets no FixedUpdate, so the legion timer and tower checks never run here.
		if(!GameTool.isStartPage() && GameObject.Find("Tower1") != null)
		{
			this.tower1 = GameObject.Find("Tower1").GetComponent<Tower>();
			this.tower2 = GameObject.Find("Tower2").GetComponent<Tower>();
			this.tower3 = GameObject.Find("Tower3").GetComponent<Tower>();
		}
		else
		{
			this.enabled = false;
		}
	}

	void FixedUpdate()
	{
		// Runs before the frame gate, so the countdown is not throttled to every 50th step.
		if(!this.legionReached && legionTimeStarted)
		{
			if(this.legionTime > 0f)
			{
				this.legionTime -= Time.fixedDeltaTime;
			}
			else
			{
				this.legionTime = 0f;
				this.legionAvaialble();
			}
		}
		
		// Steps where frame is 1 to 49 return early; the step where frame is 50 resets it and goes
		// on.
		if(this.frame < 50)
		{
			this.frame ++;
			return;
		}
		else
		{
			this.frame = 1;
		}

		if(faction == (int)PlayerFaction.FACTION_2 && this.tower1 != null)
		{
			// Flags and count are rebuilt from scratch each check, from towers whose owner matches
			// teamId.
			this.tower1Captured = false;
			this.tower2Captured = false;
			this.tower3Captured = false;
			this.towerCaptured = 0;

			if(this.tower1.ownerId == this.teamId)
			{
				this.tower1Captured = true;
				this.towerCaptured ++;
			}

			if(this.tower2.ownerId == this.teamId)
			{
				this.tower2Captured = true;
				this.towerCaptured ++;
			}

			if(this.tower3.ownerId == this.teamId)
			{
				this.tower3Captured = true;
				this.towerCaptured ++;
			}

			// Buffs come in pairs per tower count: 7 and 8 for one, 9 and 10 for two, 11 and 12
			// for three. A gain enables every missing pair up to the new count; going from 0 to 3
			// enables 7 through 12.
			if(this.towerCaptured > this.lastCapturedNum)
			{
				if(this.towerCaptured == 1)
				{
					this.setPlayerBuff(7, true);
					this.setPlayerBuff(8, true);
				}
				else if(this.towerCaptured == 2)
				{
					this.setPlayerBuff(9, true);
					this.setPlayerBuff(10, true);

					if(this.lastCapturedNum == 0)
					{
						this.setPlayerBuff(7, true);
						this.setPlayerBuff(8, true);
					}
				}
				else if(this.towerCaptured == 3)
				{
					this.setPlayerBuff(11, true);
					this.setPlayerBuff(12, true);

					if(this.lastCapturedNum == 1)
					{
						this.setPlayerBuff(9, true);
						this.setPlayerBuff(10, true);
					}
					else if(this.lastCapturedNum == 0)
					{
						this.setPlayerBuff(7, true);
						this.setPlayerBuff(8, true);
						this.setPlayerBuff(9, true);
						this.setPlayerBuff(10, true);
					}
				}

				// Reapplies the changed buffs to units already on the field.
				this.playerBuff.buffAllUnits();
			}
			else if(this.towerCaptured < this.lastCapturedNum)
			{
				// A loss disables every pair above the new count; going from 3 to 1 disables 9
				// through 12, while 7 and 8 stay.
				if(this.towerCaptured == 0)
				{
					this.setPlayerBuff(7, false);
					this.setPlayerBuff(8, false);
					this.setPlayerBuff(9, false);
					this.setPlayerBuff(10, false);
					this.setPlayerBuff(11, false);
					this.setPlayerBuff(12, false);
				}
				else if(this.towerCaptured == 1)
				{
					this.setPlayerBuff(9, false);
					this.setPlayerBuff(10, false);
					this.setPlayerBuff(11, false);
					this.setPlayerBuff(12, false);
				}
				else if(this.towerCaptured == 2)
				{
					this.setPlayerBuff(11, false);
					this.setPlayerBuff(12, false);
				}

				this.playerBuff.buffAllUnits();
			}

			if((bool)this.talentPanel && this.talentPanel.isTalentPanelActived())
			{
				this.talentPanel.updateCapturedPoint(this.towerCaptured);
				this.talentPanel.updateTalentButtons(this.towerCaptured);
			}

			// Stored after the buff changes so the next check compares against this count.
			this.lastCapturedNum = this.towerCaptured;
		}
		else if(faction == (int)PlayerFaction.FACTION_3)
		{
			// Mirrors the tool manager's radar state; the flag decides whether kills cut legion
			// time and whether legion refunds pay out.
			if(this.tm.hasLegionRadar(this.playerId))
			{
				this.hasLegionRadar = true;
			}
			else
			{
				this.hasLegionRadar = false;
			}
		}
	}

	public void legionAvaialble()
	{
		this.legionReached = true;
	}


	// InitializePlayer
	public void InitializePlayer(BaseSet baseSet, AIType aiType)
	{
		this.startBaseSet = baseSet;
		this.aiType = aiType;
	}

	/// <summary>
	/// Adds without AI scaling; addResource is the scaled path.
	/// </summary>
	public void addR(int num)
	{
		currentResource += num;
	}

	public void minusR(int num)
	{
		currentResource -= num;

		if(currentResource < 0)
		{
			currentResource = 0;
		}
	}

	/// <summary>
	/// AI income is scaled and rounded up; 10 with a factor of 1.25 gives 12.5, which becomes 13.
	/// </summary>
	public void addResource(int num)
	{
		if(this.isAI)
		{
			num = Mathf.CeilToInt((float)num * this.aiResourceFactor);
		}

		this.addR(num);
	}

	public void minusResource(int num)
	{
		this.minusR(num);
	}

	/// <summary>
	/// Fails without change when short; an exact balance succeeds and leaves zero.
	/// </summary>
	public bool spendResource(int num)
	{
		if(currentResource < num)
			return false;

		minusResource(num);

		return true;
	}

	/// <summary>
	/// Negative amounts are rejected and zero is accepted. It goes through addResource, so AI
	/// scaling also applies to refunds.
	/// </summary>
	public bool refund(int num)
	{
		if(num < 0)
			return false;

		addResource(num);

		return true;
	}

	public Vector3 getPlayerForward()
	{
		Vector3 forward = this.startBaseSet.transform.forward;
		// Dropping y leaves a flat direction, not normalized, so a tilted base gives a length
		// under 1.
		forward.y = 0;
		return forward;
	}

	/// <summary>
	/// Faction 3 talent ids sit 12 above their level, so the panel index subtracts 12; id 14 maps
	/// to button 2.
	/// </summary>
	public void addTalent(int id)
	{
		if(this.isCurrentPlayer && (bool)this.talentPanel)
		{
			int talentIndex = id;

			if(this.faction == 3)
				talentIndex -= 12;

			this.talentPanel.pickButton(talentIndex, id);
		}

		this.addT(id);

		// Each faction 3 talent before the legion cuts LEGION_REDUCE_TIME. RUSH_6 cuts more than
		// the full time, so the clamp leaves zero and the next fixed step marks the legion
		// reached.
		if(this.faction == (int)PlayerFaction.FACTION_3 && !this.legionReached)
		{
			if(id != (int)FactionRush.RUSH_6)
			{
			this.reduceLegionTime();
			}
			else
			{
				this.reduceLegionTime(Config.LEGION_MAX_TIME + 1f);
			}
		}
	}

	public void addT(int id)
	{
		this.playerBuff.activePlayerBuff(id);
	}

	/// <summary>
	/// Only the current player's panel refreshes its bar.
	/// </summary>
	void addE(int num)
	{
		this.countExp(num);
		if(this.isCurrentPlayer && (bool)this.talentPanel)
		{
			this.talentPanel.refreshExpBar();
		}
	}

	public void addExp(int num)
	{
		addE(num);
	}

	public void addExpByDestroyEnemy(int num)
	{
		this.addE(num);

		// Kills shorten the legion wait only while the radar is held.
		if(this.faction == (int)PlayerFaction.FACTION_3 && !this.legionReached && this.isLegionRadarAvailable())
		{
			this.reduceLegionTimeForUnit();
		}
	}

	/// <summary>
	/// Only player "1" binds and sets up the talent panel. Faction 1 starts at level 1 and grants
	/// talent 1 at once; faction 3 starts at level 0 and starts the countdown. The final
	/// countExp(0) builds the bar from any experience already held.
	/// </summary>
	public void startExp()
	{
		if(this.playerId == "1")
		{
			if(Option.runVR)
			{
				this.talentPanel = GameTool.getPlayerSet().talentPanelVR;
			}
			else
			{
				this.talentPanel = GameTool.getPlayerSet().talentPanelNormal;
			}

			this.talentPanel.setupPanel();
		}

		this.talentStarted = true;

		if(this.faction == (int)PlayerFaction.FACTION_1)
		{
			this.currentLevel = 1;
			this.lastLevel = 1;
			this.addTalent(1);

		}
		else if(this.faction == (int)PlayerFaction.FACTION_2)
		{

		}
		else if(this.faction == (int)PlayerFaction.FACTION_3)
		{
			this.currentLevel = 0;
			this.lastLevel = 0;
			this.legionTimeStarted = true;
			this.legionTime = Config.LEGION_MAX_TIME;
		}

		this.countExp(0);
	}

	/// <summary>
	/// Clearing talentStarted makes countExp ignore experience until startExp runs again.
	/// </summary>
	public void closeExp()
	{
		if(this.playerId == "1")
		{
			if(Option.runVR)
			{
				this.talentPanel = GameTool.getPlayerSet().talentPanelVR;
			}
			else
			{
				this.talentPanel = GameTool.getPlayerSet().talentPanelNormal;
			}

			this.talentPanel.hidePanel();
		}

		this.talentStarted = false;
	}


	/// <summary>
	/// The level is rebuilt from totalExp on every call by subtracting each level's threshold in
	/// order. For faction 1 with expList {100, 200, 300, ...} and 350 total: 100 leaves 250 at
	/// level 2, 200 leaves 50 at level 3, then 300 is too much; the bar shows 50 of expList[2].
	/// </summary>
	private void countExp(int input)
	{
		if(!this.talentStarted)
			return;

		if(this.faction == (int)PlayerFaction.FACTION_1)
		{
			if(this.isMaxExp)
				return;

			totalExp += input;

			this.lastLevel = this.currentLevel;

			int tempEXPBalance = totalExp;

			this.currentLevel = 1;

			for(int i=0;i<expList.Length;i++)
			{
				if(tempEXPBalance < expList[i])
				{
					break;
				}
				else
				{
					tempEXPBalance -= expList[i];
					this.currentLevel = i + 2;
				}
			}

			if(this.currentLevel - this.lastLevel > 0)
			{
				// Grants talents for every level crossed; going from level 1 to 3 grants talents 2
				// and 3.
				for(int i=this.lastLevel;i<this.currentLevel;i++)
				{
					this.addTalent(i+1);
				}
			}

			// At level 6 the leftover is trimmed from totalExp, experience freezes and the bar
			// shows full at expList[4].
			if(this.currentLevel == 6)
			{
				totalExp -= tempEXPBalance;
				this.isMaxExp = true;
				currentLevelExp = this.expList[4];
				currentLevelMax = this.expList[4];
			}
			else
			{
				currentLevelExp = tempEXPBalance;
				currentLevelMax = this.expList[this.currentLevel - 1];
			}
		}
		else if(this.faction == (int)PlayerFaction.FACTION_3)
		{
			if(this.isMaxExp)
				return;

			totalExp += input;

			this.lastLevel = this.currentLevel;

			int tempEXPBalance = totalExp;
			
			// Faction 3 levels start at 0; consuming entry i reaches level i + 1, and each level's
			// talent id is that level plus 12.
			this.currentLevel = 0;
			
			for(int i=0;i<this.legionExpList.Length;i++)
			{
				if(tempEXPBalance < this.legionExpList[i])
				{
					break;
				}
				else
				{
					tempEXPBalance -= this.legionExpList[i];
					this.currentLevel = i + 1;
				}
			}

			if(this.currentLevel - this.lastLevel > 0)
			{
				for(int i=this.lastLevel;i<this.currentLevel;i++)
				{
					this.addTalent(i+1 + 12);
				}
			}
			
			// Reaching level 6 also marks the legion reached directly, without waiting for the
			// timer.
			if(this.currentLevel == 6)
			{
				totalExp -= tempEXPBalance;
				this.isMaxExp = true;
				currentLevelExp = this.legionExpList[5];
				currentLevelMax = this.legionExpList[5];
				this.legionAvaialble();
			}
			else
			{
				currentLevelExp = tempEXPBalance;
				// Shows progress toward the next level, whose threshold sits at the current
				// level's index.
				currentLevelMax = this.legionExpList[this.currentLevel];
			}
		}
	}

	public void setTalentPanel(TalentPanel input)
	{
		this.talentPanel = input;
		this.isCurrentPlayer = true;
	}


	public bool hasPlayerBuff(int num)
	{
		return this.playerBuff.hasPlayerBuff(num);
	}

	public void setPlayerBuff(int num, bool input)
	{
		this.playerBuff.setPlayerBuff(num, input);
	}

	public void getItem(int type)
	{
		// Items are kept without duplicates.
		if(!items.Contains(type))
		{
			this.items.Add(type);
		}
	}

	public bool hasItem(int type)
	{
		if(this.items.Contains(type))
		{
			return true;
		}

		return false;
	}

	public int getCurrentPop()
	{
		return currentPop;
	}
	
	public int getMaxPop()
	{
		return maxPop;
	}

	public int getRestPop()
	{
		return maxPop - currentPop;
	}

	/// <summary>
	/// No bounds are checked; callers test canAddPop or canSubPop first.
	/// </summary>
	private void addP(int input)
	{
		currentPop += input;
	}

	private void subP(int input)
	{
		currentPop -= input;
	}

	/// <summary>
	/// True when the addition fits exactly; with max 100 and 95 in use, 5 fits and 6 fails. A
	/// failure rewrites the population text for the current player.
	/// </summary>
	public bool canAddPop(int input)
	{
		if(getRestPop() - input >= 0)
		{
			return true;
		}

		if(this.isCurrentPlayer && this.gameInfoPanel != null)
		{
			this.gameInfoPanel.writePopText();
		}
		return false;
	}

	public bool canSubPop(int input)
	{
		if(getCurrentPop() - input >= 0)
		{
			return true;
		}
	
		return false;
	}

	public void addPop(int input)
	{
		addP(input);
		if(this.isCurrentPlayer && this.gameInfoPanel != null)
		{
			this.gameInfoPanel.writePopText();
		}
	}

	public void subPop(int input)
	{
		subP(input);
		if(this.isCurrentPlayer && this.gameInfoPanel != null)
		{
			this.gameInfoPanel.writePopText();
		}
	}

	/// <summary>
	/// Replaces the running count with a fresh scan of the scene's units.
	/// </summary>
	public void countPop()
	{
		currentPop = countCurrentPop(this.playerId);
		if(this.isCurrentPlayer && this.gameInfoPanel != null)
		{
			this.gameInfoPanel.writePopText();
		}
	}

	public void writePop()
	{
		if(this.isCurrentPlayer && this.gameInfoPanel != null)
		{
			this.gameInfoPanel.writePopText();
		}
	}

	public void setGameInfoPanel(GameInfoPanel input)
	{
		this.gameInfoPanel = input;
	}

	public void setPop(int input)
	{
		currentPop = input;
	}

	/// <summary>
	/// Sums the pop of active "NFUnit" objects owned by playerId; unit types with no data add
	/// nothing.
	/// </summary>
	private int countCurrentPop(string playerId)
	{
		List<UnitStatusControl> sARRAY = new List<UnitStatusControl>();
		
		Transform unitTransform;
		UnitStatusControl uSC = null;
		int num = 0;
		UnitDataSet uds;
		
		GameObject[] unitGameObjects = GameObject.FindGameObjectsWithTag("NFUnit");

		if (unitGameObjects != null) 
		{
			for (int i=0;i<unitGameObjects.Length;i++) 
			{
				unitTransform = unitGameObjects[i].transform;
				uSC = unitTransform.GetComponent<UnitStatusControl>();
			
				if(uSC.isActiveUnit() && uSC.playerId == playerId)
				{
					uds = UnitData.ud.getUnitData(uSC.unitType);
					if(uds!=null)
					{
						num += uds.pop;
					}
				}
			}		
		}


		return num;

	}

	/// <summary>
	/// Flat bonuses per buff; both can apply in one call, and AI scaling applies through
	/// addResource.
	/// </summary>
	public void applyUpdates()
	{

		if(this.hasPlayerBuff((int)FactionWealth.WEALTH_8))
		{
			this.addResource(2000);
		}

		if(this.hasPlayerBuff((int)FactionYankees.YANKEES_4))
		{
			this.addResource(1000);
		}
	}

	/// <summary>
	/// Unknown numbers return null, and so do towers that Awake did not find.
	/// </summary>
	public Tower getTower(int num)
	{
		switch(num)
		{
		case (int)TowerSeq.TOWER_1:
			return this.tower1;
		case (int)TowerSeq.TOWER_2:
			return this.tower2;
		case (int)TowerSeq.TOWER_3:
			return this.tower3;
		default:
			return null;
		}
	}

	/// <summary>
	/// Clamps at zero so FixedUpdate sees an expired timer rather than a negative one.
	/// </summary>
	private void reduceLegionTime(float input)
	{
		this.legionTime -= input;

		if(this.legionTime < 0f)
		{
			this.legionTime = 0f;
		}
	}

	public void reduceLegionTime()
	{
		this.reduceLegionTime(Config.LEGION_REDUCE_TIME);
	}

	public void reduceLegionTimeForUnit()
	{
		this.reduceLegionTime(Config.LEGION_REDUCE_TIME_FOR_UNIT);
	}

	/// <summary>
	/// Price times refundRate is truncated before scaling; at a rate of 0.3, a price of 155 gives
	/// 46.5, which becomes 46.
	/// </summary>
	public void refundUnitCost(int unitId)
	{
		this.refundUnitData = UnitData.ud.getUnitData(unitId);
		if(this.refundUnitData != null)
		{
			this.addResource((int)((float)this.refundUnitData.price * this.refundRate));
		}
	}

	public bool isLegionRadarAvailable()
	{
		return this.hasLegionRadar;
	}

	/// <summary>
	/// Legion refunds pay out only while the radar is held.
	/// </summary>
	public void refundLegionUnit(int unitId)
	{
		if(this.isLegionRadarAvailable())
		{
			this.refundUnitCost(unitId);
		}
	}

	/// <summary>
	/// True only for faction 3 at level 3 or above.
	/// </summary>
	public bool legionLevel3()
	{
		if(this.faction == (int)PlayerFaction.FACTION_3 && this.currentLevel >= 3)
		{
			return true;
		}
		
		return false;
	}
}
