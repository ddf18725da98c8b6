using System;
using UnityEngine;

/// <summary>
/// デコレーション撤去
/// </summary>
public class NWDecoRemove : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> ユニークID </summary>
		public int id;

		/// <summary> コンストラクタ </summary>
		/// <param name="uniqueId">ユニークID</param>
		public SendData(int uniqueId)
		{
			// Removes a single decoration by its unique id.
			id = uniqueId;
		}
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

		/// <summary> ユーザ情報 </summary>
		public UserInfo User_info;
	}

	/// <summary> ユーザー情報 </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary> リンゴ数の最大値 </summary>
		public int apples_num_max;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;
	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// The reply carries only the new apple cap.
		m_RequestAPI = "deco/removal";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Password added at send time.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Base first so m_JsonText is set.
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
	public NWDecoRemove Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Payload before Post.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

	public int response_code 
	{
		get { return m_Response.Status; }
	}

	public int apples_num_max 
	{
		// Throws when User_info is absent.
		get { return m_Response.User_info.apples_num_max; }
	}
}
