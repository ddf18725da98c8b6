/*
 * Requests a lucky event draw for a given world and map from the board/luckeyevent/play endpoint,
 * and exposes the reply's status, hit key and card list. Connect stores the request and registers
 * the callbacks before calling Post. SetPost adds the access password from UserDataManager and
 * turns the request into JSON. GetReturnData parses the reply into Response.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ラッキーイベント抽選
/// </summary>
public class NWLuckey : NetWorkBase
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
	/// These accessors pass the parsed reply's fields straight through, so they reflect the most
	/// recent reply that GetReturnData has parsed.
	/// </summary>
	public int hit_key { get { return m_Response.Hit_key; } }
	public CardInfo[] card_info { get { return m_Response.Card_list; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "board/luckeyevent/play";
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
		// 確定するワールドID
		public int world_id;
		// 確定する市街地ID
		public int map_id;

		public SendData(int worldId, int mapId)
		{
			this.world_id = worldId;
			this.map_id = mapId;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWLuckey Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		// 当選キー
		public int Hit_key;
		// 抽選情報
		public CardInfo[] Card_list;
	}

	/// <summary>
	/// One entry of the draw result: effect_type gives the kind of result, and item_id with
	/// item_num say what was given and how many, per the field comments.
	/// </summary>
	[Serializable]
	public class CardInfo
	{
		// ラッキーイベントリザルト種別
		public int effect_type;
		// 貰ったリザルト情報
		public int item_id;
		// 個数
		public int item_num;
	}
}
