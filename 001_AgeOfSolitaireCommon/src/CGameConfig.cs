/*
 * Defines shared game constants and the JSON messages exchanged between client and server, in
 * pairs of XRequest classes (deriving BaseRequest) and XNotify classes (deriving BaseNotify). Each
 * field is bound to a short wire key through Newtonsoft's JsonProperty: mostly R-codes in
 * requests, N-codes in notifies and C-codes inside the nested info classes. The nested info
 * classes (extra settings, items, age, play, daily mission, event stage, public notice and age
 * level) are reused across messages. Login, migration and synchronization carry the broad
 * snapshot, while the update and end-game messages carry one or a few parts. Keys only need to be
 * unique within a class, so the same code can name different fields in different classes.
 */
using System.Collections.Generic;
using WebProtocol.Common;

namespace AgeOfSolitaireCommon
{
    /// <summary>
    /// These are const values, which C# copies into each assembly that reads them at compile time.
    /// Changing one therefore needs every dependent project rebuilt, or the client and server will
    /// disagree.
    /// </summary>
    public class CGameConfig
    {
        /// <summary>
        /// Two groups of skin ids: index 0 holds ids 1 and 2, and index 1 holds ids 3 through 10.
        /// The array reference is readonly but the lists inside it are ordinary List&lt;int&gt;
        /// objects, so their contents can still change at runtime.
        /// </summary>
        public static readonly List<int>[] clistFreeSkins = new List<int>[] {
            new List<int> { 1, 2 },
            new List<int> { 3, 4, 5, 6, 7, 8, 9, 10 }
        };

        /// <summary>
        /// Declared as byte despite the i32 prefix, so each value must stay within 0 to 255. It
        /// widens implicitly to int where an int is expected.
        /// </summary>
        public const byte ci32MaxTickets = 5;
        /// <summary>
        /// Twice the standard cap of 5.
        /// </summary>
        public const byte ci32MaxTickets_VIP = 10;
        public const byte ci32MaxSearch = 5;
        public const byte ci32ChargeTicketsInterval = 30;
    }

    /// <summary>
    /// Adds no fields to BaseRequest, so it serializes only what the base class declares.
    /// </summary>
    public class NoneRequest : BaseRequest
    {
    
    }

    public class NoneNotify : BaseNotify
    {
    
    }

    public class CCheckUserTypeRequest : BaseRequest
    {
        /// <summary>
        /// JsonProperty makes Newtonsoft.Json write and read this field under the key "R01" instead
        /// of its name. Renaming the field is harmless, but changing the key string breaks messages
        /// with the other side.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("R01")]
        public string strUID;
    }

