/*
 * Wraps server calls for ekiden, limited-event rewards and rankings, field development and
 * destination changes, with one request class per call. Each constructor builds the send data.
 * Request then gets the matching NW object from the NetWorkHelper singleton, starts Connect with
 * the success and failure callbacks inherited from NetworkRequestBase, and keeps that object in
 * m_NWObj. Perther copies the NW object's fields into a nested Response, ErrorPerther stores only
 * the status, and the response property returns whichever of the two ran last. Destroy calls
 * DelNWClass for the same type, and some Perther methods also update the UserDataManager profile
 * or send Unity Analytics custom events.
 */
using UnityEngine;
using UnityEngine.Analytics;

using System.Collections.Generic;


#region Event_Ekiden

/// <summary>
/// Sends an ekiden id through NWEkidenCheer and exposes the point value read back from it.
/// </summary>
public class NetworkRequestEkidenCheer : NetworkRequestBase
{
	NWEkidenCheer.SendData		m_Param;	// 送信パラメータ

	/// <summary>
	/// Stays null until Perther or ErrorPerther runs, so reading response before either callback
	/// gives null.
	/// </summary>
	Response		m_ResponseData;			// 

	/// <summary>
	/// The id is passed on unchanged as a string; the request holds no other state.
	/// </summary>
	public NetworkRequestEkidenCheer(string ekiden_id) : base()
	{
		Debug.Log("call:EkidenCheer.Constructor");
		m_Param   = new NWEkidenCheer.SendData(ekiden_id);
		m_Suicide = true;
	}

	/// <summary>
	/// Does nothing beyond the log and assignment if GetNWClass returns null, because Connect is
	/// then skipped.
	/// </summary>
	public override void Request()
	{
		Debug.Log( "call:EkidenCheer.Request" );

		// 出オブジェクトをお願いする
		NWEkidenCheer nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEkidenCheer>();
		if ( nwClass != null )
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		// Assigned even when null, because Destroy uses this field to decide whether DelNWClass
		// must be called.
		m_NWObj = nwClass;
	}

	/// <summary>
	/// Expects networkBase to be an NWEkidenCheer instance, because the `as` cast result is
	/// dereferenced without a check.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log( "call:EkidenCheer.Perther" );

		NWEkidenCheer nwClass	= networkBase as NWEkidenCheer;

		m_ResponseData 			= new Response();
		// The result code comes from the NW object's response_code rather than the status
		// argument, so a server-side code replaces the transport status.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

		m_ResponseData.point	= nwClass.point;
	}

	/// <summary>
	/// Leaves point at its default 0, so callers must check result_code before reading data fields.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log( "call:EkidenCheer.ErrorPerther" );

		m_ResponseData 				= new Response();
		m_ResponseData.result_code 	= status;
	}

	/// <summary>
	/// Pairs with Request: DelNWClass&lt;NWEkidenCheer&gt; runs only if GetNWClass returned an
	/// object.
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:EkidenCheer.Destroy" );

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if(m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEkidenCheer>();
	}

	/// <summary>
	/// Returns the Response built by the most recent Perther or ErrorPerther call.
	/// </summary>
	public Response response { get{ return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		public		int			point;			// エール数
	}


	//-----------------------------------------------------------------------
	#region ネットワークエラー処理
	/*!
	 @par	ネットワークエラー用コールバック関数
	 */
	public void FailCallback( NetWorkError.ErrorStatus status,
							  string message, NetWorkBase networkBase)
	
	{
		Debug.Log("Failure");

		// Passes the status, message and NW object straight to NetworkManager.CommonErrorCall
		// without touching m_ResponseData.
		App.SingletonMonoBehaviour<NetworkManager>.Instance.CommonErrorCall(status ,message ,networkBase);
	}

	#endregion
	
}



/// <summary>
/// Requests ekiden details and team points, and also stores both results in the UserDataManager
/// profile.
/// </summary>
public class NetworkRequestEkidenDetailGet : NetworkRequestBase
{
	NWEkidenDetailGet.SendData		m_Param;	// 送信パラメータ

