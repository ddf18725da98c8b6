using UnityEngine;


/// <summary>
/// オブジェクトリストアセットテンプレートクラス
/// </summary>
public class ObjectListAssetTemplate<TValue> : ListAssetTemplate<TValue> where TValue : Object
{
    //-------------------------------------------------------------------
    /// <summary>
    /// 名前を指定してオブジェクトを返します.
    /// </summary>
    /// <returns>オブジェクトが返されます</returns>
    /// <param name="name">名前.</param>
    public TValue Get(string name)
    {
        // A name that is not found gives null rather than an exception.
        int index = this.GetIndex(name);

        if (index < 0)
        {
            return null;
        }

        return this.GetData(index);
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 指定の名前の配列インデックスを返します.
    /// </summary>
    /// <returns>配列インデックスが返されます</returns>
    /// <param name="name">名前.</param>
    int GetIndex(string name)
    {
        int found = -1;

        // A linear search that returns the first object whose name matches, so any later
        // duplicates are never returned.
        for (int index = 0; index < this.Datas.Count; index++)
        {
            if (this.Datas[index].name == name)
            {
                // 見つけた
                found = index;
                break;
            }
        }

        return found;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 名前が存在するかを確認します.
    /// </summary>
    /// <returns><c>true</c>, if key was contained, <c>false</c> otherwise.</returns>
    /// <param name="name">名前.</param>
    public bool ContainsKey(string name)
    {
        return GetIndex(name) != -1;
    }
}
