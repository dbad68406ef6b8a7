using UnityEngine;

/// <summary>
/// 터치 위치에 풀에서 꺼낸 피드백 오브젝트를 표시한다
/// </summary>
public class FeedBackUI : SingletonMonoBehaviour<FeedBackUI> {
    private Transform _transform;
    private Ray _ray;
    private RaycastHit _hit;
    private Vector3 _touchPos;

    private CObject _feedObj;

    protected override void Awake() {
        base.Awake();
        _transform = transform;
    }
    /// <summary>
    /// 화면 좌표를 월드 좌표로 변환하여 피드백 오브젝트를 배치한다.
    /// </summary>
    /// <param name="pos">터치 위치</param>
    /// <param name="cam">변환에 사용할 카메라</param>
    public void SetFeedBackUI(Vector2 pos, Camera cam) {
        // Without a camera the screen point cannot be converted, so no effect is shown.
        if(null == cam) {
            return;
        }

        _touchPos.x = pos.x;
        _touchPos.y = pos.y;
        _touchPos.z = 0;
        _touchPos = cam.ScreenToWorldPoint(_touchPos);
        // Z is reset after conversion so every effect sits on world z 0, whatever the camera
        // depth.
        _touchPos.z = 0;

        _feedObj = ObjectPool.Instance.GetObject(POOL_NAME.FEEDBACK);      
        // The pool may return nothing, and then no effect appears. The reference is dropped once
        // the object is placed.
        if(null != _feedObj) {
            _feedObj.SetPosition(_touchPos, _transform);
            _feedObj = null;
        }        
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
