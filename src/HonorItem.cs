/*
 * One honor cell in the list. Setup stores the honor and a click callback and hides the cell when
 * there is no master data. Otherwise it shows the name id, a notice icon for status 1 and a frame
 * tinted by status. OnClickButton passes the stored honor back through the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;
using MasterData;

public class HonorItem : MonoBehaviour
{
	private const string ActiveColor = "#FFFFFFFF";
	private const string InactiveColor = "#C0C0C0FF";

	[SerializeField] private Text m_NameText = null;
	[SerializeField] private Image m_FrameImage = null;
	[SerializeField] private GameObject m_NoticeIcon = null;
	[SerializeField] private MultiButton m_Button = null;
	
	private HonorItemData m_HonorData = null;
	private System.Action<HonorItemData> m_ClickAction = null;

	public void Setup(HonorItemData data, System.Action<HonorItemData> clickAction)
	{
		m_HonorData = data;
		m_ClickAction = clickAction;
		if(data == null || data.MasterData == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		if(m_NameText != null)
		{
			m_NameText.text = data.MasterData.NameId.ToString();
		}

		if(m_NoticeIcon != null)
		{
			//表示可能状態か
			m_NoticeIcon.SetActive(data.MasterData.Status == 1);
		}

		if(m_FrameImage != null)
		{
			//有効状態のときアクティブカラー
			bool isActive = data.MasterData.Status != 0;
			// Example: status 0 gives the gray InactiveColor, and status 1 or 2 gives the white
			// ActiveColor.
			string c = isActive ? ActiveColor : InactiveColor;
			Color color = m_FrameImage.color;
			ColorUtility.TryParseHtmlString(c, out color);
			m_FrameImage.color = color;
		}
	}

	public void OnClickButton()
	{
		if(m_ClickAction != null)
		{
			m_ClickAction(m_HonorData);
		}
	}
}
