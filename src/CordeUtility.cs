/*
 * Static helpers for costume outfits: a check for whether equipping a costume conflicts with parts
 * already worn in its reject categories, and per-currency sums of item prices.
 */
using System.Collections.Generic;

using MasterData;

/// <summary>
/// アバターシステムにコーデ用の処理を付け足す
/// AvatarUtilityに共通できないようなコーデ固有の内容を記載する
/// </summary>
public class CordeUtility
{
	/// <summary>
	/// 複数種類装備エラーを発生させるか
	/// </summary>
	public static bool IsRemoveMultipleParts(CordeAvatarPreview preview, MasterData.MasterCordeData cordeData)
	{
		// Counts how many reject categories currently hold a worn costume; an id of 0 or less
		// means the category is empty.
		int rejectCount = cordeData.RejectCategoryId.Length;
		int hitCount	= 0;
		foreach (var rejectCategory in cordeData.RejectCategoryId)
		{
			int targetId = preview.GetCordeId(rejectCategory);
			if (targetId <= 0)
				continue;

			hitCount++;
		}

		//自分をぶら下げた衣装のみの時に無反応へ
		if (hitCount == 1)
		{
			// With exactly one hit, if that hit is in the costume's own category the result is
			// false, so simply replacing the worn part raises no error.
			foreach (var rejectCategory in cordeData.RejectCategoryId)
			{
				int targetId = preview.GetCordeId(rejectCategory);
				if (targetId <= 0)
					continue;

				if (rejectCategory == cordeData.CategoryId)
					return false;
			}
		}
		
		// A costume with fewer than two reject categories never raises. For example, rejects
		// {Tops, Bottoms} with only Bottoms worn while equipping a Tops costume give one hit
		// outside its own category, so the result is true.
		if (rejectCount < 2)
			return false;
		if (hitCount < 1)
			return false;

		return true;
	}

	/// <summary>
	/// 必要コイン量を取得
	/// </summary>
	public static int GetTotalNeedCoin(List<CordeItemData> dataList)
	{
		// Only items paid with Coin are summed and every other payment type is skipped; an empty
		// list gives 0.
		int totalCoin = 0;
		for (int i = 0; i < dataList.Count; i ++)
		{
			//コイン以外は無視
			if (dataList[i].PriceType != MenuDefs.PaymentType.Coin)
				continue;
			
			totalCoin += dataList[i].Price;
		}
		return totalCoin;
	}

	/// <summary>
	/// 必要ジェム量を取得
	/// </summary>
	public static int GetTotalNeedGem(List<CordeItemData> dataList)
	{
		int totalGem = 0;
		for (int i = 0; i < dataList.Count; i++)
		{
			//ジェム以外は無視
			if (dataList[i].PriceType != MenuDefs.PaymentType.Diamond)
				continue;

			totalGem += dataList[i].Price;
		}
		return totalGem;
	}
}
