// Game class (from its call sites): the result screen background; a tap on it skips the count-up animations.
using UnityEngine;

public class ClickResultBG : MonoBehaviour
{
    bool _canBgClick;
    public bool _isBgClick { get; private set; }

    public void SetCanBgClick(bool value)
    {
        _canBgClick = value;
    }

    public void SetIsBgClick(bool value)
    {
        _isBgClick = value;
    }

    void OnClick()
    {
        if (_canBgClick)
            _isBgClick = true;
    }
}
