/*
 * Inventory entry for one avatar item: its master id, how many are held, and a New flag, with the
 * master record looked up lazily.
 */
using UnityEngine;

[System.Serializable]
public class UserAvatarItemData
{
	public int MasterId;							// マスターデータID
	public int Num;									// 所持数
	public bool IsNew;								// New見た目なし
	
	private MasterData.MasterCordeData m_MasterData;

	public MasterData.MasterCordeData MasterData
	{
		get
		{
			if (MasterDataManager.Instance == null)
			{
				return null;
			}

			// Caches only non-null lookups; a null result is looked up again next time.
			if (m_MasterData == null)
			{
				m_MasterData = MasterDataManager.Instance.GetMasterCordeData(MasterId);
			}
			return m_MasterData;
		}
		private set
		{
			m_MasterData = value;
		}
	}


}
