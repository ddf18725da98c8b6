/*
 * Sends a review reward request for one review id and exposes the reply. Request connects the
 * NWReviewReward handler from NetWorkHelper with the base callbacks, Perther or ErrorPerther fills
 * the Response read through response, and Destroy releases the handler only if Request got one.
 */
using UnityEngine;


/// <summary>
/// ネットワーク実装
/// </summary>
public class NetworkRequestReviewReward : NetworkRequestBase
{


	/// <summary>
	/// 送信情報を保持する
	/// </summary>
	private NWReviewReward.SendData m_Param;

	/// <summary>
	/// レスポンスデータを保持する
	/// </summary>
	private NetworkRequestReviewReward.Response m_ResponseData;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestReviewReward( int reviewId )
	{
		Debug.Log( "call:ReviewReward.Constructor" );

		// 送信データを作成する
		this.m_Param = new NWReviewReward.SendData(
			reviewId
		);

		// 自動消滅を設定する
		m_Suicide = false;
	}

	/// <summary>
	/// ネットワークリクエスト
	/// </summary>
	public override void Request()
	{

		Debug.Log( "call:ReviewReward.Request" );

		NWReviewReward Request = NetWorkHelper.Instance.GetNWClass<NWReviewReward>();
		// When NetWorkHelper hands back no handler, Connect is skipped and m_NWObj becomes null,
		// which later makes Destroy return without calling DelNWClass.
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
		Debug.Log( "call:ReviewReward.Perther" );

		// The result code is taken from the server's response_code, not from the status argument;
		// networkBase has to be the NWReviewReward that was connected, or the cast gives null.
		NWReviewReward Request = networkBase as NWReviewReward;

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestReviewReward.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus) Request.response_code;
		this.m_ResponseData.review_info = Request.review_info;

	}

	/// <summary>
	/// 受信後エラー時処理
	/// </summary>
	/// <param name='status'>リクエスト結果</param>
	/// <param name='networkBase'>データ送受信用クラス</param> 
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase )
	{
		// After a failure only result_code is set, so review_info in the returned response is
		// null.
		Debug.Log( "call:ReviewReward.ErrorPerther" );

		// レスポンスを作成する
		this.m_ResponseData = new NetworkRequestReviewReward.Response();

		// レスポンスコードをセット
		this.m_ResponseData.result_code = status;
 	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Destroy()
	{
		Debug.Log( "call:ReviewReward.Destroy" );

		if( this.m_NWObj == null )
		{
			return;
		}
		NetWorkHelper.Instance.DelNWClass<NWReviewReward>();
	}

	/// <summary>
	/// レスポンスデータ受け渡し
	/// </summary>
	public Response response
	{
		get
		{
			// Null until Perther or ErrorPerther has run.
			return m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public new class Response : NetworkRequestBase.Response
	{
		public NWReviewReward.ReviewInfo[] review_info;
	//レスポンスフィールド
	};
};
