/*
 * Shows a popup that compares the local play record with the copy stored on a server under the
 * player's platform ID, and lets the player upload the local record or replace it with the server
 * one. Open caches the per-level point table for the current age, snapshots the sync platform and
 * ID from the play data, fills the labels through RefreshData and then starts FtpDownloadUserData.
 * The download and upload callbacks store the returned CPlayerData in serverUserInfo and set
 * is_download, and RefreshData reads serverUserInfo to decide whether the load button is usable.
 * The popup is closed either by Close, which also removes the close callback registered in Open,
 * or by CloseFunc, which only hides it.
 */
using CsProtocol;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIDataSync : SingletonMonoBehaviour<UIDataSync>
{
    /// <summary>
    /// Root of the popup, made active by Open and hidden by Close, CloseFunc and
    /// OnClickSwitchPlatform.
    /// </summary>
    public GameObject _popup;

    /// <summary>
    /// _btnServerSpr is the button gated on having a platform ID, and _btnDeviceSpr the one gated
    /// on having server data; RefreshData greys each and disables its BoxCollider when that
    /// condition fails.
    /// </summary>
    public UISprite _btnServerSpr;
    public UISprite _btnDeviceSpr;
    public UISprite _serverIcon;
    public UISprite _deviceIcon;
    public UILabel _idLabel;
    public UILabel _serverAge;
    public UILabel _serverLevel;
    public UILabel _serverPoint;
    public UILabel _serverWinningStreak;
    public UILabel _localAge;
    public UILabel _localLevel;
    public UILabel _localPoint;
    public UILabel _localWinningStreak;

    /// <summary>
    /// Shared scratch builder: every use clears it by setting Length to 0 first, and GetAgeName
    /// builds its result here too, so that result must be copied into a label before the builder is
    /// reused.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();

    private PLATFORM_KIND _platformType;
    private bool _isPlatformLogin;
    private string _platformUserID;

    /// <summary>
    /// Tint for usable sync buttons; unusable ones are set to Color.gray.
    /// </summary>
    private Color _btnSaveColor = new Color(0.121f, 0.6f, 0.823f, 1f);

    /// <summary>
    /// Set true after a successful download or upload; OnClickLoad requires it together with a
    /// non-null serverUserInfo.
    /// </summary>
    private bool is_download = false;
    /// <summary>
    /// Last record returned by the server, null until a download or upload succeeds; Open does not
    /// clear it, so it carries over when the popup is reopened.
    /// </summary>
    private CPlayerData serverUserInfo;

    /// <summary>
    /// Open fills one of these per call, both indexed by level; RefreshData uses _levelPointData
    /// whenever it is non-null and falls back to the _data rows otherwise.
    /// </summary>
    private List<Hashtable> _data = null;
    private List<int> _levelPointData = null;

    public FontChange[] _fontChanges;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Open()
    {
        // The age enum is converted to an int key; when build level data has that key, the point
        // list comes from it and no database query runs.
        if (SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData.ContainsKey(FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)))
        {
            _levelPointData = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._buildLevelData[FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)];
        }
        else
        {
            // Fallback: rows from the age table for the current age id, each a Hashtable whose
            // "point" column RefreshData reads.
            _data = SingletonMonoBehaviour<GameData>.Instance.GetGameData(string.Format("select * from age where id = '{0}'", FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind)));
        }

        // These copies, not the live play data, are used by RefreshData and both FTP calls until
        // the next Open.
        _platformType = SingletonMonoBehaviour<GameManager>.Instance._playData._syncPlatform;
        _platformUserID = SingletonMonoBehaviour<GameManager>.Instance._playData._syncID;

        _popup.SetActive(true);

        for (int i = 0; i < _fontChanges.Length; ++i)
        {
            _fontChanges[i].Refresh();
        }

        // Labels are filled once with serverUserInfo as it stands (null on first open, so the
        // server side shows defaults), then redrawn when the download succeeds.
        RefreshData();

        FtpDownloadUserData();

        // Close and OnClickSwitchPlatform undo this registration with DeleteCloseFunc; CloseFunc
        // does not.
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
    }

    private void RefreshData()
    {
        _localAge.text = GetAgeName(SingletonMonoBehaviour<GameManager>.Instance._playData._ageKind);

        _sb.Length = 0;
        // Level text is 1-based with a fixed "/9" suffix: a negative _ageLevel is clamped to 0, so
        // -1 shows as 1/9 and level 3 as 4/9. The bracketed hex codes are NGUI colour tags.
        _sb.AppendFormat("[FAFE02]{0}[-][898C29]/9[-]", Mathf.Max(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel, 0) + 1);
        _localLevel.text = _sb.ToString();

        int defPoint = 0;

        // The clamped level is used as an index; a level past the end of _levelPointData or the
        // _data rows throws.
        int level = Mathf.Max(SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevel, 0);
        if (_levelPointData != null)
        {
            defPoint = _levelPointData[level];
        }
        else
        {
            _sb.Length = 0;
            _sb.Append("point");
            defPoint = Convert.ToInt32(_data[level][_sb.ToString()].ToString());
        }

        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", SingletonMonoBehaviour<GameManager>.Instance._playData._ageLevelAddedPoint);
        _localPoint.text = _sb.ToString();
        _sb.Length = 0;
        // Message 80 serves as a format string with the winning-streak value as its {0} argument.
        _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(80), SingletonMonoBehaviour<GameManager>.Instance._playData._winningStreakPoint);
        _localWinningStreak.text = _sb.ToString();

        // Both icons get the same sprite per platform; for any other value, including NONE, the
        // sprite names are left unchanged.
        switch (_platformType)
        {
            case PLATFORM_KIND.FACEBOOK:
                _serverIcon.spriteName = "Facebook";
                _deviceIcon.spriteName = "Facebook";
                break;
            case PLATFORM_KIND.GoogleGames:
                _serverIcon.spriteName = "icon_google";
                _deviceIcon.spriteName = "icon_google";
                break;
            case PLATFORM_KIND.GameCenter:
                _serverIcon.spriteName = "iOS_leaderboard";
                _deviceIcon.spriteName = "iOS_leaderboard";
                break;
        }
        
        // Resizes each sprite to the native size of the sprite name just set.
        _serverIcon.MakePixelPerfect();
        _deviceIcon.MakePixelPerfect();

        // Without a platform ID the ID-gated button is greyed and its collider turned off so it
        // cannot be clicked.
        if (string.IsNullOrEmpty(_platformUserID))
        {
            _idLabel.text = string.Empty;
            _btnServerSpr.color = Color.gray;
            _btnServerSpr.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            _idLabel.text = string.Format("ID : {0}", _platformUserID);
            _btnServerSpr.color = _btnSaveColor;
            _btnServerSpr.GetComponent<BoxCollider>().enabled = true;
        }

        // No server record yet: the load button is disabled and the server column shows message
        // 165 and zeros.
        if (serverUserInfo == null)
        {
            _btnDeviceSpr.color = Color.gray;
            _btnDeviceSpr.GetComponent<BoxCollider>().enabled = false;
            _serverAge.text = SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(165);
            _serverLevel.text = string.Format("{0:#,##0}", 0);
            _serverPoint.text = string.Format("{0:#,##0}", 0);
            _serverWinningStreak.text = string.Format("{0:#,##0}", 0);
        }
        else
        {
            _btnDeviceSpr.color = _btnSaveColor;
            _btnDeviceSpr.GetComponent<BoxCollider>().enabled = true;
            _serverAge.text = GetAgeName(serverUserInfo._ageKind);

            _sb.Length = 0;
            // Same clamped, 1-based level text as the local column, e.g. server level 0 gives 1/9.
            _sb.AppendFormat("[FAFE02]{0}[-][898C29]/9[-]", Mathf.Max(serverUserInfo._ageLevel, 0) + 1);
            _serverLevel.text = _sb.ToString();

            defPoint = 0;

            level = Mathf.Max(serverUserInfo._ageLevel, 0);
            if (_levelPointData != null)
            {
                defPoint = _levelPointData[level];
            }
            else
            {
                _sb.Length = 0;
                _sb.Append("point");
                defPoint = Convert.ToInt32(_data[level][_sb.ToString()].ToString());
            }

            _sb.Length = 0;
            _sb.AppendFormat("{0:#,##0}", serverUserInfo._ageLevelAddedPoint);
            _serverPoint.text = _sb.ToString();
            _sb.Length = 0;
            _sb.AppendFormat(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(80), serverUserInfo._winningStreakPoint);
            _serverWinningStreak.text = _sb.ToString();
        }
    }

    /// <summary>
    /// Returns the localized age name followed by its 1-based enum index, e.g. an age whose value
    /// is 2 gives "name (3)"; an age not listed leaves the builder empty, so an empty string is
    /// returned. The result is built in the shared _sb.
    /// </summary>
    private string GetAgeName(AGE_KIND kind)
    {
        _sb.Length = 0;

        switch (kind)
        {
            case AGE_KIND.STONE_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(106), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.MIDDLE_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(107), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.INDUSTRIAL_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(108), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.RELAXATION_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(109), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.HALLOWEEN_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(110), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.GLOBAL_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(111), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.CHRISTMAS_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(125), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.SPACE_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(148), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.JAPAN_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(149), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.ICE_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(171), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.USA_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(172), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
            case AGE_KIND.CHINA_AGE:
                _sb.AppendFormat("{0} ({1})", SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(173), FastEnumConvert.ToInt32<AGE_KIND>(kind) + 1);
                break;
        }

        return _sb.ToString();
    }

    /// <summary>
    /// Asks for confirmation before uploading; the callback does not inspect its value argument and
    /// calls FtpUploadUserData whenever the popup invokes it.
    /// </summary>
    private void OnClickSave(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
            SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(168), BUTTON_KIND.OK_CANCEL,
            (value) => {
                FtpUploadUserData();
            });
    }

    private void OnClickLoad(string param)
    {
        // Loading needs a record obtained by a completed download or upload.
        if (!is_download || serverUserInfo == null)
        {
            return;
        }

        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
            SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(169), BUTTON_KIND.OK_CANCEL,
            (value) => {
                // Copies the server record into the local play data, saves it and redraws the
                // labels; confirming the follow-up notice clears every close callback and loads
                // the Stage scene.
                SingletonMonoBehaviour<GameManager>.Instance.SetServer2Local(serverUserInfo);
                SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
                RefreshData();

                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(167), BUTTON_KIND.OK, null, null,
                (returnValue) => {
                    SingletonMonoBehaviour<MessagePopupManager>.Instance.AllClearCloseFunc();
                    SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Stage");
                });
            });
    }

    /// <summary>
    /// Hands over to UIPlatform: this popup's close callback is removed and the popup hidden before
    /// the platform screen opens.
    /// </summary>
    private void OnClickSwitchPlatform(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
        SingletonMonoBehaviour<UIPlatform>.Instance.Open();
    }

    private void FtpDownloadUserData()
    {
        // With no platform or no ID nothing can be downloaded, so message 166 is shown and
        // confirming it closes the popup.
        if (_platformType == PLATFORM_KIND.NONE || string.IsNullOrEmpty(_platformUserID))
        {
            SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(166), BUTTON_KIND.OK, null, null, (value) => {
                Close(string.Empty);
            }); 
            return;
        }

        // OnLoading is matched by OffLoading as the first step of the callback, on both success
        // and failure.
        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();
        SingletonMonoBehaviour<FtpManager>.Instance.FtpUserInfoDownload(_platformUserID, ((FtpUserResult a) => {

            SingletonMonoBehaviour<GameManager>.Instance.OffLoading();

            Debug.Log("Download : " + a.is_success);
            if (a.is_success)
            {
                // Storing the record and redrawing enables the load button and fills the server
                // column.
                is_download = true;
                serverUserInfo = a.userInfo;
                RefreshData();
            }
            else
            {
                // On failure message 166 is shown and confirming it closes the popup.
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(166), BUTTON_KIND.OK, null, null, (value) => {
                    Close(string.Empty);
                });
            }
        }));
    }

    private void FtpUploadUserData()
    {
        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();

        // Sends a CPlayerData built from the current play data under the snapshotted ID; on
        // success the returned userInfo becomes serverUserInfo, so the server column and load
        // button reflect the uploaded record.
        SingletonMonoBehaviour<FtpManager>.Instance.FtpUseInfoUpload(_platformUserID, new CPlayerData(SingletonMonoBehaviour<GameManager>.Instance._playData), ((FtpUserResult a) => {
            SingletonMonoBehaviour<GameManager>.Instance.OffLoading();

            Debug.Log("Upload : " + a.is_success);
            if (a.is_success)
            {
                is_download = true;
                serverUserInfo = a.userInfo;
                RefreshData();

                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                    SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(167), BUTTON_KIND.OK, null, null,
                    (value) => {
                    });
            }
            else
            {
                SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44), SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(166), BUTTON_KIND.OK, null, null, (value) => {
                    Close(string.Empty);
                });
            }
        }));
    }

    /// <summary>
    /// Hides the popup without calling DeleteCloseFunc; the bool argument is ignored.
    /// </summary>
    private void CloseFunc(bool value)
    {
        _popup.SetActive(false);
    }

    /// <summary>
    /// The string argument is ignored; the close callback added in Open is removed before the popup
    /// is hidden.
    /// </summary>
    private void Close(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
    }

    private static Action<bool> bft;
    private static Action<bool> bfu;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
