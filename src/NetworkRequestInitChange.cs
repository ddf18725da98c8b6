/*
 * Sends an auth code through NWInitChange. On success it copies the returned user info into the
 * Response and also into the shared UserDataManager profile, overwriting the identity, level,
 * currencies, outfit and world fields held there. Calls run in the order Request, then Perther or
 * ErrorPerther, then Destroy, which releases the network object back to NetWorkHelper. A failed
 * call leaves the profile as it was.
 */
using UnityEngine;

public class NetworkRequestInitChange : NetworkRequestBase
{
	//パラメータ.
	private NWInitChange.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestInitChange ( string auth_code )
	{
		NetworkRequestBase.Debug.Log ("call:InitReg.Constructor");
		m_Param = new NWInitChange.SendData ( auth_code );
		m_Suicide = true;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:InitChange.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWInitChange initChange = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWInitChange> ();
		// A null object skips Connect, and m_NWObj becomes null, so Destroy later returns without
		// releasing anything.
		if( initChange != null )
		{
			//ここで通信リクエスト.
			initChange.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = initChange;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:InitChange.Perther");
		// Only an NWInitChange instance works here, because any other type gives null and the
		// reads below need the object.
		NWInitChange networkScript = networkBase as NWInitChange;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestInitChange.Response ();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
		// Every profile write that follows reads user_info, so a successful reply must carry it.
		m_ResponseData.user_info = networkScript.user_info;

		// Profile fields are overwritten one by one from the server's user info, and no display ID
		// is written on this path.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID		= networkScript.user_info.user_id;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName		= networkScript.user_info.user_name;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel	= networkScript.user_info.user_level;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp		= networkScript.user_info.exp_point;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove		= networkScript.user_info.movable_count_max;
        // The remaining move count goes through InitialMoveNum instead of a field write, and
        // m_MaxMove is set before that call.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(networkScript.user_info.movable_count_remain);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin			= networkScript.user_info.kitty_coins_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple		= networkScript.user_info.apples_num;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem			= networkScript.user_info.kitty_gems_num;
        // The server number is one-based, so one is taken off for the local index, while zero
        // stays zero, as at login.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = networkScript.user_info.current_coordi_no - ((networkScript.user_info.current_coordi_no > 0)?1:0);
        // The world number is stored as received, with no offset.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld	= networkScript.user_info.current_world_no;
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:InitChange.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestInitChange.Response ();
		// Only result_code is set, and the profile keeps its previous values.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:InitChange.Destroy");
		// Returns early when Request found no object, so DelNWClass is only called for an object
		// that was taken.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWInitChange> ();
	}

	/// <summary>
	/// Null until one of the two parse methods has run.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{
		public NWInitChange.UserInfo user_info;
	}
}
