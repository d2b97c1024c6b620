//unit states and stances, the same numbers the other commanders use
public class GameData
{
	public const int STATUS_IDLE = 0;
	public const int STATUS_MOVE = 1;
	public const int STATUS_FOLLOW = 2;
	public const int STATUS_FIGHT = 3;
	public const int STATUS_BUILD = 4;
	public const int STATUS_CONSTRUCT = 5;
	public const int STATUS_AGGRESIVE = 6;

	public const int TARGET_TYPE_UNIT = 1;
	public const int TARGET_TYPE_AIR = 2;

	public const int STANCE_ATTACK_RANGE = 2;
}
