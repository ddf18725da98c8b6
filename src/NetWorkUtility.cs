using System;




using UnityEngine;





/// <summary>

/// ネットワークを通して使われるユーティリティ.

/// </summary>

public class NetWorkUtility

{

	// PlayerPrefs

	static string UUID_key = "uuid";

	static string UserID_key = "userid";

	static string AccessToken_key = "access_token";



	/// <summary>

	/// 現在のUNIXタイムスタンプを返す 

	/// </summary>

	/// <returns>The current UNIX timestamp.</returns>

	public static long GetCurrentUnixTimestamp()

	{

		return DateTimeToUnixTimestamp(DateTime.Now) ;

	}



	public static long DateTimeToUnixTimestamp(DateTime date_time)

	{

		// Converts to UTC first and truncates fractions toward zero, so 1.9 seconds after the
		// epoch gives 1.
		return (long)(date_time.ToUniversalTime() - new DateTime(1970,1,1,0,0,0,0)).TotalSeconds;

	}



	/// <summary>

	/// Unixタイムスタンプをローカル時間のDateTime型にして返す 

	/// </summary>

	/// <returns>The time stamp to date time.</returns>

	/// <param name="unix_time">Unix time.</param>

	public static DateTime UnixTimestampToDateTime(long unix_time)

	{

		return new DateTime(1970,1,1,0,0,0,0).AddSeconds(unix_time).ToLocalTime();

	}





	/// <summary>

	/// UUIDの取得 

	/// </summary>

	/// <returns>true エラー</returns>

	public static bool GetUUID(out string uuid)

	{

		// Returns true when a stored UUID already existed and false when one was just created and
		// saved.
		bool ret = true; // エラーフラグ

		if( !PlayerPrefs.HasKey( UUID_key ) )

		{

			// UUIDを新規作成して保存する

			System.Guid g = System.Guid.NewGuid(); 

			string s = g.ToString();//こいつは文字列で格納される

			PlayerPrefs.SetString( UUID_key , s );

			PlayerPrefs.Save();

			ret = false; 

		}



		uuid = PlayerPrefs.GetString( UUID_key );



		return ret; 

	}

		

	/// <summary>

	/// ユーザーIDを取得する 

	/// </summary>

	/// <returns>ユーザーID</returns>

	public static long GetUserID()

	{

		string strUserID = PlayerPrefs.GetString( UserID_key , string.Empty ); //空白ならstring.Emputy 

		long userID = 0;

		if( strUserID != string.Empty )

		{

			// Throws if the stored text is not a valid long; an absent key gives 0.
			userID = long.Parse( strUserID );

		}

		return userID;

	}



	/// <summary>

	/// ユーザーIDを保存する 

	/// </summary>

	public static void SaveUserID( long userid )

	{

		// Not followed by PlayerPrefs.Save, so the value is written to disk only when Unity next
		// saves prefs.
		PlayerPrefs.SetString( UserID_key, userid.ToString() );

	}



	/// <summary>

	/// アクセストークンを保存する 

	/// </summary>

	public static void SaveAccessToken( string access_token )

	{

		PlayerPrefs.SetString( AccessToken_key, access_token );

	}



	//ユーザーがPlayerPrefsのキーを削除する為のメソッド 

	public static void RemoveUserKey()

	{

		PlayerPrefs.DeleteKey( UserID_key );

		// Clearing the UUID makes the next GetUUID create a new one, so the device appears as a
		// new user.
		PlayerPrefs.DeleteKey( UUID_key );

		PlayerPrefs.DeleteKey( AccessToken_key );

	}

	

}
