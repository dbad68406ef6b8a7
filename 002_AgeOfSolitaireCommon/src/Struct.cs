/*
 * Plain value types for age data, completed cards, store presents and saved card state. Being
 * structs, they copy on assignment, so changing a copy held in a local or read from a List leaves
 * the stored element unchanged.
 */
using UnityEngine;

/// <summary>
/// Twelve display names and twelve structure texts, one unsuffixed plus eleven suffixed. Copying
/// this struct copies the _effectLocalPos and _particlePoolName array references, so the copies
/// share those arrays.
/// </summary>
public struct AGE_INFO
{
    public int _id;
    public string _name;
    public string _name_eng;
    public string _name_jpn;
    public string _name_spa;
    public string _name_ger;
    public string _name_fra;
    public string _name_por;
    public string _name_tai;
    public string _name_chi;
    public string _name_rus;
    public string _name_ita;
    public string _name_ind;

    public int _index;
    public int _requirePoint;
    public Vector3 _localPosition;

    public Vector3[] _effectLocalPos;
    public int _atlasIndex;
    public bool _comingSoon;
    public bool _isAdsObj;
    public int _depth;
    public string _structure;  
    public string _structure_eng;
    public string _structure_jpn;
    public string _structure_spa;
    public string _structure_ger;
    public string _structure_fra;
    public string _structure_por;
    public string _structure_tai;
    public string _structure_chi;
    public string _structure_rus;
    public string _structure_ita;
    public string _structure_ind;
    public POOL_NAME[] _particlePoolName;
    public bool _isGround2;
    public Vector3 _ground2LocalPos;
    public int _ground2Depth;
    public Vector3 _bannerObjectPos;
    public Vector3 _nobannerObjectPos;
}
public struct CompleteCardInfo
{
    public POOL_NAME _poolName;
    public int _cardNum;
}
public struct PRESENT_INFO
{
    public int _index;
    public int _count;
    public float _price;
    public string _storeId;
}
/// <summary>
/// Only this struct is marked Serializable, so serializers that need the attribute can store its
/// fields, enums included.
/// </summary>
[System.Serializable]
public struct RETRY_INFO
{
    public POOL_NAME _poolName;
    public int _index;
    public int _cardNum;
    public CARD_STATUS _status;
    public CARD_POSITION _position;
    public CARD_LINE _cardLine;
    public int _depth;
    public int _parent;
    public int _parentBase;
}
