/*
 * Builds and shows a horizontally scrolling list of owned items for one item tab, two items per
 * row. LoadData picks a loader by tab. Each loader reads the user's holdings and keeps entries
 * that have a positive count and that CheckItemIdFromType accepts for the tab. It packs them in
 * pairs into UseItemTableGridView rows in m_TableData and redraws the table. UseItemTableData
 * shows a row by giving each slot to a UseItemTableView. That cell hides itself for an empty slot;
 * otherwise it shows name, count and icon and decides whether its use button can be pressed. A
 * press passes the cell to the ItemData callback given to LoadData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// [UI]アイテム選択スクロール
/// </summary>
public class UseItemScroll : UITableViewHorizontalController<UseItemTableGridView>
{
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// スクロール状態初期化処理
	/// </summary>
	public void SetScrollbarValue(float value)
	{
		// Writes the same value to whichever of the two scrollbars exist.
		if (CachedScrollrect != null) {
			if (CachedScrollrect.horizontalScrollbar) {
				CachedScrollrect.horizontalScrollbar.value = value;
			}
			if (CachedScrollrect.verticalScrollbar) {
				CachedScrollrect.verticalScrollbar.value = value;
			}
		}
	}

	/// <summary>
	/// スクロール初期化
	/// </summary>
	public void Initialize()
	{
		// Empties the rows before rebuilding, so the table has no cells until LoadData fills
		// m_TableData again.
		m_TableData.Clear();
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// アイテム読み込み
	/// </summary>
	public virtual void LoadData(MenuDefs.ItemTabType type, Action<UseItemTableView> callback, Func<ItemData, bool> IsSelect)
	{
		// Dice, BoardItem and Harvest read the same board item list and differ only in how
		// CheckItemIdFromType filters it; only Crystal passes the selection predicate on. Any
		// other tab leaves m_TableData as it was.
		switch (type)
		{
			case MenuDefs.ItemTabType.Dice:
				LoadBoardItemData(MenuDefs.ItemTabType.Dice, callback);
				break;
			case MenuDefs.ItemTabType.BoardItem:
				LoadBoardItemData(MenuDefs.ItemTabType.BoardItem, callback);
				break;
			case MenuDefs.ItemTabType.Crystal:
				LoadCrystalItemData(MenuDefs.ItemTabType.Crystal, callback, IsSelect);
				break;
			case MenuDefs.ItemTabType.Harvest:
				LoadBoardItemData(MenuDefs.ItemTabType.Harvest, callback);
				break;
		}

		/// リスト初期化
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// ボードスロット・ボードアイテム読み込み
	/// </summary>
	private void LoadBoardItemData(MenuDefs.ItemTabType type, Action<UseItemTableView> callback)
	{
		/// ボードアイテムリスト取得
		List<UserBoardItemData> boardItemList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.BoardItemList.ToList();

		/// スタミナ回復アイテムを追加
		boardItemList.Add( new UserBoardItemData( 100004, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket, 0) );
		// ToList produces a new list, so the extra entry for id 100004 (its count taken from
		// Profile.m_RecoveryTicket) is added only here, not to BoardItemList. With a count of 0
		// that entry is dropped by the Num check below.
		m_TableData = new List<UseItemTableGridView>();
		m_TableData.Capacity = boardItemList.Count;
		// tableGridViewPos is the next free slot in dataList, 0 or 1. A row is added when slot 1
		// fills, or at the last element if a half-filled row is waiting. Example: entries A kept,
		// B filtered, C kept, D kept give rows [A, C] and [D, null]; the null slot later hides its
		// cell.
		int tableGridViewPos = 0;
		ItemData itemdat;
		ItemData[] dataList = new ItemData[2];
		for (int i = 0; i < boardItemList.Count; i++)
		{
			if (tableGridViewPos == 0)
			{
				if (boardItemList[i].Num > 0 && CheckItemIdFromType(type, boardItemList[i].MasterId))
				{
					itemdat = new ItemData(boardItemList[i].MasterId, boardItemList[i].Num, type, callback, null);
					dataList[tableGridViewPos] = itemdat;

					tableGridViewPos++;

					if (i + 1 >= boardItemList.Count)
					{

						UseItemTableGridView dta = new UseItemTableGridView(dataList, callback);
						m_TableData.Add(dta);
						break;
					} 
				}
				else
				{
					// If the last element is filtered out and no item is waiting, the loop ends
					// without adding an empty row.
					if (i + 1 >= boardItemList.Count)
					{
						break;
					}
				}
			}
			else if (tableGridViewPos >= 1)
			{
				if (boardItemList[i].Num > 0 && CheckItemIdFromType(type, boardItemList[i].MasterId))
				{
					itemdat = new ItemData(boardItemList[i].MasterId, boardItemList[i].Num, type, callback, null);
					dataList[tableGridViewPos] = itemdat;
					tableGridViewPos = 0;

					UseItemTableGridView dta = new UseItemTableGridView(dataList, callback);
					m_TableData.Add(dta);
					// A fresh array is needed so that a later half-filled row has null in slot 1
					// rather than the item from the row just added.
					dataList = new ItemData[2];

				} else
				{
					// The last element was filtered out while slot 0 holds an item, so that item
					// goes out as a row with slot 1 empty.
					if (i + 1 >= boardItemList.Count)
					{
						UseItemTableGridView dta = new UseItemTableGridView(dataList, callback);
						m_TableData.Add(dta);
						break;
					}
				}
			}
		}

		/// リスト初期化
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// クリスタルアイテム読み込み
	/// </summary>
	private void LoadCrystalItemData(MenuDefs.ItemTabType type, Action<UseItemTableView> callback, Func<ItemData, bool> isSelect)
	{
		// Uses the same pairing as LoadBoardItemData, but over crystals, and attaches isSelect to
		// every item so the cells can show the selection frame.
		UserCrystalData[] crystalList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.CrystalList;
		m_TableData = new List<UseItemTableGridView>();
		m_TableData.Capacity = crystalList.Length;
		int tableGridViewPos = 0;
		ItemData itemdat;
		ItemData[] dataList = new ItemData[2];
		for (int i = 0; i < crystalList.Length; i++)
		{
			if (tableGridViewPos == 0)
			{
				if (crystalList[i].Num > 0 && CheckItemIdFromType(type, crystalList[i].MasterId))
				{
					itemdat = new ItemData(crystalList[i].MasterId, crystalList[i].Num, type, callback, isSelect);
					dataList[tableGridViewPos] = itemdat;

					tableGridViewPos++;
					if (i + 1 >= crystalList.Length)
					{
						UseItemTableGridView dta = new UseItemTableGridView(dataList, callback);
						m_TableData.Add(dta);
						break;
					}

				}
				else
				{
					if (i + 1 >= crystalList.Length)
					{
						break;
					}
				}
			} else if (tableGridViewPos >= 1)
			{
				if (crystalList[i].Num > 0 && CheckItemIdFromType(type, crystalList[i].MasterId))
				{
					itemdat = new ItemData(crystalList[i].MasterId, crystalList[i].Num, type, callback, isSelect);
					dataList[tableGridViewPos] = itemdat;
					tableGridViewPos = 0;

					UseItemTableGridView dta = new UseItemTableGridView(dataList, callback);
					m_TableData.Add(dta);
					dataList = new ItemData[2];

				}
				else
				{
					if (i + 1 >= crystalList.Length)
					{
						UseItemTableGridView dta = new UseItemTableGridView(dataList, callback, isSelect);
						m_TableData.Add(dta);
						break;
					}
				}
			}
		}

		/// リスト初期化
		InitializeContents();
		UpdateContents();
	}

	/// <summary>
	/// ボード使用可能アイテム判定
	/// </summary>
	private bool CheckItemIdFromType(MenuDefs.ItemTabType type, int checkId)
	{
		// Returns false when the master data manager is missing or when none of the rules below
		// matches.
		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			switch (type)
			{
				case MenuDefs.ItemTabType.Dice:
					MasterData.MasterBoardItemData diceData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(checkId);
					if (diceData != null && diceData.Category == GameDefs.BoardItemCategory.Dice)
					{
						return true;
					}
					break;
				case MenuDefs.ItemTabType.BoardItem:
					MasterData.MasterBoardItemData boarditemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(checkId);
					// BoardItem takes panel items except FullRipen and AutoHarvest, which are
					// exactly the panel types Harvest takes, so each panel item qualifies for only
					// one of those two tabs.
					if (boarditemData != null && boarditemData.Category == GameDefs.BoardItemCategory.Panel && boarditemData.ItemType != GameDefs.BoardItemType.FullRipen && boarditemData.ItemType != GameDefs.BoardItemType.AutoHarvest)
					{
						return true;
					}
					//スタミナ回復アイテムを表示する
					if( checkId == 100004 )
					{
						// Id 100004 is accepted here by its id alone, so the entry added in
						// LoadBoardItemData appears in this tab even without a matching panel
						// record.
						return true;
					}
					break;
				case MenuDefs.ItemTabType.Crystal:
					MasterData.MasterCrystalData crystalData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(checkId);
					// Any crystal that has a master record qualifies.
					if (crystalData != null)
					{
						return true;
					}
					break;
				case MenuDefs.ItemTabType.Harvest:
					MasterData.MasterBoardItemData harvestData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(checkId);
					if (harvestData != null && harvestData.Category == GameDefs.BoardItemCategory.Panel)
					{
						if (harvestData.ItemType == GameDefs.BoardItemType.FullRipen || harvestData.ItemType == GameDefs.BoardItemType.AutoHarvest)
						{
							return true;
						}
					}
					break;

			}
		}
		return false;
	}

	/// <summary>
	/// スクロールビューステータス更新
	/// </summary>
	public void UpdateScrollItems()
	{
		// Redraws from the current m_TableData without reading holdings again, so counts change
		// only after LoadData runs again.
		UpdateContents();
	}
}

/// <summary>
/// 指定建物タイプのアイテム表示テーブル
/// </summary>
public class UseItemTableGridView
{
	public ItemData[] ItemDataList;

	public UseItemTableGridView(ItemData[] dataList, Action<UseItemTableView> clickAction, Func<ItemData, bool> IsSelect = null, Action<ItemData> SetSelect = null)
	{
		// Copies the slot references into a new array, so later writes to the caller's array do
		// not change this row. Each non-null item's Callback is set to clickAction.
		ItemDataList = new ItemData[dataList.Length];
		for(int i = 0; i < ItemDataList.Length; i++)
		{
			ItemDataList[i] = dataList[i];
			if (ItemDataList[i] != null)
			{
				ItemDataList[i].Callback = clickAction;
			}
		}
	}
}

/// <summary>
/// アイテム選択用の表示管理テーブル
/// </summary>
public class UseItemTableData : UITableViewCell<UseItemTableGridView>
{
	[SerializeField]
	private GameObject m_Prefab;

	[SerializeField]
	private UseItemTableView[] m_DataDisplayList;

	[SerializeField]
	private int m_CreateDataMax = 2;

	/// <summary>
	/// データ反映
	/// </summary>
	public override void UpdateContent(UseItemTableGridView data)
	{
		if (data == null)
		{
			return;
		}

		base.UpdateContent(data);

		// Relies on ItemDataList having at least as many slots as m_DataDisplayList. That holds
		// for the two-slot rows UseItemScroll builds as long as m_CreateDataMax stays 2.
		for (int i = 0; i < m_DataDisplayList.Length; i++)
		{
			m_DataDisplayList[i].SetItemData(data.ItemDataList[i]);
		}
	}

	/// <summary>
	/// 建物目録用表表示テーブル作成
	/// </summary>
	public void Create()
	{
		int count = m_DataDisplayList.Length - 1;
		// Destroys the existing cell objects, walking backwards and skipping empty slots, before
		// the array is replaced.
		for (int i = count; i >= 0; i--)
		{
			if (m_DataDisplayList[i] == null)
			{
				continue;
			}
			DestroyImmediate(m_DataDisplayList[i].gameObject);
		}

		m_DataDisplayList = new UseItemTableView[m_CreateDataMax];

		for (int i = 0; i < m_CreateDataMax; i++)
		{
			GameObject go = GameObject.Instantiate(m_Prefab);
			Vector3 localScale = go.transform.localScale;
			// Setting parent keeps the world transform, which changes localScale, so the saved
			// scale of the new instance is written back right after.
			go.transform.parent = this.transform;
			go.transform.localScale = localScale;
			m_DataDisplayList[i] = go.GetComponent<UseItemTableView>();
		}
	}
}

/// <summary>
/// アイテムの情報を保持する
/// </summary>
public class ItemData
{
	public int Id;
	public int HaveNum;
	public Action<UseItemTableView> Callback;
	public Func<ItemData, bool> IsSelect;
	public MenuDefs.ItemTabType TabType = MenuDefs.ItemTabType.BoardItem;

	public ItemData(int id, int num, MenuDefs.ItemTabType tabType, Action<UseItemTableView> callback, Func<ItemData, bool> isSelect)
	{
		Id = id;
		HaveNum = num;
		TabType = tabType;
		Callback = callback;
		IsSelect = isSelect;
	}
}

/// <summary>
/// ボードアイテム選択用の表示管理
/// </summary>
public class UseItemTableView : UITableViewCell<ItemData>
{
	/// <summary>
	/// アイテム名テキスト
	/// </summary>
	[SerializeField]
	private Text m_NameText;

	/// <summary>
	/// 所持数テキスト
	/// </summary>
	[SerializeField]
	private Text m_ItemNumText;

	/// <summary>
	/// 使用ボタン
	/// </summary>
	[SerializeField]
	private Button m_Button;

	/// <summary>
	/// アイテムアイコン
	/// </summary>
	[SerializeField]
	private Image m_IconImage;

	/// <summary>
	/// タイプ指定アイコン
	/// </summary>
	[SerializeField]
	private MultiImageSelector m_ImageSelector;

	/// <summary>
	/// 選択中枠
	/// </summary>
	[SerializeField]
	private GameObject m_SelectFrame;

	private ItemData m_ItemData;

	/// <summary>
	/// Saved in Awake so a reused cell can give non-crystal icons their layout size back after
	/// showing a crystal at its preferred size.
	/// </summary>
	private Vector3 m_DefaultIconSize;

	public string ItemName
	{
		// Reads the label, so it reflects the last SetItemData call.
		get { return m_NameText.text; }
	}

	public int ItemNum
	{
		get { return m_ItemData.HaveNum; }
	}

	public ItemData ItemInfo
	{
		get { return m_ItemData; }
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake ()
	{
		if (m_IconImage != null)
		{
			m_DefaultIconSize = m_IconImage.rectTransform.sizeDelta;
		}
	}

	/// <summary>
	/// 画面への更新処理
	/// </summary>
	public override void UpdateContent(ItemData data)
	{
		// Stored before the null check, so null data also clears m_ItemData; the cell object is
		// not hidden on this path.
		m_ItemData = data;

		if (m_ItemData == null)
		{
			return;
		}

		SetItemData(data);

		/// 連続使用は基本的に不可
		if (m_Button != null)
		{
			// Recomputes the button after SetItemData, starting again from IsUseEffectItem alone,
			// so the NumMove, crystal and Harvest rules in SetItemData do not decide the final
			// state on this path.
			if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsUseEffectItem(m_ItemData.Id))
			{
				m_Button.interactable = true;
			} else
			{
				m_Button.interactable = false;
			}

			if(App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowTurnItemUsed() )
			{
				m_Button.interactable = false;
			}
			// ドロロは限定解除
			if (m_ItemData.Id == 100023)
			{
				m_Button.interactable = false;
			}
			SetWarpItemInteractable(m_ItemData.Id);
		}
	}

	public void SetItemData(ItemData data)
	{
		if (data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		// Must be assigned before SetSelectDisplay, because that method reads m_ItemData.
		m_ItemData = data;
		MenuDefs.ItemType type = MenuUtility.GetItemType(data.Id);
		string name = string.Empty;
		string fileName = string.Empty;

		SetSelectDisplay();

		// An item type outside these three cases keeps an empty name and an empty image name.
		switch (type)
		{
			case MenuDefs.ItemType.BoardItem:
				MasterData.MasterBoardItemData boarditemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(data.Id);
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, boarditemData.NameId);
				fileName = MenuUtility.GetBoardItemImageName(boarditemData.Id);
				break;
			case MenuDefs.ItemType.Crystal:
				MasterData.MasterCrystalData crystalData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(data.Id);
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, crystalData.NameId);
				fileName = MenuUtility.GetCrystalImageName(crystalData.Id);
				break;

			// スタミナ回復アイテム
			case MenuDefs.ItemType.Stamina:
				name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, data.Id);
				fileName = "Item_100004";
				break;
		}

		/// テキスト表示
		if (m_NameText != null)
		{
			m_NameText.text = name;
		}

		/// アイテム数字表示
		if (m_ItemNumText != null)
		{
			m_ItemNumText.text = data.HaveNum.ToString();
		}

		/// ベースアイテム画像表示
		if (m_ImageSelector != null)
		{
			m_ImageSelector.Apply(fileName);
		}

		/// アイテムアイコン表示
		if (m_IconImage != null)
		{
			// Crystal icons take the image's preferred size; other types go back to the size saved
			// in Awake.
			if (type == MenuDefs.ItemType.Crystal)
			{
				m_IconImage.rectTransform.sizeDelta = new Vector3(m_IconImage.preferredWidth, m_IconImage.preferredHeight);
			}
			else
			{
				m_IconImage.rectTransform.sizeDelta = m_DefaultIconSize;
			}
		}

		/// 画面全体のロック中不可
		if (m_Button != null)
		{
			/// 積み上げ可能ならボタン使用可
			if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsUseEffectItem(data.Id)
				&& App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove > 0)
			{
				// Enabled only when the item is usable and NumMove is above 0.
				m_Button.interactable = true;
			}
			else
			{
				m_Button.interactable = false;
			}

			/// クリスタルはボタン使用可
			if (type == MenuDefs.ItemType.Crystal)
			{
				// Order matters here. Crystals and Harvest-tab items are enabled whatever the
				// check above decided, and every later check can only disable. Example: a crystal
				// with NumMove 0 ends enabled unless an item was already used this turn.
				m_Button.interactable = true;
			}

			/// 収穫はボタン使用可
			if (data.TabType == MenuDefs.ItemTabType.Harvest)
			{
				m_Button.interactable = true;
			}

			if(App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowTurnItemUsed() )
			{
				m_Button.interactable = false;
			}

			// ドロロは限定解除
			if (data.Id == 100023)
			{
				m_Button.interactable = false;
			}

			if (data.Id == 100004)
			{
				m_Button.interactable = false;
			}
			// 大吉・凶は利用できない（抽選）
			if (data.Id >= 100205 && data.Id <= 100206)
			{
				m_Button.interactable = false;
			}
			// Runs last and never sets the button to enabled, so it can only narrow what the
			// checks above allowed.
			SetWarpItemInteractable(data.Id);
		}
	}

	//------------------------------------------------------------------------	
	/**
		ワープチケットが使用できるか
	*/
	//------------------------------------------------------------------------	
	private void SetWarpItemInteractable(int itemId)
	{
		//ワープチケット以外は、処理をしない
		if (m_Button == null)
		{
			return;
		}
		// Returns with no change for ids that have no board item record or a WorldId of 0, so only
		// items tied to a world reach the checks below.
		MasterData.MasterBoardItemData boarditemData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(itemId);
		if (boarditemData == null)
		{
			return;
		}
		if (boarditemData != null && boarditemData.WorldId == 0)
		{
			return;
		}

		//ワールドによりワープチケットが使用できるかを判定する。
		MasterData.MasterWorldData masterWorldData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldData(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld);
		// Disabled when the world being played has no master record or does not allow warp
		// tickets.
		if (masterWorldData == null || masterWorldData.IsEnableWarpTicket == false)
		{
			//ワールド1-1、1-2の場合、表示はされるが、ボタンは押せないようにする。
			m_Button.interactable = false;
			return;
		}
		// Disabled unless the area for Region.Non has been opened.
		if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaOpened(AreaDefs.Region.Non))
		{
			//クリアマスを開放していない場合は、ボタンを押せないようにする。
			m_Button.interactable = false;
			return;
		}
		//現在のワールドと、アイテムが使用できるワールドが異なる場合はボタンが押せないようにする
		if (boarditemData != null && boarditemData.WorldId != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld)
		{
			// Disabled when the item belongs to a world other than the one being played.
			m_Button.interactable = false;
			return;
		}
	}



	public void SetSelectDisplay()
	{
		// With no item or no predicate the frame is hidden; otherwise the predicate decides for
		// each item.
		if (m_ItemData == null || m_ItemData.IsSelect == null)
		{
			if (m_SelectFrame != null)
			{
				m_SelectFrame.SetActive(false);
			}
			return;
		}


		if (m_SelectFrame != null)
		{
			m_SelectFrame.SetActive(m_ItemData.IsSelect(m_ItemData));
		}
	}

	/// <summary>
	/// ここからアイテム使用処理
	/// </summary>
	public void OnButtonClick()
	{
		// The tutorial check runs on every press, before the callback.
		TutorialManager.CheckTapAndStopTutorial( TutorialDefs.TapTiming.TapBoardItemFirst );

		if (m_ItemData.Callback != null)
		{
			// Passes the cell itself, so the receiver can read ItemInfo, ItemName and ItemNum.
			m_ItemData.Callback(this);
		}

	}
}
