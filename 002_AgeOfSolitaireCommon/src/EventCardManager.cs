/*
 * Runs a pair-matching card event. GameStart reads the current stage from saved play data and from
 * the event table, then builds a shuffled list of pair ids and hands it to the SetEventCard
 * coroutine. That coroutine deals pooled cards one column at a time and counts down until every
 * card reports that it is shown. Clicks arrive through CheckCard, and WrongCard either spends a
 * heart or records a match; it keeps going until CheckGameClear or IsGameOver opens the result
 * popup. A clear advances the saved stage, and on each fifth stage it grows the tree decoration; a
 * failure leads through optional ad retries to GameOver, which syncs the stage and items with the
 * server before ReOpenUiEvent removes the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using AgeOfSolitaireCommon;

/// <summary>
/// Holds the state of one board at a time. GameStart rebuilds that state and ReOpenUiEvent releases
/// it; _first, _isHintProc, _canCardClick and _waitHintProc are shared between card clicks and the
/// two hint buttons.
/// </summary>
public class EventCardManager : SingletonMonoBehaviour<EventCardManager>
{
    /// <summary>
    /// Countdown sprite. SetEventCard sets its spriteName to the digits 5 down to 1, and Awake
    /// caches its Animation.
    /// </summary>
    public UISprite _count;
    Animation _countAni;
    
    public UISprite _tree;
    public UISprite _deco1;
    public UISprite _deco2;
    public UISprite _deco3;
    public UISprite _deco4;

    public GameObject _treeParticle;

    /// <summary>
    /// Stage id read from play data. id / 5 gives the week and id % 5 the day, so id 7 is shown as
    /// STAGE 2-3.
    /// </summary>
    public int _stageIndex;

    private List<EventCard> _eventCardList = new List<EventCard>();
    /// <summary>
    /// Stays false while cards are dealt and the countdown runs. The end of SetEventCard sets it
    /// true, and GameStart and GameOver set it false again.
    /// </summary>
    public bool _isEventGameStart { get; private set; }
    /// <summary>
    /// Cleared while a wrong pair animates or the all-card hint runs, and restored afterwards. Both
    /// hint buttons refuse to act while it is false.
    /// </summary>
    public bool _canCardClick   { get; private set; }
    public int _setItemCount { get; private set; }

    public Transform _center;
    public Transform _flyingPos;   

    public GameObject _resultObj;
    public GameObject _clearObj;
    public GameObject _failObj;
              
    public UILabel _clearLabel;
    public UILabel _clearLabel2;
    public UILabel _stageClearLabel;
    public UILabel _goodJob;
    public UILabel _failLabel;

    public GameObject _shareObj;

    public GameObject _clearDoneObj;
    public UILabel _clearNextBtnLabel;
    public GameObject _adsOneMoreBtnObj;
    public UIButtonClick _adsOneMoreBtn;
    public GameObject _noAdsObj;

    /// <summary>
    /// One array per grid column, in dealing order, so CardWaveProc can animate the board one
    /// column at a time.
    /// </summary>
    private List<EventCard[]> _clearWaveList = new List<EventCard[]>();

    public GameObject _failAdsPopup;
    public UILabel _failAdsLabel;

    private EventInfo _eventInfo;
    /// <summary>
    /// _wholeCardCount is width * height, and _halfCardCount is the number of pairs.
    /// </summary>
    private int _wholeCardCount;
    private int _halfCardCount;
    /// <summary>
    /// The clear target (the pair count) and the running number of matched pairs that
    /// CheckGameClear compares against it.
    /// </summary>
    private int _finalCorrectAnswer;
    private int _currentCorrectAnswer;

    private Texture2D _christmasShareImg;

    /// <summary>
    /// Handle of whichever hint wait coroutine is running (WaitHintProc or WaitHintProc2), kept so
    /// WrongCard can stop it.
    /// </summary>
    private IEnumerator _waitHintProc;
    private Dictionary<EITEM_TYPE, int> _useItemInfo;
    private List<EventCard> _hintList = new List<EventCard>();
    private EventCard _hintOne;
    private EventCard _hintTwo;
    private bool _isHintProc;

    /// <summary>
    /// Index 0 places the done button when the day-five clear also shows the share button; index 1
    /// is used for every other clear.
    /// </summary>
    private Vector3[] _clearDoneBtnPos = new Vector3[] { new Vector3(0.0f, -84.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f) };
    private AudioSource _audioSource;
    /// <summary>
    /// Counters advanced through CheckShowCount and CheckFlyingCount and polled by SetEventCard,
    /// which resets both at the start of each deal.
    /// </summary>
    private int _checkShowCount;
    private int _checkFlyingCount;

    /// <summary>
    /// Pair id for each board slot. Slot i * height + j belongs to column i, row j.
    /// </summary>
    private List<int> _idList = new List<int>();
    /// <summary>
    /// Pool that GameStart reuses twice: first for the candidate ids 0..20, then for the slot
    /// indices not yet drawn by the shuffle.
    /// </summary>
    private List<int> _randomList = new List<int>();
    private StringBuilder _sb = new StringBuilder();
    /// <summary>
    /// Kept so ReOpenUiEvent can stop the clear animation if the player leaves early.
    /// </summary>
    private IEnumerator _winningCardWaveProc;

    /// <summary>
    /// Week number of the last cleared stage. ClickEventShare uses it to pick the share image.
    /// </summary>
    private int _shareIndex;
    /// <summary>
    /// Advanced by SetHint2Count and polled by WaitHintProc2.
    /// </summary>
    private int hint2Count;
   
    /// <summary>
    /// Caches the countdown Animation and the AudioSource. That AudioSource plays the clear and
    /// fail clips, and OneMoreProc stops it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _countAni = _count.GetComponent<Animation>();
        _audioSource = transform.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Spends one heart when any remain and reports whether that spend emptied them; with no hearts
    /// left it returns true without spending. Example: 3 hearts become 2 and it returns false; 1
    /// heart becomes 0 and it returns true.
    /// </summary>
    public bool IsGameOver()
    {  
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32CPoint > 0)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetEventHeart(-1);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            SingletonMonoBehaviour<UIEvent>.Instance.InitHeart();

            if (SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32CPoint == 0)
                return true;
            else
                return false;
        }
        else
            return true;
    }

    /// <summary>
    /// Hides the tree, every decoration and the particle when the event UI is reopened.
    /// </summary>
    private void AllOffTree()
    {
        _tree.enabled = false;
        _deco1.enabled = false;
        _deco2.enabled = false;
        _deco3.enabled = false;
        _deco4.enabled = false;
        _treeParticle.SetActive(false);
    }

    /// <summary>
    /// num = index / 5 counts the completed weeks, and each week adds a layer: 0 shows nothing, 1
    /// the tree, 2 adds deco1 and particles, 3 adds deco2, 4 adds deco3. Example: stage 12 gives
    /// num 2, so the tree and deco1 are shown. When num is 5 or more no branch runs, and the
    /// sprites keep their current state.
    /// </summary>
    private void CheckTree(int index)
    {       
        int num = index / 5;

        if (num < 1)
        {
            _tree.enabled = false;
            _treeParticle.SetActive(false);

            _deco1.enabled = false;
            _deco2.enabled = false;
            _deco3.enabled = false;
            _deco4.enabled = false;
        }
        else if (num < 2)
        {
            _tree.enabled = true;
            _treeParticle.SetActive(false);
            _deco1.enabled = false;
            _deco2.enabled = false;
            _deco3.enabled = false;
            _deco4.enabled = false;
        }
        else if (num < 3)
        {
            _treeParticle.SetActive(true);
            _tree.enabled = true;
            _deco1.enabled = true;
            _deco2.enabled = false;
            _deco3.enabled = false;
            _deco4.enabled = false;
        }
        else if (num < 4)
        {
            _treeParticle.SetActive(true);
            _tree.enabled = true;
            _deco1.enabled = true;
            _deco2.enabled = true;
            _deco3.enabled = false;
            _deco4.enabled = false;
        }
        else if (num < 5)
        {
            _treeParticle.SetActive(true);
            _tree.enabled = true;
            _deco1.enabled = true;
            _deco2.enabled = true;
            _deco3.enabled = true;
            _deco4.enabled = false;
        }      
    }

    /// <summary>
    /// Blocks clicks and Esc until SetEventCard finishes dealing. Any previous board's cards are
    /// released before the new one is built.
    /// </summary>
    public void GameStart()
    {
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventPauseBtn(true);
        SingletonMonoBehaviour<IngameUIController>.Instance.CheckSnowCollision(false);

        _count.enabled = false;
        _isClear = false;

        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(false);
               
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.EVENT);
        SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();       

        if (!SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
            SingletonMonoBehaviour<IngameUIController>.Instance.SetLobbyNoBannerIcon(false);

        SingletonMonoBehaviour<UIEvent>.Instance.InitHeart();

        _canCardClick = true;
        _isEventGameStart = false;
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLobbyUI(false);

        // Returns the previous board's cards through ObjectOff before the list is cleared, so no
        // card is left active.
        for (int i = 0; i < _eventCardList.Count; i++)
            _eventCardList[i].ObjectOff();

        _eventCardList.Clear();
        _idList.Clear();

        _stageIndex = SingletonMonoBehaviour<GameManager>.Instance._playData.GetCurrentEventInfo().i32StageID;

        CheckTree(_stageIndex);

        // Title from the stage id, e.g. id 7 becomes "STAGE 2-3".
        SingletonMonoBehaviour<IngameUIController>.Instance.SetEventTitle(string.Format("STAGE {0}-{1}", 1 + _stageIndex / 5, 1 + _stageIndex % 5));
        // Reads the event row for this stage. When no row matches, _eventInfo and _setItemCount
        // keep their previous values.
        List<Hashtable> data = SingletonMonoBehaviour<GameData>.Instance.GetGameData(string.Format("select * from event where id = '{0}'", _stageIndex));

        if (0 < data.Count)
        {
            _eventInfo = new EventInfo((Hashtable)data[0]);
            _setItemCount = Convert.ToInt32(data[0]["item"].ToString());
        }

        // Example: a 4x3 grid gives 12 cards and 6 pairs, so 6 matches clear the board.
        _wholeCardCount = _eventInfo._width * _eventInfo._height;
        _halfCardCount = _wholeCardCount / 2;
        _finalCorrectAnswer = _halfCardCount;
        _currentCorrectAnswer = 0;

        // 카드의 ID를 설정한다.
        _randomList.Clear();
        // Candidate pair ids are 0..20 and are drawn without repeats, so a board holds at most 21
        // distinct pairs.
        for (int i = 0; i < 21; i++)
            _randomList.Add(i);

        int idIndex = 0;

        // The first pass draws _halfCardCount distinct ids, and the second appends a copy of each.
        // For three pairs the list looks like [4, 9, 1, 4, 9, 1] before shuffling.
        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {
                for (int j = 0; j < _halfCardCount; j++)
                {
                    idIndex = UnityEngine.Random.Range(0, _randomList.Count);
                    _idList.Add(_randomList[idIndex]);
                    _randomList.RemoveAt(idIndex);
                }
            }
            else
            {
                for (int j = 0; j < _halfCardCount; j++)
                {
                    _idList.Add(_idList[j]);
                }
            }
        }

        int cardID = 0;
        int otherID = 0;
        _randomList.Clear();
        for (int i = 0; i < _wholeCardCount; i++)
            _randomList.Add(i);

        // Walks the slots in order and swaps each one with a slot drawn from the pool of indices
        // not yet drawn, so each index is drawn once. Only positions change, so every id still
        // appears exactly twice.
        for (int i = 0; i < _wholeCardCount; i++)
        {
            idIndex = UnityEngine.Random.Range(0, _randomList.Count);

            cardID = _idList[i];
            otherID = _idList[_randomList[idIndex]];

            _idList[i] = otherID;
            _idList[_randomList[idIndex]] = cardID;
            _randomList.RemoveAt(idIndex);
        }

        // Aligns the fly-in point's y with posY, which is the y of the first row, and keeps its x.
        _flyingPos.localPosition = new Vector3(_flyingPos.localPosition.x, _eventInfo._posY, 0.0f);
        StartCoroutine(SetEventCard());       

        // Clears any half-made selection from the previous board.
        _first = null;
        _second = null;
    }

    /// <summary>
    /// SetEventCard waits until this count reaches _wholeCardCount before it enables play.
    /// </summary>
    public void CheckShowCount()
    {
        _checkShowCount++;
    }

    /// <summary>
    /// SetEventCard waits until this count reaches the number of dealt cards before it shows them.
    /// </summary>
    public void CheckFlyingCount()
    {
        _checkFlyingCount++;
    }

    /// <summary>
    /// Deals cards column by column with a short delay per card, waits until all have flown in and
    /// been shown, then enables play.
    /// </summary>
    IEnumerator SetEventCard()
    {   
        _checkFlyingCount = 0;       
        _checkShowCount = 0;
        float fs = 0.0f;
        float limitTime = 0.0f;

        // Bigger boards use a shorter delay per card: 12 cards at 0.1s and 24 cards at 0.05s both
        // take about 1.2s to deal.
        if (_wholeCardCount <= 12)
            limitTime = 0.1f;
        else if (_wholeCardCount <= 24)
            limitTime = 0.05f;
        else
            limitTime = 0.02f;

        int index = 0;

        _clearWaveList.Clear();

        for (int i = 0; i < _eventInfo._width; i++)
        {
            EventCard[] _waveCard = new EventCard[_eventInfo._height];

            for (int j = 0; j < _eventInfo._height; j++)
            {
                _eventCardList.Add((EventCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.EVENTCARD));
                // Column i moves right by intervalX and row j moves down by intervalY. The id slot
                // i * height + j follows the same column-major order, and index gives each card
                // the running number that CheckCard uses to tell cards apart.
                _eventCardList[_eventCardList.Count - 1].InitEventCard(_center, new Vector3(_eventInfo._posX + _eventInfo._intervalX * i, _eventInfo._posY - _eventInfo._intervalY * j, 0.0f), _idList[(i * _eventInfo._height) + j], _eventInfo._sizeX, _eventInfo._sizeY, index++);
                _waveCard[j] = _eventCardList[_eventCardList.Count - 1];

                // Waits at least one frame per card. fs is reset rather than carried over, so
                // leftover time is dropped.
                while (fs < limitTime)
                {
                    fs += Time.deltaTime;
                    yield return null;
                }
                fs = 0.0f;
            }

            _clearWaveList.Add(_waveCard);           
        }

        // Waits until every dealt card has reported through CheckFlyingCount.
        while (_checkFlyingCount < index)
            yield return null;

        fs = 0.0f;

        while (fs < 0.5f)
        {
            fs += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < _eventCardList.Count; i++)
            _eventCardList[i].ShowCard();

        // The countdown starts at 5 and steps once per second. The loop ends when all cards report
        // being shown, not when the count reaches zero, so the count can be cut short or sit
        // hidden at zero.
        int count = 5;
        _count.enabled = true;
        _count.spriteName = count.ToString();
        _count.MakePixelPerfect();
        _countAni.Play();

        fs = 0.0f;

        while (_checkShowCount < _wholeCardCount)
        {
            fs += Time.deltaTime;

            if (fs >= 1.0f)
            {
                count--;

                if (count > 0)
                {
                    _count.spriteName = count.ToString();
                    _count.MakePixelPerfect();
                    _countAni.Play();
                }
                else
                    _count.enabled = false;

                // Subtracting 1 instead of zeroing keeps the leftover frame time, so ticks stay
                // one second apart on average.
                fs -= 1.0f;
            }

            yield return null;
        }

        // Hides the sprite in case the cards finish before the count reaches zero.
        _count.enabled = false;
        _isEventGameStart = true;
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(true);
    }

    public EventCard _first { get; private set; }
    public EventCard _second { get; private set; }

    /// <summary>
    /// The first click stores a card. A second click on the same card (same _index) is ignored, and
    /// any other card completes the pair for WrongCard to judge.
    /// </summary>
    public void CheckCard(EventCard card)
    {
        if (null == _first)
            _first = card;
        else
        {
            if (_first._index == card._index)
                return;

            _second = card;
            StartCoroutine(WrongCard());
        }
    }

    /// <summary>
    /// Stops a running hint wait before nulling the hint cards, because WaitHintProc reads _hintOne
    /// and _hintTwo every frame.
    /// </summary>
    IEnumerator WrongCard()
    {
        if (_waitHintProc != null)
        {
            StopCoroutine(_waitHintProc);
            _waitHintProc = null;
            _isHintProc = false;
        }

        if (null != _hintOne)
        {
            _hintOne.StopHintAni();
            _hintOne = null;
        }

        if (null != _hintTwo)
        {
            _hintTwo.StopHintAni();
            _hintTwo = null;
        }

        // On a mismatch the heart is spent before the animation, so the heart display updates at
        // once. Clicks are blocked for about 0.5s while both cards animate and turn back.
        if (_first._id != _second._id)
        {
            bool isGameOver = IsGameOver();

            _canCardClick = false;
            _first.PlayAni();
            _second.PlayAni();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.EVENTWRONG);

            float fs = 0.0f;
            while (fs < 0.5f)
            {
                fs += Time.deltaTime;
                yield return null;
            }

            _first.ReturnCard();
            _second.ReturnCard();

            // If that was the last heart, clicks stay blocked and the fail result opens instead.
            if (false == isGameOver)
                _canCardClick = true;
            else
                OpenResultPopup(false);
        }
        else
        {
            // On a match both cards are marked correct, and CheckGameClear counts the pair.
            _first.CorrectCard();
            _second.CorrectCard();
            CheckGameClear();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.EVENTSUCCESS);
        }

        // The selection is cleared in both branches. On a mismatch this happens only after the
        // 0.5s wait.
        _first = null;
        _second = null;
    }

    /// <summary>
    /// Opens the clear result once the count reaches the pair total, e.g. on the 6th match of a
    /// 12-card board.
    /// </summary>
    private void CheckGameClear()
    {
        _currentCorrectAnswer++;

        if (_finalCorrectAnswer == _currentCorrectAnswer)
            OpenResultPopup(true);
    }

    /// <summary>
    /// Runs after OpenResultPopup has saved stageID + 1, so subtracting 1 recovers the cleared
    /// stage. Example: clearing stage 9 saves 10, so main = 1 and deco1 animates, matching
    /// CheckTree(10). Clearing stage 4 gives main 0 and fades the tree in; main 5 or more animates
    /// nothing.
    /// </summary>
    IEnumerator TreeAppearProc()
    {
        SingletonMonoBehaviour<IngameUIController>.Instance._colorPaper.Play();
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(false);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(false);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.BUILDCOMPLETE);

        int main = (SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID - 1) / 5;
        float fs = 0.0f;

        if (main < 1)
        {
            _tree.alpha = 0.0f;
            _tree.enabled = true;

            // Alpha follows fs, so the tree fades in over about one second.
            while (fs < 1.0f)
            {
                fs += Time.deltaTime;
                _tree.alpha = Mathf.Lerp(0.0f, 1.0f, fs);
                yield return null;
            }

            _tree.alpha = 1.0f;         
        }
        else if (main < 2)
        {
            _treeParticle.SetActive(true);
            _deco1.enabled = true;
            Animation ani = _deco1.GetComponent<Animation>();
            ani.Play();

            // Waits for the decoration's own Animation to finish.
            while (ani.isPlaying)
            {
                yield return null;
            }
        }
        else if (main < 3)
        {
            _treeParticle.SetActive(true);
            _deco2.enabled = true;
            Animation ani = _deco2.GetComponent<Animation>();
            ani.Play();

            while (ani.isPlaying)
            {
                yield return null;
            }
        }
        else if (main < 4)
        {
            _treeParticle.SetActive(true);
            _deco3.enabled = true;
            Animation ani = _deco3.GetComponent<Animation>();
            ani.Play();

            while (ani.isPlaying)
            {
                yield return null;
            }
        }       
        else if (main < 5)
        {          
            _treeParticle.SetActive(true);
            _deco4.enabled = true;
            Animation ani = _deco4.GetComponent<Animation>();
            ani.Play();

            while (ani.isPlaying)
            {
                yield return null;
            }
        }
        
        // Input is restored only when this coroutine reaches its end.
        SingletonMonoBehaviour<GameManager>.Instance.SetCanClick(true);
        SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc(true);
    }

    /// <summary>
    /// Stores the handle so ReOpenUiEvent can stop the sequence.
    /// </summary>
    private void WinningCardWave(bool value)
    {
        _winningCardWaveProc = CardWaveProc(value);
        StartCoroutine(_winningCardWaveProc);
    }

    /// <summary>
    /// Timeline: wait 1s, clear the correct marks, wave each column 0.3s apart, wait 2s, show the
    /// result, wait 0.5s, then grow the tree if value is true. With 4 columns the result appears
    /// about 4.2s after the clear.
    /// </summary>
    IEnumerator CardWaveProc(bool value)
    {
        float fs = 0.0f;

        while (fs < 1.0f)
        {
            fs += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < _eventCardList.Count; i++)           
            _eventCardList[i].CorrectOff();

        fs = 0.0f;

        for (int i = 0; i < _clearWaveList.Count; i++)
        {           
            EventCard[] cards = _clearWaveList[i];

            for (int j = 0; j < cards.Length; j++)            
                cards[j].WaveAni();           

            while (fs < 0.3f)
            {
                fs += Time.deltaTime;
                yield return null;
            }

            fs = 0.0f;
        }

        fs = 0.0f;

        while (fs < 2.0f)
        {
            fs += Time.deltaTime;
            yield return null;
        }

        _resultObj.SetActive(true);

        fs = 0.0f;

        while (fs < 0.5f)
        {
            fs += Time.deltaTime;
            yield return null;
        }               

        if (value)
            StartCoroutine(TreeAppearProc());
    }

    /// <summary>
    /// Set by OpenResultPopup. GameOver reads it to decide whether to reset event progress.
    /// </summary>
    public bool _isClear { get; private set; }

    /// <summary>
    /// Both outcomes end in GAME_STATUS.END. After a clear, CardWaveProc shows _resultObj later;
    /// after a failure it is shown here at once.
    /// </summary>
    private void OpenResultPopup(bool isClear)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, false);
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventPauseBtn(false);

        _isClear = isClear;

        if (isClear)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.EVENTCLEAR);
            _clearObj.SetActive(true);
            _failObj.SetActive(false);

            // Week and day are taken from the stage id before it is advanced at the end of this
            // branch; e.g. id 7 gives week 2, day 3.
            int weekIndex = 1 + SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID / 5;
            _shareIndex = weekIndex;
            int dayIndex = 1 + SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID % 5;

            _sb.Length = 0;
            _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(132), weekIndex, dayIndex);
            _clearLabel.text = _sb.ToString();

            // Day five ends a week: the share button shows and the title message is chosen by week
            // 1..5. Weeks beyond 5 leave _stageClearLabel's text unchanged.
            if (5 == dayIndex)
            {
                _shareObj.SetActive(true);
                _clearDoneObj.transform.localPosition = _clearDoneBtnPos[0];
                _clearNextBtnLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(21);

                _clearLabel.enabled = false;
                _clearLabel2.enabled = false;

                _stageClearLabel.enabled = true;
                _goodJob.enabled = true;

                switch (weekIndex)
                {
                    case 1:
                        _stageClearLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(134);
                        break;
                    case 2:
                        _stageClearLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(135);
                        break;
                    case 3:
                        _stageClearLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(136);
                        break;
                    case 4:
                        _stageClearLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(137);
                        break;
                    case 5:
                        _stageClearLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(138);
                        break;
                }

                // The next-stage label rolls day five over to day 1 of the next week, so id 9
                // (2-5) shows 3-1. On other days only the day moves, so id 7 shows 2-4.
                weekIndex++;
                dayIndex = 1;

                WinningCardWave(true);
            }
            else
            {
                _clearLabel.enabled = true;
                _clearLabel2.enabled = true;

                _stageClearLabel.enabled = false;
                _goodJob.enabled = false;

                _clearNextBtnLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(89);
                _shareObj.SetActive(false);
                _clearDoneObj.transform.localPosition = _clearDoneBtnPos[1];

                dayIndex++;
                WinningCardWave(false);
            }

            _sb.Length = 0;
            _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(133), weekIndex, dayIndex);
            _clearLabel2.text = _sb.ToString();

            // Saves the next stage id before the wave coroutine reaches TreeAppearProc, which
            // depends on it.
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetEventStage(SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID + 1);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }
        else
        {
            // The ad retry button shows only when EVENT_ADS_COUNT exists and is above zero.
            if (EncryptedPlayerPrefs.HasKey("EVENT_ADS_COUNT"))
            { 
                if (0 < EncryptedPlayerPrefs.GetInt("EVENT_ADS_COUNT"))
                    _adsOneMoreBtnObj.SetActive(true);
                else
                    _adsOneMoreBtnObj.SetActive(false);
            }
            else
                _adsOneMoreBtnObj.SetActive(false);

            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.EVENTFAIL);
            _clearObj.SetActive(false);
            _failObj.SetActive(true);

            // Separately, ad readiness decides whether the one-more button or the no-ads object is
            // active.
            if (SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
            {
               _noAdsObj.SetActive(false);
               _adsOneMoreBtn.SetActive(true);
            }
            else
            {
                _noAdsObj.SetActive(true);
                _adsOneMoreBtn.SetActive(false);
            }

            _resultObj.SetActive(true);
        }

        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.END);
    }

    /// <summary>
    /// Offers the fail ads popup when the stored ad count is above zero, or when the count has
    /// never been stored and the network is connected. Otherwise it goes straight to GameOver.
    /// </summary>
    private void ClickFailPopup(string param)
    {        
        if (EncryptedPlayerPrefs.HasKey("EVENT_ADS_COUNT"))
        {           
            if (EncryptedPlayerPrefs.GetInt("EVENT_ADS_COUNT") <= 0)
                GameOver(string.Empty);
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFailPopupFunc);
                _failAdsPopup.SetActive(true);
                int weekIndex = 1 + SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID / 5;
                // Message 130 is formatted with the current week and day 1.
                _failAdsLabel.text = string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(130), weekIndex, 1);
            }
        }
        else
        {
            if (SingletonMonoBehaviour<GameManager>.Instance.IsNetworkConnected())
            {              
                SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFailPopupFunc);
                _failAdsPopup.SetActive(true);
                int weekIndex = 1 + SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID / 5;
                _failAdsLabel.text = string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(130), weekIndex, 1);
            }
            else
                GameOver(string.Empty);
        }       
    }

    /// <summary>
    /// Close callback registered with MessagePopupManager. It hides the popup and ends the run
    /// through GameOver.
    /// </summary>
    private void CloseFailPopupFunc(bool value)
    {
        _failAdsPopup.SetActive(false);
        GameOver(string.Empty);
    }

    /// <summary>
    /// Removes the callback registered in ClickFailPopup with DeleteCloseFunc, then closes the
    /// popup the same way CloseFailPopupFunc does.
    /// </summary>
    private void CloseFailPopup(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _failAdsPopup.SetActive(false);
        GameOver(string.Empty);
    }

    /// <summary>
    /// An empty param after an uncleared run resets event info. The retry path passes "r", so a
    /// network retry does not repeat that reset, and a cleared run never resets. SetEventHeart(3)
    /// runs on every call.
    /// </summary>
    private void GameOver(string param)
    {
        if (!_isClear && string.IsNullOrEmpty(param))
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.EventInfoInit();
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }

        SingletonMonoBehaviour<GameManager>.Instance._playData.SetEventHeart(3);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        _isEventGameStart = false;

        // Syncs the stage with the server. Success chains to Updateitem; on failure, one popup
        // choice continues to Updateitem and the other reruns GameOver with "r".
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateEventStage((result, notify) =>
        {
            if (result)
                Updateitem();
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(notify.ErrorCode), BUTTON_KIND.OK, null,
                (no) =>
                {
                    Updateitem();
                }, null,
                (retry) =>
                {
                    GameOver("r");
                }, null);
            }
        });
    }

    /// <summary>
    /// Stops the clear coroutine first, so it cannot show _resultObj again or start the tree
    /// animation after the board is gone.
    /// </summary>
    private void ReOpenUiEvent()
    {
        if (_winningCardWaveProc != null)
        {
            StopCoroutine(_winningCardWaveProc);
            _winningCardWaveProc = null;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, true);
        _resultObj.SetActive(false);

        if (!SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
            SingletonMonoBehaviour<IngameUIController>.Instance.SetLobbyNoBannerIcon(true);

        // Releases every card on the board and empties the list, so the next GameStart begins from
        // an empty list.
        for (int i = 0; i < _eventCardList.Count; i++)
            _eventCardList[i].ObjectOff();

        _eventCardList.Clear();

        SingletonMonoBehaviour<UIEvent>.Instance.ReOpen();
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchLobbyUI(true);
        SingletonMonoBehaviour<UIEvent>.Instance.OffHeart();

        // Drops the cached share texture so the next share loads the image for its own week.
        _christmasShareImg = null;
        AllOffTree();
    }

    /// <summary>
    /// On success it stores the server's item info, refreshes the item UI, saves and reopens the
    /// event UI. On failure the popup either reopens without updating or retries this call.
    /// </summary>
    private void Updateitem()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem((result, notify) =>
        {
            if (result)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo(notify.cItemInfo);
                SingletonMonoBehaviour<IngameUIController>.Instance.RefreshAllItem();
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

                ReOpenUiEvent();
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(notify.ErrorCode), BUTTON_KIND.OK, null,
                (no) =>
                {
                    ReOpenUiEvent();
                }, null,
                (retry) =>
                {
                    Updateitem();
                }, null);
            }
        });
    }

    /// <summary>
    /// Removes the registered close callback and hides the popup before starting the ad, so that
    /// callback's GameOver is not reached from here.
    /// </summary>
    private void ClickFailAdsOneMoreTime(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _failAdsPopup.SetActive(false);
        ClickAdsOneMoreTime(string.Empty);
    }

    /// <summary>
    /// After a successful ad the player gets SetEventHeart(1) and play resumes through OneMoreProc.
    /// Otherwise the retry button is swapped for the no-ads object and the result stays open.
    /// </summary>
    private void ClickAdsOneMoreTime(string param)
    {
        SingletonMonoBehaviour<AdsManager>.Instance.ShowAds((result) =>
        {
            if (result)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetEventHeart(1);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

                OneMoreProc();
            }
            else
            {
                _adsOneMoreBtn.SetActive(false);
                _noAdsObj.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Continues the same board: cards and the matched-pair count are kept, and one stored ad use
    /// is consumed.
    /// </summary>
    private void OneMoreProc()
    {
        // Stops the fail clip that OpenResultPopup played on this source.
        if (_audioSource.isPlaying)
            _audioSource.Stop();

        int adsCount = EncryptedPlayerPrefs.GetInt("EVENT_ADS_COUNT");
        EncryptedPlayerPrefs.SetInt("EVENT_ADS_COUNT", (adsCount - 1));

        SingletonMonoBehaviour<SoundManager>.Instance.VolumeControlLerp(AUDIOMIXER.BGM, 0.5f, true);
        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventPauseBtn(true);
        _resultObj.SetActive(false);

        SingletonMonoBehaviour<UIEvent>.Instance.InitHeart();
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.EVENT);

        _canCardClick = true;
    }

    /// <summary>
    /// Asks for confirmation with message 130. On OK it stops hint animations, closes the pause
    /// popup and sets _isClear false, so GameOver resets event progress. The cancel callback does
    /// nothing.
    /// </summary>
    private void ClickDone(string pamra)
    {
        int weekIndex = 1 + SingletonMonoBehaviour<GameManager>.Instance._playData._eventInfo.i32StageID / 5;

        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(130), weekIndex, 1), BUTTON_KIND.OK_CANCEL, (value) =>
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();

            if (null != _hintOne)
            {
                _hintOne.StopHintAni();
                _hintOne = null;
            }

            if (null != _hintTwo)
            {
                _hintTwo.StopHintAni();
                _hintTwo = null;
            }

            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventPausePopup(false);
            SingletonMonoBehaviour<StageManager>.Instance.SetEventPause(false);
            _isClear = false;

            GameOver(string.Empty);
        }, (no) =>
        {

        }, null, null, null);
    }

    /// <summary>
    /// The share text depends on _isAgeClearShare. The image comes from Resources at
    /// Img/{_shareIndex}, e.g. "Img/2" for week 2.
    /// </summary>
    private void ClickEventShare(string param)
    {
        string shareMessage = string.Empty;
        string shareSubject = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(71);
        string shareUrl = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(73);

        if (SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClearShare)
            shareMessage = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(74);
        else
            shareMessage = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(72);

        if (null == _christmasShareImg)
        {
            // Loaded once and copied with Instantiate, so the loaded asset can be unloaded at
            // once. The copy is cached until ReOpenUiEvent drops it.
            Texture2D loadImg = Resources.Load<Texture2D>(string.Format("Img/{0}", _shareIndex));
            _christmasShareImg = UnityEngine.Object.Instantiate(loadImg);
            Resources.UnloadAsset(loadImg);
        }

        SingletonMonoBehaviour<GeneralShare>.Instance.shareImageWithText(shareSubject, string.Format("{0}\n{1}", shareMessage, shareUrl), _christmasShareImg);
    }

    /// <summary>
    /// Acts only in event status, with no half-made selection, no hint running and clicks allowed.
    /// </summary>
    private void ClickHint(string param)
    {
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameStatus)
        {
            case GAME_STATUS.EVENT:
                break;
            default:
                return;
        }

        if (null != _first)
            return;

        if (_isHintProc == true)
            return;

        if (!_canCardClick)
            return;
        
        // With no hint items left, a popup uses PurchaseHint as its confirm callback, and nothing
        // is spent.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount == 0)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(55),
                BUTTON_KIND.OK_CANCEL, PurchaseHint, null, null, null, null);

            return;
        }

        _hintList.Clear();

        for (int i = 0; i < _eventCardList.Count; i++)
        {
            if (CARD_STATUS.BACK == _eventCardList[i]._status)
                _hintList.Add(_eventCardList[i]);
        }

        // With two or fewer face-down cards the hint is refused without spending an item.
        if (_hintList.Count <= 2)
        {
            return;
        }
        else
        {           
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.HINTEVENT);

            // Picks a random face-down card, then scans the list for another card with the same
            // id, skipping itself. If none is found _hintTwo stays null and no item is spent.
            int randomIndex = UnityEngine.Random.Range(0, _hintList.Count);

            _hintOne = _hintList[randomIndex];
            _hintTwo = null;

            for (int i = 0; i < _hintList.Count; i++)
            {
                _hintTwo = _hintList[i];

                if (randomIndex == i)
                {
                    _hintTwo = null;
                    continue;
                }
                else
                {
                    if (_hintTwo._id == _hintOne._id)
                        break;

                    _hintTwo = null;
                }
            }

            // The item is spent only after both hint animations start, and WaitHintProc clears
            // _isHintProc when they end.
            if (null != _hintTwo)
            {
                _isHintProc = true;

                _hintOne.PlayHintAni();
                _hintTwo.PlayHintAni();

                _waitHintProc = WaitHintProc();
                StartCoroutine(_waitHintProc);
                              
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(-1);
                SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            }
            else
                return;
        }
    }

    /// <summary>
    /// Uses the same guards as ClickHint, then highlights every face-down card. Clicks are blocked
    /// until each card reports through SetHint2Count, and one item is spent.
    /// </summary>
    private void ClickHint2(string param)
    {
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameStatus)
        {
            case GAME_STATUS.EVENT:
                break;
            default:
                return;
        }

        if (null != _first)
            return;

        if (_isHintProc == true)
            return;

        if (!_canCardClick)
            return;

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._hintItemCount == 0)
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(55),
                BUTTON_KIND.OK_CANCEL, PurchaseHint, null, null, null, null);

            return;
        }

        _hintList.Clear();

        for (int i = 0; i < _eventCardList.Count; i++)
        {
            if (CARD_STATUS.BACK == _eventCardList[i]._status)
                _hintList.Add(_eventCardList[i]);
        }

        if (_hintList.Count <= 2)
        {
            return;
        }
        else
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.HINTEVENT);
            _canCardClick = false;

            for (int i = 0; i < _hintList.Count; i++)
            {
                _hintList[i].PlayHintAni2();
            }

            // Reset before the wait starts, so reports from an earlier use don't count.
            hint2Count = 0;

            _waitHintProc = WaitHintProc2(_hintList.Count);
            StartCoroutine(_waitHintProc);

            SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(-1);
            SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }
    }

    /// <summary>
    /// Polls once per frame until count reports arrive, then clears the hint state and re-enables
    /// clicks.
    /// </summary>
    IEnumerator WaitHintProc2(int count)
    {
        while (hint2Count < count)
        {          
            yield return null;
        }

        _isHintProc = false;
        _waitHintProc = null;
        _canCardClick = true;
    }

    /// <summary>
    /// Advances the report count that WaitHintProc2 polls.
    /// </summary>
    public void SetHint2Count()
    {
        hint2Count++;
    }

    /// <summary>
    /// Polls both hint cards' _hinitProc each frame until both are null. It needs both hint fields
    /// set, which is why WrongCard stops it before clearing them.
    /// </summary>
    IEnumerator WaitHintProc()
    {
        while (_hintOne._hinitProc != null || _hintTwo._hinitProc != null)
        {
            yield return null;
        }

        _isHintProc = false;
        _waitHintProc = null;
    }

    /// <summary>
    /// Opens the shop whatever value the popup passes.
    /// </summary>
    private void PurchaseHint(bool value)
    {
        SingletonMonoBehaviour<UIShop>.Instance.Open(string.Empty);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
