/*
 * Fetches event details plus rank, before and point values from the server. Connect stores the
 * request and posts it. SetPost adds the password and serializes the request. GetReturnData parses
 * the reply into m_Response, which the properties read either directly or through the nested
 * EventDetail.
 */
using System;
using UnityEngine;

/**
@brief イベント情報取得API
@note トップ画面でイベントボタン表示するかどうかに使用
*/
public class NWLimitedEventGet : NetWorkBase {
	
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		/// <summary>
		/// Sent as an int under is_toppage. No bool conversion happens here, unlike the self flag
		/// in the card request.
		/// </summary>
		public int is_toppage;

		public SendData(int isToppage) {
			this.is_toppage = isToppage;
		}
	}

	[System.Serializable]
	public class Response {
		public int Status;
		public EventDetailInfo EventDetail;
		public int Rank;
		public int Before;
		public int Point;
	}

	[System.Serializable]
	public class EventDetailInfo {
		public int event_detail_id;
		public int event_id;
		public int event_span_id;
		public int event_status;
		public string span_start_date;
		public string span_end_date;
	}

	SendData m_SendData;
	
	[SerializeField]
	Response m_Response;
	
	#region プロパティ
	
	public int response_code {
		get {
			return m_Response.Status;
		}
	}

	/// <summary>
	/// This property and the next five all read through EventDetail, so each one needs that nested
	/// object to be present in the parsed reply.
	/// </summary>
	public int event_detail_id {
		get {
			return m_Response.EventDetail.event_detail_id;
		}
	}

	public int event_id {
		get {
			return m_Response.EventDetail.event_id;
		}
	}

	public int event_span_id {
		get {
			return m_Response.EventDetail.event_span_id;
		}
	}

	public int event_status {
		get {
			return m_Response.EventDetail.event_status;
		}
	}

	/// <summary>
	/// Start and end dates stay as the raw strings from the reply; nothing here parses them into a
	/// date type.
	/// </summary>
	public string span_start_date {
		get {
			return m_Response.EventDetail.span_start_date;
		}
	}

	public string span_end_date {
		get {
			return m_Response.EventDetail.span_end_date;
		}
	}

	/// <summary>
	/// Reads the top-level Rank field rather than EventDetail, as do the before and point
	/// properties that follow.
	/// </summary>
	public int event_ranking {
		get {
			return m_Response.Rank;
		}
	}

	public int event_before {
		get {
			return m_Response.Before;
		}
	}

	public int event_point {
		get {
			return m_Response.Point;
		}
	}

	#endregion
	
	protected override void SetRequestAPI() {
		m_RequestAPI = "event/detail";
	}
	
	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}
	
	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}
	
	public NWLimitedEventGet Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
