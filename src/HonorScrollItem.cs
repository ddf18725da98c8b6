/*
 * One table row that holds a fixed set of HonorItem cells. UpdateContent fills the cells from a
 * row's honors, and Create rebuilds them from a prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class HonorScrollItem : UITableViewCell<HonorScrollItemData>
{
	[SerializeField] private GameObject m_ItemPrefab = null;
	[SerializeField] private HonorItem[] m_ItemList = null;
	[SerializeField] private uint m_CreateInstanceNum = 3;

	public override void UpdateContent(HonorScrollItemData data)
	{
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < m_ItemList.Length; ++i)
		{
			// Cells past the row's entries get null, which makes HonorItem hide them.
			if (i >= data.ItemDataList.Length)
			{
				m_ItemList[i].Setup(null, null);
			}
			else
			{
				m_ItemList[i].Setup(data.ItemDataList[i], data.ClickAction);
			}
		}
	}
	
	public void Create()
	{
		int num = m_ItemList.Length - 1;
		for (int i = num; i >= 0; --i)
		{
			if (m_ItemList[i] == null)
			{
				continue;
			}
			DestroyImmediate(m_ItemList[i].gameObject);
		}
		m_ItemList = new HonorItem[m_CreateInstanceNum];
		for (int i = 0; i < m_CreateInstanceNum; ++i)
		{
			GameObject g = Instantiate<GameObject>(m_ItemPrefab);
			Vector3 s = g.transform.localScale;
			// Assigning parent keeps the world scale, so the prefab's local scale is restored
			// afterwards.
			g.transform.parent = transform;
			g.transform.localScale = s;
			m_ItemList[i] = g.GetComponent<HonorItem>();
		}
	}
}
