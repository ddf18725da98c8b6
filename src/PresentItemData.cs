/*
 * PresentItemData holds one present, built from either a list response or a receive response;
 * PresentBoxItemData groups presents into one table row and writes the shared click handler into
 * each non-null present.
 */
using UnityEngine;
using System;

/* PresentBoxItemは2つセットで扱う */
public class PresentBoxItemData
{
	//0:左側、1:右側という想定
	public PresentItemData[] ItemDataList;

	//コンストラクタ
	public PresentBoxItemData(PresentItemData[] dataList, Action<PresentItemData> clickAction)
	{
		// References are copied, so setting ClickAction here changes the same objects held by the
		// window's page list.
		ItemDataList = new PresentItemData[dataList.Length];
		for(var idx = 0; idx < ItemDataList.Length; ++idx)
		{
			this.ItemDataList[idx] = dataList[idx];
			if(this.ItemDataList[idx] != null)
			{
				this.ItemDataList[idx].ClickAction = clickAction;
			}
		}
	}
}

//プレゼント１つ分の情報
public class PresentItemData
{
	//デバッグ用コンストラクタ
	public PresentItemData(int id, int num, string message, bool limited)
	{
		// PresentId is fixed at 0; Category, Status and the other unset fields keep their
		// defaults.
		PresentId = 0;
		ItemId = id;
		ItemNum = num;
		Message = message;
		ClickAction = null;
	}

	//プレゼント一覧取得の情報をもとに作成するコンストラクタ
	public PresentItemData(NWPresentListGet.PresentInfo presentInfo)
	{
		// A null info leaves every field at its default.
		if(presentInfo == null) return;

		PresentId = presentInfo.present_id;
		ItemId = presentInfo.item_id;
		Category = presentInfo.category;
		ItemNum = presentInfo.count;
		HaveNum = presentInfo.have;
		LimitNum = presentInfo.max;
		Message = presentInfo.message;
		TextId = presentInfo.text_id;
		LimitDate = presentInfo.limit_date;
		Status = presentInfo.status;
		ClickAction = null;
	}

	//プレゼント受取の情報をもとに作成するコンストラクタ
	public PresentItemData(NWPresentReceive.PresentInfo presentInfo)
	{
		// The receive response fills no TextId or LimitDate, so they stay 0 and null, and the
		// display falls back to Message and hides the expiry line.
		if(presentInfo == null) return;

		PresentId = presentInfo.present_id;
		ItemId = presentInfo.item_id;
		Category = presentInfo.category;
		ItemNum = presentInfo.count;
		HaveNum = presentInfo.have;
		LimitNum = presentInfo.max;
		Message = presentInfo.message;
		Status = presentInfo.status;
		ClickAction = null;
	}

	public int PresentId;//プレゼントID
	public int ItemId;//アイテムID
	public int Category;
	public int ItemNum;//アイテム個数
	public int HaveNum;//アイテムの所持数
	public int LimitNum;//最大所持数
	public string Message;//メッセージ
	public int TextId;
	public string LimitDate;//表示期限
	public int Status;//状態(0:未受取り 1:受取り可 2:上限オーバー 3:期限切れ 4:削除済み)
	public Action<PresentItemData> ClickAction;//描画クラスでButtonにset
}
