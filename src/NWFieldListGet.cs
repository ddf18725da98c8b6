/*
 * Requests the field list for one world from user/field/list. Connect stores the world id,
 * registers the callbacks and starts Post. SetPost adds the access password and turns the data
 * into JSON, and GetReturnData parses the reply, whose FieldList array field_list exposes.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFieldListGet : NetWorkBase {

    [Serializable]
	public class SendData : SendDataCommon {
		public int world_id;

		public SendData(int worldId) {
			world_id = worldId;
        }
	}

    [Serializable]
    public class Response
    {
        public int Status;
		public int[] FieldList;
    }

	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

	public int response_code
	{
		get { return m_Response.Status; }
	}
	public int[] field_list
	{
		get { return m_Response.FieldList; }
	}

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "user/field/list";
    }

    protected override void SetPost()
    {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();

		// field_list returns this parsed array itself, not a copy, so changes a caller makes to it
		// show in later reads until the next reply is parsed.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    public NWFieldListGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

        SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
