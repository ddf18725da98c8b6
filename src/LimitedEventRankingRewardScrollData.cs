/*
 * Wraps one ranking reward row for the scroll list, holding its own copy of the reward info.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventRankingRewardScrollData
{
    public NWEventRankingRewardListGet.RewardInfo ItemInfo;

    public LimitedEventRankingRewardScrollData ()
    {
        ItemInfo = null;
    }

    public LimitedEventRankingRewardScrollData (NWEventRankingRewardListGet.RewardInfo dataInfo)
    {
        // A null source leaves ItemInfo null, which the cell treats as nothing to show.
        if (dataInfo == null) {
            return;
        }

        // Fields and each reward entry go into new objects, so later changes to the source do not
        // reach this data. Null entries stay null.
        ItemInfo = new NWEventRankingRewardListGet.RewardInfo ();
		ItemInfo.master_id = dataInfo.master_id;
        ItemInfo.event_id = dataInfo.event_id;
        ItemInfo.start_rank = dataInfo.start_rank;
        ItemInfo.end_rank = dataInfo.end_rank;
        ItemInfo.Items = null;

		if (dataInfo.Items == null){
			return;
		}

		ItemInfo.Items = new NWEventRankingRewardListGet.RewardData[dataInfo.Items.Length];
		for (int itemCount = 0; itemCount < dataInfo.Items.Length; itemCount++) {
			if( dataInfo.Items[itemCount] == null ){
				ItemInfo.Items[itemCount] = null;
				continue;
			}
			ItemInfo.Items[itemCount] = new NWEventRankingRewardListGet.RewardData();
			ItemInfo.Items[itemCount].category = dataInfo.Items[itemCount].category;
			ItemInfo.Items[itemCount].count = dataInfo.Items[itemCount].count;
			ItemInfo.Items[itemCount].item_id = dataInfo.Items[itemCount].item_id;
		}
    }
}
