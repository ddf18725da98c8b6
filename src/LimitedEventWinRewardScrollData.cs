/// <summary>
/// Holds one scroll page of win rewards, copying the given entries into its own array; null or
/// empty input leaves ItemDataList null.
/// </summary>
public class LimitedEventWinRewardScrollData
{
	public LimitedEventWinRewardData[] ItemDataList;

	public LimitedEventWinRewardScrollData(LimitedEventWinRewardData[] dataList)
	{
		if(dataList == null || dataList.Length == 0)
		{
			return;
		}

		ItemDataList = new LimitedEventWinRewardData[dataList.Length];

		for (int dataCount = 0; dataCount < ItemDataList.Length; dataCount++)
		{
			ItemDataList[dataCount] = dataList[dataCount];
		}
	}
}
