/*
 * Sends every saved avatar outfit with a new face and hair to the server and keeps the outfit list
 * it returns. The SendData constructor builds one ten-part entry from the default wears and one
 * per saved wear in UserDataManager's profile, putting in the given face and hair ids. Connect
 * stores that request and posts it. SetPost adds the access password and serializes it, and
 * GetReturnData parses the reply for response_code and cordeInfo.
 */
using System;

using static AvatarDefs;

public class NWAvatarChange : NetWorkBase
{
    private NWAvatarChange.SendData m_SendData;
    [UnityEngine.SerializeField]
    private NWAvatarChange.Response m_Response;

    public int response_code
    {
        get
        {
            return this.m_Response.Status;
        }
    }

    public NWAvatarChange.ReciveCordeInfo[] cordeInfo
    {
        get
        {
            return this.m_Response.CordeList;
        }
    }

    protected override void SetRequestAPI()
    {
        this.m_RequestAPI = "/list";
    }

    protected override void SetPost()
    {
        this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        this.m_Response = UnityEngine.JsonUtility.FromJson<NWAvatarChange.Response>(this.m_JsonText);
    }

    public NWAvatarChange Connect(NWAvatarChange.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
        this.m_SendData = sendData;
        this.SetAction(onSuccess, onFailure);
        this.Post();
        return this;
    }

    [System.Serializable]
    public class SendData : NetWorkBase.SendDataCommon
    {
        /// <summary>
        /// The array is sized as the object is built, before the constructor body runs: one slot
        /// for the base outfit plus one per entry of m_Wears. With 3 saved wears it holds 4
        /// entries, and the loop below fills indices 1 to 3.
        /// </summary>
        public NWAvatarChange.SendCordeInfo[] corde_sets = new NWAvatarChange.SendCordeInfo[App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears.Length + 1];

        public SendData(int faceId, int hairId)
        {
            //ベースアバターの服装IDは塗りつぶし
            NWAvatarChange.SendCordeInfo target = new NWAvatarChange.SendCordeInfo();
            // Slot 0 starts from the default wears for all ten parts. Part 2 then takes faceId and
            // part 0 takes hairId, whatever the default held.
            for (int part = 0; part < 10; ++part)
            {
                target.corde_set[part] = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_DefaultWears.GetPartsID((Parts)part);
            }
            target.corde_set[2] = faceId;
            target.corde_set[0] = hairId;
            this.corde_sets[0] = target;
            for (int i = 0; i < App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears.Length; i++)
            {
                target = new NWAvatarChange.SendCordeInfo();
                for (int j = 0; j < 10; ++j)
                {
                    target.corde_set[j] = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears[i].GetPartsID((Parts)j);
                }

                // For saved wears, face and hair are replaced only where the part is non-zero. A
                // wear with part 2 equal to 0 stays 0, while one with part 2 equal to 5 becomes
                // faceId.
                if (target.corde_set[2] != 0)
                {
                    target.corde_set[2] = faceId;
                }

                if (target.corde_set[0] != 0)
                {
                    target.corde_set[0] = hairId;
                }

                this.corde_sets[i + 1] = target;
            }
        }
    }

    [System.Serializable]
    public class SendCordeInfo
    {
        /// <summary>
        /// Ten entries, matching the ten parts the constructor loops over; writing any index above
        /// 9 would throw.
        /// </summary>
        public int[] corde_set = new int[10];
    }

    [System.Serializable]
    public class Response
    {
        public int Status;
        public NWAvatarChange.ReciveCordeInfo[] CordeList;
    }

    [System.Serializable]
    public class ReciveCordeInfo
    {
        public int[] corde_set;
    }
}
