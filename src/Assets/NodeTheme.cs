//map node themes, numbered as MapNodeThemeManager's theme ids
public enum NodeTheme
{
	MilitaryBase = 1,
	Resident = 2,
	Industry = 3
}
