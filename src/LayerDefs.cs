/*
 * Layer numbers and a Field layer mask, each looked up once by name. The mask is a bit set for
 * raycasts, not a layer number.
 */
using UnityEngine;

/// <summary>レイヤー定義クラス</summary>
public class LayerDefs
{
	// Defaultは 0

	public static readonly int 	LayerUIEffect = LayerMask.NameToLayer("UIEffect"); 		// UIObjectのOutlineバージョン
	public static readonly int 	LayerField = LayerMask.NameToLayer("Field"); 			// Field
	public static readonly int 	LayerDice = LayerMask.NameToLayer("Dice"); 				// ダイス
	public static readonly int 	LayerMaskField = LayerMask.GetMask("Field");			//! 地形判定用
}
