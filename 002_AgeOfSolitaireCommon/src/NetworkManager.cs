/*
 * Wraps the AgeOfSolitaireClient so game scenes can send requests and get typed replies through
 * callbacks, with Update pumping the client every half second so queued replies reach those
 * callbacks. Request methods first check GameManager's connectivity; offline, they either answer
 * at once or show a retry popup that re-enters the same method. Login and Synchronization need a
 * positive _userPid, which only CheckUserType or Migration set from a successful reply, so one of
 * those must succeed first. On a null reply most wrappers build a notify with ErrorType.Network so
 * callers still get an error code.
 */
using System;
using System.Collections.Generic;
using AgeOfSolitaireCommon;
using WebProtocol.Common;


/// <summary>
/// Singleton gateway between game code and the server client; every public request method calls
/// Init() first when _isInit is false, and Init() makes the client, which Update pumps.
/// </summary>
public class NetworkManager : SingletonMonoBehaviour<NetworkManager>
{
    /// <summary>
    /// Stays null until Init runs, so Client also returns null before the first request, and Update
    /// skips dispatch while it is null.
    /// </summary>
    private AgeOfSolitaireClient _client = null;

    public AgeOfSolitaireClient Client { get { return _client; } }

    public string _url
    {
        get;
        private set;
    }
    /// <summary>
    /// Server player id: 0 by default and -1 after ServerLogout, both read as logged out by
    /// IsServerLoggedIn. Only CheckUserType and Migration set it, from a successful reply.
    /// </summary>
    public long _userPid
    {
        get;
        private set;
    }

    /// <summary>
    /// False while a GetPublicData request is in flight or after one returned no data. It is set
    /// true when offline, after a non-null reply has been handed to the callback, or by
    /// SetGetGameInfo.
    /// </summary>
    public bool _getGameInfo
    {
        get;
        private set;
    } = false;

    /// <summary>
    /// Unscaled time of the last dispatch; together with _dispatchTime it limits Update to one
    /// DispatcherTimer_Tick per half second.
    /// </summary>
    private float _preTime = 0f;
    private float _dispatchTime = 0.5f;

    public bool _isInit
    {
        get;
        private set;
    } = false;

    protected override void Awake()
    {
        base.Awake();

        // Endpoint all requests go to; it is set in Awake, so reading _url before Awake runs gives
        // null. The AOS_SERVER_URL setting points it at another server.
        _url = Environment.GetEnvironmentVariable("AOS_SERVER_URL") ?? "http://solitaire-server.example:3001/HandlingMsg.aspx";

    }

    /// <summary>
    /// Each call replaces the client, so callers guard with _isInit to keep a single client
    /// instance.
    /// </summary>
    public void Init()
    {
        _client = new AgeOfSolitaireClient();
        _isInit = true;
    }

    void Update()
    {
        // Replies are handed to their handlers every _dispatchTime seconds.
        if (_client != null && UnityEngine.Time.unscaledTime - _preTime >= _dispatchTime)
        {
            _preTime = UnityEngine.Time.unscaledTime;
            _client.DispatcherTimer_Tick();
        }
    }

    public void SetGetGameInfo()
    {
        _getGameInfo = true;
    }

    /// <summary>
    /// Only clears the server id and the social login; it sends nothing to the server.
    /// </summary>
    public void ServerLogout()
    {
        _userPid = -1;
        if (FacebookManager.Instance._isFacebookLogedIn)
            FacebookManager.Instance.LogOut();
    }

    public bool IsServerLoggedIn
    {
        get { return _userPid > 0; }
    }

    #region ServerReq

    public void GetPublicInfo(Action<bool, CPublicInfoNotify> action)
    {
        // Offline, the callback gets success with a null notify, so callers must handle null here.
        if (GameManager.Instance.IsNetworkConnected() == false)
        {
            action(true, null);
            return;
        }

        if (!_isInit)
            Init();

        _client.RequestPublicInfo((result, value) =>
        {
            // Hides the loading indicator before the callback, on success and failure alike.
            GameManager.Instance.OffLoading();

            if (value != null)
                action(result, value as CPublicInfoNotify);
            else
            {
                // A null reply becomes a notify carrying ErrorType.Network, passed along with the
                // client's result flag.
                CPublicInfoNotify notify = new CPublicInfoNotify();
                notify.ErrorCode = ErrorType.Network.ToInt32();
                action(result, notify);
            }
        });
    }

    public void GetPublicData(Action<bool, CPublicDataNotify> action)
    {
        if (GameManager.Instance.IsNetworkConnected() == false)
        {
            // Offline marks the info as obtained before answering with success and a null notify.
            _getGameInfo = true;
            action(true, null);
            return;
        }

        if (!_isInit)
            Init();

        // Cleared before sending; it turns true again only after a non-null reply, so a null reply
        // leaves it false.
        _getGameInfo = false;
        _client.RequestPublicData((result, value) => 
        {
            GameManager.Instance.OffLoading();

            if (value != null)
            {
                // Only a successful reply is stored through FireBaseDatabaseManager, but the
                // callback sees every non-null reply.
                if (result)
                    FireBaseDatabaseManager.Instance.SetPublicData(value as CPublicDataNotify);
                action(result, value as CPublicDataNotify);
                // Set after the callback, so the callback itself still reads false.
                _getGameInfo = true;
            }
            else
            {
                CPublicDataNotify notify = new CPublicDataNotify();
                notify.ErrorCode = ErrorType.Network.ToInt32();
                action(result, notify);
            }
        });

    }



