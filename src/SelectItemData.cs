using System;

/// <summary>
/// 交換で使うベースのデータ
/// </summary>
public class ExchangeItemData : SelectItemData
{
	// 交換で使うデータを作成
	public ExchangeItemData(int id, Action<object> callback) : base(id, callback) { }
}

/// <summary>
/// エリア撤去で使うベースのデータ
/// </summary>
public class RemoveAreaData : SelectItemData
{
	// 撤去で使うエリアのデータ
	public AreaDefs.Region AreaID;
	// 撤去で使うデータを作成
	public RemoveAreaData(AreaDefs.Region region, Action<object> callback) : base(0, callback)
    { 
		// The item id is fixed at 0 in the base; use AreaID to find the region.
		AreaID = region;
	}
}
