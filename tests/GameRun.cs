using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Starts the player in-process (Program.Start: the Init scene, without the server stand-in) and sends a user's taps.</summary>
public static class GameRun
{
	public static string NewData()
	{
		string data = Path.Combine(Path.GetTempPath(), "aos-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		return data;
	}

	/// <summary>Init -> Title -> Stage until StageManager has left PREPLAY (the lobby, or a popup over it).</summary>
	public static string Start(string data = null, int seed = 7)
	{
		data = data ?? NewData();
		Program.Start(data);
		UnityEngine.Random.InitState(seed);
		Assert.True(EngineLoop.RunUntil(() => SceneName == "Stage" && StageManager.Instance != null && StageManager.Instance._gameStatus != GAME_STATUS.PREPLAY, 3000), "Stage not reached");
		Frames(5);
		return data;
	}

	/// <summary>Starts and, on a day's first start, takes the daily reward and closes the missions, back to the lobby.</summary>
	public static string ToLobby(string data = null, int seed = 7)
	{
		data = Start(data, seed);
		TakeDailyReward();
		return data;
	}

	public static void TakeDailyReward()
	{
		if (Status == GAME_STATUS.POPUP)
		{
			Tap(UIDaily.Instance, "ClickCard", "0");
			Frames(150);
			Tap(UIDaily.Instance, "ClickRecv", "0");
			Frames(150);
			if (UIDailyMission.Instance._popup.activeSelf)
				Tap(UIDailyMission.Instance, "Close", "0");
		}
		Assert.True(EngineLoop.RunUntil(() => Status == GAME_STATUS.LOBBY, 600), "lobby not reached: " + Status);
		NoExceptions();
	}

	public static string SceneName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
	public static GAME_STATUS Status { get { return StageManager.Instance._gameStatus; } }
	public static PlayData Play { get { return GameManager.Instance._playData; } }

	/// <summary>The text the message popup shows.</summary>
	public static string PopupText { get { return GameManager.Instance.transform.Find("SystemUIRoot/MessagePanel/Message").GetComponent<UILabel>().text; } }

	public static void Frames(int n) { EngineLoop.RunFrames(n); }

	/// <summary>Runs frames until done, 1 ms apart, so replies of the server stand-in have real time to arrive.</summary>
	public static bool Until(Func<bool> done, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && !done(); i++) { EngineLoop.Frame(); System.Threading.Thread.Sleep(1); }
		return done();
	}

	/// <summary>A tap on a scene button: its UIButtonClick sends the handler's name and parameter to the target.</summary>
	public static void Tap(Component target, string handler, object param = null)
	{
		target.gameObject.SendMessage(handler, param, SendMessageOptions.DontRequireReceiver);
		Frames(2);
	}

	public static void NoExceptions()
	{
		Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));
	}
}
