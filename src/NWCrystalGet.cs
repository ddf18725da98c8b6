using System;
using UnityEngine;

/// <summary>
/// 宝石リスト取得
/// </summary>
public class NWCrystalGet : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData: SendDataCommon
    {
    }

	/// <summary> レスポンスデータ </summary>
    [Serializable]
    public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

        /// <summary> クリスタル情報 </summary>
        public CrystalList[] CrystalList;
	}

    /// <summary> 宝石情報 </summary>
    [Serializable]
    public class CrystalList
    {
        /// <summary> 宝石種類ID </summary>
        public int crystal_id;
        /// <summary> 宝石数 </summary>
        public int crystal_num;
    }

	/// <summary> 送信データ </summary>
    SendData m_SendData;

	/// <summary> レスポンスデータ </summary>
    [SerializeField]
    Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
    protected override void SetRequestAPI()
    {
		// Fetches gem counts for each crystal_id.
		m_RequestAPI = "crystal/list";
    }

	/// <summary> Post情報設定 </summary>
    protected override void SetPost()
    {
		// The password is set just before serializing so it carries the current login value.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

	/// <summary> 返却された情報を取得 </summary>
    protected override void GetReturnData()
    {
        // Base first; it supplies the text parsed below.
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
	public NWCrystalGet Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Stores the payload; Post reads it.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
        // Returns this so the caller can read the getters once a callback fires.
        return this;
    }

	/// <summary> レスポンスコード </summary>
    public int response_code
    {
		get { return m_Response.Status; }
    }

    /// <summary> 宝石情報 </summary>
    public CrystalList[] crystalInfo
    {
		// Null when the reply has no CrystalList key.
		get { return m_Response.CrystalList; }
    }
}
