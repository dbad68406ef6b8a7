/*
 * Runs the settings popup. Open saves the game status, switches it to POPUP, snapshots the sound,
 * language and card-side settings, and fills the controls from live values. Close, or the
 * CloseFunc it registers with the popup manager, restores that status and sends settings to the
 * server only if a snapshot value changed. Click handlers toggle sound, step the language around a
 * ring of twelve, swap the card side, and open the data-sync or privacy screens. A Facebook
 * session without a server login starts a chain on Open: profile fetch, user-type check, optional
 * migration, server login, optional event update, and a reload of the Stage scene. Failed steps
 * offer a retry of that step and a no choice that logs out of Facebook, except in the event-update
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AgeOfSolitaireCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebProtocol.Common;

public class UIConfig : SingletonMonoBehaviour<UIConfig>
{
    public GameObject _popup;

    public UISprite _bgmSprite;

    public UISprite _effectSprite;

    public UILabel _languagelabel;

    public ReplaceWordForLanguage _titleReplace;

    public ReplaceWordForLanguage _winningStreakPointReplace;

    public ReplaceWordForLanguage _facebookInfo;

    public ReplaceWordForLanguage _dataSyncReplace;

    public GameObject _dataPrivacyPolicy;

    public UISprite _bgSpr;

    public UILabel _directionLabel;

    public UILabel _facebookLabel;

    /// <summary>
    /// The choice DataSelectProc waits on. It stays NONE until SetSelectData is called, and nothing
    /// in this class sets it back to NONE.
    /// </summary>
    private SELECT_DATA _selectData = SELECT_DATA.NONE;

    /// <summary>
    /// The game status before Open replaced it with POPUP. Both close paths restore it, so Open
    /// must run before either of them.
    /// </summary>
    private GAME_STATUS _preStatus;

    public UILabel _userIdSubject;

    public UILabel _userId;

    public UILabel _version;

    /// <summary>
    /// Index 0 tints a sound button that is on; index 1 tints one that is off.
    /// </summary>
    private Color[] _soundBtnColors = new Color[2]
    {
        new Color(0.121f, 0.6f, 0.823f, 1f),
        new Color(0.56f, 0.56f, 0.56f, 1f)
    };

    /// <summary>
    /// Popup background heights. Index 0 is used without the privacy-policy row and index 1 with
    /// it, so the row adds 776 - 654 = 122 units.
    /// </summary>
    private int[] _bgSize = new int[2] { 654, 776 };

    /// <summary>
    /// Reused for the version text. Open clears it by setting Length to 0 before each format, so
    /// text never piles up across openings.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();
    /// <summary>
    /// _isBgm, _isEff, _languageChange and _cardPos are snapshots taken in Open. UpdateExtraInfo
    /// compares them with the live values to decide whether a server update is needed.
    /// </summary>
    private bool _isBgm;
    private bool _isEff;
    private LANGUAGE _languageChange;
    private CARD_POS _cardPos;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Open(string param)
    {
        // Saved before the status becomes POPUP. Otherwise closing would restore POPUP itself.
        _preStatus = SingletonMonoBehaviour<StageManager>.Instance._gameStatus;
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.POPUP);
        // Particles stay off while the popup is up; both close paths turn them back on.
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POPUP);
        // Lets a close raised by the popup manager run the same teardown as Close. Close removes
        // this registration itself; CloseFunc leaves that to the manager.
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc((Action<bool>)CloseFunc);
        _popup.SetActive(true);
        // Controls are filled from live settings before the snapshot below. FacebookLoginCheck may
        // start network calls that keep running after Open returns.
        CheckSound();
        CheckLanguage();
        CheckDirection();
        FacebookLoginCheck();
        _sb.Length = 0;
        // Produces "V " followed by the game version from GameManager.
        _sb.AppendFormat("V {0}", SingletonMonoBehaviour<GameManager>.Instance._gameVersion);
        _version.text = _sb.ToString();

        // These are compared on close, so a setting changed and changed back before closing counts
        // as unchanged.
        _isBgm = SingletonMonoBehaviour<GameManager>.Instance.isBgm;
        _isEff = SingletonMonoBehaviour<GameManager>.Instance.isEffect;
        _languageChange = SingletonMonoBehaviour<MessageManager>.Instance._language;
        _cardPos = SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos;

        // The privacy-policy row and the taller background go together. Showing the row with the
        // short height would leave it outside the background.
        if(SingletonMonoBehaviour<GameManager>.Instance.IsOpenGdpr())
        {
            _dataPrivacyPolicy.SetActive(true);
            _bgSpr.SetDimensions(_bgSpr.width, _bgSize[1]);
        }
        else
        {
            _dataPrivacyPolicy.SetActive(false);
            _bgSpr.SetDimensions(_bgSpr.width, _bgSize[0]);
        }
    }

    /// <summary>
    /// The popup manager calls this with a value that is not read. It does the same teardown as
    /// Close, except it does not remove its own registration.
    /// </summary>
    private void CloseFunc(bool value)
    {
        UpdateExtraInfo();
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(_preStatus);
        _popup.SetActive(false);
    }

    /// <summary>
    /// Runs the teardown in a set order: server update check, particles back on, status restored,
    /// close registration removed, popup hidden.
    /// </summary>
    private void Close(string param)
    {
        UpdateExtraInfo();
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(_preStatus);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
    }

    /// <summary>
    /// Sends one server call covering all four settings and skips it when none differs. Example:
    /// BGM is on at Open and toggled twice, so it is on again; with the rest unchanged, nothing is
    /// sent.
    /// </summary>
    private void UpdateExtraInfo()
    {
        if(_isBgm != SingletonMonoBehaviour<GameManager>.Instance.isBgm
            || _isEff != SingletonMonoBehaviour<GameManager>.Instance.isEffect
            || _languageChange != SingletonMonoBehaviour<MessageManager>.Instance._language
            || _cardPos != SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {            
            // A failed update only shows the server error message; no retry is offered, and the
            // popup is already closing.
            SingletonMonoBehaviour<NetworkManager>.Instance.UpdateExtraInfo((result, value) => 
            {
                if(!result)
                {
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),
                            SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode), BUTTON_KIND.OK);
                }
            });
        }
    }

    /// <summary>
    /// XOR with true flips the flag, so true becomes false and false becomes true. The sound
    /// manager then follows the new value, and the button tint is redrawn.
    /// </summary>
    private void ClickBgm(string param)
    {
        bool value = true;
        SingletonMonoBehaviour<GameManager>.Instance.isBgm ^= value;
        SingletonMonoBehaviour<SoundManager>.Instance.SwitchBgm(SingletonMonoBehaviour<GameManager>.Instance.isBgm);
        CheckSound();
    }

    /// <summary>
    /// Same flip as ClickBgm, applied to the effect flag and the effect sound switch.
    /// </summary>
    private void ClickEffect(string param)
    {
        bool value = true;
        SingletonMonoBehaviour<GameManager>.Instance.isEffect ^= value;
        SingletonMonoBehaviour<SoundManager>.Instance.SwitchEffect(SingletonMonoBehaviour<GameManager>.Instance.isEffect);
        CheckSound();
    }

    /// <summary>
    /// Reads the live flags, not the snapshots, so the tint reflects each toggle at once.
    /// </summary>
    private void CheckSound()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isBgm)
        {
            _bgmSprite.color = _soundBtnColors[0];
        }
        else
        {
            _bgmSprite.color = _soundBtnColors[1];
        }
        if (SingletonMonoBehaviour<GameManager>.Instance.isEffect)
        {
            _effectSprite.color = _soundBtnColors[0];
        }
        else
        {
            _effectSprite.color = _soundBtnColors[1];
        }
    }

    /// <summary>
    /// The label text comes from MessageManager, so this must run again after a language change. A
    /// side other than LEFT or RIGHT leaves the label as it was.
    /// </summary>
    private void CheckDirection()
    {
        switch (SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {
            case CARD_POS.LEFT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.BUTTON_DIRECTION_LEFT);
                break;

            case CARD_POS.RIGHT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.BUTTON_DIRECTION_RIGHT);
                break;
        }
    }

    /// <summary>
    /// Sets the label and also writes the current language back to the encrypted preference under
    /// the key "language". Any language not listed falls to the default and is stored as English.
    /// </summary>
    private void CheckLanguage()
    {
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Korean.ToInt());
                _languagelabel.text = "한국어";
                break;

            case LANGUAGE.ENG:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.English.ToInt());
                _languagelabel.text = "ENGLISH";
                break;

            case LANGUAGE.JPN:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Japanese.ToInt());
                _languagelabel.text = "日本語";
                break;

            case LANGUAGE.SPA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Spanish.ToInt());
                _languagelabel.text = "Español";
                break;

            case LANGUAGE.GER:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.German.ToInt());
                _languagelabel.text = "Deutsch";
                break;

            case LANGUAGE.FRA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.French.ToInt());
                _languagelabel.text = "français";
                break;

            case LANGUAGE.POR:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Portuguese.ToInt());
                _languagelabel.text = "Português";
                break;

            case LANGUAGE.TAI:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Thai.ToInt());
                _languagelabel.text = "中文(简体)";
                break;

            case LANGUAGE.CHI:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.ChineseSimplified.ToInt());
                _languagelabel.text = "中文(繁體)";
                break;

            case LANGUAGE.RUS:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Russian.ToInt());
                _languagelabel.text = "русский";
                break;

            case LANGUAGE.ITA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Italian.ToInt());
                _languagelabel.text = "Italiano";
                break;

            case LANGUAGE.IND:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Indonesian.ToInt());
                _languagelabel.text = "Indonesia";
                break;

            default:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.English.ToInt());
                _languagelabel.text = "ENGLISH";
                break;
        }
    }

    /// <summary>
    /// Steps forward one place in the ring KOR, ENG, JPN, SPA, GER, FRA, POR, TAI, CHI, RUS, ITA,
    /// IND, then back to KOR. A language outside the ring stores nothing new but still runs the
    /// refresh below.
    /// </summary>
    private void ClickLanguageRight(string param)
    {
        // Switches on the language still in effect. The next language is only written to the
        // preference here, and the label is set directly.
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.English.ToInt());
                _languagelabel.text = "ENGLISH";
                break;

            case LANGUAGE.ENG:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Japanese.ToInt());
                _languagelabel.text = "日本語";
                break;

            case LANGUAGE.JPN:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Spanish.ToInt());
                _languagelabel.text = "Español";
                break;

            case LANGUAGE.SPA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.German.ToInt());
                _languagelabel.text = "Deutsch";
                break;

            case LANGUAGE.GER:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.French.ToInt());
                _languagelabel.text = "français";
                break;

            case LANGUAGE.FRA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Portuguese.ToInt());
                _languagelabel.text = "Português";
                break;

            case LANGUAGE.POR:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Thai.ToInt());
                _languagelabel.text = "中文(简体)";
                break;

            case LANGUAGE.TAI:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.ChineseSimplified.ToInt());
                _languagelabel.text = "中文(繁體)";
                break;

            case LANGUAGE.CHI:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Russian.ToInt());
                _languagelabel.text = "русский";
                break;

            case LANGUAGE.RUS:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Italian.ToInt());
                _languagelabel.text = "Italiano";
                break;

            case LANGUAGE.ITA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Indonesian.ToInt());
                _languagelabel.text = "Indonesia";
                break;

            case LANGUAGE.IND:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Korean.ToInt());
                _languagelabel.text = "한국어";
                break;
        }

        // SetLanguage takes no argument and runs after the preference write, so the switch above
        // must come first. The calls after it redraw text, fonts and popups in the new language.
        SingletonMonoBehaviour<MessageManager>.Instance.SetLanguage();
        SingletonMonoBehaviour<GameManager>.Instance.SetCurrentCulture();
        SingletonMonoBehaviour<IngameUIController>.Instance.RefreshLabels();
        SingletonMonoBehaviour<UIVillage>.Instance.ChangeVillageLanguage();
        SingletonMonoBehaviour<IngameUIController>.Instance.ChangeAdsPointNoAdsLabel();
        _titleReplace.Refresh();
        _facebookInfo.Refresh();
        _dataSyncReplace.Refresh();
        _winningStreakPointReplace.Refresh();
        SingletonMonoBehaviour<FontChangeManager>.Instance.Refresh();
        SingletonMonoBehaviour<MessagePopupManager>.Instance.Refresh();
        // Direction labels are message text, so they are read again last, both in this popup and
        // in the in-game controller.
        CheckDirection();
        SingletonMonoBehaviour<IngameUIController>.Instance.CheckDirection();
    }

    /// <summary>
    /// Mirror of ClickLanguageRight that walks the same ring backwards: ENG goes to KOR, and KOR
    /// wraps to IND. The refresh sequence after the switch is identical and must keep the same
    /// order.
    /// </summary>
    private void ClickLanguageLeft(string param)
    {
        switch (SingletonMonoBehaviour<MessageManager>.Instance._language)
        {
            case LANGUAGE.KOR:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Indonesian.ToInt());
                _languagelabel.text = "Indonesia";
                break;

            case LANGUAGE.ENG:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Korean.ToInt());
                _languagelabel.text = "한국어";
                break;

            case LANGUAGE.JPN:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.English.ToInt());
                _languagelabel.text = "ENGLISH";
                break;

            case LANGUAGE.SPA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Japanese.ToInt());
                _languagelabel.text = "日本語";
                break;

            case LANGUAGE.GER:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Spanish.ToInt());
                _languagelabel.text = "Español";
                break;

            case LANGUAGE.FRA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.German.ToInt());
                _languagelabel.text = "Deutsch";
                break;

            case LANGUAGE.POR:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.French.ToInt());
                _languagelabel.text = "français";
                break;

            case LANGUAGE.TAI:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Portuguese.ToInt());
                _languagelabel.text = "Português";
                break;

            case LANGUAGE.CHI:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Thai.ToInt());
                _languagelabel.text = "中文(简体)";
                break;

            case LANGUAGE.RUS:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.ChineseSimplified.ToInt());
                _languagelabel.text = "中文(繁體)";
                break;

            case LANGUAGE.ITA:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Russian.ToInt());
                _languagelabel.text = "русский";
                break;

            case LANGUAGE.IND:
                EncryptedPlayerPrefs.SetInt("language", SystemLanguage.Italian.ToInt());
                _languagelabel.text = "Italiano";
                break;
        }

        SingletonMonoBehaviour<MessageManager>.Instance.SetLanguage();
        SingletonMonoBehaviour<GameManager>.Instance.SetCurrentCulture();
        SingletonMonoBehaviour<IngameUIController>.Instance.RefreshLabels();
        SingletonMonoBehaviour<UIVillage>.Instance.ChangeVillageLanguage();
        SingletonMonoBehaviour<IngameUIController>.Instance.ChangeAdsPointNoAdsLabel();
        _titleReplace.Refresh();
        _facebookInfo.Refresh();
        _dataSyncReplace.Refresh();
        _winningStreakPointReplace.Refresh();
        SingletonMonoBehaviour<FontChangeManager>.Instance.Refresh();
        SingletonMonoBehaviour<MessagePopupManager>.Instance.Refresh();
        CheckDirection();
        SingletonMonoBehaviour<IngameUIController>.Instance.CheckDirection();
    }

    /// <summary>
    /// Both direction buttons do the same thing. With only two sides, stepping either way swaps
    /// LEFT and RIGHT, and CardManager is told the new side. Any other value does nothing.
    /// </summary>
    private void ClickDirectionLeft(string param)
    {
        switch(SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {
            case CARD_POS.LEFT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.BUTTON_DIRECTION_RIGHT);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.RIGHT);
                break;

            case CARD_POS.RIGHT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.BUTTON_DIRECTION_LEFT);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.LEFT);
                break;
        }
    }

    /// <summary>
    /// Same swap as ClickDirectionLeft.
    /// </summary>
    private void ClickDirectionRight(string param)
    {
        switch (SingletonMonoBehaviour<GameManager>.Instance._playData._cardPos)
        {
            case CARD_POS.LEFT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.BUTTON_DIRECTION_RIGHT);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.RIGHT);
                break;

            case CARD_POS.RIGHT:
                _directionLabel.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.BUTTON_DIRECTION_LEFT);
                SingletonMonoBehaviour<CardManager>.Instance.SwitchCardPos(CARD_POS.LEFT);
                break;
        }
    }

    /// <summary>
    /// When offline, shows the network-error notice and stops. Otherwise opens UIDataSync if a
    /// data-sync platform is already in use, or UIPlatform if not.
    /// </summary>
    private void ClickDataSync(string param)
    {
        if(!SingletonMonoBehaviour<GameManager>.Instance.IsNetworkConnected())
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),
            SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_NETWORK_ERROR_DESC), BUTTON_KIND.OK);
            return;
        }

        if(SingletonMonoBehaviour<GameManager>.Instance.IsDataSyncPlatformUsed())
        {
            SingletonMonoBehaviour<UIDataSync>.Instance.Open();
        }
        else
        {
            SingletonMonoBehaviour<UIPlatform>.Instance.Open();        
        }
    }

    /// <summary>
    /// Opens the privacy screen; this popup stays open underneath it.
    /// </summary>
    private void ClickDataPrivacyPolicy(string param)
    {
        SingletonMonoBehaviour<UIPopupDataPrivacy>.Instance.Open();
    }

    /// <summary>
    /// FacebookLoginCheck calls this with true. Success fetches the Facebook profile and continues
    /// in GetUserProfileCallBack. Failure clears the loading indicator and shows the login-failed
    /// notice.
    /// </summary>
    private void FacebookLoginCallBack(bool value)
    {
        if (value)
        {
            SingletonMonoBehaviour<FacebookManager>.Instance.GetUserProfile((callbackValue) => GetUserProfileCallBack(callbackValue));
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_FAILED_FACEBOOK_LOGIN), BUTTON_KIND.OK);
        }
    }

    /// <summary>
    /// Turns the loading indicator off first, on both outcomes. A retry from the popup below
    /// re-enters here, so OffLoading may run more than once.
    /// </summary>
    private void GetUserProfileCallBack(bool value)
    {
        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
        if (value)
        {
            // Asks the server whether this Facebook id is new or existing. A new id migrates local
            // data first and then logs in; an existing id logs in directly. Any other result
            // offers retry, which re-runs this method with true, or no, which logs out of
            // Facebook.
            SingletonMonoBehaviour<NetworkManager>.Instance.CheckUserType(SingletonMonoBehaviour<FacebookManager>.Instance._userId, (userType, result) => 
            {
                switch((EUSER_TYPE)userType)
                {
                    case EUSER_TYPE.eUserType_New: // 유저 정보 이전
                        Migration(); 
                        break;
                    
                    case EUSER_TYPE.eUserType_Existing: // 로그인
                        LoginServer(); 
                        break;

                    default: // 네트워크나 서버 메세지로 인한 실패.
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE), SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage((int)ErrorType.SERVER_EXCEPTION_ERROR_TYPE_CLIENT_ERROR), BUTTON_KIND.YESNORETRYBACK, null, (no)=>{ SingletonMonoBehaviour<FacebookManager>.Instance.LogOut(); }, null, retry=>{ GetUserProfileCallBack(true); }, null);
                        break;
                }
            }, CALL_SCENE_KIND.CONFIG);
        }
        else
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_FAILED_FACEBOOK_LOGIN), BUTTON_KIND.OK);
        }
    }

    /// <summary>
    /// On success it continues to LoginServer. On failure it shows the server error; retry runs
    /// Migration again and no logs out of Facebook.
    /// </summary>
    private void Migration()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.Migration((result, value) =>
        {
            if(result)
            {
                LoginServer();
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE), 
                SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode), BUTTON_KIND.YESNORETRYBACK,
                    null,
                    (no)=>{ SingletonMonoBehaviour<FacebookManager>.Instance.LogOut(); },
                    null,
                    retry=>{ Migration(); },
                    null);
            }
        }, CALL_SCENE_KIND.CONFIG);
    }

    /// <summary>
    /// Runs after login only while GameManager's _isUpdateEvent is set. Success clears the flag,
    /// shows the success notice and reloads through ReStart. Choosing no after a failure also
    /// clears the flag and shows the same notice, so the scene reloads either way unless retry is
    /// chosen.
    /// </summary>
    private void UpdateEvent()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateEventStage((result, value) =>
        {
            if(result)
            {
                SingletonMonoBehaviour<GameManager>.Instance._isUpdateEvent = false;
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),
                SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_SYNC_SUCCESS_FACEBOOK_LOGIN), BUTTON_KIND.OK, null, null, ok=>{ ReStart(); }, null);
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE), 
                SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode), BUTTON_KIND.YESNORETRYBACK,
                    null,
                    (no)=>{ 
                        SingletonMonoBehaviour<GameManager>.Instance._isUpdateEvent = false; 
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),
                        SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_SYNC_SUCCESS_FACEBOOK_LOGIN), BUTTON_KIND.OK, null, null, ok=>{ ReStart(); }, null);
                    },
                    null,
                    retry=>{ UpdateEvent(); },
                    null);
            }
        });
    }

    /// <summary>
    /// On login success, the server data is handed to SetServerDataToLocal. If that returns true,
    /// the chain goes to UpdateEvent or straight to the success notice; if false, it waits in
    /// DataSelectProc for a choice. A failed login offers retry of this method, or logout.
    /// </summary>
    private void LoginServer()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.Login((loginResult, data) =>
        {
            if(loginResult)
            {
                if(SingletonMonoBehaviour<GameManager>.Instance.SetServerDataToLocal(data))
                {
                    if(SingletonMonoBehaviour<GameManager>.Instance._isUpdateEvent)
                    {
                        UpdateEvent();
                    }
                    else
                    {
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),
                        SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_SYNC_SUCCESS_FACEBOOK_LOGIN), BUTTON_KIND.OK, null, null, ok=>{ ReStart(); }, null);
                    }
                }
                else
                    StartCoroutine("DataSelectProc");
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE), 
                SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(data.ErrorCode), BUTTON_KIND.YESNORETRYBACK,
                    null,
                    (no)=>{ SingletonMonoBehaviour<FacebookManager>.Instance.LogOut(); },
                    null,
                    retry=>{ LoginServer(); },
                    null);
            }
        }, CALL_SCENE_KIND.CONFIG);
    }

    /// <summary>
    /// The only place _selectData changes. A waiting DataSelectProc sees the value on its next
    /// frame.
    /// </summary>
    public void SetSelectData(SELECT_DATA data)
    {
        _selectData = data;
    }

    /// <summary>
    /// LoginServer starts this coroutine by its name string, so renaming the method stops it from
    /// starting without any compile error. After the wait, both LOCAL and SERVER reach the same
    /// success notice, whose OK reloads through ReStart.
    /// </summary>
    private IEnumerator DataSelectProc()
    {
        // yield return null resumes on the next frame. Until SetSelectData supplies a value other
        // than NONE, the coroutine keeps waiting here.
        while(_selectData == SELECT_DATA.NONE)
            yield return null;

        switch(_selectData)
        {
            case SELECT_DATA.LOCAL:
                break;
            
            case SELECT_DATA.SERVER:
                break;
        }
        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_TITLE_DOTICE),
			SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(TEXT.POPUP_MESSAGE_SYNC_SUCCESS_FACEBOOK_LOGIN), BUTTON_KIND.OK, null, null, ok=>{ ReStart(); }, null);
    }

    /// <summary>
    /// Clears every close handler registered with the popup manager, then loads the Stage scene.
    /// Every path through the Facebook chain that reaches the success notice ends here.
    /// </summary>
    private void ReStart()
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();
        SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Stage", null, false);
    }

    /// <summary>
    /// Called from Open. Once the server is logged in, this check is false, so reopening the popup
    /// does not start the chain again.
    /// </summary>
    private void FacebookLoginCheck()
    {
        // A Facebook session not yet linked to a server account is linked when settings open.
        if (SingletonMonoBehaviour<FacebookManager>.Instance._isFacebookLogedIn && !SingletonMonoBehaviour<NetworkManager>.Instance.IsServerLoggedIn)
            FacebookLoginCallBack(true);
    }

    private void FacebookLogOut()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
