/*
 * Keeps reusable CObject instances for each POOL_NAME. Each pool loads its prefab from Resources
 * at Prefab/ObjectPool/ plus the enum name and pre-instantiates copies into a queue. GetObject
 * hands instances out and ReturnObject takes them back. PoolDataStruct is a struct, so each method
 * edits the _returnData copy and must write it back into the dictionary for count changes to
 * stick.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public struct PoolDataStruct
{
    public GameObject _prefab;
    /// <summary>
    /// Total instances created for the pool, including those currently handed out.
    /// </summary>
    public int _wholeCount;
    public int _currentCount;
    public Queue<CObject> _queue;
    public POOL_NAME _poolName;

    public PoolDataStruct(GameObject prefab, int count, POOL_NAME name)
    {
        _prefab = prefab;
        _wholeCount = count;
        _currentCount = count;
        _queue = new Queue<CObject>();
        _poolName = name;
    }
}

public class ObjectPool : SingletonMonoBehaviour<ObjectPool>
{
    private const string _path = "Prefab/ObjectPool/";
    private StringBuilder _sb = new StringBuilder();

    private Dictionary<POOL_NAME, PoolDataStruct> _poolDictionary = new Dictionary<POOL_NAME, PoolDataStruct>();
    private PoolDataStruct _returnData;
    private CObject _returnValue;
    private GameObject _prefab;
    private GameObject _poolObject;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Init()
    {
        // Destroys all existing pools, then pre-creates a FEEDBACK pool with one instance.
        ClearAll();
        CreateObject(POOL_NAME.FEEDBACK, 1);
    }

    public void CreateObject(POOL_NAME poolName, int count)
    {
        // A second call for an existing pool is ignored, even with a larger count.
        if (_poolDictionary.ContainsKey(poolName) == true) return;

        _sb.Length = 0;
        _prefab = Resources.Load<GameObject>(_sb.AppendFormat("{0}{1}", _path, poolName.ToString()).ToString());

        // If the prefab cannot be loaded, no pool is added; when GetObject created the pool on
        // demand, its dictionary lookup then fails.
        if (null == _prefab)
        {
            return;
        }

        _returnData = new PoolDataStruct(_prefab, count, poolName);

        for (int i = 0; i < count; i++)
        {
            _poolObject = GameObject.Instantiate(_prefab);
            _returnValue = _poolObject.GetComponent<CObject>();
            _returnData._queue.Enqueue(_returnValue);
        }

        _poolDictionary.Add(poolName, _returnData);
    }

    public void ReturnObject(POOL_NAME poolName, CObject obj)
    {
        // Returns for a pool that does not exist are ignored, and the object stays active.
        if (_poolDictionary.ContainsKey(poolName) == true)
        {
            _returnData = _poolDictionary[poolName];
            // A second return of the same instance is ignored, so it is never queued twice.
            if (obj._isReturn == true) return;

            obj.SetIsReturn(true);
            _returnData._currentCount++;
            obj._gameobject.SetActive(false);
            _returnData._queue.Enqueue(obj);

            // Write-back is required because _returnData is a copy of the stored struct.
            _poolDictionary[poolName] = _returnData;
        }
    }

    public CObject GetObject(POOL_NAME poolName)
    {
        // 생성이 되어 있지 않으면 하나 생성
        if (_poolDictionary.ContainsKey(poolName) == false)
        {
            CreateObject(poolName, 1);
        }

        _returnData = _poolDictionary[poolName];

        if (_returnData._currentCount > 0)
        {
            _returnData._currentCount--;
            _returnValue = _returnData._queue.Dequeue();
            _poolDictionary[poolName] = _returnData;
        }
        else
        {
            // When the queue is empty, a new instance is made and counted in _wholeCount but not
            // queued; it joins the queue on its first return. For example, a pool of 1 serves two
            // calls by dequeuing once (current 0) and instantiating once (whole 2), and returning
            // both leaves current at 2.
            _poolObject = GameObject.Instantiate(_returnData._prefab);
            _returnValue = _poolObject.GetComponent<CObject>();
            _returnData._wholeCount++;
            _poolDictionary[poolName] = _returnData;
        }

        // Clears the returned flag so ReturnObject will accept this instance later.
        _returnValue.SetIsReturn(false);

        return _returnValue;
    }

    public void ReleaseObject(POOL_NAME poolName)
    {
        if (_poolDictionary.ContainsKey(poolName) == true)
        {
            _returnData = _poolDictionary[poolName];
            // The queued instances are not destroyed; only the pool entry is dropped, and a later
            // GetObject recreates the pool.
            _returnData._queue.Clear();
            _poolDictionary.Remove(poolName);
        }
    }

    public void ClearAll()
    {
        // Destroys only queued instances; objects handed out and not returned survive the clear.
        System.Collections.IEnumerator it = _poolDictionary.Values.GetEnumerator();
        while (it.MoveNext())
        {
            _returnData = (PoolDataStruct)it.Current;

            for (int j = _returnData._queue.Count - 1; j >= 0; j--)
            {
                GameObject.Destroy(_returnData._queue.Dequeue()._gameobject);
            }
            _returnData._queue.Clear();
        }
        _poolDictionary.Clear();
    }

    public void ClearAll(params object[] ignore)
    {
        List<POOL_NAME> pool_names = new List<POOL_NAME>();
        List<POOL_NAME> pool_to_remove = new List<POOL_NAME>();

        // Pools named in the arguments are kept and all others are destroyed. Names are gathered
        // first because the dictionary cannot be changed while its values are being enumerated.
        for (int i = 0; i < ignore.Length; i++)
        {
            pool_names.Add((POOL_NAME)ignore[i]);
        }

        System.Collections.IEnumerator it = _poolDictionary.Values.GetEnumerator();
        while (it.MoveNext())
        {
            _returnData = (PoolDataStruct)it.Current;

            bool isToDelete = false;
            for (int i = 0; i < pool_names.Count; i++)
            {
                if (pool_names[i].Equals(_returnData._poolName) == true)
                {
                    isToDelete = true;
                    break;
                }
            }

            if (isToDelete == false)
            {
                pool_to_remove.Add(_returnData._poolName);
            }
        }

        for (int i = 0; i < pool_to_remove.Count; i++)
        {
            for (int j = _poolDictionary[pool_to_remove[i]]._queue.Count - 1; j >= 0; j--)
            {
                GameObject.Destroy(_poolDictionary[pool_to_remove[i]]._queue.Dequeue()._gameobject);
            }
            _poolDictionary[pool_to_remove[i]]._queue.Clear();
            _poolDictionary.Remove(pool_to_remove[i]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
