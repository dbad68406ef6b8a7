/*
 * Boots the game once and checks that GameData answers the query strings the game itself issues
 * against its tables.
 */
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void GameDataAnswersTheGamesOwnQueries()
	{
		GameRun.Start();
		var data = GameData.Instance;
		var ageCount = data.GetGameData("select * from system where name = agecount");
		Assert.Single(ageCount);
		// The row's value is read as text and parsed to an int, so it must equal the age count
		// GameManager holds.
		Assert.Equal(GameManager.Instance._systeAgeCount, System.Convert.ToInt32(ageCount[0]["value"].ToString()));
		var age = data.GetGameData("select * from age where id = '1'");
		Assert.NotEmpty(age);
		Assert.All(age, row => Assert.Equal("1", row["id"].ToString()));
		// An id with no rows gives an empty result, not null.
		Assert.Empty(data.GetGameData("select * from age where id = '99'"));
		Assert.NotEmpty(data.GetGameData("select * from message"));
	}
}
