/*
 * Fetches the shop lineup for a world and map and hands it back sorted by unlock_rank. Request
 * connects the NWShopLineup handler, Perther sorts the reply into lineup_list, ErrorPerther keeps
 * only the status, and Destroy releases the handler when Request obtained one.
 */
using UnityEngine;
using System.Linq;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestShopLineup : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWShopLineup.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestShopLineup.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestShopLineup( int worldId, int mapId )
	{
		Debug.Log( "call:ShopLineup.Constructor" );
		Debug.Log( "mapID:"+ mapId );

		// 送信データを作成する
		this.m_Param = new NWShopLineup.SendData(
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

		Debug.Log( "call:ShopLineup.Request" );

		NWShopLineup Request = NetWorkHelper.Instance.GetNWClass<NWShopLineup>();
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
		Debug.Log( "call:ShopLineup.Perther" );

		// As in the other requests, result_code comes from response_code and the status argument
		// is not used.
		NWShopLineup Request = networkBase as NWShopLineup;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestShopLineup.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;

		// ランクで昇順ソートする（一応保険）
		var sorted = from t in Request.lineup orderby t.unlock_rank ascending select t;
		// LINQ orderby is a stable sort, so equal ranks keep the server order: ranks 3, 1, 1
		// become 1, 1, 3 with the two rank-1 entries unchanged relative to each other, and ToArray
		// builds a new array.
		this.m_ResponseData.lineup_list = sorted.ToArray();
	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// lineup_list stays null after an error.
		Debug.Log( "call:ShopLineup.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestShopLineup.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:ShopLineup.Destroy" );

		// There is nothing to release when Request got no handler.
		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWShopLineup>();
	}

	/// <summary>
	/// レスポンスデータ受け渡し
	/// </summary>
	public Response response
	{
		get
		{
			return m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public new class Response : NetworkRequestBase.Response
	{
		public NWShopLineup.LineupInfo[] lineup_list;
	//レスポンスフィールド
	};
};
