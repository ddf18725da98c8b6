/*
 * Holds a user decoration part with a display callback, and a table cell that can rebuild a fixed
 * number of DecoDataDisplay children from a prefab.
 */
using UnityEngine;

public class DecoPartsData
{
	public UserDecopartsData m_Data;
	public UnityEngine.Events.UnityAction<DecoDataDisplay> m_Callback = null;

	public DecoPartsData()
	{
		
	}
}

public class DecoPartsTableView : UITableViewCell<DecoPartsData>
{
	[SerializeField] private GameObject				m_Prefab = null;
	[SerializeField] private DecoDataDisplay[]		m_DecoDataList = null;

	[SerializeField] int							m_CreateDataMax = 3;
	
	public override void UpdateContent(DecoPartsData data)
	{
	}

	public void Setup(MasterData.MasterDecopartsData data)
	{
		if(data == null){
			return;
		}
	}
	
	/// <summary>
	/// データ生成
	/// </summary>
	private void Create()
	{
		// データ削除
		int num = m_DecoDataList.Length - 1;
		// Destroys the existing displays from the end, skipping empty slots, so no old children
		// remain before the rebuild.
		for(int i = num; i >= 0 ; i--){
			if (m_DecoDataList[i] == null){
				continue;
			}
			DestroyImmediate(m_DecoDataList[i].gameObject);
		}
		
		// データ再生成
		m_DecoDataList  = new DecoDataDisplay[m_CreateDataMax];
		for(int i = 0 ; i < m_CreateDataMax ; i++){
			GameObject gm = GameObject.Instantiate( m_Prefab );
			// Saves the prefab's local scale because assigning transform.parent keeps the world
			// scale; the line after reparenting restores it.
			Vector3 s = gm.transform.localScale;
			gm.transform.parent = transform;
			gm.transform.localScale = s;
			m_DecoDataList[i] = gm.GetComponent<DecoDataDisplay>();
		}
	}
}
