using UnityEngine;

public static partial class RoomScene
{
	public static void Register()
	{
		RegisterWorldPrefabs();
		Host.RegisterScene("MainRoom", 2, () =>
		{
			Transform root = null;
			BuildWorld(root);
		});
	}
}
