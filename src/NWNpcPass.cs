/*
 * Sends NPC user IDs for a world to the board/npcpass endpoint and keeps the reply's status code.
 * Connect stores the request and registers the callbacks before calling Post. SetPost adds the
 * access password and serializes the world ID and the ID array. GetReturnData parses the reply
 * into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// NPCパス
/// </summary>
public class NWNpcPass : NetWorkBase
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
		this.m_RequestAPI = "board/npcpass";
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
		// パス組の追加するワールド
		public int world_id;
		// NPCのユーザーID
		public string[] npc_user_id;

		/// <summary>
		/// NPC user IDs are strings, not ints, so they go out as a JSON array of strings. The array
		/// is kept by reference until SetPost serializes it.
		/// </summary>
		public SendData(int worldId, string[] sendInfo)
		{
			this.world_id = worldId;
			this.npc_user_id = sendInfo;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWNpcPass Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		// The instance is returned so the caller can read response_code once the reply is parsed.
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
