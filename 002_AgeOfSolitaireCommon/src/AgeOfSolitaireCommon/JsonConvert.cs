/*
 * Converts the game's settings, item, progress, mission, event and public-data records, and the
 * request and notify messages built from them, to and from Dictionary<string, object> trees that a
 * JSON writer and reader can handle. Each Serialize_X method fills a dictionary the caller
 * supplies, using short fixed keys: mostly C for record fields, R for request fields and N for
 * notify fields. Each Deserialize_X method reads those same keys back into an existing object.
 * Message converters first pass the object to the BaseRequest or BaseNotify converter in
 * WebProtocol.Common, then add their own keys to the same dictionary, with each record nested as
 * its own dictionary under one key. On reading, an absent or null key leaves its field unchanged,
 * and a present nested key replaces its record with a new instance.
 */
using System;
using System.Collections.Generic;

namespace AgeOfSolitaireCommon
{
	/// <summary>
	/// Holds only static converter pairs and keeps no state, so calls need no setup and can be made
	/// in any order. Each Serialize/Deserialize pair must agree on its key strings and on the value
	/// types stored under them, or values are silently skipped or land in the wrong field.
	/// </summary>
	public class JsonConvert
	{
		/// <summary>
		/// Writes the nine settings under C01 to C09, with the game-kind enum stored as its int
		/// value so the output carries a number. There is no null check on data, so callers test
		/// the record first, as the message serializers below do.
		/// </summary>
		public static void Serialize_CExtraInfo(CExtraInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = (int)data.eGameKind;
			json["C02"] = data.bIsScoreMessagePopup;
			json["C03"] = data.bIsCardPos;
			json["C04"] = data.bIsRating;
			json["C05"] = data.bIsNoBanner;
			json["C06"] = data.bIsCardSwitch;
			json["C07"] = data.bIsSoundBGM;
			json["C08"] = data.bIsSoundETF;
			json["C09"] = data.i32Language;
		}

		/// <summary>
		/// Each field is assigned only when its key exists and is non-null. A partial dictionary
		/// therefore updates just the fields it holds, and the others keep their current values.
		/// Convert.ToBoolean accepts a bool, a number (nonzero gives true) or the text
		/// "True"/"False"; any other text throws FormatException.
		/// </summary>
		public static void Deserialize_CExtraInfo(ref CExtraInfo data, Dictionary<string, object> json)
		{
			// Unlike the Convert calls, this is an unboxing cast. It succeeds only when the stored
			// object is the enum itself or a boxed value of the enum's underlying type. A number a
			// parser produced as long or double throws InvalidCastException here.
			if (json.ContainsKey("C01") && json["C01"] != null) { data.eGameKind = (ECARD_DECK_TYPE)json["C01"]; }
			if (json.ContainsKey("C02") && json["C02"] != null) { data.bIsScoreMessagePopup = Convert.ToBoolean(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.bIsCardPos = Convert.ToBoolean(json["C03"]); }
			if (json.ContainsKey("C04") && json["C04"] != null) { data.bIsRating = Convert.ToBoolean(json["C04"]); }
			if (json.ContainsKey("C05") && json["C05"] != null) { data.bIsNoBanner = Convert.ToBoolean(json["C05"]); }
			if (json.ContainsKey("C06") && json["C06"] != null) { data.bIsCardSwitch = Convert.ToBoolean(json["C06"]); }
			if (json.ContainsKey("C07") && json["C07"] != null) { data.bIsSoundBGM = Convert.ToBoolean(json["C07"]); }
			if (json.ContainsKey("C08") && json["C08"] != null) { data.bIsSoundETF = Convert.ToBoolean(json["C08"]); }
			// Convert.ToInt32 rounds a floating value to the nearest integer, with ties going to
			// the even number, so 2.5 gives 2 and 3.5 gives 4. A value outside the int range
			// throws OverflowException.
			if (json.ContainsKey("C09") && json["C09"] != null) { data.i32Language = Convert.ToInt32(json["C09"]); }
		}

		/// <summary>
		/// Stores the three item counters under C01 to C03. Every record type reuses the same C
		/// keys, which works because each record is written into its own nested dictionary rather
		/// than straight into a message.
		/// </summary>
		public static void Serialize_CItemInfo(CItemInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = data.i32UndoCnt;
			json["C02"] = data.i32HintCnt;
			json["C03"] = data.i32ShuffleCnt;
		}

		/// <summary>
		/// Reads the counters back with Convert.ToInt32, so a long or double from a JSON parser is
		/// accepted as long as it fits in an int. Missing keys leave the old counts in place.
		/// </summary>
		public static void Deserialize_CItemInfo(ref CItemInfo data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("C01") && json["C01"] != null) { data.i32UndoCnt = Convert.ToInt32(json["C01"]); }
			if (json.ContainsKey("C02") && json["C02"] != null) { data.i32HintCnt = Convert.ToInt32(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.i32ShuffleCnt = Convert.ToInt32(json["C03"]); }
		}

		/// <summary>
		/// Writes the age record under C01 to C03; shAgeLevel goes in as its short value, which a
		/// JSON writer emits as a plain number.
		/// </summary>
		public static void Serialize_CAgeInfo(CAgeInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = data.i32AgeKind;
			json["C02"] = data.shAgeLevel;
			json["C03"] = data.i32AgePoint;
		}

		public static void Deserialize_CAgeInfo(ref CAgeInfo data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("C01") && json["C01"] != null) { data.i32AgeKind = Convert.ToInt32(json["C01"]); }
			// Convert.ToInt16 narrows the stored number to a short, so a stored level such as
			// 40000 throws OverflowException instead of wrapping around.
			if (json.ContainsKey("C02") && json["C02"] != null) { data.shAgeLevel = Convert.ToInt16(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.i32AgePoint = Convert.ToInt32(json["C03"]); }
		}

		/// <summary>
		/// Writes the three play statistics under C01 to C03, always, with no optional keys.
		/// </summary>
		public static void Serialize_CPlayInfo(CPlayInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = data.i32BestScore;
			json["C02"] = data.i32WinningStreakPoint;
			json["C03"] = data.i32BestWinningStreak;
		}

		/// <summary>
		/// Restores the play statistics from whatever numeric type the parser produced; an absent
		/// key keeps the existing value.
		/// </summary>
		public static void Deserialize_CPlayInfo(ref CPlayInfo data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("C01") && json["C01"] != null) { data.i32BestScore = Convert.ToInt32(json["C01"]); }
			if (json.ContainsKey("C02") && json["C02"] != null) { data.i32WinningStreakPoint = Convert.ToInt32(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.i32BestWinningStreak = Convert.ToInt32(json["C03"]); }
		}

		/// <summary>
		/// Writes the notice record with the store type as an int. The link and URL are left out
		/// entirely when null, so a reader finds no key rather than a null value.
		/// </summary>
		public static void Serialize_CPublicNoticeInfo(CPublicNoticeInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = (int)data.eStoreType;
			// Because a null link adds no key, a reused dictionary would keep an older C02. The
			// caller in this file always passes a fresh dictionary, so no stale entry arises.
			if (data.strLink != null){ json["C02"] = data.strLink; }
			if (data.strURL != null){ json["C03"] = data.strURL; }
			json["C04"] = data.i32Order;
		}

		/// <summary>
		/// A missing C02 or C03 leaves strLink or strURL as they were, so a newly constructed
		/// record keeps its default for any string the writer omitted.
		/// </summary>
		public static void Deserialize_CPublicNoticeInfo(ref CPublicNoticeInfo data, Dictionary<string, object> json)
		{
			// Same unboxing rule as the game-kind cast: the stored object must be a boxed value of
			// ESTORE_TYPE's underlying type.
			if (json.ContainsKey("C01") && json["C01"] != null) { data.eStoreType = (ESTORE_TYPE)json["C01"]; }
			// The string cast throws InvalidCastException if the value is not a string, for
			// example a number; the guard only passes over null.
			if (json.ContainsKey("C02") && json["C02"] != null) { data.strLink = (string)json["C02"]; }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.strURL = (string)json["C03"]; }
			if (json.ContainsKey("C04") && json["C04"] != null) { data.i32Order = Convert.ToInt32(json["C04"]); }
		}

