/*
 * Help popup that pauses play. Open hides village particles, sets time scale to 0, allows scroll
 * dragging and registers CloseFunc with MessagePopupManager. CloseFunc, run by the manager, and
 * Close, from the button, undo the same settings; Close also unregisters the callback before
 * hiding.
 */
using UnityEngine;

public class UIHelp : SingletonMonoBehaviour<UIHelp>
{
    public GameObject _popup;

    protected override void Awake()
    {
        base.Awake();

    }

    public void Open()
    {
        UIVillage.Instance.SwitchParticleEffectAllAge(false);
        MessagePopupManager.Instance.AddCloseFunc(CloseFunc);
        GameManager.Instance.SetTimeScale(0);
        GameManager.Instance.SetCanScrollDrag(true);

        _popup.SetActive(true);
    }

    void CloseFunc(bool value)
    {
        UIVillage.Instance.SwitchParticleEffectAllAge(true);
        GameManager.Instance.SetTimeScale(1);
        GameManager.Instance.SetCanScrollDrag(false);

        _popup.SetActive(false);
    }

    void Close(string param)
    {
        UIVillage.Instance.SwitchParticleEffectAllAge(true);
        GameManager.Instance.SetTimeScale(1);
        GameManager.Instance.SetCanScrollDrag(false);
        MessagePopupManager.Instance.DeleteCloseFunc();
        _popup.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
