/*
 * A pooled drop shadow is placed under a card stack, sized to the stack's card count, and slid
 * between two offsets by coroutines. SetPosition parents and resets the object, sizes the sprite,
 * then calls ObjectOn, which starts MoveProc. ObjectOff runs EndMoveProc, which slides the shadow
 * back, detaches it and returns it to the shadow pool.
 */
using UnityEngine;
using System.Collections;

public struct Dimension
{
    public int _x;
    public int _y;

    public Dimension(int x, int y)
    {
        _x = x;
        _y = y;
    }
}

// 카드 밑에 그림자
public class Shadow : CObject
{
    private IEnumerator _moveProc;

    // 쉐도우 변수
    private Transform _shadowTr;
    private UISprite _shadow;

    // 카드 스택 최대 확장할 크기
    private Dimension _dimension = new Dimension(110, 150);

    // 그림자 위치
    private Vector3 _start = new Vector3(0, 73, 0);
    private Vector3 _end = new Vector3(13, 63, 0);
    
    // 그림자 시간
    public float _speed = 1.0f;

    public override void Awake()
    {
        base.Awake();
        _shadowTr = _transform.Find("Sprite");
        _shadow = _shadowTr.GetComponent<UISprite>();
    }

    // 카드 위치
    public override CObject SetPosition(Transform transform, int cardCount, int depth)
    {
        _transform.parent = transform;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;

        _shadowTr.localPosition = _start;
        // depth 설정
        _shadow.depth = depth;

        // shadow 최대 길이 설정
        _dimension._y = 150 + 35 * cardCount;
        // The height grows by 35 for each card above a base of 150, so 3 cards give 150 + 105 =
        // 255, while the width stays 110.
        _shadow.SetDimensions(_dimension._x, _dimension._y);

        ObjectOn();
        return this;
    }

    // 움직임
    public override void ObjectOn()
    {
        _gameobject.SetActive(true);
        _moveProc = MoveProc();
        StartCoroutine(_moveProc);
    }

    // 보여지는 것과 사라지는 게 2가지 경우이므로 2개의 코루틴 만듬
    // 그림자 움직임
    private IEnumerator MoveProc()
    {
        float progress = 0;

        while (progress < 1.0f)
        {
            // At a _speed of 1 the slide takes about one second, since progress reaches 1 after
            // roughly one second of frame time.
            progress += Time.smoothDeltaTime * _speed;
            _shadowTr.localPosition = Vector3.Lerp(_start, _end, progress);

            yield return null;
        }

        _shadowTr.localPosition = _end;
        _moveProc = null;
    }

    private IEnumerator EndMoveProc()
    {
        float progress = 0;

        while (progress < 1.0f)
        {
            // The fixed factor of 10 makes hiding take about a tenth of a second, whatever _speed
            // is.
            progress += Time.smoothDeltaTime * 10.0f;
            _shadowTr.localPosition = Vector3.Lerp(_end, _start, progress);

            yield return null;
        }

        _moveProc = null;
        _transform.parent = null;
        ObjectPool.Instance.ReturnObject(POOL_NAME.SHADOW, this);
    }

    // 사라질 때는 그림자 좀 더 뒤에 위치하도록 
    public override void SetShadowDepth(int depth)
    {
        // Subtracting one draws the shadow behind anything that uses the given depth.
        _shadow.depth = depth - 1;
    }

    public override void ObjectOff()
    {
        // The coroutine is started by name, so this string must match the EndMoveProc method name
        // exactly.
        StartCoroutine("EndMoveProc");
    }
}
