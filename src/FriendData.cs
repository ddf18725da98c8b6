/// <summary>
/// Friend definitions shared by the friend windows.
/// </summary>
public class FriendData
{
	/// <summary>
	/// State of the wish (dice request) button toward one friend, as FriendInfo.wish and the
	/// server's ButtonStatus carry it. Any other value means nothing more can be done today.
	/// </summary>
	public enum Wish
	{
		WISH_STATUS_READY = 0,	// リクエストを送れる
		WISH_STATUS_SEND = 1,	// リクエスト送信済み
		WISH_STATUS_GIFT = 2,	// サイコロを受け取れる
		WISH_STATUS_RED = 3,	// リクエストが届いている
	}
}
