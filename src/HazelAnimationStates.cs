/// <summary>
/// What Hazel is doing in the memory game; HazelMovement drives her animator from it.
/// </summary>
public enum HazelAnimationStates
{
	IDLE,
	SURPRISE,
	WALK,
	CAST,
	SPIN,
	WAITING,
}
