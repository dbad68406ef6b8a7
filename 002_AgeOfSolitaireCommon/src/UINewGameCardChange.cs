/*
 * Runs the popup that ends the current deal and starts a new one in the other game kind, toggling
 * StageManager's kind between ONE and THREE. Open lays out the popup based on two checks: whether
 * the player owns the card-switch item or the no-banner option, and whether an ad is ready. A
 * click goes through ClickNewGameCardChange, which may ask to confirm the winning streak, and then
 * ClickNewGameCardChangeWinningStrek, which proceeds at once or waits for AdsManager.ShowAds.
 * StartNewGameCardChange performs the switch, saves and closes the popup, then restarts play
 * through StartNewGameCardChangeAction, possibly after an early-points coroutine.
 */
using UnityEngine;
using AgeOfSolitaireCommon;

public class UINewGameCardChange : SingletonMonoBehaviour<UINewGameCardChange>
{
    public GameObject _popup;

    public UILabel _content;
    public UISprite _adIcon;
    public UIButtonClick _newGameAdBtn;
    public GameObject _noAdObj;
    public Transform _newGameLabelTr;

    /// <summary>
    /// Local positions for the new-game label. Index 0 is used when the ad icon is hidden. Index 1
    /// moves the label 35.1 units right, beside the shown ad icon.
    /// </summary>
    Vector3[] _newGameLabelPos = new Vector3[] { new Vector3(0f, -3.8f, 0f), new Vector3(35.1f, -3.8f, 0f) };


    /// <summary>
    /// Reused buffer for the streak warning text; ClickNewGameCardChange clears it by setting
    /// Length to 0 before each use.
    /// </summary>
    System.Text.StringBuilder _sb = new System.Text.StringBuilder();
    /// <summary>
    /// Cleared by every Open and set true only when StartNewGameCardChange actually performs the
    /// switch, so other code can tell whether the last opening of this popup ended in a new game.
    /// </summary>
    public bool _isNewGameCardChange { get; private set; }

