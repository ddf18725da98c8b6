/// <summary>
/// 報酬データ
/// </summary>
public class LimitedEventWinRewardData
{
    /// <summary>
    /// Neither constructor sets it, so it stays false until the caller sets it. It drives the
    /// completed mark.
    /// </summary>
    public bool Achieved;
    public int NeedWinCount;
    public int ItemID;
    public int ItemNum;
    public int Category;

    public LimitedEventWinRewardData()
        : base()
    { }

    /// <summary>
    /// Maps win_count, reward_id, reward_count and reward_category onto the fields.
    /// </summary>
    public LimitedEventWinRewardData(NWEventEkidenRewardGet.RewardList data)
    {
        this.NeedWinCount = data.win_count;
        this.ItemID = data.reward_id;
        this.ItemNum = data.reward_count;
        this.Category = data.reward_category;
    }
}
