using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コルデショップリスト取得
/// </summary>
public class NWCordeShopListGet : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
	}

	/// <summary> アイテム情報 </summary>
	[Serializable]
	public class ItemInfo
	{
		/// <summary> コルデショップID </summary>
		public int corde_shop_id;
		/// <summary> アイテムID </summary>
		public int item_id;
		/// <summary> 説明 </summary>
		public string description;
		/// <summary> タイプ </summary>
		public int item_type;
		/// <summary> 優先順 </summary>
		public int priority;
		/// <summary> 値段タイプ </summary>
		public int price_type;
		/// <summary> 値段値 </summary>
		public int price_value;
		/// <summary> 制限値 </summary>
		public int limit_num;
		/// <summary> 配布タイプ </summary>
		public int sele_type;
		/// <summary> セール値 </summary>
		public int sale_value;
		/// <summary> 開始日時 </summary>
		public string exist_start_date;
		/// <summary> 終了日時 </summary>
		public string exist_end_date;

		/// <summary> 曜日 </summary>
		public string week_day;
		/// <summary> 日付 </summary>
		public string month_day;
		/// <summary> 開始時間 </summary>
		public string open_time;
		/// <summary> 終了時間 </summary>
		public string close_time;
		/// <summary> 初心者終了時間 </summary>
		public string biginner_hour;
		/// <summary> 所持しているか </summary>
		public bool is_having;
		/// <summary> 新規 </summary>
		public bool is_new;
		/// <summary> セール中か </summary>
		public bool is_sale;
		/// <summary> 限定か </summary>
		public bool is_limited;
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

		/// <summary> リスト </summary>
		public ItemInfo[] List;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;

	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// Returns the shop items, including sale, limit and time window fields.
		m_RequestAPI = "corde/shop/list";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Password inserted into the otherwise empty payload.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Runs after the base call, which provides m_JsonText.
		base.GetReturnData();
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}

	/// <summary>
	/// 通信呼び出し
	/// </summary>
	/// <param name="sendData">送信データ</param>
	/// <param name="onSuccess">成功時処理</param>
	/// <param name="onFailure">失敗時処理</param>
	/// <returns>自身のインスタンス</returns>
	public NWCordeShopListGet Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// The payload must be set before Post builds the request body.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

	/// <summary> レスポンスコード </summary>
	public int response_code
	{
		// Throws if read before the reply arrives.
		get { return m_Response.Status; }
	}

	/// <summary> コルデリスト </summary>
	public ItemInfo[] corde_list
	{
		// Date and time fields stay strings exactly as the server sent them; parsing them is up to
		// the caller.
		get { return m_Response.List; }
	}
}
