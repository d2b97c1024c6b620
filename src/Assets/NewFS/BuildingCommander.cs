/*
 * Marks player number 1 as the local, friendly side and every other number as an enemy when the
 * object starts, and returns the stored player id on request.
 */
using UnityEngine;

public class BuildingCommander : MonoBehaviour
{
	public int playerNum;
	public bool isOwnUnit;
	public bool isFriend;
	public bool isEnemy;
	public bool isDebug;

	public int stance;

	public string playerId;

	void Start ()
	{
		if (1 == playerNum)
		{
			isOwnUnit = true;
			isFriend = true;
			isEnemy = false;
		}
		else
		{
			isOwnUnit = false;
			isFriend = false;
			isEnemy = true;
		}
	}

	void Update ()
	{
		
	}

	public string getPlayerId()
	{
		return playerId;
	}
}
