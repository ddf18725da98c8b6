using UnityEngine;


/// <summary>
/// ダイスオブジェクトリストアセットクラス
/// </summary>
public class DiceObjectListAsset : ObjectListAsset
{
	//-------------------------------------------------------------------
	/// <summary>
	/// ダイスの種類指定でダイスオブジェクトを返します.
	/// </summary>
	/// <returns>ゲームオブジェクトが返されます</returns>
	/// <param name="type">ダイスの種類.</param>
	public Object GetDiceObject( GameDefs.DiceType type )
	{
		// The dice type's integer value is used directly as the index into Datas, so the list
		// order must match the enum.
		return this.Datas[(int)type];
	}
}
