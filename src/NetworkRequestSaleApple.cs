/*
 * Sells apples. The count goes to the server, and on success Perther stores the sale price, copies
 * the server's coin and apple totals into the user profile, and reports the apples used to
 * MissionManager. ErrorPerther records only the status, and Destroy releases the NWSaleApple
 * handler if Request obtained it.
 */
using UnityEngine;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestSaleApple : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWSaleApple.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestSaleApple.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestSaleApple( int count )
	{
		// Unlike the review, roulette and shop requests, m_Suicide is set true here.
		Debug.Log( "call:SaleApple.Constructor" );

		// 送信データを作成する
		this.m_Param = new NWSaleApple.SendData(
			count
		);

		// 自動消滅を設定する
		m_Suicide = true;
	}

	/// <summary>
	/// ネットワークリクエスト
	/// </summary>
	public override void Request()
	{

		Debug.Log( "call:SaleApple.Request" );

		NWSaleApple Request = NetWorkHelper.Instance.GetNWClass<NWSaleApple>();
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
		Debug.Log( "call:SaleApple.Perther" );

		NWSaleApple Request = networkBase as NWSaleApple;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestSaleApple.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;
			this.m_ResponseData.Price = Request.price;

		// Profile情報を更新
		if( UserDataManager.Instance == null )
		{
			// Without a UserDataManager the price and result code are still returned, but the
			// profile and missions are left untouched.
			return;
		}
		UserDataManager.Instance.Profile.m_Coin = Request.user_info.kitty_coins_num;
		// Use is the old apple count minus the server's new one and must be read before m_Apple is
		// overwritten; owning 10 and being told 7 gives Use 3, and a larger server count gives a
		// negative Use.
		int Use = UserDataManager.Instance.Profile.m_Apple - Request.user_info.apples_num;
		UserDataManager.Instance.Profile.m_Apple = Request.user_info.apples_num;

		// ミッションに加算
		MissionManager.Instance.AddCount_Use( MissionDefs.ItemType.Apple, 0, Use );
	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// No profile or mission change happens on error.
		Debug.Log( "call:SaleApple.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestSaleApple.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:SaleApple.Destroy" );

		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWSaleApple>();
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
		public int Price;
	//レスポンスフィールド
	};
};
