/*
 * Shows an item icon with a before value and an after value; the after value is always drawn in
 * red.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesBeforeAfterDisplay : MonoBehaviour
{
	[SerializeField] 
	MultiImageSelector m_Icon;

	[SerializeField]
	Text m_BeforeText;

	[SerializeField]
	Text m_AfterText;

	public void Setup(MenuDefs.ItemType itemType, int itemId, int beforeValue, int afterValue)
	{
		SetItemIcon(itemType, itemId);

		if (m_BeforeText != null)
		{
			m_BeforeText.text = beforeValue.ToString();
		}
		if (m_AfterText != null)
		{
			m_AfterText.text = afterValue.ToString();
			m_AfterText.color = Color.red;
		}
	}

	void SetItemIcon(MenuDefs.ItemType itemType, int id)
	{
		string itemIconName = string.Empty;

		// BoardItem and Crystal add the id to the sprite name; for example, BoardItem 12 gives
		// "Item_12". Any other type passes an empty name to Apply.
		switch (itemType)
		{
			case MenuDefs.ItemType.Apple:
				itemIconName = "Icon_apple";
				break;
			case MenuDefs.ItemType.Coin:
				itemIconName = "Icon_gold";
				break;
			case MenuDefs.ItemType.Gem:
				itemIconName = "Icon_coin";
				break;
			case MenuDefs.ItemType.BoardItem:
				itemIconName = "Item_" + id.ToString();
				break;
			case MenuDefs.ItemType.Crystal:
				itemIconName = "Crystal_" + id.ToString();
                break;
        }

        if (m_Icon != null)
        {
			m_Icon.Apply(itemIconName);
		}
	}
}
