/*
 * Asks the user/name/change endpoint to set a new user name, and exposes the reply's status code
 * and reason text. Connect stores the request and registers the callbacks before calling Post.
 * SetPost adds the access password and serializes the name, and GetReturnData parses the reply
 * into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ユーザー名変更
/// </summary>
public class NWNameChange : NetWorkBase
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
	/// reason_info passes the server's Reason text through unchanged, alongside the status code.
	/// </summary>
	public string reason_info { get { return m_Response.Reason; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "user/name/change";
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
		// ユーザー名
		public string user_name;

		/// <summary>
		/// The name is sent exactly as given; no trimming or length check happens in this class.
		/// </summary>
		public SendData(string UserName)
		{
			this.user_name = UserName;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWNameChange Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		// The callbacks are registered before Post starts the request.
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
