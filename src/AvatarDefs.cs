using UnityEngine;

/// <summary>
/// アバター定義関連クラス
/// </summary>
public class AvatarDefs
{
	/// <summary>対象　パラメータ</summary>
	public enum TargetParameter
	{
		BlueCoinAdd,			// 獲得ブルーコイン増加
		RedCoinAdd,				// 獲得レッドコイン増加
		RedCoinSub,				// 消費レッドコイン減少
		LuckeyCoinAdd,			// 獲得ラッキーコイン増加
		LuckeyAppleAdd,			// 獲得ラッキーリンゴ増加
		LilizabethCoinSub,		// 消費リリザベート減少
		LilizabethAppleSub,		// 消費リリザベート減少
		/// <summary>
		/// Order matters if these values are stored as integers; append new entries before Num.
		/// </summary>
		DecoHarvest,			// 差分カットライン
		MultiGoalCoin,			// マルチゴール獲得コイン
		MultiGoalCrystal,		// マルチゴール獲得クリスタル

		Num,
		Max = Num,
	}
	/// <summary>パーツ</summary>
	public enum Parts {
		Hair ,		/// 髪の毛
		Head ,		/// 頭　ドレスのスカートなど含む
		Face ,		/// 顔　アクセサリーなど含む
		Eyeware ,	/// 目　メガネ
		Tops ,		/// トップス
		Bottom ,	/// ボトムス
		Hand ,		/// 手
		Accessary ,
		Reserve1 ,
		Reserve2 ,
		/// <summary>
		/// Num is the count of parts and stays last.
		/// </summary>
		Num ,
		Max = Num,
		Invalid = -1,	/// カテゴリ無し
	}

	/// <summary>パーツ　要素</summary>
	public enum PartsElement
	{
		HairF,
		HairB,
		HairPT,
		HairTTL,
		HairTTR,
		HairAcce,

		HeadB,
		Face,
		FaceAcce,
		Eyeware,
		Tops,

		ArmL, 
		ArmR, 
		ArmAcceL,
		ArmAcceR,

		HandL,
		HandR,

		Bottoms,
		/// <summary>
		/// Skirt uses the same slot as Bottoms.
		/// </summary>
		Skirt,		/// スカート スボンと同じ消費パーツ

		LegL,
		LegR,

		ShoesL,		/// クツ
		ShoesR, 

		Back, 		/// 羽
		NeckAcce, 	/// 首アクセサリー
		BodyAcce, 	/// 体アクセサリー

		Sholder,
		/// <summary>
		/// Num is the count of elements; arrays sized by it break if entries are inserted before
		/// it.
		/// </summary>
		Num,
	}

	/// <summary>ボーナス要素</summary>
	public enum EventBonusType
	{
		CrystalGet,			// クリスタル獲得
		EventPointGet,		// イベントポイント獲得
		CheckPointRewardGet,// チェックポイントの報酬

		Num,
	}

	/// <summary>個人パラメータに対する処理 </summary>
	public enum NormalBonusParameter {
		BlueRedAdd,		// ブルー・レッド増加
		LuckeyAdd,		// ラッキー増加
		LilizabethSub,	// リリザベート減少
		DecoHarvest,	// 装飾カットライン変更
		MultiGoalCoin,			// マルチゴール獲得コイン
		MultiGoalCrystal,		// マルチゴール獲得クリスタル

		Num,
	}
}
