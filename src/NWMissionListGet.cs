/*
 * Fetches the mission list from the mission/list endpoint. The request carries only the common
 * fields plus the access password that SetPost fills in. GetReturnData parses the reply into
 * Response, whose Status and MissionList are exposed through response_code and mission_list.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ミッション一覧取得
/// </summary>
public class NWMissionListGet : NetWorkBase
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
	/// ミッション一覧
	/// </summary>
	public Mission[] mission_list { get { return m_Response.MissionList; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "mission/list";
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
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMissionListGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		// SetAction receives the callbacks before Post starts the request. The instance is
		// returned so the caller can read mission_list once the reply has been parsed.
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
		// ミッション一覧
		public Mission[] MissionList;
	}
	/// <summary>
	/// One mission's state as the server reports it. The flag-like fields are plain ints, so a
	/// caller compares them with numbers rather than reading them as bools.
	/// </summary>
	[Serializable]
	public class Mission
	{
		// ミッションID
		public int mission_id;
		// 達成状況
		public int achieved;
		// 報酬を貰ったか
		public int rewarded;
		// 現在値
		public int current_value;
		// 基礎値
		public int base_value;
		// 着手した日時
		public string reg_time;
		// NEWマーク表示フラグ
		public int indicate_new;
		// お知らせマーク表示フラグ
		public int indicate_notice;
	}
}
