/*
 * Shows one ranking row and marks it when it belongs to the logged-in player. UpdateContent passes
 * the row's event ID, name, rank and points to the info display and keeps the row data for the
 * button handlers. It then applies either the own-row or the other-row styling. The own row gets a
 * tinted frame and the extra frame object and hides the friend map button; other rows reverse all
 * three.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 限定イベントランキング一覧の中身.
/// </summary>
public class LimitedEventRankingScrollItem : UITableViewCell<LimitedEventRankingScrollData>
{
    /// <summary>
    /// 自分のデータの時の表示色.
    /// </summary>
    private const string MyDataColor = "#FFFF80FF";

    /// <summary>
    /// 他ユーザーのデータの時の表示色.
    /// </summary>
    private const string OtherDataColor = "#FFFFFFFF";

    /// <summary>
    /// 表示差情報.
    /// </summary>
    [SerializeField]
    private LimitedEventUserInfoDisplay m_UserInfoDisplay = null;

    /// <summary>
    /// ユーザー情報フレーム画像.
    /// </summary>
    [SerializeField]
    private Image m_UserDataFrame = null;

    /// <summary>
    /// 自分の情報のフレームオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject m_MyDataFrame = null;

    /// <summary>
    /// フレンド用のマップ表示ボタン.
    /// </summary>
    [SerializeField]
    private Button m_FriendMapButton = null;


    /// <summary>
    /// 表示データ情報.
    /// </summary>
    private LimitedEventRankingScrollData m_ItemData = null;

    /// <summary>
    /// 表示情報の更新処理.
    /// </summary>
    /// <param name="itemData">表示情報.</param>
    public override void UpdateContent(LimitedEventRankingScrollData itemData)
    {
        // A null row leaves the cell showing its previous data, and the base update is skipped as
        // well.
        if (itemData == null)
        {
            return;
        }

        // アイテム情報
        base.UpdateContent(itemData);

        m_ItemData = itemData;

        if (m_UserInfoDisplay != null)
        {
            LimitedEventUserInfoDisplay.SetupParameter data = new LimitedEventUserInfoDisplay.SetupParameter();
            data.EventId = itemData.EventId;
            data.Name = itemData.Name;
            data.NowRankingRank = itemData.Rank;
            data.NowEventPoint = itemData.Point;
            m_UserInfoDisplay.Setup(data);
        }

        // Ownership is decided by comparing the profile's ID string with the row's UserId
        // converted to a string.
        bool isMyData = (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID == itemData.UserId.ToString());

        if (isMyData)
        {
            MyDataDisplay();
        }
        else
        {
            OtherDataDisplay();
        }
    }

    /// <summary>
    /// 自分の時の表示.
    /// </summary>
    private void MyDataDisplay()
    {
        if (m_UserDataFrame != null)
        {
            Color color = Color.white;
            ColorUtility.TryParseHtmlString(MyDataColor, out color);
            m_UserDataFrame.color = color;
        }

        if (m_MyDataFrame != null)
        {
            m_MyDataFrame.SetActive(true);
        }

        if (m_FriendMapButton != null)
        {
            // The player's own row has no map button.
            m_FriendMapButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 他ユーザーの時の表示.
    /// </summary>
    private void OtherDataDisplay()
    {
        if (m_UserDataFrame != null)
        {
            Color color = Color.white;
            ColorUtility.TryParseHtmlString(OtherDataColor, out color);
            m_UserDataFrame.color = color;
        }

        if (m_MyDataFrame != null)
        {
            m_MyDataFrame.SetActive(false);
        }

        if (m_FriendMapButton != null)
        {
            m_FriendMapButton.gameObject.SetActive(true);
        }
    }

    //----------------------------------
    // イベントコールバック関数
    //----------------------------------
    #region イベントコールバック

    /// <summary>
    /// プロフィールボタン押下.
    /// </summary>
    public void OnProfileButton()
    {
        // The buttons do nothing until the cell has received data.
        if (m_ItemData == null)
        {
            return;
        }

        // The profile request runs as a coroutine on this cell, so it stops if the cell's object
        // is deactivated.
        StartCoroutine(FriendAPI.CallProfile(m_ItemData.UserId.ToString(), null, null));
    }

    /// <summary>
    /// マップ表示ON/OFFボタン押下.
    /// </summary>
    public void OnMapButton()
    {
        if (m_ItemData == null)
        {
            return;
        }

        // Uses the same stored user ID as the profile button.
        StartCoroutine(FriendAPI.CallFriendMap(m_ItemData.UserId.ToString()));
    }

    #endregion

}
