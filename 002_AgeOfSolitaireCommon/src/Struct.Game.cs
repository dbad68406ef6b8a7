// Game structs (from their call sites) missing from Struct.cs.
using System;
using UnityEngine;

/// <summary>
/// One undo record. _preIndex/_resultIndex hold a card _index or an INDEX_KIND value.
/// </summary>
[Serializable]
public struct MOVE_INFO
{
    public int _myIndex;
    public int _preIndex;
    public int _resultIndex;
    public int _depth;
    public bool _parentIsBack;
    public int _gameKindThree_PreIndex;
    public int _score;
    public CARD_STATUS _status;
    public CARD_POSITION _position;
    public CARD_LINE _lineIndex;

    public MOVE_INFO(int myIndex, int pre, int result, int depth, bool parentIsBack, int gameKindThree_PreIndex, int score,
        CARD_STATUS status, CARD_POSITION pos, CARD_LINE lineIndex)
    {
        _myIndex = myIndex;
        _preIndex = pre;
        _resultIndex = result;
        _depth = depth;
        _parentIsBack = parentIsBack;
        _gameKindThree_PreIndex = gameKindThree_PreIndex;
        _score = score;
        _status = status;
        _position = pos;
        _lineIndex = lineIndex;
    }
}
/// <summary>
/// One card of a saved game. _parentCardIndex is -1 without a parent card; the base lines are
/// CARD_LINE.NONE unless the card rests on a column base or a foundation slot.
/// </summary>
[Serializable]
public struct SAVE_CARD_INFO
{
    public POOL_NAME _poolName;
    public int _index;
    public bool _isActive;
    public int _cardNum;
    public int _depth;
    public int _preDepth;
    public CARD_STATUS _status;
    public CARD_POSITION _position;
    public CARD_LINE _line;
    public bool _isActiveCard;
    public int _parentCardIndex;
    public CARD_LINE _basePosLine;
    public CARD_LINE _resultPosLine;
}
/// <summary>
/// Suit, rank, number colour and world position of a card, handed to another card by a shuffle.
/// </summary>
public struct SHUFFLE_BOTTOM_CARD_INDEX
{
    public POOL_NAME _poolName;
    public int _cardNum;
    public Color _color;
    public float _x;
    public float _y;

    public SHUFFLE_BOTTOM_CARD_INDEX(CCard card)
    {
        _poolName = card._poolName;
        _cardNum = card._cardNum;
        _color = card._numberSpr.color;
        Vector3 pos = card._transform.position;
        _x = pos.x;
        _y = pos.y;
    }
}
public struct MESSAGE_POPUP_INFO
{
    public string _title;
    public string _msg;
    public BUTTON_KIND _kind;
    public Action<bool> _yesAction;
    public Action<bool> _noAction;
    public Action<bool> _okAction;
    public Action<bool> _retryAction;
    public Action<bool> _offlineAction;

    public MESSAGE_POPUP_INFO(string title, string msg, BUTTON_KIND kind, Action<bool> yesAction, Action<bool> noAction,
        Action<bool> okAction, Action<bool> retryAction, Action<bool> offlineAction)
    {
        _title = title;
        _msg = msg;
        _kind = kind;
        _yesAction = yesAction;
        _noAction = noAction;
        _okAction = okAction;
        _retryAction = retryAction;
        _offlineAction = offlineAction;
    }
}
/// <summary>
/// A store product: _id is the store id (e.g. "solhint5"), _priceString the localized price.
/// </summary>
public struct PRODUCT_INFO
{
    public string _id;
    public string _priceString;
    public float _price;
    public PURCHASE_KIND _purchaseKind;
}
