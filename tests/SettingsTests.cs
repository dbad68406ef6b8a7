/*
 * Drives the running game and checks the lobby windows: sound switches, the language arrows, the
 * popup queue and back key, lobby music, the shop, privacy consent, the record cards' keys, and
 * cloud saves over FTP. Most tests reach the lobby with GameRun.ToLobby and act through
 * GameRun.Tap, which takes a component or object and a handler name. They advance with
 * GameRun.Frames or Until, then restart with GameRun.Start on the same data folder to check what
 * was saved. Each test calls GameRun.NoExceptions.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Reads SoundManager's private _audioMixer array by reflection and returns the named exposed
	/// parameter of mixer i; the tests use index 0 for BGM and 1 for the effects.
	/// </summary>
	static float Mixer(int i, string name)
	{
		var mixers = (AudioMixer[])typeof(SoundManager).GetField("_audioMixer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.Instance);
		mixers[i].GetFloat(name, out float v);
		return v;
	}

	[Fact]
	public void SettingsSwitchSoundLanguageAndCardSideAndSaveThem()
	{
		string data = GameRun.ToLobby();
		var config = UIConfig.Instance;
		// Opening the settings puts the game in POPUP status, and a new profile's language label
		// reads ENGLISH.
		GameRun.Tap(config, "Open", "0");
		Assert.True(config._popup.activeSelf);
		Assert.Equal(GAME_STATUS.POPUP, GameRun.Status);
		Assert.Equal("ENGLISH", config._languagelabel.text);

		// Each tap turns its sound off: the pref is saved as 0 and the mixer parameter drops to
		// -80 dB, the lowest level a Unity mixer takes, muting it.
		GameRun.Tap(config, "ClickBgm", "0");
		GameRun.Tap(config, "ClickEffect", "0");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("BGM"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Effect"));
		Assert.Equal(-80f, Mixer(0, "BGM"));
		Assert.Equal(-80f, Mixer(1, "Effect"));

		GameRun.Tap(config, "ClickLanguageRight", "0");    // ENG -> JPN
		Assert.Equal("日本語", config._languagelabel.text);
		var title = config._titleReplace.GetComponent<UILabel>();
		// Switching to Japanese swaps the title label's bitmap font for font 2 and retranslates
		// both the settings title and the lobby's TapToPlay label.
		Assert.Same(MessageManager.Instance._fonts[2], title.bitmapFont);
		Assert.Equal("タップしてプレイ", GameObject.Find("UI Root").transform.Find("CenterPanel/TapToPlay").GetComponent<UILabel>().text);
		Assert.Equal("設定", title.text);
		GameRun.Tap(config, "ClickLanguageLeft", "0");     // JPN -> ENG: the label's own font and text again
		Assert.Equal(("Settings", MessageManager.Instance._fonts[0]), (title.text, title.bitmapFont));
		GameRun.Tap(config, "ClickLanguageRight", "0");

		// Moving the card side must change both the saved side value and the back card's on-screen
		// position.
		var side = GameRun.Play._cardPos;
		var back = CardManager.Instance._backCardPos.localPosition;
		GameRun.Tap(config, "ClickDirectionRight", "0");
		Assert.NotEqual(side, GameRun.Play._cardPos);
		Assert.NotEqual(back, CardManager.Instance._backCardPos.localPosition);

		// Close restores LOBBY status; the help popup pauses the game with timeScale 0, and its
		// close sets it back to 1.
		GameRun.Tap(config, "Close", "0");
		Assert.False(config._popup.activeSelf);
		Assert.Equal(GAME_STATUS.LOBBY, GameRun.Status);
		GameRun.Tap(IngameUIController.Instance, "ClickHelp", "0");
		Assert.True(UIHelp.Instance._popup.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		GameRun.Tap(UIHelp.Instance, "Close", "0");
		Assert.False(UIHelp.Instance._popup.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		GameRun.NoExceptions();

		// A restart on the same data folder checks that the muted music and the changed card side
		// were saved.
		GameRun.Start(data);
		Assert.False(GameManager.Instance.isBgm);
		Assert.NotEqual(side, GameRun.Play._cardPos);
		GameRun.NoExceptions();
	}

	[Fact]
	public void LanguageArrowsVisitEveryLanguageAndEachOneSurvivesARestart()
	{
		string data = GameRun.ToLobby();
		var seen = new System.Collections.Generic.List<LANGUAGE>();
		// Twelve right taps, then twelve left: seen ends with 24 entries, indices 0 to 11 going
		// right and 12 to 23 going left.
		foreach (var arrow in new[] { "ClickLanguageRight", "ClickLanguageLeft" })
			for (int i = 0; i < 12; i++)
			{
				GameRun.Tap(UIConfig.Instance, "Open", "0");
				GameRun.Tap(UIConfig.Instance, arrow, "0");
				GameRun.Tap(UIConfig.Instance, "Close", "0");
				var lang = MessageManager.Instance._language;
				seen.Add(lang);
				// Restarts on every fourth tap (i = 3, 7, 11) and whenever TAI or CHI is chosen,
				// checking that the language loads back.
				if (i % 4 == 3 || lang == LANGUAGE.TAI || lang == LANGUAGE.CHI)
				{
					GameRun.Start(data);
					Assert.Equal(lang, MessageManager.Instance._language);
				}
			}
		// Twelve distinct languages in twelve right taps, ending at ENG again at index 11, means
		// the right arrow cycles through all of them.
		Assert.Equal(12, new System.Collections.Generic.HashSet<LANGUAGE>(seen).Count);
		Assert.Equal(LANGUAGE.ENG, seen[11]);
		Assert.Equal(LANGUAGE.ENG, seen[23]);
		// The left run retraces the right run in reverse: seen[12], the language before ENG,
		// equals seen[10], and seen[22] equals seen[0].
		for (int i = 0; i < 11; i++) Assert.Equal(seen[10 - i], seen[12 + i]);
		GameRun.NoExceptions();
	}

	[Fact]
	public void MessagesComeFromTheDeviceLanguageColumnOnFirstStartAndFromTheSavedOneAfter()
	{
		string data = GameRun.NewData();
		Program.Start(data);
		// Set before any frame runs, so the first start, with no saved language, takes the Korean
		// column.
		Application.systemLanguage = SystemLanguage.Korean;
		Assert.True(EngineLoop.RunUntil(() => StageManager.Instance != null && GameRun.Status != GAME_STATUS.PREPLAY, 3000));
		var messages = MessageManager.Instance;
		Assert.Equal(LANGUAGE.KOR, messages._language);
		Assert.Equal("탭하여 플레이", GameObject.Find("UI Root").transform.Find("CenterPanel/TapToPlay").GetComponent<UILabel>().text);
		Assert.Equal("왼쪽", messages.GetMessage(TEXT.BUTTON_DIRECTION_LEFT));
		// GetErrorMessage puts the code on a second line under the error text.
		Assert.Equal("오류가 발생했습니다.\ncode : 7", messages.GetErrorMessage(7));

		GameRun.Start(data);    // the device is English now: the saved language wins
		Assert.Equal(LANGUAGE.KOR, MessageManager.Instance._language);
		Assert.Equal("오른쪽", MessageManager.Instance.GetMessage(TEXT.BUTTON_DIRECTION_RIGHT));
		GameRun.NoExceptions();
	}

	/// <summary>
	/// Presses the back key and runs three frames so the key is handled and the window change
	/// settles.
	/// </summary>
	static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		GameRun.Frames(3);
	}

	[Fact]
	public void PopupsQueueTheBackKeyClosesTheNewestWindowAndTheLobbyQuitQuestionQuits()
	{
		GameRun.ToLobby();
		var popups = MessagePopupManager.Instance;
		var panel = GameObject.Find("GameManager").transform.Find("SystemUIRoot/MessagePanel");
		GameRun.Tap(UIConfig.Instance, "Open", "0");
		Escape();    // the newest window, the settings, closes
		Assert.False(UIConfig.Instance._popup.activeSelf);
		Assert.Equal(GAME_STATUS.LOBBY, GameRun.Status);

		var answers = new System.Collections.Generic.List<string>();
		// Four popups are queued at once: only the first shows, and each answer brings up the next
		// in order.
		popups.PopupMessage("t", "first", BUTTON_KIND.OK, okAction: v => answers.Add("ok1"));
		popups.PopupMessage("t", "second", BUTTON_KIND.YES | BUTTON_KIND.NO, v => answers.Add("yes2"), v => answers.Add("no2"));
		popups.PopupMessage("t", "third", BUTTON_KIND.OK, okAction: v => answers.Add("ok3"));
		popups.PopupMessage("t", "fourth", BUTTON_KIND.OK, okAction: v => answers.Add("ok4"));
		GameRun.Frames(2);
		Assert.Equal("first", GameRun.PopupText);
		GameRun.Tap(popups, "ClickOk", "");
		Assert.Equal("second", GameRun.PopupText);
		Escape();    // the back key answers no
		Assert.Equal("third", GameRun.PopupText);
		GameRun.Tap(popups, "ClickOk", "");
		Assert.Equal("fourth", GameRun.PopupText);
		popups.gameObject.SendMessage("ClickOk", "");
		Escape();    // in the frame after the close, nothing open in the lobby: asks to quit
		popups.PopupMessage("t", "fifth", BUTTON_KIND.OK, okAction: v => answers.Add("ok5"));    // waits for the question
		GameRun.Frames(3);
		// The back key on the yes/no popup ran its no action, so no2 is recorded and yes2 is not.
		Assert.Equal(new[] { "ok1", "no2", "ok3", "ok4" }, answers);
		Assert.Equal("Do you want to quit the game?", GameRun.PopupText);
		Assert.True(panel.Find("Yes").gameObject.activeSelf && panel.Find("No").gameObject.activeSelf);
		Assert.False(panel.Find("Ok").gameObject.activeSelf);
		Escape();    // closes the question; the fifth follows
		Assert.Equal("fifth", GameRun.PopupText);
		GameRun.Tap(popups, "ClickOk", "");
		Assert.False(popups.IsPop());
		// Closing the last popup does not quit; the loop only quits once the quit question is
		// answered yes.
		Assert.False(EngineLoop.IsQuit);

		// With nothing open in the lobby, the back key asks to quit again, and ClickYes ends the
		// engine loop.
		Escape();
		GameRun.Tap(popups, "ClickYes", "");
		Assert.True(EngineLoop.IsQuit);
		GameRun.NoExceptions();
	}

	[Fact]
	public void TheLobbyPlaysItsAgeMusicTrackAfterTrackAndItsEffects()
	{
		// PlayLog records each played clip's name; here names containing AGE_ are the age music
		// tracks.
		var log = AudioSource.PlayLog;
		log.Clear();
		GameRun.ToLobby();
		Assert.StartsWith("STONEAGE_", log.FindLast(n => n.Contains("AGE_")));
		int tracks = log.FindAll(n => n.StartsWith("STONEAGE_")).Count;
		GameRun.Frames(200);    // a track ends: the next one of the age follows
		Assert.True(log.FindAll(n => n.StartsWith("STONEAGE_")).Count > tracks);
		// Every age track played so far belongs to the Stone Age, the age of a new profile.
		Assert.True(log.FindAll(n => n.Contains("AGE_")).TrueForAll(n => n.StartsWith("STONEAGE_")));

		log.Clear();
		GameRun.Tap(UIConfig.Instance, "Open", "0");
		// The first sound after opening the settings is the popup effect.
		Assert.Equal("popup", log[0]);
		GameRun.NoExceptions();
	}

	[Fact]
	public void TheShopOpensAndAPurchaseGoesToTheStoreWhichAnswersUnpaid()
	{
		GameRun.ToLobby();
		var shop = UIShop.Instance;
		// Opening the shop sets SHOP status.
		GameRun.Tap(StageManager.Instance, "ClickShop", "");
		Assert.True(shop._popup.activeSelf);
		Assert.Equal(GAME_STATUS.SHOP, GameRun.Status);

		// The purchase kind is passed as its integer string; the confirmation text uses the hint
		// count from FireBaseDatabaseManager.
		GameRun.Tap(shop, "ClickPurchase", ((int)PURCHASE_KIND.HINT25).ToString());
		Assert.Equal(string.Format("Buy {0} hints?", FireBaseDatabaseManager.Instance._hint25Count), GameRun.PopupText);
		GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "");
		// After Yes the purchase reaches InappManager, and because the store answers unpaid it
		// stays in the unpaid list.
		Assert.Equal(new[] { PURCHASE_KIND.HINT25 }, InappManager.Instance._unpaidPurchases);

		GameRun.Tap(shop, "Close", "");
		Assert.False(shop._popup.activeSelf);
		Assert.Equal(GAME_STATUS.LOBBY, GameRun.Status);
		GameRun.NoExceptions();
	}

	[Fact]
	public void PrivacyConsentIsSavedAndThePolicyLinksOpen()
	{
		// FR makes a new profile an EU one, so consent is asked; the variable is cleared in
		// finally so later tests start outside the EU.
		System.Environment.SetEnvironmentVariable("AOS_COUNTRY", "FR");
		try
		{
			string data = GameRun.Start();
			var gdpr = UIGdpr.Instance;
			Assert.True(gdpr._popup.activeSelf);    // a new EU profile is asked at the lobby's start
			GameRun.Tap(gdpr._confirmClick, "OnClick");
			Assert.True(gdpr._popup.activeSelf);    // confirm does nothing before the tick
			// Ticking accept enables confirm; the link opens the policy page as the first URL
			// recorded in Application.OpenedUrls.
			GameRun.Tap(gdpr, "OnClickAccept", "0");
			GameRun.Tap(gdpr, "OnClickLink", "0");
			Assert.Equal("http://studio.example/privacy-policy/", Application.OpenedUrls[0]);
			GameRun.Tap(gdpr._confirmClick, "OnClick");
			Assert.False(gdpr._popup.activeSelf);
			GameRun.TakeDailyReward();

			GameRun.Tap(UIConfig.Instance, "Open", "0");
			Assert.True(UIConfig.Instance._dataPrivacyPolicy.activeSelf);    // an EU country shows the policy row
			GameRun.Tap(UIConfig.Instance, "ClickDataPrivacyPolicy", "0");
			var privacy = UIPopupDataPrivacy.Instance;
			Assert.True(privacy._popup.activeSelf);
			GameRun.Tap(privacy, "ClickStickyPolicy", "0");
			GameRun.Tap(privacy._popup.transform.Find("UnityDataPrivacy"), "OnClickPrivacy", "0");
			Assert.EndsWith("/privacy-policy/", Application.OpenedUrls[1]);    // the policy page
			Assert.Equal(3, Application.OpenedUrls.Count);    // and the fetched privacy URL
			GameRun.Tap(privacy, "OnClickClose", "0");
			Assert.False(privacy._popup.activeSelf);
			// Closing the privacy popup returns to the settings, which stay open.
			Assert.True(UIConfig.Instance._popup.activeSelf);
			GameRun.NoExceptions();

			GameRun.Start(data);
			Assert.False(UIGdpr.Instance._popup.activeSelf);    // confirmed once, not asked again
			System.Environment.SetEnvironmentVariable("AOS_COUNTRY", "KR");
			GameRun.Start();
			Assert.False(UIGdpr.Instance._popup.activeSelf);    // outside the EU it is not asked
			GameRun.NoExceptions();
		}
		finally { System.Environment.SetEnvironmentVariable("AOS_COUNTRY", null); }
	}

	[Fact]
	public void RecordKeysFlipTheCardsInTurnAndStopThemFaceUp()
	{
		GameRun.ToLobby();
		// Key 1 sets every card back's depth to 101, key 2 flips the cards one after another, and
		// key 3 stops every animation.
		var cards = RecordManager.Instance._cards;
		Input.PressKey(KeyCode.Alpha1);
		GameRun.Frames(2);
		Assert.Equal(101, cards[0]._back.depth);
		Input.PressKey(KeyCode.Alpha2);
		// Four frames in, card 0 is animating but card 4 has not started yet.
		GameRun.Frames(4);
		Assert.True(cards[0]._ani.isPlaying);
		Assert.False(cards[4]._ani.isPlaying);    // one card after the other
		// After 30 frames in all, card 0 has finished with back depth 99 and card 4 is animating.
		GameRun.Frames(26);
		Assert.Equal(99, cards[0]._back.depth);    // turned over
		Assert.True(cards[4]._ani.isPlaying);
		Input.PressKey(KeyCode.Alpha3);
		// Key 3 stops every card's animation and puts every back at depth 101.
		GameRun.Frames(2);
		foreach (var c in cards)
		{
			Assert.False(c._ani.isPlaying);
			Assert.Equal(101, c._back.depth);
		}
		GameRun.NoExceptions();
	}

	// Settings -> data sync -> a sign-in on the platform popup -> the sync popup, its download done.
	static UIDataSync OpenDataSync(string platform)
	{
		// Opens the settings, then the platform chooser. The chosen sign-in starts the download,
		// and GameManager._isOnLoading stays set until FTP answers.
		GameRun.Tap(UIConfig.Instance, "Open", "0");
		GameRun.Tap(UIConfig.Instance, "ClickDataSync", "0");
		Assert.True(UIPlatform.Instance._popup.activeSelf);
		GameRun.Tap(UIPlatform.Instance, platform, "0");
		Assert.True(GameRun.Until(() => !GameManager._isOnLoading), "FTP did not answer");
		GameRun.Frames(2);
		return UIDataSync.Instance;
	}

	[Fact]
	public void CloudSaveUploadsTheProfileOverFtpAndAnotherDeviceLoadsIt()
	{
		// A new random social id each run, so the FTP server has nothing stored for this player at
		// first.
		System.Environment.SetEnvironmentVariable("AOS_SOCIAL_ID", "player-" + System.Guid.NewGuid().ToString("N"));
		try
		{
			GameRun.ToLobby();
			GameRun.Tap(UIConfig.Instance, "Open", "0");
			// The card side is changed so the loaded profile can be told apart from a new one.
			GameRun.Tap(UIConfig.Instance, "ClickDirectionRight", "0");
			GameRun.Tap(UIConfig.Instance, "Close", "0");
			var side = GameRun.Play._cardPos;
			var sync = OpenDataSync("OnClickGooglePlay");
			Assert.False(MessagePopupManager.Instance.IsPop(), "FTP download failed: is the server of .ci/ftp running?");
			Assert.Equal("No data", sync._serverAge.text);    // nothing stored for this player yet
			// Saving asks for confirmation, uploads while loading is set, then shows the synced
			// notice.
			GameRun.Tap(sync, "OnClickSave", "0");
			GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "");
			Assert.True(GameRun.Until(() => !GameManager._isOnLoading), "FTP did not answer");
			GameRun.Frames(2);
			Assert.Equal("Your data has been synced.", GameRun.PopupText);
			GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");

			GameRun.ToLobby();    // another device, the same player
			// A new profile has the default side, not the saved one.
			Assert.NotEqual(side, GameRun.Play._cardPos);
			sync = OpenDataSync("OnClickGooglePlay");
			// The server entry now describes the uploaded profile.
			Assert.Equal("Stone Age (1)", sync._serverAge.text);
			GameRun.Tap(sync, "OnClickLoad", "0");
			Assert.True(GameRun.Until(() => MessagePopupManager.Instance.IsPop()), "no confirmation");
			GameRun.Tap(MessagePopupManager.Instance, "ClickYes", "");
			// Yes applies the loaded side at once; Ok reloads the Stage, and the side and sync
			// platform survive the reload.
			Assert.Equal(side, GameRun.Play._cardPos);
			GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");
			Assert.True(EngineLoop.RunUntil(() => StageManager.Instance != null && GameRun.Status == GAME_STATUS.LOBBY, 3000), "Stage not reloaded");
			Assert.Equal(side, GameRun.Play._cardPos);
			Assert.Equal(PLATFORM_KIND.GoogleGames, GameRun.Play._syncPlatform);
			GameRun.NoExceptions();
		}
		finally { System.Environment.SetEnvironmentVariable("AOS_SOCIAL_ID", null); }
	}

	[Fact]
	public void ACloudSaveWithoutItsServerShowsTheErrorAndClosesTheSyncPopup()
	{
		// Nothing listens on port 1 on loopback, so the download fails; Facebook is logged out in
		// finally.
		System.Environment.SetEnvironmentVariable("AOS_FTP_URL", "ftp://127.0.0.1:1/");
		try
		{
			GameRun.ToLobby();
			var sync = OpenDataSync("OnClickFacebook");
			Assert.Equal("Cloud save failed. Please try again.", GameRun.PopupText);
			GameRun.Tap(MessagePopupManager.Instance, "ClickOk", "");
			// Ok on the error closes the sync popup, while the chosen platform is still recorded
			// as FACEBOOK.
			Assert.False(sync._popup.activeSelf);
			Assert.Equal(PLATFORM_KIND.FACEBOOK, GameRun.Play._syncPlatform);
			GameRun.NoExceptions();
		}
		finally { System.Environment.SetEnvironmentVariable("AOS_FTP_URL", null); Facebook.Unity.FB.LogOut(); }
	}
}