    public void CheckUserType(string uId, Action<EUSER_TYPE, CCheckUserTypeNotify> action, CALL_SCENE_KIND kind)
    {
        // Unlike the public-info requests, Init runs here before the connectivity check.
        if (!_isInit)
            Init();

        if (GameManager.Instance.IsNetworkConnected() == false)
        {
            // Click state is saved and clicks are enabled so the popup can be used. Retry restores
            // the saved state and calls this method again, which shows the popup again if the
            // network is still down.
            bool preCanBtn = GameManager.Instance.CAN_CLICK;
            GameManager.Instance.SetCanClick(true);
            MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(44), MessageManager.Instance.GetMessage(3), BUTTON_KIND.RETRY,
                retryAction: (ok) =>
                {
                    GameManager.Instance.SetCanClick(preCanBtn);
                    CheckUserType(uId, action, kind);
                }, offlineAction: (offline) =>
                {
                    // The title scene re-enables its start buttons, the config scene logs out, and
                    // other kinds do nothing.
                    switch (kind)
                    {
                        case CALL_SCENE_KIND.TITLE:
                            TitleManager.Instance.OnStartBtns();
                            break;
                        case CALL_SCENE_KIND.CONFIG:
                            ServerLogout();
                            break;
                    }

                });

            return;
        }

        // Without the social login the caller gets -1 cast to EUSER_TYPE and a Network error
        // notify, and no request is sent.
        if (FacebookManager.Instance._isFacebookLogedIn == false && action != null)
        {
            CCheckUserTypeNotify notify = new CCheckUserTypeNotify();
            notify.ErrorCode = ErrorType.Network.ToInt32();
            action((EUSER_TYPE)(-1), notify);
            return;
        }

