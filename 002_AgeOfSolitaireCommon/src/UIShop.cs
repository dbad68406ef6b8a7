/*
 * 상점팝업
 * 
 * Open에서 팝업을 연다.
 * 버튼을 눌렀을 경우 인앱 호출.
 * 
 */

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shop popup that fills price labels from store metadata and, after a YES/NO confirmation, starts
/// an in-app purchase for the chosen kind. Open saves the current game status and the one-card item
/// flag. Both close paths restore that status and, outside the lobby, reopen the game mode if the
/// flag changed while the shop was open.
/// </summary>
public class UIShop : SingletonMonoBehaviour< UIShop > {

	public GameObject 		_popup;

	public GameObject		_resotre;
	public UISprite			_noadsBtnSpr;
	public UIButtonClick	_noadsBtn;
	public UILabel			_noadsPriceLabel;

	public UISprite			_onecardBtnSpr;
	public UIButtonClick	_onecardBtn;
	public UILabel			_onecardPriceLabel;

	/// <summary>
	/// Index 0 is the active button color; index 1 is the grey used once the item is owned.
	/// </summary>
	private Color[]			_btnColors = new Color[] { new Color(0.121f,0.823f,0.815f), new Color(0.478f,0.478f,0.478f) };

	/// <summary>
	/// Built by RefreshPrice and keyed by purchase kind; ClickPurchase treats null as an error.
	/// </summary>
	private Dictionary<PURCHASE_KIND, PRESENT_INFO> _presentInfo;
	/// <summary>
	/// Set by ClickPurchase and read by OnClickPurchase, which resets it to NONE after starting the
	/// purchase.
	/// </summary>
	private  PURCHASE_KIND	_currentPurchaseKind;

	public List<PRODUCT_INFO>	_info { get; private set; }			//마켓에서 받아온 정보.
	public UILabel[]			_priceLabel;

	public GAME_STATUS			_preStatus { get; private set; }


	public bool				_isShopPopupOn { get; private set; }

	/// <summary>
	/// One-card flag as it was at Open, compared on close to detect a change made while the shop
	/// was open.
	/// </summary>
	private bool			_preOneCardItem;

	protected override void Awake(){
		base.Awake();

		_resotre.SetActive( false );
	}

	/// <summary>
	/// Rebuilds the present table, tags store products with their kind, writes the store price
	/// strings into the labels, then refreshes the no-ads button.
	/// </summary>
	public void RefreshPrice(){

		if( null == _presentInfo ){
			_presentInfo = new Dictionary<PURCHASE_KIND, PRESENT_INFO>();
		}
		else{
			_presentInfo.Clear();
		}

		// Indexes 0 to 9 are cast to PURCHASE_KIND; a kind without a case still gets an entry with
		// default count, price and store id.
		for( int i = 0; i < 10; i++ ){
			PRESENT_INFO info = new PRESENT_INFO();

			switch( (PURCHASE_KIND)i ){
			case PURCHASE_KIND.HINT5:
				// Counts come from FireBaseDatabaseManager; the prices here are local, because the
				// labels show the store's price string instead.
				info._count = FireBaseDatabaseManager.Instance._hint5Count;
				info._price = 1000f;
				info._storeId = "solhint5";
				break;
				
			case PURCHASE_KIND.HINT25:
				info._count = FireBaseDatabaseManager.Instance._hint25Count;
				info._price = 4000f;
				info._storeId = "solhint25";
				break;
				
			case PURCHASE_KIND.UNDO5:
				info._count = FireBaseDatabaseManager.Instance._undo5Count;
				info._price = 1000f;
				info._storeId = "solundo5";
				break;
				
			case PURCHASE_KIND.UNDO25:
				info._count = FireBaseDatabaseManager.Instance._undo25Count;
				info._price = 4000f;
				info._storeId = "solundo25";
				break;
				
			case PURCHASE_KIND.SHUFFLE5:
				info._count = FireBaseDatabaseManager.Instance._shuffle5Count;
				info._price = 2000f;
				info._storeId = "solshuffle5";
				break;
				
			case PURCHASE_KIND.SHUFFLE25:
				info._count = FireBaseDatabaseManager.Instance._shuffle25Count;
				info._price = 7000f;
				info._storeId = "solshuffle25";
				break;
				
			case PURCHASE_KIND.SPECIAL:
				// The special bundle's count is the sum of the three 25-packs, e.g. 25+25+25 = 75
				// if each holds 25.
				info._count = FireBaseDatabaseManager.Instance._undo25Count + FireBaseDatabaseManager.Instance._hint25Count + FireBaseDatabaseManager.Instance._shuffle25Count;
				info._price = 9900f;
				info._storeId = "solspecial";
				break;
				
			case PURCHASE_KIND.NEWNOADS:
				info._count = 1;
				info._price = 5000f;
				info._storeId = "solnewnoads";
				break;
			}
			// The loop index sets the key and is later used to map a matched store product back to
			// its kind.
			info._index = i;
			_presentInfo.Add( (PURCHASE_KIND)info._index , info );
		}

		//마켓에 모든정보를 요청함.
		//마켓에서 받아온 모든 정보중에서 내 정보만 걸러낸다.
		_info = InappManager.Instance.LogMetaData();

		// For each store product, finds the entry with the same store id and copies its kind in;
		// unmatched products keep their kind.
		for( int i = 0; i < _info.Count; i++ ){
			Dictionary<PURCHASE_KIND, PRESENT_INFO>.ValueCollection.Enumerator e = _presentInfo.Values.GetEnumerator();

			while( e.MoveNext() ){
				PRESENT_INFO temp = e.Current;

				if( _info[i]._id.Equals( temp._storeId ) ){
					PRODUCT_INFO tempInfo = _info[i];
					tempInfo._purchaseKind = (PURCHASE_KIND)temp._index;
					_info[i] = tempInfo;
					break;
				}
			}
		}

		// Label slots 0 to 6 follow the switch order, and no-ads has its own label; ids not listed
		// leave the labels unchanged.
		for( int i = 0; i < _info.Count; i++ ){
			switch( _info[i]._id ){
			case "solhint5":
				_priceLabel[0].text = _info[i]._priceString;
				break;
			case "solhint25":
				_priceLabel[1].text = _info[i]._priceString;
				break;
			case "solundo5":
				_priceLabel[2].text = _info[i]._priceString;
				break;
			case "solundo25":
				_priceLabel[3].text = _info[i]._priceString;
				break;
			case "solshuffle5":
				_priceLabel[4].text = _info[i]._priceString;
				break;
			case "solshuffle25":
				_priceLabel[5].text = _info[i]._priceString;
				break;
			case "solspecial":
				_priceLabel[6].text = _info[i]._priceString;
				break;
			case "solnewnoads":
				_noadsPriceLabel.text = _info[i]._priceString;
				break;
			}
		} 
		// Runs last, so an owned no-ads item replaces the store price just written with message
		// 10.
		RefreshNoAds();
	}
	
