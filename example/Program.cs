// The start: builds the scene, then reads the user's commands from standard input until it ends or the game quits.
using System;

public static class Program
{
	public static int Main()
	{
		Player.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Player.Run(line))
				break;
		}
		Player.Stop();
		return 0;
	}
}
