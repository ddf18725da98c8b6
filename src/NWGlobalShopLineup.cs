/*
 * Loads the global shop lineup from "gshop/list" and exposes the item list and two per-tab int
 * arrays. SendData has no fields of its own, so the body holds only the SendDataCommon fields,
 * with the password set in SetPost. Connect stores the SendData and callbacks and starts the post.
 * GetReturnData parses m_JsonText into m_Response after the base handling.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// グローバルショップ　並び取得
/// </summary>
public class NWGlobalShopLineup : NetWorkBase
{
	#region サーバ通信用パラメータ
	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		public SendData()
		{
		}
	}

	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	public class Response
	{
		public int 			Status;
		public	LineupInfo[]List;
		/// <summary>
		/// tab_sale and tab_limit use lowercase keys, unlike Status and List, so the casing differs
		/// within one JSON object and each name must match exactly.
		/// </summary>
		public int[] tab_sale;
		public int[] tab_limit;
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
	
	public LineupInfo[] lineup
	{
		get
		{
			return m_Response.List;
		}
	}
	
	public int[] tab_sale
	{
		get
		{
			return m_Response.tab_sale;
		}
	}
	
	public int[] tab_limit
	{
		get
		{
			return m_Response.tab_limit;
		}
	}
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "gshop/list";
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

	public NWGlobalShopLineup Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
	/// 基本情報
	/// </summary>
	[Serializable]
	public class LineupInfo
	{
		public int		shop_contents_id = 0;
		public int		icon_id		= 0;
		public int		platform	= 0;
		public int		sort		= 0;
		public int		category	= 0;

		public int		payment_type	= 0;
		public int		price		= 0;
		public int		base_value	= 0;
		public int		bonus_value	= 0;
		public int		sale_type	= 0;
		public int		sale_value	= 0;
		public string	store_id	= null;
		public string	exist_start_date= null;
		public string	exist_end_date	= null;
		public string	week_day	= null;
		public string	month_day	= null;
		public string	open_time	= null;
		public string	close_time	= null;
		/// <summary>
		/// biginner_hour is an int here but a string in NWGachaListGet.GachaInfo, even though both
		/// share the key name.
		/// </summary>
		public int		biginner_hour = 0;
		public int		use_name_id	= 0;
		
		/// <summary>
		/// The last four fields are per-entry purchase values. buy_enable is read from a JSON bool,
		/// and the other three are ints.
		/// </summary>
		public bool		buy_enable	= false;
		public int		buy_num	= 0;
		public int		rest_buy	= 0;
		public int		limit_num	= 0;
	}
	#endregion
}
