/*
 * Runs the in-game NGUI screen of a solitaire game whose points are spent on village buildings.
 * Init caches every widget once, and other methods copy score, time and item counts from
 * GameManager and StageManager into labels. A win goes OpenResult → ResultProc, which counts up
 * the bonuses and then passes the total to LevelupPointProc. Leaving a game early goes through
 * EarlyPointProc, which also calls LevelupPointProc and then the EarlyEndGame → EalryUpdateItem
 * network chain. These coroutines share the controller's flags and one StringBuilder, and they
 * wait on flags that button handlers or the public setters turn on.
 */
using AgeOfSolitaireCommon;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene instance, reached as SingletonMonoBehaviour&lt;IngameUIController&gt;.Instance.
/// Other managers call its public methods, and it calls theirs the same way.
/// </summary>
public class IngameUIController : SingletonMonoBehaviour<IngameUIController>
{
    /// <summary>
    /// Public getters over nodes that Init looks up. They stay null until Init has run, so callers
    /// must not read them earlier.
    /// </summary>
    public Camera _uiCamera { get; private set; }
    public Transform _uiRootTr { get; private set; }
    public UIRoot _uiRoots { get; private set; }
    public Transform _cardPanel { get; private set; }
    public Transform _topInfoPanelTr { get; private set; }
    public Transform _villageTr { get; private set; }
    public Transform _villageObj { get; private set; }

    /// <summary>
    /// Top bar score label. Its children Icon and Double are _pointSpr and _pointDoubleSpr, which
    /// InitScore turns on or off at the start of each game.
    /// </summary>
    private UILabel _scoreLabel;
    private UISprite _pointSpr;
    private UISprite _pointDoubleSpr;
    private UILabel _timeLabel;
    private GameObject _doublePointTimeObj;
    private UILabel _doubleTimeLabel;

    private UILabel _bestScoreLabel;
    public GameObject _bestScoreObj { get; private set; }

    private GameObject _tapToPlay;
    private UILabel _tapToPlayLabel;
    private GameObject _pausePopup;
    private GameObject _eventPausePopup;
    private UISprite _bgmSprite;
    private UISprite _effectSprite;
    private UISprite _eventBgmSprite;
    private UISprite _eventEffectSprite;

    private GameObject _eventObj;
    private UILabel _eventTimeLabel;

    private GameObject _adsPointObj;
    private GameObject _fbLikeObj;
    private GameObject _rankingObj;
    private GameObject _shopObj;
    private GameObject _rateObj;
    private GameObject _lobbyNoAdsObj;

    /// <summary>
    /// Parts of the bottom free-point button: a lock overlay with its countdown label, the click
    /// component, a DontClick blocker and an idle Animation. The methods below play the Animation
    /// only while neither the lock nor the blocker is showing.
    /// </summary>
    private GameObject _adsPointLock;
    private UILabel _adsPointLockLabel;
    private UIButtonClick _adsPointButton;
    private GameObject _adsPointDontClick;
    private Animation _adsPointAni;
    private UILabel _adsPointLabel;
    private UILabel _adsPointFreeLabel;
    private UISprite _adsPointIcon;
    private UILabel _fbLikeLabel;
    private UILabel _rankingLabel;
    private UILabel _shopLabel;
    private UILabel _rateLabel;
    private UISprite _rateSpr;
    private UISprite _rateIcon;
    private UISprite _rankinSpr;
    private GameObject _pointObj;
    private GameObject _timeObj;
    private GameObject _pauseObj;
    private GameObject _helpObj;
    private GameObject _configObj;
    private GameObject _autoCompleteObj;
    private GameObject _eventPause;
    private GameObject _eventHintObj;
    private UILabel _eventHintLabel;
    private UILabel _eventHintSubject;
    private GameObject _eventTitleObj;
    private UILabel _eventTitleLabel;

    private GameObject _hintObj;
    private UILabel _hintLabel;
    private UILabel _hintSubject;
    private GameObject _undoObj;
    private UILabel _undoLabel;
    private UILabel _undoSubject;
    private GameObject _shuffleObj;
    private UILabel _shuffleLabel;
    private UILabel _shuffleSubject;
    private GameObject _missionObj;
    private GameObject _noMoreHintObj;
    private UILabel _noMoreLabel;
    /// <summary>
    /// Handle of the running NoMoreHintProc. ShowNoMoreHint uses it to restart the fade and
    /// StopNoMoreHint uses it to cancel it. It is null whenever no fade is running.
    /// </summary>
    private IEnumerator _noMoreHintProc;

    private GameObject _gameKind;
    private UILabel _gameKindLabel;
    private UISprite _gameKindSpr;

    private GameObject _leftArrowObj;
    private GameObject _rightArrowObj;
    private UIPanel _topInfoPanel;

    public UIPanel _villagePanel;

    /// <summary>
    /// Turned on by ClickEalryAgeCompleteOk. EarlyPointProc clears it and then waits on it after an
    /// age has been completed.
    /// </summary>
    private bool _isEalryAgeClearOk;
    private UISprite _earlyDoublePointIcon;
    private GameObject _earlyPopup;
    private GameObject _earlyFirstObj;
    private GameObject _earlySecondObj;
    private UIButtonClick _earlyOkBtn;
    private UILabel _earlyPointLabel;
    private UILabel _earlyAgeCompleteLabel;
    private GameObject _earlyAgeCompleteOkBtn;
    private GameObject _resultPopup;
    private UIPanel _resultPanel;

    private UISprite _resultBottomBg;
    private UISprite _pointBackBg;
    private UISprite _scoreBackBg;
    private UISprite _pointBackTimeBack;
    private UISprite _pointBack3Cardback;
    private UISprite _pointBackWinningBack;
    private UISprite _scoreBackTimeBack;
    private UISprite _scoreBack3Cardback;
    private UISprite _scoreBackWinningBack;
    private UISprite _earlyResultBottomBg;
    private UISprite _earlyPointBackBg;

    private UILabel _resultBestScoreLabel;
    private UISprite _resultDoublePointIcon;
    private GameObject _scoreBackObj;
    private GameObject _resultScoreObj;
    private GameObject _timeBonusScoreObj;
    private GameObject _threeCardBonusScoreObj;
    private GameObject _winningStreakBonusScoreObj;
    private UILabel _scorePlus1;
    private UILabel _scorePlus2;
    private UILabel _scorePlus3;
    private UILabel _resultScoreLabel;
    private UILabel _timeBonusScoreLabel;
    private UILabel _threeCardBonusScoreLabel;
    private UILabel _winningStreakBonusScoreTitleLabel;
    private UILabel _winningStreakBonusScoreLabel;
    private GameObject _doubleCoinBtnObj;
    /// <summary>
    /// Point total at the end of the win tally. DoubleCoinProc feeds this same amount into
    /// LevelupPointProc a second time.
    /// </summary>
    private int _doublePoint;
    private UISprite _doubleCoinLock;
    private UIButtonClick _doublePointBtn;
    private UILabel _doublePointLabel;
    private UILabel _doubleCoinNoAds;
    private UIButtonClick _shareButtonClick;
    private UIButtonClick _newGameButtonClick;
    private UIButtonClick _doneButtonClick;
    /// <summary>
    /// The result popup has two pages. FirstBtns counts up the points while the age is not yet
    /// cleared. SecontBtns shows the score tally, best score and the share, double and done
    /// buttons.
    /// </summary>
    private GameObject _firstBtns;
    private GameObject _secondBtns;
    private Animation _endObjAni;
    private GameObject _clickResultOkBtn;

    private GameObject _winningStreakAniObj;
    private UILabel _winningStreakAniLabel;
    private UILabel _plus1;
    private UILabel _plus2;
    private UILabel _plus3;
    private UILabel _resultPointLabel;
    private UILabel _timeBonusPointLabel;
    private UILabel _threeCardBonusPointLabel;
    private UILabel _winingStreakLabel;
    private UILabel _winningStreakBonusPointLabel;
    private GameObject _resultPointObj;
    private GameObject _timeBonusObj;
    private GameObject _threeCardBonusObj;
    private GameObject _winningStreakBonusObj;
    private Transform _shareIconTr;
    private GameObject _shareObj;
    private Transform _shareIcon;
    public UILabel _sharePoint;

    private AudioSource _youWinAudio;
    private Transform _bonusBalloonTr;
    private Animation _bonusBalloonAni;
    private UIButtonClick _balloonBtnClick;

    public UITexture _youWinSpr { get; private set; }
    public Animation _youWinAni { get; private set; }
    public ParticleSystem _colorPaper { get; private set; }

    public FireWorksSoundManager _fireWorksSoundManager { get; private set; }

    /// <summary>
    /// _balloonTime is the elapsed game second at which SetTime next calls BonusBalloonOn. InitTime
    /// and SetBalloonOn reset it, and BonusBalloonOn pushes it forward.
    /// </summary>
    public bool _isBalloonOn { get; private set; }
    public float _balloonTime { get; private set; }

    /// <summary>
    /// The card panel slides from y -100 down to y -360 when a result or point popup opens, and
    /// slides back up when the popup closes.
    /// </summary>
    private Vector3 _cardPanelStart = new Vector3(0, -100, 0);
    private Vector3 _cardPanelEnd = new Vector3(0, -360, 0);

    /// <summary>
    /// Clip region (x, y, width, height) of the village scroll panel. Its height grows from 410 to
    /// 520 during the slide. SetVillageScrollHeightSize can replace the start value.
    /// </summary>
    private Vector4 _scrollPanelStart = new Vector4(0, 0, 720, 410);
    private Vector4 _scrollPanelEnd = new Vector4(0, 0, 720, 520);

    /// <summary>
    /// Offset of the village object during the slide. SetVillagePos replaces the end value with
    /// -100 or -170 depending on the banner setting.
    /// </summary>
    private Vector3 _villagePanelStart = Vector3.zero;
    private Vector3 _villagePanelEnd = new Vector3(0, -170, 0);

    /// <summary>
    /// Building scale: index 0 is used during play and index 1 while a popup is open. Every slide
    /// lerps between the two.
    /// </summary>
    private Vector3[] _buildingScale = new Vector3[2] { new Vector3(0.7f, 0.7f, 0.7f), new Vector3(1f, 1f, 1f) };

    /// <summary>
    /// Comes from the second argument of SetFreeCoinDelay. ChangeAdsPointNoAdsLabel only rewrites
    /// the lock label while this is true.
    /// </summary>
    private bool _isNoAds;
    /// <summary>
    /// Shared OK flag. ClickEalryPointOk and ClickResultPointOk turn it on. ResultProc and the
    /// early branch of LevelupPointProc each reset it before they wait on it.
    /// </summary>
    private bool _isEalryPointOk;
    private UILabel _ageCompleteLabel;
    private UIButtonClick _endObjNewGameBtn;
    private GameObject _doneBtnObj;
    private GameObject _goodJob;
    private UILabel _buildCompletelabel;
    private GameObject _ageClearObj;
    private UILabel _ageClearName;
    private UILabel _directionLabel;
    /// <summary>
    /// Turned on through SetFlyingPointEnd. LevelupPointProc clears it when it starts and does not
    /// finish until it is true again.
    /// </summary>
    private bool _isFlyingPointEnd;
    /// <summary>
    /// Handle of the balloon coroutine. Every path that leaves or restarts a game stops it and
    /// hides the balloon object.
    /// </summary>
    private IEnumerator _bonusBalloonProc;
    private Transform _villageBackTr;
    /// <summary>
    /// Public and assigned outside Init. When its _isBgClick becomes true, each count-up and slide
    /// loop in ResultProc stops early and the final value is written at once, so a tap on the
    /// background skips the animation.
    /// </summary>
    public ClickResultBG _clickResultBg;
    /// <summary>
    /// Turned on by ClickBonusBalloon so that the waiting loop in BonusBalloonOnProc ends before
    /// its timeout.
    /// </summary>
    private bool _isBalloonClick;
    /// <summary>
    /// Set by InitScore from GameManager.IsDoublePoint at the start of a game. ResultProc and the
    /// early branch of LevelupPointProc double the points and bonuses while it is true.
    /// </summary>
    private bool _isPointDouble;
    /// <summary>
    /// Two-step handshake used by LevelupPointProc. First it waits for the build-complete click,
    /// then it waits for the structure animation to report completion. Both flags are set through
    /// SetBuildCompleteClick and SetBuildStructureComplete.
    /// </summary>
    private bool _isBuildCompleteClick;
    private bool _isBuildStructureComplete;
    /// <summary>
    /// True from the start to the end of LevelupPointProc, so other code can tell that points are
    /// being spent.
    /// </summary>
    public bool _isLevelUpPointProc;

    /// <summary>
    /// Sprite names used by SetGameModeInfo. Index 0 is used for THREE when banners are on, index 1
    /// for THREE otherwise, and index 2 for ONE otherwise.
    /// </summary>
    private string[] _gameKindSprNames = new string[3] { "Card1Ad", "Card1", "Card3" };
    /// <summary>
    /// Sound button tints: index 0 when the sound is on, index 1 when it is off. CheckSound and
    /// CheckEventSound apply them.
    /// </summary>
    private Color[] _soundBtnColors = new Color[2] { new Color(0.121f, 0.6f, 0.823f, 1f), new Color(0.56f, 0.56f, 0.56f, 1f) };
    /// <summary>
    /// Colours for the item subject labels. CheckBtnColor uses index 1 for CHRISTMAS_AGE, index 2
    /// for SPACE_AGE and index 0 for every other age.
    /// </summary>
    private Color[] _itemInfoColor = new Color[3] { new Color(0.478f, 0.38f, 0.38f, 1f), new Color(0.235f, 0.192f, 0.345f, 1f), new Color(0.682f, 0.615f, 0.847f, 1f) };

    private Vector3[] _shareIconPos = new Vector3[] { new Vector3(-123f, -0.9f, 0f), new Vector3(0, -0.9f, 0f) };

    /// <summary>
    /// Balloon animation clips in the order BonusBalloonOnProc plays them: entry, idle loop, exit.
    /// </summary>
    private string[] _balloonAniNames = new string[] { "BonusBalloonIn", "BonusBalloonLoop", "BonusBalloonOut" };

    /// <summary>
    /// X positions of the point block on the first result page: index 0 when it is alone, index 1
    /// after one bonus block appears, index 2 after two bonus blocks.
    /// </summary>
    private Vector3[] _resultPointPoses = new Vector3[] { new Vector3(-58, 0f, 0f), new Vector3(-181, 0f, 0f), new Vector3(-300, 0f, 0f) };
    /// <summary>
    /// X positions of the time bonus block: index 0 when it first appears, index 1 after it moves
    /// left to make room for the three-card block. _resultThreeBonusPoses is where the three-card
    /// block goes when a time bonus is shown.
    /// </summary>
    private Vector3[] _resultTimeBonusPoses = new Vector3[2] { new Vector3(126, 0f, 0f), new Vector3(0, 0f, 0f) };
    private Vector3 _resultThreeBonusPoses = new Vector3(240, 0f, 0f);

    /// <summary>
    /// The same layout scheme for the score page, SecontBtns, used when the age is already cleared.
    /// </summary>
    private Vector3[] _resultScorePoses = new Vector3[] { new Vector3(0f, -5f, 0f), new Vector3(-128, -5f, 0f), new Vector3(-245, -5f, 0f) };
    private Vector3[] _resultTimeBonusScorePoses = new Vector3[2] { new Vector3(105, 0f, 0f), new Vector3(-5f, 0f, 0f), };
    private Vector3 _resultThreeBonusScorePoses = new Vector3(240, 0f, 0f);

    /// <summary>
    /// Y positions of the done and share buttons: index 0 in the normal layout, index 1 when an
    /// age-complete label sits above them.
    /// </summary>
    private Vector3[] _resultDoneBtnPoses = new Vector3[] { new Vector3(0, -262.5f, 0), new Vector3(0, -312.5f, 0) };
    private Vector3[] _resultShareBtnPoses = new Vector3[] { new Vector3(0, -154.1f, 0), new Vector3(0, -208.3f, 0) };

    /// <summary>
    /// Entry i is the bonus for a game finished within 10 × (i + 1) seconds. GetTimeBonus walks the
    /// table in 10-second steps up to 360 seconds and then uses the four fields below.
    /// </summary>
    private readonly int[] _timeBonusValue = new int[36] { 10000, 9500, 9000, 8500, 8000, 7500, 7000, 6500, 6000, 5500, 5000, 4500, 4000, 3800, 3600, 3200, 3000, 2800, 2600, 2500, 2400, 2300, 2200, 2100, 2000, 1900, 1800, 1700, 1500, 1400, 1300, 1200, 1100, 1000, 900, 800 };
    /// <summary>
    /// Bonuses for games lasting up to 420, 480, 540 and 600 seconds, in that order. Anything
    /// longer earns 0.
    /// </summary>
    private readonly int _teimBonusValue6 = 600;
    private readonly int _teimBonusValue7 = 400;
    private readonly int _teimBonusValue8 = 200;
    private readonly int _teimBonusValue9 = 100;

    /// <summary>
    /// Position of the good-job banner: index 0 when banners are shown, index 1 when they are not.
    /// </summary>
    private Vector3[] _goodJopPos = new Vector3[2] { new Vector3(0, 495f, 0f), new Vector3(0, 543f, 0f) };
    /// <summary>
    /// Position of the age-clear object: index 0 with banners, index 1 without banners, index 2
    /// with banners when _isIphoneX is set, index 3 without banners when _isIphoneX is set.
    /// </summary>
    private Vector3[] _ageClearPos = new Vector3[4] { new Vector3(0, 562f, 0f), new Vector3(0, 578f, 0f), new Vector3(0f, 680f, 0f), new Vector3(0f, 650f, 0f) };

