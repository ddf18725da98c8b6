/*
 * Table cell for one shop entry: UpdateContent keeps the entry and redraws it, showing the limit
 * icon, the sold-out overlay and the button states from the purchase counts. Taps and long presses
 * forward the stored entry to the callbacks the scroll attached.
 */
using UnityEngine;

public class RecyclingShopItem : UITableViewCell<RecycleShopItemData>
{
    [SerializeField]
    private RecyclingItemInfoDisplay m_ItemInfoDisplay;
    [SerializeField]
    private MultiButton m_SelectButton;
    [SerializeField]
    private MultiButton m_CrystalHintButton;
    [SerializeField]
    private GameObject    m_PurchaseLimitIcon;
    [SerializeField]
    private GameObject    m_SoldOutDisplay;

    private RecycleShopItemData m_ItemData = null;

    public override void UpdateContent(RecycleShopItemData itemData)
    {
        base.UpdateContent(itemData);

        m_ItemData = itemData;
        Setup(itemData);
    }

    private void Setup(RecycleShopItemData data)
    {
        // 品物情報表示
        if (m_ItemInfoDisplay != null)
        {
            m_ItemInfoDisplay.Setup(data);
        }

        // 購買制限オブジェクト
        if (m_PurchaseLimitIcon != null)
        {
            m_PurchaseLimitIcon.SetActive((data.LimitedNum > 0));
        }

        // Example: LimitedNum 3 and BuyCount 3 make the entry sold out, showing the overlay and
        // disabling both buttons.
        var isSoldOut = (data.BuyCount >= data.LimitedNum);

        // SOLD ＯＵＴオブジェクト
        if (m_SoldOutDisplay != null)
        {
            m_SoldOutDisplay.SetActive(isSoldOut);
        }

        // 選択ボタン
        if(m_SelectButton != null)
        {
            m_SelectButton.interactable = !isSoldOut;
        }

        // 拡大表示ボタン
        if (m_CrystalHintButton != null)
        {
            m_CrystalHintButton.interactable = !isSoldOut;
        }
    }

    public void OnItemClick()
    {
        // Taps before any UpdateContent do nothing.
        if (m_ItemData == null)
        {
            return;
        }

        if (m_ItemData.ClickAction != null)
        {
            m_ItemData.ClickAction(m_ItemData);
        }
    }

    public void OnLongPress()
    {
        if (m_ItemData == null)
        {
            return;
        }
        
        // Only type 5 uses the long-press callback; every other type treats a long press as a
        // normal click.
        var type = MenuUtility.GetRewardItemType(m_ItemData.Id);
        if ( type != 5 )
        {
            OnItemClick();
            return;
        }

        if (m_ItemData.LongPressAction != null)
        {
            m_ItemData.LongPressAction(m_ItemData);
        }
    }
}
