using UnityEngine;
using System.Collections.Generic;
using System.Text;
using AgeOfSolitaireCommon;
using WebProtocol.Client;

public class AgeOfSolitaireClient : BaseWebClient
{
    private AgeOfSolitaireServer_RequestHandler _requestHandler;
    private AgeOfSolitaireServer_NotifyHandler _notifyhandler;

    public string _exception { get; private set; }

    private StringBuilder _sb = new StringBuilder();
    private Dictionary<string, NetworkDelegate> _delegateDictionary = new Dictionary<string, NetworkDelegate>();

    private const string PUBLIC_INFO_KEY = "PUBLICINFO";
    private const string PUBLIC_DATA_KEY = "PUBLICDATA";
    private const string CHECK_LOGIN_KEY = "CHECKLOGIN";
    private const string MIGRATION_KEY = "MIGRATION";
    private const string LOGIN_KEY = "LOGIN";
    private const string RECVREWARD_KEY = "RECVREWARD";
    private const string OFFSETITEM_KEY = "OFFSETITEM";
    private const string STARTGAME_KEY = "STARTGAME";
    private const string ENDGAME_KEY = "ENDGAME";
    private const string UPDATEAGE_KEY = "UPDATEAGE";
    private const string EXTRAINFO_KEY = "EXTRAINFO";
    private const string DAILYMISSION_KEY = "DAILYMISSION";
    private const string UPDATEEVENT_KEY = "UPDATEEVENT";
    private const string SYNC_KEY = "SYNC";
    private const string UPDATEITEM_KEY = "UPDATEITEM";

    public AgeOfSolitaireClient()
        : base(new AgeOfSolitaireServer_RequestHandler(), new AgeOfSolitaireServer_NotifyHandler())
    {
        _requestHandler = (AgeOfSolitaireServer_RequestHandler)requestHandler;
        _notifyhandler = (AgeOfSolitaireServer_NotifyHandler)notifyHandler;

        _exception = "exception";
    }

    public void DispatcherTimer_Tick()
    {
        Update();
    }

    protected override void OnBeforeRequest(string commandName, string jsonData)
    {
    }

    protected override void OnBeforeRespone(string commandName, string jsonData)
    {
    }

    protected override void OnException(System.Exception ex)
    {
        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();

        _sb.Length = 0;
        _sb.AppendFormat("OnException == Exception !!! {0} : {1}", ex.Message, ex.StackTrace);
        Debug.LogError(_sb.ToString());

        _exception = ex.Message;

        AllActionCall(false);
    }

    protected override void OnNotFoundCommand(string command)
    {
        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();

        AllActionCall(false);
    }

    protected override void OnProtocolLog(string format, params object[] args)
    {
    }

    protected override void OnRequestTimeOut(System.Exception ex, RequestInfo requestInfo)
    {
        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();

        AllActionCall(false);
    }

    public override void Update()
    {
        base.Update();
    }

    private ESTORE_TYPE GetStoreType()
    {
        #if UNITY_ANDROID
            return ESTORE_TYPE.eStoreType_Android;
        #elif UNITY_IOS
            return ESTORE_TYPE.eStoreType_IOS;
        #else
            return ESTORE_TYPE.eStoreType_Invalid;
        #endif
    }

    private string GetLocalTimeToString()
    {
        return System.DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
    }

    private string GetLocalTimeToString(long tick){
        if (tick == 0)
            return System.DateTime.Now.AddDays(-1).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");

        return new System.DateTime(tick).ToString("yyyy-MM-dd HH:mm:ss");
    }

    private const string _kor = "kr";
    private const string _eng = "us";
    private const string _jpn = "jp";
    private const string _spa = "es";
    private const string _ger = "de";
    private const string _fra = "fr";
    private const string _por = "pt";
    private const string _tai = "tw";
    private const string _chi = "cn";
    private const string _rus = "ru";
    private const string _ita = "it";
    private const string _ind = "id";

