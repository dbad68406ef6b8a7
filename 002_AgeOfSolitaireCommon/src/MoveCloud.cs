/*
 * Drifts a cloud sprite diagonally at a given speed, down-right in the positive direction and
 * up-left otherwise. Once its local position leaves a fixed box, Update stops movement and starts
 * AlphaProc. AlphaProc fades the cloud out, moves it to the start point for that direction, fades
 * it back in and then resumes the drift. StartMove sets the sprite, direction and speed, and Stop
 * halts both the drift and any running fade.
 */
using System.Collections;
using UnityEngine;

public class MoveCloud : MonoBehaviour
{
    private Transform _transform;
    private bool _isMove;
    private float _moveDir = 1f;
    /// <summary>
    /// Normalized, so each axis moves at about 0.707 times the speed.
    /// </summary>
    private static Vector3 _dir = new Vector3(1f, -1f, 0f).normalized;
    private float _speed = 1f;
    private Vector3 _currPos;
    /// <summary>
    /// Box bounds packed as x = left, y = right, z = top, w = bottom.
    /// </summary>
    private static Vector4 _limitPos = new Vector4(-265, 265f, 135f, -135);

    /// <summary>
    /// Needs two entries: index 0 is used after a positive-direction exit and index 1 after a
    /// negative one.
    /// </summary>
    public Vector3[] _startPoint;

    private UISprite _sprite;
    private IEnumerator _alphaProc;

    private static string _cloud = "cloud";
    private static string _halloweenCloud = "HalloweenCloud";

    private void Awake()
    {
        _transform = transform;
        _sprite = _transform.GetComponent<UISprite>();
    }

    public void StartMove(bool moveDir, float speed, bool isHalloween)
    {
        // Returns early if Awake has not cached the transform yet.
        if (null == _transform)
            return;
        if (isHalloween)
            _sprite.spriteName = _halloweenCloud;
        else
            _sprite.spriteName = _cloud;
        _isMove = true;
        _sprite.alpha = 0.8f;
        if (moveDir)
            _moveDir = 1f;
        else
            _moveDir = -1f;
        _speed = speed;
    }
    public void Disable()
    {
        _sprite.alpha = 0f;
    }
    public void Stop()
    {
        if (null != _alphaProc)
        {
            StopCoroutine(_alphaProc);
            _alphaProc = null;
        }
        _isMove = false;
    }

    private void Update()
    {
        if (_isMove)
        {
            _transform.Translate(_dir * _moveDir * _speed * Time.smoothDeltaTime);
            _currPos = _transform.localPosition;
            if(_moveDir > 0f)
            {
                // A positive drift moves +x and -y, so the cloud exits past x 265 or below y -135.
                if (_currPos.x > _limitPos.y || _currPos.y < _limitPos.w)
                {
                    _isMove = false;
                    _alphaProc = AlphaProc(_startPoint[0]);
                    StartCoroutine(_alphaProc);
                }
            }
            else
            {
                // A negative drift is the mirror case and exits past x -265 or above y 135.
                if (_currPos.x < _limitPos.x || _currPos.y > _limitPos.z)
                {
                    _isMove = false;
                    _alphaProc = AlphaProc(_startPoint[1]);
                    StartCoroutine(_alphaProc);
                }
            }
        }
    }

    private IEnumerator AlphaProc(Vector3 startPoint)
    {
        float fs = 0f;
        while(fs < 1f)
        {
            // The factor 2 makes each fade last about half a second. The alpha is then set
            // exactly, because fs usually overshoots 1.
            fs += Time.deltaTime * 2f;
            _sprite.alpha = Mathf.Lerp(0.8f, 0f, fs);
            yield return null;
        }
        _sprite.alpha = 0f;
        _transform.localPosition = startPoint;
        fs = 0f;
        while (fs < 1f)
        {
            fs += Time.deltaTime * 2f;
            _sprite.alpha = Mathf.Lerp(0f, 0.8f, fs);
            yield return null;
        }
        _sprite.alpha = 0.8f;
        // Resumes with the direction and speed last given to StartMove.
        _isMove = true;
        _alphaProc = null;
    }
}
