/*
 * Plays the win sequence. It hides the current age object, plays the colour paper effect and
 * scales in the "you win" sprite. It then shows the popup and fans out the inner ring of cards one
 * at a time, then the outer ring in reverse order, and sets each ring spinning the opposite way.
 * StartResultCardProc and both spin coroutines poll the shared _isRotation flag. StopResultCard
 * clears it, which stops the spins and lets the sequence restore the age object and hide the rings
 * and popup. Awake must run first because the spinners use the cached panels.
 */
using System.Collections;
using UnityEngine;

public class ResultCard : SingletonMonoBehaviour<ResultCard>
{
    public GameObject _popup;
    public Transform _in;
    public Transform _out;
    private UIPanel _inPanel;
    private UIPanel _outPanel;
    public Transform[] _inTr;
    public UISprite[] _inSpr;
    public UISprite[] _inNumberSpr;
    public Transform[] _outTr;
    public UISprite[] _outSpr;
    public UISprite[] _outNumberSpr;
    /// <summary>
    /// Zero vector, used both as the starting scale of the win sprite and as the ring centre each
    /// card flies out from.
    /// </summary>
    private Vector3 _startScale = Vector3.zero;
    private Vector3 _endScale = new Vector3(0.8f, 0.8f, 0.8f);
    /// <summary>
    /// The in and out axes point in opposite z directions, so the two rings spin against each
    /// other.
    /// </summary>
    private Vector3 _inRot = new Vector3(0f, 0f, 1f);
    private Vector3 _outRot = new Vector3(0f, 0f, -1f);
    /// <summary>
    /// Shared run flag: set when the sequence starts and cleared only by StopResultCard.
    /// </summary>
    private bool _isRotation;
    private System.Collections.Generic.List<Vector3> _inDescPoses = new System.Collections.Generic.List<Vector3>();
    private System.Collections.Generic.List<Vector3> _outDescPoses = new System.Collections.Generic.List<Vector3>();

    protected override void Awake()
    {
        base.Awake();
        // The panels are cached because RotateIn and RotateOut turn each panel's cachedTransform
        // every frame.
        _inPanel = _in.GetComponent<UIPanel>();
        _outPanel = _out.GetComponent<UIPanel>();
    }

    public void StartResultCard()
    {
        // The coroutine is started by its string name, so renaming StartResultCardProc would stop
        // the sequence from starting without any compile error.
        StartCoroutine("StartResultCardProc");
    }

    public void StopResultCard()
    {
        SingletonMonoBehaviour<IngameUIController>.Instance._youWinAni.Stop();
        SingletonMonoBehaviour<IngameUIController>.Instance._youWinSpr.enabled = false;
        // Clearing the flag ends both spin loops and releases the wait loop in
        // StartResultCardProc.
        _isRotation = false;
    }

    private IEnumerator StartResultCardProc()
    {
        SingletonMonoBehaviour<UIVillage>.Instance._currentAge._object.SetActive(false);
        SingletonMonoBehaviour<IngameUIController>.Instance._colorPaper.Play();
        _isRotation = true;
        // Clears any rotation left over from an earlier spin, so each card's up vector is measured
        // from an unrotated ring.
        _in.rotation = Quaternion.identity;
        _out.rotation = Quaternion.identity;
        // Yielding on a nested StartCoroutine waits for it to finish, so the win sprite, the inner
        // ring and the outer ring play strictly one after another.
        yield return StartCoroutine("YouWinProc");
        _popup.SetActive(true);
        yield return StartCoroutine("InCard");
        yield return StartCoroutine("OutCard");
        while (_isRotation)
        {
            yield return null;
        }
        SingletonMonoBehaviour<UIVillage>.Instance._currentAge._object.SetActive(true);
        _in.gameObject.SetActive(false);
        _out.gameObject.SetActive(false);
        _popup.SetActive(false);
    }

    private IEnumerator RotateIn()
    {
        while (_isRotation)
        {
            // Turns 20 degrees per second about z, which is about 0.33 degrees per frame at 60
            // fps.
            _inPanel.cachedTransform.Rotate(_inRot * Time.deltaTime * 20f);
            yield return null;
        }
    }

    private IEnumerator RotateOut()
    {
        while (_isRotation)
        {
            _outPanel.cachedTransform.Rotate(_outRot * Time.deltaTime * 20f);
            yield return null;
        }
    }

