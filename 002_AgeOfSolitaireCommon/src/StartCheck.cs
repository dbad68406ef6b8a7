/*
 * Starts a game from a click, but only while the current and previous status are both lobby,
 * clicks are allowed, and no level-up processing or message popup is active.
 */
using UnityEngine;

public class StartCheck : MonoBehaviour {
	private void OnClick(){

		//로비상태에서만 입력받아서 시작험.
		if( StageManager.Instance._gameStatus == GAME_STATUS.LOBBY ){
			if( false == GameManager.Instance.CAN_CLICK )
				return;

			if( IngameUIController.Instance._isLevelUpPointProc )
				return;

			if( StageManager.Instance._preGameStatus != GAME_STATUS.LOBBY )
				return;

			// 메시지 팝업이 켜져있는 경우, (최고 기록 경신 or 오프라인 보상)
			if( MessagePopupManager.Instance._isMessagePopup )
				return;
			
			//시작하면 게임이 시작됨.
			if((true == UIVillage.Instance.IsClearAge()) && (false == GameManager.Instance._playData._isScoreMessagePopup)) {
				// The flag is saved before the popup, so this message is skipped while the flag
				// stays set; the game then starts from the popup's callback.
				GameManager.Instance._playData.SetBestScoreMessagePopup(true);
				GameManager.Instance.SavePlayInfo();

				StageManager.Instance.SetGameStatus( GAME_STATUS.MESSAGE );
				MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(42),MessageManager.Instance.GetMessage(57),BUTTON_KIND.OK, null, null, StageManager.Instance.GameStart);
			}
			else {
				StageManager.Instance.GameStart( true );
			}
		}
	}
}
