/*
 * Shows received hint, undo and shuffle items in up to three slots and adds them to play data when
 * claimed. Awake looks up the popup and slot objects by child path. OpenPopup fills slots only for
 * positive counts and centres them. ClickReward grants the items, saves, hides everything and runs
 * the optional completion callback.
 */
using UnityEngine;

public class UIRewardItemPopup : SingletonMonoBehaviour<UIRewardItemPopup>
{
    GameObject _popup;
    Transform _transform;

    /// <summary>
    /// Slots are found in Awake under popup/Item1 to popup/Item3, each needing Sprite and Label
    /// children; a missing slot or Sprite child makes Awake throw a NullReferenceException.
    /// </summary>
    Transform[] _items = new Transform[3];
    UISprite[] _itemSprs = new UISprite[3];
    UILabel[] _itemLabels = new UILabel[3];
    /// <summary>
    /// Sprite names are indexed undo 0, hint 1, shuffle 2, which differs from the hint, undo,
    /// shuffle order the slots are filled in.
    /// </summary>
    string[] _itemNames = new string[] { "DailyUndo", "DailyHint", "DailyShuffle" };

    CRecieveItem _itemData;

    /// <summary>
    /// Kept from OpenPopup until ClickReward, which calls it once if it is not null.
    /// </summary>
    System.Action _onComplete;

    Vector3 _onePos = new Vector3(0, -26, 0);
    Vector3[] _twoPos = new Vector3[] {  new Vector3(-75, -26, 0), new Vector3( 75, -26, 0) };
    Vector3[] _threePos = new Vector3[] { new Vector3(-150, -26, 0), new Vector3(0, -26, 0), new Vector3(150, -26, 0) };

    protected override void Awake()
    {
        base.Awake();

        _transform = transform;
        _popup  = _transform.Find("popup").gameObject;

        //initItem
        for (int n = 0; n < 3; ++n)
        {
            _items[n] = _transform.Find(string.Format("popup/Item{0}", n + 1));
            _itemSprs[n] = _items[n].Find("Sprite").GetComponent< UISprite >();
            _itemLabels[n] = _items[n].Find("Label").GetComponent<UILabel >();
            _items[n].gameObject.SetActive(false);
        }
    }

    public void OpenPopup( CRecieveItem itemData, System.Action onComplete = null )
    {
        _onComplete = onComplete;

        _itemData = itemData;        
        _popup.SetActive(true);
        int useItemNum = 0;

        // Slots are filled front to back in the order hint, undo, shuffle, skipping zero counts.
        // With hint 0, undo 2 and shuffle 5, undo goes in slot 0 and shuffle in slot 1.
        if (itemData._hint > 0)
        {
            _items[useItemNum].gameObject.SetActive(true);
            _itemSprs[useItemNum].spriteName = _itemNames[1];
            _itemLabels[useItemNum].text = string.Format("X {0:#,##0}", itemData._hint);
            ++useItemNum;
        }

        if (itemData._undo > 0)
        {
            _items[useItemNum].gameObject.SetActive(true);
            _itemSprs[useItemNum].spriteName = _itemNames[0];
            _itemLabels[useItemNum].text = string.Format("X {0:#,##0}", itemData._undo);
            ++useItemNum;
        }

        if (itemData._shuffle > 0)
        {
            _items[useItemNum].gameObject.SetActive(true);
            _itemSprs[useItemNum].spriteName = _itemNames[2];
            _itemLabels[useItemNum].text = string.Format("X {0:#,##0}", itemData._shuffle);
            ++useItemNum;
        }

        // Layout depends on how many slots were used: one centred at x 0, two at -75 and 75, three
        // at -150, 0 and 150. With no positive counts, no slot is shown or moved.
        switch (useItemNum)
        {
            case 1:
                _items[0].localPosition = _onePos;
                break;
            case 2:
                _items[0].localPosition = _twoPos[0];
                _items[1].localPosition = _twoPos[1];
                break;
            case 3:
                _items[0].localPosition = _threePos[0];
                _items[1].localPosition = _threePos[1];
                _items[2].localPosition = _threePos[2];
                break;
        }
    }

    void ClickReward(string param)
    {
        // Slots are hidden here for the next OpenPopup, which only activates the ones it fills.
        for (int n = 0; n < _items.Length; ++n)
        {
            _items[n].gameObject.SetActive(false);            
        }
        // All three counts are passed, including zeros for items that were not shown.
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetHintItem(_itemData._hint);
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetUndoItem(_itemData._undo);
        SingletonMonoBehaviour<GameManager>.Instance._playData.SetShuffleItem(_itemData._shuffle);

        //게임플레이UI 업데이트
        SingletonMonoBehaviour<IngameUIController>.Instance.SetHint();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetUndo();
        SingletonMonoBehaviour<IngameUIController>.Instance.SetShuffle();
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();

        _popup.SetActive(false);
        if(null != _onComplete)
        _onComplete();

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
