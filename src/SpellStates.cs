/// <summary>
/// A spell trail wanders (RANDOM), flies at its object (TARGET), then goes (DIE).
/// </summary>
public enum SpellStates
{
	RANDOM,
	TARGET,
	DIE,
}
