//PlayerManager.faction: 1 GA, 2 SA, 3 NL (as AIPlanSetting picks its plans)
public enum PlayerFaction
{
	FACTION_1 = 1,
	FACTION_2 = 2,
	FACTION_3 = 3
}

//PlayerManager.color: team colour index 0..Config.PLAYER_COLOR_MAX_NUM-1
public enum PlayerColor
{
	BLUE = 0
}

//the index ArtilleryField passes to PlayerManager.getTower
public enum TowerSeq
{
	TOWER_1 = 0,
	TOWER_2 = 1,
	TOWER_3 = 2
}

public enum AIType
{
	INDIAN
}

//talent ids (UnitData.getTalentData): faction 1 talents 1-6
public enum FactionYankees
{
	YANKEES_4 = 4
}

//faction 2 talents 7-12, given by captured points
public enum FactionWealth
{
	WEALTH_8 = 8
}

//faction 3 talents 13-18, shown on the talent panel as 1-6
public enum FactionRush
{
	RUSH_6 = 18
}
