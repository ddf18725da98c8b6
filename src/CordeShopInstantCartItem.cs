/*
 * List cell for a cart entry: ignores null data on update, and a tap forwards its data to the
 * click callback and plays the cancel sound.
 */
using UnityEngine;

public class CordeShopInstantCartItem : CordeItem
{
	public override void UpdateContent(CordeItemData data)
	{
		if (data != null)
		{
			base.UpdateContent(data);
		}
	}

	public void OnClickButton()
	{
		if (m_ItemData != null)
		{
			if (m_ItemData.ClickAction != null)
			{
				m_ItemData.ClickAction(m_ItemData);
			}
			SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Cancel);
		}
	}
}
