using System;
using System.Linq;
using AgeOfSolitaireServerStandIn;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ServerTests
{
	/// <summary>The server stand-in for one test, its URL in AOS_SERVER_URL (NetworkManager reads it in Awake);
	/// closed: the URL of a port nothing listens on. No Facebook session before or after.</summary>
	sealed class ServerRun : IDisposable
	{
		public readonly GameServer Server = new GameServer();
		readonly string _old = Environment.GetEnvironmentVariable("AOS_SERVER_URL");

		public ServerRun(bool closed = false)
		{
			FB.LogOut();
			Environment.SetEnvironmentVariable("AOS_SERVER_URL", Server.Start());
			if (closed) Server.Stop();
		}

		public string Commands { get { lock (Server.Received) return string.Join(",", Server.Received.Select(r => r.Command)); } }
		public AgeOfSolitaireCommon.CLoginNotify Profile { get { return Server.Profiles["1000001"]; } }

		public void Dispose()
		{
			Server.Stop();
			Environment.SetEnvironmentVariable("AOS_SERVER_URL", _old);
			FB.LogOut();
		}
	}

	/// <summary>Starts the player and taps a title button as soon as the Title shows.</summary>
	static string TapOnTitle(string handler, string data = null)
	{
		data = data ?? GameRun.NewData();
		Program.Start(data);
		Assert.True(EngineLoop.RunUntil(() => GameRun.SceneName == "Title", 10));
		GameRun.Tap(TitleManager.Instance, handler, "");
		return data;
	}

	static void UntilStage()
	{
		Assert.True(GameRun.Until(() => GameRun.SceneName == "Stage" && StageManager.Instance != null && GameRun.Status != GAME_STATUS.PREPLAY), "Stage not reached");
	}

	static GameObject PopupButton(string name) { return GameManager.Instance.transform.Find("SystemUIRoot/MessagePanel/" + name).gameObject; }

	[Fact]
	public void FacebookEntryOnTheTitleMigratesANewUserAndLogsInAnExistingOne()
	{
		using (var s = new ServerRun())
		{
			string data = TapOnTitle("ClickFacebookLogin");
			UntilStage();
			Assert.Equal("CheckUserType,Migration,Login", s.Commands);
			Assert.Equal(1, NetworkManager.Instance._userPid);
			Assert.Equal(GameRun.Play._hintItemCount, s.Profile.cItemInfo.i32HintCnt);

			// Another device changed the items: the existing user's server profile is applied.
			s.Profile.cItemInfo.i32HintCnt = 42;
			TapOnTitle("ClickFacebookLogin", data);
			UntilStage();
			Assert.Equal("CheckUserType,Migration,Login,CheckUserType,Login", s.Commands);
			Assert.Equal(42, GameRun.Play._hintItemCount);
			GameRun.NoExceptions();

			// An app update is due (a newer remote Version): the tap logs in nowhere and the Title still goes on.
			string file = System.IO.Path.Combine(data, "firebase.json");
			System.IO.File.WriteAllText(file, "{\"Config\":{\"AOS\":{\"Version\":\"99.0.0\"}}}");
			Environment.SetEnvironmentVariable("AOS_FIREBASE_FILE", file);
			try { TapOnTitle("ClickFacebookLogin", data); UntilStage(); }
			finally { Environment.SetEnvironmentVariable("AOS_FIREBASE_FILE", null); }
			Assert.True(GameManager.Instance._isUpdate);
			Assert.Equal("CheckUserType,Migration,Login,CheckUserType,Login", s.Commands);
		}
	}

	[Fact]
	public void SettingsLinkTheFacebookSessionAndTheDataChoiceKeepsLocalOrTakesServer()
	{
		using (var s = new ServerRun())
		{
			FB.LogInWithReadPermissions(null, null); // a Facebook session kept from an earlier launch
			string data = GameRun.ToLobby();
			GameRun.Tap(UIConfig.Instance, "Open", "");
			Assert.True(GameRun.Until(() => MessagePopupManager.Instance.IsPop()), "no sync notice");
			Assert.Equal("CheckUserType,Migration,Login", s.Commands);
			Assert.Equal(1, NetworkManager.Instance._userPid);

			// Another device has more points: the choice opens; keeping local sends it to the server.
			s.Profile.cAgeInfo.i32AgePoint = 500;
			ChooseInSettings(data, "ClickLocalData");
			Assert.EndsWith("CheckUserType,Login,Synchronization", s.Commands);
			Assert.Equal(GameRun.Play._ageLevelAddedPoint, s.Profile.cAgeInfo.i32AgePoint);

			s.Profile.cAgeInfo.i32AgePoint = 700;
			ChooseInSettings(data, "ClickServerData");
			Assert.Equal(700, GameRun.Play._ageLevelAddedPoint);
			GameRun.NoExceptions();
		}
	}

	[Fact]
	public void AFailedRequestShowsTheRetryPopupAndGuestEntryStillReachesTheStage()
	{
		using (var s = new ServerRun(closed: true))
		{
			TapOnTitle("ClickFacebookLogin");
			Assert.True(GameRun.Until(() => MessagePopupManager.Instance.IsPop()), "no retry popup");
			Assert.True(PopupButton("ReTry").activeSelf);
			GameRun.Tap(MessagePopupManager.Instance, "ClickRetry", "");
			Assert.True(GameRun.Until(() => MessagePopupManager.Instance.IsPop()), "no retry popup after retry");

			// No: the title's buttons come back, logged out; the guest entry does no server login.
			GameRun.Tap(MessagePopupManager.Instance, "ClickNo", "");
			Assert.Equal("Title", GameRun.SceneName);
			Assert.False(FacebookManager.Instance._isFacebookLogedIn);
			GameRun.Tap(TitleManager.Instance, "ClickGuest", "");
			UntilStage();
			Assert.True(NetworkManager.Instance._userPid <= 0);
			GameRun.NoExceptions();
		}
	}

	/// <summary>A new start; settings open, the data choice shows, the choice is tapped, then the notice's Ok reloads the Stage.</summary>
	static void ChooseInSettings(string data, string choice)
	{
		GameRun.ToLobby(data);
		var stage = StageManager.Instance;
		GameRun.Tap(UIConfig.Instance, "Open", "");
		Assert.True(GameRun.Until(() => DataSelectManager.Instance._popup.activeSelf), "no data choice");
		GameRun.Tap(DataSelectManager.Instance, choice, "");
		Assert.True(GameRun.Until(() => MessagePopupManager.Instance.IsPop()), "no sync notice");
		GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");
		UntilStage();
		Assert.NotSame(stage, StageManager.Instance);
	}
}
