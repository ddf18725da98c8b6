/*
 * Claims a mission's reward and applies the result to local state. Request starts the
 * NWMissionReward call. Perther adds the gained experience and rebuilds the temporary reward list
 * from rewards and presents. It then applies each opened area and any world change through
 * MissionItemUtility with the new_dist array, and sends an analytics event when the play world is
 * 1. ErrorPerther only records the status. Destroy releases the network object when Request
 * obtained one.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class NetworkRequestMissionReward : NetworkRequestBase {

	private NWMissionReward.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response
	{
		public NWMissionReward.UserProfile userProfile;
		public NWMissionReward.RewardInfo[] rewardList;
	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMissionReward(int missionId) {

		Debug.Log("call:MissionReward.Constructor");

		m_Param = new NWMissionReward.SendData(missionId);

		// Set true here, unlike the registration request; how the flag is used is left to the base
		// class.
		m_Suicide = true;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MissionReward.Request");

		NWMissionReward obj = NetWorkHelper.Instance.GetNWClass<NWMissionReward>();

		if (obj != null) {

			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}

		// Kept even when null; Destroy then returns without calling DelNWClass.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MissionReward.Perther");

		// Assumes networkBase is an NWMissionReward; any other type makes response null and the
		// next line throw.
		NWMissionReward response = networkBase as NWMissionReward;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

        //----------------
        // 処理
        //----------------

        UserProfileData userProfile = UserDataManager.Instance.Profile;

        if(userProfile != null)
        {
            // The experience before the reward is saved first so both values stay available; for
            // example, 120 now plus 30 gained leaves 120 here and 150 in m_NowExp.
            userProfile.m_ExpBeforeRewardAPI  = userProfile.m_NowExp;

            userProfile.m_NowExp += response.user_profile.exp_point;

            Debug.Log("exp: " + userProfile.m_ExpBeforeRewardAPI+" -> " + userProfile.m_NowExp + " ( gain: " + response.user_profile.exp_point + " )");


            // Cleared on every successful reward so that entries from an earlier claim do not
            // carry over.
            userProfile.m_TemporaryRewardsList.Clear();

            // マイルストーン
            for ( int i = 0; i < response.reward_list.Length; i++ )
            {
                // reward_list is read without a null check, so the response must carry an array,
                // possibly empty. A null newDist is passed for plain rewards.
                MissionItemUtility.SetRewardFromAPI( response.reward_list[i], null );

                userProfile.m_TemporaryRewardsList.Add( response.reward_list[i] );
            }

            // プレゼント
            userProfile.m_TemporaryRewardsHavePresent = false;

            // The present flag is true only when present_list is non-null and has at least one
            // entry; presents are appended after the milestone rewards in the same list.
            if ( response.present_list != null
            && response.present_list.Length > 0 )
            {
                userProfile.m_TemporaryRewardsHavePresent = true;

                for ( int i = 0; i < response.present_list.Length; ++i )
                {
                    userProfile.m_TemporaryRewardsList.Add( response.present_list[i] );
                }
            }
        }

        // エリア開放
        NWMissionReward.AreaOpenInfo[] areaInfo = response.area_open;
        // Shared by every area-open and world-change entry below, unlike the milestone rewards,
        // which pass null.
        int[] newDist = response.new_dist;

        for (int i = 0; i < areaInfo.Length; i++) {
			
            // Each AreaOpenInfo is repacked into a RewardInfo, casting reward_type to the reward
            // item enum, so that the same SetRewardFromAPI path handles it; area_open must be
            // non-null.
            MissionItemUtility.SetRewardFromAPI(new NWMissionReward.RewardInfo()
			{
                category = (GameDefs.RewardItemType)areaInfo[i].reward_type,
				item_id  = areaInfo[i].reward_id,
				count    = areaInfo[i].reward_value
            }, newDist);
        }

        // A world change is applied only when world_change is nonzero, and its value becomes the
        // reward count with item id 0.
        if (response.world_change != 0)
        {
            NWMissionReward.RewardInfo rewardInfo = new NWMissionReward.RewardInfo();
            rewardInfo.category = GameDefs.RewardItemType.WorldChange;
            rewardInfo.item_id  = 0;
            rewardInfo.count    = response.world_change;

            MissionItemUtility.SetRewardFromAPI(rewardInfo, newDist);
        }

        // アナリティクス
        // ミッションクリア時、現在ヲタマリ世界にいた場合
        if (UserDataManager.Instance.Profile.m_PlayWorld == 1)
        {
            // m_HappyPoint must hold at least nine entries, since indexes 0 through 8 are read.
            // Every value is read from the profile after the rewards above have been applied.
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                {   "MissonNo",             m_Param.mission_id                                  },
                {   "UserLevel",            UserDataManager.Instance.Profile.m_UserLevel        },
                {   "HappyPoint_All",       UserDataManager.Instance.Profile.m_HappyPoint[ 0 ]  },
                {   "HappyPoint_Hokkaido",  UserDataManager.Instance.Profile.m_HappyPoint[ 1 ]  },
                {   "HappyPoint_Tohoku",    UserDataManager.Instance.Profile.m_HappyPoint[ 2 ]  },
                {   "HappyPoint_Kanto",     UserDataManager.Instance.Profile.m_HappyPoint[ 3 ]  },
                {   "HappyPoint_Chubu",     UserDataManager.Instance.Profile.m_HappyPoint[ 4 ]  },
                {   "HappyPoint_Kinki",     UserDataManager.Instance.Profile.m_HappyPoint[ 5 ]  },
                {   "HappyPoint_Shikoku",   UserDataManager.Instance.Profile.m_HappyPoint[ 7 ]  },
                {   "HappyPoint_Chugoku",   UserDataManager.Instance.Profile.m_HappyPoint[ 6 ]  },
                {   "HappyPoint_Kyusyu",    UserDataManager.Instance.Profile.m_HappyPoint[ 8 ]  },
                {   "AppleMax",             UserDataManager.Instance.Profile.m_MaxApple         },
                {   "AppleNum",             UserDataManager.Instance.Profile.m_Apple            }
            };

            // Sent only when m_PlayWorld equals 1; other worlds send nothing.
            Analytics.CustomEvent( "MissionClear", data );
        }
    }

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MissionReward.ErrorPerther");

		m_ResponseData = new Response();
		// The status argument is used directly; experience, rewards and areas stay untouched on
		// failure.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MissionReward.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        netWorkHelper.DelNWClass<NWMissionReward>();

    }

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Returns null before any result has arrived; userProfile and rewardList in Response are
		// never assigned here.
		get { return m_ResponseData; }
	}
}
