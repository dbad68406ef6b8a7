/*
 * Runs the lobby popup for a staged card event and its reward flow. Progress runs through stages
 * grouped into five-stage sections, with a present box for each section and a row of hearts in the
 * top panel. OpenPopup shows the map from the lobby, and ClickStart hides it and starts a game
 * through EventCardManager. ReOpen runs after a game: it redraws the map with a particle effect
 * and then either animates the box and opens the reward popup, or goes straight to OpenEventEnd.
 * ClickRewardItem grants the items and syncs them with the server, retrying on failure, before
 * finishing through OpenEventEnd.
 */
using UnityEngine;
using System.Collections;

public class UIEvent : SingletonMonoBehaviour<UIEvent>
{
    public GameObject _popup;
    public GameObject _cardPanel;
    public GameObject _eventCardPanel;
    public GameObject _eventEndPopup;
    public GameObject _eventBg;

    UIPanel _panel;
    /// <summary>
    /// Remembers whether the best-score object was visible when OpenPopup ran, so the close paths
    /// turn it back on only in that case.
    /// </summary>
    bool _preBestScoreActive = false;

    /// <summary>
    /// The three slots match the EventHeart/1..3 objects that Awake looks up; index 0 is heart 1.
    /// </summary>
    private UISprite[] _eventHeartsBack = new UISprite[3];
    private UISprite[] _eventHearts = new UISprite[3];
    private Animation[] _eventHeartsAni = new Animation[3];

    public GameObject[] _stageClearObj;
    public UISprite[] _stageBgSprs;
    public UISprite[] _bgSprs;
    public UISprite[] _arrows;
    public TweenAlpha[] _arrowTween;
    public UISprite[] _presentBoxes;
    /// <summary>
    /// Built in Awake with one Animation per entry of _presentBoxes, so the two arrays share
    /// indices.
    /// </summary>
    private Animation[] _presentBoxAni;

    public GameObject _complete;
    public GameObject _playBtnObj;
    public UIButtonClick _playBtn;
    public UILabel _timeLabel;

    public GameObject _rewardPopup;
    public Transform[] _itemTrs;
    public UILabel[] _itemLabels;

    /// <summary>
    /// Keeps the pulsing tween of the current stage so the next CheckSprite can stop it before it
    /// starts a pulse on the new current stage.
    /// </summary>
    TweenAlpha _stageTweenAlpha;
    /// <summary>
    /// Counts the hearts currently drawn as filled. ClickStart sets it to 3, and each InitHeart
    /// call moves it one step toward the event's CPoint.
    /// </summary>
    int _heartIndex = 0;

    /// <summary>
    /// Indexed by section: box i shows its open sprite once stage 5*(i+1) is reached, and the
    /// closed one before that.
    /// </summary>
    private string[] _boxCloseName = new string[5]
    {
        "reward_1",
        "reward_2",
        "reward_3",
        "reward_4",
        "reward_5"
    };

    private string[] _boxOpenName = new string[5]
    {
        "reward_1_1",
        "reward_2_1",
        "reward_3_1",
        "reward_4_1",
        "reward_5_1"
    };

    /// <summary>
    /// Index 0 colours locked stages and sections, 1 colours cleared ones, and 2 colours the
    /// current stage.
    /// </summary>
    private Color[] _bgColors = new Color[3]
    {
        new Color(167/255f, 167 / 255f, 167 / 255f, 1),
        new Color(52/255f, 205/255f, 186/255f, 1),
        new Color(12/255f, 117/255f, 218/255f, 1)
    };

    /// <summary>
    /// Slot positions for the reward items; four slots are used when the time bonus is shown and
    /// three otherwise (_threeItem).
    /// </summary>
    private Vector3[] _fourItem = new Vector3[4]
    {
        new Vector3(-180, 31.7f, 0),
        new Vector3(-60, 31.7f, 0),
        new Vector3(60, 31.7f, 0),
        new Vector3(180, 31.7f, 0)
    };

    private Vector3[] _threeItem = new Vector3[3]
    {
        new Vector3(-120, 31.7f, 0),
        new Vector3(0, 31.7f, 0),
        new Vector3(120, 31.7f, 0)
    };

