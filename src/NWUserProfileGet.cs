/*
 * Fetches another user's profile by user id. The id travels in the POST body. After a successful
 * status, GetReturnData parses the reply into Response. The whole Response is exposed through
 * response for fields that have no property of their own, such as fame, good_count or
 * FriendStatus, while user_info and corde_info return only the first element of their arrays.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;

public class NWUserProfileGet : NetWorkBase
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
    public Response  response
    {
        get { return m_Response ; }
    }

    public int response_code
    {
        get { return m_Response.Status ; }
    }

    /// <summary>
    /// Reads index 0 of User_info, so only the first entry is ever exposed here, and a reply with
    /// an empty array makes this getter throw IndexOutOfRangeException.
    /// </summary>
    public UserInfo user_info
    {
        get { return m_Response.User_info[0] ; }
    }

    /// <summary>
    /// Follows the same rule as user_info: it returns only Corde[0] and throws when the Corde array
    /// is empty.
    /// </summary>
    public CordeInfo corde_info
    {
        get { return m_Response.Corde[0] ; }
    }
    public int[] happy_point_list
    {
        get { return m_Response.HappyPointList ; }
    }

    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "friend/profile";
    }

    /// <summary>
    /// friend_user_id is the only field this endpoint adds to the common body. The password is
    /// refreshed just before serialization.
    /// </summary>
    protected override void SetPost()
    {
        m_SendData.password = UserDataManager.Instance.AccessPassword;
        // JSON化//
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    // ネットワーク接続
    public NWUserProfileGet Connect(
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
    [System.Serializable]
    public class SendData:NetWorkBase.SendDataCommon
    {
        public string friend_user_id;

        public SendData(string strUserID)
        {
            friend_user_id = strUserID;
        }
    }

    /// <summary>
    /// Field names double as the JSON keys JsonUtility reads, so their mixed casing (Status,
    /// good_count, goodEnable) must match the reply exactly.
    /// </summary>
    [System.Serializable]
	public class Response
	{
		public int		Status;
        public UserInfo[] User_info;
        public string   fame;
        public int      good_count;
        public bool     goodEnable;
        public int FriendStatus;
        public int InteractionCount;
        public int[] HappyPointList;
        public CordeInfo[] Corde;
    }

    [System.Serializable]
    public class UserInfo
    {
        public string user_id;
        public string user_name;
        public int user_level;
        public int happy_point;
        public int happy_point_max;
        public int kitty_coins_num;
        public int friend_point;
        public int corde_set_id;
        public int current_world_no;
        public string mutter;
        public string update_date;
        public string display_id;
    }

    [System.Serializable]
    public class CordeInfo
    {
        public string	UserId;
        public CordeListInfo[] CordeList;
    }
    [System.Serializable]
    public class CordeListInfo
    {
        public string SetId;
        public int[] CordeSet;
    }
    #endregion サブクラス
}
