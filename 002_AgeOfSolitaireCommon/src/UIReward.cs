/*
 * Shows a reward popup for the daily mission or a winning streak and grants the reward when it is
 * claimed. Open fills the labels from counts in FireBaseDatabaseManager, saves the game status it
 * replaces and sets POPUP. ClickReward adds the same count of hint, undo and shuffle items to play
 * data, saves locally, then calls UpdateItem. Only UpdateItem's outcome, success or a dismissed
 * error, closes the popup and restores the saved status, so the popup stays open while that
 * request is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using AgeOfSolitaireCommon;

public class UIReward : SingletonMonoBehaviour<UIReward>
{
    public GameObject _popup;
    public UILabel _title;
    public UILabel[] _itemCount;

    /// <summary>
    /// Set by Open and read by ClickReward to choose which reward to grant.
    /// </summary>
    REWARD_KIND _kind;
    /// <summary>
    /// Status to restore on close; NONE means nothing is saved yet.
    /// </summary>
    GAME_STATUS _preStatus;

    Dictionary<EITEM_TYPE, int> _rewardDictionary = new Dictionary<EITEM_TYPE, int>();

    protected override void Awake()
    {
        base.Awake();
    }

    public void Open(REWARD_KIND kind)
    {
        _kind = kind;
        string count = string.Empty;

        // The same count text goes on every item label; a count of 1500 shows "X 1,500". Kinds
        // other than these two leave the labels and title as they were.
        switch (kind)
        {
            case REWARD_KIND.DAILY_MISSION:
                count = string.Format("X {0:#,##0}", SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyMissionRewardCount);
                for (int i = 0; i < _itemCount.Length; i++)
                {
                    _itemCount[i].text = count;
                }
                _title.text =  SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(103);
                break;
            case REWARD_KIND.WINS_IN_A_ROWS:
                count = string.Format("X {0:#,##0}", SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowRewardCount);
                for (int i = 0; i < _itemCount.Length; i++)
                {
                    _itemCount[i].text = count;
                }
                // Message 80 receives the current winning streak, so a streak of 5 puts 5 into its
                // first slot.
                _title.text =  string.Format( SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(80), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
                break;
        }

        SingletonMonoBehaviour<IngameUIController>.Instance._colorPaper.Play();

        // The status is captured only when none is saved, so opening again before closing keeps
        // the original status instead of POPUP. If the status is PLAY before the first Open, PLAY
        // stays saved through a second Open.
        if (_preStatus == GAME_STATUS.NONE)
        {
            _preStatus = SingletonMonoBehaviour<StageManager>.Instance._gameStatus;
        }
        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(GAME_STATUS.POPUP);

        _popup.SetActive(true);

        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);
    }

    /// <summary>
    /// Button handler. The daily-mission branch also marks the reward as taken, refreshes the
    /// mission UI, hides the mission icon and starts DailyMissionUpdate, which runs separately from
    /// UpdateItem. The streak branch only grants items and sends its event.
    /// </summary>
    void ClickReward(string param)
    {
        switch (_kind)
        {
            case REWARD_KIND.DAILY_MISSION:
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyMissionRewardCount);
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyMissionRewardCount);
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._dailyMissionRewardCount);

                SingletonMonoBehaviour<GameManager>.Instance._playData.SetGetRewardDailyMission(true);
                SingletonMonoBehaviour<UIDailyMission>.Instance.RefreshDailyMissionValue();

                SingletonMonoBehaviour<IngameUIController>.Instance.OffMissionIcon();

                DailyMissionUpdate();

                SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.DAILYMISSION);
                break;
            case REWARD_KIND.WINS_IN_A_ROWS:
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowRewardCount);
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowRewardCount);
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._winsInARowRewardCount);

                SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.WINSINAROW);
                break;
        }
        // Both branches end by refreshing the three item counters in the game UI and saving before
        // UpdateItem is sent.
        SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        // 서버에 아이템 업데이트
        UpdateItem();
    }

    /// <summary>
    /// Sends item data to the server. On success, the server's item info replaces the local values,
    /// the UI and save are refreshed, and the popup is closed.
    /// </summary>
    void UpdateItem()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem((result, data) =>
            {
                if (result)
                {
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo(data.cItemInfo);
                    SingletonMonoBehaviour<IngameUIController>.Instance.RefreshAllItem();
                    SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

                    // Closing restores the saved status and clears _preStatus to NONE, so the next
                    // Open captures a fresh status.
                    _popup.SetActive(false);
					SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(_preStatus);
					_preStatus = GAME_STATUS.NONE;

                    SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

                    // A full-screen ad follows the close only when FireBaseDatabaseManager's
                    // _isDailyMissionFullbanner is set.
                    if(SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._isDailyMissionFullbanner)
                    {
                        SingletonMonoBehaviour<AdsManager>.Instance.ShowFullBanner(false);
                    }
                }
                else
                {
                    // On failure, an error popup shows the message for the server's error code and
                    // offers two outcomes. One callback closes the reward popup as on success but
                    // keeps the locally granted counts instead of the server's values. The other
                    // calls UpdateItem again and can repeat for as long as the request fails.
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                                                                    SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(data.ErrorCode),
                                                                    BUTTON_KIND.OK_RETRY, null, (no) =>
                                                                    {
                                                        _popup.SetActive(false);
                                                        SingletonMonoBehaviour<StageManager>.Instance.SetGameStatus(_preStatus);
                                                        _preStatus = GAME_STATUS.NONE;

                                                        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

                                                        if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._isDailyMissionFullbanner)
                                                        {
                                                            SingletonMonoBehaviour<AdsManager>.Instance.ShowFullBanner(false);
                                                        }
                                                    }, null, (yes) =>
                                                                        {
                                                                            UpdateItem();
                                                                        });
                }
            });

    }

    /// <summary>
    /// Reports the daily mission to the server. Success needs no action; failure shows an OK_RETRY
    /// popup whose retry callback repeats the request. It never touches the reward popup or the
    /// game status.
    /// </summary>
    void DailyMissionUpdate()
    {
        SingletonMonoBehaviour<NetworkManager>.Instance.DailyMission((result, data) =>
                {
                    if (result)
                    {
                    }
                    else
                    {
                        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                                                                                            SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(data.ErrorCode),
                                                                                            BUTTON_KIND.OK_RETRY, null, null, null, (retry) =>
                                                                                            {
                                                                                                DailyMissionUpdate();
                                                                                            });
                    }
                }
        );

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
