/// <summary>
/// States of one Messy Magic round, in the order HazelMemoryGameController runs them.
/// </summary>
public enum MemoryGameStates
{
	TITLE,
	START,
	TUTORIAL,
	COUNTDOWN,
	WAITING,
	PLAY,
	ENDBEGIN,
	ENDLOOP,
}
