/// <summary>
/// The enum values are stored as ints in master data, so existing numbers must not be renumbered.
/// </summary>
public class CharacterMessageDefs
{
	#region Constant

	/// <summary>
	/// メッセージカテゴリ
	/// </summary>
    public enum MessageCategory
    {
        /// <summary>
        /// チュートリアル
        /// </summary>
        Tutorial        = 0,
        /// <summary>
        /// ミッション
        /// </summary>
        Mission         = 1,
        /// <summary>
        /// 目的地到着
        /// </summary>
        Arrival         = 2,
        /// <summary>
        /// リリザベス
        /// </summary>
        Lilizabeth      = 3,
        /// <summary>
        /// ファーストインフォ
        /// </summary>
        FirstInfo       = 4,
        /// <summary>
        /// イベント
        /// </summary>
        Event           = 5
    }

	#endregion // Constant
}
