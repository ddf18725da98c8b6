/*
 * One category tab in the outfit screen. Initialize hides the new and state badges and labels the
 * tab from master text according to its category, with the set category labelled differently in
 * the shop. Setup stores the click handler and shows or hides the new badge, and OnClickButton
 * passes the tab's category to that handler. StateIconSetting shows a badge for New, Sale or Limit
 * and hides it for anything else.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CordeCategoryTab : MonoBehaviour
{
    [SerializeField]
    private Text m_TabNameText;
    [SerializeField]
    private GameObject m_NewObject;
    [SerializeField]
    private MultiImageSelector m_StateIconSelector;

    /// <summary>
    /// Set in the inspector. It decides the label chosen in Initialize and the value passed to the
    /// click handler.
    /// </summary>
    [SerializeField]
    private AvatarDefs.Parts m_CategoryType = AvatarDefs.Parts.Head;
    public AvatarDefs.Parts CategoryType { get { return m_CategoryType; } }

    public void Initialize(bool isShop = false)
    {
        if (m_NewObject != null)
        {
            m_NewObject.SetActive(false);
        }
        
        if (m_StateIconSelector != null)
        {
            m_StateIconSelector.gameObject.SetActive(false);
        }

        if (m_TabNameText != null)
        {
            switch (m_CategoryType)
            {
                // The Num category gets a fixed label when isShop is true and master text
                // otherwise.
                case AvatarDefs.Parts.Num:
                    if (isShop)
                    {
                        m_TabNameText.text = "セット";
                    }
                    else
                    {
                        m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801007);
                    }
                    break;
                case AvatarDefs.Parts.Head:
                    m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801008);
                    break;
                case AvatarDefs.Parts.Eyeware:
                    m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801009);
                    break;
                case AvatarDefs.Parts.Tops:
                    m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801010);
                    break;
                case AvatarDefs.Parts.Bottom:
                    m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801011);
                    break;
                case AvatarDefs.Parts.Hand:
                    m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801012);
                    break;
                case AvatarDefs.Parts.Accessary:
                    m_TabNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 801013);
                    break;
                // Any other category leaves the label text as it was.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Replaces any earlier handler, so each call rebinds the tab, and the new badge follows isNew.
    /// </summary>
    public void Setup(Action<AvatarDefs.Parts> clickAction, bool isNew)
    {
        m_ClickAction = clickAction;

        if(m_NewObject != null)
        {
            m_NewObject.SetActive(isNew);
        }        
    }


    /// <summary>
    /// None, and any value not listed, hides the badge in StateIconSetting.
    /// </summary>
    public enum State
    {
        New = 1,    //!< New.
        Sale = 2,   //!< Sale.
        Limit = 3,  //!< Limit.
        None = 99,
    }

    public const string IconNew = "Info_new";      //!< タブのスペシャル表示用
    public const string IconSale = "Info_sale";      //!< タブのスペシャル表示用
    public const string IconLimited = "Info_limited";      //!< タブのスペシャル表示用

    /// <summary>
    /// Shows the selector first and hides it again in the default branch, so an unlisted state such
    /// as None leaves the badge hidden. With no selector assigned, nothing happens.
    /// </summary>
    public void StateIconSetting(CordeCategoryTab.State state)
    {
        if (m_StateIconSelector == null)
        {
            return;
        }
        m_StateIconSelector.gameObject.SetActive(true);
        switch (state)
        {
            case State.New:
                m_StateIconSelector.Apply(IconNew);
                break;
            case State.Sale:
                m_StateIconSelector.Apply(IconSale);
                break;            
            case State.Limit:
                m_StateIconSelector.Apply(IconLimited);
                break;
            default:
                m_StateIconSelector.gameObject.SetActive(false);
                break;
        }
    }
    
    private Action<AvatarDefs.Parts> m_ClickAction;
    
    /// <summary>
    /// Does nothing until Setup has supplied a handler.
    /// </summary>
    public void OnClickButton()
    {
        if(m_ClickAction != null)
        {
            m_ClickAction(m_CategoryType);
        }
    }
}
