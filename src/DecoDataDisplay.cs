/*
 * Fills a deco part's detail cell from its master data for a given id and level. Each UI field is
 * written only when it is assigned. The nested serializable helpers fill the harvest limit and
 * harvest interval rows. When the part has no harvest item, they hide the icon and show "-" at the
 * text's local origin. OnButtonClick passes this cell to m_ClickAction when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using MasterData;

public class DecoDataDisplay : MonoBehaviour
{
    //--------------------------------
    // constants
    //--------------------------------
    public const int CharacterIdConvertValue = 1000000;

    //--------------------------------
    // serialize members
    //--------------------------------
    [SerializeField]
    Text m_RarityText = null;
    [SerializeField]
    Text m_NameText = null;
    [SerializeField]
    Text m_DescriptionText = null;
    [SerializeField]
    Text m_SellPriceText = null;
    [SerializeField]
    Text m_SizeText = null;
    [SerializeField]
    Text m_CategoryText = null;
    [SerializeField]
    Text m_HappyPointText = null;
    [SerializeField]
    Text m_AppleLimitAddText = null;
    [SerializeField]
    HarvestLimitDisplay m_HarvestLimit = null;
    [SerializeField]
    HarvestIntervalDisplay m_HarvestInterval = null;

    [SerializeField]
    Image m_IconImage = null;
    [SerializeField]
    Text m_LevelText = null;
    [SerializeField]
    Text m_NowLevelAndMaxLevelText = null;
    [SerializeField]
    Text m_HaveNumText = null;
    [SerializeField]
    MultiImageSelector m_ImageSelecter = null;

    [SerializeField]
    Text m_CharacterNameText = null;

    //--------------------------------
    // members
    //--------------------------------
    int m_DecoId;

    /// <summary>
    /// Receives this cell on click. When null, clicks do nothing.
    /// </summary>
    UnityAction<DecoDataDisplay> m_ClickAction;


    //--------------------------------
    // propeties 
    //--------------------------------
    public int ID { get { return m_DecoId; } }

    public Image IconImage { get { return m_IconImage; } }

    /// <summary>
    /// Unlike Setup, this writes to both fields without null checks, so they must be assigned.
    /// </summary>
    public void Initialize()
    {
        m_RarityText.text = string.Empty;
        m_NameText.text = "NO DATA";
    }

    /// <summary>
    /// The id is stored before the lookup, so ID reports it even when no master data exists. In
    /// that case every field keeps its previous contents.
    /// </summary>
    public void Setup(int id, int level, bool isHaving = true)
    {
        m_DecoId = id;

        MasterDecopartsData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(m_DecoId);

        if (data == null)
        {
            return;
        }

        if (m_ImageSelecter != null)
        {
            string imageName = MenuUtility.GetBuildingImageName(m_DecoId);

            m_ImageSelecter.Apply(imageName);
        }

        if (m_RarityText != null)
        {
            m_RarityText.text = data.Rarity.ToString();
        }

        if (m_LevelText != null)
        {
            string textLevel = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 100001);
            
            m_LevelText.text = string.Format(textLevel, level);
            // The level text is filled in either way but shown only when isHaving is true.
            m_LevelText.gameObject.SetActive(isHaving);
        }

        if (m_NowLevelAndMaxLevelText != null)
        {
            // Shows the current level over the maximum, e.g. "3/5".
            m_NowLevelAndMaxLevelText.text = level + "/" + data.MaxLevel ;
        }
            
        if (m_NameText != null)
        {
            m_NameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, data.NameId);
        }

        if (m_CategoryText != null)
        {
            m_CategoryText.text = MenuUtility.GetDecoPartsCategoryName(data.CategoryId);
        }

        if (m_SizeText != null)
        {
            m_SizeText.text = GetSizeText(data);
        }

        if (m_HappyPointText != null)
        {
            // The happy point value is computed with a multiplier of 1.0.
            m_HappyPointText.text = DecoPartsUtility.GetHappyPointValue(data, level, 1.0f).ToString();
        }

        if (m_AppleLimitAddText != null)
        {
            m_AppleLimitAddText.text = GetAppleLimitAddText(data);
        }

        if (m_HarvestLimit != null)
        {
            m_HarvestLimit.Setup(data, level);
        }

        if (m_HarvestInterval != null)
        {
            m_HarvestInterval.Setup(data, level);
        }

        if (m_DescriptionText != null)
        {
            m_DescriptionText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoDescription, data.DescriptionId);
        }

        if (m_HaveNumText != null)
        {
            // Normally this counts unused parts at this level. When isHaving is false, it is
            // replaced by the count of parts in use.
            int haveNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum(m_DecoId, level, 0);

            if(!isHaving)
            {
                haveNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUsedDecoPartsNum(m_DecoId);
            }

            m_HaveNumText.text = string.Format("({0})", haveNum);
        }

        if (m_SellPriceText != null)
        {
            MasterShopItemsData itemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterShopItemsData(m_DecoId);

            if (itemData != null)
            {
                // The sell price is half the shop price, made positive and truncated. For example,
                // 250 gives 125 and 101 gives 50.
                int sellPrice = (int)Mathf.Abs(itemData.PayValue * 0.5f);
                m_SellPriceText.text = sellPrice.ToString();
            }
            else
            {
                // 売値が存在しない = 売れないので、売値テキストを「-」にする
                m_SellPriceText.text = "-";
                // The text moves to its parent's origin, and a later Setup that finds a price does
                // not move it back.
                m_SellPriceText.transform.localPosition = Vector3.zero;
            }
        }

        if(m_CharacterNameText != null)
        {
            // The text id is CharacterID plus 1000000, e.g. 12 becomes 1000012. A null or empty
            // name shows "-".
            int characterid = data.CharacterID + CharacterIdConvertValue;
            string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CharacterName, characterid);
            m_CharacterNameText.text = !string.IsNullOrEmpty(name) ? name : "-";
        }
    }

    string GetSizeText(MasterDecopartsData data)
    {
        return data.SizeX + "x" + data.SizeY;
    }

    string GetAppleLimitAddText(MasterDecopartsData data)
    {
        // Zero or negative values show "0". Positive values get a plus sign, e.g. 3 becomes "+3".
        if (data.AppleLimitAdd <= 0)
        {
            return "0";
        }

        return "+" + data.AppleLimitAdd;
    }

    public void OnButtonClick()
    {
        if (m_ClickAction != null)
        {
            m_ClickAction(this);
        }
    }

    [System.Serializable]
    class HappyPointDisplay
    {
        public FenreTec.ImageSelector Icon;
        public Text PointText;

        /// <summary>
        /// Same value as the main happy text, but uses GetHappyPointValue's default arguments.
        /// </summary>
        public void Setup(MasterDecopartsData data, int level)
        {
            if (Icon != null)
            {
                Icon.Apply("Icon_happy");
            }

            if (PointText != null)
            {
                PointText.text = DecoPartsUtility.GetHappyPointValue(data, level).ToString();
            }
        }
    }

    [System.Serializable]
    class HarvestLimitDisplay
    {
        public MultiImageSelector Icon;
        public Text MaxValueText;

        public void Setup(MasterDecopartsData data, int level)
        {
            // Returns only when both are unassigned, so Icon and MaxValueText must be assigned
            // together.
            if (Icon == null && MaxValueText == null)
            {
                return;
            }

            // A part without a harvest item hides the icon and centres "-" at the text's local
            // origin.
            if(data.HarvestItemId <= 0)
            {
                Icon.gameObject.SetActive(false);
                MaxValueText.text = "-";

                MaxValueText.transform.localPosition = Vector3.zero;
                return;
            }

            Icon.Apply(MenuUtility.GetItemImageName(data.HarvestItemId));
            MaxValueText.text = DecoPartsUtility.GetHarvetMaxValue(data, level).ToString();
        }
    }

    [System.Serializable]
    class HarvestIntervalDisplay
    {
        public MultiImageSelector Icon;
        public Text DisplayText;

        public void Setup(MasterDecopartsData data, int level)
        {
            if (DisplayText == null && Icon == null)
            {
                return;
            }

            // Same rule as the harvest limit row: no harvest item hides the icon and shows "-".
            if (data.HarvestItemId <= 0)
            {
                Icon.gameObject.SetActive(false);

                DisplayText.text = "-";
                DisplayText.transform.localPosition = Vector3.zero;
                return;
            }

            Icon.Apply(MenuUtility.GetItemImageName(data.HarvestItemId));
              
            string timeText = DecoPartsUtility.GetHervetSpeedText(data, level);

            // Displays the harvest amount and the interval text, e.g. "5 / 2h".
            DisplayText.text = data.HarvestAmount + " / " + timeText;

            // The icon must carry an Image component, since its width is read from it.
            Image iconImage = Icon.GetComponent<Image>();

            Vector3 pos = DisplayText.transform.localPosition;

            float displayTextWidth = DisplayText.preferredWidth * 0.5f;
            float iconWidth =  iconImage.rectTransform.sizeDelta.x * 0.5f;

            // The icon is placed left of the text by half the text's preferred width plus half the
            // icon's width. For example, text 120 wide and icon 40 wide shift it 80 units left of
            // the text position.
            pos.x -= (displayTextWidth + iconWidth);

            Icon.transform.localPosition = pos;
        }
    }
}
