/*
 * Fetches the limited-event state, sending an isToppage value, and copies the reply into a
 * Response under limited_ prefixed names. On success it also updates the UserDataManager profile
 * and event-point items. An event_id of zero counts as no running event: the profile flag is
 * cleared and the rank and detail ID are set to 0. Any other ID sets the flag, stores the rank and
 * detail ID, and refills the point data for that event. Destroy releases the NWLimitedEventGet
 * object back to NetWorkHelper.
 */
using UnityEngine;

public class NetworkRequestLimitedEventGet : NetworkRequestBase
{
	//パラメータ.
	private NWLimitedEventGet.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestLimitedEventGet ( int isToppage )
	{
		NetworkRequestBase.Debug.Log ("call:LimitedEventGet.Constructor");
		m_Param = new NWLimitedEventGet.SendData ( isToppage );
		m_Suicide = true;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:LimitedEventGet.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWLimitedEventGet limitedEventGet = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLimitedEventGet> ();
		// A null object skips Connect, and the null stored in m_NWObj makes Destroy return early.
		if( limitedEventGet != null )
		{
			//ここで通信リクエスト.
			limitedEventGet.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = limitedEventGet;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LimitedEventGet.Perther");
		// networkBase must be the NWLimitedEventGet instance, because other types give null.
		NWLimitedEventGet networkScript = networkBase as NWLimitedEventGet;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLimitedEventGet.Response ();
		// Each server field maps one to one onto a limited_ prefixed field, for example
		// event_point goes to limited_event_point.
		m_ResponseData.result_code			= (NetWorkError.ErrorStatus)networkScript.response_code;
		m_ResponseData.limited_event_detail_id	= networkScript.event_detail_id;
		m_ResponseData.limited_event_id			= networkScript.event_id;
		m_ResponseData.limited_event_span_id	= networkScript.event_span_id;
		m_ResponseData.limited_event_status		= networkScript.event_status;
		m_ResponseData.limited_span_start_date	= networkScript.span_start_date;
		m_ResponseData.limited_span_end_date	= networkScript.span_end_date;
		m_ResponseData.limited_event_ranking	= networkScript.event_ranking;
		m_ResponseData.limited_event_before		= networkScript.event_before;
		m_ResponseData.limited_event_point		= networkScript.event_point;

		// リミテッドイベント内容更新(保存)
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null) {
			// Runs only when a UserDataManager instance exists, while the Response above is filled
			// either way. Zero is the only value treated as no event: event_id 12 gives true, and
			// event_id 0 gives false.
			bool isEventFlag = (networkScript.event_id != 0) ?	true : false;
			if (isEventFlag == true) {
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetIsNowLimitedEventOpen (true);			// フラグ更新
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowEventRank         (networkScript.event_ranking);			// 順位
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowEventDetailID      (networkScript.event_detail_id);		// イベントID更新
				// Runs before AddEventPointData, so the point data is initialised first and then
				// receives this event's ID and point total.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.Initialize_EventPoint();						// アイテムライブラリ(ポイント)初期化
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddEventPointData ( networkScript.event_id , networkScript.event_point );
			}
			else {
				// With no event the items are not touched, and only the flag, the rank and the
				// detail ID are cleared.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetIsNowLimitedEventOpen (false);	// フラグ更新
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowEventRank         (0);			// 順位
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowEventDetailID      (0);		// イベントID更新
			}
		}
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LimitedEventGet.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLimitedEventGet.Response ();
		// On failure the profile and items keep their previous values.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:LimitedEventGet.Destroy");
		// Returns without releasing when Request found no object.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLimitedEventGet> ();
	}

	/// <summary>
	/// Null until Perther or ErrorPerther has run.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{
		// イベント明細ID.
		public int limited_event_detail_id;
		// イベントID.
		public int limited_event_id;
		// 期間ID.
		public int limited_event_span_id;
		// イベント状態：フラグ.
		public int limited_event_status;
		// イベント開始日付 時分秒.
		public string limited_span_start_date;
		// イベント終了日付 時分秒.
		public string limited_span_end_date;
		// 順位.
		public int limited_event_ranking;
		// 上位者のイベントポイント.
		public int limited_event_before;
		// 自分のイベントポイント.
		public int limited_event_point;

		/// <summary>
		/// Copies every limited_ field into a new Response, while result_code is not set by this
		/// initializer.
		/// </summary>
		public Response Copy() {
			return new Response () {
				limited_event_detail_id	= limited_event_detail_id,
				limited_event_id		= limited_event_id,
				limited_event_span_id	= limited_event_span_id,	
				limited_event_status	= limited_event_status,	
				limited_span_start_date	= limited_span_start_date,
				limited_span_end_date	= limited_span_end_date,
				limited_event_ranking	= limited_event_ranking,
				limited_event_before	= limited_event_before,	
				limited_event_point		= limited_event_point
			};
		}
	}

}
