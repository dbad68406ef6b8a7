/*
 * Lets the player sign in with Facebook or a platform game service. Once a user ID is obtained, it
 * records the platform and ID in play data and hands over to the data-sync popup. Each click
 * handler first sets platformKind. A login procedure then reuses an existing session or signs in
 * behind a loading indicator. Success leads to OpenDataSyncPopup; failure shows a message popup
 * and leaves this one open.
 */
using UnityEngine;
using AgeOfSolitaireCommon;

public class UIPlatform : SingletonMonoBehaviour<UIPlatform>
{
    public GameObject _popup;
    public GameObject _aosLoginObj;
    public GameObject _iosLoginObj;

    /// <summary>
    /// Set by the click handlers and read by OpenDataSyncPopup, so it must be set before a login
    /// procedure starts; reset to NONE after a failed login.
    /// </summary>
    PLATFORM_KIND platformKind;
    string PlatformUserID;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Open()
    {
        _popup.SetActive(true);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);

        // Open always shows the Android login object and hides the iOS one.
        _aosLoginObj.SetActive(true);
        _iosLoginObj.SetActive(false);
    }

    void OnClickFacebook(string param)
    {
        platformKind = PLATFORM_KIND.FACEBOOK;
        FacebookLoginProc();
    }

    void OnClickGooglePlay(string param)
    {
        platformKind = PLATFORM_KIND.GoogleGames;
        SocialLoginProc();
    }

    void OnClickGameCenter(string param)
    {
        platformKind = PLATFORM_KIND.GameCenter;
        SocialLoginProc();
    }

    void FacebookLoginProc()
    {
        // An existing session skips the login call and uses the stored user ID straight away.
        if (SingletonMonoBehaviour<FacebookManager>.Instance._isFacebookLogedIn)
        {
            PlatformUserID = SingletonMonoBehaviour<FacebookManager>.Instance._userId;
            OpenDataSyncPopup();
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.OnLoading();
            SingletonMonoBehaviour<FacebookManager>.Instance.Login((result) =>
                {
                    // The loading indicator is switched off first in the callback, on success and
                    // failure alike.
                    SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
                    if (result)
                    {
                        PlatformUserID = SingletonMonoBehaviour<FacebookManager>.Instance._userId;
                        OpenDataSyncPopup();
                    }
                    else
                    {
                        OpenLoginFailPopup();
                    }
                });
        }
    }

    void SocialLoginProc()
    {
        if (SingletonMonoBehaviour<SocialManager>.Instance.IsLogin)
        {
            PlatformUserID = SingletonMonoBehaviour<SocialManager>.Instance.UserID;
            OpenDataSyncPopup();
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.OnLoading();
            SingletonMonoBehaviour<SocialManager>.Instance.SignIn((result) =>
            {
                SingletonMonoBehaviour<GameManager>.Instance.OffLoading();
                if(result)
                {
                    PlatformUserID = SingletonMonoBehaviour<SocialManager>.Instance.UserID;
                    OpenDataSyncPopup();
                }
                else
                {
                    OpenLoginFailPopup();
                }
            });
        }
    }

    /// <summary>
    /// Sync info is stored and saved before this popup closes and UIDataSync opens, so the
    /// data-sync popup starts with the platform and user ID already in play data.
    /// </summary>
    void OpenDataSyncPopup()
    {
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetSyncDataInfo(platformKind, PlatformUserID);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
        SingletonMonoBehaviour<UIDataSync>.Instance.Open();
    }

    /// <summary>
    /// Shows message 161 under title 44; this popup stays open so another platform can be chosen.
    /// </summary>
    void OpenLoginFailPopup()
    {
        platformKind = PLATFORM_KIND.NONE;
        SingletonMonoBehaviour<MessagePopupManager>.Instance.PopupMessage(SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(44),
                                        SingletonMonoBehaviour<MessageManager>.Instance.GetMessage(161), BUTTON_KIND.OK);
    }

    /// <summary>
    /// Registered with MessagePopupManager in Open; it only hides the popup, while Close also calls
    /// DeleteCloseFunc.
    /// </summary>
    void CloseFunc(bool value)
    {
        _popup.SetActive(false);
    }

    void Close(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
