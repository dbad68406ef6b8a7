using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static CardManager Cards { get { return CardManager.Instance; } }
	static StageManager Stage { get { return StageManager.Instance; } }

	/// <summary>Waits until the cards stand still and input is open again.</summary>
	internal static void Settle()
	{
		Assert.True(EngineLoop.RunUntil(() => GameRun.Status == GAME_STATUS.PLAY && !Cards._isCardShuffle && !Cards._isCardProcessing && Cards._appearThreeCardCount == 0 && GameManager.Instance.CAN_CLICK, 3000), "cards still moving");
		GameRun.Frames(30);
		GameRun.NoExceptions();
	}

	/// <summary>Lobby -> tap to play -> the deal is laid out. Seed 1 deals the columns' tops C6 D2 H7 D10 H13 C3 S4
	/// and the stock draws D4 H11 H3, then D7 S1 D1; seed 2 deals the deck file's other deal.</summary>
	internal static void Deal(int seed = 1)
	{
		Random.InitState(seed);
		GameObject.Find("TapToPlay").SendMessage("OnClick");
		Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
		Settle();
	}

	/// <summary>A tap on a card: press and release without a drag.</summary>
	internal static void Click(CCard card)
	{
		card.gameObject.SendMessage("OnPress", true);
		card.gameObject.SendMessage("OnPress", false);
		Settle();
	}

	/// <summary>A drag: press, move the pointer until the card lies on the target, touch it, release.</summary>
	static void Drag(CCard card, Component target)
	{
		card.gameObject.SendMessage("OnPress", true);
		Input.mousePosition += (target.transform.position - card.transform.position) * (Screen.height / 2f);
		card.gameObject.SendMessage("OnDrag", new Vector2(0, 0));
		card.gameObject.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
		card.gameObject.SendMessage("OnPress", false);
		Settle();
	}

	static CCard Top(int column) { return Cards.LineCardList[column].Last(); }
	static string Name(CCard c) { return c._poolName.ToString()[0] + "" + c._cardNum; }

	/// <summary>Draws until the stock is empty, then taps the empty stock to turn the waste over.</summary>
	static void Recycle()
	{
		while (Cards.AppearCardList.Any(c => c._status == CARD_STATUS.BACK))
			Click(Stock);
		Cards.gameObject.SendMessage("ResetAppearCard", false);
		Settle();
	}

	/// <summary>The profile as saved in the prefs, read the way the game loads it.</summary>
	static CPlayerData Saved()
	{
		return JsonUtility.FromJson<CPlayerData>(ConvertData.LoadData(EncryptedPlayerPrefs.GetString(GameManager.Instance.FILENAME)));
	}

	static CCard Stock { get { return Cards.AppearCardList.Last(c => c._status == CARD_STATUS.BACK); } }

	static string Layout()
	{
		return string.Join(" ", Cards.LineCardList.Concat(new[] { Cards.AppearCardList }).SelectMany(l => l.Select(c => c._poolName + "" + c._cardNum + c._status)));
	}

	[Fact]
	public void TapToPlayDealsAndRetryDealsTheSameLayout()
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
		Click(Stock);
		Assert.NotEqual(layout, Layout());

		GameRun.Tap(IngameUIController.Instance, "ClickRetry");
		Settle();
		Assert.Equal(layout, Layout());
		Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
	}

	[Fact]
	public void DragsTapsDrawsAndRecycleMoveTheCards()
	{
		GameRun.ToLobby();
		Deal();
		Drag(Top(0), Top(2));                          // C6 on H7
		Assert.Empty(Cards.LineCardList[0]);
		Drag(Top(5), Top(2));                          // C3 on C6: same colour, goes back
		Assert.Equal("C3", Name(Top(5)));
		Drag(Top(4), Cards._botBase[0]);               // H13 to the empty column, C1 turns face up
		Assert.Equal("H13", Name(Top(0)));
		Click(Top(4));                                 // C1 taps to a foundation, H2 turns face up
		Assert.Equal("C1", Name(Cards.ResultCardList.Single(l => l.Count > 0)[0]));
		Click(Stock);                                  // draws three: D4 H11 H3, H3 playable
		Assert.Equal(3, Cards.AppearCardList.Count(c => c._status == CARD_STATUS.FRONT));
		Drag(Cards._appear1Card, Top(6));              // H3 on S4
		Assert.Equal("H3", Name(Top(6)));
		Assert.Equal(120, Stage._point);               // two cards turned (+10 each), one to a foundation (+100)
		Recycle();                                     // a card was played from this pass: no penalty
		Assert.All(Cards.AppearCardList, c => Assert.Equal(CARD_STATUS.BACK, c._status));
		Assert.Equal(23, Cards.AppearCardList.Count);
		Assert.Equal(120, Stage._point);
		Recycle();                                     // a pass without a play: -40
		Assert.Equal(80, Stage._point);
	}

	[Fact]
	public void UndoTakesBackTheMovesAndTheirScoreAndSpendsItems()
	{
		GameRun.ToLobby();
		Deal();
		int undo = GameRun.Play._undoItemCount;
		Drag(Top(1), Top(5));                          // D2 on C3, D6 turns face up
		Assert.Equal(10, Stage._point);
		Click(Stock);
		GameRun.Tap(Cards, "ClickUndo", "0");          // the three drawn cards go back
		Settle();
		Assert.All(Cards.AppearCardList, c => Assert.Equal(CARD_STATUS.BACK, c._status));
		GameRun.Tap(Cards, "ClickUndo", "0");
		Settle();
		Assert.Equal("D2", Name(Top(1)));
		Assert.Equal(CARD_STATUS.BACK, Cards.LineCardList[1][0]._status);
		Assert.Equal("C3", Name(Top(5)));
		Assert.Equal(0, Stage._point);
		Assert.Equal(undo - 2, GameRun.Play._undoItemCount);
		Assert.Equal(undo - 2, Saved()._undoItemCount);
	}

	static POOL_NAME[] Hints() { return Object.FindObjectsOfType<CHintCard>().Where(h => h.gameObject.activeSelf).Select(h => h._poolName).ToArray(); }

	[Fact]
	public void HintShowsAMoveOrNoMoreHint()
	{
		GameRun.ToLobby();
		Deal(2);                                       // no move on the table and nothing drawn yet
		int hint = GameRun.Play._hintItemCount;
		Assert.Null(GameObject.Find("NoMoreHint/Label"));
		GameRun.Tap(Cards, "ClickHint", "0");
		Assert.NotNull(GameObject.Find("NoMoreHint/Label"));
		Assert.Empty(Hints());
		Assert.Equal(hint, GameRun.Play._hintItemCount);
		Click(Stock);                                  // S2 H8 C5: C5 goes on H6
		GameRun.Tap(Cards, "ClickHint", "0");
		Assert.True(Cards._isHIntPlay);
		Assert.Equal(POOL_NAME.CLOVERHINT, Hints().Single());
		Assert.Equal(hint - 1, Saved()._hintItemCount);
		Drag(Cards._appear1Card, Top(0));              // a move ends the hint
		Assert.False(Cards._isHIntPlay);
	}

	[Fact]
	public void HintOrderPutsAWasteAceBeforeColumnMoves()
	{
		GameRun.ToLobby();
		Deal();
		GameRun.Tap(Cards, "ClickHint", "0");
		Assert.Equal(POOL_NAME.CLOVERHINT, Hints().Single());    // C6 on H7, the first column's move
		Click(Stock);
		Click(Stock);                                            // D1 drawn
		GameRun.Tap(Cards, "ClickHint", "0");
		Assert.Equal(POOL_NAME.DIAMONDHINT, Hints().Single());
	}

	[Fact]
	public void ShuffleKeepsTheCardsAndPutsAPlayableCardNext()
	{
		GameRun.ToLobby();
		Deal();
		int shuffle = GameRun.Play._shuffleItemCount;
		Drag(Top(0), Top(2));                                    // C6 on H7: one move to forget
		var tops = Cards.LineCardList.Skip(1).Select(l => Name(l.Last())).ToArray();
		string stock = string.Join(" ", Cards.AppearCardList.Select(Name));
		GameRun.Tap(Cards, "ClickShuffle", "0");
		Settle();
		Assert.Equal(52, Cards.WholeCardList.Select(Name).Distinct().Count());
		Assert.Equal(24, Cards.AppearCardList.Count(c => c._status == CARD_STATUS.BACK));
		Assert.Equal(tops, Cards.LineCardList.Skip(1).Select(l => Name(l.Last())));
		Assert.NotEqual(stock, string.Join(" ", Cards.AppearCardList.Select(Name)));
		Assert.Empty(Cards.MoveInfoStack);
		Assert.Equal(shuffle - 1, Saved()._shuffleItemCount);
		Click(Stock);
		var drawn = Cards._appear1Card;
		Click(drawn);                                            // the drawn card has somewhere to go
		Assert.NotEqual(CARD_POSITION.TOP, drawn._position);
	}

	[Fact]
	public void WithNoItemLeftUndoHintAndShuffleOfferTheShop()
	{
		GameRun.ToLobby();
		Deal();
		var play = GameRun.Play;
		play.SetUndoItem(-play._undoItemCount);
		play.SetHintItem(-play._hintItemCount);
		play.SetShuffleItem(-play._shuffleItemCount);
		Drag(Top(0), Top(2));
		foreach (var button in new[] { "ClickUndo", "ClickHint", "ClickShuffle" })
		{
			GameRun.Tap(Cards, button, "0");
			Assert.True(MessagePopupManager.Instance._isMessagePopup, button);
			GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "0");
			Assert.Equal(GAME_STATUS.SHOP, GameRun.Status);
			GameRun.Tap(UIShop.Instance, "Close", "0");
			Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
		}
		Assert.Equal("C6", Name(Top(2)));
		GameRun.NoExceptions();
	}

	[Fact]
	public void BackKeyPausesAndGivingUpBanksThePoints()
	{
		GameRun.ToLobby();
		GameRun.Play.SetWinningStreak(3);
		Deal();
		Drag(Top(1), Top(5));                                    // 10 points
		Input.PressKey(KeyCode.Escape);
		GameRun.Frames(2);
		Assert.Equal(GAME_STATUS.PAUSE, GameRun.Status);
		Assert.Equal(0f, Time.timeScale);
		GameRun.Tap(IngameUIController.Instance, "ClickResume", "0");
		Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
		Assert.Equal(1f, Time.timeScale);
		GameRun.Tap(Stage, "ClickPause", "0");
		int points = GameRun.Play._ageLevelAddedPoint;
		GameRun.Tap(IngameUIController.Instance, "ClickDone", "0");    // with a streak running it asks first
		Assert.Equal(3, Saved()._winningStreakPoint);
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "0");
		GameRun.Frames(200);
		GameRun.Tap(IngameUIController.Instance, "ClickEalryPointOk", "0");
		Assert.True(EngineLoop.RunUntil(() => GameRun.Status == GAME_STATUS.LOBBY, 600), "" + GameRun.Status);
		Assert.Equal(points + 10, Saved()._ageLevelAddedPoint);
		Assert.Equal(0, Saved()._winningStreakPoint);
		GameRun.NoExceptions();
	}

	[Fact]
	public void SwitchingToDrawOneAfterAnAdDealsADrawOneGame()
	{
		GameRun.ToLobby();
		Deal();
		int ads = AdsManager.Instance._rewardedShown;
		GameRun.Tap(Stage, "ClickGameMode", "0");
		GameRun.Tap(UINewGameCardChange.Instance, "ClickNewGameCardChange", "0");
		Settle();
		Assert.Equal(ads + 1, AdsManager.Instance._rewardedShown);
		Assert.Equal(GAME_KIND.ONE, Stage._gameKind);
		Assert.Equal(GAME_KIND.ONE, Saved()._preGameKind);
		Assert.Equal(GAME_STATUS.PLAY, GameRun.Status);
		Assert.Equal(24, Cards.AppearCardList.Count(c => c._status == CARD_STATUS.BACK));
		Click(Stock);                                            // draws one
		Assert.Equal(1, Cards.AppearCardList.Count(c => c._status == CARD_STATUS.FRONT));
		Assert.Same(Cards._appear1Card, Cards.AppearCardList.Single(c => c._status == CARD_STATUS.FRONT));
	}

	[Fact]
	public void ADealSavedOnFocusLossIsResumedByTheNextStart()
	{
		string data = GameRun.ToLobby();
		Deal();
		Drag(Top(1), Top(5));
		Click(Stock);
		string layout = Layout();
		int moves = Cards.MoveInfoStack.Count;
		EngineLoop.SetFocus(false);
		GameRun.Start(data);
		Settle();
		Assert.Equal(layout, Layout());
		Assert.Equal(10, Stage._point);
		Assert.Equal(moves, Cards.MoveInfoStack.Count);
		GameRun.Tap(Cards, "ClickUndo", "0");
		Settle();
		Assert.All(Cards.AppearCardList, c => Assert.Equal(CARD_STATUS.BACK, c._status));
	}

	[Fact]
	public void BannerAndInterstitialsGoThroughTheAdStandInAndPlayGoesOn()
	{
		GameRun.ToLobby();
		Assert.True(AdmobManager.Instance._bannerShown);
		int checks = AdmobManager.Instance._fullBannerChecks, shown = AdsManager.Instance._fullBannerRequests;
		Deal();
		Assert.Equal(checks + 1, AdmobManager.Instance._fullBannerChecks);
		EngineLoop.SetFocus(false);
		EngineLoop.SetFocus(true);                               // back in the game: paused, an interstitial asked for
		GameRun.Frames(2);
		Assert.Equal(shown + 1, AdsManager.Instance._fullBannerRequests);
		GameRun.Tap(IngameUIController.Instance, "ClickResume", "0");
		Drag(Top(1), Top(5));
		Assert.Equal("D2", Name(Top(5)));
		GameRun.Tap(IngameUIController.Instance, "ClickRetry");  // the second deal
		Settle();
		string layout = Layout();
		Click(Stock);
		string drawn = Layout();
		GameRun.Tap(IngameUIController.Instance, "ClickRetry");  // the third: an interstitial shows and the deal waits for it
		Assert.True(AdsManager.Instance._adColonyFullBannerShow);
		Assert.Equal(drawn, Layout());
		Assert.True(EngineLoop.RunUntil(() => Cards._isCardShuffle, 300));  // it closes, the deal goes on
		Settle();
		Assert.Equal(layout, Layout());
		GameRun.Play.SetNoBanner(true);                          // a no-ads profile gets none
		shown = AdsManager.Instance._fullBannerRequests;
		for (int i = 0; i < 3; i++) { GameRun.Tap(IngameUIController.Instance, "ClickRetry"); Settle(); }
		Assert.Equal(shown, AdsManager.Instance._fullBannerRequests);
	}

	/// <summary>Moves found by a solver for seed 1's draw-three deal (Deck/ThreeCard/44.txt, its first): a number draws that many times (turning the waste over when the
	/// stock is out), "fX" taps column X or the waste (w) to a foundation, "wY" drags the waste onto column Y, and
	/// "XkY" drags column X's card k (a = 0) and those on it onto column Y.</summary>
	const string Solution = "1b5 2 fw f5 fw 6 w2 2 w6 1 w1 fw 5 w1 5f1 f5 3d5 f3 4 fw 9 w6 6h3 f6 6f0 3b0 4 w6 1 w6 1a3 4e1 f4 f0 f4 f0 f3 f0 f3 " +
		"6e4 4b1 1 w4 4 w4 f3 f2 f4 0a2 w0 5 w1 2c1 4 w2 4 w0 5d0 4a0 5c4 w5 fw f1 f3 1 w3 w5 w5 2b5 f2 1 w2 5b2 f3 1h2 f1 f0 2g1 f2 f0 1f2 f1 f5 2e1 f2 f6 6c4 f6";

	static void Replay(string moves)
	{
		foreach (string m in moves.Split(' '))
		{
			int n;
			if (int.TryParse(m, out n))
				for (int i = 0; i < n; i++)
				{
					if (Cards.AppearCardList.Any(c => c._status == CARD_STATUS.BACK)) Click(Stock);
					else { Cards.gameObject.SendMessage("ResetAppearCard", false); Settle(); }
				}
			else if (m[0] == 'f') Click(m[1] == 'w' ? Cards._appear1Card : Top(m[1] - '0'));
			else
			{
				int to = m[m.Length - 1] - '0';
				Drag(m[0] == 'w' ? Cards._appear1Card : Cards.LineCardList[m[0] - '0'][m[1] - 'a'], Cards.LineCardList[to].Count > 0 ? Top(to) : (Component)Cards._botBase[to]);
			}
		}
	}

	[Fact]
	public void ACompletedAgeDealsFromItsNoticesOkAndItsResultShowsTheNewBestScore()
	{
		string data = GameRun.ToLobby();
		GameRun.Play.SetAge(AGE_KIND.MIDDLE_AGE);                // the Stone Age completed, browsed back to
		GameRun.Play.SetSelectedAge(AGE_KIND.STONE_AGE);
		GameManager.Instance.SavePlayInfo();
		GameRun.Start(data);
		Random.InitState(1);
		GameObject.Find("TapToPlay").SendMessage("OnClick");
		Assert.Equal(MessageManager.Instance.GetMessage(57), GameRun.PopupText);
		GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");
		Settle();
		Replay(Solution);
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "0");
		Assert.True(EngineLoop.RunUntil(() => GameRun.Status == GAME_STATUS.RESULT, 3000), "" + GameRun.Status);
		GameRun.Frames(600);
		Assert.True(GameRun.Play._bestScore > 0);
		Assert.Equal(GameRun.Play._bestScore.ToString("#,##0"), GameObject.Find("UI Root").transform.Find("ResultPanel/popup/EndObj/SecontBtns/BestScore").GetComponent<UILabel>().text);
		GameRun.NoExceptions();
	}

	[Fact]
	public void AWinByMovesAutoCompletesScoresAndBanksTheResult()
	{
		GameRun.ToLobby();
		GameRun.Play.SetWinningStreak(2);                        // two games won in a row before this one
		Deal();
		Replay(Solution);                                        // no card left face down: auto-complete is offered
		Assert.Equal(MessageManager.Instance.GetMessage(27), GameRun.PopupText);
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "0");
		Assert.True(EngineLoop.RunUntil(() => GameRun.Status == GAME_STATUS.RESULT, 3000), "" + GameRun.Status);
		Assert.All(Cards.ResultCardList, l => Assert.Equal(13, l.Count));
		Assert.InRange(Stage._gameTime, 90.01f, 100f);           // the step up to 100 s pays 5500
		// + time bonus, + 20 % for draw three, then the streak of 3 adds (bonus 10 + 3 - 2) %
		int sum = Stage._point + 5500, three = Mathf.CeilToInt(sum * 0.2f), total = Mathf.CeilToInt((sum + three) * (1f + (10 + 3 - 2) * 0.01f));
		GameRun.Frames(600);
		var result = GameObject.Find("UI Root").transform.Find("ResultPanel/popup/EndObj/");
		System.Func<string, string> label = path => result.Find(path).GetComponent<UILabel>().text;
		Assert.Equal(("5,500", three.ToString("#,##0"), (total - sum - three).ToString("#,##0"), total.ToString("#,##0")),
			(label("FirstBtns/PointBack/TimeBonus/Title/icon/Label"), label("FirstBtns/PointBack/3CardBonus/Title/icon/Label"),
			label("FirstBtns/PointBack/WinningStreakBonus/Title/icon/Label"), label("SecontBtns/DoubleCoin/Coin/Label")));
		// the streak with this win is the new best streak, then the new best score: both reported
		Assert.Equal(new[] { "ReportScore LEADERBOARD_ID_PLACEHOLDER 3", "ReportScore LEADERBOARD_ID_PLACEHOLDER " + total }, SocialManager.Instance._calls.Skip(SocialManager.Instance._calls.Count - 2));
		GameRun.Tap(IngameUIController.Instance, "ClickResultPointOk", "0");
		for (int i = 0; i < 20 && Stage._point > 0; i++)         // each finished building waits for a tap
		{
			GameRun.Frames(150);
			GameRun.Tap(UIVillage.Instance._currentAge._building, "ClickComplete", "");
		}
		Assert.Equal(0, Stage._point);
		GameRun.Frames(100);
		var saved = Saved();                                     // 2000+2500+3000+3500 built (age table), the rest on the fifth
		Assert.Equal((3, 3, total, 4, total - 11000), (saved._winningStreakPoint, saved._bestWinningStreak, saved._bestScore, saved._ageLevel, saved._ageLevelAddedPoint));
		GameRun.NoExceptions();
	}
}
