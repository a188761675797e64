// Starts the player: the persistent-data folder is the first argument, else $PLAYER_DATA, else one
// under the user's home; then each line of standard input is run until its end or the game quits.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PLAYER_DATA");
		Player.Start(data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".magic-room"));
		string line;
		while ((line = Console.ReadLine()) != null && Player.Run(line)) { }
	}
}
