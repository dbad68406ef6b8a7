/*
 * Shows a hint by flying a copy of a card, with every card stacked beneath it, from a start point
 * to an end point while it fades. InitHintCard styles the root and walks the card's child chain.
 * It draws one pooled child hint per card and parents each under the root, so the stack moves as
 * one. Only the root runs the move coroutine; when it ends, ObjectOff returns every child and then
 * the root to their pools.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CHintCard : CObject
{
	public POOL_NAME _poolName;
	private UIWidget _widget;
	/// <summary>
	/// Vertical offset between stacked hints; each further child sits another 35 units lower.
	/// </summary>
	private static Vector3 _localPos = new Vector3(0f, -35f, 0f);

	private Vector3 _startPos;

	private Vector3 _endPos;

	private UISprite _numberSpr;

	private UISprite _sprite;

	private bool _isChild;

	private CCard _child;

	private CHintCard _childHint;

	/// <summary>
	/// Index 0 is used for diamonds and hearts, index 1 for spades and clovers.
	/// </summary>
	private static Color[] _labelColor = new Color[]
	{
		new Color(0.8f, 0.067f, 0.2f, 1f),
		new Color(0.133f, 0.2f, 0.2f, 1f)
	};

	private Vector3 _calcLocalPos;

	/// <summary>
	/// Handle of the running move coroutine, kept so ObjectOff can stop it early.
	/// </summary>
	private IEnumerator _hintProc;

	/// <summary>
	/// Child hints created by this root, released and cleared in ObjectOff.
	/// </summary>
	private List<CHintCard> _hintCard = new List<CHintCard>(13);

	private StringBuilder _sb = new StringBuilder();

	public CHintCard()
	{
	}

	public override void Awake()
	{
		base.Awake();
		this._widget = this._transform.GetComponent<UIWidget>();
		this._numberSpr = this._transform.Find(string.Format("Number", new object[0])).GetComponent<UISprite>();
		this._sprite = this._transform.Find(string.Format("Sprite", new object[0])).GetComponent<UISprite>();
	}

	/// <summary>
	/// The background sprite name is the suit letter, plus the number for cards above 10. For
	/// example, a spade 12 gives "S12" and a spade 7 gives "S".
	/// </summary>
	public override CObject InitHintCard(CCard card, Vector3 startPos, Vector3 endPos, int depth)
	{
		this._widget.alpha = 1f;
		this._endPos = endPos;
		this._transform.parent = SingletonMonoBehaviour<IngameUIController>.Instance._cardPanel.transform;
		this._transform.position = startPos;
		this._transform.localScale = Vector3.one;
		this._numberSpr.spriteName = card._numberSpr.spriteName;
		this._numberSpr.MakePixelPerfect();
		this._sb.Length = 0;
		if (card._cardNum > 10)
		{
			switch (card._poolName)
			{
			case POOL_NAME.SPADE:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.AppendFormat("S{0}", card._cardNum);
				break;
			case POOL_NAME.DIAMOND:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.AppendFormat("D{0}", card._cardNum);
				break;
			case POOL_NAME.CLOVER:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.AppendFormat("C{0}", card._cardNum);
				break;
			case POOL_NAME.HEART:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.AppendFormat("H{0}", card._cardNum);
				break;
			}
		}
		else
		{
			switch (card._poolName)
			{
			case POOL_NAME.SPADE:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.Append("S");
				break;
			case POOL_NAME.DIAMOND:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.Append("D");
				break;
			case POOL_NAME.CLOVER:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.Append("C");
				break;
			case POOL_NAME.HEART:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.Append("H");
				break;
			}
		}
		this._sprite.spriteName = this._sb.ToString();
		this._widget.depth = depth;
		this._sprite.depth = depth + 1;
		this._numberSpr.depth = depth + 2;
		// Reset because a pooled object may last have served as a child, and ObjectOn only starts
		// the move while this is false.
		this._isChild = false;
		this._calcLocalPos = CHintCard._localPos;
		this._child = card._childCard;
		// Each child gets a depth 4 higher than the one above, so its three layers (widget,
		// sprite, number at depth, +1, +2) draw on top. For example, a root at depth 10 uses
		// 10–12, the first child uses 14–16 at y -35, and the second uses 18–20 at y -70.
		while (this._child != null)
		{
			depth += 4;
			switch (this._child._poolName)
			{
			case POOL_NAME.SPADE:
				this._childHint = (CHintCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.SPADEHINT);
				break;
			case POOL_NAME.DIAMOND:
				this._childHint = (CHintCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.DIAMONDHINT);
				break;
			case POOL_NAME.CLOVER:
				this._childHint = (CHintCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.CLOVERHINT);
				break;
			case POOL_NAME.HEART:
				this._childHint = (CHintCard)SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.HEARTHINT);
				break;
			}
			this._childHint.InitHintChildCard(this, this._child._numberSpr.spriteName, depth, this._calcLocalPos, this._child._cardNum, this._child._poolName);
			this._hintCard.Add(this._childHint);
			this._child = this._child._childCard;
			this._calcLocalPos.y = this._calcLocalPos.y - 35f;
		}
		this.ObjectOn();
		return this;
	}

	/// <summary>
	/// Child hints only take styling and a local position under the root; _isChild keeps ObjectOn
	/// from starting HintProc, so they move only with their parent.
	/// </summary>
	public override void InitHintChildCard(CHintCard card, string text, int depth, Vector3 localPos, int cardNum, POOL_NAME poolname)
	{
		this._isChild = true;
		this._widget.alpha = 1f;
		this._transform.parent = card._transform;
		this._transform.localScale = Vector3.one;
		this._transform.localPosition = localPos;
		this._numberSpr.spriteName = text;
		this._numberSpr.MakePixelPerfect();
		this._sb.Length = 0;
		if (cardNum > 10)
		{
			switch (poolname)
			{
			case POOL_NAME.SPADE:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.AppendFormat("S{0}", cardNum);
				break;
			case POOL_NAME.DIAMOND:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.AppendFormat("D{0}", cardNum);
				break;
			case POOL_NAME.CLOVER:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.AppendFormat("C{0}", cardNum);
				break;
			case POOL_NAME.HEART:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.AppendFormat("H{0}", cardNum);
				break;
			}
		}
		else
		{
			switch (poolname)
			{
			case POOL_NAME.SPADE:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.Append("S");
				break;
			case POOL_NAME.DIAMOND:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.Append("D");
				break;
			case POOL_NAME.CLOVER:
				this._numberSpr.color = CHintCard._labelColor[1];
				this._sb.Append("C");
				break;
			case POOL_NAME.HEART:
				this._numberSpr.color = CHintCard._labelColor[0];
				this._sb.Append("H");
				break;
			}
		}
		this._sprite.spriteName = this._sb.ToString();
		this._widget.depth = depth;
		this._sprite.depth = depth + 1;
		this._numberSpr.depth = depth + 2;
		this.ObjectOn();
	}

	public override void ObjectOn()
	{
		this._gameobject.SetActive(true);
		if (!this._isChild)
		{
			this._hintProc = this.HintProc();
			base.StartCoroutine(this._hintProc);
		}
	}

	/// <summary>
	/// fs grows by frame time, so the trip lasts about one second while alpha lerps from 1.5 to
	/// 0.2. The exact end position is set once the loop exits.
	/// </summary>
	private IEnumerator HintProc()
	{
		this._startPos = this._transform.position;
		float fs = 0f;
		while (fs < 1f)
		{
			fs += Time.smoothDeltaTime;
			this._transform.position = Vector3.Lerp(this._startPos, this._endPos, fs);
			this._widget.alpha = Mathf.Lerp(1.5f, 0.2f, fs);
			yield return null;
		}
		this._transform.position = this._endPos;
		this._hintProc = null;
		this.ObjectOff();
		yield break;
	}

	public override void ObjectOff()
	{
		if (this._hintProc != null)
		{
			base.StopCoroutine(this._hintProc);
			this._hintProc = null;
		}
		// Unparented before pooling so it no longer follows another hint's transform.
		this._transform.parent = null;
		int i = 0;
		// Children are released before the list is cleared and the root is returned, so no child
		// stays attached to a pooled root.
		while (i < this._hintCard.Count)
		{
			this._hintCard[i].ObjectOff();
			i++;
		}
		this._hintCard.Clear();
		SingletonMonoBehaviour<ObjectPool>.Instance.ReturnObject(this._poolName, this);
	}
}
