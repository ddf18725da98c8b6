using System;
using UnityEngine;

/// <summary>
/// コルデリスト取得
/// </summary>
public class NWCordeListGet : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

		/// <summary> コルデリスト </summary>
		public int[] HavingCorde;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;

	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// Endpoint for the list of owned cordes; the body carries only the common fields.
		m_RequestAPI = "corde/having/list";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Sets the password at send time, so the SendData may be built before login data is ready.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Must run before the parse so m_JsonText holds this reply.
		base.GetReturnData();
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}

	/// <summary>
	/// 通信呼び出し
	/// </summary>
	/// <param name="sendData">送信データ</param>
	/// <param name="onSuccess">成功時処理</param>
	/// <param name="onFailure">失敗時処理</param>
	/// <returns>自身のインスタンス</returns>
	public NWCordeListGet Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Connect assigns the payload, then the callbacks, then posts; the post reads both, so
		// this order must stay.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

	/// <summary> レスポンスコード </summary>
	public int response_code
	{
		get { return m_Response.Status; }
	}

	/// <summary> 所持コルデリスト </summary>
	public int[] corde_list
	{
		// Null when the reply has no HavingCorde array; an empty array means no cordes are owned.
		get { return m_Response.HavingCorde; }
	}
}
