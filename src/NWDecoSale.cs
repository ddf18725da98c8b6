/*
 * Posts a list of deco ids to "deco/sale" and reads back three things: the status, the user's
 * kitty coin count, and an id-and-price entry for each deco in the reply. Connect stores the
 * request and posts. SetPost adds the access password and serializes. GetReturnData fills
 * m_Response, which the three properties read.
 */
using UnityEngine;

public class NWDecoSale : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int[] id_list;
        public int preview;

        /// <summary>
        /// JsonUtility writes bools as true or false, so the flag is sent as an int.
        /// SendData(new[]{4, 9}, true) posts id_list [4, 9] with preview 1, and leaving the default
        /// posts preview 0.
        /// </summary>
        public SendData(int[] saleIds, bool priceCheckOnly = false)
        {
            id_list = saleIds;
            preview = priceCheckOnly ? 1 : 0;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response 
    { 
        public int Status;
        /// <summary>
        /// The JSON key must be exactly "User_info" to match this field name.
        /// </summary>
        public UserInfo User_info;
        public SaleDecoInfo[] SaleDecoList;

        public Response() { }
    }

    [System.Serializable]
    public class UserInfo
    {
        public int kitty_coins_num;
    }

    [System.Serializable]
    public class SaleDecoInfo
    {
        public int id;
        public int price;
    }
    #endregion // Response


    public NWDecoSale()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "deco/sale";
    }

    protected override void SetPost()
    {
        // Needs m_SendData from Connect, or the password assignment throws a
        // NullReferenceException.
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDecoSale.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDecoSale.SendData m_SendData;

    [SerializeField]
    private NWDecoSale.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }

    public int kitty_coins_num
    {
        // Goes through User_info, so GetReturnData must have filled both m_Response and User_info.
        get { return m_Response.User_info.kitty_coins_num; }
    }

    public SaleDecoInfo[] sale_deco_list
    {
        // Returns the parsed array itself, not a copy, so changes by the caller show in later
        // reads.
        get { return m_Response.SaleDecoList; }
    }
    #endregion

    #region Connect_Method
    public NWDecoSale Connect(NWDecoSale.SendData sendData,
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
