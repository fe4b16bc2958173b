// The start: does the engine's part. It starts the game's first scene and then reads typed
// commands, each standing for what a player does on the device.
using UnityEngine;

static class Program
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--server")
				System.Environment.SetEnvironmentVariable("GAME_SERVER", args[i + 1]);
		GameScenes.Register();
		Application.LoadLevel("CI");
		var commands = new Commands(System.Console.Out);
		string line;
		while ((line = System.Console.ReadLine()) != null)
			if (!commands.Run(line))
				break;
		return 0;
	}
}
