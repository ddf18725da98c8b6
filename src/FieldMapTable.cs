/// <summary>
/// 盤面の座標テーブル.
/// Each square is a 2:1 diamond; grid +x goes down-right and grid +y goes up-right on screen.
/// </summary>
public static class FieldMapTable
{
	/// <summary>
	/// ワールド座標の基準.
	/// </summary>
	public enum WorldOffsetType
	{
		Work2D = 0,		// スプライトを並べる2D面
	}

	/// <summary>
	/// マスの幅と高さの半分(ワールド単位).
	/// </summary>
	public const float GridHalfWidth = 0.5f;
	public const float GridHalfHeight = 0.25f;
}
