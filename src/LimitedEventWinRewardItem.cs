/*
 * Shows one win-count reward: the required wins, the item icon and count, and a completed mark and
 * mask when achieved. Setup fills it and remembers the item id. A tap opens the matching detail
 * dialog, guarded by the scene controller's touch flag, which the tap both checks and sets.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 報酬アイテム
/// </summary>
public class LimitedEventWinRewardItem : MonoBehaviour
{
    [SerializeField]
    private Text m_EventPointText;
    [SerializeField]
    private MultiImageSelector m_ItemIconSelector;
    [SerializeField]
    private Text m_ItemCountText;
    [SerializeField]
    private CompleteDisplayObjects m_CompleteDisplay;

    private int m_ItemID;

    /// <summary>
    /// 表示情報の更新
    /// </summary>
    /// <param name="data"></param>
    public void Setup(LimitedEventWinRewardData data)
    {
        // Null data hides the slot. LimitedEventWinRewardScrollItem passes null for slots past its
        // page data.
        if (data == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        if (m_EventPointText != null)
        {
            string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3530002, true);
            m_EventPointText.text = string.Format(text, data.NeedWinCount);
        }
        string textureName = MenuUtility.GetRewardItemImageName(data.Category, data.ItemID);
        // FEATE rewards are shown as a sprite, all others as a texture.
        MultiImageSelector.DataType type = (data.Category == (int)MenuDefs.RewardCategory.FEATE)? MultiImageSelector.DataType.SPRITE : MultiImageSelector.DataType.TEXTURE;
        if (m_ItemIconSelector != null)
        {
            m_ItemIconSelector.Apply(type, textureName);
        }
        if (m_ItemCountText != null)
        {
            m_ItemCountText.text = data.ItemNum.ToString();
        }
        if (m_CompleteDisplay != null)
        {
            m_CompleteDisplay.Setup(data.Achieved);
        }

        // Stored for OnClickItem; zero or less makes a tap do nothing.
        m_ItemID = data.ItemID;
    }

    /// <summary>
    /// アイテムタッチ
    /// </summary>
    public void OnClickItem()
    {
        if (m_ItemID <= 0)
        {
            return;
        }

        // A tap while a touch is in progress is ignored. Otherwise the touch is marked in progress
        // before any dialog opens. With no controller instance the tap goes ahead unguarded.
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
            {
                return;
            }
            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

        // Building items open the decoration detail at level 1 and Corde items the corde detail.
        // Other item types open nothing.
        MenuDefs.ItemType itemType = MenuUtility.GetItemType(m_ItemID);
        switch (itemType)
        {
        case MenuDefs.ItemType.Building:
            OpenDecoDetailWindow(m_ItemID);
            break;
        case MenuDefs.ItemType.Corde:
            OpenCordeDetailWindow(m_ItemID);
            break;
        }
    }

    public void OpenDecoDetailWindow(int id)
    {
        DecoPartsDetailWindow.OpenParameter param = new DecoPartsDetailWindow.OpenParameter();
        param.Id = id;
        param.Level = 1;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, null, openParam);
    }

    public void OpenCordeDetailWindow(int id)
    {
        CordeDetailWindow.OpenParameter param = new CordeDetailWindow.OpenParameter();
        param.CordeId = id;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeDetail, null, openParam);
    }

    /// <summary>
    /// 入手状態による表示更新用の構造体
    /// </summary>
    [System.Serializable]
    private class CompleteDisplayObjects
    {
        [SerializeField]
        private GameObject m_CompleteMark;
        [SerializeField]
        private GameObject m_CompleteMask;

        /// <summary>
        /// Mark and mask are shown together when complete and hidden together otherwise.
        /// </summary>
        public void Setup(bool isComplete)
        {
            if (m_CompleteMark != null)
            {
                m_CompleteMark.SetActive(isComplete);
            }

            if (m_CompleteMask != null)
            {
                m_CompleteMask.SetActive(isComplete);
            }
        }
    }
}
