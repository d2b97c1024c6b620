/// <summary>
/// Guidance modes for a rocket; Balistic and Ballistic share the value 2, so either name compares
/// equal.
/// </summary>
public enum RocketGuidanceTypes
{
	None,
	Homing,
	Ballistic,
	Balistic = Ballistic
}
