/*
 * Registers a user with a name, the default_corde array and a mode that defaults to 0, all sent
 * through NWInitReg. On success the returned user info goes into the Response and into the
 * UserDataManager profile, and this includes the display ID. Request connects the object taken
 * from NetWorkHelper, Perther or ErrorPerther builds the Response, and Destroy releases the
 * object.
 */
using UnityEngine;

public class NetworkRequestInitReg : NetworkRequestBase
{
	//パラメータ.
	private NWInitReg.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestInitReg ( string user_name, int[] default_corde, int mode = 0)
	{
		NetworkRequestBase.Debug.Log ("call:InitReg.Constructor");
		m_Param = new NWInitReg.SendData ( user_name, default_corde, mode );
		m_Suicide = false;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:InitReg.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWInitReg initReg = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWInitReg> ();
		// When no object is returned the request is never sent, and the null stored in m_NWObj
		// makes Destroy a no-op.
		if( initReg != null )
		{
			//ここで通信リクエスト.
			initReg.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = initReg;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:InitReg.Perther");
		// networkBase must be an NWInitReg, because any other type gives null here.
		NWInitReg networkScript = networkBase as NWInitReg;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestInitReg.Response ();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
		m_ResponseData.user_info = networkScript.user_info;

		// These profile writes happen only on success, and each one copies a user_info field
		// straight across.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID		= networkScript.user_info.user_id;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID = networkScript.user_info.display_id;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName		= networkScript.user_info.user_name;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel  = networkScript.user_info.user_level;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp     = networkScript.user_info.exp_point;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove    = networkScript.user_info.movable_count_max;
  		// The remaining move count is applied through InitialMoveNum, after m_MaxMove has already
  		// been set.
  		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(networkScript.user_info.movable_count_remain);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin		  = networkScript.user_info.kitty_coins_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple	  = networkScript.user_info.apples_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem	   	  = networkScript.user_info.kitty_gems_num;
		// Stored as received, without the one-based adjustment that NetworkRequestInitChange
		// applies, so a server value of 3 stays 3 here but becomes 2 there.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = networkScript.user_info.current_coordi_no;
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:InitReg.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestInitReg.Response ();
		// On failure the profile is left unchanged and only result_code is recorded.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:InitReg.Destroy");
		// A null m_NWObj means no object was taken, so there is nothing to release.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWInitReg> ();
	}

	/// <summary>
	/// Null until Perther or ErrorPerther runs.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{
		public NWInitReg.UserInfo user_info;
	}
}
