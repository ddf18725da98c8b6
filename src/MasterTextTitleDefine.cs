/// <summary>
/// Defines twenty-one int-valued text IDs in a nested enum, numbered without gaps from 10001 to
/// 10021.
/// </summary>
public class MasterTextTitleDefine
{
    public enum ID : int
    {
	/// <summary>
	/// Starting at 10001 keeps these IDs clear of the 1 to 5 range used by the deco parts IDs.
	/// </summary>
	TITLE001 = 10001,
	TITLE002 = 10002,
	POLICY_TITLE = 10003,
	POLICY_YES = 10004,
	POLICY_NO = 10005,
	/// <summary>
	/// This is only a numeric ID, not the address text itself.
	/// </summary>
	POLICY_URL = 10006,
    NAME_TITLE = 10007,               // おみたち名
    NAME_LIMIT = 10008,               // 7文字制限
    NAME_RENAME = 10009,              // 変更
    NAME_CAUTION_TITLE = 10010,       // おみたち名を変更
    NAME_CAUTION_MESSAGE = 10011,     // xxを変更しますか？
    AVATAR_TITLE = 10012,               // カスタム
    AVATAR_HAIR = 10013,             // ヘア
    AVATAR_FACE = 10014,               // フェイス
    AVATAR_ADDITIONAL = 10015,               // アディショナル
    LOADER_ERROR_TITLE = 10016,       // エラータイトル
    LOADER_ERROR_MESSAGE = 10017,     // エラー文
    LOADER_PROGRESS = 10018,
    LOADER_DOWNLOAD = 10019,     // アップデート
    LOADER_CAUTION = 10020,
    MAINTENANCE_TITLE = 10021,			// アプリメンテナンス
    }
}
