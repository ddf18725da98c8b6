/*
 * Looks up the login bonus color master data for a color id and hands it back through an out
 * parameter.
 */
using UnityEngine;

public class LoginBonusUtility 
{
	//----------------------------------------------------------------
	//<summary>
	//ログインボーナスの色情報を生成する
	//</summary>
	//----------------------------------------------------------------
	public static void CreateColoringData(int colorId, out MasterData.MasterLoginBonusColorData data)
	{
		data = null;
		data = MasterDataManager.Instance.GetMasterLoginBonusColorData(colorId);
	}
}
