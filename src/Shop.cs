/*
 * Three shop endpoint classes share the NetWorkBase request flow. NWSalePrice asks for a price by
 * category and item id, NWShopBuy sends a purchase of an item and quantity for a world and map,
 * and NWShopLineup fetches the item lineup for a world and map. Each class's Connect stores the
 * SendData and callbacks and calls Post, which fills the path and body through SetRequestAPI and
 * SetPost. On a success status, GetReturnData parses the reply into that class's Response.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;


public class NWSalePrice : NetWorkBase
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

    /// <summary>
    /// Meaningful only after OnSuccess, because m_Response is filled by GetReturnData and the base
    /// runs that only when the reply's status counts as success.
    /// </summary>
    public int price
    {
        get { return m_Response.Price ; }
    }

    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "sale/price";
    }

    /// <summary>
    /// Refreshes the password just before serialization, replacing the one captured when SendData
    /// was constructed.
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
    public NWSalePrice Connect(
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
        public int	category;
        public int	item_id;
        public 	SendData(int Category ,int ItemId )
        {
            category = Category;
            item_id = ItemId;
        }
    }

    /// <summary>
    /// Only Status and Price are read from the reply. JsonUtility ignores any other keys in the
    /// JSON.
    /// </summary>
    [System.Serializable]
	public class Response
	{
		public int		Status;
		public int		Price;
	}
    #endregion サブクラス
}


/// <summary>
/// Buys a shop item. SendData carries the world, map, item and quantity, and the reply's user state
/// and deco list are each exposed through their own property.
/// </summary>
public class NWShopBuy : NetWorkBase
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

    public DecoInfo[] deco_list
    {
        get { return m_Response.Deco_list ; }
    }

    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "shop/buy";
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
    public NWShopBuy Connect(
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
        public int world_id;
        public int map_id;
        public int shop_item_id;
        public int quantity;
        /// <summary>
        /// The arguments map one to one onto the JSON fields in the same order: worldId to
        /// world_id, mapId to map_id, itemId to shop_item_id and qua to quantity.
        /// </summary>
        public 	SendData(int worldId , int mapId ,int itemId ,int qua )
        {
            world_id = worldId;
            map_id = mapId;
            shop_item_id = itemId;
            quantity = qua;
        }
    }

    [System.Serializable]
	public class Response
	{
		public int		Status;
		public UserInfo	User_info;
        public DecoInfo[]  Deco_list;
	}

    /// <summary>
    /// A separate type from NWTurnEnd.UserInfo despite the similar fields. It adds mode and has no
    /// apples_num_max, so an object of one type cannot be assigned to the other.
    /// </summary>
    [System.Serializable]
    public class UserInfo
    {
        public int mode;
        public string user_id;
        public string user_name;
        public int user_level;
        public int exp_point;
        public int kitty_coins_num;
        public int apples_num;
        public int kitty_gems_num;
        public int movable_count_remain;
        public int movable_count_max;
        public int current_coordi_no;
        public int current_world_no;
    }

    [System.Serializable]
    public class DecoInfo
    {
        public int id;
        public int decoparts_id;
    }
    #endregion サブクラス
}



/// <summary>
/// Fetches the purchasable items for a world and map.
/// </summary>
public class NWShopLineup : NetWorkBase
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
    /// <summary>
    /// Returns the array produced by the parse, not a copy, so changes made through it alter
    /// m_Response.
    /// </summary>
    public LineupInfo[] lineup
    {
        get { return m_Response.Lineup ; }
    }

    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "shop/lineup";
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
    public NWShopLineup Connect(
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
        public int world_id;
        public int map_id;
        public 	SendData(int worldId , int mapId )
        {
            world_id = worldId;
            map_id = mapId;
        }
    }

    [System.Serializable]
	public class Response
	{
		public int		Status;
		public LineupInfo[] Lineup;
	}

    /// <summary>
    /// One purchasable entry as JsonUtility reads it, so every field name must match its key in the
    /// reply. need_crystal_list nests NeedCrystalInfo entries, each holding a crystal id and a
    /// required count.
    /// </summary>
    [System.Serializable]
    public class LineupInfo
    {
        public int shop_item_id;
        public int category;
        public int pay_type;
        public int pay_value;
        public int have_extra_price;
        public int pay_type_ex;
        public int pay_value_ex;
        public int unlock_rank;
        public int sale_limit;
        public int buy_count;
        public int limited_time;
        public NeedCrystalInfo[] need_crystal_list;
    }

    [System.Serializable]
    public class NeedCrystalInfo
    {
        public int crystal_id;
        public int crystal_num;   // 必要数
    }

    #endregion サブクラス
}
