/*
 * Asks "user/diamond/breakdown" for the user's gem counts, split into free and paid, along with a
 * status code. The request carries nothing beyond what SendDataCommon holds, and SetPost completes
 * it with the access password before serializing. GetReturnData parses the reply, and the three
 * properties read it.
 */
using UnityEngine;

public class NWDiamondBreakdown : NetWorkBase
{
    #region Response 
    [System.Serializable]
    public class SendData : SendDataCommon { }

    [System.Serializable]
    public class Response
    {
        public int Status;
        public int FreeGem;
        public int PaymentGem;

        public Response() { }
    }
    #endregion // Response


    public NWDiamondBreakdown()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "user/diamond/breakdown";
    }

    protected override void SetPost()
    {
        // Throws a NullReferenceException if Connect was given null, since the password is
        // assigned through m_SendData.
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDiamondBreakdown.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDiamondBreakdown.SendData m_SendData;

    [SerializeField]
    private NWDiamondBreakdown.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }

    public int free_gem
    {
        // FreeGem and PaymentGem stay separate here; any total is left to the caller.
        get { return m_Response.FreeGem; }
    }

    public int payment_gem
    {
        get { return m_Response.PaymentGem; }
    }
    #endregion

    #region Connect_Method
    public NWDiamondBreakdown Connect(NWDiamondBreakdown.SendData sendData,
                                System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
                                System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
        m_SendData = sendData;

        SetAction(onSuccess, onFailure);

        Post();

        return this;
    }
    #endregion
}
