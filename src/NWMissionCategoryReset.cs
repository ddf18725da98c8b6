/*
 * Asks the mission/categoryreset endpoint to reset one mission category and keeps the reply's
 * status code. Connect stores the request and registers the callbacks before calling Post. SetPost
 * sets the access password and serializes the request, and GetReturnData parses the reply for
 * response_code.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ミッションカテゴリリセット
/// </summary>
public class NWMissionCategoryReset : NetWorkBase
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
		this.m_RequestAPI = "mission/categoryreset";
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
		// リセットするカテゴリ
		public string category;

		public SendData(int Category)
		{
			// The category is taken as an int but stored as its decimal string. A caller passing 3
			// therefore produces the JSON value "3" rather than 3, and changing the field type
			// would change what goes over the wire.
			this.category = Category.ToString();
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMissionCategoryReset Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
