/*
 * Row display that sets a name label from the row data: the item name for exchange entries, the
 * area name for removal entries.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選択したときのアイテムの表示
/// </summary>
public class SelectItemInfoDisplay : ScrollItemInfoDisplay
{
	// アイテム名表示用
	[SerializeField]
	private Text m_ItemName = null;
	
	/// <summary>
	/// セットアップ処理
	/// </summary>
	public override void Setup(object arg)
	{
		// Both run, but each returns unless the argument is its own type. So at most one writes
		// the label, and other types leave it unchanged.
		SetupByExchangeData(arg);
		SetupByRemoveData(arg);
	}

	private void SetupByExchangeData(object arg)
	{
		var exChangeData = arg as ExchangeItemData;
		if (exChangeData == null)
        {
			return;
        }

		if (m_ItemName != null)
		{
            m_ItemName.text = MenuUtility.GetRewardItemName(exChangeData.ItemId);
        }
	}

	private void SetupByRemoveData(object arg)
    {
		var removeData = arg as RemoveAreaData;
		if (removeData == null)
        {
			return;
        }

		if (m_ItemName != null)
        {
			// The digits are joined, so play world 2 and region value 5 give area 25.
			int areaID = int.Parse(UserDataManager.Instance.Profile.m_PlayWorld.ToString() + ((int)removeData.AreaID).ToString());
			m_ItemName.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaID);
        }
    }
}
