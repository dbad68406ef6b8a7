/*
 * Attaches a pooled mark to a target at its local origin with the given scale. It has no timer and
 * stays until a caller runs ObjectOff, which detaches it and returns it to the pool.
 */
using UnityEngine;

public class CardSuccess_O : CObject
{
	public CardSuccess_O()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override CObject SetPosition(Transform transform, Vector3 scale)
	{
		this._transform.parent = transform;
		this._transform.localScale = scale;
		this._transform.localPosition = Vector3.zero;
		this.ObjectOn();
		return this;
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
	}

	public override void ObjectOff()
	{
		this._transform.parent = null;
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.O, this);
	}
}
