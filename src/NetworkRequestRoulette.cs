/*
 * Requests a roulette for a world and map and turns the reply into a hit key plus a
 * MasterRouletteData reel, giving callers the same shape as master data. Request connects the
 * NWRoulette handler, Perther converts the reply, ErrorPerther records only the failing status,
 * and Destroy releases the handler when one was obtained.
 */
using UnityEngine;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestRoulette : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWRoulette.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestRoulette.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestRoulette( int worldId, int mapId )
	{
		Debug.Log( "call:Roulette.Constructor" );

		// 送信データを作成する
		this.m_Param = new NWRoulette.SendData(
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

		Debug.Log( "call:Roulette.Request" );

		NWRoulette Request = NetWorkHelper.Instance.GetNWClass<NWRoulette>();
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
		Debug.Log( "call:Roulette.Perther" );

		NWRoulette Request = networkBase as NWRoulette;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestRoulette.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;
		this.m_ResponseData.hit_key = Request.hit_key;

		// マスタデータ生成
		m_ResponseData.reel_info = new MasterData.MasterRouletteData();
		// The reel built here always gets Id 1 and Rate 0, whatever the server sent; only its
		// elements come from the reply.
		this.m_ResponseData.reel_info.Id = 1;
		this.m_ResponseData.reel_info.Rate = 0.0f;
		// The element array matches reel_info one to one; an empty reel_info gives an empty list
		// and the loop does nothing.
		this.m_ResponseData.reel_info.ReelElemList
			= new MasterData.MasterRouletteData.ReelElemData[ Request.reel_info.Length ];

		// リール要素を作成
		for( int i = 0; i < Request.reel_info.Length; i++ )
		{
			MasterData.MasterRouletteData.ReelElemData data = new MasterData.MasterRouletteData.ReelElemData();

			// Index is the position in the server's array, so three entries become elements with
			// Index 0, 1 and 2 in the order received.
			data.Index = i;							// インデックス
			// reward_type is cast straight to RouletteElemType, so the server's numbers must line
			// up with that enum's values.
			data.Type
				= (MasterData.MasterRouletteData.RouletteElemType) Request.reel_info[i].reward_type;	// 報酬タイプ
			data.Value = Request.reel_info[i].reward_num;	// 値

			// マスタデータにセット
			m_ResponseData.reel_info.ReelElemList[i] = data;

		}

	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// On error hit_key stays 0 and reel_info stays null.
		Debug.Log( "call:Roulette.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestRoulette.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:Roulette.Destroy" );

		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWRoulette>();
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
		public int hit_key;
		public MasterData.MasterRouletteData reel_info;
	//レスポンスフィールド
	};
};
