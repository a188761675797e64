/// <summary>
/// The characters that have a poof particle (PoofChange).
/// </summary>
public enum Characters
{
	HAZEL,
	POSIE,
	LAVENDER,
}