	Response		m_ResponseData;			// 

	/// <summary>
	/// The single string argument becomes the whole send payload.
	/// </summary>
	public NetworkRequestEkidenDetailGet(string watchStory) : base()
	{
		Debug.Log("call:EkidenDetailGet.Constructor");
		m_Param   = new NWEkidenDetailGet.SendData(watchStory);
		m_Suicide = true;
	}

	public override void Request()
	{
		Debug.Log( "call:EkidenDetailGet.Request" );

		// 出オブジェクトをお願いする
		NWEkidenDetailGet nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEkidenDetailGet>();
		if ( nwClass != null )
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		m_NWObj = nwClass;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log( "call:EkidenDetailGet.Perther" );

		NWEkidenDetailGet nwClass	= networkBase as NWEkidenDetailGet;

		m_ResponseData 			= new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

		// Treats a null teamPoint array like an empty one. For example, 3 team points keep the
		// server's ekiden, while 0 or null team points set ekiden to null even if the server sent
		// one.
		if (0 < (nwClass.teamPoint != null ? nwClass.teamPoint.Length : 0))
        {
			m_ResponseData.ekiden 		= nwClass.ekiden;
			m_ResponseData.teamPoint	= nwClass.teamPoint;
		}
        else
        {
			m_ResponseData.ekiden 		= null;
			// An empty array instead of null lets callers and the profile read Length without a
			// null check.
			m_ResponseData.teamPoint 	= new NWEkidenDetailGet.TeamPoint[0];
		}

		// The profile is updated only when the manager exists; the Response is filled either way,
		// so the two can differ.
		if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden 			= m_ResponseData.ekiden;
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_EkidenTeamPoint	= m_ResponseData.teamPoint;
		}
	}

	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log( "call:EkidenDetailGet.ErrorPerther" );

		m_ResponseData 				= new Response();
		m_ResponseData.result_code 	= status;
	}

	public override void Destroy()
	{
		Debug.Log( "call:EkidenDetailGet.Destroy" );

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if(m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEkidenDetailGet>();
	}

	/// <summary>
	/// On the success path teamPoint is never null, but ekiden is null whenever there are no team
	/// points.
	/// </summary>
	public Response response { get{ return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		public NWEkidenDetailGet.Ekiden    	ekiden;		// 箱詳細リスト
		public NWEkidenDetailGet.TeamPoint[]	teamPoint;	// チームリスト
	}
}
#endregion
#region Event_Limited

/// <summary>
/// 期間限定獲得報酬情報
/// </summary>
public class NetworkRequestEventEkidenRewardGet : NetworkRequestBase
{
	/// <summary>
	/// 通信用データ
	/// </summary>
	NWEventEkidenRewardGet.SendData m_Param;

	/// <summary>
	/// レスポンスデータ
	/// </summary>
	Response m_ResponseData;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestEventEkidenRewardGet(int ekiden_id)
		:	base()
	{
		// Logs under the NW class name even though this is the request wrapper.
		Debug.Log("call:NWEventEkidenRewardGet.Constructor");

		//!< 送るパラメーターの格納ゾーン
		m_Param = new NWEventEkidenRewardGet.SendData(ekiden_id);

		//!< true この通信一回だけ 再利用ない
		//!< false 通信できるなら使い続ける
		m_Suicide = true;
	}

	/// <summary>
	/// 送信リクエスト処理
	/// </summary>
	public override void Request()
	{
		// Request only starts the call; results arrive later through Perther or ErrorPerther.
		Debug.Log( "call:NWEventEkidenRewardGet.Request" );

		//!< 引数に入ってるデータで対応したIDのNWの出庫をお願いする
		NWEventEkidenRewardGet nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventEkidenRewardGet>();
		
		//!< 取得してもらったNWがEmptyで無ければ実データを入れて通信おねがいする
		if ( nwClass != null )
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		//!< 変数にためとくと使うとき便利
		m_NWObj = nwClass;
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		// Expects networkBase to be an NWEventEkidenRewardGet instance; the cast result is used
		// without a null check.
		Debug.Log( "call:NWEventEkidenRewardGet.Perther" );

		//!< 引数に入ってるデータを型キャストして変数の詳細に入れる
		NWEventEkidenRewardGet nwClass	= networkBase as NWEventEkidenRewardGet;

		//!< レスポンス用の内側ゾーンにインスタンス
		m_ResponseData 			= new Response();

		//!< 頭のstatusにはReceiveTextの中身が入っているので詳細からの中身をキャスト
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

		//!< 報酬リストが空だったらそのまま飛ばしてくれる
		if( nwClass.rewards == null)
		{
			Debug.Log("-----------------------------------------");
			Debug.Log("RewardList 取得失敗");
			Debug.Log("-----------------------------------------");
			// The early return also skips the winCount assignment, so winCount stays 0 whenever
			// rewards is null.
			m_ResponseData.rewards	= null;
			return;
		}

		//!< 報酬リストに入ってるデータ分回す
		List<LimitedEventWinRewardData> tbl = new List<LimitedEventWinRewardData>();
		// Builds a new array rather than exposing the NW array, wrapping each entry in
		// LimitedEventWinRewardData.
		for( int i=0; i< nwClass.rewards.Length; ++i)
		{
			//!< 渡しき
			if( nwClass.rewards[i] == null)
			{
				// Null entries are dropped, so the result can be shorter than the server list: 4
				// entries with one null give 3 rewards.
				continue;
			}

			//!< NWClassで実データを渡してRequest内でいろいろデータにやさしくするクラスを作る
			LimitedEventWinRewardData RewardData = new LimitedEventWinRewardData(nwClass.rewards[i]);

			// 積む
			tbl.Add(RewardData);
		}

		//!< ループで読み込ませた実データをResponseの中身に読み込ませる
		m_ResponseData.rewards 		= tbl.ToArray();
		// Set only after the loop, so it is assigned only on the non-null rewards path.
		m_ResponseData.winCount		= nwClass.winCount;
	}

	/// <summary>
	/// エラー用
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log( "call:NWEventEkidenRewardGet.ErrorPerther" );

		m_ResponseData 				= new Response();
		// rewards stays null and winCount 0 on this path.
		m_ResponseData.result_code 	= status;
	}

	/// <summary>
	/// 破棄用
	/// </summary>
	public override void Destroy()
	{
		// Same guard as in the other requests: no DelNWClass call when Request got no NW object.
		Debug.Log( "call:NWEventEkidenRewardGet.Destroy" );

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if(m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventEkidenRewardGet>();
	}

	/// <summary>
	/// 提供側に知らせるクラス
	/// </summary>
	public Response response { get{ return m_ResponseData; } }

	/// <summary>
	/// 提供側が参照するので提供側で提供するデータを入れる
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Null when the server list was null, otherwise non-null and free of null entries.
		/// </summary>
		public		LimitedEventWinRewardData[]			rewards;
		public		int									winCount;
	}
}

