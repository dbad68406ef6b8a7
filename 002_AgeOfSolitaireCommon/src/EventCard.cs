/*
 * Drives one card of the event game: it flies to its slot, flips face up on a click or hint, and
 * is marked once matched. Every flip goes through the Rotate coroutine, and progress is reported
 * to EventCardManager. After a match, CorrectCard dims and shrinks the card and attaches success
 * marks. ObjectOff stops the tracked coroutines, releases the kept mark and returns the card to
 * the pool.
 */
using System.Collections;
using AgeOfSolitaireCommon;
using AgeOfSolitaireCommon.Tables.Entity;
using UnityEngine;

public class EventCard : CObject
{
	public UISprite _front;

	public UISprite _back;

	public UISprite _shadow;

	public Animation _ani;

	private Transform _aniTransform;

	private static Vector3 _forwardRot = Vector3.zero;

	private static Vector3 _backRot = new Vector3(0f, 180f, 0f);

	/// <summary>
	/// Peak scale reached halfway through a flip.
	/// </summary>
	private static Vector3 _bigScale = new Vector3(1.7f, 1.7f, 1.7f);

	private static Vector3 _normalScale = Vector3.one;

	/// <summary>
	/// Scale a matched card shrinks to.
	/// </summary>
	private static Vector3 _smallSize = new Vector3(0.9f, 0.9f, 0.9f);

	private static Quaternion _forwardQuaternion = Quaternion.Euler(EventCard._forwardRot);

	private static Quaternion _backwardQuaternion = Quaternion.Euler(EventCard._backRot);

	private Vector3 _descPos;

	private string[] _aniName = new string[]
	{
		"CardShake",
		"CardWave"
	};

	private Quaternion _currentQuaternion;

	private Quaternion _descQuaternion;

	private IEnumerator _rotateProc;

	private const string _tag = "Card";

	private bool _isCorrectCard;

	private static Color _original = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Tint for matched cards; ColorChange fades the front back from it to _original.
	/// </summary>
	private static Color _correct = new Color(0.9f, 0.9f, 0.9f, 1f);

	/// <summary>
	/// Multiplier on frame time in Rotate, so a full flip takes about 1/7 second.
	/// </summary>
	private float _rotSpeed = 7f;

	private BoxCollider _collider;

	private AudioSource _audioSource;

	private Vector3 _scale;

	public int _id
	{
		get;
		private set;
	}

	public CARD_STATUS _status
	{
		get;
		private set;
	}

	public int _index
	{
		get;
		private set;
	}

	public EventCard()
	{
	}

