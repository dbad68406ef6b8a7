/*
 * Attaches a pooled mark to a target with the given scale, then detaches it and plays the
 * animation on its child named "object". It returns itself to the pool when the animation stops.
 */
using System.Collections;
using UnityEngine;

public class CardSuccess_X : CObject
{
	private Animation _ani;

	public CardSuccess_X()
	{
	}

	public override void Awake()
	{
		base.Awake();
		this._ani = this._transform.Find("object").GetComponent<Animation>();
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
		base.StartCoroutine("AniProc");
	}

	private IEnumerator AniProc()
	{
		// Waits one frame while still parented before detaching, so the world placement comes from
		// the target.
		yield return null;
		this._transform.parent = null;
		this._ani.Play();
		while (this._ani.isPlaying)
		{
			yield return null;
		}
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		this._transform.parent = null;
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.X, this);
	}
}