    public class CCheckUserTypeNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public long i64PID;
        /// <summary>
        /// Starts as eUserType_Invalid, so a notify that never sets this field, or JSON without
        /// N02, reports Invalid rather than eUserType_New (0).
        /// </summary>
        [Newtonsoft.Json.JsonProperty("N02")]
        public EUSER_TYPE eUserType = EUSER_TYPE.eUserType_Invalid;
    }

    /// <summary>
    /// Serializable lets runtime serializers that require the attribute handle this type, alongside
    /// the JsonProperty keys used for JSON.
    /// </summary>
    [System.Serializable]
    [ProtocolMember]
    public class CExtraInfo
    {
        /// <summary>
        /// Left unset, this field holds 0, which matches neither named deck value (1 or 3).
        /// </summary>
        [Newtonsoft.Json.JsonProperty("C01")]
        public ECARD_DECK_TYPE eGameKind;
        [Newtonsoft.Json.JsonProperty("C02")]
        public bool bIsScoreMessagePopup;
        [Newtonsoft.Json.JsonProperty("C03")]
        public bool bIsCardPos;
        [Newtonsoft.Json.JsonProperty("C04")]
        public bool bIsRating;
        [Newtonsoft.Json.JsonProperty("C05")]
        public bool bIsNoBanner;
        [Newtonsoft.Json.JsonProperty("C06")]
        public bool bIsCardSwitch;
        [Newtonsoft.Json.JsonProperty("C07")]
        public bool bIsSoundBGM;
        [Newtonsoft.Json.JsonProperty("C08")]
        public bool bIsSoundETF;
        [Newtonsoft.Json.JsonProperty("C09")]
        public int i32Language;
    }

    [System.Serializable]
    [ProtocolMember]
    public class CItemInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public int i32UndoCnt;
        [Newtonsoft.Json.JsonProperty("C02")]
        public int i32HintCnt;
        [Newtonsoft.Json.JsonProperty("C03")]
        public int i32ShuffleCnt;
    }

    [System.Serializable]
    [ProtocolMember]
    public class CAgeInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public int i32AgeKind;
        /// <summary>
        /// A short, unlike the int fields beside it, so levels are limited to -32768 through 32767.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("C02")]
        public short shAgeLevel;
        [Newtonsoft.Json.JsonProperty("C03")]
        public int i32AgePoint;
    }

    [System.Serializable]
    [ProtocolMember]
    public class CPlayInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public int i32BestScore;
        [Newtonsoft.Json.JsonProperty("C02")]
        public int i32WinningStreakPoint;
        [Newtonsoft.Json.JsonProperty("C03")]
        public int i32BestWinningStreak;

    }

    [System.Serializable]
    [ProtocolMember]
    public class CPublicNoticeInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public ESTORE_TYPE eStoreType;
        [Newtonsoft.Json.JsonProperty("C02")]
        public string strLink;
        [Newtonsoft.Json.JsonProperty("C03")]
        public string strURL;
        [Newtonsoft.Json.JsonProperty("C04")]
        public int i32Order;
    }

     /// <summary>
     /// Holds one row of level data: nine grade thresholds in keys C02 to C10, then a free point
     /// amount in C11. The grades are separate fields, so adding a grade means adding both a field
     /// and a key.
     /// </summary>
     [System.Serializable]
    [ProtocolMember]
    public class CPublicAgeLevelInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public int i32Level;
        [Newtonsoft.Json.JsonProperty("C02")]
        public int i32Grade1Exp;
        [Newtonsoft.Json.JsonProperty("C03")]
        public int i32Grade2Exp;
        [Newtonsoft.Json.JsonProperty("C04")]
        public int i32Grade3Exp;
        [Newtonsoft.Json.JsonProperty("C05")]
        public int i32Grade4Exp;
        [Newtonsoft.Json.JsonProperty("C06")]
        public int i32Grade5Exp;
        [Newtonsoft.Json.JsonProperty("C07")]
        public int i32Grade6Exp;
        [Newtonsoft.Json.JsonProperty("C08")]
        public int i32Grade7Exp;
        [Newtonsoft.Json.JsonProperty("C09")]
        public int i32Grade8Exp;
        [Newtonsoft.Json.JsonProperty("C10")]
        public int i32Grade9Exp;
        [Newtonsoft.Json.JsonProperty("C11")]
        public int i32FreePoint;
    }

    /// <summary>
    /// Four mission kinds each have a flag (C01 to C04) and a counter named alike (C05 to C08). The
    /// mission time travels as a plain string, so both sides must agree on its format.
    /// </summary>
    [System.Serializable]
    [ProtocolMember]
    public class CDailyMissionInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public bool bIsPoint ;
        [Newtonsoft.Json.JsonProperty("C02")]
        public bool bIsContinueWin;
        [Newtonsoft.Json.JsonProperty("C03")]
        public bool bIsTimeAttack;
        [Newtonsoft.Json.JsonProperty("C04")]
        public bool bIsWinsInARow;
        [Newtonsoft.Json.JsonProperty("C05")]
        public int i32TotalPoint;
        [Newtonsoft.Json.JsonProperty("C06")]
        public int i32TotalContinueWinCnt;
        [Newtonsoft.Json.JsonProperty("C07")]
        public int i32TotalTimeAttackCnt;
        [Newtonsoft.Json.JsonProperty("C08")]
        public int i32TotalWinsInARowCnt;
        [Newtonsoft.Json.JsonProperty("C09")]
        public int i32WinningStreakPoint;
        [Newtonsoft.Json.JsonProperty("C10")]
        public bool bIsGetRewardDailyMission;
        [Newtonsoft.Json.JsonProperty("C11")]
        public int i32DailyMissionLevel;
        [Newtonsoft.Json.JsonProperty("C12")]
        public bool blsMissionClear;
        [Newtonsoft.Json.JsonProperty("C13")]
        public string strDailyMissionTime;
    }

    [System.Serializable]
    [ProtocolMember]
    public class CEventStageInfo
    {
        [Newtonsoft.Json.JsonProperty("C01")]
        public int i32EventID;
        [Newtonsoft.Json.JsonProperty("C02")]
        public int i32StageID;
        [Newtonsoft.Json.JsonProperty("C03")]
        public int i32CPoint;
        [Newtonsoft.Json.JsonProperty("C04")]
        public string strCData;
    }

    /// <summary>
    /// Sends the player's identity (UID, name, store, language) together with the snapshot classes
    /// and timer strings. CMigrationNotify answers with only the assigned PID.
    /// </summary>
    public class CMigrationRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public string strUID;
        [Newtonsoft.Json.JsonProperty("R02")]
        public string strName;
        /// <summary>
        /// An unset enum field is 0, which here is eStoreType_Android rather than
        /// eStoreType_Invalid.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("R03")]
        public ESTORE_TYPE eStoreType;
        [Newtonsoft.Json.JsonProperty("R04")]
        public string strLanguageCode;
        [Newtonsoft.Json.JsonProperty("R05")]
        public CExtraInfo cExtraInfo;
        [Newtonsoft.Json.JsonProperty("R06")]
        public CAgeInfo cAgeInfo;
        [Newtonsoft.Json.JsonProperty("R07")]
        public CItemInfo cItemInfo;
        [Newtonsoft.Json.JsonProperty("R08")]
        public CPlayInfo cPlayInfo;
        [Newtonsoft.Json.JsonProperty("R9")]
        public string strDailyRewardTime;
        [Newtonsoft.Json.JsonProperty("R10")]
        public string strFreeCoinTime;
        [Newtonsoft.Json.JsonProperty("R11")]
        public string strShareCoinTime;
        [Newtonsoft.Json.JsonProperty("R12")]
        public CDailyMissionInfo cDailyMissionInfo;
        [Newtonsoft.Json.JsonProperty("R13")]
        public CEventStageInfo eventStageInfo;
    }

    public class CMigrationNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public long i64PID;
    }

    /// <summary>
    /// Uses the same identity fields and keys R01 to R04 as CMigrationRequest, without the
    /// snapshot.
    /// </summary>
    public class CRegistrationRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public string strUID;
        [Newtonsoft.Json.JsonProperty("R02")]
        public string strName;
        [Newtonsoft.Json.JsonProperty("R03")]
        public ESTORE_TYPE eStoreType;
        [Newtonsoft.Json.JsonProperty("R04")]
        public string strLanguageCode;
    }

    public class CRegistrationNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public long i64PID;
    }

    /// <summary>
    /// Sends both the UID and the PID, plus the client's local time as a string.
    /// </summary>
    public class CLoginRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public string strUID;
        [Newtonsoft.Json.JsonProperty("R02")]
        public long i64PID;
        [Newtonsoft.Json.JsonProperty("R03")]
        public ESTORE_TYPE eStoreType;
        [Newtonsoft.Json.JsonProperty("R04")]
        public string strLanguageCode;
        [Newtonsoft.Json.JsonProperty("R05")]
        public string strLocalTime;
    }

    /// <summary>
    /// Returns the same snapshot classes that CMigrationRequest and CSynchronizationRequest send.
    /// Here the three timer strings are named with a Date suffix and use keys N07 to N09.
    /// </summary>
    public class CLoginNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public long i64PID;
        [Newtonsoft.Json.JsonProperty("N02")]
        public string strNickName;
        [Newtonsoft.Json.JsonProperty("N03")]
        public CExtraInfo cExtraInfo;
        [Newtonsoft.Json.JsonProperty("N04")]
        public CAgeInfo cAgeInfo;
        [Newtonsoft.Json.JsonProperty("N05")]
        public CItemInfo cItemInfo;
        [Newtonsoft.Json.JsonProperty("N06")]
        public CPlayInfo cPlayInfo;
        [Newtonsoft.Json.JsonProperty("N07")]
        public string strDailyRewardDate;
        [Newtonsoft.Json.JsonProperty("N08")]
        public string strFreeCoinTimeDate;
        [Newtonsoft.Json.JsonProperty("N09")]
        public string strShareCoinTimeDate;
        [Newtonsoft.Json.JsonProperty("N10")]
        public CDailyMissionInfo cDailyMissionInfo;
        [Newtonsoft.Json.JsonProperty("N11")]
        public CEventStageInfo eventStageInfo;
    }

    public class COffsetItemRequest : BaseRequest
    {
        /// <summary>
        /// Keyed by item type, so a request holds at most one amount per EITEM_TYPE member.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("R01")]
        public Dictionary<EITEM_TYPE, int> dicOffsetItem;
    }

    public class COffsetItemNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public Dictionary<EITEM_TYPE, int> dicOffsetItem;
    }

    public class CUpdateItemRequest : BaseRequest
    {
        /// <summary>
        /// Carries the whole CItemInfo, whereas COffsetItemRequest carries amounts per item type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("R01")]
        public CItemInfo cItemInfo;
    }

    public class CUpdateItemNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public CItemInfo cItemInfo;
    }

    public class CRecvRewardRequest : BaseRequest
    {
        /// <summary>
        /// Selects one ERECVEREWARD_TYPE. CRecvRewardNotify has one date string per reward kind,
        /// N01 to N03, in the enum's order.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("R01")]
        public ERECVEREWARD_TYPE eRecvRewardType;
    }

    public class CRecvRewardNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public string strDailyRewardDate;
        [Newtonsoft.Json.JsonProperty("N02")]
        public string strFreeCoinTimeDate;
        [Newtonsoft.Json.JsonProperty("N03")]
        public string strShareCoinTimeDate;
    }

    public class CStartGameNotify : BaseNotify
    {
        /// <summary>
        /// An int token. CEndGameRequest has a field of the same name, and eErrorCode includes
        /// eErrorCode_NotMatchGameToken.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("N01")]
        public int i32GameToken;
    }

    /// <summary>
    /// Sends play, age and daily mission results. CEndGameNotify returns only the play and age
    /// parts.
    /// </summary>
    public class CEndGameRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public int i32GameToken;
        [Newtonsoft.Json.JsonProperty("R02")]
        public CPlayInfo cPlayInfo;
        [Newtonsoft.Json.JsonProperty("R03")]
        public CAgeInfo cAgeInfo;
        [Newtonsoft.Json.JsonProperty("R04")]
        public CDailyMissionInfo cDailyMissionInfo;

    }

    public class CEndGameNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public CPlayInfo cPlayInfo;
        [Newtonsoft.Json.JsonProperty("N02")]
        public CAgeInfo cAgeInfo;
    }

    public class CUpdateAgeRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public CAgeInfo cAgeInfo;
    }

    public class CUpdateAgeNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public CAgeInfo cAgeInfo;
    }

    public class CUpdateExtraRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public CExtraInfo cExtraInfo;
    }

    public class CUpdateExtraNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public CExtraInfo cExtraInfo;
    }

    /// <summary>
    /// Carries the PID with the same kinds of snapshot data that CMigrationRequest sends.
    /// </summary>
    public class CSynchronizationRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public long             i64PID;
        [Newtonsoft.Json.JsonProperty("R02")]
        public CExtraInfo       cExtraInfo;
        [Newtonsoft.Json.JsonProperty("R03")]
        public CAgeInfo         cAgeInfo;
        [Newtonsoft.Json.JsonProperty("R04")]
        public CItemInfo        cItemInfo;
        [Newtonsoft.Json.JsonProperty("R05")]
        public CPlayInfo        cPlayInfo;
        [Newtonsoft.Json.JsonProperty("R06")]
        public string           strDailyRewardTime;
        [Newtonsoft.Json.JsonProperty("R07")]
        public string           strFreeCoinTime;
        [Newtonsoft.Json.JsonProperty("R08")]
        public string           strShareCoinTime;
        [Newtonsoft.Json.JsonProperty("R09")]
        public CDailyMissionInfo cDailyMissionInfo;
        [Newtonsoft.Json.JsonProperty("N10")]
        public CEventStageInfo  eventStageInfo;

    }

    public class DailyMissionRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public CDailyMissionInfo cDailyMissionInfo;
    }

    public class DailyMissionNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public CDailyMissionInfo cDailyMissionInfo;
    }

    public class CPublicInfoRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public ESTORE_TYPE  eStoreType;
    }

    public class CPublicInfoNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("N01")]
        public int          i32PublicVersion;
    }

    public class CPublicDataRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public ESTORE_TYPE  eStoreType;
    }

    public class CPublicDataNotify : BaseNotify
    {
        /// <summary>
        /// These collections start empty rather than null. Code can add entries directly, and JSON
        /// lacking these keys still leaves empty collections.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("N01")]
        public Dictionary<string, string> dicGameConfig = new Dictionary<string, string>();
        [Newtonsoft.Json.JsonProperty("N02")]
        public List<CPublicNoticeInfo> listPublicNoticeInfo = new List<CPublicNoticeInfo>();
        [Newtonsoft.Json.JsonProperty("N03")]
        public List<CPublicAgeLevelInfo> listPublicAgeLevelInfo = new List<CPublicAgeLevelInfo>();
    }

    public class CUpdateEventStageRequest : BaseRequest
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public CEventStageInfo cEventStageInfo;
    }

    public class CUpdateEventStageNotify : BaseNotify
    {
        [Newtonsoft.Json.JsonProperty("R01")]
        public CEventStageInfo cEventStageInfo;
    }
}