	public override void Awake()
	{
		base.Awake();
		this._collider = this._transform.GetComponent<BoxCollider>();
		this._aniTransform = this._transform.Find("Card");
		this._audioSource = this._transform.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Starts face down (BACK), at half scale, at the manager's flying spawn point, with every
	/// sprite and the collider sized to x by y.
	/// </summary>
	public override CObject InitEventCard(Transform parent, Vector3 localPos, int id, int x, int y, int index)
	{
		this._index = index;
		this._isCorrectCard = false;
		this._transform.parent = parent;
		this._descPos = localPos;
		this._transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		this._transform.localPosition = SingletonMonoBehaviour<EventCardManager>.Instance._flyingPos.localPosition;
		this._transform.localRotation = EventCard._forwardQuaternion;
		this._back.depth = 102;
		this._aniTransform.localPosition = Vector3.zero;
		// For example, x = 176 gives (1, 1, 1) and x = 88 gives (0.5, 0.5, 1). This scale sizes
		// the O and X marks attached later.
		this._scale = new Vector3((float)x / 176f, (float)x / 176f, 1f);
		this._status = CARD_STATUS.BACK;
		this._id = id;
		this._front.spriteName = this._id.ToString();
		this._front.SetDimensions(x, y);
		this._back.SetDimensions(x, y);
		this._shadow.SetDimensions(x, y);
		this._collider.size = new Vector3((float)x, (float)y, 0f);
		this._front.color = EventCard._original;
		this._back.color = EventCard._original;
		this._shadow.enabled = false;
		this.ObjectOn();
		return this;
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
		base.StartCoroutine(this.FlyingProc());
	}

	/// <summary>
	/// fs grows at ten times frame speed, so the flight to the slot and from half to full scale
	/// takes about 0.1 s. The manager's CheckFlyingCount is told on landing.
	/// </summary>
	private IEnumerator FlyingProc()
	{
		float fs = 0f;
		Vector3 _startPos = this._transform.localPosition;
		Vector3 _startScale = this._transform.localScale;
		while (fs < 1f)
		{
			fs += Time.smoothDeltaTime * 10f;
			this._transform.localPosition = Vector3.Lerp(_startPos, this._descPos, fs);
			this._transform.localScale = Vector3.Lerp(_startScale, EventCard._normalScale, fs);
			yield return null;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, this._audioSource, AUDIOCLIP.CARDMOVE);
		this._transform.localPosition = this._descPos;
		this._transform.localScale = Vector3.one;
		SingletonMonoBehaviour<EventCardManager>.Instance.CheckFlyingCount();
		yield break;
	}

	public void WaveAni()
	{
		this._shadow.enabled = true;
		this._ani.Play(this._aniName[1]);
	}

	/// <summary>
	/// Releases the O mark and fades the front tint back to _original; _isCorrectCard stays set.
	/// </summary>
	public void CorrectOff()
	{
		if (null != this._successO)
		{
			this._successO.ObjectOff();
			this._successO = null;
		}
		base.StartCoroutine("ColorChange");
	}

	private IEnumerator ColorChange()
	{
		float fs = 0f;
		while (fs < 1f)
		{
			fs += Time.smoothDeltaTime * 2f;
			this._front.color = Color.Lerp(EventCard._correct, EventCard._original, fs);
			yield return null;
		}
		this._front.color = EventCard._original;
		yield break;
	}

	private IEnumerator Rotate(bool isForward, bool isClick = false)
	{
		float fs = 0f;
		bool isHalf = false;
		bool isBigger = true;
		// The flip first turns toward 180 degrees around Y. At the midpoint, the current rotation
		// becomes the new start and the target switches to 0 degrees, so the card ends facing
		// forward. The sprite depths swapped at the midpoint decide which face shows.
		this._currentQuaternion = this._transform.rotation;
		this._descQuaternion = EventCard._backwardQuaternion;
		// Before the flip the front is lifted to 200. The back goes on top (201) when revealing
		// the front, or under it (199) when hiding it, so the old face shows for the first half.
		if (isForward)
		{
			if (this._front.depth <= 100)
			{
				this._front.depth = 200;
			}
			if (this._back.depth < this._front.depth)
			{
				this._back.depth = 201;
			}
		}
		else
		{
			if (this._front.depth <= 100)
			{
				this._front.depth = 200;
			}
			if (this._back.depth > this._front.depth)
			{
				this._back.depth = 199;
			}
		}
		while (fs < 1f)
		{
			fs += Time.smoothDeltaTime * this._rotSpeed;
			if (isForward)
			{
				this._transform.rotation = Quaternion.Slerp(this._currentQuaternion, this._descQuaternion, fs);
			}
			else
			{
				this._transform.rotation = Quaternion.Slerp(this._currentQuaternion, this._descQuaternion, fs);
			}
			if (isBigger)
			{
				// Scale rises from 1 toward 1.7 in the first half, reaching 1.35 at fs 0.5. The
				// second half lerps from 1.7 back to 1 at that same fs, also giving 1.35, so the
				// size does not jump.
				this._transform.localScale = Vector3.Slerp(EventCard._normalScale, EventCard._bigScale, fs);
			}
			else
			{
				this._transform.localScale = Vector3.Slerp(EventCard._bigScale, EventCard._normalScale, fs);
			}
			// At the midpoint the back drops below the front (199) to reveal it, or rises above it
			// (201) to cover it.
			if (fs >= 0.5f && !isHalf)
			{
				isHalf = true;
				if (isForward)
				{
					this._back.depth = 199;
				}
				else
				{
					this._back.depth = 201;
				}
				this._currentQuaternion = this._transform.rotation;
				this._descQuaternion = EventCard._forwardQuaternion;
				isBigger = false;
			}
			yield return null;
		}
		this._transform.localScale = EventCard._normalScale;
		this._transform.rotation = this._descQuaternion;
		if (isForward)
		{
			this._status = CARD_STATUS.FRONT;
		}
		else
		{
			this._status = CARD_STATUS.BACK;
		}
		// Only a player click plays the choice sound and lets the manager check the pick; hint and
		// show flips skip this.
		if (isClick)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneshot(AUDIOMIXERGROUP.EFFECT_MASTER, this._audioSource, AUDIOCLIP.EVENTCHOICE);
			SingletonMonoBehaviour<EventCardManager>.Instance.CheckCard(this);
		}
		// Resting depths stay at or under 100 for the front, so the next flip's check lifts it to
		// 200 again.
		if (isForward)
		{
			this._back.depth = 99;
			this._front.depth = 100;
		}
		else
		{
			this._front.depth = 100;
			this._back.depth = 101;
		}
		// Cleared so OnClick and the hint coroutines can tell that no flip is running.
		this._rotateProc = null;
		yield break;
	}

