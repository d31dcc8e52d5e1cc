using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game as the start program makes it: the scene, the user's commands, the log.
public sealed class GameRun : IDisposable
{
	public readonly string PrefsFile;
	readonly StringWriter log = new StringWriter();

	public GameRun(string prefsFile = null, string rankServerUrl = "http://127.0.0.1:9/")
	{
		// A fresh prefs file for each run, so values saved by one test never reach another.
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "angrybaba-" + Guid.NewGuid().ToString("N") + ".playerprefs");
		// Both are set before Player.Start, where the run begins.
		Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
		Environment.SetEnvironmentVariable("RANK_SERVER_URL", rankServerUrl);
		Host.Output = log;
		Player.Start();
	}

	public string Log => log.ToString();

	public string Screen => Player.Show();

	public void Run(params string[] lines)
	{
		foreach (string line in lines)
			Player.Run(line);
	}

	// the main menu, after the opening
	public GameRun ToMainMenu()
	{
		Run("wait 5");
		Assert.True(Active("UI MainMenu"));
		return this;
	}

	public static bool Active(string name) => Player.FindActive(name) != null;

	public void Dispose()
	{
		if (!Host.QuitRequested)
			Player.Stop();
		// Puts the output back, so later output doesn't go into this run's log.
		Host.Output = Console.Out;
	}
}
