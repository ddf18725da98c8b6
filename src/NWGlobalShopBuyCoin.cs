/*
 * Posts one shop_contents_id to "gshop/buy/coin"; the reply carries only a status, exposed as
 * response_code. Connect stores the SendData and callbacks and starts the post. SetPost adds the
 * access password and serializes with JsonUtility. GetReturnData parses m_JsonText into m_Response
 * after the base handling.
 */
using System;

/// <summary>
/// 飴を買う
/// </summary>
public class NWGlobalShopBuyCoin : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// Uses the same key name as NWGlobalShopLineup.LineupInfo.shop_contents_id.
		/// </summary>
		public int shop_contents_id = 0;
	   
		public SendData(int shop_id)
		{
			shop_contents_id = shop_id;
		}
	}

	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int Status;
	}
	#endregion
	
	private SendData m_SendData;

	[UnityEngine.SerializeField]
	private Response m_Response;
	
// エクスポート用パブリックプロパティ
//======================================================
	public int response_code
	{
		get
		{
			return m_Response.Status;
		}
	}
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "gshop/buy/coin";
	}
	
	protected override void SetPost()
	{
		m_SendData.password		= App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = UnityEngine.JsonUtility.ToJson(m_SendData);
	}
	
	protected override void GetReturnData()
	{
		//--------------------
		// 共通部分
		//--------------------
		base.GetReturnData();
		
		m_Response			= UnityEngine.JsonUtility.FromJson<Response>(m_JsonText);
	}

	public NWGlobalShopBuyCoin Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

		Post();
		return this;
	}
}
