// Game class (from its call sites): the deal in progress, saved to prefs on focus loss and resumed at the next start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Cards are stored by their _index. Stacks are stored bottom-first, as StartSavedGame pushes them
/// back in list order. The pile arrays are kept as lists of IndexList for the serializer.
/// </summary>
[Serializable]
public class GameSaveData
{
    /// <summary>
    /// One fixed prefs key, so each save overwrites the previous game and DeleteData removes the
    /// only one.
    /// </summary>
    const string SAVE_KEY = "GAME_SAVE_DATA";

    /// <summary>
    /// JsonUtility cannot write a list of lists, so each pile's indexes sit in this wrapper.
    /// </summary>
    [Serializable]
    public class IndexList
    {
        public List<int> _list = new List<int>();
    }

    public GAME_KIND _gameKind;
    public int _score;
    public float _gameTime;
    public bool _isBalloonOn;
    public float _balloonDelay;

    public int _moveCount;
    public int _appearThreeCardCount;
    public int _canUndoCount;
    public int _currentAppearIndex;
    public int _currentClickCardIndex;
    public int _clickShuffleCount;
    /// <summary>
    /// -1 marks an empty draw slot, matching what SaveGamePlayData writes for a null card.
    /// </summary>
    public int _appear1Card = -1;
    public int _appear2Card = -1;
    public List<int> _appear3Card = new List<int>();
    public List<int> _appearCardList = new List<int>();
    public List<int> _upCardBaseList = new List<int>();
    public List<int> _cardBaseList = new List<int>();
    public List<int> _isMoveOneMoreCard = new List<int>();
    public List<MOVE_INFO> _moveInfoStack = new List<MOVE_INFO>();
    public List<RETRY_INFO> _retryData = new List<RETRY_INFO>();
    public int[] _cardLineCount;
    public bool[] _botBaseCollider;
    public SAVE_CARD_INFO[] _wholeCardInfo;
    public List<IndexList> _lineCards = new List<IndexList>();
    public List<IndexList> _resultCards = new List<IndexList>();

    /// <summary>
    /// Left out of the JSON; only LoadGamePlayData fills them, so on an object that was only saved
    /// they stay null.
    /// </summary>
    [NonSerialized] public List<int>[] _lineCardList;
    [NonSerialized] public List<int>[] _resultCardList;

    public void SaveGamePlayData()
    {
        // Everything is read from the scene singletons at the moment of the call, so they must
        // exist when the game is saved.
        StageManager stage = SingletonMonoBehaviour<StageManager>.Instance;
        IngameUIController ui = SingletonMonoBehaviour<IngameUIController>.Instance;
        CardManager cm = SingletonMonoBehaviour<CardManager>.Instance;

        _gameKind = stage._gameKind;
        _score = stage._point;
        _gameTime = stage._gameTime;
        _isBalloonOn = ui._isBalloonOn;
        _balloonDelay = ui._balloonTime;

        _moveCount = cm._moveCount;
        _appearThreeCardCount = cm._appearThreeCardCount;
        _canUndoCount = cm._canUndoCount;
        _currentAppearIndex = cm._currentAppearIndex;
        _currentClickCardIndex = cm._currentClickCardIndex;
        _clickShuffleCount = cm._clickShuffleCount;
        _appear1Card = null != cm._appear1Card ? cm._appear1Card._index : -1;
        _appear2Card = null != cm._appear2Card ? cm._appear2Card._index : -1;
        // Reverse flips the enumeration order: cards enumerated as 30, 12, 5 are stored as [5, 12,
        // 30]. MoveInfoStack is flipped the same way, and the other lists keep their order.
        _appear3Card = Indexes(cm.Appear3Card.Reverse());
        _appearCardList = Indexes(cm.AppearCardList);
        _upCardBaseList = Indexes(cm.UpCardBaseList);
        _cardBaseList = Indexes(cm.CardBaseList);
        _isMoveOneMoreCard = new List<int>(cm.IsMoveOneMoreCard);
        _moveInfoStack = cm.MoveInfoStack.Reverse().ToList();
        _retryData = new List<RETRY_INFO>(cm.RetryCardInfo);
        _cardLineCount = (int[])cm.CardLineCount.Clone();
        // One flag per column base in _botBase order; true means the base's collider is on, so its
        // empty column takes a King.
        _botBaseCollider = cm._botBase.Select(b => b._isActive).ToArray();
        // One entry per card in WholeCardList order; GetCardInfo turns its object links into
        // numbers.
        _wholeCardInfo = cm.WholeCardList.Select(c => GetCardInfo(cm, c)).ToArray();
        _lineCards = cm.LineCardList.Select(l => new IndexList { _list = Indexes(l) }).ToList();
        _resultCards = cm.ResultCardList.Select(l => new IndexList { _list = Indexes(l) }).ToList();

        EncryptedPlayerPrefs.SetString(SAVE_KEY, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// Gives null when no game is saved.
    /// </summary>
    public GameSaveData LoadGamePlayData()
    {
        if (!EncryptedPlayerPrefs.HasKey(SAVE_KEY))
            return null;

        // The JSON is parsed into a new object: the instance this is called on is not changed, and
        // only the returned one is filled.
        GameSaveData data = JsonUtility.FromJson<GameSaveData>(EncryptedPlayerPrefs.GetString(SAVE_KEY));
        // The arrays share the wrapper lists instead of copying them, one per line in saved order.
        data._lineCardList = data._lineCards.Select(l => l._list).ToArray();
        data._resultCardList = data._resultCards.Select(l => l._list).ToArray();
        return data;
    }

    public void DeleteData()
    {
        if (EncryptedPlayerPrefs.HasKey(SAVE_KEY))
            EncryptedPlayerPrefs.DeleteKey(SAVE_KEY);
    }

    /// <summary>
    /// The order of the input is kept, so a list saved here comes back in the same order.
    /// </summary>
    static List<int> Indexes(IEnumerable<CCard> cards)
    {
        return cards.Select(c => c._index).ToList();
    }

    /// <summary>
    /// The parent card and the bases are stored as numbers: the parent by its _index, the bases by
    /// their slot in cm._botBase or cm._upBase, with -1 or CARD_LINE.NONE when absent.
    /// </summary>
    static SAVE_CARD_INFO GetCardInfo(CardManager cm, CCard card)
    {
        SAVE_CARD_INFO info = new SAVE_CARD_INFO();
        info._poolName = card._poolName;
        info._index = card._index;
        info._isActive = card._isActive;
        info._cardNum = card._cardNum;
        info._depth = card._depth;
        info._preDepth = card._preDepth;
        info._status = card._status;
        info._position = card._position;
        info._line = card._cardLine;
        info._isActiveCard = card._isActiveCard;
        info._parentCardIndex = null != card._parentCard ? card._parentCard._index : -1;
        // StartSavedGame looks the bases up by array slot, so the slot is stored as the line.
        info._basePosLine = null != card._cardBasePos ? (CARD_LINE)Array.IndexOf(cm._botBase, card._cardBasePos) : CARD_LINE.NONE;
        // For example, a card on the third foundation slot of _upBase is saved as (CARD_LINE)2.
        info._resultPosLine = null != card._cardResultPos ? (CARD_LINE)Array.IndexOf(cm._upBase, card._cardResultPos) : CARD_LINE.NONE;
        return info;
    }
}