/// <summary>
/// Fetches an event's point reward list and pairs each reward with the user's current point total
/// for that event.
/// </summary>
public class NetworkRequestEventPointRewardListGet : NetworkRequestBase
{
	NWEventPointRewardListGet.SendData	m_Param;	// 送信パラメータ

	Response							m_ResponseData;		//

	/// <summary>
	/// The event id is kept inside m_Param and read back in Perther to look up the user's points.
	/// </summary>
	public NetworkRequestEventPointRewardListGet(int eventId) : base()
	{
		Debug.Log("call:EventPointRewardListGet.Constructor");
		m_Param = new NWEventPointRewardListGet.SendData(eventId);
		m_Suicide = true;
	}

	public override void Request()
	{
		Debug.Log("call:EventPointRewardListGet.Request");

		// 出オブジェクトをお願いする
		NWEventPointRewardListGet nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventPointRewardListGet>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		m_NWObj = nwClass;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventPointRewardListGet.Perther");

		NWEventPointRewardListGet nwClass = networkBase as NWEventPointRewardListGet;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

		// Defaults to 0 when the manager or the event point record is missing, so every reward is
		// then built against zero points.
		int now_num = 0;
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			// The lookup uses the event id from the send data, so the points match the event that
			// was requested.
			UserEventPointData point = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetEventPointData(m_Param.event_id);
			if (point != null)
			{
				now_num = point.Num;
			}
		}
		// rewards is not null-checked here, so this path requires the server data to contain a
		// rewards array.
		m_ResponseData.rewards = new LimitedEventPointRewardData[nwClass.rewards.Length];
		for (int i = 0; i < nwClass.rewards.Length; ++i)
		{
			// Index-aligned with the server array: element i wraps rewards[i] together with the
			// same now_num for all entries.
			m_ResponseData.rewards[i] = new LimitedEventPointRewardData(nwClass.rewards[i], now_num);
		}
	}

	/// <summary>
	/// rewards stays null on this path.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventPointRewardListGet.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log("call:EventPointRewardListGet.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventPointRewardListGet>();
	}

	public Response response { get { return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Not filled by this class; it keeps its default null.
		/// </summary>
		public string auth_code;
		public LimitedEventPointRewardData[] rewards;
	}
}

