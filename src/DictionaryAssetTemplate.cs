/*
 * Serializable dictionary kept as two parallel lists, where Keys[i] pairs with Datas[i]; every
 * lookup scans Keys from the start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キー付きのテンプレートを作成
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
public abstract class DictionaryAssetTemplate<TKey, TValue> : ScriptableObject
{
    public List<TKey> Keys = new List<TKey>(); // キー特殊アセット内のキー
    public List<TValue> Datas = new List<TValue>(); // キーが対象の特殊アセット内のデータ

    public int Count
    {
        get
        {
            return Keys.Count;
        }
    }

    public void Clear()
    {
        Keys.Clear();
        Datas.Clear();
    }

    /// <summary>
    /// An existing key gets its data overwritten rather than a second entry, so both lists always
    /// stay the same length.
    /// </summary>
    public void Add(TKey key, TValue data)
    {
        int index = Keys.IndexOf(key);
        if (index < 0)
        {
            Keys.Add(key);
            Datas.Add(data);
        }
        else
        {
            Datas[index] = data;
        }
    }

    public TValue GetData(int index)
    {
        return Datas[index];
    }

    public TKey GetKey(int index)
    {
        return Keys[index];
    }

    /// <summary>
    /// A missing key gives index -1, and GetData(-1) then throws from the list indexer; check
    /// ContainsKey first.
    /// </summary>
    public TValue Get(TKey key)
    {
        int index = Keys.IndexOf(key);
        return GetData(index);
    }

    public bool ContainsKey(TKey key)
    {
        return Keys.Contains(key);
    }
}
