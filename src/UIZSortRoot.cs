/*
 * Reorders the sibling positions of UIZSort children by world Z, leaving Z itself unchanged. Start
 * and Update both call SortExec. The first call collects the children, sorts them by Z and then
 * instance id, and assigns sibling indices. It then pins First and Last items to the ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIZSortクラスのあるオブジェクトを表示順の値からは同じに並び替える
/// </summary>
public class UIZSortRoot : MonoBehaviour
{
	protected bool IsSortExecOk;
	protected List<UIZSort> m_ZSortObjectList = new List<UIZSort>();
	/// <summary>
	/// Every completed call sets IsSortExecOk, so while this stays true all later calls return at
	/// once, even when the first call found no UIZSort children.
	/// </summary>
	protected bool IsSortExecOneShot = true;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		SortExec();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (this.enabled == false)
		{
			return;
		}
		SortExec();
	}

	/// <summary>
	/// 並び替えを実行し、表示上Z座標が近いか同じオブジェクトを並び替える
	/// Z値は変更せずチラつき防止
	/// </summary>
	public void SortExec()
	{
		if (this.IsSortExecOneShot == true && this.IsSortExecOk == true)
		{
			return;
		}

		//リストが空であれば、一度だけ処理を向かういつでも処理を実行する場合も中途で抜ける
		if (m_ZSortObjectList.Count > 0)
		{
			foreach (var item in m_ZSortObjectList)
			{
				if (item.gameObject.activeSelf == true)
				{
					if (item.sortType == UIZSort.SortType.Normal)
					{
						item.transform.SetAsFirstSibling();
					}
				}
			}

			//並び替え
			//Zとinstanceid
			m_ZSortObjectList.Sort((a, b) =>
				{
					return ZSortObjectComparison(a, b);
				});

			// Indices count down from the full list size and drop only for active Normal items.
			// For example, with three such items at z 5, 1 and 3, the sort gives 1, 3, 5, and they
			// get indices 2, 1, 0, so z 1 ends up last.
			int listIndex = m_ZSortObjectList.Count - 1;
			foreach (var item in m_ZSortObjectList)
			{
				if (item.gameObject.activeSelf == true)
				{
					if (item.sortType == UIZSort.SortType.Normal)
					{
						item.transform.SetSiblingIndex(listIndex);
						listIndex--;
					}
				}
			}

			// Runs after the Normal pass so First and Last placements override the indices just
			// assigned.
			foreach (var item in m_ZSortObjectList)
			{
				if (item.gameObject.activeSelf == true)
				{
					if (item.sortType != UIZSort.SortType.Normal)
					{
						if (item.sortType == UIZSort.SortType.First)
						{
							item.transform.SetAsFirstSibling();
						}
						else if (item.sortType == UIZSort.SortType.Last)
						{
							item.transform.SetAsLastSibling();
						}
					}
				}
			}
		}
		else if (GetComponentsInChildren<UIZSort>().Length > 0)
		{
			//一度だけこの処理に来たら、引っ掛かるようにリストを登録する
			m_ZSortObjectList.AddRange(GetComponentsInChildren<UIZSort>());
			// IsSortExecOk is still false at this point, so the recursive call sorts the
			// just-filled list instead of returning early.
			SortExec();
		}

		// Set on every pass, including the first one that fills the list and then sorts it.
		IsSortExecOk = true;
	}

	/// <summary>
	/// 表示優先度を比較する
	/// この場合Zの値が一番大きい物が一番後ろに来る
	/// Zが同一値の物の比較には各オブジェクトのInstanceIDを用いる
	/// </summary>
	/// <param name="obj1"></param>
	/// <param name="obj2"></param>
	/// <returns></returns>
	protected int ZSortObjectComparison(UIZSort obj1, UIZSort obj2)
	{
		// A missing object or transform compares as equal rather than throwing.
		if (obj1 == null || obj2 == null || obj1.transform == null || obj2.transform == null)
		{
			return 0;
		}

		int compareValue;

		//Zで比較
		compareValue = obj1.transform.position.z.CompareTo(obj2.transform.position.z);

		//Zが同一であればInstanceIDで比較
		if (compareValue == 0)
		{
			// Instance ids break Z ties, so items with equal Z get a fixed relative order on every
			// sort.
			compareValue = obj1.GetInstanceID().CompareTo(obj2.GetInstanceID());
		}
		return compareValue;
	}
}
