/*
 * Moves or places a decoration at a grid position in a world and, on success, updates the player's
 * apple cap and may log a Unity Analytics event. The position is kept both inside SendData and in
 * m_pos, because Perther needs it again to look up the region. Unlike its sibling requests,
 * Perther here takes the result code from the status argument instead of the NW object's
 * response_code.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class NetworkRequestDecoMove : NetworkRequestBase
{
	private NWDecoMove.SendData m_Param;
	private App.Vector2i m_pos;
	private NetworkRequestDecoMove.Response m_ResponseData;
	public NetworkRequestDecoMove(int worldId, int uniqueId, int flip, App.Vector2i pos, int[] fieldList)
	{
		NetworkRequestBase.Debug.Log("call:DecoMove.Constructor");
		this.m_Param = new NWDecoMove.SendData(worldId, uniqueId, flip, pos, fieldList);
		this.m_Suicide = true;
		// Kept for Perther, which asks FieldMapController for the region at this position.
		this.m_pos = pos;
	}
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:DecoMove.Request");
		NWDecoMove nWDecoMove = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWDecoMove>();
		if (nWDecoMove != null)
		{
			nWDecoMove.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = nWDecoMove;
	}
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoMove.Perther");
		NWDecoMove nWDecoMove = networkBase as NWDecoMove;
		this.m_ResponseData = new NetworkRequestDecoMove.Response();
		this.m_ResponseData.result_code = status;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple = nWDecoMove.apples_num_max;
		// The analytics event is sent only when m_PlayWorld is 1 and the moved part has a local
		// record; in every other case Perther ends after updating m_MaxApple.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1)
		{
			// Looked up by m_Param.id from the SendData built in the constructor; a null record
			// skips the event.
			UserDecopartsData decopartsData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(this.m_Param.id);
			if (decopartsData != null)
			{
				int num = (int)App.SingletonMonoBehaviour<FieldMapController>.Instance.GetRegion(this.m_pos.x, this.m_pos.y);
				// The event records the part's MasterId, the region number and happy points, with
				// slot 0 under HappyPoint_All and slots 1 to 8 under region keys. The Shikoku key
				// reads slot 7 and the Chugoku key slot 6, so key order and slot order differ
				// there.
				Analytics.CustomEvent("BuildDeco", new global::System.Collections.Generic.Dictionary<string, object>
				{
					{
						"DecoMasterID",
						decopartsData.MasterId
					},
					{
						"Region",
						num
					},
					{
						"HappyPoint_All",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0]
					},
					{
						"HappyPoint_Hokkaido",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[1]
					},
					{
						"HappyPoint_Tohoku",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[2]
					},
					{
						"HappyPoint_Kanto",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[3]
					},
					{
						"HappyPoint_Chubu",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[4]
					},
					{
						"HappyPoint_Kinki",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[5]
					},
					{
						"HappyPoint_Shikoku",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[7]
					},
					{
						"HappyPoint_Chugoku",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[6]
					},
					{
						"HappyPoint_Kyusyu",
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[8]
					}
				});
				return;
			}
		}
	}
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:DecoMove.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoMove.Response();
		this.m_ResponseData.result_code = status;
	}
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:DecoMove.Destroy");
		if (this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWDecoMove>();
	}
	public NetworkRequestDecoMove.Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
		public int id;
		public int level;
		public Response()
		{
		}
	}
}
