using System;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	static GameManager Gm { get { return GameManager.Instance; } }

	// Saves the profile as the game does and starts again on the same data folder.
	static void Restart(string data)
	{
		Gm.SavePlayInfo();
		GameRun.Start(data);
	}

	[Fact]
	public void J15_DailyRewardGrantsThePickedCardsAndTheNextIsDueADayLater()
	{
		string data = GameRun.Start();
		var daily = UIDaily.Instance;
		var play = GameRun.Play;
		Assert.True(daily._popup.activeSelf);
		int hint = play._hintItemCount, shuffle = play._shuffleItemCount, ads = AdsManager.Instance._rewardedShown;
		GameRun.Tap(daily, "ClickCard", "1");
		GameRun.Frames(150);
		GameRun.Tap(daily, "ClickOnemore", "");    // one more card for a rewarded ad
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "");
		GameRun.Frames(200);
		GameRun.Tap(daily, "ClickCard", "2");
		GameRun.Frames(150);
		// seed 7 deals hint x2 under card 1 and shuffle x2 under card 2 (dailyreward table)
		Assert.Equal("DailyHint x2", daily._oneItemIcon[1].spriteName + " " + daily._count[1].text);
		Assert.Equal("DailyShuffle x2", daily._oneItemIcon[2].spriteName + " " + daily._count[2].text);
		GameRun.Tap(daily, "ClickRecv", "");
		Assert.Equal(1, AdsManager.Instance._rewardedShown - ads);
		Assert.Equal(hint + 2, play._hintItemCount);
		Assert.Equal(shuffle + 2, play._shuffleItemCount);
		Assert.False(daily._popup.activeSelf);
		Assert.InRange(new DateTime(play._dailyTime) - DateTime.Now.AddDays(1), TimeSpan.FromMinutes(-1), TimeSpan.Zero);
		GameRun.NoExceptions();

		GameRun.Start(data);    // not due again the same day
		Assert.False(UIDaily.Instance._popup.activeSelf);
	}

	[Fact]
	public void DailyRewardIsDueOnTheDayItWasSetForOrOnceMoreThanADayHasPassed()
	{
		string data = GameRun.ToLobby();
		foreach (var due in new[] { DateTime.Now, DateTime.Now.AddDays(-3) })
		{
			GameRun.Play.SetDailyTime(due.Ticks);
			Restart(data);
			Assert.True(UIDaily.Instance._popup.activeSelf, due.ToString());
			Assert.Equal(GAME_STATUS.POPUP, GameRun.Status);
		}
		GameRun.NoExceptions();
	}
}
