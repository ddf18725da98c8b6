/*
 * Reports the end of a board turn and exposes what the server returns: an effect list, user state,
 * a multi flag, a count, batch counters and a route list. Connect saves the SendData and callbacks
 * and calls the base Post, which invokes SetRequestAPI and SetPost. After a reply whose status
 * counts as success, the base calls GetReturnData to fill m_Response. The properties return the
 * parsed fields directly, and the arrays are the parsed arrays themselves.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;


public class NWTurnEnd : NetWorkBase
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

    public EffectInfo[] effect_info
    {
        get { return m_Response.Effect_info ; }
    }

    /// <summary>
    /// NowMulti is stored as an int. Only 0 reads as false; any other value, for example 2, reads
    /// as true.
    /// </summary>
    public bool multi_distination_state
    {
        get { return ( m_Response.NowMulti == 0 ) ?  false :  true; }
    }

    public int good_count
    {
        get { return m_Response.GoodCount; }
    }

    public BatchInfo batch_info
    {
        get { return m_Response.Batch; }
    }
    public EkidenCharcterListInfo[] ekiden_chara_route_list
    {
        get { return m_Response.EkidenCharaList; }
    }
    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "board/turnend";
    }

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
    public NWTurnEnd Connect(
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
    public class SendData : NetWorkBase.SendDataCommon
    {
        public int		world_id;
        public int		dice_map_id;
        public int		bonus_map_id;
        public int		goal_id;
        public int		ticket_warp;
        /// <summary>
        /// The parameter order differs from the field layout. The second argument, lastMapId, goes
        /// to bonus_map_id and the third, moveMapId, goes to dice_map_id, so callers must follow
        /// the constructor's order.
        /// </summary>
        public 	SendData(int worldId, int lastMapId , int moveMapId ,int goalId ,int ticketWarp )
        {
            dice_map_id = moveMapId;
            bonus_map_id = lastMapId;
            goal_id = goalId;
            world_id = worldId;
            ticket_warp = ticketWarp;
        }
    }

    /// <summary>
    /// JsonUtility parses this from the whole reply text, so each field name has to match its JSON
    /// key exactly. A missing key leaves an int field at 0, which makes a missing NowMulti read as
    /// false.
    /// </summary>
    [System.Serializable]
	public class Response
	{
		public int		            Status;
		public int		            GoodCount;
		public int		            NowMulti;
		public EffectInfo[]		    Effect_info;
		public UserInfo		        User_info;
		public BatchInfo		    Batch;
		public EkidenCharcterListInfo[]	EkidenCharaList;
	}

    [System.Serializable]
    public class EffectInfo
    {
        public int use_type;  // マス効果適用開始タイプ
        public int item_id;   // アイテムID
        public int remained_turn;   // 効果ターン数
    }

    /// <summary>
    /// This is a distinct type from the UserInfo classes nested in the other endpoint classes. Each
    /// endpoint class declares only the fields its own reply carries, so these types cannot be used
    /// in place of one another.
    /// </summary>
    [System.Serializable]
    public class UserInfo
    {
        public string user_id;   // ユーザID
        public string user_name;   // ユーザ名
        public int user_level;   // ユーザランク
        public int exp_point;   // ユーザ経験値
        public int kitty_coins_num;   // キティコイン所持数
        public int apples_num;   // キティリンゴ所持
        public int apples_num_max;   // キティリンゴ所持上限
        public int kitty_gems_num;   // キティジェム所持数
        public int movable_count_remain;   // サイコロ所持数
        public int movable_count_max;   // サイコロ所持数上限
        public int current_coordi_no;   // 現在適用中コーディネートセット番号
        public int current_world_no;   // 現在ワールドによって、コマ変更用
    }

    [System.Serializable]
    public class BatchInfo
    {
        public int		present;
        public int		friend;
        public GachaInfo[]		gacha_free;
    }

    [System.Serializable]
    public class GachaInfo
    {
        public string	gacha_id;
        public int		free;
    }

    [System.Serializable]
    public class EkidenCharcterListInfo
    {
        public string	route_id;
        public string		character_id;
    }
    #endregion サブクラス
}
