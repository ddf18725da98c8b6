/*
 * Holds one master table as a list of T rows filled by SetData. ToDictionary indexes those rows by
 * their public Id field, or by a running count starting at 1 when T has no such field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;			// リフレクション用


/// <summary>
/// マスタデータテーブル用エントリークラス
/// </summary>
/// <typeparam name="T">テーブル型の指定</typeparam>
public class MasterDataEntry<T> : ScriptableObject
{
	/// <summary>
	/// テーブルのデータ
	/// </summary>
	public List<T> DataList;


	//---------------------------------------------------------------------
	/// <summary>
	/// テーブルの設定～Assetファイル生成時に呼び出す.
	/// </summary>
	public void SetData( object[] dataarray )
	{
		this.DataList = new List<T>();

        // T型に変換して、Listへ詰め込む.
		foreach( object data in dataarray )
		{
			// Throws InvalidCastException if an element is not a T.
			this.DataList.Add((T)data);
		}
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// マスターDataListをDictionary化する
	/// (Idをキーに使用。もしIdフィールドがない場合は通し番号で代替)
	/// </summary>
	public Dictionary<int, T> ToDictionary()
	{
		Dictionary<int, T> retValue = new Dictionary<int, T>();

		int index = 1;				// 通し番号(もしIdフィールドがない場合の代替)
		foreach (T data in this.DataList)
		{
			// MasterData.Xxxxx から Id を取得
			int id = 1;
			Type type = data.GetType();
			FieldInfo fInfo = type.GetField("Id");
			if( fInfo != null )
			{
				// The field must hold an int; unboxing any other type throws.
				id = (int)(fInfo.GetValue(data));		// Idは存在している
			}
			else
			{
				id = index;		// Idはない
				index++;
			}
			
			// idをキーに値を突っ込む
			if (!retValue.ContainsKey(id))
			{
				retValue.Add(id, data);
			}
			else
			{
				// On a duplicate id the first row is kept; later rows with that id are only
				// logged.
				Debug.LogError("Already exists! ID:" + id);
			}
		}

		return retValue;
	}
}
