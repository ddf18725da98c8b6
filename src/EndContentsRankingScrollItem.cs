/*
 * A row in a ranking list. It fills a user-info display with one entry's name, rank and points,
 * then styles the row as the local player's own entry or as another player's by comparing user
 * IDs. The entry is kept so the profile and map buttons can act on that user later.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndContentsRankingScrollItem : UITableViewCell<LimitedEventRankingScrollData>
{
	[SerializeField]
	private EndContentsUserInfoDisplay m_UserInfoDisplay = null;
	[SerializeField]
	private UnityEngine.UI.Image m_UserDataFrame = null;
	[SerializeField]
	private GameObject m_MyDataFrame = null;
	[SerializeField]
	private UnityEngine.UI.Button m_FriendMapButton = null;

	/// <summary>
	/// Set on every non-null update so the button handlers query the user this row currently shows;
	/// while it is null, both handlers do nothing.
	/// </summary>
	private LimitedEventRankingScrollData m_ItemData = null;

	/// <summary>
	/// HTML color strings parsed by ColorUtility at display time: the first tints the player's own
	/// row, the second restores opaque white for everyone else.
	/// </summary>
	private const string MyDataColor = "#FFFF80FF";
	private const string OtherDataColor = "#FFFFFFFF";

	/// <summary>
	/// 更新処理
	/// </summary>
	public override void UpdateContent(LimitedEventRankingScrollData itemData)
	{
		// A null entry returns before anything changes, so the row keeps showing whatever it
		// displayed before.
		if (itemData == null)
		{
			return;
		}
		base.UpdateContent(itemData);
		m_ItemData = itemData;

		if (m_UserInfoDisplay != null)
		{
			EndContentsUserInfoDisplay.SetupParameter info = new EndContentsUserInfoDisplay.SetupParameter();
			info.Name = itemData.Name;
			info.NowRankingRank = itemData.Rank;
			info.NowEventPoint = itemData.Point;
			m_UserInfoDisplay.Setup(info);
		}

		// 自分のデータ表示かどうか
		bool isMyData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID == itemData.UserId.ToString();
		if (isMyData)
		{
			// Both branches set the frame color, the own-data marker and the map button, so a
			// reused row never keeps state left over from another user.
			MyDataDisplay();
		}
		else
		{
			OtherDataDisplay();
		}
	}

	private void MyDataDisplay()
	{
		if (m_UserDataFrame != null)
		{
			Color col = Color.white;
			ColorUtility.TryParseHtmlString(MyDataColor, out col);
			m_UserDataFrame.color = col;
		}

		if (m_MyDataFrame != null)
		{
			m_MyDataFrame.SetActive(true);
		}

		if (m_FriendMapButton != null)
		{
			m_FriendMapButton.gameObject.SetActive(false);
		}
	}

	private void OtherDataDisplay()
	{
		if (m_UserDataFrame != null)
		{
			Color col = Color.white;
			ColorUtility.TryParseHtmlString(OtherDataColor, out col);
			m_UserDataFrame.color = col;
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

	public void OnProfileButton()
	{
		if (m_ItemData == null)
		{
			return;
		}
		// Asks for the profile of this row's user, passing null for the two remaining arguments.
		StartCoroutine(FriendAPI.CallProfile(m_ItemData.UserId.ToString(), null, null));
	}

	public void OnMapButton()
	{
		if (m_ItemData == null)
		{
			return;
		}
		StartCoroutine(FriendAPI.CallFriendMap(m_ItemData.UserId.ToString()));
	}
}
