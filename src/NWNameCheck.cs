/*
 * Sends a candidate user name to the user/name/check endpoint and exposes the reply's status code
 * and reason text, using the same request and reply shape as the name change request. Connect
 * stores the request and registers the callbacks before calling Post. SetPost adds the access
 * password and serializes the request, and GetReturnData parses the reply.
 */
using System;
using UnityEngine;


/// <summary>
/// ユーザー名チェック
/// </summary>
public class NWNameCheck : NetWorkBase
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
	/// <summary>
	/// reason_info returns the server's Reason string as parsed.
	/// </summary>
	public string reason_info { get { return m_Response.Reason; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "user/name/check";
	}

	/// <summary>
	/// POST送信のデータを設定
	/// </summary>
	protected override void SetPost()
	{
		// The manager type is written with its App namespace in full, which is why this file
		// compiles without a using App directive.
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
		// ユーザー名
		public string user_name;

		/// <summary>
		/// The name is stored exactly as given, with no check in this class.
		/// </summary>
		public SendData(string UserName)
		{
			this.user_name = UserName;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWNameCheck Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		// 理由
		public string Reason;
	}
}
