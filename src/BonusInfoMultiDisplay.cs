/*
 * Fills up to four CityBonusData slots with ranking reward tiers and later grants them. Setup
 * works in one of two modes. In reward mode, it picks the tier that matches the player's ranking
 * and shows it in every slot. In listing mode, slot i shows tier i. For each reward, its type
 * chooses an element type, a localized name and an icon, which are passed to
 * CityBonusElemDisplay.Setup. PayOff later walks the active slots, and each one grants its active
 * elements using the type stored during Setup, so Setup must run first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 都市プレゼント表示[1位のみ / 1~3位のみ / 一覧表示]
/// </summary>
public class BonusInfoMultiDisplay : MonoBehaviour
{
    //--------------------------------
    // serialize members
    //--------------------------------
    [SerializeField]
    FenreTec.Spritesheet commonSheet = null;

    /// <summary>
    /// Setup skips null entries. PayOff reads indexes 0 to 3, so this array needs at least four
    /// entries.
    /// </summary>
    [SerializeField]
    CityBonusData[] m_MultiBonusData = new CityBonusData[4];


    /// <summary>
    /// With isReward, every slot gets the same tier, the one for ranking. Otherwise slot i shows
    /// tier i, and only slot 0 is used unless isAll is set. bonus must not be null, since both
    /// modes read its Length.
    /// </summary>
    public void Setup(NWMultiGoalTodaySchedule.BonusList[] bonus, MasterData.MasterCityData cityData,int cityRank, int ranking, int multipleBonus=0, bool isAll = false, bool isReward = false)
    {
        // Used as a format template, with the ranking passed as its only argument.
        string prefix = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301002);

        string wholeText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301004);

        for (int i = 0; i < m_MultiBonusData.Length; i++)
        {
            if (m_MultiBonusData[i] == null)
                continue;

            // Reward mode never changes a slot's active state; slots stay shown or hidden as they
            // were.
            if(isReward)
            {
                if (m_MultiBonusData[i].Name != null)
                {
                    m_MultiBonusData[i].Name.text = string.Format(prefix, ranking.ToString());
                }

                int length = bonus.Length;
				// With no tiers, only the slot name is rewritten, and the elements keep whatever
				// they showed before.
				if (bonus.Length > 0)
				{
					for (int j = 0; j < length; j++)
					{
						// Tiers are tried in array order, and the first whose inclusive range
						// holds ranking wins. For example, with tiers 1-1, 2-3 and 4-10, ranking 3
						// picks the second tier.
						if (ranking >= bonus[j].start_rank && ranking <= bonus[j].end_rank)
						{
							SetBonusData(m_MultiBonusData[i].BonusElements, bonus[j].reward, multipleBonus);
							break;
						}
                            
						else if (j + 1 == length)
						{
							// A ranking outside every range falls back to the last tier. With the
							// tiers above, ranking 25 gets the 4-10 rewards.
							SetBonusData(m_MultiBonusData[i].BonusElements, bonus[j].reward, multipleBonus);
							break;
						}
                        
					}
				}
            }
            else
            {
                if (isAll || i == 0)
                {
                    if (m_MultiBonusData[i].Name != null && bonus.Length > i)
                    {
						// A tier whose start and end ranks are both zero gets a fixed label
						// instead of range text.
						if (bonus[i].start_rank == 0 && bonus[i].end_rank == 0)
						{
							m_MultiBonusData[i].Name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301019).Text;
						}
						else
						{
							// The template receives the start rank as {0} and the end rank as {1}.
							m_MultiBonusData[i].Name.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301017).Text, bonus[i].start_rank, bonus[i].end_rank);
						}
					} 

                    // Slots beyond the tier count are neither filled nor activated. The name
                    // lookup above reads bonus[i] only when there are at least i+1 tiers.
                    if (bonus.Length > i)
                    {
                       SetBonusData(m_MultiBonusData[i].BonusElements, bonus[i].reward, multipleBonus);
                       m_MultiBonusData[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Without isAll, every slot after the first is hidden, even when a tier exists
                    // for it.
                    m_MultiBonusData[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Hidden slots are skipped, so only the slots that are active now are paid out. Each slot then
    /// grants only its own active elements.
    /// </summary>
    public void PayOff()
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_MultiBonusData[i] != null && m_MultiBonusData[i].gameObject.activeSelf)
            {
                 m_MultiBonusData[i].PayOff();
            }
        }
    }

    /// <summary>
    /// A null entry leaves its element unchanged, and an ItemId of zero or less hides it. itemList
    /// must have at least as many entries as elemDataList.
    /// </summary>
    void SetBonusData(CityBonusElemDisplay[] elemDataList, MasterData.MasterCityMultiBonusData.ItemData[] itemList, int cityRank, int multipleBonus)
    {
        for (int i = 0; i < elemDataList.Length; i++)
        {
            if (itemList[i] == null)
                continue;

            if (itemList[i].ItemId <= 0)
            {
                elemDataList[i].gameObject.SetActive(false);
                continue;
            }

            SetBonusItemData(elemDataList[i], itemList[i], cityRank, multipleBonus);
        }
    }

    /// <summary>
    /// The three fixed ids get fixed icons, ids 400001 to 499999 are crystals, and every other id
    /// is a board item. For example, 400120 becomes a crystal and 500010 a board item. No present
    /// flag is passed, so PayOff will grant the element.
    /// </summary>
    void SetBonusItemData(CityBonusElemDisplay elem, MasterData.MasterCityMultiBonusData.ItemData itemData, int cityRank, int multipleBonus=0)
    {
        string      itemName = string.Empty;
        string      imageName = string.Empty;

        // アイテム情報を書き換え
        switch (itemData.ItemId)
        {
            // ゴールド
            case 100001:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Coin;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, itemData.ItemId);
                imageName = "Icon_gold";
                break;

            // アップル
            case 100002:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Apple;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, itemData.ItemId);
                imageName = "Icon_apple";
                break;

            // コイン
            case 100003:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Gem;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, itemData.ItemId);
                imageName = "Icon_coin";
                break;

            // その他
            default:
                // クリスタル
                if (400001 <= itemData.ItemId &&
                    itemData.ItemId <= 499999)
                {
                    elem.ElemType = CityBonusElemDisplay.BonusElemType.Crystal;
                    itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, itemData.ItemId);
                    imageName = MenuUtility.GetCrystalImageName(itemData.ItemId);
                }
                // ボードアイテム
                else
                {
                    elem.ElemType = CityBonusElemDisplay.BonusElemType.BoardItem;
                    itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, itemData.ItemId);
                    imageName = MenuUtility.GetBoardItemImageName(itemData.ItemId);
                }
                break;
        }


        int itemAmount = itemData.Value;
        
        elem.gameObject.SetActive(true);
        elem.Setup(itemData.ItemId, itemName, itemAmount, imageName,multipleBonus);
    }

    /// <summary>
    /// A null entry leaves its element as it was. itemList must be at least as long as
    /// elemDataList.
    /// </summary>
    void SetBonusData(CityBonusElemDisplay[] elemDataList, NWMultiGoalTodaySchedule.Reward[] itemList, int multipleBonus = 0)
    {
        for (int i = 0; i < elemDataList.Length; i++)
        {
            if (itemList[i] == null)
                continue;

            SetBonusItemData(elemDataList[i], itemList[i],multipleBonus);
        }
    }


    /// <summary>
    /// The element is activated first and hidden again for an unknown type, so any type other than
    /// 1, 2, 3, 5 and 6 (including 4) ends up hidden.
    /// </summary>
    void SetBonusItemData(CityBonusElemDisplay elem, NWMultiGoalTodaySchedule.Reward itemData,int multipleBonus=0)
    {
        elem.gameObject.SetActive(true);
        string  itemName = string.Empty;
        string  imageName = string.Empty;

        // アイテム情報を書き換え
        switch (itemData.reward_item_type)
        {
            //Coin
            case 1:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Coin;
                // Coin, apple and gem take their names from fixed Global text ids, not from
                // reward_item_id.
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
                imageName = "Icon_gold";
                break;
            //Apple
            case 2:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Apple;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
                imageName = "Icon_apple";
                break;
            //Diamond
            case 3:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Gem;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);
                imageName = "Icon_coin";
                break;
            //Crystal
            case 5:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.Crystal;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, itemData.reward_item_id);
                imageName = MenuUtility.GetCrystalImageName(itemData.reward_item_id);
                break;
            //ボードアイテム
            case 6:
                elem.ElemType = CityBonusElemDisplay.BonusElemType.BoardItem;
                itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, itemData.reward_item_id);
                imageName = MenuUtility.GetBoardItemImageName(itemData.reward_item_id);
                break;
            default:
                elem.gameObject.SetActive(false);
                return;
        }

        int itemAmount = itemData.reward_item_num;

        // is_present is stored on the element, and PayOff grants nothing for elements flagged this
        // way.
        elem.Setup(itemData.reward_item_id, itemName, itemAmount, imageName, multipleBonus, itemData.is_present);
    }
}
