/*
 * Sends a list of mission IDs to the mission/delete endpoint and keeps the status code of the
 * reply. Connect stores the request, registers the success and failure callbacks and calls Post,
 * then returns this so the caller keeps the instance. SetPost adds the access password and
 * serializes the request, and GetReturnData parses the reply into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ミッション削除
/// </summary>
public class NWMissionDelete : NetWorkBase
{
	// ----------------------------------------------- [ GET / SET ]

	private SendData m_SendData = null;

	/// <summary>
	/// レスポンスパラメータ
	/// </summary>
	[SerializeField] private Response m_Response = null;



	// ----------------------------------------------- [ プロパティ ]

	/// <summary>
	/// レスポンスコード
	/// </summary>
	public int response_code { get { return m_Response.Status; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "mission/delete";
	}

	/// <summary>
	/// POST送信のデータを設定
	/// </summary>
	protected override void SetPost()
	{
		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson( m_SendData );
	}

	/// <summary>
	/// 電文が戻って来た後の共通処理
	/// </summary>
	protected override void GetReturnData()
	{
		base.GetReturnData();
		this.m_Response = JsonUtility.FromJson<Response>(this.m_JsonText);
	}
	// ----------------------------------------------- [ 送信用パラメータ ]

	[Serializable]
	public class SendData : NetWorkBase.SendDataCommon
	{
		// 削除するミッションID
		public int[] mission_ids;

		/// <summary>
		/// The array is stored by reference, so changing it after this call but before SetPost
		/// serializes the body changes what is sent.
		/// </summary>
		public SendData(int[] missionIds)
		{
			this.mission_ids = missionIds;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMissionDelete Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}

	// ----------------------------------------------- [ 引き渡し専用パラメータ ]


	[Serializable]
	public class Response
	{
		// レスポンスコード
		public int Status;
	}
}
