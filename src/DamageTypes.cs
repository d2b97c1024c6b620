//armour and bullet types, numbered as UnitData's armorType and weapon types
public enum ArmorType
{
	Lightly_Armor = 1,
	Medium_Armor = 2,
	Heavy_Armor = 3,
	Building_Armor = 4
}

public enum BultType
{
	Solider = 1,
	Light = 2,
	Huge = 3,
	Explosive = 4
}
