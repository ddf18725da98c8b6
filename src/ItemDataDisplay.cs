/*
 * Shows an owned board item's name, description and count from its master and user data, and
 * reports clicks through OnClickAction. Use only lowers the shown count; it does not change the
 * user data.
 */
using UnityEngine;
using UnityEngine.UI;

using MasterData;

public class ItemDataDisplay : MonoBehaviour
{
    //--------------------------------
    // serialize members
    //--------------------------------
    [SerializeField]
    Text m_NameText = null;
    [SerializeField]
    private Text m_ItemNumText = null;
    [SerializeField]
    private Text m_DescriptionText = null;
    [SerializeField]
    private UnityEngine.UI.Button m_Button = null;

    //--------------------------------
    // members
    //--------------------------------
    public System.Action<ItemDataDisplay> OnClickAction { private get; set; }

    /// <summary>
    /// Reads the label back, so it returns the last master name or "NO DATA". m_NameText must be
    /// assigned.
    /// </summary>
    public string ItemName
    {
        get
        {
            return m_NameText.text;
        }
    }
    public int ItemNum { get { return m_ItemNum; } }
    int m_ItemNum;

    /// <summary>
    /// Clears the label and the count to 0 and drops any click callback.
    /// </summary>
    public void Initialize()
    {
        if (null != m_NameText)
        {
            m_NameText.text = "NO DATA";
        }

        m_ItemNum = 0;

        if (null != m_ItemNumText)
        {
            m_ItemNumText.text = m_ItemNum.ToString();
        }

        this.OnClickAction = null;
    }

    /// <summary>
    /// When the master entry is missing, it returns before the callback is set, so the previous
    /// callback and texts stay.
    /// </summary>
    public void Setup(UserBoardItemData data, System.Action<ItemDataDisplay> onClickCallback = null)
    {
        MasterBoardItemData masterBoardItemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(data.MasterId);

        if (masterBoardItemData == null)
        {
            return;
        }

        this.OnClickAction = onClickCallback;

        if (m_NameText != null)
        {
            m_NameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, masterBoardItemData.NameId);
        }

        if(m_DescriptionText != null)
        {
            m_DescriptionText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemDescription, masterBoardItemData.DescriptionId);
        }

        m_ItemNum = data.Num;

        if (null != m_ItemNumText)
        {
            m_ItemNumText.text = m_ItemNum.ToString();
        }
    }

    /// <summary>
    /// There is no lower bound, so 0 becomes -1. m_ItemNumText must be assigned.
    /// </summary>
    public void Use()
    {      
        m_ItemNum--;
        m_ItemNumText.text = m_ItemNum.ToString();
    }

    /// <summary>
    /// Nothing in this class re-enables the button.
    /// </summary>
    public void SetDisable()
    {
        m_Button.enabled = false;
    }

    public void OnButtonClick()
    {
        if (this.OnClickAction != null)
        {
            this.OnClickAction(this);
        }
    }
}
