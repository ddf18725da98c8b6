/*
 * Sends a coin purchase for one shop contents id and records only the server's result code. The
 * constructor packs the id, and Request connects the NWGlobalShopBuyCoin object from NetWorkHelper
 * to the base class callbacks. Perther or ErrorPerther create a Response holding just result_code,
 * and Destroy returns the network object.
 */
using UnityEngine;
using App;
//------------------------------------------------------------------------------------/
//
// 　グローバルショップ-コイン購入-リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestGlobalShopBuyCoin:NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/　
	private NWGlobalShopBuyCoin.SendData m_Param = null;
	
	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public NetworkRequestGlobalShopBuyCoin(int contents_id)
	{
		Debug.Log("call:GlobalShopBuyCoin.Constructor:");

		//コンテンツIDをNWKJsonの中に設定
		this.m_Param = new NWGlobalShopBuyCoin.SendData(contents_id);
		
		// シーン越しで使わずにインスタンス自身が管理する
		this.m_Suicide = true;
	}
	
	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:GlobalShopBuyCoin.Request");
		NWGlobalShopBuyCoin request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGlobalShopBuyCoin>();
		if(request != null)
		{
			// If NetWorkHelper returns null, nothing is sent and the null m_NWObj later makes
			// Destroy return early.
			request.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = request;
	}
	
	/// <summary>
	/// リクエストの結果取得.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GlobalShopBuyCoin.Perther");
		NWGlobalShopBuyCoin tmp = networkBase as NWGlobalShopBuyCoin;
		this.m_ResponseData = new Response();
		// Nothing in the user profile is changed here; the caller sees only result_code.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);
	}
	
	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GlobalShopBuyCoin.ErrorPerther");
		this.m_ResponseData = new Response();
		// Error replies carry the passed status in place of a server code.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:GlobalShopBuyCoin.Destroy");
		if(null == this.m_NWObj)
		{
			return;
		}
		// Runs only when Request stored a network object.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGlobalShopBuyCoin>();
	}
	
	/// <summary>
	/// アクセッサ
	/// </summary>
	public Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ.
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Adds no fields, so result_code from the base Response is all it carries.
		/// </summary>
		public Response(){}
	}
}
