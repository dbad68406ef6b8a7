/*
 * Plays a pooled particle burst at a UI-camera point mapped into main-camera world space. It
 * returns itself to the pool once the particle system stops playing.
 */
using System.Collections;
using UnityEngine;

public class CTouchBoom : CObject
{
	public ParticleSystem _particle;
	private Vector3 _position;

	public CTouchBoom()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void SetEffectPosition(Vector3 position)
	{
		// World z is forced to 1 before mapping, so the viewport depth carried into
		// ViewportToWorldPoint comes from that fixed z.
		position.z = 1f;
		this._position = SingletonMonoBehaviour<IngameUIController>.Instance._uiCamera.WorldToViewportPoint(position);
		this._position = SingletonMonoBehaviour<StageManager>.Instance._mainCamera.ViewportToWorldPoint(this._position);
		this._transform.position = this._position;
		this.ObjectOn();
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
		base.StartCoroutine("DelayOff");
	}

	private IEnumerator DelayOff()
	{
		this._particle.Play();
		while (this._particle.isPlaying)
		{
			yield return null;
		}
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.TOUCHBOOM, this);
	}
}
