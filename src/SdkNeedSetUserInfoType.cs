/// <summary>
/// SdkManagers.SetUserInfo で SDK に渡すユーザー情報の種類
/// </summary>
public enum SdkNeedSetUserInfoType
{
	Login,			// ログイン
	CreateRole,		// キャラクター作成
	LevelUp,		// レベルアップ
}
