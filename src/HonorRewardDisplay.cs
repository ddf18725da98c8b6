/*
 * Reward preview inside the honor detail dialog. A null honor hides it. Otherwise status 1 tints
 * the reward image and its frame white, and any other status tints them gray.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

public class HonorRewardDisplay : MonoBehaviour
{
	private const string ActiveColor = "#FFFFFFFF";
	private const string InactiveColor = "#C0C0C0FF";
	
	[SerializeField] private MultiImageSelector m_ImageSelector = null;
	[SerializeField] private Image m_FrameImage = null;
	[SerializeField] private Text m_ItemNumText = null;

	public void Setup(HonorItemData data)
	{
		if(data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		bool isActive = data.MasterData.Status == 1;
		Color color = new Color();
		if(isActive)
		{
			ColorUtility.TryParseHtmlString(ActiveColor, out color);
		}
		else
		{
			ColorUtility.TryParseHtmlString(InactiveColor, out color);
		}
		if(m_ImageSelector != null)
		{
			// The tint goes on the Image on the selector's own GameObject, if there is one.
			Image img = m_ImageSelector.GetComponent<Image>();
			if(img != null)
			{
				img.color = color;
			}
		}
		if(m_FrameImage != null)
		{
			m_FrameImage.color = color;
		}
	}
}
