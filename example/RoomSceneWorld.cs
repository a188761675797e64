using UnityEngine;

public static partial class RoomScene
{
	static void RegisterWorldPrefabs()
	{
	}

	static void BuildWorld(Transform room)
	{
	}
}
