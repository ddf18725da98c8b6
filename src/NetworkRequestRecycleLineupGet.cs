/*
 * Fetches the recycle lineup with its shuffle count and cost, and refreshes the profile's gem and
 * coin balances from the same reply. The constructor wraps one int in SendData, and Request
 * connects an NWRecycleLineupGet from NetWorkHelper. Perther builds a Response holding copied
 * ItemInfo entries. Response.Copy lets callers take an independent snapshot.
 */
using UnityEngine;

public class NetworkRequestRecycleLineupGet : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response 
    {
        public int ShuffleRestCount;
        public int ShuffleCostType;
        public int ShuffleCost;
        public NWRecycleLineupGet.ItemInfo[] Lineup;

        public Response()
        {
            return;
        }

        /// <summary>
        /// Copy builds a separate Response: scalars are copied, and Lineup gets a new array whose
        /// entries are ItemInfo.Copy results. A null Lineup stays null, while a null entry inside
        /// it throws.
        /// </summary>
        public Response Copy()
        {
            Response copy = new Response ();
            copy.result_code = result_code;
            copy.ShuffleCost = this.ShuffleCost;
            copy.ShuffleCostType = this.ShuffleCostType;
            copy.ShuffleRestCount = this.ShuffleRestCount;

            if (Lineup != null) {
                copy.Lineup = new NWRecycleLineupGet.ItemInfo[Lineup.Length];
                for (int i = 0; i < Lineup.Length; ++i) {
                    copy.Lineup[i] = Lineup[i].Copy();
                }
            }

            return copy;
        }
    }

    private NWRecycleLineupGet.SendData m_Param;
    private Response m_ResponseData;

    /// <summary>
    /// excute is passed to SendData as given.
    /// </summary>
    public NetworkRequestRecycleLineupGet(int excute)
    {
        NetworkRequestBase.Debug.Log("call:RecycleLineupGet.Constructor");

        m_Param = new NWRecycleLineupGet.SendData(excute);
        m_Suicide = true;
    }

    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:RecycleLineupGet.Request");

        NWRecycleLineupGet nw = NetWorkHelper.Instance.GetNWClass<NWRecycleLineupGet>();
        if (nw != null) {

            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        m_NWObj = nw;
        return;

    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:RecycleLineupGet.Perther");
        NWRecycleLineupGet tmpObj = (NWRecycleLineupGet)networkBase;

        m_ResponseData = new Response ();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        // shuffle_count becomes ShuffleRestCount; cost type and cost pass through unchanged.
        this.m_ResponseData.ShuffleRestCount = tmpObj.shuffle_count;
        this.m_ResponseData.ShuffleCostType = tmpObj.shuffle_cost_type;
        this.m_ResponseData.ShuffleCost = tmpObj.shuffle_cost;
        // The new array takes its length from tmpObj.lineup but its entries from
        // tmpObj.response.Lineup, copied one by one. When tmpObj.lineup is null, Lineup stays
        // null.
        if (tmpObj.lineup != null) {
            m_ResponseData.Lineup = new NWRecycleLineupGet.ItemInfo[tmpObj.lineup.Length];
            for (int i = 0; i < tmpObj.lineup.Length; ++i) {
                m_ResponseData.Lineup[i] = tmpObj.response.Lineup[i].Copy();
            }
        }

        // Gem and coin balances are written only when a UserDataManager instance exists, and both
        // come from tmpObj.response.User_info.
        if(App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = tmpObj.response.User_info.kitty_gems_num;
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = tmpObj.response.User_info.kitty_coins_num;
        }

        return;
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:RecycleLineupGet.ErrorPerther");
        m_ResponseData = new Response ();
        // On error the shuffle values stay 0 and Lineup stays null.
        m_ResponseData.result_code = status;
        return;
    }

    public override void Destroy()
    {
        NetworkRequestBase.Debug.Log("call:RecycleLineupGet.Destroy");

        if (m_NWObj == null) {
            return;
        }
        
        // Only reached when Request obtained an NW object.
        NetWorkHelper.Instance.DelNWClass<NWRecycleLineupGet>();
        return;
    }

    public Response response 
    {
        get { return m_ResponseData;}
    }
}
