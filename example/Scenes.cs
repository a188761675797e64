// The scenes the player registers, each built in code with only what the scripts read.
public static class Scenes
{
	public static void Register()
	{
		BootScene.Register();
		MenuScene.Register();
		RoomScene.Register();
		EditorScene.Register();
		MessyMagicScene.Register();
	}
}
