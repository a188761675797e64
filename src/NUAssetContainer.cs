/// <summary>
/// One asset of an item. assetRef is a Resources path: a prefab (Prefab) or a sprite (Textr). For
/// outfit pieces tag names the socket, and assetRef "default" or "off" shows or hides its mesh.
/// </summary>
public class NUAssetContainer
{
	public enum Identifier
	{
		Prefab,
		Textr
	};

	public NUAssetContainer.Identifier id;
	public string assetRef;
	public string tag;
}
