using System;
using UnityEngine;

/// <summary>
/// デコレーション作成
/// </summary>
public class NWDecoBuild : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> ワールドのID </summary>
		public int world_id;
		/// <summary> ID </summary>
		public int id;
		/// <summary> 反転状態(0:正規, 1:反転) </summary>
		public int reversal;
		/// <summary> 地図上のマスID </summary>
		public int map_id;
		/// <summary> 建造場所 </summary>
		public int[] site;

		/// <summary> コンストラクタ </summary>
		/// <param name="worldId">ワールドID</param>
		/// <param name="uniqueId">ユニークID</param>
		/// <param name="flip">反転状態</param>
		/// <param name="pos">座標</param>
		/// <param name="fieldList">エリアID</param>
		public SendData(int worldId, int uniqueId, int flip, App.Vector2i pos, int[] fieldList)
		{
			// Request for deco/build.
			world_id = worldId;
			id = uniqueId;
			reversal = flip;
			// Packs the cell into one id as x*1000+y, e.g. (12,34) becomes 12034. This only
			// decodes uniquely while y stays between 0 and 999.
			map_id = pos.x * 1000 + pos.y;
			// The site array is passed by reference, uncopied.
			site = fieldList;
		}
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

		/// <summary> ユーザー情報 </summary>
		public UserInfo User_info;
	}

	/// <summary> ユーザー情報 </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary> リンゴ数 </summary>
		public int apples_num;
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
		// The reply carries apple counts after the build.
		m_RequestAPI = "deco/build";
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
		// Base sets m_JsonText before the parse.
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
	public NWDecoBuild Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// The payload must exist before Post.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

	/// <summary>
	/// The reply status code; throws if read before a reply has been parsed.
	/// </summary>
	public int response_code 
	{
		get { return m_Response.Status; }
	}

	/// <summary>
	/// Throws when User_info is missing from the reply.
	/// </summary>
	public int apples_num
	{
		get { return m_Response.User_info.apples_num; }
	}

	/// <summary>
	/// Apple cap after the build; also throws if User_info is missing.
	/// </summary>
	public int apples_num_max
	{
		get { return m_Response.User_info.apples_num_max; }
	}
}
