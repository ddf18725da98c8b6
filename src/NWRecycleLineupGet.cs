using UnityEngine;

/// <summary>
/// リサイクル表示商品通信クラス
/// </summary>
public class NWRecycleLineupGet : NetWorkBase {

	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
        /// <summary>
        /// The value is passed through as an int. Its meaning is decided by the server, and the
        /// reply reports ShuffleCount, ShuffleCostType and ShuffleCost.
        /// </summary>
        public int shuffle;

		public SendData( int excute )
        {
            shuffle = excute;
        }
	}
	
	/// <summary>
	/// ユーザー情報Class (受信専用)
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		/// <summary>
		/// ダイヤ
		/// </summary>
		public int		kitty_gems_num;

		/// <summary>
		/// ゲーム内通貨
		/// </summary>
		public int		kitty_coins_num;
	}
	
	/// <summary>
	/// One row of the recycle lineup. need_crystal_list lists the crystals the trade consumes, and
	/// its length varies per row.
	/// </summary>
	[System.Serializable]
	public class ItemInfo
	{
		/// <summary>
		/// 交換商品ID
		/// </summary>
		public int		lineup_column_id;

		/// <summary>
		/// リサイクル品ID
		/// </summary>
		public int		recycle_id;

		/// <summary>
		/// 交換減算数
		/// </summary>
		public int		trade_count;

		/// <summary>
		/// 獲得クリスタルID
		/// </summary>
		public int		crystal_id;

		/// <summary>
		/// 獲得クリスタル数
		/// </summary>
		public int		crystal_num;

		/// <summary>
		/// 交換対価の通貨種別
		/// </summary>
		public int		pay_type;

		/// <summary>
		/// 交換対価額
		/// </summary>
		public int		pay_value;

		/// <summary>
		/// 交換回数上限
		/// </summary>
		public int		limit_num;

		// 必要クリスタルのリスト。可変長
		public NeedElemInfo[]	need_crystal_list;

		// 深コピー
		public ItemInfo Copy()
		{
			// Copy makes a new ItemInfo so that editing the copy leaves the parsed response
			// untouched.
			ItemInfo item = new ItemInfo();
			item.crystal_id = this.crystal_id;
			item.crystal_num = this.crystal_num;
			item.limit_num = this.limit_num;
			item.lineup_column_id = this.lineup_column_id;
			item.pay_type = this.pay_type;
			item.pay_value = this.pay_value;
			item.recycle_id = this.recycle_id;
			item.trade_count = this.trade_count;

			// コピー配列生成
			if (this.need_crystal_list != null)
			{
				// Each element gets a new NeedElemInfo, so the copy shares no objects with the
				// source. A null list stays null, and an empty list gives an empty array.
				item.need_crystal_list = new NeedElemInfo[this.need_crystal_list.Length];
				for (int i = 0; i < item.need_crystal_list.Length; i++)
				{
					item.need_crystal_list[i] = new NeedElemInfo();
					item.need_crystal_list[i].crystal_id = this.need_crystal_list[i].crystal_id;
					item.need_crystal_list[i].crystal_num = this.need_crystal_list[i].crystal_num;
				}
			}

			return item;
		}
	}

	/// <summary>
	/// A crystal ID and a quantity for one entry in need_crystal_list.
	/// </summary>
	[System.Serializable]
	public class NeedElemInfo
	{
		// クリスタルID
		public int		crystal_id;

		// クリスタル数
		public int		crystal_num;
	}


	/// <summary>
	/// 受信データClass(待受クラスのみ定義)
	/// </summary>
	[System.Serializable]
	public class Response
	{
		/// <summary>
		/// レスポンスステータス
		/// </summary>
		public int		Status;

        /// <summary>
        /// シャッフル実行回数
        /// </summary>
        public int      ShuffleCount;
        
        /// <summary>
        /// シャッフル支払い通貨種別
        /// </summary>
        public int      ShuffleCostType;
        
        /// <summary>
        /// シャッフル通貨数
        /// </summary>
        public int      ShuffleCost;

		/// <summary>
		/// ユーザー情報
		/// </summary>
		public UserInfo	User_info;

		/// <summary>
		/// 表示商品ラインナップ
		/// </summary>
		public ItemInfo[] Lineup;
	}
	
	// Send data
	private SendData		m_SendData;
	
	// Response data
    [SerializeField] private Response m_Response;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public Response response
	{
        // This exposes the whole parsed reply, including fields with no dedicated getter.
        get { return m_Response; }
    }
    
	/// <summary>
	/// レスポンスステータスSetter
	/// </summary>
	public int response_code
	{
		// The shuffle and lineup getters below read the same object and are only valid after
		// GetReturnData.
		get { return m_Response.Status; }
    }

    /// <summary>
    /// シャッフル実行回数
    /// </summary>
    public int shuffle_count
    {
        get { return m_Response.ShuffleCount; }
    }
    
    /// <summary>
    /// シャッフル支払い通貨種別
    /// </summary>
    public int      shuffle_cost_type
    {
        get { return m_Response.ShuffleCostType; }
    }
    
    /// <summary>
    /// シャッフル通貨数
    /// </summary>
    public int      shuffle_cost
    {
        get { return m_Response.ShuffleCost; }
    }

	/// <summary>
	/// レスポンスユーザ情報
	/// </summary>
	public UserInfo user_info
	{
		get { return m_Response.User_info; }
	}

	/// <summary>
	/// 取引情報
	/// </summary>
	public ItemInfo[] lineup
	{
		// This returns the parsed array itself. Use ItemInfo.Copy before editing entries if the
		// original must stay intact.
		get { return m_Response.Lineup; }
	}

	/// <summary>
	/// This is the lineup endpoint. Trades go to recycle/trade in NWRecycleTrade.
	/// </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "recycle/lineup";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The body contains the shuffle value plus the current password.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Nested arrays such as Lineup and need_crystal_list are filled by JsonUtility because
		// their classes are marked Serializable.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRecycleLineupGet Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Store this before Post, because SetPost reads it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
