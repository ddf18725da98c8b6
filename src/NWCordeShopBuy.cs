using System;
using UnityEngine;

/// <summary>
/// コルデショップ購入
/// </summary>
public class NWCordeShopBuy : NetWorkBase
{
	/// <summary>
	/// Request body for corde/shop/buy; several shop ids can be bought in one call.
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> コルデID </summary>
		public int[] corde_shop_ids;

		/// <summary> コンストラクタ </summary>
		/// <param name="item_ids">購入するコルデのリスト</param>
		public SendData(int[] item_ids)
		{
			// The caller's array is sent as given, so changing it before the send changes the
			// request.
			corde_shop_ids = item_ids;
		}
	}

	/// <summary>  レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;
	}

	/// <summary>
	/// Set only through Connect.
	/// </summary>
	SendData m_SendData;

	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// The reply carries only a status, so the caller has to refresh owned cordes some other
		// way.
		m_RequestAPI = "corde/shop/buy";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Password added at send time.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Base must run first to supply m_JsonText.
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
	public NWCordeShopBuy Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Assign the payload before posting.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

	/// <summary> レスポンスコード </summary>
	public int response_code
	{
		get { return m_Response.Status; }
	}
}
