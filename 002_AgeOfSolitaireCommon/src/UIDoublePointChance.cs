/*
 * Offers the player the stage points again after a stage, behind a rewarded ad unless the play
 * data marks the player as no-banner. Open stores a callback and, if UIVillage reports the age
 * cleared, invokes it with true at once and shows nothing; otherwise it pauses village particles,
 * plays a sound, registers CloseFunc and shows StageManager's current point value. Both close
 * paths restore the particles, hide the popup and invoke the stored callback with true.
 */
using UnityEngine;

public class UIDoublePointChance : SingletonMonoBehaviour<UIDoublePointChance>
{
	public GameObject _popup;
	public UILabel _pointLabel;

	private System.Action<bool> _action;

    public Transform _pointIconTr;
    public UISprite _adsIcon;
    public UILabel _plusLabel;

    /// <summary>
    /// Point icon positions: index 0 is used while the ad icon and plus label are shown, index 1
    /// when they are hidden.
    /// </summary>
    private Vector3[] _pointPos = new Vector3[] { new Vector3(-11f, -2f, 0f), new Vector3(-71f, -2f, 0f) };

	protected override void Awake()
	{
		base.Awake();
	}

	public void Open(System.Action<bool> action)
	{
		_action = action;

		// A cleared age skips the popup, so no close callback is registered and the particles are
		// not paused.
		if(SingletonMonoBehaviour<UIVillage>.Instance.IsClearAge())
		{
			_action.Invoke(true);
			return;
		}

        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, AUDIOCLIP.DOUBLEPOINT);

		SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);

		_popup.SetActive(true);

        _pointLabel.text = string.Format("{0:#,##0}", SingletonMonoBehaviour<StageManager>.Instance._point);

        if (SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            _adsIcon.enabled = false;
            _plusLabel.enabled = false;
            _pointIconTr.localPosition = _pointPos[1];
        }
        else
        {
            _adsIcon.enabled = true;
            _plusLabel.enabled = true;
            _pointIconTr.localPosition = _pointPos[0];
        }
	}

	private void ClickDoublePoint(string param)
	{
        // Players without _isNoBanner watch an ad first; SetScore runs only if ShowAds reports
        // true, but the popup closes either way.
        if (!SingletonMonoBehaviour<GameManager>.Instance._playData._isNoBanner)
        {
            SingletonMonoBehaviour<AdsManager>.Instance.ShowAds((value) =>
            {
                if (value)
                {
                    SingletonMonoBehaviour<StageManager>.Instance.SetScore(SingletonMonoBehaviour<StageManager>.Instance._point);
                }

                Close(string.Empty);
            });
        }
        else
        {
            SingletonMonoBehaviour<StageManager>.Instance.SetScore(SingletonMonoBehaviour<StageManager>.Instance._point);
            Close(string.Empty);
        }
	}

	private void CloseFunc(bool value)
	{
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

        _popup.SetActive(false);

		// The callback receives true on every path, whether or not points were added.
		_action.Invoke(true);
	}

	private void Close(string param)
	{
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);

        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
		_popup.SetActive(false);

		_action.Invoke(true);
	}

	protected override void OnDestroy()
	{		
		base.OnDestroy();
	}
}
