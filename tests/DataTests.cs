using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void ProfileChangedByTheGameIsSavedAndReadBack()
	{
		GameRun.ToLobby();
		var play = GameRun.Play;
		play.SetUndoItem(3);
		play.SetAge(AGE_KIND.STONE_AGE + 1);
		play.SetAgeLevelAddedPoint(1234);
		play.SetWinningStreak(4);
		play.SetCardPos(CARD_POS.LEFT);
		GameManager.Instance.SavePlayInfo();

		GameManager.Instance.LoadPlayInfo();
		var back = GameManager.Instance._playData;
		Assert.NotSame(play, back);
		Assert.Equal(play._undoItemCount, back._undoItemCount);
		Assert.Equal(play._ageKind, back._ageKind);
		Assert.Equal(play._ageLevelAddedPoint, back._ageLevelAddedPoint);
		Assert.Equal(play._winningStreakPoint, back._winningStreakPoint);
		Assert.Equal(CARD_POS.LEFT, back._cardPos);
		Assert.Equal(play._dailyTime, back._dailyTime);
	}

	[Fact]
	public void GameDataAnswersTheGamesOwnQueries()
	{
		GameRun.Start();
		var data = GameData.Instance;
		var ageCount = data.GetGameData("select * from system where name = agecount");
		Assert.Single(ageCount);
		Assert.Equal(GameManager.Instance._systeAgeCount, System.Convert.ToInt32(ageCount[0]["value"].ToString()));
		var age = data.GetGameData("select * from age where id = '1'");
		Assert.NotEmpty(age);
		Assert.All(age, row => Assert.Equal("1", row["id"].ToString()));
		Assert.Empty(data.GetGameData("select * from age where id = '99'"));
		Assert.NotEmpty(data.GetGameData("select * from message"));
	}
}
