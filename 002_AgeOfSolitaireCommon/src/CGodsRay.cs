/*
 * Places a pooled particle effect at a point given in UI-camera space and plays it.
 * SetEffectPosition converts the point through viewport coordinates into main-camera world space,
 * and ObjectOff hands the object back to the pool.
 */
using UnityEngine;

public class CGodsRay : CObject
{
	public ParticleSystem _particle;
	private Vector3 _position;

	public CGodsRay()
	{
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void SetEffectPosition(Vector3 position)
	{
		position.z = 1f;
		this._position = SingletonMonoBehaviour<IngameUIController>.Instance._uiCamera.WorldToViewportPoint(position);
		this._position = SingletonMonoBehaviour<StageManager>.Instance._mainCamera.ViewportToWorldPoint(this._position);
		this._transform.position = this._position;
		this.ObjectOn();
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
		this._particle.Play();
	}

	public override void ObjectOff()
	{
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.GODSRAY, this);
	}
}