	public void Open( string param ){
		//모든정착촌의 파티클을 끈다.
		UIVillage.Instance.SwitchParticleEffectAllAge( false );

		SoundManager.Instance.PlayOneShotDefaultSource( AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POPUP );

		// Recorded before switching to SHOP so that both close paths can restore the status and
		// compare the flag.
		_preOneCardItem = GameManager.Instance._playData._isCardSwitchItem;

		_preStatus = StageManager.Instance._gameStatus;
		StageManager.Instance.SetGameStatus( GAME_STATUS.SHOP );
		_popup.SetActive( true );
		_isShopPopupOn = true;
		MessagePopupManager.Instance.AddCloseFunc( CloseFunc );

		RefreshNoAds();
	}

	private void ClickPurchase( string param ){

		// A purchase needs both a network connection and a table built by RefreshPrice; either
		// failure shows the same message pair.
		if( !GameManager.Instance.IsNetworkConnected() ){
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 44 ), MessageManager.Instance.GetMessage( 90 ), BUTTON_KIND.OK );
			return;
		}

		if( null == _presentInfo ){
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 44 ), MessageManager.Instance.GetMessage( 90 ), BUTTON_KIND.OK );
			return;
		}

		// The button parameter is the kind's integer value as text; a non-numeric value makes
		// Convert.ToInt32 throw.
		_currentPurchaseKind = (PURCHASE_KIND)Convert.ToInt32( param );

		//인앱코드
		switch( _currentPurchaseKind ){
		case PURCHASE_KIND.HINT5:
		case PURCHASE_KIND.HINT25:
			//선택한 인덱스의 개수로 메시지를 만듦.
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), string.Format( MessageManager.Instance.GetMessage( 5 ), _presentInfo[_currentPurchaseKind]._count ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;
		case PURCHASE_KIND.UNDO5:
		case PURCHASE_KIND.UNDO25:
			//선택한 인덱스의 개수로 메시지를 만듦.
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), string.Format( MessageManager.Instance.GetMessage( 52 ), _presentInfo[_currentPurchaseKind]._count ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;
		case PURCHASE_KIND.SHUFFLE5:
		case PURCHASE_KIND.SHUFFLE25:
			//선택한 인덱스의 개수로 메시지를 만듦.
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), string.Format( MessageManager.Instance.GetMessage( 68 ), _presentInfo[_currentPurchaseKind]._count ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;
		case PURCHASE_KIND.SPECIAL:
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), MessageManager.Instance.GetMessage( 53 ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;
		case PURCHASE_KIND.ONECARD:
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), MessageManager.Instance.GetMessage( 54 ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;
		case PURCHASE_KIND.NOADS:
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), MessageManager.Instance.GetMessage( 7 ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;

		case PURCHASE_KIND.NEWNOADS:
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 42 ), MessageManager.Instance.GetMessage( 7 ), BUTTON_KIND.YESNO, OnClickPurchase );
			break;
		}
	}

	private void ClickRestore( string param ){

		if( !GameManager.Instance.IsNetworkConnected() ){
			MessagePopupManager.Instance.PopupMessage( MessageManager.Instance.GetMessage( 44 ), MessageManager.Instance.GetMessage( 3 ), BUTTON_KIND.OK );
			return;
		}

		AdsManager.Instance._isAdShow = true;
	}

	private void OnClickPurchase( bool value ){
		// Sets the ad flag before starting the purchase, then resets the kind to NONE.
		AdsManager.Instance._isAdShow = true;

		InappManager.Instance.InappPurchase( _currentPurchaseKind );	

		_currentPurchaseKind = PURCHASE_KIND.NONE;
	}

	/// <summary>
	/// Returns 0 for a kind with no table entry.
	/// </summary>
	public int GetPresentCount( PURCHASE_KIND kind ){
		if( _presentInfo.ContainsKey( kind ) ){
			return _presentInfo[kind]._count;
		}

		return 0;	
	}


	/// <summary>
	/// 광고제거 버튼 비활성화/활성화
	///계정 정보가 변경되었을 때는 가급적 계정을 업데이트한 뒤에 호출하는 편이 좋음.
	/// </summary>
	public void RefreshNoAds(){

		// If no-ads is owned, the button is greyed and disabled, its price becomes message 10, and
		// the lobby icon is hidden if the in-game UI exists.
		if( GameManager.Instance._playData._isNoBanner ){
			_noadsBtnSpr.color = _btnColors[1];
			_noadsBtn.SetActive( false );
			_noadsPriceLabel.text = MessageManager.Instance.GetMessage( 10 );

			if( null !=  IngameUIController.Instance ){
				IngameUIController.Instance.SetLobbyNoBannerIcon( false );
			}
		}
		else{
			// Not owned: the active color returns and the button is enabled; the price label keeps
			// whatever text it has.
			_noadsBtnSpr.color = _btnColors[0];
			_noadsBtn.SetActive( true );			
		}
	}

	/// <summary>
	/// 원카드 버튼 비활성화/활성화
	///계정 정보가 변경되었을 때는 가급적 계정을 업데이트한 뒤에 호출하는 편이 좋음.
	/// </summary>
	public void RefreshOneCard(){

		if( GameManager.Instance._playData._isCardSwitchItem ){
			_onecardBtnSpr.color = _btnColors[1];
			_onecardBtn.SetActive( false );
			_onecardPriceLabel.text = MessageManager.Instance.GetMessage( 10 );
		}
		else{
			_onecardBtnSpr.color = _btnColors[0];
			_onecardBtn.SetActive( true );
		} 
	}

	/// <summary>
	/// Close path taken through the message popup manager; unlike Close, it does not delete the
	/// callback.
	/// </summary>
	private void CloseFunc( bool value ){

		// Particles stay off when returning to an event status.
		if( _preStatus != GAME_STATUS.EVENT ){
			//모든정착촌의 파티클 허용
			UIVillage.Instance.SwitchParticleEffectAllAge( true );
		}

		_popup.SetActive( false );
		_isShopPopupOn = false;
		StageManager.Instance.SetGameStatus( _preStatus );

		// Reopens game mode only outside the lobby when the flag differs, e.g. it was false at
		// Open and is true now.
		if( (_preOneCardItem != GameManager.Instance._playData._isCardSwitchItem) && (_preStatus != GAME_STATUS.LOBBY) ){
			//카드 상태 변경
			StageManager.Instance.OpenClickGameMode();
		}
	}

	private void Close( string param ){

		if( _preStatus != GAME_STATUS.EVENT ){
			//모든정착촌의 파티클 허용
			UIVillage.Instance.SwitchParticleEffectAllAge( true );
		}

		// Removes the callback registered in Open before restoring the state.
		MessagePopupManager.Instance.DeleteCloseFunc();

		_popup.SetActive( false );
		_isShopPopupOn = false;
		StageManager.Instance.SetGameStatus( _preStatus );

		if( (_preOneCardItem != GameManager.Instance._playData._isCardSwitchItem) && (_preStatus != GAME_STATUS.LOBBY) ){
			//카드 상태 변경
			StageManager.Instance.OpenClickGameMode();
		}
	}

	protected override void OnDestroy(){
		base.OnDestroy();
	}
}
