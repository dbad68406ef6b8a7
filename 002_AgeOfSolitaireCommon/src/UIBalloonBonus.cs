/*
 * Shows a popup for a balloon bonus of hint, undo or shuffle items and grants the bonus when OK is
 * pressed or when the popup manager's close callback fires. Open stores the kind and count,
 * registers CloseFunc with MessagePopupManager, and fills in the sprite and label. ClickOk and
 * CloseFunc each add the items to local play data once, guarded by _isReward, then save and ask
 * NetworkManager to sync. If the sync fails, an error popup offers a retry that re-enters the same
 * method, and the guard stops the items from being added a second time. Particle effects for all
 * ages stay off while the popup is open.
 */
using AgeOfSolitaireCommon;
using System.Text;
using UnityEngine;
using WebProtocol.Common;

public class UIBalloonBonus : SingletonMonoBehaviour<UIBalloonBonus>
{
    public GameObject _popup;
    public UISprite _itemSpr;
    public UILabel _itemLabel;
    /// <summary>
    /// Holds a BALLOON_KIND value cast to int. Any other value leaves the label empty, keeps the
    /// previous sprite and grants nothing.
    /// </summary>
    int _kind;
    /// <summary>
    /// Amount to grant; for shuffle it holds the capped value set in Open.
    /// </summary>
    int _count;
    private StringBuilder _sb = new StringBuilder();
    /// <summary>
    /// Indexed by hand in the same order as the switch cases: hint, undo, shuffle.
    /// </summary>
    string[] _itemSprNames = { "DailyHint", "DailyUndo", "DailyShuffle" };
    /// <summary>
    /// True once the items have been added locally. Open resets it, so each opened popup grants
    /// exactly one time.
    /// </summary>
    bool _isReward = false;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Open(int kind, int count)
    {
        _isReward = false;
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);
        _kind = kind;
        _count = count;
        // Registering CloseFunc means the bonus is still granted if the popup is closed through
        // the popup manager instead of OK.
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
        // Setting Length to 0 empties the reused builder without allocating a new one.
        _sb.Length = 0;
        switch (_kind)
        {
            case (int)BALLOON_KIND.HINT:
                // The label is the count followed by the item text; a count of 3 gives "3 " plus
                // message 24.
                _sb.AppendFormat("{0} {1}", _count, SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(24));
                _itemSpr.spriteName = _itemSprNames[0];
                break;
            case (int)BALLOON_KIND.UNDO:
                _sb.AppendFormat("{0} {1}", _count, SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(25));
                _itemSpr.spriteName = _itemSprNames[1];
                break;
            case (int)BALLOON_KIND.SHUFFLE:
                // Shuffle is capped at 2: a count of 5 becomes 2 and a count of 1 stays 1. Because
                // _count is overwritten here, the capped amount is also what gets granted.
                _count = Mathf.Min(_count, 2);
                _sb.AppendFormat("{0} {1}", _count, SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(65));
                _itemSpr.spriteName = _itemSprNames[2];
                break;
        }
        _itemLabel.text = _sb.ToString();
        _popup.SetActive(true);
    }

    private void ClickOk(string param)
    {
        // The guard keeps a retry from adding the items again; a retry only repeats the server
        // sync.
        if (!_isReward)
        {
            switch (_kind)
            {
                case (int)BALLOON_KIND.HINT:
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(_count);
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
                    break;
                case (int)BALLOON_KIND.UNDO:
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(_count);
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();
                    break;
                case (int)BALLOON_KIND.SHUFFLE:
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(_count);
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();
                    break;
            }
            // Saves the local grant before the network call, so the items persist whether or not
            // the sync succeeds.
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            _isReward = true;
        }
        // The callback receives a success flag and a response object that carries ErrorCode and
        // cItemInfo.
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem((result, value) =>
        {
            if (result)
            {
                SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
                // Removes the close callback registered in Open before hiding the popup.
                SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
                _popup.SetActive(false);
                SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.BALLOON_REWARD);
            }
            else
            {
                // Shows message 44 with the server error text. OK closes the popup and keeps the
                // locally granted items, while retry calls ClickOk again with an empty param.
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                                                                                    SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode), BUTTON_KIND.OK, null, (no) =>
                                                                                    {
                                                                                        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
                                                                                        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
                                                                                        _popup.SetActive(false);
                                                                                        SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.BALLOON_REWARD);
                                                                                    }, null, (retry) =>
                                                                                    {
                                                                                        ClickOk(string.Empty);
                                                                                    });
            }
        });
    }

    /// <summary>
    /// Unlike ClickOk, on success this replaces the local item counts with the server's and
    /// refreshes every item display.
    /// </summary>
    private void CloseFunc(bool closeValue)
    {
        if (!_isReward)
        {
            switch (_kind)
            {
                case (int)BALLOON_KIND.HINT:
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(_count);
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
                    break;
                case (int)BALLOON_KIND.UNDO:
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(_count);
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();
                    break;
                case (int)BALLOON_KIND.SHUFFLE:
                    SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(_count);
                    SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();
                    break;
            }
            SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
            _isReward = true;
        }
        SingletonMonoBehaviour<NetworkManager>.Instance.UpdateItem((result, value) =>
        {
            if (result)
            {
                // Overwrites the local counts with cItemInfo from the server response, then saves
                // again so the stored data matches the server.
                SingletonMonoBehaviour<GameManager>.Instance._playData.SetItemInfo(value.cItemInfo);
                SingletonMonoBehaviour<IngameUIController>.Instance.RefreshAllItem();
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
                _popup.SetActive(false);
                SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.BALLOON_REWARD);
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44)
                                                                                    , SingletonMonoBehaviour<MessageManager>.Instance.GetErrorMessage(value.ErrorCode), BUTTON_KIND.OK, null, (no) =>
                                                                                    {
                                                                                        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
                                                                                        _popup.SetActive(false);
                                                                                        SingletonMonoBehaviour<AppsFlyerManager>.Instance.SendEvent(APPSFLYER_EVENT.BALLOON_REWARD);
                                                                                    }, null, (retry) =>
                                                                                    {
                                                                                        // Retry calls CloseFunc again with the same
                                                                                        // closeValue; the item grant is skipped because
                                                                                        // _isReward is already true.
                                                                                        CloseFunc(closeValue);
                                                                                    });
            }
        });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
