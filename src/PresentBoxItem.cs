/*
 * Table cell that shows several presents side by side, one PresentBoxItemDisplay each. Create
 * rebuilds m_CreateDataMax displays from m_Prefab, and UpdateContent fills display idx from
 * ItemDataList[idx], so ItemDataList needs at least as many entries as there are displays; a null
 * entry hides its display.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentBoxItem : UITableViewCell<PresentBoxItemData>
{

	[SerializeField]
	private GameObject m_Prefab;
	[SerializeField]
	private PresentBoxItemDisplay[] m_DataDisplayList;
	[SerializeField]
	private int m_CreateDataMax = 2;

	public override void UpdateContent(PresentBoxItemData data)
	{
		if(data == null) return;
		base.UpdateContent(data);

		//データ分、画面に設定する
		for(var idx = 0; idx < m_DataDisplayList.Length; ++idx)
		{
			m_DataDisplayList[idx].Setup(data.ItemDataList[idx]);
		}
	}

	public void Create()
	{
		for(int i = m_DataDisplayList.Length - 1; i >= 0; i--){
			if(m_DataDisplayList[i] == null)
			{
				continue;
			}
			DestroyImmediate(m_DataDisplayList[i].gameObject);
		}
		m_DataDisplayList = new PresentBoxItemDisplay[m_CreateDataMax];
		for(int i = 0; i < m_CreateDataMax; i++){
			GameObject prefab = Instantiate(m_Prefab);
			Vector3 defaultScale = prefab.transform.localScale;
			// Reparenting keeps the world transform, so the prefab's own scale is restored
			// afterward.
			prefab.transform.parent = this.transform;
			prefab.transform.localScale = defaultScale;

			m_DataDisplayList[i] = prefab.GetComponent<PresentBoxItemDisplay>();
		}
	}
}
