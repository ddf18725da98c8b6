/*
 * Drives the header strip of a full-screen dialog. Setup picks a title from master text data by
 * screen type, stores an optional close callback, configures the embedded user-info display and
 * hands this instance to the menu's HeaderController. After that, UpdateContents refreshes the
 * displayed values and SetVisibleParts toggles which currency parts are shown, both by forwarding
 * to UserInfoDisplay. The close button plays a cancel sound and then runs the stored callback, so
 * without a callback from Setup it only plays the sound.
 */
using System;
using App;
using UnityEngine;
using UnityEngine.UI;

public class FullDialogHeaderController : MonoBehaviour
{
    [SerializeField]
    private Text m_ItemTitleText;

    [SerializeField]
    private Image m_BackgroundImage;

    [SerializeField]
    private UserInfoDisplay m_UserInfoDisplay;

    /// <summary>
    /// Stays null unless Setup receives a callback. A later Setup with no callback keeps the
    /// earlier one.
    /// </summary>
    private Action m_CloseButtonCallback = null;

    /// <summary>
    /// Each member's value matches the last digits of its title text id in Setup; for example
    /// MISSION = 17 reads 1500017. The switch lists the ids directly, so a new member needs its own
    /// case.
    /// </summary>
    public enum SelectType
    {
        NONE               = 0,
        TOP                = 1,
        OSUSUME            = 2,
        BENRI              = 3,
        KISEKAE            = 4,
        KISEKAESHOP        = 5,
        DIAMOND            = 6,
        COIN               = 7,
        OTHER              = 8,
        PICTORIALBOOK      = 9,
        TRANSPORTDATA      = 10,
        OPTION             = 11,
        HELP               = 12,
        SUPPORT            = 13,
        DIAMONDDETAIL      = 14,
        PRESENT            = 15,
        FRIEND             = 16,
        MISSION            = 17,
        MYITEM             = 18,
        GACHA              = 19,
        NEWS               = 20,
        ETC                = 21,
    };

    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(SelectType selectType, Action closeCallback = null, bool shopButtonVisible = true)
    {
        // Any missing serialized reference aborts the whole setup, including callback storage and
        // header registration.
        if (m_ItemTitleText == null || m_BackgroundImage == null || m_UserInfoDisplay == null)
        {
            return;
        }

        // Titles come from the Home text category. NONE and unlisted values fall to default and
        // leave whatever title text was already there.
        switch (selectType)
        {
            case SelectType.TOP: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500001).Text; break;
            case SelectType.OSUSUME: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500002).Text; break;
            case SelectType.BENRI: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500003).Text; break;
            case SelectType.KISEKAE: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500004).Text; break;
            case SelectType.KISEKAESHOP: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500005).Text; break;
            case SelectType.DIAMOND: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500006).Text; break;
            case SelectType.COIN: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500007).Text; break;
            case SelectType.OTHER: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500008).Text; break;
            case SelectType.PICTORIALBOOK: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500009).Text; break;
            case SelectType.OPTION: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500011).Text; break;
            case SelectType.HELP: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500012).Text; break;
            case SelectType.SUPPORT: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500013).Text; break;
            case SelectType.DIAMONDDETAIL: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500014).Text; break;
            case SelectType.TRANSPORTDATA: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500010).Text; break;
            case SelectType.PRESENT: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500015).Text; break;
            case SelectType.FRIEND: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500016).Text; break;
            case SelectType.MISSION: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500017).Text; break;
            case SelectType.MYITEM: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500018).Text; break;
            case SelectType.GACHA: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500019).Text; break;
            case SelectType.NEWS: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500020).Text; break;
            case SelectType.ETC: m_ItemTitleText.text = MasterDataManager.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 1500021).Text; break;
            default: break;
        }

        // A null argument does not clear a callback set by an earlier call.
        if(closeCallback != null)
        {
            m_CloseButtonCallback = closeCallback;
        }

        if(m_UserInfoDisplay != null)
        {
            // shopButtonVisible, which defaults to true, is passed straight on to the display.
            m_UserInfoDisplay.Setup(shopButtonVisible);
        }

        // Gives the menu's HeaderController a reference to this header. Registration is skipped
        // when no such header is found.
        HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
        if (header != null)
        {
            header.SetFullDialogHeaderReference(this);
        }
    }

    /// <summary>
    /// 各コンテンツ 初期化情報更新
    /// </summary>
    public void UpdateContents()
    {
        // ユーザー情報の更新（通貨パーツのみ）
        if(m_UserInfoDisplay != null)
        {
            // Only forwards to DispDataUpdate with false, and does nothing when no display is
            // assigned.
            m_UserInfoDisplay.DispDataUpdate(false);
        }
    }

    /// <summary>
    /// ユーザーパーツの増減を設定
    /// </summary>
    public void SetVisibleParts(bool isDiamond, bool isCoin, bool isApple = true)
    {
        // ユーザー情報の更新
        if (m_UserInfoDisplay != null)
        {
            // Each flag is forwarded as is. isApple defaults to true, so calls with two arguments
            // pass true for that part.
            m_UserInfoDisplay.SetVisibleDiamondParts(isDiamond);
            m_UserInfoDisplay.SetVisibleCoinParts(isCoin);
            m_UserInfoDisplay.SetVisibleAppleParts(isApple);
        }
    }

    //========================================================================================
    /// <summary>
    /// CloseButton押下
    /// </summary>
    public void OnCloseButton()
    {
        // The cancel sound plays on every press, even when no callback is stored.
        SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_sys_cancel", false);

        if (m_CloseButtonCallback != null)
        {
            m_CloseButtonCallback();
        }
    }
}
