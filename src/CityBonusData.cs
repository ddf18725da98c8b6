using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 都市プレゼント表示クラス
/// </summary>
[System.Serializable]
public class CityBonusData : MonoBehaviour
{
    //--------------------------------
    // serialize meber
    //--------------------------------
    public Text Name;

	public CityBonusElemDisplay[] BonusElements = null;


    /// <summary>
    /// Builds each element from the reward id alone. Slots past the end of items are hidden, and an
    /// empty or null list hides the whole block.
    /// </summary>
    public void Setup(NWGoalArrival.RewardItem[] items)
    {
        // With no element array there is nothing to fill, and visibility is left unchanged.
        if (BonusElements == null)
        {
            return;
        }

        // データがないなら、表示しない
        if (items == null || items.Length == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        for (int i = 0; i < BonusElements.Length; i++)
        {
            if (i >= items.Length || items[i] == null)
            {
                BonusElements[i].gameObject.SetActive(false);
                continue;
            }
           

            BonusElements[i].gameObject.SetActive(true);
            BonusElements[i].Setup(items[i].reward_item_id, items[i].reward_item_num, false);
        }
    }

    /// <summary>
    /// Grants every shown element; hidden ones, which may keep earlier values, are skipped.
    /// BonusElements must not be null here.
    /// </summary>
    public void PayOff()
    {
        foreach (var elem in BonusElements)
        {
            if (elem.gameObject.activeSelf == false) continue;
            elem.PayOff();
        }
    }
}