    private IEnumerator YouWinProc()
    {
        SingletonMonoBehaviour<IngameUIController>.Instance._youWinSpr.transform.localScale = _startScale;
        SingletonMonoBehaviour<IngameUIController>.Instance._youWinSpr.enabled = true;
        float scaleValue = 0f;
        // scaleValue gains 10 × deltaTime per frame, so the pop-in takes about 0.1 s (about 6
        // frames at 60 fps); Vector3.Lerp clamps any overshoot past 1.
        while (scaleValue < 1f)
        {
            scaleValue += Time.deltaTime * 10f;
            SingletonMonoBehaviour<IngameUIController>.Instance._youWinSpr.transform.localScale = Vector3.Lerp(_startScale, _endScale, scaleValue);
            yield return null;
        }
        SingletonMonoBehaviour<IngameUIController>.Instance._youWinSpr.transform.localScale = _endScale;
        SingletonMonoBehaviour<IngameUIController>.Instance._youWinAni.Play();
    }

    private IEnumerator InCard()
    {
        _inDescPoses.Clear();
        // Spreads the cards evenly around the ring: with 8 cards, angle is 45, and card cnt is
        // turned by -cnt × 45 degrees about z.
        float angle = 360f / _inTr.Length;
        int startDepth = 0;
        for (int cnt = 0; cnt < _inTr.Length; ++cnt)
        {
            _inTr[cnt].localPosition = _startScale;
            _inTr[cnt].localRotation = Quaternion.Euler(0f, 0f, -cnt * angle);
            // Depths interleave so each number draws above its own card: card 0 uses 0 and 1, card
            // 1 uses 2 and 3, and so on.
            _inSpr[cnt].depth = startDepth++;
            _inNumberSpr[cnt].depth = startDepth++;
            // up is read after the rotation is set, so each target lies 230 units out along that
            // card's own direction.
            _inDescPoses.Add(_inTr[cnt].up * 230f);
            _inTr[cnt].gameObject.SetActive(false);
        }
        _in.gameObject.SetActive(true);
        int startIndex = 0;
        float scaleValue = 0f;
        while (startIndex < _inTr.Length)
        {
            scaleValue = 0f;
            _inTr[startIndex].gameObject.SetActive(true);
            while (scaleValue < 1f)
            {
                // At 50 × deltaTime each card's flight lasts about 0.02 s, one or two frames at 60
                // fps.
                scaleValue += Time.deltaTime * 50f;
                _inTr[startIndex].localPosition = Vector3.Lerp(_startScale, _inDescPoses[startIndex], scaleValue);
                yield return null;
            }
            // Snaps to the exact target, because the last step can carry scaleValue past 1.
            _inTr[startIndex].localPosition = _inDescPoses[startIndex];
            ++startIndex;
        }
        // Started without yield, so InCard returns at once and OutCard begins while the inner ring
        // spins.
        StartCoroutine("RotateIn");
    }

    private IEnumerator OutCard()
    {
        _outDescPoses.Clear();
        float angle = 360f / _outTr.Length;
        // Starting at 200 places the outer ring's sprites above the inner ring, whose depths count
        // up from 0.
        int startDepth = 200;
        for (int cnt = 0; cnt < _outTr.Length; ++cnt)
        {
            _outTr[cnt].localPosition = _startScale;
            _outTr[cnt].rotation = Quaternion.Euler(0f, 0f, -cnt * angle);
            _outSpr[cnt].depth = startDepth++;
            _outNumberSpr[cnt].depth = startDepth++;
            // The outer ring sits at radius 350, compared with 230 for the inner ring.
            _outDescPoses.Add(_outTr[cnt].up * 350f);
            _outTr[cnt].gameObject.SetActive(false);
        }
        _out.gameObject.SetActive(true);
        // Cards appear from the last index down to 0, the reverse of the inner ring's order.
        int startIndex = _outTr.Length - 1;
        float scaleValue = 0f;
        while (startIndex >= 0)
        {
            scaleValue = 0f;
            _outTr[startIndex].gameObject.SetActive(true);
            while (scaleValue < 1f)
            {
                scaleValue += Time.deltaTime * 50f;
                _outTr[startIndex].localPosition = Vector3.Lerp(_startScale, _outDescPoses[startIndex], scaleValue);
                yield return null;
            }
            _outTr[startIndex].localPosition = _outDescPoses[startIndex];
            --startIndex;
        }
        StartCoroutine("RotateOut");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
