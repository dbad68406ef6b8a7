using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using AgeOfSolitaireCommon;

#if false
public enum LANGUAGE
{
    KOR = 0,
    ENG,
    JPN,
    SPA,
    GER,
    FRA,
    POR,
    TAI,
    CHI,
    RUS,
    ITA,
    IND,
}

public enum DEBUG_COLOR
{
    RED,
    GREEN,
    BLUE
}
#endif

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    public static string EVENT_KEY = "EVENT_POPUP2018";

    public string _userNickName { get; private set; }

    public string _loadingSceneName { get; private set; }

    public bool _isLoading { get; private set; }

    public bool _isDailyPopupOn { get; set; }

    public bool _isFade { get; private set; }

    public bool CAN_CLICK { get; private set; }

    public bool CAN_SCROLL_DRAG { get; private set; }

    public bool CAN_ESC { get; private set; }

    public int _adsPopupCount { get; set; }

    public bool TUTORIAL_COMPLETE { get; set; }

    public long _admobDelay { get; set; }

    public long _focusAdmobDelay { get; set; }

	public static bool _isOnLoading { get; private set; }

    public PlayData _playData { get; private set; }

    public int _openCount { get; set; }

    public bool _isUpdate { get; set; }

    public string[] _noticeUrl { get; set; }

    public string[] _noticeLink { get; set; }

    public int[] _noticeIndex { get; set; }

    public bool _isNoticeShow { get; set; }

    public bool _isGetTime { get; private set; }

    public string _gameVersion { get; private set; }

    public string _marketUrl { get; private set; }

    public bool _canAdmob { get; set; }

    public int _reviewCount { get; set; }

    public int _doublePointCount { get; set; }

    private EventDelegate.Callback _callBack;

    private Color? _color;

    private bool _isBgmOn = false;
    private bool _isEfffectOn = false;
    private bool _isNotification;

    private float _realtimeSinceStartup;

    public string IOS_VERSION;
    public string FILENAME;

    public string MARKET_URL_ANDROID;
    public string MARKET_URL_IOS;

    public string CALTETEC_FACEBOOK_URL;

    private Action<bool> _refreshTimeAction;

	private GameObject _loadingObj;

    private UISprite _fadeSpr;
    private BoxCollider _fadeCollider;
    private IEnumerator _fadeInAction;

    private UIPanel _loadingCirclePanel;
    private UITexture _loadingCircleTexture;
    private Material _loadingCircleMatrial;

    private int _circleDistance;
    private int _circleColor;

    private int _networkConnectCount = 0;

    private DateTime _utcDateTime;

    private float _preTime;
    private const float _loadingWaitingDelay = 15f;
    private float _loadingWaitingFs = 0f;

    private const string UNDO = "UNDO";
    private const string HINT = "HINT";
    private const string SHUFFLE = "SHUFFLE";

	public bool _isIphoneX;

	public bool _isLastAgeCookingTowerBanner;

	public const string CryptDataKey = "YOUR_16_CHAR_KEY";

	public int _systeAgeCount;

	public EventDelegate.Callback _loadingDelegate;

	public bool _isUpdateEvent;

	public Color[] _fadeColor = new[] { new Color(0.1f, 0.59f, 0.14f, 1f), new Color(0f, 0.62f, 0.753f, 1f) };

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
		Application.targetFrameRate = 50;

        EncryptedPlayerPrefs.keys = new string[]
                {
                    "KEY_0001",
                    "KEY_0002",
                    "KEY_0003",
                    "KEY_0004",
                    "KEY_0005"
                };

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Init();

        _circleDistance = Shader.PropertyToID("_Distance");
        _circleColor = Shader.PropertyToID("_Color");

		_marketUrl = MARKET_URL_ANDROID;
		_gameVersion = Application.version;

        SetCanEsc(true);
        Debug.Log("<color=green>deviceName</color> = " + SystemInfo.deviceName);
        Debug.Log("<color=green>deviceModel</color> = " + SystemInfo.deviceModel);
        Debug.Log("<color=green>deviceType</color> = " + SystemInfo.deviceType);
    }

    public string GetDebugMessageWithColor(string text, DEBUG_COLOR color = DEBUG_COLOR.RED)
    {
        string message = string.Empty;
        switch(color)
        {
            case DEBUG_COLOR.RED:
                message = string.Format("<color=red>{0}</color>", text);
                break;

            case DEBUG_COLOR.GREEN:
                message = string.Format("<color=green>{0}</color>", text);
                break;

            case DEBUG_COLOR.BLUE:
                message = string.Format("<color=blue>{0}</color>", text);
                break;
        }
        return message;
    }

    public void SetMarketUrl(string url)
    {
        _marketUrl = url;
    }

    void Start()
    {
        SingletonMonoBehaviour<AppsFlyerManager>.Instance.AppFlyerInit();
        SingletonMonoBehaviour<MessageManager>.Instance.SetLanguage();
        SetCurrentCulture();
		SingletonMonoBehaviour<GameData>.Instance.InitGamedata();
		_systeAgeCount = Convert.ToInt32(SingletonMonoBehaviour<GameData>.Instance.GetGameData("select * from system where name = agecount")[0]["value"].ToString());
		SingletonMonoBehaviour<MessageManager>.Instance.LoadMessage();
		LoadPlayInfo();
		LoadLevel("Title");
    }

    public void SaveEventRun()
    {
        EncryptedPlayerPrefs.SetInt("EVENT_RUN", 1);
    }

    public void InitEventRun()
    {
        EncryptedPlayerPrefs.SetInt("EVENT_RUN", 0);
    }

    public bool CheckEventRun()
    {
        if (EncryptedPlayerPrefs.HasKey("EVENT_RUN"))
        {
            int runFlag = EncryptedPlayerPrefs.GetInt("EVENT_RUN");
            return (runFlag == 0) ? false : true;
        }

        return false;
    }


    public Dictionary<EITEM_TYPE, int> GetUseItemDictionary()
    {
        Dictionary<EITEM_TYPE, int> dict = new Dictionary<EITEM_TYPE, int>();

        if (EncryptedPlayerPrefs.HasKey(UNDO))
        {
            dict.Add(EITEM_TYPE.eItem_Undo, -EncryptedPlayerPrefs.GetInt(UNDO));
        }
        if (EncryptedPlayerPrefs.HasKey(HINT))
        {
            dict.Add(EITEM_TYPE.eItem_Hint, -EncryptedPlayerPrefs.GetInt(HINT));
        }
        if (EncryptedPlayerPrefs.HasKey(SHUFFLE))
        {
            dict.Add(EITEM_TYPE.eItem_Shuffle, -EncryptedPlayerPrefs.GetInt(SHUFFLE));
        }

        if (dict.Count == 0)
        {
            return null;
        }

        return dict;
    }

    public void SetUseItemCount(EITEM_TYPE kind)
    {
        switch(kind)
        {
            case EITEM_TYPE.eItem_Undo:
                if (EncryptedPlayerPrefs.HasKey(UNDO))
                {
                    EncryptedPlayerPrefs.SetInt(UNDO, EncryptedPlayerPrefs.GetInt(UNDO) + 1);
                }
                else
                {
                    EncryptedPlayerPrefs.SetInt(UNDO, 1);
                }
                break;

            case EITEM_TYPE.eItem_Hint:
                if (EncryptedPlayerPrefs.HasKey(HINT))
                {
                    EncryptedPlayerPrefs.SetInt(HINT, EncryptedPlayerPrefs.GetInt(HINT) + 1);
                }
                else
                {
                    EncryptedPlayerPrefs.SetInt(HINT, 1);
                }
                break;

            case EITEM_TYPE.eItem_Shuffle:
                if (EncryptedPlayerPrefs.HasKey(SHUFFLE))
                {
                    EncryptedPlayerPrefs.SetInt(SHUFFLE, EncryptedPlayerPrefs.GetInt(SHUFFLE) + 1);
                }
                else
                {
                    EncryptedPlayerPrefs.SetInt(SHUFFLE, 1);
                }
                break;
        }
    }

    public void DeleteUseItemInfo()
    {
        if (EncryptedPlayerPrefs.HasKey(UNDO))
        {
            EncryptedPlayerPrefs.DeleteKey(UNDO);
        }
        if(EncryptedPlayerPrefs.HasKey(HINT))
        {
            EncryptedPlayerPrefs.DeleteKey(HINT);
        }
        if(EncryptedPlayerPrefs.HasKey(SHUFFLE))
        {
            EncryptedPlayerPrefs.DeleteKey(SHUFFLE);
        }
    }

    public void SetCanClick(bool value)
    {
        CAN_CLICK = value;
    }

    public void SetCanScrollDrag(bool value)
    {
        CAN_SCROLL_DRAG = value;
    }

    public void SetCanEsc(bool value)
    {
        CAN_ESC = value;
    }

    /// <summary>
	/// 새로 언어팩 추가시 cultureInfo 가이드비랍니다.
    /// </summary>
    public void SetCurrentCulture()
    {
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("ko");
                break;

            case LANGUAGE.ENG:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en");
                break;

            case LANGUAGE.JPN:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("ja");
                break;

            case LANGUAGE.SPA:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("es");
                break;

            case LANGUAGE.GER:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("de");
                break;

            case LANGUAGE.FRA:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("fr");
                break;

            case LANGUAGE.POR:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("pt");
                break;

            case LANGUAGE.TAI:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-TW");
                break;

            case LANGUAGE.CHI:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                break;

            case LANGUAGE.RUS:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("ru");
                break;

            case LANGUAGE.ITA:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("it");
                break;

            case LANGUAGE.IND:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("id");
                break;

            default:
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en");
                break;
        }
    }

    private void CheckNetwork(bool value)
    {
        CheckNetworkProc();
    }

    public void CheckNetworkForTitle()
    {
        CheckNetworkProc();
    }

    public bool CheckNetworkProc()
    {
        StartCoroutine("GetGameBaseInfo");

        return true;
    }

    private void NetworkCheckNo(bool value)
    {
        Application.Quit();
    }

    public void GoUpdate(bool value)
    {
        Application.OpenURL(_marketUrl);
    }

    private IEnumerator GetGameBaseInfo()
    {
        OnLoading();

        _isGetTime = true;
        _utcDateTime = System.DateTime.UtcNow;

        while(!SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._getGameInfo)
        {
			yield return null;
        }

        OffLoading();
    }

    public DateTime GetUtcTime()
    {
		return DateTime.UtcNow;
    }

    public DateTime GetLocalTime()
    {
        return DateTime.Now;
    }

    private void Init()
    {
        _canAdmob = true;

        SetCanClick(false);

        _fadeSpr = transform.Find("SystemUIRoot/FadePanel/FadeSpr").GetComponent<UISprite>();
        _fadeCollider = _fadeSpr.GetComponent<BoxCollider>();
        _fadeSpr.enabled = false;
        _fadeCollider.enabled = false;

        _loadingObj = transform.Find("SystemUIRoot/LoadingPanel").gameObject;
        _loadingObj.SetActive(false);

        _loadingCirclePanel = transform.Find("SystemUIRoot/LoadFadePanel").GetComponent<UIPanel>();
        _loadingCircleTexture = _loadingCirclePanel.transform.Find("LoadCircle").GetComponent<UITexture>();
        _loadingCircleMatrial = _loadingCircleTexture.material;

        _loadingCircleMatrial.SetFloat(_circleDistance, 0.8f);
        _loadingCirclePanel.Refresh();
    }

    public bool IsNetworkConnected()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                return false;

            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;

            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;

            default:
                return false;
        }
    }

    public void SetNoticeView(bool value)
    {
        _isNoticeShow = value;
    }

    public void LoadLevel(string sceneName, EventDelegate.Callback _delegate = null, bool isLoadingScene = false)
    {
        if (_isLoading)
            return;

        SingletonMonoBehaviour<ObjectPool>.Instance.Init();

        if (!isLoadingScene)
        {
            StartCoroutine(LoadLevelProc(sceneName, _delegate));
        }
        else
        {
            _loadingSceneName = sceneName;
            _loadingDelegate = _delegate;
            StartCoroutine(LoadLevelProc("loading", _delegate));
        }
    }

    private IEnumerator LoadLevelProc(string sceneName, EventDelegate.Callback _delegate)
    {
        _isLoading = true;
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);

        while (!op.isDone)
        {
            yield return null;
        }

        if (_delegate != null)
        {
            _delegate();
        }
        _isLoading = false;
    }

    public bool isNotification
    {
        get
        {
            if (EncryptedPlayerPrefs.HasKey("NOTIFICATION"))
            {
                return EncryptedPlayerPrefs.GetInt("NOTIFICATION").Equals(1) ? true : false;
            }
            else
            {
                return true;
            }
        }

        set
        {
            _isNotification = value;

            EncryptedPlayerPrefs.SetInt("NOTIFICATION", _isNotification ? 1 : 0);
        }
    }

    public bool isBgm
    {
        get
        {
            if (EncryptedPlayerPrefs.HasKey("BGM"))
            {
                return EncryptedPlayerPrefs.GetInt("BGM").Equals(1) ? true : false;
            }
            else
            {
                return true;
            }
        }

        set
        {
            _isBgmOn = value;

            EncryptedPlayerPrefs.SetInt("BGM", _isBgmOn ? 1 : 0);
        }
    }

    public bool isEffect
    {
        get
        {
            if (EncryptedPlayerPrefs.HasKey("Effect"))
            {
                return EncryptedPlayerPrefs.GetInt("Effect").Equals(1) ? true : false;
            }
            else
            {
                return true;
            }
        }

        set
        {
            _isEfffectOn = value;

            EncryptedPlayerPrefs.SetInt("Effect", _isEfffectOn ? 1 : 0);
        }
    }

    public void BlackFadeIn()
    {
        FadeIn(2f, Color.black);
    }

    public void WhiteFadeIn()
    {
        FadeIn(2f, Color.white);
    }

    /// <summary>
    /// 로딩 화면
    /// </summary>
    public void OnLoading()
    {
        _isOnLoading = true;
        _loadingObj.SetActive(true);
    }

    public void OffLoading()
    {
		_isOnLoading = false;
        _loadingObj.SetActive(false);
    }

    public bool FadeIn(float inTime, Color? color = null, EventDelegate.Callback callBack = null, bool isLinear = false)
    {
        if (_isFade)
        {
            _fadeInAction = FadeInProc(inTime, color, callBack, isLinear);
            return false;
        }
        else
        {
            StartCoroutine(FadeInProc(inTime, color, callBack, isLinear));
            return true;
        }
    }

    public bool FadeOut(float outTime, Color? color = null, EventDelegate.Callback callBack = null, bool isLinear = false)
    {
        if (_isFade)
        {
            return false;
        }

        _callBack = callBack;
        _color = color;

        StartCoroutine(FadeOutProc(outTime, isLinear));
        return true;
    }

    public bool FadeInCircle(float outTime, EventDelegate.Callback callBack = null)
    {
        if (_isFade)
        {
            return false;
        }

        _callBack = callBack;

        // 원형 안으로 FADE IN
        StartCoroutine(FadeInCircleProc(outTime));
        return true;
    }

    public bool FadeOutCircle(float outTime, Color col, bool isEndOff = true, EventDelegate.Callback callBack = null)
    {
        if (_isFade)
        {
            return false;
        }

        _callBack = callBack;

        // 원형 밖으로 FADE OUT
        StartCoroutine(FadeOutCircleProc(outTime, isEndOff, col));
        return true;
    }

    private IEnumerator FadeInProc(float inTime, Color? col, EventDelegate.Callback callBAck, bool isLinear)
    {
        _fadeSpr.color = col.HasValue ? new Color(col.Value.r, col.Value.g, col.Value.b, 0f) : new Color(1f, 1f, 1f, 0f);
        _isFade = true;

        float fs = 0f;
        while (fs < 1f)
        {
            fs += (Time.unscaledDeltaTime / inTime);

            if (isLinear)
            {
                _fadeSpr.alpha = NGUIMath.Lerp(1f, 0f, fs);
            }
            else
            {
                _fadeSpr.alpha = NGUIMath.SpringLerp(1f, 0f, 10f, fs);
            }

            yield return null;
        }

        _fadeSpr.alpha = 0f;
        _fadeCollider.enabled = false;
        _fadeSpr.enabled = false;
        if (callBAck != null) { callBAck(); }
        _isFade = false;
        _fadeInAction = null;
    }

    private IEnumerator FadeOutProc(float outTime, bool isLinear)
    {
        _fadeCollider.enabled = true;
        _fadeSpr.enabled = true;
        _fadeSpr.color = _color.HasValue ? new Color(_color.Value.r, _color.Value.g, _color.Value.b, 0f) : new Color(1f, 1f, 1f, 0f);
        _isFade = true;

        float fs = 0f;
        while (fs < 1f)
        {
            fs += (Time.unscaledDeltaTime / outTime);
            if (isLinear)
            {
                _fadeSpr.alpha = NGUIMath.Lerp(0f, 1f, fs);
            }
            else
            {
                _fadeSpr.alpha = NGUIMath.SpringLerp(0f, 1f, 10f, fs);
            }

            yield return null;
        }

        _fadeSpr.alpha = 1f;
        if (_callBack != null) { _callBack(); _callBack = null; }
        _color = null;
        _isFade = false;
        if (_fadeInAction != null) { StartCoroutine(_fadeInAction); }
    }

    private IEnumerator FadeInCircleProc(float outTime)
    {
        _isFade = true;
        _loadingCircleTexture.enabled = true;

        _loadingCircleMatrial.SetFloat(_circleDistance, 0f);
        _loadingCirclePanel.Refresh();

        float fs = 0f;
        while (fs < 1f)
        {
            fs += (Time.unscaledDeltaTime / outTime);
            _loadingCircleMatrial.SetFloat(_circleDistance, Mathf.Lerp(0f, 0.8f, fs));
            _loadingCirclePanel.Refresh();

            yield return null;
        }

        _loadingCircleMatrial.SetFloat(_circleDistance, 0.8f);
        _loadingCirclePanel.Refresh();
        _loadingCircleTexture.enabled = false;
        if (_callBack != null) { _callBack(); _callBack = null; }
        _isFade = false;
    }

    private IEnumerator FadeOutCircleProc(float outTime, bool isEndOff, Color col)
    {
        _isFade = true;
        _loadingCircleTexture.enabled = true;

        _loadingCircleMatrial.SetFloat(_circleDistance, 0.8f);
        _loadingCircleMatrial.SetColor(_circleColor, col);
        _loadingCirclePanel.Refresh();

        float fs = 0f;
        while (fs < 1f)
        {
            fs += (Time.unscaledDeltaTime / outTime);
            _loadingCircleMatrial.SetFloat(_circleDistance, Mathf.Lerp(0.8f, 0f, fs));
            _loadingCirclePanel.Refresh();

            yield return null;
        }

        _loadingCircleMatrial.SetFloat(_circleDistance, 0f);
        _loadingCirclePanel.Refresh();
        _loadingCircleTexture.enabled = !isEndOff;
        _isFade = false;
        if (_callBack != null) { _callBack(); _callBack = null; }
    }
	
	public void LoadingSceneOnFadeCircle(bool value)
	{
		_loadingCircleTexture.enabled = value;
	}

    public void SetTimeScale(float value = 1f)
    {
        Time.timeScale = value;
    }

    public long CalcPriceCoin(long price)
    {
        return _playData._coin - price;
    }

    public int GetFreePoint()
    {
        int point = 0;

        if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointArryValue != null 
            && (int)_playData._ageKind < SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointArryCountValue) // 파이어베이스 값을 정상적으로 읽어왔을 경우
        {
            point = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointArryValue[(int)_playData._ageKind];
        }
        else // 파이어베이스 읽어오기에 실패했을 경우(null반환)
        {
            switch (_playData._ageKind)
            {
                case AGE_KIND.STONE_AGE: point = 2000; break;
                case AGE_KIND.MIDDLE_AGE: point = 4000; break;
                case AGE_KIND.INDUSTRIAL_AGE: point = 6000; break;
                case AGE_KIND.RELAXATION_AGE: point = 8000; break;
                case AGE_KIND.HALLOWEEN_AGE: point = 10000; break;
                case AGE_KIND.GLOBAL_AGE: point = 12000; break;
                case AGE_KIND.CHRISTMAS_AGE: point = 14000; break;
                case AGE_KIND.SPACE_AGE: point = 16000; break;
                case AGE_KIND.JAPAN_AGE: point = 18000; break;
                case AGE_KIND.ICE_AGE: point = 18000; break;
                case AGE_KIND.USA_AGE: point = 18000; break;
                case AGE_KIND.CHINA_AGE: point = 18000; break;
            }
        }

        return point;
    }

    public void LoadPlayInfo(Action<bool> action = null)
    {
		_playData = new PlayData();

        if (EncryptedPlayerPrefs.HasKey(FILENAME))
        {
			CPlayerData cData = JsonUtility.FromJson<CPlayerData>(ConvertData.LoadData(EncryptedPlayerPrefs.GetString(FILENAME)));
			cData.MoveToData(_playData);
        }
		else
		{
			_playData.Init();
		}
    }
	
	public float DeviceDiagonalSizeInInches()
    {
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

		Debug.LogError("Getting Device Inches : " + diagonalInches);
        return diagonalInches;
    }

    public void ResetData()
    {
        _playData.Init();
    }

    public void SavePlayInfo(Action<bool> action = null)
    {
        if (_playData != null)
        {
			CPlayerData data = new CPlayerData(_playData);
			string byteString = ConvertData.SaveData(JsonUtility.ToJson(data));

            EncryptedPlayerPrefs.SetString(FILENAME, byteString);
        }

        if(action != null) { action(true); }
    }

    /// <summary>
    /// 로컬 데이터와 서버의 데이터 중 원하는 프로퍼티 값이 다른게 존재하는지 확인하는 함수
    /// </summary>
    private bool CheckDifferntData(PlayData serverData)
    {
        if (_playData._ageKind != serverData._ageKind)
        {
            return true;
        }
        if (_playData._ageLevel != serverData._ageLevel)
        {
            return true;
        }
        if (_playData._ageLevelAddedPoint != serverData._ageLevelAddedPoint)
        {
            return true;
        }
        if (_playData._winningStreakPoint != serverData._winningStreakPoint)
        {
            return true;
        }

        return false;
    }

    public bool SetServerDataToLocal(CLoginNotify data)
    {
        //일단 서버에서 모든걸 초기화
        PlayData serverData = CDeepClone.DeepClone<PlayData>(_playData);
        serverData.SetExtraInfo(data.cExtraInfo);
        serverData.SetAgeInfo(data.cAgeInfo);
        serverData.SetItemInfo(data.cItemInfo);
        serverData.SetPlayInfo(data.cPlayInfo);
        serverData.SetEtcInfo(data.strDailyRewardDate, data.strFreeCoinTimeDate, data.strShareCoinTimeDate);
        serverData.SetServerEventList(data.eventStageInfo);
        serverData.SetDailyMission(data.cDailyMissionInfo);

        //서버와 로컬의 데이터가 서로 다른지 확인
        if (CheckDifferntData(serverData))
        {
            SingletonMonoBehaviour<DataSelectManager>.Instance.Open(_playData, serverData, data);

            return false;
        }

        _userNickName = data.strNickName;
        //FB인경우 해당부분을 서버의 값으로 만들어준다.
        _playData.SetExtraInfo(data.cExtraInfo);
        _playData.SetAgeInfo(data.cAgeInfo);
        //저장된 플레이정보를 꺼낸다.
        GameSaveData gameSaveData = new GameSaveData();
        if (gameSaveData.LoadGamePlayData() == null) { 
            _playData.SetItemInfo(data.cItemInfo);
        }
        _playData.SetPlayInfo(data.cPlayInfo);
        _playData.SetEtcInfo(data.strDailyRewardDate, data.strFreeCoinTimeDate, data.strShareCoinTimeDate);
        _playData.SetDailyMission(data.cDailyMissionInfo);

        _isUpdateEvent = _playData.SetServerEventList(data.eventStageInfo);

        if (CheckEventRun())
        {
            _playData.EventInfoInit();
            _isUpdateEvent = true;
            InitEventRun();
        }

        SavePlayInfo();
        return true;
    }

    public void SetServer2Local(CPlayerData data)
    {
        bool isNb = _playData._isNoBanner || data._isNoBanner;
		bool isCardSwitch = _playData._isCardSwitchItem || data._isCardSwitchItem;

        _playData = null;

		_playData = new PlayData();

        data.MoveToData(_playData);
        _playData.SetNoBanner(isNb);
		_playData.SetCardSwitchItem(isCardSwitch);

        SavePlayInfo();
    }

    public void SetServer2Local(CLoginNotify data)
    {
        _userNickName = data.strNickName;

        //FB인경우 해당부분을 서버의 값으로 만들어준다.
        _playData.SetExtraInfo(data.cExtraInfo);
        _playData.SetAgeInfo(data.cAgeInfo);
        _playData.SetItemInfo(data.cItemInfo);
        _playData.SetPlayInfo(data.cPlayInfo);
        _playData.SetEtcInfo(data.strDailyRewardDate, data.strFreeCoinTimeDate, data.strShareCoinTimeDate);
        _isUpdateEvent = _playData.SetServerEventList(data.eventStageInfo);
        _playData.SetDailyMission(data.cDailyMissionInfo);
        _playData.SetSelectedAge(_playData._ageKind);

        if (CheckEventRun())
        {
            _playData.EventInfoInit();
            _isUpdateEvent = true;
            InitEventRun();
        }

        SavePlayInfo();
    }

    public bool IsEventTime()
    {
        if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._eventStart <= GetLocalTime() && SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._eventEnd > GetLocalTime())
        {
            return true;
        }

        return false;
    }

    public bool IsDoublePoint()
    {
        if (GetLocalTime().Ticks < _playData._doublePointTime)
        {
            return true;
        }

        return false;
    }

    public bool IsDataSyncPlatformUsed() // 저장된 데이터 유형 체크(구글, 페이스북)
    {
        if (_playData._syncPlatform != default(PLATFORM_KIND))
        {
            if (_playData._syncPlatform == PLATFORM_KIND.FACEBOOK)
            {
                if (SingletonMonoBehaviour<FacebookManager>.Instance._isFacebookLogedIn && string.Equals(SingletonMonoBehaviour<FacebookManager>.Instance._userId, _playData._syncID))
                {
                    return true;
                }
            }
            else if (SingletonMonoBehaviour<SocialManager>.Instance.IsLogin && string.Equals(SingletonMonoBehaviour<SocialManager>.Instance.UserID, _playData._syncID))
            {
                return true;
            }
        }

        return false;
    }

    public static float CultureNumeric(string value)
    {
        return Convert.ToSingle(value, System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    public static long CultureNumericLong(string value)
    {
        return Convert.ToInt64(value, System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    public static int CultureNumericInt(string value)
    {
        return Convert.ToInt32(value, System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    public static double CultureNumericDouble(string value)
    {
        return Convert.ToDouble(value, System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    public static DateTime CultureNumericDateTime(string value)
    {
        return Convert.ToDateTime(value, System.Globalization.DateTimeFormatInfo.InvariantInfo);
    }

    public bool IsOpenGdpr()
    {
        string country = SingletonMonoBehaviour<NativeManager>.Instance.GetCountry();
        if(string.IsNullOrEmpty(country))
        {
            return false;
        }

        switch (country)
        {
            case "GR":
            case "NL":
            case "DK":
            case "DE":

            case "LV":
            case "RO":
            case "LU":
            case "LT":
            case "MT":

            case "BE":
            case "BG":
            case "SE":
            case "ES":
            case "SK":

            case "SI":
            case "IE":
            case "EE":
            case "GB":
            case "AT":

            case "IT":
            case "CZ":
            case "HR":
            case "CY":
            case "PT":

            case "PL":
            case "FR":
            case "FI":
            case "HU":
                return true;
        }

        return false;
    }

    public void GameQuit(bool value)
    {
        Application.Quit();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
