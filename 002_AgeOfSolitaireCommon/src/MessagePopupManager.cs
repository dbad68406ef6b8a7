/*
 * Shows modal message dialogs one at a time and routes the Escape key. PopupMessage queues a
 * request and starts MessagePopupProc if none is running. That coroutine fills the panel, shows
 * only the buttons whose BUTTON_KIND bits are set, waits until a button handler hides the panel,
 * and then starts again for the next queued request. A stack of close callbacks is shared with
 * pause screens and other popups through AddCloseFunc. LateUpdate uses it on Escape to close the
 * topmost open screen, or to open a quit prompt or pause screen when nothing is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class MessagePopupManager : SingletonMonoBehaviour<MessagePopupManager>
{
    public bool _isMessagePopup { get; private set; }
    /// <summary>
    /// True while a MessagePopupProc coroutine owns the panel, so PopupMessage never starts a
    /// second one.
    /// </summary>
    private bool _isPopupProc;

    private GameObject _gameObject;

    private UILabel _titleLabel;
    private UILabel _messageLabel;
    private GameObject _yes;
    private GameObject _no;
    private GameObject _ok;
    private GameObject _retry;
    private GameObject _offline;

    private Action<bool> _yesAction;
    private Action<bool> _noAction;
    private Action<bool> _okAction;
    private Action<bool> _retryAction;
    private Action<bool> _offlineAction;

    /// <summary>
    /// Each entry closes one open screen when called with true; the top entry belongs to the most
    /// recently opened screen.
    /// </summary>
    private Stack<Action<bool>> _popupOnStack = new Stack<Action<bool>>();
    private Queue<MESSAGE_POPUP_INFO> _messageQueue = new Queue<MESSAGE_POPUP_INFO>();
    private UILabel _excpetionLabel;

    /// <summary>
    /// The font the Message label was built with, found in Awake and restored by Refresh for every
    /// language except JPN.
    /// </summary>
    private FONT_KIND _defaultFontKind;
    private FONT_KIND _currentFontKind;

    private StringBuilder _sb = new StringBuilder();

    protected override void Awake()
    {
        base.Awake();

        // The SystemUIRoot/MessagePanel object and its Title, Message, Yes, No, Ok, ReTry and
        // OffLine children must exist before this Awake runs. MessageManager must also exist with
        // at least two fonts.
        Transform trans = GameObject.Find(_sb.Append("SystemUIRoot/MessagePanel").ToString()).transform;
        _gameObject = trans.gameObject;

        _sb.Length = 0;
        _sb.Append("Title");
        _titleLabel = trans.Find(_sb.ToString()).GetComponent<UILabel>();

        _sb.Length = 0;
        _messageLabel = trans.Find(_sb.Append("Message").ToString()).GetComponent<UILabel>();        
        // Learns the default font by matching the label's font name against MessageManager font
        // slots 0 and 1; any other name is treated as MEIRYO.
        if (_messageLabel.bitmapFont.name.Equals(SingletonMonoBehaviour<MessageManager>.Instance._fonts[0].name))
            _defaultFontKind = FONT_KIND.MALGUN;
        else if (_messageLabel.bitmapFont.name.Equals(SingletonMonoBehaviour<MessageManager>.Instance._fonts[1].name))
            _defaultFontKind = FONT_KIND.MALGUNBD;
        else
            _defaultFontKind = FONT_KIND.MEIRYO;

        _sb.Length = 0;
        _yes = trans.Find(_sb.Append("Yes").ToString()).gameObject;
        _sb.Length = 0;
        _no = trans.Find(_sb.Append("No").ToString()).gameObject;
        _sb.Length = 0;
        _ok = trans.Find(_sb.Append("Ok").ToString()).gameObject;
        _sb.Length = 0;
        _retry = trans.Find(_sb.Append("ReTry").ToString()).gameObject;
        _sb.Length = 0;
        _offline = trans.Find(_sb.Append("OffLine").ToString()).gameObject;

        _excpetionLabel = GameObject.Find("SystemUIRoot/Exception").GetComponent<UILabel>();
        _excpetionLabel.enabled = false;

        _gameObject.SetActive(false);
    }

    public void SetExceptionMessage()
    {
    }

    void Start()
    {
        // Applies the font for the current language once; after a language change, Refresh must be
        // called again.
        Refresh();
    }

    public bool IsPop()
    {
        return _gameObject.activeSelf;
    }

    public void PopupMessage(string title, string msg, BUTTON_KIND kind, Action<bool> yesAction = null, Action<bool> noAction = null, Action<bool> okAction = null, Action<bool> retryAction = null, Action<bool> offlineAction = null)
    {
        _messageQueue.Enqueue(new MESSAGE_POPUP_INFO(title, msg, kind, yesAction, noAction, okAction, retryAction, offlineAction));

        if(!_isPopupProc)
        {
            // Started by name; the coroutine clears _isPopupProc itself when it finishes.
            StartCoroutine("MessagePopupProc");
        }
    }

    private IEnumerator MessagePopupProc()
    {
        _isPopupProc = true;
        MESSAGE_POPUP_INFO info = _messageQueue.Dequeue();

        // BUTTON_KIND is tested as bit flags, so YES | NO shows exactly the Yes and No buttons.
        _yes.SetActive(((info._kind & BUTTON_KIND.YES) != 0));
        _no.SetActive(((info._kind & BUTTON_KIND.NO) != 0));
        _ok.SetActive(((info._kind & BUTTON_KIND.OK) != 0));
        _retry.SetActive(((info._kind & BUTTON_KIND.RETRY) != 0));
        _offline.SetActive(((info._kind & BUTTON_KIND.OFFLINE) != 0));

        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            // Dialogs in Japanese show no title.
            case LANGUAGE.JPN:
                _titleLabel.text = string.Empty;
                break;
            default:
                _titleLabel.text = info._title;
                break;
        }
        _messageLabel.text = info._msg;
        _yesAction = info._yesAction;
        _noAction = info._noAction;
        _okAction = info._okAction;
        _retryAction = info._retryAction;
        _offlineAction = info._offlineAction;        

        _gameObject.SetActive(true);
        // Registers this dialog on the close stack so Escape can close it; each button handler
        // pops that entry again.
        AddCloseFunc(CloseMessagePopup);
        _isMessagePopup = true;

        // Waits until the dialog is closed (hidden) before moving on to the next queued dialog.
        while (_gameObject.activeSelf)
        {
            yield return null;
        }

        // Clearing the flag before restarting lets a later PopupMessage call start its own
        // coroutine once the queue is empty.
        _isPopupProc = false;
        if(_messageQueue.Count > 0)
        {
            StartCoroutine("MessagePopupProc");
        }
    }

    public void Refresh()
    {
        switch(SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.JPN:
                // Swaps the font only when it differs from the one applied last, so repeated calls
                // change nothing.
                if (_currentFontKind != FONT_KIND.MEIRYO)
                {
                    _messageLabel.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts[2];
                    _currentFontKind = FONT_KIND.MEIRYO;
                }
                break;
            default:
                // default malgun
                if (_currentFontKind != _defaultFontKind)
                {
                    // When the default kind is MEIRYO, neither case matches and the label keeps
                    // its current font.
                    switch (_defaultFontKind)
                    {
                        case FONT_KIND.MALGUN: _messageLabel.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts[0]; _currentFontKind = FONT_KIND.MALGUN; break;
                        case FONT_KIND.MALGUNBD: _messageLabel.bitmapFont = SingletonMonoBehaviour<MessageManager>.Instance._fonts[1]; _currentFontKind = FONT_KIND.MALGUNBD; break;
                    }
                }
                break;
        }        
    }

    private IEnumerator CloseProc()
    {
        // Waiting until end of frame keeps _isMessagePopup true for the rest of the frame in which
        // the dialog closed, so code that checks it later in that frame still sees a popup.
        yield return new WaitForEndOfFrame();

        _isMessagePopup = false;
    }

    void ClickYes(string param)
    {
        // Pops the top close entry, which should be the one MessagePopupProc pushed. It then hides
        // the panel so the waiting coroutine ends on its next frame.
        DeleteCloseFunc();
        _gameObject.SetActive(false);

        if(_yesAction != null) _yesAction(true);

        // If the callback queued another dialog, _isMessagePopup stays true because the coroutine
        // will show that dialog on its next pass.
        if(_messageQueue.Count <= 0) StartCoroutine("CloseProc");
    }
    void ClickNo(string param)
    {
        DeleteCloseFunc();
        _gameObject.SetActive(false);

        if (_noAction != null) _noAction(true);

        if (_messageQueue.Count <= 0) StartCoroutine("CloseProc");
    }
    void ClickOk(string param)
    {
        DeleteCloseFunc();
        _gameObject.SetActive(false);

        if (_okAction != null) _okAction(true);

        if (_messageQueue.Count <= 0) StartCoroutine("CloseProc");
    }
    void ClickOffLine(string param)
    {
        DeleteCloseFunc();
        _gameObject.SetActive(false);

        if (_offlineAction != null) _offlineAction(true);

        if (_messageQueue.Count <= 0) StartCoroutine("CloseProc");
    }
    void ClickRetry(string param)
    {
        DeleteCloseFunc();
        _gameObject.SetActive(false);

        if(_retryAction != null) _retryAction(true);

        if (_messageQueue.Count <= 0) StartCoroutine("CloseProc");
    }

    /// <summary>
    /// Reached only through the close stack, so Escape has already popped its entry. It runs both
    /// the Ok and the No callback, whichever are set, as the dismissal result.
    /// </summary>
    private void CloseMessagePopup(bool value)
    {
        _gameObject.SetActive(false);

        if (_okAction != null) _okAction(true);
        if (_noAction != null) _noAction(true);

        if (_messageQueue.Count <= 0) StartCoroutine("CloseProc");
    }


    public void AddCloseFunc(Action<bool> action)
    {
        _popupOnStack.Push(action);
    }

    public void DeleteCloseFunc()
    {
        // Does nothing when the stack is empty.
        if(_popupOnStack.Count > 0) _popupOnStack.Pop();
    }

    public void AllClearCloseFunc()
    {
        // Drops every close entry without calling any of them.
        _popupOnStack.Clear();
    }

    private void LateUpdate()
    {
        // Escape is ignored entirely while GameManager reports loading.
        if (SingletonMonoBehaviour<GameManager>.Instance._isLoading == true) return;
        if (GameManager._isOnLoading == true) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK == false) return;
            if (SingletonMonoBehaviour<GameManager>.Instance.CAN_ESC == false) return;
            if (SingletonMonoBehaviour<GameManager>.Instance._isLoading == true) return;
            if (SingletonMonoBehaviour<GameManager>.Instance._isFade == true) return;
            if (SingletonMonoBehaviour<GameManager>.Instance._isDailyPopupOn == true) return;

            // Handling depends on the scene state; in every state, a non-empty stack means the top
            // entry is popped and called.
            switch (SingletonMonoBehaviour<StageManager>.Instance._gameStatus)
            {
            case GAME_STATUS.LOBBY:
            {
                if (_popupOnStack.Count <= 0)
                {
                    // With nothing open in the lobby, asks for confirmation using message rows 42
                    // and 2, and Yes calls GameQuit. A second Escape pops this dialog's own close
                    // entry instead.
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(42), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(2), BUTTON_KIND.YES | BUTTON_KIND.NO, SingletonMonoBehaviour<GameManager>.Instance.GameQuit);
                }
                    else
                    {
                        _popupOnStack.Pop()(true);
                    }
                    break;
                }
                case GAME_STATUS.PLAY:
                {
                    // Escape does nothing while cards are being processed.
                    if(SingletonMonoBehaviour<CardManager>.Instance._isCardProcessing == true)
                        return;

                    if (_popupOnStack.Count <= 0)
                    {
                        SingletonMonoBehaviour<StageManager>.Instance.SetPause(true);
                        // Pushing ClosePause makes the next Escape close the pause screen just
                        // opened.
                        AddCloseFunc(SingletonMonoBehaviour<StageManager>.Instance.ClosePause);
                    }
                    else
                    {
                        _popupOnStack.Pop()(true);
                    }
                    break;
                }
                case GAME_STATUS.EVENT:
                {
                    if (_popupOnStack.Count <= 0)
                    {
                        SingletonMonoBehaviour<StageManager>.Instance.SetEventPause(true);
                        // Same pairing for the event pause screen.
                        AddCloseFunc(SingletonMonoBehaviour<StageManager>.Instance.CloseEventPause);
                    }
                    else
                    {
                        _popupOnStack.Pop()(true);
                    }
                    break;
                }
                default:
                {
                    if (_popupOnStack.Count > 0)
                    {
                        _popupOnStack.Pop()(true);
                    }
                    break;
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