    /// <summary>
    /// True from the moment the balloon reward is accepted until the ad callback, or the direct
    /// reward, has finished.
    /// </summary>
    public bool _isBalloonOnTime { get; private set; }

    /// <summary>
    /// Set by LevelupPointProc when the current age completes. It is cleared when each
    /// LevelupPointProc starts, and again at the end of EarlyPointAgeCompletePorc and
    /// RePositionCardPanelResult.
    /// </summary>
    public bool _isAgeClear { get; private set; }

    private Dictionary<EITEM_TYPE, int> _rewardDictionary = new Dictionary<EITEM_TYPE, int>();

    /// <summary>
    /// One builder reused for all label text. Every use in this class clears it, fills it and reads
    /// ToString before the next yield, so coroutines that share it never mix their text.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();

    /// <summary>
    /// Only defers to the singleton base, which registers the instance. The widgets are looked up
    /// later, in Init.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Caches every widget by its path under the scene object "UI Root", then puts the labels and
    /// buttons into their start state. Transform.Find returns null for a missing path, so a renamed
    /// node makes the chained call throw and leaves all later fields unset. GameManager,
    /// StageManager, UIVillage, MessageManager and FireBaseDatabaseManager must already exist,
    /// because the refresh calls at the end read them.
    /// </summary>
    public void Init()
    {
        _sb.Length = 0;
        _sb.Append("UI Root");
        // GameObject.Find only finds active objects, so "UI Root" must be active when Init runs.
        _uiRootTr = GameObject.Find(_sb.ToString()).transform;
        _sb.Length = 0;
        _sb.Append("UI Root");
        _uiRoots = _uiRootTr.GetComponent<UIRoot>();
        _sb.Length = 0;
        _sb.Append("Camera");
        _uiCamera = _uiRootTr.Find(_sb.ToString()).GetComponent<Camera>();
        _sb.Length = 0;
        _sb.Append("CardPanel");
        _cardPanel = _uiRootTr.Find(_sb.ToString());
        _sb.Length = 0;
        _sb.Append("Back/SnowTr");
        // The snow node sits under the card panel, not under the UI root.
        _villageBackTr = _cardPanel.transform.Find(_sb.ToString()).transform;

        _sb.Length = 0;
        _sb.Append("TopInfoPanel/DoubleTime");
        _doublePointTimeObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _doubleTimeLabel = _doublePointTimeObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("TopInfoPanel/Score");
        _scoreLabel = _uiRootTr.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Icon");
        _pointSpr = _scoreLabel.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("Double");
        _pointDoubleSpr = _scoreLabel.transform.Find(_sb.ToString()).GetComponent<UISprite>();

        _sb.Length = 0;
        _sb.Append("TopInfoPanel/BestScore");
        _bestScoreObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("TopInfoPanel/NoAds");
        _lobbyNoAdsObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        // The lobby no-ads node starts hidden.
        _lobbyNoAdsObj.SetActive(false);
        _sb.Length = 0;
        _sb.Append("Value");
        _bestScoreLabel = _bestScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("TopInfoPanel/Time/Value");
        _timeLabel = _uiRootTr.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("CenterPanel/TapToPlay");
        _tapToPlay = _uiRootTr.Find(_sb.ToString()).gameObject;
        // The tap-to-play label lives on the same object, so RefreshLabels can localise it.
        _tapToPlayLabel = _tapToPlay.GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("PausePanel/popup");
        _pausePopup = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("EventPausePanel/popup");
        _eventPausePopup = _uiRootTr.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("Bgm");
        _eventBgmSprite = _eventPausePopup.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("Eff");
        _eventEffectSprite = _eventPausePopup.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("Bgm");
        _bgmSprite = _pausePopup.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("Eff");
        _effectSprite = _pausePopup.transform.Find(_sb.ToString()).GetComponent<UISprite>();

        _sb.Length = 0;
        _sb.Append("Direction/Label");
        _directionLabel = _pausePopup.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("BottomPanel/AdsPoint");
        _adsPointObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _adsPointAni = _adsPointObj.GetComponent<Animation>();
        _adsPointButton = _adsPointObj.GetComponent<UIButtonClick>();
        _sb.Length = 0;
        _sb.Append("DontClick");
        _adsPointDontClick = _adsPointObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Lock");
        _adsPointLock = _adsPointObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _adsPointLockLabel = _adsPointLock.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Icon/Label");
        _adsPointLabel = _adsPointObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Free");
        _adsPointFreeLabel = _adsPointObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Sprite");
        _adsPointIcon = _adsPointObj.transform.Find(_sb.ToString()).GetComponent<UISprite>();

        _sb.Length = 0;
        _sb.Append("BottomPanel/FbLike");
        _fbLikeObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _fbLikeLabel = _fbLikeObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("BottomPanel/Ranking");
        _rankingObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Icon");
        _rankinSpr = _rankingObj.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("Label");
        _rankingLabel = _rankingObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("BottomPanel/Shop");
        _shopObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _shopLabel = _shopObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("BottomPanel/Rate");
        _rateObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _rateSpr = _rateObj.GetComponent<UISprite>();
        _rateIcon = _rateObj.transform.Find("Icon").GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("Label");
        _rateLabel = _rateObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("TopInfoPanel");
        _topInfoPanel = _uiRootTr.Find(_sb.ToString()).GetComponent<UIPanel>();
        _sb.Length = 0;
        _sb.Append("Score");
        _pointObj = _topInfoPanel.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Time");
        _timeObj = _topInfoPanel.transform.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("TopInfoPanel/Pause");
        _pauseObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("TopInfoPanel/help");
        _helpObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("TopInfoPanel/Config");
        _configObj = _uiRootTr.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("VillagePanel/GoodJob");
        _goodJob = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _buildCompletelabel = _goodJob.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/AgeClearObj");
        _ageClearObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("AgeName");
        _ageClearName = _ageClearObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Left");
        _leftArrowObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Right");
        _rightArrowObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/AutoComplete");
        _autoCompleteObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        // The auto-complete button stays hidden until SwitchAutoCompleteBtn turns it on.
        _autoCompleteObj.SetActive(false);
        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Shuffle");
        _shuffleObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _shuffleLabel = _shuffleObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("subject");
        _shuffleSubject = _shuffleObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Event");
        _eventObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Back/Front/Label");
        _eventTimeLabel = _eventObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Mission");
        _missionObj = _uiRootTr.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.AppendFormat("EventBackPanel/EventPause");
        _eventPause = _uiRootTr.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.AppendFormat("EventBackPanel/EventHint");
        _eventHintObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _eventHintLabel = _eventHintObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("subject");
        _eventHintSubject = _eventHintObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.AppendFormat("EventBackPanel/EventTitle");
        _eventTitleObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _eventTitleLabel = _eventTitleObj.GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Hint");
        _hintObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _hintLabel = _hintObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("subject");
        _hintSubject = _hintObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/Undo");
        _undoObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _undoLabel = _undoObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("subject");
        _undoSubject = _undoObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/GameMode");
        _gameKind = _uiRootTr.Find(_sb.ToString()).gameObject;
        _gameKindSpr = _gameKind.GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("subject");
        _gameKindLabel = _gameKind.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("VillagePanel/Object/NoMoreHint");
        _noMoreHintObj = _uiRootTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Label");
        _noMoreLabel = _noMoreHintObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        /////////////////////////////////////////////
        // Result
        /////////////////////////////////////////////
        _sb.Length = 0;
        _sb.Append("ResultPanel/popup");
        _resultPopup = _uiRootTr.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("EndObj/WinningObj/WinningStreak");
        _winningStreakAniObj = _resultPopup.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Winning");
        _winningStreakAniLabel = _winningStreakAniObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        // The winning-streak animation stays hidden until a win tally reaches the streak bonus.
        _winningStreakAniObj.SetActive(false);

        _sb.Length = 0;
        _sb.Append("ResultPanel");
        _resultPanel = _uiRootTr.Find(_sb.ToString()).GetComponent<UIPanel>();
        // These paths must match the hierarchy names exactly, including the spellings SecontBtns
        // and EalryObj used by the scene.
        _resultBottomBg = _resultPanel.transform.Find("popup/EndObj/bottomBg").GetComponent<UISprite>();
        _pointBackBg = _resultPanel.transform.Find("popup/EndObj/FirstBtns/PointBack").GetComponent<UISprite>();
        _scoreBackBg = _resultPanel.transform.Find("popup/EndObj/SecontBtns/ScoreBack").GetComponent<UISprite>();

        _pointBackTimeBack = _resultPanel.transform.Find("popup/EndObj/FirstBtns/PointBack/TimeBonus").GetComponent<UISprite>();
        _pointBack3Cardback = _resultPanel.transform.Find("popup/EndObj/FirstBtns/PointBack/3CardBonus").GetComponent<UISprite>();
        _pointBackWinningBack = _resultPanel.transform.Find("popup/EndObj/FirstBtns/PointBack/WinningStreakBonus").GetComponent<UISprite>();
        _scoreBackTimeBack = _resultPanel.transform.Find("popup/EndObj/SecontBtns/ScoreBack/TimeBonus").GetComponent<UISprite>();
        _scoreBack3Cardback = _resultPanel.transform.Find("popup/EndObj/SecontBtns/ScoreBack/3CardBonus").GetComponent<UISprite>();
        _scoreBackWinningBack = _resultPanel.transform.Find("popup/EndObj/SecontBtns/ScoreBack/WinningStreakBonus").GetComponent<UISprite>();

        _sb.Length = 0;
        _sb.Append("earlyPopup");
        _earlyPopup = _resultPanel.transform.Find(_sb.ToString()).gameObject;
        _earlyResultBottomBg = _earlyPopup.transform.Find("EalryObj/bottomBg").GetComponent<UISprite>();
        _earlyPointBackBg = _earlyPopup.transform.Find("EalryObj/FirstObj/PointBack").GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("EalryObj/FirstObj");
        _earlyFirstObj = _earlyPopup.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("EarnedPoint/DoublePointSpr");
        _earlyDoublePointIcon = _earlyFirstObj.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("EalryObj/SecondObj");
        _earlySecondObj = _earlyPopup.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("AgeCompleteLabel");
        _earlyAgeCompleteLabel = _earlySecondObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("OkBtn");
        _earlyAgeCompleteOkBtn = _earlySecondObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("EalryObj/FirstObj/NewGameBtn");
        _earlyOkBtn = _earlyPopup.transform.Find(_sb.ToString()).GetComponent<UIButtonClick>();
        _sb.Length = 0;
        _sb.Append("EalryObj/FirstObj/PointBack/EarlyPointLabel");
        _earlyPointLabel = _earlyPopup.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("EndObj");
        _endObjAni = _resultPopup.transform.Find(_sb.ToString()).GetComponent<Animation>();
        _sb.Length = 0;
        _sb.Append("EndObj/FirstBtns");
        _firstBtns = _resultPopup.transform.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("EarnedPoint/DoublePointIcon");
        _resultDoublePointIcon = _firstBtns.transform.Find(_sb.ToString()).GetComponent<UISprite>();
        _sb.Length = 0;
        _sb.Append("NewGameBtn");
        _clickResultOkBtn = _firstBtns.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        // The node called EarlyPointLabel under FirstBtns is the label that counts up the points
        // on the first result page.
        _sb.Append("PointBack/PointIcon/EarlyPointLabel");
        _resultPointLabel = _firstBtns.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("PointBack/PointIcon/Plus1");
        _plus1 = _firstBtns.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("PointBack/PointIcon");
        _resultPointObj = _firstBtns.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("PointBack/TimeBonus");
        _timeBonusObj = _firstBtns.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Title/icon/Label");
        _timeBonusPointLabel = _timeBonusObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Plus2");
        _plus2 = _timeBonusObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("PointBack/3CardBonus");
        _threeCardBonusObj = _firstBtns.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("PointBack/WinningStreakBonus");
        _winningStreakBonusObj = _firstBtns.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Title");
        // The winning-streak Title label is later filled from message 82 with the streak count.
        _winingStreakLabel = _winningStreakBonusObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Title/icon/Label");
        _winningStreakBonusPointLabel = _winningStreakBonusObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Plus3");
        _plus3 = _winningStreakBonusObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Title/icon/Label");
        _threeCardBonusPointLabel = _threeCardBonusObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns");
        _secondBtns = _resultPopup.transform.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/BestScore");
        _resultBestScoreLabel = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/ScoreBack");
        _scoreBackObj = _resultPopup.transform.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("Score");
        _resultScoreObj = _scoreBackObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("TimeBonus");
        _timeBonusScoreObj = _scoreBackObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("3CardBonus");
        _threeCardBonusScoreObj = _scoreBackObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("WinningStreakBonus");
        _winningStreakBonusScoreObj = _scoreBackObj.transform.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Title");
        _winningStreakBonusScoreTitleLabel = _winningStreakBonusScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Label");
        _winningStreakBonusScoreLabel = _winningStreakBonusScoreTitleLabel.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Plus1");
        _scorePlus1 = _resultScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Plus2");
        _scorePlus2 = _timeBonusScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Plus3");
        _scorePlus3 = _winningStreakBonusScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        // The score label sits on the Score object itself, not on a child.
        _resultScoreLabel = _resultScoreObj.GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("Title/Label");
        _timeBonusScoreLabel = _timeBonusScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("Title/Label");
        _threeCardBonusScoreLabel = _threeCardBonusScoreObj.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/DoubleCoin");
        _doublePointBtn = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UIButtonClick>();
        _doubleCoinBtnObj = _doublePointBtn.gameObject;
        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/AgeCompleteLabel");
        _ageCompleteLabel = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        _sb.Append("EndObj/FirstBtns/NewGameBtn");
        _endObjNewGameBtn = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UIButtonClick>();
        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/Done");
        _doneBtnObj = _resultPopup.transform.Find(_sb.ToString()).gameObject;

        _sb.Length = 0;
        _sb.Append("Lock");
        _doubleCoinLock = _doublePointBtn.transform.Find(_sb.ToString()).GetComponent<UISprite>();

        // Shown by ResultProc and ClickDouble when the device is online but no ad is ready.
        _doubleCoinNoAds = _doublePointBtn.transform.Find("NoAdsLabel").GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/DoubleCoin/Coin/Label");
        _doublePointLabel = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/ShareBtn");
        _shareButtonClick = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UIButtonClick>();
        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/NewGameBtn");
        _newGameButtonClick = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UIButtonClick>();
        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/Done");
        _doneButtonClick = _resultPopup.transform.Find(_sb.ToString()).GetComponent<UIButtonClick>();

        _sb.Length = 0;
        _sb.Append("EndObj/SecontBtns/ShareBtn");
        _shareIconTr = _resultPopup.transform.Find(_sb.ToString());
        _sb.Length = 0;
        _sb.Append("ShareIcon");
        _shareIcon = _shareIconTr.Find(_sb.ToString());
        _sb.Length = 0;
        _sb.Append("Coin");
        _shareObj = _shareIconTr.Find(_sb.ToString()).gameObject;
        _sb.Length = 0;
        _sb.Append("Coin/Label");
        _sharePoint = _shareIconTr.Find(_sb.ToString()).GetComponent<UILabel>();
        _sb.Length = 0;
        // The "#,##0" pattern groups thousands with the current culture's separator, so 12345
        // becomes "12,345" under an English culture. The same pattern is used for every number
        // label in this class.
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._shareCoinCount);
        _sharePoint.text = _sb.ToString();

        _sb.Length = 0;
        _sb.Append("ResultPanel/YouWin");
        _youWinSpr = _uiRootTr.Find(_sb.ToString()).GetComponent<UITexture>();
        _youWinAudio = _youWinSpr.GetComponent<AudioSource>();
        _youWinAni = _youWinSpr.GetComponent<Animation>();
        // The win texture starts hidden, so it only appears when the result flow shows it.
        _youWinSpr.enabled = false;

        _sb.Length = 0;
        _sb.Append("VillagePanel");
        _villagePanel = _uiRootTr.Find(_sb.ToString()).GetComponent<UIPanel>();
        _villageTr = _villagePanel.transform;

        _sb.Length = 0;
        _sb.Append("Object");
        _villageObj = _villageTr.Find(_sb.ToString());
        _sb.Length = 0;
        _sb.Append("TopInfoPanel");
        _topInfoPanelTr = _uiRootTr.Find(_sb.ToString());

        _sb.Length = 0;
        _sb.Append("BonusBalloon");
        _bonusBalloonTr = _villageTr.Find(_sb.ToString());
        _sb.Length = 0;
        _sb.Append("BonusBalloon/Balloon");
        _bonusBalloonAni = _villageTr.Find(_sb.ToString()).GetComponent<Animation>();
        _balloonBtnClick = _bonusBalloonAni.GetComponent<UIButtonClick>();

        _sb.Length = 0;
        _sb.Append("colorPaper");
        // The particle system and the firework sound object are found globally. They must be
        // active when Init runs.
        _colorPaper = GameObject.Find(_sb.ToString()).GetComponent<ParticleSystem>();
        _sb.Length = 0;
        _sb.Append("FireWork");
        _fireWorksSoundManager = GameObject.Find(_sb.ToString()).GetComponent<FireWorksSoundManager>();