    public ParticleSystem _stageParticle;
    /// <summary>
    /// ReOpen sets this so that the next CheckSprite plays the particle and success sound on the
    /// current stage once, then clears it.
    /// </summary>
    private bool _isReOpen = false;

    /// <summary>
    /// Index 0 removes a heart and index 1 fills one; InitHeart picks between them.
    /// </summary>
    private string[] _heartAniName = new string[2]
    {
        "HP_minus",
        "HP_plus"
    };

    /// <summary>
    /// The hearts are found by absolute paths under UI Root/TopInfoPanel, so those objects must
    /// exist when this Awake runs; otherwise Find returns null and GetComponent throws.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _panel = transform.GetComponent<UIPanel>();
        _eventHeartsBack[0] = GameObject.Find("UI Root/TopInfoPanel/EventHeart/1").GetComponent<UISprite>();
        _eventHeartsBack[1] = GameObject.Find("UI Root/TopInfoPanel/EventHeart/2").GetComponent<UISprite>();
        _eventHeartsBack[2] = GameObject.Find("UI Root/TopInfoPanel/EventHeart/3").GetComponent<UISprite>();
        _eventHearts[0] = GameObject.Find("UI Root/TopInfoPanel/EventHeart/1/In").GetComponent<UISprite>();
        _eventHearts[1] = GameObject.Find("UI Root/TopInfoPanel/EventHeart/2/In").GetComponent<UISprite>();
        _eventHearts[2] = GameObject.Find("UI Root/TopInfoPanel/EventHeart/3/In").GetComponent<UISprite>();
        _eventHeartsAni[0] = _eventHearts[0].GetComponent<Animation>();
        _eventHeartsAni[1] = _eventHearts[1].GetComponent<Animation>();
        _eventHeartsAni[2] = _eventHearts[2].GetComponent<Animation>();

        OffHeart();

