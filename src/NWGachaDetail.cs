/*
 * Fetches the rates and lineup of one gacha, chosen by gacha_id, from "gacha/detail". Connect
 * stores the SendData and callbacks and starts the post. SetPost adds the access password and
 * serializes the data with JsonUtility. GetReturnData parses m_JsonText into m_Response after the
 * base handling. The rate and lineup properties reach through the nested Detail object rather than
 * the top level of the reply.
 */
using System;

/// <summary>
/// ガチャ詳細
/// </summary>
public class NWGachaDetail : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		public int gacha_id = 0;

		public SendData(int gachaId)
		{
			this.gacha_id = gachaId;
		}
	}
	
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int			Status;
		public DetailData	Detail;
	}
	#endregion
	
	private SendData m_SendData;

	[UnityEngine.SerializeField]
	private Response	m_Response;
	
// エクスポート用パブリックプロパティ
//======================================================
	public int response_code
	{
		get
		{
			return m_Response.Status;
		}
	}

	public RateData rate
	{
		get
		{
			// Reads through Detail, so it relies on the parsed response holding a Detail object;
			// lineup has the same requirement.
			return m_Response.Detail.Rate;
		}
	}

	public int[] lineup
	{
		get
		{
			return m_Response.Detail.Lineup;
		}
	}
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "gacha/detail";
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

	public NWGachaDetail Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

		Post();
		return this;
	}
	
	
	//===============================================
	// 使いまわしをするとき
	// クラスの中にクラスを作るとき
	// ParceJson で使用する場合は、publicに
	//===============================================
	#region 独自構造体
	/// <summary>
	/// 詳細情報
	/// </summary>
	[Serializable]
	public class DetailData
	{
		public RateData	Rate;
		public int[]	Lineup;
	}
	
	/// <summary>
	/// レア情報
	/// </summary>
	[Serializable]
	public class RateData
	{
		/// <summary>
		/// Each rate is a separate float read from the key of the same name, rare0 through rare5. A
		/// missing key leaves its field at 0.
		/// </summary>
		public float rare0		= 0;
		public float rare1		= 0;
		public float rare2		= 0;
		public float rare3		= 0;
		public float rare4		= 0;
		public float rare5		= 0;
	}
	#endregion
}
