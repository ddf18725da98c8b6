/*
 * Shows one reward's icon and amount, with the icon forced to 64 by 64 and the amount coloured red
 * for Coin or Crystal while a reward boost is active.
 */
using UnityEngine;
using UnityEngine.UI;

public  class MultiDestNoticeDetailItemElem : MonoBehaviour
{
	/// <summary>
	/// アイテムアイコン.
	/// </summary>
	public MultiImageSelector ItemIcon;

	public RectTransform IconRect;
	public LayoutElement ElemLayout;

	public Text RewardNumText;

	public void Setup(int type, int id, bool isTopRank, int num)
	{
		if( ItemIcon != null )
		{
			string iconName = MenuUtility.GetItemImageName( id );
			ItemIcon.Apply(iconName);
		}

		// レイアウト用に作った余計な空Objectを省いた後から、記載.
		if( ElemLayout != null && IconRect != null )
		{
			// Sets the layout height and the icon to a fixed 64 by 64 size.
			ElemLayout.preferredHeight = 64f;

			IconRect.sizeDelta = new Vector2( 64f, 64f );
		}
		if( RewardNumText != null )
		{
			// Only while the boost is active are Coin and Crystal amounts wrapped in a red
			// rich-text colour tag.
			if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsNowRewardUpMultiDistination() )
			{
				// 現在アイテムが通貨だった場合、報酬増加中で色変える
				if( MenuUtility.GetItemType(id) == MenuDefs.ItemType.Coin || MenuUtility.GetItemType(id ) == MenuDefs.ItemType.Crystal )
				{
					RewardNumText.text = "<color=red>" + num.ToString() + "</color>";
				}
				else
				{
					RewardNumText.text = num.ToString();
				}
			}
			else
			{
				RewardNumText.text = num.ToString();
			}
		}
	}
}
