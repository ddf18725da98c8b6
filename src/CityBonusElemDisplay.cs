/*
 * One reward cell. It stores an item id, amount, type and present flag, shows the name, amount and
 * icon, and on PayOff credits the amount to the user's profile or inventory and reports it to
 * MissionManager. The type comes either from the caller setting ElemType before the six-argument
 * Setup, or from the three-argument Setup, which derives it. Cells flagged as presents are skipped
 * at payout.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 都市プレゼント表示クラス
/// アイテムの表示に使用する
/// </summary>
public class CityBonusElemDisplay : MonoBehaviour
{
	/// <summary>
	/// Chooses which balance or inventory PayOff credits.
	/// </summary>
	public enum BonusElemType
	{
		Coin,
		Apple,
		Gem,
		Crystal,
		BoardItem,
	}

	//--------------------------------
	// serialize member
	//--------------------------------
	[SerializeField]
	private Text m_NameText = null;

	[SerializeField]
	private Text m_ValueText = null;

	[SerializeField]
	private MultiImageSelector m_ImageSelector = null;



	private int m_ItemId;
	private int m_Value;

	private BonusElemType m_ElemType;
	/// <summary>
	/// When true, PayOff returns without granting anything.
	/// </summary>
	private bool m_IsPresent;

	/// <summary>
	/// The six-argument Setup never sets the type, so callers must assign it before PayOff runs.
	/// </summary>
	public BonusElemType ElemType
	{
		get
		{
			return m_ElemType;
		}
		set
		{
			m_ElemType = value;
		}
	}

	public int ItemId
	{
		get
		{
			return m_ItemId;
		}
	}

	public int ItemAmount
	{
		get
		{
			return m_Value;
		}
	}

	/// <summary>
	/// The amount is drawn in red only when multipleBonus is above 1 and the item resolves to the
	/// Coin or Crystal item type, or the name equals one fixed string. For example, multipleBonus 2
	/// with a crystal id shows the amount in red, while multipleBonus 1 never does.
	/// </summary>
	public void Setup(int itemId,string name,int value,string imageName,int multipleBonus=0,bool isPresent = false)
	{
		m_ItemId = itemId;
		m_Value = value;

		if (m_NameText != null)
			m_NameText.text = name;
        if(m_ValueText != null)
        {
            //コインかダイヤが他の都市からの転送で付与されているか
            if(multipleBonus > 1)
            {
                if (MenuUtility.GetItemType(m_ItemId) == MenuDefs.ItemType.Coin || MenuUtility.GetItemType(m_ItemId) == MenuDefs.ItemType.Crystal|| name == "キティコイン")
                {
					//付与された場合、赤字で設置する
					m_ValueText.text = "<color=red>" + value.ToString() + "</color>";
                    
                }
                else
                    m_ValueText.text = value.ToString();
            }
            else
                m_ValueText.text = value.ToString();
        }
			
		if (m_ImageSelector != null)
			m_ImageSelector.Apply(imageName);

		m_IsPresent = isPresent;
	}
		
	/// <summary>
	/// The type code comes from the item id. The three-argument call always passes multipleBonus 0,
	/// so amounts set this way are never shown in red.
	/// </summary>
	public void Setup(int itemId, int value,bool isPresent = false)
	{
		m_ItemId = itemId;
		m_Value = value;

		int type = MenuUtility.GetRewardItemType(itemId);

		string name = MenuUtility.GetRewardItemName(type, itemId);
		string imageName = MenuUtility.GetRewardItemImageName(type, itemId);
		
		ItemTypeSetting(type);
		
		Setup(itemId, name, value, imageName,0, isPresent);
	}

	/// <summary>
	/// Coin, apple and gem go to the profile and are reported with item id 0. Crystals and board
	/// items go to the item store and are reported with their own item id.
	/// </summary>
	public void PayOff()
	{
		if (m_IsPresent)
			return;
		switch (m_ElemType)
		{
			case BonusElemType.Coin:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(m_Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, m_Value);
				break;
			case BonusElemType.Apple:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(m_Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, m_Value);
				break;
			case BonusElemType.Gem:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(m_Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, m_Value);
				break;
			case BonusElemType.Crystal:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(m_ItemId, m_Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, m_ItemId, m_Value);
				break;
			case BonusElemType.BoardItem:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(m_ItemId, m_Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, m_ItemId, m_Value);
				break;
		}
	}
		
	/// <summary>
	/// An unlisted code leaves m_ElemType unchanged; on a fresh component that is Coin, the first
	/// enum member.
	/// </summary>
	private void ItemTypeSetting(int itemType)
	{
		switch (itemType)
		{
			//Coin
			case 1:
				m_ElemType = BonusElemType.Coin;
				break;
			//Apple
			case 2:
				m_ElemType = BonusElemType.Apple;
				break;
			//Gem
			case 3:
				m_ElemType = BonusElemType.Gem;
				break;
            //BoardItem
            case 6:
              m_ElemType = BonusElemType.BoardItem;
                break;
			//Crystal
			case 5:
				m_ElemType = BonusElemType.Crystal;
				break;
			default:
				break;
		}
	}
}
