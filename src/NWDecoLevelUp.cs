using System;
using UnityEngine;

/// <summary>
/// デコレーション強化
/// </summary>
public class NWDecoLevelUp : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> 強化元ID </summary>
		public int base_id;
		/// <summary> 素材ID </summary>
		public int material_id;

		/// <summary> コンストラクタ </summary>
		/// <param name="baseId">強化元ID</param>
		/// <param name="matlId">素材ID</param>
		public SendData(int baseId, int matlId)
		{
			// Request for deco/strengthen: base_id is the decoration to upgrade, material_id is
			// the one used as material.
			base_id = baseId;
			material_id = matlId;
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

		/// <summary> デコ情報 </summary>
		public DecoInfo Deco;
	}

	/// <summary> ユーザー情報 </summary>
	[Serializable]
	public class UserInfo
	{
		/// <summary>リンゴ</summary>
		public int apples_num;
	}

	/// <summary> デコレーション情報 </summary>
	[Serializable]
	public class DecoInfo
	{
		/// <summary>ユニークID</summary>
		public int id;
		/// <summary>レベル</summary>
		public int level;
	}

	/// <summary> 送信データ </summary>
	SendData m_SendData;
	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// The reply returns the new apple count and the upgraded deco's level.
		m_RequestAPI = "deco/strengthen";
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
		// Base first, then parse.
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
	public NWDecoLevelUp Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Assign before Post.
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
		get { return m_Response.User_info; }
	}

	/// <summary> デコ情報 </summary>
	public DecoInfo deco_info
	{
		// Null when the reply lacks Deco.
		get { return m_Response.Deco; }
	}
}
