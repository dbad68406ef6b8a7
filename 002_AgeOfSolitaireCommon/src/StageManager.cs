using UnityEngine;
using System;
using System.Collections;
using AgeOfSolitaireCommon;
using System.Text;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

#if false
/// <summary>
/// The order matters to the Update switch below. Lobby, shop and popup run the coin, event and
/// double-point timers, PLAY runs the game clock, and RESULT moves on to END by itself.
/// </summary>
public enum GAME_STATUS
{
    PREPLAY = 0,
    LOBBY,
    SHOP,
    PLAY,
    PAUSE,
    POPUP,
    RESULT,
    END,
    EVENT
}
#endif


/// <summary>
/// This class drives the in-game state, runs one-second UI timers from Time.time, grants ad and
/// share rewards, and handles focus changes.
/// </summary>
public class StageManager : SingletonMonoBehaviour< StageManager > 
{
    //-----------Instance---------------//
    public GAME_STATUS _gameStatus { get; private set; }
    public GAME_STATUS _preGameStatus { get; private set; }
    //------------temp value---------//
    Ray _ray;
    RaycastHit _hit;
    Vector3 _mousePosition;
    public Camera _mainCamera { get; private set; }
    public Camera _particleCamera { get; private set; }
    public Camera _shareCamera { get; private set; }
    public Camera _shareCamera2 { get; private set; }
    StringBuilder _sb = new StringBuilder();
    public bool _isAdShow = false;
    //------------GameValue---------//
    public int _coin { get; private set; }
    public int _point { get; private set; }
    public bool _isGameOver { get; private set; }
    public bool _isFacebookClick { get; set; }
    public bool _isPause { get; private set; }
    //-------------Times ---//
    float _timeTime = 0;
    public bool _isCoinTimeCheck { get; private set; }
    float _coinFs = 0;
    long _freeCoinEndTime;
    public TimeSpan _coinCheckTimeSpan { get; private set; }
    //---------------------//
    bool _isEventTimeCheck = false;
    float _eventFs = 0;
    public TimeSpan _eventCheckTimeSpan { get; private set; }
    //------------//
    bool _isDoubleTimeCheck = false;
    float _doublePointFs = 0;
    public TimeSpan _doublePointCheckTimeSpan { get; private set; }
    //-------------one day share time----------------//
    public int _isShareClick { get; private set; }
    //-------------------//
    public float _gameTime { get; private set; }
    //-----------shake-------------------//
    bool _isDontStop = false;
    IEnumerator _camShaking = null;
    Vector3 _originalMainCamPos; 
    //----------kind of game----------//
    public GAME_KIND _gameKind = GAME_KIND.THREE;

    public GameSaveData _gameSaveData { get; private set; }
    //screenShot
    [HideInInspector]
    public UITexture _screenShot;
    [HideInInspector]
    public UISprite _directSpr;
    string[] _directSprNames = new string[] 
    {   "Direct_df",
        "Direct_ja"
    };
    public int rectx = 0;
    public int recty = 0;
    public int renderx = 720;
    public int rendery = 720;
    public bool _screenShotComplete { get; private set; }

