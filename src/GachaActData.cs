// -------------------------------------------------------------------------
// ガチャEventの引数に使われるデータ
// @name GachaActData
// -------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Holds the current gacha selection as a singleton that survives scene loads so the next scene can
/// read it.
/// </summary>
public class GachaActData : App.SingletonMonoBehaviour<GachaActData>
{
	public int				GachaButtonNum				{ get; set; }
	public int				GachaId						{ get; set; }			// ガチャID
	public GachaDefs.GachaType				GachaType					{ get; set; }			// ガチャの種類
	public GachaDefs.PlayType				GachaPlayType				{ get; set; }			// プレイタイプ
	public GachaDefs.CurrencyType	PaymentType					{ get; set; }			// フリー・有料の判断に使用する

	// ガチャActDataの生成
	public static void Create()
	{
		// Create does nothing when an instance already exists, so it can be called repeatedly.
		if( Instance == null ) {
			var go = new GameObject( "GachaActData" );
			go.AddComponent<GachaActData>();
			// Relies on Instance referring to the component just added.
			DontDestroyOnLoad( Instance.gameObject );
		}
	}
	// シーン遷移する最後にActDataを削除する
	public void DestroyActData()
	{
		// Removes the whole holder object, so a later Create builds a fresh one with default
		// values.
		Destroy( gameObject );
	}
}
