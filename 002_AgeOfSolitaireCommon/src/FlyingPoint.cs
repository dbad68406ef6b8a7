/*
 * Flies a point sprite from a given spot to the current age building, pulsing its size and fading
 * as it goes. It then plays the building animation and a sound. After the clip's length it returns
 * to the pool, and the object flagged as last tells IngameUIController that the flight is over.
 */
using System.Collections;
using UnityEngine;

public class FlyingPoint : CObject
{
	public UISprite _pointSpr;

	private Vector3 _start;

	private Vector3 _end;

	private static Vector3 _startScale = Vector3.one;

	private static Vector3 _endScale = new Vector3(2f, 2f, 2f);

	private Vector3 _tempStartScale;

	private Vector3 _tempEndScale;

	private static float _speed = 2f;

	private float _deltaTime;

	private AudioSource _audioSource;

	private bool _isLast;

	public FlyingPoint()
	{
	}

	public override void Awake()
	{
		base.Awake();
		// Parented once, in Awake, under the top info panel; later uses keep that parent.
		this._transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._topInfoPanelTr;
		this._audioSource = this._transform.GetComponent<AudioSource>();
	}

	public override void InitFlyingPoint(Vector3 position, bool isLast)
	{
		this._isLast = isLast;
		this._pointSpr.alpha = 1f;
		this._start = (this._transform.position = position);
		this._end = SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building._flyingPointTr;
		this._transform.localScale = FlyingPoint._startScale;
		this.ObjectOn();
	}

	public override void ObjectOn()
	{
		this._pointSpr.enabled = true;
		this._gameobject.SetActive(true);
		base.StartCoroutine("FlyingProc");
	}

	private IEnumerator FlyingProc()
	{
		this._deltaTime = 0f;
		float fs = 0f;
		float lerpFs = 0f;
		bool isHalf = false;
		this._tempStartScale = FlyingPoint._startScale;
		this._tempEndScale = FlyingPoint._endScale;
		while (fs < 1f)
		{
			this._deltaTime = Time.smoothDeltaTime;
			// A speed of 2 makes the trip about 0.5 s; lerpFs runs twice as fast for the scale
			// spring.
			fs += this._deltaTime * FlyingPoint._speed;
			lerpFs += this._deltaTime * FlyingPoint._speed * 2f;
			this._transform.position = Vector3.Lerp(this._start, this._end, fs);
			this._transform.localScale = NGUIMath.SpringLerp(this._tempStartScale, this._tempEndScale, 1f, lerpFs);
			// At the halfway point the scale targets swap and lerpFs restarts. The sprite grows
			// toward 2 in the first half and shrinks back toward 1 in the second.
			if (fs >= 0.5f && !isHalf)
			{
				isHalf = true;
				this._tempStartScale = FlyingPoint._endScale;
				this._tempEndScale = FlyingPoint._startScale;
				lerpFs = 0f;
			}
			this._pointSpr.alpha = NGUIMath.SpringLerp(3f, 0.5f, 2f, fs);
			yield return null;
		}
		if (null != SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building)
		{
			SingletonMonoBehaviour<UIVillage>.Instance._currentAge._building.PlayAni(this._isLast);
		}
		// The returned clip length is used as the wait, so the object stays active with its sprite
		// hidden until the sound ends.
		float length = SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, this._audioSource, AUDIOCLIP.POINT);
		this._pointSpr.enabled = false;
		fs = 0f;
		while (fs < length)
		{
			fs += Time.deltaTime;
			yield return null;
		}
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		// Only the point marked last notifies the controller.
		if (this._isLast)
		{
			SingletonMonoBehaviour<IngameUIController>.Instance.SetFlyingPointEnd();
		}
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.FLYINGPOINT, this);
	}
}