    float _timeCheckFs = 0;
    //-----------------Pause---------//
    public bool _gameGiveUp { get; private set; }
    bool _canGameSave = false;
    TimeSpan _span;
    public bool _onFocus { get; private set; }
    //------------------Awake-----------------//
    protected override void Awake()
    {
        // Without a GameManager object, the Init scene is loaded and Awake returns before
        // base.Awake, save data or status are set up.
        if (null == GameObject.Find("GameManager"))
        {
            SceneManager.LoadScene("Init");
            return;
        }
        base.Awake();
        _gameSaveData = new GameSaveData();
        _gameStatus = GAME_STATUS.PREPLAY;
        _onFocus = true;

    }
    // Use this for initialization
    void Start()
    {
    }
    void Init()
    {
        SingletonMonoBehaviour<AdmobManager>.Instance.Init();
        _mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        _originalMainCamPos = _mainCamera.transform.localPosition;
        _particleCamera = GameObject.Find("ParticleCamera").GetComponent<Camera>();
        _shareCamera = GameObject.Find("ShareCam").GetComponent<Camera>();
        _shareCamera2 = GameObject.Find("ShareCam2").GetComponent<Camera>();


        SingletonMonoBehaviour<IngameUIController>.Instance.Init();
        SingletonMonoBehaviour<PosManager>.Instance.Init();
        SetGameStatus(GAME_STATUS.LOBBY);
        // The lobby status is set before the snow and purchase setup, so the timers start on the
        // next Update.
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchSnow(true);
        SingletonMonoBehaviour<IngameUIController>.Instance.CheckSnowCollision(true);
        SingletonMonoBehaviour<InappManager>.Instance.Init();
        SingletonMonoBehaviour<GameManager>.Instance._canAdmob = true;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);
        // LoadGamePlayData gives null when no game is saved. That null both tells LoadAgeObj to
        // check for updates and picks the fresh-start branch below.
        _gameSaveData = _gameSaveData.LoadGamePlayData();
        LoadAgeObj(null == _gameSaveData);
        if (_gameSaveData != null) {
            SingletonMonoBehaviour<IngameUIController>.Instance.InitScore();
            SingletonMonoBehaviour<IngameUIController>.Instance.InitTime();
            SingletonMonoBehaviour<IngameUIController>.Instance.SetBalloonOn(_gameSaveData._isBalloonOn, _gameSaveData._balloonDelay);
            _gameKind = _gameSaveData._gameKind;
            SingletonMonoBehaviour<IngameUIController>.Instance.SetGameModeInfo();
            // A loaded game gets back its saved score and time without the usual clamping that
            // SetScore does.
            SetUndoScore(_gameSaveData._score);
            _gameTime = _gameSaveData._gameTime;
            SingletonMonoBehaviour<CardManager>.Instance.LoadPreSavedGame();
        }
        else {
            // A fresh GameSaveData replaces the null so later saves on focus loss have an object
            // to write.
            _gameSaveData = new GameSaveData();
            // The winning-streak display is shown only from a streak of 2 up.
            if(SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint >= 2)
                SingletonMonoBehaviour<CardManager>.Instance.SwitchWinningCount(true, true);
            // An age count of -1 skips the new-age check. A stored count below the remote value
            // means new ages were added since the last run.
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._ageCount != -1 && SingletonMonoBehaviour<GameManager>.Instance._playData._ageCount < SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue) {
                // Only while the remote count is below the system count is the player offered a
                // move to the next new age. Otherwise the notice popup opens.
                if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue < SingletonMonoBehaviour<GameManager>.Instance._systeAgeCount) {
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                        SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(112), BUTTON_KIND.OK, null, null, new Action<bool>(SingletonMonoBehaviour<IngameUIController>.Instance.AutoMoveNextNewAge), null, null);
                }
                else {
                    SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
                }
            }
            else {
                SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
            }
            // The stored age count is updated only after the comparison above, so that comparison
            // always sees the value from the last run.
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeCount(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue);

            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
        }

        // This runs on both branches so the free-coin button state is set up after a load as well
        // as after a fresh start.
        CheckFreeCoinCharge();
        if (SingletonMonoBehaviour<GameManager>.Instance.IsOpenGdpr() && !SingletonMonoBehaviour<GameManager>.Instance._playData._isConfirmPolicy)
            SingletonMonoBehaviour<UIGdpr>.Instance.Open();
    }

    public void SetGameGiveUp(bool value = false)
    {
        _gameGiveUp = value;
    }
    public void CanSaveGame(bool value)
	{
		_canGameSave = value;
	}

    void LoadAgeObj(bool checkUpdate)
    {
        SingletonMonoBehaviour<UIVillage>.Instance.Init(checkUpdate);
    }

    public void OpenClickGameMode()
    {
        // The mode popup opens only for GAME_KIND.THREE. Other kinds do nothing here.
        if(_gameKind == GAME_KIND.THREE)
            ClickGameMode(string.Empty);
    }
    void ClickGameMode(string param)
    {
        // DoublePointCheck resets its counter even when the offer is then skipped because no ad is
        // ready or the score is 0.
        if (DoublePointCheck())
        {
            if (SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady() && _point > 0)
            {
                // A double-point chance is offered only when an ad is ready and there is a score
                // worth doubling. Either answer goes on to the new-game popup.
                SingletonMonoBehaviour<UIDoublePointChance>.Instance.Open(DoubleCoinAction);
            }
            else
            {
                SingletonMonoBehaviour<UINewGameCardChange>.Instance.Open();
            }
        }
        else
	    {
            SingletonMonoBehaviour<UINewGameCardChange>.Instance.Open();
	    }
    }
    void DoubleCoinAction(bool value)
    {
        SingletonMonoBehaviour<UINewGameCardChange>.Instance.Open();
    }
    
    public bool DoublePointCheck()
    {
        // The counter is reset only when it has reached 3, so a true result uses up that chance.
        // Every third eligible call offers double points.
        if (SingletonMonoBehaviour<GameManager>.Instance._doublePointCount >= 3)
        {
            SingletonMonoBehaviour<GameManager>.Instance._doublePointCount = 0;
            return true;
        }
        return false;
    }

    public void GameStart(bool value)
    {
        SingletonMonoBehaviour<CardManager>.Instance.GameStart(false);
        // A new game resets the second counter and the score, but not _gameTime.
        _timeCheckFs = 0;
        _point = 0;
        SetGameStatus(GAME_STATUS.PLAY);
    }
    // Update is called once per frame
    void Update()
    {
        _timeTime = Time.time;
        switch (_gameStatus)
        {
            case GAME_STATUS.PREPLAY:
                // Init runs from the first Update in PREPLAY rather than from Start. It switches
                // the status to LOBBY, so it runs only once per load.
                Init();
                break;
            case GAME_STATUS.LOBBY:
                CoinTime();
                EventTime();
                DoublePointTime();
                break;
            case GAME_STATUS.SHOP:
            case GAME_STATUS.POPUP:
                CoinTime();
                EventTime();
                DoublePointTime();
                break;
            case GAME_STATUS.PLAY:
                if (_gameGiveUp)
                    break;
                // No time is counted while cards shuffle or the balloon is showing. Give-up is
                // checked first and stops the clock for good.
                if (SingletonMonoBehaviour<CardManager>.Instance._isCardShuffle || SingletonMonoBehaviour<IngameUIController>.Instance._isBalloonOnTime)
                    break;
                // The clock only starts after the first card move, so time spent looking at a
                // fresh deal is not counted.
                if (SingletonMonoBehaviour<CardManager>.Instance._moveCount > 0)
                    _timeCheckFs += Time.deltaTime;
                // Whole seconds move into _gameTime and the fraction carries over. With
                // _timeCheckFs at 1.3, _gameTime gains 1.3, drops 0.3, and ends up 1 higher, while
                // 0.3 stays for the next second.
                if(_timeCheckFs >= 1f)
                {
                    _gameTime += _timeCheckFs;
                    _timeCheckFs -= 1.0f;
                    _gameTime -= _timeCheckFs;

                    SingletonMonoBehaviour<IngameUIController>.Instance.SetTime((int)_gameTime);
                }
            break;
            case GAME_STATUS.EVENT:
                break;
            case GAME_STATUS.PAUSE:
            break;
            case GAME_STATUS.RESULT:
                // The result screen is opened once, then the status moves to END so later frames
                // do not open it again.
                SingletonMonoBehaviour<IngameUIController>.Instance.OpenResult();
                SetGameStatus(GAME_STATUS.END);
                break;
            case GAME_STATUS.END:
                break;
        }
        // Because this is written at the end of Update, during the next frame it holds the status
        // the previous frame ended with.
        _preGameStatus = _gameStatus;
    }

    public void CheckFreeCoinCharge()
    {
        // A free-coin delay of 0 means the coin is ready now. Any other value is the tick count at
        // which it becomes ready.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinDelay == 0)
        {
            _isCoinTimeCheck = false;
            if (false == SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
            {
                if(SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
                    SingletonMonoBehaviour<IngameUIController>.Instance.CheckFreeCoinTime(false);
                else
                {
                    // With no connection the button shows as ready. With a connection but no ad
                    // loaded, a waiting message is shown instead.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        SingletonMonoBehaviour<IngameUIController>.Instance.CheckFreeCoinTime(false);
                    }
                    else
                    {
                        _sb.Length = 0;
                        _sb.Append(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(26));
                        SingletonMonoBehaviour<IngameUIController>.Instance.SetFreeCoinDelay(_sb, true);
                    }
                }
                
            }
            else
            {
                SingletonMonoBehaviour<IngameUIController>.Instance.CheckFreeCoinTime(false);
            }
        }
        else
        {
            _freeCoinEndTime = SingletonMonoBehaviour<GameManager>.Instance._playData._freeCoinDelay;
            _isCoinTimeCheck = true;
            // Setting the last tick one second in the past makes the first CoinTime call redraw
            // the label at once, without waiting a second.
            _coinFs = Time.time - 1.0f;
            SingletonMonoBehaviour<IngameUIController>.Instance.CheckFreeCoinTime(true);
        }
    }

    void CoinTime()
    {
        if (_isCoinTimeCheck)
        {
            if (_timeTime - _coinFs >= 1.0f)
            {
                // The remaining time is the stored end tick minus the local clock's ticks. It goes
                // negative once the end time has passed.
                _coinCheckTimeSpan = new TimeSpan(_freeCoinEndTime - SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().Ticks);
                _sb.Length = 0;
                // From one hour up the label reads hours:minutes, and below that minutes:seconds,
                // with the same "00:00" layout. For example, 1h05m shows "01:05" and 5m03s shows
                // "05:03". Only the under-an-hour branch clamps negative parts to 0.
                if (_coinCheckTimeSpan.TotalHours >= 1)
                    _sb.AppendFormat("{0:00}:{1:00}", _coinCheckTimeSpan.Hours, _coinCheckTimeSpan.Minutes);
                else
                    _sb.AppendFormat("{0:00}:{1:00}", _coinCheckTimeSpan.Minutes < 0 ? 0 : _coinCheckTimeSpan.Minutes, _coinCheckTimeSpan.Seconds < 0 ? 0 : _coinCheckTimeSpan.Seconds);

                SingletonMonoBehaviour<IngameUIController>.Instance.SetFreeCoinDelay(_sb, false);
                // The countdown ends once the remaining ticks reach 1 or less. It then stops,
                // shows the coin button as ready and saves play data.
                if (_coinCheckTimeSpan.Ticks <= 1)
                {
                    _isCoinTimeCheck = false;
                    SingletonMonoBehaviour<IngameUIController>.Instance.CheckFreeCoinTime(false);
                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
                }
                _coinFs = _timeTime;
            }
        }
    }
    public void SetEventTimeCheck(bool value)
    {
        _isEventTimeCheck = value;
    }
    public void SetDoublePointTimeCheck(bool value)
    {
        _isDoubleTimeCheck = value;
    }
    void EventTime()
    {
        if (_isEventTimeCheck)
        {
            if (_timeTime - _eventFs >= 1.0f)
            {
                _eventCheckTimeSpan = (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._eventEnd - SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime());
                _sb.Length = 0;
                // Above one full day the label counts whole days plus one. For example, 2.5 days
                // left has Days = 2 and shows "3 Days". Below that it shows hh:mm:ss.
                if (_eventCheckTimeSpan.TotalDays > 1)                
                    _sb.AppendFormat("{0:#0} Days", _eventCheckTimeSpan.Days + 1);
                else                
                    _sb.AppendFormat("{0:00}:{1:00}:{2:00}", _eventCheckTimeSpan.Hours, _eventCheckTimeSpan.Minutes, _eventCheckTimeSpan.Seconds);
                SingletonMonoBehaviour<IngameUIController>.Instance.SetEventTime(_sb);
                SingletonMonoBehaviour<UIEvent>.Instance.SetTimeLabel(_sb.ToString());
                _eventFs = _timeTime;
                // This check runs after the label is drawn, so the last label shown may be a zero
                // or negative time before the icon is hidden.
                if (_eventCheckTimeSpan.Ticks <= 0)
                {
                    _isEventTimeCheck = false;
                    SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventIcon(false);
                }
            }
        }
    }

    void DoublePointTime()
    {
        if (_isDoubleTimeCheck)
        {
            if (_timeTime - _doublePointFs >= 1.0f)
            {
                _doublePointCheckTimeSpan = new TimeSpan(SingletonMonoBehaviour<GameManager>.Instance._playData._doublePointTime - SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().Ticks);
                _sb.Length = 0;
                // Above one hour the label shows hours plus one. For example, 1h30m left shows "X2
                // 02 Hours". At one hour or less it shows minutes:seconds.
                if (_doublePointCheckTimeSpan.TotalHours > 1)
                    _sb.AppendFormat("X2 {0:00} Hours", _doublePointCheckTimeSpan.Hours + 1);
                else
                    _sb.AppendFormat("X2 {0:00}:{1:00}", _doublePointCheckTimeSpan.Minutes, _doublePointCheckTimeSpan.Seconds);
                SingletonMonoBehaviour<IngameUIController>.Instance.SetDoublePointItme(_sb);
                _doublePointFs = _timeTime;
                // When the double-point time runs out, the countdown stops and the double-point
                // marker is hidden. It restarts only through SetDoublePointTimeCheck(true).
                if (_doublePointCheckTimeSpan.Ticks <= 0)
                {
                    _isDoubleTimeCheck = false;
                    SingletonMonoBehaviour<IngameUIController>.Instance.SwitchDoublePoint(false);
                }
            }
        }
    }

    public void SetStartTime(float time = 0f)
    {
        _gameTime = time;
    }
    public void SetScore(int point)
    {
        // Normal scoring adds to the score and never lets it drop below 0. Bonus and undo scores
        // below overwrite it instead.
        _point += point;
        _point = Mathf.Max(_point, 0);
        SingletonMonoBehaviour<IngameUIController>.Instance.SetScore(_point);
    }
    public void SetBonusPoint(int point)
    {
        // This overwrites the score with the reward amount. The reward animation reads it from
        // here.
        _point = point;
        SingletonMonoBehaviour<IngameUIController>.Instance.SetScore(_point);
    }
    public void SetUndoScore(int point = 0)
    {
        _point = point;
        SingletonMonoBehaviour<IngameUIController>.Instance.SetScore(_point);
    }
    public void GameOver()
    {
        // The guard keeps a second GameOver call from shaking the camera again or setting the
        // status again. Continue clears it.
        if (_isGameOver)
            return;
        // The dontStop flag makes this shake one that later shake requests cannot interrupt.
        MainCameraShaking(0.15f, 0.2f, 1.0f, true);
        _isGameOver = true;
        SetGameStatus(GAME_STATUS.RESULT);
    }

    public void Continue()
    {
        _isGameOver = false;
    }

    public void CheckReview()
    {
        SingletonMonoBehaviour<GameManager>.Instance._reviewCount += 1;
        // The review popup opens on every third call, and the count starts over each time.
        if (SingletonMonoBehaviour<GameManager>.Instance._reviewCount >= 3)
        {
            SingletonMonoBehaviour<GameManager>.Instance._reviewCount = 0;
            SingletonMonoBehaviour<UIReview>.Instance.Open();
        }
    }

    public void SetGameStatus(GAME_STATUS status)
    {
        _gameStatus = status;
    }
    public void SetPause(bool value = false)
    {
        _isPause = value;
        if (_isPause)
        {
            // The status is written directly rather than through SetGameStatus, which has the same
            // effect. The time scale is set to 0 last, after the popup and its sound are started.
            _gameStatus = GAME_STATUS.PAUSE;
            SingletonMonoBehaviour<IngameUIController>.Instance.StopNoMoreHint();
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchPausePopup(true);
            SingletonMonoBehaviour<IngameUIController>.Instance.CheckDirection();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POPUP);
            SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(0);
        }
        else
        {
            // Unpausing always returns to PLAY, whatever the status was before the pause.
            _gameStatus = GAME_STATUS.PLAY;
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchPausePopup(false);
            SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(1);
        }
    }
    public void SetEventPause(bool value)
    {
        _isPause = value;
        if (_isPause)
        {
            _gameStatus = GAME_STATUS.PAUSE;
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventPausePopup(true);
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POPUP);
            SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(0);
        }
        else
        {
            // Unpausing an event pause returns to EVENT rather than PLAY.
            _gameStatus = GAME_STATUS.EVENT;
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventPausePopup(false);
            SingletonMonoBehaviour<GameManager>.Instance.SetTimeScale(1);
        }
    }

    public void ClosePause(bool value)
    {
        // The bool argument is there to fit the Action<bool> close-callback signature and is
        // ignored.
        SetPause(false);
    }
    public void CloseEventPause(bool value)
    {
        SetEventPause(false);
    }

