/*
 * Sends a new mutter text to the user/mutter/change endpoint and keeps the reply's status code.
 * Connect stores the request and registers the callbacks before calling Post. SetPost adds the
 * access password and serializes the text, and GetReturnData parses the reply into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// つぶやき設定
/// </summary>
public class NWMutterChange : NetWorkBase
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
		this.m_RequestAPI = "user/mutter/change";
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
		// つぶやき文章
		public string mutter;

		/// <summary>
		/// The text is stored as given, with no length or content check in this class; JsonUtility
		/// escapes it when SetPost serializes the request.
		/// </summary>
		public SendData(string message)
		{
			this.mutter = message;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMutterChange Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		// The same instance is returned so the caller can read response_code from it once the
		// reply is parsed.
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
