// Game class (from its call sites): an empty tableau column or foundation slot that cards drop on.
using UnityEngine;

public class CardBasePos : MonoBehaviour
{
    // Set in the scene: INDEX_KIND value (BOT_1..BOT_7, RESULT_1..RESULT_4) and the slot's line (0-based).
    public int _index;
    public CARD_LINE _cardLine;

    public CCard _childCard { get; private set; }
    // A column base takes a King only while active (its column is empty).
    public bool _isActive { get; private set; }
    public Transform _transform { get { return transform; } }

    public void Init()
    {
        _childCard = null;
    }

    public void SetChildCard(CCard card)
    {
        _childCard = card;
    }

    public void RemoveChild()
    {
        _childCard = null;
    }

    // A foundation holding a card is targeted through that card, so its own collider goes off.
    public void SetResultCard(bool value)
    {
        SwitchCollider(!value);
    }

    public void SwitchCollider(bool value)
    {
        _isActive = value;
        Collider col = GetComponent<Collider>();
        if (col != null)
            col.enabled = value;
    }
}
