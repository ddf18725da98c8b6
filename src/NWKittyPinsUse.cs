/*
 * Reports to the server how many pins were used; the reply holds only a status. Connect stores the
 * request, sets the callbacks and posts. SetPost adds the password and serializes the request.
 * GetReturnData fills m_Response for response_code.
 */
using System;
using UnityEngine;

/*
@brief 	ミニゲーム・どこでもキティでキティピンを使用するAPI
 */
public class NWKittyPinsUse : NetWorkBase 
{
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon{
		public int use_count;	//今回使ったキティピン

		/// <summary>
		/// The count is sent exactly as given under use_count, with no range check on the client. A
		/// zero or negative number goes out unchanged.
		/// </summary>
		public SendData(int useCount) {
			this.use_count 	= useCount;		//今回使ったキティピン
		}
	}
	
	//返答用Class
	[System.Serializable]
	public class Response {
		public int Status;
	}
	
	SendData m_SendData;
	
	[SerializeField]
	Response m_Response;
	
	#region プロパティ

	//通信ステータス
	public int response_code {
		get {
			return m_Response.Status;
		}
	}
	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "board/kittypins/use";
	}

	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWKittyPinsUse Connect(
		SendData sendData
		,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
		, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
