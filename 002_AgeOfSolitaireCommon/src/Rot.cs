/*
 * Spins the transform continuously about its X, Y or Z axis at _speed degrees per second, reversed
 * when _revers is set. Play starts the single coroutine, and Stop ends it.
 */
using System.Collections;
using UnityEngine;

public class Rot : MonoBehaviour
{
    public float _speed = 1f;
    public bool _revers;
    public ROT_DIR _rotDir;
    private Transform _transform;
    private IEnumerator _rotProc;
    private Vector3 _rotVector;

    void Awake()
    {
        _transform = transform;
    }

    public void Play()
    {
        // A second Play while spinning is ignored.
        if (null != _rotProc)
            return;
        _rotProc = RotProc();
        StartCoroutine(_rotProc);
    }

    private IEnumerator RotProc()
    {
        switch(_rotDir)
        {
            case ROT_DIR.X:
                _rotVector = Vector3.right;
                break;
            case ROT_DIR.Y:
                _rotVector = Vector3.up;
                break;
            case ROT_DIR.Z:
                _rotVector = Vector3.forward;
                break;
        }
        // The axis and speed are read once per start, so later changes need Stop then Play.
        float speed = _speed;
        if (_revers)
            speed *= -1f;
        while(true)
        {
            // For example, a speed of 90 turns the object a quarter turn per second.
            _transform.Rotate(_rotVector * Time.deltaTime * speed);
            yield return null;
        }
    }

    public void Stop()
    {
        if(null != _rotProc)
        {
            StopCoroutine(_rotProc);
            _rotProc = null;
        }
    }
}
