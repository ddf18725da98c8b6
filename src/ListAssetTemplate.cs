using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScriptableObjectリストのテンプレート作成
/// キーなしでのデータ取得は、インデックス指定でのアクセスが早い
/// </summary>
/// <typeparam name="TValue"></typeparam>
public abstract class ListAssetTemplate<TValue> : ScriptableObject
{
    public List<TValue> Datas = new List<TValue>();

    public int Count
    {
        get
        {
            return Datas.Count;
        }
    }

    public void Clear()
    {
        Datas.Clear();
    }

    /// <summary>
    /// リストに追加する
    /// </summary>
    /// <param name="data"></param>
    public void Add(TValue data)
    {
        // IndexOf uses equality, so adding an equal element replaces it rather than adding a copy.
        int index = Datas.IndexOf(data);
        if (index < 0)
        {
            Datas.Add(data);
        }
        else
        {
            Datas[index] = data;
        }
    }

    /// <summary>
    /// contains
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool ContainsKey(TValue value)
    {
        return Datas.Contains(value);
    }

    /// <summary>
    /// 要素指定で取得
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public TValue GetData(int index)
    {
        return Datas[index];
    }

}
