/*
 * Deals and runs a 52-card solitaire table from pooled card objects, and keeps its bookkeeping
 * lists in step: seven tableau columns, four foundations, and a stock whose drawn cards fill three
 * waste slots. A deal comes from a prebuilt deck record, from a random shuffle tuned by level
 * percentages, from a saved game, or from the retry snapshot of the last opening. Public methods
 * such as MoveCheckCardList, MoveCardList and SetMoveInfo take a moved card's index and old and
 * new places, then update the lists, the score, the undo stack and the win state. Hint, shuffle
 * and auto-complete read the same lists to pick moves. Flags such as _isCardProcessing,
 * _canUndoCount and _isHIntPlay block input while card animations run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text;
using System.Linq;

/// <summary>
/// Exists once per scene through SingletonMonoBehaviour. Other managers reach it as Instance, and
/// it reaches them the same way.
/// </summary>
public class CardManager : SingletonMonoBehaviour<CardManager>
{
    public Transform _cardStartTr;
    /// <summary>
    /// Where face-down stock cards rest. SwitchCardPos moves it, and StartSavedGame snaps restored
    /// stock cards to it.
    /// </summary>
    public Transform _backCardPos;
    public Transform _appearCardPos;
    /// <summary>
    /// The three waste slots: [0] holds the playable top card, [1] the card under it, and [2] the
    /// pile for all older drawn cards.
    /// </summary>
    public Transform[] _appearCardPoses;
    /// <summary>
    /// One anchor per foundation, indexed like _resultCardList. SwitchCardPos moves these and snaps
    /// foundation cards to them.
    /// </summary>
    public Transform[] _upCardBasePoses;
    /// <summary>
    /// One anchor per tableau column; a deal places every card of column i at _cardBasePoses[i].
    /// </summary>
    public Transform[] _cardBasePoses;
    /// <summary>
    /// Foundation bases (_upBase) and column bases (_botBase) that bottom cards parent to. Their
    /// colliders are switched so that only an empty base takes a dropped card.
    /// </summary>
    public CardBasePos[] _upBase;
    public CardBasePos[] _botBase;
    public AudioSource _audioSource;

    /// <summary>
    /// Winning-streak badge; SwitchWinningCount shows or hides it and UpDownWinningWidget moves it.
    /// </summary>
    public GameObject _winningObj;
    public UIWidget _winningWidge;
    public UILabel _winningLabel;

    /// <summary>
    /// 52 cards split as 28 dealt to the tableau (1+2+...+7) plus 24 left in the stock.
    /// </summary>
    const int _cardCount = 52;
    const int _appearCardCount = 24;
    const int _firstBottomCardCount = 28;
    const int _oneKindCardCount = 13;
    /// <summary>
    /// Initial capacity of each column list; the longest possible column is 19 cards (six face-down
    /// plus a 13-card run). GetRandomInfo also uses it as the lower bound of the stock slot for a
    /// prepared ace.
    /// </summary>
    const int _maxOneLineCount = 20;

    /// <summary>
    /// Cards currently in each column. A deal builds it to {1,2,3,4,5,6,7}, and CardLineCalc adds
    /// or subtracts as cards leave or arrive.
    /// </summary>
    int[] _cardLineCount;

    /// <summary>
    /// How many stock cards have been drawn in the current pass. The next card to draw is
    /// _appearCardList[Count - 1 - _currentAppearIndex], so the stock is drawn from the end of the
    /// list.
    /// </summary>
    public int _currentAppearIndex { get; private set; }
    /// <summary>
    /// Set through SetCurrentClickCard and reset to 0 by each new deal or retry.
    /// </summary>
    public int _currentClickCardIndex { get; private set; }
    /// <summary>
    /// Scratch card references shared between methods so no lists are allocated per call; each
    /// method sets them back to null when it is done.
    /// </summary>
    CCard _undoCard, _tempAppear3Card, _tempCheckCard;
    CCard _tempHintBase, _tempHintCheck;
    CCard _tempAutoCompleteBase, _tempAutoCompleteCheck;
    CCard _shuffleSrc, _shuffleDesc;

    /// <summary>
    /// True once the player accepts auto-complete. While it is false and _gameClear is set,
    /// MoveCardList itself checks for four full foundations.
    /// </summary>
    bool _isAutoCompleteYes;

    /// <summary>
    /// The current level's row from _gameLevel: [0] is the roll for an ace prepared in the tableau,
    /// [1] for an ace in the stock, and [2] the per-suit roll for a king placed in the stock.
    /// </summary>
    int[] _cardCreateRandomInfo;

    /// <summary>
    /// Optional ace prepared by GetRandomInfo; the random deal puts it at column _xA, row _yA
    /// instead of a random card.
    /// </summary>
    CCard _aCard;
    POOL_NAME _aCardPoolName;
    int _xA, _yA;

    /// <summary>
    /// Optional ace prepared for stock slot _xB, of a different suit from _aCard. _yB is only ever
    /// reset to 0.
    /// </summary>
    CCard _bCard;
    POOL_NAME _bCardPoolName;
    int _xB, _yB;

    public UISprite _refreshSpr;
    public UISprite[] _aSpr;
    public UISprite[] _kSpr;

    /// <summary>
    /// Set by GameStart; CardBotAppearProc skips the streak popup when this deal is a restart.
    /// </summary>
    bool _isRestart;

    /// <summary>
    /// Counts finished deal animations. UpCountFirstEvent raises it, and both deal coroutines wait
    /// for it to reach 28.
    /// </summary>
    int _firstCardEventCount;

    /// <summary>
    /// Shared result of the index lookups in MoveCardList and MoveCheckCardList. If no card
    /// matches, it keeps whatever value an earlier lookup left.
    /// </summary>
    int _moveCardIndex;

    /// <summary>
    /// The running hint coroutine, or null when no hint is playing.
    /// </summary>
    IEnumerator _playHintProc;
    CObject _hintCard;
    static Action<bool> bhv;

    /// <summary>
    /// Per-suit text records of the tableau cards chosen by a random deal, appended to during the
    /// second deal pass.
    /// </summary>
    System.Text.StringBuilder _diaSb = new System.Text.StringBuilder();
    System.Text.StringBuilder _spadeSb = new System.Text.StringBuilder();
    System.Text.StringBuilder _heartSb = new System.Text.StringBuilder();
    System.Text.StringBuilder _cloverSb = new System.Text.StringBuilder();
    /// <summary>
    /// Snapshot of the opening deal taken by SaveRetryInfo: 28 tableau entries in deal order, then
    /// 24 stock entries. RetryCallBack replays it.
    /// </summary>
    public List<RETRY_INFO> RetryCardInfo { get { return _reTryCardInfo; } }
    List<RETRY_INFO> _reTryCardInfo = new List<RETRY_INFO>();
    public List<CCard> AppearCardList { get { return _appearCardList; } }
    public List<CCard> UpCardBaseList { get { return _upCardBaseList; } }
    public List<CCard> CardBaseList { get { return _cardBaseList; } }
    public List<CCard> WholeCardList { get { return _wholeCardList; } }
    public List<CCard>[] LineCardList { get { return _lineCardList; } }
    public List<CCard>[] ResultCardList { get { return _resultCardList; } }
    public int[] CardLineCount { get { return _cardLineCount; } }
    public Stack<MOVE_INFO> MoveInfoStack { get { return _moveInfoStack; } }
    public CCard _appear1Card { get; private set; }
    public CCard _appear2Card { get; private set; }
    public Stack<CCard> Appear3Card { get { return _appear3Card; } }

    /// <summary>
    /// Set through SetCanAppearCard; every deal, retry and restore sets it to true.
    /// </summary>
    public bool _canAppearCard { get; private set; }
    /// <summary>
    /// One-shot gate for CheckAutoMove: the first call clears it, and AutoCheckComplte opens it
    /// again.
    /// </summary>
    public bool _canAutoCheckClick { get; private set; }
    /// <summary>
    /// Becomes true once every tableau card is face up (see AutoCompleteCheck). After that,
    /// MoveCardList looks for the win instead of offering auto-complete again.
    /// </summary>
    public bool _gameClear { get; private set; }
    public bool _isAutoCompleteBtnOn { get; private set; }
    /// <summary>
    /// Cards turned by the last three-card draw (1 to 3); MinuseAppearThreeCardCount lowers it one
    /// at a time.
    /// </summary>
    public int _appearThreeCardCount { get; private set; }
    /// <summary>
    /// Undo animations still counted as running. ClickUndo and ClickHint refuse to start while it
    /// is above zero, UndoCompleteThree lowers it, and MoveCardList skips tableau/foundation
    /// scoring while it is nonzero.
    /// </summary>
    public int _canUndoCount { get; private set; }
    public int _autoCompleteCount { get; private set; }
    public bool _isHIntPlay { get; private set; }
    public int _clickCardIndex { get; private set; }
    /// <summary>
    /// True while a stock reset, undo, shuffle or auto-complete move is animating. ResetAppearCard,
    /// ClickUndo, ClickShuffle and ClickHint all return early while it is set.
    /// </summary>
    public bool _isCardProcessing { get; private set; }
    /// <summary>
    /// Balance of SetCardPushPull(true) and SetCardPushPull(false) calls; GameClearProc waits for
    /// it to return to zero between moves.
    /// </summary>
    public int _isCardPushPullCount { get; private set; }
    /// <summary>
    /// One counter per pass through the stock, counting cards played from the waste.
    /// ResetAppearCard charges 40 points for a pass that ends at 0. Every deal starts it as [0].
    /// </summary>
    public List<int> IsMoveOneMoreCard { get { return _isMoveOneMoreCard; } }
    /// <summary>
    /// True from the start of a deal or retry until its deal animation has finished.
    /// </summary>
    public bool _isCardShuffle { get; private set; }
    /// <summary>
    /// Shuffles used in this game; saved with the game and restored by StartSavedGame.
    /// </summary>
    public int _clickShuffleCount { get; private set; }
    public int _moveCount { get; private set; }
    public bool _isInGame { get; private set; }
    /// <summary>
    /// True while a full-screen ad or a shuffle runs; it changes back only through SetNoPause.
    /// </summary>
    public bool _noPause { get; private set; }

    public int _gameToken { get; private set; }
    /// <summary>
    /// The column and foundation lists are allocated first because every deal, restore and lookup
    /// indexes them. SwitchCardPos runs last with empty card lists, so here it only places the
    /// layout anchors and saves the choice.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < _lineCardList.Length; ++i)
            _lineCardList[i] = new List<CCard>(_maxOneLineCount);
        for (int i = 0; i < _resultCardList.Length; ++i)
            _resultCardList[i] = new List<CCard>(_oneKindCardCount);

        LoadCompleteDeck();
        SetClickCardIndex();
        SetGameLevel();
        SwitchCardPos(SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos);
    }
    /// <summary>
    /// Which deck resource file was loaded for each game kind (1 to 50), and which record of that
    /// file the current game was dealt from.
    /// </summary>
    public int _oneCardRandomIndex { get; private set; }
    public int _threeCardRandomIndex { get; private set; }
    public int _oneCardGameNumber { get; private set; }
    public int _threeCardGameNumber { get; private set; }
    /// <summary>
    /// Loads one randomly numbered text resource for each game kind; Random.Range(1, 51) on
    /// integers gives 1 to 50. Each file is split on '@' into deck records, and each record is
    /// stripped of newlines, carriage returns and tabs before CompleteCardDeckList parses it. The
    /// resource must exist, because its text is read without a null check. GameStartCallBack
    /// removes every record it deals, so a record is used at most once per load.
    /// </summary>
    void LoadCompleteDeck()
    {
        _oneCardRandomIndex = UnityEngine.Random.Range(1, 51);
        _sb.Length = 0;
        _sb.AppendFormat("Deck/OneCard/{0}", _oneCardRandomIndex);
        TextAsset textFile = Resources.Load(_sb.ToString(), typeof(TextAsset)) as TextAsset;

        string[] ss = textFile.ToString().Split('@');

        CompleteCardDeckList completeDeck = new CompleteCardDeckList();
        for (int j = 0; j < ss.Length; j++)
        {
            _sb.Length = 0;
            _sb.Append(ss[j].Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty));
            completeDeck = new CompleteCardDeckList(_sb);
            _oneCompleteDeckList.Add(completeDeck);
        }

        _threeCardRandomIndex = UnityEngine.Random.Range(1, 51);

        _sb.Length = 0;
        _sb.AppendFormat("Deck/ThreeCard/{0}", _threeCardRandomIndex);
        textFile = Resources.Load(_sb.ToString(), typeof(TextAsset)) as TextAsset;

        ss = textFile.ToString().Split('@');

        for (int j = 0; j < ss.Length; j++)
        {
            _sb.Length = 0;
            _sb.Append(ss[j].Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty));

            completeDeck = new CompleteCardDeckList(_sb);
            _threeCompleteDeckList.Add(completeDeck);
        }
    }

    public void SetGameStartToken(int token)
    {
        _gameToken = token;
    }

    /// <summary>
    /// Uses the level rows already fetched into FireBaseDatabaseManager when that list is not
    /// empty. Otherwise it queries the local level table for _ageLevel + 1 (clamped to at least 0).
    /// Each row's columns A, B and C become one int[3] in _gameLevel, which GetRandomInfo later
    /// reads as roll thresholds.
    /// </summary>
    void SetGameLevel()
    {
        if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._gameLevelData.Count > 0)
        {
            _gameLevel = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._gameLevelData;
            return;
        }

        List<Hashtable> list = SingletonMonoBehaviour<GameData>.Instance.GetGameData(string.Format("select * from level where level = '{0}'",
            Mathf.Max(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel + 1, 0)));

        for (int i = 0; i < list.Count; ++i)
        {
            int[] arr = new int[3];
            arr[0] = Convert.ToInt32(list[i]["A"].ToString());
            arr[1] = Convert.ToInt32(list[i]["B"].ToString());
            arr[2] = Convert.ToInt32(list[i]["C"].ToString());
            _gameLevel.Add(arr);
        }
    }

    /// <summary>
    /// Sprite names are built from the selected age kind's integer value. For example, value 2
    /// gives "2_Refresh", "2_A" and "2_K", and every ace sprite and every king sprite gets the same
    /// name.
    /// </summary>
    public void SetFixedCardSpr()
    {
        int index = FastEnumConvert.ToInt32(SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind);

        _sb.Length = 0;
        _sb.AppendFormat("{0}_Refresh", index);
        _refreshSpr.spriteName = _sb.ToString();
        _sb.Length = 0;

        _sb.AppendFormat("{0}_A", index);
        for (int i = 0; i < _aSpr.Length; ++i)
            _aSpr[i].spriteName = _sb.ToString();

        _sb.Length = 0;
        _sb.AppendFormat("{0}_K", index);
        for (int i = 0; i < _kSpr.Length; ++i)
            _kSpr[i].spriteName = _sb.ToString();
    }

    /// <summary>
    /// Hides every card, deletes the saved game and stops a running hint. The card lists keep their
    /// references until the next deal clears them.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < _wholeCardList.Count; ++i)
            _wholeCardList[i].ObjectOff();

        SingletonMonoBehaviour<StageManager>.Instance._gameSaveData.DeleteData();

        SetHintPlay(false);
    }

    public void LoadPreSavedGame()
    {
        StartSavedGame();
    }

    /// <summary>
    /// Rebuilds a game from StageManager's GameSaveData. It takes 52 pooled cards in saved order
    /// and restores each card's data. Parents are linked in a second pass, because a card's parent
    /// may come later in the saved order. List memberships are stored as card _index values and
    /// resolved by linear search, so each saved index must match one restored card. Counters, the
    /// undo stack and base colliders are restored last, then the stage is set to PLAY.
    /// </summary>
    void StartSavedGame()
    {
        _isInGame = true;

        SwitchWinningCount(false, false);
        _isCardPushPullCount = 0;
        _isAutoCompleteBtnOn = false;
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();
        SingletonMonoBehaviour<SoundManager>.Instance.InitNoteClip();
        SetCardProcessing(false);
        SetClickCardIndex();
        SingletonMonoBehaviour<StageManager>.Instance.SetGameGiveUp();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchGameButtons(true, true);
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBestScore();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBottomButtons();
        GameSaveData gameSaveData = SingletonMonoBehaviour<StageManager>.Instance._gameSaveData;

        // The flat lists are emptied before refilling; the column and foundation lists are only
        // appended to further down.
        _wholeCardList.Clear();
        _appear1Card = null; _appear2Card = null; _appear3Card.Clear();

        _wholeCardList.Clear(); _appearCardList.Clear(); _upCardBaseList.Clear(); _cardBaseList.Clear();
        _randomList.Clear(); _heartList.Clear(); _diamondList.Clear(); _spadeList.Clear(); _cloverList.Clear();
        _moveInfoStack.Clear();
        _moveCount = gameSaveData._moveCount;
        CCard card = null;
        for (int i = 0; i < _cardCount; ++i)
        {
            // _wholeCardInfo must hold at least 52 entries, one per pooled card taken.
            SAVE_CARD_INFO savedInfo = gameSaveData._wholeCardInfo[i];
            card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
            card.SetSavedData(savedInfo);

            _wholeCardList.Add(card);
        }

        for (int i = 0; i < _cardCount; ++i)
        {
            SAVE_CARD_INFO savedInfo = gameSaveData._wholeCardInfo[i];
            card = _wholeCardList[i];

            // -1 means the card has no parent card and sits directly on a base.
            if (savedInfo._parentCardIndex != -1)
            {
                for (int j = 0; j < _wholeCardList.Count; ++j)
                {
                    if (_wholeCardList[j]._index == savedInfo._parentCardIndex)
                    {
                        card.SetParent(_wholeCardList[j]);
                        break;
                    }
                }
            }
            // A card can also be parented to a column base or a foundation base. CARD_LINE.NONE
            // means neither, and the enum's integer value doubles as the base index.
            if (savedInfo._basePosLine != CARD_LINE.NONE)
                card.SetParent(_botBase[FastEnumConvert.ToInt32(savedInfo._basePosLine)], CARD_POSITION.BOTTOM);

            if (savedInfo._resultPosLine != CARD_LINE.NONE)
                card.SetParent(_upBase[FastEnumConvert.ToInt32(savedInfo._resultPosLine)], CARD_POSITION.RESULT);

            _wholeCardList[i] = card;
        }
        
        for (int i = 0; i < gameSaveData._appearCardList.Count; ++i)
        {
            for (int j = 0; j < _wholeCardList.Count; ++j)
            {
                if (gameSaveData._appearCardList[i] == _wholeCardList[j]._index)
                {
                    // Stock cards are snapped to the face-down stock position; the waste-slot
                    // loops below move the drawn ones to their slots.
                    _wholeCardList[j]._transform.position = _backCardPos.position;
                    _appearCardList.Add(_wholeCardList[j]);
                    break;
                }
            }
        }
        for (int i = 0; i < gameSaveData._upCardBaseList.Count; ++i)
        {
            for (int j = 0; j < _wholeCardList.Count; ++j)
            {
                if (gameSaveData._upCardBaseList[i] == _wholeCardList[j]._index)
                {
                    _upCardBaseList.Add(_wholeCardList[j]);
                    break;
                }
            }
        }
        for (int i = 0; i < gameSaveData._cardBaseList.Count; ++i)
        {
            for (int j = 0; j < _wholeCardList.Count; ++j)
            {
                if (gameSaveData._cardBaseList[i] == _wholeCardList[j]._index)
                {
                    _cardBaseList.Add(_wholeCardList[j]);
                    break;
                }
            }
        }

        // The saved list is pushed in order, so its last element ends on top and is the first move
        // undone; the save must therefore list moves oldest first.
        for (int i = 0; i < gameSaveData._moveInfoStack.Count; ++i)
            _moveInfoStack.Push(gameSaveData._moveInfoStack[i]);

        // -1 marks an empty waste slot.
        if (gameSaveData._appear1Card != -1)
        {
            for (int j = 0; j < _wholeCardList.Count; ++j)
            {
                if (gameSaveData._appear1Card == _wholeCardList[j]._index)
                {
                    _wholeCardList[j]._transform.position = _appearCardPoses[0].position;
                    _appear1Card = _wholeCardList[j];
                }
            }
        }
        if (gameSaveData._appear2Card != -1)
        {
            for (int j = 0; j < _wholeCardList.Count; ++j)
            {
                if (gameSaveData._appear2Card == _wholeCardList[j]._index)
                {
                    _wholeCardList[j]._transform.position = _appearCardPoses[1].position;
                    _appear2Card = _wholeCardList[j];
                }
            }
        }
        // Pushed in saved order, so the last saved entry ends on top of the slot-3 pile and is the
        // next to move up.
        for (int i = 0; i < gameSaveData._appear3Card.Count; ++i)
        {
            for (int j = 0; j < _wholeCardList.Count; ++j)
            {
                if (gameSaveData._appear3Card[i] == _wholeCardList[j]._index)
                {
                    _wholeCardList[j]._transform.position = _appearCardPoses[2].position;
                    _appear3Card.Push(_wholeCardList[j]);
                    break;
                }
            }
        }

        for (int i = 0; i < gameSaveData._lineCardList.Length; ++i)
        {
            for (int j = 0; j < gameSaveData._lineCardList[i].Count; ++j)
            {
                for (int k = 0; k < _wholeCardList.Count; ++k)
                {
                    if (_wholeCardList[k]._index == gameSaveData._lineCardList[i][j])
                    {
                        _lineCardList[i].Add(_wholeCardList[k]);
                        break;
                    }
                }
            }
        }
        
        for (int i = 0; i < gameSaveData._resultCardList.Length; ++i)
        {
            for (int j = 0; j < gameSaveData._resultCardList[i].Count; ++j)
            {
                for (int k = 0; k < _wholeCardList.Count; ++k)
                {
                    if (_wholeCardList[k]._index == gameSaveData._resultCardList[i][j])
                    {
                        _resultCardList[i].Add(_wholeCardList[k]);
                        break;
                    }
                }
            }
        }

        // These are reference types, so assigning them shares the save data's own list and array
        // instead of copying them.
        _reTryCardInfo = gameSaveData._retryData;
        _isMoveOneMoreCard = gameSaveData._isMoveOneMoreCard;
        _cardLineCount = gameSaveData._cardLineCount;

        _gameClear = false; _canAutoCheckClick = true; _canAppearCard = true;
        _appearThreeCardCount = gameSaveData._appearThreeCardCount;
        _canUndoCount = gameSaveData._canUndoCount;

        _currentAppearIndex = gameSaveData._currentAppearIndex;
        _currentClickCardIndex = gameSaveData._currentClickCardIndex;

        // Restores which column bases accept a card; _botBaseCollider needs one entry per column
        // base.
        for (int i = 0; i < _botBase.Length; ++i)
            _botBase[i].SwitchCollider(gameSaveData._botBaseCollider[i]);

        _clickShuffleCount = gameSaveData._clickShuffleCount;
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLobbyUI();
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.PLAY);
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchDoublePoint();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventIcon();
        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(false);
        SingletonMonoBehaviour<StageManager>.Instance.CanSaveGame(true);
        SingletonMonoBehaviour<IngameUIController>.Instance.OffBestScore();

        SingletonMonoBehaviour<IngameUIController>.Instance.CheckBtnColor();
        // The streak badge is shown only for a streak of 2 or more.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint >= 2)
            SwitchWinningCount(true, false);
    }

    public void ReStart()
    {
        GameStart(true);
    }

    public void CardRemove()
    {
        for (int i = 0; i < _wholeCardList.Count; ++i)
            _wholeCardList[i].ObjectOff();
    }

    /// <summary>
    /// Prepares special cards for a random deal from the current level row: kings for some suits at
    /// stock slots, an ace for a tableau slot, and an ace for a late stock slot. It expects
    /// _randomList to hold 0..51 (suit = value / 13: 0 heart, 1 spade, 2 diamond, 3 clover) and
    /// each suit list to hold ranks 0..12 in order, as GameStartCallBack fills them. The chosen
    /// ranks are removed from those lists, so the deal cannot draw them again.
    /// </summary>
    void GetRandomInfo()
    {
        // _ageLevel indexes _gameLevel directly, clamped at 0, so _gameLevel needs more rows than
        // _ageLevel.
        _cardCreateRandomInfo = _gameLevel[Mathf.Max(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel, 0)];

        POOL_NAME poolName = POOL_NAME.HEART;
        int aKindIndex = -1, bKindIndex = -1, randomCardNum = 0;

        _cCard.Clear();
        _cCardPoolName.Clear();
        _xC.Clear();

        int temp = 0, value = 0;
        // One roll per suit. temp steps through 0, 13, 26 and 39, so temp / 13 names the suit and
        // temp itself is that suit's first entry in _randomList.
        for (int i = 0; i < 4; ++i)
        {
            if (UnityEngine.Random.Range(0, 99) < _cardCreateRandomInfo[2])
            {
                // Random.Range(0, 19) gives stock slot 0 to 18. The loop redraws until the slot is
                // not already held by another king.
                value = UnityEngine.Random.Range(0, 19);

                bool isContain = false;
                if (_xC.Count > 0)
                {
                    while (!isContain)
                    {
                        isContain = true;
                        for (int j = 0; j < _xC.Count; j++)
                        {
                            if (_xC[j] == value)
                            {
                                isContain = false;
                                break;
                            }
                        }
                        if (!isContain)
                            value = UnityEngine.Random.Range(0, 19);
                    }
                }

                _xC.Add(value);

                switch (temp / _oneKindCardCount)
                {
                    case 0:
                        poolName = POOL_NAME.HEART;
                        // Removing the last element takes rank index 12, the king, while the suit
                        // list is still in its filled order.
                        _heartList.RemoveAt(_heartList.Count - 1);
                        break;
                    case 1:
                        poolName = POOL_NAME.SPADE;
                        _spadeList.RemoveAt(_spadeList.Count - 1);
                        break;
                    case 2:
                        poolName = POOL_NAME.DIAMOND;
                        _diamondList.RemoveAt(_diamondList.Count - 1);
                        break;
                    case 3:
                        poolName = POOL_NAME.CLOVER;
                        _cloverList.RemoveAt(_cloverList.Count - 1);
                        break;
                }

                _cCard.Add((CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD));
                _cCardPoolName.Add(poolName);
                // Removes one entry of that suit from _randomList, so the random deal draws one
                // fewer card of the suit.
                for (int j = 0; j < _randomList.Count; ++j)
                {
                    if (_randomList[j] == temp)
                    {
                        _randomList.RemoveAt(j);
                        break;
                    }
                }
                temp += _oneKindCardCount;
            }
        }

        if (UnityEngine.Random.Range(0, 99) < _cardCreateRandomInfo[0])
        {
            // _xA is a column 0 to 6 and _yA a row from max(_xA - 2, 0) to _xA, so the ace lands
            // in one of the column's top three rows. For example, _xA = 4 gives row 2, 3 or 4, and
            // row 4 is that column's face-up top.
            _xA = UnityEngine.Random.Range(0, 7);
            _yA = UnityEngine.Random.Range(Mathf.Max(_xA - 2, 0), _xA + 1);

            // The suit is drawn in proportion to the entries of each suit still in _randomList.
            // RemoveAt(0) takes rank index 0, the ace.
            randomCardNum = UnityEngine.Random.Range(0, _randomList.Count);

            switch (_randomList[randomCardNum] / _oneKindCardCount)
            {
                case 0:
                    poolName = POOL_NAME.HEART;
                    _heartList.RemoveAt(0);
                    aKindIndex = 0;
                    break;
                case 1:
                    poolName = POOL_NAME.SPADE;
                    _spadeList.RemoveAt(0);
                    aKindIndex = 1;
                    break;
                case 2:
                    poolName = POOL_NAME.DIAMOND;
                    _diamondList.RemoveAt(0);
                    aKindIndex = 2;
                    break;
                case 3:
                    poolName = POOL_NAME.CLOVER;
                    _cloverList.RemoveAt(0);
                    aKindIndex = 3;
                    break;
            }

            _aCard = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
            _aCardPoolName = poolName;
            _randomList.RemoveAt(randomCardNum);
        }

        if (UnityEngine.Random.Range(0, 99) < _cardCreateRandomInfo[1])
        {
            // Random.Range(20, 24) gives stock slot 20 to 23.
            _xB = UnityEngine.Random.Range(_maxOneLineCount, _appearCardCount);

            randomCardNum = UnityEngine.Random.Range(0, _randomList.Count);

            bKindIndex = _randomList[randomCardNum] / _oneKindCardCount;
            // Redraws until the suit differs from the tableau ace's. With no tableau ace,
            // aKindIndex stays -1 and the first draw stands.
            while (bKindIndex == aKindIndex)
            {
                randomCardNum = UnityEngine.Random.Range(0, _randomList.Count);
                bKindIndex = _randomList[randomCardNum] / _oneKindCardCount;
            }
            switch (bKindIndex)
            {
                case 0:
                    poolName = POOL_NAME.HEART;
                    _heartList.RemoveAt(0);
                    break;
                case 1:
                    poolName = POOL_NAME.SPADE;
                    _spadeList.RemoveAt(0);
                    break;
                case 2:
                    poolName = POOL_NAME.DIAMOND;
                    _diamondList.RemoveAt(0);
                    break;
                case 3:
                    poolName = POOL_NAME.CLOVER;
                    _cloverList.RemoveAt(0);
                    break;
            }

            _bCard = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
            _bCardPoolName = poolName;
            _randomList.RemoveAt(randomCardNum);
        }
    }

    /// <summary>
    /// Sets the streak widget's anchor offsets. Raised means top 280 with bottom 180 on the
    /// _isIphoneX layout or -20 elsewhere. Lowered means top 160/bottom 60 on that layout, or top
    /// 80/bottom -20 elsewhere. ResetAnchors then applies them.
    /// </summary>
    void UpDownWinningWidget(bool value)
    {
        if (value)
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX)
            {
                _winningWidge.bottomAnchor.absolute = 180;
                _winningWidge.topAnchor.absolute = 280;
                _winningWidge.ResetAnchors();
            }
            else
            {
                _winningWidge.bottomAnchor.absolute = -20;
                _winningWidge.topAnchor.absolute = 280;
                _winningWidge.ResetAnchors();
            }
        }
        else
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._isIphoneX)
            {
                _winningWidge.bottomAnchor.absolute = 60;
                _winningWidge.topAnchor.absolute = 160;
                _winningWidge.ResetAnchors();
            }
            else
            {
                _winningWidge.bottomAnchor.absolute = -20;
                _winningWidge.topAnchor.absolute = 80;
                _winningWidge.ResetAnchors();
            }
        }
    }

    /// <summary>
    /// Shows or hides the streak badge. When shown, the count is formatted with group separators:
    /// 1234 becomes "1,234" under a culture that uses commas.
    /// </summary>
    public void SwitchWinningCount(bool value, bool isUp)
    {
        if (value)
        {
            UpDownWinningWidget(isUp);

            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);

            _winningLabel.text = _sb.ToString();
        }
        _winningObj.SetActive(value);
    }

    /// <summary>
    /// Starts a new deal after an optional full-screen ad; the deal itself happens in
    /// GameStartCallBack. isRestart only affects the popup shown after the deal animation.
    /// </summary>
    public void GameStart(bool isRestart = false)
    {
        SingletonMonoBehaviour<StageManager>.Instance.SwitchShareCamera(false);
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchDoublePoint();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventIcon();
        SwitchWinningCount(false, false);
        _isRestart = isRestart;
        StartCoroutine(FullAdShow(GameStartCallBack));
    }

    /// <summary>
    /// Resets all game state and deals a new table. It first chooses the game kind, returns the old
    /// cards to the pool and clears every list. It then deals either a prebuilt deck record for
    /// that kind or a random deal shaped by SetCardLevel. Finally it snapshots the opening for
    /// ReTry and starts the deal animation.
    /// </summary>
    private void GameStartCallBack()
    {
        // A paused stage is unpaused before the new deal begins.
        if (SingletonMonoBehaviour<StageManager>.Instance._isPause)
            SingletonMonoBehaviour<StageManager>.Instance.SetPause();

        _isInGame = true;
        _isAutoCompleteBtnOn = false; _isAutoCompleteYes = false;
        _currentClickCardIndex = 0; _moveCount = 0; _clickShuffleCount = 0;
        _isCardPushPullCount = 0;
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();

        // Stays true until CardBotAppearProc finishes the deal animation.
        _isCardShuffle = true;

        SingletonMonoBehaviour<SoundManager>.Instance.InitNoteClip();
        SetCardProcessing(false);
        SetClickCardIndex();
        _isHIntPlay = false;

        SingletonMonoBehaviour<UIVillage>.Instance.SetCurrentSelectedAge((ingame) =>
        {
            SingletonMonoBehaviour<IngameUIController>.Instance.CheckBtnColor();
        });
        SingletonMonoBehaviour<StageManager>.Instance.InitShareClick();
        SingletonMonoBehaviour<IngameUIController>.Instance.InitScore();
        SingletonMonoBehaviour<IngameUIController>.Instance.InitTime();

        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchGameButtons(true, true);
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBestScore();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchBottomButtons();

        // Three-card mode is the default. The previous game kind is kept only when the card-switch
        // item is owned or a new-game card change is pending.
        if (!SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem && !SingletonMonoBehaviour<UINewGameCardChange>.Instance._isNewGameCardChange)
            SingletonMonoBehaviour<StageManager>.Instance._gameKind = GAME_KIND.THREE;
        else
            SingletonMonoBehaviour<StageManager>.Instance._gameKind = SingletonMonoBehaviour<GameManager>.Instance._playData._preGameKind;

        SingletonMonoBehaviour<UINewGameCardChange>.Instance.InitIsNewGameChange();

        _gameClear = false; _canAutoCheckClick = _canAppearCard = true;
        _currentAppearIndex = _canUndoCount = _appearThreeCardCount = 0;

        // Cards of the old game are returned with ObjectOff while the lists still reference them;
        // the lists are cleared right after.
        for (int i = 0; i < _wholeCardList.Count; ++i)
            _wholeCardList[i].ObjectOff();
        _upLineCardList.Clear(); _bottomLineCardList.Clear(); _shuffleList.Clear();
        _appear1Card = null; _appear2Card = null; _appear3Card.Clear();
        _wholeCardList.Clear(); _appearCardList.Clear(); _upCardBaseList.Clear(); _cardBaseList.Clear();
        _randomList.Clear(); _heartList.Clear(); _diamondList.Clear(); _spadeList.Clear(); _cloverList.Clear();
        _moveInfoStack.Clear(); _reTryCardInfo.Clear();
        _isMoveOneMoreCard.Clear();
        // The first pass through the stock starts with its own played-card counter.
        _isMoveOneMoreCard.Add(0);
        for (int i = 0; i < _lineCardList.Length; ++i)
            _lineCardList[i].Clear();
        for (int i = 0; i < _resultCardList.Length; ++i)
            _resultCardList[i].Clear();
        // Foundations start empty, so their bases take drops; column bases are off because every
        // column is about to receive cards.
        for (int i = 0; i < _upBase.Length; ++i)
        {
            _upBase[i].SwitchCollider(true);
            _upBase[i].Init();
        }
        for (int i = 0; i < _botBase.Length; ++i)
            _botBase[i].SwitchCollider(false);

        // A prebuilt deck is used while any record remains for the chosen kind; otherwise the
        // random deal below runs.
        bool isCompleteCardInfoAny = false;
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
        {
            case GAME_KIND.ONE:
                if (_oneCompleteDeckList.Count > 0)
                    isCompleteCardInfoAny = true;
                break;
            case GAME_KIND.THREE:
                if (_threeCompleteDeckList.Count > 0)
                    isCompleteCardInfoAny = true;
                break;
        }

        if (isCompleteCardInfoAny)
        {
            int completeDeckIndex = 0;
            CCard card = null;
            int count = 0;
            CompleteCardDeckList completeDeckInfo = new CompleteCardDeckList();
            switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
            {
                case GAME_KIND.ONE:
                    // The chosen record is removed so it is not dealt again until decks are
                    // reloaded, and the play data records that a prebuilt deck was used.
                    _oneCardGameNumber = completeDeckIndex = UnityEngine.Random.Range(0, _oneCompleteDeckList.Count);
                    completeDeckInfo = _oneCompleteDeckList[completeDeckIndex];
                    _oneCompleteDeckList.RemoveAt(completeDeckIndex);
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetCompleteOneCard(1);
                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                    break;
                case GAME_KIND.THREE:
                    _threeCardGameNumber = completeDeckIndex = UnityEngine.Random.Range(0, _threeCompleteDeckList.Count);
                    completeDeckInfo = _threeCompleteDeckList[completeDeckIndex];
                    _threeCompleteDeckList.RemoveAt(completeDeckIndex);
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetCompleteThreeCard(1);
                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                    break;
            }

            // Deals row by row: row j puts one card in each column j..6, so columns end with 1 to
            // 7 cards (28 in all) and _cardLineCount ends as {1,...,7}. count walks the record's
            // entries 0 to 27 here and 28 to 51 for the stock. The record's card numbers are used
            // as stored, with no +1.
            _cardLineCount = new int[]{ 0, 0, 0, 0, 0, 0, 0};

            for (int j = 0; j < 7; ++j)
            {
                for (int i = j; i < 7; ++i)
                {
                    ++_cardLineCount[i];
                    card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
                    card.SetPosition(_cardBasePoses[i].localPosition, count, completeDeckInfo._dataList[count]._cardNum, completeDeckInfo._dataList[count]._poolName);
                    _cardBaseList.Add(card);
                    _wholeCardList.Add(card);
                    ++count;
                }
            }

            // Second pass in the same order. A card's parent is the card one row down in the same
            // column, found by subtracting num, the length of the previous row. Row 1, column 1 is
            // entry 7, and its parent is 7 - 6 = 1 (row 0, column 1). Row 2, column 2 is entry 13,
            // and its parent is 13 - 5 = 8. Row 0 cards parent to the column bases.
            int num = 7;
            completeDeckIndex = 0;
            for (int j = 0; j < 7; ++j)
            {
                for (int i = j; i < 7; ++i)
                {
                    card = _cardBaseList[completeDeckIndex];

                    // Only the last row of each column is face up and active. Column 3 holds 4
                    // cards, so rows 0 to 2 are BACK and row 3 is FRONT.
                    if (j < _cardLineCount[i] - 1)
                    {
                        card.SetStatus(CARD_STATUS.BACK, CARD_POSITION.BOTTOM, (CARD_LINE)i);
                        card.SetActiveCard(false);
                        card.SetDepth(card._depth);
                    }
                    else
                    {
                        card.SetStatus(CARD_STATUS.FRONT, CARD_POSITION.BOTTOM, (CARD_LINE)i);
                        card.SetActiveCard(true);
                        card.SetDepth(card._depth);
                    }

                    if (j > 0)
                        card.SetStartGameParent(_cardBaseList[completeDeckIndex - num]);
                    else
                        card.SetStartGameParent(_botBase[i]);

                    _lineCardList[i].Add(card);
                    ++completeDeckIndex;
                }
                --num;
            }

            // The 24 stock cards start face down at the stock position with depths 4, 8, ..., 96.
            // Later entries draw above earlier ones and are drawn first.
            for (int j = 0; j < _appearCardCount; ++j)
            {
                card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
                card.SetPosition(_backCardPos.localPosition, count, completeDeckInfo._dataList[count]._cardNum, completeDeckInfo._dataList[count]._poolName);
                card.SetStatus(CARD_STATUS.BACK, CARD_POSITION.TOP, cardline: CARD_LINE.ONE);
                card.SetActiveCard(false);
                card.SetDepth((j + 1) * 4);
                _appearCardList.Add(card);
                _wholeCardList.Add(card);
                ++count;
            }
        }
        else
        {
            // Random deal: _randomList 0..51 chooses the suit (value / 13), and each suit list
            // 0..12 holds that suit's ranks still free. A card's rank is its list value + 1.
            for (int i = 0; i < _cardCount; ++i)
            {
                _randomList.Add(i);
            }
            for (int i = 0; i < _oneKindCardCount; i++)
            {
                _heartList.Add(i);
                _diamondList.Add(i);
                _spadeList.Add(i);
                _cloverList.Add(i);
            }

            int randomIndex = 0, cardNum = 0;
            CCard card = null;
            POOL_NAME poolname = POOL_NAME.HEART;
            int completeDeckIndex = 0;
            int spaceCount = 0;

            _cardLineCount = new int[] { 0, 0, 0, 0, 0, 0, 0 };

            for (int i = 0; i < 7; ++i)
            {
                for (int j = i; j < 7; ++j)
                {
                    ++_cardLineCount[j];

                    // The prepared tableau ace replaces the random draw at column _xA, row _yA;
                    // cardNum 0 becomes rank 1 below.
                    if (_xA == j && _yA == i && _aCard != null)
                    {
                        cardNum = 0;
                        card = _aCard;
                        poolname = _aCardPoolName;
                    }
                    else
                    {
                        // A suit is picked in proportion to the _randomList entries left for it,
                        // then a rank uniformly from that suit's free ranks. Both picks are
                        // removed, so no card is dealt twice.
                        randomIndex = UnityEngine.Random.Range(0, _randomList.Count);
                        switch (_randomList[randomIndex] / _oneKindCardCount)
                        {
                            case 0:
                                poolname = POOL_NAME.HEART;
                                completeDeckIndex = UnityEngine.Random.Range(0, _heartList.Count);
                                cardNum = _heartList[completeDeckIndex];
                                _heartList.RemoveAt(completeDeckIndex);
                                break;
                            case 1:
                                poolname = POOL_NAME.SPADE;
                                completeDeckIndex = UnityEngine.Random.Range(0, _spadeList.Count);
                                cardNum = _spadeList[completeDeckIndex];
                                _spadeList.RemoveAt(completeDeckIndex);
                                break;
                            case 2:
                                poolname = POOL_NAME.DIAMOND;
                                completeDeckIndex = UnityEngine.Random.Range(0, _diamondList.Count);
                                cardNum = _diamondList[completeDeckIndex];
                                _diamondList.RemoveAt(completeDeckIndex);
                                break;
                            case 3:
                                poolname = POOL_NAME.CLOVER;
                                completeDeckIndex = UnityEngine.Random.Range(0, _cloverList.Count);
                                cardNum = _cloverList[completeDeckIndex];
                                _cloverList.RemoveAt(completeDeckIndex);
                                break;
                        }
                        card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
                        _randomList.RemoveAt(randomIndex);
                    }
                    // spaceCount gives every card a running index, 0 to 27 here and 28 to 51 for
                    // the stock.
                    card.SetPosition(_cardBasePoses[j].localPosition, spaceCount, cardNum + 1, poolname);
                    _cardBaseList.Add(card);
                    _wholeCardList.Add(card);
                    ++spaceCount;
                }
            }

            int num = 7;
            randomIndex = 0;
            for (int i = 0; i < 7; ++i)
            {
                for (int j = i; j < 7; ++j)
                {
                    card = _cardBaseList[randomIndex];

                    // Same two-pass layout as the prebuilt branch: row j's parent is found num
                    // entries back, and only each column's last row is face up.
                    switch (card._poolName)
                    {
                        case POOL_NAME.SPADE:
                            _spadeSb.AppendFormat("kind = {0}, cardNum = {1}\n", card._poolName.ToString(), card._cardNum);
                            break;
                        case POOL_NAME.DIAMOND:
                            _diaSb.AppendFormat("kind = {0}, cardNum = {1}\n", card._poolName.ToString(), card._cardNum);
                            break;
                        case POOL_NAME.CLOVER:
                            _cloverSb.AppendFormat("kind = {0}, cardNum = {1}\n", card._poolName.ToString(), card._cardNum);
                            break;
                        case POOL_NAME.HEART:
                            _heartSb.AppendFormat("kind = {0}, cardNum = {1}\n", card._poolName.ToString(), card._cardNum); break;
                    }


                    if (i < _cardLineCount[j] - 1)
                    {
                        card.SetStatus(CARD_STATUS.BACK, CARD_POSITION.BOTTOM, (CARD_LINE)j);
                        card.SetActiveCard(false);
                        card.SetDepth(card._depth);
                    }
                    else
                    {
                        card.SetStatus(CARD_STATUS.FRONT, CARD_POSITION.BOTTOM, (CARD_LINE)j);
                        card.SetActiveCard(true);
                        card.SetDepth(card._depth);
                    }

                    if (i > 0)
                        card.SetStartGameParent(_cardBaseList[randomIndex - num]);
                    else
                        card.SetStartGameParent(_botBase[j]);

                    _lineCardList[j].Add(card);
                    ++randomIndex;
                }
                --num;
            }

            // Each stock slot takes, in order of precedence, a prepared king (slot listed in _xC),
            // the prepared stock ace (slot _xB), or a random card.
            bool isGet = false;
            for (int i = 0; i < _appearCardCount; ++i)
            {
                isGet = false;
                for (int j = 0; j < _xC.Count; ++j)
                {
                    if (i == _xC[j])
                    {
                        // cardNum 12 becomes rank 13, the king.
                        cardNum = 12;
                        card = _cCard[j];
                        poolname = _cCardPoolName[j];
                        isGet = true;
                        break;
                    }
                }

                if (!isGet)
                {
                    if (i == _xB && _bCard != null)
                    {
                        cardNum = 0;
                        card = _bCard;
                        poolname = _bCardPoolName;
                    }
                    else
                    {
                        randomIndex = UnityEngine.Random.Range(0, _randomList.Count);

                        switch (_randomList[randomIndex] / _oneKindCardCount)
                        {
                            case 0:
                                poolname = POOL_NAME.HEART;
                                completeDeckIndex = UnityEngine.Random.Range(0, _heartList.Count);
                                cardNum = _heartList[completeDeckIndex];
                                _heartList.RemoveAt(completeDeckIndex);
                                break;
                            case 1:
                                poolname = POOL_NAME.SPADE;
                                completeDeckIndex = UnityEngine.Random.Range(0, _spadeList.Count);
                                cardNum = _spadeList[completeDeckIndex];
                                _spadeList.RemoveAt(completeDeckIndex);
                                break;
                            case 2:
                                poolname = POOL_NAME.DIAMOND;
                                completeDeckIndex = UnityEngine.Random.Range(0, _diamondList.Count);
                                cardNum = _diamondList[completeDeckIndex];
                                _diamondList.RemoveAt(completeDeckIndex);
                                break;
                            case 3:
                                poolname = POOL_NAME.CLOVER;
                                completeDeckIndex = UnityEngine.Random.Range(0, _cloverList.Count);
                                cardNum = _cloverList[completeDeckIndex];
                                _cloverList.RemoveAt(completeDeckIndex);
                                break;
                        }
                        card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);
                        _randomList.RemoveAt(randomIndex);
                    }
                }

                card.SetPosition(_backCardPos.localPosition, spaceCount, cardNum + 1, poolname);
                card.SetStatus(CARD_STATUS.BACK, CARD_POSITION.TOP, cardline: CARD_LINE.ONE);
                card.SetActiveCard(false);
                card.SetDepth((i + 1) * 4);
                _appearCardList.Add(card);
                _wholeCardList.Add(card);
                ++spaceCount;
            }

            // Only random deals pass through SetCardLevel; prebuilt deck records are dealt
            // unchanged.
            SetCardLevel();
        }

        // The retry snapshot is taken after every deal step and level change, so ReTry replays
        // this exact opening.
        SaveRetryInfo();

        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLobbyUI();
        // The prepared cards are forgotten so a later deal cannot reuse them.
        _aCard = null; _xA = 0; _yA = 0;
        _bCard = null; _xB = 0; _yB = 0;
        _cCard.Clear(); _xC.Clear();
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint >= 2)
            SwitchWinningCount(true, false);

        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("CardBotAppearProc");
        SingletonMonoBehaviour<IngameUIController>.Instance.OffBestScore();
    }

    /// <summary>
    /// Returns true if the opening has an immediate play. That means a column top that is an ace,
    /// or another column's top one rank lower in the opposite colour. It also counts a stock ace,
    /// or a stock card one rank lower in the opposite colour among the cards it checks. Every
    /// column must be non-empty, since each top is read without a count check.
    /// </summary>
    bool CardCompletePossible()
    {
        CCard srcCard = null, descCard = null;
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            srcCard = _lineCardList[i][_lineCardList[i].Count - 1];
            if (srcCard._cardNum == 1)
                return true;

            for (int j = 0; j < _lineCardList.Length; ++j)
            {
                if (i == j) continue;

                descCard = _lineCardList[j][_lineCardList[j].Count - 1];

                if (CheckValidCardPattern(srcCard._poolName, descCard._poolName))
                {
                    if (descCard._cardNum == srcCard._cardNum - 1)
                        return true;
                }
                else
                    continue;
            }

            for (int j = _appearCardList.Count - 1; j >= 0; --j)
            {
                descCard = _appearCardList[j];
                if (descCard._cardNum == 1)
                    return true;

                bool isCountAble = false;
                switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                {
                    case GAME_KIND.ONE:
                        isCountAble = true;
                        break;
                    case GAME_KIND.THREE:
                        // In three-card mode only indices divisible by 3 are checked (0, 3, 6,
                        // ...); one-card mode checks every stock card.
                        if (j % 3 == 0) isCountAble = true;
                        break;
                }

                if (isCountAble)
                {
                    if (CheckValidCardPattern(srcCard._poolName, descCard._poolName) &&
                        descCard._cardNum == srcCard._cardNum - 1)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Records the opening deal for ReTry. It writes 28 tableau entries in the same row-by-row
    /// order as the deal, then one entry per stock card. RetryCallBack reads the entries back in
    /// exactly this order, so the two loops must stay matched.
    /// </summary>
    void SaveRetryInfo()
    {
        CCard card = null;
        int count = 0;

        for (int i = 0; i < 7; ++i)
        {
            for (int j = i; j < 7; ++j)
            {
                RETRY_INFO info = new RETRY_INFO();
                card = _cardBaseList[count];

                info._index = card._index;
                info._cardLine = card._cardLine;
                info._cardNum = card._cardNum;
                info._depth = card._depth;
                info._poolName = card._poolName;
                info._position = card._position;
                info._status = card._status;
                // Rows above 0 store their parent card's _index; row 0 stores its column base
                // index j, with -1 in the other field.
                if (i > 0)
                {
                    info._parent = card._parentCard._index;
                    info._parentBase = -1;
                }
                else
                {
                    info._parentBase = j;
                    info._parent = -1;
                }

                _reTryCardInfo.Add(info);
                ++count;
            }
        }

        for (int i = 0; i < _appearCardList.Count; ++i)
        {
            card = _appearCardList[i];

            RETRY_INFO info = new RETRY_INFO();
            info._index = card._index;
            info._cardLine = card._cardLine;
            info._cardNum = card._cardNum;
            info._depth = card._depth;
            info._poolName = card._poolName;
            info._position = card._position;
            info._status = card._status;

            _reTryCardInfo.Add(info);
        }
    }

    /// <summary>
    /// Adjusts a random deal through four optional passes, each gated by a percentage from
    /// FireBaseDatabaseManager. Every change swaps two cards by giving each the
    /// SHUFFLE_BOTTOM_CARD_INDEX built from the other. It runs while the columns still hold their
    /// dealt 1 to 7 cards, which the fixed row and column indices below rely on.
    /// </summary>
    void SetCardLevel()
    {
        _changeIndex.Clear();
        SHUFFLE_BOTTOM_CARD_INDEX[] _tempShuffleInfos = new SHUFFLE_BOTTOM_CARD_INDEX[2];
        // Pass A: a column top below rank 7 may be swapped with the first card of rank 7 or higher
        // whose index is not in _changeIndex. The source's index is then added, so it is not
        // chosen as a later target.
        for (int i = 0; i < LineCardList.Length; ++i)
        {
            _shuffleSrc = _lineCardList[i][_lineCardList[i].Count - 1];
            if (UnityEngine.Random.Range(0, 100) <= SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._aPercentCount
                && _shuffleSrc._cardNum < 7)
            {
                _shuffleDesc = GetChangeCard_UpNumber(7);
                if (_shuffleDesc != null)
                {
                    _tempShuffleInfos[0] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleSrc);
                    _tempShuffleInfos[1] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleDesc);

                    _shuffleSrc.SetShuffleInfo(_tempShuffleInfos[1]);
                    _shuffleDesc.SetShuffleInfo(_tempShuffleInfos[0]);
                    _changeIndex.Add(_shuffleSrc._index);
                }
            }
        }

        // Pass B: tops are counted by colour, then each column top is given a colour from a
        // shuffled list.
        if (UnityEngine.Random.Range(0, 100) <= SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._bPercentCount)
        {
            int R = 0, B = 0;
            for (int i = 0; i < LineCardList.Length; ++i)
            {
                _shuffleSrc = _lineCardList[i][_lineCardList[i].Count - 1];
                switch (_shuffleSrc._poolName)
                {
                    case POOL_NAME.SPADE:
                    case POOL_NAME.CLOVER:
                        ++B;
                        break;
                    case POOL_NAME.DIAMOND:
                    case POOL_NAME.HEART:
                        ++R;
                        break;
                }
            }


            if (R - B != -1 || R - B != 1)
            {
                R = 0; B = 0;
                List<POOL_NAME> list = new List<POOL_NAME>(7);

                // Both branches fill exactly seven colours. The first always ends 4 red and 3
                // black in random order, the second 3 red and 4 black. A coin flip that finds its
                // colour full adds the other colour instead, and both colours are full only after
                // seven entries.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    for (int i = 0; i < 7; ++i)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            if (R < 4)
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.DIAMOND : POOL_NAME.HEART);
                                ++R;
                            }
                            else
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.SPADE : POOL_NAME.CLOVER);
                                ++B;
                            }
                        }
                        else
                        {
                            if (B < 3)
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.SPADE : POOL_NAME.CLOVER);
                                ++B;
                            }
                            else
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.DIAMOND : POOL_NAME.HEART);
                                ++R;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 7; ++i)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            if (R < 3)
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.DIAMOND : POOL_NAME.HEART);
                                ++R;
                            }
                            else
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.SPADE : POOL_NAME.CLOVER);
                                ++B;
                            }
                        }
                        else
                        {
                            if (B < 4)
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.SPADE : POOL_NAME.CLOVER);
                                ++B;
                            }
                            else
                            {
                                list.Add(UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.DIAMOND : POOL_NAME.HEART);
                                ++R;
                            }
                        }
                    }
                }

                // Each column top is swapped with the card of the same rank in the suit drawn for
                // it; suits are drawn without replacement, so the 4/3 colour split holds across
                // the seven tops.
                int changeList = UnityEngine.Random.Range(0, list.Count);
                for (int i = 0; i < LineCardList.Length; ++i)
                {
                    changeList = UnityEngine.Random.Range(0, list.Count);

                    _shuffleSrc = _lineCardList[i][_lineCardList[i].Count - 1];

                    _shuffleDesc = GetChangeCard_UpNumbe(_shuffleSrc._cardNum, list[changeList]);

                    list.RemoveAt(changeList);

                    if (_shuffleDesc != null)
                    {
                        _tempShuffleInfos[0] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleSrc);
                        _tempShuffleInfos[1] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleDesc);

                        _shuffleSrc.SetShuffleInfo(_tempShuffleInfos[1]);
                        _shuffleDesc.SetShuffleInfo(_tempShuffleInfos[0]);
                    }
                }
            }
 
        }

        // Pass C: kds[r - 1] counts tops of rank r. For any rank held by three or more tops, the
        // first top of that rank with a match is swapped for a card of another random rank in the
        // same colour.
        if (UnityEngine.Random.Range(0, 100) <= SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._cPercentCount)
        {
            int[] kds = new int[_oneKindCardCount];
            for (int i = 0; i < LineCardList.Length; ++i)
                ++kds[_lineCardList[i][_lineCardList[i].Count - 1]._cardNum - 1];

            int cardNum = 0;

            for (int i = 0; i < kds.Length; ++i)
            {
                if (kds[i] > 2)
                {
                    // Random.Range(1, 14) gives rank 1 to 13, redrawn until it differs from the
                    // crowded rank.
                    cardNum = UnityEngine.Random.Range(1, 14);
                    while (cardNum == i + 1)
                        cardNum = UnityEngine.Random.Range(1, 14);

                    for (int j = 0; j < LineCardList.Length; ++j)
                    {
                        _shuffleSrc = _lineCardList[j][_lineCardList[j].Count - 1];
                        if (_shuffleSrc._cardNum == i + 1)
                        {
                            switch (_shuffleSrc._poolName)
                            {
                                case POOL_NAME.SPADE:
                                case POOL_NAME.CLOVER:
                                    _shuffleDesc = GetChangeCard_UpNumbe(cardNum, UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.SPADE : POOL_NAME.CLOVER);
                                    break;
                                case POOL_NAME.DIAMOND:
                                case POOL_NAME.HEART:
                                    _shuffleDesc = GetChangeCard_UpNumbe(cardNum, UnityEngine.Random.Range(0, 2) == 0 ? POOL_NAME.DIAMOND : POOL_NAME.HEART);
                                    break;
                            }

                            if (_shuffleDesc != null)
                            {
                                _tempShuffleInfos[0] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleSrc);
                                _tempShuffleInfos[1] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleDesc);

                                _shuffleSrc.SetShuffleInfo(_tempShuffleInfos[1]);
                                _shuffleDesc.SetShuffleInfo(_tempShuffleInfos[0]);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Pass D: for row j from 6 down to 1, number = j - 1 limits i to the columns that have a
        // row j (column i holds rows 0..i). Row 6 visits only column 6, and row 5 columns 6 and 5.
        // With the d chance, the card under row j is swapped for an opposite-colour card one rank
        // below the row-j card.
        for (int j = 6, number = 5; j > 0; --j)
        {
            for (int i = 6; i > number; --i)
            {
                if (UnityEngine.Random.Range(0, 100) > SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dPercentCount)
                    continue;

                _shuffleSrc = _lineCardList[i][j - 1];
                _shuffleDesc = GetChangeCard_OneMinus(_lineCardList[i][j]._cardNum - 1, _lineCardList[i][j]._poolName, j);

                if (_shuffleDesc != null)
                {
                    _tempShuffleInfos[0] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleSrc);
                    _tempShuffleInfos[1] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleDesc);

                    _shuffleSrc.SetShuffleInfo(_tempShuffleInfos[1]);
                    _shuffleDesc.SetShuffleInfo(_tempShuffleInfos[0]);
                }
            }
            --number;
        }


        // The shared scratch fields are cleared so later code does not see stale cards.
        _shuffleSrc = null; _shuffleDesc = null;
    }

    /// <summary>
    /// Looks for a card of rank CardNum in the colour opposite to poolName, first in the tableau at
    /// rows below height, then in the stock. Returns null when none matches, or at once when
    /// CardNum is below 1 (the row-j card is an ace).
    /// </summary>
    CCard GetChangeCard_OneMinus(int CardNum, POOL_NAME poolName, int height)
    {
        if (CardNum < 1) return null;

        for (int j = 6, number = 5; j > 0; --j)
        {
            if (j >= height) continue;


            for (int i = 6; i > number; --i)
            {
                _shuffleDesc = _lineCardList[i][j];
                if (_shuffleDesc._cardNum == CardNum)
                {
                    if (CheckValidCardPattern(poolName, _shuffleDesc._poolName))
                        return _shuffleDesc;
                }
                else
                    continue;
            }
            --number;
        }

        for (int j = 0; j < _appearCardList.Count; ++j)
        {
            _shuffleDesc = _appearCardList[j];

            if (_shuffleDesc._cardNum == CardNum && _shuffleDesc._cardNum == CardNum)
            {
                if (CheckValidCardPattern(poolName, _shuffleDesc._poolName))
                    return _shuffleDesc;
            }
            else
                continue;
        }

        return null;
    }

    /// <summary>
    /// Returns the first card with exactly this rank and suit, scanning columns 0 to 6 from bottom
    /// to top and then the stock. During a deal all 52 cards are in these lists, so a rank of 1 to
    /// 13 always finds a match.
    /// </summary>
    CCard GetChangeCard_UpNumbe(int CardNum, POOL_NAME poolName)
    {
        CCard shuffleChangeCard = null;
        for (int i = 0; i < LineCardList.Length; ++i)
        {
            for (int j = 0; j < LineCardList[i].Count; ++j)
            {
                _shuffleDesc = LineCardList[i][j];

                if (_shuffleDesc._cardNum == CardNum && _shuffleDesc._poolName == poolName)
                {
                    shuffleChangeCard = _shuffleDesc;
                    return shuffleChangeCard;
                }
            }
        }

        for (int i = 0; i < _appearCardList.Count; ++i)
        {
            _shuffleDesc = _appearCardList[i];

            if (_shuffleDesc._cardNum == CardNum && _shuffleDesc._poolName == poolName)
            {
                shuffleChangeCard = _shuffleDesc;
                return shuffleChangeCard;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first card of rank CardNum or higher whose index is not in _changeIndex, tableau
    /// first and then stock, or null.
    /// </summary>
    CCard GetChangeCard_UpNumber(int CardNum)
    {
        for (int i = 0; i < LineCardList.Length; ++i)
        { 
            for (int j = 0; j < LineCardList[i].Count; ++j)
            {
                _shuffleDesc = LineCardList[i][j];

                if (_shuffleDesc._cardNum >= CardNum && !_changeIndex.Contains(_shuffleDesc._index))
                    return _shuffleDesc;
            }
        }

        for (int i = 0; i < _appearCardList.Count; ++i)
        {
            _shuffleDesc = _appearCardList[i];

            if (_shuffleDesc._cardNum >= CardNum && !_changeIndex.Contains(_shuffleDesc._index))
                return _shuffleDesc;
        }

        return null;
    }

    /// <summary>
    /// Plays the deal: starts each tableau card's CardFirstEvent three frames apart, then waits
    /// until _firstCardEventCount reaches 28. UpCountFirstEvent must therefore be called once per
    /// dealt card, or clicks stay disabled. Afterwards it resets the undo score and start time,
    /// deletes the old save, re-enables clicks and allows saving.
    /// </summary>
    IEnumerator CardBotAppearProc()
    {
        _firstCardEventCount = 0;

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);

        CCard card = null;
        int i = 0;
        for (int j = 0; j < _cardBaseList.Count; ++j)
        {
            card = _cardBaseList[j];
            card.StartCoroutine(card.CardFirstEvent());
            // i restarts at 0 after each card, so every card waits exactly three frames before the
            // next one starts.
            for(; i < 3; ++i)
                yield return null;
            i = 0;
        }

        while (_firstCardEventCount < _firstBottomCardCount)
            yield return null;
        
        SingletonMonoBehaviour<IngameUIController>.Instance.SetBalloonOn(false, SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonDelayValue);
        SingletonMonoBehaviour<IngameUIController>.Instance.SetGameModeInfo();

        SingletonMonoBehaviour<StageManager>.Instance.SetUndoScore();
        SingletonMonoBehaviour<StageManager>.Instance.SetStartTime();
        SingletonMonoBehaviour<StageManager>.Instance._gameSaveData.DeleteData();

        SingletonMonoBehaviour<GameManager>.Instance.SetCanScrollDrag(false);
        yield return null;

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        
        _isCardShuffle = false;
        SingletonMonoBehaviour<StageManager>.Instance.SetGameGiveUp();
        SingletonMonoBehaviour<StageManager>.Instance.CanSaveGame(true);

        // Only a fresh deal with a streak of exactly 1 shows this popup; restarts do not.
        if (!_isRestart && SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint == 1)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(79), BUTTON_KIND.OK, null, null, null);
        }
    }

    public void UpCountFirstEvent()
    {
        ++_firstCardEventCount;
    }

    /// <summary>
    /// When a full-screen ad is ready, it shows the ad and waits while _adColonyFullBannerShow
    /// stays true, then calls callback. With no ad, callback runs in the same frame. _noPause is
    /// set before showing and is not reset here.
    /// </summary>
    IEnumerator FullAdShow(Action callback)
    {
        if (SingletonMonoBehaviour<AdmobManager>.Instance.CheckFullBanner())
        {
            _noPause = true;
            if (SingletonMonoBehaviour<AdsManager>.Instance.ShowFullBanner())
            {
                while (SingletonMonoBehaviour<AdsManager>.Instance._adColonyFullBannerShow)
                    yield return null;
            }
        }
        callback();
    }

    public void SetNoPause(bool value = false) { _noPause = value; }

    public void ReTry()
    {
        StartCoroutine(FullAdShow(RetryCallBack));
    }
    /// <summary>
    /// Replays the opening saved by SaveRetryInfo: the same 28 tableau cards with their saved
    /// state, then the 24 stock cards, then parent links. Unlike GameStartCallBack, it keeps the
    /// game kind and _reTryCardInfo, so the same deal can be retried any number of times.
    /// </summary>
    void RetryCallBack()
    {
        _isInGame = true;

        SwitchWinningCount(false, false);

        _currentClickCardIndex = 0;
        _isAutoCompleteYes = false;
        _isAutoCompleteBtnOn = false; _moveCount = 0;
        _isCardPushPullCount = 0;
        _clickShuffleCount = 0;
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();
        _isCardShuffle = true;
        SingletonMonoBehaviour<SoundManager>.Instance.InitNoteClip();
        SetCardProcessing(false);
        SetClickCardIndex();
        _isHIntPlay = false;


        SingletonMonoBehaviour<StageManager>.Instance.InitShareClick();
        SingletonMonoBehaviour<IngameUIController>.Instance.InitScore();
        SingletonMonoBehaviour<IngameUIController>.Instance.InitTime();

        _gameClear = false; _canAutoCheckClick = _canAppearCard = true;
        _currentAppearIndex = _canUndoCount = _appearThreeCardCount = 0;

        for (int i = 0; i < _wholeCardList.Count; ++i)
            _wholeCardList[i].ObjectOff();
        _upLineCardList.Clear(); _bottomLineCardList.Clear(); _shuffleList.Clear();
        _appear1Card = null; _appear2Card = null; _appear3Card.Clear();
        _wholeCardList.Clear(); _appearCardList.Clear(); _upCardBaseList.Clear(); _cardBaseList.Clear();
        _moveInfoStack.Clear();
        _isMoveOneMoreCard.Clear();
        _isMoveOneMoreCard.Add(0);

        // The counts are set to the dealt layout directly, since the tableau is rebuilt with 1 to
        // 7 cards per column.
        _cardLineCount = new int[] { 1, 2, 3, 4, 5, 6, 7 };

        for (int i = 0; i < _lineCardList.Length; ++i)
            _lineCardList[i].Clear();
        for (int i = 0; i < _resultCardList.Length; ++i)
            _resultCardList[i].Clear();
        for (int i = 0; i < _upBase.Length; ++i)
        {
            _upBase[i].SwitchCollider(true);
            _upBase[i].Init();
        }
        for (int i = 0; i < _botBase.Length; ++i)
            _botBase[i].SwitchCollider(false);

        int retryCount = 0; CCard card = null;
        for (int i = 0; i < 7; ++i)
        {
            for (int j = i; j < 7; ++j)
            {
                // Entries are read in the row-by-row order SaveRetryInfo wrote, so entry k matches
                // the k-th dealt slot.
                RETRY_INFO retryInfo = _reTryCardInfo[retryCount++];
                card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);

                card.SetPosition(_cardBasePoses[j].localPosition, retryInfo._index, retryInfo._cardNum, retryInfo._poolName);
                card.SetStatus(retryInfo._status, retryInfo._position, retryInfo._cardLine);
                // j == i is the last row of column j, the only card made active.
                if (j == i)
                    card.SetActiveCard(true);
                else
                    card.SetActiveCard(false);

                _lineCardList[j].Add(card);
                _cardBaseList.Add(card);
                _wholeCardList.Add(card);
            }
        }

        // Entries 28 to 51 are the stock. Each card keeps its saved depth, so the draw order is
        // unchanged.
        for (int i = _firstBottomCardCount; i < _cardCount; ++i)
        {
            RETRY_INFO retryInfo = _reTryCardInfo[i];
            card = (CCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARD);

            card.SetPosition(_backCardPos.localPosition, retryInfo._index, retryInfo._cardNum, retryInfo._poolName);
            card.SetStatus(CARD_STATUS.BACK, CARD_POSITION.TOP, cardline: CARD_LINE.ONE);
            card.SetActiveCard(false);
            card.SetDepth(retryInfo._depth);
            _appearCardList.Add(card);
            _wholeCardList.Add(card);
        }


        // Parents are linked in a separate pass, after all tableau cards exist, by looking up the
        // saved parent _index; row-0 cards go back onto their column base.
        for (int i = 0; i < _cardBaseList.Count; ++i)
        {
            RETRY_INFO retryInfo = _reTryCardInfo[i];
            card = _cardBaseList[i];

            if(retryInfo._parent >= 0)
            {
                for (int j = 0; j < _cardBaseList.Count; ++j)
                {
                    if (retryInfo._parent == _cardBaseList[j]._index)
                    {
                        CCard tempCard = _cardBaseList[j];
                        card.SetStartGameParent(tempCard);
                        break;
                    }
                }
            }

            if(retryInfo._parentBase >= 0)
                card.SetStartGameParent(_botBase[retryInfo._parentBase]);

            _cardBaseList[i] = card;
        }

        SingletonMonoBehaviour<IngameUIController>.Instance.OffBestScore();
        StartCoroutine("CardBotAppearRetryProc");
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint >= 2)
            SwitchWinningCount(true, false);
    }

    /// <summary>
    /// Same deal animation as CardBotAppearProc; after the deal it also resets score and time, and
    /// shows no popup.
    /// </summary>
    IEnumerator CardBotAppearRetryProc()
    {
        _firstCardEventCount = 0;

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);

        CCard card = null;
        int i = 0;
        for (int j = 0; j < _cardBaseList.Count; ++j)
        {
            card = _cardBaseList[j];
            card.StartCoroutine(card.CardFirstEvent());
            for (; i < 3; ++i)
                yield return null;
            i = 0;
        }

        while (_firstCardEventCount < _firstBottomCardCount)
            yield return null;

        SingletonMonoBehaviour<IngameUIController>.Instance.InitScore();
        SingletonMonoBehaviour<IngameUIController>.Instance.InitTime();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetBalloonOn(false, SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._balloonDelayValue);

        SingletonMonoBehaviour<StageManager>.Instance.SetUndoScore();
        SingletonMonoBehaviour<StageManager>.Instance.SetStartTime();
        SingletonMonoBehaviour<StageManager>.Instance._gameSaveData.DeleteData();

        yield return null;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);

        _isCardShuffle = false;
        SingletonMonoBehaviour<StageManager>.Instance.SetGameGiveUp();
        SingletonMonoBehaviour<StageManager>.Instance.CanSaveGame(true);
    }

    /// <summary>
    /// Records one move for undo and counts it in _moveCount. pre tells ClickUndo how to reverse
    /// the move: an INDEX_KIND value for the stock, waste base, a column base or a foundation base,
    /// or otherwise the _index of the card the moved card sat on. For a three-card draw, ClickUndo
    /// expects the newest record to carry gameKindThree_PreIndex 0, 1 or 2, meaning 1, 2 or 3
    /// records.
    /// </summary>
    public void SetMoveInfo(int myIndex, int pre, int result, int depth, bool parentIsBack, int gameKindThree_PreIndex, int score,
        CARD_STATUS status, CARD_POSITION pos, CARD_LINE lineIndex)
    {
        ++_moveCount;

        MOVE_INFO info = new MOVE_INFO(myIndex, pre, result, depth, parentIsBack, gameKindThree_PreIndex, score, status, pos, lineIndex);
        _moveInfoStack.Push(info);
    }

    public void SetMoveInfo(MOVE_INFO info)
    {
        ++_moveCount;
        _moveInfoStack.Push(info);
    }

    public void AppearCardOne()
    {
        ++_currentAppearIndex;
    }

    /// <summary>
    /// Draws up to three stock cards. currentIndex is the next undrawn card: with 24 cards and none
    /// drawn it is 23, so the draw takes 23, 22 and 21, and afterwards _currentAppearIndex is 3.
    /// Waste cards are pushed down first. The first card drawn goes onto the slot-3 pile, the
    /// second to slot 2, and the last to slot 1, where it is playable. With fewer than three left
    /// it draws what remains; with none, nothing happens.
    /// </summary>
    public void ClickAppearCardThree()
    {
        int lastIndex = _appearCardList.Count - 1;
        int currentIndex = lastIndex - _currentAppearIndex;

        if (currentIndex >= 2)
        {
            _appearThreeCardCount = 3;
            PushAppearThreePoses(3);
            AppearCardOne();
            _appearCardList[currentIndex].CardAppearThree(2, 0, 1.2f); AddAppearCard(_appearCardList[currentIndex], 3);
            --currentIndex;
            AppearCardOne();
            _appearCardList[currentIndex].CardAppearThree(1, 0, 1f); AddAppearCard(_appearCardList[currentIndex], 2);
            --currentIndex;
            AppearCardOne();
            _appearCardList[currentIndex].CardAppearThree(0, 2, 0.8f); AddAppearCard(_appearCardList[currentIndex], 1);
        }
        else if (currentIndex == 1)
        {
            _appearThreeCardCount = 2;
            PushAppearThreePoses(2);
            AppearCardOne();
            _appearCardList[currentIndex].CardAppearThree(1, 0, 1.2f); AddAppearCard(_appearCardList[currentIndex], 2);
            --currentIndex;
            AppearCardOne();
            _appearCardList[currentIndex].CardAppearThree(0, 1, 1f); AddAppearCard(_appearCardList[currentIndex], 1);
        }
        else if (currentIndex == 0)
        {
            _appearThreeCardCount = 1;
            PushAppearThreePoses(1);
            AppearCardOne();
            _appearCardList[currentIndex].CardAppearThree(0, 0); AddAppearCard(_appearCardList[currentIndex], 1);
        }
    }

    public void MinuseAppearThreeCardCount()
    {
        --_appearThreeCardCount;
    }

    /// <summary>
    /// Turns the waste back into the stock. Unless isComplete is set, it refuses while another
    /// action is processing; an empty stock only clears the processing flag. It records an
    /// APPEAR-to-APPEARBASE move so undo can redeal the waste. It charges 40 points if no card was
    /// played from the pass just ended, then opens a new pass counter.
    /// </summary>
    public void ResetAppearCard(bool isComplete = false)
    {
        if (!isComplete && _isCardProcessing)
            return;

        if (_appearCardList.Count == 0)
        {
            SetCardProcessing(false);
            return;
        }

        SetCardProcessing(true);
        SetHintPlay(false);
        _currentAppearIndex = 0;
        _appear1Card = null; _appear2Card = null; _appear3Card.Clear();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.REFILL);
        
        // Depths are rebuilt as 4, 8, ... in list order, and the last card is flagged as the final
        // one of the reset.
        for (int i = 0; i < _appearCardList.Count; ++i)
            _appearCardList[i].ResetCardAppear((i + 1) * 4, isComplete, i == _appearCardList.Count - 1);

        MOVE_INFO info = new MOVE_INFO();
        info._preIndex = FastEnumConvert.ToInt32(INDEX_KIND.APPEAR);
        info._resultIndex = FastEnumConvert.ToInt32(INDEX_KIND.APPEARBASE);
        info._parentIsBack = false;
        // The score before any penalty is stored, so undoing the reset restores it.
        info._score = SingletonMonoBehaviour<StageManager>.Instance._point;
        SetMoveInfo(info);

        // For example, recycling the stock without having played any waste card drops the score by
        // 40.
        if (_isMoveOneMoreCard.Count > 0 && _isMoveOneMoreCard[_isMoveOneMoreCard.Count - 1] == 0)
            SingletonMonoBehaviour<StageManager>.Instance.SetScore(-40);

        _isMoveOneMoreCard.Add(0);


    }

    public void SetCurrentClickCard(int index)
    {
        _currentClickCardIndex = index;
    }

    /// <summary>
    /// -1 means no card is selected.
    /// </summary>
    public void SetClickCardIndex(int index = -1)
    {
        _clickCardIndex = index;
    }

    public void SetCardPushPull(bool value)
    {
        if (value)
            ++_isCardPushPullCount;
        else
            --_isCardPushPullCount;
    }

    public void SetCardProcessing(bool value)
    {
        _isCardProcessing = value;
    }

    /// <summary>
    /// Adds count (negative when cards leave) to a column's total. The column base's collider is on
    /// only when the column is empty: column 0 with 1 card and count -1 gives 0, so the empty
    /// column becomes a drop target.
    /// </summary>
    public void CardLineCalc(int index, int count)
    {
        _cardLineCount[index] += count;

        if (_cardLineCount[index] == 0)
            _botBase[index].SwitchCollider(true);
        else
            _botBase[index].SwitchCollider(false);
    }

    void PurchaseUndo(bool value)
    {
        SingletonMonoBehaviour<UIShop>.Instance.Open(string.Empty);
    }
    /// <summary>
    /// Reverses the most recent recorded move. The checks run in order: another action processing;
    /// no undo items (offers the shop); stage not in PLAY; nothing to undo, or an earlier undo
    /// still counted as running. It pops the top MOVE_INFO, restores the score stored with it and
    /// finds the moved card by _myIndex. It then dispatches on where the card came from. One undo
    /// item is used per call, even when a three-card draw reverses three records.
    /// </summary>
    void ClickUndo(string param)
    {
        if (_isCardProcessing)
            return;

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._undoItemCount == 0)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(56), BUTTON_KIND.USE_BUY, PurchaseUndo, null, null);
            return;
        }

        if (SingletonMonoBehaviour<StageManager>.Instance._gameStatus != GAME_STATUS.PLAY)
            return;

        if (_moveInfoStack.Count == 0 || _canUndoCount > 0)
            return;

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.HINT);

        SetCardProcessing(true);
        SetHintPlay(false);
        MOVE_INFO info = _moveInfoStack.Pop();

        SingletonMonoBehaviour<StageManager>.Instance.SetUndoScore(info._score);

        for (int i = 0; i < _wholeCardList.Count; ++i)
        {
            if (_wholeCardList[i]._index == info._myIndex)
            {
                _undoCard = _wholeCardList[i];
                break;
            }
        }

        UNDO_KIND undoKind = UNDO_KIND.CARD;
        switch (info._preIndex)
        {
            // The card came from the waste. If it went anywhere but back to the stock base, it
            // returns to waste slot 1 and the current pass loses one played card. If the record is
            // a stock reset, the whole waste is redealt.
            case (int)INDEX_KIND.APPEAR:
            {
                int appearValue = info._resultIndex;
                switch (appearValue)
                {
                    default:
                        {
                            ++_canUndoCount;
                            PushAppearPoses();
                            AddAppearCard(_undoCard, 1);
                            _undoCard.UndoCard(UNDO_KIND.TOP, info);
                            if (_isMoveOneMoreCard.Count > 0)
                                _isMoveOneMoreCard[_isMoveOneMoreCard.Count - 1]--;
                        }
                        break;
                    case (int)INDEX_KIND.APPEARBASE:
                        {
                            // Undoing a stock reset: the list's first two cards become slots 1 and
                            // 2, and the rest form the slot-3 pile. Depths are (Count - 1 - i) *
                            // 4, so 5 cards get 16, 12, 8, 4 and 0. The reverse stack is popped so
                            // index 2 ends on top of the pile. _canUndoCount is set to the number
                            // of cards animating, and the reset's pass counter is removed.
                            int num = 0;
                            _appear3Card.Clear();
                            _appear3CardRevers.Clear();
                            _canUndoCount = _appearCardList.Count;
                            bool isLast = false;

                            _currentAppearIndex = 0;
                            for (int i = 0; i < _appearCardList.Count; ++i)
                            {
                                AppearCardOne();

                                switch (i)
                                {
                                    case 0:
                                        {
                                            num = 0; AddAppearCard(_appearCardList[i], 1);
                                            break;
                                        }
                                    case 1:
                                        {
                                            num = 1; AddAppearCard(_appearCardList[i], 2);
                                            break;
                                        }
                                    default:
                                        {
                                            num = 2; _appear3CardRevers.Push(_appearCardList[i]);
                                            break;
                                        }
                                }

                                info._depth = (_appearCardList.Count - 1 - i) * 4;
                                isLast = i == _appearCardList.Count - 1;
                                _appearCardList[i].UndoCard(UNDO_KIND.BASETOAPPEAR, info, null, null, num, isLast);
                            }

                            for (int i = _appear3CardRevers.Count - 1; i >= 0; --i)
                                AddAppearCard(_appear3CardRevers.Pop(), 3);

                            if (_isMoveOneMoreCard.Count > 0)
                                _isMoveOneMoreCard.RemoveAt(_isMoveOneMoreCard.Count - 1);

                            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.REFILL);
                        }
                        break;
                }
            }
                break;
            // BOT_1 to BOT_7 are the seven tableau bases; the card returns to the base it left.
            case (int)INDEX_KIND.BOT_1:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[0]);
            }
            break;
            case (int)INDEX_KIND.BOT_2:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[1]);
            }
            break;
            case (int)INDEX_KIND.BOT_3:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[2]);
            }
            break;
            case (int)INDEX_KIND.BOT_4:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[3]);
            }
            break;
            case (int)INDEX_KIND.BOT_5:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[4]);
            }
            break;
            case (int)INDEX_KIND.BOT_6:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[5]);
            }
            break;
            case (int)INDEX_KIND.BOT_7:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.BOTTOM, info, null, _botBase[6]);
            }
            break;
            // RESULT_1 to RESULT_4 are the four foundation bases.
            case (int)INDEX_KIND.RESULT_1:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.RESULT, info, null, _upBase[0]);
            }
            break;
            case (int)INDEX_KIND.RESULT_2:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.RESULT, info, null, _upBase[1]);
            }
            break;
            case (int)INDEX_KIND.RESULT_3:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.RESULT, info, null, _upBase[2]);
            }
            break;
            case (int)INDEX_KIND.RESULT_4:
            {
                ++_canUndoCount;
                _undoCard.UndoCard(UNDO_KIND.RESULT, info, null, _upBase[3]);
            }
            break;
            // The card was drawn from the stock. In three-card mode, gameKindThree_PreIndex 0, 1
            // or 2 means 1, 2 or 3 records belong to that draw; all of them are popped and
            // reversed, and _currentAppearIndex drops by the same count. PullAppearThreeCard first
            // pulls the older waste cards back into slots 1 and 2.
            case (int)INDEX_KIND.APPEARBASE:
            {
                switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                {
                    case GAME_KIND.ONE:
                        ++_canUndoCount;
                        _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                        --_currentAppearIndex;
                        break;
                    case GAME_KIND.THREE:
                        PullAppearThreeCard(info._gameKindThree_PreIndex);
                        switch (info._gameKindThree_PreIndex)
                        {
                            case 0:
                                {
                                    ++_canUndoCount;
                                    _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                                    --_currentAppearIndex;
                                }
                                break;
                            case 1:
                                {
                                    _canUndoCount += 2;
                                    _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                                    info = _moveInfoStack.Pop();
                                    for (int i = 0; i < _wholeCardList.Count; ++i)
                                    {
                                        if (_wholeCardList[i]._index == info._myIndex)
                                        {
                                            _undoCard = _wholeCardList[i];
                                            break;
                                        }
                                    }
                                    _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                                    _currentAppearIndex -= 2;
                                }
                                break;
                            case 2:
                                {
                                    _canUndoCount += 3;
                                    _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                                    info = _moveInfoStack.Pop();
                                    for (int i = 0; i < _wholeCardList.Count; ++i)
                                    {
                                        if (_wholeCardList[i]._index == info._myIndex)
                                        {
                                            _undoCard = _wholeCardList[i];
                                            break;
                                        }
                                    }
                                    _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                                    info = _moveInfoStack.Pop();
                                    for (int i = 0; i < _wholeCardList.Count; ++i)
                                    {
                                        if (_wholeCardList[i]._index == info._myIndex)
                                        {
                                            _undoCard = _wholeCardList[i];
                                            break;
                                        }
                                    }
                                    _undoCard.UndoCard(UNDO_KIND.APPEARTOBASE, info);
                                    _currentAppearIndex -= 3;
                                }
                                break;
                        }
                        break;
                }
            }
            break;
            // Any other value is the _index of the card the moved card sat on before the move, and
            // the card is put back onto it.
            default:
            {
                for (int i = 0; i < _wholeCardList.Count; ++i)
                {
                    if (_wholeCardList[i]._index == info._preIndex)
                    {
                        ++_canUndoCount;
                        _undoCard.UndoCard(undoKind, info, _wholeCardList[i]);
                        break;
                    }
                }
            }
            break;
        }

        // The item is used after the move is reversed, and the play data is saved at once.
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(-1);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();

        _undoCard = null;
    }

    /// <summary>
    /// Depth for a card joining the waste: four above the slot-2 card, or 4 when slot 2 is empty.
    /// </summary>
    public int GetAppearDepth()
    {
        if (_appear2Card != null)
            return _appear2Card._depth + 4;
        else
            return 4;
    }

    /// <summary>
    /// For example, 3 cards drawn in this pass gives depth 12.
    /// </summary>
    public int GetAppearThreeDepth()
    {
        return _currentAppearIndex * 4;
    }

    /// <summary>
    /// Makes room in the waste before a three-card draw. When only one card is coming, slot 2 moves
    /// onto the pile and slot 1 to slot 2; for two or three cards, both move onto the pile.
    /// </summary>
    public void PushAppearThreePoses(int count)
    {
        switch (count)
        {
            case 1:
                {
                    if (_appear2Card != null)
                    {
                        _appear2Card.MoveToAppearPoses(_appearCardPoses[2].position, 3);
                        AddAppearCard(_appear2Card, 3);
                    }
                    if (_appear1Card != null)
                    {
                        _appear1Card.MoveToAppearPoses(_appearCardPoses[1].position, 2);
                        AddAppearCard(_appear1Card, 2);
                    }
                }
                break;
            default:
                {
                    if (_appear2Card != null)
                    {
                        _appear2Card.MoveToAppearPoses(_appearCardPoses[2].position, 3);
                        AddAppearCard(_appear2Card, 3);
                    }

                    if (_appear1Card != null)
                    {
                        _appear1Card.MoveToAppearPoses(_appearCardPoses[2].position, 3);
                        AddAppearCard(_appear1Card, 3);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Reverses the waste shift of a three-card draw; index is the record's gameKindThree_PreIndex.
    /// 0 shifts every card up one slot, like PullAppearCard. 1 refills slots 1 and 2 from the pile.
    /// 2 first drops the pile's top card, then refills slots 1 and 2.
    /// </summary>
    public void PullAppearThreeCard(int index)
    {
        switch (index)
        {
            case 0:
                {
                    if (this._appear1Card != null)
                        _appear1Card = null;

                    if (_appear2Card != null)
                    {
                        _appear2Card.MoveToAppearPoses(_appearCardPoses[0].position, 1);
                        AddAppearCard(_appear2Card, 1);
                        _appear2Card = null;
                    }
                    if (_appear3Card.Count > 0)
                    {
                        _tempAppear3Card = _appear3Card.Pop();
                        _tempAppear3Card.MoveToAppearPoses(_appearCardPoses[1].position, 2);
                        AddAppearCard(_tempAppear3Card, 2);
                    }
                }
                break;
            case 1:
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (_appear3Card.Count > 0)
                        {
                            _tempAppear3Card = _appear3Card.Pop();
                            _tempAppear3Card.MoveToAppearPoses(_appearCardPoses[i].position, i + 1);
                            AddAppearCard(_tempAppear3Card, i + 1);
                        }
                    }
                }
                break;
            case 2:
                {
                    _appear1Card = null; _appear2Card = null;
                    if (_appear3Card.Count > 0)
                        _appear3Card.Pop();

                    for (int i = 0; i < 2; i++)
                    {
                        if (_appear3Card.Count > 0)
                        {
                            _tempAppear3Card = _appear3Card.Pop();
                            _tempAppear3Card.MoveToAppearPoses(_appearCardPoses[i].position, i + 1);
                            AddAppearCard(_tempAppear3Card, i + 1);
                        }
                    }
                }
                break;
        }
        _tempAppear3Card = null;
    }

    /// <summary>
    /// Before one card joins the waste, slot 2 goes onto the pile and slot 1 to slot 2, leaving
    /// slot 1 free.
    /// </summary>
    public void PushAppearPoses()
    {
        if (_appear2Card != null)
        {
            _appear2Card.MoveToAppearPoses(_appearCardPoses[2].position, 3);
            AddAppearCard(_appear2Card, 3);
        }
        if (_appear1Card != null)
        {
            _appear1Card.MoveToAppearPoses(_appearCardPoses[1].position, 2);
            AddAppearCard(_appear1Card, 2);
        }
    }

    /// <summary>
    /// After slot 1's card leaves, slot 2 moves up to slot 1 and the pile's top card fills slot 2.
    /// </summary>
    public void PullAppearCard()
    {
        if (_appear1Card != null)
            _appear1Card = null;

        if (_appear2Card != null)
        {
            _appear2Card.MoveToAppearPoses(_appearCardPoses[0].position, 1);
            AddAppearCard(_appear2Card, 1);
            _appear2Card = null;
        }
        if (_appear3Card.Count > 0)
        {
            _tempAppear3Card = _appear3Card.Pop();
            _tempAppear3Card.MoveToAppearPoses(_appearCardPoses[1].position, 2);
            AddAppearCard(_tempAppear3Card, 2);
        }
        _tempAppear3Card = null;
    }

    /// <summary>
    /// Puts a card into waste slot 1, 2 or 3 (the pile). Only the slot-1 card is made active, so
    /// only it can be played; any other index is ignored.
    /// </summary>
    public void AddAppearCard(CCard card, int index)
    {
        switch (index)
        {
            case 1:
                {
                    _appear1Card = card;
                    card.SetActiveCard(true);
                }
                break;
            case 2:
                {
                    _appear2Card = card;
                    card.SetActiveCard(false);
                }
                break;
            case 3:
                {
                    card.SetActiveCard(false);
                    _appear3Card.Push(card);
                }
                break;
        }
    }

    /// <summary>
    /// Moves a card between the three location lists (stock, tableau, foundation) and scores the
    /// move. Waste to foundation is +100. Tableau to foundation is +100 and foundation to tableau
    /// -100, both only when no undo is running. Cards returned to the stock are re-sorted with
    /// CompareAppearCardIndex and count as drawn. It then offers auto-complete, or, after the
    /// player declined, checks for the win.
    /// </summary>
    public void MoveCardList(CARD_POSITION prePos, CARD_POSITION currPos, int index)
    {
        switch (prePos)
        {
            case CARD_POSITION.TOP:
                {
                    for (int i = 0; i < _appearCardList.Count; ++i)
                    {
                        if (_appearCardList[i]._index == index)
                        {
                            _moveCardIndex = i;
                            break;
                        }
                    }
                    // A card leaving the waste had been drawn, so the drawn count falls by one.
                    --_currentAppearIndex;
                    switch (currPos)
                    {
                        case CARD_POSITION.BOTTOM:
                            {
                                _cardBaseList.Add(_appearCardList[_moveCardIndex]);
                                _appearCardList.RemoveAt(_moveCardIndex);
                            }
                            break;
                        case CARD_POSITION.RESULT:
                            {
                                _upCardBaseList.Add(_appearCardList[_moveCardIndex]);
                                _appearCardList.RemoveAt(_moveCardIndex);

                                SingletonMonoBehaviour<StageManager>.Instance.SetScore(100);
                            }
                            break;
                    }
                }
                break;
            case CARD_POSITION.BOTTOM:
                {
                    for(int i = 0; i < _cardBaseList.Count; ++i)
                    {
                        if (_cardBaseList[i]._index == index)
                        {
                            _moveCardIndex = i;
                            break;
                        }
                    }
                    switch (currPos)
                    {
                        case CARD_POSITION.TOP:
                            {
                                _appearCardList.Add(_cardBaseList[_moveCardIndex]);
                                _cardBaseList.RemoveAt(_moveCardIndex);
                                _appearCardList.Sort(new CompareAppearCardIndex());
                                ++_currentAppearIndex;
                            }
                            break;
                        case CARD_POSITION.RESULT:
                            {
                                _upCardBaseList.Add(_cardBaseList[_moveCardIndex]);
                                _cardBaseList.RemoveAt(_moveCardIndex);

                                if (_canUndoCount == 0)
                                    SingletonMonoBehaviour<StageManager>.Instance.SetScore(100);
                            }
                            break;
                    }
                }
                break;
            case CARD_POSITION.RESULT:
                {
                    for (int i = 0; i < _upCardBaseList.Count; ++i)
                    {
                        if (_upCardBaseList[i]._index == index)
                        {
                            _moveCardIndex = i;
                            break;
                        }
                    }
                    switch (currPos)
                    {
                        case CARD_POSITION.TOP:
                            {
                                _appearCardList.Add(_upCardBaseList[_moveCardIndex]);
                                _appearCardList.Sort(new CompareAppearCardIndex());
                                _upCardBaseList.RemoveAt(_moveCardIndex);
                                ++_currentAppearIndex;
                            }
                            break;
                        case CARD_POSITION.BOTTOM:
                            {
                                _cardBaseList.Add(_upCardBaseList[_moveCardIndex]);
                                _upCardBaseList.RemoveAt(_moveCardIndex);

                                if (_canUndoCount == 0)
                                    SingletonMonoBehaviour<StageManager>.Instance.SetScore(-100);
                            }
                            break;
                    }
                }
                break;
        }

        if (!_gameClear)
        {
            // The first time AutoCompleteCheck passes, the popup opens; _gameClear keeps it from
            // opening again.
            if (AutoCompleteCheck())
            {
                _gameClear = true;
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(42),
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(27), BUTTON_KIND.USE_BUY, OkAutoComplete, NoAutoComplete, null);
            }
        }
        else
        {
            if (!_isAutoCompleteYes)
            {
                // A foundation holding 13 cards is complete; four complete foundations end the
                // game.
                int winningCount = 0;
                for (int i = 0; i < _resultCardList.Length; ++i)
                {
                    if (_resultCardList[i].Count == _oneKindCardCount)
                        ++winningCount;

                }
                if (winningCount == 4)
                {
                    _isInGame = false;
                    SingletonMonoBehaviour<IngameUIController>.Instance.SwitchAutoCompleteBtn(false);
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();
                    SingletonMonoBehaviour<IngameUIController>.Instance.YouWin();
                    SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.RESULT);
                }
            }
        }
    }

    void ClickManualAutoComplete(string param)
    {
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchAutoCompleteBtn(false);
        OkAutoComplete(true);
    }

    /// <summary>
    /// Locks clicks, shows the win screen and starts GameClearProc, which plays the remaining
    /// moves.
    /// </summary>
    void OkAutoComplete(bool vlaue)
    {
        _isAutoCompleteYes = true;
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();
        _gameClear = true;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        SingletonMonoBehaviour<IngameUIController>.Instance.YouWin();
        StartCoroutine("GameClearProc");
    }
    /// <summary>
    /// Declining leaves a button that later runs ClickManualAutoComplete.
    /// </summary>
    void NoAutoComplete(bool value)
    {
        _isAutoCompleteYes = false;
        _isAutoCompleteBtnOn = true;

        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchAutoCompleteBtn(true);
    }

    /// <summary>
    /// Plays auto-complete one move per loop. AutoCompleteProc starts a single move after
    /// _isCardProcessing is set, and the loop waits until that flag clears and _isCardPushPullCount
    /// returns to zero. Line1 to Line4 make sure each full foundation is counted once. After all
    /// four hold 13 cards, the stage goes to RESULT; saving stays off throughout.
    /// </summary>
    IEnumerator GameClearProc()
    {
        SingletonMonoBehaviour<StageManager>.Instance.CanSaveGame(false);

        int count = 0;
        bool Line1 = false; bool Line2 = false; bool Line3 = false; bool Line4 = false;
        while (count < 4)
        {
            SetCardProcessing(true);
            AutoCompleteProc();
            if (!Line1 && _resultCardList[0].Count == _oneKindCardCount) { ++count; Line1 = true; }
            if (!Line2 && _resultCardList[1].Count == _oneKindCardCount) { ++count; Line2 = true; }
            if (!Line3 && _resultCardList[2].Count == _oneKindCardCount) { ++count; Line3 = true; }
            if (!Line4 && _resultCardList[3].Count == _oneKindCardCount) { ++count; Line4 = true; }

            if (count == 4)
                SetCardProcessing(false);
            else
                while (_isCardProcessing)
                    yield return null;

            while (_isCardPushPullCount > 0)
                yield return null;
        }

        _isInGame = false;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.RESULT);
    }
    /// <summary>
    /// True when no tableau card is face down and, in three-card mode, at most one stock card
    /// remains; one-card mode ignores the stock.
    /// </summary>
    bool AutoCompleteCheck()
    {
        bool isResult = true;

        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            for (int j = 0; j < _lineCardList[i].Count; ++j)
            {
                if (_lineCardList[i][j]._status == CARD_STATUS.BACK)
                {
                    isResult = false;
                    return isResult;
                }
            }
        }
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
        {
            case GAME_KIND.THREE:
                if (_appearCardList.Count > 1)
                {
                    isResult = false;
                    return isResult;
                }
                break;
        }
        return isResult;
    }

    /// <summary>
    /// Keeps the per-column and per-foundation lists in step with a move. The card is removed from
    /// its old column or foundation (preline) and added to the new one (curline). It finds the card
    /// in the location list named by prePos, so it must run while the card is still there, before
    /// MoveCardList moves it to another list. Any move stops a running hint.
    /// </summary>
    public void MoveCheckCardList(CARD_POSITION prePos, CARD_POSITION currPos, int index, CARD_LINE preline, CARD_LINE curline)
    {
        switch (prePos)
        {
            case CARD_POSITION.TOP:
            {
                for(int i = 0; i < _appearCardList.Count; ++i)
                {
                    if(_appearCardList[i]._index == index)
                    {
                        _moveCardIndex = i;
                        break;
                    }
                }

                // Counts a waste card played during this pass, which spares the pass the reset
                // penalty.
                if (_isMoveOneMoreCard.Count > 0)
                    ++_isMoveOneMoreCard[_isMoveOneMoreCard.Count - 1];

                switch (currPos)
                {
                    case CARD_POSITION.BOTTOM:
                        {
                            _lineCardList[FastEnumConvert.ToInt32(curline)].Add(_appearCardList[_moveCardIndex]);
                        }
                        break;
                    case CARD_POSITION.RESULT:
                        {
                            _resultCardList[FastEnumConvert.ToInt32(curline)].Add(_appearCardList[_moveCardIndex]);
                        }
                        break;
                }
            }
            break;
            case CARD_POSITION.BOTTOM:
            {
                for (int i = 0; i < _cardBaseList.Count; ++i)
                {
                    if (_cardBaseList[i]._index == index)
                    {
                        _moveCardIndex = i;
                        break;
                    }
                }

                for(int i = 0; i < _lineCardList[FastEnumConvert.ToInt32(preline)].Count; ++i)
                {
                    if (_lineCardList[FastEnumConvert.ToInt32(preline)][i]._index == _cardBaseList[_moveCardIndex]._index)
                    {
                        _lineCardList[FastEnumConvert.ToInt32(preline)].RemoveAt(i);
                        break;
                    }
                }

                switch (currPos)
                {
                    case CARD_POSITION.RESULT:
                        {
                            _resultCardList[FastEnumConvert.ToInt32(curline)].Add(_cardBaseList[_moveCardIndex]);
                        }
                        break;
                    case CARD_POSITION.BOTTOM:
                        {

                            _lineCardList[FastEnumConvert.ToInt32(curline)].Add(_cardBaseList[_moveCardIndex]);
                        }
                        break;
                }
            }
            break;
            case CARD_POSITION.RESULT:
            {
                    for (int i = 0; i < _upCardBaseList.Count; ++i)
                    {
                        if (_upCardBaseList[i]._index == index)
                        {
                            _moveCardIndex = i;
                            break;
                        }
                    }

                for (int i = 0; i < _resultCardList[FastEnumConvert.ToInt32(preline)].Count; ++i)
                {
                    if(_resultCardList[FastEnumConvert.ToInt32(preline)][i]._index == _upCardBaseList[_moveCardIndex]._index)
                    {
                        _resultCardList[FastEnumConvert.ToInt32(preline)].RemoveAt(i);
                        break;
                    }
                }
                switch (currPos)
                {
                    case CARD_POSITION.BOTTOM:
                        {
                            _lineCardList[FastEnumConvert.ToInt32(curline)].Add(_upCardBaseList[_moveCardIndex]);
                        }
                        break;
                    case CARD_POSITION.RESULT:
                        {
                            _resultCardList[FastEnumConvert.ToInt32(curline)].Add(_upCardBaseList[_moveCardIndex]);
                        }
                        break;
                }
            }
            break;
        }

        SetHintPlay(false);
    }

    void PurchaseHint(bool value)
    {
        SingletonMonoBehaviour<UIShop>.Instance.Open(string.Empty);
    }

    public void SetHintPlay(bool value) { _isHIntPlay = value; }

    /// <summary>
    /// Starts the looping hint animation from the card to endPos, then uses and saves one hint
    /// item.
    /// </summary>
    void Hint(CCard card, Vector3 endPos)
    {
        SetHintPlay(true);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.HINT);
        _playHintProc = PlayHintProc(card, endPos);
        StartCoroutine(_playHintProc);
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(-1);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
    }

    /// <summary>
    /// Repeatedly takes a ghost card of the card's suit from the pool and sends it from the card's
    /// start position to endPos. Each new ghost starts once the last one has turned itself off.
    /// When SetHintPlay(false) is called, the loop ends and any ghost still showing is turned off.
    /// </summary>
    IEnumerator PlayHintProc(CCard card, Vector3 endPos)
    {
        Vector3 startPos = card._transform.position;
        POOL_NAME hintPool = POOL_NAME.HEARTHINT;

        while (_isHIntPlay)
        {
            switch (card._poolName)
            {
                case POOL_NAME.SPADE:
                    hintPool = POOL_NAME.SPADEHINT;
                    break;
                case POOL_NAME.DIAMOND:
                    hintPool = POOL_NAME.DIAMONDHINT;
                    break;
                case POOL_NAME.CLOVER:
                    hintPool = POOL_NAME.CLOVERHINT;
                    break;
                case POOL_NAME.HEART:
                    hintPool = POOL_NAME.HEARTHINT;
                    break;
            }

            _hintCard = SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(hintPool).InitHintCard(card, startPos, endPos, 500);
            while (_hintCard._gameobject.activeSelf && _isHIntPlay)
                yield return null;
        }

        if (_hintCard._gameobject.activeSelf)
            _hintCard.ObjectOff();

        _hintCard = null;
        _playHintProc = null;
    }

    void PurchaseShuffle(bool value)
    {
        SingletonMonoBehaviour<UIShop>.Instance.Open(string.Empty);
    }

    /// <summary>
    /// Checks run in order: not in PLAY or busy (error sound); no shuffle items (shop offer); no
    /// stock cards (error sound). Only then is an item used and CardShuffleProc started.
    /// </summary>
    public void ClickShuffle(string param)
    {
        if (SingletonMonoBehaviour<StageManager>.Instance._gameStatus != GAME_STATUS.PLAY || _isCardProcessing)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.NOHINT);
            return;
        }

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._shuffleItemCount == 0)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(66), BUTTON_KIND.USE_BUY, PurchaseShuffle, null, null);
            return;
        }

        if (_appearCardList.Count <= 0)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.NOHINT);
            return;
        }

        SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(-1);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.HINT);
        StartCoroutine("CardShuffleProc");
    }

    /// <summary>
    /// Excludes the stock slot that CardShuffleProc uses as its swap target, so a candidate is
    /// never the target itself. One-card mode excludes the last index, or every index when one card
    /// remains. Three-card mode excludes index Count - 3, or 0 when three or fewer remain; 10 cards
    /// exclude index 7.
    /// </summary>
    bool CanShuffleAppearIndex(int index, int appearCardCount)
    {
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
        {
            case GAME_KIND.ONE:
                return appearCardCount > 1 && index != appearCardCount - 1;
            case GAME_KIND.THREE:
                if (appearCardCount <= 3)
                    return index != 0;
                return index != appearCardCount - 3;
        }
        return false;
    }

    /// <summary>
    /// Shuffles every stock card and every face-down tableau card among their own places; face-up
    /// cards stay. It then moves at least one helpful card where the player reaches it next: a
    /// face-down tableau ace goes to the stock, and one playable candidate goes to the next draw
    /// target. Input, Escape and pausing are off until the animations and a one-second wait have
    /// finished.
    /// </summary>
    IEnumerator CardShuffleProc()
    {
        SetNoPause(true);
        ++_clickShuffleCount;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(false);
        SetCardProcessing(true);

        // Drawn waste cards go back into the stock first, as in ResetAppearCard but with no move
        // record or score change; the coroutine waits for that to finish.
        if (_appearCardList.Count > 0 && _currentAppearIndex != 0)
        {
            SetHintPlay(false);
            _currentAppearIndex = 0;
            _appear1Card = null; _appear2Card = null; _appear3Card.Clear();

            for (int i = 0; i < _appearCardList.Count; ++i)
                _appearCardList[i].ResetCardAppear((i + 1) * 4, false, i == _appearCardList.Count - 1);

            _isMoveOneMoreCard.Add(0);

            while (_isCardProcessing)
                yield return null;

            SetCardProcessing(true);
        }

        // Collects the place of every stock card and every face-down card under a column top;
        // empty columns are stored as null tops.
        int appearCardCount = _appearCardList.Count;
        int botBackCardCount = 0;

        _shuffleBottomCardIndexList.Clear();
        for (int i = 0; i < appearCardCount; ++i)
            _shuffleBottomCardIndexList.Add(new SHUFFLE_BOTTOM_CARD_INDEX(_appearCardList[i]));

        _bottomLineCardList.Clear();
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            if (_lineCardList[i].Count == 0)
            {
                _bottomLineCardList.Add(null);
                continue;
            }

            _bottomLineCardList.Add(_lineCardList[i][_lineCardList[i].Count - 1]);
            for (int j = 0; j < _lineCardList[i].Count - 1; ++j)
            {
                if (_lineCardList[i][j]._status == CARD_STATUS.BACK)
                {
                    _shuffleBottomCardIndexList.Add(new SHUFFLE_BOTTOM_CARD_INDEX(_lineCardList[i][j]));
                    ++botBackCardCount;
                }
            }
        }

        int index = 0;
        _shuffleRandomList.Clear();
        _shuffleList.Clear();
        // Builds a random permutation of 0..n-1 by drawing and removing from an ordered list. Each
        // card then gets the place at its permuted position: stock cards first, then face-down
        // tableau cards in the order they were collected.
        for (int i = 0; i < appearCardCount + botBackCardCount; ++i)
            _shuffleRandomList.Add(i);

        for (int i = 0; i < appearCardCount + botBackCardCount; ++i)
        {
            index = UnityEngine.Random.Range(0, _shuffleRandomList.Count);
            _shuffleList.Add(_shuffleRandomList[index]);
            _shuffleRandomList.RemoveAt(index);
        }

        index = 0;
        for (int i = 0; i < appearCardCount; ++i)
            _appearCardList[i].SetShuffleInfo(_shuffleBottomCardIndexList[_shuffleList[index++]]);

        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            if (_lineCardList[i].Count == 0)
                continue;

            for (int j = 0; j < _lineCardList[i].Count - 1; ++j)
            {
                if (_lineCardList[i][j]._status == CARD_STATUS.BACK)
                    _lineCardList[i][j].SetShuffleInfo(_shuffleBottomCardIndexList[_shuffleList[index++]]);
            }
        }

        // The first face-down tableau ace found, if any, trades places with stock entry 0.
        SHUFFLE_BOTTOM_CARD_INDEX[] shuffleDescInfo = new SHUFFLE_BOTTOM_CARD_INDEX[2];
        bool isAUp = false;
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            if (_lineCardList[i].Count == 0)
                continue;

            for (int j = 0; j < _lineCardList[i].Count - 1; ++j)
            {
                if (_lineCardList[i][j]._status == CARD_STATUS.BACK && _lineCardList[i][j]._cardNum == 1)
                {
                    shuffleDescInfo[0] = new SHUFFLE_BOTTOM_CARD_INDEX(_lineCardList[i][j]);
                    shuffleDescInfo[1] = new SHUFFLE_BOTTOM_CARD_INDEX(_appearCardList[0]);
                    _lineCardList[i][j].SetShuffleInfo(shuffleDescInfo[1]);
                    _appearCardList[0].SetShuffleInfo(shuffleDescInfo[0]);
                    isAUp = true;
                    break;
                }
            }

            if (isAUp)
                break;
        }

        _upLineCardList.Clear();
        for (int i = 0; i < _resultCardList.Length; ++i)
        {
            if (_resultCardList[i].Count == 0)
                _upLineCardList.Add(null);
            else
                _upLineCardList.Add(_resultCardList[i][_resultCardList[i].Count - 1]);
        }

        _shuffleBottomCardIndexList.Clear();
        // Candidates are cards one rank below a column top or foundation top, in the opposite
        // colour. They are taken from stock cards (not the target slot) and from face-down tableau
        // cards.
        shuffleDescList.Clear();

        //----------------------Line top and appear----------------------------
        for (int i = 0; i < _bottomLineCardList.Count; ++i)
        {
            _shuffleSrc = _bottomLineCardList[i];
            if (_shuffleSrc == null)
                continue;

            for (int j = 0; j < appearCardCount; ++j)
            {
                _shuffleDesc = _appearCardList[j];
                if (CheckValidCardPattern(_shuffleSrc._poolName, _shuffleDesc._poolName) &&
                    _shuffleDesc._cardNum == _shuffleSrc._cardNum - 1 &&
                    CanShuffleAppearIndex(j, appearCardCount))
                    shuffleDescList.Add(_shuffleDesc);
            }
        }

        //----------------------Line top and line back----------------------------
        for (int i = 0; i < _bottomLineCardList.Count; ++i)
        {
            _shuffleSrc = _bottomLineCardList[i];
            if (_shuffleSrc == null)
                continue;

            for (int j = 0; j < _lineCardList.Length; ++j)
            {
                if (_lineCardList[j].Count == 0)
                    continue;

                for (int k = 0; k < _lineCardList[j].Count - 1; ++k)
                {
                    _shuffleDesc = _lineCardList[j][k];
                    if (_shuffleDesc._status == CARD_STATUS.BACK &&
                        CheckValidCardPattern(_shuffleSrc._poolName, _shuffleDesc._poolName) &&
                        _shuffleDesc._cardNum == _shuffleSrc._cardNum - 1)
                        shuffleDescList.Add(_shuffleDesc);
                }
            }
        }

        //----------------------Result top and appear----------------------------
        for (int i = 0; i < _upLineCardList.Count; ++i)
        {
            _shuffleSrc = _upLineCardList[i];
            if (_shuffleSrc == null)
                continue;

            for (int j = 0; j < appearCardCount; ++j)
            {
                _shuffleDesc = _appearCardList[j];
                if (CheckValidCardPattern(_shuffleSrc._poolName, _shuffleDesc._poolName) &&
                    _shuffleDesc._cardNum == _shuffleSrc._cardNum - 1 &&
                    CanShuffleAppearIndex(j, appearCardCount))
                    shuffleDescList.Add(_shuffleDesc);
            }
        }

        //----------------------Result top and line back----------------------------
        for (int i = 0; i < _upLineCardList.Count; ++i)
        {
            _shuffleSrc = _upLineCardList[i];
            if (_shuffleSrc == null)
                continue;

            for (int j = 0; j < _lineCardList.Length; ++j)
            {
                if (_lineCardList[j].Count == 0)
                    continue;

                for (int k = 0; k < _lineCardList[j].Count - 1; ++k)
                {
                    _shuffleDesc = _lineCardList[j][k];
                    if (_shuffleDesc._status == CARD_STATUS.BACK &&
                        CheckValidCardPattern(_shuffleSrc._poolName, _shuffleDesc._poolName) &&
                        _shuffleDesc._cardNum == _shuffleSrc._cardNum - 1)
                        shuffleDescList.Add(_shuffleDesc);
                }
            }
        }

        // With an empty column, the first king found in the stock (when its slot is allowed) and
        // every face-down tableau king also become candidates.
        bool isEmptySpaceCheck = false;
        for (int i = 0; i < _bottomLineCardList.Count; ++i)
        {
            _shuffleSrc = _bottomLineCardList[i];
            if (_shuffleSrc == null)
            {
                isEmptySpaceCheck = true;
                break;
            }
        }

        if (isEmptySpaceCheck)
        {
            for (int i = 0; i < appearCardCount; ++i)
            {
                _shuffleSrc = _appearCardList[i];
                if (_shuffleSrc._cardNum == _oneKindCardCount)
                {
                    if (CanShuffleAppearIndex(i, appearCardCount))
                        shuffleDescList.Add(_shuffleSrc);
                    break;
                }
            }

            for (int i = 0; i < _lineCardList.Length; ++i)
            {
                for (int j = 0; j < _lineCardList[i].Count; ++j)
                {
                    _shuffleSrc = _lineCardList[i][j];
                    if (_shuffleSrc._status == CARD_STATUS.BACK && _shuffleSrc._cardNum == _oneKindCardCount)
                        shuffleDescList.Add(_shuffleSrc);
                }
            }
        }

        // One random candidate swaps into the target slot. In one-card mode that is the next card
        // drawn. In three-card mode it is the card that lands in waste slot 1 after the next draw:
        // with 10 cards, the draw takes 9, 8 and 7, so index 7.
        if (shuffleDescList.Count > 0)
        {
            _shuffleDesc = shuffleDescList[UnityEngine.Random.Range(0, shuffleDescList.Count)];

            CCard targetCard = null;
            switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
            {
                case GAME_KIND.ONE:
                    targetCard = _appearCardList[appearCardCount - 1];
                    break;
                case GAME_KIND.THREE:
                    targetCard = appearCardCount <= 3 ? _appearCardList[0] : _appearCardList[appearCardCount - 3];
                    break;
            }

            if (targetCard != null)
            {
                shuffleDescInfo[0] = new SHUFFLE_BOTTOM_CARD_INDEX(_shuffleDesc);
                shuffleDescInfo[1] = new SHUFFLE_BOTTOM_CARD_INDEX(targetCard);
                _shuffleDesc.SetShuffleInfo(shuffleDescInfo[1]);
                targetCard.SetShuffleInfo(shuffleDescInfo[0]);
            }
        }

        float fs = 0f;
        bool isNoLineBackCard = true;
        // Face-down tableau cards animate 0.1 seconds apart; only when there are none do the stock
        // cards animate instead.
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            for (int j = 0; j < _lineCardList[i].Count; ++j)
            {
                if (_lineCardList[i][j]._status == CARD_STATUS.BACK)
                {
                    isNoLineBackCard = false;
                    _lineCardList[i][j].ShuffleMove(false);
                    fs = 0f;
                    while (fs < 0.1f)
                    {
                        fs += Time.deltaTime;
                        yield return null;
                    }
                }
            }
        }

        if (isNoLineBackCard)
        {
            for (int i = 0; i < appearCardCount; ++i)
            {
                _appearCardList[i].ShuffleMove(isNoLineBackCard);
                fs = 0f;
                while (fs < 0.1f)
                {
                    fs += Time.deltaTime;
                    yield return null;
                }
            }
        }

        // Undo history is cleared, so no move made before the shuffle can be undone.
        _moveInfoStack.Clear();

        fs = 0f;
        while (fs < 1f)
        {
            fs += Time.deltaTime;
            yield return null;
        }

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(true);
        SetCardProcessing(false);
        _shuffleSrc = null; _shuffleDesc = null;
        SetNoPause(false);
    }

    /// <summary>
    /// Looks for one move in priority order and shows it. The order is a column-top ace or waste
    /// ace to an empty foundation, then a column top or waste card onto its foundation (same suit,
    /// one rank higher). Next comes a face-up column card onto another column, then a waste card
    /// onto a column. With no move found, it plays the no-hint sound and message and uses no item.
    /// </summary>
    public void ClickHint(string param)
    {
        if (SingletonMonoBehaviour<StageManager>.Instance._gameStatus != GAME_STATUS.PLAY ||
            _canUndoCount > 0 || _isCardProcessing)
            return;

        if (_isHIntPlay)
            return;

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount == 0)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(55), BUTTON_KIND.USE_BUY, PurchaseHint, null, null);

            return;
        }

        int listCount = 0;

        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            listCount = _lineCardList[i].Count;
            if(listCount == 0)
                continue;
            _tempHintBase = _lineCardList[i][listCount - 1];
            if (_tempHintBase._cardNum == 1)
            {
                for (int j = 0; j < _resultCardList.Length; ++j)
                {
                    if (_resultCardList[j].Count == 0)
                    {
                        Hint(_tempHintBase, _upBase[j].transform.position);
                        _tempHintBase = null;
                        return;
                    }
                }
            }
        }
        if (_appear1Card != null && _appear1Card._cardNum == 1)
        {
            for (int i = 0; i < _resultCardList.Length; ++i)
            {
                if (_resultCardList[i].Count == 0)
                {
                    Hint(_appear1Card, _upBase[i].transform.position);
                    return;
                }
            }
        }

        //----------------------Line and Result----------------------------
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            listCount = _lineCardList[i].Count;
            if (listCount == 0)
                continue;
            _tempHintBase = _lineCardList[i][listCount - 1];

            for (int j = 0; j < _resultCardList.Length; ++j)
            {
                int resultCount = _resultCardList[j].Count;
                if (resultCount == 0)
                    continue;

                _tempHintCheck = _resultCardList[j][resultCount - 1];
                if (_tempHintBase._poolName == _tempHintCheck._poolName &&
                    _tempHintCheck._cardNum == _tempHintBase._cardNum - 1)
                {
                    Hint(_tempHintBase, _tempHintCheck.transform.position);
                    _tempHintBase = null; _tempHintCheck = null;
                    return;
                }
            }
        }

        _tempHintBase = null; _tempHintCheck = null;

        if (_appear1Card != null)
        {
            for (int i = 0; i < _resultCardList.Length; ++i)
            {
                listCount = _resultCardList[i].Count;
                if (listCount == 0)
                    continue;

                _tempHintCheck = _resultCardList[i][listCount - 1];
                if (_appear1Card._poolName == _tempHintCheck._poolName &&
                    _tempHintCheck._cardNum == _appear1Card._cardNum - 1)
                {
                    Hint(_appear1Card, _tempHintCheck.transform.position);
                    _tempHintCheck = null;
                    return;
                }
            }
        }


        //----------------------Line and Line---------------
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            listCount = _lineCardList[i].Count;
            if (listCount == 0)
                continue;

            // Walks each column's face-up run from the top card down and stops at the first
            // face-down card.
            for (int k = listCount - 1; k >= 0; --k)
            {
                _tempHintBase = _lineCardList[i][k];
                if (_tempHintBase._status == CARD_STATUS.BACK)
                    break;

                // A king that is not the bottom card of its column may be hinted toward an empty
                // column.
                if (_tempHintBase._cardNum == _oneKindCardCount)
                {
                    if (_tempHintBase._parentCard == null)
                        continue;

                    for (int j = 0; j < _lineCardList.Length; ++j)
                    {
                        if (i == j)
                            break;
                        if (_lineCardList[j].Count == 0)
                        {
                            Hint(_tempHintBase, _botBase[j].transform.position);
                            _tempHintBase = null; _tempHintCheck = null;
                            return;
                        }
                    }
                }

                for (int j = 0; j < _lineCardList.Length; ++j)
                {
                    if (i == j)
                        continue;

                    int checkCount = _lineCardList[j].Count;
                    if (checkCount == 0)
                        continue;

                    _tempHintCheck = _lineCardList[j][checkCount - 1];

                    if (_tempHintCheck._cardNum == _tempHintBase._cardNum + 1)
                    {
                        if (CheckValidCardPattern(_tempHintBase._poolName, _tempHintCheck._poolName))
                        {
                            // Skipped when the card already rests on a face-up card of the same
                            // rank as the target.
                            if (_tempHintBase._parentCard != null && _tempHintBase._parentCard._isActiveCard &&
                               _tempHintBase._parentCard._cardNum == _tempHintCheck._cardNum)
                                continue;

                            Hint(_tempHintBase, _tempHintCheck.transform.position);
                            _tempHintBase = null; _tempHintCheck = null;
                            return;
                        }
                    }
                }
            }
        }

        _tempHintBase = null; _tempHintCheck = null;

        // The slot-1 waste card is tried last: a king toward an empty column, otherwise onto an
        // opposite-colour column top one rank higher.
        if (_appear1Card != null)
        {
            for (int i = 0; i < _lineCardList.Length; ++i)
            {
                if (_appear1Card._cardNum == _oneKindCardCount)
                {
                    for (int j = 0; j < _lineCardList.Length; ++j)
                    {
                        if (i == j)
                            continue;

                        if (_lineCardList[j].Count == 0)
                        {
                            Hint(_appear1Card, _botBase[j].transform.position);
                            return;
                        }
                    }
                }

                listCount = _lineCardList[i].Count;
                if (listCount == 0)
                    continue;

                _tempHintCheck = _lineCardList[i][listCount - 1];
                if (_tempHintCheck._cardNum == _appear1Card._cardNum + 1)
                {
                    if (CheckValidCardPattern(_appear1Card._poolName, _tempHintCheck._poolName))
                    {
                        Hint(_appear1Card, _tempHintCheck.transform.position);
                        _tempHintCheck = null;
                        return;
                    }
                }
            }
        }

        _tempHintBase = null; _tempHintCheck = null;
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.NOHINT);
        SingletonMonoBehaviour<IngameUIController>.Instance.ShowNoMoreHint();
    }

    /// <summary>
    /// Starts at most one move per call, by priority. A column-top ace goes to the first empty
    /// foundation, then a stock ace (turned face up if needed), then a column top onto its
    /// foundation, then any stock card onto its foundation. Moved cards get depth 200 to draw above
    /// the table. Stock cards are taken from anywhere in the list, not only the waste top.
    /// </summary>
    void AutoCompleteProc()
    {
        int listCount = 0; int resultCount = 0;
        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            listCount = _lineCardList[i].Count;
            if (listCount == 0)
                continue;
            _tempAutoCompleteBase = _lineCardList[i][listCount - 1];
            if (_tempAutoCompleteBase._cardNum == 1)
            {
                for (int j = 0; j < _resultCardList.Length; ++j)
                {
                    if (_resultCardList[j].Count == 0)
                    {
                        _tempAutoCompleteBase.SetDepth(200);
                        _tempAutoCompleteBase.MoveToResult(_upBase[j], true);
                        _tempAutoCompleteBase = null;
                        return;
                    }
                }
            }
        }

        for (int i = 0; i < _appearCardList.Count; ++i)
        {
            if (_appearCardList[i]._cardNum == 1)
            {
                for (int j = 0; j < _resultCardList.Length; ++j)
                {
                    if (_resultCardList[j].Count == 0)
                    {
                        if (_appearCardList[i]._status == CARD_STATUS.BACK)
                            _appearCardList[i].AutoCompleteRotateForward();

                        _appearCardList[i].SetDepth(200);
                        _appearCardList[i].MoveToResult(_upBase[j], true);
                        return;
                    }
                }
            }
        }

        for (int i = 0; i < _lineCardList.Length; ++i)
        {
            listCount = _lineCardList[i].Count;
            if (listCount == 0)
                continue;

            _tempAutoCompleteBase = _lineCardList[i][listCount - 1];
            for (int j = 0; j < _resultCardList.Length; ++j)
            {
                resultCount = _resultCardList[j].Count;
                if (resultCount == 0)
                    continue;

                _tempAutoCompleteCheck = _resultCardList[j][resultCount - 1];
                if (_tempAutoCompleteBase._poolName == _tempAutoCompleteCheck._poolName &&
                    _tempAutoCompleteCheck._cardNum == _tempAutoCompleteBase._cardNum - 1)
                {
                    _tempAutoCompleteBase.SetDepth(200);
                    _tempAutoCompleteBase.MoveToCard(_tempAutoCompleteCheck, true);
                    _tempAutoCompleteBase = null; _tempAutoCompleteCheck = null;
                    return;
                }
            }
        }

        _tempAutoCompleteBase = null; _tempAutoCompleteCheck = null;

        for (int i = 0; i < _resultCardList.Length; ++i)
        {
            resultCount = _resultCardList[i].Count;
            if (resultCount == 0)
                continue;

            _tempAutoCompleteCheck = _resultCardList[i][resultCount - 1];
            for (int j = 0; j < _appearCardList.Count; ++j)
            {
                if (_appearCardList[j]._poolName == _tempAutoCompleteCheck._poolName &&
                    _tempAutoCompleteCheck._cardNum == _appearCardList[j]._cardNum - 1)
                {
                    if (_appearCardList[j]._status == CARD_STATUS.BACK)
                        _appearCardList[j].AutoCompleteRotateForward();

                    _appearCardList[j].SetDepth(200);
                    _appearCardList[j].MoveToCard(_tempAutoCompleteCheck, true);
                    _tempAutoCompleteCheck = null;
                    return;
                }
            }
        }
        _tempAutoCompleteCheck = null;
    }
    /// <summary>
    /// Handles a tap on a card by moving it to the first legal target or shaking it. The gate is
    /// cleared on entry and reopened only by AutoCheckComplte; while closed, taps return false with
    /// no feedback. Face-down cards only play the lock sound. For waste and tableau cards, an ace
    /// goes to an empty foundation, an uncovered card to its foundation, then to another column.
    /// Foundation cards never move here.
    /// </summary>
    public bool CheckAutoMove(CCard card)
    {
        if (!_canAutoCheckClick)
            return false;

        _canAutoCheckClick = false;

        if (card._status == CARD_STATUS.BACK)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, card._audioSource, AUDIOCLIP.CARDLOCK);
            return false;
        }

        int listCount = 0;
        switch (card._position)
        {
            case CARD_POSITION.TOP:
            case CARD_POSITION.BOTTOM:
                {
                    if (card._cardNum == 1)
                    {
                        for (int i = 0; i < _resultCardList.Length; ++i)
                        {
                            if (_resultCardList[i].Count == 0)
                            {
                                card.MoveToResult(_upBase[i]);
                                return true;
                            }
                        }
                    }

                    if (card._childCard == null)
                    {
                        for (int i = 0; i < _resultCardList.Length; ++i)
                        {
                            listCount = _resultCardList[i].Count;
                            if (listCount == 0)
                                continue;

                            _tempCheckCard = _resultCardList[i][listCount - 1];
                            if (_tempCheckCard._poolName == card._poolName &&
                                _tempCheckCard._cardNum == card._cardNum - 1)
                            {
                                card.MoveToCard(_tempCheckCard);
                                _tempCheckCard = null;
                                return true;
                            }
                        }
                    }

                    for (int i = 0; i < _lineCardList.Length; ++i)
                    {
                        // A tableau card skips its own column; a king goes only to an empty
                        // column, any other card only onto an opposite-colour card one rank
                        // higher.
                        if (card._position == CARD_POSITION.BOTTOM && i == FastEnumConvert.ToInt32(card._cardLine))
                            continue;

                        listCount = _lineCardList[i].Count;

                        if (card._cardNum == _oneKindCardCount)
                        {
                            if (listCount == 0)
                            {
                                card.MoveToBottom(_botBase[i]);
                                return true;
                            }
                        }
                        else
                        {
                            if (listCount > 0)
                            {
                                _tempCheckCard = _lineCardList[i][listCount - 1];

                                if (CheckValidCardPattern(card._poolName, _tempCheckCard._poolName))
                                {
                                    if (_tempCheckCard._cardNum == card._cardNum + 1)
                                    {
                                        card.MoveToCard(_tempCheckCard);
                                        _tempCheckCard = null;
                                        return true;
                                    }
                                }
                            }
                        }
                    }

                    _tempCheckCard = null;
                }
                break;
            case CARD_POSITION.RESULT: break;
        }

        card.Shake();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, card._audioSource, AUDIOCLIP.CARDLOCK);

        return false;
    }

    /// <summary>
    /// True only across colour groups, spade/clover against diamond/heart: HEART onto SPADE is
    /// true, HEART onto DIAMOND false. Any other pool name gives false.
    /// </summary>
    public bool CheckValidCardPattern(POOL_NAME src, POOL_NAME desc)
    {
        switch (src)
        {
            case POOL_NAME.SPADE:
            case POOL_NAME.CLOVER:
                switch (desc)
                {
                    case POOL_NAME.SPADE:
                    case POOL_NAME.CLOVER:
                        return false;
                    case POOL_NAME.DIAMOND:
                    case POOL_NAME.HEART:
                        return true;
                }
                break;
            case POOL_NAME.DIAMOND:
            case POOL_NAME.HEART:
                switch (desc)
                {
                    case POOL_NAME.SPADE:
                    case POOL_NAME.CLOVER:
                        return true;
                    case POOL_NAME.DIAMOND:
                    case POOL_NAME.HEART:
                        return false;
                }
                break;
        }

        return false;
    }

    public void SetCanAppearCard(bool value)
    {
        _canAppearCard = value;
    }

    public void UndoCompleteThree()
    {
        --_canUndoCount;
    }

    public void AutoCheckComplte()
    {
        _canAutoCheckClick = true;
    }
    #region ▶COMMON_TOOLS◀
    /// <summary>
    /// Mirrors the top row of the table. _leftPos and _rightPos hold, in order, the stock position,
    /// the four foundations, the waste anchor and waste slots 1 to 3. The stock sits at x = -300 in
    /// the left layout and x = 300 in the right. Cards on the table are snapped to the new anchors
    /// and the choice is saved; any other CARD_POS value keeps the anchors and only snaps cards.
    /// </summary>
    public void SwitchCardPos(CARD_POS pos)
    {
        switch (pos)
        {
            case CARD_POS.LEFT:
                {
                    _backCardPos.localPosition = _leftPos[0];
                    _upCardBasePoses[0].localPosition = _leftPos[1];
                    _upCardBasePoses[1].localPosition = _leftPos[2];
                    _upCardBasePoses[2].localPosition = _leftPos[3];
                    _upCardBasePoses[3].localPosition = _leftPos[4];
                    _appearCardPos.localPosition = _leftPos[5];
                    _appearCardPoses[0].localPosition = _leftPos[6];
                    _appearCardPoses[1].localPosition = _leftPos[7];
                    _appearCardPoses[2].localPosition = _leftPos[8];

                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetCardPos(CARD_POS.LEFT);
                }
                break;
            case CARD_POS.RIGHT:
                {
                    _backCardPos.localPosition = _rightPos[0];
                    _upCardBasePoses[0].localPosition = _rightPos[1];
                    _upCardBasePoses[1].localPosition = _rightPos[2];
                    _upCardBasePoses[2].localPosition = _rightPos[3];
                    _upCardBasePoses[3].localPosition = _rightPos[4];
                    _appearCardPos.localPosition = _rightPos[5];
                    _appearCardPoses[0].localPosition = _rightPos[6];
                    _appearCardPoses[1].localPosition = _rightPos[7];
                    _appearCardPoses[2].localPosition = _rightPos[8];

                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetCardPos(CARD_POS.RIGHT);
                }
                break;
            default: break;
        }

        // Only face-down stock cards go to the stock position; drawn cards follow their slot
        // anchors below.
        for (int i = 0; i < _appearCardList.Count; ++i)
        {
            if (_appearCardList[i]._status == CARD_STATUS.BACK)
                _appearCardList[i]._transform.position = _backCardPos.position;
        }

        if (_appear1Card != null)
            _appear1Card._transform.position = _appearCardPoses[0].position;

        if (_appear2Card != null)
            _appear2Card._transform.position = _appearCardPoses[1].position;

        CCard[] cArr = _appear3Card.ToArray();
        for (int i = 0; i < cArr.Length; ++i)
            cArr[i]._transform.position = _appearCardPoses[2].position;

        for (int i = 0; i < _resultCardList.Length; ++i)
        {
            for (int j = 0; j < _resultCardList[i].Count; ++j)
                _resultCardList[i][j]._transform.position = _upCardBasePoses[i].position;
        }

        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
    }
    #endregion

    /// <summary>
    /// Ends the game as won immediately, without checking the foundations.
    /// </summary>
    public void CheatComplete()
    {
        _isInGame = false;
        SingletonMonoBehaviour<IngameUIController>.Instance.YouWin();
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.RESULT);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    //=========================VARIABLE==========================
    List<CCard> _upLineCardList = new List<CCard>(4);
    /// <summary>
    /// Every card in the stock or waste, drawn from the end of the list. Cards leave it when played
    /// and return, re-sorted, when a move is undone.
    /// </summary>
    List<CCard> _appearCardList = new List<CCard>(24);
    /// <summary>
    /// Column tops gathered by CardShuffleProc, null for an empty column.
    /// </summary>
    List<CCard> _bottomLineCardList = new List<CCard>(7);
    /// <summary>
    /// Cards on any foundation, cards in any column, and all 52 cards in deal or save order.
    /// </summary>
    List<CCard> _upCardBaseList = new List<CCard>(52);
    List<CCard> _cardBaseList = new List<CCard>(52);
    List<CCard> _wholeCardList = new List<CCard>(52);

    /// <summary>
    /// Scratch lists for CardShuffleProc's random permutation and the places it shuffles.
    /// </summary>
    List<int> _shuffleRandomList = new List<int>(52);
    List<int> _shuffleList = new List<int>(52);
    List<SHUFFLE_BOTTOM_CARD_INDEX> _shuffleBottomCardIndexList = new List<SHUFFLE_BOTTOM_CARD_INDEX>();

    /// <summary>
    /// Random-deal draw lists: _randomList holds 0..51 for the suit choice, and each suit list
    /// holds its free ranks 0..12.
    /// </summary>
    List<int> _randomList = new List<int>(52);
    List<int> _heartList = new List<int>(13), _diamondList = new List<int>(13), _spadeList = new List<int>(13), _cloverList = new List<int>(13);

    /// <summary>
    /// Column i and foundation i, each ordered from bottom card to top card.
    /// </summary>
    List<CCard>[] _lineCardList = new List<CCard>[7];
    List<CCard>[] _resultCardList = new List<CCard>[4];

    System.Text.StringBuilder _sb = new System.Text.StringBuilder();

    /// <summary>
    /// Undo history with the newest move on top, and the waste slot-3 pile with the newest card on
    /// top.
    /// </summary>
    Stack<MOVE_INFO> _moveInfoStack = new Stack<MOVE_INFO>();
    Stack<CCard> _appear3Card = new Stack<CCard>();
    Stack<CCard> _appear3CardRevers = new Stack<CCard>();

    /// <summary>
    /// Shuffle candidates gathered by CardShuffleProc.
    /// </summary>
    List<CCard> shuffleDescList = new List<CCard>();

    /// <summary>
    /// Kings prepared by GetRandomInfo; _cCardPoolName gives each one's suit and _xC its stock
    /// slot, at the same list index.
    /// </summary>
    List<CCard> _cCard = new List<CCard>();
    List<POOL_NAME> _cCardPoolName = new List<POOL_NAME>();
    List<int> _xC = new List<int>();

    List<int> _isMoveOneMoreCard = new List<int>();

    /// <summary>
    /// One int[3] per level row read by SetGameLevel.
    /// </summary>
    List<int[]> _gameLevel = new List<int[]>();
    /// <summary>
    /// Cards already used as sources by pass A of SetCardLevel.
    /// </summary>
    List<int> _changeIndex = new List<int>();

    /// <summary>
    /// Layout positions for SwitchCardPos, in the same slot order in both arrays.
    /// </summary>
    Vector3[] _leftPos = {
        new Vector3(-300f,156f,0), new Vector3(0f,156f,0), new Vector3(100f,156f,0), new Vector3(200f,156f,0), new Vector3(300f,156f,0), new Vector3(-200f, 156f, 0),
        new Vector3(70f,0,0), new Vector3(35f,0,0), new Vector3(0,0,0)
    };
    Vector3[] _rightPos = {

        new Vector3(300,156,0), new Vector3(-300,156,0), new Vector3(-200,156,0), new Vector3(-100,156,0), new Vector3(0,156,0), new Vector3(200f,156f,0),
        new Vector3(0,0,0), new Vector3(-35,0,0), new Vector3(-70,0,0)
    };

    /// <summary>
    /// Prebuilt deck records read by LoadCompleteDeck; GameStartCallBack removes each record it
    /// deals.
    /// </summary>
    List<CompleteCardDeckList> _oneCompleteDeckList = new List<CompleteCardDeckList>(1000);
    List<CompleteCardDeckList> _threeCompleteDeckList = new List<CompleteCardDeckList>(1000);
}
