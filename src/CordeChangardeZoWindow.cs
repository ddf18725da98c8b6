/*
 * A confirmation dialog that lists the worn items a change of outfit would take off.
 * SetCustomParam merges the RejectCategoryId lists of the item being set and the item being
 * removed without duplicates. For each category it asks the caller's GetAvatarPartsId for the item
 * worn there and writes that item's name into the matching text row, and rows beyond the category
 * count are hidden. The Yes and No buttons record a result in the close parameter, which Close
 * returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コルデセット変更チェックウィンドウ
/// </summary>
public class CordeChangardeZoWindow : MenuDialogBase
{
    [SerializeField]
    Text m_MessageText;

    [SerializeField]
    Text[] m_RemoveCordeTextList;

    [SerializeField]
    Text m_YesButtonText;

    [SerializeField]
    Text m_NoButtonText;

    public class OpenParameter
    {
        public MasterData.MasterCordeData SetData;

        /// <summary>
        /// The item whose conflicting categories are also listed; either data entry may be null.
        /// </summary>
        public MasterData.MasterCordeData RemoveDeta;

        /// <summary>
        /// Maps a category to the item id worn in it; CordeAvatarPreview.GetCordeId fits this
        /// signature.
        /// </summary>
        public System.Func<AvatarDefs.Parts, int> GetAvatarPartsId;
    }


    public class CloseParameter : DialogParameter.CloseParameter
    {
        
    }

    private CloseParameter m_CloseParameter;

    protected override void Initialize()
    {
        base.Initialize();

        if (m_YesButtonText != null)
        {
            m_YesButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
        }

        if (m_NoButtonText != null)
        {
            m_NoButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102);
        }
        
        // The button handlers write Result into this object, so it must exist before any of them
        // runs.
        m_CloseParameter = new CloseParameter();
    }

    public override object Close()
    {
        base.Close();

        return m_CloseParameter;
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        OpenParameter param = arg as OpenParameter;

        if (param == null)
        {
            return;
        }
        
        if (m_MessageText != null)
        {
            m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 803001);
        }

        // The union of both items' reject categories, in the order they are first seen, and that
        // order decides which text row each category uses. Example: if the set item rejects Head
        // and Tops and the removed item rejects Tops and Hand, the list is Head, Tops, Hand.
        List<AvatarDefs.Parts> categoryList = new List<AvatarDefs.Parts>();
        if (param.SetData != null)
        {
            foreach (AvatarDefs.Parts partsId in param.SetData.RejectCategoryId)
            {
                if (!categoryList.Contains(partsId))
                {
                    categoryList.Add(partsId);
                }
            }
        }

        if (param.RemoveDeta != null)
        {
            foreach (AvatarDefs.Parts partsId in param.RemoveDeta.RejectCategoryId)
            {
                if (!categoryList.Contains(partsId))
                {
                    categoryList.Add(partsId);
                }
            }
        }

        for (int i = 0; i < m_RemoveCordeTextList.Length; ++i)
        {
            // Without the GetAvatarPartsId callback, the rows within range are left unchanged.
            if(i < categoryList.Count)
            {
                if (param.GetAvatarPartsId != null)
                {
                    int cordeId = param.GetAvatarPartsId(categoryList[i]);
                    // A name is written only when the id is positive and master data exists. When
                    // the master data is missing, the row keeps whatever text it already had.
                    if (cordeId > 0)
                    {
                        // コルデ名取得
                        MasterData.MasterCordeData baseMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(cordeId);
                        if (baseMaster != null)
                        {
                            m_RemoveCordeTextList[i].text = "・" + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeName, baseMaster.NameId);
                        }
                    }
                    else
                    {
                        // 装備してなかったりコルデ無しだと非表示
                        m_RemoveCordeTextList[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // 範囲外
                m_RemoveCordeTextList[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnCloseButton()
    {
        // Closing through the close button counts as No, the same as OnNoButton.
        m_CloseParameter.Result = DialogParameter.ResultType.No;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    public void OnYesButton()
    {
        m_CloseParameter.Result = DialogParameter.ResultType.Yes;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    public void OnNoButton()
    {
        m_CloseParameter.Result = DialogParameter.ResultType.No;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
}
