using System;
using UnityEngine;

/// <summary>
/// デコレーション収穫
/// </summary>
public class NWDecoHarvest : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
    {
		/// <summary>ユニークIDのリスト</summary>
		public int[] id_list;

		/// <summary>自動収穫か</summary>
		public int is_auto;

		/// <summary> コンストラクタ </summary>
		/// <param name="uniqueIds">ユニークIDのリスト</param>
		/// <param name="isAuto">自動収穫か</param>
		public SendData(int[] uniqueIds, bool isAuto)
        {
			// Several decorations can be harvested in one request. The array is sent as passed.
			id_list = uniqueIds;
			// The server takes an int flag, so true becomes 1 and false becomes 0.
			is_auto = isAuto ? 1 : 0;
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
		/// <summary>ユーザID</summary>
		public string user_id;
		/// <summary>ユーザー名</summary>
		public string user_name;
		/// <summary>ユーザーレベル</summary>
		public int user_level;
		/// <summary>経験値</summary>
		public int exp_point;
		/// <summary>くすみ度</summary>
		public int happy_point;
		/// <summary>くすみ度最大</summary>
		public int happy_point_max;
		/// <summary>キティコイン</summary>
		public int kitty_coins_num;
		/// <summary>リンゴ</summary>
		public int apples_num;
		/// <summary>キティ宝石</summary>
		public int kitty_gems_num;
		/// <summary>移動可能数</summary>
		public int movable_count_remain;
		/// <summary>移動可能数最大</summary>
		public int movable_count_max;
		/// <summary>現在のコーデ</summary>
		public int current_coordi_no;
		/// <summary>現在のワールド</summary>
		public int current_world_no;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;

	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;
	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// The reply returns a full UserInfo snapshot after the harvest.
		m_RequestAPI = "deco/harvest";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Password added just before serialization.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Base call first, for m_JsonText.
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
	public NWDecoHarvest Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// The payload must be set before Post.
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

	/// <summary> ユーザ情報 </summary>
	public UserInfo user_info
	{
		// Null if the reply has no User_info.
		get { return m_Response.User_info; }
	}
}
