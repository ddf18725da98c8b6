/*
 * Calls the maintenance/check endpoint and exposes the status code and a registered flag from the
 * reply. Connect stores the request object, registers the callbacks and calls Post. GetReturnData
 * parses the reply text into Response for the accessors.
 */
using System;
using UnityEngine;


/// <summary>
/// メンテナンスチェック
/// </summary>
public class NWMaintenanceCheck : NetWorkBase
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
	public bool user_isregisted { get { return m_Response.IsRegisted; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "maintenance/check";
	}

	/// <summary>
	/// POST送信のデータを設定
	/// </summary>
	protected override void SetPost()
	{
		// Unlike the other requests here, no access password is filled in before serializing, so
		// the body carries only what the caller set on the SendDataCommon fields of the empty
		// SendData.
		this.m_PostData = JsonUtility.ToJson(this.m_SendData);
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
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMaintenanceCheck Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		/// <summary>
		/// Parsed from a JSON boolean; a reply without this key leaves it at false.
		/// </summary>
		public bool IsRegisted;
	}
}
