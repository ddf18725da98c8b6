/*
 * A scroll cell with a fixed set of reward slots, filled from one page of win rewards.
 */
using UnityEngine;

/// <summary>
/// 入手アイテムアイコン
/// </summary>
public class LimitedEventWinRewardScrollItem : UITableViewCell<LimitedEventWinRewardScrollData>
{
	//生成するPrefab
	[SerializeField]
	private GameObject m_Prefab;

	//入手アイテム
	[SerializeField]
	private LimitedEventWinRewardItem[] m_WinRewardList;
	[SerializeField]
	private int m_CreateDataMax = 2;

	public override void UpdateContent (LimitedEventWinRewardScrollData itemData)
	{
		if (itemData == null || itemData.ItemDataList == null) {
			return;
		}

		base.UpdateContent (itemData);

		// 配布報酬
		LimitedEventWinRewardData winRewardData = null;
		for (int dataCount = 0; dataCount < m_WinRewardList.Length; dataCount++)
		{
			// Slots past the page's entries get null, which hides them.
			winRewardData = dataCount < itemData.ItemDataList.Length ? itemData.ItemDataList[dataCount] : null;
			m_WinRewardList[dataCount].Setup(winRewardData);
		}
	}

	/// <summary>
	/// Destroys existing slots, then instantiates m_CreateDataMax prefabs under this cell. The
	/// default of 2 matches the pair size LoadData builds.
	/// </summary>
	public void Create()
	{
		//入手アイテムの再作成
		int deleteIndex = m_WinRewardList.Length - 1;
		for(int count = deleteIndex; count >= 0; count--)
		{
			if (m_WinRewardList[count] == null){
				continue;
			}
			DestroyImmediate(m_WinRewardList[count].gameObject);
		}

		m_WinRewardList = new LimitedEventWinRewardItem[m_CreateDataMax];
		for (int dataCount = 0; dataCount < m_CreateDataMax; dataCount++)
		{
			GameObject obj = Instantiate(m_Prefab);
			Vector3 size = obj.transform.localScale;
			// Reparenting keeps world scale, so the prefab's own local scale is restored.
			obj.transform.parent = transform;
			obj.transform.localScale = size;
			m_WinRewardList[dataCount] = obj.GetComponent<LimitedEventWinRewardItem>();
		}
	}
}
