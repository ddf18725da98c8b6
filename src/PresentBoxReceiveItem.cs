/*
 * Table cell that passes one PresentItemData to a single PresentBoxItemDisplay, skipping null
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentBoxReceiveItem : UITableViewCell<PresentItemData>
{
	[SerializeField]
	private PresentBoxItemDisplay m_DataDisplay;

	public override void UpdateContent(PresentItemData data)
	{
		if(data == null) return;
		base.UpdateContent(data);

		if(m_DataDisplay != null)
		{
			m_DataDisplay.Setup(data);
		}
	}
}
