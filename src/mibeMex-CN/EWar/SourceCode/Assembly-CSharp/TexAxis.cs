/// <summary>
/// Two named axis values, X (0) and Y (1), as an enum.
/// </summary>
public enum TexAxis
{
	X,
	Y
}
