/*
 * Sends a route block set request for a world and map through the NWRouteBlockSet handler and
 * records the outcome as a result code. The flow matches the other requests: Request connects,
 * Perther or ErrorPerther builds the Response, and Destroy releases the handler if Request got
 * one.
 */
using UnityEngine;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestRouteBlockSet : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWRouteBlockSet.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestRouteBlockSet.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestRouteBlockSet( int worldId, int mapId )
	{
		// Leaves m_Suicide false, as the roulette request does.
		Debug.Log( "call:RouteBlock.Constructor" );

		// 送信データを作成する
		this.m_Param = new NWRouteBlockSet.SendData(
			worldId, mapId
		);

		// 自動消滅を設定する
		m_Suicide = false;
	}

	/// <summary>
	/// ネットワークリクエスト
	/// </summary>
	public override void Request()
	{

		Debug.Log( "call:RouteBlock.Request" );

		NWRouteBlockSet Request = NetWorkHelper.Instance.GetNWClass<NWRouteBlockSet>();
		// A null handler means no connection is attempted and m_NWObj stays null.
		if( Request != null )
		{
			Request.Connect( 
				this.m_Param,
				this.m_OnNetworkSuccess,
				this.m_OnNetworkFail );
		}

		this.m_NWObj = Request;

	}

	/// <summary>
	/// 受信後のデータ展開処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param> 
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		Debug.Log( "call:RouteBlock.Perther" );

		// Only result_code is filled from the reply, taken from response_code rather than from the
		// status argument.
		NWRouteBlockSet Request = networkBase as NWRouteBlockSet;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestRouteBlockSet.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;
	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// The failing status is stored as passed in.
		Debug.Log( "call:RouteBlock.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestRouteBlockSet.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:RouteBlock.Destroy" );

		// DelNWClass is skipped when no handler was obtained.
		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWRouteBlockSet>();
	}

	/// <summary>
	/// レスポンスデータ受け渡し
	/// </summary>
	public Response response
	{
		get
		{
			// Null before either Perther or ErrorPerther runs.
			return m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public new class Response : NetworkRequestBase.Response
	{
		public int hit_key;
		public MasterData.MasterRouletteData reel_info;
	//レスポンスフィールド
	};
};
