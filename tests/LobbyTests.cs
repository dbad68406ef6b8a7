using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	static GameManager Gm { get { return GameManager.Instance; } }

	static GameObject Ui(string path) { return GameObject.Find("UI Root").transform.Find(path).gameObject; }

	// Saves the profile as the game does and starts again on the same data folder.
	static void Restart(string data)
	{
		Gm.SavePlayInfo();
		GameRun.Start(data);
	}

	[Fact]
	public void DailyRewardGrantsThePickedCardsAndTheNextIsDueADayLater()
	{
		GameRun.Start();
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
	}

	[Fact]
	public void DailyRewardIsDueOnTheDayItWasSetForOrAnyTimeAfter()
	{
		string data = GameRun.ToLobby();
		// the saved due time: tomorrow, now, late yesterday (less than a day ago), three days ago
		foreach (var due in new[] { DateTime.Now.AddDays(1), DateTime.Now, DateTime.Today.AddSeconds(-1), DateTime.Now.AddDays(-3) })
		{
			GameRun.Play.SetDailyTime(due.Ticks);
			Restart(data);
			Assert.Equal(due < DateTime.Now, UIDaily.Instance._popup.activeSelf);
		}
		GameRun.NoExceptions();
	}

	// The Firebase database the stand-in reads: Config/AOS tunables, Config/COMMON/MailBoxCheck, Config/MailBox.
	static void Firebase(string data, string mails)
	{
		string file = System.IO.Path.Combine(data, "firebase.json");
		System.IO.File.WriteAllText(file, ("{'Config':{'AOS':{'Version':'1.0.0','CookingTowerBannerCount':'3','FocusAdmobNewDelay':'0.5'," +
			"'FullBannerCheckCount':'3','MarketUrl':'http://127.0.0.1/market/new','CookingTowerBanner':'1','CookingTowerUrl':'x'," +
			"'BalloonDelay':'90','BalloonWait':'15','FreePointTime':'5','EventStart':'2020-01-13T00:00:00','EventEnd':'2099-01-13T00:00:00'}," +
			"'COMMON':{'MailBoxCheck':'True'},'MailBox':[" + mails + "]}}").Replace('\'', '"'));
		Environment.SetEnvironmentVariable("AOS_FIREBASE_FILE", file);
	}

	static string Mail(int id, string users, string end = "2099-01-01") =>
		"{'DtStart':'2020-01-01','DtEnd':'" + end + "','MailBoxId':" + id + ",'UserIds':[" + users + "],'ItemIds':[1,2],'ItemCnt':[7,4]}";

	[Fact]
	public void RemoteConfigAndMailboxFromFirebaseChangeTheGame()
	{
		string data = GameRun.NewData();    // mail for all, another player's, an expired one, and this player's (the sign-in's local_player)
		Firebase(data, Mail(3, "'All'") + "," + Mail(6, "'someone'") + "," + Mail(7, "'All'", "2021-01-01") + "," + Mail(4, "'x','local_player'"));
		var culture = CultureInfo.CurrentCulture;
		try
		{
			Program.Start(data);
			Application.systemLanguage = SystemLanguage.German;      // a German device: the game takes its culture
			UnityEngine.Random.InitState(7);
			Assert.True(EngineLoop.RunUntil(() => GameRun.SceneName == "Stage" && GameRun.Status != GAME_STATUS.PREPLAY, 3000));
			GameRun.TakeDailyReward();
			Assert.Equal(5, FireBaseDatabaseManager.Instance._freePointTime);
			Assert.Equal("http://127.0.0.1/market/new", Gm._marketUrl);
			Assert.True(Ui("VillagePanel/Object/Event").activeSelf);    // the event window is open
			var popup = UIRewardItemPopup.Instance.transform.Find("popup");
			Assert.True(popup.gameObject.activeSelf);
			Assert.Equal("X 14", popup.Find("Item1/Label").GetComponent<UILabel>().text);    // the two for this player, summed
			int hint = GameRun.Play._hintItemCount, shuffle = GameRun.Play._shuffleItemCount;
			GameRun.Tap(UIRewardItemPopup.Instance, "ClickReward", "");
			Assert.Equal(hint + 14, GameRun.Play._hintItemCount);
			Assert.Equal(shuffle + 8, GameRun.Play._shuffleItemCount);
			Assert.Equal(4, GameRun.Play._mailBoxId);
			Restart(data);    // read once
			Assert.False(UIRewardItemPopup.Instance.transform.Find("popup").gameObject.activeSelf);
			GameRun.NoExceptions();
		}
		finally { Environment.SetEnvironmentVariable("AOS_FIREBASE_FILE", null); CultureInfo.CurrentCulture = culture; }
	}

	// The lobby's free points (a rewarded ad, its cooldown taken as passed) banked into the building by
	// EarlyPointProc, the path a give-up's points take.
	static void FreePoints()
	{
		GameRun.Play.SetFreeCoinDelay(0);
		GameRun.Tap(StageManager.Instance, "ClickAdsPoint", "");
		GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");    // watch the ad
		GameRun.Frames(10);
		GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");    // "you received ... points"
		GameRun.Frames(100);
		GameRun.Tap(IngameUIController.Instance, "ClickEalryPointOk", "");
		GameRun.Frames(300);
	}

	static void TapBuilding()
	{
		GameRun.Tap(UIVillage.Instance._currentAge._building, "ClickComplete", "");
		GameRun.Frames(400);
	}

	// Puts the profile on the completed Stone Age, where a result builds nothing, and starts again.
	static void OnACompletedAge(string data)
	{
		GameRun.Play.SetAge(AGE_KIND.MIDDLE_AGE);
		GameRun.Play.SetSelectedAge(AGE_KIND.STONE_AGE);
		GameRun.Play.SetBestScoreMessagePopup(true);
		Restart(data);
	}

	// A deal won by the game's own shortcut (a win by moves is PlayTests'), its result counted.
	static void Win()
	{
		PlayTests.Deal();
		CardManager.Instance.CheatComplete();
		GameRun.Frames(600);
	}

	[Fact]
	public void PointsRaiseTheBuildingAFinishedAgeUnlocksTheNextAndArrowsBrowseAges()
	{
		string data = GameRun.ToLobby();
		var play = GameRun.Play;
		FreePoints();    // 2000 points fill the first building (2000, age table)
		Assert.Equal((0, 2000, 0), (play._ageLevel, play._ageLevelAddedPoint, StageManager.Instance._point));
		FreePoints();    // the next points wait for a tap on the finished building
		Assert.Equal((1, 0), (play._ageLevel, play._ageLevelAddedPoint));
		TapBuilding();
		Assert.Equal((1, 2000), (play._ageLevel, play._ageLevelAddedPoint));    // carried into level 1 (needs 2500)
		Assert.Equal(GAME_STATUS.LOBBY, GameRun.Status);
		GameRun.NoExceptions();

		play.SetAgeLevel(8);    // the last building (6000), 1000 short
		play.SetAgeLevelAddedPoint(5000);
		Restart(data);
		play = GameRun.Play;
		Assert.Equal((8, 5000), (play._ageLevel, play._ageLevelAddedPoint));
		FreePoints();
		TapBuilding();
		GameRun.Tap(IngameUIController.Instance, "ClickEalryAgeCompleteOk", "");
		GameRun.Frames(400);
		Assert.Equal((AGE_KIND.MIDDLE_AGE, AGE_KIND.MIDDLE_AGE, -1, 0), (play._ageKind, play._selectedAgeKind, play._ageLevel, play._ageLevelAddedPoint));
		Assert.Equal("1_A", CardManager.Instance._aSpr[0].spriteName);    // the new age's card skin
		Assert.StartsWith("MIDDLEAGE", AudioSource.PlayLog[AudioSource.PlayLog.Count - 1]);
		Assert.Contains(APPSFLYER_EVENT.AGE_1, AppsFlyerManager.Instance._events);

		GameRun.Tap(UIVillage.Instance, "ClickLeftArrow", "");    // back to the cleared age's theme
		GameRun.Frames(100);
		Assert.Equal((AGE_KIND.MIDDLE_AGE, AGE_KIND.STONE_AGE, "0_A"), (play._ageKind, play._selectedAgeKind, CardManager.Instance._aSpr[0].spriteName));
		Assert.StartsWith("STONEAGE", AudioSource.PlayLog[AudioSource.PlayLog.Count - 1]);
		GameRun.Tap(UIVillage.Instance, "ClickRightArrow", "");
		GameRun.Frames(100);
		Assert.Equal(AGE_KIND.MIDDLE_AGE, play._selectedAgeKind);
		Restart(data);
		Assert.Equal((AGE_KIND.MIDDLE_AGE, -1), (GameRun.Play._ageKind, GameRun.Play._ageLevel));
		GameRun.NoExceptions();

		play = GameRun.Play;    // the last age's last building (39000), 1000 short
		play.SetAge(AGE_KIND.CHINA_AGE);
		play.SetSelectedAge(AGE_KIND.CHINA_AGE);
		play.SetAgeLevel(8);
		play.SetAgeLevelAddedPoint(38000);
		Restart(data);
		FreePoints();
		TapBuilding();
		Assert.True(Gm._isLastAgeCookingTowerBanner);    // no next age: "You have completed every age!"
		GameRun.Tap(IngameUIController.Instance, "ClickEalryAgeCompleteOk", "");
		GameRun.Frames(400);
		Assert.Equal(AGE_KIND.CHINA_AGE, GameRun.Play._ageKind);
		GameRun.Tap(UIVillage.Instance, "ClickRightArrow", "");    // past the last age: the ad tile
		GameRun.Frames(100);
		var tile = UIVillage.Instance._selectedAge;
		Assert.True(tile._isAdsObj && tile._cookingTower.activeSelf && !tile._object.activeSelf);
		Assert.Equal(MessageManager.Instance.GetMessage(151), tile._cookingTowerContent.text);
		GameRun.Tap(tile, "ClickCookingTower", "");
		Assert.Equal("http://dl.download-link.example/app", Application.OpenedUrls.Last());
		GameRun.NoExceptions();
	}

	[Fact]
	public void LobbyFreePointsForAnAdThenWaitTheirCooldown()
	{
		string data = GameRun.ToLobby();
		int ads = AdsManager.Instance._rewardedShown;
		var lockObj = Ui("BottomPanel/AdsPoint/Lock");
		Assert.False(lockObj.activeSelf);
		FreePoints();
		var play = GameRun.Play;
		Assert.Equal(ads + 1, AdsManager.Instance._rewardedShown);
		Assert.Equal(2000, play._ageLevelAddedPoint);    // the Stone Age's free points, banked into the building
		Assert.InRange(new DateTime(play._freeCoinDelay) - DateTime.Now, TimeSpan.FromMinutes(29), TimeSpan.FromMinutes(30));
		Assert.True(lockObj.activeSelf);
		Assert.Contains(APPSFLYER_EVENT.ADS_POINT, AppsFlyerManager.Instance._events);
		GameRun.NoExceptions();

		Restart(data);    // the cooldown is saved; once it has passed the button opens again
		Assert.True(Ui("BottomPanel/AdsPoint/Lock").activeSelf);
		GameRun.Play.SetFreeCoinDelay(DateTime.Now.AddSeconds(-1).Ticks);
		Restart(data);
		GameRun.Frames(60);
		Assert.False(Ui("BottomPanel/AdsPoint/Lock").activeSelf);
		GameRun.NoExceptions();
	}

	[Fact]
	public void ShareLeaderboardLinksReviewAndAnalyticsGoThroughTheirStandIns()
	{
		string data = GameRun.ToLobby();
		var play = GameRun.Play;
		var stage = StageManager.Instance;
		Assert.Contains("event login", global::Firebase.Analytics.FirebaseAnalytics.Logged);    // the Title's analytics
		Assert.Contains("property sign_up_method=Google", global::Firebase.Analytics.FirebaseAnalytics.Logged);

		GameRun.Tap(stage, "ClickShare", "");    // the screenshot goes to the share sheet
		GameRun.Frames(10);
		Assert.Single(GeneralShare.Instance._sharedFiles);
		Assert.True(System.IO.File.Exists(GeneralShare.Instance._sharedFiles[0]));
		EngineLoop.SetFocus(false);    // back from the share sheet: 500 share points, once a day
		EngineLoop.SetFocus(true);
		GameRun.Frames(5);
		GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");
		GameRun.Frames(300);
		Assert.Equal(500, play._ageLevelAddedPoint);
		Assert.InRange(new DateTime(play._shareCoinDelay) - DateTime.Now.AddDays(1), TimeSpan.FromMinutes(-1), TimeSpan.Zero);
		GameRun.Tap(stage, "ClickShare", "");
		GameRun.Frames(10);
		EngineLoop.SetFocus(false);
		EngineLoop.SetFocus(true);
		GameRun.Frames(300);
		Assert.Equal(2, GeneralShare.Instance._sharedFiles.Count);
		Assert.Equal(500, play._ageLevelAddedPoint);

		// leaderboard, achievements, the Facebook page and the review link
		GameRun.Tap(stage, "ClickRanking", "");
		GameRun.Tap(stage, "ClickAchieve", "");
		Assert.Contains("ShowLeaderBoard", SocialManager.Instance._calls);
		Assert.Contains("ShowAchivement", SocialManager.Instance._calls);
		GameRun.Tap(stage, "ClickFacebook", "");
		GameRun.Tap(stage, "ClickReview", "");
		Assert.Equal(new[] { Gm.CALTETEC_FACEBOOK_URL, "http://dl.shortlink.example/review" }, Application.OpenedUrls);
		OnACompletedAge(data);
		Gm._reviewCount = 2;    // two results before this one: the review prompt on every third
		Win();
		Assert.True(UIReview.Instance._popup.activeSelf);
		GameRun.Tap(UIReview.Instance, "ClickButton", "0");    // rate now: the store page, never asked again
		Assert.True(GameRun.Play._isRating);
		Assert.Equal(Gm._marketUrl, Application.OpenedUrls.Last());
		GameRun.NoExceptions();
	}

	[Fact]
	public void DailyMissionsComeAtMidnightProgressFromGiveUpsAndResultsAndRewardOnceAllAreMet()
	{
		string data = GameRun.ToLobby();
		var play = GameRun.Play;
		var mission = UIDailyMission.Instance;
		Assert.Equal(DateTime.Today.AddDays(1).Ticks, play._dailyMissionTime);
		// seed 7 picks: 3,000 points, 2 wins, 2 wins in a row (mission table, level 1)
		Assert.Equal("Earn 3,000 points|Win 2 games|Win 2 games in a row", string.Join("|", mission._title[0].text, mission._title[1].text, mission._title[2].text));
		FreePoints();    // points banked as a give-up banks them count toward the point mission
		Assert.Equal("2,000 / 3,000", mission._pointsLabel[0].text);
		OnACompletedAge(data);
		play = GameRun.Play;
		mission = UIDailyMission.Instance;
		for (int i = 0; i < 2; i++)    // two wins
		{
			Win();
			GameRun.Tap(IngameUIController.Instance, "ClickDoneResult", "0");
			Assert.True(EngineLoop.RunUntil(() => mission._popup.activeSelf || GameRun.Status == GAME_STATUS.LOBBY, 900), "" + GameRun.Status);
			GameRun.Frames(5);
		}
		Assert.Equal("3,000 / 3,000|2 / 2|2 / 2", string.Join("|", mission._pointsLabel[0].text, mission._pointsLabel[1].text, mission._pointsLabel[2].text));
		Assert.True(mission._popup.activeSelf && mission._getBtn.gameObject.activeSelf);    // back in the lobby the reward is offered
		int hint = play._hintItemCount, undo = play._undoItemCount, shuffle = play._shuffleItemCount;
		GameRun.Tap(mission, "GetReward", "");
		GameRun.Tap(UIReward.Instance, "ClickReward", "");
		Assert.Equal((hint + 5, undo + 5, shuffle + 5), (play._hintItemCount, play._undoItemCount, play._shuffleItemCount));
		Assert.True(play._isGetRewardDailyMission);
		Assert.Contains(APPSFLYER_EVENT.DAILYMISSION, AppsFlyerManager.Instance._events);
		GameRun.NoExceptions();

		play.SetDailyMissionTime(DateTime.Now.AddMinutes(-1).Ticks);    // past midnight: new missions
		Restart(data);
		play = GameRun.Play;
		Assert.True(UIDailyMission.Instance._popup.activeSelf);
		Assert.Equal(DateTime.Today.AddDays(1).Ticks, play._dailyMissionTime);
		Assert.Equal((0, false), (play._currentDailyPoint, play._isGetRewardDailyMission));
		GameRun.NoExceptions();
	}

	static EventCard[] EventCards() { return UnityEngine.Object.FindObjectsOfType<EventCard>().Where(c => c.gameObject.activeInHierarchy).ToArray(); }

	static void Pick(params EventCard[] cards)
	{
		foreach (var c in cards)
		{
			c.gameObject.SendMessage("OnClick");
			GameRun.Frames(40);
		}
		GameRun.Frames(30);
	}

	static void StartStage()
	{
		GameRun.Tap(UIEvent.Instance, "ClickStart", "");
		Assert.True(EngineLoop.RunUntil(() => EventCardManager.Instance._isEventGameStart, 1000));
	}

	// Matches every pair, then the result's done button; back to the event popup.
	static void ClearStage()
	{
		foreach (var pair in EventCards().GroupBy(c => c._id)) Pick(pair.ToArray());
		Assert.Equal(GAME_STATUS.END, GameRun.Status);
		GameRun.Frames(300);
		GameRun.Tap(EventCardManager.Instance, "GameOver", "");
		GameRun.Frames(150);
	}

	static void WrongPair()
	{
		var cards = EventCards();
		Pick(cards[0], cards.First(c => c._id != cards[0]._id));
	}

	[Fact]
	public void HeartEventStagesHeartsRewardsAndAFailedGroupGoingBackToItsStart()
	{
		string data = GameRun.NewData();
		Firebase(data, "");    // the event window is open
		try
		{
			GameRun.ToLobby(data);
			var ev = GameRun.Play._eventInfo;
			Assert.True(Ui("VillagePanel/Object/Event").activeSelf);
			GameRun.Tap(UIEvent.Instance, "OpenPopup", "");
			StartStage();
			Assert.Equal(6, EventCards().Length);    // stage 0: 3 x 2 (event table)
			WrongPair();
			Assert.Equal(2, ev.i32CPoint);    // a wrong pair costs a heart
			ClearStage();
			Assert.Equal((1, 3), (ev.i32StageID, ev.i32CPoint));
			for (int i = 1; i < 5; i++)
			{
				StartStage();
				ClearStage();
			}
			Assert.Equal(5, ev.i32StageID);    // the fifth stage's reward: 2 of each item
			Assert.Equal("X 2", UIEvent.Instance._itemLabels[0].text);
			int hint = GameRun.Play._hintItemCount;
			GameRun.Tap(UIEvent.Instance, "ClickRewardItem", "");
			Assert.Equal(hint + 2, GameRun.Play._hintItemCount);
			Assert.Contains(APPSFLYER_EVENT.EVENT_1, AppsFlyerManager.Instance._events);

			StartStage();
			ClearStage();
			StartStage();    // stage 6: three wrong pairs fail it, the group restarts at stage 5
			for (int i = 0; i < 3; i++) WrongPair();
			Assert.Equal((GAME_STATUS.END, 0), (GameRun.Status, ev.i32CPoint));
			GameRun.Tap(EventCardManager.Instance, "ClickFailPopup", "");    // an ad retry is offered; declined
			GameRun.Tap(EventCardManager.Instance, "CloseFailPopup", "");
			GameRun.Frames(60);
			Assert.Equal((5, 3), (ev.i32StageID, ev.i32CPoint));
			Restart(data);
			Assert.Equal(5, GameRun.Play._eventInfo.i32StageID);
			GameRun.NoExceptions();
		}
		finally { Environment.SetEnvironmentVariable("AOS_FIREBASE_FILE", null); }
	}

	// Taps the column tops, the waste and the stock in turn (turning the waste over once the stock
	// is drawn) until a move scores.
	static void Score()
	{
		var cards = CardManager.Instance;
		for (int i = 0; StageManager.Instance._point == 0; i++)
		{
			Assert.True(i < 400, "no scoring move");
			var card = i % 9 < 7 ? cards.LineCardList[i % 9].LastOrDefault() : i % 9 == 7 ? cards._appear1Card : cards.AppearCardList.LastOrDefault(c => c._status == CARD_STATUS.BACK);
			if (card != null) PlayTests.Click(card);
			else if (i % 9 == 8) { cards.gameObject.SendMessage("ResetAppearCard", false); PlayTests.Settle(); }
		}
	}

	// Lets the game clock run, ten times faster than real, until it has counted the given seconds.
	static void PlayFor(float seconds)
	{
		Time.timeScale = 10f;
		Assert.True(EngineLoop.RunUntil(() => StageManager.Instance._gameTime >= seconds, 20000));
		Time.timeScale = 1f;
	}

	[Fact]
	public void InGameAdsDoubleTheThirdGiveUpAndAResultAndTheBalloonGivesAnItem()
	{
		GameRun.ToLobby();
		var ui = IngameUIController.Instance;
		var play = GameRun.Play;
		var ads = AdsManager.Instance;
		var chance = UIDoublePointChance.Instance;
		int points, added, shown;
		for (int i = 1; i <= 3; i++)    // three give-ups: the third offers double points for an ad
		{
			PlayTests.Deal();
			Score();
			(points, added, shown) = (StageManager.Instance._point, play._ageLevelAddedPoint, ads._rewardedShown);
			GameRun.Tap(StageManager.Instance, "ClickPause", "");
			GameRun.Tap(ui, "ClickDone", "");
			Assert.Equal(i == 3, chance._popup.activeSelf);
			if (i == 3)
				GameRun.Tap(chance, "ClickDoublePoint", "");
			GameRun.Frames(200);
			GameRun.Tap(ui, "ClickEalryPointOk", "");
			Assert.True(EngineLoop.RunUntil(() => GameRun.Status == GAME_STATUS.LOBBY, 900));
			GameRun.Frames(5);
			Assert.Equal((i == 3 ? 2 : 1) * points, play._ageLevelAddedPoint - added);
			Assert.Equal(i == 3 ? 1 : 0, ads._rewardedShown - shown);
		}

		PlayTests.Deal();
		Score();        // the first move starts the clock
		PlayFor(90);    // the balloon comes after 90 s of play (BalloonDelay)
		Assert.True(ui._isBalloonOn);
		GameRun.Frames(30);
		(int undo, shown) = (play._undoItemCount, ads._rewardedShown);
		GameRun.Tap(ui, "ClickBonusBalloon", "");
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "");    // watch an ad for the bonus
		GameRun.Frames(5);
		Assert.Equal("1 Undo", UIBalloonBonus.Instance._itemLabel.text);    // the seed's draw
		GameRun.Tap(UIBalloonBonus.Instance, "ClickOk", "");
		Assert.Equal(undo + 1, play._undoItemCount);
		Assert.Equal(shown + 1, ads._rewardedShown);
		Assert.Contains(APPSFLYER_EVENT.BALLOON_REWARD, AppsFlyerManager.Instance._events);

		PlayFor(601);    // past ten minutes a win earns no time bonus, so its points stay in the first building
		(points, added, shown) = (StageManager.Instance._point, play._ageLevelAddedPoint, ads._rewardedShown);
		CardManager.Instance.CheatComplete();    // the game's own shortcut to a win (a win by moves is PlayTests')
		GameRun.Frames(600);
		GameRun.Tap(ui, "ClickResultPointOk", "");
		GameRun.Frames(600);
		int result = play._ageLevelAddedPoint - added;
		Assert.True(result > points, "" + result);
		GameRun.Tap(ui, "ClickDouble", "");
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "");    // x2 for an ad: the result's points again
		GameRun.Frames(600);
		Assert.Equal(2 * result, play._ageLevelAddedPoint - added);
		Assert.Equal(shown + 1, ads._rewardedShown);
		GameRun.NoExceptions();
	}
}