	public void ReturnCard()
	{
		this._rotateProc = this.Rotate(false, false);
		base.StartCoroutine(this._rotateProc);
	}

	public void ShowCard()
	{
		base.StartCoroutine(this.ShowProc());
	}

	/// <summary>
	/// The first flip is not awaited, so the 5-second hold counts from its start. The flip back is
	/// awaited before CheckShowCount.
	/// </summary>
	private IEnumerator ShowProc()
	{
		base.StartCoroutine(this.Rotate(true, false));
		float fs = 0f;
		while (fs < 5f)
		{
			fs += Time.deltaTime;
			yield return null;
		}
		yield return base.StartCoroutine(this.Rotate(false, false));
		SingletonMonoBehaviour<EventCardManager>.Instance.CheckShowCount();
		yield break;
	}

	public void PlayAni()
	{
		this._ani.Play(this._aniName[0]);
		SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.X).SetPosition(this._transform, this._scale);
	}

	public void PlayHintAni()
	{
		this._hinitProc = this.HintProc();
		base.StartCoroutine(this._hinitProc);
	}

	public void PlayHintAni2()
	{
		base.StartCoroutine(this.HintProc2());
	}

	public IEnumerator _hinitProc
	{
		get;
		private set;
	}

	/// <summary>
	/// Stops any flip in progress, shows the face, holds about 1.5 s, then turns the card back.
	/// _hinitProc is cleared at the end so OnClick knows the hint is over.
	/// </summary>
	private IEnumerator HintProc()
	{
		if (this._rotateProc != null)
		{
			base.StopCoroutine(this._rotateProc);
		}
		this._rotateProc = this.Rotate(true, false);
		yield return base.StartCoroutine(this._rotateProc);
		float fs = 0f;
		while (fs < 1.5f)
		{
			fs += Time.deltaTime;
			yield return null;
		}
		this._rotateProc = this.Rotate(false, false);
		yield return base.StartCoroutine(this._rotateProc);
		this._hinitProc = null;
		yield break;
	}

	/// <summary>
	/// Same as HintProc with a 3-second hold; it reports SetHint2Count instead of clearing a
	/// handle.
	/// </summary>
	private IEnumerator HintProc2()
	{
		if (this._rotateProc != null)
		{
			base.StopCoroutine(this._rotateProc);
		}
		this._rotateProc = this.Rotate(true, false);
		yield return base.StartCoroutine(this._rotateProc);
		float fs = 0f;
		while (fs < 3f)
		{
			fs += Time.deltaTime;
			yield return null;
		}
		this._rotateProc = this.Rotate(false, false);
		yield return base.StartCoroutine(this._rotateProc);
		SingletonMonoBehaviour<EventCardManager>.Instance.SetHint2Count();
		yield break;
	}

	public void StopHintAni()
	{
		this._ani.Stop();
		this._aniTransform.localScale = Vector3.one;
	}

	/// <summary>
	/// A click flips the card only when the game has started and clicks are allowed. The card must
	/// not be the first or second pick, must not be matched, and must not be mid-flip. Any running
	/// hint is stopped first.
	/// </summary>
	private void OnClick()
	{
		if (!SingletonMonoBehaviour<EventCardManager>.Instance._isEventGameStart)
		{
			return;
		}
		if (!SingletonMonoBehaviour<EventCardManager>.Instance._canCardClick)
		{
			return;
		}
		if (null != SingletonMonoBehaviour<EventCardManager>.Instance._first && SingletonMonoBehaviour<EventCardManager>.Instance._first._index == this._index)
		{
			return;
		}
		if (null != SingletonMonoBehaviour<EventCardManager>.Instance._second && SingletonMonoBehaviour<EventCardManager>.Instance._second._index == this._index)
		{
			return;
		}
		if (this._isCorrectCard)
		{
			return;
		}
		if (this._rotateProc != null)
		{
			return;
		}
		if (this._hinitProc != null)
		{
			base.StopCoroutine(this._hinitProc);
			this._hinitProc = null;
		}
		if (this._rotateProc != null)
		{
			base.StopCoroutine(this._rotateProc);
		}
		this._rotateProc = this.Rotate(true, true);
		base.StartCoroutine(this._rotateProc);
	}

	/// <summary>
	/// _isCorrectCard makes OnClick ignore the card from now on. The O mark is kept in _successO so
	/// CorrectOff or ObjectOff can release it; the success burst returns itself.
	/// </summary>
	public void CorrectCard()
	{
		this._isCorrectCard = true;
		if (this._correctProc != null)
		{
			base.StopCoroutine(this._correctProc);
		}
		this._correctProc = this.CorrectProc();
		base.StartCoroutine(this._correctProc);
		this._successO = (CardSuccess_O)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.O);
		this._successO.SetPosition(this._transform, this._scale);
		SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CARDSUCCESS).SetPosition(this._transform, this._scale);
	}

	/// <summary>
	/// Over about a third of a second, shrinks the card to 0.9 and tints both faces toward
	/// _correct, then sets the end values exactly.
	/// </summary>
	private IEnumerator CorrectProc()
	{
		float fs = 0f;
		while (fs < 1f)
		{
			fs += Time.smoothDeltaTime * 3f;
			this._transform.localScale = Vector3.Lerp(EventCard._normalScale, EventCard._smallSize, fs);
			this._front.color = Color.Lerp(EventCard._original, EventCard._correct, fs);
			this._back.color = Color.Lerp(EventCard._original, EventCard._correct, fs);
			yield return null;
		}
		this._transform.localScale = EventCard._smallSize;
		this._front.color = EventCard._correct;
		this._back.color = EventCard._correct;
		this._correctProc = null;
		yield break;
	}

	private CardSuccess_O _successO;

	private IEnumerator _correctProc;

	/// <summary>
	/// Stops the flip and match coroutines and releases the O mark before pooling, so a reused card
	/// does not inherit them.
	/// </summary>
	public override void ObjectOff()
	{
		if (this._rotateProc != null)
		{
			base.StopCoroutine(this._rotateProc);
			this._rotateProc = null;
		}
		if (this._correctProc != null)
		{
			base.StopCoroutine(this._correctProc);
			this._correctProc = null;
		}
		if (null != this._successO)
		{
			this._successO.ObjectOff();
			this._successO = null;
		}
		if (this._ani.isPlaying)
		{
			this._ani.Stop();
		}
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(POOL_NAME.EVENTCARD, this);
	}
}
