/*
 * Fills one rank row: a rank label and up to one element per reward slot, with unused slots
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiDestNoticeDetailItemInfo : MonoBehaviour
{
	/// <summary>
	/// ロック表示用定義.
	/// </summary>
	[System.Serializable]
	private class LockDisplay
	{
		public GameObject Root;
		public Text Message;
	}

	/// <summary>
	/// ランク表記.
	/// </summary>
	[SerializeField]
	private Text m_RankText;

	/// <summary>
	/// 報酬アイテム情報列.
	/// </summary>
	[SerializeField]
	private MultiDestNoticeDetailItemElem[] m_ElemInfoList;

	public void Setup(MultiDestNoticeDetailItemData data, bool isFirst)
	{
		if (data == null || m_RankText == null || m_ElemInfoList == null || data.BonusData == null)
		{
			return;
		}

		// ランク表示に差異
		if (data.BonusData.start_rank == 0 && data.BonusData.end_rank == 0)
		{
			// A start and end rank of 0 each use a fixed text; otherwise the rank text is
			// formatted with start and end rank.
			m_RankText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301019).Text;
		}
		else
		{
			m_RankText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301017).Text, data.BonusData.start_rank, data.BonusData.end_rank);
		}

		// 報酬アイテムを表示する
		for (int i = 0; i < m_ElemInfoList.Length; i++)
		{
			// A slot is hidden when it has no reward or the reward id is 0. For example, 3 slots
			// and 2 rewards leave slot 2 hidden.
			if (i >= data.BonusData.reward.Length || data.BonusData.reward[i].reward_item_id == 0)
			{
				Debug.Log("pass");
				m_ElemInfoList[i].gameObject.SetActive(false);
				continue;
			}

			Debug.Log( "elemCount: " + i + " reward.length: " + data.BonusData.reward.Length );
			Debug.Log( "reward.id: " + data.BonusData.reward[ i ].reward_item_id );
			NWMultiGoalTodaySchedule.Reward reward = data.BonusData.reward[ i ];
			m_ElemInfoList[ i ].gameObject.SetActive(true);
			// The top-rank flag is true only for slot 0 of the row whose isFirst is set.
			m_ElemInfoList[ i ].Setup( reward.reward_item_type, reward.reward_item_id, ( i == 0 && isFirst ), reward.reward_item_num );
		}
	}
}
