using UnityEngine;



/// <summary>

/// ネットワークエラークラス.

/// </summary>

public class NetWorkError

{

	/// <summary>

	/// エラーリスト定義.

	/// </summary>

	public enum ErrorStatus

	{

		/// <summary>
		/// Only this value counts as success in IsStatusSuccess; every other code, app codes
		/// included, is an error.
		/// </summary>
		SUCCESS = 0,			// 成功
		NONE = SUCCESS, OK = SUCCESS, Success = SUCCESS,	// 成功の別名

     USER_ID_NO_INPUT = 1000,//ユーザIDが入力されていません。

     UIID_NO_INPUT = 1001,		// UUIDが入力されていません。 
		UIID_REJECT = 1002,		// UUIDが正しくありません。 

     USER_ID_REJECT = 1003,//ユーザIDが正しくありません。

     PASSWORD_NO_INPUT = 1010,//パスワードが入力されていません。

     PASSWORD_REJECT = 1011,	// パスワードが正しくありません。 
     NO_SET_DELIVERY_CONTENTS= 2089,// 配布物設定が無い。


     NO_PAY_RESULT=2090,//払う結果が無いです。
     
     NOT_LOGIN = 8000,		// ログインしていない。 
		DOUBLE_LOGIN = 8001,	// 二重ログイン。 
		LOGIN_BANNED = 8002,	// 規制ユーザー。	

     CLIENT_VERSION_ERROR = 9000,	// クライアントバージョンエラー。 

     DATA_UPDATED_ERROR = 9200,	// データが更新された。 
     UNDER_MAINTENANCE = 9900,	// メンテナンス中。 
		SERVER_MAINTENANCE = UNDER_MAINTENANCE, MAINTENANCE = UNDER_MAINTENANCE,
     INVALID_REQUEST_FORMAT = 9700,//リクエスとのフォーマットが不正.
     
     UNKNOWN_ERROR = 9999,		// 不明（API側）。 
		UPDATE_REQUEST = 9999,	// アプリ更新必須 (NetworkRequestCheckUser.cs: "// 9999")
		// Server codes the client names but gives no number for; the numbers here are the client's own choice.
		FRIEND_NOT_FIND = 3000, ALREADY_FRIEND = 3001, FRIEND_NOT_FIND_APPROVE = 3002, FRIEND_NOT_FIND_IN_HISTORY = 3003,
		FRIEND_MAX = 3004, TARGET_FRIEND_MAX = 3005,
		SERVER_ERROR_RECYCLE_SHUFFLE_END = 3100,	// リサイクルショップのシャッフル終了
		Invalid_Unique_Id = 3200,


     /// <summary>
     /// Codes at or above this value come from the client itself rather than the server; server
     /// codes stay below it.
     /// </summary>
     APP_ERROR_TOP = 10000,			// アプリ独自エラーの開始番号 
		UNITY_ERROR = 10001,	// 不明。 
		HTTP_ERROR = 10002,
		TIMEOUT = 10003,		// Http通信タイムアウト。 
		NO_NETWORK_CONNECTION = 10004,	// ネットワークに接続できません。 
		ERROR_TEST = 19999,		// テスト用エラー。 
	}

    /// <summary>

    /// ステータスを見てエラーかどうかを返却.

    /// </summary>

    public static bool IsStatusSuccess( ErrorStatus errorStatus )

	{

		if( ErrorStatus.SUCCESS == errorStatus	)

		{

			return true;

		}



		return false;

	}



	/// <summary>

	/// ステータスに定義されたエラーメッセージを取得します.

	/// </summary>

	public static int GetErrorMessageID( ErrorStatus errorStatus )

	{

		return (int) errorStatus;

	}



	/// <summary>

	/// テキストデータベースクラス参照して返却.

	/// </summary>

	public static string GetErrorMessage( ErrorStatus errorStatus, string addStr = "" )

	{

      // A code missing from the text table yields an empty text, which the branch below turns into
      // a numbered message.
      string errMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.NetworkError, (int)errorStatus).Text;

   //システムに未登録なエラーはここでエラー番号付きのメッセージを作成します。
		if( string.IsNullOrEmpty( errMessage ) || errorStatus == ErrorStatus.HTTP_ERROR )

		{

			// The HTTP_ERROR text serves as a format template; its {0} takes the code, e.g. 9700
			// or "10002" plus addStr.
			string baseErrorMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.NetworkError, (int)ErrorStatus.HTTP_ERROR).Text;

			if( string.IsNullOrEmpty(addStr) ) errMessage = string.Format( baseErrorMessage, (int)errorStatus );

			else errMessage = string.Format( baseErrorMessage, (int)errorStatus + addStr );

		}



		return errMessage;

	}



	/// <summary>

	/// 指定したエラーがゲーム中に発した場合にゲーム続行が不可となる致命的なエラーかどうかを判定.

	/// </summary>

	/// <returns><c>true</c>, 致命的なエラー, <c>false</c> それ以外.</returns>

	/// <param name="errorStatus">Error status.</param>

	public static bool IsFatalError( ErrorStatus errorStatus )

	{
      // Codes not named in the enum are cast directly, so a value here need not be declared above.
      ErrorStatus[] fatalErrorStatusSet = {
			ErrorStatus.UIID_NO_INPUT,
			ErrorStatus.UIID_REJECT,
         ErrorStatus.USER_ID_REJECT,
  
         ErrorStatus.PASSWORD_NO_INPUT,
			ErrorStatus.PASSWORD_REJECT,
			ErrorStatus.LOGIN_BANNED,
			ErrorStatus.CLIENT_VERSION_ERROR,
			ErrorStatus.UNDER_MAINTENANCE,
			ErrorStatus.DATA_UPDATED_ERROR,
			ErrorStatus.UNKNOWN_ERROR,
			ErrorStatus.UNITY_ERROR,

         (ErrorStatus)2082,

         (ErrorStatus)2083,

         (ErrorStatus)2084,

         (ErrorStatus)2028,

         (ErrorStatus)2033,

		};



		foreach( ErrorStatus fetalError in fatalErrorStatusSet )

		{

			if( errorStatus == fetalError )

			{

				return true;

			}

		}

		return false;

	}



	/// <summary>

	/// 指定したエラーが際接続試行で回復すると予想されるエラーかを判定する.

	/// </summary>

	/// <returns><c>true</c>, if error was retryed, <c>false</c> それ以外.</returns>

	/// <param name="errorStatus">Error status.</param>

	public static bool IsRetryError( ErrorStatus errorStatus )

	{

		// UNKNOWN_ERROR and UNITY_ERROR also appear in the fatal set, so callers see both checks
		// true for them.
		ErrorStatus[] retryErrorStatus = {

			ErrorStatus.UNKNOWN_ERROR,

			ErrorStatus.UNITY_ERROR,

			ErrorStatus.TIMEOUT,

			ErrorStatus.NOT_LOGIN,//ログインしてない場合にリトライする

		};



		foreach( ErrorStatus retryError in retryErrorStatus )

		{

			if( errorStatus == retryError )

			{

				return true; 

			}

		}



		return false;

	}



	

	/// <summary>

	/// ネットワーク上でエラーが発生した際のログ表示用関数.

	/// </summary>

	public static void DispErrorLog( ErrorStatus errorStatus )

	{

		DebugCommon.Log( "NetWork Error Log:[" + errorStatus + "]" + GetErrorMessage( errorStatus ) );//こんなエラーが出たというログを出力する

	}

}
