using UnityEngine;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestSalePrice : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWSalePrice.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestSalePrice.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestSalePrice( int category, int itemId )
	{
		Debug.Log( "call:SalePrice.Constructor" );

		// 送信データを作成する
		this.m_Param = new NWSalePrice.SendData(
			category, itemId
		);

		// 自動消滅を設定する
		m_Suicide = true;
	}

	/// <summary>
	/// ネットワークリクエスト
	/// </summary>
	public override void Request()
	{

		Debug.Log( "call:SalePrice.Request" );

		NWSalePrice Request = NetWorkHelper.Instance.GetNWClass<NWSalePrice>();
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
		Debug.Log( "call:SalePrice.Perther" );

		// Perther reads fields straight off this cast, so networkBase must be an NWSalePrice.
		NWSalePrice Request = networkBase as NWSalePrice;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestSalePrice.Response();

		// 売却価格をセット
			this.m_ResponseData.Price = Request.price;
	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// On error Price stays 0 and only result_code carries the status.
		Debug.Log( "call:SalePrice.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestSalePrice.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:SalePrice.Destroy" );

		// Nothing was obtained from the helper, so there is nothing to hand back.
		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWSalePrice>();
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
