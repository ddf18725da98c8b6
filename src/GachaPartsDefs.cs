/*
 * Holds the gacha screen's states and the Animator hashes of its animation states, computed once
 * with Animator.StringToHash so callers can play and compare them by integer instead of by name.
 */
using UnityEngine;

/// <summary>
/// ガチャ定義クラス
/// </summary>
public class GachaPartsDefs
{
	/// <summary>ガチャの状態</summary>
	public enum GachaState{
		Init,
		WaitForTap,
		TapMachine,
		WaitForResult,
		Result,
		TapWait,
		ResultView,
		End,
	};

	/// <summary>
	/// Each hash is taken from its string when the class is first used. A state renamed in the
	/// Animator without changing the string here gets a hash that matches nothing.
	/// </summary>
	public static readonly int HashDoorOpen			= Animator.StringToHash("gacha_cut01"); 		//! 扉が開く
	public static readonly int HashSelectLeftBox    = Animator.StringToHash("gacha_cut03_L");		//! 左の箱
	public static readonly int HashSelectCenterBox	= Animator.StringToHash("BOX_center"); 		//! 真ん中の箱
	public static readonly int HashSelectRightBox   = Animator.StringToHash("gacha_cut03_R");		//! 右の箱
	public static readonly int HashSelectOpenBox	= Animator.StringToHash("gacha_cut04");			//! 箱を開ける
	/// <summary>
	/// The rarity hashes run from five stars down to zero, which is the miss result.
	/// </summary>
	public static readonly int HashRareFive			= Animator.StringToHash("star_5"); 			//! 星5確定演出
	public static readonly int HashRareFour			= Animator.StringToHash("gacha_window_st4"); 	//! 星4
	public static readonly int HashRareThree		= Animator.StringToHash("gacha_window_st3"); 	//! 星3
	public static readonly int HashRareTwo			= Animator.StringToHash("gacha_window_st2"); 	//! 星2
	public static readonly int HashRareOne			= Animator.StringToHash("gacha_window_st1"); 	//! 星1
	public static readonly int HashRareNone		    = Animator.StringToHash("gacha_window_st0"); 	//! 星0(ハズレ)
	public static readonly int ResultView = Animator.StringToHash("result_view");			//! リザルトステート終了
}