/// <summary>
/// Fetches one page of an event ranking, given event id and page number, and exposes the page and a
/// reward flag.
/// </summary>
public class NetworkRequestEventRankingPageGet : NetworkRequestBase
{
	NWEventRankingPageGet.SendData	m_Param;	// 送信パラメータ

	Response						m_ResponseData;		//

	public NetworkRequestEventRankingPageGet(int eventId ,int pageNum) : base()
	{
		Debug.Log("call:EventRankingPageGet.Constructor");
		// Both values go into the send data; this class does not check the page number's range.
		m_Param = new NWEventRankingPageGet.SendData(eventId, pageNum);
		m_Suicide = true;
	}

	public override void Request()
	{
		Debug.Log("call:EventRankingPageGet.Request");

		// 出オブジェクトをお願いする
		NWEventRankingPageGet nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventRankingPageGet>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		m_NWObj = nwClass;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventRankingPageGet.Perther");

		NWEventRankingPageGet nwClass = networkBase as NWEventRankingPageGet;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
		// Stores the NW object's response object itself, not a copy, so later changes to that
		// object show through PageData.
		m_ResponseData.PageData = nwClass.response;
		// Copied as-is; this class does not act on the flag itself.
		m_ResponseData.isReward = nwClass.is_reward;
	}

	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventRankingPageGet.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log("call:EventRankingPageGet.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventRankingPageGet>();
	}

	public Response response { get { return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Never assigned by this class, so it stays null.
		/// </summary>
		public string auth_code;
		public NWEventRankingPageGet.Response PageData;
		public bool isReward;
	}
}


/// <summary>
/// Fetches ranking rewards for an event and exposes the server's RewardInfo array.
/// </summary>
public class NetworkRequestEventRankingRewardGet : NetworkRequestBase
{
	NWEventRankingRewardGet.SendData	m_Param;	// 送信パラメータ

	Response							m_ResponseData;		//

	public NetworkRequestEventRankingRewardGet(int eventId) : base()
	{
		Debug.Log("call:EventRankingRewardGet.Constructor");
		m_Param = new NWEventRankingRewardGet.SendData(eventId);
		m_Suicide = true;
	}

	public override void Request()
	{
		Debug.Log("call:EventRankingRewardGet.Request");

		// 出オブジェクトをお願いする
		NWEventRankingRewardGet nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventRankingRewardGet>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		m_NWObj = nwClass;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventRankingRewardGet.Perther");

		NWEventRankingRewardGet nwClass = networkBase as NWEventRankingRewardGet;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

		// Null rewards give null in the Response, the same result the plain assignment below would
		// give.
		if( nwClass.rewards == null)
		{
			m_ResponseData.rewards	= null;
			return;
		}

		// Array assignment shares the NW object's array, so it is not a copy and null entries are
		// kept.
		m_ResponseData.rewards = nwClass.rewards;

	}

	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventRankingRewardGet.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log("call:EventRankingRewardGet.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventRankingRewardGet>();
	}

