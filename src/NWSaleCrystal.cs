/*
 * Sends one crystal sale request and exposes the parsed reply. Connect stores the SendData and
 * callbacks, then calls the base Post, which fills in the path through SetRequestAPI and the body
 * through SetPost before it starts the request. When the reply's status counts as success, the
 * base calls GetReturnData, which parses the stored JSON into Response. The read-only properties
 * read from that Response.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;

public class NWSaleCrystal : NetWorkBase
{
    #region 定数
    #endregion 定数

	#region 変数

    // 送信データ
    private SendData m_SendData;
    // 取得情報
    [SerializeField] private Response m_Response;

    #endregion 変数

	#region プロパティ
    public int response_code
    {
        get { return m_Response.Status ; }
    }
    public UserInfo user_info
    {
        get { return m_Response.User_info ; }
    }

    public int price
    {
        get { return m_Response.Price ; }
    }

    public int crystal_id
    {
        get { return m_Response.CrystalId ; }
    }

    public int crystal_num
    {
        get { return m_Response.CrystalNum ; }
    }

    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "sale/crystal";
    }

    /// <summary>
    /// Runs inside Post after InitConnect has cleared the old body. It refreshes the password from
    /// UserDataManager at send time, replacing the value the SendDataCommon constructor captured,
    /// and the JSON it produces becomes the POST body.
    /// </summary>
    protected override void SetPost()
    {
        m_SendData.password = UserDataManager.Instance.AccessPassword;

        // JSON化
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    // Response情報のDeseriarize
    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    // ネットワーク接続
    public NWSaleCrystal Connect(
        SendData 	                sendData,
        System.Action<NetWorkError.ErrorStatus,NetWorkBase > 	onSuccess = null,
		System.Action<NetWorkError.ErrorStatus,string ,NetWorkBase >	    	onFailure = null
    )
    {
        // パラメータ保存
        m_SendData = sendData;

        // コールバック設定
        SetAction( onSuccess , onFailure );

		// 送信
		Post();

        return this;
    }
    #endregion メソッド

    #region サブクラス

    /// <summary>
    /// JsonUtility uses these public field names as keys, so crystal_id and count are sent next to
    /// the inherited common fields.
    /// </summary>
    [System.Serializable]
    public class SendData : NetWorkBase.SendDataCommon
    {
        public int	crystal_id;
        public int	count;
        public 	SendData(int id , int num )
        {
            crystal_id = id;
            count = num;
        }
    }

    /// <summary>
    /// Field names must match the reply's JSON keys exactly. A key absent from the reply leaves its
    /// int field at 0.
    /// </summary>
    [System.Serializable]
	public class Response
	{
		public int		Status;
		public UserInfo	User_info;
        public int      Price;
        public int      CrystalId;
        public int      CrystalNum;
	}

    [System.Serializable]
    public class UserInfo
    {
        public int kitty_coins_num;
    }
    #endregion サブクラス
}
