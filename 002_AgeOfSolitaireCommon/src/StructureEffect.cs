using UnityEngine;

public class StructureEffect : CObject
{
    // 이펙트 풀 이름
    public POOL_NAME _poolName;

    public ParticleSystem _particle; // 파티클

    // 부모 오브젝트
    private GameObject _parent;

    public override void Awake()
    {
        base.Awake();
    }

    // 초기 위치 설정
    public override CObject SetPosition(Transform transform)
    {
        // Remembers the object the effect is attached to.
        _parent = transform.gameObject;

        // Attached at the parent's origin with unit scale, so the effect follows the object it
        // marks.
        _transform.parent = transform;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;

        ObjectOn();
        return this;
    }

    // 파티클 시작
    public override void ObjectOn()
    {
        // 파티클 켜기
        _gameobject.SetActive(true);
    }

    public override void SwitchActive(bool value)
    {
        // Skips the switch while _gameobject is still unset.
        if (null != _gameobject)
        {
            base.SwitchActive(value);
        }
    }

    // 파티클 끝
    public override void ObjectOff()
    {
        // 풀에 다시 집어넣음
        ObjectPool.Instance.ReturnObject(_poolName, this);
    }
}
