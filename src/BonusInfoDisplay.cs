/*
 * Fills a city's three bonus panels (normal, first and early) with labels and reward elements, and
 * later pays out whatever those panels show. One Setup overload takes a server reward and hands
 * each reward list to CityBonusData.Setup. The other looks up master bonus data by the city's
 * bonus ids and builds each element through SetBonusData and SetBonusItemData. PayOff must run
 * after one of the Setup calls, because it reads back the type, id and amount stored on each
 * active element, merges duplicates, grants them to the user and adds mission counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BonusInfoDisplay : MonoBehaviour 
{
	[SerializeField]
	private CityBonusData m_NormalBonusData;

	[SerializeField]
	private CityBonusData m_FirstBonusData;

	[SerializeField]
	private CityBonusData m_EarlyBonusData;

	/// <summary>
	/// Reward-based overload: a null reward returns at once, so every panel keeps whatever it
	/// showed before.
	/// </summary>
	public void Setup(MasterData.MasterCityData cityData, NWGoalArrival.Reward reward, int earlyRestTurn, bool isArrival) {
		if (reward == null) {
			return;
		}

		//通常ボーナス
		if (m_NormalBonusData != null) {
			if (m_NormalBonusData.Name != null) {
				m_NormalBonusData.Name.text = MasterDataManager.Instance.GetText (
					MasterDataManager.TextCategory.Home, 201002);
			}

			m_NormalBonusData.Setup (reward.normal_bonus);
		}

		//ファーストボーナス
		if (m_FirstBonusData != null) {
			if (m_FirstBonusData.Name != null) {
				m_FirstBonusData.Name.text = MasterDataManager.Instance.GetText (
					MasterDataManager.TextCategory.Home, 201003);
			}

			m_FirstBonusData.Setup (reward.first_bonus);
		}

		//アーリーボーナス
		if (m_EarlyBonusData != null) {
			if (m_EarlyBonusData.Name != null) {
				// The early panel is switched on here only while its label is written; its final
				// visibility is set at the end of this block.
				m_EarlyBonusData.gameObject.SetActive (true);

				// After arrival a fixed label is used; before arrival the label format is filled
				// with earlyRestTurn, so a value of 3 goes into the text as 3.
				if (isArrival) {
					m_EarlyBonusData.Name.text = MasterDataManager.Instance.GetText (
						MasterDataManager.TextCategory.Home, 201004);
				} else {
					string format = MasterDataManager.Instance.GetText (
						MasterDataManager.TextCategory.Home, 201005);
					m_EarlyBonusData.Name.text = string.Format(format, earlyRestTurn);
				}
			}

			m_EarlyBonusData.Setup (reward.early_bonus);

			bool isActive = false;
			// The early panel stays visible only while turns remain and the city is either the
			// board's destination or already reached. An earlyRestTurn of 0 hides it even on
			// arrival, and because of the short-circuit cityData is only read when earlyRestTurn
			// is positive.
			if (earlyRestTurn > 0 && 
				(UserDataManager.Instance.Board.IsDistinationCity (cityData.Id) == true || 
					isArrival == true)) {
				isActive = true;
			}

			m_EarlyBonusData.gameObject.SetActive (isActive);
		}
	}

	/// <summary>
	/// Master-data overload: rank raises coin amounts and picks whether the first bonus is shown,
	/// oldTurn sets the remaining early turns, and isReward allows doubling and lets the early
	/// bonus show for a city that is not the destination.
	/// </summary>
	public void Setup(MasterData.MasterCityData cityData, int rank, int oldTurn, bool isArrival, bool isReward = false) {
		//通常ボーナス
		if (m_NormalBonusData != null) {
			if (m_NormalBonusData.Name != null) {
				m_NormalBonusData.Name.text = MasterDataManager.Instance.GetText (
					MasterDataManager.TextCategory.Home, 201002);
			}

			MasterData.MasterCityBonusData masterData =
				MasterDataManager.Instance.GetMasterCityBonusData (cityData.NormalBonusId);

			//クローンを作って報酬2倍適用
			MasterData.MasterCityBonusData applyData = masterData.Clone ();
			// Doubling needs both a reward display and an active reward-up item; each value is
			// doubled and truncated to int, for example 15 becomes 30.
			if (isReward == true && BoardItemManager.Instance.IsRewardUpItem == true) {
				for (int i = 0; i < applyData.ItemList.Length; ++i) {
					applyData.ItemList [i].Value = (int)(applyData.ItemList [i].Value * 2f);
				}
			}

			SetBonusData (m_NormalBonusData.BonusElements, applyData.ItemList, rank);
		}

		//ファーストボーナス
		bool isAchivement = true;
		if (m_FirstBonusData != null) {
			// Only rank 1 shows the first bonus; any other rank hides the panel, so PayOff skips
			// it.
			if (rank == 1) {
				m_FirstBonusData.gameObject.SetActive (true);

				if (m_FirstBonusData.Name != null) {
					m_FirstBonusData.Name.text = MasterDataManager.Instance.GetText (
						MasterDataManager.TextCategory.Home, 201003);
				}

				m_FirstBonusData.gameObject.SetActive (isAchivement);

				MasterData.MasterCityBonusData masterData =
					MasterDataManager.Instance.GetMasterCityBonusData (cityData.FirstBonusId);

				SetBonusData (m_FirstBonusData.BonusElements, masterData.ItemList, rank);
			} else {
				m_FirstBonusData.gameObject.SetActive (false);
			}
		}

		//アーリーボーナス
		if (m_EarlyBonusData != null) {
			// Remaining early turns are EarlyArrivalTurnMax minus oldTurn; for example, a maximum
			// of 10 with oldTurn 7 leaves 3. Outside a reward display, a city that is not the
			// board's destination is forced to 0, which hides the panel.
			int earlyRest = MenuDefs.EarlyArrivalTurnMax - oldTurn;
			if (isReward == false && 
				UserDataManager.Instance.Board.IsDistinationCity (cityData.Id) == false) {
				earlyRest = 0;
			}

			if (earlyRest <= 0) {
				m_EarlyBonusData.gameObject.SetActive (false);
			} else {
				m_EarlyBonusData.gameObject.SetActive (true);

				if (m_EarlyBonusData.Name != null) {
					if (isArrival) {
						m_EarlyBonusData.Name.text = MasterDataManager.Instance.GetText (
							MasterDataManager.TextCategory.Home, 201004);
					} else {
						string format = MasterDataManager.Instance.GetText (
							MasterDataManager.TextCategory.Home, 201005);
						m_EarlyBonusData.Name.text = string.Format(format, earlyRest);
					}
				}

				//いったんエラボンは計算に入れず表示するのみ
				MasterData.MasterCityBonusData applyData =
					MasterDataManager.Instance.GetMasterCityBonusData (cityData.EarlyBonusId);

				SetBonusData (m_EarlyBonusData.BonusElements, applyData.ItemList, rank);
			}
		}

	}

	/// <summary>
	/// Builds one list from every active element of every active panel, merging entries with the
	/// same type and item id. A coin in both the normal and first bonus, such as 100 and 50, is
	/// granted once as 150. Null or inactive panels and inactive elements add nothing.
	/// </summary>
	public void PayOff()
	{
		List<PayOffData> _payOffList = new List<PayOffData>();

		System.Action<CityBonusData> _pushPayOffList =
			delegate (CityBonusData bonusData)
			{
				if ( bonusData == null || bonusData.gameObject.activeSelf == false ) return;
				foreach( CityBonusElemDisplay _elem in bonusData.BonusElements )
				{
					if ( _elem.gameObject.activeSelf == false ) continue;
					{
						var _data = _payOffList.FirstOrDefault(delegate(PayOffData _item) { return _item.type == _elem.ElemType && _item.ItemId == _elem.ItemId; });
						if (_data != null)
						{
							_data.ItemAmount += _elem.ItemAmount;
						}
						else
						{
							_payOffList.Add(new PayOffData(_elem));
						}
					}
				}
			};

		_pushPayOffList(m_NormalBonusData);
		_pushPayOffList(m_FirstBonusData);
		_pushPayOffList(m_EarlyBonusData);


		// 報酬の受取
		for (int i = 0; i < _payOffList.Count; ++i)
		{
			ExcutePayOff(_payOffList[i]);
		}
	}


	/// <summary>
	/// Snapshot of one element's grant; a null source leaves type, id and amount at their default
	/// values.
	/// </summary>
	private class PayOffData
	{
		public CityBonusElemDisplay.BonusElemType	type;
		public int	ItemId;
		public int	ItemAmount;

		/// <summary>
		/// Copies the element's values, so later merges in PayOff add to this copy and leave the
		/// element itself unchanged.
		/// </summary>
		public PayOffData( CityBonusElemDisplay data )
		{
			if( data == null ) return;
			type = data.ElemType; ItemId = data.ItemId; ItemAmount = data.ItemAmount;
		}
	}

	//========================================================
	private void SetBonusData(CityBonusElemDisplay[] elemDataList, MasterData.MasterCityBonusData.ItemData[] itemList, int cityRank) {
		// Elements and items are paired by index and the loop runs over the element count, so
		// itemList must be at least as long. A null item leaves its element untouched; an id of 0
		// or below hides it.
		for (int i = 0; i < elemDataList.Length; ++i) {
			if (itemList [i] == null) {
				continue;
			}

			//循環防止で外す時は非アクティブにする
			if (itemList [i].ItemId <= 0) {
				elemDataList [i].gameObject.SetActive (false);
			} else {
				SetBonusItemData (elemDataList [i], itemList [i], cityRank);
			}
		}
	}

	//========================================================
	//ボーナス個別データの設定
	private void SetBonusItemData(CityBonusElemDisplay elem, MasterData.MasterCityBonusData.ItemData itemData, int cityRank) {
		// Coin amounts grow with city rank: value plus the game control parameter read with index
		// 2, times (rank - 1). For example, base 100, parameter 20 and rank 3 give 140; rank 1
		// adds nothing.
		int itemValue = itemData.Value;

		//仮値
		string itemName = string.Empty;
		string iconName = string.Empty;

		switch (itemData.ItemId) {
		case MenuDefs.IdCoin:
			elem.ElemType = CityBonusElemDisplay.BonusElemType.Coin;
			itemName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, itemData.ItemId); 
			iconName = "Icon_gold";
			int addCoin = (int)MasterDataManager.Instance.GetMasterGameControlParameters (2);
			itemValue += (addCoin * (cityRank - 1));
			break;
		case MenuDefs.IdApple:
			elem.ElemType = CityBonusElemDisplay.BonusElemType.Apple;
			itemName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, itemData.ItemId); 
			iconName = "Icon_apple";
			break;
		case MenuDefs.IdGem:
			elem.ElemType = CityBonusElemDisplay.BonusElemType.Gem;
			itemName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, itemData.ItemId); 
			iconName = "Icon_coin";
			break;
		default:
			// Any id other than coin, apple or gem is treated as a crystal, with its name and icon
			// looked up by that id.
			elem.ElemType = CityBonusElemDisplay.BonusElemType.Crystal;
			itemName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CrystalName, itemData.ItemId); 
			iconName = MenuUtility.GetCrystalImageName (itemData.ItemId);
			break;
		}

		// Activating the element here is what makes PayOff include it.
		elem.gameObject.SetActive (true);


		elem.Setup (itemData.ItemId, itemName, itemValue, iconName);
	}

	//条件を満たした時の処理
	private void ExcutePayOff(PayOffData data)
	{
		// Each grant goes to the profile or the item store and is paired with a mission count;
		// gems are counted as free diamonds, and a type with no case is ignored.
		switch (data.type) {
		case CityBonusElemDisplay.BonusElemType.Coin:
			UserDataManager.Instance.Profile.AddCoin (data.ItemAmount);
			// ミッションカウント
			MissionManager.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, data.ItemAmount);
			break;
		case CityBonusElemDisplay.BonusElemType.Apple:
			UserDataManager.Instance.Profile.AddApple (data.ItemAmount);
			// ミッションカウント
			MissionManager.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, data.ItemAmount);
			break;
		case CityBonusElemDisplay.BonusElemType.Gem:
			UserDataManager.Instance.Profile.AddGem (data.ItemAmount);
			// ミッションカウント
			MissionManager.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, data.ItemAmount);
			break;
		case CityBonusElemDisplay.BonusElemType.Crystal:
			UserDataManager.Instance.Items.AddCrystalData (data.ItemId, data.ItemAmount);
			// ミッションカウント
			MissionManager.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, data.ItemId, data.ItemAmount);
			break;
		case CityBonusElemDisplay.BonusElemType.BoardItem:
			UserDataManager.Instance.Items.AddBoardItem (data.ItemId, data.ItemAmount);
			// ミッションカウント
			MissionManager.Instance.AddCount_Get(MissionDefs.ItemType.Board, data.ItemId, data.ItemAmount);
			break;
		}
	}
}
