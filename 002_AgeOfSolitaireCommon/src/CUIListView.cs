// Game class (from its call sites): a horizontal list of one item per row (UIVillage: one CAge per age) that can be centred on an item.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CListViewItem
{
    public GameObject m_GameObject;

    public CListViewItem(GameObject go)
    {
        m_GameObject = go;
    }
}

/// <summary>
/// Item i sits at x = i * _itemSize under this transform; centring on it moves this transform to
/// x = -i * _itemSize.
/// </summary>
public class CUIListView : MonoBehaviour
{
    public GameObject _itemPrefab;
    public float _itemSize = 720f;

    public Func<int> OnGetItemCount;
    public Action<int, GameObject> OnUpdateItem;

    LinkedList<CListViewItem> _list = new LinkedList<CListViewItem>();
    IEnumerator _focusProc;

    public LinkedList<CListViewItem> GetList()
    {
        return _list;
    }

    public void Init()
    {
        Refresh();
    }

    /// <summary>
    /// Makes items up to OnGetItemCount and has OnUpdateItem fill each one.
    /// </summary>
    public void Refresh()
    {
        int count = OnGetItemCount();
        while (_list.Count < count)
        {
            GameObject go = Instantiate(_itemPrefab);
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(_list.Count * _itemSize, 0f, 0f);
            go.SetActive(true);
            _list.AddLast(new CListViewItem(go));
        }
        int index = 0;
        foreach (CListViewItem item in _list)
            OnUpdateItem(index++, item.m_GameObject);
    }

    public void SetCenter(int index)
    {
        if (null != _focusProc)
            StopCoroutine(_focusProc);
        _focusProc = null;
        transform.localPosition = CenterPosition(index);
    }

    /// <summary>
    /// Eases to the item (strength read from UIVillage at the start), then calls onFinished. A
    /// new focus replaces one still running, whose callback is then dropped.
    /// </summary>
    public void SetFocusOnCenter(int index, Action onFinished)
    {
        if (null != _focusProc)
            StopCoroutine(_focusProc);
        _focusProc = FocusProc(CenterPosition(index), SingletonMonoBehaviour<UIVillage>.Instance._strength, onFinished);
        StartCoroutine(_focusProc);
    }

    Vector3 CenterPosition(int index)
    {
        Vector3 pos = transform.localPosition;
        pos.x = -index * _itemSize;
        return pos;
    }

    IEnumerator FocusProc(Vector3 target, float strength, Action onFinished)
    {
        // Finishes on a later frame even when already centred, as callers expect (UIVillage.InitCallBack).
        Transform tr = transform;
        do
        {
            yield return null;
            tr.localPosition = Vector3.Lerp(tr.localPosition, target, Math.Min(1f, strength * Time.unscaledDeltaTime));
        } while ((tr.localPosition - target).sqrMagnitude > 1f);
        tr.localPosition = target;
        _focusProc = null;
        if (null != onFinished)
            onFinished();
    }
}
