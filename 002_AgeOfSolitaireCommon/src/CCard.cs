/*
 * Drives one playing card on a Unity and NGUI solitaire table. It draws the card's face, number
 * and back sprites, links the card into stacks of cards and into empty base slots, and animates
 * its moves with coroutines. Input arrives through NGUI's OnPress and OnDrag messages and Unity
 * trigger collisions: pressing lifts the card, OnTriggerEnter records a legal drop target while it
 * is dragged, and release either commits the move, draws from the deck, asks the CardManager
 * singleton for an automatic move, or springs the card back. Committed moves record a MOVE_INFO
 * holding the card's state before the move, which UndoCard later replays backwards. Cards form a
 * chain through _parentCard and _childCard, so depth, status, shaking and counting recurse up the
 * stack, and the pooled card is prepared by SetPosition or SetSavedData and released by ObjectOff.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Pooled card object; the CObject overrides SetPosition, ObjectOn and ObjectOff are how the pool
/// hands it out and takes it back.
/// </summary>
public class CCard : CObject
{
    /// <summary>
    /// Suit pool of this card. ObjectOn and SetShuffleInfo pick the suit letter and label colour
    /// from it, OnTriggerEnter requires it to match for foundation drops, and CheckValidCardPattern
    /// compares it for tableau drops.
    /// </summary>
    public POOL_NAME _poolName;

    public AudioSource _audioSource { get; private set; }

    public UISprite _numberSpr { get; private set; }

    /// <summary>
    /// Face-up or face-down; SetDepth uses it to decide whether the back sprite covers or sits
    /// under the face sprites.
    /// </summary>
    public CARD_STATUS _status { get; private set; }
    /// <summary>
    /// Which area the card is in (TOP for the draw area, BOTTOM for the tableau, RESULT for the
    /// foundations, as the drop rules below treat them); CardManager lists are keyed by it, so
    /// change it through SetStatus.
    /// </summary>
    public CARD_POSITION _position { get; private set; }
    /// <summary>
    /// Tableau column of the card; CardLineCalc and MoveCheckCardList are keyed by it, and
    /// ObjectOff resets it to NONE.
    /// </summary>
    public CARD_LINE _cardLine { get; private set; }

    /// <summary>
    /// Identity of this card toward CardManager: compared with the click indices, stored as
    /// _myIndex in MOVE_INFO, and written as _preIndex or _resultIndex when another card links to
    /// it.
    /// </summary>
    public int _index { get; private set; }
    /// <summary>
    /// Base NGUI depth. SetDepth puts the face sprite at +1, the number at +2, the back at +3 or
    /// +0, and the next card of the stack at +4.
    /// </summary>
    public int _depth { get; private set; }
    /// <summary>
    /// Rank as used by the drop rules: OnTriggerEnter accepts 1 on an empty foundation and 13 on an
    /// empty tableau slot, and ObjectOff sets it to -1.
    /// </summary>
    public int _cardNum { get; private set; }

    /// <summary>
    /// Card chosen by OnTriggerEnter as the drop target while dragging; release only commits onto
    /// it when close enough, and NullTempCard clears it.
    /// </summary>
    public CCard _currentParentCard { get; private set; }

    /// <summary>
    /// Depth to restore when a lifted or animating card settles; OnPress saves it before raising
    /// the card to 200 and MoveBackProc puts it back.
    /// </summary>
    public int _preDepth { get; private set; }

    /// <summary>
    /// Whether this card may be dragged or used as a drop target; a foundation card loses it while
    /// another card sits on it and regains it in RemoveChild.
    /// </summary>
    public bool _isActiveCard { get; private set; }

    private const string _one = "1";
    private const string _eleven = "11";
    private const string _twelve = "12";
    private const string _thirteen = "13";

    /// <summary>
    /// Collider tags matched in OnTriggerEnter; Card is also the name of the child holding the
    /// sprites and the Animation.
    /// </summary>
    private const string CARD = "Card";
    private const string BOTBASE  = "BotBase";
    private const string UPBASE   = "UpBase";

    /// <summary>
    /// All cards are reset to unit scale when placed under the card panel.
    /// </summary>
    private static Vector3   _localScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Local offset of a card stacked on a face-up tableau card; the 35-unit step fans the stack so
    /// each rank stays visible.
    /// </summary>
    private static Vector3   _childPosition = new Vector3(0f, -35f, 0f);
    /// <summary>
    /// Smaller 15-unit offset used when the card below is face-down, so hidden cards pack tighter.
    /// </summary>
    private static Vector3   _childBackPosition = new Vector3(0f, -15f, 0f);
    /// <summary>
    /// Zero vector serving both as the face-up Euler angles and as the zero local offset used when
    /// a card sits exactly on a foundation card.
    /// </summary>
    private static Vector3           _forwardRot = Vector3.zero;
    private static Vector3           _backRot = new Vector3(0f, 180f, 0f);
    /// <summary>
    /// Rotation endpoints for flips: animations lerp from the 180-degree back rotation to the
    /// identity forward rotation.
    /// </summary>
    private static Quaternion _forwardQuaternion = Quaternion.Euler(_forwardRot);
    private static Quaternion _backwardQuaternion = Quaternion.Euler(_backRot);

    /// <summary>
    /// Number label colours: ObjectOn uses index 0 for diamonds and hearts and index 1 for spades
    /// and clovers.
    /// </summary>
    private static Color[] _labelColor = new Color[] { new Color(0.8f, 0.067f, 0.2f, 1f), new Color(0.133f, 0.2f, 0.2f, 1f) };

    /// <summary>
    /// Single builder reused for every sprite name this card composes; its Length is reset to 0
    /// before each use.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();

    /// <summary>
    /// Offset from the pointer's world position to the card at press time, added back in OnDrag so
    /// the card does not jump under the cursor.
    /// </summary>
    private Vector3                 _moveDelta;

    /// <summary>
    /// Movement speed for most animations. Progress fs grows by smoothDeltaTime times this, so at
    /// 60 fps and speed 4 it gains about 0.067 per frame and a move takes about 15 frames.
    /// SetPosition sets 5 and auto-complete sets 10, which then stays until the next SetPosition.
    /// </summary>
    private float _speed = 4f;
    private float _spring = 4f;
    /// <summary>
    /// Flip rate; at 60 fps a rate of 15 adds 0.25 per frame, so a flip finishes in about four
    /// frames.
    /// </summary>
    private float _rotSpeed = 15f;

    /// <summary>
    /// Faster speed used only by the opening deal in CardFirstEvent: 8 at 60 fps adds about 0.133
    /// per frame, roughly eight frames per card.
    /// </summary>
    private float _startSpeed = 8f;
    private float _startSpring = 4f;

    private UISprite                _cardSpr;
    private UISprite                _backSpr;

    /// <summary>
    /// Made a trigger only while pressed, so OnTriggerEnter fires for the dragged card; ObjectOff
    /// and the placement methods turn it back off.
    /// </summary>
    private Collider                     _collider;

    /// <summary>
    /// Card this one sits on and card sitting on this one; the pair forms the stack chain walked by
    /// SetDepth, SetStatus, Shake and GetCardCountInChildren.
    /// </summary>
    public CCard _parentCard;
    public CCard  _childCard;

    /// <summary>
    /// Empty slot this card occupies: a tableau base for the bottom card of a column, or a
    /// foundation base for an ace, set by SetParent(CardBasePos, ...).
    /// </summary>
    public CardBasePos _cardBasePos;
    public CardBasePos _cardResultPos;

    /// <summary>
    /// Scratch for OnTriggerEnter's checks; it is cleared whenever a candidate card is rejected.
    /// </summary>
    private CCard _checkTriggerCard;
    /// <summary>
    /// Empty tableau slot touched by a dragged king; release commits there when within range.
    /// </summary>
    private CardBasePos _checkBasePos;
    /// <summary>
    /// Empty foundation slot touched by a dragged ace; release commits there when within range.
    /// </summary>
    private CardBasePos _checkResultBasePos;

    /// <summary>
    /// Where the card springs back to after a failed drop, set when it is lifted or when it lands
    /// in the draw area.
    /// </summary>
    private Vector3 _prePosition;

    /// <summary>
    /// Set by OnDrag; a release without drag counts as a tap and lets CheckAutoMove try an
    /// automatic move.
    /// </summary>
    private bool _isOnDrag = false;

    /// <summary>
    /// Handle of the running spring-back coroutine, kept so a second release does not start another
    /// and so ObjectOff can stop it.
    /// </summary>
    private IEnumerator _movdBackProc = null;

    private Animation _ani;

    private float _smoothDeltaTime = 0f;
    
    /// <summary>
    /// True between an accepted press and its release; OnDrag and OnTriggerEnter do nothing without
    /// it.
    /// </summary>
    private bool _isOnPress = false;

    /// <summary>
    /// Start and end of the current animation, written by each coroutine before its loop; local or
    /// world coordinates depending on the coroutine.
    /// </summary>
    private Vector3 _start;
    private Vector3 _end;

    private SHUFFLE_BOTTOM_CARD_INDEX _shuffleInfo;

    /// <summary>
    /// Pooled shadow shown under the card while it is dragged; SetDepth and FirstEventSetDepth keep
    /// its depth in step, and OffShadow returns it.
    /// </summary>
    private CObject _shadow;

    /// <summary>
    /// Where the shuffle effect starts, from the shuffle info or from the card's own position for a
    /// top-only shuffle.
    /// </summary>
    private Vector3 _shuffleStart;

    /// <summary>
    /// Set by the shuffle effect's callback; ShuffleMoveProc waits on it.
    /// </summary>
    private bool _isShuffleMoveComplete = false;

    /// <summary>
    /// Caches the three sprites under the Card child, that child's Animation, and this object's
    /// collider and audio source; the rest of the class assumes these lookups succeeded.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _cardSpr = _transform.Find(string.Format("{0}/Sprite", CARD)).GetComponent<UISprite>();
        _backSpr = _transform.Find(string.Format("{0}/Back", CARD)).GetComponent<UISprite>();
        _numberSpr = _transform.Find(string.Format("{0}/Number", CARD)).GetComponent<UISprite>();

        _ani = _transform.Find(CARD).GetComponent<Animation>();

        _collider = _transform.GetComponent<Collider>();

        _audioSource = _transform.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Restores a card from saved data without animation. It copies every field directly, sets
    /// sprite depths the same way SetDepth would for this card alone, and does not set parent or
    /// base links or touch a shadow. _poolName and _cardNum must be in place before ObjectOn, which
    /// builds the face sprite name and label colour from them.
    /// </summary>
    public void SetSavedData(SAVE_CARD_INFO info)
    {
        _poolName       = info._poolName;

        
        _collider.isTrigger = false;
        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;
        _transform.localScale = _localScale;
        
        
        _index          = info._index;
        _isActive       = info._isActive;
        _cardNum        = info._cardNum;
        _depth          = info._depth;
        _preDepth       = info._preDepth;
        _status         = info._status;
        _position       = info._position;
        _cardLine       = info._line;
        _isActiveCard   = info._isActiveCard;

        // Number sprites are named by rank alone, so rank 7 uses sprite 7 whatever the suit.
        _sb.Length = 0;
        _sb.Append(_cardNum);
        _numberSpr.spriteName = _sb.ToString();
        _numberSpr.MakePixelPerfect();
        
        _cardSpr.depth      = _depth + 1;
        _numberSpr.depth    = _depth + 2;
        
        // Face-down cards put the back above face and number (+3); face-up cards put it under them
        // (+0).
        switch(_status)
        {
            case CARD_STATUS.BACK:
                _backSpr.depth  = _depth + 3;
                break;
            case CARD_STATUS.FRONT:
                _backSpr.depth  = _depth;
                break;
        }

        ObjectOn();
    }

    /// <summary>
    /// Prepares a freshly pooled card for a new deal: clears stack and base links, names the number
    /// sprite, places it at the local position with no rotation, resets depth to 0 and activates it
    /// through ObjectOn. Returns itself so the caller can chain.
    /// </summary>
    public override CObject SetPosition(Vector3 position, int index, int cardNum, POOL_NAME poolName)
    {
        _poolName = poolName;

        _collider.isTrigger = false;
        // Resets the movement speed, undoing any 10 left by an auto-complete run of an earlier
        // use.
        _speed = 5f;
        _cardLine = CARD_LINE.NONE;
        SetDepth(0);

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;
        _transform.localScale = _localScale;
        _parentCard = null;
        _cardBasePos = null;
        _cardResultPos = null;

        _index = index;
        _cardNum = cardNum;
        _sb.Length = 0;
        _sb.Append(_cardNum);
        _numberSpr.spriteName = _sb.ToString();
        _numberSpr.MakePixelPerfect();

        _transform.localPosition = position;
        _transform.rotation = Quaternion.identity;

        // Depth is applied again after _preDepth and _depth are both zeroed, so the saved depth
        // and the sprites agree.
        _preDepth = _depth = 0;
        SetDepth(_depth);

        ObjectOn();

        return this;
    }

    /// <summary>
    /// Restarts the shake animation from the beginning even if it is still playing, then shakes
    /// every card stacked on top, so the whole carried stack moves together.
    /// </summary>
    public void Shake()
    {
        if (_ani.isPlaying)
            _ani.Stop();

        _ani.Play();
        if (null != _childCard)
            _childCard.Shake();
    }

    public void SetActiveCard(bool value)
    {
        _isActiveCard = value;
    }

    /// <summary>
    /// Updates this card and, recursively, every card stacked on it; with moveList (always for the
    /// stacked cards) the manager's lists are moved first, since they are looked up by the old position.
    /// </summary>
    public void SetStatus(CARD_STATUS status, CARD_POSITION position, CARD_LINE cardLine, bool moveList = false)
    {
        // MoveCheckCard is called without recursion here because the recursive SetStatus call
        // below already reaches each stacked card, which then updates its own entries.
        if (moveList)
        {
            MoveCheckCard(status, position, _cardLine, cardLine, false);
            SingletonMonoBehaviour<CardManager>.Instance.MoveCardList(_position, position, _index);
        }

        _status = status;
        _cardLine = cardLine;
        _position = position;

        if(null != _childCard)
            _childCard.SetStatus(status, position, cardLine, true);
    }
        

    /// <summary>
    /// Single-card variant: with checkCard it moves this card and every stacked card between
    /// CardManager's check lists and takes the new column, and with moveList it moves only this
    /// card's entry in the position lists. The old _position must still be in the field when
    /// MoveCardList runs, so status and position are written last.
    /// </summary>
    public void SetStatus(CARD_STATUS status, CARD_POSITION position, bool moveList = false, bool checkCard = false, CARD_LINE cardline = CARD_LINE.ONE)
    {
        if (checkCard)
        {
            MoveCheckCard(status, position, _cardLine, cardline, true);
            _cardLine = cardline;
        }
        if (moveList) SingletonMonoBehaviour<CardManager>.Instance.MoveCardList(_position, position, _index);

        _status = status;
        _position = position;
    }

    /// <summary>
    /// Moves the card's check-list entry from its current position and line to the new ones; with
    /// checkChild it repeats for each card stacked above, all using the same two lines.
    /// </summary>
    public void MoveCheckCard(CARD_STATUS status, CARD_POSITION position, CARD_LINE preLine, CARD_LINE curLine, bool checkChild)
    {
        SingletonMonoBehaviour<CardManager>.Instance.MoveCheckCardList(_position, position, _index, preLine, curLine);

        if(checkChild && null != _childCard)
            _childCard.MoveCheckCard(status, position, preLine, curLine, checkChild);
    }

    /// <summary>
    /// Places this card on another card: links both directions and reparents the transform so the
    /// card follows its parent. With setPos it also picks the local offset and depth; callers that
    /// animate the move pass false and set these when landing.
    /// </summary>
    public void SetParent(CCard card, bool setPos = true)
    {
        _parentCard = card;
        _parentCard.SetChildCard(this);
        _transform.parent = _parentCard._transform;

        if (setPos)
        {
            // On the tableau, a face-down parent gets the 15-unit offset and a face-up one the
            // 35-unit offset; on a foundation the card covers its parent exactly and the parent
            // stops being draggable.
            switch (_parentCard._position)
            {
                case CARD_POSITION.BOTTOM:
                    switch (_parentCard._status)
                    {
                        case CARD_STATUS.BACK:
                            _transform.localPosition = _childBackPosition;
                            break;
                        case CARD_STATUS.FRONT:
                            _transform.localPosition = _childPosition;
                            break;
                    }
                    break;
                case CARD_POSITION.RESULT:
                    _transform.localPosition = _forwardRot;
                    _parentCard.SetActiveCard(false);
                    break;
            }

            // Four depth steps per card keep each card's three sprites above everything of the
            // card below; SetDepth carries the change up the stack.
            SetDepth(_parentCard._depth + 4);
        }
    }

    /// <summary>
    /// Undo version of SetParent(CCard): relinks and reparents without choosing a position, because
    /// the undo coroutine animates the local position itself.
    /// </summary>
    private void UndoSetParent(CCard card)
    {
        _parentCard = card;
        _parentCard.SetChildCard(this);
        _transform.parent = _parentCard._transform;

        SetDepth(_parentCard._depth + 4);
    }

    /// <summary>
    /// Undo version of the base-slot SetParent: links the slot and resets depth but leaves the
    /// position to the undo animation.
    /// </summary>
    private void UndoSetParent(CardBasePos basePos, CARD_POSITION position)
    {
        switch(position)
        {
            case CARD_POSITION.BOTTOM:
                _cardBasePos = basePos;
                _cardBasePos.SetChildCard(this);
                
                SetDepth(0);
                break;
            case CARD_POSITION.RESULT:
                _cardResultPos = basePos;
                _cardResultPos.SetChildCard(this);
                _cardResultPos.SetResultCard(true);

                SetDepth(0);
                break;
        }
    }

    /// <summary>
    /// Places a card in an empty slot. Unlike the card overload it does not reparent the transform,
    /// and with setPos it snaps the world position to the slot. A foundation slot is also flagged
    /// as holding a card.
    /// </summary>
    public void SetParent(CardBasePos basePos, CARD_POSITION position, bool setPos = true)
    {
        switch (position)
        {
            case CARD_POSITION.BOTTOM:
                _cardBasePos = basePos;
                _cardBasePos.SetChildCard(this);

                if (setPos)
                {
                    _transform.position = _cardBasePos._transform.position;
                    
                    SetDepth(0);
                }
                break;
            case CARD_POSITION.RESULT:
                _cardResultPos = basePos;
                _cardResultPos.SetChildCard(this);
                _cardResultPos.SetResultCard(true);

                if (setPos)
                {
                    _transform.position = _cardResultPos._transform.position;
                    
                    SetDepth(0);
                }
                break;
        }
    }
    
    /// <summary>
    /// Links a dealt card onto the card below it but leaves it on the deck position; CardFirstEvent
    /// later flies it to its place.
    /// </summary>
    public void SetStartGameParent(CCard card)
    {
        _parentCard = card;
        _parentCard.SetChildCard(this);

        _transform.position = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;
        
        SetDepth(0);
    }
    
    /// <summary>
    /// Same as the card overload for the bottom card of a column; depth is not set here.
    /// </summary>
    public void SetStartGameParent(CardBasePos basePos)
    {
        _cardBasePos = basePos;
        _cardBasePos.SetChildCard(this);

        _transform.position = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;
    }
    
    /// <summary>
    /// Opening deal animation for one card, in world space toward an empty slot or in local space
    /// toward a parent card. Face-up cards flip on the way, and at the halfway mark the back sprite
    /// drops under the face. Each card reports completion with UpCountFirstEvent.
    /// </summary>
    public IEnumerator CardFirstEvent()
    {
        float fs = 0f;

        _start = _transform.position;
        _end = _forwardRot;

        // Lifts the flying card to depth 300 with its back on top, so it passes above the dealt
        // cards during the flight.
        FirstEventSetDepth(300);

        // Waits one frame before starting the movement.
        yield return null;

        bool isHalf = false;

        if(null != _cardBasePos)
        {
            _end = _cardBasePos._transform.position;

            while (fs < 1f)
            {   
                fs += Time.smoothDeltaTime * _startSpeed;

                _transform.position = NGUIMath.SpringLerp(_start, _end, _startSpring, fs);

                if(_status == CARD_STATUS.FRONT)
                {
                    _transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, fs);

                    if (fs >= 0.5f && !isHalf)
                    {
                        isHalf = true;
                        _backSpr.depth = _depth;
                    }
                }

                yield return null;
            }

            if (_status == CARD_STATUS.FRONT) _transform.rotation = _forwardQuaternion;

            SetDepth(0);
            _transform.position = _end;
        }

        // The transform is reparented only now, so the card follows its parent from here on and
        // the animation runs in the parent's local space, ending at the 15-unit face-down offset.
        if (null != _parentCard)
        {
            _transform.parent = _parentCard._transform;

            _start = _transform.localPosition;

            _end = _childBackPosition;

            while (fs < 1f)
            {
                fs += Time.smoothDeltaTime * _startSpeed;

                _transform.localPosition = NGUIMath.SpringLerp(_start, _end, _startSpring, fs);

                if(_status == CARD_STATUS.FRONT)
                {
                    _transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, fs);

                    if (fs >= 0.5f && !isHalf)
                    {
                        isHalf = true;
                        _backSpr.depth = _depth;
                    }
                }

                yield return null;
            }

            if (_status == CARD_STATUS.FRONT) _transform.rotation = _forwardQuaternion;

            // Depth is set relative to the parent once landed, so the dealt column layers in
            // order.
            SetDepth(_parentCard._depth + 4);
            _transform.localPosition = _end;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);
        SingletonMonoBehaviour<CardManager>.Instance.UpCountFirstEvent();
    }

    /// <summary>
    /// Sets depth like SetDepth but keeps the back sprite on top whatever the status and does not
    /// touch stacked cards, so a card being dealt face-up still shows its back until it turns.
    /// </summary>
    public void FirstEventSetDepth(int depth)
    {
        if (null != _shadow) _shadow.SetShadowDepth(depth);
        
        _depth = depth;

        _cardSpr.depth      = depth + 1;
        _numberSpr.depth    = _depth + 2;
        _backSpr.depth      = depth + 3;
    }

    /// <summary>
    /// Only stores the link; the caller is responsible for the card's own _parentCard.
    /// </summary>
    public void SetChildCard(CCard card)
    {
        _childCard = card;
    }

    /// <summary>
    /// Called on the card left behind when the card on top moves away. A foundation card becomes
    /// draggable again, and a face-down tableau card is flipped and awarded points through
    /// RotateForward.
    /// </summary>
    public void RemoveChild()
    {
        _childCard = null;

        if (_position.Equals(CARD_POSITION.RESULT))
            SetActiveCard(true);

        if(_status.Equals(CARD_STATUS.BACK))
        {
            StartCoroutine("RotateForward");
        }
    }
    
    /// <summary>
    /// Flip animation started by name from RemoveChild. Status becomes FRONT at once so drops and
    /// clicks treat the card as face-up during the flip; at the halfway point the back sprite moves
    /// under the face. On finishing the card becomes active and the score rises by 10.
    /// </summary>
    System.Collections.IEnumerator RotateForward()
    {
        float fs = 0f;
        bool isHalf = false;

        _status = CARD_STATUS.FRONT;
        
        _transform.rotation = Quaternion.identity;
        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _rotSpeed;

            _transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, fs);

            if(fs >= 0.5f && !isHalf)
            {
                isHalf = true;
                _backSpr.depth = _depth;
            }

            yield return null;
        }

        _transform.rotation = _forwardQuaternion;
        SetActiveCard(true);
        SingletonMonoBehaviour<StageManager>.Instance.SetScore(10);
    }

    /// <summary>
    /// Immediate flip used during auto-complete: same end state as RotateForward but with no
    /// animation and no score.
    /// </summary>
    public void AutoCompleteRotateForward()
    {
        _status = CARD_STATUS.FRONT;
        _backSpr.depth = _depth;
        _transform.rotation = _forwardQuaternion;
        SetActiveCard(true);
    }

    /// <summary>
    /// Applies depth to this card, its shadow and, recursively, to every card stacked on it.
    /// Example: a face-down card at 0 puts face 1, number 2, back 3; a face-up card on it gets 4,
    /// with face 5, number 6 and back 4 under them.
    /// </summary>
    public void SetDepth(int depth)
    {
        if (null != _shadow) _shadow.SetShadowDepth(depth);
        
        _depth = depth;

        _cardSpr.depth = _depth + 1;
        _numberSpr.depth = _depth + 2;

        switch(_status)
        {
            case CARD_STATUS.BACK:
                _backSpr.depth = _depth + 3;
                break;
            case CARD_STATUS.FRONT:
                _backSpr.depth = _depth;
                break;
        }

        if (null != _childCard)
            _childCard.SetDepth(_depth + 4);
    }

    /// <summary>
    /// Runs while the pressed card, whose collider is then a trigger, touches another collider. It
    /// only records a candidate; nothing moves until release. Rejected card candidates leave
    /// _checkTriggerCard null, and an accepted one ends in _currentParentCard.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        // Ignores touches unless CardManager allows checks, this card is the one currently
        // clicked, and the press is still held, so cards merely passed over do nothing.
        if (!SingletonMonoBehaviour<CardManager>.Instance._canAutoCheckClick)
            return;

        if (SingletonMonoBehaviour<CardManager>.Instance._currentClickCardIndex != _index)
            return;

        if (!_isOnPress)
            return;

        // The tag decides the kind of target: another card, an empty foundation slot, or an empty
        // tableau slot.
        switch (col.tag)
        {
            case CARD:
                {
                    // Face-down or inactive cards are never drop targets.
                    _checkTriggerCard = col.GetComponent<CCard >();
                    if (null == _checkTriggerCard)
                        return;

                    if (!_checkTriggerCard._isActiveCard)
                    {
                        _checkTriggerCard = null;
                        return;
                    }

                    if (_checkTriggerCard._status.Equals(CARD_STATUS.BACK))
                    {
                        _checkTriggerCard = null;
                        return;
                    }

                    switch (_position)
                    {
                        // From the draw area: another draw card is refused, a tableau card needs
                        // an empty top and goes on to the colour and rank check below, and a
                        // foundation card accepts same suit one rank lower, e.g. a 5 onto a 4.
                        case CARD_POSITION.TOP:
                            switch (_checkTriggerCard._position)
                            {
                                case CARD_POSITION.TOP:
                                    _checkTriggerCard = null;
                                    return;
                                case CARD_POSITION.BOTTOM:
                                    if (null != _checkTriggerCard._childCard)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }
                                    break;
                                case CARD_POSITION.RESULT:
                                    if(_poolName != _checkTriggerCard._poolName)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }

                                    // Foundations build upward: this card's rank must be exactly
                                    // one above the target's.
                                    if(_cardNum != _checkTriggerCard._cardNum + 1)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }

                                    _currentParentCard = _checkTriggerCard;
                                    return;
                            }
                            break;
                        // From the tableau: cards of the same column are refused, a tableau target
                        // must be the top of its column, and only a single card with nothing
                        // stacked on it may go to a foundation.
                        case CARD_POSITION.BOTTOM:
                            switch (_checkTriggerCard._position)
                            {
                                case CARD_POSITION.TOP:
                                    _checkTriggerCard = null;
                                    return;
                                case CARD_POSITION.BOTTOM:
                                    if (_checkTriggerCard._cardLine.Equals(_cardLine))
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }

                                    if (null != _checkTriggerCard._childCard)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }
                                    break;
                                case CARD_POSITION.RESULT:
                                    if (null != _childCard)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }

                                    if (_poolName != _checkTriggerCard._poolName)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }

                                    if (_cardNum != _checkTriggerCard._cardNum + 1)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }

                                    _currentParentCard = _checkTriggerCard;
                                    return;
                            }
                            break;
                        // From a foundation a card may only go back onto the top card of a tableau
                        // column.
                        case CARD_POSITION.RESULT:
                            switch (_checkTriggerCard._position)
                            {
                                case CARD_POSITION.TOP:
                                case CARD_POSITION.RESULT:
                                    _checkTriggerCard = null;
                                    return;
                                case CARD_POSITION.BOTTOM:
                                    if (null != _checkTriggerCard._childCard)
                                    {
                                        _checkTriggerCard = null;
                                        return;
                                    }
                                    break;
                            }
                            break;
                    }

                    // Tableau drops build downward: CheckValidCardPattern judges the two suits and
                    // the target must be one rank higher, e.g. a 6 onto a 7.
                    if (SingletonMonoBehaviour<CardManager>.Instance.CheckValidCardPattern(_poolName, _checkTriggerCard._poolName))
                    {
                        if(_checkTriggerCard._cardNum != _cardNum + 1)
                        {
                            _checkTriggerCard = null;
                            return;
                        }
                    }
                    else
                    {
                        _checkTriggerCard = null;
                        return;
                    }

                    _currentParentCard = _checkTriggerCard;
                    _checkTriggerCard = null;
                }
                break;
            // An empty foundation slot accepts only an ace, and only if it holds no card yet.
            case UPBASE:
                {
                    if (_cardNum != 1)
                        return;

                    _checkResultBasePos = col.GetComponent<CardBasePos>();

                    if (null != _checkResultBasePos._childCard)
                    {
                        _checkResultBasePos = null;
                        return;
                    }
                }
                break;
            // An empty tableau slot accepts only a king, and only while the slot is marked active.
            case BOTBASE:
                {
                    if (_cardNum != 13)
                        return;

                    _checkBasePos = col.GetComponent<CardBasePos>();
                    if (!_checkBasePos._isActive)
                    {
                        _checkBasePos = null;
                        return;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Draws from the deck without a press: draw-one animates this card into the draw area,
    /// draw-three hands the work to CardManager.
    /// </summary>
    public void AutoAppearCard(bool isComplete = false)
    {
        switch(SingletonMonoBehaviour<StageManager>.Instance._gameKind)
        {
            case GAME_KIND.ONE:
                SingletonMonoBehaviour<CardManager>.Instance.AppearCardOne();
                StartCoroutine(CardAppearProc(isComplete));
                break;
            case GAME_KIND.THREE:
                SingletonMonoBehaviour<CardManager>.Instance.ClickAppearCardThree();
                break;
        }   
    }
    
    /// <summary>
    /// Draw-one animation. It blocks further draws, shifts the shown draw cards, registers this
    /// card, records an undo entry from the deck to the draw area, then flies the card face-up to
    /// slot 0. It re-enables drawing and clears the processing flag on landing.
    /// </summary>
    private IEnumerator CardAppearProc(bool isComplete)
    {
        SingletonMonoBehaviour<CardManager>.Instance.SetCanAppearCard(false);
        SingletonMonoBehaviour<CardManager>.Instance.PushAppearPoses();

        SingletonMonoBehaviour<CardManager>.Instance.AddAppearCard(this, 1);

        SetActiveCard(true);

        // Undo entry: the card's index, the deck and draw-area index kinds as source and target,
        // and its state and score before the draw.
        MOVE_INFO info = new MOVE_INFO();
        info._myIndex   = _index;
        info._preIndex  = FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.APPEARBASE);
        info._resultIndex = FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.APPEAR);
        info._parentIsBack = false;
        info._depth     = _depth;
        info._position  = _position;
        info._status    = _status;
        info._lineIndex = _cardLine;

        info._score = SingletonMonoBehaviour<StageManager>.Instance._point;

        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(info);

        float fs = 0f;
        bool isHalf = false;

        _status = CARD_STATUS.FRONT;

        _transform.rotation = Quaternion.identity;

        _start = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;
        _end = SingletonMonoBehaviour<CardManager>.Instance._appearCardPoses[0].position;

        // The landing spot becomes the spring-back point, so a failed drag of the card returns it
        // to slot 0.
        _prePosition = _end;

        _preDepth = SingletonMonoBehaviour<CardManager>.Instance.GetAppearThreeDepth();

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

        // Faster speed for auto-complete; it stays set on this card.
        if(isComplete)
            _speed = 10f;

        // Flies above everything at 300 for the first half, then drops to the depth given by
        // GetAppearThreeDepth.
        SetDepth(300);
        while (fs < 1f)
        {
            _smoothDeltaTime = Time.smoothDeltaTime;
            fs += _smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            if (fs >= 0.5f && !isHalf)
            {
                isHalf = true;
                SetDepth(_preDepth);
            }

            yield return null;
        }

        _transform.position = _end;

        SingletonMonoBehaviour<CardManager>.Instance.SetCanAppearCard(true);
        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Starts the draw-three animation of one card toward draw slot index; speed multiplies the
    /// normal speed, so 2 with _speed 4 adds about 0.133 per frame at 60 fps.
    /// </summary>
    public void CardAppearThree(int index, int preIndex, float speed = 1f)
    {
        StartCoroutine(CardAppearThreeProc(index, preIndex, speed));
    }

    private IEnumerator CardAppearThreeProc(int index, int preIndex, float speed)
    {
        SetActiveCard(true);

        MOVE_INFO info = new MOVE_INFO();
        info._myIndex = _index;
        info._preIndex = FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.APPEARBASE);
        info._resultIndex = FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.APPEAR);
        info._parentIsBack = false;
        info._depth = _depth;
        info._position = _position;
        info._status = _status;
        info._lineIndex = _cardLine;
        // Keeps the card's previous draw slot so undo can restore the three-card layout.
        info._gameKindThree_PreIndex = preIndex;

        info._score = SingletonMonoBehaviour<StageManager>.Instance._point;

        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(info);

        float fs = 0f;
        bool isHalf = false;

        _status = CARD_STATUS.FRONT;

        _transform.rotation = Quaternion.identity;

        _start = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;
        _end = SingletonMonoBehaviour<CardManager>.Instance._appearCardPoses[index].position;

        _prePosition = _end;

        _preDepth = SingletonMonoBehaviour<CardManager>.Instance.GetAppearThreeDepth();

        // 200 above the final depth during the first half of the flight, then the final depth.
        SetDepth(200 + _preDepth);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);


        while (fs < 1f)
        {
            _smoothDeltaTime = Time.smoothDeltaTime;
            fs += _smoothDeltaTime * _speed * speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            if (fs >= 0.5f && !isHalf)
            {
                isHalf = true;
                SetDepth(_preDepth);
            }

            yield return null;
        }

        _transform.position = _end;

        // Each landing lowers CardManager's count of flying draw-three cards; OnPress refuses
        // input in draw-three while it is above zero.
        SingletonMonoBehaviour<CardManager>.Instance.MinuseAppearThreeCardCount();

        // Only the card bound for slot 0 ends the processing state.
        if (index.Equals(0))
            SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Returns a draw-area card to the deck face-down; depth is the depth it takes at the halfway
    /// point.
    /// </summary>
    public void ResetCardAppear(int depth, bool isComplete = false, bool isLast = false)
    {
        StartCoroutine(ResetCardAppearProc(depth, isComplete, isLast));
    }

    /// <summary>
    /// Moves the card back to the deck position while playing a rotation at the faster flip rate.
    /// Status becomes BACK at the start, so SetDepth at the halfway point covers the face with the
    /// back sprite. The last card of a batch clears the processing state.
    /// </summary>
    private IEnumerator ResetCardAppearProc(int depth, bool isComplete, bool isLast)
    {
        float rotFs = 0f;
        float fs = 0f;
        bool isHalf = false;

        _status = CARD_STATUS.BACK;

        _transform.rotation = Quaternion.identity;

        _start = _transform.position;
        _end = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;

        if (isComplete)
            _speed = 10f;

        while (fs < 1f)
        {
            _smoothDeltaTime = Time.smoothDeltaTime;
            rotFs += _smoothDeltaTime * _rotSpeed;
            fs += _smoothDeltaTime * _speed;

            _transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, rotFs);
            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            if (fs >= 0.5f && !isHalf)
            {
                isHalf = true;
                SetDepth(depth);
            }

            yield return null;
        }

        _transform.rotation = _forwardQuaternion;
        _transform.position = _end;

        if (isLast)
            SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// NGUI press handler, with value true on press and false on release. Press lifts the card and
    /// registers it as the clicked card; release decides between committing to the recorded target,
    /// drawing from the deck, an automatic move, or springing back.
    /// </summary>
    private void OnPress(bool value)
    {
        // The trigger is switched before any check, so touches are reported only while the pointer
        // is down, even when the press is then refused.
        _collider.isTrigger = value;

        if (SingletonMonoBehaviour<CardManager>.Instance._isCardProcessing)
            return;

        if (!SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK)
            return;

        // Refuses input while another card is the registered clicked card; -1 means none.
        if (SingletonMonoBehaviour<CardManager>.Instance._clickCardIndex != -1 && SingletonMonoBehaviour<CardManager>.Instance._clickCardIndex != _index)
            return;

        // Input only works while the game is playing, and in draw-three only after every flying
        // draw card has landed.
        switch(SingletonMonoBehaviour<StageManager>.Instance._gameStatus)
        {
            case GAME_STATUS.PLAY:
                switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                {
                    case GAME_KIND.THREE:
                        if (SingletonMonoBehaviour<CardManager>.Instance._appearThreeCardCount > 0)
                            return;
                        break;
                }
                break;
            default:
                return;
        }
        
        if (value)
        {
            if (_isOnPress)
                return;

            // A face-down draw card is the deck: pressing only marks the press so release can
            // draw. A face-up draw card must be CardManager's current draw card, and other cards
            // must be active.
            switch(_position)
            {
                case CARD_POSITION.TOP:
                    switch(_status)
                    {
                        case CARD_STATUS.BACK:
                            _isOnPress = value;
                            return;
                        case CARD_STATUS.FRONT:
                            if(SingletonMonoBehaviour<CardManager>.Instance._appear1Card._index != _index)
                                return;
                            break;
                    }
                    break;
                default:
                    if (!_isActiveCard)
                        return;
                    break;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_CONVICECHILD, AUDIOCLIP.CARDOVER);

            _isOnDrag = false;
            // Offset between card and pointer in the UI camera's world space, reused by every
            // OnDrag call.
            _moveDelta = _transform.position - SingletonMonoBehaviour<IngameUIController>.Instance._uiCamera.ScreenToWorldPoint(Input.mousePosition);

            _prePosition = _transform.position;
            _preDepth = _depth;
            // Lifts the card to 200 so it and its stack draw above the table while dragged; the
            // old depth is kept for the spring-back.
            SetDepth(200);

            SingletonMonoBehaviour<CardManager>.Instance.SetCurrentClickCard(_index);
            SingletonMonoBehaviour<CardManager>.Instance.SetClickCardIndex(_index);

            SingletonMonoBehaviour<CardManager>.Instance.SetHintPlay(false);

            _isOnPress = value;

            _shadow = SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.SHADOW);
            // Shadow under the lifted card at depth 199, one below the card, given the number of
            // cards stacked above it (GetCardCountInChildren(-1) excludes this card).
            _shadow.SetPosition(_transform, GetCardCountInChildren(-1), 199);
        }
        else
        {
            // A release without an accepted press is ignored.
            if (!_isOnPress)
                return;

            // Marks CardManager busy before choosing an outcome; each branch or the coroutine it
            // starts clears the flag.
            SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(true);
            SingletonMonoBehaviour<CardManager>.Instance.SetClickCardIndex(-1);
               
            _isOnPress = value;

            bool isPreIndexCheck = false;

            // Captures the card's state before the move so undo can restore it; the source index
            // is filled below from whichever link the card leaves.
            MOVE_INFO moveInfo = new MOVE_INFO();
            moveInfo._myIndex   = _index;
            moveInfo._depth     = _preDepth;
            moveInfo._status    = _status;
            moveInfo._position  = _position;
            moveInfo._lineIndex = _cardLine;
            moveInfo._score     = SingletonMonoBehaviour<StageManager>.Instance._point;

            if (null != _currentParentCard)
            {
                // Commits only when the card is within 0.2 world units of the target (squared
                // distance at most 0.04); farther away the later branches try the slots or send it
                // back.
                if((_transform.position - _currentParentCard._transform.position).sqrMagnitude <= 0.04f)
                {
                    switch(_currentParentCard._position)
                    {
                        case CARD_POSITION.RESULT:
                            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, SingletonMonoBehaviour<SoundManager>.Instance.GetNoteClip());
                            break;
                        default:
                            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);
                            break;
                    }

                    // Taking the top draw card out lets CardManager shift the remaining draw
                    // cards.
                    if (_position.Equals(CARD_POSITION.TOP))
                        SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();
                    
                    _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

                    // Breaking the old link records the source index and whether the revealed card
                    // was face-down; RemoveChild on that card may then flip it. _parentCard is
                    // replaced by SetParent below.
                    if (null != _parentCard)
                    {
                        moveInfo._preIndex = _parentCard._index;

                        if (_parentCard._status.Equals(CARD_STATUS.BACK))
                            moveInfo._parentIsBack = true;

                        isPreIndexCheck = true;
                        
                        _parentCard.RemoveChild();
                    }

                    if(null != _cardBasePos)
                    {
                        moveInfo._preIndex = _cardBasePos._index;

                        isPreIndexCheck = true;

                        _cardBasePos.RemoveChild();
                        _cardBasePos = null;
                    }

                    if(null != _cardResultPos)
                    {
                        moveInfo._preIndex = _cardResultPos._index;

                        isPreIndexCheck = true;

                        _cardResultPos.RemoveChild();
                        _cardResultPos.SetResultCard(false);
                        _cardResultPos = null;
                    }

                    // A card with no link, such as a draw card, gets its source from GetPreIndex.
                    if (!isPreIndexCheck)
                        moveInfo._preIndex = GetPreIndex();

                    SetParent(_currentParentCard);

                    moveInfo._resultIndex = _currentParentCard._index;

                    // Column counts are moved in two steps: the carried stack's size is subtracted
                    // from the old column before SetStatus changes the line, then added to the new
                    // one. Carrying three cards from one column to another lowers the first by 3
                    // and raises the second by 3.
                    if (_position.Equals(CARD_POSITION.BOTTOM))
                    {
                        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());
                    }

                    // Updates this card and the carried stack to face-up in the target's area and
                    // column, moving CardManager's lists before the fields change.
                    SetStatus(CARD_STATUS.FRONT, _currentParentCard._position, _currentParentCard._cardLine, true);

                    if (_position.Equals(CARD_POSITION.BOTTOM))
                    {
                        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());
                    }

                    _currentParentCard = null;

                    SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

                    SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
                }
                else
                {
                    // With a target card out of range, an empty tableau slot or foundation slot
                    // touched earlier may still take the card under the same 0.2 distance rule.
                    if (null != _checkBasePos &&
                        (_transform.position - _checkBasePos._transform.position).sqrMagnitude <= 0.04f)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

                        if (_position.Equals(CARD_POSITION.TOP))
                            SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

                        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

                        if (null != _parentCard)
                        {
                            moveInfo._preIndex = _parentCard._index;

                            isPreIndexCheck = true;

                            if (_parentCard._status.Equals(CARD_STATUS.BACK))
                                moveInfo._parentIsBack = true;

                            _parentCard.RemoveChild();
                            _parentCard = null;
                        }

                        if (null != _cardBasePos)
                        {
                            moveInfo._preIndex = _cardBasePos._index;

                            isPreIndexCheck = true;

                            _cardBasePos.RemoveChild();
                            _cardBasePos = null;
                        }

                        if (null != _cardResultPos)
                        {
                            moveInfo._preIndex = _cardResultPos._index;

                            isPreIndexCheck = true;

                            _cardResultPos.RemoveChild();
                            _cardResultPos.SetResultCard(false);
                            _cardResultPos = null;
                        }

                        if (!isPreIndexCheck)
                            moveInfo._preIndex = GetPreIndex();

                        // The slot becomes the card's base; the column count is then added for the
                        // slot's line even when the card came from outside the tableau.
                        SetParent(_checkBasePos, CARD_POSITION.BOTTOM);

                        moveInfo._resultIndex = _cardBasePos._index;

                        if (_position.Equals(CARD_POSITION.BOTTOM))
                            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

                        SetStatus(CARD_STATUS.FRONT, CARD_POSITION.BOTTOM, _cardBasePos._cardLine, true);
                        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

                        _checkBasePos = null;

                        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

                        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
                    }
                    else if (null != _checkResultBasePos && 
                        (_transform.position - _checkResultBasePos._transform.position).sqrMagnitude <= 0.04f)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, SingletonMonoBehaviour<SoundManager>.Instance.GetNoteClip());

                        if (_position.Equals(CARD_POSITION.TOP))
                            SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

                        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

                        if (null != _parentCard)
                        {
                            moveInfo._preIndex = _parentCard._index;

                            isPreIndexCheck = true;

                            if (_parentCard._status.Equals(CARD_STATUS.BACK))
                                moveInfo._parentIsBack = true;

                            _parentCard.RemoveChild();
                            _parentCard = null;
                        }

                        if (null != _cardBasePos)
                        {
                            moveInfo._preIndex = _cardBasePos._index;

                            isPreIndexCheck = true;

                            _cardBasePos.RemoveChild();
                            _cardBasePos = null;
                        }

                        if (null != _cardResultPos)
                        {
                            moveInfo._preIndex = _cardResultPos._index;

                            isPreIndexCheck = true;

                            _cardResultPos.RemoveChild();
                            _cardResultPos.SetResultCard(false);
                            _cardResultPos = null;
                        }

                        if (!isPreIndexCheck)
                            moveInfo._preIndex = GetPreIndex();

                        // A foundation slot takes a single card, so only this card's list entries
                        // are moved, with checkCard moving its column as well.
                        SetParent(_checkResultBasePos, CARD_POSITION.RESULT);

                        moveInfo._resultIndex = _cardResultPos._index;

                        if (_position.Equals(CARD_POSITION.BOTTOM))
                            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

                        SetStatus(CARD_STATUS.FRONT, CARD_POSITION.RESULT, true, true, _checkResultBasePos._cardLine);

                        _checkResultBasePos = null;

                        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

                        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
                    }
                    else
                    {
                        // No target accepted. Pressing the face-down deck draws, depending on the
                        // game kind and whether a draw is allowed now; a face-up card first tries
                        // an automatic move on a plain tap, and otherwise springs back after
                        // CardManager checks for completion.
                        switch(_status)
                        {
                            case CARD_STATUS.BACK:
                                if(_position.Equals(CARD_POSITION.TOP))
                                {
                                    switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                                    {
                                        case GAME_KIND.ONE:
                                            if (SingletonMonoBehaviour<CardManager>.Instance._canAppearCard)
                                            {
                                                SingletonMonoBehaviour<CardManager>.Instance.AppearCardOne();
                                                StartCoroutine(CardAppearProc(false));

                                                SingletonMonoBehaviour<CardManager>.Instance.SetHintPlay(false);
                                            }
                                            break;
                                        case GAME_KIND.THREE:
                                            if (SingletonMonoBehaviour<CardManager>.Instance._appearThreeCardCount.Equals(0))
                                            {
                                                SingletonMonoBehaviour<CardManager>.Instance.ClickAppearCardThree();

                                                SingletonMonoBehaviour<CardManager>.Instance.SetHintPlay(false);
                                            }
                                            break;
                                    }
                                }
                                return;
                            case CARD_STATUS.FRONT:
                                switch(_position)
                                {
                                    case CARD_POSITION.BOTTOM:
                                    case CARD_POSITION.TOP:
                                    case CARD_POSITION.RESULT:
                                        // A tap without dragging asks CardManager for an automatic
                                        // move; when one starts, this handler returns at once and
                                        // the coroutine it starts finishes the move.
                                        if (!_isOnDrag && SingletonMonoBehaviour<CardManager>.Instance.CheckAutoMove(this))
                                            return;

                                        SingletonMonoBehaviour<CardManager>.Instance.AutoCheckComplte();
                                        break;
                                }

                                // Only one spring-back runs at a time; the handle is cleared when
                                // it ends.
                                if (null == _movdBackProc)
                                {
                                    _movdBackProc = MoveBackProc();
                                    StartCoroutine(_movdBackProc);
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                // No target card was recorded; the empty slots are checked exactly as in the
                // branch above.
                if (null != _checkBasePos &&
                    (_transform.position - _checkBasePos._transform.position).sqrMagnitude <= 0.04f)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

                    if (_position.Equals(CARD_POSITION.TOP))
                        SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

                    _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

                    if (null != _parentCard)
                    {
                        moveInfo._preIndex = _parentCard._index;

                        isPreIndexCheck = true;

                        if (_parentCard._status.Equals(CARD_STATUS.BACK))
                            moveInfo._parentIsBack = true;

                        _parentCard.RemoveChild();
                        _parentCard = null;
                    }

                    if (null != _cardBasePos)
                    {
                        moveInfo._preIndex = _cardBasePos._index;

                        isPreIndexCheck = true;

                        _cardBasePos.RemoveChild();
                        _cardBasePos = null;
                    }

                    if (null != _cardResultPos)
                    {
                        moveInfo._preIndex = _cardResultPos._index;

                        isPreIndexCheck = true;

                        _cardResultPos.RemoveChild();
                        _cardResultPos.SetResultCard(false);
                        _cardResultPos = null;
                    }

                    if (!isPreIndexCheck)
                        moveInfo._preIndex = GetPreIndex();

                    SetParent(_checkBasePos, CARD_POSITION.BOTTOM);

                    moveInfo._resultIndex = _cardBasePos._index;

                    if (_position.Equals(CARD_POSITION.BOTTOM))
                        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

                    SetStatus(CARD_STATUS.FRONT, CARD_POSITION.BOTTOM, _cardBasePos._cardLine, true);
                    SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

                    _checkBasePos = null;

                    SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

                    SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
                }
                else if (null != _checkResultBasePos && 
                    (_transform.position - _checkResultBasePos._transform.position).sqrMagnitude <= 0.04f)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, SingletonMonoBehaviour<SoundManager>.Instance.GetNoteClip());

                    if (_position.Equals(CARD_POSITION.TOP))
                        SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

                    _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

                    if (null != _parentCard)
                    {
                        moveInfo._preIndex = _parentCard._index;

                        isPreIndexCheck = true;

                        if (_parentCard._status.Equals(CARD_STATUS.BACK))
                            moveInfo._parentIsBack = true;

                        _parentCard.RemoveChild();
                        _parentCard = null;
                    }

                    if (null != _cardBasePos)
                    {
                        moveInfo._preIndex = _cardBasePos._index;

                        isPreIndexCheck = true;

                        _cardBasePos.RemoveChild();
                        _cardBasePos = null;
                    }

                    if (null != _cardResultPos)
                    {
                        moveInfo._preIndex = _cardResultPos._index;

                        isPreIndexCheck = true;

                        _cardResultPos.RemoveChild();
                        _cardResultPos.SetResultCard(false);
                        _cardResultPos = null;
                    }

                    if (!isPreIndexCheck)
                        moveInfo._preIndex = GetPreIndex();

                    SetParent(_checkResultBasePos, CARD_POSITION.RESULT);

                    moveInfo._resultIndex = _cardResultPos._index;

                    if (_position.Equals(CARD_POSITION.BOTTOM))
                        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

                    SetStatus(CARD_STATUS.FRONT, CARD_POSITION.RESULT, true, true, _checkResultBasePos._cardLine);

                    _checkResultBasePos = null;

                    SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

                    SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
                }
                else
                {
                    switch (_status)
                    {
                        case CARD_STATUS.BACK:
                            if (_position.Equals(CARD_POSITION.TOP))
                            {
                                switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
                                {
                                    case GAME_KIND.ONE:
                                        if (SingletonMonoBehaviour<CardManager>.Instance._canAppearCard)
                                        {
                                            SingletonMonoBehaviour<CardManager>.Instance.AppearCardOne();
                                            StartCoroutine(CardAppearProc(false));

                                            SingletonMonoBehaviour<CardManager>.Instance.SetHintPlay(false);
                                        }
                                        break;
                                    case GAME_KIND.THREE:
                                        if (SingletonMonoBehaviour<CardManager>.Instance._appearThreeCardCount.Equals(0))
                                        {
                                            SingletonMonoBehaviour<CardManager>.Instance.ClickAppearCardThree();

                                            SingletonMonoBehaviour<CardManager>.Instance.SetHintPlay(false);
                                        }
                                        break;
                                }
                            }
                            return;
                        case CARD_STATUS.FRONT:
                            switch (_position)
                            {
                                case CARD_POSITION.BOTTOM:
                                case CARD_POSITION.TOP:
                                case CARD_POSITION.RESULT:
                                    if (!_isOnDrag && SingletonMonoBehaviour<CardManager>.Instance.CheckAutoMove(this))
                                        return;

                                    SingletonMonoBehaviour<CardManager>.Instance.AutoCheckComplte();
                                    break;
                            }

                            if (null == _movdBackProc)
                            {
                                _movdBackProc = MoveBackProc();
                                StartCoroutine(_movdBackProc);
                            }
                            break;
                    }
                }
            }

            // Clears all drop candidates and the drag flag and returns the shadow, so the next
            // press starts fresh.
            NullTempCard();
        }
    }

    /// <summary>
    /// Starts an automatic move of this card onto a foundation slot.
    /// </summary>
    public void MoveToResult(CardBasePos basePos, bool isComplete = false)
    {
        StartCoroutine(AutoMoveToResult(basePos, isComplete));
    }

    /// <summary>
    /// Same bookkeeping as a dropped move onto a foundation, but the card flies there itself. The
    /// link is made first without moving the card, and depth, status and lists are updated on
    /// landing. It ends by checking for completion and clearing the processing state. In
    /// auto-complete mode the draw area is not shifted and speed rises to 10.
    /// </summary>
    private IEnumerator AutoMoveToResult(CardBasePos basePos, bool isComplete)
    {
        bool isPreIndexCheck = false;

        MOVE_INFO moveInfo = new MOVE_INFO();
        moveInfo._myIndex = _index;
        moveInfo._depth = _preDepth;
        moveInfo._status = _status;
        moveInfo._position = _position;
        moveInfo._lineIndex = _cardLine;
        moveInfo._score = SingletonMonoBehaviour<StageManager>.Instance._point;

        _checkResultBasePos = basePos;

        if (_position.Equals(CARD_POSITION.TOP) && !isComplete)
            SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

        if (null != _parentCard)
        {
            moveInfo._preIndex = _parentCard._index;

            if (_parentCard._status.Equals(CARD_STATUS.BACK))
                moveInfo._parentIsBack = true;

            isPreIndexCheck = true;

            _parentCard.RemoveChild();
            _parentCard = null;
        }

        if (null != _cardBasePos)
        {
            moveInfo._preIndex = _cardBasePos._index;

            isPreIndexCheck = true;

            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if (null != _cardResultPos)
        {
            moveInfo._preIndex = _cardResultPos._index;

            isPreIndexCheck = true;

            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        if (!isPreIndexCheck)
            moveInfo._preIndex = GetPreIndex();

        // setPos false keeps the card where it is so the flight starts from its current world
        // position.
        SetParent(_checkResultBasePos, CARD_POSITION.RESULT, false);

        moveInfo._resultIndex = _cardResultPos._index;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        _start = _transform.position;
        _end = basePos._transform.position;

        float fs = 0f;

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, SingletonMonoBehaviour<SoundManager>.Instance.GetNoteClip());

        if (isComplete)
            _speed = 10f;

        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;
            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            yield return null;
        }

        _transform.position = _end;

        // Foundation base cards sit at depth 0.
        SetDepth(0);

        SetStatus(CARD_STATUS.FRONT, CARD_POSITION.RESULT, true, true, _checkResultBasePos._cardLine);
        

        _checkResultBasePos = null;

        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

        SingletonMonoBehaviour<CardManager>.Instance.AutoCheckComplte();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);

        NullTempCard();
    }

    private void NullTempCard()
    {
        _checkTriggerCard = null;
        _checkResultBasePos = null;
        _checkBasePos = null;
        _currentParentCard = null;
        _isOnDrag = false;

        OffShadow();
    }

    /// <summary>
    /// Starts an automatic move onto another card, tableau or foundation.
    /// </summary>
    public void MoveToCard(CCard card, bool isComplete = false)
    {
        StartCoroutine(AutoMoveToCard(card, isComplete));
    }

    /// <summary>
    /// Like AutoMoveToResult but onto a card. SetParent without setPos reparents the transform, so
    /// the flight runs in the new parent's local space from wherever the card now is to the offset
    /// the parent calls for. Status and depth follow on landing.
    /// </summary>
    private IEnumerator AutoMoveToCard(CCard card, bool isComplete = false)
    {
        bool isPreIndexCheck = false;

        MOVE_INFO moveInfo = new MOVE_INFO();
        moveInfo._myIndex = _index;
        moveInfo._depth = _preDepth;
        moveInfo._status = _status;
        moveInfo._position = _position;
        moveInfo._lineIndex = _cardLine;
        moveInfo._score = SingletonMonoBehaviour<StageManager>.Instance._point;

        _currentParentCard = card;

        if (_position.Equals(CARD_POSITION.TOP) && !isComplete)
            SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

        if (null != _parentCard)
        {
            moveInfo._preIndex = _parentCard._index;

            if (_parentCard._status.Equals(CARD_STATUS.BACK))
                moveInfo._parentIsBack = true;

            isPreIndexCheck = true;

            _parentCard.RemoveChild();
        }

        if (null != _cardBasePos)
        {
            moveInfo._preIndex = _cardBasePos._index;

            isPreIndexCheck = true;

            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if (null != _cardResultPos)
        {
            moveInfo._preIndex = _cardResultPos._index;

            isPreIndexCheck = true;

            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        if (!isPreIndexCheck)
            moveInfo._preIndex = GetPreIndex();

        SetParent(_currentParentCard, false);

        moveInfo._resultIndex = _currentParentCard._index;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        // Local position relative to the new parent, because the transform was reparented above.
        _start = _transform.localPosition;

        _end = _childBackPosition;

        // Same offset choice as SetParent: 15 units on a face-down tableau card, 35 on a face-up
        // one, and none on a foundation card, which also stops being draggable.
        switch(_parentCard._position)
        {
            case CARD_POSITION.BOTTOM:
                switch (_parentCard._status)
                {
                    case CARD_STATUS.BACK:
                        _end = _childBackPosition;
                        break;
                    case CARD_STATUS.FRONT:
                        _end = _childPosition;
                        break;
                }
                break;
            case CARD_POSITION.RESULT:
                _end = _forwardRot;
                _parentCard.SetActiveCard(false);
                break;
        }


        // Auto-complete stacks every card exactly on its parent.
        if (isComplete)
            _end = _forwardRot;

        float fs = 0f;

        if (isComplete)
            _speed = 10f;

        switch(_currentParentCard._position)
        {
            case CARD_POSITION.RESULT:
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, SingletonMonoBehaviour<SoundManager>.Instance.GetNoteClip());
                break;
            default:
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);
                break;
        }

        while (fs < 1f)
        {   
            fs += Time.smoothDeltaTime * _speed;

            _transform.localPosition = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            yield return null;
        }

        _transform.localPosition = _end;
        // Status and depth are applied only after landing, so the card stays at its lifted depth
        // during the flight.
        SetStatus(CARD_STATUS.FRONT, _currentParentCard._position, _currentParentCard._cardLine, true);
        SetDepth(_parentCard._depth + 4);

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());


        _currentParentCard = null;
        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

        SingletonMonoBehaviour<CardManager>.Instance.AutoCheckComplte();
        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);

        NullTempCard();
    }

    /// <summary>
    /// Starts an automatic move into an empty tableau slot.
    /// </summary>
    public void MoveToBottom(CardBasePos basePos, bool isComplete = false)
    {
        StartCoroutine(AutoMoveToBottom(basePos, isComplete));
    }

    /// <summary>
    /// Automatic move into an empty tableau slot, mirroring the slot branch of OnPress; the card
    /// stays in world space because slot links do not reparent.
    /// </summary>
    private IEnumerator AutoMoveToBottom(CardBasePos basePos, bool isComplete)
    {
        bool isPreIndexCheck = false;

        MOVE_INFO moveInfo = new MOVE_INFO();
        moveInfo._myIndex = _index;
        moveInfo._depth = _preDepth;
        moveInfo._status = _status;
        moveInfo._position = _position;
        moveInfo._lineIndex = _cardLine;
        moveInfo._score = SingletonMonoBehaviour<StageManager>.Instance._point;

        _checkBasePos = basePos;

        if (_position.Equals(CARD_POSITION.TOP))
            SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

        if (null != _parentCard)
        {
            moveInfo._preIndex = _parentCard._index;

            isPreIndexCheck = true;

            if (_parentCard._status.Equals(CARD_STATUS.BACK))
                moveInfo._parentIsBack = true;

            _parentCard.RemoveChild();
            _parentCard = null;
        }

        if (null != _cardBasePos)
        {
            moveInfo._preIndex = _cardBasePos._index;

            isPreIndexCheck = true;

            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if (null != _cardResultPos)
        {
            moveInfo._preIndex = _cardResultPos._index;

            isPreIndexCheck = true;

            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        if (!isPreIndexCheck)
            moveInfo._preIndex = GetPreIndex();

        SetParent(_checkBasePos, CARD_POSITION.BOTTOM, false);
        
        moveInfo._resultIndex = _cardBasePos._index;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        _start = _transform.position;
        _end = basePos._transform.position;

        float fs = 0f;

        if (isComplete)
            _speed = 10f;

        // No move sound during auto-complete.
        if(!isComplete) SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;
            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            yield return null;
        }

        _transform.position = _end;

        SetStatus(CARD_STATUS.FRONT, CARD_POSITION.BOTTOM, _cardBasePos._cardLine, true);

        SetDepth(0);

        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

        _checkBasePos = null;

        SingletonMonoBehaviour<CardManager>.Instance.SetMoveInfo(moveInfo);

        SingletonMonoBehaviour<CardManager>.Instance.AutoCheckComplte();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);

        NullTempCard();
    }

    /// <summary>
    /// Source index used in MOVE_INFO when the card had no parent or slot link: the draw area for
    /// TOP cards, the column's index kind for tableau cards, and 0 otherwise.
    /// </summary>
    private int GetPreIndex()
    {
        switch(_position)
        {
            case CARD_POSITION.TOP:
                return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.APPEAR);
            case CARD_POSITION.BOTTOM:
                switch(_cardLine)
                {
                    case CARD_LINE.ONE:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_1);
                    case CARD_LINE.TWO:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_2);
                    case CARD_LINE.THREE:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_3);
                    case CARD_LINE.FOUR:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_4);
                    case CARD_LINE.FIVE:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_5);
                    case CARD_LINE.SIX:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_6);
                    case CARD_LINE.SEVEN:
                        return FastEnumConvert.ToInt32<INDEX_KIND>(INDEX_KIND.BOT_7);
                }
                break;
        }

        return 0;
    }

    /// <summary>
    /// Counts this card and every card stacked on it, plus count. With the default 0 a lone card
    /// returns 1 and a card under two others returns 3; with -1 it returns the number of cards
    /// above it (0 and 2).
    /// </summary>
    public int GetCardCountInChildren(int count = 0)
    {
        if(null == _childCard)
        {
            return count + 1;
        }
        else
        {
            return _childCard.GetCardCountInChildren(count + 1);
        }
    }

    /// <summary>
    /// Springs the card back from wherever it was dropped to _prePosition and restores the depth
    /// saved at press time; the stack follows as children or through the same depth call.
    /// </summary>
    private IEnumerator MoveBackProc()
    {
        Vector3 currentPos = _transform.position;

        float fs = 0f;

        while(fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(currentPos, _prePosition, _spring, fs);

            yield return null;
        }

        _transform.position = _prePosition;
        SetDepth(_preDepth);
        _movdBackProc = null;

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Returns the shadow to its pool and drops the reference; does nothing when there is none.
    /// </summary>
    private void OffShadow()
    {
        if (null != _shadow)
        {
            _shadow.ObjectOff();
            _shadow = null;
        }
    }

    /// <summary>
    /// NGUI drag handler: follows the pointer with the saved offset while the press is held, this
    /// card is the registered one, nothing is processing and the card is active.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        if (!_isOnPress)
            return;

        if (SingletonMonoBehaviour<CardManager>.Instance._clickCardIndex != -1 && SingletonMonoBehaviour<CardManager>.Instance._clickCardIndex != _index)
            return;

        if (SingletonMonoBehaviour<CardManager>.Instance._isCardProcessing)
            return;

        if (!SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK)
            return;

        if (!_isActiveCard) return;

        _transform.position = _moveDelta + SingletonMonoBehaviour<IngameUIController>.Instance._uiCamera.ScreenToWorldPoint(Input.mousePosition);

        _isOnDrag = true;
    }

    /// <summary>
    /// Undo entry point: picks the reverse animation for the recorded kind of move. parent and
    /// basePos are where the card returns to, and index and isBaseAppearLastCard are used only when
    /// refilling the draw area from the deck.
    /// </summary>
    public void UndoCard(UNDO_KIND kind, MOVE_INFO info, CCard parent = null, CardBasePos basePos = null, int index = 0, bool isBaseAppearLastCard = false)
    {
        switch(kind)
        {
            case UNDO_KIND.APPEARTOBASE:
                StartCoroutine(UndoAppearBaseProc(info));
                break;
            case UNDO_KIND.BASETOAPPEAR:
                StartCoroutine(UndoBaseAppearProc(info, index, isBaseAppearLastCard));
                break;
            case UNDO_KIND.TOP:
                StartCoroutine(ToAppearProc(info));
                break;
            case UNDO_KIND.RESULT:
                StartCoroutine(ResultProc(info, basePos));
                break;
            case UNDO_KIND.BOTTOM:
                StartCoroutine(BotProc(info, basePos));
                break;
            case UNDO_KIND.CARD:
                StartCoroutine(UndoProc(info, parent));
                break;
        }
    }

    /// <summary>
    /// Undo back onto a foundation slot: the card unhooks from its current place, flies to the
    /// slot, and takes the recorded depth.
    /// </summary>
    private IEnumerator ResultProc(MOVE_INFO info, CardBasePos basePos)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, SingletonMonoBehaviour<SoundManager>.Instance.GetNoteClip());

        if (null != _parentCard)
        {
            _parentCard.RemoveChild();
            _parentCard = null;
        }

        if(null != _cardBasePos)
        {
            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if (null != _cardResultPos)
        {
            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

        float fs = 0f;

        float rotFs = 0f;

        bool isHalf = false;

        if (info._parentIsBack)
        {
            fs = 0f;
            while (fs < 1f)
            {
                _smoothDeltaTime = Time.smoothDeltaTime;
                rotFs += _smoothDeltaTime * _rotSpeed;
                fs += _smoothDeltaTime * 15f;
                _parentCard._transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, rotFs);

                if (fs >= 0.5f && !isHalf)
                {
                    isHalf = true;
                    _parentCard.SetStatus(CARD_STATUS.BACK, _parentCard._position, true, false, CARD_LINE.ONE);
                    _parentCard.SetDepth(_parentCard._depth);
                }

                yield return null;
            }

            _parentCard._transform.rotation = _forwardQuaternion;
        }

        // Links the slot first so the slot is flagged as holding a card while the card flies.
        UndoSetParent(basePos, CARD_POSITION.RESULT);

        _start = _transform.position;
        _end = basePos._transform.position;

        if (info._parentIsBack)
            _end = _childBackPosition;

        _transform.rotation = Quaternion.identity;
        _prePosition = _end;
        _preDepth = info._depth;

        // Flies at 200 so it passes above other cards.
        SetDepth(200);

        fs = 0f;

        isHalf = false;

        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;
            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            if(fs >= 0.5f && !isHalf)
            {
                isHalf = true;

                if (info._parentIsBack)
                {
                    _parentCard.SetStatus(CARD_STATUS.BACK, _parentCard._position, true, false, CARD_LINE.ONE);
                    _parentCard.SetDepth(_parentCard._depth);
                }
            }
                
            yield return null;
        }

        _transform.position = _end;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        SetStatus(CARD_STATUS.FRONT, CARD_POSITION.RESULT, basePos._cardLine, true);

        SetDepth(info._depth);

        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

        SingletonMonoBehaviour<CardManager>.Instance.UndoCompleteThree();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Undo back into an empty tableau slot. Same steps as the foundation case, including the
    /// column count moved from the old line to the new one.
    /// </summary>
    private IEnumerator BotProc(MOVE_INFO info, CardBasePos basePos)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

        if (null != _parentCard)
        {
            _parentCard.RemoveChild();
            _parentCard = null;
        }

        if (null != _cardBasePos)
        {
            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if (null != _cardResultPos)
        {
            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

        float fs = 0f;

        float rotFs = 0f;

        bool isHalf = false;

        if (info._parentIsBack)
        {
            fs = 0f;
            while (fs < 1f)
            {
                _smoothDeltaTime = Time.smoothDeltaTime;
                rotFs += _smoothDeltaTime * _rotSpeed;
                fs += _smoothDeltaTime * 15f;
                _parentCard._transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, rotFs);

                if (fs >= 0.5f && !isHalf)
                {
                    isHalf = true;
                    _parentCard.SetStatus(CARD_STATUS.BACK, _parentCard._position, true, false, CARD_LINE.ONE);
                    _parentCard.SetDepth(_parentCard._depth);
                }

                yield return null;
            }

            _parentCard._transform.rotation = _forwardQuaternion;
        }

        // Relinks the slot and resets depth to 0 before the flight, which SetDepth(200) then
        // raises.
        UndoSetParent(basePos, CARD_POSITION.BOTTOM);

        _start = _transform.position;
        _end = basePos._transform.position;

        _transform.rotation = Quaternion.identity;
        _prePosition = _end;
        _preDepth = info._depth;

        SetDepth(200);

        fs = 0f;

        isHalf = false;

        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);
            
            yield return null;
        }

        _transform.position = _end;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        SetStatus(CARD_STATUS.FRONT, CARD_POSITION.BOTTOM, basePos._cardLine, true);

        SetDepth(info._depth);

        SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

        SingletonMonoBehaviour<CardManager>.Instance.UndoCompleteThree();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Undo back into the draw area: the card flies to draw slot 0, takes its recorded status and
    /// position, and uses the draw depth CardManager reports.
    /// </summary>
    private IEnumerator ToAppearProc(MOVE_INFO info)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

        if (null != _parentCard)
        {
            _parentCard.RemoveChild();
            _parentCard = null;
        }

        if (null != _cardBasePos)
        {
            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if (null != _cardResultPos)
        {
            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        float fs = 0f;

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;

        _start = _transform.position;
        _end = SingletonMonoBehaviour<CardManager>.Instance._appearCardPoses[0].position;

        _transform.rotation = Quaternion.identity;
        _prePosition = _end;

        _preDepth = info._depth;

        SetDepth(200);

        fs = 0f;
        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            yield return null;
        }

        _transform.position = _end;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        // Keeps the current line as the new one while moving the card's list entries back to the
        // recorded position.
        SetStatus(info._status, info._position, true, true, _cardLine);

        SetDepth(SingletonMonoBehaviour<CardManager>.Instance.GetAppearDepth());

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

        SingletonMonoBehaviour<CardManager>.Instance.UndoCompleteThree();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Undo of a draw in draw-three: a card flies from the deck face-up to draw slot index, passing
    /// 200 above its recorded depth for the first half. Only the last card of the batch clears the
    /// processing state.
    /// </summary>
    private IEnumerator UndoBaseAppearProc(MOVE_INFO info, int index, bool isLast)
    {
        float fs = 0f;

        bool isHalf = false;

        _status = CARD_STATUS.FRONT;

        _transform.rotation = Quaternion.identity;

        _start = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;
        _end = SingletonMonoBehaviour<CardManager>.Instance._appearCardPoses[index].position;

        _prePosition = _end;
        _preDepth = info._depth;

        SetDepth(200 + _preDepth);

        while (fs < 1f)
        {
            _smoothDeltaTime = Time.smoothDeltaTime;
            fs += _smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            if (fs >= 0.5f && !isHalf)
            {
                isHalf = true;
                SetDepth(_preDepth);
            }

            yield return null;
        }

        _transform.position = _end;

        SingletonMonoBehaviour<CardManager>.Instance.UndoCompleteThree();

        if(isLast)
            SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Undo of a draw: the card flies from the draw area back to the deck face-down and inactive.
    /// Draw-one shifts the draw area first; draw-three does not.
    /// </summary>
    private IEnumerator UndoAppearBaseProc(MOVE_INFO info)
    {
        switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
        {
            case GAME_KIND.ONE:
                SingletonMonoBehaviour<CardManager>.Instance.PullAppearCard();
                break;
            case GAME_KIND.THREE:
                break;
        }

        SetActiveCard(false);

        float fs = 0f;

        bool isHalf = false;

        _status = CARD_STATUS.BACK;

        _transform.rotation = Quaternion.identity;

        _start = _transform.position;
        _end = SingletonMonoBehaviour<CardManager>.Instance._backCardPos.position;

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);
        // Starts at 300 so the returning card passes over the draw cards, then takes its recorded
        // depth at the halfway point.
        SetDepth(300);

        while (fs < 1f)
        {
            _smoothDeltaTime = Time.smoothDeltaTime;
            fs += _smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            if (fs >= 0.5f && !isHalf)
            {
                isHalf = true;
                SetDepth(info._depth);
            }

            yield return null;
        }

        _transform.position = _end;

        SingletonMonoBehaviour<CardManager>.Instance.UndoCompleteThree();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);
    }

    /// <summary>
    /// Undo back onto a card. When the move had revealed a face-down parent, that parent is
    /// deactivated and rotated while its status returns to BACK at the halfway point, with its
    /// depth reapplied so the back sprite covers it again. The card then relinks and flies in local
    /// space to the offset for the recorded position.
    /// </summary>
    private IEnumerator UndoProc(MOVE_INFO info, CCard parent)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource, AUDIOCLIP.CARDMOVE);

        if (null != _parentCard)
            _parentCard.RemoveChild();

        if(null != _cardBasePos)
        {
            _cardBasePos.RemoveChild();
            _cardBasePos = null;
        }

        if(null != _cardResultPos)
        {
            _cardResultPos.RemoveChild();
            _cardResultPos.SetResultCard(false);
            _cardResultPos = null;
        }

        float fs = 0f;

        float rotFs = 0f;

        bool isHalf = false;

        if (info._parentIsBack)
        {
            parent.SetActiveCard(false);

            fs = 0f;
            while(fs <1f)
            {
                _smoothDeltaTime = Time.smoothDeltaTime;
                rotFs += _smoothDeltaTime * _rotSpeed;
                fs += _smoothDeltaTime * 15f;
                parent._transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, rotFs);

                if (fs >= 0.5f && !isHalf)
                {
                    isHalf = true;
                    parent.SetStatus(CARD_STATUS.BACK, parent._position, true, false, CARD_LINE.ONE);
                    parent.SetDepth(parent._depth);
                }

                yield return null;
            }

            parent._transform.rotation = _forwardQuaternion;
        }

        // Reparents before the flight so the start point can be read in the parent's local space.
        UndoSetParent(parent);

        _start = _transform.localPosition;
        _end = _childPosition;
        
        

        // On the tableau the offset follows whether the parent was face-down when the card left;
        // on a foundation the card sits exactly on its parent.
        switch (info._position)
        {
            case CARD_POSITION.BOTTOM:
                if (info._parentIsBack)
                    _end = _childBackPosition;
                break;
            case CARD_POSITION.RESULT:
                _end = _forwardRot;
                break;
        }
        

        bool isRot = false;

        _transform.rotation = Quaternion.identity;
        _prePosition = _end;
        _preDepth = info._depth;

        SetDepth(200);

        fs = 0f;

        rotFs = 0f;

        isHalf = false;

        while (fs < 1f)
        {
            _smoothDeltaTime = Time.smoothDeltaTime;
            fs += _smoothDeltaTime * _speed;

            if (isRot)
            {
                rotFs += _smoothDeltaTime * _rotSpeed;
                _transform.rotation = Quaternion.Lerp(_backwardQuaternion, _forwardQuaternion, rotFs);
            }

            _transform.localPosition = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            yield return null;
        }

        _transform.localPosition = _end;

        if (isRot) _transform.rotation = _forwardQuaternion;

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), -GetCardCountInChildren());

        // Restores the recorded status and position for the whole stack and takes the parent's
        // column.
        SetStatus(info._status, info._position, parent._cardLine, true);

        SetDepth(info._depth);

        if (_position.Equals(CARD_POSITION.BOTTOM))
            SingletonMonoBehaviour<CardManager>.Instance.CardLineCalc(FastEnumConvert.ToInt32<CARD_LINE>(_cardLine), GetCardCountInChildren());

        SingletonMonoBehaviour<CardManager>.Instance.UndoCompleteThree();

        SingletonMonoBehaviour<CardManager>.Instance.SetCardProcessing(false);

        
    }

    /// <summary>
    /// Slides a card that is already in the draw area to a new slot when the shown draw cards
    /// shift.
    /// </summary>
    public void MoveToAppearPoses(Vector3 pos, int index)
    {
        StartCoroutine(MoveToAppearPosesProc(pos, index));
    }

    private IEnumerator MoveToAppearPosesProc(Vector3 pos, int index)
    {
        // CardManager is flagged while the slide runs; the flag is cleared one frame after
        // landing.
        SingletonMonoBehaviour<CardManager>.Instance.SetCardPushPull(true);

        float fs = 0f;

        _status = CARD_STATUS.FRONT;

        _transform.rotation = Quaternion.identity;

        _start = _transform.position;
        _end = pos;

        _prePosition = _end;

        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, _end, _spring, fs);

            yield return null;
        }

        _transform.position = _end;
        
        yield return null;

        SingletonMonoBehaviour<CardManager>.Instance.SetCardPushPull(false);
    }
    
    /// <summary>
    /// Sends a card to a given world position during auto-complete.
    /// </summary>
    public void AutoComplete(Vector3 end, int depth)
    {
        StartCoroutine(AutoCompleteProc(end, depth));
    }

    private IEnumerator AutoCompleteProc(Vector3 end, int depth)
    {
        float fs = 0f;

        _transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;
        
        // Sets depth on the face and number sprites only; the back sprite, the stacked cards and
        // any shadow keep their depths.
        _depth = depth;

        _cardSpr.depth = _depth + 1;
        _numberSpr.depth = _depth + 2;

        _start = _transform.position;

        while (fs < 1f)
        {
            fs += Time.smoothDeltaTime * _speed;

            _transform.position = NGUIMath.SpringLerp(_start, end, _spring, fs);

            yield return null;
        }

        _transform.position = end;
    }

    /// <summary>
    /// Prepares the card as seen during a shuffle: suit, rank, sprite names and number colour come
    /// from the shuffle info, and the colour overrides the suit colour ObjectOn would pick.
    /// </summary>
    public void SetShuffleInfo(SHUFFLE_BOTTOM_CARD_INDEX info)
    {
        _shuffleInfo = info;

        _poolName = _shuffleInfo._poolName;
        _cardNum = _shuffleInfo._cardNum;
        _sb.Length = 0;
        // Only ranks above 10 get their own face sprite, named by suit letter and rank, e.g. HEART
        // 12 gives H12; lower ranks share the suit letter alone, e.g. H.
        if (_cardNum > 10)
        {
            switch (_poolName)
            {
                case POOL_NAME.SPADE:
                    _sb.Append("S");
                    _sb.Append(_cardNum);
                    break;
                case POOL_NAME.DIAMOND:
                    _sb.Append("D");
                    _sb.Append(_cardNum);
                    break;
                case POOL_NAME.CLOVER:
                    _sb.Append("C");
                    _sb.Append(_cardNum);
                    break;
                case POOL_NAME.HEART:
                    _sb.Append("H");
                    _sb.Append(_cardNum);
                    break;
            }
        }
        else
        {
            switch (_poolName)
            {
                case POOL_NAME.SPADE:
                    _sb.Append("S");
                    break;
                case POOL_NAME.DIAMOND:
                    _sb.Append("D");
                    break;
                case POOL_NAME.CLOVER:
                    _sb.Append("C");
                    break;
                case POOL_NAME.HEART:
                    _sb.Append("H");
                    break;
            }
        }

        _cardSpr.spriteName = _sb.ToString();

        _sb.Length = 0;
        _sb.Append(_cardNum);
        _numberSpr.spriteName = _sb.ToString();
        _numberSpr.MakePixelPerfect();

        _numberSpr.color = _shuffleInfo._color;
    }

    /// <summary>
    /// Plays the shuffle effect for this card; with isTopOnly the effect starts just beside the
    /// card instead of at the shuffle info's coordinates.
    /// </summary>
    public void ShuffleMove(bool isTopOnly = false)
    {
        StartCoroutine(ShuffleMoveProc(isTopOnly));
    }

    /// <summary>
    /// Hides the card's sprites while a pooled shuffle card flies from the start point to this
    /// card, then shows them once the callback reports completion.
    /// </summary>
    private IEnumerator ShuffleMoveProc(bool isTopOnly)
    {
        _cardSpr.enabled = false;
        _backSpr.enabled = false;
        _numberSpr.enabled = false;

        _isShuffleMoveComplete = false;

        if (!isTopOnly)
        {
            _shuffleStart.x = _shuffleInfo._x;
            _shuffleStart.y = _shuffleInfo._y;
            _shuffleStart.z = 0f;
        }
        else
        {
            _shuffleStart = _transform.position;

            // The sideways shift of 0.15 depends on the card position in the play data: positive
            // for LEFT, negative for RIGHT.
            switch(SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
            {
                case CARD_POS.LEFT:
                    _shuffleStart.x += 0.15f;
                    break;
                case CARD_POS.RIGHT:
                    _shuffleStart.x -= 0.15f;
                    break;
            }
        }

        // The pooled shuffle card gets the start and end points, this card's back sprite and
        // depth, and the completion callback.
        SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.SHUFFLECARD).SetShuffleCard(_shuffleStart, _transform.position, _backSpr.spriteName, CompleteShuffleMove, _backSpr.depth, isTopOnly);

        while (!_isShuffleMoveComplete)
            yield return null;

        _cardSpr.enabled = true;
        _backSpr.enabled = true;
        _numberSpr.enabled = true;
    }

    /// <summary>
    /// Callback given to the shuffle card; the bool it receives is not used.
    /// </summary>
    private void CompleteShuffleMove(bool value)
    {
        _isShuffleMoveComplete = true;
    }

    /// <summary>
    /// Activates the card and builds its sprites: the back from the selected age kind, the label
    /// colour from the suit, and the face from suit and rank. Callers set _poolName and _cardNum
    /// before calling.
    /// </summary>
    public override void ObjectOn()
    {
        _isOnPress = false;

        // Back sprite name is the age kind's integer followed by _Back.
        int age = FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind);
        _sb.Length = 0;
        _sb.Append(age);
        _sb.Append("_Back");
        _backSpr.spriteName = _sb.ToString();

        // Pool names other than the four suits leave the colour unchanged.
        switch (_poolName)
        {
            case POOL_NAME.SPADE:
            case POOL_NAME.CLOVER:
                _numberSpr.color = _labelColor[1];
                break;
            case POOL_NAME.DIAMOND:
            case POOL_NAME.HEART:
                _numberSpr.color = _labelColor[0];
                break;
        }

        _sb.Length = 0;
        // Same naming as SetShuffleInfo: ranks above 10 use suit letter plus rank, lower ranks the
        // suit letter alone.
        if(_cardNum > 10)
        {
            switch (_poolName)
            {
                case POOL_NAME.SPADE:
                    _sb.Append("S");
                    _sb.Append(_cardNum);
                    break;
                case POOL_NAME.DIAMOND:
                    _sb.Append("D");
                    _sb.Append(_cardNum);
                    break;
                case POOL_NAME.CLOVER:
                    _sb.Append("C");
                    _sb.Append(_cardNum);
                    break;
                case POOL_NAME.HEART:
                    _sb.Append("H");
                    _sb.Append(_cardNum);
                    break;
            }
        }
        else
        {
            switch (_poolName)
            {
                case POOL_NAME.SPADE:
                    _sb.Append("S");
                    break;
                case POOL_NAME.DIAMOND:
                    _sb.Append("D");
                    break;
                case POOL_NAME.CLOVER:
                    _sb.Append("C");
                    break;
                case POOL_NAME.HEART:
                    _sb.Append("H");
                    break;
            }
        }
        
        _cardSpr.spriteName = _sb.ToString();

        _gameobject.SetActive(true);
    }

    /// <summary>
    /// Returns the card to the pool under the CARD pool name. It drops every link and candidate,
    /// stops a running spring-back, clears flags and depths, detaches the transform, and resets
    /// line, rank, status and position so a reused card starts in a known state.
    /// </summary>
    public override void ObjectOff()
    {
        if (null != _parentCard) _parentCard = null;
        if (null != _childCard) _childCard = null;
        if (null != _cardBasePos) _cardBasePos = null;
        if (null != _cardResultPos) _cardResultPos = null;
        if (null != _checkTriggerCard) _checkTriggerCard = null;
        if (null != _checkBasePos) _checkBasePos = null;
        if (null != _checkResultBasePos) _checkResultBasePos = null;
        _currentParentCard = null;

        // Only the spring-back coroutine is stopped here; other animations are not tracked by
        // handle.
        if (null != _movdBackProc)
        {
            StopCoroutine(_movdBackProc);
            _movdBackProc = null;
        }

        _isActive = false;
        _isActiveCard = false;
        _isOnDrag = false;
        _isOnPress = false;
        _depth = 0;
        _preDepth = 0;
        _collider.isTrigger = false;

        _transform.parent = null;

        _cardLine = CARD_LINE.NONE;
        _cardNum = -1;
        _status = CARD_STATUS.BACK;
        _position = CARD_POSITION.RESULT;

        SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.CARD, this);
    }
}
