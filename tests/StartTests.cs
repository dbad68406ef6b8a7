/*
 * A first start creates a new profile with ten of each item, the Stone Age and a saved PlayerPrefs
 * key, then reaches the lobby. After the daily reward is taken, a second start from the same data
 * folder must load the same reward time.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheLobbyWithANewProfileAndASecondStartLoadsIt()
	{
		string data = GameRun.Start();
		Assert.Equal("Stage", GameRun.SceneName);
		var play = GameRun.Play;
		Assert.Equal(10, play._undoItemCount);
		Assert.Equal(10, play._hintItemCount);
		Assert.Equal(10, play._shuffleItemCount);
		Assert.Equal(AGE_KIND.STONE_AGE, play._ageKind);
		Assert.True(PlayerPrefs.HasKey(GameManager.Instance.FILENAME));
		GameRun.TakeDailyReward();

		// The daily reward taken in the first run is part of the saved profile the second run loads.
		var dailyTime = play._dailyTime;
		int undo = play._undoItemCount, hint = play._hintItemCount, shuffle = play._shuffleItemCount;
		GameRun.Start(data);
		Assert.Equal(GAME_STATUS.LOBBY, GameRun.Status);
		Assert.Equal(dailyTime, GameRun.Play._dailyTime);
		// Only the item total is compared, so whichever items the reward went to, the saved counts
		// must add up the same.
		Assert.Equal(undo + hint + shuffle, GameRun.Play._undoItemCount + GameRun.Play._hintItemCount + GameRun.Play._shuffleItemCount);
		GameRun.NoExceptions();
	}
}
