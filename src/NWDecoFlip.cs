using System;
using UnityEngine;

/// <summary>
/// デコレーションひっくり返す
/// </summary>
public class NWDecoFlip : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> ユニークID </summary>
		public int id;
		/// <summary> 反転状態(0:正規, 1:反転) </summary>
		public int reversal;

		/// <summary> コンストラクタ </summary>
		/// <param name="uniqueId">ユニークID</param>
		/// <param name="flip">反転状態</param>
		public SendData(int uniqueId, int flip)
		{
			// Sent to deco/reverse.
			id = uniqueId;
			// The comments give 0 as normal and 1 as flipped; the value is sent unchecked.
			reversal = flip;
		}
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;
	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// The reply carries only a status.
		m_RequestAPI = "deco/reverse";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Sets the password at send time, after the payload was built.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Base must run before the parse.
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
	public NWDecoFlip Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Store the payload first.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		// Returns this so the caller can read response_code later.
		return this;
	}

	/// <summary> レスポンスコード </summary>
	public int response_code 
	{
		get { return m_Response.Status; }
	}
}
