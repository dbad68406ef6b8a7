/*
 * Plays the ParticleSystem on the same object once and then deactivates the object. When
 * _isUseTimeScale is false, it drives the system by hand with unscaled time, so playback continues
 * even when Time.timeScale is 0. Play restarts the single playback coroutine.
 */
using UnityEngine;
using System.Collections;

public class ParticleExtention : MonoBehaviour
{
    private GameObject _gameobject;
    private ParticleSystem _particle;
    public bool _isUseTimeScale;
    public bool _isPlaying { get; private set; }
    private bool _withChildren;
    private float _length;
    private IEnumerator _playProc;
    private bool _isLoop;

    public bool _playAutomaticaly;

    void Awake()
    {
        _gameobject = gameObject;
        _particle = _gameobject.GetComponent<ParticleSystem>();

        // Without a ParticleSystem nothing is cached, and this component cannot play.
        if (null == _particle) return;

        // Run length in seconds, using only the constant lifetime value; a 2 second duration plus
        // a 1.5 second lifetime gives 3.5.
        _length = _particle.main.duration + _particle.main.startLifetime.constant;
        _isLoop = _particle.main.loop;

        if (_playAutomaticaly == true)
        {
            _playProc = PlayParticle();
            StartCoroutine(_playProc);
        }
    }

    public void Play()
    {
        // The object is activated first because a coroutine cannot start on an inactive
        // GameObject.
        gameObject.SetActive(true);
        // Stopping the previous run ensures only one coroutine drives the system.
        if (_playProc != null) StopCoroutine(_playProc);

        _playProc = PlayParticle();
        StartCoroutine(_playProc);
    }

    public void Play(bool withChildren)
    {
        gameObject.SetActive(true);
        if (_playProc != null) StopCoroutine(_playProc);

        _withChildren = withChildren;        
        _playProc = PlayParticle();
        StartCoroutine(_playProc);
    }

    /// <summary>
    /// The looping unscaled path and the scaled path watch this flag; the non-looping unscaled
    /// path ends by time.
    /// </summary>
    public void Stop()
    {        
        _isPlaying = false;        
    }

    private IEnumerator PlayParticle()
    {
        float fs = 0;
        _isPlaying = true;
        if (_isUseTimeScale == false)
        {
            if (_isLoop == true)
            {
                // The first Simulate call passes restart as true to reset the system; the
                // following calls advance it.
                _particle.Simulate(Time.unscaledDeltaTime, true, true);

                while (_isPlaying == true)
                {
                    _particle.Simulate(Time.unscaledDeltaTime, true, false);
                    fs += Time.unscaledDeltaTime;

                    if (fs >= _length)
                        fs = 0;

                    yield return null;
                }
            }
            else
            {
                _particle.Simulate(Time.unscaledDeltaTime, true, true);

                // Ends once accumulated unscaled time passes _length, about 3.5 seconds in the
                // example above.
                while (fs <= _length)
                {
                    _particle.Simulate(Time.unscaledDeltaTime, true, false);
                    fs += Time.unscaledDeltaTime;

                    yield return null;
                }
            }            
        }
        else
        {
            _particle.Play();
            
            while(_particle.isPlaying == true && _isPlaying == true)
            {
                yield return null;
            }            
        }

        // Every path ends here, so a finished run stops the system and hides the object.
        _playProc = null;
        _isPlaying = false;

        _particle.Stop();

        _gameobject.SetActive(false);
    }
}
