// Stand-in for the Unity scenes Init, Title and Stage: the objects, components and inspector values they held.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register maps each scene name to a method that builds that scene in code, and the "loading"
/// entry builds nothing. Each builder makes its objects through Placeholder, adds their components,
/// sizes their arrays with Placeholder.Fill, sets fields by reflection, and wires UIButtonClick
/// targets by method name. Init first gives every POOL_NAME prefab its pooled component, then hangs
/// the kept managers under GameManager. Title and Stage read MessageManager.Instance._fonts[0], so
/// they rely on Init having built MessageManager first.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		EngineLoop.SceneTable["Init"] = Init;
		EngineLoop.SceneTable["Title"] = Title;
		EngineLoop.SceneTable["Stage"] = Stage;
		EngineLoop.SceneTable["loading"] = () => { };
	}

	// Init: GameManager with the system UI and the managers kept across scenes as its children.
	static void Init()
	{
		Prefabs();
		var gm = Add<GameManager>("GameManager");
		gm.FILENAME = "AgeOfSolitaireSave";
		gm.MARKET_URL_ANDROID = "http://127.0.0.1/market/android";
		gm.MARKET_URL_IOS = "http://127.0.0.1/market/ios";
		gm.CALTETEC_FACEBOOK_URL = "http://127.0.0.1/facebook";
		gm.IOS_VERSION = "1.0.0";
		var t = gm.transform;
		Add<AppsFlyerManager>("AppsFlyerManager", t);
		var messages = Add<MessageManager>("MessageManager", t);
		Arr(messages, "_fonts", 3);    // the label fonts: malgun, malgun bold, meiryo (Japanese)
		var panel = t.Find("SystemUIRoot/MessagePanel");
		Add<UILabel>("Title", panel);
		Add<UILabel>("Message", panel).bitmapFont = messages._fonts[0];
		Add<UILabel>("Exception", t.Find("SystemUIRoot"));
		Add<GameData>("GameData", t);
		Add<ObjectPool>("ObjectPool", t);
		var popups = Add<MessagePopupManager>("MessagePopupManager", t);
		foreach (var b in new[] { "Yes", "No", "Ok", "ReTry", "OffLine" })
			Button(panel, b, popups, "Click" + (b == "ReTry" ? "Retry" : b));
		Add<SoundManager>("SoundManager", t);
		Add<AdsManager>("AdsManager", t);
		Add<AdmobManager>("AdmobManager", t);
		Add<NetworkManager>("NetworkManager", t);
		Add<FireBaseAnalyticsManager>("FireBaseAnalyticsManager", t);
		Add<FireBaseDatabaseManager>("FireBaseDatabaseManager", t);
		Add<SocialManager>("SocialManager", t);
		Add<FacebookManager>("FacebookManager", t);
		Add<NativeManager>("NativeManager", t);
		Add<GeneralShare>("GeneralShare", t);
		Add<FtpManager>("FtpManager", t);
		Add<InappManager>("InappManager", t);
		Add<InappNetworkManager>("InappNetworkManager", t);
		Add<FirebaseMessageManager>("FirebaseMessageManager", t);
	}

	static void Title()
	{
		var title = Add<TitleManager>("TitleManager");
		Arr(title, "_texture", 2);
		Button(title._facebookBtn.transform, null, title, "ClickFacebookLogin");
		Button(title._guestBtn.transform, null, title, "ClickGuest");
		DataSelect();
	}

	static void Stage()
	{
		var root = Add<UIRoot>("UI Root").transform;
		foreach (var n in new[] { "MainCamera", "ParticleCamera", "ShareCam", "ShareCam2" }) Add<Camera>(n);
		Add<ParticleSystem>("colorPaper");
		Add<FireWorksSoundManager>("FireWork");
		for (int i = 1; i <= 3; i++) root.Find("TopInfoPanel/EventHeart/" + i + "/In");
		root.Find("VillagePanel/Object/NoMoreHint/Label").gameObject.SetActive(false);    // shown by a hint that finds no move
		Add<StartCheck>("TapToPlay", root.Find("CenterPanel")).gameObject.AddComponent<BoxCollider>();
		root.Find("PausePanel/popup").gameObject.SetActive(false);    // the pause and early-point popups start hidden
		root.Find("ResultPanel/earlyPopup").gameObject.SetActive(false);

		Add<StageManager>("StageManager");
		var cards = Add<CardManager>("CardManager");
		Arr(cards, "_appearCardPoses", 3);
		Arr(cards, "_upCardBasePoses", 4);
		Arr(cards, "_cardBasePoses", 7);
		Arr(cards, "_upBase", 4);
		Arr(cards, "_botBase", 7);
		Arr(cards, "_aSpr", 4);
		Arr(cards, "_kSpr", 7);
		for (int i = 0; i < 4; i++) Base(cards._upBase[i], "UpBase", INDEX_KIND.RESULT_1 + i, i);
		for (int i = 0; i < 7; i++) Base(cards._botBase[i], "BotBase", INDEX_KIND.BOT_1 + i, i);
		Sub<ClickResultBG>(Add<IngameUIController>("IngameUIController"), "_clickResultBg");
		Add<PosManager>("PosManager");

		var village = Add<UIVillage>("UIVillage");
		var list = Sub<CUIListView>(village, "_listView");
		var age = list._itemPrefab.AddComponent<CAge>();
		list._itemPrefab.SetActive(false);
		Arr(age, "_levelObjs", 9);
		Arr(age, "_effectPos", 9);
		Arr(age, "_clounds", 3);
		foreach (var c in age._clounds) c._startPoint = new[] { new Vector3(-265f, 135f, 0f), new Vector3(265f, 135f, 0f) };
		foreach (var f in new[] { "_comingSoonFont", "_comingSoonContentFont", "_lockFont", "_cookingTowerTitleFont", "_cookingTowerContentFont", "_cookingTowerTownLoadFont" })
			Sub<FontChange>(age, f)._label.bitmapFont = MessageManager.Instance._fonts[0];

		var notice = Add<UINotice>("UINotice");
		Button(Sub<UIButtonClick>(notice, "_click").transform, null, notice, "ClickLink");
		var daily = Add<UIDaily>("UIDaily");
		foreach (var f in new[] { "_cards", "_backCard", "_frontCard", "_oneItem", "_oneItemIcon", "_threeItem", "_count", "_eff", "_cardAni", "_effRot", "_audioSource" })
			Arr(daily, f, 4);
		for (int i = 0; i < 4; i++) Button(daily._cards[i], null, daily, "ClickCard", i.ToString());
		Button(daily._recvBtn.transform, null, daily, "ClickRecv");
		Button(daily._adsBtn.transform, null, daily, "ClickOnemore");
		Sub<UIButtonClick>(daily, "_adsBtnClick");
		var mission = Add<UIDailyMission>("UIDailyMission");
		foreach (var f in new[] { "_title", "_pointsLabel", "_sliders", "_numberBg" }) Arr(mission, f, ConstValue.DAILY_MISSION_COUNT);
		Sub<UIButtonClick>(mission, "_getBtn");
		Arr(Add<UIReward>("UIReward"), "_itemCount", 3);
		var shop = Add<UIShop>("UIShop");
		Arr(shop, "_priceLabel", 7);
		Sub<UIButtonClick>(shop, "_noadsBtn");
		Sub<UIButtonClick>(shop, "_onecardBtn");
		var config = Add<UIConfig>("UIConfig");
		var texts = new[] { "_titleReplace", "_winningStreakPointReplace", "_facebookInfo", "_dataSyncReplace" };
		int[] rows = { 39, 81, 163, 164 };    // their rows of the message table
		for (int i = 0; i < texts.Length; i++)
		{
			var text = Sub<ReplaceWordForLanguage>(config, texts[i]);
			text._index = rows[i];
			text.GetComponent<UILabel>().bitmapFont = MessageManager.Instance._fonts[0];
		}
		Add<UIPlatform>("UIPlatform");
		Fonts(Add<UIDataSync>("UIDataSync"), "_fontChanges");
		var privacy = Add<UIPopupDataPrivacy>("UIPopupDataPrivacy");
		Add<UnityEngine.Analytics.UnityDataPrivacyCustom>("UnityDataPrivacy", privacy._popup.transform);
		Add<UIHelp>("UIHelp");
		Add<UIReview>("UIReview");
		var ev = Add<UIEvent>("UIEvent");
		Arr(ev, "_stageClearObj", 5);
		Arr(ev, "_stageBgSprs", 25);
		Arr(ev, "_bgSprs", 5);
		Arr(ev, "_arrows", 4);
		Arr(ev, "_arrowTween", 4);
		Arr(ev, "_presentBoxes", 5);
		Arr(ev, "_itemTrs", 4);
		Arr(ev, "_itemLabels", 4);
		Sub<UIButtonClick>(ev, "_playBtn");
		Sub<UIButtonClick>(Add<EventCardManager>("EventCardManager"), "_adsOneMoreBtn");
		Add<UIBalloonBonus>("UIBalloonBonus");
		Add<UIDoublePointChance>("UIDoublePointChance");
		Sub<UIButtonClick>(Add<UINewGameCardChange>("UINewGameCardChange"), "_newGameAdBtn");
		var result = Add<ResultCard>("ResultCard");
		foreach (var f in new[] { "_inTr", "_inSpr", "_inNumberSpr", "_outTr", "_outSpr", "_outNumberSpr" }) Arr(result, f, 12);
		Fonts(Add<FontChangeManager>("FontChangeManager"), "_fontChangeObjects");
		DataSelect();
		var gdpr = Add<UIGdpr>("UIGdpr");
		Button(Sub<UIButtonClick>(gdpr, "_confirmClick").transform, null, gdpr, "OnClickConfirm");
		Add<UIRewardItemPopup>("UIRewardItemPopup").transform.Find("popup").gameObject.SetActive(false);
		Add<LayerManager>("LayerManager");
		Add<FeedBackUI>("FeedBackUI");
		Arr(Add<RecordManager>("RecordManager"), "_cards", 5);
	}

	// The pool prefabs (Resources/Prefab/ObjectPool/<POOL_NAME>): blank prefabs carrying their pooled component.
	static void Prefabs()
	{
		foreach (POOL_NAME p in Enum.GetValues(typeof(POOL_NAME)))
		{
			var go = Resources.Load<GameObject>("Prefab/ObjectPool/" + p);
			if (go.GetComponents<CObject>().Length > 0) continue;
			var c = go.AddComponent(PoolType(p));
			if (c is StructureEffect e) e._poolName = p;
			if (c is CHintCard h) h._poolName = p;
			if (c is CCard) { go.AddComponent<BoxCollider>(); go.tag = "Card"; }
		}
	}

	static Type PoolType(POOL_NAME p)
	{
		switch (p)
		{
			case POOL_NAME.FEEDBACK: return typeof(FeedBackObject);
			case POOL_NAME.SPADEHINT: case POOL_NAME.DIAMONDHINT: case POOL_NAME.CLOVERHINT: case POOL_NAME.HEARTHINT: return typeof(CHintCard);
			case POOL_NAME.BUILDING: return typeof(CBuilding);
			case POOL_NAME.FLYINGPOINT: return typeof(FlyingPoint);
			case POOL_NAME.GODSRAY: return typeof(CGodsRay);
			case POOL_NAME.TOUCHBOOM: return typeof(CTouchBoom);
			case POOL_NAME.SHUFFLECARD: return typeof(CShuffleCard);
			case POOL_NAME.SPADE: case POOL_NAME.DIAMOND: case POOL_NAME.CLOVER: case POOL_NAME.HEART: case POOL_NAME.CARD: return typeof(CCard);
			case POOL_NAME.EVENTCARD: return typeof(EventCard);
			case POOL_NAME.SHADOW: return typeof(Shadow);
			case POOL_NAME.CARDSUCCESS: return typeof(CardSuccess);
			case POOL_NAME.O: return typeof(CardSuccess_O);
			case POOL_NAME.X: return typeof(CardSuccess_X);
			default: return typeof(StructureEffect);    // the age effects (fire, smoke, lights...)
		}
	}

	static void DataSelect()
	{
		Fonts(Add<DataSelectManager>("DataSelectManager"), "_fontChangeObjects");
	}

	// A list of labels that switch fonts with the language; their own font is the default one (MessageManager._fonts[0]).
	static void Fonts(Component c, string field)
	{
		Arr(c, field, 1);
		foreach (FontChange f in (FontChange[])c.GetType().GetField(field).GetValue(c)) f._label.bitmapFont = MessageManager.Instance._fonts[0];
	}

	// A foundation or tableau base: tag and collider the cards test, INDEX_KIND value and line.
	static void Base(CardBasePos b, string tag, INDEX_KIND index, int line)
	{
		b.gameObject.tag = tag;
		b.gameObject.AddComponent<BoxCollider>();
		b._index = (int)index;
		b._cardLine = (CARD_LINE)line;
	}

	// A new object carrying T; its popup objects start hidden, as in the scenes.
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		var c = Placeholder.Create(name, parent).AddComponent<T>();
		foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.FieldType == typeof(GameObject) && f.Name.EndsWith("opup")) ((GameObject)f.GetValue(c)).SetActive(false);
		return c;
	}

	static void Arr(Component c, string field, int n)
	{
		Placeholder.Fill(c, field, n);
	}

	// A child named after a game-typed field, carrying that component, set into the field.
	static T Sub<T>(Component owner, string field) where T : Component
	{
		var c = Add<T>(field, owner.transform);
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, c);
		return c;
	}

	// A button wired as in the inspector: a tap sends function(param) to target. name null: on parent itself.
	static void Button(Transform parent, string name, Component target, string function, string param = "")
	{
		var go = name == null ? parent.gameObject : parent.Find(name).gameObject;
		var b = go.GetComponent<UIButtonClick>();
		b._target = target.gameObject;
		b._functionName = function;
		b._param = param;
	}
}
