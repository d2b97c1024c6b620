using UnityEngine;

// On each PlayerManager: the talent buffs (talent ids 1-18) a player holds, applied to its units
public class PlayerBuff : MonoBehaviour
{
	private bool[] buffList = new bool[19];

	private PlayerManager playerManager;

	void Awake ()
	{
		this.playerManager = GetComponent<PlayerManager>();
	}

	public bool hasPlayerBuff(int num)
	{
		return this.buffList[num];
	}

	public void setPlayerBuff(int num, bool input)
	{
		this.buffList[num] = input;
	}

	// a talent reached: hold it, give what it gives at once, and buff the units already out
	public void activePlayerBuff(int id)
	{
		this.setPlayerBuff(id, true);

		//Black Gold: +2000 cash at one time
		if(id == 13)
		{
			this.playerManager.addResource(2000);
		}

		//air support talent of a computer player
		ShortCastAI shortCastAI = GetComponent<ShortCastAI>();
		if(shortCastAI && UnitData.ud.getTalentData(id).type == 2)
		{
			shortCastAI.registerNewButton(id);
		}

		this.buffAllUnits();
	}

	public void buffAllUnits()
	{
		this.buffUnits(GameObject.FindGameObjectsWithTag("NFUnit"));
		this.buffUnits(GameObject.FindGameObjectsWithTag("NFBuilding"));
	}

	private void buffUnits(GameObject[] unitGameObjects)
	{
		UnitStatusControl unit;

		for(int i=0;i<unitGameObjects.Length;i++)
		{
			unit = unitGameObjects[i].GetComponent<UnitStatusControl>();

			if(unit && unit.playerId == this.playerManager.playerId && unit.isActiveUnit())
			{
				if(unit.isBuilding)
				{
					unit.applyBuildingUpdates();
				}
				else
				{
					unit.applyUpdates();
				}
			}
		}
	}
}