    public void Open()
    {
        // Particle effects stay off while the popup is up; both Close and CloseFunc switch them
        // back on.
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.POPUP);
        InitIsNewGameChange();
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.POPUP);

		// CloseFunc is handed to MessagePopupManager here; Close calls DeleteCloseFunc when the
		// popup is closed from inside this class.
		SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
        _popup.SetActive(true);

        // The number inserted into message 30 is 3 when the current game kind's underlying value
        // is 0, and 1 otherwise.
        _content.text = string.Format(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(30), (int)SingletonMonoBehaviour<StageManager>.Instance._gameKind == 0 ? 3 : 1);

        // Owning the card-switch item or the no-banner option means no ad is needed, so the ad
        // icon and no-ad notice are hidden and the label takes position 0.
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem || SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _noAdObj.SetActive(false);
            _adIcon.enabled = false;

            _newGameLabelTr.localPosition = _newGameLabelPos[0];
        }
        else
        {
            _adIcon.enabled = true;
            _newGameLabelTr.localPosition = _newGameLabelPos[1];

            // Without a ready ad, connectivity decides. Online, the button is replaced by the
            // no-ad object. Offline, the button stays, so a click reaches the default branch of
            // ClickNewGameCardChangeWinningStrek, which pops message 91.
            if (SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
            {
                _newGameAdBtn.SetActive(true);
                _noAdObj.SetActive(false);
            }
            else
            {
                NetworkReachability reachability = Application.internetReachability;
                switch (reachability)
                {
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                    case NetworkReachability.ReachableViaLocalAreaNetwork:
                        _newGameAdBtn.SetActive(false);
                        _noAdObj.SetActive(true);
                        break;
                    default:
                        _newGameAdBtn.SetActive(true);
                        _noAdObj.SetActive(false);
                        break;
                }  
            }
        }

    }

    public void InitIsNewGameChange()
    { 
        _isNewGameCardChange = false;
    }

    /// <summary>
    /// Button handler. A confirmation is shown only when the streak is above 0 and the player has
    /// the item or the no-banner option. The popup's bool result is passed on as the flag that
    /// decides whether the streak is reset. In every other case the flow continues with false,
    /// leaving the streak as it is.
    /// </summary>
    void ClickNewGameCardChange(string param)
    {
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint > 0)
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem || SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
            {
                _sb.Length = 0;
                // A streak of exactly 1 uses message 78 with message 28 filled in twice. Larger
                // streaks use message 76 with message 28, the streak count, then message 28 again;
                // for example, streak 4 puts 4 in the second slot.
                if (SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint == 1)
                {
                    _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(78), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28));
                }
                else
                {
                    _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(76), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint, SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(28));
                }
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                                                                    _sb.ToString(),
                                                                        BUTTON_KIND.OK_CANCEL, ClickNewGameCardChangeWinningStrek);
                // Returning here keeps the switch from starting before the confirmation is
                // answered; the popup callback continues the flow.
                return;
            }
        }
        ClickNewGameCardChangeWinningStrek(false);

    }

	/// <summary>
	/// Checks ad availability, optionally resets the winning streak, then starts the switch at once
	/// or after an ad. Example with value true and the item owned, streak 4: the streak is reset,
	/// the daily streak point is set to 0, play info is saved, and StartNewGameCardChange runs.
	/// </summary>
	void ClickNewGameCardChangeWinningStrek(bool value)
	{
        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem || SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
        }
        else
        {
            // Online without a ready ad, the popup swaps to the no-ad object and stops. Offline,
            // it shows message 91 and stops. Online with an ad ready, it falls through to the
            // reset and ShowAds below.
            NetworkReachability reachability = Application.internetReachability;
            switch (reachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    if (!SingletonMonoBehaviour<AdsManager>.Instance.GetAdReady())
                    {
                        _newGameAdBtn.SetActive(false);
                        _noAdObj.SetActive(true);
                        return;
                    }
                    break;
                default:
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                        SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(91),
                        BUTTON_KIND.OK);
                    return;
            }
        }

        // 연승 포인트 초기화
        if (value)
        {
            SingletonMonoBehaviour<GameManager>.Instance._playData.InitWinningStreak();
            // 연승랭킹 일일점수 수정
            SingletonMonoBehaviour<GameManager>.Instance._playData.SetDailyWiningStreakPoint(0);
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        }

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isCardSwitchItem || SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            StartNewGameCardChange();
        }
        else
        {
            // The switch starts only on a true ad result; on false nothing happens, and the popup
            // stays open with the game status still POPUP.
            SingletonMonoBehaviour<AdsManager>.Instance.ShowAds((result) =>
                                                            {
                                                                if (result)
                                                                {
                                                                    StartNewGameCardChange();
                                                                }
                                                                else
                                                                {
                                                                    
                                                                }
                                                            });
        }



	}

    /// <summary>
    /// Only the ONE and THREE kinds are toggled; any other game kind is left unchanged, but it is
    /// still saved and the popup still closes.
    /// </summary>
    void StartNewGameCardChange()
    {
        // The current game is given up only once the switch goes ahead.
        SingletonMonoBehaviour<StageManager>.Instance.SetGameGiveUp(true);
        //모드 바꿔줌
        SingletonMonoBehaviour<GameManager>.Instance._doublePointCount++;
        _isNewGameCardChange = true;
        SingletonMonoBehaviour<AdmobManager>.Instance._preAdsShow = true;
		switch (SingletonMonoBehaviour<StageManager>.Instance._gameKind)
		{
			case GAME_KIND.ONE:
				SingletonMonoBehaviour<StageManager>.Instance._gameKind = GAME_KIND.THREE;
				break;
			case GAME_KIND.THREE:
				SingletonMonoBehaviour<StageManager>.Instance._gameKind = GAME_KIND.ONE;
				break;
		}
        // The mode info and saved play data are updated after the toggle, so both hold the new
        // kind before the restart.
        SingletonMonoBehaviour<IngameUIController>.Instance.SetGameModeInfo();
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetGameKind(SingletonMonoBehaviour<StageManager>.Instance._gameKind);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        // Close runs before the score handling, so the game status is already PLAY and the popup
        // hidden when EarlyPointProc or the restart begins.
        Close(string.Empty);

        // When the age is cleared, the current points can become the best score: best 1200 with
        // points 1500 stores 1500 and saves, then the restart runs at once. Otherwise positive
        // points first go through EarlyPointProc, with StartNewGameCardChangeAction as its
        // callback. Zero or negative points restart at once.
        if (SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
        {
            if (SingletonMonoBehaviour<GameManager>.Instance._playData._bestScore < SingletonMonoBehaviour<StageManager>.Instance._point)
            {
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetBestScore(SingletonMonoBehaviour<StageManager>.Instance._point);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            }
            StartNewGameCardChangeAction(true);
        }
        else
        {
            if (SingletonMonoBehaviour<StageManager>.Instance._point > 0)
            {
                // The coroutine is started on this component, so it runs under this object's
                // lifetime rather than IngameUIController's.
                StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointProc(StartNewGameCardChangeAction, false, false));
            }
            else
            {
                StartNewGameCardChangeAction(true);
            }
        }        
    }

    /// <summary>
    /// Final restart step. It brightens the current age if there is one. If IngameUIController
    /// reports the age cleared, it runs the age-complete coroutine; otherwise it restarts the cards
    /// through CardManager.
    /// </summary>
    void StartNewGameCardChangeAction(bool value)
    {
        if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge)
        {
            SingletonMonoBehaviour<UIVillage>.Instance._currentAge.SetBrightColor();
        }

        if (SingletonMonoBehaviour<IngameUIController>.Instance._isAgeClear)
        {
            StartCoroutine(SingletonMonoBehaviour<IngameUIController>.Instance.EarlyPointAgeCompletePorc());
        }
        else
        {
            SingletonMonoBehaviour<CardManager>.Instance.ReStart();
            
        }        
    }



	/// <summary>
	/// Callback registered with MessagePopupManager in Open; unlike Close, it does not call
	/// DeleteCloseFunc itself.
	/// </summary>
	void CloseFunc(bool value)
	{
		SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.PLAY);
		_popup.SetActive(false);

        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
	}

	/// <summary>
	/// Used by StartNewGameCardChange and takes a string parameter like the click handlers. It
	/// calls DeleteCloseFunc before hiding the popup and restoring PLAY status.
	/// </summary>
	void Close(string param)
	{
		SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.PLAY);

		SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
		_popup.SetActive(false);

        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

        
	}

}
