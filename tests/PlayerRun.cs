// Runs the player as its start command does: input lines on standard input, a persistent-data folder,
// the printed log back as the result.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class PlayerRun
{
	/// <summary>A new empty persistent-data folder.</summary>
	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string data, params string[] lines)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + data + "\"");
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		psi.UseShellExecute = false;
		using (Process p = Process.Start(psi))
		{
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
			foreach (string line in lines)
				p.StandardInput.WriteLine(line);
			p.StandardInput.Close();
			Assert.True(p.WaitForExit(120000), "the player did not end");
			return output.Result + err.Result;
		}
	}

	public static string Run(params string[] lines)
	{
		return Run(NewData(), lines);
	}

	/// <summary>The player in this process from the boot scene, running the given lines, for lines that depend on what the game shows; what it prints is collected.</summary>
	public static List<string> InProcess(params string[] lines)
	{
		List<string> shown = new List<string>();
		Player.Output = shown.Add;
		Host.ResetWorld();
		Scenes.Register();
		Host.PersistentDataPath = NewData();
		Host.LoadFirstScene("Boot");
		foreach (string line in lines)
			Player.Run(line);
		return shown;
	}
}
