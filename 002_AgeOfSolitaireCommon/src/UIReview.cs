/*
 * Shows a rating request popup unless the player has already rated, switching the status to REVIEW
 * and registering a close callback with the message popup manager. Any button closes it back to
 * the lobby. Answers "0" and "2" both save the rating flag, so Open returns early afterward, and
 * send it to the server.
 */
using UnityEngine;
using AgeOfSolitaireCommon;

public class UIReview : SingletonMonoBehaviour< UIReview >{

	public GameObject 	_popup;

	protected override void Awake(){
		base.Awake();
	}

	public void Open(){

		if( GameManager.Instance._playData._isRating ){
			return;
		}

		StageManager.Instance.SetGameStatus( GAME_STATUS.REVIEW );

		MessagePopupManager.Instance.AddCloseFunc( CloseFunc );
		_popup.SetActive( true );
	}

	private void ClickButton( string param ){
		ClosePopup();

		switch( param ){
		case "0":
			//팝업에서 긍정을 누를 경우.
			//리뷰 완료를 읽었음.(서버로 전송해야함)
			GameManager.Instance._playData.SetRating( true );
			GameManager.Instance.SavePlayInfo();
			// The market page opens from the update callback, whatever its result.
			NetworkManager.Instance.UpdateExtraInfo( ( bool result, CUpdateExtraNotify value ) => {
				//리뷰 준비 URL오픈.
				Application.OpenURL( GameManager.Instance._marketUrl );
			} );
			break;
		case "1":
			break;
		case "2":
			//팝업에서 부정을 누를 경우.
			GameManager.Instance._playData.SetRating( true );
			GameManager.Instance.SavePlayInfo();
			NetworkManager.Instance.UpdateExtraInfo( ( bool result, CUpdateExtraNotify value ) => {
			} );
			break;
		}
	}

	private void CloseFunc( bool value ){
		_popup.SetActive( false );
		StageManager.Instance.SetGameStatus( GAME_STATUS.LOBBY );
	}

	private void ClosePopup(){
		// Removes the registered close callback, then does the same work as CloseFunc.
		MessagePopupManager.Instance.DeleteCloseFunc();
		_popup.SetActive( false );
		StageManager.Instance.SetGameStatus( GAME_STATUS.LOBBY );
	}

	protected override void OnDestroy(){
		base.OnDestroy();
	}	
}