        // uId goes to the server; on success the returned i64PID becomes _userPid, which Login and
        // Synchronization require.
        _client.CheckUserType((result, value) => 
        {
            GameManager.Instance.OffLoading();
            // A failed call gives -1 as the user type and a null notify, unlike the wrappers that
            // build an error notify.
            if (result)
            {
                CCheckUserTypeNotify notify = value as CCheckUserTypeNotify;
                _userPid = notify.i64PID;
                if (action != null)
                    action(notify.eUserType, notify);
            }
            else if (action != null)
                action((EUSER_TYPE)(-1), null);

        }, uId);

    }

    public void Migration(Action<bool, CMigrationNotify> action, CALL_SCENE_KIND kind)
    {
        if (!_isInit)
            Init();

        if (GameManager.Instance.IsNetworkConnected() == false)
        {
            bool preCanBtn = GameManager.Instance.CAN_CLICK;
            GameManager.Instance.SetCanClick(true);
            MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(44), MessageManager.Instance.GetMessage(3), BUTTON_KIND.RETRY,
                retryAction: (ok) =>
                {
                    GameManager.Instance.SetCanClick(preCanBtn);
                    Migration(action, kind);
                }, offlineAction: (offline) =>
                {
                    switch (kind)
                    {
                        case CALL_SCENE_KIND.TITLE:
                            TitleManager.Instance.OnStartBtns();
                            break;
                        case CALL_SCENE_KIND.CONFIG:
                            ServerLogout();
                            break;
                    }
                });
            return;
        }

        // Needs the social login but not a server id, since Migration is itself one way to obtain
        // _userPid.
        if (FacebookManager.Instance._isFacebookLogedIn == false)
        {
            CMigrationNotify notify = new CMigrationNotify();
            notify.ErrorCode = ErrorType.Network.ToInt32();
            action(false, notify);
            return;
        }

        _client.Migration((result, value) => 
        {

            // Only a successful reply updates _userPid; a failed one leaves the previous id in
            // place.
            if (result)
                _userPid = (value as CMigrationNotify).i64PID;

            if (action != null)
            {
                if (value != null)
                    action(result, value as CMigrationNotify);
                else
                {
                    CMigrationNotify notify = new CMigrationNotify();
                    notify.ErrorCode = ErrorType.Network.ToInt32();
                    action(result, notify);
                }
            }
        });

    }


    public void Login(Action<bool, CLoginNotify> action, CALL_SCENE_KIND kind)
    {
        if (!_isInit)
            Init();

        if (GameManager.Instance.IsNetworkConnected() == false)
        {
            bool preCanBtn = GameManager.Instance.CAN_CLICK;
            GameManager.Instance.SetCanClick(true);
            MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(44), MessageManager.Instance.GetMessage(3), BUTTON_KIND.RETRY,
                retryAction: (ok) =>
                {
                    GameManager.Instance.SetCanClick(preCanBtn);
                    Login(action, kind);
                }, offlineAction: (offline) =>
                {
                    switch (kind)
                    {
                        case CALL_SCENE_KIND.TITLE:
                            TitleManager.Instance.OnStartBtns();
                            break;
                        case CALL_SCENE_KIND.CONFIG:
                            ServerLogout();
                            break;
                    }
                });
            return;
        }

        // Login needs both logins. If either is missing, it answers false with a Network error
        // notify without contacting the server.
        if (FacebookManager.Instance._isFacebookLogedIn == false || IsServerLoggedIn == false)
        {
            CLoginNotify notify = new CLoginNotify();
            notify.ErrorCode = ErrorType.Network.ToInt32();
            action(false, notify);
            return;
        }

        _client.Login((result, value) => 
        {
            GameManager.Instance.OffLoading();

            if (value != null)
                action(result, value as CLoginNotify);
            else
            {
                CLoginNotify notify = new CLoginNotify();
                notify.ErrorCode = ErrorType.Network.ToInt32();
                action(result, notify);
            }
        });
    }

    public void RecvReward(ERECVEREWARD_TYPE type, Action<bool, CRecvRewardNotify> action)
    {
        if (!_isInit)
            Init();

        action(true, null);
    }

    public void OffsetItem(Dictionary<EITEM_TYPE, int> data, Action<bool,COffsetItemNotify> action)
    {
        if (!_isInit)
            Init();

        action(true, null);
    }

    public void UpdateItem(Action<bool,CUpdateItemNotify> action)
    {// 아이템갯수 업데이트
        if (!_isInit)
            Init();

        // Answers from local play data: the hint, undo and shuffle counts are copied into a new
        // notify and reported as success.
        CUpdateItemNotify notify = new CUpdateItemNotify();
        notify.cItemInfo = new CItemInfo();
        notify.cItemInfo.i32HintCnt = GameManager.Instance._playData._hintItemCount;
        notify.cItemInfo.i32UndoCnt = GameManager.Instance._playData._undoItemCount;
        notify.cItemInfo.i32ShuffleCnt = GameManager.Instance._playData._shuffleItemCount;

        action(true, notify);
    }

    public void DailyMission(Action<bool, NoneNotify> action)
    {
        if (!_isInit)
            Init();

        action(true, null);
    }

    public void UpdateEventStage(Action<bool, CUpdateEventStageNotify> action)
    {
        if (!_isInit)
            Init();

        action(true, null);
    }

    public void EndGame(Action<bool, CEndGameNotify> action)
    {
        if (!_isInit)
            Init();

        action(true, null);
    }

    public void Synchronization(Action<bool, NoneNotify> action)
    {
        if (!_isInit)
            Init();

        // With neither login present, it returns success with a null notify before connectivity is
        // checked.
        if (!FacebookManager.Instance._isFacebookLogedIn && !IsServerLoggedIn)
        {
            action(true, null);
            return;
        }

        if (GameManager.Instance.IsNetworkConnected() == false)
        {
            bool preCanBtn = GameManager.Instance.CAN_CLICK;
            GameManager.Instance.SetCanClick(true);
            MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(44), MessageManager.Instance.GetMessage(3), BUTTON_KIND.RETRY,
                retryAction: (ok) =>
                {
                    GameManager.Instance.SetCanClick(preCanBtn);
                    Synchronization(action);
                }, offlineAction: (offline) =>
                {
                    // ServerLogout sets _userPid to -1, so the re-entered call ends at the first
                    // guard if FacebookManager also reports no login. Otherwise the connectivity
                    // check runs again and can show this popup once more.
                    ServerLogout();
                    GameManager.Instance.SetCanClick(preCanBtn);
                    Synchronization(action);
                });

            return;
        }

        // Reached online with only one of the two logins, while both are needed for the request.
        if (FacebookManager.Instance._isFacebookLogedIn == false || IsServerLoggedIn == false)
        {
            NoneNotify notify = new NoneNotify();
            notify.ErrorCode = ErrorType.Network.ToInt32();
            action(false, notify);
            return;
        }

        _client.Synchronization((result, value) => 
        {
            GameManager.Instance.OffLoading();
            if (value != null)
                action(result, value as NoneNotify);
            else
            {
                NoneNotify notify = new NoneNotify();
                notify.ErrorCode = ErrorType.Network.ToInt32();
                action(result, notify);
            }
        });

    }

    public void UpdateAge(Action<bool, CUpdateAgeNotify> action)
    {
        if (!_isInit)
            Init();

        action(true, null);
    }

    public void UpdateExtraInfo(Action<bool, CUpdateExtraNotify> action)
    {
        if (!_isInit)
            Init();
        action(true, null);
    }



protected override void OnDestroy()
{
    base.OnDestroy();
}

#endregion

}
