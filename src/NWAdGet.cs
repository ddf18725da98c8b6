/*
 * Posts a cm_id to the "cmbonus/get" API and exposes the returned status and bonus contents.
 * Connect keeps the request and callbacks and calls Post; SetPost copies in the user's access
 * password and serializes the request, and GetReturnData parses the reply into m_Response for both
 * properties.
 */
using System;
using UnityEngine;

public class NWAdGet : NetWorkBase
{

#region call data

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon 
	{
		public int cm_id;

		/// <summary>
		/// JsonUtility serializes public fields, so the body is cm_id plus the fields
		/// SendDataCommon contributes, such as password.
		/// </summary>
		public SendData(int CmId)
		{
			cm_id = CmId;
		}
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
		public AdBonusContents[] Contents;
	}
	
	[SerializeField] private Response m_Response;
	#endregion

#region public member variables
	public int response_code
	{
		get { return m_Response.Status; }
	}
	
	public AdBonusContents[] contents
	{
		get { return m_Response.Contents; }
	}
#endregion
	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "cmbonus/get";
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
	
	public NWAdGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		// 作成したPOST変数を発行
		Post();
		return this;
	}

}
