/// <summary>
/// Campaign event kinds: armour assault, infantry garrison, unit owner change.
/// </summary>
public enum CampaignEventType
{
	ArmorAssaultToPoint,
	InfantryGarrisonToBuilding,
	ChangeUnitPlayerId
}
