using System;
using UnityEngine;

/// <summary>
/// エリア撤去
/// </summary>
public class NWDecoRemoveArea : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
    {
		/// <summary>ワールドID</summary>
		public int world_id;
		/// <summary>エリアID</summary>
		public int region;

		/// <summary> コンストラクタ </summary>
		/// <param name="worldId">ワールドID</param>
		/// <param name="regionId">エリアID</param>
		public SendData(int worldId, int regionId)
        {
			// Removes everything in one region of one world.
			world_id = worldId;
			// The region is an area id, not a packed map_id.
			region = regionId;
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
		// Like deco/removal, the reply carries the new apple cap.
		m_RequestAPI = "deco/removal/region";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Password set at send time.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Base before parse.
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
	public NWDecoRemoveArea Connect(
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

	/// <summary> レスポンスコード </summary>
	public int response_code
	{
		get { return m_Response.Status; }
	}

	/// <summary> リンゴ数最大 </summary>
	public int apples_num_max
	{
		// Throws when User_info is absent.
		get { return m_Response.User_info.apples_num_max; }
	}
}