		/// <summary>
		/// Writes the level, the nine per-grade experience values and the free-point value under
		/// C01 to C11. Grade N's experience goes under key N+1, so Grade1 is C02 and Grade9 is C10.
		/// </summary>
		public static void Serialize_CPublicAgeLevelInfo(CPublicAgeLevelInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = data.i32Level;
			json["C02"] = data.i32Grade1Exp;
			json["C03"] = data.i32Grade2Exp;
			json["C04"] = data.i32Grade3Exp;
			json["C05"] = data.i32Grade4Exp;
			json["C06"] = data.i32Grade5Exp;
			json["C07"] = data.i32Grade6Exp;
			json["C08"] = data.i32Grade7Exp;
			json["C09"] = data.i32Grade8Exp;
			json["C10"] = data.i32Grade9Exp;
			json["C11"] = data.i32FreePoint;
		}

		/// <summary>
		/// Reads C01 to C11 with the same mapping the serializer uses. Each grade field must keep
		/// its one-key offset, or its value is read into the neighbouring grade.
		/// </summary>
		public static void Deserialize_CPublicAgeLevelInfo(ref CPublicAgeLevelInfo data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("C01") && json["C01"] != null) { data.i32Level = Convert.ToInt32(json["C01"]); }
			if (json.ContainsKey("C02") && json["C02"] != null) { data.i32Grade1Exp = Convert.ToInt32(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.i32Grade2Exp = Convert.ToInt32(json["C03"]); }
			if (json.ContainsKey("C04") && json["C04"] != null) { data.i32Grade3Exp = Convert.ToInt32(json["C04"]); }
			if (json.ContainsKey("C05") && json["C05"] != null) { data.i32Grade4Exp = Convert.ToInt32(json["C05"]); }
			if (json.ContainsKey("C06") && json["C06"] != null) { data.i32Grade5Exp = Convert.ToInt32(json["C06"]); }
			if (json.ContainsKey("C07") && json["C07"] != null) { data.i32Grade6Exp = Convert.ToInt32(json["C07"]); }
			if (json.ContainsKey("C08") && json["C08"] != null) { data.i32Grade7Exp = Convert.ToInt32(json["C08"]); }
			if (json.ContainsKey("C09") && json["C09"] != null) { data.i32Grade8Exp = Convert.ToInt32(json["C09"]); }
			if (json.ContainsKey("C10") && json["C10"] != null) { data.i32Grade9Exp = Convert.ToInt32(json["C10"]); }
			if (json.ContainsKey("C11") && json["C11"] != null) { data.i32FreePoint = Convert.ToInt32(json["C11"]); }
		}

		/// <summary>
		/// Writes the daily mission record: four flags under C01 to C04, four totals under C05 to
		/// C08, the streak point under C09, the reward flag under C10, the level under C11 and the
		/// clear flag under C12.
		/// </summary>
		public static void Serialize_CDailyMissionInfo(CDailyMissionInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = data.bIsPoint;
			json["C02"] = data.bIsContinueWin;
			json["C03"] = data.bIsTimeAttack;
			json["C04"] = data.bIsWinsInARow;
			json["C05"] = data.i32TotalPoint;
			json["C06"] = data.i32TotalContinueWinCnt;
			json["C07"] = data.i32TotalTimeAttackCnt;
			json["C08"] = data.i32TotalWinsInARowCnt;
			json["C09"] = data.i32WinningStreakPoint;
			json["C10"] = data.bIsGetRewardDailyMission;
			json["C11"] = data.i32DailyMissionLevel;
			json["C12"] = data.blsMissionClear;
			// C13 is the only key this serializer may omit; the other twelve are written on every
			// call.
			if (data.strDailyMissionTime != null){ json["C13"] = data.strDailyMissionTime; }
		}

		/// <summary>
		/// Restores the mission record key by key. Flags go through Convert.ToBoolean and counters
		/// through Convert.ToInt32, while the time string is cast directly, so C13 must hold text.
		/// </summary>
		public static void Deserialize_CDailyMissionInfo(ref CDailyMissionInfo data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("C01") && json["C01"] != null) { data.bIsPoint = Convert.ToBoolean(json["C01"]); }
			if (json.ContainsKey("C02") && json["C02"] != null) { data.bIsContinueWin = Convert.ToBoolean(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.bIsTimeAttack = Convert.ToBoolean(json["C03"]); }
			if (json.ContainsKey("C04") && json["C04"] != null) { data.bIsWinsInARow = Convert.ToBoolean(json["C04"]); }
			if (json.ContainsKey("C05") && json["C05"] != null) { data.i32TotalPoint = Convert.ToInt32(json["C05"]); }
			if (json.ContainsKey("C06") && json["C06"] != null) { data.i32TotalContinueWinCnt = Convert.ToInt32(json["C06"]); }
			if (json.ContainsKey("C07") && json["C07"] != null) { data.i32TotalTimeAttackCnt = Convert.ToInt32(json["C07"]); }
			if (json.ContainsKey("C08") && json["C08"] != null) { data.i32TotalWinsInARowCnt = Convert.ToInt32(json["C08"]); }
			if (json.ContainsKey("C09") && json["C09"] != null) { data.i32WinningStreakPoint = Convert.ToInt32(json["C09"]); }
			if (json.ContainsKey("C10") && json["C10"] != null) { data.bIsGetRewardDailyMission = Convert.ToBoolean(json["C10"]); }
			if (json.ContainsKey("C11") && json["C11"] != null) { data.i32DailyMissionLevel = Convert.ToInt32(json["C11"]); }
			if (json.ContainsKey("C12") && json["C12"] != null) { data.blsMissionClear = Convert.ToBoolean(json["C12"]); }
			if (json.ContainsKey("C13") && json["C13"] != null) { data.strDailyMissionTime = (string)json["C13"]; }
		}

		/// <summary>
		/// Writes the event id, stage id and point value under C01 to C03.
		/// </summary>
		public static void Serialize_CEventStageInfo(CEventStageInfo data, ref Dictionary<string, object> json)
		{
			json["C01"] = data.i32EventID;
			json["C02"] = data.i32StageID;
			json["C03"] = data.i32CPoint;
			// C04 is the only key that may be missing from the output; the other three are written
			// on every call.
			if (data.strCData != null){ json["C04"] = data.strCData; }
		}

