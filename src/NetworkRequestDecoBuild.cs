/*
 * Places a piece of furniture on the field through the server, updates the apple limit from the
 * reply and, in world 1, logs the placement to Unity Analytics. The constructor builds the request
 * and keeps the position, Request connects a shared NWDecoBuild from NetWorkHelper, and Perther
 * fills m_ResponseData and sends the event. ErrorPerther keeps only the status, and Destroy
 * releases the network instance when Request stored one.
 */
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// 成型クラス
/// 家具配置
/// リクエスト
/// </summary>
public class NetworkRequestDecoBuild : NetworkRequestBase
{
	// 送信用
	private NWDecoBuild.SendData m_Param;

	// 座標アクセス用
	private App.Vector2i m_pos;

	// レスポンス用
	private NetworkRequestDecoBuild.Response m_ResponseData;

	/// <summary>
	/// レスポンスクラス
	/// </summary>
	public class Response: NetworkRequestBase.Response
	{
		public string auth_code;
		public int id;
		public int level;
	}

	/// <summary>
	/// コンストラクタ--小型家具用
	/// </summary>
	public NetworkRequestDecoBuild(int worldId, int uniqueId, int flip, App.Vector2i pos, int[] fieldList)
	{
		// The position is kept apart from m_Param so Perther can look up the region after the
		// reply.
		Debug.Log("call:DecoBuild.Constructor");
		// 送信用の作成
		m_Param = new NWDecoBuild.SendData(worldId, uniqueId, flip, pos, fieldList);
		// 自殺設定
		m_Suicide = true;
		// 座標を格納
		m_pos = pos;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:DecoBuild.Request");
		// 生成
		NWDecoBuild nw = NetWorkHelper.Instance.GetNWClass<NWDecoBuild>();
		// With no instance from the helper nothing is sent and m_NWObj stays null, which makes
		// Destroy a no-op.
		if(nw != null)
		{
			// 家具配置を命令
			nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
		m_NWObj = nw;
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DecoBuild.Perther");
		// 取得
		NWDecoBuild nw = networkBase as NWDecoBuild;
		// result_code comes from the status argument rather than from nw; a networkBase of another
		// type makes nw null and the apple read below throws.
		this.m_ResponseData = new NetworkRequestDecoBuild.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = status;
		// 上限アップル数を格納しなおす
		UserDataManager.Instance.Profile.m_MaxApple = nw.apples_num_max;

		// メインの時はアナリティクスを送信する
		if (UserDataManager.Instance.Profile.m_PlayWorld == 1)
		{
			// The event is sent only when m_PlayWorld is 1 and the deco data for m_Param.id is
			// found; otherwise only the apple limit changes.
			UserDecopartsData decoData = UserDataManager.Instance.Items.GetDecopartsData(m_Param.id);
			if (decoData != null)
			{
				// 現在いる地方
				int region = (int)FieldMapController.Instance.GetRegion(m_pos.x, m_pos.y);
				// happyPoint needs at least nine entries, since indexes 0 to 8 are read.
				int[] happyPoint = UserDataManager.Instance.Profile.m_HappyPoint;
				Analytics.CustomEvent("BuildDeco", new System.Collections.Generic.Dictionary<string, object>{
					{"DecoMasterID",		decoData.MasterId},
					{"Region",				region},
					{"HappyPoint_All",		happyPoint[0]},
					{"HappyPoint_Hokkaido",	happyPoint[1]},
					{"HappyPoint_Tohoku",	happyPoint[2]},
					{"HappyPoint_Kanto",	happyPoint[3]},
					{"HappyPoint_Chubu",	happyPoint[4]},
					{"HappyPoint_Kinki",	happyPoint[5]},
					{"HappyPoint_Shikoku",	happyPoint[7]},
					{"HappyPoint_Chugoku",	happyPoint[6]},
					{"HappyPoint_Kyusyu",	happyPoint[8]}
				});
			}
		}
	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:DecoBuild.ErrorPerther");
		this.m_ResponseData = new NetworkRequestDecoBuild.Response();
		// On failure the apple limit is left unchanged and no event is sent.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:DecoBuild.Destroy");
		// Skips the release when Request never ran or the helper returned null.
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWDecoBuild>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
