/*
 * Runs the title screen: it shows the localized logo and version, starts the shared managers, and
 * then heads for the Stage scene on its own through GoStage. A tap on the guest or Facebook button
 * stops that pending load by coroutine name and starts a login path instead. The Facebook path
 * chains callbacks: profile, user type check, optional migration, server login, optional event
 * update, then item update. The successful paths end in GoStage. Failures show a popup whose retry
 * callback reruns the failed step and whose other callback either reopens the start buttons
 * through OnStartBtns or moves on to the next step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using AgeOfSolitaireCommon;
using WebProtocol.Common;

public class TitleManager : SingletonMonoBehaviour<TitleManager> {
	public Animation _emblemAni;
	public UISprite _emblem;

	public GameObject _title;
	public UILabel _version;
	public UILabel _warning;

	public UITexture _titleTexture;
	public Texture2D[] _texture;

	public GameObject _facebookBtn;
	public GameObject _guestBtn;

	WaitForSeconds _wait = new WaitForSeconds(0.8f);

	private UIButtonClick _facebookUiBtn;
	private UIButtonClick _guestUiBtn;

	SELECT_DATA _selectData;
	 
	private Dictionary<AgeOfSolitaireCommon.EITEM_TYPE, int> _rewardDictionary = new Dictionary<AgeOfSolitaireCommon.EITEM_TYPE, int>();


	override protected void Awake() {
		base.Awake();
		// Without a GameManager object the Init scene is loaded instead and button setup is
		// skipped, since every later step here calls GameManager.
		if (null == GameObject.Find("GameManager")) {
			SceneManager.LoadScene("Init");
			return;
		}
		_facebookUiBtn = _facebookBtn.GetComponent<UIButtonClick>();
		_guestUiBtn = _guestBtn.GetComponent<UIButtonClick>();
		_facebookUiBtn.SetActive(true);
		_guestUiBtn.SetActive(true);
	}

	// Use this for initialization
	void Start() {
		// Sound is initialized before the play coroutines poll SoundManager._isInit.
		SoundManager.Instance.Init();
		AdsManager.Instance.Init();
		LoadLobby();
		GameManager.Instance.SetCanClick(true);

		NetworkManager.Instance.Init();
		FireBaseAnalyticsManager.Instance.Init();
		FireBaseDatabaseManager.Instance.Init();
		
		// The sign-in result is ignored; the title goes on without waiting for it.
		SocialManager.Instance.SignIn((bool value)=> {
		});

		// This chain ends in GoStage, so without any tap the title moves to the Stage scene once
		// game info has arrived.
		SinginAfter();
	}

	/// <summary>
	/// 로그인 한 다음 해줄 작업
	/// </summary>
	private void SinginAfter() {

		GetPublicInfo();
	}

	/// <summary>
	/// 게임 모든 정보
	/// </summary>
	private void GetPublicInfo() {
		GetPublicData();
	}

	/// <summary>
	/// 파이어 베이스 설정
	/// </summary>
	private void GetPublicData() {
		// DelayGoStage waits on _getGameInfo, so the scene load cannot begin before the game info
		// has arrived.
		FireBaseDatabaseManager.Instance.GetGameInfo();
		GoStage();
	}

	/// <summary>
	/// 게스트 플레이 버튼 클릭
	/// </summary>
	private IEnumerator GuestPlayProc() {
		GameManager.Instance.CheckNetworkForTitle();

		//ServerTimeCheck 후 APP Version Check
		float fs = 0f;
		// Holds the title for at least 2 seconds of scaled time, and until both game info and
		// sound are ready.
		while (fs < 2f || !FireBaseDatabaseManager.Instance._getGameInfo || !SoundManager.Instance._isInit) {
			fs += Time.deltaTime;
			yield return null;
		}

		#region Event Running
		// With an event running, the local event data is reset and saved before the Stage loads.
		if (GameManager.Instance.CheckEventRun()) {
			GameManager.Instance._playData.EventInfoInit();
			GameManager.Instance.InitEventRun();
			GameManager.Instance.SavePlayInfo(null);
		}
		#endregion Event Running

		GoStage();
	}


	/// <summary>
	/// 페이스북 로그인 버튼 클릭
	/// </summary>
	private IEnumerator FacebookPlayProc() {
		GameManager.Instance.CheckNetworkForTitle();

		//ServerTimeCheck 후 APP Version Check
		float fs = 0f;
		while (fs < 2f || !FireBaseDatabaseManager.Instance._getGameInfo || !SoundManager.Instance._isInit) {
			fs += Time.deltaTime;
			yield return null;
		}

		FacebookPlay();
	}

	/// <summary>
	/// 새로고침 될 경우
	/// </summary>
	public void OnStartBtns() {
		// Turns both button objects and their click components back on, and logs out of the
		// server.
		_facebookBtn.SetActive(true);
		_facebookUiBtn.SetActive(true);
		_guestBtn.SetActive(true);
		_guestUiBtn.SetActive(true);
		NetworkManager.Instance.ServerLogout();
	}

	#region 페이스북
	/// <summary>
	/// 페이스북으로 진행하기
	/// </summary>
	private void FacebookPlay() {
		// Logs in only if no app update is pending, first to Facebook without a session; with an
		// update due it goes on to the Stage, as the title's own stage load (stopped by the tap) would.
		if(!GameManager.Instance._isUpdate && FacebookManager.Instance._isFacebookLogedIn) {
		    FacebookManager.Instance.GetUserProfile(GetUserProfileCallBack);
		} else if(!GameManager.Instance._isUpdate) {
			FacebookManager.Instance.Login(FacebookLoginCallBack);
		} else {
			GoStage();
		}
	}

	/// <summary>
	/// 페이스북 로그인
	/// </summary>
	/// <param name="value"></param>
	private void FacebookLoginCallBack(bool value) {
		// On success the flow continues as if the user had already been logged in to Facebook.
		if(value) {
			FacebookManager.Instance.GetUserProfile(GetUserProfileCallBack);
		} else {
			GameManager.Instance.OffLoading();
			MessagePopupManager.Instance.PopupMessage(
				MessageManager.Instance.GetMessage(44),
				MessageManager.Instance.GetMessage(123),
				BUTTON_KIND.OK,
				null,
				null, 
				(bool ok) => {
					OnStartBtns();

				}, null, null
			);
		}

	}

	/// <summary>
	/// 페이스북 유저 정보 받아오기
	/// </summary>
	/// <param name="value"></param>
	private void GetUserProfileCallBack(bool value) {
		GameManager.Instance.OffLoading();
		if (value) {
			// The server decides from the Facebook user id whether this is a new user, who is
			// migrated first, or an existing one, who logs in directly.
			NetworkManager.Instance.CheckUserType(FacebookManager.Instance._userId,(EUSER_TYPE userType, CCheckUserTypeNotify result)=> {
				switch (userType) {
					case EUSER_TYPE.eUserType_Invalid://error

						MessagePopupManager.Instance.PopupMessage(
						MessageManager.Instance.GetMessage(44),
						MessageManager.Instance.GetErrorMessage((int)ErrorType.FAILED),
						BUTTON_KIND._2_RETRY,
						null,
						(bool no) => {
							OnStartBtns();

						},
						null,
						(bool retry) => {
							// Retry reruns the whole user type check with a fresh request.
							GetUserProfileCallBack(true);

						},
						null
					);
						break;
					case EUSER_TYPE.eUserType_New://마이그레이션 가입

						Migration();
						break;
					case EUSER_TYPE.eUserType_Existing://로그인
						LoginServer();
						break;
				}
			}, CALL_SCENE_KIND.TITLE);
		} else {
			MessagePopupManager.Instance.PopupMessage(
				MessageManager.Instance.GetMessage(44),
				MessageManager.Instance.GetMessage(123),
				BUTTON_KIND.OK,
				null,
				null, 
				(bool ok) => {
					OnStartBtns();

				}, null, null
			);
		}

	}
	#endregion 페이스북

	private void Migration() {
		// Success leads into LoginServer; the retry callback calls Migration again, with no limit
		// on attempts.
		NetworkManager.Instance.Migration((bool result, CMigrationNotify value) => {
			if (result) {
				LoginServer();
			} else {
				MessagePopupManager.Instance.SetExceptionMessage();
				MessagePopupManager.Instance.PopupMessage(
				MessageManager.Instance.GetMessage(44),
				MessageManager.Instance.GetErrorMessage(value.ErrorCode),
				BUTTON_KIND._2_RETRY,
				null,
				(bool no) => {
					OnStartBtns();

				},
				null,
				(bool yes) => {
					Migration();

				},
				null
			);
			}

		}, CALL_SCENE_KIND.TITLE);
	}

	/// <summary>
	/// 이벤트 스테이지 업데이트
	/// </summary>
	private void UpdateEvent() {
		NetworkManager.Instance.UpdateEventStage((bool result, CUpdateEventStageNotify value) => {
			if(result) {
				// The flag is cleared on success and also when the player declines the retry, so
				// LoginServer will not ask for the event update again and the flow goes on to
				// items.
				GameManager.Instance._isUpdateEvent = false;
				UpdateItem();
			} else {
				MessagePopupManager.Instance.PopupMessage(
				MessageManager.Instance.GetMessage(44),
				MessageManager.Instance.GetErrorMessage(value.ErrorCode),
				BUTTON_KIND._2_RETRY,
				null,
				(bool no) => {
					GameManager.Instance._isUpdateEvent = false;
					UpdateItem();

				},
				null,
				(bool retry) => {
					UpdateEvent();

				},
				null
			);
			}
		});
	}


	/// <summary>
	/// 회원 여부 확인
	/// </summary>
	private void LoginServer() {
		NetworkManager.Instance.Login((bool loginResult, CLoginNotify data) => { //성공시 유저 정보 받아옴
			if (loginResult) {
			// A false result sends the flow to DataSelectProc, which waits for the player to
			// choose between local and server data.
			if (GameManager.Instance.SetServerDataToLocal(data)) {

				if (GameManager.Instance._isUpdateEvent) {
					UpdateEvent();
				} else {
					UpdateItem();
				}

			} else {
				StartCoroutine("DataSelectProc");
			}

			} else {//error
				MessagePopupManager.Instance.SetExceptionMessage();
				MessagePopupManager.Instance.PopupMessage(
					MessageManager.Instance.GetMessage(44),
					MessageManager.Instance.GetErrorMessage(data.ErrorCode),
					BUTTON_KIND._2_RETRY,
					null,
					(bool no) => {
						OnStartBtns();
					},
					null,
					(bool retry) => {
						LoginServer();
					},
					null
				);

			}
		}, CALL_SCENE_KIND.TITLE);
	}

	public void SetSelectData(SELECT_DATA data) {
		_selectData = data;
	}

	private IEnumerator DataSelectProc() {
		// Waits until SetSelectData supplies a value other than NONE; both choices then lead to
		// the Stage with no further work here.
		while(SELECT_DATA.NONE == _selectData) {
			yield return null;
		}

		switch (_selectData) {
			case SELECT_DATA.LOCAL:
				//이미 로컬 값으로 처리함.
				break;
			case SELECT_DATA.SERVER:
				break;
		}

		

		GoStage();
	}



	private void UpdateItem() {
		NetworkManager.Instance.UpdateItem((bool result, CUpdateItemNotify value) => {
			if (result) {
				// The server's item info replaces the local one and is saved before the scene
				// change.
				GameManager.Instance._playData.SetItemInfo(value.cItemInfo);
				GameManager.Instance.SavePlayInfo(null);
				GoStage();
			} else {
				MessagePopupManager.Instance.SetExceptionMessage();
				MessagePopupManager.Instance.PopupMessage(
				MessageManager.Instance.GetMessage(44),
				MessageManager.Instance.GetErrorMessage(value.ErrorCode),
				BUTTON_KIND._2_RETRY,
				null,
				(bool no) => {
					// Declining the retry still moves to the Stage without the item update.
					GoStage();

				},
				null,
				(bool yes) => {
					UpdateItem();

				},
				null
			);
			}
		});
	}


	/// <summary>
	/// 타이틀화면 로고
	/// </summary>
	public void LoadLobby() {
		LANGUAGE language = MessageManager.Instance._language;
		switch (language) {
			// Japanese uses the second title texture; English and every other language use the
			// first.
			case LANGUAGE.JPN:
				_titleTexture.mainTexture = _texture[1];
				break;
			case LANGUAGE.ENG:
			default:
				_titleTexture.mainTexture = _texture[0];
				break;
		}
		// The label shows the game version with a V prefix.
		_version.text = string.Format("V{0}", GameManager.Instance._gameVersion);
		_title.SetActive(true);
	}


	/// <summary>
	/// 원하는 Scene으로 이동
	/// </summary>
	void GoStage() {
		// Several paths can call this; each call starts its own wait, and the scene load is
		// requested once per call. Started by name so a tap on a start button can stop it.
		StartCoroutine("DelayGoStage");
	}

	IEnumerator DelayGoStage() {
		// Waits for game info and for any current loading to finish, then applies the saved BGM
		// and effect switches before loading Stage.
		while (!FireBaseDatabaseManager.Instance._getGameInfo) {
			yield return null;
		}
		while (GameManager.Instance._isLoading) {
			yield return null;
		}
		SoundManager.Instance.SwitchBgm(GameManager.Instance.isBgm);
		SoundManager.Instance.SwitchEffect(GameManager.Instance.isEffect);
		GameManager.Instance.LoadLevel("Stage", null, false);
	}

	/// <summary>
	/// 페이스북 로그인 클릭
	/// </summary>
	/// <param name="param"></param>
	private void ClickFacebookLogin(string param) {
		// When offline, a popup appears and the buttons stay usable, so the player can tap again.
		if (!GameManager.Instance.IsNetworkConnected()) {
			MessagePopupManager.Instance.PopupMessage(
			MessageManager.Instance.GetMessage(44),
			MessageManager.Instance.GetMessage(3),
			BUTTON_KIND.OK,
			null,
			null,
			null,
			null,
			null
		);
			return;
		}
		_facebookUiBtn.SetActive(false);
		_guestUiBtn.SetActive(false);
		// Stops the automatic Stage load, which works because GoStage started it by name.
		StopCoroutine("DelayGoStage");
		StartCoroutine("FacebookPlayProc");
	}

	/// <summary>
	/// 게스트 로그인 클릭
	/// </summary>
	/// <param name="param">param.</param>
	private void ClickGuest(string param) {
		// The guest path has no network check here; GuestPlayProc calls CheckNetworkForTitle
		// instead.
		_facebookUiBtn.SetActive(false);
		_guestUiBtn.SetActive(false);
		StopCoroutine("DelayGoStage");
		StartCoroutine("GuestPlayProc");
	}
	override protected void OnDestroy() {

		base.OnDestroy();
	}
}
