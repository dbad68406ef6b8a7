/*
 * Lets Unity serialize a Dictionary. Before serialization it copies the keys and values into two
 * parallel lists, and after deserialization it builds a new dictionary from them, pairing entries
 * by index.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Serialization<TKey, TValue> : UnityEngine.ISerializationCallbackReceiver
{
    [UnityEngine.SerializeField]
    List<TKey> _keys;
    [UnityEngine.SerializeField]
    List<TValue> _values;

    System.Collections.Generic.Dictionary<TKey, TValue> _target;
    
    public Serialization(System.Collections.Generic.Dictionary<TKey, TValue> target)  
    {
        _target = target;
    }
    
    public System.Collections.Generic.Dictionary<TKey, TValue> ToDictionary() 
    { 
        return _target; 
    }
    
    public void OnBeforeSerialize()
    {
        // Dictionary enumerates Keys and Values in the same order, so index i of both lists
        // belongs to one entry.
        _keys = new List<TKey>(_target.Keys);
        _values = new List<TValue>(_target.Values);
    }
    
    public void OnAfterDeserialize()
    {
        // When the list lengths differ, pairs are built only up to the shorter list and the rest
        // are dropped; a repeated key makes Add throw.
        var count = Math.Min(_keys.Count, _values.Count);
        _target = new System.Collections.Generic.Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            _target.Add(_keys[i], _values[i]);
        }
    }
}