        // Refresh order: score and time first, then sound tints, game and bottom buttons, item
        // counts, texts, card direction and the free-point label. SwitchBottomButtons already
        // needs UIVillage's _startCollider.
        InitScore();
        InitTime();
        CheckSound();
        SwitchGameButtons(false, true);
        SwitchBottomButtons(true);
        SetHint();
        SetUndo();
        SetShuffle();
        RefreshLabels();
        CheckDirection();
        SetAdsPointFreeLabel();

        // The ranking and rate buttons get fixed sprites here. The rate button's icon and label
        // are hidden, so only its sprite shows.
        _rankinSpr.spriteName = "AOS_leaderboard";
        _rankinSpr.SetDimensions(60, 48);
        _rateSpr.spriteName = "cookingtower";
        _rateSpr.color = Color.white;
        _rateIcon.enabled = false;
        _rateLabel.enabled = false;

        // Passes true when banners are still shown and false when the player has _isNoBanner.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            SetLobbyNoBannerIcon(false);
        }
        else
        {
            SetLobbyNoBannerIcon(true);            
        }
    }

    /// <summary>
    /// Restarts the message instead of stacking a second copy: any running fade is stopped before a
    /// new coroutine starts.
    /// </summary>
    public void ShowNoMoreHint()
    {
        if (_noMoreHintProc != null)
        {
            StopCoroutine(_noMoreHintProc);
        }
        _noMoreHintProc = NoMoreHintProc();
        StartCoroutine(_noMoreHintProc);
    }

    /// <summary>
    /// Only acts while a fade is running. A finished fade has already hidden the label and cleared
    /// the handle itself.
    /// </summary>
    public void StopNoMoreHint()
    {
        if (_noMoreHintProc != null)
        {
            StopCoroutine(_noMoreHintProc);
            _noMoreHintProc = null;
            _noMoreLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the label at full alpha for one second, then fades it to zero over one more second. It
    /// uses unscaledDeltaTime, so it still runs if Time.timeScale is 0.
    /// </summary>
    private IEnumerator NoMoreHintProc()
    {
        _noMoreLabel.gameObject.SetActive(true);
        _noMoreLabel.alpha = 1f;

        float fs = 0f;
        while (fs < 1f)
        {
            fs += Time.unscaledDeltaTime;
            yield return null;
        }

        fs = 0f;
        while (fs < 1f)
        {
            fs += Time.unscaledDeltaTime;
            // Mathf.Lerp clamps its t value, so a final step that overshoots 1 still ends at alpha
            // 0.
            _noMoreLabel.alpha = Mathf.Lerp(1f, 0f, fs);
            yield return null;
        }

        _noMoreLabel.gameObject.SetActive(false);
        _noMoreHintProc = null;
    }

    /// <summary>
    /// Pushes _balloonTime one delay further before the ad check, so SetTime does not call this
    /// again every second. With a delay of 60, the first call at second 60 moves the next trigger
    /// to 120. If no ad is ready, the balloon is skipped for that interval.
    /// </summary>
    public void BonusBalloonOn()
    {
        _balloonTime += SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonDelayValue;
        if (SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
        {
            SetBalloonOn(true, _balloonTime);
            _bonusBalloonProc = BonusBalloonOnProc();
            StartCoroutine(_bonusBalloonProc);
        }
    }

    /// <summary>
    /// A time of 0 means "restart the countdown", so _balloonTime goes back to the remote delay
    /// value. Any other value is stored as it is.
    /// </summary>
    public void SetBalloonOn(bool value, float time)
    {
        _isBalloonOn = value;
        if (time == 0f)
        {
            _balloonTime = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonDelayValue;
        }
        else
        {
            _balloonTime = time;
        }
    }

    /// <summary>
    /// Clears the build message each time, so an old message never shows when the banner reopens.
    /// </summary>
    public void SwitchGoodjob(bool value)
    {
        _goodJob.SetActive(value);
        _buildCompletelabel.text = string.Empty;
    }

    public void SetBuildCompleteText(string message)
    {
        _buildCompletelabel.text = message;
    }

    public void SwitchAgeClear(bool value, string ageName)
    {
        _ageClearObj.SetActive(value);
        _ageClearName.text = ageName;
    }

    /// <summary>
    /// Shows message 69 when the cards are on the left and message 70 when they are on the right.
    /// Any other CARD_POS leaves the label unchanged.
    /// </summary>
    public void CheckDirection()
    {
        switch (SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {
            case CARD_POS.LEFT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(69);
                break;
            case CARD_POS.RIGHT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(70);
                break;
        }
    }

    /// <summary>
    /// Flips the card side: LEFT becomes RIGHT and RIGHT becomes LEFT. It updates the label first
    /// and then tells CardManager to move the cards.
    /// </summary>
    private void ClickDirectionLeft(string param)
    {
        switch (SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {
            case CARD_POS.LEFT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(70);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.RIGHT);
                break;
            case CARD_POS.RIGHT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(69);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.LEFT);
                break;
        }
    }

    /// <summary>
    /// Flips the side in the same way, whatever side is current.
    /// </summary>
    private void ClickDirectionRight(string param)
    {
        switch (SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {
            case CARD_POS.LEFT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(70);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.RIGHT);
                break;
            case CARD_POS.RIGHT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(69);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.LEFT);
                break;
        }
    }

    /// <summary>
    /// Places the balloon at a random x, runs the entry animation with the button locked, then
    /// loops until it is clicked or times out, and finally plays the exit. Range(-10, 10) on ints
    /// gives -10 to 9, so x lands between -200 and 180 in steps of 20.
    /// </summary>
    private IEnumerator BonusBalloonOnProc()
    {
        _bonusBalloonTr.localPosition = new Vector3(UnityEngine.Random.Range(-10, 10) * 20f, _bonusBalloonTr.localPosition.y, 0f);
        if (_bonusBalloonTr.gameObject.activeSelf == false)
        {
            _bonusBalloonTr.gameObject.SetActive(true);
        }
        _isBalloonClick = false;
        _balloonBtnClick.SetActive(false);
        _bonusBalloonAni.Play(_balloonAniNames[0]);
        while (_bonusBalloonAni.isPlaying == true)
        {
            yield return null;
        }

        _balloonBtnClick.SetActive(true);
        _bonusBalloonAni.Play(_balloonAniNames[1]);
        float fs = 0f;
        float wait = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonWaitSec;

        // Ends after _balloonWaitSec seconds of scaled time, or as soon as ClickBonusBalloon turns
        // on _isBalloonClick.
        while (fs < wait && _isBalloonClick == false)
        {
            fs += Time.deltaTime;
            yield return null;
        }
        _balloonBtnClick.SetActive(false);
        _bonusBalloonAni.Play(_balloonAniNames[2]);
        // The exit clip is still playing when the handle is cleared, so the balloon object stays
        // active until something hides it.
        _bonusBalloonProc = null;
    }

    /// <summary>
    /// Stops the balloon wait first. With banners, it asks for confirmation with messages 42 and 41
    /// and passes ClickBalloonAdYes as the callback. Without banners, it gives the reward straight
    /// away.
    /// </summary>
    private void ClickBonusBalloon(string param)
    {
        _isBalloonClick = true;
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(
                   SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(42),
                   SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(41),
                   BUTTON_KIND.OKCANCLE, ClickBalloonAdYes);
        }
        else
        {
            ClickBalloonAdYes(true);
        }
    }

    public void OffEventHint()
    {
        _eventHintObj.SetActive(false);
    }

    /// <summary>
    /// Passing true shows the best score, blocks the free-point button with DontClick and stops its
    /// animation. Passing false unblocks the button and plays the animation unless the lock overlay
    /// is up.
    /// </summary>
    public void SwitchBestScore(bool value = false)
    {
        _bestScoreObj.SetActive(value);
        _adsPointButton.SetActive(!value);
        _adsPointDontClick.SetActive(value);
        if (value)
        {
            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore);
            _bestScoreLabel.text = _sb.ToString();
            _adsPointAni.Stop();
        }
        else
        {
            if (_adsPointLock.activeSelf)
            {
                _adsPointAni.Stop();
            }
            else
            {
                _adsPointAni.Play();
            }
        }
    }

    public void OffBestScore()
    {
        _bestScoreObj.SetActive(false);
    }

    /// <summary>
    /// Blocks the free-point button without changing the best score display.
    /// </summary>
    public void OffAdsPointButton()
    {
        _adsPointButton.SetActive(false);
        _adsPointDontClick.SetActive(true);
        _adsPointAni.Stop();
    }

    /// <summary>
    /// Rolls the balloon reward. Half the time add1 is Range(0, 2), giving 0 or 1, and otherwise it
    /// is 2, so the odds are about 25%, 25% and 50%. add2 is 1, 2 or 3. With banners the reward is
    /// only given after the ad reports success, and a failure shows messages 44 and 26.
    /// </summary>
    private void ClickBalloonAdYes(bool value)
    {
        _isBalloonOnTime = true;
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false)
        {
            SingletonMonoBehaviour<AdsManager>.Instance.ShowAds((adResult) =>
            {
                if (adResult == true)
                {
                    int add1 = 0;
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        add1 = UnityEngine.Random.Range(0, 2);
                    }
                    else
                    {
                        add1 = 2;
                    }
                    int add2 = UnityEngine.Random.Range(1, 4);
                    SingletonMonoBehaviour<UIBalloonBonus>.Instance.Open(add1, add2);
                }
                else
                {
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(26), BUTTON_KIND.OK);
                }

                _isBalloonOnTime = false;
            });
        }
        else
        {
            int add1 = 0;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                add1 = UnityEngine.Random.Range(0, 2);
            }
            else
            {
                add1 = 2;
            }
            int add2 = UnityEngine.Random.Range(1, 4);
            SingletonMonoBehaviour<UIBalloonBonus>.Instance.Open(add1, add2);
            _isBalloonOnTime = false;
        }
    }

    /// <summary>
    /// With banners and no card-switch item, ONE hides the mode badge and THREE shows it with
    /// message 22. Otherwise ONE shows the Card3 sprite with message 23, and THREE shows Card1 with
    /// message 22.
    /// </summary>
    public void SetGameModeInfo()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem == false && SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false)
        {
            switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
            {
                case GAME_KIND.ONE:
                    _gameKind.SetActive(false);
                    break;
                case GAME_KIND.THREE:
                    _gameKind.SetActive(true);
                    _gameKindSpr.spriteName = _gameKindSprNames[0];
                    _gameKindLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(22);
                    break;
            }
        }
        else
        {
            switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
            {
                case GAME_KIND.ONE:
                    _gameKind.SetActive(true);
                    _gameKindSpr.spriteName = _gameKindSprNames[2];
                    _gameKindLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(23);
                    break;
                case GAME_KIND.THREE:
                    _gameKind.SetActive(true);
                    _gameKindSpr.spriteName = _gameKindSprNames[1];
                    _gameKindLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(22);
                    break;
            }
        }
    }

    /// <summary>
    /// A request to show the coin is only kept if StageManager.CheckShareCoin allows it. While the
    /// coin is visible, the share icon moves to x -123 to make room, and it returns to x 0 when the
    /// coin is hidden.
    /// </summary>
    public void SetShareIcon(bool value)
    {
        if (value == true)
        {
            value = SingletonMonoBehaviour<StageManager>.Instance.CheckShareCoin();
        }
        _shareObj.SetActive(value);
        if (value == false)
        {
            _shareIcon.transform.localPosition = new Vector3(0, -0.9f, 0);
        }
        else
        {
            _shareIcon.transform.localPosition = new Vector3(-123, -0.9f, 0);
        }
        // Refreshes the result panel so NGUI redraws the moved widgets in the same frame.
        _resultPanel.Refresh();
    }

    public void SwitchLobbyUI(bool value = false)
    {
        _tapToPlay.SetActive(value);
    }

    /// <summary>
    /// The hint count is written to both the normal and the event hint label, so they always match.
    /// </summary>
    public void SetHint()
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount);
        _hintLabel.text = _sb.ToString();
        _eventHintLabel.text = _sb.ToString();
    }

    public void SetUndo()
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._undoItemCount);
        _undoLabel.text = _sb.ToString();
    }

    public void SetShuffle()
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._shuffleItemCount);
        _shuffleLabel.text = _sb.ToString();
    }

    /// <summary>
    /// Does the same work as SetHint, SetUndo and SetShuffle together. EalryUpdateItem calls it
    /// after the server sends new item counts.
    /// </summary>
    public void RefreshAllItem()
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount);
        _hintLabel.text = _sb.ToString();
        _eventHintLabel.text = _sb.ToString();

        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._undoItemCount);
        _undoLabel.text = _sb.ToString();
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._shuffleItemCount);
        _shuffleLabel.text = _sb.ToString();
    }

    /// <summary>
    /// Resets the score text to 0 at the start of a game. When the age is already cleared, both
    /// point icons are hidden. Otherwise the double-point state is read once here, and the whole
    /// result flow uses that value.
    /// </summary>
    public void InitScore()
    {
        _sb.Length = 0;
        _sb.Append("0");
        _scoreLabel.text = _sb.ToString();
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
        {
            _pointSpr.enabled = false;
            _pointDoubleSpr.enabled = false;
        }
        else
        {
            _pointSpr.enabled = true;
            if (SingletonMonoBehaviour<GameManager>.Instance.IsDoublePoint())
            {
                _isPointDouble = true;
                _pointDoubleSpr.enabled = true;
            }
            else
            {
                _isPointDouble = false;
                _pointDoubleSpr.enabled = false;
            }
        }
    }

    /// <summary>
    /// Resets the clock to "00:00" and restarts the balloon countdown from the remote delay.
    /// </summary>
    public void InitTime()
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:00}:{1:00}", 0, 0);
        _timeLabel.text = _sb.ToString();

        _balloonTime = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonDelayValue;
    }

    public void SetScore(int score)
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", score);
        _scoreLabel.text = _sb.ToString();
    }

    /// <summary>
    /// Called with elapsed seconds. The balloon check comes first, so crossing _balloonTime starts
    /// the balloon in the same tick as the label update.
    /// </summary>
    public void SetTime(int time)
    {
        if (time >= _balloonTime)
        {
            BonusBalloonOn();
        }

        // Minutes and seconds by integer division. For example, 125 gives 2 and 5, shown as
        // "02:05", and 3600 shows as "60:00" because there is no hour field.
        int min = (int)time / 60;
        int sec = (int)(time - 60 * min);
        _sb.Length = 0;
        _sb.AppendFormat("{0:00}:{1:00}", min, sec);
        _timeLabel.text = _sb.ToString();
    }

    public void SwitchAutoCompleteBtn(bool value)
    {
        _autoCompleteObj.SetActive(value);
    }

    public void SwitchEventIcon(bool value = false)
    {
        _eventObj.SetActive(value);
    }

    public void SwitchDoublePoint(bool value = false)
    {
        _doublePointTimeObj.SetActive(value);
    }

    /// <summary>
    /// Shows the in-game controls when value is true and hides them when it is false. withPoint set
    /// to false leaves the score and time widgets alone, which ResultProc uses to keep them
    /// visible.
    /// </summary>
    public void SwitchGameButtons(bool value, bool withPoint = true)
    {
        if (withPoint)
        {
            _pointObj.SetActive(value);
            _timeObj.SetActive(value);
        }
        _pauseObj.SetActive(value);
        _helpObj.SetActive(value);

        // The side arrows are the opposite of the game buttons. During PAUSE, RESULT and END they
        // are left as they are.
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameStatus)
        {
            case GAME_STATUS.PAUSE:
            case GAME_STATUS.RESULT:
            case GAME_STATUS.END:
                break;
            default:
                // 카드 포지션 체크
                _rightArrowObj.SetActive(!value);
                _leftArrowObj.SetActive(!value);
                break;
        }

        _hintObj.SetActive(value);
        _undoObj.SetActive(value);
        _shuffleObj.SetActive(value);
        _gameKind.SetActive(value);

        if (value)
        {
            SetGameModeInfo();
            // The mission icon only comes back while today's mission reward has not been
            // collected. Hiding always turns it off.
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission == false)
            {
                _missionObj.SetActive(value);
            }
        }
        else
        {
            _missionObj.SetActive(value);
            _eventHintObj.SetActive(value);
            _eventTitleObj.SetActive(value);
            _eventPause.SetActive(value);
        }
    }

    /// <summary>
    /// Also recolours the daily mission labels, then picks the subject colour for the selected age
    /// from _itemInfoColor.
    /// </summary>
    public void CheckBtnColor()
    {
        SingletonMonoBehaviour<UIDailyMission>.Instance.ChangeLabelColor();
        switch (SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind)
        {
            case AGE_KIND.CHRISTMAS_AGE:
                _hintSubject.color = _itemInfoColor[1];
                _undoSubject.color = _itemInfoColor[1];
                _shuffleSubject.color = _itemInfoColor[1];
                _gameKindLabel.color = _itemInfoColor[1];
                break;
            case AGE_KIND.SPACE_AGE:
                _hintSubject.color = _itemInfoColor[2];
                _undoSubject.color = _itemInfoColor[2];
                _shuffleSubject.color = _itemInfoColor[2];
                _gameKindLabel.color = _itemInfoColor[2];
                break;
            default:
                _hintSubject.color = _itemInfoColor[0];
                _undoSubject.color = _itemInfoColor[0];
                _shuffleSubject.color = _itemInfoColor[0];
                _gameKindLabel.color = _itemInfoColor[0];
                break;
        }
    }

    public void OffMissionIcon()
    {
        _missionObj.SetActive(false);
    }

    public void SwitchPointObj(bool value)
    {
        _pointObj.SetActive(value);
    }

    public void SwitchTimeObj(bool value)
    {
        _timeObj.SetActive(value);
    }

    public void SwitchLeftArrow(bool value)
    {
        _leftArrowObj.SetActive(value);
    }

    public void SwitchRightArrow(bool value)
    {
        _rightArrowObj.SetActive(value);
    }

    /// <summary>
    /// Shows or hides the lobby buttons. The free-point button is forced hidden and blocked
    /// whenever the selected age's _id is past the player's unlocked _ageKind, whatever value is.
    /// </summary>
    public void SwitchBottomButtons(bool value = false)
    {
        _configObj.SetActive(value);
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._selectedAge && SingletonMonoBehaviour<UIVillage>.Instance._selectedAge._id > SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind.ToInt())
        {
            _adsPointObj.SetActive(false);
            _adsPointDontClick.SetActive(true);
            _adsPointAni.Stop();
        }
        else
        {
            _adsPointObj.SetActive(value);
            _adsPointDontClick.SetActive(false);
            if (_adsPointLock.activeSelf)
            {
                _adsPointAni.Stop();
            }
            else
            {
                _adsPointAni.Play();
            }
        }
        _fbLikeObj.SetActive(value);
        _rankingObj.SetActive(value);
        _shopObj.SetActive(value);
        _rateObj.SetActive(value);
        // The village start collider follows value, so a tap to start a game is only possible
        // while the lobby buttons are shown.
        SingletonMonoBehaviour<UIVillage>.Instance._startCollider.enabled = value;
        if (value == true)
        {
            // On a cleared age the lobby also shows the best score, which blocks the free-point
            // button.
            if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
            {
                SwitchBestScore(true);
            }
        }
        else
        {
            _eventHintObj.SetActive(false);
            _eventTitleObj.SetActive(false);
            _eventPause.SetActive(false);
        }

        CheckSnowCollision(value);
    }

    public void SwitchEventPauseBtn(bool value)
    {
        _eventPause.SetActive(value);
    }

    public void SwitchEventTitleObj(bool value)
    {
        _eventTitleObj.SetActive(value);
    }

    /// <summary>
    /// Event mode: hides all lobby buttons, shows the event hint, title and pause button, and hides
    /// the best score.
    /// </summary>
    public void OffBottomButtonsForEvent()
    {
        _adsPointObj.SetActive(false);
        _adsPointDontClick.SetActive(true);
        _adsPointAni.Stop();
        _fbLikeObj.SetActive(false);
        _rankingObj.SetActive(false);
        _shopObj.SetActive(false);
        _rateObj.SetActive(false);
        _configObj.SetActive(false);

        _eventHintObj.SetActive(true);
        _eventTitleObj.SetActive(true);

        _eventPause.SetActive(true);
        OffBestScore();
    }

    public void SetEventTitle(string value)
    {
        _eventTitleLabel.text = value;
    }

    public void SetLobbyNoBannerIcon(bool value)
    {
    }

    /// <summary>
    /// True shows the score page's best score and hides the double-coin button. False does the
    /// reverse. SetActive is only called when the state actually changes.
    /// </summary>
    private void SwitchResultBestLabel(bool value)
    {
        if (_scoreBackObj.activeSelf != value)
        {
            _scoreBackObj.SetActive(value);
        }
        if (_doubleCoinBtnObj.activeSelf == value)
        {
            _doubleCoinBtnObj.SetActive(!value);
        }

        if (value)
        {
            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore);
            _resultBestScoreLabel.text = _sb.ToString();
        }
    }

    /// <summary>
    /// Object set shown as the current light rays. Storing a new set turns off the previous one
    /// first, so at most one set is active.
    /// </summary>
    public CObject[] _godsRay { get; private set; }
    public void SetGodsRay(CObject[] godsRay)
    {
        if (_godsRay != null)
        {
            for (int cntGodsRay = 0; cntGodsRay < _godsRay.Length; cntGodsRay++)
            {
                _godsRay[cntGodsRay].ObjectOff();
            }
        }
        _godsRay = godsRay;
    }

    /// <summary>
    /// Turns the stored set off and forgets it. A second call does nothing.
    /// </summary>
    public void OffGodsRay()
    {
        if (_godsRay != null)
        {
            for (int cntGodsRay = 0; cntGodsRay < _godsRay.Length; cntGodsRay++)
            {
                _godsRay[cntGodsRay].ObjectOff();
            }
            _godsRay = null;
        }
    }

    /// <summary>
    /// Freezes the village panel and its scrolling while ResultCard plays. ResultProc turns both
    /// back on after its two-second wait.
    /// </summary>
    public void YouWin()
    {
        _villagePanel.enabled = false;
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchVillageScrollPanel(false);
        SingletonMonoBehaviour<ResultCard>.Instance.StartResultCard();
    }

    /// <summary>
    /// Maps _gameTime to a bonus. A 25-second game fails the 10 s and 20 s steps and stops at 30 s,
    /// giving 9000. A 365-second game passes all 36 steps (the last is 360 s) and gets
    /// _teimBonusValue6. Over 600 seconds returns 0.
    /// </summary>
    private int GetTimeBonus()
    {
        int timeBonus = 0;

        float sec = 10;
        for (int cntTimeBonus = 0; cntTimeBonus < 36; cntTimeBonus++)
        {
            if (SingletonMonoBehaviour<StageManager>.Instance._gameTime <= sec)
            {
                return _timeBonusValue[cntTimeBonus];
            }

            sec += 10;
        }

        if (SingletonMonoBehaviour<StageManager>.Instance._gameTime <= 420f)
        {
            return _teimBonusValue6;
        }
        else if (SingletonMonoBehaviour<StageManager>.Instance._gameTime <= 480f)
        {
            return _teimBonusValue7;
        }
        else if (SingletonMonoBehaviour<StageManager>.Instance._gameTime <= 540f)
        {
            return _teimBonusValue8;
        }
        else if (SingletonMonoBehaviour<StageManager>.Instance._gameTime <= 600f)
        {
            return _teimBonusValue9;
        }
        else
        {
            return timeBonus;
        }
    }

    /// <summary>
    /// Cleared by OpenResult and set by LevelupPointProc when the current age completes during the
    /// result.
    /// </summary>
    public bool _isAgeClearShare { get; private set; }

    /// <summary>
    /// Entry point for a win. It updates and saves the streak data, then starts ResultProc by name,
    /// so StopCoroutine("ResultProc") can also stop it.
    /// </summary>
    public void OpenResult()
    {
        _resultDoublePointIcon.enabled = false;

        // The daily mission streak is raised by one here as well, before anything reads or saves
        // it.
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetWinningStreak(1);
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyWiningStreakPoint(SingletonMonoBehaviour<GameManager>.Instance._playData._dailyMissionWinningStreakPoint + 1);

        // SetWinningStreak(1) has just counted this win, so the streak compared with the best and
        // reported includes it.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint > SingletonMonoBehaviour<GameManager>.Instance._playData._bestWinningStreak)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetBestWinningStreak(SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
            SingletonMonoBehaviour<SocialManager>.Instance.ReportScore(SingletonMonoBehaviour<GameManager>.Instance._playData._bestWinningStreak, "LEADERBOARD_ID_PLACEHOLDER");
        }

        // Saves the streak changes before the long result animation starts.
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        _isAgeClearShare = false;
        StartCoroutine("ResultProc");
    }

    /// <summary>
    /// Runs the win sequence. It waits two seconds for the fanfare, slides the board down and
    /// counts up the points, then the time, three-card and streak bonuses. If the age is not
    /// cleared, it waits for OK and spends the points on buildings. A cleared age only shows the
    /// score page.
    /// </summary>
    private IEnumerator ResultProc()
    {
        // Background taps are ignored until the popup animation ends, so the first tally cannot be
        // skipped before it starts.
        _clickResultBg.SetCanBgClick(false);
        _clickResultBg.SetIsBgClick(false);
        _doubleCoinNoAds.enabled = false;

        // Counts one more result popup in GameManager's _openCount.
        SingletonMonoBehaviour<GameManager>.Instance._openCount++;

        int missionPoint = 0;
        SingletonMonoBehaviour<StageManager>.Instance.SwitchShareCamera(true);
        // Places the good-job and age-clear banners for the banner layout and the _isIphoneX flag,
        // using the index scheme of _goodJopPos and _ageClearPos.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _goodJob.transform.localPosition = _goodJopPos[1];
            if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX)
            {
                _ageClearObj.transform.localPosition = _ageClearPos[3];
            }
            else
            {
                _ageClearObj.transform.localPosition = _ageClearPos[1];
            }
        }
        else
        {
            _goodJob.transform.localPosition = _goodJopPos[0];
            if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX)
            {
                _ageClearObj.transform.localPosition = _ageClearPos[2];
            }
            else
            {
                _ageClearObj.transform.localPosition = _ageClearPos[0];
            }
        }

        SingletonMonoBehaviour<CardManager>.Instance.SwitchWinningCount(false, false);
        _winningStreakAniObj.SetActive(false);

        bool isClearAge = SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge();
        // A balloon still on screen is removed, so it cannot be clicked during the result.
        if (_bonusBalloonProc != null)
        {
            StopCoroutine(_bonusBalloonProc);
            _bonusBalloonTr.gameObject.SetActive(false);
            _bonusBalloonProc = null;
        }

        SwitchGoodjob(true);
        // The double-coin button is usable when there are no banners or an ad is ready. Offline it
        // also stays usable, and ClickDouble then reports the missing connection. Online with no
        // ad, it is locked and shows the no-ads label.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _doublePointBtn.SetActive(true);
            _doubleCoinLock.enabled = false;
        }
        else
        {
            if (SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
            {
                _doublePointBtn.SetActive(true);
                _doubleCoinLock.enabled = false;
            }
            else
            {
                NetworkReachability internetState = Application.internetReachability;
                if (NetworkReachability.NotReachable == internetState)
                {
                    _doubleCoinLock.enabled = false;
                    _doublePointBtn.SetActive(true);
                }
                else
                {
                    _doubleCoinNoAds.enabled = true;
                    _doubleCoinLock.enabled = true;
                    _doublePointBtn.SetActive(false);
                }
            }
        }

        // A cleared age shows the best score instead of the share coin. Otherwise the share coin
        // is offered if StageManager allows it.
        SwitchResultBestLabel(isClearAge);
        SetShareIcon(!isClearAge);

        // No clicks are allowed during the two-second fanfare and the tally that follows.
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);

        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, false);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _youWinAudio, AUDIOCLIP.YOUWIN);

        float fs = 0f;
        while (fs < 2f)
        {
            fs += Time.deltaTime;
            yield return null;
        }

        SwitchGameButtons(false, false);
        _villagePanel.enabled = true;
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchVillageScrollPanel(true);

        SingletonMonoBehaviour<ResultCard>.Instance.StopResultCard();

        // Popup colours come from the age's board colour. The bottom uses it as it is, the point
        // back 0.7×, the bonus backs 0.6×, with alpha forced to 1. For example, (1, 0.5, 0.2, 1) ×
        // 0.7 gives (0.7, 0.35, 0.14, 0.7), and the alpha is then set to 1.
        Color color = SingletonMonoBehaviour<UIVillage>.Instance._cardBoardBackColor[SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind.ToInt()];
        Color btnColor = color;

        _resultBottomBg.color = color;
        color *= 0.7f;
        color.a = 1f;
        btnColor *= 0.6f;
        btnColor.a = 1f;
        _pointBackBg.color = color;
        _pointBackTimeBack.color = btnColor;
        _pointBack3Cardback.color = btnColor;
        _pointBackWinningBack.color = btnColor;

        _resultPopup.SetActive(true);
        _endObjAni.Play();

        // Age not yet cleared: the first page counts up the points and, after OK, spends them on
        // buildings.
        if (isClearAge == false)
        {
            if (_isPointDouble == true)
            {
                _resultDoublePointIcon.enabled = true;
            }
            _endObjNewGameBtn.SetActive(true);
            // Resets the shared OK flag before the OK button can appear. ClickResultPointOk turns
            // it on again.
            _isEalryPointOk = false;
            _clickResultOkBtn.SetActive(false);

            _firstBtns.SetActive(true);
            _secondBtns.SetActive(false);

            _plus1.enabled = false;
            _plus2.enabled = false;
            _plus3.enabled = false;

            _timeBonusObj.SetActive(false);
            _threeCardBonusObj.SetActive(false);
            _winningStreakBonusObj.SetActive(false);

            _resultPointObj.transform.localPosition = _resultPointPoses[0];
            _sb.Length = 0;
            _sb.Append("0");
            _resultPointLabel.text = _sb.ToString();
            _sb.Length = 0;
            // With double points the stage total is doubled right away. With 800 points, the label
            // shows "1,600" and SetBonusPoint receives 1600, so the later steps read _point as
            // 1600.
            if (_isPointDouble == true)
            {
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point * 2);
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(SingletonMonoBehaviour<StageManager>.Instance._point * 2);
            }
            else
            {
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
            }
            _doublePointLabel.text = _sb.ToString();

            // The slide takes 0.583 seconds, because each frame adds deltaTime / 0.583 to the step
            // until it reaches 1. The board, village, clip height and building scale all move in
            // step.
            fs = 0f;
            CBuilding building = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building;
            while (fs < 1f)
            {
                fs += (Time.deltaTime / 0.583f);
                _cardPanel.localPosition = Vector3.Lerp(_cardPanelStart, _cardPanelEnd, fs);
                CheckSnowCollision(false);
                _villageObj.localPosition = Vector3.Lerp(_villagePanelStart, _villagePanelEnd, fs);
                SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = Vector4.Lerp(_scrollPanelStart, _scrollPanelEnd, fs);
                if (building != null)
                {
                    building.SetScale(Vector3.Lerp(_buildingScale[0], _buildingScale[1], fs));
                }
                yield return null;
            }
            // The end values are written after the loop, because the last step can overshoot 1 and
            // Vector3.Lerp clamps.
            if (building != null)
            {
                building.SetScale(_buildingScale[1]);
            }

            _cardPanel.localPosition = _cardPanelEnd;
            _villageObj.localPosition = _villagePanelEnd;
            SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelEnd;

            // CardManager is reset only after the board has moved off screen.
            SingletonMonoBehaviour<CardManager>.Instance.Init();

            // Background taps are only enabled once the popup's own animation has finished.
            while (_endObjAni.isPlaying)
            {
                yield return null;
            }

            _clickResultBg.SetCanBgClick(true);

            // The point label counts from 0 to _point over one second, or jumps straight to it on
            // a background tap.
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
            fs = 0f;
            while (fs < 1f && _clickResultBg._isBgClick == false)
            {
                fs += Time.deltaTime;
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", Mathf.Lerp(0f, SingletonMonoBehaviour<StageManager>.Instance._point, fs));
                _resultPointLabel.text = _sb.ToString();
                yield return null;
            }
            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
            _resultPointLabel.text = _sb.ToString();

            // The time bonus is doubled together with the points. A 25-second game with double
            // points adds 18000.
            int timeBonus = GetTimeBonus();
            if (_isPointDouble == true)
            {
                timeBonus *= 2;
            }
            // Without a time bonus the block stays hidden and the point block keeps its position.
            if (timeBonus > 0)
            {
                fs = 0f;
                Vector3 startPos = _resultPointObj.transform.localPosition;
                Vector3 endPos = _resultPointPoses[1];
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime * 2f;
                    _resultPointObj.transform.localPosition = Vector3.Lerp(startPos, endPos, fs);
                    yield return null;
                }
                _resultPointObj.transform.localPosition = endPos;
                _plus1.enabled = true;
                _timeBonusObj.transform.localPosition = _resultTimeBonusPoses[0];
                _timeBonusObj.SetActive(true);
                _sb.Length = 0;
                _sb.Append("0");
                _timeBonusPointLabel.text = _sb.ToString();

                // While the stage total goes from start to start + bonus, the clock label runs
                // back from the game time to 0 through SetTime, so the time looks converted into
                // points.
                int start = SingletonMonoBehaviour<StageManager>.Instance._point;
                int end = start + timeBonus;

                float startTime = SingletonMonoBehaviour<StageManager>.Instance._gameTime;
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
                fs = 0f;
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime;
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
                    _doublePointLabel.text = _sb.ToString();
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", NGUIMath.Lerp(0f, timeBonus, fs));
                    _timeBonusPointLabel.text = _sb.ToString();

                    SetTime((int)Mathf.Lerp(startTime, 0f, fs));
                    yield return null;
                }
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end);
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
                _doublePointLabel.text = _sb.ToString();
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", timeBonus);
                _timeBonusPointLabel.text = _sb.ToString();

                SetTime(0);
            }

            // Only THREE games get the three-card bonus. Where its block goes depends on whether a
            // time bonus block is already shown.
            if (SingletonMonoBehaviour<StageManager>.Instance._gameKind == GAME_KIND.THREE)
            {
                fs = 0f;
                Vector3 startPos = _resultPointObj.transform.localPosition;
                Vector3 endPos = _resultPointPoses[2];

                // With no time bonus, the three-card block takes the slot the time bonus would
                // have used, _resultTimeBonusPoses[0].
                if (timeBonus <= 0)
                {
                    endPos = _resultPointPoses[1];
                    while (fs < 1f && _clickResultBg._isBgClick == false)
                    {
                        fs += Time.deltaTime * 2f;
                        _resultPointObj.transform.localPosition = Vector3.Lerp(startPos, endPos, fs);
                        yield return null;
                    }
                    _resultPointObj.transform.localPosition = endPos;
                    _plus1.enabled = true;
                    _threeCardBonusObj.transform.localPosition = _resultTimeBonusPoses[0]; // 보정값
                    _threeCardBonusObj.SetActive(true);
                }
                else
                {
                    Vector3 startPos2 = _timeBonusObj.transform.localPosition;
                    Vector3 endPos2 = _resultTimeBonusPoses[1];
                    while (fs < 1f && _clickResultBg._isBgClick == false)
                    {
                        fs += Time.deltaTime * 2f;
                        _resultPointObj.transform.localPosition = Vector3.Lerp(startPos, endPos, fs);
                        _timeBonusObj.transform.localPosition = Vector3.Lerp(startPos2, endPos2, fs);
                        yield return null;
                    }
                    _resultPointObj.transform.localPosition = endPos;
                    _timeBonusObj.transform.localPosition = endPos2;
                    _plus2.enabled = true;
                    _threeCardBonusObj.transform.localPosition = _resultThreeBonusPoses;
                    _threeCardBonusObj.SetActive(true);
                }

                // The bonus is 20% of the current total, rounded up, and doubled with double
                // points. For example, 1234 points gives 246.8, rounded up to 247, or 494 when
                // doubled.
                int threeCardBonus = Mathf.CeilToInt(SingletonMonoBehaviour<StageManager>.Instance._point * 0.2f);
                if (_isPointDouble == true)
                {
                    threeCardBonus *= 2;
                }
                fs = 0f;
                int start = SingletonMonoBehaviour<StageManager>.Instance._point;
                int end = start + threeCardBonus;

                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime;
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
                    _doublePointLabel.text = _sb.ToString();
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", NGUIMath.Lerp(0f, threeCardBonus, fs));
                    _threeCardBonusPointLabel.text = _sb.ToString();

                    yield return null;
                }

                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end);
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
                _doublePointLabel.text = _sb.ToString();
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", threeCardBonus);
                _threeCardBonusPointLabel.text = _sb.ToString();
            }

            // Runs from the second win in a row, because OpenResult has already counted this win.
            // The visible blocks first rise to y 24 to make room for the streak block below them.
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint > 1)
            {
                if (timeBonus <= 0)
                {
                    switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                    {
                        case GAME_KIND.ONE:
                            Vector3 _startPos = _resultPointObj.transform.localPosition;
                            Vector3 _endPos = new Vector3(_startPos.x, _startPos.y, _startPos.z);
                            _endPos.y = 24f;
                            fs = 0f;
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultPointObj.transform.localPosition = Vector3.Lerp(_startPos, _endPos, fs);
                                yield return null;
                            }
                            _resultPointObj.transform.localPosition = _endPos;
                            break;
                        case GAME_KIND.THREE:
                            Vector3[] startPos = new Vector3[] { _resultPointObj.transform.localPosition, _threeCardBonusObj.transform.localPosition };
                            Vector3[] endPos = new Vector3[] { new Vector3(startPos[0].x, startPos[0].y, startPos[0].z), new Vector3(startPos[1].x, startPos[1].y, startPos[1].z) };
                            for (int cntResult = 0; cntResult < endPos.Length; cntResult++)
                            {
                                endPos[cntResult].y = 24f;
                            }
                            fs = 0f;
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultPointObj.transform.localPosition = Vector3.Lerp(startPos[0], endPos[0], fs);
                                _threeCardBonusObj.transform.localPosition = Vector3.Lerp(startPos[1], endPos[1], fs);
                                yield return null;
                            }
                            _resultPointObj.transform.localPosition = endPos[0];
                            _threeCardBonusObj.transform.localPosition = endPos[1];
                            break;
                    }
                }
                else
                {
                    switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                    {
                        case GAME_KIND.ONE:
                            Vector3[] startPos = new Vector3[] { _resultPointObj.transform.localPosition, _timeBonusObj.transform.localPosition };
                            Vector3[] endPos = new Vector3[] { new Vector3(startPos[0].x, startPos[0].y, startPos[0].z), new Vector3(startPos[1].x, startPos[1].y, startPos[1].z) };
                            for (int cntResult = 0; cntResult < endPos.Length; cntResult++)
                            {
                                endPos[cntResult].y = 24f;
                            }
                            fs = 0f;
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultPointObj.transform.localPosition = Vector3.Lerp(startPos[0], endPos[0], fs);
                                _timeBonusObj.transform.localPosition = Vector3.Lerp(startPos[1], endPos[1], fs);
                                yield return null;
                            }
                            _resultPointObj.transform.localPosition = endPos[0];
                            _timeBonusObj.transform.localPosition = endPos[1];
                            break;
                        case GAME_KIND.THREE:
                            Vector3[] startPos2 = new Vector3[] { _resultPointObj.transform.localPosition, _timeBonusObj.transform.localPosition, _threeCardBonusObj.transform.localPosition };
                            Vector3[] endPos2 = new Vector3[] { new Vector3(startPos2[0].x, startPos2[0].y, startPos2[0].z), new Vector3(startPos2[1].x, startPos2[1].y, startPos2[1].z), new Vector3(startPos2[2].x, startPos2[2].y, startPos2[2].z) };
                            for (int cntResult = 0; cntResult < endPos2.Length; cntResult++)
                            {
                                endPos2[cntResult].y = 24f;
                            }
                            fs = 0f;
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultPointObj.transform.localPosition = Vector3.Lerp(startPos2[0], endPos2[0], fs);
                                _timeBonusObj.transform.localPosition = Vector3.Lerp(startPos2[1], endPos2[1], fs);
                                _threeCardBonusObj.transform.localPosition = Vector3.Lerp(startPos2[2], endPos2[2], fs);
                                yield return null;
                            }
                            _resultPointObj.transform.localPosition = endPos2[0];
                            _timeBonusObj.transform.localPosition = endPos2[1];
                            _threeCardBonusObj.transform.localPosition = endPos2[2];
                            break;
                    }
                }

                _sb.Length = 0;
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(82), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
                _winingStreakLabel.text = _sb.ToString();
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
                _winningStreakAniLabel.text = _sb.ToString();
                _plus3.enabled = true;
                _winningStreakBonusObj.SetActive(true);

                // end is the current total times the streak factor, rounded up, and doubled with
                // double points. The bonus is end minus the current total. With 1000 points and a
                // factor of 1.13, end is 1130 and the bonus is 130. With double points, end is
                // 2260 and the bonus is 1260.
                float percent = GetWinningStreakPercent();
                int start = SingletonMonoBehaviour<StageManager>.Instance._point;
                int end = Mathf.CeilToInt(SingletonMonoBehaviour<StageManager>.Instance._point * percent);
                if (_isPointDouble == true)
                {
                    end *= 2;
                }
                int winningBonus = end - start;

                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
                fs = 0f;
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime;
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
                    _doublePointLabel.text = _sb.ToString();
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", NGUIMath.Lerp(0f, winningBonus, fs));
                    _winningStreakBonusPointLabel.text = _sb.ToString();
                    yield return null;
                }
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end);
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
                _doublePointLabel.text = _sb.ToString();
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", winningBonus);
                _winningStreakBonusPointLabel.text = _sb.ToString();
                _winningStreakAniObj.SetActive(true);
            }

            // Keeps the final total for DoubleCoinProc before LevelupPointProc spends it.
            _doublePoint = SingletonMonoBehaviour<StageManager>.Instance._point;

            // The best score only ever goes up. SavePlayInfo at the end of the method stores it.
            if (SingletonMonoBehaviour<StageManager>.Instance._point > SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetBestScore(SingletonMonoBehaviour<StageManager>.Instance._point);
            }
            missionPoint = SingletonMonoBehaviour<StageManager>.Instance._point;

            // Waits one frame before clicks are allowed again and the OK button appears.
            yield return null;

            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
            _clickResultOkBtn.SetActive(true);

            // Blocks until ClickResultPointOk turns the shared flag back on.
            while (_isEalryPointOk == false)
            {
                yield return null;
            }
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
            // Spends the whole total on buildings. isResult is true, so the early-popup part of
            // LevelupPointProc is skipped.
            yield return StartCoroutine(LevelupPointProc(SingletonMonoBehaviour<StageManager>.Instance._point, false, true, false));

            _winningStreakAniObj.SetActive(false);
            _firstBtns.SetActive(false);
            // The age was completed while spending. Share and double are removed, the buttons move
            // down, and the label shows message 59 when another age follows or message 64 after
            // the last one.
            if (_isAgeClear)
            {
                SetShareIcon(false);
                _doubleCoinBtnObj.SetActive(false);
                _shareIconTr.transform.localPosition = _resultShareBtnPoses[1];
                _doneBtnObj.transform.localPosition = _resultDoneBtnPoses[1];
                _ageCompleteLabel.enabled = true;
                if (SingletonMonoBehaviour<UIVillage>.Instance.IsNextAgeExist())
                {
                    _ageCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(59);
                }
                else
                {
                    SingletonMonoBehaviour<GameManager>.Instance._isLastAgeCookingTowerBanner = true;
                    _ageCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(64);
                }
                SingletonMonoBehaviour<UIVillage>.Instance.SwitchAgeTitle(false);
            }
            else
            {
                SwitchResultBestLabel(isClearAge);
                _shareIconTr.transform.localPosition = _resultShareBtnPoses[0];
                _doneBtnObj.transform.localPosition = _resultDoneBtnPoses[0];
                _ageCompleteLabel.enabled = false;
            }
            yield return null;

            _scoreBackBg.color = color;
            _scoreBackTimeBack.color = btnColor;
            _scoreBack3Cardback.color = btnColor;
            _scoreBackWinningBack.color = btnColor;
            _secondBtns.SetActive(true);

            SwitchGameButtons(false, true);

            // Without banners the double reward needs no ad, so it starts automatically, except
            // when the age was just cleared.
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner && !_isAgeClear)
            {
                ClickDouble(string.Empty);
            }
        }
        else
        {
            _firstBtns.SetActive(false);
            _shareIconTr.transform.localPosition = _resultShareBtnPoses[0];

            _doneBtnObj.transform.localPosition = _resultDoneBtnPoses[0];

            _ageCompleteLabel.enabled = false;
            _scoreBackBg.color = color;
            _scoreBackTimeBack.color = btnColor;
            _scoreBack3Cardback.color = btnColor;
            _scoreBackWinningBack.color = btnColor;
            _secondBtns.SetActive(true);

            _scorePlus1.enabled = false;
            _scorePlus2.enabled = false;
            _scorePlus3.enabled = false;

            _timeBonusScoreObj.SetActive(false);
            _threeCardBonusScoreObj.SetActive(false);
            _winningStreakBonusScoreObj.SetActive(false);

            _resultScoreObj.transform.localPosition = _resultScorePoses[0];

            fs = 0f;
            CBuilding building = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building;
            while (fs < 1f)
            {
                fs += (Time.deltaTime / 0.583f);
                _cardPanel.localPosition = Vector3.Lerp(_cardPanelStart, _cardPanelEnd, fs);
                CheckSnowCollision(false);
                _villageObj.localPosition = Vector3.Lerp(_villagePanelStart, _villagePanelEnd, fs);
                SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = Vector4.Lerp(_scrollPanelStart, _scrollPanelEnd, fs);
                if (building != null)
                {
                    building.SetScale(Vector3.Lerp(_buildingScale[0], _buildingScale[1], fs));
                }
                yield return null;
            }
            if (building != null)
            {
                building.SetScale(_buildingScale[1]);
            }

            _cardPanel.localPosition = _cardPanelEnd;
            _villageObj.localPosition = _villagePanelEnd;
            SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelEnd;

            SingletonMonoBehaviour<CardManager>.Instance.Init();
            _clickResultBg.SetCanBgClick(true);

            fs = 0f;
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
            while (fs < 1f && _clickResultBg._isBgClick == false)
            {
                fs += Time.deltaTime;
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", Mathf.Lerp(0f, SingletonMonoBehaviour<StageManager>.Instance._point, fs));
                _resultScoreLabel.text = _sb.ToString();
                yield return null;
            }

            // On a cleared age the bonuses are not doubled, and the point label is not rewritten
            // during these tallies.
            int timeBonus = GetTimeBonus();
            if (timeBonus > 0)
            {
                fs = 0f;
                Vector3 startPos = _resultScoreObj.transform.localPosition;
                Vector3 endPos = _resultScorePoses[1];
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime * 2f;
                    _resultScoreObj.transform.localPosition = Vector3.Lerp(startPos, endPos, fs);
                    yield return null;
                }
                _resultScoreObj.transform.localPosition = endPos;
                _scorePlus1.enabled = true;
                _timeBonusScoreObj.transform.localPosition = _resultTimeBonusPoses[0];
                _timeBonusScoreObj.SetActive(true);
                _sb.Length = 0;
                _sb.Append("0");
                _timeBonusScoreLabel.text = _sb.ToString();

                int start = SingletonMonoBehaviour<StageManager>.Instance._point;
                int end = start + timeBonus;

                float startTime = SingletonMonoBehaviour<StageManager>.Instance._gameTime;
                fs = 0f;
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime;
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", NGUIMath.Lerp(0f, timeBonus, fs));
                    _timeBonusScoreLabel.text = _sb.ToString();

                    SetTime((int)Mathf.Lerp(startTime, 0f, fs));
                    yield return null;
                }
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end);
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", timeBonus);
                _timeBonusScoreLabel.text = _sb.ToString();
                SetTime(0);
            }

            if (SingletonMonoBehaviour<StageManager>.Instance._gameKind == GAME_KIND.THREE)
            {
                fs = 0f;
                Vector3 startPos = _resultScoreObj.transform.localPosition;
                Vector3 endPos = _resultScorePoses[2];
                if (timeBonus <= 0)
                {
                    endPos = _resultScorePoses[1];
                    while (fs < 1f && _clickResultBg._isBgClick == false)
                    {
                        fs += Time.deltaTime * 2f;
                        _resultScoreObj.transform.localPosition = Vector3.Lerp(startPos, endPos, fs);
                        yield return null;
                    }
                    _resultScoreObj.transform.localPosition = endPos;
                    _scorePlus1.enabled = true;
                    _threeCardBonusScoreObj.transform.localPosition = _resultTimeBonusScorePoses[0]; // 보정값
                    _threeCardBonusScoreObj.SetActive(true);
                }
                else
                {
                    Vector3 startPos2 = _timeBonusScoreObj.transform.localPosition;
                    Vector3 endPos2 = _resultTimeBonusScorePoses[1];
                    while (fs < 1f && _clickResultBg._isBgClick == false)
                    {
                        fs += Time.deltaTime * 2f;
                        _resultScoreObj.transform.localPosition = Vector3.Lerp(startPos, endPos, fs);
                        _timeBonusScoreObj.transform.localPosition = Vector3.Lerp(startPos2, endPos2, fs);
                        yield return null;
                    }
                    _resultScoreObj.transform.localPosition = endPos;
                    _timeBonusScoreObj.transform.localPosition = endPos2;
                    _scorePlus2.enabled = true;
                    _threeCardBonusScoreObj.transform.localPosition = _resultThreeBonusScorePoses;
                    _threeCardBonusScoreObj.SetActive(true);
                }

                // Same 20% rounded-up rule as the first page, without doubling.
                int threeCardBonus = Mathf.CeilToInt(SingletonMonoBehaviour<StageManager>.Instance._point * 0.2f);

                fs = 0f;
                int start = SingletonMonoBehaviour<StageManager>.Instance._point;
                int end = start + threeCardBonus;
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime;
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", NGUIMath.Lerp(0f, threeCardBonus, fs));
                    _threeCardBonusScoreLabel.text = _sb.ToString();

                    yield return null;
                }

                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end); ;
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", threeCardBonus);
                _threeCardBonusScoreLabel.text = _sb.ToString();
            }

            if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint > 1)
            {
                fs = 0f;
                if (timeBonus <= 0)
                {
                    switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                    {
                        case GAME_KIND.ONE:
                            Vector3 _startPos = _resultScoreObj.transform.localPosition;
                            Vector3 _endPos = new Vector3(_startPos.x, _startPos.y, _startPos.z);
                            _endPos.y = 24f;
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultScoreObj.transform.localPosition = Vector3.Lerp(_startPos, _endPos, fs);
                                yield return null;
                            }
                            _resultScoreObj.transform.localPosition = _endPos;
                            break;
                        case GAME_KIND.THREE:
                            Vector3[] startPos = new Vector3[] { _resultScoreObj.transform.localPosition, _threeCardBonusScoreObj.transform.localPosition };
                            Vector3[] endPos = new Vector3[] { new Vector3(startPos[0].x, startPos[0].y, startPos[0].z), new Vector3(startPos[1].x, startPos[1].y, startPos[1].z) };
                            for (int cntResult = 0; cntResult < endPos.Length; cntResult++)
                            {
                                endPos[cntResult].y = 24f;
                            }
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultScoreObj.transform.localPosition = Vector3.Lerp(startPos[0], endPos[0], fs);
                                _threeCardBonusScoreObj.transform.localPosition = Vector3.Lerp(startPos[1], endPos[1], fs);
                                yield return null;
                            }
                            _resultScoreObj.transform.localPosition = endPos[0];
                            _threeCardBonusScoreObj.transform.localPosition = endPos[1];
                            break;
                    }
                }
                else
                {
                    switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                    {
                        case GAME_KIND.ONE:
                            Vector3[] startPos = new Vector3[] { _resultScoreObj.transform.localPosition, _timeBonusScoreObj.transform.localPosition };
                            Vector3[] endPos = new Vector3[] { new Vector3(startPos[0].x, startPos[0].y, startPos[0].z), new Vector3(startPos[1].x, startPos[1].y, startPos[1].z) };
                            for (int cntResult = 0; cntResult < endPos.Length; cntResult++)
                            {
                                endPos[cntResult].y = 24f;
                            }
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultScoreObj.transform.localPosition = Vector3.Lerp(startPos[0], endPos[0], fs);
                                _timeBonusScoreObj.transform.localPosition = Vector3.Lerp(startPos[1], endPos[1], fs);
                                yield return null;
                            }
                            _resultScoreObj.transform.localPosition = endPos[0];
                            _timeBonusScoreObj.transform.localPosition = endPos[1];
                            break;
                        case GAME_KIND.THREE:
                            Vector3[] startPos2 = new Vector3[] { _resultScoreObj.transform.localPosition, _timeBonusScoreObj.transform.localPosition, _threeCardBonusScoreObj.transform.localPosition };
                            Vector3[] endPos2 = new Vector3[] { new Vector3(startPos2[0].x, startPos2[0].y, startPos2[0].z), new Vector3(startPos2[1].x, startPos2[1].y, startPos2[1].z), new Vector3(startPos2[2].x, startPos2[2].y, startPos2[2].z) };
                            for (int cntResult = 0; cntResult < endPos2.Length; cntResult++)
                            {
                                endPos2[cntResult].y = 24f;
                            }
                            while (fs < 1f && _clickResultBg._isBgClick == false)
                            {
                                fs += Time.deltaTime * 2f;
                                _resultScoreObj.transform.localPosition = Vector3.Lerp(startPos2[0], endPos2[0], fs);
                                _timeBonusScoreObj.transform.localPosition = Vector3.Lerp(startPos2[1], endPos2[1], fs);
                                _threeCardBonusScoreObj.transform.localPosition = Vector3.Lerp(startPos2[2], endPos2[2], fs);
                                yield return null;
                            }
                            _resultScoreObj.transform.localPosition = endPos2[0];
                            _timeBonusScoreObj.transform.localPosition = endPos2[1];
                            _threeCardBonusScoreObj.transform.localPosition = endPos2[2];
                            break;
                    }
                }
                _sb.Length = 0;
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(82), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
                _winningStreakBonusScoreTitleLabel.text = _sb.ToString();
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
                _winningStreakAniLabel.text = _sb.ToString();
                _scorePlus3.enabled = true;
                _winningStreakBonusScoreObj.SetActive(true);

                float percent = GetWinningStreakPercent();
                int start = SingletonMonoBehaviour<StageManager>.Instance._point;
                // Same factor as the first page, without doubling. For example, 1000 × 1.13 gives
                // 1130, a bonus of 130.
                int end = Mathf.CeilToInt(SingletonMonoBehaviour<StageManager>.Instance._point * percent);
                int winningBonus = end - start;

                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POINTUP);
                fs = 0f;
                while (fs < 1f && _clickResultBg._isBgClick == false)
                {
                    fs += Time.deltaTime;
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                    _sb.Length = 0;
                    _sb.AppendFormat("{0:#,##0}", NGUIMath.Lerp(0f, winningBonus, fs));
                    _winningStreakBonusScoreLabel.text = _sb.ToString();
                    yield return null;
                }
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end);
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", winningBonus);
                _winningStreakBonusScoreLabel.text = _sb.ToString();
                _winningStreakAniObj.SetActive(true);
            }

            missionPoint = SingletonMonoBehaviour<StageManager>.Instance._point;

            if (SingletonMonoBehaviour<StageManager>.Instance._point > SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetBestScore(SingletonMonoBehaviour<StageManager>.Instance._point);
            }
            // Refreshes the best score label after the new best may have been set.
            SwitchResultBestLabel(isClearAge);

            yield return null;
        }

        // Both branches end here. The daily mission gets the final points and game time, then
        // everything is saved.
        SingletonMonoBehaviour<UIDailyMission>.Instance.RefreshDailyMissionValue(missionPoint, SingletonMonoBehaviour<StageManager>.Instance._gameTime);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);

        // A streak reward opens whenever the streak is a multiple of the remote
        // _winsInARowBiasValue. With a value of 10, that is at streaks 10, 20, 30 and so on.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint % SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowBiasValue == 0)
        {
            SingletonMonoBehaviour<UIReward>.Instance.Open(REWARD_KIND.WINS_IN_A_ROWS);
        }

        SingletonMonoBehaviour<StageManager>.Instance.CheckReview();
    }

    /// <summary>
    /// Turns the win streak into a multiplier. It grows by 1% per win up to 200 wins, then by 0.8%,
    /// 0.6%, 0.4%, 0.2%, 0.1% and 0.02% per win in the later bands, plus _winningBonusCount
    /// percent. For example, a streak of 5 with a bonus count of 10 gives 1 + (10 + 3) × 0.01 =
    /// 1.13. Streaks above 1000 use a fixed 5.5.
    /// </summary>
    private float GetWinningStreakPercent()
    {
        float percent = 1f;

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 201)
        {
            percent = 1f + (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 2)) * 0.01f;
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 301)
        {
            percent = 1f + ((SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + 198) + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 200) * 0.8f) * 0.01f;
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 401)
        {
            percent = 1f + ((SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + 198 + 80) + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 300) * 0.6f) * 0.01f;
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 501)
        {
            percent = 1f + ((SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + 198 + 140) + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 400) * 0.4f) * 0.01f;
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 701)
        {
            percent = 1f + ((SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + 198 + 180) + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 500) * 0.2f) * 0.01f;
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 901)
        {
            percent = 1f + ((SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + 198 + 220) + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 700) * 0.1f) * 0.01f;
        }
        else if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint < 1001)
        {
            percent = 1f + ((SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winningBonusCount + 198 + 240) + (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint - 900) * 0.02f) * 0.01f;
        }
        else
        {
            percent = 5.5f;
        }
        return percent;
    }

    /// <summary>
    /// Waits one second so the screen settles, asks StageManager to capture it, then waits until
    /// _screenShotComplete is set.
    /// </summary>
    private IEnumerator CaptureScreen()
    {
        //screen capture
        float fs = 0f;
        while (fs < 1f)
        {
            fs += Time.deltaTime;
            yield return null;
        }
        SingletonMonoBehaviour<StageManager>.Instance.CaptureScreen();
        while (SingletonMonoBehaviour<StageManager>.Instance._screenShotComplete == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// With banners, it refuses while offline (messages 44 and 91), and locks the button when no ad
    /// is ready. Then it asks for confirmation before the ad. Without banners, it locks the button
    /// and starts DoubleCoinProc at once.
    /// </summary>
    private void ClickDouble(string param)
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false)
        {
            NetworkReachability internetState = Application.internetReachability;
            if (NetworkReachability.NotReachable == internetState)
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(91), BUTTON_KIND.OK);
                return;
            }
            else
            {
                if (SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady() == false)
                {
                    _doubleCoinNoAds.enabled = true;
                    _doubleCoinLock.enabled = true;
                    _doublePointBtn.SetActive(false);
                    return;
                }
            }
        }


        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(154), BUTTON_KIND.OKCANCLE, OkDoubleCoin);
        }
        else
        {
            _doubleCoinLock.enabled = true;
            _doublePointBtn.SetActive(false);
            StartCoroutine("DoubleCoinProc");
        }
    }

    /// <summary>
    /// The button is only locked and the doubling only started if the ad reports success, so a
    /// failed ad leaves the offer open.
    /// </summary>
    private void OkDoubleCoin(bool returnValue)
    {
        SingletonMonoBehaviour<AdsManager>.Instance.ShowAds((bool value) =>
        {
            if (value)
            {
                _doubleCoinLock.enabled = true;
                _doublePointBtn.SetActive(false);
                StartCoroutine("DoubleCoinProc");
            }
        });
    }

    /// <summary>
    /// Turns the share, new-game and done buttons of the second page on or off together, so none
    /// can be pressed while points are flying.
    /// </summary>
    private void SwitchResultSecondBtns(bool value)
    {
        _shareButtonClick.SetActive(value);
        _newGameButtonClick.SetActive(value);
        _doneButtonClick.SetActive(value);
    }

    /// <summary>
    /// Spends _doublePoint a second time with isBonusBtn set. The stage total counts up from 0
    /// while the double label counts down. If that completes the age, the page switches to the
    /// age-complete layout just as ResultProc does.
    /// </summary>
    private IEnumerator DoubleCoinProc()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, false);
        SwitchResultSecondBtns(false);
        yield return StartCoroutine(LevelupPointProc(_doublePoint, true, true, false));
        SwitchResultSecondBtns(true);

        if (_isAgeClear)
        {
            SetShareIcon(false);
            _doubleCoinBtnObj.SetActive(false);
            _shareIconTr.transform.localPosition = _resultShareBtnPoses[1];
            _doneBtnObj.transform.localPosition = _resultDoneBtnPoses[1];
            _ageCompleteLabel.enabled = true;
            if (SingletonMonoBehaviour<UIVillage>.Instance.IsNextAgeExist())
            {
                _ageCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(59);
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.Instance._isLastAgeCookingTowerBanner = true;
                _ageCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(64);
            }
            SingletonMonoBehaviour<UIVillage>.Instance.SwitchAgeTitle(false);
        }
    }

    /// <summary>
    /// Spends the current stage points through LevelupPointProc with the second-page buttons
    /// disabled, and uses the same age-complete layout as DoubleCoinProc.
    /// </summary>
    public IEnumerator ShareCoinProc()
    {
        SwitchResultSecondBtns(false);
        yield return StartCoroutine(LevelupPointProc(SingletonMonoBehaviour<StageManager>.Instance._point, false, true, false));
        SwitchResultSecondBtns(true);

        if (_isAgeClear)
        {
            SetShareIcon(false);
            _doubleCoinBtnObj.SetActive(false);
            _shareIconTr.transform.localPosition = _resultShareBtnPoses[1];
            _doneBtnObj.transform.localPosition = _resultDoneBtnPoses[1];
            _ageCompleteLabel.enabled = true;
            if (SingletonMonoBehaviour<UIVillage>.Instance.IsNextAgeExist())
            {
                _ageCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(59);
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.Instance._isLastAgeCookingTowerBanner = true;
                _ageCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(64);
            }
            SingletonMonoBehaviour<UIVillage>.Instance.SwitchAgeTitle(false);
        }
    }

    /// <summary>
    /// Spends the given points with the default flags, which means the early popup is skipped and
    /// no double-label count runs.
    /// </summary>
    public void GiveupPoint(int point)
    {
        StartCoroutine(LevelupPointProc(point));
    }

    public void SetBuildCompleteClick()
    {
        _isBuildCompleteClick = true;
    }

    public void SetBuildStructureComplete()
    {
        _isBuildStructureComplete = true;
    }

    public void SetFlyingPointEnd()
    {
        _isFlyingPointEnd = true;
    }

    /// <summary>
    /// Spends point on the current age's buildings, one level at a time, with flying-point effects.
    /// It waits for the player's clicks at each level-up or age completion. Clicks, escape and
    /// pausing stay blocked until the last flying point has reported that it arrived.
    /// </summary>
    private IEnumerator LevelupPointProc(int point, bool isBonusBtn = false, bool isResult = true, bool isLobbyAdsPoint = false)
    {
        SingletonMonoBehaviour<CardManager>.Instance.SetNoPause(true);
        SwitchPointObj(true);
        _isLevelUpPointProc = true;
        _isFlyingPointEnd = false;
        _isBuildCompleteClick = false;
        _isAgeClear = false;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(false);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        float fs = 0f;
        int start = 0;
        int end = point;

        _earlyDoublePointIcon.enabled = false;
        // Early exit only. Points are doubled here unless they came from the lobby free-point
        // button, the early popup is shown, the board slides down, and the method waits for OK.
        if (!isResult)
        {
            if (_isPointDouble == true && isLobbyAdsPoint == false)
            {
                _earlyDoublePointIcon.enabled = true;
                point *= 2;
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(point);
            }
            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);
            _earlyPointLabel.text = _sb.ToString();
            // Same colour rule as ResultProc: the bottom gets the full board colour and the point
            // back 0.7× with alpha 1.
            Color color = SingletonMonoBehaviour<UIVillage>.Instance._cardBoardBackColor[SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind.ToInt()];
            _earlyResultBottomBg.color = color;
            color *= 0.7f;
            color.a = 1f;
            _earlyPointBackBg.color = color;
            _earlyPopup.SetActive(true);
            _earlyFirstObj.SetActive(true);
            _earlySecondObj.SetActive(false);
            fs = 0f;
            CBuilding building = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building;
            while (fs < 1f)
            {
                fs += (Time.deltaTime / 0.583f);
                _cardPanel.localPosition = Vector3.Lerp(_cardPanelStart, _cardPanelEnd, fs);
                CheckSnowCollision(false);
                _villageObj.localPosition = Vector3.Lerp(_villagePanelStart, _villagePanelEnd, fs);
                SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = Vector4.Lerp(_scrollPanelStart, _scrollPanelEnd, fs);
                if (building != null)
                {
                    building.SetScale(Vector3.Lerp(_buildingScale[0], _buildingScale[1], fs));
                }
                yield return null;
            }
            if (building != null)
            {
                building.SetScale(_buildingScale[1]);
            }
            _cardPanel.localPosition = _cardPanelEnd;
            _villageObj.localPosition = _villagePanelEnd;
            SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelEnd;

            SingletonMonoBehaviour<CardManager>.Instance.Init();
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
            while (_isEalryPointOk == false)
            {
                yield return null;
            }
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        }

        // Double-coin path: over one second the stage total rises from 0 to end while the double
        // label falls from end to 0, then both are set to their exact final values.
        if (isBonusBtn == true)
        {
            while (fs < 1f)
            {
                fs += Time.deltaTime;
                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)start, (float)end, fs));
                _sb.Length = 0;
                _sb.AppendFormat("{0:#,##0}", (int)Mathf.Lerp((float)end, (float)start, fs));
                _doublePointLabel.text = _sb.ToString();
                yield return null;
            }
            SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(end);
            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", start);
            _doublePointLabel.text = _sb.ToString();
        }

        // StartBuilding returns the points still needed to finish the current level. remainPoint
        // is what is left after that. For example, 500 points with 300 needed leaves 200.
        int levelupRemainPoint = SingletonMonoBehaviour<UIVillage>.Instance._currentAge.StartBuilding();
        int remainPoint = point - levelupRemainPoint;

        bool ageEvent = true;
        float flyingPointTime = 0.07f;
        float unscaleDeltaTime = 0f;
        // One pass per building level. Each pass moves points from the stage total into the level.
        // It repeats while points remain after a level-up, and stops when the points run out or
        // the age completes.
        while (ageEvent)
        {
            int startBuildPoint = SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint;
            int endBuildPoint = 0;
            int poitnStart = point;
            int pointEnd = 0;
            // Enough points to finish the level: the building gets exactly the missing amount and
            // the stage total drops to the rest. In the example, 300 go into the level and the
            // total goes from 500 to 200.
            if (remainPoint > 0)
            {
                endBuildPoint = startBuildPoint + levelupRemainPoint;
                pointEnd = remainPoint;
                // 마지막 레벨일 경우 남은 포인트는 버린다.
                if (SingletonMonoBehaviour<UIVillage>.Instance._currentAge.IsLastLevel(poitnStart) == true)
                {
                    pointEnd = 0;
                    remainPoint = 0;
                }
            }
            else
            {
                endBuildPoint = startBuildPoint + point;
                pointEnd = 0;
            }

            fs = 0f;
            bool isPointUpStart = false;
            while (fs < 1f)
            {
                // A flying point is spawned every 0.07 seconds, at most one per frame. The timer
                // starts at 0.07, so the first one appears at once.
                if (flyingPointTime >= 0.07f)
                {
                    SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.FLYINGPOINT).InitFlyingPoint(_pointObj.transform.position, false);
                    flyingPointTime -= 0.07f;
                }
                unscaleDeltaTime = Time.deltaTime;
                fs += unscaleDeltaTime;
                flyingPointTime += unscaleDeltaTime;
                // The first half second only sends flying points. Then the step restarts from 0
                // and the totals move over one second.
                if (fs >= 0.5f && isPointUpStart == false)
                {
                    isPointUpStart = true;
                    fs = 0f;
                }
                if (isPointUpStart)
                {
                    SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint((int)Mathf.Lerp((float)poitnStart, (float)pointEnd, fs));
                    SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetPoint((int)Mathf.Lerp((float)startBuildPoint, (float)endBuildPoint, fs));
                }

                yield return null;
            }

            // Writes the exact end values, because the loop can stop between two steps.
            SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(pointEnd);
            point = pointEnd;
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetPoint(endBuildPoint);

            // This last flying point is created with true. LevelupPointProc later waits for
            // _isFlyingPointEnd, which is set through SetFlyingPointEnd.
            SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.FLYINGPOINT).InitFlyingPoint(_pointObj.transform.position, true);

            // The level-up returns what the next level needs. remainPoint is worked out again from
            // the leftover. Continuing the example, 200 left against 400 needed gives -200, so the
            // next pass spends all 200.
            if (remainPoint > 0)
            {
                levelupRemainPoint = SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetLevelupAge();
                remainPoint = point - levelupRemainPoint;

                _isBuildCompleteClick = false;
                _isBuildStructureComplete = false;
                SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
                // Waits for the build-complete click, then dims the age and waits for the
                // structure animation to report completion before the next pass.
                while (_isBuildCompleteClick == false)
                {
                    yield return null;
                }
                if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
                {
                    SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetDarkColor();
                }
                SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
                SingletonMonoBehaviour<UIVillage>.Instance._currentAge.EnableObjectForBuildClick();

                while (_isBuildStructureComplete == false)
                {
                    yield return null;
                }

                _isFlyingPointEnd = false;
            }
            else
            {
                // No points left. If this finished the whole age, the same two-step wait runs with
                // the age-complete effect, and then the age name is shown.
                if (SingletonMonoBehaviour<UIVillage>.Instance._currentAge.CheckAgeComplete())
                {
                    _isBuildCompleteClick = false;
                    _isBuildStructureComplete = false;

                    SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
                    while (_isBuildCompleteClick == false)
                    {
                        yield return null;
                    }
                    if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
                    {
                        SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetDarkColor();
                    }
                    SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
                    SingletonMonoBehaviour<UIVillage>.Instance._currentAge.AgeCompleteEnable();

                    while (_isBuildStructureComplete == false)
                    {
                        yield return null;
                    }

                    SwitchGoodjob(false);
                    string ageName = string.Empty;
                    // Picks the age name in the current MessageManager language. Any language not
                    // listed falls back to the English name.
                    switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
                    {
                        case LANGUAGE.KOR:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName;
                            break;
                        case LANGUAGE.ENG:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_eng;
                            break;
                        case LANGUAGE.JPN:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_jpn;
                            break;
                        case LANGUAGE.SPA:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_spa;
                            break;
                        case LANGUAGE.GER:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_ger;
                            break;
                        case LANGUAGE.FRA:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_fra;
                            break;
                        case LANGUAGE.POR:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_por;
                            break;
                        case LANGUAGE.TAI:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_tai;
                            break;
                        case LANGUAGE.CHI:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_chi;
                            break;
                        case LANGUAGE.RUS:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_rus;
                            break;
                        case LANGUAGE.ITA:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_ita;
                            break;
                        case LANGUAGE.IND:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_ind;
                            break;
                        default:
                            ageName = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._ageName_eng;
                            break;
                    }
                    SwitchAgeClear(true, ageName);
                    // Both flags let the calling flows switch to their age-complete handling.
                    _isAgeClear = true;
                    _isAgeClearShare = true;

                    ageEvent = false;
                }
                else
                {
                    ageEvent = false;
                }
            }
            yield return null;
        }
        // Saves the new building progress before waiting for the effects to finish.
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        // Clicks stay blocked until the last flying point has reported through SetFlyingPointEnd.
        while (_isFlyingPointEnd == false)
        {
            yield return null;
        }
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(true);
        _isLevelUpPointProc = false;

        SwitchPointObj(false);
        SingletonMonoBehaviour<CardManager>.Instance.SetNoPause(false);
    }

    /// <summary>
    /// Starts the slide back and a new game by coroutine name.
    /// </summary>
    private void ClickNewGameResult(string param)
    {
        StartCoroutine("RePositionCardPanel");
    }

    /// <summary>
    /// Closes the result popup and runs the 0.584-second slide in reverse: the board goes back up,
    /// the village returns and the building shrinks to 0.7. Then it shows the game buttons, starts
    /// a new deal and sets the status to PLAY.
    /// </summary>
    private IEnumerator RePositionCardPanel()
    {
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        }
        OffGodsRay();
        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, true);
        SwitchGoodjob(false);

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);

        _resultPopup.SetActive(false);

        float fs = 0f;
        CBuilding building = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building;
        while (fs < 1f)
        {
            fs += (Time.deltaTime / 0.584f);
            _cardPanel.localPosition = Vector3.Lerp(_cardPanelEnd, _cardPanelStart, fs);
            CheckSnowCollision(false);
            _villageObj.localPosition = Vector3.Lerp(_villagePanelEnd, _villagePanelStart, fs);
            SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = Vector4.Lerp(_scrollPanelEnd, _scrollPanelStart, fs);
            if (building != null)
            {
                building.SetScale(Vector3.Lerp(_buildingScale[1], _buildingScale[0], fs));
            }
            yield return null;
        }
        if (building != null)
        {
            building.SetScale(_buildingScale[0]);
        }
        _cardPanel.localPosition = _cardPanelStart;
        _villageObj.localPosition = _villagePanelStart;
        SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelStart;

        SwitchGameButtons(true, true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);

        SingletonMonoBehaviour<CardManager>.Instance.GameStart(false);
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.PLAY);
    }

    /// <summary>
    /// Retry from the pause popup: removes the balloon, closes the pause, unpauses and restarts
    /// straight away, without spending points.
    /// </summary>
    private void ClickRetry(string param)
    {
        if (_bonusBalloonProc != null)
        {
            StopCoroutine(_bonusBalloonProc);
            _bonusBalloonTr.gameObject.SetActive(false);
            _bonusBalloonProc = null;
        }

        SwitchPausePopup(false);

        SingletonMonoBehaviour<StageManager>.Instance.SetPause(false);
        ClickRetryAction(true);
    }

    private void ClickEalryAgeCompleteOk(string param)
    {
        _isEalryAgeClearOk = true;
    }

    /// <summary>
    /// Spends points first when there are any. Otherwise it only runs the end-game network chain.
    /// In both cases ClickRetryAction is the final callback.
    /// </summary>
    private void RetryAction(bool value)
    {
        if (SingletonMonoBehaviour<StageManager>.Instance._point > 0)
        {
            StartCoroutine(EarlyPointProc(ClickRetryAction));
        }
        else
        {
            EarlyEndGame(ClickRetryAction);
        }
    }

    /// <summary>
    /// Restores the age colour and drops the popup close callback. A completed age first moves to
    /// the next age through EarlyPointAgeCompletePorc. Otherwise the same deal is retried.
    /// </summary>
    private void ClickRetryAction(bool value)
    {
        SwitchAutoCompleteBtn(false);

        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        }

        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();

        if (_isAgeClear)
        {
            StartCoroutine("EarlyPointAgeCompletePorc");
        }
        else
        {
            SingletonMonoBehaviour<CardManager>.Instance.ReTry();
        }
    }

    /// <summary>
    /// After an age is completed: sets LOBBY, and if another age exists, locks input, waits one
    /// second, calls NextAge, waits until _currentAge exists, refreshes its objects, waits a frame,
    /// moves the clouds and waits three more seconds. Then the notice popup opens and _isAgeClear
    /// is cleared.
    /// </summary>
    public IEnumerator EarlyPointAgeCompletePorc()
    {
        SingletonMonoBehaviour<CardManager>.Instance.SetNoPause(true);
        _fireWorksSoundManager.Stop();

        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.LOBBY);

        if (SingletonMonoBehaviour<UIVillage>.Instance.IsNextAgeExist())
        {
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
            SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(false);
            float fs = 0f;
            while (fs < 1f)
            {
                fs += Time.deltaTime;
                yield return null;
            }
            SingletonMonoBehaviour<UIVillage>.Instance.NextAge();
            while (null == SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
            {
                yield return null;
            }
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.CheckOnOffObj();
            yield return null;

            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.MoveCloud();
            fs = 0f;
            while (fs < 3f)
            {
                fs += Time.deltaTime;
                yield return null;
            }
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
            SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);
        }
        SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
        _isAgeClear = false;
        SingletonMonoBehaviour<CardManager>.Instance.SetNoPause(false);
    }

    /// <summary>
    /// Early-exit path when points remain. It hides the game UI, spends the points through the
    /// early branch of LevelupPointProc, shows the age-complete page if needed, slides the board
    /// back and restores the lobby UI. It ends with EarlyEndGame(action).
    /// </summary>
    public IEnumerator EarlyPointProc(Action<bool> action, bool isResult = false, bool isLobbyAdsPoint = false)
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.IsDoublePoint())
        {
            SwitchDoublePoint(false);
        }
        SwitchEventIcon(false);
        _earlyOkBtn.SetActive(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(false);

        if (SingletonMonoBehaviour<StageManager>.Instance._gameStatus == GAME_STATUS.LOBBY)
        {
            SwitchBottomButtons(false);
            SwitchLobbyUI(false);
        }
        _hintObj.SetActive(false);
        _undoObj.SetActive(false);
        _shuffleObj.SetActive(false);
        _missionObj.SetActive(false);

        _gameKind.SetActive(false);

        _pauseObj.SetActive(false);
        _helpObj.SetActive(false);

        _isEalryPointOk = false;
        // Mission points are only reported while today's mission reward has not been collected.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isGetRewardDailyMission == false)
        {
            SingletonMonoBehaviour<UIDailyMission>.Instance.RefreshDailyPointMission(SingletonMonoBehaviour<StageManager>.Instance._point);
        }

        yield return StartCoroutine(LevelupPointProc(SingletonMonoBehaviour<StageManager>.Instance._point, false, isResult, isLobbyAdsPoint));
        OffGodsRay();

        SwitchGoodjob(false);
        // The age was completed while spending: the early popup switches to its second object with
        // message 59 or 64 and waits for ClickEalryAgeCompleteOk.
        if (_isAgeClear)
        {
            SingletonMonoBehaviour<UIVillage>.Instance.SwitchAgeTitle(false);
            SingletonMonoBehaviour<StageManager>.Instance.SwitchShareCamera(true);
            _isEalryAgeClearOk = false;
            _earlyFirstObj.SetActive(false);
            _earlySecondObj.SetActive(true);
            if (SingletonMonoBehaviour<UIVillage>.Instance.IsNextAgeExist())
            {
                _earlyAgeCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(59);
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.Instance._isLastAgeCookingTowerBanner = true;
                _earlyAgeCompleteLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(64);
            }

            while (_isEalryAgeClearOk == false)
            {
                yield return null;
            }
            SingletonMonoBehaviour<UIVillage>.Instance.SwitchAgeTitle(true);
            SwitchAgeClear(false, string.Empty);
            SwitchGameButtons(false, true);
        }

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        _earlyPopup.SetActive(false);

        // When the status is END the board stays down. Otherwise it slides back over 0.584
        // seconds, the same as RePositionCardPanel.
        if (SingletonMonoBehaviour<StageManager>.Instance._gameStatus != GAME_STATUS.END)
        {
            float fs = 0f;
            CBuilding building = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building;
            while (fs < 1f)
            {
                fs += (Time.deltaTime / 0.584f);
                _cardPanel.localPosition = Vector3.Lerp(_cardPanelEnd, _cardPanelStart, fs);
                CheckSnowCollision(false);
                _villageObj.localPosition = Vector3.Lerp(_villagePanelEnd, _villagePanelStart, fs);
                SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = Vector4.Lerp(_scrollPanelEnd, _scrollPanelStart, fs);
                if (building != null)
                {
                    building.SetScale(Vector3.Lerp(_buildingScale[1], _buildingScale[0], fs));
                }
                yield return null;
            }
            if (building != null)
            {
                building.SetScale(_buildingScale[0]);
            }
            _cardPanel.localPosition = _cardPanelStart;
            _villageObj.localPosition = _villagePanelStart;
            SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelStart;
        }
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);

        // The lobby buttons come back in the lobby or after an age completes. The double-point and
        // event icons only come back if their periods are still running.
        if (SingletonMonoBehaviour<StageManager>.Instance._gameStatus == GAME_STATUS.LOBBY || _isAgeClear == true)
        {
            SwitchBottomButtons(true);
            SwitchLobbyUI(true);
        }
        if (SingletonMonoBehaviour<GameManager>.Instance.IsDoublePoint())
        {
            SwitchDoublePoint(true);
        }
        if (SingletonMonoBehaviour<GameManager>.Instance.IsEventTime())
        {
            SwitchEventIcon(true);
        }
        EarlyEndGame(action);
    }

    /// <summary>
    /// XOR with true flips the stored setting. Both the pause and the event pause tints are then
    /// refreshed.
    /// </summary>
    private void ClickBgm(string param)
    {
        bool switchOn = true;
        SingletonMonoBehaviour<GameManager>.Instance.isBgm ^= switchOn;
        SingletonMonoBehaviour<SoundManager>.Instance.SwitchBgm(SingletonMonoBehaviour<GameManager>.Instance.isBgm);

        CheckSound();
        CheckEventSound();
    }

    private void ClickEffect(string param)
    {
        bool switchOn = true;
        SingletonMonoBehaviour<GameManager>.Instance.isEffect ^= switchOn;
        SingletonMonoBehaviour<SoundManager>.Instance.SwitchEffect(SingletonMonoBehaviour<GameManager>.Instance.isEffect);

        CheckSound();
        CheckEventSound();
    }

    /// <summary>
    /// Tints the pause popup's sound buttons from GameManager's isBgm and isEffect, using
    /// _soundBtnColors.
    /// </summary>
    private void CheckSound()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isBgm)
        {
            _bgmSprite.color = _soundBtnColors[0];
        }
        else
        {
            _bgmSprite.color = _soundBtnColors[1];
        }

        if (SingletonMonoBehaviour<GameManager>.Instance.isEffect)
        {
            _effectSprite.color = _soundBtnColors[0];
        }
        else
        {
            _effectSprite.color = _soundBtnColors[1];
        }
    }

    /// <summary>
    /// Same as CheckSound, but for the event pause popup's buttons.
    /// </summary>
    private void CheckEventSound()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isBgm)
        {
            _eventBgmSprite.color = _soundBtnColors[0];
        }
        else
        {
            _eventBgmSprite.color = _soundBtnColors[1];
        }

        if (SingletonMonoBehaviour<GameManager>.Instance.isEffect)
        {
            _eventEffectSprite.color = _soundBtnColors[0];
        }
        else
        {
            _eventEffectSprite.color = _soundBtnColors[1];
        }
    }

    /// <summary>
    /// Closes the pause, unpauses and drops the close callback registered with MessagePopupManager.
    /// </summary>
    private void ClickResume(string param)
    {
        SwitchPausePopup(false);
        SingletonMonoBehaviour<StageManager>.Instance.SetPause(false);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
    }

    private void ClickEventResume(string param)
    {
        SwitchEventPausePopup(false);
        SingletonMonoBehaviour<StageManager>.Instance.SetEventPause(false);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
    }

    /// <summary>
    /// OK on the early popup. The button hides itself so a second tap cannot count twice.
    /// </summary>
    private void ClickEalryPointOk(string param)
    {
        _isEalryPointOk = true;
        _earlyOkBtn.SetActive(false);
    }

    /// <summary>
    /// OK on the first result page. It sets the same shared flag as the early OK and hides the
    /// new-game button.
    /// </summary>
    private void ClickResultPointOk(string param)
    {
        _isEalryPointOk = true;
        _endObjNewGameBtn.SetActive(false);
    }

    /// <summary>
    /// A running streak needs confirmation before it is given up. A streak of 1 uses message 78,
    /// longer streaks use message 76 with the count. Both fill in message 28.
    /// </summary>
    private void ClickNewGame(string param)
    {
        // Winnig streak confirm
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint > 0)
        {
            _sb.Length = 0;
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint == 1)
            {
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(78), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28));
            }
            else
            {
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(76), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint, SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28));
            }
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                _sb.ToString(), BUTTON_KIND.OKCANCLE, ClickNewGameWiningStreak);
        }
        else
        {
            ClickNewGameWiningStreak(true);
        }
    }

    /// <summary>
    /// Gives up the current game: resets both streaks, stops saving, removes the balloon and the
    /// pause, and deletes the saved game. Then the stage's points are handled as described on the
    /// branches below.
    /// </summary>
    private void ClickNewGameWiningStreak(bool value)
    {
        SingletonMonoBehaviour<GameManager>.Instance._playData.InitWinningStreak();

        SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyWiningStreakPoint(0);
        SingletonMonoBehaviour<StageManager>.Instance.CanSaveGame(false);

        if (_bonusBalloonProc != null)
        {
            StopCoroutine(_bonusBalloonProc);
            _bonusBalloonTr.gameObject.SetActive(false);
            _bonusBalloonProc = null;
        }
        SingletonMonoBehaviour<GameManager>.Instance._doublePointCount++;

        SwitchPausePopup(false);
        SingletonMonoBehaviour<StageManager>.Instance.SetPause(false);

        SwitchAutoCompleteBtn(false);

        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();

        SingletonMonoBehaviour<StageManager>.Instance._gameSaveData.DeleteData();

        SingletonMonoBehaviour<StageManager>.Instance.SetGameGiveUp(true);
        // On a cleared age the points only count toward the best score. Otherwise the double-point
        // chance may be offered when it is due, an ad is ready and points exist. Failing that, the
        // points are spent or, if there are none, only the game is ended.
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
        {
            if (SingletonMonoBehaviour<StageManager>.Instance._point > SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetBestScore(SingletonMonoBehaviour<StageManager>.Instance._point);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            }
            ClickNewGameAction(true);
        }
        else
        {
            if (SingletonMonoBehaviour<StageManager>.Instance.DoublePointCheck()
                && SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady() == true
                && SingletonMonoBehaviour<StageManager>.Instance._point > 0)
            {
                SingletonMonoBehaviour<UIDoublePointChance>.Instance.Open(NewGameAction);
            }
            else
            {
                if (SingletonMonoBehaviour<StageManager>.Instance._point > 0)
                {
                    StartCoroutine(EarlyPointProc(ClickNewGameAction));
                }
                else
                {
                    EarlyEndGame(ClickNewGameAction);
                }
            }
        }
    }

    /// <summary>
    /// Callback of the double-point chance popup. It takes the same spend-or-end choice as
    /// ClickNewGameWiningStreak.
    /// </summary>
    private void NewGameAction(bool value)
    {
        if (SingletonMonoBehaviour<StageManager>.Instance._point > 0)
        {
            StartCoroutine(EarlyPointProc(ClickNewGameAction));
        }
        else
        {
            EarlyEndGame(ClickNewGameAction);
        }
    }

    /// <summary>
    /// Last step of the new-game path. A completed age first moves to the next one. Otherwise the
    /// cards are dealt again.
    /// </summary>
    private void ClickNewGameAction(bool value)
    {
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        }

        if (_isAgeClear)
        {
            StartCoroutine("EarlyPointAgeCompletePorc");
        }
        else
        {
            SingletonMonoBehaviour<CardManager>.Instance.ReStart();
        }
    }

    /// <summary>
    /// Same confirmation as ClickNewGame, using messages 77 and 75 filled in with message 33.
    /// </summary>
    private void ClickDone(string param)
    {
        // Winnig streak confirm
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint > 0)
        {
            _sb.Length = 0;
            if ( SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint == 1 )
            {
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(77), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(33), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(33));
            }
            else
            {
                _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(75), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(33), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint, SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(33));
            }
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                _sb.ToString(), BUTTON_KIND.OKCANCLE, ClickDoneWiningStreakYes);
        }
        else
        {
            ClickDoneWiningStreakYes(true);
        }
    }

    /// <summary>
    /// Same sequence as ClickNewGameWiningStreak, but it also saves right after resetting the
    /// streaks, and it ends in the lobby instead of a new deal.
    /// </summary>
    private void ClickDoneWiningStreakYes(bool value)
    {
        SingletonMonoBehaviour<GameManager>.Instance._playData.InitWinningStreak();

        SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyWiningStreakPoint(0);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        SingletonMonoBehaviour<StageManager>.Instance.CanSaveGame(false);

        if (_bonusBalloonProc != null)
        {
            StopCoroutine(_bonusBalloonProc);
            _bonusBalloonTr.gameObject.SetActive(false);
            _bonusBalloonProc = null;
        }
        SingletonMonoBehaviour<GameManager>.Instance._doublePointCount++;

        SwitchPausePopup(false);
        SingletonMonoBehaviour<StageManager>.Instance.SetPause(false);

        SwitchAutoCompleteBtn(false);

        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();

        SingletonMonoBehaviour<StageManager>.Instance.SetGameGiveUp(true);

        SingletonMonoBehaviour<StageManager>.Instance._gameSaveData.DeleteData();
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
        {
            if (SingletonMonoBehaviour<StageManager>.Instance._point > SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetBestScore(SingletonMonoBehaviour<StageManager>.Instance._point);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            }
            ClickDoneAction(true);
        }
        else
        {
            if (SingletonMonoBehaviour<StageManager>.Instance.DoublePointCheck()
                && SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady() == true
                && SingletonMonoBehaviour<StageManager>.Instance._point > 0)
            {
                SingletonMonoBehaviour<UIDoublePointChance>.Instance.Open(DoneAction);
            }
            else
            {
                if (SingletonMonoBehaviour<StageManager>.Instance._point > 0)
                {
                    StartCoroutine(EarlyPointProc(ClickDoneAction));
                }
                else
                {
                    EarlyEndGame(ClickDoneAction);
                }
            }
        }
    }

    private void DoneAction(bool value)
    {
        if (SingletonMonoBehaviour<StageManager>.Instance._point > 0)
        {
            StartCoroutine(EarlyPointProc(ClickDoneAction));
        }
        else
        {
            EarlyEndGame(ClickDoneAction);
        }
    }

    /// <summary>
    /// Returns to the lobby: resets the cards, shows the lobby buttons, sets LOBBY, re-enables
    /// dragging, checks the arrows and the free coin. Then it either moves to the next age or opens
    /// the notice popup.
    /// </summary>
    private void ClickDoneAction(bool value)
    {
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        }

        SingletonMonoBehaviour<CardManager>.Instance.Init();
        SwitchLobbyUI(true);
        SwitchGameButtons(false, true);
        SwitchBottomButtons(true);

        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.LOBBY);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);
        SingletonMonoBehaviour<UIVillage>.Instance.ArrowCheck();
        SingletonMonoBehaviour<StageManager>.Instance.CheckFreeCoinCharge();

        if (_isAgeClear)
        {
            StartCoroutine("EarlyPointAgeCompletePorc");
        }
        else
        {
            SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
        }
    }

    /// <summary>
    /// Done on the result page. It ends the game on the server, then updates the items. On failure
    /// a RETRY popup either calls this method again or skips ahead to UpdateItem.
    /// </summary>
    private void ClickDoneResult(string param)
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.EndGame((result, value) =>
        {
            if (result == true)
            {
                UpdateItem();
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                    BUTTON_KIND.RETRY, null, (no) =>
                    {
                        UpdateItem();
                    }, null, (retry) =>
                    {
                        ClickDoneResult(string.Empty);
                    });
            }
        });
    }

    /// <summary>
    /// Stores the server's item info and saves before returning to the lobby. The no-retry choice
    /// returns to the lobby without the new items.
    /// </summary>
    private void UpdateItem()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem((result, value) =>
        {
            if (result == true)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo(value.cItemInfo);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                StartCoroutine("RePositionCardPanelResult");
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                    BUTTON_KIND.RETRY, null, (no) =>
                    {
                        StartCoroutine("RePositionCardPanelResult");
                    }, null, (retry) =>
                    {
                        UpdateItem();
                    });
            }
        });
    }

    /// <summary>
    /// Reports the daily mission and then returns to the lobby. Retry repeats the request, and the
    /// other choice returns anyway.
    /// </summary>
    private void DailyMission()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.DailyMission((result, value) =>
        {
            if (result == true)
            {
                StartCoroutine("RePositionCardPanelResult");
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                    BUTTON_KIND.RETRY, null, (no) =>
                    {
                        StartCoroutine("RePositionCardPanelResult");
                    }, null, (retry) =>
                    {
                        DailyMission();
                    });
            }
        });
    }

    /// <summary>
    /// Same next-age sequence as EarlyPointAgeCompletePorc, without changing the game status or
    /// _isAgeClear. It always ends with the notice popup.
    /// </summary>
    private IEnumerator AfterUpdateAgeProc()
    {
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsNextAgeExist())
        {
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
            SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(false);
            float fs = 0f;
            while (fs < 1f)
            {
                fs += Time.deltaTime;
                yield return null;
            }
            SingletonMonoBehaviour<UIVillage>.Instance.NextAge();
            while (null == SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
            {
                yield return null;
            }
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.CheckOnOffObj();
            yield return null;

            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.MoveCloud();
            fs = 0f;
            while (fs < 3f)
            {
                fs += Time.deltaTime;
                yield return null;
            }
            SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
            SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);
        }
        SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
    }

    private void AfterUpdateAge()
    {
        StartCoroutine("AfterUpdateAgeProc");
    }

    /// <summary>
    /// Closes the result: restores the age title, camera, colour, sound and banners, slides the
    /// board back up and resets the lobby. Then it runs the age update, or the new-age check, or
    /// opens the notice.
    /// </summary>
    private IEnumerator RePositionCardPanelResult()
    {
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchAgeTitle(true);
        SingletonMonoBehaviour<StageManager>.Instance.SwitchShareCamera(false);
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        }

        _fireWorksSoundManager.Stop();
        OffGodsRay();
        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, true);
        SwitchGoodjob(false);
        SwitchAgeClear(false, string.Empty);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);

        _resultPopup.SetActive(false);

        float fs = 0f;
        CBuilding building = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building;
        while (fs < 1f)
        {
            fs += (Time.deltaTime / 0.584f);
            _cardPanel.localPosition = Vector3.Lerp(_cardPanelEnd, _cardPanelStart, fs);
            CheckSnowCollision(false);
            _villageObj.localPosition = Vector3.Lerp(_villagePanelEnd, _villagePanelStart, fs);
            SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = Vector4.Lerp(_scrollPanelEnd, _scrollPanelStart, fs);
            if (building != null)
            {
                building.SetScale(Vector3.Lerp(_buildingScale[1], _buildingScale[0], fs));
            }
            yield return null;
        }
        if (building != null)
        {
            building.SetScale(_buildingScale[0]);
        }
        _cardPanel.localPosition = _cardPanelStart;
        _villageObj.localPosition = _villagePanelStart;
        SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelStart;

        SingletonMonoBehaviour<CardManager>.Instance.Init();
        SwitchLobbyUI(true);
        SwitchGameButtons(false, true);
        SwitchBottomButtons(true);

        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.LOBBY);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);
        SingletonMonoBehaviour<UIVillage>.Instance.ArrowCheck();
        SingletonMonoBehaviour<StageManager>.Instance.CheckFreeCoinCharge();

        if (_isAgeClear)
        {
            UpdateAgeInfo();
        }
        else
        {
            // A stored _ageCount of -1 skips the check. If the remote count is higher than the
            // stored one, and the remote count is also below _systeAgeCount, message 112 offers
            // AutoMoveNextNewAge. In every branch but the one that opens only the notice, the
            // stored count is brought up to the remote value and saved.
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._ageCount != -1 && SingletonMonoBehaviour<GameManager>.Instance._playData._ageCount < SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue)
            {
                if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue < SingletonMonoBehaviour<GameManager>.Instance._systeAgeCount)
                {
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(112),
                    BUTTON_KIND.OK, null, null, AutoMoveNextNewAge);
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeCount(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue);
                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                }
                else
                {
                    SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
                }
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetAgeCount(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._ageCountValue);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
            }
        }
        _isAgeClear = false;

        // From two wins in a row, the win counter is shown again in the lobby.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint >= 2)
        {
            SingletonMonoBehaviour<CardManager>.Instance.SwitchWinningCount(true, true);
        }
    }

    /// <summary>
    /// Popup callback. It ignores its argument and starts the move by coroutine name.
    /// </summary>
    public void AutoMoveNextNewAge(bool value)
    {
        StartCoroutine("AutoMoveNextNewAgeProc");
    }

    /// <summary>
    /// Locks input, waits 0.2 seconds, calls NextNewAge, waits until _currentAge exists plus one
    /// frame, moves the clouds and waits three seconds. Then it unlocks input and opens the notice
    /// popup.
    /// </summary>
    private IEnumerator AutoMoveNextNewAgeProc()
    {
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(false);
        float fs = 0f;
        while (fs < 0.2f)
        {
            fs += Time.deltaTime;
            yield return null;
        }
        SingletonMonoBehaviour<UIVillage>.Instance.NextNewAge();
        while (null == SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            yield return null;
        }
        yield return null;

        SingletonMonoBehaviour<UIVillage>.Instance._currentAge.MoveCloud();
        fs = 0f;
        while (fs < 3f)
        {
            fs += Time.deltaTime;
            yield return null;
        }
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(true);
        SingletonMonoBehaviour<UINotice>.Instance.OpenPopup();
    }

    /// <summary>
    /// Copies GameManager.GetFreePoint into the free-point button's label.
    /// </summary>
    public void RefreshFreePointLabel()
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint());
        _adsPointLabel.text = _sb.ToString();
    }

    /// <summary>
    /// Reports the cleared age to the server and then moves to the next age. Retry repeats the
    /// request, and the other choice moves on anyway.
    /// </summary>
    private void UpdateAgeInfo()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateAge((result, value) =>
        {
            if (result == true)
            {
                AfterUpdateAge();
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                       BUTTON_KIND.RETRY, null, (no) =>
                       {
                           AfterUpdateAge();
                       }, null, (retry) =>
                       {
                           UpdateAgeInfo();
                       });
            }
        });
    }

    /// <summary>
    /// Ends the game on the server, then updates the items. On failure a RETRY popup either calls
    /// this method again or moves on to EalryUpdateItem, so action always runs in the end unless
    /// the player keeps retrying.
    /// </summary>
    private void EarlyEndGame(Action<bool> action)
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.EndGame((result, value) =>
        {
            if (result == true)
            {
                EalryUpdateItem(action);
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                    BUTTON_KIND.RETRY, null, (no) =>
                    {
                        EalryUpdateItem(action);
                    }, null, (retry) =>
                    {
                        EarlyEndGame(action);
                    });
            }
        });
    }

    /// <summary>
    /// On success it stores the item info, refreshes the three item labels and saves, then calls
    /// action. The no-retry choice calls action(true) without the new items.
    /// </summary>
    private void EalryUpdateItem(Action<bool> action)
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem((result, value) =>
        {
            if (result == true)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo(value.cItemInfo);
                RefreshAllItem();
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                if (action != null)
                {
                    action(result);
                }
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode),
                    BUTTON_KIND.RETRY, null, (no) =>
                    {
                        if (action != null)
                        {
                            action(true);
                        }
                    }, null, (retry) =>
                    {
                        EalryUpdateItem(action);
                    });
            }
        });
    }

    /// <summary>
    /// While the no-ads state is on, the lock label shows message 26 instead of a countdown.
    /// Passing true keeps the state on.
    /// </summary>
    public void ChangeAdsPointNoAdsLabel()
    {
        if (_isNoAds)
        {
            _sb.Length = 0;
            _sb.Append(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(26));
            SetFreeCoinDelay(_sb, true);
        }
    }

    public void SetEventTime(StringBuilder time)
    {
        _eventTimeLabel.text = time.ToString();
    }

    public void SetDoublePointItme(StringBuilder time)
    {
        _doubleTimeLabel.text = time.ToString();
    }

    /// <summary>
    /// Writes the countdown or message into the lock label. value records whether that text is the
    /// no-ads message.
    /// </summary>
    public void SetFreeCoinDelay(StringBuilder time, bool value = false)
    {
        _isNoAds = value;
        _adsPointLockLabel.text = time.ToString();
    }

    /// <summary>
    /// true locks the free-point button and shows its countdown. false unlocks it and plays the
    /// idle animation, unless the DontClick blocker is up.
    /// </summary>
    public void CheckFreeCoinTime(bool value)
    {
        _adsPointButton.SetActive(!value);
        _adsPointLock.SetActive(value);
        _adsPointLockLabel.enabled = value;
        if (!value && !_adsPointDontClick.activeSelf)
        {
            _adsPointAni.Play();
        }
        else
        {
            _adsPointAni.Stop();
        }
    }

    /// <summary>
    /// Without banners the button shows its Free label instead of the ad icon.
    /// </summary>
    public void SetAdsPointFreeLabel()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _adsPointFreeLabel.enabled = true;
            _adsPointIcon.enabled = false;
        }
        else
        {
            _adsPointFreeLabel.enabled = false;
            _adsPointIcon.enabled = true;
        }
    }

    /// <summary>
    /// Fills the lobby texts from MessageManager. Call it again after the language changes.
    /// </summary>
    public void RefreshLabels()
    {
        _tapToPlayLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(34);
        _fbLikeLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(35);
        _rankingLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(36);
        _shopLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(37);
        _rateLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(38);
    }

    /// <summary>
    /// Opening the pause hides the game buttons and lowers the top bar's depth to 17 so the popup
    /// can cover it. Closing restores them and the depth of 23. The auto-complete button only
    /// follows along while CardManager says it is on.
    /// </summary>
    public void SwitchPausePopup(bool value)
    {
        _pausePopup.SetActive(value);
        SwitchGameButtons(!value);
        if (SingletonMonoBehaviour<CardManager>.Instance._isAutoCompleteBtnOn)
        {
            SwitchAutoCompleteBtn(!value);
        }
            
        if (value)
        {
            _topInfoPanel.depth = 17;
        }
        else
        {
            _topInfoPanel.depth = 23;
        }
    }

    public void SwitchEventPausePopup(bool value)
    {
        _eventPausePopup.SetActive(value);
    }

    private void ClickHelp(string param)
    {
        SingletonMonoBehaviour<UIHelp>.Instance.Open();
    }

    /// <summary>
    /// Sets how far the village moves down during the slide: -100 without banners, -170 with them.
    /// It takes effect on the next slide.
    /// </summary>
    public void SetVillagePos()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _villagePanelEnd = new Vector3(0, -100, 0);
        }
        else
        {
            _villagePanelEnd = new Vector3(0, -170, 0);
        }
    }

    public void SwitchSnow(bool value)
    {
    }

    public void CheckSnowCollision(bool isFullScreen = false)
    {
    }

    /// <summary>
    /// Sets the clip height used while playing, 510 without banners and 410 with them, and applies
    /// it to the scroll panel right away.
    /// </summary>
    public void SetVillageScrollHeightSize()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _scrollPanelStart = new Vector4(0, 0, 720, 510);
        }
        else
        {
            _scrollPanelStart = new Vector4(0, 0, 720, 410);
        }
        SingletonMonoBehaviour<UIVillage>.Instance._scrollPanel.baseClipRegion = _scrollPanelStart;
    }

    /// <summary>
    /// Only defers to the singleton base. No coroutines are stopped here beyond what Unity stops
    /// when the object is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
