/*
 * Runs the once-a-day reward popup, where four face-down cards are dealt and the player flips one
 * to win an item or points. Open decides from the stored daily time whether the popup may show;
 * InitRewardCard then draws a weighted reward for each card and InitPosProc spreads the cards out
 * and enables them. A pick runs ClickCard, OpenCardProc reveals every card, and the player can
 * either claim or, through an ad or the no-banner flag, reshuffle the three unpicked cards once
 * for a second pick. ClickRecv grants the picks and stores the next daily time, then UpdateItem
 * syncs items with the server and closes the popup. State shared across these steps lives in the
 * selection lists and _rotIndex.
 */
using UnityEngine;
using AgeOfSolitaireCommon;
using WebProtocol.Common;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The per-card arrays below are parallel: element i of each belongs to card i, and many loops
/// assume exactly four cards.
/// </summary>
public class UIDaily : SingletonMonoBehaviour<UIDaily> {
    public	GameObject 			   	_popup;

    private	DAILY_KIND					_dailyKind;

	/// <summary>
	/// Game status captured when the popup opens and restored when it closes, so the popup's POPUP
	/// status does not outlive it.
	/// </summary>
	private	GAME_STATUS				_preStatus;	

	/// <summary>
	/// Card roots; their position, scale and Y rotation drive the deal, flip and shuffle
	/// animations.
	/// </summary>
	public	Transform[]		   		_cards;
	public	UISprite[]			 	_backCard;
	public	UISprite[]			 	_frontCard;

	public	GameObject[]			_oneItem;
	public	UISprite[]			 	_oneItemIcon;
	public	GameObject[]			_threeItem;
	public	UILabel[]			 	_count;
	public	GameObject[]			_eff;
	public	Animation[]			 	_cardAni;
	public	Rot[]					_effRot;

	public 	AudioSource[]        	_audioSource;

	// btn
	public	GameObject						_recvBtn;
	public	GameObject						_adsBtn;
	public	GameObject						_adsSpr;
	public	Transform						_adsBtnLabel;
	public 	UIButtonClick					_adsBtnClick;
	public	GameObject						_noAds;

	/// <summary>
	/// Filled in Awake from _cards; it has fixed length 4, so more than four cards would overflow
	/// it.
	/// </summary>
	private	UIButtonClick[]			 		_cardButtons; 
	/// <summary>
	/// Reward table loaded once in Awake; each entry's _rate is its weight in the draw.
	/// </summary>
	private	DailyPresentInfo[]				_presentInfo;

	/// <summary>
	/// Set when a claimed reward is a POINT kind, so closing the popup runs the point sequence
	/// instead of opening the daily mission.
	/// </summary>
	private	bool							isPoint;

	private	const	string				    _clipName 			= "popupGoLoop";
	/// <summary>
	/// Sprite names used by SetIcon: hint, undo, shuffle and point, in that order.
	/// </summary>
	private	string[]				_itemSprNames	= { "DailyHint", "DailyUndo", "DailyShuffle", "point_icon" };

	// 셋팅되어진 아이템 묶음 목록

	private	Dictionary<EITEM_TYPE, int>			_rewardDictionary	= new Dictionary<EITEM_TYPE, int>();


    /// <summary>
    /// Ad button label offsets: [0] shifts the label right to make room for the ad sprite, [1]
    /// centres it when the sprite is hidden.
    /// </summary>
    private Vector3[] _adsBtnLabelPos = new Vector3[] { new Vector3(33f, -4f, 0f), new Vector3(0f, -4f, 0f) };

	// 이번에 뒤집을 카드 보상아이템
  	private DailyPresentInfo[]				_curentRewardInfo = new DailyPresentInfo[4];

	// 표지될 아이템 인덱스 묶음
    private List<int>				    	_presentIndex 		= new List<int>();

	/// <summary>
	/// Rewards picked so far, in order; its count decides whether the bonus pick is still offered.
	/// </summary>
	private	List<DailyPresentInfo>			_selectedReward 	= new List<DailyPresentInfo>();

	/// <summary>
	/// Card indices picked so far; element 0 is the card kept face up during the bonus reshuffle.
	/// </summary>
	private	List<int>						_selectedIndex 		= new List<int>();

	/// <summary>
	/// A 180 degree turn about Y shows a card's back; identity shows its front.
	/// </summary>
	private	Quaternion						_rotAngle			= Quaternion.Euler( new Vector3( 0, 180, 0 ) );
	private	Quaternion						_baseAngle			= Quaternion.identity;
	
	/// <summary>
	/// Spread-out slots for the four cards, left to right.
	/// </summary>
	private	Vector3[]						_initPos = new Vector3[]{
		new Vector3( -260,-12,0 ),
		new Vector3( -90,-12,0 ),
		new Vector3( 90,-12,0 ),
		new Vector3( 260,-12,0 ),
	};

	private	Vector3							_initZeroPos 		= new Vector3(0,-12,0);
	
