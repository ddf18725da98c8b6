/*
 * Registers a mission through the mission/register endpoint and returns the registered mission's
 * state. Connect stores the request and registers the callbacks before calling Post. SetPost
 * copies in the access password and serializes the mission ID and base value. GetReturnData parses
 * the reply so that mission_info and response_code can read it.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ミッション登録
/// </summary>
public class NWMissionRegist : NetWorkBase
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
	/// 登録したミッション
	/// </summary>
	public MissionInfo mission_info { get { return m_Response.Mission; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		this.m_RequestAPI = "mission/register";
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
		// ターゲットとなるミッションID
		public int mission_id;
		// その対象ミッションが、基礎値設定しているなら
		public int base_value;

		/// <summary>
		/// baseValue is sent as given even for a mission with no base value, because JsonUtility
		/// writes every serializable field and an int cannot be left out of the JSON.
		/// </summary>
		public SendData(int missionId, int baseValue)
		{
			this.mission_id = missionId;
			this.base_value = baseValue;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWMissionRegist Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
		// 登録したミッション
		public MissionInfo Mission;
	}
	/// <summary>
	/// This has the same field layout as the mission entries of the list and update replies, but it
	/// is a separate type, so one cannot be assigned to the other.
	/// </summary>
	[Serializable]
	public class MissionInfo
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