		/// <summary>
		/// Reads the event stage record back. Any absent key leaves the existing id, point or data
		/// string untouched.
		/// </summary>
		public static void Deserialize_CEventStageInfo(ref CEventStageInfo data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("C01") && json["C01"] != null) { data.i32EventID = Convert.ToInt32(json["C01"]); }
			if (json.ContainsKey("C02") && json["C02"] != null) { data.i32StageID = Convert.ToInt32(json["C02"]); }
			if (json.ContainsKey("C03") && json["C03"] != null) { data.i32CPoint = Convert.ToInt32(json["C03"]); }
			if (json.ContainsKey("C04") && json["C04"] != null) { data.strCData = (string)json["C04"]; }
		}

		/// <summary>
		/// This message has no fields of its own, so only the base request part is written. A null
		/// message writes nothing. If the object is not a BaseRequest, the as-cast yields null and
		/// the dictionary is also left unchanged.
		/// </summary>
		public static void Serialize_NoneRequest(NoneRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
		}
		/// <summary>
		/// No null check on data is needed here, because the as-cast of null gives null and the
		/// base step is skipped. bar is a local copy of the reference, so changes the base
		/// converter makes to the shared object reach data, but a reassignment of bar inside it is
		/// not copied back.
		/// </summary>
		public static void Deserialize_NoneRequest(ref NoneRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
		}
		/// <summary>
		/// Notify counterpart of Serialize_NoneRequest: writes only the BaseNotify part, and
		/// nothing at all for a null message.
		/// </summary>
		public static void Serialize_NoneNotify(NoneNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
		}
		/// <summary>
		/// Reads only the base notify fields; when data is null or not a BaseNotify, there is
		/// nothing to do.
		/// </summary>
		public static void Deserialize_NoneNotify(ref NoneNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
		}
		/// <summary>
		/// This is the pattern every request serializer below follows. It returns on null, lets the
		/// base request converter write its keys first, then adds this message's R keys with the
		/// indexer, which would overwrite any base entry that shares a key. Here the user id goes
		/// under R01, and only when non-null.
		/// </summary>
		public static void Serialize_CCheckUserTypeRequest(CCheckUserTypeRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if (data.strUID != null){ json["R01"] = data.strUID; }
		}
		/// <summary>
		/// This is the pattern every request deserializer below follows: base fields first, then
		/// this message's R keys. Unlike the serializer there is no null check on data, so a null
		/// message throws NullReferenceException as soon as a present key is assigned.
		/// </summary>
		public static void Deserialize_CCheckUserTypeRequest(ref CCheckUserTypeRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.strUID = (string)json["R01"]; }
		}
		/// <summary>
		/// This is the pattern for notify serializers: base notify keys first, then N keys. Here
		/// the long player id goes under N01 and the user type, as its int value, under N02.
		/// </summary>
		public static void Serialize_CCheckUserTypeNotify(CCheckUserTypeNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			json["N01"] = data.i64PID;
			json["N02"] = (int)data.eUserType;
		}
		/// <summary>
		/// The player id uses Convert.ToInt64, which accepts any numeric type the parser produced.
		/// The user type uses an unboxing cast, so it needs a boxed value of the enum's underlying
		/// type.
		/// </summary>
		public static void Deserialize_CCheckUserTypeNotify(ref CCheckUserTypeNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.i64PID = Convert.ToInt64(json["N01"]); }
			if (json.ContainsKey("N02") && json["N02"] != null) { data.eUserType = (EUSER_TYPE)json["N02"]; }
		}
		/// <summary>
		/// Builds the migration request. The id, name, store type and language code go under R01 to
		/// R04. Each non-null record is serialized into its own new dictionary and nested under R05
		/// to R08, R12 or R13, and the three time strings go under R9, R10 and R11. A null record
		/// or string produces no key at all.
		/// </summary>
		public static void Serialize_CMigrationRequest(CMigrationRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			// The migration and registration requests share the layout of R01 to R04, so
			// Deserialize_CRegistrationRequest applied to a migration dictionary fills the same
			// four fields.
			if (data.strUID != null){ json["R01"] = data.strUID; }
			if (data.strName != null){ json["R02"] = data.strName; }
			json["R03"] = (int)data.eStoreType;
			if (data.strLanguageCode != null){ json["R04"] = data.strLanguageCode; }
			// A fresh dictionary per record keeps the C keys of different records apart. Writing
			// them straight into json would let one record's C01 overwrite another's.
			if(data.cExtraInfo != null){ var json_CExtraInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CExtraInfo(data.cExtraInfo, ref json_CExtraInfo); json["R05"] = json_CExtraInfo; }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["R06"] = json_CAgeInfo; }
			if(data.cItemInfo != null){ var json_CItemInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CItemInfo(data.cItemInfo, ref json_CItemInfo); json["R07"] = json_CItemInfo; }
			if(data.cPlayInfo != null){ var json_CPlayInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPlayInfo(data.cPlayInfo, ref json_CPlayInfo); json["R08"] = json_CPlayInfo; }
			// The key spelled R9 must match the reader's R9 exactly. Dictionary lookup with the
			// default comparer is ordinal, so R09 would be a different key that nothing reads.
			if(data.strDailyRewardTime != null){ json["R9"] = data.strDailyRewardTime; }
			if(data.strFreeCoinTime != null){ json["R10"] = data.strFreeCoinTime; }
			if(data.strShareCoinTime != null){ json["R11"] = data.strShareCoinTime; }
			if(data.cDailyMissionInfo != null){ var json_CDailyMissionInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CDailyMissionInfo(data.cDailyMissionInfo, ref json_CDailyMissionInfo); json["R12"] = json_CDailyMissionInfo; }
			if(data.eventStageInfo != null){ var json_CEventStageInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CEventStageInfo(data.eventStageInfo, ref json_CEventStageInfo); json["R13"] = json_CEventStageInfo; }
		}
		/// <summary>
		/// Each present nested key replaces its record with a new instance before filling it.
		/// Fields absent from the nested dictionary therefore end at the record's constructor
		/// defaults, not at the values the message held before. An absent nested key keeps the old
		/// record.
		/// </summary>
		public static void Deserialize_CMigrationRequest(ref CMigrationRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.strUID = (string)json["R01"]; }
			if (json.ContainsKey("R02") && json["R02"] != null) { data.strName = (string)json["R02"]; }
			if (json.ContainsKey("R03") && json["R03"] != null) { data.eStoreType = (ESTORE_TYPE)json["R03"]; }
			if (json.ContainsKey("R04") && json["R04"] != null) { data.strLanguageCode = (string)json["R04"]; }			
			// The cast expects the nested value as Dictionary<string, object>, the shape both the
			// serializer above and a JSON object reader produce; any other shape throws
			// InvalidCastException. data.cExtraInfo is passed by ref, so Deserialize_CExtraInfo
			// fills the instance just stored on the message.
			if (json.ContainsKey("R05") && json["R05"] != null) { var json_CExtraInfo = (Dictionary<string, object>)json["R05"]; data.cExtraInfo = new CExtraInfo(); Deserialize_CExtraInfo(ref data.cExtraInfo, json_CExtraInfo); }
			if (json.ContainsKey("R06") && json["R06"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["R06"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
			if (json.ContainsKey("R07") && json["R07"] != null) { var json_CItemInfo = (Dictionary<string, object>)json["R07"]; data.cItemInfo = new CItemInfo(); Deserialize_CItemInfo(ref data.cItemInfo, json_CItemInfo); }
			if (json.ContainsKey("R08") && json["R08"] != null) { var json_CPlayInfo = (Dictionary<string, object>)json["R08"]; data.cPlayInfo = new CPlayInfo(); Deserialize_CPlayInfo(ref data.cPlayInfo, json_CPlayInfo); }
			// Reads the daily reward time from R9, the same spelling the serializer writes.
			if (json.ContainsKey("R9") && json["R9"] != null) { data.strDailyRewardTime = (string)json["R9"]; }
			if (json.ContainsKey("R10") && json["R10"] != null) { data.strFreeCoinTime = (string)json["R10"]; }
			if (json.ContainsKey("R11") && json["R11"] != null) { data.strShareCoinTime = (string)json["R11"]; }
			if (json.ContainsKey("R12") && json["R12"] != null) { var json_CDailyMissionInfo = (Dictionary<string, object>)json["R12"]; data.cDailyMissionInfo = new CDailyMissionInfo(); Deserialize_CDailyMissionInfo(ref data.cDailyMissionInfo, json_CDailyMissionInfo); }
			if (json.ContainsKey("R13") && json["R13"] != null) { var json_CEventStageInfo = (Dictionary<string, object>)json["R13"]; data.eventStageInfo = new CEventStageInfo(); Deserialize_CEventStageInfo(ref data.eventStageInfo, json_CEventStageInfo); }
		}
		/// <summary>
		/// Writes the base notify part and the player id under N01.
		/// </summary>
		public static void Serialize_CMigrationNotify(CMigrationNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			json["N01"] = data.i64PID;
		}
		/// <summary>
		/// Restores the player id with Convert.ToInt64; a missing N01 leaves the id unchanged.
		/// </summary>
		public static void Deserialize_CMigrationNotify(ref CMigrationNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.i64PID = Convert.ToInt64(json["N01"]); }
		}
		/// <summary>
		/// The registration request carries the migration request's first four fields under the
		/// same keys, R01 to R04, but no nested records.
		/// </summary>
		public static void Serialize_CRegistrationRequest(CRegistrationRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if (data.strUID != null){ json["R01"] = data.strUID; }
			if (data.strName != null){ json["R02"] = data.strName; }
			json["R03"] = (int)data.eStoreType;
			if (data.strLanguageCode != null){ json["R04"] = data.strLanguageCode; }
		}
		/// <summary>
		/// Reads R01 to R04 in the migration layout; the store type needs a boxed value of the
		/// enum's underlying type.
		/// </summary>
		public static void Deserialize_CRegistrationRequest(ref CRegistrationRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.strUID = (string)json["R01"]; }
			if (json.ContainsKey("R02") && json["R02"] != null) { data.strName = (string)json["R02"]; }
			if (json.ContainsKey("R03") && json["R03"] != null) { data.eStoreType = (ESTORE_TYPE)json["R03"]; }
			if (json.ContainsKey("R04") && json["R04"] != null) { data.strLanguageCode = (string)json["R04"]; }			
		}
		/// <summary>
		/// Writes the base notify part and the player id under N01.
		/// </summary>
		public static void Serialize_CRegistrationNotify(CRegistrationNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			json["N01"] = data.i64PID;
		}
		/// <summary>
		/// Reads the player id back; if N01 is absent, the id is left unchanged.
		/// </summary>
		public static void Deserialize_CRegistrationNotify(ref CRegistrationNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.i64PID = Convert.ToInt64(json["N01"]); }
		}
		/// <summary>
		/// Login request layout: the string id under R01 when present, the long player id under R02
		/// always, the store type as an int under R03, and the language code and local time under
		/// R04 and R05 when non-null.
		/// </summary>
		public static void Serialize_CLoginRequest(CLoginRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if (data.strUID != null){ json["R01"] = data.strUID; }
			json["R02"] = data.i64PID;
			json["R03"] = (int)data.eStoreType;
			if (data.strLanguageCode != null){ json["R04"] = data.strLanguageCode; }
			if (data.strLocalTime != null){ json["R05"] = data.strLocalTime; }
		}
		/// <summary>
		/// Mirrors the login serializer key for key. R02 accepts any numeric type through
		/// Convert.ToInt64, while a double outside the long range throws OverflowException.
		/// </summary>
		public static void Deserialize_CLoginRequest(ref CLoginRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.strUID = (string)json["R01"]; }
			if (json.ContainsKey("R02") && json["R02"] != null) { data.i64PID = Convert.ToInt64(json["R02"]); }
			if (json.ContainsKey("R03") && json["R03"] != null) { data.eStoreType = (ESTORE_TYPE)json["R03"]; }
			if (json.ContainsKey("R04") && json["R04"] != null) { data.strLanguageCode = (string)json["R04"]; }
			if (json.ContainsKey("R05") && json["R05"] != null) { data.strLocalTime = (string)json["R05"]; }
		}
		/// <summary>
		/// Login reply layout: the player id and nickname, then each non-null record nested in its
		/// own dictionary under N03 to N06, N10 and N11, with the three date strings under N07 to
		/// N09. These record keys differ from the migration request's, so readers must use this
		/// notify's layout.
		/// </summary>
		public static void Serialize_CLoginNotify(CLoginNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			json["N01"] = data.i64PID;
			if (data.strNickName != null){ json["N02"] = data.strNickName; }
			if(data.cExtraInfo != null){ var json_CExtraInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CExtraInfo(data.cExtraInfo, ref json_CExtraInfo); json["N03"] = json_CExtraInfo; }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["N04"] = json_CAgeInfo; }
			if(data.cItemInfo != null){ var json_CItemInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CItemInfo(data.cItemInfo, ref json_CItemInfo); json["N05"] = json_CItemInfo; }
			if(data.cPlayInfo != null){ var json_CPlayInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPlayInfo(data.cPlayInfo, ref json_CPlayInfo); json["N06"] = json_CPlayInfo; }
			if(data.strDailyRewardDate != null){ json["N07"] = data.strDailyRewardDate; }
			if(data.strFreeCoinTimeDate != null){ json["N08"] = data.strFreeCoinTimeDate; }
			if(data.strShareCoinTimeDate != null){ json["N09"] = data.strShareCoinTimeDate; }
			if(data.cDailyMissionInfo != null){ var json_CDailyMissionInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CDailyMissionInfo(data.cDailyMissionInfo, ref json_CDailyMissionInfo); json["N10"] = json_CDailyMissionInfo; }
			if(data.eventStageInfo != null){ var json_CEventStageInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CEventStageInfo(data.eventStageInfo, ref json_CEventStageInfo); json["N11"] = json_CEventStageInfo; }
		}
		/// <summary>
		/// Restores the login reply. Because each present nested key creates a new record, records
		/// left from an earlier use of the same object are replaced only where the reply carries
		/// them.
		/// </summary>
		public static void Deserialize_CLoginNotify(ref CLoginNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.i64PID = Convert.ToInt64(json["N01"]); }
			if (json.ContainsKey("N02") && json["N02"] != null) { data.strNickName = (string)json["N02"]; }
			if (json.ContainsKey("N03") && json["N03"] != null) { var json_CExtraInfo = (Dictionary<string, object>)json["N03"]; data.cExtraInfo = new CExtraInfo(); Deserialize_CExtraInfo(ref data.cExtraInfo, json_CExtraInfo); }
			if (json.ContainsKey("N04") && json["N04"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["N04"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
			if (json.ContainsKey("N05") && json["N05"] != null) { var json_CItemInfo = (Dictionary<string, object>)json["N05"]; data.cItemInfo = new CItemInfo(); Deserialize_CItemInfo(ref data.cItemInfo, json_CItemInfo); }
			if (json.ContainsKey("N06") && json["N06"] != null) { var json_CPlayInfo = (Dictionary<string, object>)json["N06"]; data.cPlayInfo = new CPlayInfo(); Deserialize_CPlayInfo(ref data.cPlayInfo, json_CPlayInfo); }
			if (json.ContainsKey("N07") && json["N07"] != null) { data.strDailyRewardDate = (string)json["N07"]; }
			if (json.ContainsKey("N08") && json["N08"] != null) { data.strFreeCoinTimeDate = (string)json["N08"]; }
			if (json.ContainsKey("N09") && json["N09"] != null) { data.strShareCoinTimeDate = (string)json["N09"]; }
			if (json.ContainsKey("N10") && json["N10"] != null) { var json_CDailyMissionInfo = (Dictionary<string, object>)json["N10"]; data.cDailyMissionInfo = new CDailyMissionInfo(); Deserialize_CDailyMissionInfo(ref data.cDailyMissionInfo, json_CDailyMissionInfo); }
			if (json.ContainsKey("N11") && json["N11"] != null) { var json_CEventStageInfo = (Dictionary<string, object>)json["N11"]; data.eventStageInfo = new CEventStageInfo(); Deserialize_CEventStageInfo(ref data.eventStageInfo, json_CEventStageInfo); }
		}
		/// <summary>
		/// Writes the offset table as a new Dictionary&lt;int, int&gt; under R01. Nothing is
		/// written when the table is null, while an empty table writes an empty dictionary.
		/// </summary>
		public static void Serialize_COffsetItemRequest(COffsetItemRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			// The (int) cast stores each item type as its number. For example, an item type with
			// value 2 and count 5 becomes the pair 2 → 5, which a JSON writer emits as "2": 5,
			// since JSON object keys are text.
			if (data.dicOffsetItem != null){ var dict_R01 = new System.Collections.Generic.Dictionary<int, int>(); foreach(System.Collections.Generic.KeyValuePair<EITEM_TYPE, int> entry in data.dicOffsetItem) { dict_R01.Add((int)entry.Key, entry.Value); } json["R01"] = dict_R01; }
		}
		/// <summary>
		/// Expects R01 in the shape a JSON reader gives for an object: Dictionary&lt;string,
		/// object&gt; with string keys, not the Dictionary&lt;int, int&gt; the serializer builds.
		/// The pair therefore round-trips only through text. When R01 is present, a new table
		/// replaces the old one.
		/// </summary>
		public static void Deserialize_COffsetItemRequest(ref COffsetItemRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			// Enum.Parse accepts either a member name or a numeric string, and "3" gives value 3
			// even when no member is defined for it. Add throws ArgumentException if two keys
			// parse to the same member, for example "1" and a name whose value is 1.
			if (json.ContainsKey("R01") && json["R01"] != null) { var dict_R01 = (Dictionary<string, object>)json["R01"]; data.dicOffsetItem = new Dictionary<EITEM_TYPE, int>(); foreach(var entry in dict_R01) { data.dicOffsetItem.Add((EITEM_TYPE)Enum.Parse(typeof(EITEM_TYPE), entry.Key), Convert.ToInt32(entry.Value)); } }
		}
		/// <summary>
		/// Notify counterpart of the offset request: the same int-keyed copy of the table, written
		/// under N01.
		/// </summary>
		public static void Serialize_COffsetItemNotify(COffsetItemNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if (data.dicOffsetItem != null){ var dict_N01 = new System.Collections.Generic.Dictionary<int, int>(); foreach(System.Collections.Generic.KeyValuePair<EITEM_TYPE, int> entry in data.dicOffsetItem) { dict_N01.Add((int)entry.Key, entry.Value); } json["N01"] = dict_N01; }
		}
		/// <summary>
		/// Same rules as the request reader: string keys go through Enum.Parse, values through
		/// Convert.ToInt32, and a present N01 replaces the whole table.
		/// </summary>
		public static void Deserialize_COffsetItemNotify(ref COffsetItemNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			// A worked case: the text {"2": 5} arrives as key "2" with a numeric value 5, which
			// become item type 2 with count 5.
			if (json.ContainsKey("N01") && json["N01"] != null) { var dict_N01 = (Dictionary<string, object>)json["N01"]; data.dicOffsetItem = new Dictionary<EITEM_TYPE, int>(); foreach(var entry in dict_N01) { data.dicOffsetItem.Add((EITEM_TYPE)Enum.Parse(typeof(EITEM_TYPE), entry.Key), Convert.ToInt32(entry.Value)); } }
		}
		/// <summary>
		/// Nests the item record under R01 when it is non-null.
		/// </summary>
		public static void Serialize_CUpdateItemRequest(CUpdateItemRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if(data.cItemInfo != null){ var json_CItemInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CItemInfo(data.cItemInfo, ref json_CItemInfo); json["R01"] = json_CItemInfo; }
		}
		/// <summary>
		/// Replaces cItemInfo with a new record filled from R01; if R01 is missing, the current
		/// record stays.
		/// </summary>
		public static void Deserialize_CUpdateItemRequest(ref CUpdateItemRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CItemInfo = (Dictionary<string, object>)json["R01"]; data.cItemInfo = new CItemInfo(); Deserialize_CItemInfo(ref data.cItemInfo, json_CItemInfo); }
		}
		/// <summary>
		/// This notify nests its item record under R01, the same key its deserializer reads, rather
		/// than under an N key.
		/// </summary>
		public static void Serialize_CUpdateItemNotify(CUpdateItemNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if(data.cItemInfo != null){ var json_CItemInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CItemInfo(data.cItemInfo, ref json_CItemInfo); json["R01"] = json_CItemInfo; }
		}
		/// <summary>
		/// Reads the item record from R01, matching the serializer above.
		/// </summary>
		public static void Deserialize_CUpdateItemNotify(ref CUpdateItemNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CItemInfo = (Dictionary<string, object>)json["R01"]; data.cItemInfo = new CItemInfo(); Deserialize_CItemInfo(ref data.cItemInfo, json_CItemInfo); }
		}
		/// <summary>
		/// Writes only the reward type, as its int value, under R01.
		/// </summary>
		public static void Serialize_CRecvRewardRequest(CRecvRewardRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			json["R01"] = (int)data.eRecvRewardType;
		}
		/// <summary>
		/// The reward type is restored by an unboxing cast, so R01 must hold a boxed value of the
		/// enum's underlying type.
		/// </summary>
		public static void Deserialize_CRecvRewardRequest(ref CRecvRewardRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.eRecvRewardType = (ERECVEREWARD_TYPE)json["R01"]; }
		}
		/// <summary>
		/// Writes the three date strings under N01 to N03, each only when non-null.
		/// </summary>
		public static void Serialize_CRecvRewardNotify(CRecvRewardNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if (data.strDailyRewardDate != null){ json["N01"] = data.strDailyRewardDate; }
			if (data.strFreeCoinTimeDate != null){ json["N02"] = data.strFreeCoinTimeDate; }
			if (data.strShareCoinTimeDate != null){ json["N03"] = data.strShareCoinTimeDate; }
		}
		/// <summary>
		/// Restores whichever of the three dates are present; a value that is not a string throws
		/// InvalidCastException.
		/// </summary>
		public static void Deserialize_CRecvRewardNotify(ref CRecvRewardNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.strDailyRewardDate = (string)json["N01"]; }
			if (json.ContainsKey("N02") && json["N02"] != null) { data.strFreeCoinTimeDate = (string)json["N02"]; }
			if (json.ContainsKey("N03") && json["N03"] != null) { data.strShareCoinTimeDate = (string)json["N03"]; }
		}
		/// <summary>
		/// Writes the game token under N01, unconditionally.
		/// </summary>
		public static void Serialize_CStartGameNotify(CStartGameNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			json["N01"] = data.i32GameToken;
		}
		/// <summary>
		/// Restores the token with Convert.ToInt32; if N01 is missing, the previous token stays.
		/// </summary>
		public static void Deserialize_CStartGameNotify(ref CStartGameNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.i32GameToken = Convert.ToInt32(json["N01"]); }
		}
		/// <summary>
		/// End-of-game request layout: the token under R01, then the play, age and daily mission
		/// records nested under R02 to R04 when non-null.
		/// </summary>
		public static void Serialize_CEndGameRequest(CEndGameRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			json["R01"] = data.i32GameToken;
			if(data.cPlayInfo != null){ var json_CPlayInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPlayInfo(data.cPlayInfo, ref json_CPlayInfo); json["R02"] = json_CPlayInfo; }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["R03"] = json_CAgeInfo; }
			if(data.cDailyMissionInfo != null){ var json_CDailyMissionInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CDailyMissionInfo(data.cDailyMissionInfo, ref json_CDailyMissionInfo); json["R04"] = json_CDailyMissionInfo; }
		}
		/// <summary>
		/// Restores the token and replaces each record whose key is present; records without a key
		/// keep their earlier instances.
		/// </summary>
		public static void Deserialize_CEndGameRequest(ref CEndGameRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.i32GameToken = Convert.ToInt32(json["R01"]); }			
			if (json.ContainsKey("R02") && json["R02"] != null) { var json_CPlayInfo = (Dictionary<string, object>)json["R02"]; data.cPlayInfo = new CPlayInfo(); Deserialize_CPlayInfo(ref data.cPlayInfo, json_CPlayInfo); }
			if (json.ContainsKey("R03") && json["R03"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["R03"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
			if (json.ContainsKey("R04") && json["R04"] != null) { var json_CDailyMissionInfo = (Dictionary<string, object>)json["R04"]; data.cDailyMissionInfo = new CDailyMissionInfo(); Deserialize_CDailyMissionInfo(ref data.cDailyMissionInfo, json_CDailyMissionInfo); }
		}
		/// <summary>
		/// Writes the updated play record under N01 and the age record under N02, each only when
		/// non-null.
		/// </summary>
		public static void Serialize_CEndGameNotify(CEndGameNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if(data.cPlayInfo != null){ var json_CPlayInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPlayInfo(data.cPlayInfo, ref json_CPlayInfo); json["N01"] = json_CPlayInfo; }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["N02"] = json_CAgeInfo; }
		}
		/// <summary>
		/// Replaces cPlayInfo and cAgeInfo with new instances, but only for the keys that are
		/// present.
		/// </summary>
		public static void Deserialize_CEndGameNotify(ref CEndGameNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { var json_CPlayInfo = (Dictionary<string, object>)json["N01"]; data.cPlayInfo = new CPlayInfo(); Deserialize_CPlayInfo(ref data.cPlayInfo, json_CPlayInfo); }
			if (json.ContainsKey("N02") && json["N02"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["N02"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
		}
		/// <summary>
		/// Nests the age record under R01 when it is non-null.
		/// </summary>
		public static void Serialize_CUpdateAgeRequest(CUpdateAgeRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["R01"] = json_CAgeInfo; }
		}
		/// <summary>
		/// Replaces cAgeInfo with a new record filled from R01 when that key is present.
		/// </summary>
		public static void Deserialize_CUpdateAgeRequest(ref CUpdateAgeRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["R01"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
		}
		/// <summary>
		/// Nests the age record under N01 when it is non-null.
		/// </summary>
		public static void Serialize_CUpdateAgeNotify(CUpdateAgeNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["N01"] = json_CAgeInfo; }
		}
		/// <summary>
		/// Replaces cAgeInfo with a new record filled from N01 when that key is present.
		/// </summary>
		public static void Deserialize_CUpdateAgeNotify(ref CUpdateAgeNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["N01"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
		}
		/// <summary>
		/// Nests the settings record under R01 when it is non-null.
		/// </summary>
		public static void Serialize_CUpdateExtraRequest(CUpdateExtraRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if(data.cExtraInfo != null){ var json_CExtraInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CExtraInfo(data.cExtraInfo, ref json_CExtraInfo); json["R01"] = json_CExtraInfo; }
		}
		/// <summary>
		/// Replaces cExtraInfo with a new record filled from R01 when that key is present.
		/// </summary>
		public static void Deserialize_CUpdateExtraRequest(ref CUpdateExtraRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CExtraInfo = (Dictionary<string, object>)json["R01"]; data.cExtraInfo = new CExtraInfo(); Deserialize_CExtraInfo(ref data.cExtraInfo, json_CExtraInfo); }
		}
		/// <summary>
		/// Nests the settings record under N01 when it is non-null.
		/// </summary>
		public static void Serialize_CUpdateExtraNotify(CUpdateExtraNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if(data.cExtraInfo != null){ var json_CExtraInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CExtraInfo(data.cExtraInfo, ref json_CExtraInfo); json["N01"] = json_CExtraInfo; }
		}
		/// <summary>
		/// Replaces cExtraInfo with a new record filled from N01 when that key is present.
		/// </summary>
		public static void Deserialize_CUpdateExtraNotify(ref CUpdateExtraNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { var json_CExtraInfo = (Dictionary<string, object>)json["N01"]; data.cExtraInfo = new CExtraInfo(); Deserialize_CExtraInfo(ref data.cExtraInfo, json_CExtraInfo); }
		}
		/// <summary>
		/// Synchronization request layout: the player id under R01, four records under R02 to R05,
		/// three time strings under R06 to R08, the daily mission record under R09 and the event
		/// stage record under N10. Every part except the player id is written only when non-null.
		/// </summary>
		public static void Serialize_CSynchronizationRequest(CSynchronizationRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			json["R01"] = data.i64PID;
			if(data.cExtraInfo != null){ var json_CExtraInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CExtraInfo(data.cExtraInfo, ref json_CExtraInfo); json["R02"] = json_CExtraInfo; }
			if(data.cAgeInfo != null){ var json_CAgeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CAgeInfo(data.cAgeInfo, ref json_CAgeInfo); json["R03"] = json_CAgeInfo; }
			if(data.cItemInfo != null){ var json_CItemInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CItemInfo(data.cItemInfo, ref json_CItemInfo); json["R04"] = json_CItemInfo; }
			if(data.cPlayInfo != null){ var json_CPlayInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPlayInfo(data.cPlayInfo, ref json_CPlayInfo); json["R05"] = json_CPlayInfo; }
			if(data.strDailyRewardTime != null){ json["R06"] = data.strDailyRewardTime; }
			if(data.strFreeCoinTime != null){ json["R07"] = data.strFreeCoinTime; }
			if(data.strShareCoinTime != null){ json["R08"] = data.strShareCoinTime; }
			if(data.cDailyMissionInfo != null){ var json_CDailyMissionInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CDailyMissionInfo(data.cDailyMissionInfo, ref json_CDailyMissionInfo); json["R09"] = json_CDailyMissionInfo; }
			// The event stage record goes under N10 here, and Deserialize_CSynchronizationRequest
			// reads N10 too, so both sides must change together if the key is renamed.
			if(data.eventStageInfo != null){ var json_CEventStageInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CEventStageInfo(data.eventStageInfo, ref json_CEventStageInfo); json["N10"] = json_CEventStageInfo; }
		}
		/// <summary>
		/// Restores the synchronization request in the same key layout. Each present nested key
		/// creates a new record, so fields missing from that nested dictionary end at constructor
		/// defaults.
		/// </summary>
		public static void Deserialize_CSynchronizationRequest(ref CSynchronizationRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.i64PID = Convert.ToInt64(json["R01"]); }
			if (json.ContainsKey("R02") && json["R02"] != null) { var json_CExtraInfo = (Dictionary<string, object>)json["R02"]; data.cExtraInfo = new CExtraInfo(); Deserialize_CExtraInfo(ref data.cExtraInfo, json_CExtraInfo); }
			if (json.ContainsKey("R03") && json["R03"] != null) { var json_CAgeInfo = (Dictionary<string, object>)json["R03"]; data.cAgeInfo = new CAgeInfo(); Deserialize_CAgeInfo(ref data.cAgeInfo, json_CAgeInfo); }
			if (json.ContainsKey("R04") && json["R04"] != null) { var json_CItemInfo = (Dictionary<string, object>)json["R04"]; data.cItemInfo = new CItemInfo(); Deserialize_CItemInfo(ref data.cItemInfo, json_CItemInfo); }
			if (json.ContainsKey("R05") && json["R05"] != null) { var json_CPlayInfo = (Dictionary<string, object>)json["R05"]; data.cPlayInfo = new CPlayInfo(); Deserialize_CPlayInfo(ref data.cPlayInfo, json_CPlayInfo); }
			if (json.ContainsKey("R06") && json["R06"] != null) { data.strDailyRewardTime = (string)json["R06"]; }
			if (json.ContainsKey("R07") && json["R07"] != null) { data.strFreeCoinTime = (string)json["R07"]; }
			if (json.ContainsKey("R08") && json["R08"] != null) { data.strShareCoinTime = (string)json["R08"]; }
			if (json.ContainsKey("R09") && json["R09"] != null) { var json_CDailyMissionInfo = (Dictionary<string, object>)json["R09"]; data.cDailyMissionInfo = new CDailyMissionInfo(); Deserialize_CDailyMissionInfo(ref data.cDailyMissionInfo, json_CDailyMissionInfo); }
			if (json.ContainsKey("N10") && json["N10"] != null) { var json_CEventStageInfo = (Dictionary<string, object>)json["N10"]; data.eventStageInfo = new CEventStageInfo(); Deserialize_CEventStageInfo(ref data.eventStageInfo, json_CEventStageInfo); }
		}
		/// <summary>
		/// Nests the daily mission record under R01 when it is non-null.
		/// </summary>
		public static void Serialize_DailyMissionRequest(DailyMissionRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if(data.cDailyMissionInfo != null){ var json_CDailyMissionInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CDailyMissionInfo(data.cDailyMissionInfo, ref json_CDailyMissionInfo); json["R01"] = json_CDailyMissionInfo; }
		}
		/// <summary>
		/// Replaces cDailyMissionInfo with a new record filled from R01 when that key is present.
		/// </summary>
		public static void Deserialize_DailyMissionRequest(ref DailyMissionRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CDailyMissionInfo = (Dictionary<string, object>)json["R01"]; data.cDailyMissionInfo = new CDailyMissionInfo(); Deserialize_CDailyMissionInfo(ref data.cDailyMissionInfo, json_CDailyMissionInfo); }
		}
		/// <summary>
		/// Nests the daily mission record under N01 when it is non-null.
		/// </summary>
		public static void Serialize_DailyMissionNotify(DailyMissionNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if(data.cDailyMissionInfo != null){ var json_CDailyMissionInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CDailyMissionInfo(data.cDailyMissionInfo, ref json_CDailyMissionInfo); json["N01"] = json_CDailyMissionInfo; }
		}
		/// <summary>
		/// Replaces cDailyMissionInfo with a new record filled from N01 when that key is present.
		/// </summary>
		public static void Deserialize_DailyMissionNotify(ref DailyMissionNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { var json_CDailyMissionInfo = (Dictionary<string, object>)json["N01"]; data.cDailyMissionInfo = new CDailyMissionInfo(); Deserialize_CDailyMissionInfo(ref data.cDailyMissionInfo, json_CDailyMissionInfo); }
		}
		/// <summary>
		/// Writes the store type as an int under R01.
		/// </summary>
		public static void Serialize_CPublicInfoRequest(CPublicInfoRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			json["R01"] = (int)data.eStoreType;
		}
		/// <summary>
		/// Restores the store type by unboxing R01, which must hold a boxed value of the enum's
		/// underlying type.
		/// </summary>
		public static void Deserialize_CPublicInfoRequest(ref CPublicInfoRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.eStoreType = (ESTORE_TYPE)json["R01"]; }
		}
		/// <summary>
		/// Writes the public data version number under N01.
		/// </summary>
		public static void Serialize_CPublicInfoNotify(CPublicInfoNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			json["N01"] = data.i32PublicVersion;
		}
		/// <summary>
		/// Restores the version number with Convert.ToInt32; if N01 is missing, it stays as it was.
		/// </summary>
		public static void Deserialize_CPublicInfoNotify(ref CPublicInfoNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("N01") && json["N01"] != null) { data.i32PublicVersion = Convert.ToInt32(json["N01"]); }
		}
		/// <summary>
		/// Uses the same layout as the public info request: the store type as an int under R01.
		/// </summary>
		public static void Serialize_CPublicDataRequest(CPublicDataRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			json["R01"] = (int)data.eStoreType;
		}
		/// <summary>
		/// Restores the store type from R01 with the same unboxing rule.
		/// </summary>
		public static void Deserialize_CPublicDataRequest(ref CPublicDataRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { data.eStoreType = (ESTORE_TYPE)json["R01"]; }
		}
		/// <summary>
		/// Writes the game config as a string-to-string copy under N01, and the notice and age
		/// level lists as List&lt;object&gt; of nested dictionaries under N02 and N03. Each part is
		/// skipped when its source is null.
		/// </summary>
		public static void Serialize_CPublicDataNotify(CPublicDataNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			// Copying into a new dictionary means later changes to dicGameConfig do not alter the
			// output. Add cannot meet a duplicate here, since the keys come from another
			// dictionary.
			if (data.dicGameConfig != null){ var dict_N01 = new System.Collections.Generic.Dictionary<string, string>(); foreach(System.Collections.Generic.KeyValuePair<string, string> entry in data.dicGameConfig) { dict_N01.Add(entry.Key, entry.Value); } json["N01"] = dict_N01; }
			// Null entries in the list are skipped. A list of three notices with one null is
			// written as two dictionaries and reads back with two elements, with the order of the
			// others kept.
			if (data.listPublicNoticeInfo != null){ var list_N02 = new System.Collections.Generic.List<object>(); foreach (CPublicNoticeInfo iter in data.listPublicNoticeInfo) { if(iter != null) { System.Collections.Generic.Dictionary<string, object> json_CPublicNoticeInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPublicNoticeInfo(iter, ref json_CPublicNoticeInfo); list_N02.Add(json_CPublicNoticeInfo); } } json["N02"] = list_N02; }
			// Same rule for the age levels: null entries are dropped, the order is kept, and each
			// element is nested as its own dictionary.
			if (data.listPublicAgeLevelInfo != null){ var list_N03 = new System.Collections.Generic.List<object>(); foreach (CPublicAgeLevelInfo iter in data.listPublicAgeLevelInfo) { if(iter != null) { System.Collections.Generic.Dictionary<string, object> json_CPublicAgeLevelInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CPublicAgeLevelInfo(iter, ref json_CPublicAgeLevelInfo); list_N03.Add(json_CPublicAgeLevelInfo); } } json["N03"] = list_N03; }
		}
		/// <summary>
		/// Expects N01 as Dictionary&lt;string, object&gt; and N02 and N03 as List&lt;object&gt;,
		/// the shapes a JSON reader produces. The serializer's Dictionary&lt;string, string&gt;
		/// under N01 would not pass the cast if handed over directly.
		/// </summary>
		public static void Deserialize_CPublicDataNotify(ref CPublicDataNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			// Convert.ToString turns each config value into text: a null value becomes an empty
			// string, and a number becomes its ToString text.
			if (json.ContainsKey("N01") && json["N01"] != null) { var dict_N01 = (Dictionary<string, object>)json["N01"]; data.dicGameConfig = new Dictionary<string, string>(); foreach(var entry in dict_N01) { data.dicGameConfig.Add(entry.Key, Convert.ToString(entry.Value)); } }
			// Each element is cast to a dictionary. A null element casts to null and is skipped,
			// while an element of any other type throws InvalidCastException. Each kept element
			// becomes a new CPublicNoticeInfo, added in list order.
			if (json.ContainsKey("N02") && json["N02"] != null) { var list_N02 = (List<object>)json["N02"]; data.listPublicNoticeInfo = new List<CPublicNoticeInfo>(); foreach(System.Object iter in list_N02) { System.Collections.Generic.Dictionary<string, object> json_CPublicNoticeInfo = (System.Collections.Generic.Dictionary<string, object>)iter; if (json_CPublicNoticeInfo != null) { CPublicNoticeInfo CPublicNoticeInfo_iter = new CPublicNoticeInfo(); Deserialize_CPublicNoticeInfo(ref CPublicNoticeInfo_iter, json_CPublicNoticeInfo); data.listPublicNoticeInfo.Add(CPublicNoticeInfo_iter); } } }
			// Same per-element rule for the age level table: nulls are skipped, and the other
			// elements are filled into new CPublicAgeLevelInfo records in order.
			if (json.ContainsKey("N03") && json["N03"] != null) { var list_N03 = (List<object>)json["N03"]; data.listPublicAgeLevelInfo = new List<CPublicAgeLevelInfo>(); foreach(System.Object iter in list_N03) { System.Collections.Generic.Dictionary<string, object> json_CPublicAgeLevelInfo = (System.Collections.Generic.Dictionary<string, object>)iter; if (json_CPublicAgeLevelInfo != null) { CPublicAgeLevelInfo CPublicAgeLevelInfo_iter = new CPublicAgeLevelInfo(); Deserialize_CPublicAgeLevelInfo(ref CPublicAgeLevelInfo_iter, json_CPublicAgeLevelInfo); data.listPublicAgeLevelInfo.Add(CPublicAgeLevelInfo_iter); } } }
		}
		/// <summary>
		/// Nests the event stage record under R01 when it is non-null.
		/// </summary>
		public static void Serialize_CUpdateEventStageRequest(CUpdateEventStageRequest data, ref Dictionary<string, object> json)
		{
			if (data == null){ return; }
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Serialize_BaseRequest(bar, ref json); }
			if(data.cEventStageInfo != null){ var json_CEventStageInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CEventStageInfo(data.cEventStageInfo, ref json_CEventStageInfo); json["R01"] = json_CEventStageInfo; }
		}
		/// <summary>
		/// Replaces cEventStageInfo with a new record filled from R01 when that key is present.
		/// </summary>
		public static void Deserialize_CUpdateEventStageRequest(ref CUpdateEventStageRequest data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseRequest bar = (data as WebProtocol.Common.BaseRequest);
			if (bar != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseRequest(ref bar, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CEventStageInfo = (Dictionary<string, object>)json["R01"]; data.cEventStageInfo = new CEventStageInfo(); Deserialize_CEventStageInfo(ref data.cEventStageInfo, json_CEventStageInfo); }
		}
		/// <summary>
		/// This notify nests its event stage record under R01, matching the key its deserializer
		/// reads.
		/// </summary>
		public static void Serialize_CUpdateEventStageNotify(CUpdateEventStageNotify data, ref Dictionary<string, object> json)
		{
			if(data == null){ return; }
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Serialize_BaseNotify(bn, ref json); }
			if(data.cEventStageInfo != null){ var json_CEventStageInfo = new System.Collections.Generic.Dictionary<string, object>(); Serialize_CEventStageInfo(data.cEventStageInfo, ref json_CEventStageInfo); json["R01"] = json_CEventStageInfo; }
		}
		/// <summary>
		/// Reads the event stage record from R01, as the serializer writes it.
		/// </summary>
		public static void Deserialize_CUpdateEventStageNotify(ref CUpdateEventStageNotify data, Dictionary<string, object> json)
		{
			WebProtocol.Common.BaseNotify bn = (data as WebProtocol.Common.BaseNotify);
			if (bn != null){ WebProtocol.Common.JsonConvert.Deserialize_BaseNotify(ref bn, json); }
			if (json.ContainsKey("R01") && json["R01"] != null) { var json_CEventStageInfo = (Dictionary<string, object>)json["R01"]; data.cEventStageInfo = new CEventStageInfo(); Deserialize_CEventStageInfo(ref data.cEventStageInfo, json_CEventStageInfo); }
		}
	}
}
