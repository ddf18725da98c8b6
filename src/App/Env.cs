using UnityEngine;

namespace App
{
public class Env
{
	/// <summary>
	/// 利用プラットフォーム
	/// </summary>
	public enum PlatformType{
		Non,        //指定無し
		iOS,        //APPLE iOS
		Android,    //Google  Android
		PC,         //ネットカフェ
		AU,			//AU ドコモ SoftBank
	}

	/// <summary>
	/// 実行環境
	/// </summary>
	public enum ServerType{
		Development,//開発環境
		Staging,    //検証環境
		Product,    //運用環境
		Future,
	}

	/// <summary>
	/// 日本語/海外
	/// </summary>
	public enum Region{
		JAPAN,
		WORLDWIDE,
	}

	/// <summary>
	/// 言語
	/// </summary>
	public enum Language{
		JAPANESE = 0,
		ENGLISH,
		CHINESE_ZHJ, //简体中文，allsdk使用
		CHINESE_ZH, //繁体中文
		KOREAN,
		FRENCH,
		GERMAN,
		SPANISH,
		PORTUGUESE,
		ITALIAN,
		RUSSIAN,
	}


	/// <summary>
	/// ターゲットとするOS
	/// </summary>
	public const PlatformType TargetPlatform = PlatformType.Android;

	/// <summary>
	/// アプリID
	/// </summary>
	public const string AppID = "Write App ID";

	/// <summary>
	/// Scheme
	/// </summary>
	public const string Scheme = "http";

	/// <summary>
	/// サーバータイプ.
	/// </summary>
	public const ServerType serverType = ServerType.Development;


	// Sdk支付回调
	public const string SDK_PAY_CALLBACK_URL = "http://203.0.113.20/api/quick/sdk/quick/pay";
		


	/// <summary>
	/// 製品Debug/リリース(ログ出力等)
	/// </summary>
	public static bool ForDevelop {get {return Debug.isDebugBuild;}}
	public static bool Product		{get {  return m_product;}}
	/// <summary>
	/// リージョン.
	/// </summary>
	public static Region region
	{
		get
		{
			return mRegion;
		}
		set
		{
			mRegion = value;
		}
	}

	/// <summary>
	/// 言語.
	/// </summary>
	public static Language language
	{
		get
		{
			return mLanguage;
		}
		set
		{
			mLanguage = value;
		}
	}


	/// <summary>
	/// APIドメイン名
	/// </summary>
    public static string ApiHostName = "203.0.113.10";

	/// <summary>
	/// APIのPath
	/// </summary>
	public const string ApiPath = "/api/";


	//アセットバンドルドメイン
	//※AssetBundleAddressにて URL組み立てしてるのでHttp://は含まない
	public const string AssetDataHostName                   = "192.168.2.242";

    /// <summary>
    /// アプリに最初から入っているデータのURL
    /// </summary>
    public const string LocalAssetBundleRoot = "Assets";

    /// <summary>
    /// Webにあるデータのルート
    /// </summary>
    public const string HostAssetBundleRoot = "Assets";

    /// <summary>
    /// ダウンロードしたアセットバンドルの保存先ルートパス.
    /// </summary>
    public const string AssetBundleFileRoot = "AssetBundle";

    /// <summary>
    /// アセットバンドルルートマニフェスト
    /// </summary>
    public const string ManifestName = "AssetBundle";

    /// <summary>
    /// アセットバンドルにあるmovieデータの格納リソースパス
    /// </summary>
    public const string AssetBundleResourcePath = "object/resource/";

	/// <summary>
	/// アセットバンドルにあるmovieデータの格納リソースパス
	/// </summary>
	public const string MovieDataPath = "Assets/common/movie";

	/// <summary>
	/// ターゲットフォルダ(プラットフォームごとに変更し必要があります)
	/// </summary>
	public const string AssetTargetRoot					    = "Android";

	//公告配信ドメイン
	public const string NoticeHostName						= "203.0.113.40";

	//公告
	public const string NorticeTargetRoot					= "Android";

	//公告配信サーバジオファイル名
	public const string JsonName							= "ablist.json";

	//公式画像
	public const string OfficialURL							= "Write Offiial site URL.";

	public const bool IsDebug								= false;

	public static bool IsUIDebug							= true;

	#if UNITY_EDITOR
    public const bool UnityEditor							= false;
	#else
    public const bool UnityEditor							= false;
	#endif

	private static readonly bool m_product					= false;

	private static Region mRegion							=	Region.JAPAN;
	private static Language mLanguage						=	Language.JAPANESE;


}
}

/// <summary>
/// Asset bundle address.
/// </summary>
public class AssetBundleAddress
{
	/// <summary>
	/// 動画名
	/// </summary>
	public const string MOVIE_NAME = "openingmovie.mp4";

	//-----------------------------------------
	//ファイルのクライアント内部になる保存先
	//ルートフォルダは、呼び出すを可変にして専用関数で取得させる仕様に


	/// <summary>
	/// 端末内にダウンロードしたアセットバンドルのRootURLを取得する
	/// </summary>
	public static string GetInstallAssetBundleRootURL()
	{
		return GetInstallTargetPath();
	}

	/// <summary>
	/// Webにあるアセットバンドルの取得
	/// </summary>
	public static string GetDownloadRootPath()
	{
		string bundleUrlPath;
			bundleUrlPath = "http://" + App.Env.AssetDataHostName + "/" + App.Env.HostAssetBundleRoot + "/" + App.Env.AssetTargetRoot + "/" +  App.Env.HostAssetBundleRoot;
		return bundleUrlPath;
    }

	public static string GetInstallTargetPath()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return Application.temporaryCachePath + "/" + App.Env.HostAssetBundleRoot;
		}
		else
		{
			return Application.persistentDataPath + "/" + App.Env.HostAssetBundleRoot;
		}
	}
}