	public Response response { get { return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		public NWEventRankingRewardGet.RewardInfo[]	rewards;
	}
}


/// <summary>
/// Fetches an event's ranking reward list and wraps each entry for scroll-list display data.
/// </summary>
public class NetworkRequestEventRankingRewardListGet : NetworkRequestBase
{
	NWEventRankingRewardListGet.SendData	m_Param;	// 送信パラメータ

	Response								m_ResponseData;		//

	public NetworkRequestEventRankingRewardListGet(int eventId) : base()
	{
		Debug.Log("call:EventRankingRewardListGet.Constructor");
		m_Param = new NWEventRankingRewardListGet.SendData(eventId);
		m_Suicide = true;
	}

	public override void Request()
	{
		Debug.Log("call:EventRankingRewardListGet.Request");

		// 出オブジェクトをお願いする
		NWEventRankingRewardListGet nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWEventRankingRewardListGet>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		m_NWObj = nwClass;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventRankingRewardListGet.Perther");

		NWEventRankingRewardListGet nwClass = networkBase as NWEventRankingRewardListGet;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

		//!< 報酬リストが空だったらそのまま飛ばしてくれる
		if (nwClass.rewards == null)
		{
			// The early return leaves rewards null, so callers must tell this case apart from an
			// empty array.
			m_ResponseData.rewards = null;
			return;
		}

		//!< 報酬リストに入ってるデータ分回す
		List<LimitedEventRankingRewardScrollData> tbl = new List<LimitedEventRankingRewardScrollData>();
		// Same filtering as the ekiden reward request: null server entries are skipped and the
		// result can be shorter.
		for (int i = 0; i < nwClass.rewards.Length; ++i)
		{
			//!< 渡しき
			if (nwClass.rewards[i] == null)
			{
				continue;
			}

			LimitedEventRankingRewardScrollData RewardData = new LimitedEventRankingRewardScrollData(nwClass.rewards[i]);

			// 積む
			tbl.Add(RewardData);
		}

		// A non-null server array with only null entries gives an empty array, not null.
		m_ResponseData.rewards = tbl.ToArray();
	}

	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:EventRankingRewardListGet.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log("call:EventRankingRewardListGet.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWEventRankingRewardListGet>();
	}

	public Response response { get { return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Never set here and stays null.
		/// </summary>
		public string auth_code;

		public LimitedEventRankingRewardScrollData[] rewards;
	}
}
#endregion
#region Event_Shop
/// <summary>
/// Sends a field development request and replaces the local profile with the user info the server
/// returns, then logs the coin change to Analytics.
/// </summary>
public class NetworkRequestFieldDevelopment : NetworkRequestBase
{
	NWFieldDevelopment.SendData m_Param;
	Response m_ResponseData;

	public NetworkRequestFieldDevelopment(int worldId, int mapID, bool isGem)
		: base()
	{
		Debug.Log("call:FieldDevelopment.Constructor");
		// The world id, map id and gem flag are only forwarded to the send data; this class does
		// not read them again.
		m_Param = new NWFieldDevelopment.SendData(worldId, mapID, isGem);
		m_Suicide = true;
	}

	/// <summary>
	/// 送信リクエスト処理
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:FieldDevelopment.Request");

		NWFieldDevelopment nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFieldDevelopment>();
		if (nwClass != null)
		{
			nwClass.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}

		m_NWObj = nwClass;
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:FieldDevelopment.Perther");

