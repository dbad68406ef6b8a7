/*
 * Shows a short success effect at a target. SetPosition puts it at the target's origin; the
 * coroutine then detaches it, keeping its world position, and returns it to the pool after about a
 * second.
 */
using System.Collections;
using UnityEngine;

public class CardSuccess : CObject
{
	public CardSuccess()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override CObject SetPosition(Transform transform, Vector3 scale)
	{
		this._transform.parent = transform;
		this._transform.localPosition = Vector3.zero;
		this.ObjectOn();
		return this;
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
		base.StartCoroutine("OffProc");
	}

	private IEnumerator OffProc()
	{
		this._transform.parent = null;
		float fs = 0f;
		// Uses <=, so the wait runs just past one second.
		while (fs <= 1f)
		{
			fs += Time.deltaTime;
			yield return null;
		}
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		this._transform.parent = null;
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.CARDSUCCESS, this);
	}
}
