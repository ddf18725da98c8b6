/*
 * Carries one row of the city selection table: the display name, the city's numeric ID and the
 * callback run when the row's button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

//===================================================================================================================
// クラス名 : SelectCityData
// 概  要   : シティ表示スクロールのデータ
//===================================================================================================================
public class SelectCityData {
	//----------------------------------------------------
	// 変数宣言
	//----------------------------------------------------
	//------------------------------
	// テーブル表示用
	//------------------------------
	public  int		        SelectCityID;
	public  string	        SelectCity = string.Empty; // 選択肢の文字列
	/// <summary>
	/// The table cell passes this whole SelectCityData instance as the object argument, not just
	/// the ID.
	/// </summary>
	public	System.Action<object> Callback;

	//------------------------------
	//初期化
	//------------------------------
	// @param	city		表示するシティ名
	// @param	id			シティID
	// @param	callback	ボタン押下時に行われるコールバック
	public SelectCityData(string city, int id, System.Action<object> callback) {
		SelectCity = city;
		SelectCityID = id;
		Callback = callback;
	}
}