    private string GetLanguageCode()
    {
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR: return _kor;
            case LANGUAGE.ENG: return _eng;
            case LANGUAGE.JPN: return _jpn;
            case LANGUAGE.SPA: return _spa;
            case LANGUAGE.GER: return _ger;
            case LANGUAGE.FRA: return _fra;
            case LANGUAGE.POR: return _por;
            case LANGUAGE.TAI: return _tai;
            case LANGUAGE.CHI: return _chi;
            case LANGUAGE.RUS: return _rus;
            case LANGUAGE.ITA: return _ita;
            case LANGUAGE.IND: return _ind;
            default: return _eng;
        }
    }


    public delegate void NetworkDelegate(bool result, object value);

    #region REQUEST

    public void RequestPublicInfo(NetworkDelegate _delegate)
    {
        if (!SetAction(PUBLIC_INFO_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnPublicInfo == null)
            _notifyhandler.OnPublicInfo += OnPublicInfo;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CPublicInfoRequest packet = new CPublicInfoRequest();
        packet.eStoreType = GetStoreType();

        _requestHandler.PublicInfo(packet);
    }

    public void RequestPublicData(NetworkDelegate _delegate)
    {
        if (!SetAction(PUBLIC_DATA_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnPublicData == null)
            _notifyhandler.OnPublicData += OnPublicData;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CPublicDataRequest packet = new CPublicDataRequest();
        packet.eStoreType = GetStoreType();

        _requestHandler.PublicData(packet);
    }

    public void StartGame(NetworkDelegate _delegate)
    {
        if (!SetAction(STARTGAME_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnStartGame == null)
            _notifyhandler.OnStartGame += OnStartGame;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        NoneRequest packet = new NoneRequest();

        _requestHandler.StartGame(packet);
    }

    public void EndGame(NetworkDelegate _delegate)
    {
        if (!SetAction(ENDGAME_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnEndGame == null)
            _notifyhandler.OnEndGame += OnEndGame;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CEndGameRequest packet = new CEndGameRequest();
        packet.i32GameToken = 0;
        packet.cAgeInfo = new CAgeInfo();
        packet.cAgeInfo.shAgeLevel = (short)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel;
        packet.cAgeInfo.i32AgeKind = FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind);
        packet.cAgeInfo.i32AgePoint = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint;
        packet.cPlayInfo = new CPlayInfo();
        packet.cPlayInfo.i32BestScore = SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore;
        packet.cPlayInfo.i32BestWinningStreak = SingletonMonoBehaviour<GameManager>.Instance._playData._bestWinningStreak;
        packet.cPlayInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint;
        packet.cDailyMissionInfo = new CDailyMissionInfo();
        packet.cDailyMissionInfo.blsMissionClear = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.bIsPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint;
        packet.cDailyMissionInfo.bIsContinueWin = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin;
        packet.cDailyMissionInfo.bIsTimeAttack = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack;
        packet.cDailyMissionInfo.bIsWinsInARow = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow;
        packet.cDailyMissionInfo.i32TotalPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint;
        packet.cDailyMissionInfo.i32TotalContinueWinCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin;
        packet.cDailyMissionInfo.i32TotalTimeAttackCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack;
        packet.cDailyMissionInfo.i32TotalWinsInARowCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow;
        packet.cDailyMissionInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionWinningStreakPoint;
        packet.cDailyMissionInfo.bIsGetRewardDailyMission = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.i32DailyMissionLevel = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionLevel;
        packet.cDailyMissionInfo.strDailyMissionTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime);

        _requestHandler.EndGame(packet);
    }

    public void UpdateAge(NetworkDelegate _delegate)
    {
        if (!SetAction(UPDATEAGE_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnUpdateAge == null)
            _notifyhandler.OnUpdateAge += OnUpdateAge;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CUpdateAgeRequest packet = new CUpdateAgeRequest();
        packet.cAgeInfo = new CAgeInfo();
        packet.cAgeInfo.shAgeLevel = (short)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel;
        packet.cAgeInfo.i32AgeKind = FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind);
        packet.cAgeInfo.i32AgePoint = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint;

        _requestHandler.UpdateAge(packet);
    }

    public void UpdateExtraInfo(NetworkDelegate _delegate)
    {
        if (!SetAction(EXTRAINFO_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnUpdateExtra == null)
            _notifyhandler.OnUpdateExtra += OnUpdateExtra;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CUpdateExtraRequest packet = new CUpdateExtraRequest();
        packet.cExtraInfo = new CExtraInfo();
        packet.cExtraInfo.bIsCardPos = SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos == CARD_POS.RIGHT ? true : false;
        packet.cExtraInfo.bIsCardSwitch = SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem;
        packet.cExtraInfo.bIsNoBanner = SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner;
        packet.cExtraInfo.bIsRating = SingletonMonoBehaviour<GameManager>.Instance._playData._isRating;
        packet.cExtraInfo.bIsScoreMessagePopup = SingletonMonoBehaviour<GameManager>.Instance._playData._isScoreMessagePopup;
        packet.cExtraInfo.eGameKind = SingletonMonoBehaviour<GameManager>.Instance._playData._preGameKind == GAME_KIND.ONE ? ECARD_DECK_TYPE.eCardDeck_One : ECARD_DECK_TYPE.eCardDeck_Three;
        packet.cExtraInfo.bIsSoundBGM = SingletonMonoBehaviour<GameManager>.Instance.isBgm;
        packet.cExtraInfo.bIsSoundETF = SingletonMonoBehaviour<GameManager>.Instance.isEffect;
        packet.cExtraInfo.i32Language = FastEnumConvert.ToInt32<LANGUAGE>(SingletonMonoBehaviour<MessageManager>.Instance._language);

        _requestHandler.UpdateExtra(packet);
    }

    public void CheckUserType(NetworkDelegate _delegate, string uId)
    {
        if (!SetAction(CHECK_LOGIN_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnCheckUserType == null)
            _notifyhandler.OnCheckUserType += OnCheckUserType;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CCheckUserTypeRequest packet = new CCheckUserTypeRequest();
        packet.strUID = uId;

        _requestHandler.CheckUserType(packet);
    }

    public void Synchronization(NetworkDelegate _delegate)
    {
        if (!SetAction(SYNC_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnSynchronization == null)
            _notifyhandler.OnSynchronization += OnSynchronization;
        
        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CSynchronizationRequest packet = new CSynchronizationRequest();
        packet.i64PID = SingletonMonoBehaviour<NetworkManager>.Instance._userPid;
        packet.cExtraInfo = new CExtraInfo();
        packet.cExtraInfo.bIsCardPos = SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos == CARD_POS.RIGHT ? true : false;
        packet.cExtraInfo.bIsCardSwitch = SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem;
        packet.cExtraInfo.bIsNoBanner = SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner;
        packet.cExtraInfo.bIsRating = SingletonMonoBehaviour<GameManager>.Instance._playData._isRating;
        packet.cExtraInfo.bIsScoreMessagePopup = SingletonMonoBehaviour<GameManager>.Instance._playData._isScoreMessagePopup;
        packet.cExtraInfo.eGameKind = SingletonMonoBehaviour<GameManager>.Instance._playData._preGameKind == GAME_KIND.ONE ? ECARD_DECK_TYPE.eCardDeck_One : ECARD_DECK_TYPE.eCardDeck_Three;
        packet.cExtraInfo.bIsSoundBGM = SingletonMonoBehaviour<GameManager>.Instance.isBgm;
        packet.cExtraInfo.bIsSoundETF = SingletonMonoBehaviour<GameManager>.Instance.isEffect;
        packet.cExtraInfo.i32Language = FastEnumConvert.ToInt32<LANGUAGE>(SingletonMonoBehaviour<MessageManager>.Instance._language);
        packet.cAgeInfo = new CAgeInfo();
        packet.cAgeInfo.shAgeLevel = (short)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel;
        packet.cAgeInfo.i32AgeKind = FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind);
        packet.cAgeInfo.i32AgePoint = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint;
        packet.cItemInfo = new CItemInfo();
        packet.cItemInfo.i32HintCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount;
        packet.cItemInfo.i32ShuffleCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._shuffleItemCount;
        packet.cItemInfo.i32UndoCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._undoItemCount;
        packet.cPlayInfo = new CPlayInfo();
        packet.cPlayInfo.i32BestScore = SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore;
        packet.cPlayInfo.i32BestWinningStreak = SingletonMonoBehaviour<GameManager>.Instance._playData._bestWinningStreak;
        packet.cPlayInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint;

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTime > 0)
            packet.strDailyRewardTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTime);
        else
            packet.strDailyRewardTime = GetLocalTimeToString();
        
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinDelay > 0)
            packet.strFreeCoinTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinDelay);
        else
            packet.strFreeCoinTime = GetLocalTimeToString();
        
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._shareCoinDelay > 0)
            packet.strShareCoinTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._shareCoinDelay);
        else
            packet.strShareCoinTime = GetLocalTimeToString();

        packet.cDailyMissionInfo = new CDailyMissionInfo();
        packet.cDailyMissionInfo.blsMissionClear = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.bIsPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint;
        packet.cDailyMissionInfo.bIsContinueWin = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin;
        packet.cDailyMissionInfo.bIsTimeAttack = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack;
        packet.cDailyMissionInfo.bIsWinsInARow = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow;
        packet.cDailyMissionInfo.i32TotalPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint;
        packet.cDailyMissionInfo.i32TotalContinueWinCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin;
        packet.cDailyMissionInfo.i32TotalTimeAttackCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack;
        packet.cDailyMissionInfo.i32TotalWinsInARowCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow;
        packet.cDailyMissionInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionWinningStreakPoint;
        packet.cDailyMissionInfo.bIsGetRewardDailyMission = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.i32DailyMissionLevel = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionLevel;
        
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime > 0)
            packet.cDailyMissionInfo.strDailyMissionTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime);
        else
            packet.cDailyMissionInfo.strDailyMissionTime = GetLocalTimeToString();
        
        packet.eventStageInfo = SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo;

        _requestHandler.Synchronization(packet);
    }

    public void Login(NetworkDelegate _delegate)
    {
        if (!SetAction(LOGIN_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnLogin == null)
            _notifyhandler.OnLogin += OnLogin;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CLoginRequest packet = new CLoginRequest();
        packet.strUID = SingletonMonoBehaviour<FacebookManager>.Instance._userId;
        packet.i64PID = SingletonMonoBehaviour<NetworkManager>.Instance._userPid;
        packet.eStoreType = GetStoreType();
        packet.strLanguageCode = GetLanguageCode();
        packet.strLocalTime = GetLocalTimeToString();

        _requestHandler.Login(packet);
    }

    public void RecvReward(ERECVEREWARD_TYPE type, NetworkDelegate _delegate)
    {
        if (!SetAction(RECVREWARD_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnRecvReward == null)
            _notifyhandler.OnRecvReward += OnRecvReward;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CRecvRewardRequest packet = new CRecvRewardRequest();
        packet.eRecvRewardType = type;

        _requestHandler.RecvReward(packet);
    }

    public void OffsetItem(Dictionary<EITEM_TYPE, int> data, NetworkDelegate _delegate)
    {
        if (!SetAction(OFFSETITEM_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnOffsetItem == null)
            _notifyhandler.OnOffsetItem += OnOffsetItem;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        COffsetItemRequest packet = new COffsetItemRequest();
        packet.dicOffsetItem = data;

        _requestHandler.OffsetItem(packet);
    }

    public void UpdateItem(NetworkDelegate _delegate)
    {
        if (!SetAction(UPDATEITEM_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnUpdateItem == null)
            _notifyhandler.OnUpdateItem += OnUpdateItem;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CUpdateItemRequest packet = new CUpdateItemRequest();
        packet.cItemInfo = new CItemInfo();
        packet.cItemInfo.i32HintCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount;
        packet.cItemInfo.i32ShuffleCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._shuffleItemCount;
        packet.cItemInfo.i32UndoCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._undoItemCount;

        _requestHandler.UpdateItem(packet);
    }

    public void DailyMission(NetworkDelegate _delegate)
    {
        if (!SetAction(DAILYMISSION_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnDailyMission == null)
            _notifyhandler.OnDailyMission += OnDailyMission;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        DailyMissionRequest packet = new DailyMissionRequest();
        packet.cDailyMissionInfo = new CDailyMissionInfo();
        packet.cDailyMissionInfo.blsMissionClear = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.bIsPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint;
        packet.cDailyMissionInfo.bIsContinueWin = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin;
        packet.cDailyMissionInfo.bIsTimeAttack = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack;
        packet.cDailyMissionInfo.bIsWinsInARow = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow;
        packet.cDailyMissionInfo.i32TotalPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint;
        packet.cDailyMissionInfo.i32TotalContinueWinCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin;
        packet.cDailyMissionInfo.i32TotalTimeAttackCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack;
        packet.cDailyMissionInfo.i32TotalWinsInARowCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow;
        packet.cDailyMissionInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionWinningStreakPoint;
        packet.cDailyMissionInfo.bIsGetRewardDailyMission = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.i32DailyMissionLevel = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionLevel;
        packet.cDailyMissionInfo.strDailyMissionTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime);

        _requestHandler.DailyMission(packet);
    }

    public void UpdateEvent(NetworkDelegate _delegate)
    {
        if (!SetAction(UPDATEEVENT_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnUpdateEventStage == null)
            _notifyhandler.OnUpdateEventStage += OnUpdateEventStage;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CUpdateEventStageRequest packet = new CUpdateEventStageRequest();
        packet.cEventStageInfo = SingletonMonoBehaviour<GameManager>.Instance._playData.GetCurrentEventInfo();

        _requestHandler.UpdateEventStage(packet);
    }

    public void Migration(NetworkDelegate _delegate)
    {
        if (!SetAction(MIGRATION_KEY, _delegate))
            return;

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        if (_notifyhandler.OnMigration == null)
            _notifyhandler.OnMigration += OnMigration;

        SetUrl(SingletonMonoBehaviour<NetworkManager>.Instance._url);

        CMigrationRequest packet = new CMigrationRequest();
        packet.eStoreType = GetStoreType();
        packet.cAgeInfo = new CAgeInfo();
        packet.cAgeInfo.shAgeLevel = (short)SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel;
        packet.cAgeInfo.i32AgeKind = FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind);
        packet.cAgeInfo.i32AgePoint = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint;
        packet.cExtraInfo = new CExtraInfo();
        packet.cExtraInfo.bIsCardPos = SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos == CARD_POS.RIGHT ? true : false;
        packet.cExtraInfo.bIsCardSwitch = SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem;
        packet.cExtraInfo.bIsNoBanner = SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner;
        packet.cExtraInfo.bIsRating = SingletonMonoBehaviour<GameManager>.Instance._playData._isRating;
        packet.cExtraInfo.bIsScoreMessagePopup = SingletonMonoBehaviour<GameManager>.Instance._playData._isScoreMessagePopup;
        packet.cExtraInfo.eGameKind = SingletonMonoBehaviour<GameManager>.Instance._playData._preGameKind == GAME_KIND.ONE ? ECARD_DECK_TYPE.eCardDeck_One : ECARD_DECK_TYPE.eCardDeck_Three;
        packet.cExtraInfo.bIsSoundBGM = SingletonMonoBehaviour<GameManager>.Instance.isBgm;
        packet.cExtraInfo.bIsSoundETF = SingletonMonoBehaviour<GameManager>.Instance.isEffect;
        packet.cExtraInfo.i32Language = FastEnumConvert.ToInt32<LANGUAGE>(SingletonMonoBehaviour<MessageManager>.Instance._language);
        packet.cItemInfo = new CItemInfo();
        packet.cItemInfo.i32HintCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount;
        packet.cItemInfo.i32ShuffleCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._shuffleItemCount;
        packet.cItemInfo.i32UndoCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._undoItemCount;
        packet.cPlayInfo = new CPlayInfo();
        packet.cPlayInfo.i32BestScore = SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore;
        packet.cPlayInfo.i32BestWinningStreak = SingletonMonoBehaviour<GameManager>.Instance._playData._bestWinningStreak;
        packet.cPlayInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint;
        packet.cDailyMissionInfo = new CDailyMissionInfo();
        packet.cDailyMissionInfo.blsMissionClear = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.bIsPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyPoint;
        packet.cDailyMissionInfo.bIsContinueWin = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyContinueWin;
        packet.cDailyMissionInfo.bIsTimeAttack = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTimeAttack;
        packet.cDailyMissionInfo.bIsWinsInARow = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyWinsInARow;
        packet.cDailyMissionInfo.i32TotalPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyPoint;
        packet.cDailyMissionInfo.i32TotalContinueWinCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyContinueWin;
        packet.cDailyMissionInfo.i32TotalTimeAttackCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyTimeAttack;
        packet.cDailyMissionInfo.i32TotalWinsInARowCnt = SingletonMonoBehaviour<GameManager>.Instance._playData._currentDailyWinsInARow;
        packet.cDailyMissionInfo.i32WinningStreakPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionWinningStreakPoint;
        packet.cDailyMissionInfo.bIsGetRewardDailyMission = SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission;
        packet.cDailyMissionInfo.i32DailyMissionLevel = SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionLevel;
        packet.cDailyMissionInfo.strDailyMissionTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionTime);
        packet.strLanguageCode = GetLanguageCode();

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTime > 0)
            packet.strDailyRewardTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTime);
        else
            packet.strDailyRewardTime = GetLocalTimeToString();
        
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinDelay > 0)
            packet.strFreeCoinTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinDelay);
        else
            packet.strFreeCoinTime = GetLocalTimeToString();
        
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._shareCoinDelay > 0)
            packet.strShareCoinTime = GetLocalTimeToString(SingletonMonoBehaviour<GameManager>.Instance._playData._shareCoinDelay);
        else
            packet.strShareCoinTime = GetLocalTimeToString();

        packet.eventStageInfo = SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo;
        packet.strName = SingletonMonoBehaviour<FacebookManager>.Instance._userName;
        packet.strUID = SingletonMonoBehaviour<FacebookManager>.Instance._userId;

        _requestHandler.Migration(packet);
    }

    #endregion

    #region Notify

    private void OnPublicInfo(CPublicInfoNotify value)
    {
        if (!value.Result)
            CallAction(PUBLIC_INFO_KEY, false, value);
        else
            CallAction(PUBLIC_INFO_KEY, true, value);
    }

    private void OnPublicData(CPublicDataNotify value)
    {
        if (!value.Result)
            CallAction(PUBLIC_DATA_KEY, false, value);
        else
            CallAction(PUBLIC_DATA_KEY, true, value);
    }

    private void OnStartGame(CStartGameNotify value)
    {
        if (!value.Result)
            CallAction(STARTGAME_KEY, false, value);
        else
            CallAction(STARTGAME_KEY, true, value);
    }

    private void OnEndGame(CEndGameNotify value)
    {
        if (!value.Result)
            CallAction(ENDGAME_KEY, false, value);
        else
            CallAction(ENDGAME_KEY, true, value);
    }

    private void OnUpdateExtra(CUpdateExtraNotify value)
    {
        if (!value.Result)
            CallAction(EXTRAINFO_KEY, false, value);
        else
            CallAction(EXTRAINFO_KEY, true, value);
    }

    private void OnUpdateAge(CUpdateAgeNotify value)
    {
        if (!value.Result)
            CallAction(UPDATEAGE_KEY, false, value);
        else
            CallAction(UPDATEAGE_KEY, true, value);
    }

    private void OnLogin(CLoginNotify value)
    {
        if (!value.Result)
            CallAction(LOGIN_KEY, false, value);
        else
            CallAction(LOGIN_KEY, true, value);
    }

    private void OnRecvReward(CRecvRewardNotify value)
    {
        if (!value.Result)
            CallAction(RECVREWARD_KEY, false, value);
        else
            CallAction(RECVREWARD_KEY, true, value);
    }

    private void OnOffsetItem(COffsetItemNotify value)
    {
        if (!value.Result)
            CallAction(OFFSETITEM_KEY, false, value);
        else
            CallAction(OFFSETITEM_KEY, true, value);
    }

    private void OnUpdateItem(CUpdateItemNotify value)
    {
        if (!value.Result)
            CallAction(UPDATEITEM_KEY, false, value);
        else
            CallAction(UPDATEITEM_KEY, true, value);
    }

    private void OnDailyMission(NoneNotify value)
    {
        if (!value.Result)
            CallAction(DAILYMISSION_KEY, false, value);
        else
            CallAction(DAILYMISSION_KEY, true, value);
    }

    private void OnSynchronization(NoneNotify value)
    {
        if (!value.Result)
            CallAction(SYNC_KEY, false, value);
        else
            CallAction(SYNC_KEY, true, value);
    }

    private void OnCheckUserType(CCheckUserTypeNotify value)
    {
        if (!value.Result)
            CallAction(CHECK_LOGIN_KEY, false, value);
        else
            CallAction(CHECK_LOGIN_KEY, true, value);
    }

    private void OnMigration(CMigrationNotify value)
    {
        if (!value.Result)
            CallAction(MIGRATION_KEY, false, value);
        else
            CallAction(MIGRATION_KEY, true, value);
    }

    private void OnUpdateEventStage(CUpdateEventStageNotify value)
    {
        if (!value.Result)
            CallAction(UPDATEEVENT_KEY, false, value);
        else
            CallAction(UPDATEEVENT_KEY, true, value);
    }

    #endregion

    private bool SetAction(string key, NetworkDelegate _delegate)
    {
        if (_delegateDictionary.ContainsKey(key))
            return false;

        _delegateDictionary.Add(key, _delegate);

        return true;
    }

    private void CallAction(string key, bool result, object value)
    {
        if (_delegateDictionary.ContainsKey(key))
        {
            _delegateDictionary[key].Invoke(result, value);

            _delegateDictionary.Remove(key);
        }
    }

    private void AllActionCall(bool result)
    {
        var values = new List<NetworkDelegate>(_delegateDictionary.Values);
        _delegateDictionary.Clear();

        foreach (var value in values)
            value.Invoke(result, null);
    }
}
