/// <summary>
/// Border colour of a charm: an index into InteractiveCharmObject.Borders (and IconRenderer's backgrounds).
/// </summary>
public enum CharmColorEnum
{
	RED,
	Pink,
	Yellow,
	Green,
}