        _presentBoxAni = new Animation[_presentBoxes.Length];
        for (int i = 0; i < _presentBoxes.Length; ++i)
        {
            _presentBoxAni[i] = _presentBoxes[i].GetComponent<Animation>();
        }
    }

    public void OffHeart()
    {
        for (int i = 0; i < _eventHeartsBack.Length; ++i)
        {
            _eventHeartsBack[i].enabled = false;
            _eventHearts[i].enabled = false;
        }
    }

    /// <summary>
    /// Shows the heart backgrounds and then animates at most one heart per call toward the event's
    /// CPoint, returning that CPoint. If they are equal, all three fills are enabled and play
    /// HP_plus. Example: _heartIndex 3 and CPoint 2 decrement the index to 2 and play HP_minus on
    /// heart[2]. With _heartIndex 1 and CPoint 2, heart[1] plays HP_plus and the index becomes 2.
    /// </summary>
    public int InitHeart()
    {
        for (int i = 0; i < _eventHeartsBack.Length; ++i)
        {
            _eventHeartsBack[i].enabled = true;
            
        }
        int currentEventCPoint = GameManager.Instance._playData.GetCurrentEventInfo().i32CPoint;
        if (_heartIndex == currentEventCPoint)
        {
            for (int i = 0; i < _eventHeartsAni.Length; ++i)
            {
                _eventHearts[i].enabled = true;
                _eventHeartsAni[i].Play(_heartAniName[1]);
            }
        }
        else if(_heartIndex > currentEventCPoint)
        {
            // Decrement comes first because heart n lives at index n-1.
            _heartIndex--;
            _eventHeartsAni[_heartIndex].Play(_heartAniName[0]);
        }
        else
        {
            _eventHeartsAni[_heartIndex].Play(_heartAniName[1]);
            _heartIndex++;
        }

        return currentEventCPoint;
    }

    public void SetTimeLabel(string time)
    {
        _timeLabel.text = time;
    }

    /// <summary>
    /// Registers CloseFunc with MessagePopupManager, which ClickClose removes again, and puts the
    /// game in POPUP status with the event BGM.
    /// </summary>
    public void OpenPopup(string param)
    {
        IngameUIController.Instance.SwitchEventIcon(false);
        SoundManager.Instance.PlayBGM(BGMCLIP.EVENTBGM, true);
        StageManager.Instance.SetGameStatus(GAME_STATUS.POPUP);
        MessagePopupManager.Instance.AddCloseFunc(CloseFunc);
        _popup.SetActive(true);
        _eventBg.SetActive(true);
        UIVillage.Instance.SwitchParticleEffectAllAge(false);

        // Snapshot taken before hiding, so the close paths can restore the lobby state.
        _preBestScoreActive = IngameUIController.Instance._bestScoreObj.activeSelf;
        if (_preBestScoreActive)
        {
            IngameUIController.Instance.SwitchBestScore(false);
        }

        CheckSprite();
    }

    /// <summary>
    /// Redraws the whole map from i32StageID. Example with stage 12: boxes 0 and 1 are open (5 and
    /// 10 ≤ 12). Stage backgrounds 0..11 are cleared, 12 pulses as current, and the rest are grey.
    /// 12/5 = 2 colours sections 0..2, pulses arrow 2 and marks sections 0 and 1 cleared.
    /// </summary>
    private void CheckSprite()
    {
        int stageId = GameManager.Instance._playData._eventInfo.i32StageID;
        for (int i = 0; i < _presentBoxes.Length; ++i)
        {
            int checkStageId = i * 5 + 5;
            if (checkStageId <= stageId)
            {
                _presentBoxes[i].spriteName = _boxOpenName[i];
            }
            else
            {
                _presentBoxes[i].spriteName = _boxCloseName[i];
            }
            _presentBoxes[i].MakePixelPerfect();
        }

        // Stops the previous pulse so only one stage background pulses.
        if (null != _stageTweenAlpha)
            _stageTweenAlpha.enabled = false;
        for (int i = 0; i < _stageBgSprs.Length; ++i)
        {
            if (i < stageId)
            {
                _stageBgSprs[i].color = _bgColors[1];
            }
            else if(i == stageId)
            {
                _stageBgSprs[i].color = _bgColors[2];
                // Fades alpha between 0.5 and 1 over one second, repeating in ping-pong.
                _stageTweenAlpha = TweenAlpha.Begin(_stageBgSprs[i].gameObject, 1.0f, 1.0f);
                _stageTweenAlpha.from = 0.5f;
                _stageTweenAlpha.style = UITweener.Style.PingPong;
                if(_isReOpen)
                {
                    _stageParticle.transform.position = _stageBgSprs[i].transform.position;
                    _stageParticle.Play();
                    SoundManager.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.EVENTSUCCESS);
                    _isReOpen = false;
                }
            }
            else
            {
                _stageBgSprs[i].color = _bgColors[0];
            }
        }

        // The stage becomes a section index here; the completion check below reads i32StageID
        // again and does not use this value.
        stageId /= 5;
        for (int i = 0; i < _bgSprs.Length; ++i)
        {
            if (i <= stageId)
            {
                _bgSprs[i].color = _bgColors[1];
                // Section 4 takes part in colouring but is skipped for arrows.
                if (i != 4)
                {
                    _arrows[i].color = _bgColors[1];
                    if(i == stageId)
                    {
                        _arrowTween[i].PlayForward();
                    }
                    else
                    {
                        _arrowTween[i].enabled = false;
                    }
                }
            }
            else
            {
                _bgSprs[i].color = _bgColors[0];
                if (i != 4)
                {
                    _arrows[i].color = _bgColors[0];
                    _arrowTween[i].enabled = false;
                }
            }

            // A section shows its clear mark only when it lies strictly before the current
            // section.
            if(i < stageId)
            {
                _stageClearObj[i].SetActive(true);
            }
            else
            {
                _stageClearObj[i].SetActive(false);
            }
        }

        // Stage 25 means all five sections are done, so the play button is swapped for the
        // completion object.
        if(GameManager.Instance._playData._eventInfo.i32StageID >= 25)
        {
            _complete.SetActive(true);
            _playBtnObj.SetActive(false);
        }
        else
        {
            _complete.SetActive(false);
            _playBtnObj.SetActive(true);
        }
    }

    /// <summary>
    /// Entry point after an event game ends. _isReOpen is set before CheckSprite so the
    /// current-stage effect plays on this redraw.
    /// </summary>
    public void ReOpen()
    {
		if(GameManager.Instance.IsDoublePoint() == true)
			IngameUIController.Instance.SwitchDoublePoint(true);

        IngameUIController.Instance.CheckSnowCollision(false);
        StageManager.Instance.SetGameStatus(GAME_STATUS.POPUP);
        _cardPanel.SetActive(true);
        _eventCardPanel.SetActive(false);
        MessagePopupManager.Instance.AddCloseFunc(CloseFunc);
        _popup.SetActive(true);
        IngameUIController.Instance.SwitchBottomButtons(true);
        IngameUIController.Instance.SwitchEventPauseBtn(false);
        IngameUIController.Instance.SwitchEventTitleObj(false);
        _isReOpen = true;
        CheckSprite();

        // A reward runs only when the game was cleared with items to grant. stage/5 - 1 is the box
        // just earned (stage 10 gives box 1). It is set back to its closed sprite so the coroutine
        // can animate it opening.
        if(EventCardManager.Instance._isClear == true && EventCardManager.Instance._setItemCount > 0)
        {
            int index = GameManager.Instance._playData._eventInfo.i32StageID / 5 - 1;
            _presentBoxes[index].spriteName = _boxCloseName[index];
            _presentBoxes[index].MakePixelPerfect();
            StartCoroutine(RewardPopupOpenProc());
        }
        else
        {
            OpenEventEnd();
        }

       
    }

    /// <summary>
    /// Blocks clicks and escape during a one-second wait (scaled by Time.deltaTime) and the box
    /// animation. It then shows the open sprite, unblocks input and opens the reward popup.
    /// </summary>
    private IEnumerator RewardPopupOpenProc()
    {
        GameManager.Instance.SetCanClick(false);
        GameManager.Instance.SetCanEsc(false);
        float elapsed = 0f;
        while (elapsed < 1.0f)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        int index = GameManager.Instance._playData._eventInfo.i32StageID / 5 - 1;
        _presentBoxAni[index].Play();
        while(_presentBoxAni[index].isPlaying)
        {
            yield return null;
        }
        _presentBoxes[index].spriteName = _boxOpenName[index];
        _presentBoxes[index].MakePixelPerfect();
        GameManager.Instance.SetCanClick(true);
        GameManager.Instance.SetCanEsc(true);
        OpenRewardPopup();
    }

    /// <summary>
    /// When the stage is a multiple of 5 (a new section, including stage 0), EVENT_ADS_COUNT is
    /// reset to 3. Hearts start full at 3 for InitHeart.
    /// </summary>
    void ClickStart(string param)
    {
        if (GameManager.Instance._playData._eventInfo.i32StageID % 5 == 0)
        {
            EncryptedPlayerPrefs.SetInt("EVENT_ADS_COUNT", 3);
        }

        IngameUIController.Instance.SwitchDoublePoint(false);
        _heartIndex = 3;
        _cardPanel.SetActive(false);
        _eventCardPanel.SetActive(true);
        // The non-empty argument makes ClickClose skip the lobby restoration. ClickClose also
        // hides _eventBg, so the next line turns it back on.
        ClickClose("GameStart");
        _eventBg.SetActive(true);
        IngameUIController.Instance.OffBottomButtonsForEvent();
        UIVillage.Instance.SwitchParticleEffectAllAge(false);
        EventCardManager.Instance.GameStart();
    }

    /// <summary>
    /// Close callback run through MessagePopupManager. It restores the same lobby state as
    /// ClickClose's empty-argument path, but it shows the event icon without checking IsEventTime.
    /// </summary>
    void CloseFunc(bool value)
    {
        _popup.SetActive(false);
        _eventBg.SetActive(false);
        StageManager.Instance.SetGameStatus(GAME_STATUS.LOBBY);
        UIVillage.Instance.SwitchParticleEffectAllAge(true);
        if (_preBestScoreActive)
        {
            IngameUIController.Instance.SwitchBestScore(_preBestScoreActive);
        }

        IngameUIController.Instance.OffEventHint();
        UIVillage.Instance.PlayBgm();
        IngameUIController.Instance.SwitchEventIcon(true);
    }

    /// <summary>
    /// Unregisters the close callback first, then hides the popup. Lobby visuals, BGM and the icon
    /// (only while the event runs) come back only for an empty argument; ClickStart passes text to
    /// skip them.
    /// </summary>
    void ClickClose(string param)
    {
        MessagePopupManager.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
        _eventBg.SetActive(false);
        StageManager.Instance.SetGameStatus(GAME_STATUS.LOBBY);
        if (string.IsNullOrEmpty(param))
        {
            UIVillage.Instance.SwitchParticleEffectAllAge(true);
            if (_preBestScoreActive)
            {
                IngameUIController.Instance.SwitchBestScore(_preBestScoreActive);
            }

            IngameUIController.Instance.OffEventHint();
            UIVillage.Instance.PlayBgm();
            if(GameManager.Instance.IsEventTime() == true)
                IngameUIController.Instance.SwitchEventIcon(true);
        }
    }


    /// <summary>
    /// stage/5 selects analytics event 1..5. Stages 15 and 25+ add a fourth 30-minute slot.
    /// strCData stores an end time in ticks, and remaining time is carried over. Example: 10
    /// minutes left gives a new end of now + 40 minutes; an expired or empty value gives now + 30.
    /// The result is saved at once.
    /// </summary>
    private void OpenRewardPopup()
    {
        IngameUIController.Instance._colorPaper.Play();
        GameManager.Instance.SetCanEsc(false);
        _rewardPopup.SetActive(true);
        switch (GameManager.Instance._playData._eventInfo.i32StageID / 5)
        {
            case 1:
                AppsFlyerManager.Instance.SendEvent(APPSFLYER_EVENT.EVENT_1);
                break;
            case 2:
                AppsFlyerManager.Instance.SendEvent(APPSFLYER_EVENT.EVENT_2);
                break;
            case 3:
                AppsFlyerManager.Instance.SendEvent(APPSFLYER_EVENT.EVENT_3);
                break;
            case 4:
                AppsFlyerManager.Instance.SendEvent(APPSFLYER_EVENT.EVENT_4);
                break;
            case 5:
                AppsFlyerManager.Instance.SendEvent(APPSFLYER_EVENT.EVENT_5);
                break;
        }

        if (GameManager.Instance._playData._eventInfo.i32StageID >= 25 ||
            GameManager.Instance._playData._eventInfo.i32StageID == 15)
        {
            _itemTrs[3].gameObject.SetActive(true);

            // The first three slots show the item count and the fourth shows the minutes.
            for (int i = 0; i < 4; ++i)
            {
                _itemTrs[i].localPosition = _fourItem[i];

                if (i != 3)
                {
                    _itemLabels[i].text = string.Format("X {0}", EventCardManager.Instance._setItemCount);
                }
                else
                {
                    _itemLabels[i].text = string.Format("{0}min.", 30);
                }
            }

            //30분 더
            double adjustAppendTime = 0;
            if (!string.IsNullOrEmpty(GameManager.Instance._playData._eventInfo.strCData))
            {
                long alreadyCPoint = GameManager.CultureNumericLong(GameManager.Instance._playData._eventInfo.strCData);
                System.TimeSpan timeSpan = new System.TimeSpan(alreadyCPoint - GameManager.Instance.GetLocalTime().Ticks);
                if (timeSpan.Ticks > 0)
                {
                    adjustAppendTime = timeSpan.TotalMinutes;
                }
            }

            GameManager.Instance._playData._eventInfo.strCData = GameManager.Instance.GetLocalTime().AddMinutes(30 + adjustAppendTime).Ticks.ToString();
            GameManager.Instance._playData.SetEventList(GameManager.Instance._playData._eventInfo);
            GameManager.Instance.SavePlayInfo();
        }
        else
        {
            _itemTrs[3].gameObject.SetActive(false);

            for (int i = 0; i < 3; ++i)
            {
                _itemTrs[i].localPosition = _threeItem[i];
                _itemLabels[i].text = string.Format("X {0}", EventCardManager.Instance._setItemCount);
            }
        }
    }

    /// <summary>
    /// When the event has ended, the end popup appears only if EVENT_KEY exists and is not 2.
    /// ClickEventEnd writes 2, so it shows once, and it never shows without the key. The
    /// double-point UI and timer check are synced in every case.
    /// </summary>
    public void OpenEventEnd()
    {
        
        if (GameManager.Instance.IsEventTime() == false)
        {
            bool open = false;
            if (EncryptedPlayerPrefs.HasKey(GameManager.EVENT_KEY))
            {
                 if (EncryptedPlayerPrefs.GetInt(GameManager.EVENT_KEY) == 2)
                {
                    open = false;
                }
                else
                {
                    open = true;
                }
            }

            if (open)
            {
                GameManager.Instance.SetCanEsc(false);
                _eventEndPopup.SetActive(true);
            }
        }
		
		if(GameManager.Instance.IsDoublePoint() == true)
		{
			IngameUIController.Instance.SwitchDoublePoint(true);
			StageManager.Instance.SetDoublePointTimeCheck(true);
		}
		else
		{
			IngameUIController.Instance.SwitchDoublePoint(false);
			StageManager.Instance.SetDoublePointTimeCheck(false);
		}
    }
    /// <summary>
    /// Marks the end popup as seen by writing 2, restores escape, and closes the event popup
    /// through ClickClose's full lobby path if it is still open.
    /// </summary>
    private void ClickEventEnd(string param)
    {
        IngameUIController.Instance.SwitchEventIcon(false);
        EncryptedPlayerPrefs.SetInt(GameManager.EVENT_KEY, 2);
        GameManager.Instance.SetCanEsc(true);
        _eventEndPopup.SetActive(false);
        if (_popup.activeSelf)
        {
            ClickClose(string.Empty);
        }
        //이벤트가 끝났으므로, 팝업 닫힘
    }

    /// <summary>
    /// Passes _setItemCount to hint, undo and shuffle, refreshes their UI and saves locally. If
    /// strCData holds a time bonus, the event stage syncs first and then chains to UpdateItem;
    /// otherwise only UpdateItem runs.
    /// </summary>
    void ClickRewardItem(string param)
    {
        GameManager.Instance._playData.SetHintItem(EventCardManager.Instance._setItemCount);
        GameManager.Instance._playData.SetUndoItem(EventCardManager.Instance._setItemCount);
        GameManager.Instance._playData.SetShuffleItem(EventCardManager.Instance._setItemCount);
        IngameUIController.Instance.SetHint();
        IngameUIController.Instance.SetUndo();
        IngameUIController.Instance.SetShuffle();
        GameManager.Instance.SavePlayInfo();

        if (string.IsNullOrEmpty(GameManager.Instance._playData._eventInfo.strCData))
        {
            UpdateItem();
        }
        else
        {
            UpdateEvent();
        }
    }

    /// <summary>
    /// On success, adopts the server's item info, closes the reward popup and continues to
    /// OpenEventEnd. On failure it shows message 44: "no" closes and continues without server data,
    /// and "retry" sends a new request.
    /// </summary>
    private void UpdateItem()
    {
        NetworkManager.Instance.UpdateItem((result, value) =>
        {
            if (result == true)
            {
                GameManager.Instance._playData.SetItemInfo(value.cItemInfo);
                IngameUIController.Instance.RefreshAllItem();
                GameManager.Instance.SavePlayInfo();
                GameManager.Instance.SetCanEsc(true);
                _rewardPopup.SetActive(false);
                OpenEventEnd();
            }
            else
            {
                MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(44), MessageManager.Instance.GetErrorMessage(value.ErrorCode)
                    , BUTTON_KIND.YESNORETRY, null, (no) =>
                {
                    GameManager.Instance.SetCanEsc(true);
                    _rewardPopup.SetActive(false);
                    OpenEventEnd();
                }, null, (retry) =>
                {
                    UpdateItem();
                });
            }
        });
    }

    /// <summary>
    /// Success chains to UpdateItem. "no" also moves on to UpdateItem, so items still sync when the
    /// stage update is abandoned, and "retry" repeats the stage update.
    /// </summary>
    private void UpdateEvent()
    {
        NetworkManager.Instance.UpdateEventStage((result, value) =>
        {
            if (result == true)
            {
                UpdateItem();
            }
            else
            {
                MessagePopupManager.Instance.PopupMessage(MessageManager.Instance.GetMessage(44), MessageManager.Instance.GetErrorMessage(value.ErrorCode)
                    , BUTTON_KIND.YESNORETRY, null, (no) =>
                {
                    UpdateItem();
                }, null, (retry) =>
                {
                    UpdateEvent();
                });
            }
        });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
