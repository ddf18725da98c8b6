/*
 * Asks the "cmbonus/check" API about ad bonuses and exposes the returned status, two integer
 * arrays and the bonus contents. Connect stores the request and callbacks before calling Post;
 * SetPost adds the user's access password to the stored request and serializes it, and
 * GetReturnData parses the reply into m_Response for the read-only properties.
 */
using System;
using UnityEngine;

public class NWAdCheck : NetWorkBase
{

#region call data

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon 
	{

	}
	private SendData m_SendData = null;

#endregion

#region response data

	[System.Serializable]
	public class AdBonusContents
	{
		public int  cm_id;
		public int  category;  		// 報酬カテゴリー
		public int  item_id;			// アイテムID
		public int  count;			// 個数
		public int  send_to;			// 送り先
		public int  cm_usage;			// 用途（文字列知りたくなったらDBリファレンスを見ること
		public int  text_id;			// テキストID
		public string message; 		// Message
	}
	
	[System.Serializable]
	public class Response
	{
		public int Status;
		public int[] CMID;
		public int[] isGet;
		public AdBonusContents[] Contents;
	}
	
	[SerializeField] private Response m_Response;
#endregion

#region public member variables
	public int response_code
	{
		get { return m_Response.Status; }
	}
	
	public int[] cm_id
	{
		get { return m_Response.CMID; }
	}
	
	/// <summary>
	/// Exposes the reply's isGet array under the name get_id.
	/// </summary>
	public int[] get_id
	{
		get { return m_Response.isGet; }
	}

	public AdBonusContents[] contents
	{
		get { return m_Response.Contents; }
	}
#endregion
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "cmbonus/check";
	}
	
	protected override void SetPost()
	{
		// The password is read from UserDataManager when the body is serialized, not in Connect;
		// m_SendData must already be set or this line throws a NullReferenceException.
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
	
	public NWAdCheck Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		// 作成したPOST変数を発行
		Post();
		return this;
	}

}
