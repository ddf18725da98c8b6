/*
 * Sells a number of one crystal kind by id. On success Perther stores the price, copies the
 * server's coin total into the profile, sets the held count of that crystal to the server's figure
 * and reports the difference to MissionManager. Request, ErrorPerther and Destroy follow the same
 * handler pattern as the apple sale.
 */
using UnityEngine;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestSaleCrystal : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWSaleCrystal.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestSaleCrystal.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestSaleCrystal( int id, int count )
	{
		Debug.Log( "call:DecoSale.Constructor" );

		// 送信データを作成する
		this.m_Param = new NWSaleCrystal.SendData(
			id, count
		);

		// 自動消滅を設定する
		m_Suicide = true;
	}

	/// <summary>
	/// ネットワークリクエスト
	/// </summary>
	public override void Request()
	{

		Debug.Log( "call:DecoSale.Request" );

		NWSaleCrystal Request = NetWorkHelper.Instance.GetNWClass<NWSaleCrystal>();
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
		Debug.Log( "call:DecoSale.Perther" );

		NWSaleCrystal Request = networkBase as NWSaleCrystal;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestSaleCrystal.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;
			this.m_ResponseData.Price = Request.price;

		// Profile情報を更新
		if( UserDataManager.Instance == null )
		{
			// The response is already filled when UserDataManager is missing; only the profile and
			// crystal updates are skipped.
			return;
		}
		// Coins are replaced by the server's total, not adjusted by Price.
		UserDataManager.Instance.Profile.m_Coin = Request.user_info.kitty_coins_num;

		// ユーザーデータ取得
		UserCrystalData DataA = UserDataManager.Instance.Items.GetCrystalData( Request.crystal_id );
		// The difference is taken before Num is set; holding 5 of crystal_id and getting
		// crystal_num 2 back gives Use 3, passed to AddCount_Use with that crystal id.
		int Use = DataA.Num - Request.crystal_num;

		// セット
		DataA.Num = Request.crystal_num;

		// ミッションを進める
		MissionManager.Instance.AddCount_Use( MissionDefs.ItemType.Crystal, Request.crystal_id, Use );
	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// After an error the response has only result_code, and Price stays 0.
		Debug.Log( "call:DecoSale.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestSaleCrystal.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:DecoSale.Destroy" );

		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWSaleCrystal>();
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
