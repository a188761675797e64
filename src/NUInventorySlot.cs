/// <summary>
/// An equipment slot of the player inventory: its own id, the item category it takes and the
/// socket it sits on.
/// </summary>
public class NUInventorySlot
{
	public string id;
	public string category;
	public string socket;
}
