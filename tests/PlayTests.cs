using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static CardManager Cards { get { return CardManager.Instance; } }
	static StageManager Stage { get { return StageManager.Instance; } }

	/// <summary>Waits until the cards stand still and input is open again.</summary>
	static void Settle()
	{
		Assert.True(EngineLoop.RunUntil(() => !Cards._isCardShuffle && !Cards._isCardProcessing && GameManager.Instance.CAN_CLICK, 3000), "cards still moving");
		GameRun.Frames(30);
		GameRun.NoExceptions();
	}

	/// <summary>Lobby -> tap to play -> the deal is laid out.</summary>
	static void Deal()
	{
		GameObject.Find("TapToPlay").SendMessage("OnClick");
		Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
		Settle();
	}

	/// <summary>A tap on a card: press and release without a drag.</summary>
	static void Click(CCard card)
	{
		card.gameObject.SendMessage("OnPress", true);
		card.gameObject.SendMessage("OnPress", false);
		Settle();
	}

	static CCard Stock { get { return Cards.AppearCardList.Last(c => c._status == CARD_STATUS.BACK); } }

	static string Layout()
	{
		return string.Join(" ", Cards.LineCardList.Concat(new[] { Cards.AppearCardList }).SelectMany(l => l.Select(c => c._poolName + "" + c._cardNum + c._status)));
	}

	[Fact]
	public void J5_TapToPlayDealsAndRetryDealsTheSameLayout()
	{
		GameRun.ToLobby();
		Deal();
		Assert.Equal(52, Cards.WholeCardList.Count);
		Assert.Equal(52, Cards.WholeCardList.Select(c => c._poolName + "" + c._cardNum).Distinct().Count());
		Assert.Equal(Enumerable.Range(1, 7), Cards.LineCardList.Select(l => l.Count));
		Assert.All(Cards.LineCardList, l => Assert.Equal(l.Count - 1, l.FindIndex(c => c._status == CARD_STATUS.FRONT)));
		Assert.Equal(24, Cards.AppearCardList.Count);
		Assert.Equal(0, Stage._point);
		Assert.Equal(0, (int)Stage._gameTime);
		string layout = Layout();
		int checks = AdmobManager.Instance._fullBannerChecks;
		Click(Stock);
		Assert.NotEqual(layout, Layout());

		GameRun.Tap(IngameUIController.Instance, "ClickRetry");
		Settle();
		Assert.Equal(layout, Layout());
		Assert.Equal(checks + 1, AdmobManager.Instance._fullBannerChecks);
		Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
	}
}
