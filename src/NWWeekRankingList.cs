/*
 * Requests one page of a ranking list and exposes the parsed page. SendData carries the ranking
 * id, a last-week flag sent as an int, and the page number. After a successful status,
 * GetReturnData parses the reply into Response. user_info returns the List array as it is, and
 * response gives access to UserRankData and to the paging fields Page, Count and PageAll.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;

public class NWWeekRankingList : NetWorkBase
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

    public UserInfo[] user_info
    {
        get { return m_Response.List ; }
    }

    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "ranking/list";
    }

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
    public NWWeekRankingList Connect(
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
        public int ranking_id;
        public int is_last_week;
        public int page;
        /// <summary>
        /// is_last is passed through as an int rather than a bool, so whatever number the caller
        /// supplies is exactly what the JSON carries.
        /// </summary>
        public 	SendData(int id ,int is_last, int pageNum)
        {
            ranking_id = id;
            is_last_week = is_last;
            page = pageNum;
        }
    }

    [System.Serializable]
	public class Response
	{
		public int		Status;
        public UserRank	UserRankData;
        public UserInfo[] List;
        public int      Page;
        public int      Count;
        public int      PageAll;
    }

    [System.Serializable]
    public class UserRank
    {
        public int rank;   // ランク
        public int point;   // ランクポイント
    }

    /// <summary>
    /// Unlike the UserInfo types of the other endpoint classes, user_id here is an int. A string id
    /// taken from those replies therefore cannot be assigned to it directly.
    /// </summary>
    [System.Serializable]
    public class UserInfo
    {
        public int user_id;
        public string user_name;
        public int rank;
        public int point;
    }
    #endregion サブクラス
}
