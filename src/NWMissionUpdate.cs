/*
 * Reports progress for one or more missions to the mission/update endpoint and receives the
 * updated missions. Each MissionSendInfo pairs a mission ID with a progress value, and SendData
 * wraps the array. SetPost adds the access password and serializes it. GetReturnData parses the
 * reply into Response for response_code and mission_list.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ミッション更新
/// </summary>
public class NWMissionUpdate : NetWorkBase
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
	/// 更新したミッション一覧
	/// </summary>
	public Mission[] mission_list { get { return m_Response.MissionList; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "mission/update";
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
	public class MissionSendInfo
	{
		// 新規更新するミッションID
		public int mission_id;
		// 進捗報告する値
		public int current_value;
	}
	/// <summary>
	/// JsonUtility writes the nested array as a JSON array of objects, so two entries become two
	/// objects, each holding mission_id and current_value.
	/// </summary>
	[Serializable]
	public class SendData : NetWorkBase.SendDataCommon
	{
		// 新規更新するミッションID情報
		public MissionSendInfo[] mission_info;

		/// <summary>
		/// The caller's array is kept rather than copied, and SetPost serializes it later.
		/// </summary>
		public SendData(MissionSendInfo[] sendInfo)
		{
			this.mission_info = sendInfo;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMissionUpdate Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		// 更新したミッション一覧
		public Mission[] MissionList;
	}
	/// <summary>
	/// An entry of the reply list, laid out like the mission entries of the list and register
	/// replies but declared as its own type.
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
