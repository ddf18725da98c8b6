using System;
using UnityEngine;

/// <summary>
/// デコレーション移動
/// </summary>
public class NWDecoMove : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>ワールドID</summary>
		public int world_id;
		/// <summary>ID</summary>
		public int id;
		/// <summary>反転状態(0:正規,1:反転)</summary>
		public int reversal;
		/// <summary>地図上のマスID</summary>
		public int map_id;
		/// <summary>マスの座標リスト</summary>
		public int[] site;

		/// <summary>コンストラクタ</summary>
		/// <param name="worldId">ワールドID</param>
		/// <param name="uniqueId">ユニークID</param>
		/// <param name="flip">反転状態</param>
		/// <param name="pos">座標</param>
		/// <param name="fieldList">エリアID</param>
		public SendData(int worldId, int uniqueId, int flip, App.Vector2i pos, int[] fieldList)
		{
			// Request for deco/movement; same layout as deco/build.
			world_id = worldId;
			id = uniqueId;
			reversal = flip;
			// Same x*1000+y packing as deco/build, e.g. (3,7) becomes 3007; y must stay under
			// 1000.
			map_id = pos.x * 1000 + pos.y;
			// Sent uncopied.
			site = fieldList;
		}
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary>エラーコード</summary>
		public int Status;
		
		/// <summary>ユーザ情報</summary>
		public UserInfo User_info;
	}

	/// <summary> ユーザー情報 </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary>リンゴ数</summary>
		public int apples_num;
		/// <summary>リンゴ数最大</summary>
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
		// Moving can change the apple counts returned here.
		m_RequestAPI = "deco/movement";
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
		// The base call must come first.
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
	public NWDecoMove Connect(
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

	/// <summary> リンゴ数 </summary>
	public int apples_num
	{
		// Throws when User_info is missing from the reply.
		get { return m_Response.User_info.apples_num; }
	}

	/// <summary> リンゴ数最大 </summary>
	public int apples_num_max
	{
		get { return m_Response.User_info.apples_num_max; }
	}
}
