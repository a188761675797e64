/// <summary>
/// Direction a progress star is bobbing in.
/// </summary>
public enum BounceStates
{
	UP,
	DOWN,
}
