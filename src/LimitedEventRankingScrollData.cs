using UnityEngine;

/// <summary>
/// 限定イベントランキングの一覧データ.
/// </summary>
public class LimitedEventRankingScrollData
{
    /// <summary>
    /// イベントID.
    /// </summary>
    public int EventId;

    /// <summary>
    /// ユーザーID.
    /// </summary>
    public int UserId;

    /// <summary>
    /// 名前.
    /// </summary>
    public string Name;

    /// <summary>
    /// 順位.
    /// </summary>
    public int Rank;

    /// <summary>
    /// ポイント.
    /// </summary>
    public int Point;
}
