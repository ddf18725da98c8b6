/*
 * Shows one gacha result item. Setup takes a result record, or a master id with a new flag, and
 * first sets the new badge. It then looks up the item type and fills the name, rarity and icon
 * from decoration-part master data for the Building type, or from crystal master data for every
 * other type. Both paths apply an icon by image name through the selector. Unless the component is
 * in multi-display mode, they also resize it to 160 by 160 for decoration parts and 80 by 80 for
 * crystals.
 */
using UnityEngine;
using UnityEngine.UI;
using MasterData;

public class GachaItemDataDisplay : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private GameObject  m_NewObject         = null;      //「新」のイメージオブジェクトのルート
    [SerializeField]
    private Image       m_NewImage          = null;      //「新」のイメージ
    [SerializeField]
    private Text        m_NewText           = null;      //「新」のテキスト
    [SerializeField]
    private Text        m_NameText          = null;      //名前テキスト
    [SerializeField]
    private GameObject  m_RarityPartsRoot   = null;      //レアリティ関係のオブジェクトのルート
    [SerializeField]
    private Text        m_RarityText        = null;      //レアリティを表記するテキスト
    [SerializeField]
    private MultiImageSelector m_IconSelecter = null;    //アイコンイメージ
    /// <summary>
    /// When true, the icon keeps its size from the prefab layout instead of being set to 160 or 80.
    /// </summary>
    [SerializeField]
    private bool       m_IsMulti            = false;      // 複数表示モードか否か
    #endregion

    /// <summary>
    /// Fetched from the icon selector on the first decoration-part setup and reused afterwards.
    /// </summary>
    private Image      m_IconImage          = null;       //アイコンのイメージ

    #region Functions

    //　データをもとに表示を設定
    public void Setup(GachaResultItemData data)
    {
        // A null record changes nothing, leaving the previous display in place.
        if (data == null)
        {
            return;
        }
        Setup(data.MasterId, data.IsNew);
    }

    //　データをもとに表示を設定
    public void Setup(int id, bool isNew = false)
    {
        if (m_NewObject != null)
        {
            // The badge root follows the flag, and the image alpha and text are also set, so a
            // reused display clears an earlier 新.
            m_NewObject.SetActive(isNew);

            if (m_NewImage != null && m_NewText != null)
            {
                if (isNew)
                {
                    // Only the alpha changes; the image keeps its existing RGB.
                    m_NewImage.color = new Color(m_NewImage.color.r, m_NewImage.color.g, m_NewImage.color.b, 1.0f);
                    m_NewText.text = "新";
                }
                else
                {
                    m_NewImage.color = new Color(m_NewImage.color.r, m_NewImage.color.g, m_NewImage.color.b, 0.0f);
                    m_NewText.text = string.Empty;
                }
            }        
        }

        MenuDefs.ItemType type = MenuUtility.GetItemType(id);

        // Any type other than Building is treated as a crystal.
        if (type == MenuDefs.ItemType.Building)
        {
            SetDecopartsData(id);
        }
        else
        {
            SetCrystalData(id);
        }
    }
    #endregion

    #region PraivateFunctions
    //　データをもとにデコパーツ表示を設定
    private void SetDecopartsData(int id)
    {
        MasterData.MasterDecopartsData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(id);
        if (data == null)
        {
            // With no decoration master entry for the id, nothing after the badge is updated, so
            // the name, rarity and icon keep their earlier values.
            return;
        }

        if (m_RarityPartsRoot != null)
        {
            // Decoration parts show the rarity block, while crystals hide it.
            m_RarityPartsRoot.SetActive(true);
        }
        if (m_RarityText != null)
        {
            m_RarityText.text = data.Rarity.ToString();
        }
        if (m_NameText != null)
        {
            m_NameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, data.NameId, true);
        }
        if (m_IconSelecter != null)
        {
            m_IconSelecter.Apply(MenuUtility.GetBuildingImageName(data.Id));
            if (m_IconImage == null)
            {
                // Only the first lookup assigns this; later calls reuse the cached Image.
                m_IconImage = m_IconSelecter.GetComponent<Image>();
            }

            if (!m_IsMulti)
            {
                RectTransform rect = m_IconSelecter.gameObject.GetComponent<RectTransform>();
                if (rect != null)
                {
                    rect.sizeDelta = new Vector2(160f, 160f);
                }
            }
        }
    }

    //　データをもとにクリスタル表示を設定
    private void SetCrystalData(int id)
    {
        MasterData.MasterCrystalData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(id);

        if (m_RarityPartsRoot != null)
        {
            m_RarityPartsRoot.SetActive(false);
        }
        if (m_NameText != null)
        {
            m_NameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, data.NameId, true);
        }
        if (m_IconSelecter != null)
        {
            m_IconSelecter.Apply(MenuUtility.GetCrystalImageName(id));

            if (!m_IsMulti)
            {
                RectTransform rect = m_IconSelecter.gameObject.GetComponent<RectTransform>();
                if (rect != null)
                {
                    rect.sizeDelta = new Vector2(80f, 80f);
                }
            }
        }
    }
    #endregion
}
