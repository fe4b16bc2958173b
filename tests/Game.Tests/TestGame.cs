using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// Runs the game as the start does: the server stand-in on a free loopback port, the host's scene
// table and typed commands, with the player's settings in a file of its own.
public static class TestGame
{
	static WebSocketSharp.Server.HttpServer server;

	public static void Start()
	{
		if (server == null)
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			server = Program.Start(port);
			string url = "http://127.0.0.1:" + port;
			System.Environment.SetEnvironmentVariable("GAME_SERVER", url);
			System.Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + port + ".json"));
			Net.ServerUrl = url;
			GameScenes.Register();
		}
	}

	// Runs typed commands of the start and gives back what they printed.
	public static string Run(params string[] lines)
	{
		Start();
		var output = new StringWriter();
		var commands = new Commands(output);
		foreach (string line in lines)
			commands.Run(line);
		return output.ToString();
	}
}
