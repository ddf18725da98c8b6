//これをクラス化1準備によるurlの扱い

public class NetWorkURL

{

  //公式
  private static string DomainBase = "http://" + App.Env.ApiHostName;

  // ユーザー情報
  public static string ACCESS_Token = "";		// アクセストークン 
	public static long   USER_ID = 0;				// ユーザーID 



	/// <summary>
	/// Built from App.Env each call, so it ignores any value set through ChangeURLDomain or
	/// DomainBase1.
	/// </summary>
	public static string GetURLDomain(){return "http://"+ App.Env.ApiHostName; }

   /// <summary>
   /// Empty input, or input that is just "/", leaves the domain unchanged; one trailing slash is
   /// stripped so GetURLBase does not produce "//api/".
   /// </summary>
   public static void ChangeURLDomain(string newURL)
	{
		if (string.IsNullOrEmpty(newURL))
		{
			return;
		}

		if (newURL.EndsWith("/"))
		{
			newURL = newURL.Substring(0, newURL.Length - 1);
		}

		if (string.IsNullOrEmpty(newURL))
		{
			return;
		}

		NetWorkURL.DomainBase = newURL;
	}



  //APIの本体はここ http://へ サーバーAPIのURL 

	public static string GetURLBase()
	{
		return DomainBase + "/api/";
	}
	//1 素材の入ったURLをここに
	public static string GetURLBaseImage()
	{
		return DomainBase;
	}
	//2 ムービーの入ったアドレスをここに
	public static string GetURLBaseMovie()
	{
		return DomainBase + "/Assets/common/movie";
	}

 





	
	//どのサーバーに通信するか 
	/// <summary>
	/// 開発サーバーに通信しているかどうか
	/// </summary>
	/// <returns></returns>
	public static bool IsDEVServer()
	{
		return true;
	}

	public static bool IsSTGServer()
	{
		return false;
	}
	
	public static bool IsMasterServer()
	{



		// With IsDEVServer returning true this always returns false.
		if( IsDEVServer() ) return false; 

		if( IsSTGServer() ) return false;



		return true;                  

	}



   //その他

   //開発の公式

   private static readonly string URLWebSite = "Write Offiial site URL.";



	/// <summary>

	/// 公式サイト URLの取得.

	/// </summary>

	/// <returns></returns>

	public static string GetURLWebSite()

	{

		return URLWebSite;

	}







	/// <summary>
	/// Setter bypasses the empty and trailing-slash checks in ChangeURLDomain.
	/// </summary>
	public static string DomainBase1
	{
		get
		{
			return DomainBase;
		}
		set
		{
			DomainBase = value;
		}
	}

	private static string URLNotice { get { return DomainBase + "/"; } }





	/// <summary>

	/// お知らせ URLの取得.

	/// </summary>

	/// <returns></returns>

	public static string GetURLNotice()

	{

		return URLNotice; 

	}



	/// <summary>

	/// リリースお知らせ URLの取得.

	/// </summary>

	/// <returns></returns>

	public static string GetURLNoticeInfo()

	{

		// Example: URLNotice + "info/Android/".
		return URLNotice + "info/" + GetPlatformFolder() + "/";

	}



	/// <summary>

	/// 利用規約 URLの取得.

	/// </summary>

	/// <returns></returns>

	public static string GetURLNoticeAgreement()

	{

		return URLNotice + "agreement/";

	}   

   //メンテ情報勝つ勝手に配置してあるhtmlを表示してくれる

	/// <summary>

	/// メンテナンス URLの取得.

	/// </summary>

	/// <returns></returns>

	public static string GetURLMaintenance()

	{

		return URLNotice + "api/";

	}



	/// <summary>

	/// プラットフォームフォルダ 用フォルダ名の取得.

	/// </summary>

	/// <returns></returns>

	public static string GetPlatformFolder()

	{

      return "Android";
	}

   
}
