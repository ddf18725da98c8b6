/*
 * Posts a store product id, currency code and price to the "debug/purchase" API and exposes the
 * returned status and user record. Connect keeps the request and callbacks and calls Post; SetPost
 * adds the user's access password and serializes the request, and GetReturnData parses the reply
 * into m_Response, whose User_info the user_info property returns.
 */
using System;
using UnityEngine;

public class NWDebugPurchase : NetWorkBase
{
#region call data

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon 
	{	
		public string store_id;
		public string currency_code;
		public string store_price;

		/// <summary>
		/// The price is sent as a string, not a number, so the caller passes it already formatted;
		/// for example "120" becomes "store_price":"120" in the JSON.
		/// </summary>
		public SendData(string contents_id, string currency, string price)
		{
			store_id = contents_id;
			currency_code = currency;
			store_price = price;
		}
	}
	private SendData m_SendData = null;
	
#endregion

#region response data
	[System.Serializable]
	public class UserInfo
	{
		public long mode; // ユーザーモード

		public string user_id; // ユーザーid
		public string password; // ユーザーパスワード
		public string user_name; // ユーザー名
		public int user_level; // ユーザーレベル
		public int exp_point; // 次のレベルまでの経験値
		public int happy_point; // 現在のハピネス値
		public int happy_point_max; // 最大ハピネス値

		public int kitty_coins_num; // キテぃコイン数
		public int apples_num; // りんご数
		public int kitty_gems_num; // キテぃラメ数

		public int movable_count_remain;	// 現在の残移動回数
		public int movable_count_max;		// 最大移動回数

		public int current_coordi_no; // 最新のコーディネートNo
		public int current_world_no; // 最新開放ステージ

		public string mutter; // つぶやき
	}
	
	[System.Serializable]
	public class Response
	{
		public int Status;
		/// <summary>
		/// User_info must match the reply's key exactly; if it is absent, user_info returns null.
		/// </summary>
		public UserInfo User_info;
	}
	
	[SerializeField] private Response m_Response;
#endregion

#region public member variables
	public int response_code
	{
		get { return m_Response.Status; }
	}

	public UserInfo user_info
	{
		get { return m_Response.User_info; }
	}
#endregion

	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "debug/purchase";
	}
	
	protected override void SetPost()
	{
		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		// まずは送信するデータ作成
		// JsonUtilityで文字列に変換
		m_PostData =  JsonUtility.ToJson(m_SendData);

	}
	
	protected override void GetReturnData()
	{
		base.GetReturnData();
		
		// JsonUtilityで文字列に変換
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// Returns this so the caller can keep the instance and read response_code and user_info later.
	/// </summary>
	public NWDebugPurchase Connect(SendData sendData, Action<NetWorkError.ErrorStatus,NetWorkBase> onSuccess = null,Action<NetWorkError.ErrorStatus, string,NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		// 作成したPOST変数を発行
		Post();
		return this;
	}

}
