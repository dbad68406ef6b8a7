/*
 * Plays a short pooled feedback pop. ObjectOn rewinds both tweens so a reused object replays from
 * the start. The object returns to the pool after 0.2 seconds of unscaled time, so a paused time
 * scale does not stall it.
 */
using System.Collections;
using UnityEngine;

public class FeedBackObject : CObject
{
	public TweenAlpha _tweenAlpha;

	public TweenScale _tweenScale;

	public FeedBackObject()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void ObjectOn()
	{
		this._tweenScale.ResetToBeginning();
		this._tweenAlpha.ResetToBeginning();
		this._gameobject.SetActive(true);
		this._tweenScale.PlayForward();
		this._tweenAlpha.PlayForward();
		base.StartCoroutine("DealyOff");
	}

	private IEnumerator DealyOff()
	{
		float fs = 0f;
		while (fs < 0.2f)
		{
			fs += Time.unscaledDeltaTime;
			yield return null;
		}
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		this._transform.parent = null;
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.FEEDBACK, this);
	}

	public override CObject SetPosition(Vector3 position, Transform parent)
	{
		// The position is set first; assigning parent afterwards keeps that world position.
		this._transform.position = position;
		this._transform.parent = parent;
		this.ObjectOn();
		return this;
	}
}