		NWFieldDevelopment nwClass = networkBase as NWFieldDevelopment;
		// Captured before the profile is overwritten below, so it holds the coin count from before
		// the server reply.
		int useCoin = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
		// Unlike the other requests, UserDataManager.Instance is not null-checked here, so the
		// manager must exist when this runs.
		m_ResponseData.user_info = nwClass.user_info;

		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName = nwClass.user_info.user_name;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel = nwClass.user_info.user_level;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp = nwClass.user_info.exp_point;
		// Only the first slot of m_HappyPoint is set from the single happy_point value.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0] = nwClass.user_info.happy_point;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove = nwClass.user_info.movable_count_max;
		// The remaining move count and the last update time go through Profile methods rather than
		// direct field writes.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(nwClass.user_info.movable_count_remain);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTimeDirectSet(nwClass.user_info.last_movable_count_update);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket = nwClass.user_info.dice_ticket_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = nwClass.user_info.kitty_coins_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple = nwClass.user_info.apples_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = nwClass.user_info.kitty_gems_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = nwClass.user_info.current_coordi_no;
		
		// New coins minus old coins. For example, 500 before and 300 after gives -200, so a spend
		// shows up as a negative number.
		int difference = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin - useCoin;
		
		// Sent only on the success path; ErrorPerther sends no event.
		Analytics.CustomEvent("BreakStone", new Dictionary<string, object>
		{
			{ "UserLevel", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel },
			{ "UseCoinNum", difference }
		});
	}

	/// <summary>
	/// エラー用
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:FieldDevelopment.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄用
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:FieldDevelopment.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFieldDevelopment>();
	}

	public Response response { get { return m_ResponseData; } }
	public class Response : NetworkRequestBase.Response
	{
		public NWFieldDevelopment.UserInfo user_info;
	}
}
#endregion
#region DestinationAdd
/// <summary>
/// 地域開拓(店舗追加)
/// </summary>
public class NetworkRequestDistinationAdd : NetworkRequestBase
{
	/// <summary>
	/// 通信用データ
	/// </summary>
	NWDistinationAdd.SendData m_Param;
	Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestDistinationAdd(int worldId, int mapId)
		: base()
	{
		// Sends world and map ids to add a destination; the Response carries only a status.
		Debug.Log("call:DistinationAdd.Constructor");
		m_Param = new NWDistinationAdd.SendData(worldId, mapId);

		//!< true この通信一回だけ 再利用ない
		//!< false 通信できるなら使い続ける
		m_Suicide = true;
	}

	/// <summary>
	/// 送信リクエスト処理
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:DistinationAdd.Request");

		NWDistinationAdd nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDistinationAdd>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		//!< 変数にためとくと使うとき便利
		m_NWObj = nwClass;
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DistinationAdd.Perther");

		// Does not read networkBase; the result code is the status argument, not a server
		// response_code.
		m_ResponseData = new Response();
		// This makes Perther and ErrorPerther build the same Response, so callers can tell them
		// apart only by the status value.
		m_ResponseData.result_code = status;
	}

	/// <summary>
	/// エラー用
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DistinationAdd.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄用
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:DistinationAdd.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDistinationAdd>();
	}

	/// <summary>
	/// 提供側に知らせるクラス
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	/// <summary>
	/// 提供側が参照するので提供側で提供するデータを入れる
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Never assigned by this class.
		/// </summary>
		public string auth_code;
	}
}
#endregion
#region DestinationShuffle
/// <summary>
/// 地域開拓(シャッフル)
/// </summary>
public class NetworkRequestDistinationShuffle : NetworkRequestBase
{
	/// <summary>
	/// 通信用データ
	/// </summary>
	NWDistinationShuffle.SendData m_Param;
	/// <summary>
	/// Holds only the status, set by either callback.
	/// </summary>
	Response m_ResponseData;

	/// <summary>
	/// Read only in Perther, to turn into 1 or 0 for the analytics event.
	/// </summary>
	bool m_UseDiamond;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestDistinationShuffle(int[] oldMapId, int[] newMapId, bool useDiamond)
		: base()
	{
		Debug.Log("call:DistinationShuffle.Constructor");
		m_Param = new NWDistinationShuffle.SendData(oldMapId, newMapId);
		// Unlike the other requests here, m_Suicide is false.
		m_Suicide = false;

		m_UseDiamond = useDiamond;
	}

	/// <summary>
	/// 送信リクエスト処理
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:DistinationShuffle.Request");

