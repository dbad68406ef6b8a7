/*
 * Holds the game's tunable configuration values in a singleton and keeps them up to date. Init
 * seeds built-in defaults and then connects to the Firebase Realtime Database. GetGameInfo then
 * reads the "Config" node, and OnGameInfo copies the values under "AOS" into the public
 * properties. An 8-second WaitForLoad coroutine runs alongside that read. Whichever of the two
 * finishes first sets _getGameInfo, and the other then stops early. SetPublicData fills the same
 * properties from a server packet and writes notices, the update flag and the market URL into
 * GameManager. CheckConfigData loads or creates the encrypted persisted CConfigData that
 * SetPublicData later re-saves. CheckMailBox turns the fetched mail list into reward items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Unity.Editor;
using Firebase.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using System.Threading.Tasks;

public class FireBaseDatabaseManager : SingletonMonoBehaviour<FireBaseDatabaseManager>
{
    /// <summary>
    /// Starts as UnavailableOther, so nothing counts as ready until Init runs CheckDependencies.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    /// <summary>
    /// Handle to the running WaitForLoad coroutine. It is non-null only while the timer runs, and
    /// both WaitForLoad and OnGameInfo set it back to null when they end it.
    /// </summary>
    IEnumerator _waitLimitTime = null;

    #region Variable
    /// <summary>
    /// Key under which the serialized CConfigData is kept in EncryptedPlayerPrefs.
    /// </summary>
    private const string CONFIG_DATA = "CONFIG_DATA";
    /// <summary>
    /// Assigned only through SetConfigVersion, which refuses the value once _getGameInfo is true.
    /// </summary>
    public int _configDataVersion { get; private set; }
    /// <summary>
    /// False only while a GetGameInfo fetch is pending. StopGetGameInfo, every fallback path of
    /// GetGameInfo, the timeout and the end of OnGameInfo all set it back to true.
    /// </summary>
    public bool _getGameInfo { get; private set; }
    /// <summary>
    /// Created or loaded by CheckConfigData. SetPublicData then calls Init on it and saves it, and
    /// SetStoredConfigData copies from it, so CheckConfigData has to run before both.
    /// </summary>
    private CConfigData _configData;

    /// <summary>
    /// Root child that GetGameInfo reads in one request.
    /// </summary>
    private const string _config = "Config";

    /// <summary>
    /// Path segment in the snapshot for shared keys; OnGameInfo reads the mail box toggle from it.
    /// </summary>
    private const string _common = "COMMON";
    private const string _mailBox = "MailBox";
    /// <summary>
    /// These keys and the ones below are looked up in dicGameConfig by SetPublicData, where any key
    /// missing from the dictionary throws KeyNotFoundException.
    /// </summary>
    private const string _ver_A = "Version_AOS";

    private const string _ver_I = "Version_IOS";

    private const string _ver_F = "Version_FaceBook";

    private const string _focusAdmobNewDelay_A = "FocusAdmobNewDelay_AOS";

    private const string _focusAdmobNewDelay_I = "FocusAdmobNewDelay_IOS";

    private const string _focusAdmobNewDelay_F = "FocusAdmobNewDelay_FaceBook";

    private const string _shareCoin = "ShareCoin";

    private const string _fullBannerCheckCount_A = "FullBannerCount_AOS";

    private const string _fullBannerCheckCount_I = "FullBannerCount_IOS";

    private const string _fullBannerCheckCount_F = "FullBannerCount_FaceBook";

    private const string _freePoint = "FreePoint";

    private const string _strfreePointTime = "FreePointTime";

    private const string _adsOrder_A = "AdsOrder_AOS";
    private const string _adsOrder_I = "AdsOrder_IOS";
    private const string _adsOrder_F = "AdsOrder_FaceBook";
    public int _focusAdmobDelayCount { get; private set; }
    public float _focusAdmobNewDelayCount { get; private set; }
    public int _shareCoinCount { get; private set; }
    public int _facebookLikeCoin { get; private set; }
    public int _freePointTime { get; private set; }
    public int _freePointCountValue { get; private set; }

    /// <summary>
    /// One free-point value per age level, filled by index in SetPublicData; its length equals
    /// _freePointArryCountValue.
    /// </summary>
    public int[] _freePointArryValue { get; private set; }
    public int _freePointArryCountValue { get; private set; }

    public int _adsOrderIndex { get; private set; }

    private const string _fullBannerOrder_A = "BannerOrder_AOS";
    private const string _fullBannerOrder_I = "BannerOrder_IOS";
    private const string _fullBannerOrder_F = "BannerOrder_FaceBook";
    public int _fullBannerOrderIndex { get; private set; }

    private const string _eventId_A = "EventID_AOS";
    private const string _eventId_I = "EventID_IOS";
    private const string _eventId_F = "EventID_FaceBook";

    private const string _eventStart_A = "EventStart_AOS";
    private const string _eventStart_I = "EventStart_IOS";
    private const string _eventStart_F = "EventStart_FaceBook";

    private const string _eventEnd_A = "EventEnd_AOS";
    private const string _eventEnd_I = "EventEnd_IOS";
    private const string _eventEnd_F = "EventEnd_FaceBook";


    private const string _dailyHint1 = "DailyHint1";
    private const string _dailyHint2 = "DailyHint2";
    private const string _dailyUndo1 = "DailyUndo1";
    private const string _dailyUndo2 = "DailyUndo2";
    private const string _dailyShuffle = "DailyShuffle";

    private const string _hint5 = "Hint5";
    private const string _hint25 = "Hint25";
    private const string _undo5 = "Undo5";
    private const string _undo25 = "Undo25";
    private const string _shuffle5 = "Shuffle5";
    private const string _shuffle25 = "Shuffle25";
    /// <summary>
    /// Number of age levels. SetPublicData sets it to the length of listPublicAgeLevelInfo, and it
    /// bounds the keys of _buildLevelData.
    /// </summary>
    public int _buildLevelCountIndex { get; private set; }
    /// <summary>
    /// Maps each age level index 0..count-1 to nine grade experience values, stored in order from
    /// grade 1 to grade 9.
    /// </summary>
    public Dictionary<int, List<int>> _buildLevelData { get; private set; }
    public List<int[]> _gameLevelData { get; private set; }

    public int _dailyHint1Count { get; private set; }
    public int _dailyHint2Count { get; private set; }
    public int _dailyUndo1Count { get; private set; }
    public int _dailyUndo2Count { get; private set; }
    public int _dailyShuffleCount { get; private set; }

    public int _hint5Count { get; private set; }
    public int _hint25Count { get; private set; }
    public int _undo5Count { get; private set; }
    public int _undo25Count { get; private set; }
    public int _shuffle5Count { get; private set; }
    public int _shuffle25Count { get; private set; }

    public int _fullBannerCheckCount { get; private set; }

    public int _aPercentCount { get; private set; }
    public int _bPercentCount { get; private set; }
    public int _cPercentCount { get; private set; }
    public int _dPercentCount { get; private set; }

    private const string _saveDeck = "SaveDeck";
    private const string _completeOneCard = "CompleteOneCard";
    private const string _completeThreeCard = "CompleteThreeCard";
    private const string _winningBonus = "WinningBonus";
    public int _saveDeckCount { get; private set; }
    public int _completeOneCardCount { get; private set; }
    public int _completeThreeCardCount { get; private set; }
    public int _winningBonusCount { get; private set; }

    private const string _balloonDelay = "BalloonDelay";
    private const string _balloonWait = "BalloonWait";
    public float _balloonDelayValue { get; private set; }
    public float _balloonWaitSec { get; private set; }

    public int _dailyMissionRewardCount { get; private set; }

    public int _winsInARowRewardCount { get; private set; }

    public int _winsInARowBiasValue { get; private set; }

    public bool _isDailyMissionFullbanner { get; private set; }
    private const string _ageCount = "AgeCount";

    private const string _marketUrl_A = "MarketUrl_AOS";
    private const string _marketUrl_I = "MarketUrl_IOS";
    private const string _marketUrl_F = "MarketUrl_FaceBook";


    private const string _otherBannerIndex_A = "OtherBannerIndex_AOS";
    private const string _otherBannerIndex_I = "OtherBannerIndex_IOS";
    private const string _otherBannerIndex_F = "OtherBannerIndex_FaceBook";
    /// <summary>
    /// After SetPublicData it holds either 0 or 2, because any non-zero server value is folded to
    /// 2.
    /// </summary>
    public int _otherGameBannerIndex { get; private set; }

    private const string _otherBannerUrl_A = "OtherBannerUrl_AOS";
    private const string _otherBannerUrl_I = "OtherBannerUrl_IOS";
    private const string _otherBannerUrl_F = "OtherBannerUrl_FaceBook";
    public string _otherGameUrl { get; private set; }

    private const string _cookingTower_A = "CookingTowerBanner_AOS";
    private const string _cookingTower_I = "CookingTowerBanner_IOS";
    private const string _cookingTower_F = "CookingTowerBanner_Facebook";

    private const string _cookingTowerUrl_A = "CookingTowerUrl_AOS";
    private const string _cookingTowerUrl_I = "CookingTowerUrl_IOS";
    private const string _cookingTowerUrl_F = "CookingTowerUrl_FaceBook";

    private const string _strCookingTowerBannerCount = "CookingTowerBannerCount";

    public int _ageCountValue { get; private set; }
    public int _eventID { get; private set; }
    public DateTime _eventStart { get; private set; }
    public DateTime _eventEnd { get; private set; }
    /// <summary>
    /// Tick count of _eventEnd. It is recomputed everywhere _eventEnd is assigned, so the two stay
    /// in step.
    /// </summary>
    public long _eventEndTimeLong { get; private set; }
    private const string _strEventStart = "EventStart";
    private const string _strEventEnd = "EventEnd";

    public int _cookingTowerBanner { get; private set; }
    public string _cookingTowerUrl { get; private set; }
    public int _cookingTowerBannerCount { get; private set; }

    private const string _strMailBoxCheck = "MailBoxCheck";
    /// <summary>
    /// Read from COMMON/MailBoxCheck. The list stays null unless the toggle was true on a
    /// successful read, and a null list makes CheckMailBox return null.
    /// </summary>
    private bool _mailBoxesCheck;
    private List<MailBox> _mailBoxes;

    #endregion

    #region Variable
    /// <summary>
    /// Root of the database. It stays null until InitializeFirebase runs, and GetGameInfo falls
    /// back to empty results while it is null.
    /// </summary>
    DatabaseReference _reference = null;
    bool _isInit = false;
    #endregion

    /// <summary>
    /// Creates the collections up front so that SetPublicData can Clear and Add on _buildLevelData
    /// without creating it first.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _buildLevelData = new Dictionary<int, List<int>>();
        _gameLevelData = new List<int[]>();
    }

    /// <summary>
    /// Defaults are assigned before any network check, so every property has a usable value even
    /// when the device is offline or Firebase never initializes. It reads the saved age count from
    /// GameManager, so the play data must already be loaded.
    /// </summary>
    public void Init()
    {
        _shareCoinCount = 500;
        _facebookLikeCoin = 1000;
        _focusAdmobDelayCount = 0;
        _focusAdmobNewDelayCount = 0.5f;
        _fullBannerCheckCount = 3;
        _cookingTowerBanner = 1;
        _cookingTowerUrl = "http://api.game-studio.example:3100/img/cookingtower.png";
        _cookingTowerBannerCount = 3;
        _freePointCountValue = 2000;
        _freePointTime = 30;
        _adsOrderIndex = 1;
        _fullBannerOrderIndex = 1;
        _buildLevelCountIndex = 8;
        _dailyHint1Count = 2;
        _dailyHint2Count = 1;
        _dailyUndo1Count = 2;
        _dailyUndo2Count = 1;
        _dailyShuffleCount = 5;
        _hint5Count = 5;
        _hint25Count = 25;
        _undo5Count = 5;
        _undo25Count = 25;
        _shuffle5Count = 5;
        _shuffle25Count = 25;
        _saveDeckCount = 0;
        _completeOneCardCount = 5;
        _completeThreeCardCount = 5;
        _winningBonusCount = 10;

        _balloonDelayValue = 90;
        _balloonWaitSec = 15;

        _aPercentCount = 70;
        _bPercentCount = 70;
        _cPercentCount = 70;
        _dPercentCount = 55;
        _dailyMissionRewardCount = 5;

        _winsInARowRewardCount = 10;

        _winsInARowBiasValue = 100;

        _isDailyMissionFullbanner = true;

        _otherGameBannerIndex = 0;
        _ageCountValue = SingletonMonoBehaviour<GameManager>.Instance._playData._ageCount;
        _otherGameUrl = "https://goo.gl/jjnYVY";

        _eventID = 1;
        _eventStart = GameManager.CultureNumericDateTime("2018-12-01 00:00:00");
        _eventEnd = GameManager.CultureNumericDateTime("2019-01-05 23:59:59");
        // The tick count lets code compare the event end as a plain long; it is kept in step with
        // _eventEnd here and in every later update.
        _eventEndTimeLong = _eventEnd.Ticks;


        // Offline devices stop here, which leaves _reference null, so a later GetGameInfo takes
        // its empty fallback path.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://YOUR-PROJECT-ID.firebaseio.com/");

        try
        {
            dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
            // If the dependencies are not ready, it tries to fix them asynchronously and checks
            // again in the continuation. The reference is obtained only when the second check
            // reports Available.
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {
                Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
               {
                   dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                   if (dependencyStatus == Firebase.DependencyStatus.Available)
                   {
                       InitializeFirebase();
                   }
               });
            }
            else
            {
                InitializeFirebase();
            }
        }
        catch (Exception e)
        { }
    }

    /// <summary>
    /// Takes the root reference only the first time, so repeated calls keep the same reference;
    /// _isInit is set on every call.
    /// </summary>
    void InitializeFirebase()
    {
        if (_reference == null)
        {
            _reference = FirebaseDatabase.DefaultInstance.RootReference;
        }

        _isInit = true;
    }

    /// <summary>
    /// Marks the fetch as finished with no notices and no update. A database result that arrives
    /// later still hides the loading screen in OnGameInfo, but its data is ignored because
    /// _getGameInfo is already true.
    /// </summary>
    public void StopGetGameInfo()
    {
        _getGameInfo = true;
        SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[] { };
        SingletonMonoBehaviour<GameManager>.Instance._isUpdate = false;
    }

    /// <summary>
    /// Every early exit gives the same outcome as a failure: empty notices, no update, and fetch
    /// finished. On the normal path it shows loading, starts the timeout, and requests the whole
    /// Config node. The continuation is scheduled on the caller's synchronization context, so
    /// OnGameInfo runs on the Unity main thread when called from it and can use StopCoroutine and
    /// GameManager.
    /// </summary>
    public void GetGameInfo()
    {
        _getGameInfo = false;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[] { };
            SingletonMonoBehaviour<GameManager>.Instance._isUpdate = false;
            _getGameInfo = true;
            return;
        }

        if (_reference == null)
        {
            SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[] { };
            SingletonMonoBehaviour<GameManager>.Instance._isUpdate = false;
            _getGameInfo = true;
            return;
        }

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        try
        {
            _waitLimitTime = WaitForLoad();
            StartCoroutine(_waitLimitTime);

            _reference.Child(_config).GetValueAsync().ContinueWith(OnGameInfo, TaskScheduler.FromCurrentSynchronizationContext());
        }
        catch (Exception e)
        {
            SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
            SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[] { };
            SingletonMonoBehaviour<GameManager>.Instance._isUpdate = false;
            _getGameInfo = true;
        }
    }

    /// <summary>
    /// Adds up the frame time Time.deltaTime once per frame until 8 seconds have passed; at 60 fps
    /// that is about 480 frames. Because the timer uses scaled time, a Time.timeScale of 0 keeps it
    /// waiting. If the timer runs out before OnGameInfo, it resets the same state as a failed read,
    /// and OnGameInfo then ignores the late data.
    /// </summary>
    IEnumerator WaitForLoad()
    {
        float delay1Time = 8;
        float pass1Sec = 0;
        while (pass1Sec < delay1Time)
        {
            pass1Sec += Time.deltaTime;
            yield return null;
        }

        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
        SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[] { };
        SingletonMonoBehaviour<GameManager>.Instance._isUpdate = false;
        _getGameInfo = true;
        _waitLimitTime = null;
    }

    /// <summary>
    /// Stops the timeout first and always hides the loading screen. It returns without reading
    /// anything if the fetch was already ended by the timeout or by StopGetGameInfo.
    /// </summary>
    void OnGameInfo(Task<DataSnapshot> task)
    {
        if (_waitLimitTime != null)
        {
            StopCoroutine(_waitLimitTime);
            _waitLimitTime = null;
        }

        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
        if (_getGameInfo)
            return;

        if (task.IsFaulted)
        {
            SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[] { };
            SingletonMonoBehaviour<GameManager>.Instance._isUpdate = false;
        }
        else
        {
            string cate = string.Empty;

            // The category is fixed here, so every path is read under "AOS", such as
            // "AOS/Version".
            cate = "AOS";
            try
            {
                // DataSnapshot.Value is null for a missing child, so ToString throws and the catch
                // only logs the error. Fields assigned before the failing key keep their new
                // values, and the rest keep their old ones.
                VersionCheck(task.Result.Child(string.Format("{0}/Version", cate)).Value.ToString());
                _cookingTowerBannerCount = ToInt(task.Result.Child(string.Format("{0}/CookingTowerBannerCount", cate)).Value.ToString());
                _focusAdmobNewDelayCount = ToSingle(task.Result.Child(string.Format("{0}/FocusAdmobNewDelay", cate)).Value.ToString());
                _fullBannerCheckCount = ToInt(task.Result.Child(string.Format("{0}/FullBannerCheckCount", cate)).Value.ToString());
                SingletonMonoBehaviour<GameManager>.Instance.SetMarketUrl(task.Result.Child(string.Format("{0}/MarketUrl", cate)).Value.ToString());
                _cookingTowerBanner = ToInt(task.Result.Child(string.Format("{0}/CookingTowerBanner", cate)).Value.ToString());
                _cookingTowerUrl = task.Result.Child(string.Format("{0}/CookingTowerUrl", cate)).Value.ToString();
                _balloonDelayValue = ToSingle(task.Result.Child(string.Format("{0}/BalloonDelay", cate)).Value.ToString());
                _balloonWaitSec = ToSingle(task.Result.Child(string.Format("{0}/BalloonWait", cate)).Value.ToString());
                _freePointTime = ToInt(task.Result.Child(string.Format("{0}/FreePointTime", cate)).Value.ToString());
                _eventStart = GameManager.CultureNumericDateTime(task.Result.Child(string.Format("{0}/{1}", cate, _strEventStart)).Value.ToString());
                _eventEnd = GameManager.CultureNumericDateTime(task.Result.Child(string.Format("{0}/{1}", cate, _strEventEnd)).Value.ToString());
                _eventEndTimeLong = _eventEnd.Ticks;

                string mailBox = string.Empty;
                // Convert.ToBoolean accepts "True" or "False" in any case and throws on any other
                // text, which also skips the mail list.
                _mailBoxesCheck = Convert.ToBoolean(task.Result.Child(string.Format("{0}/{1}", _common, _strMailBoxCheck)).Value.ToString());
                if (_mailBoxesCheck)
                {
                    // Takes the raw JSON of the MailBox node and lets Newtonsoft deserialize it
                    // into the list that CheckMailBox reads.
                    mailBox = task.Result.Child(string.Format("{0}", _mailBox)).GetRawJsonValue();
                    _mailBoxes = JsonConvert.DeserializeObject<List<MailBox>>(mailBox);
                }

            }
            catch (Exception e)
            {
                Debug.LogError("error = " + e.Message);
            }
        }

        // Reached after a faulted task, a successful read or a caught parse error, so a fetch that
        // got this far always ends marked as finished.
        _getGameInfo = true;
    }

    /// <summary>
    /// Merges the items of every mail that passes IsValidMail into one CRecieveItem. ItemIds and
    /// ItemCnt are parallel lists indexed by j, and item types other than UNDO, HINT and SHUFFLE
    /// are skipped. It also tracks the highest MailBoxId, starting from the stored id: a stored id
    /// of 3 with valid mails 2 and 5 saves 5. It returns null and saves nothing when no mail is
    /// valid.
    /// </summary>
    public CRecieveItem CheckMailBox()
    {
        if (_mailBoxes == null)
            return null;

        CRecieveItem reci = null;
        MailBox mailBox = null;
        int mailId = SingletonMonoBehaviour<GameManager>.Instance._playData._mailBoxId;
        for (int i = 0; i < _mailBoxes.Count; ++i)
        {
            mailBox = _mailBoxes[i];
            if (mailBox.IsValidMail())
            {
                if (mailId < mailBox.MailBoxId)
                    mailId = mailBox.MailBoxId;

                if (reci == null)
                    reci = new CRecieveItem();

                for (int j = 0; j < mailBox.ItemIds.Count; ++j)
                {
                    switch (mailBox.ItemIds[j])
                    {
                        case MAILBOX_ITEM.UNDO:
                            reci.SetUndo(mailBox.ItemCnt[j]);
                            break;
                        case MAILBOX_ITEM.HINT:
                            reci.SetHint(mailBox.ItemCnt[j]);
                            break;
                        case MAILBOX_ITEM.SHUFFLE:
                            reci.SetShuffle(mailBox.ItemCnt[j]);
                            break;
                    }
                }
            }
        }

        if (reci != null)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetMailBoxId(mailId);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }

        return reci;
    }

    /// <summary>
    /// On first run it creates default config data and persists it. Otherwise it loads the stored
    /// data, and when the event start is the default DateTime (zero ticks) it fills in a fixed
    /// event range in memory only, without saving it. Any exception, such as unreadable stored
    /// data, replaces the data with unsaved defaults. It then ensures the player's event list
    /// exists.
    /// </summary>
    public void CheckConfigData()
    {
        try
        {
            if (!EncryptedPlayerPrefs.HasKey(CONFIG_DATA))
            {
                _configData = new CConfigData();
                _configData.Init();
                string value = ConvertData.SaveData(_configData);
                EncryptedPlayerPrefs.SetString(CONFIG_DATA, value);
            }
            else
            {
                _configData = (CConfigData)ConvertData.LoadData(EncryptedPlayerPrefs.GetString(CONFIG_DATA));
                if(_configData._eventStart.Ticks == 0)
                {
                    _configData._eventStart = GameManager.CultureNumericDateTime( "2017-12-21 00:00:00" );
                    _configData._eventEnd = GameManager.CultureNumericDateTime("2017-12-27 23:59:59");
                }
            }
        }
        catch (Exception e)
        {
            _configData = new CConfigData();
            _configData.Init();
        }

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo == null)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetEventList(null);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }
    }

    /// <summary>
    /// Accepts the version only while _getGameInfo is false, which is before the first fetch
    /// completes or while one is pending. Once it is true, it hands over to NetworkManager and
    /// returns false.
    /// </summary>
    public bool SetConfigVersion(int version)
    {
        if( _getGameInfo)
        {
            SingletonMonoBehaviour<NetworkManager>.Instance.SetGetGameInfo();
            return false;
        }

        _configDataVersion = version;

        return true;
    }

    /// <summary>
    /// Copies the persisted values into the live properties and into GameManager. _buildLevelData,
    /// _gameLevelData and _freePointArryValue are assigned by reference, so a later Clear in
    /// SetPublicData empties the dictionary held by _configData as well.
    /// </summary>
    void SetStoredConfigData()
    {
        SingletonMonoBehaviour<GameManager>.Instance._noticeUrl = _configData._noticeUrl;
        SingletonMonoBehaviour<GameManager>.Instance._noticeLink = _configData._noticeLink;
        SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = _configData._noticeIndex;
        SingletonMonoBehaviour<GameManager>.Instance.SetMarketUrl(_configData._marketUrl);
        _shareCoinCount = _configData._shareCoinCount;
        _facebookLikeCoin = _configData._facebookLikeCoin;
        _focusAdmobNewDelayCount = _configData._focusAdmobNewDelayCount;
        _adsOrderIndex = _configData._adsOrderIndex;
        _fullBannerOrderIndex = _configData._fullBannerOrderIndex;
        _buildLevelCountIndex = _configData._buildLevelCountIndex;
        _buildLevelData = _configData._buildLevelData;
        _gameLevelData = _configData._gameLevelData;
        _freePointTime = _configData._freePointTime;
        _freePointCountValue = _configData._freePointCountValue;
        _dailyHint1Count = _configData._dailyHint1Count;
        _dailyHint2Count = _configData._dailyHint2Count;
        _dailyUndo1Count = _configData._dailyUndo1Count;
        _dailyUndo2Count = _configData._dailyUndo2Count;
        _dailyShuffleCount = _configData._dailyShuffleCount;
        _hint5Count = _configData._hint5Count;
        _hint25Count = _configData._hint25Count;
        _undo5Count = _configData._undo5Count;
        _undo25Count = _configData._undo25Count;
        _shuffle5Count = _configData._shuffle5Count;
        _shuffle25Count = _configData._shuffle25Count;
        _fullBannerCheckCount = _configData._fullBannerCheckCount;
        _aPercentCount = _configData._aPercentCount;
        _bPercentCount = _configData._bPercentCount;
        _cPercentCount = _configData._cPercentCount;
        _dPercentCount = _configData._dPercentCount;
        _saveDeckCount = _configData._saveDeckCount;
        _completeOneCardCount = _configData._completeOneCardCount;
        _completeThreeCardCount = _configData._completeThreeCardCount;
        _winningBonusCount = _configData._winningBonusCount;

        _balloonDelayValue = _configData._balloonDelayValue;
        _balloonWaitSec = _configData._balloonWaitSec;

        _dailyMissionRewardCount = _configData._dailyMissionRewardCount;

        _winsInARowRewardCount = _configData._winsInARowRewardCount;

        _winsInARowBiasValue = _configData._winsInARowBiasValue;

        _isDailyMissionFullbanner = _configData._isDailyMissionFullbanner;

        _otherGameBannerIndex = _configData._otherGameBannerIndex;

        _otherGameUrl = _configData._otherGameUrl;

        _freePointArryCountValue = _configData._freePointArryCountValue;
        _freePointArryValue = _configData._freePointArryValue;

        _eventStart = _configData._eventStart;
        _eventEnd = _configData._eventEnd;
        _eventEndTimeLong = _eventEnd.Ticks;
    }

    /// <summary>
    /// These three helpers hand culture-aware parsing to GameManager so that every string from the
    /// server is parsed the same way.
    /// </summary>
    private float ToSingle(string value) 
    {
        return GameManager.CultureNumeric(value);
    }

    private int ToInt(string value)
    {
        return GameManager.CultureNumericInt(value);
    }

    private DateTime ToDateTime(string value)
    {
        return GameManager.CultureNumericDateTime(value);
    }

    /// <summary>
    /// Nothing here catches exceptions, so a missing dictionary key or a bad number stops the
    /// update partway through, leaving the earlier fields updated and skipping the save at the end.
    /// The notices are written into GameManager first.
    /// </summary>
    public void SetPublicData(AgeOfSolitaireCommon.CPublicDataNotify data)
    {
        Dictionary<string, string> dic = data.dicGameConfig;

        NoticeCheck(data.listPublicNoticeInfo);

        _shareCoinCount = ToInt(dic[_shareCoin]);
        _freePointCountValue = ToInt(dic[_freePoint]);
        _freePointTime = ToInt(dic[_strfreePointTime]);
        // Both counts come from the level list. With 8 levels, _freePointArryValue gets length 8
        // and _buildLevelData gets keys 0..7, each holding 9 grade values.
        _freePointArryCountValue = _buildLevelCountIndex = data.listPublicAgeLevelInfo.Count;
        _freePointArryValue = new int[_freePointArryCountValue];

        if (_buildLevelData != null)
            _buildLevelData.Clear();

        for (int i = 0; i < _buildLevelCountIndex; ++i)
        {
            _buildLevelData.Add(i, new List<int>());
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade1Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade2Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade3Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade4Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade5Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade6Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade7Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade8Exp);
            _buildLevelData[i].Add(data.listPublicAgeLevelInfo[i].i32Grade9Exp);
            _freePointArryValue[i] = data.listPublicAgeLevelInfo[i].i32FreePoint;
        }

        _cookingTowerBannerCount = ToInt(dic[_strCookingTowerBannerCount]);
        // VersionCheck only ever raises GameManager's update flag and never clears it.
        VersionCheck(dic[_ver_A]);
        _focusAdmobNewDelayCount = ToSingle(dic[_focusAdmobNewDelay_A]);
        _fullBannerCheckCount = ToInt(dic[_fullBannerCheckCount_A]);
        _adsOrderIndex = ToInt(dic[_adsOrder_A]);
        _fullBannerOrderIndex = ToInt(dic[_fullBannerOrder_A]);
        SingletonMonoBehaviour<GameManager>.Instance.SetMarketUrl(dic[_marketUrl_A]);
        _otherGameBannerIndex = ToInt(dic[_otherBannerIndex_A]);
        if (_otherGameBannerIndex != 0)
        {
            _otherGameBannerIndex = 2;
        }
        _eventID = ToInt(dic[_eventId_A]);

        _eventStart = GameManager.CultureNumericDateTime(dic[_eventStart_A]);
        _eventEnd = GameManager.CultureNumericDateTime(dic[_eventEnd_A]);
        // Any event ID other than 1 resets the player's event list and saves the play data right
        // away.
        if (_eventID != 1)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetEventList(null);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }
        _cookingTowerBanner = ToInt(dic[_cookingTower_A]);
        _cookingTowerUrl = dic[_cookingTowerUrl_A];
        _eventEndTimeLong = _eventEnd.Ticks;
        _dailyHint1Count = ToInt(dic[_dailyHint1]);
        _dailyHint2Count = ToInt(dic[_dailyHint2]);
        _dailyUndo1Count = ToInt(dic[_dailyUndo1]);
        _dailyUndo2Count = ToInt(dic[_dailyUndo2]);
        _dailyShuffleCount = ToInt(dic[_dailyShuffle]);
        _hint5Count = ToInt(dic[_hint5]);
        _hint25Count = ToInt(dic[_hint25]);
        _undo5Count = ToInt(dic[_undo5]);
        _undo25Count = ToInt(dic[_undo25]);
        _shuffle5Count = ToInt(dic[_shuffle5]);
        _shuffle25Count = ToInt(dic[_shuffle25]);
        _saveDeckCount = ToInt(dic[_saveDeck]);
        _completeOneCardCount = ToInt(dic[_completeOneCard]);
        _completeThreeCardCount = ToInt(dic[_completeThreeCard]);
        _winningBonusCount = ToInt(dic[_winningBonus]);
        _balloonDelayValue = ToSingle(dic[_balloonDelay]);
        _balloonWaitSec = ToSingle(dic[_balloonWait]);
        _ageCountValue = ToInt(dic[_ageCount]);

        // Runs Init on the stored config before it is serialized and written back under
        // CONFIG_DATA; this throws if CheckConfigData has not created _configData.
        _configData.Init();

        string value = ConvertData.SaveData(_configData);
        EncryptedPlayerPrefs.SetString(CONFIG_DATA, value);
    }
    /// <summary>
    /// Turns each dotted version into one integer. When the last part is one digit, that digit is
    /// padded with a 0: "1.2.3" becomes "1203" (1203). Otherwise the parts are simply joined:
    /// "1.2.13" becomes 1213. An update is flagged only when the current value is lower, so current
    /// "1.2.3" against server "1.3.0" (1300) sets _isUpdate. The padded form needs at least three
    /// parts, and int.Parse throws on anything that is not digits.
    /// </summary>
    private void VersionCheck(string version)
    {
        string[] curVer = SingletonMonoBehaviour<GameManager>.Instance._gameVersion.Split('.');
        string[] serverVer = version.Split('.');

        string cur = string.Empty;
        string server = string.Empty;

        if (curVer[curVer.Length - 1].Length == 1)
        {
            cur = string.Format("{0}{1}0{2}", curVer[0], curVer[1], curVer[2]);
        }
        else
        {
            for (int i = 0; i < curVer.Length; ++i)
            {
                cur = string.Format("{0}{1}", cur, curVer[i]);
            }
        }

        if (serverVer[serverVer.Length - 1].Length == 1)
        {
            server = string.Format("{0}{1}0{2}", serverVer[0], serverVer[1], serverVer[2]);
        }
        else
        {
            for (int i = 0; i < serverVer.Length; ++i)
            {
                server = string.Format("{0}{1}", server, serverVer[i]);
            }
        }
        int curValue = int.Parse(cur);
        int serverValue = int.Parse(server);

        if (curValue < serverValue)
        {
            SingletonMonoBehaviour<GameManager>.Instance._isUpdate = true;
        }
    }

    /// <summary>
    /// A null list counts as empty and still replaces all three arrays. Notice indexes are 1-based,
    /// so three notices give [1, 2, 3].
    /// </summary>
    private void NoticeCheck(List<AgeOfSolitaireCommon.CPublicNoticeInfo> noticeData)
    {
        int count = noticeData != null ? noticeData.Count : 0;
        SingletonMonoBehaviour<GameManager>.Instance._noticeUrl = new string[count];
        SingletonMonoBehaviour<GameManager>.Instance._noticeLink = new string[count];
        SingletonMonoBehaviour<GameManager>.Instance._noticeIndex = new int[count];
        for (int i = 0; i < count; ++i)
        {
            SingletonMonoBehaviour<GameManager>.Instance._noticeUrl[i] = noticeData[i].strURL;
            SingletonMonoBehaviour<GameManager>.Instance._noticeLink[i] = noticeData[i].strLink;
            SingletonMonoBehaviour<GameManager>.Instance._noticeIndex[i] = i + 1;
        }
    }

    /// <summary>
    /// Only hands off to the singleton base class teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
