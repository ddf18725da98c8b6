/*
 * Enums for decoration parts: how a part develops further and which category it belongs to.
 */
using UnityEngine;

/// <summary>
/// 装飾パーツ定義クラス
/// </summary>
public class DecopartsDefs
{
	public enum DevelopType
	{
		LevelAndCoin, 	/// 装飾第二段階以降に遷移できる、発展アイテム
		ItemOrGem, 		/// 最終段階に遷移できる発展アイテム
	};
	public enum Category
	{
		House,
		Shop,
		Office,
		Living,
		Ride,
		Leisure,
		Art,
		Landmark,
		All, 
		Animal,
		Plant,
	};
}