		NWDistinationShuffle nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDistinationShuffle>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		//!< 変数にためとくと使うとき便利
		m_NWObj = nwClass;
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DistinationShuffle.Perther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;

		// true becomes 1 and false becomes 0, so the analytics event gets an integer.
		int iUseDiamond = m_UseDiamond ? 1 : 0;

		// Sent on every success; the result code is the status argument and the NW object is not
		// read.
		Analytics.CustomEvent("UseCityShuffle", new Dictionary<string, object>
		{
			{ "UseDiamond", iUseDiamond }
		});
	}

	/// <summary>
	/// エラー用
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DistinationShuffle.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄用
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:DistinationShuffle.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDistinationShuffle>();
	}

	/// <summary>
	/// 提供側に知らせるクラス
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	/// <summary>
	/// 提供側が参照するので提供側で提供するデータを入れる
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
	}
}
#endregion
#region DestinationShuffle2
/// <summary>
/// 地域開拓(シャッフル)
/// </summary>
public class NetworkRequestDistinationShuffle2 : NetworkRequestBase
{
	/// <summary>
	/// 通信用データ
	/// </summary>
	NWDistinationShuffle2.SendData m_Param;
	/// <summary>
	/// Filled by Perther with the server's new destination list, or by ErrorPerther with an empty
	/// list.
	/// </summary>
	Response m_ResponseData;

	/// <summary>
	/// Used only for the 1 or 0 value in the UseCityShuffle analytics event.
	/// </summary>
	bool m_UseDiamond;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestDistinationShuffle2(int worldId, AreaDefs.Region targetRegion, bool useDiamond)
		: base()
	{
		Debug.Log("call:DistinationShuffle2.Constructor");
		// The region enum is sent as its underlying integer value.
		m_Param = new NWDistinationShuffle2.SendData(worldId, (int) targetRegion);
		m_Suicide = false;

		m_UseDiamond = useDiamond;
		// Resets the inherited retry counter when the request is created.
		m_RetryCount = 0;
	}

	/// <summary>
	/// 送信リクエスト処理
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:DistinationShuffle2.Request");

		NWDistinationShuffle2 nwClass = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDistinationShuffle2>();
		if (nwClass != null)
		{
			nwClass.Connect(
				m_Param,
				m_OnNetworkSuccess,
				m_OnNetworkFail);
		}

		//!< 変数にためとくと使うとき便利
		m_NWObj = nwClass;
	}

	/// <summary>
	/// リクエスト処理
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DistinationShuffle2.Perther");

		NWDistinationShuffle2 nwClass = networkBase as NWDistinationShuffle2;

		m_ResponseData = new Response();
		// Expects networkBase to be an NWDistinationShuffle2 instance; the cast result is
		// dereferenced without a check.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus) nwClass.response_code;
		// Assigned as-is, so if the server sends no list this field is null on the success path.
		m_ResponseData.new_distinations = nwClass.new_distinations;

		int iUseDiamond = m_UseDiamond ? 1 : 0;

		Analytics.CustomEvent("UseCityShuffle", new Dictionary<string, object>
		{
			{ "UseDiamond", iUseDiamond }
		});
	}

	/// <summary>
	/// エラー用
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DistinationShuffle2.ErrorPerther");

		m_ResponseData = new Response();
		m_ResponseData.result_code = status;
		// The error path always supplies an empty array, so callers can loop over new_distinations
		// without a null check after a failure.
		m_ResponseData.new_distinations = new int[] {};
	}

	/// <summary>
	/// 破棄用
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:DistinationShuffle2.Destroy");

		//!< 入ってるオブジェが空だったら呼んでもらわないでいい。
		if (m_NWObj == null)
		{
			return;
		}
		// もうリクエストが足りてるから解雇
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDistinationShuffle2>();
	}

	/// <summary>
	/// 提供側に知らせるクラス
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	/// <summary>
	/// 提供側が参照するので提供側で提供するデータを入れる
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public int[] new_distinations;
	}
}
#endregion
