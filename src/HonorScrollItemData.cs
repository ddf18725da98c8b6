/// <summary>
/// A table row for HonorScroll: the honors shown side by side in one HonorScrollItem and the click
/// callback they all share.
/// </summary>
public class HonorScrollItemData
{
	public HonorItemData[] ItemDataList;
	public System.Action<HonorItemData> ClickAction;

	public HonorScrollItemData(HonorItemData[] dataList, System.Action<HonorItemData> clickAction)
	{
		//渡された配列は使い回されるので中身をコピーしておく
		ItemDataList = new HonorItemData[dataList.Length];
		for (int i = 0; i < ItemDataList.Length; ++i)
		{
			ItemDataList[i] = dataList[i];
		}
		ClickAction = clickAction;
	}
}
