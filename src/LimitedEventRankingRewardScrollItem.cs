/*
 * Fills one ranking reward row. The rank label depends on how start_rank and end_rank relate, and
 * each reward entry fills one slot, up to the slots on the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventRankingRewardScrollItem : UITableViewCell<LimitedEventRankingRewardScrollData>
{
	[SerializeField] LimitedEventRankingRewardItem[] m_RankingRewardList;
	[SerializeField] private Text m_RankText;
	
	public override void UpdateContent (LimitedEventRankingRewardScrollData itemData)
	{
		// Null data returns before base.UpdateContent, so the cell keeps what it showed before.
		if (itemData == null || itemData.ItemInfo == null) {
			return;
		}
		
		base.UpdateContent (itemData);
		
		if (m_RankText != null) {
			if(itemData.ItemInfo.start_rank == itemData.ItemInfo.end_rank){
				string strRank = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1803005, true);
				m_RankText.text = string.Format (strRank, itemData.ItemInfo.start_rank);
			}
			else{
				bool bIneffective = false;
				// When end_rank as text equals master text 1803008, the label template takes
				// start_rank only. Otherwise both ranks are shown.
				if(itemData.ItemInfo.end_rank.ToString() == App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1803008, true))
				{
					bIneffective = true;
				}
				
				if(bIneffective){
					string strRank = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1803007, true);
					m_RankText.text = string.Format (strRank, itemData.ItemInfo.start_rank );
				}
				else{
					string strRank = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.Home, 1803006, true);
					m_RankText.text = string.Format (strRank, itemData.ItemInfo.start_rank, itemData.ItemInfo.end_rank );
				}
			}
		}
		// All slots are hidden first, so with 3 rewards and 5 slots, slots 3 and 4 stay hidden.
		for(int i = 0 ; i < m_RankingRewardList.Length ; i ++){
			m_RankingRewardList[i].gameObject.SetActive(false);
		}
		if(itemData.ItemInfo.Items == null){
			return;
		}
		LimitedEventRankingRewardData rewardData = null;
		for(int i = 0 ; i < itemData.ItemInfo.Items.Length && i < m_RankingRewardList.Length; i ++){
			m_RankingRewardList[i].gameObject.SetActive(true);
			if(i < itemData.ItemInfo.Items.Length){
				rewardData = new LimitedEventRankingRewardData(itemData.ItemInfo.Items[i]);
			}
			else{
				rewardData = null;
			}
			m_RankingRewardList[i].Setup(rewardData);
		}
	}
}
