/*
 * Shows a privacy notice popup whose button opens the privacy policy page externally through
 * Application.OpenURL. It closes via its close button or via the callback registered with
 * MessagePopupManager.
 */
using UnityEngine;

public class UIPopupDataPrivacy : SingletonMonoBehaviour<UIPopupDataPrivacy>
{
    public GameObject _popup;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Open()
    {
        _popup.SetActive(true);
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
    }

    void ClickStickyPolicy(string param)
    {
        Application.OpenURL("http://caltetec.kr/privacy-policy/");
    }

    void CloseFunc(bool value)
    {
        _popup.SetActive(false);
    }

    void OnClickClose(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
