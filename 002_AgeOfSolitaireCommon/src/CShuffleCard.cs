/*
 * Animates a card back sliding between two points, then reports completion through the callback
 * and returns itself to the pool. SetShuffleCard stores the endpoints, sprite, depth and callback
 * and starts the move. In top-only mode the card first springs from end back to start, then from
 * start to end.
 */
using System.Collections;
using UnityEngine;

public class CShuffleCard : CObject
{
	private Vector3 _start;

	private Vector3 _end;

	public UISprite _back;

	private System.Action<bool> _action;

	private AudioSource _audioSource;

	private bool _istopOnly;

	public CShuffleCard()
	{
	}

	public override void Awake()
	{
		base.Awake();
		this._audioSource = this._transform.GetComponent<AudioSource>();
	}

	/// <summary>
	/// action is invoked with true once the move finishes, so it must be non-null.
	/// </summary>
	public override void SetShuffleCard(Vector3 start, Vector3 end, string backSprName, System.Action<bool> action, int depth, bool isTopOnly = false)
	{
		this._istopOnly = isTopOnly;
		this._transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel;
		this._transform.position = start;
		this._transform.localScale = Vector3.one;
		this._start = start;
		this._end = end;
		int num = FastEnumConvert.ToInt32<AGE_KIND>(SingletonMonoBehaviour<GameManager>.Instance._playData._selectedAgeKind);
		this._back.spriteName = backSprName;
		this._back.depth = depth;
		this._action = action;
		this.ObjectOn();
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
		base.StartCoroutine("StartMove");
	}

	private IEnumerator StartMove()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, this._audioSource, AUDIOCLIP.CARDOVER);
		float fs = 0f;
		if (!this._istopOnly)
		{
			while (fs < 1f)
			{
				// A speed of 1.5 makes the single leg last about 0.67 seconds of frame time.
				fs += Time.smoothDeltaTime * 1.5f;
				this._transform.position = NGUIMath.SpringLerp(this._start, this._end, 5f, fs);
				yield return null;
			}
		}
		else
		{
			while (fs < 1f)
			{
				// A speed of 3 makes each of the two legs about 0.33 seconds, matching the total
				// of the normal path.
				fs += Time.smoothDeltaTime * 3f;
				this._transform.position = NGUIMath.SpringLerp(this._end, this._start, 5f, fs);
				yield return null;
			}
			this._transform.position = this._start;
			fs = 0f;
			while (fs < 1f)
			{
				fs += Time.smoothDeltaTime * 3f;
				this._transform.position = NGUIMath.SpringLerp(this._start, this._end, 5f, fs);
				yield return null;
			}
		}
		// The callback runs before the object goes back to the pool.
		this._action(true);
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.SHUFFLECARD, this);
	}
}
