/*
 * Consent popup for the privacy policy. Open resets it to unchecked, with the confirm button
 * greyed and its click disabled. OnClickAccept toggles the check and enables confirm to match.
 * OnClickConfirm stores the confirmation in play data, saves it and closes the popup.
 */
using UnityEngine;

public class UIGdpr : SingletonMonoBehaviour<UIGdpr>
{
    public GameObject _popup;
    public UISprite _checkSpr;
    public UISprite _confirm;
    public UIButtonClick _confirmClick;

    bool _isAccept = false;
    private Color[] confirmColor = new Color[2]
    {
        new Color(51 / 255f, 209 / 255f, 1, 1),
        new Color(147 / 255f, 147 / 255f, 147 / 255f, 1)
    };

    public void Open()
    {
        _popup.SetActive(true);
        _checkSpr.enabled = false;
        _confirm.color = confirmColor[1];
        _confirmClick.SetActive(false);
        _isAccept = false;
    }

    void OnClickAccept(string param)
    {
        // XOR with true flips the flag on each click.
        _isAccept ^= true;
        _checkSpr.enabled = _isAccept;
        _confirmClick.SetActive(_isAccept);
        if (_isAccept)
        {
            _confirm.color = confirmColor[0];
        }
        else
        {
            _confirm.color = confirmColor[1];
        }
    }

    void OnClickConfirm(string param)
    {
        GameManager.Instance._playData.SetConfirmPolicy(true);
        GameManager.Instance.SavePlayInfo();
        _popup.SetActive(false);
    }
    void OnClickLink(string param)
    {
        Application.OpenURL("http://studio.example/privacy-policy/");
    }
	
}