void OnApplicationFocus(bool value)
	{
		_onFocus = value;
		// On losing focus, the current deal is saved only in PLAY or PAUSE and only after
		// CanSaveGame(true). An event run is saved on its own.
		if (!value) 
		{
			switch (_gameStatus) 
			{
            case GAME_STATUS.PLAY:
            case GAME_STATUS.PAUSE:
                if (_canGameSave)  
                {
				    _gameSaveData.SaveGamePlayData();
                }
                break;
			}

            // EventCardManager may not exist in this scene, so its instance is tested for null
            // before its flag is read.
            if (null != SingletonMonoBehaviour<EventCardManager>.Instance && SingletonMonoBehaviour<EventCardManager>.Instance._isEventGameStart)
            {
                SingletonMonoBehaviour<GameManager>.Instance.SaveEventRun();
            }
		}
		else 
		{
			switch (_gameStatus) 
			{
                case GAME_STATUS.PREPLAY:
                case GAME_STATUS.RESULT:
                    
                    break;
                case GAME_STATUS.EVENT:
                    SingletonMonoBehaviour<GameManager>.Instance.InitEventRun();
                    // The AdsManager flag is set by outside links (Facebook, review, ranking,
                    // achievements) so that coming back from them skips the full-screen ad once.
                    // The else branch clears it for the next return.
                    if(false == _isAdShow && SingletonMonoBehaviour<GameManager>.Instance._canAdmob &&
                        SingletonMonoBehaviour<GameManager>.Instance.CAN_ESC && SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK )
                    {
                        if(false == SingletonMonoBehaviour<AdsManager>.Instance._isAdShow && false == SingletonMonoBehaviour<AdsManager>.Instance._isAdPlayng)
                        {
                            SingletonMonoBehaviour<AdsManager>.Instance.ShowFullBanner(true);
                        }
                        else
                        {
                            SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = false;
                        }
                    }
                    break;
                case GAME_STATUS.PLAY:
                    // When focus comes back mid-game, the game pauses only if input is allowed, no
                    // ad or message popup is up, and the card manager has not asked for no pause.
                    // The close callback is registered before the pause popup opens.
                    if (SingletonMonoBehaviour<GameManager>.Instance.CAN_ESC && SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK && false == SingletonMonoBehaviour<AdsManager>.Instance._isAdShow && false == SingletonMonoBehaviour<MessagePopupManager>.Instance._isMessagePopup && !SingletonMonoBehaviour<CardManager>.Instance._noPause)
                    {
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(ClosePause);
                        SetPause(true);
                    }
                    if(false == _isAdShow && SingletonMonoBehaviour<GameManager>.Instance._canAdmob &&
                        SingletonMonoBehaviour<GameManager>.Instance.CAN_ESC && SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK )
                    {
                        if(false == SingletonMonoBehaviour<AdsManager>.Instance._isAdShow && false == SingletonMonoBehaviour<AdsManager>.Instance._isAdPlayng)
                        {
                            SingletonMonoBehaviour<AdsManager>.Instance.ShowFullBanner(true);
                        }
                        else
                        {
                            SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = false;
                        }
                    }
                    break;

                default:
				    if(false == _isAdShow && SingletonMonoBehaviour<GameManager>.Instance._canAdmob &&
                        SingletonMonoBehaviour<GameManager>.Instance.CAN_ESC && SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK )
                    {
                        if(false == SingletonMonoBehaviour<AdsManager>.Instance._isAdShow && false == SingletonMonoBehaviour<AdsManager>.Instance._isAdPlayng)
                        {
                            SingletonMonoBehaviour<AdsManager>.Instance.ShowFullBanner(true);
                        }
                        else
                        {
                            SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = false;
                        }
                    }
                break;
			}
            // The no-pause request lasts one focus return and is cleared here in every status.
            SingletonMonoBehaviour<CardManager>.Instance.SetNoPause(false);
            // _isShareClick becomes 1 after a share finishes. Moving it to 2 here means the reward
            // is tried only on the first return after that share, until InitShareClick resets it
            // to 0.
            if(_isShareClick == 1)
            {
                ++ _isShareClick;
                if(CheckShareCoin())
                {
                    StartCoroutine("ShareCoinProc");
                    // Returning skips nothing else, since the reward step is the last one here.
                    return;
                }
            }
		}
	}

    public void InitShareClick()
    {
        _isShareClick = 0;
    }

    public bool CheckShareCoin()
    {
        if(SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClear)
            return false;
        // A share delay of 0 means no share has been rewarded yet, so the reward is available.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._shareCoinDelay != 0)
        {
            // The span is now minus the stored next-allowed time. The reward becomes available
            // once the local clock reaches that time.
            _span = new TimeSpan(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().Ticks - SingletonMonoBehaviour<GameManager>.Instance._playData._shareCoinDelay);
            return _span.Ticks >= 0;            
        }
        return true;
    }

    IEnumerator ShareCoinProc() 
    {
        // Nothing is granted while the current age is already cleared.
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
            yield break;

        // Waiting one frame lets the focus-return handling finish before the network request and
        // popups start.
        yield return null;
                
		SingletonMonoBehaviour<NetworkManager>.Instance.RecvReward (ERECVEREWARD_TYPE.eRecvReward_ShareCoin, delegate(bool result, CRecvRewardNotify value) {
    	    if (result) {
                if (null == value)
                {
                    // With no data from the server, the next share reward is allowed 24 hours
                    // after the local time.
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetShareCoinDelay(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddDays(1).Ticks);		    
                }
    		   else if (!string.IsNullOrEmpty(value.strShareCoinTimeDate)) {
    			   DateTime time = DateTime.Now;
    			   // If parsing fails, TryParse writes DateTime.MinValue, whose Ticks is 0.
    			   // CheckShareCoin reads a 0 delay as no delay.
    			   DateTime.TryParse (value.strShareCoinTimeDate, out time);
    			   SingletonMonoBehaviour<GameManager>.Instance._playData.SetShareCoinDelay (time.Ticks);
    		   }
    		   else {
                   SingletonMonoBehaviour<GameManager>.Instance._playData.SetShareCoinDelay(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddDays(1).Ticks);
    		   }
               SingletonMonoBehaviour<IngameUIController>.Instance.SetShareIcon(false);
               // SetBonusPoint overwrites the score with the share amount rather than adding it.
               // IngameUIController then animates it.
               SetBonusPoint(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._shareCoinCount);
               SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
               _sb.Length = 0;
               _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(12), SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._shareCoinCount);
			   SingletonMonoBehaviour< MessagePopupManager >.Instance.PopupMessage( SingletonMonoBehaviour< MessageManager >.Instance.GetMessage( 42 ),
                    _sb.ToString(), BUTTON_KIND.OK, null, null, new Action<bool>(ShareRewardOk), null, null );
           }
           else
           {
                        // The failure branch reads value.ErrorCode, so it depends on the callback
                        // passing a non-null notify on failure.
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                            SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                            BUTTON_KIND.ADMOB_RETRY, null, null, null, new Action<bool>((bool retry) =>
                            {
                                StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.ShareCoinProc());
                            }), null);
           }            
        });
    }
    void ShareRewardOk(bool value)
    {
        StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.ShareCoinProc());
    }

    void ClickPause(string param)
    {
        SetPause(true);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(ClosePause);
    }
    void ClickEventPause(string param)
    {
        SetEventPause(true);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseEventPause);
    }
    void ClickFacebook(string param)
    {
        _isFacebookClick = true;
        // Setting the AdsManager flag before leaving the app keeps the full-screen ad from showing
        // when focus comes back.
        SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = true;
        Application.OpenURL(SingletonMonoBehaviour<GameManager>.Instance.CALTETEC_FACEBOOK_URL);
    }
	IEnumerator FacebookLikeReward()
	{
        yield return null;
        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(42),
             string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(12), 1000), BUTTON_KIND.OK, null, null, null, null, null);
	}
    void ClickReview(string param)
    {
        SingletonMonoBehaviour< AdsManager >.Instance._isAdShow = true;
        Application.OpenURL("http://dl.shortlink.example/review");
    }
    public void SwitchShareCamera(bool value)
    {
        _shareCamera.gameObject.SetActive(value);
        _shareCamera2.gameObject.SetActive(value);
        // The share cameras are placed differently depending on whether a banner takes up screen
        // space.
        if (value)
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
            {
                _shareCamera.transform.localPosition = new Vector3(40.1f, 0.541f, -1.122f);
                _shareCamera2.transform.localPosition = new Vector3(0f, 1.1f, -3.140f);
            }
            else
            {
                _shareCamera.transform.localPosition = new Vector3(40.1f, 0.362f, -1.122f);
                _shareCamera2.transform.localPosition = new Vector3(0f, 0.75f, -3.140f);
            }
        }
    }
    
    public void CaptureScreen()
    {
        _screenShotComplete = false;
	        StartCoroutine(RenderToTexture(SingletonMonoBehaviour<IngameUIController>.Instance._uiRoots.manualWidth, SingletonMonoBehaviour<IngameUIController>.Instance._uiRoots.manualHeight, _screenShot));
	}
	
	/// <summary>
	/// This coroutine hides the game buttons, places the language-specific direction sprite, and
	/// renders both share cameras into one texture. Callers watch _screenShotComplete to know when
	/// it is done.
	/// </summary>
	System.Collections.IEnumerator RenderToTexture(int renderSizeX, int renderSizeY, UITexture uitextureForSave)
    {
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchGameButtons(false, true);
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.JPN:
                _directSpr.spriteName = _directSprNames[1];
                break;
            default:
                _directSpr.spriteName = _directSprNames[0];
                break;
        }
        _directSpr.MakePixelPerfect();
        // The sprite's position depends on the banner setting and on the iPhone X flag.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX)
                _directSpr.transform.localPosition = new Vector3(-30770, 250, -1370); 
            else
                _directSpr.transform.localPosition = new Vector3(-25300, 250, -1370);
        }
        else
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX)
                _directSpr.transform.localPosition = new Vector3(-30770, 50, -1370);
            else
                _directSpr.transform.localPosition = new Vector3(-25300, 50, -1370);
        }
        _directSpr.transform.localScale = new Vector3(1.50f, 1.50f, 1f);
        // Waiting for the end of the frame lets the hidden buttons and the moved sprite take
        // effect before the cameras render.
        yield return new WaitForEndOfFrame();
        // The requested size is replaced by the public renderx and rendery fields, so the UIRoot
        // size passed in does not change the capture.
        renderSizeX = renderx;
        renderSizeY = rendery;
        int targetWidth = (int)uitextureForSave.width;
        int targetHeight = (int)uitextureForSave.height;

        var rt = new RenderTexture(renderSizeX, renderSizeY, 24);
        // The saved texture takes its size from the target UITexture, and ReadPixels copies the
        // renderx by rendery area starting at (rectx, recty) into its corner.
        var screenShot = new Texture2D(targetWidth, targetHeight, TextureFormat.RGB24, false);

        _shareCamera.targetTexture = rt;
        _shareCamera2.targetTexture = rt;
        _shareCamera.Render();
        _shareCamera2.Render();
        // ReadPixels reads from the active render texture, so rt has to be active before the read
        // and cleared afterwards.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(rectx, recty, renderSizeX, renderSizeY), 0, 0);
        screenShot.Apply();

        uitextureForSave.mainTexture = screenShot; 
        // Active and camera targets are cleared before rt is destroyed so nothing keeps pointing
        // at the freed texture.
        RenderTexture.active = null;
        _shareCamera.targetTexture = null; 
        _shareCamera2.targetTexture = null; 
        UnityEngine.Object.Destroy(rt);
        yield return null;
        _screenShotComplete = true;
    }
    void ClickShare(string param)
    {
        // Without a connection the share stops here, so no capture is made and the share count is
        // unchanged.
        if (!SingletonMonoBehaviour<GameManager>.Instance.IsNetworkConnected())
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(3), BUTTON_KIND.OK, null, null, null, null, null);
            return;
        }
        StartCoroutine("ClickShareProc");
    }
	IEnumerator ClickShareProc()
	{
        // The share waits for the capture coroutine to finish so the image handed to the share
        // call is the new one.
        yield return StartCoroutine(RenderToTexture(SingletonMonoBehaviour<IngameUIController>.Instance._uiRoots.manualWidth, SingletonMonoBehaviour<IngameUIController>.Instance._uiRoots.manualHeight, _screenShot));
        // This counts the share. The next focus return sees 1 and tries the share reward.
        ++ _isShareClick;
		string contents = string.Empty; 
		string title = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(71);
		string hashTag= SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(73);
        if (SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClearShare)
        {
            contents = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(74);
        }
        else
        {
            contents = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(72);
        }
        SingletonMonoBehaviour<GeneralShare>.Instance.shareImageWithText(title, string.Format("{0}\n{1}\n{2}", contents, SingletonMonoBehaviour<GameManager>.Instance._marketUrl, hashTag), (Texture2D)_screenShot.mainTexture);
	}

    void ClickRanking(string param)
    {      
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(3), BUTTON_KIND.OK, null, null, null, null, null);
            return;
        }
        SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = true;
        SingletonMonoBehaviour<SocialManager>.Instance.ShowLeaderBoard();
    }
    void ClickAchieve(string param)
    {
        SingletonMonoBehaviour<AdsManager>.Instance._isAdShow = true;
        SingletonMonoBehaviour<SocialManager>.Instance.ShowAchivement();
    }

    void ClickShop(string param)
    {
        SingletonMonoBehaviour<UIShop>.Instance.Open(string.Empty);
    }

    /// <summary>
    /// The ad-reward request goes to the server first. The ad plays and the reward is granted only
    /// after the server accepts.
    /// </summary>
    void OkAdsPoint(bool returnValue)
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.RecvReward(ERECVEREWARD_TYPE.eRecvReward_FreeCoin,
            delegate(bool result, CRecvRewardNotify callBackValue)
            {
                if (result == true)
                {
                    if (false == SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
                    {
                        // Points and the next free-coin time are set only when the ad reports it
                        // finished. If it did not, nothing is granted and the coin timer stays as
                        // it was.
                        SingletonMonoBehaviour<AdsManager>.Instance.ShowAds(delegate(bool value)
                        {
                            if (value == true)
                            {
                                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(42),
                     string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(12), SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint()), BUTTON_KIND.OK, null, null, new Action<bool>(ClickAdsPointOk), null, null);
                                SetBonusPoint(SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint());
                            }
                            else
                            {
                                return;
                            }

                            if (null == callBackValue)
                            {
                                // With no data from the server, the next free coin comes after the
                                // remotely set number of minutes from the local time.
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetFreeCoinDelay(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddMinutes(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointTime).Ticks);
                            }
                            else if (!string.IsNullOrEmpty(callBackValue.strFreeCoinTimeDate))
                            {
                                DateTime time = DateTime.Now;
                                // As with the share reward, a failed parse leaves
                                // DateTime.MinValue, which gives a delay of 0.
                                DateTime.TryParse(callBackValue.strFreeCoinTimeDate, out time);
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetFreeCoinDelay(time.Ticks);
                            }
                            else
                            {
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetFreeCoinDelay(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddMinutes(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointTime).Ticks);
                            }
                            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
                            // Running CheckFreeCoinCharge again after saving restarts the
                            // countdown from the new end time.
                            CheckFreeCoinCharge();
                            SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.ADS_POINT);
                        });
                    }
                    else
                    {
                        // Players with no banner get the reward straight away with no ad, but the
                        // same delay and save rules apply.
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(42),
               string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(12), SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint()), BUTTON_KIND.OK, null, null, new Action<bool>(ClickAdsPointOk), null, null);
                        SetBonusPoint(SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint());
                        if (null == callBackValue)
                        {
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetFreeCoinDelay(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddMinutes(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointTime).Ticks);
                        }
                        else if (!string.IsNullOrEmpty(callBackValue.strFreeCoinTimeDate))
                        {
                            DateTime time = DateTime.Now;
                            DateTime.TryParse(callBackValue.strFreeCoinTimeDate, out time);
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetFreeCoinDelay(time.Ticks);
                        }
                        else
                        {
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetFreeCoinDelay(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddMinutes(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._freePointTime).Ticks);
                        }
                        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo(null);
                        CheckFreeCoinCharge();
                        SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.ADS_POINT);
                    }
                    }
                else
                {
                    // Choosing retry runs the whole button flow again, including the network and
                    // ad-ready checks.
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                            SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(callBackValue.ErrorCode),
                            BUTTON_KIND.ADMOB_RETRY, null, null, null, new Action<bool>((bool retry) =>
                            {
                                ClickAdsPoint(string.Empty);
                            }), null);
                }
            });
    }

    void ClickAdsPoint(string param)
    {
        // Only players who see ads need a connection, a ready ad and a confirmation popup. Players
        // with no banner go straight to the reward.
        if(false == SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(91), BUTTON_KIND.OK, null, null, null, null, null);
                return;
            }

            if (false == SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
            {
                // With no ad ready, the button is put back into its countdown state instead of
                // offering the reward.
                SingletonMonoBehaviour<IngameUIController>.Instance.CheckFreeCoinTime(true);
                return;
            }
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                     SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(155), BUTTON_KIND.OK, null, null, OkAdsPoint, null, null);
        }
        else
        {
            OkAdsPoint(true);
        }
    }
    void ClickAdsPointOk(bool value)
    {
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchPointObj(true);
        StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointProc(AdsPointProcAction, false, true));
    }

    void AdsPointProcAction(bool value)
    {
        // There may be no current age object, so its null check comes before it is brightened.
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchPointObj(false);
        DailyMissionUpdate();
    }
    void DailyMissionUpdate()
    {
        // On failure, retry calls this method again as many times as the player asks. The other
        // button goes on to the age-clear step without updating the mission.
        SingletonMonoBehaviour<NetworkManager>.Instance.DailyMission(
            delegate (bool result, NoneNotify value) {
                if (result)
                {
                    if (SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClear)
                    {
                        StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointAgeCompletePorc());
                    }
                }
                else
                {
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                           SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                           BUTTON_KIND.ADMOB_RETRY, null, new Action<bool>((bool no) =>
                           {
                               if (SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClear)
                               {
                                   StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointAgeCompletePorc());
                               }
                           }), null, new Action<bool>((bool retry) =>
                           {
                               DailyMissionUpdate();
                           }), null);
                }

            }
        );
    }



    public void MainCameraShaking(float time, float shakeAmount, float decreaseFactor, bool dontStop = false)
    {
        // While an uninterruptible shake runs, every new request is ignored. The flag is cleared
        // only when that shake ends.
        if (_isDontStop)
        {
            return;
        }
        if( dontStop )
        {
            _isDontStop = true;
        }
        // Only one shake coroutine runs at a time. A new request stops the one running now.
        if (null != _camShaking)
        {
            StopCoroutine(_camShaking);
        }
        _camShaking = CamShake(time, shakeAmount, decreaseFactor);
        StartCoroutine(_camShaking);
    }

    IEnumerator CamShake(float time, float shakeAmount, float decreaseFactor)
    {
        Transform camTr = _mainCamera.transform;
        while (time > 0)
        {
            camTr.localPosition = _originalMainCamPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
            // Unscaled time is used so the shake still counts down while the time scale is 0
            // during a pause.
            time -= Time.unscaledDeltaTime * decreaseFactor;
            yield return null;
        }
        camTr.localPosition = _originalMainCamPos;
        _camShaking = null;
        _isDontStop = false;
    }
    void ClickFullBannerTest(string param)
    {
    }
    void ClickBannerTest(string param)
    {
    }
    void ClickRewardTest(string param)
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
