// The player: stands in for the Unity player. It loads the first scene, runs frames until Application.Quit or
// the frame count given, and keeps PlayerPrefs in the data folder given. It also starts the game server stand-in
// and points the game at it (AOS_SERVER_URL), unless that setting is already given.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "data";
		int frames = 1500;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
		}
		var server = StartServer(data);
		Start(data);
		while (!EngineLoop.IsQuit && EngineLoop.FrameCount < frames)
			EngineLoop.Frame();
		Console.WriteLine("[player] stopped after {0} frames in scene {1}, game status {2}", EngineLoop.FrameCount,
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, StageManager.Instance != null ? StageManager.Instance._gameStatus.ToString() : "-");
		server?.Stop();
		return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}

	/// <summary>Starts the server stand-in beside the player unless AOS_SERVER_URL already names a server.</summary>
	public static AgeOfSolitaireServerStandIn.GameServer StartServer(string data)
	{
		if (Environment.GetEnvironmentVariable("AOS_SERVER_URL") != null) return null;
		Directory.CreateDirectory(data);
		var server = new AgeOfSolitaireServerStandIn.GameServer(Path.Combine(data, "server.json"));
		Environment.SetEnvironmentVariable("AOS_SERVER_URL", server.Start());
		return server;
	}

	/// <summary>Resets the engine on the data folder and loads the Init scene; the caller runs the frames.</summary>
	public static void Start(string data)
	{
		Scenes.Register();
		EngineLoop.Reset(data);
		EngineLoop.LoadFirstScene("Init");
	}
}
