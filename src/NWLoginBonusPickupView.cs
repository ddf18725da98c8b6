/*
 * Sends two lists of login bonus IDs to the loginbonus/pickup/view endpoint and keeps the status
 * code from the reply. Connect stores the request object, registers the callbacks and calls Post.
 * SetPost fills in the access password from UserDataManager and serializes the object to JSON.
 * GetReturnData parses the reply text into Response, which response_code reads.
 */
using System;
using UnityEngine;
using App;


/// <summary>
/// ログインボーナス応援
/// </summary>
public class NWLoginBonusPickupView : NetWorkBase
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
		this.m_RequestAPI = "loginbonus/pickup/view";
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
		// 応援するログインボーナスID
		public int[] login_bonus_ids;
		// もう二度と応援しないログインボーナスID
		public int[] not_view_ever;

		/// <summary>
		/// Both arrays are stored by reference and serialized later by SetPost; per the field
		/// comments, the first lists the IDs to back and the second the IDs never to show again.
		/// </summary>
		public SendData(int[] loginBonusIds, int[] notViewEver)
		{
			this.login_bonus_ids = loginBonusIds;
			this.not_view_ever = notViewEver;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWLoginBonusPickupView Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