	/// <summary>
	/// Claim button positions: [0] beside the ad button, [1] centred when the claim button is shown
	/// alone.
	/// </summary>
	private	Vector3[]						_recvPos = new Vector3[]{
		new Vector3( -160, -232, 0 ),
		new Vector3( 0, -232, 0 ),
	};
	
	/// <summary>
	/// Indices of cards not yet picked; filled only after the deal animation ends, then shrunk by
	/// each pick and reordered after a shuffle.
	/// </summary>
	private	List<int>						_rotIndex			= new List<int>();
	/// <summary>
	/// [0] is normal size, [1] the 0.8 size for cards that were not picked.
	/// </summary>
	private	Vector3[]						_scale = new Vector3[]{
		new Vector3( 1, 1, 1 ),
		new Vector3( 0.8f, 0.8f, 0.8f )		
	};
	
	/// <summary>
	/// The reward table must be loaded before any Open, because InitRewardCard reads its length.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		
		LoadPresentData();
		
		// The loop runs over _cards but writes a four-slot array, so _cards must hold at most four
		// entries.
		_cardButtons 	= new UIButtonClick[4];
		for( int i = 0; i < _cards.Length; ++i ) {
			_cardButtons[i] = _cards[i].GetComponent<UIButtonClick>();
		}
	}
	
	/// <summary>
	/// Builds _presentInfo from the local dailyreward table, or from a fixed eight-entry table when
	/// the query returns no rows.
	/// </summary>
	private void LoadPresentData() {
		// Each row is read as id (the DAILY_KIND), count and rate; Convert.ToInt32 throws if a
		// value is not numeric.
		List<Hashtable>			hashList = SingletonMonoBehaviour<GameData>.Instance.GetGameData( "select * from dailyreward" );

		string					strId	 = "id";
		string					strCount = "count";
		string					strRate	 = "rate";
						
		if( hashList.Count > 0 ) {
			_presentInfo = new DailyPresentInfo[hashList.Count];

    	    DAILY_KIND		setType = DAILY_KIND.HINT1;
			int				itemCount = 0;
			int				ratio = 0;

            for ( int i = 0; i < hashList.Count; ++i ) {
				// Row order becomes the position in _presentInfo, and GetSelectItemIndex removes
				// entries by enum value, so rows need to be laid out in enum order.
				setType 	= (DAILY_KIND)Convert.ToInt32( hashList[i][strId].ToString() );

				itemCount 	= Convert.ToInt32( hashList[i][strCount].ToString() );
				ratio 		= Convert.ToInt32( hashList[i][strRate].ToString() );		

				_presentInfo[i] = new DailyPresentInfo( setType, itemCount, ratio ); 
			}
        } else {
			// Fallback weights sum to 920, so JACKPOT at 20 is the rarest and UNDO1 at 200 the
			// most common.
			_presentInfo = new DailyPresentInfo[8];
			
			_presentInfo[0] = new DailyPresentInfo( DAILY_KIND.JACKPOT, 		5, 20 );
			_presentInfo[1] = new DailyPresentInfo( DAILY_KIND.HINT1,   		2, 150 );
			_presentInfo[2] = new DailyPresentInfo( DAILY_KIND.HINT2,   		5, 100 );
			_presentInfo[3] = new DailyPresentInfo( DAILY_KIND.UNDO1,	   		2, 200 );
			_presentInfo[4] = new DailyPresentInfo( DAILY_KIND.UNDO2,	   		5, 150 );
			_presentInfo[5] = new DailyPresentInfo( DAILY_KIND.SHUFFLE1, 		2, 100 );
			_presentInfo[6] = new DailyPresentInfo( DAILY_KIND.SHUFFLE2, 		5, 50 );
			// POINT carries count 0; its amount is taken from GetFreePoint when shown and when
			// claimed.
			_presentInfo[7] = new DailyPresentInfo( DAILY_KIND.POINT, 			0, 150 );
		}
	}
	
	// open
	public bool Open() {
		// 이미 열려 있으면 열지 않는다
		if( _popup.activeSelf ) {
			return false;
		}

		bool				bNext = false;
		// A stored time of 0 means no claim has been recorded, so the popup may show.
		if( SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTime == 0 ) {
			bNext = true;
		} else {
			DateTime		dailyTime = new DateTime( SingletonMonoBehaviour<GameManager>.Instance._playData._dailyTime );
			if( dailyTime.Day == SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().Day ) {
				bNext = true;
			} else {
				// Example: a claim on the 10th at 14:00 stores the 11th at 14:00; later on the
				// 10th the days differ and the span is negative, so the popup stays shut, while on
				// the 11th the day matches and it opens.
				TimeSpan 	span = new TimeSpan( SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().Ticks - dailyTime.Ticks );
				if( span.TotalDays > 0 ) {
					bNext = true;
				}
			}
		}

		// When the popup is not shown, control passes straight to the daily mission script.
		if( bNext ) {
			_adsBtnClick.SetActive( true );

			SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge( false );
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource( AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.DOUBLEPOINT );

			// Must be read before SetGameStatus overwrites it with POPUP.
			_preStatus = SingletonMonoBehaviour<StageManager>.Instance._gameStatus;		
			
			SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus( GAME_STATUS.POPUP );
			SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc( false );
			
			_popup.SetActive( true );
			
			InitRewardCard();
		} else {
			// The return value tells the caller whether the daily popup took over.
			SingletonMonoBehaviour<UIDailyMission>.Instance.ScriptOpen();
		}
		
		return bNext;		
	}

	/// <summary>
	/// Resets every card and button, draws four rewards and starts the deal; called each time the
	/// popup opens.
	/// </summary>
	private void InitRewardCard() {
		isPoint = false;
		
		// Claim button starts in the left slot beside the ad button; OpenCardProc centres it when
		// no ad button is shown.
		_recvBtn.transform.localPosition = _recvPos[0];
			
		_recvBtn.SetActive( false );
		_adsBtn.SetActive( false ); 
		
		
		_adsBtnClick.SetActive( true );
		_noAds.SetActive( false );
		
		_selectedReward.Clear();
		
		_selectedIndex.Clear();

		_presentIndex.Clear();
		// Candidate list holds every table position at first; draws remove entries so a reward is
		// not dealt twice.
		for( int i = 0; i < _presentInfo.Length; ++i ) {
			_presentIndex.Add( i );
		}

		// For a cleared age the last table entry (POINT in the fallback table) is dropped from the
		// draw.
		if( SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge( FastEnumConvert.ToInt32( SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind ) ) ) {
			_presentIndex.RemoveAt( _presentIndex.Count - 1 );
		}
		
		// Cards are stacked at the centre, full size and face down, with the back sprite drawn
		// above the front at depth 200.
		for( int i = 0; i < _cards.Length; ++i ) {
			_cards[i].localPosition = _initZeroPos;
			_cards[i].localScale	= _scale[0];
			_backCard[i].depth 		= 200;
			_cards[i].localRotation	= _rotAngle;
			_effRot[i].Stop();
			_eff[i].SetActive( false );
			
			_frontCard[i].transform.localScale = Vector3.one;
		}
		
		// Card 0 is drawn first with isFirstItem so its whole item family is excluded from the
		// other three cards.
		_curentRewardInfo[0]	= GetSelectItemIndex( true );
		SetIcon( 0 ); 
		
		for( int i = 1; i < 4; ++i ) {	
			_curentRewardInfo[i]	= GetSelectItemIndex();
			SetIcon( i );
		}

		// Started by name, which Unity allows for a parameterless coroutine.
		StartCoroutine( "InitPosProc" );
	}
	
	/// <summary>
	/// Slides the cards from the centre to their slots, then enables their buttons and lists them
	/// in _rotIndex.
	/// </summary>
	private IEnumerator InitPosProc() {
		_rotIndex.Clear();
		float       		fs = 0f;
		while( fs < 1f ) {
			// At 1.5 per second the slide takes about two thirds of a second.
			fs += Time.smoothDeltaTime * 1.5f;
			
			for( int i = 0; i < _cards.Length; ++i ) {
				_cards[i].localPosition = Vector3.Lerp( _initZeroPos, _initPos[i], fs );
			}
			yield return null;
		}
		
		// Buttons are enabled only after the slide, so a card cannot be picked mid-deal.
		for( int i = 0; i < _cardButtons.Length; ++i ) {
			_cards[i].localPosition = _initPos[i];
			_cardButtons[i].SetActive( true );
			_rotIndex.Add( i );
		}
	}

	/// <summary>
	/// JACKPOT shows the three-item group; every other kind shows one icon chosen by kind.
	/// </summary>
	private void SetIcon( int index ) {
		if( _curentRewardInfo[index]._kind == DAILY_KIND.JACKPOT ) {
			_oneItem[index].SetActive( false );
			_threeItem[index].SetActive( true );
		} else {
			_oneItem[index].SetActive( true );
			_threeItem[index].SetActive( false );
		}

		switch( _curentRewardInfo[index]._kind ) {
			case DAILY_KIND.HINT1 :
			case DAILY_KIND.HINT2 :
				_oneItemIcon[index].spriteName = _itemSprNames[0];
				break;
			case DAILY_KIND.UNDO1 :
			case DAILY_KIND.UNDO2 :
				_oneItemIcon[index].spriteName = _itemSprNames[1];
				break;
			case DAILY_KIND.SHUFFLE1 :
			case DAILY_KIND.SHUFFLE2 :
				_oneItemIcon[index].spriteName = _itemSprNames[2];
				break;
            case DAILY_KIND.POINT:
                _oneItemIcon[index].spriteName = _itemSprNames[3];
                break;
        }

		// POINT shows the current free point total with thousands separators, e.g. 12500 as
		// "12,500"; others show the count, e.g. 5 as "x5".
		if( _curentRewardInfo[index]._kind == DAILY_KIND.POINT )
			_count[index].text = string.Format( "{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint() );
		else
			_count[index].text = string.Format( "x{0:#,##0}", _curentRewardInfo[index]._count );
	}
	
	/// <summary>
	/// Weighted random draw from the table positions left in _presentIndex; it removes what it
	/// picks and returns an empty DailyPresentInfo if nothing is left.
	/// </summary>
	private DailyPresentInfo GetSelectItemIndex( bool isFirstItem = false ) {
		DailyPresentInfo 	presentInfo;

		presentInfo = new DailyPresentInfo();
		
		int 				rate = 0;
		int					ratio = 0;
		// Total weight of the remaining candidates.
		for( int i = 0; i < _presentIndex.Count; ++i ) {
			rate += _presentInfo[_presentIndex[i]]._rate;	
		}

		// The integer Random.Range excludes the upper bound, so the roll lies in 0 to total minus
		// 1.
		rate = UnityEngine.Random.Range( 0, rate );

		for( int i = 0; i < _presentIndex.Count; ++i ) {
			ratio += _presentInfo[_presentIndex[i]]._rate;

			// First candidate whose running sum reaches the roll wins; with the fallback weights a
			// roll of 0 to 20 gives JACKPOT and 21 gives HINT1 (running sum 170).
			if( rate <= ratio ) {
				// 이게 아이템 타입(잭팟일 경우 잭팟은 하나만 더 있는건데 이거랑 겹쳐서 잭팟 2개인 경우 처리)

				presentInfo = _presentInfo[_presentIndex[i]];

				// For the first card, removal uses the enum value as a list position, which
				// matches the table only while _presentIndex is still in table order as
				// InitRewardCard left it.
				if( isFirstItem == true ) {
					switch( presentInfo._kind ) {
						case DAILY_KIND.JACKPOT :
							_presentIndex.RemoveAt( FastEnumConvert.ToInt32( DAILY_KIND.JACKPOT ) );
							break;
						case DAILY_KIND.HINT1 :
						case DAILY_KIND.HINT2 :
							// Two removals at the same position take out the two adjacent variants
							// of the family, e.g. both hint entries.
							for( int j = 0; j < 2; ++j ) {
								_presentIndex.RemoveAt( FastEnumConvert.ToInt32( DAILY_KIND.HINT1 ) );
							}
							break;
						case DAILY_KIND.UNDO1 :
						case DAILY_KIND.UNDO2 :
							for( int j = 0; j < 2; ++j ) {
								_presentIndex.RemoveAt( FastEnumConvert.ToInt32( DAILY_KIND.UNDO1 ) );
							}
							break;
						case DAILY_KIND.SHUFFLE1 :
						case DAILY_KIND.SHUFFLE2 :
							for( int j = 0; j < 2; ++j ) {
								_presentIndex.RemoveAt( FastEnumConvert.ToInt32( DAILY_KIND.SHUFFLE1 ) );
							}
							break;
						case DAILY_KIND.POINT :
							_presentIndex.RemoveAt( FastEnumConvert.ToInt32( DAILY_KIND.POINT ) );
							break;
					}
				} else {
					// Later draws remove only the entry drawn, so the four cards never repeat an
					// entry.
					_presentIndex.RemoveAt( i );
				}

				return presentInfo;
			}
		}

		return presentInfo;
	}

	/// <summary>
	/// Card button handler; the param string is the card index, e.g. "2" for the third card.
	/// </summary>
	private void ClickCard( string param ) {
		for( int i = 0; i < _cardButtons.Length; ++i ) {
			_cardButtons[i].SetActive( false );
		}

		// All buttons were disabled first so no second card can be clicked while this one
		// animates.
		int			  index = Convert.ToInt32( param );
		_selectedReward.Add( _curentRewardInfo[index] );

		_selectedIndex.Add( index );

		OpenCard( index );
		
		SingletonMonoBehaviour<IngameUIController>.Instance._colorPaper.Play();
	}

	/// <summary>
	/// The picked card leaves _rotIndex so the remaining list holds only unpicked cards for the
	/// reveal and shuffle.
	/// </summary>
	private void OpenCard( int index ) {
	    // 같은 인덱스를 찾아서 지워야 한다
		for( int i = 0; i < _rotIndex.Count; ++i ) {
			if( _rotIndex[i].Equals( index ) ) {
				_rotIndex.RemoveAt( i );
				break;
			}
		}
	
		StartCoroutine( OpenCardProc( index ) );
	}
		
    /// <summary>
    /// Flips the picked card, then reveals the other cards one after another, shrinks them and
    /// shows the claim and bonus buttons.
    /// </summary>
    private IEnumerator OpenCardProc( int index ) {
		float       			fs = 0f; 
		bool					ishalf = false;
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot( AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource[index], AUDIOCLIP.CARDUP );
		while( fs < 1f ) {
			// At 2 per second the flip takes about half a second.
			fs += Time.smoothDeltaTime * 2f;
			
			_cards[index].localRotation = Quaternion.Lerp( _rotAngle, _baseAngle, fs );
			
			// Past the halfway point the back sprite drops below the front (depth 18), so the face
			// becomes visible as the card turns toward the viewer.
			if( fs >= 0.5f && ishalf == false ) {
				_backCard[index].depth = 18;
				ishalf = true;
			}
			yield return null;
		}
		
		_cards[index].localRotation = _baseAngle;
		
		// 잔상 넣어줌
		for( int i = 0; i < _selectedIndex.Count; ++i ) {
			// Plays the looping animation on every picked card, including one picked before a
			// reshuffle.
			_cardAni[_selectedIndex[i]].Play();
		}
		
		{
			_eff[index].SetActive( true );
			_effRot[index].Play();
		
			// Each unpicked card is revealed in turn; yielding on the nested coroutine makes the
			// reveals run in sequence, not at once.
			for( int i = 0; i < _rotIndex.Count; ++i ) {
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot( AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource[_rotIndex[i]], AUDIOCLIP.CARDOVER );
				yield return StartCoroutine( RotAnotherProc( _rotIndex[i] ) );
			}
		}
		
		fs = 0f;
		// The yield sits inside the per-card loop, so each step of fs spans as many frames as
		// there are unpicked cards.
		while( fs < 1f ) {
			fs += Time.smoothDeltaTime * 5f;
			
			for( int i = 0; i < _rotIndex.Count; ++i ) {
				_cards[_rotIndex[i]].localScale = Vector3.Lerp( _scale[0], _scale[1], fs );
				yield return null;
			}
		}
		
		for( int i = 0; i < _rotIndex.Count; ++i ) {
			_cards[_rotIndex[i]].localScale = _scale[1];
		}
		
		// The claim button is shown only after every card has been revealed.
		_recvBtn.SetActive( true );
		
		// Without the no-banner flag the bonus needs an ad ready, a network connection and only
		// one pick so far; otherwise the claim button is centred alone.
		if( SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false ) {
			if( SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady() == true && _selectedReward.Count <= 1 &&
				SingletonMonoBehaviour<GameManager>.Instance.IsNetworkConnected() == true ) {
				_adsBtn.SetActive( true );
				_adsBtnLabel.localPosition = _adsBtnLabelPos[0];
				_adsSpr.SetActive( true );
			} else {
				_recvBtn.transform.localPosition = _recvPos[1];
			}
		} else {
			// With the no-banner flag the bonus button shows without the ad sprite, still only
			// once, while one card has been picked.
			if( _selectedReward.Count <= 1 ) {
				_adsBtn.SetActive( true );
				_adsSpr.SetActive( false );
				_adsBtnLabel.localPosition = _adsBtnLabelPos[1];
			} else {
				_recvBtn.transform.localPosition = _recvPos[1];
			}
		}
	}
	
   	/// <summary>
   	/// Reveals one unpicked card in about a third of a second, swapping draw depth at halfway as
   	/// OpenCardProc does.
   	/// </summary>
   	private IEnumerator RotAnotherProc( int index ) {
		float       fs = 0f;
		bool		ishalf = false;
				
		while( fs < 1f ) {
			fs += Time.smoothDeltaTime * 3f;
			
			_cards[index].localRotation = Quaternion.Lerp( _rotAngle, _baseAngle, fs );

			if( fs >= 0.5f && ishalf == false ) {
				_backCard[index].depth = 18;
			}
			yield return null;
		}
		
		_cards[index].localRotation = _baseAngle;
	}
	
	/// <summary>
	/// Adds count to the running total for the item type, creating the entry on first use.
	/// </summary>
	private void SetOffsetItem( EITEM_TYPE item, int count ) {
		if( _rewardDictionary.ContainsKey( item ) ) {
			_rewardDictionary[item]	+= count;
		} else {
			_rewardDictionary.Add( item, count );
		}		
	}
		
	/// <summary>
	/// Bonus button handler: users who see ads need an ad ready, get a confirm popup and must watch
	/// it; no-banner users reshuffle at once.
	/// </summary>
	private void ClickOnemore( string param ) {
		if( SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false && 
			SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady() == false ) {
			_adsBtnClick.SetActive( false );
			_noAds.SetActive( true );
			return;
		}
		
		// Messages 44 and 41 are the title and body of the confirm popup.
		if( SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner == false ) {
			SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage( SingletonMonoBehaviour<MessageManager>.Instance.GetMessage( 44 ), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage( 41 ),
				BUTTON_KIND.YESNO, new Action<bool>( OkDoubleCoin ), null );
		} else {
			SetOneMoreCard();
		}		
	}

	/// <summary>
	/// Shows the ad; only a true result from the ad callback starts the reshuffle.
	/// </summary>
	private void OkDoubleCoin( bool returnValue ) {
		SingletonMonoBehaviour<AdsManager>.Instance.ShowAds( ( bool value ) => {
			if( value == true ) {
				SetOneMoreCard();
			}
			
			return;
		} );	
	}
	
	/// <summary>
	/// Hides both buttons so the claim and bonus cannot be pressed during the reshuffle.
	/// </summary>
	private void SetOneMoreCard() {
		_recvBtn.SetActive( false );
		_adsBtn.SetActive( false );
		
		
		// 잔상 끄고
		StartCoroutine( OneMoreProc( _selectedIndex[0] ) );
	}

	/// <summary>
	/// Restores the three unpicked cards, turns them face down, shuffles their positions in five
	/// rounds and re-enables them for a second pick.
	/// </summary>
	private IEnumerator OneMoreProc( int index ) {
		float       fs = 0f;
		bool							ishalf = false;

		// 잔상 뺏던걸 다시 찾아오기
		for( int i = 0; i < _selectedIndex.Count; ++i ) {
			// The picked card stops its loop animation and returns to full size; it stays face up
			// throughout.
			_cardAni[_selectedIndex[i]].Stop();

			_cards[_selectedIndex[i]].localScale    = _scale[0];
		}			

		// Unpicked cards grow back from 0.8 to full size before being turned over.
		while( fs < 1f ) {
			for( int i = 0; i < _rotIndex.Count; ++i ) {
				fs += Time.smoothDeltaTime * 5f;

				_cards[_rotIndex[i]].localScale = Vector3.Lerp( _scale[1], _scale[0], fs );
				yield return null;
			}
		}
		
		for( int i = 0; i < _rotIndex.Count; ++i ) {
			_cards[_rotIndex[i]].localScale = _scale[0];
		}			
		
		fs = 0f;		
		
		// 다시 뒤집고
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot( AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource[0], AUDIOCLIP.CARDOVER );
		// The other three cards turn face down over about half a second.
		while( fs < 1f ) {
			fs += Time.smoothDeltaTime * 2f;
						
			for( int i = 0; i < 4; ++i ) {
				if( i == index ) {
					continue; // 이건 안뒤집음
				}
				
				_cards[i].localRotation = Quaternion.Lerp( _baseAngle, _rotAngle, fs );
				
				if( fs >= 0.5f && ishalf == false ) {
					// Past halfway the back sprite returns above the front, hiding the face before
					// the card finishes turning.
					_backCard[i].depth = 200;
				}
			}
			
			if( fs >= 0.5f && ishalf == false ) {
				ishalf = true;
			}
			
			yield return null;
		}
		
		// 이동 시키기
		
		List<int>				cardIndex = new List<int>();
		List<int>				randomIndex = new List<int>();
		
		// Collects the three face-down cards in index order; rewards stay bound to card index, so
		// shuffling moves only where each card sits.
		for( int i = 0; i < 4; ++i ) {
			if( i == index ) {
				continue;
			}
					
			_cards[i].localRotation = _rotAngle;
			cardIndex.Add( i );
		}		
		
		// 이동 로직
		fs = 0f;
		
		Vector3[] 			startPos = new Vector3[3];
		Vector3[]			endPos = new Vector3[3];
		
		int					random = 0;
		// Five shuffle rounds, each taking about a sixth of a second.
		for( int i = 0; i < 5; ++i ) {
			fs = 0f;			
			
			// randomIndex is emptied by the three removals below, so it holds 0, 1, 2 again at the
			// start of each round.
			for( int r = 0; r < 3; ++r ) {
				randomIndex.Add( r );	
			}
			
			for( int o = 0; o < 3; ++o ) { // 뒤집은 카드 3장
				startPos[o] 	= _cards[cardIndex[o]].localPosition;
				random 			= UnityEngine.Random.Range( 0, randomIndex.Count );
				// Targets are drawn without repeats, so each round sends the three cards to a
				// random permutation of their current slots.
				endPos[o]		= _cards[cardIndex[randomIndex[random]]].localPosition; // 랜덤 값
				
				randomIndex.RemoveAt( random ); // 돌린카드는 제외
				
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot( AUDIOMIXERGROUP.EFFECT_MASTER, _audioSource[cardIndex[o]], AUDIOCLIP.CARDOVER );
			}
			
			// Uses deltaTime, unlike the other animations that use smoothDeltaTime.
			while( fs < 1f ) {
				fs += Time.deltaTime * 6f;
			
				for( int k = 0; k < 3; ++k ) {
					_cards[cardIndex[k]].localPosition = Vector3.Lerp( startPos[k], endPos[k], fs );
				}
				
				yield return null;
			}
		}
		
		// 로직 끝
		for( int i = 0; i < 3; ++i ) {
			// Snaps to the exact end slot and enables only the three shuffled cards; the first
			// pick's button stays off.
			_cards[cardIndex[i]].localPosition = endPos[i];
			_cardButtons[cardIndex[i]].SetActive( true );
		}
		
		// 좌표값이 돌려짐 변환
		int tempIndex = _rotIndex[0];
		float		x = _cards[_rotIndex[0]].localPosition.x;
		// Swaps adjacent _rotIndex entries when a card sits left of the x read at position o,
		// moving left-hand cards earlier, which sets the order RotAnotherProc reveals them after
		// the next pick.
		for( int o = 0; o < _rotIndex.Count; ++o ) {
			tempIndex	= _rotIndex[o];
			x 			= _cards[_rotIndex[o]].localPosition.x;
			
			for( int i = o + 1; i < _rotIndex.Count; ++i ) {
				if( _cards[_rotIndex[i]].localPosition.x < x ) {
					tempIndex		= _rotIndex[i - 1];
					
					_rotIndex[i - 1] = _rotIndex[i];
					_rotIndex[i]	 = tempIndex;
				}
			}
		}
	}

    /// <summary>
    /// Claim button handler; the param is ignored and retry passes an empty string.
    /// </summary>
    private void ClickRecv(string param) {

        // Server confirmation comes first; the callback gives the result and a notify object used
        // for the next daily time and error codes.
        SingletonMonoBehaviour<NetworkManager>.Instance.RecvReward(ERECVEREWARD_TYPE.eRecvReward_DailyReward, (result, dailyNotify) => {
            if (result) {
                SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

                _rewardDictionary.Clear();

                int itemCount = 0;
                // Every pick is granted, so after a bonus round two rewards are handed out.
                for (int i = 0; i < _selectedReward.Count; ++i) {
                    DailyPresentInfo presentInfo = _selectedReward[i];

                    itemCount = presentInfo._count;

                    // 보상 받기
                    switch (presentInfo._kind) {
                        // JACKPOT passes the same count to undo, hint and shuffle.
                        case DAILY_KIND.JACKPOT:
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(itemCount);
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(itemCount);
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(itemCount);

                            SetOffsetItem(EITEM_TYPE.eItem_Hint, itemCount);
                            SetOffsetItem(EITEM_TYPE.eItem_Shuffle, itemCount);
                            SetOffsetItem(EITEM_TYPE.eItem_Undo, itemCount);
                            break;
                        case DAILY_KIND.HINT1:
                        case DAILY_KIND.HINT2:
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(itemCount);
                            SetOffsetItem(EITEM_TYPE.eItem_Hint, itemCount);
                            break;
                        case DAILY_KIND.UNDO1:
                        case DAILY_KIND.UNDO2:
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(itemCount);
                            SetOffsetItem(EITEM_TYPE.eItem_Undo, itemCount);
                            break;
                        case DAILY_KIND.SHUFFLE1:
                        case DAILY_KIND.SHUFFLE2:
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(itemCount);
                            SetOffsetItem(EITEM_TYPE.eItem_Shuffle, itemCount);
                            break;
                        // POINT ignores the table count and passes the current free point total to
                        // SetBonusPoint; isPoint then steers the close-down sequence.
                        case DAILY_KIND.POINT:
                            isPoint = true;

                            itemCount = SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint();

                            SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(itemCount);
                            break;
                    }
                }

                // 시간 저장
                // 서버시간 받아서 기록(데일리는 서버시간 쓴다, 전화시간 바꿔도 됬었음)
                if (dailyNotify == null) {
                    // Without server data the next allowed day is local time plus one day, the
                    // value Open compares against.
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTime(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddDays( 1 ).Ticks);
                } else {
                    // With a server date present the server's time is stored instead of the
                    // device's.
                    if (!string.IsNullOrEmpty(dailyNotify.strDailyRewardDate)) {
                        DateTime now = DateTime.Now;
                        // TryParse always writes its out value; on failure it becomes
                        // DateTime.MinValue, whose Ticks are 0, which Open treats as no claim
                        // stored.
                        DateTime.TryParse(dailyNotify.strDailyRewardDate, out now);
                        SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTime(now.Ticks);
                    } else {
                        SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTime(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddDays( 1 ).Ticks);
                    }
                }

                // Saved before refreshing the in-game item counters and asking the server for the
                // final item state.
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

                SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
                SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();
                SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();


                // 정상적으로 얻었을 때도 해야한다	
                UpdateItem();    
            } else {
                // On failure the popup offers retry, which repeats the whole claim, or cancel,
                // which grants the rewards locally exactly as the success path does.
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage( SingletonMonoBehaviour<MessageManager>.Instance.GetMessage( 44 ), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage( dailyNotify.ErrorCode ),
				BUTTON_KIND.RETRYCANCEL, null, (no) => {
                    // Mirrors the success branch step for step; a change to how rewards are
                    // granted must be made in both places.
                    SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

                    _rewardDictionary.Clear();

                    int itemCount = 0;
                    for (int i = 0; i < _selectedReward.Count; ++i) {
                        DailyPresentInfo presentInfo = _selectedReward[i];

                        itemCount = presentInfo._count;

                        // 보상 받기
                        switch (presentInfo._kind) {
                            case DAILY_KIND.JACKPOT:
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(itemCount);
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(itemCount);
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(itemCount);

                                SetOffsetItem(EITEM_TYPE.eItem_Hint, itemCount);
                                SetOffsetItem(EITEM_TYPE.eItem_Shuffle, itemCount);
                                SetOffsetItem(EITEM_TYPE.eItem_Undo, itemCount);
                                break;
                            case DAILY_KIND.HINT1:
                            case DAILY_KIND.HINT2:
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(itemCount);
                                SetOffsetItem(EITEM_TYPE.eItem_Hint, itemCount);
                                break;
                            case DAILY_KIND.UNDO1:
                            case DAILY_KIND.UNDO2:
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(itemCount);
                                SetOffsetItem(EITEM_TYPE.eItem_Undo, itemCount);
                                break;
                            case DAILY_KIND.SHUFFLE1:
                            case DAILY_KIND.SHUFFLE2:
                                SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(itemCount);
                                SetOffsetItem(EITEM_TYPE.eItem_Shuffle, itemCount);
                                break;
                            case DAILY_KIND.POINT:
                                isPoint = true;

                                itemCount = SingletonMonoBehaviour<GameManager>.Instance.GetFreePoint();

                                SingletonMonoBehaviour<StageManager>.Instance.SetBonusPoint(itemCount);
                                break;
                        }
                    }

                    // 시간 저장
                    // 서버시간 받아서 기록(데일리는 서버시간 쓴다, 전화시간 바꿔도 됬었음)
                    if (dailyNotify == null) {
                        SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTime(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddDays( 1 ).Ticks);
                    } else {
                        if (!string.IsNullOrEmpty(dailyNotify.strDailyRewardDate)) {
                            DateTime now = DateTime.Now;
                            DateTime.TryParse(dailyNotify.strDailyRewardDate, out now);
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTime(now.Ticks);
                        } else {
                            SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyTime(SingletonMonoBehaviour<GameManager>.Instance.GetLocalTime().AddDays( 1 ).Ticks);
                        }
                    }

                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                    
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();


                    // 정상적으로 얻었을 때도 해야한다	
                    UpdateItem();    
				}, null, (yes) => {
					// Retry calls ClickRecv again, which sends a new server request.
					ClickRecv( string.Empty );
				}, null );
            }
        });
    }
	
	// 아이템을 실제로 받아오는 곳
	private void UpdateItem() {
		// Asks the server for the final item state; success overwrites local item counts with it,
		// then closes the popup.
		SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem( ( bool result, CUpdateItemNotify value ) => {
			if( result == true ) {
				// 서버에 있는 값과 최종 동기가 맞는지 체크
				SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo( value.cItemInfo );				


				// Counters are refreshed after SetItemInfo so they show the server's values.
				SingletonMonoBehaviour<IngameUIController>.Instance.RefreshAllItem();

				SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

				// 팝업 끄기
				for( int i = 0; i < _eff.Length; ++i ) {
					_effRot[i].Stop();
					_eff[i].SetActive( false );
					_cardAni[i].Stop();
				}
				
				// Effects and loop animations are stopped for every card before the popup is
				// hidden.
				_popup.SetActive( false );		
				
				SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc( true );
				SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus( _preStatus );	
		
				// A claimed point reward runs the point sequence, which ends in
				// AdsPointProcAction; otherwise the daily mission script opens.
				if( isPoint == true ) {
					StartCoroutine( SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointProc( AdsPointProcAction ) );
				} else {
					SingletonMonoBehaviour<UIDailyMission>.Instance.ScriptOpen();
				}
			} else {
				// Cancel closes the popup the same way without the server sync; retry repeats
				// UpdateItem.
				SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage( SingletonMonoBehaviour<MessageManager>.Instance.GetMessage( 44 ), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage( value.ErrorCode ),
					BUTTON_KIND.RETRYCANCEL, null, ( no ) => {
					// 팝업 끄기
					for( int i = 0; i < _eff.Length; ++i ) {
						_effRot[i].Stop();
						_eff[i].SetActive( false );
						_cardAni[i].Stop();
					}
				
					_popup.SetActive( false );		
				
					SingletonMonoBehaviour<GameManager>.Instance.SetCanEsc( true );
					SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus( _preStatus );	
				
					if( isPoint == true ) {
						StartCoroutine( SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointProc( AdsPointProcAction ) );
					} else {
						SingletonMonoBehaviour<UIDailyMission>.Instance.ScriptOpen();
					} }, null, ( retry ) => {
						// Retry repeats only the sync request, not the reward grant.
						UpdateItem();
					}, null );
			}
			
			return;
		} );
	}
	
	/// <summary>
	/// Callback for the point sequence: it brightens the current age when one exists, hides the
	/// point object, then runs the age-complete sequence or the daily mission.
	/// </summary>
	private void AdsPointProcAction( bool value ) {
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();

        SingletonMonoBehaviour<IngameUIController>.Instance.SwitchPointObj( false );

		// A cleared age takes precedence over opening the daily mission.
		if( SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClear == true ) {
			StartCoroutine( SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointAgeCompletePorc() );
		} else {
			SingletonMonoBehaviour<UIDailyMission>.Instance.ScriptOpen();
		}
	}
	
	/// <summary>
	/// Adds nothing beyond the base class teardown.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}
}
