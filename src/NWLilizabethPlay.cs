/*
 * Sends a world id and a self flag to the server and exposes the reply's hit key and card list.
 * Connect stores the request and posts it. SetPost adds the access password and serializes the
 * request. GetReturnData parses the reply so that hit_key and card_info can read from it.
 */
using System;
using UnityEngine;

/**
@brief リリザベスのカードを使用API
@note リリザベスのカードを使用したい時に使用。
*/
public class NWLilizabethPlay : NetWorkBase {
	
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		public int world_id;
		public int is_self;

		public SendData(int worldId, bool isSelf) {
			this.world_id = worldId;
            // The flag is sent as an int because the JSON field is numeric: true becomes 1 and
            // false becomes 0.
            is_self = isSelf ? 1 : 0;
		}
	}

	[System.Serializable]
	public class Response {
		public int Status;
		public int Hit_key;
		public CardInfo[] Card_list;
	}

	[System.Serializable]
	public class CardInfo {
		public int effect_type;
		public int item_id;
		public int item_num;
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

	public int hit_key {
		get {
			return m_Response.Hit_key;
		}
	}

	/// <summary>
	/// Returns the parsed array itself, not a copy, so changes a caller makes to it show up in
	/// later reads until the next parse.
	/// </summary>
	public CardInfo[] card_info {
		get {
			return m_Response.Card_list;
		}
	}

	#endregion
	
	protected override void SetRequestAPI() {
		m_RequestAPI = "board/lilizabethevent/play";
	}
	
	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}
	
	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}
	
	public NWLilizabethPlay Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
