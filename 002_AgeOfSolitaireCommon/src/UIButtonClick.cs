/*
 * Turns NGUI OnClick and OnPress messages on a trigger collider into a call by name: it plays a
 * sound, then uses SendMessage to invoke _functionName with _param on a target, found through
 * _targetName when no reference is set. _kind picks the moment: CLICK fires on click, PRESS on
 * press down, REALSE on release. With _isScaleAni a press runs AniDown, which chains into AniUp;
 * when _isDelay is also set, PRESS and REALSE fire at the end of AniUp instead of in OnPress.
 * Input is ignored while GameManager.CAN_CLICK is false or after SetActive(false).
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(BoxCollider))]
public class UIButtonClick : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. AniUp and focus regain restore _upScale, (1,1,1), while OnEnable
    /// restores the scale read in Awake; the two agree only when that scale is 1.
    /// </summary>
    private static Vector3 _upScale = new Vector3(1.0f, 1.0f, 1.0f);
    private static Vector3 _downScale = new Vector3(0.8f, 0.8f, 1.0f);
    private static Vector3 _bigScale = new Vector3(1.2f, 1.2f, 1.2f);

    public enum CLICK_KIND
    {
        CLICK,
        REALSE,
        PRESS,
    };

    public bool _isMute = false;
    public bool _isScaleAni = false;
    /// <summary>
    /// When set, a press grows the button to _bigScale, 1.2, instead of shrinking it to 0.8.
    /// </summary>
    public bool _isInverter = false;
    public bool _isDelay = false;

    private bool _isActive = true;
    /// <summary>
    /// Last value passed to OnPress; AniDown polls it each frame to keep the pressed scale while
    /// the button is held.
    /// </summary>
    private bool _isPress = false;

    private Transform _transform = null;
    private Vector3 _originalScale = new Vector3();
    private Vector3 _startScale = new Vector3();

    /// <summary>
    /// The running scale coroutine, kept so a new press can stop it; AniUp sets it back to null
    /// when it finishes.
    /// </summary>
    private IEnumerator _scaleAni = null;

    public AUDIOCLIP _clip = AUDIOCLIP.CLICK;
    public GameObject _target = null;
    public string _functionName = string.Empty;
    public string _targetName = string.Empty;
    public string _param = string.Empty;
    /// <summary>
    /// fs grows by unscaled time times 7, so a phase lasts about 1/7 s and still runs when
    /// Time.timeScale is 0; at 60 fps fs first reaches 1 on the 9th frame (8 × 0.117 = 0.93, 9 ×
    /// 0.117 = 1.05).
    /// </summary>
    private float _speed = 7.0f;

    public CLICK_KIND _kind = CLICK_KIND.CLICK;

    private void Awake()
    {
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
        _transform = transform;
        // Captured before any animation can change it, so OnEnable has a scale to return to.
        _originalScale = _transform.localScale;
    }

    void Start()
    {
        if (_target == null)
        {
            _target = GameObject.Find(_targetName);
        }
    }

    private void OnEnable()
    {
        // Deactivation stops running coroutines, which can leave the button mid-scale; Awake has
        // already run, so _transform is set here.
        _transform.localScale = _originalScale;
    }

    private IEnumerator AniDown()
    {
        float fs = 0;
        _startScale = _transform.localScale;
        bool isPress = _isPress;
        // Runs at least until fs reaches 1; for CLICK and REALSE it keeps going while the button
        // is held, while for PRESS isPress is cleared after the first frame, so only the minimum
        // time applies.
        while (fs < 1.0f || isPress)
        {
            fs += Time.unscaledDeltaTime * _speed;
            // The growing fs is passed as the time step, so each frame lands further along the
            // spring from _startScale toward the target.
            _transform.localScale = NGUIMath.SpringLerp(_startScale, _isInverter ? _bigScale : _downScale, 5.0f, fs);
            switch (_kind)
            {
                case CLICK_KIND.PRESS:
                    isPress = false;
                    break;
                case CLICK_KIND.REALSE:
                case CLICK_KIND.CLICK:
                    isPress = _isPress;
                    break;
            }
            
            yield return null;
        }
        // Stored so a press during the release animation can stop it, which also cancels that
        // run's delayed send.
        _scaleAni = AniUp();
        StartCoroutine(_scaleAni);
    }

    private IEnumerator AniUp()
    {
        float fs = 0;
        _startScale = _transform.localScale;
        while (fs < 1.0f)
        {
            fs += Time.unscaledDeltaTime * _speed;
            _transform.localScale = NGUIMath.SpringLerp(_startScale, _upScale, 5.0f, fs);
            yield return null;
        }
        // Snaps to the exact scale, since the spring can stop just short of it.
        _transform.localScale = _upScale;
        _scaleAni = null;
        // Delayed path: PRESS and REALSE fire here, after the animation, and CAN_CLICK and
        // _isActive are not checked again; CLICK still fires only from OnClick.
        if (_isDelay)
        {
            switch (_kind)
            {
                case CLICK_KIND.REALSE:
                case CLICK_KIND.PRESS:
                    {
                        if (_target == null)
                        {
                            _target = GameObject.Find(_targetName);
                        }
                        if (null != _target)
                        {
                            if (_isMute == false)
                            {
                                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, _clip);
                            }
                            
                            _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
                            
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Regaining focus clears any pressed or enlarged scale left on the button.
    /// </summary>
    private void OnApplicationFocus(bool value)
    {
        if (value == true)
        {
            if(_transform.localScale != _upScale)
            {
                _transform.localScale = _upScale;
            }
        }
    }
    /// <summary>
    /// Gates only OnClick and OnPress; it does not change the GameObject's active state or stop an
    /// AniUp that is already running.
    /// </summary>
    public void SetActive(bool value)
    {
        _isActive = value;
    }
    /// <summary>
    /// Handles only CLICK; PRESS and REALSE buttons ignore clicks.
    /// </summary>
    void OnClick()
    {
        if(SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK == false)
        {
            return;
        }
        if(_isActive == false)
        {
            return;
        }
        switch (_kind)
        {
        case CLICK_KIND.CLICK:
        {
            if (_target == null)
            {
                _target = GameObject.Find(_targetName);
            }
            if (_target != null)
            {
                    if (_isMute == false)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, _clip);
                    }
                    _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
            }
        }
        break;
        }
    }
    
	void OnPress (bool value)
	{
        // Recorded before the gates, so a running AniDown still sees the release when clicks have
        // just been blocked.
        _isPress = value;
        if (SingletonMonoBehaviour<GameManager>.Instance.CAN_CLICK == false)
        {
            return;
        }
        if (_isActive == false)
        {
            return;
        }
        // A new press stops any running animation, including an AniUp that has not yet fired.
        if (_isPress && _isScaleAni)
        {
            if (_scaleAni != null)
            {
                StopCoroutine(_scaleAni);
            }
            _scaleAni = AniDown();
            StartCoroutine(_scaleAni);
        }

        // Fires at once unless both the scale animation and the delay are on, in which case AniUp
        // fires instead.
        if (_isScaleAni == false || _isDelay == false)
        {
            switch (_kind)
            {
                case CLICK_KIND.REALSE:
                    {
                        if (_isPress == false)
                        {
                            if (_target == null)
                            {
                                _target = GameObject.Find(_targetName);
                            }
                            if (null != _target)
                            {
                                if (_isMute == false)
                                {
                                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, _clip);
                                }

                                _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);

                            }
                        }
                    }
                    break;

                case CLICK_KIND.PRESS:
                    {
                        if (_isPress == true)
                        {
                            if (_target == null)
                            {
                                _target = GameObject.Find(_targetName);
                            }
                            if (null != _target)
                            {
                                if (_isMute == false)
                                {
                                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotDefaultSource(AUDIOMIXERGROUP.EFFECT_MASTER, _clip);
                                }

                                _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);

                            }
                        }

                    }
                    break;
            }
        }
	}
}
