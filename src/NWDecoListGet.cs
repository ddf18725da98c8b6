using System;
using UnityEngine;

/// <summary>
/// デコレーションリスト取得
/// </summary>
public class NWDecoListGet : NetWorkBase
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

		/// <summary> デコレーションリスト </summary>
		public DecoInfo[] DecoList;
	}

	/// <summary> デコレーション情報 </summary>
	[Serializable]
	public class DecoInfo
	{
		/// <summary>ユニークID</summary>
		public int id;
		/// <summary>デコパーツID</summary>
		public int decoparts_id;
		/// <summary>ワールドID</summary>
		public int world_id;
		/// <summary>設置エリアID</summary>
		public int region;
		/// <summary>反転状態(0:正規,1:反転)</summary>
		public int reversal;
		/// <summary>マップ上座標(X)</summary>
		public int position_x;
		/// <summary>マップ上座標(Y)</summary>
		public int position_y;
		/// <summary>レベル</summary>
		public int level;
		/// <summary>収穫回数増減数</summary>
		public int harvest_count_offset;
		/// <summary>最終収穫日時</summary>
		public string last_harvest_date;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;
	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// Lists every placed decoration for the user.
		m_RequestAPI = "user/deco/list";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Adds the password to the otherwise empty payload.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Parses m_JsonText, which the base call sets.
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
	public NWDecoListGet Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Payload before request.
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

	/// <summary> デコレーション情報 </summary>
	public DecoInfo[] deco_list
	{
		// Null when the DecoList key is absent from the reply.
		get { return m_Response.DecoList; }
	}
}
