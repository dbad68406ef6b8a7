/*
 * Base component for objects handed out by ObjectPool. Awake caches the GameObject and Transform
 * and then hides the object, so every instance starts inactive until a caller turns it on. The
 * _isReturn flag is what ObjectPool reads to ignore a second return of the same instance. The
 * virtual setup methods are defaults for subclasses to override: most do nothing and return this
 * so calls can be chained, and only some SetPosition overloads actually move the transform.
 */
using System;
using UnityEngine;

public abstract class CObject : MonoBehaviour
{
    public GameObject _gameobject { get; private set; }
    public Transform _transform { get; private set; }
    /// <summary>
    /// Set to true by ObjectPool.ReturnObject and back to false by ObjectPool.GetObject.
    /// </summary>
    public bool _isReturn { get; protected set; }
    public bool _isActive { get; protected set; }

    public virtual void Awake()
    {
        _gameobject = gameObject;
        _transform = transform;

        // Deactivating here keeps a freshly instantiated pooled object hidden until it is used.
        _gameobject.SetActive(false);
    }
    public abstract void ObjectOn();
    public abstract void ObjectOff();

    public void SetIsReturn(bool value)
    {
        _isReturn = value;
    }

    public virtual CObject SetPosition(Vector3 position, Transform transform)
    {
        return this;
    }

    public virtual CObject SetPosition(Vector3 position, int index, int cardNum, POOL_NAME poolName)
    {
        _transform.position = position;
        return this;
    }

    public virtual CObject SetPosition(Transform transform)
    {
        _transform.position = transform.position;
        return this;
    }

    public virtual CObject SetPosition(Transform transform, Vector3 scale)
    {
        return this;
    }

    /// <summary>
    /// Only copies the anchor's position; cardCount and depth are left for overrides to use.
    /// </summary>
    public virtual CObject SetPosition(Transform transform, int cardCount, int depth)
    {
        _transform.position = transform.position;

        // 상속받는 자식 객체별로 처리해준다.

        return this;
    }

    public virtual void SetShadowDepth(int depth)
    {
    }

    public virtual CObject InitEventCard(Transform parent, Vector3 localPos, int id, int x, int y, int index)
    {
        return this;
    }

    public virtual CObject InitHintCard(CCard card, Vector3 startPos, Vector3 endPos, int depth)
    {
        return this;
    }

    public virtual void InitHintChildCard(CHintCard card, string text, int depth, Vector3 localPos, int cardNum, POOL_NAME poolname)
    {
    }

    public virtual void InitFlyingPoint(Vector3 position, bool isLast)
    {
    }

    public virtual void SetEffectPosition(Vector3 position)
    {

    }

    public virtual void SetBuilding(Transform parent, float fillAmount)
    {
    }

    public virtual void SwitchActive(bool value)
    {
        _gameobject.SetActive(value);
    }

    public virtual void SetShuffleCard(Vector3 start, Vector3 end, string backSprName, Action<bool> action, int depth, bool isTopOnly = false)
    {
    }
}
