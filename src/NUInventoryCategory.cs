/// <summary>
/// A category an item belongs to (e.g. "Character", "Large Prop"); items list them in order, and
/// the first one decides the item's mount and charm colour.
/// </summary>
public class NUInventoryCategory
{
	public string id;
}
