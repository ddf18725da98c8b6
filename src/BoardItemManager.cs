/*
 * Tracks the board items in use and the effects they leave running, and turns those effects into
 * dice settings and field-map changes. The use paths (SetUseItem, SetUseItemWarp, SetSystemUseItem
 * and LoadBoardItemFromAPI) look up the master record first and then try SetupShotDice. If the
 * item is not in the Dice category, they fall back to a panel-effect setup that stores an
 * EffectInfo, copies its turn count into the saved item and marks the map. m_NowUseItemNo holds
 * the item chosen this turn, and m_InEffectItemNo holds every active effect with its turns and
 * user type. The reset methods and UpdateItem prune that list, and the query properties read it
 * through IsNowEffectItem.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

public class BoardItemManager : App.SingletonMonoBehaviour<BoardItemManager> {
	/// <summary>
	/// Holds one active effect. Because this is a struct, an entry read from the list is a copy, so
	/// a change must be written back by index. List.Remove matches an entry by equality on all
	/// three fields.
	/// </summary>
	private struct EffectInfo {
		public int itemNo;
		public int leftTurns;
		public ItemUserType userType;

		public EffectInfo(int item, int left, ItemUserType type) {
			itemNo = item;
			leftTurns = left;
			userType = type;
		}
	}

	/// <summary>
	/// Every add path first clears that user type's existing entries through UserTypeResetItem, so
	/// each user type normally holds a single effect.
	/// </summary>
	public enum ItemUserType {
		system = 0,
		player,
		lilizabeth
	}

	
	/// <summary>
	/// Holds the item picked on the current turn, or 0 when none. A nonzero value blocks another
	/// use through the default branch of SetUseItem and SetUseItemWarp. UpdateItem, ResetItem and
	/// GoalResetItem set it back to 0.
	/// </summary>
	private int m_NowUseItemNo;
	/// <summary>
	/// Keeps active effects in insertion order. An entry whose leftTurns reaches 0 stays until
	/// UpdateItem removes it. Lookups by item id return the first match.
	/// </summary>
	private List<EffectInfo> m_InEffectItemNo = new List<EffectInfo>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Asks the ISugorokuDiceRequestHandler receivers reached through the "GameManager" tag to
	/// destroy the dice.
	/// </summary>
	public void HideDice() {
		GameObjectUtil.CallExecuteEventToTagGameObjects<ISugorokuDiceRequestHandler>
			("GameManager", null,
			 (reciever, y) => reciever.OnDestroyDice());
    }

	/// <summary>
	/// Does nothing while the game menu reports IsFadeIn. Otherwise an active item 100101 takes
	/// precedence over the current item. With no current item the value is 0, which matches no case
	/// in SetDiceType and gives the Default dice with range 1 to 1.
	/// </summary>
	public void ShowDice() {
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance.IsFadeIn)
			return;

		int ItemID = 100101;
		if (IsNowEffectItem(ItemID))
			SetDiceType(ItemID);
		else
			SetDiceType(m_NowUseItemNo);

	}

	/// <summary>
	/// Returns true from the moment an item is used this turn until UpdateItem, ResetItem or
	/// GoalResetItem clears it; LoadBoardItemFromAPI can also set it.
	/// </summary>
	public bool IsNowTurnItemUsed() {
		if (m_NowUseItemNo != 0)
			return true;
		return false;
	}

	/// <summary>
	/// Restores effects from saved user data: items with zero turns left are skipped. One-time
	/// items only set the dice; the rest only redraw their board marks.
	/// </summary>
	public void Initialize() {
		// The setup methods write LeftTurn when an effect starts, so a nonzero value here marks an
		// effect still running. The effect list itself is not refilled here; only the dice and the
		// map are redrawn.
		UserBoardItemData[] Items = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.BoardItemList;
		for (int L_count = 0; L_count < Items.Length; L_count++) {
			if (Items[L_count].LeftTurn == 0)
				continue;

			MasterData.MasterBoardItemData ItemMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(Items[L_count].MasterId);
			// Only a one-time dice item sets the dice type, so a lasting item after it does not
			// reset the restored dice to default.
			if (ItemMaster.Category == GameDefs.BoardItemCategory.Dice) {
				SetDiceType(Items[L_count].MasterId);
				continue;
			}

			// Only the road-closed case uses the position, blocking the grid the player currently
			// stands on.
			App.Vector2i Position = App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition;
			// Ids with no case here leave the map untouched.
			switch ((MasterBoarditemsDefine.ID)Items[L_count].MasterId) {
			case MasterBoarditemsDefine.ID.BOARDITEM_ICE_MAKER:		// プチ赤
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetManyPetitGrid(MasterData.GridType.Red);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_DEAD_END:		// 道ふさぎ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetRoadClosedGrid(Position.x, Position.y, 1);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_HOOK:		// プチマゼンタ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetManyPetitGrid(MasterData.GridType.Magenta);
				break;
			}

		}

		EffectListDump();
	}

	/// <summary>
	/// Spends an item from the player's stock and returns whether it was applied. The listed ids
	/// from 100101 to 100115 skip the once-per-turn and stock checks, and 100201 is refused. Any
	/// other id needs no item used yet this turn and a nonzero stock count.
	/// </summary>
	public bool SetUseItem(int itemMasterID, ItemUserType type = ItemUserType.player) {
		switch (itemMasterID) {
		case 100101:
		case 100102:
		case 100103:
		case 100104:
		case 100105:
		case 100106:
		case 100107:
		case 100108:
		case 100109:
		case 100111:
		case 100112:
		case 100113:
		case 100114:
		case 100115:
			break;

		case 100201:
			return false;
			

		default: {
				if (m_NowUseItemNo > 0)
					return false;
				
				UserBoardItemData item = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(itemMasterID);
				if (item == null || item.Num == 0)
					return false;
			}
			break;
		}

		// If the master record is missing, the method returns false before UseBoardItem runs or
		// any state changes.
		MasterData.MasterBoardItemData masterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(itemMasterID);

		if (masterItem != null) {
			// This runs for every id that reaches here, including the ids that skipped the stock
			// check.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.UseBoardItem(itemMasterID);
			m_NowUseItemNo = itemMasterID;

			// For a Dice item, SetupShotDice only records the effect, and ShowDice later sets the
			// dice from m_NowUseItemNo. Every other item goes to SetupPanelEffect with no extra
			// turns.
			if (!SetupShotDice(m_NowUseItemNo, type))
				SetupPanelEffect(m_NowUseItemNo, type);

			PlayUsingAnimation(masterItem);

			EffectListDump();


			// Mission use counts rise by one only for saleable items, and only when a
			// MissionManager instance exists.
			if (App.SingletonMonoBehaviour<MissionManager>.Instance != null &&
			   masterItem.Saleable) {
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use(MissionDefs.ItemType.Board, m_NowUseItemNo, 1);
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Runs the same checks and setup as SetUseItem, except that 100201 falls into the default
	/// branch and so needs stock. The animation step passes selectCity on to the warp event.
	/// </summary>
	public bool SetUseItemWarp(int itemMasterID, SelectCityData selectCity, ItemUserType type = ItemUserType.player)
	{
		switch (itemMasterID)
		{
		case 100101:
		case 100102:
		case 100103:
		case 100104:
		case 100105:
		case 100106:
		case 100107:
		case 100108:
		case 100109:
		case 100111:
		case 100112:
		case 100113:
		case 100114:
		case 100115:
			break;

		default:
		{
			if (m_NowUseItemNo > 0)
				return false;

			UserBoardItemData item = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(itemMasterID);
			if (item == null || item.Num == 0)
				return false;
		}
			break;
		}

		MasterData.MasterBoardItemData masterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(itemMasterID);

		if (masterItem != null)
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.UseBoardItem(itemMasterID);
			m_NowUseItemNo = itemMasterID;

			if (!SetupShotDice(m_NowUseItemNo, type))
				SetupPanelEffect(m_NowUseItemNo, type);

			// PlayUsingAnimationWarp returns early when selectCity is null, but by then
			// UseBoardItem and the effect setup have already run.
			PlayUsingAnimationWarp(masterItem, selectCity);

			EffectListDump();

			if (App.SingletonMonoBehaviour<MissionManager>.Instance != null &&
				masterItem.Saleable)
			{
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use(MissionDefs.ItemType.Board, m_NowUseItemNo, 1);
			}

			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Applies an item with no stock or once-per-turn check and leaves m_NowUseItemNo as it is. A
	/// Dice item sets the dice at once. Any other item gets addTurn extra turns: a DurationTime of
	/// 3 with the default addTurn of 1 gives 4, while a negative DurationTime is kept unchanged.
	/// </summary>
	public bool SetSystemUseItem(int itemMasterID, ItemUserType type, int addTurn = 1) {
		MasterData.MasterBoardItemData masterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(itemMasterID);
		if (masterItem != null) {
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.UseBoardItem(itemMasterID);
			
			if(SetupShotDice(itemMasterID, type)) {
				SetDiceType(itemMasterID);
			} else {
				SetupPanelEffect(itemMasterID, type, addTurn);
				EffectListDump();
			}
			return true;
		}
		
		return false;
	}


	/// <summary>
	/// Restores an effect reported by the server, but only while IsNowMyMap is true. It returns
	/// false otherwise or when the master record is missing. Stock is not touched.
	/// </summary>
	public bool LoadBoardItemFromAPI(int itemMasterID, ItemUserType type, int leftTurn) {
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap == false)
			return false;

		MasterData.MasterBoardItemData masterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(itemMasterID);
		if (masterItem != null) {
			Debug.Log("Loading BoardItem Effect ID: " + itemMasterID + " leftTurn: " + leftTurn + "MasterData DurationTime: " + masterItem.DurationTime);
			// A player item whose leftTurn still equals its DurationTime counts as this turn's
			// item. For example, with a DurationTime of 3, a leftTurn of 3 sets m_NowUseItemNo and
			// a leftTurn of 2 does not.
			if (type == ItemUserType.player && masterItem.DurationTime == leftTurn) {
				m_NowUseItemNo = itemMasterID;
			}

			// Dice items go through SetupShotDice, which stores 1 or 2 turns rather than the
			// leftTurn passed in.
			if(SetupShotDice(itemMasterID, type)) {
				SetDiceType(itemMasterID);
			} else {
				SetupPanelEffectFromAPI(itemMasterID, type, leftTurn);
				EffectListDump();
			}
			return true;
		}
		
		return false;
	}



	/// <summary>
	/// Returns true only for a Dice-category item. It then removes every listed dice effect,
	/// whoever used it, and then the caller's own effects, before adding one entry. Item 100101
	/// gets 2 turns and other dice items get 1, and that count is copied to the saved item. A
	/// non-dice or unknown item returns false and resets the shot dice to Default 1..1 only when no
	/// dice effect is active.
	/// </summary>
	bool SetupShotDice(int useItemNo, ItemUserType userType) {
		List<EffectInfo> lResetItemList = new List<EffectInfo>();
		// Matches are collected first and removed afterwards, so the list is not changed while it
		// is being walked.
		for (int count = 0; count < m_InEffectItemNo.Count; count++) {
			EffectInfo item = m_InEffectItemNo[count];
			switch ((MasterBoarditemsDefine.ID)item.itemNo) {
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_1:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_2:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_3:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_4:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_5:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_6:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_1_3:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_4_6:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_DOUBLE:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_ADD_1:
			case MasterBoarditemsDefine.ID.BOARDITEM_DICE_ADD_2:
			case MasterBoarditemsDefine.ID.BOARDITEM_LILIZABETH_DICE_1_3:
				lResetItemList.Add(item);
				break;
			}
		}

		MasterData.MasterBoardItemData MasterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(useItemNo);
		if (MasterItem == null) {
			if (lResetItemList.Count == 0)
				App.SingletonMonoBehaviour<GameSceneController>.Instance.SetShotDice(GameDefs.DiceType.Default, 1, 1);
			return false;
		}

		if (MasterItem.Category == GameDefs.BoardItemCategory.Dice) {
			for (int i = 0; i < lResetItemList.Count; i++) {
				m_InEffectItemNo.Remove(lResetItemList[i]);
			}

			// This also undoes the map marks of the same user's panel effects, so a dice item
			// replaces them.
			UserTypeResetItem(userType);
			int leftTurns = 1;
			if (useItemNo == 100101) {
				leftTurns++;
			}
			m_InEffectItemNo.Add(new EffectInfo(useItemNo, leftTurns, userType));
			Debug.Log("BoardItemManager SetupShotDice ADD");
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.EffectListDump();

			UserBoardItemData serverItem = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(useItemNo);
			if (serverItem != null)
				serverItem.LeftTurn = leftTurns;

			return true;
		} else {
			if (lResetItemList.Count == 0)
				App.SingletonMonoBehaviour<GameSceneController>.Instance.SetShotDice(GameDefs.DiceType.Default, 1, 1);
			return false;
		}
	}
	/// <summary>
	/// Maps an item id to a dice type plus a First and Last value for SetShotDice. An id with no
	/// case, including 0, gives Default with 1 and 1.
	/// </summary>
	void SetDiceType(int useItemNo) {
		GameDefs.DiceType DiceType = GameDefs.DiceType.Default;
		int First = 1;
		int Last = 1;
		switch ((MasterBoarditemsDefine.ID)useItemNo) {
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_1:
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_2:
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_3:
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_4:
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_5:
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_6:
			// The fixed dice count their step from 100011. For example, an id 2 above it gives
			// Fixed1 + 2, First 1 and Last 3.
			DiceType = (GameDefs.DiceType)((int)GameDefs.DiceType.Fixed1 + (useItemNo - 100011));
			First = 1;
			Last = (useItemNo - 100011 + 1);
			break;

		// The range cases set only the type and First, leaving Last at 1.
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_1_3:
			DiceType = GameDefs.DiceType.Fixed1_3;
			First = 1;
			break;

		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_4_6:
			DiceType = GameDefs.DiceType.Fixed4_6;
			First = 1;
			break;

		// The double and add-one cases keep the Default type and pass their value in First, as 2
		// and 3.
		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_DOUBLE:
			First = 2;
			break;

		case MasterBoarditemsDefine.ID.BOARDITEM_DICE_ADD_1:
			First = 3;
			break;

		case MasterBoarditemsDefine.ID.BOARDITEM_LILIZABETH_DICE_1_3:
			DiceType = GameDefs.DiceType.Fixed1_3;
			First = 1;
			break;
		}
		App.SingletonMonoBehaviour<GameSceneController>.Instance.SetShotDice(DiceType, First, Last);
	}


	/// <summary>
	/// Starts a non-dice effect. The turn count is DurationTime plus addTurn, when DurationTime is
	/// not negative and addTurn is positive. The method clears the user's earlier effects, saves
	/// the count to the stored item and marks the map for items that draw on it.
	/// </summary>
	void SetupPanelEffect(int useItemNo, ItemUserType userType, int addTurn = 0) {
		MasterData.MasterBoardItemData MasterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(useItemNo);
		if (MasterItem != null) {
			int leftTurns = MasterItem.DurationTime;
			if (leftTurns >= 0 && addTurn > 0) {
				leftTurns += addTurn;
			}
			// Clearing first undoes the old effects' map marks, such as petit grids, before this
			// item draws its own.
			UserTypeResetItem(userType);
			m_InEffectItemNo.Add(new EffectInfo(useItemNo, leftTurns, userType));
			UserBoardItemData item = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(useItemNo);
			if (item != null)
				item.LeftTurn = leftTurns;
			
			App.Vector2i Position = App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition;
			switch ((MasterBoarditemsDefine.ID)useItemNo) {
			case MasterBoarditemsDefine.ID.BOARDITEM_ICE_MAKER:		// プチ赤
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetManyPetitGrid(MasterData.GridType.Red);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_DEAD_END:		// 道ふさぎ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetRoadClosedGrid(Position.x, Position.y, 1);
				// Runs as a coroutine on this object, so the server sends spread across frames
				// while play continues.
				StartCoroutine(RouteBlockSend());	// サーバーに通知
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_MAGIC_CLOCK:		// 頭からゴール
				App.SingletonMonoBehaviour<FieldMapController>.Instance.DistinationsVisible(false);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_HOOK:		// プチマゼンタ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetManyPetitGrid(MasterData.GridType.Magenta);
				break;
			
			// These ids change nothing on the map; their list entry is all they add.
			case (MasterBoarditemsDefine.ID)100103:
			case (MasterBoarditemsDefine.ID)100104:
			case (MasterBoarditemsDefine.ID)100105:
			case (MasterBoarditemsDefine.ID)100107:
			case (MasterBoarditemsDefine.ID)100108:
			case (MasterBoarditemsDefine.ID)100109:
			case (MasterBoarditemsDefine.ID)100111:
			case (MasterBoarditemsDefine.ID)100113:
			case (MasterBoarditemsDefine.ID)100115:
				break;
			}
		}
	}

	/// <summary>
	/// Shows the Processing indicator when one is available, then sends one route-block request per
	/// RoadClosed entry. Each request is awaited before the next one is sent, and the indicator is
	/// hidden at the end.
	/// </summary>
	IEnumerator RouteBlockSend() {
		MenuIndicator indicator = null;
		if (App.SingletonMonoBehaviour<MenuSysManager>.Instance != null) {
			indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();
			if (indicator != null) {
				indicator.Show(MenuIndicator.Types.Processing);
			}
		}

		for (int L_count = 0; L_count < App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.RoadClosed.Length; L_count++) {
			App.Vector2i item = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.RoadClosed[L_count];
			// Packs a grid into one id as x*1000 + y; for example, (12, 34) gives 12034. The id
			// stays distinct only while y is below 1000. An id of 0, as from (0, 0), is skipped.
			int mapID = (item.x * 1000 + item.y);
			if (mapID == 0)
				continue;

			// 道ふさぎの送信
			var requestData = new NetworkRequestRouteBlockSet(
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld,
				mapID);

			int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(requestData);

			// A handle of 0 is not waited on, and the loop moves straight to the next entry.
			if (handle != 0) {
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle)) {
					yield return null;
				}
			}
		}

		if (indicator != null) {
			indicator.Hide(MenuIndicator.Types.Processing);
		}
		yield return null;
	}

	/// <summary>
	/// Works like SetupPanelEffect, but the turn count comes from the server. The road-closed case
	/// only redraws the grid and does not start RouteBlockSend.
	/// </summary>
	void SetupPanelEffectFromAPI(int useItemNo, ItemUserType userType, int leftTurn) {
		MasterData.MasterBoardItemData MasterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(useItemNo);
		if (MasterItem != null) {
			UserTypeResetItem(userType);
			m_InEffectItemNo.Add(new EffectInfo(useItemNo, leftTurn, userType));
			Debug.Log("BoardItemManager SetupPanelEffectFromAPI ADD");

			UserBoardItemData item = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(useItemNo);
			if (item != null)
				item.LeftTurn = leftTurn;
			
			App.Vector2i Position = App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition;
			switch ((MasterBoarditemsDefine.ID)useItemNo) {
			case MasterBoarditemsDefine.ID.BOARDITEM_ICE_MAKER:		// プチ赤
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetManyPetitGrid(MasterData.GridType.Red);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_DEAD_END:		// 道ふさぎ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetRoadClosedGrid(Position.x, Position.y, 1);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_MAGIC_CLOCK:		// 頭からゴール
				App.SingletonMonoBehaviour<FieldMapController>.Instance.DistinationsVisible(false);
				break;

			case MasterBoarditemsDefine.ID.BOARDITEM_HOOK:		// プチマゼンタ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SetManyPetitGrid(MasterData.GridType.Magenta);
				break;
			
			case (MasterBoarditemsDefine.ID)100103:
			case (MasterBoarditemsDefine.ID)100104:
			case (MasterBoarditemsDefine.ID)100105:
			case (MasterBoarditemsDefine.ID)100107:
			case (MasterBoarditemsDefine.ID)100108:
			case (MasterBoarditemsDefine.ID)100109:
			case (MasterBoarditemsDefine.ID)100111:
			case (MasterBoarditemsDefine.ID)100113:
			case (MasterBoarditemsDefine.ID)100115:
				break;
			}
		}
	}

	/// <summary>
	/// Tells the ISugorokuSelectUseItemEvent receivers found through the "GameManager" and
	/// "GameSceneController" arguments to play the use of masterData.
	/// </summary>
	void PlayUsingAnimation(MasterData.MasterBoardItemData masterData) {
		if (masterData == null)
			return;

		GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectUseItemEvent>
			("GameManager", "GameSceneController", null,
			 (reciever, y) => reciever.OnUseItem(masterData));
	}

	/// <summary>
	/// Needs both arguments to be non-null. The profile's m_IsUserMoveItemFlag is set before the
	/// warp event carrying the chosen city is sent.
	/// </summary>
	void PlayUsingAnimationWarp(MasterData.MasterBoardItemData masterData, SelectCityData selectCity)
	{
		if (masterData == null)
			return;

		if (selectCity == null)
			return;

		// アイテム使用フラグON
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsUserMoveItemFlag = true;

		GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectUseWarpItemEvent>
			("GameManager", "GameSceneController", null,
			 (reciever, y) => reciever.OnUseWarpItem(selectCity));
	}

	/// <summary>
	/// Drops every effect and the current item without undoing any map marks, unlike GoalResetItem
	/// and UserTypeResetItem.
	/// </summary>
	public void ResetItem() {
		m_NowUseItemNo = 0;
		m_InEffectItemNo.Clear();
	}
	/// <summary>
	/// Ends the effects listed in the switch, whoever used them, and undoes their map marks.
	/// Entries for any other id stay in the list. ResetPetitGrid runs once for each matching petit
	/// entry.
	/// </summary>
	public void GoalResetItem() {
		m_NowUseItemNo = 0;

		// プチ
		List<EffectInfo> lResetItemList = new List<EffectInfo>();
		for (int count = 0; count < m_InEffectItemNo.Count; count++) {
			EffectInfo item = m_InEffectItemNo[count];
			switch (item.itemNo) {
			case (int)MasterBoarditemsDefine.ID.BOARDITEM_ICE_MAKER:		// プチ赤
				App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetPetitGrid();
				lResetItemList.Add(item);
				break;

			case (int)MasterBoarditemsDefine.ID.BOARDITEM_HOOK:		// プチマゼンタ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetPetitGrid();
				lResetItemList.Add(item);
				break;

			case 100101:
			case 100103:
			case 100104:
			case 100105:
			case 100109:
			case 100113:
				lResetItemList.Add(item);
				break;

			case (int)MasterBoarditemsDefine.ID.BOARDITEM_DEAD_END:		// 道ふさぎ
				App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetRoadClosedGrid();
				lResetItemList.Add(item);
				break;

			case (int)MasterBoarditemsDefine.ID.BOARDITEM_MAGIC_CLOCK:		// 頭からゴール
				App.SingletonMonoBehaviour<FieldMapController>.Instance.DistinationsVisible(true);
				lResetItemList.Add(item);
				break;
			}
		}

		for (int i = 0; i < lResetItemList.Count; i++) {
			m_InEffectItemNo.Remove(lResetItemList[i]);
		}
	}
	/// <summary>
	/// Removes every effect of one user type. Before removal it undoes the map mark of each of the
	/// four items that draw on the map.
	/// </summary>
	public void UserTypeResetItem(ItemUserType type) {
		List<EffectInfo> lResetItemList = new List<EffectInfo>();
		for (int count = 0; count < m_InEffectItemNo.Count; count++) {
			EffectInfo item = m_InEffectItemNo[count];
			if (item.userType == type) {
				switch (item.itemNo) {
				case (int)MasterBoarditemsDefine.ID.BOARDITEM_ICE_MAKER:		// プチ赤
					App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetPetitGrid();
					break;

				case (int)MasterBoarditemsDefine.ID.BOARDITEM_HOOK:		// プチマゼンタ
					App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetPetitGrid();
					break;

				case (int)MasterBoarditemsDefine.ID.BOARDITEM_DEAD_END:		// 道ふさぎ
					App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetRoadClosedGrid();
					break;

				case (int)MasterBoarditemsDefine.ID.BOARDITEM_MAGIC_CLOCK:		// 頭からゴール
					App.SingletonMonoBehaviour<FieldMapController>.Instance.DistinationsVisible(true);
					break;
				}
				lResetItemList.Add(item);
			}
		}
		for (int i = 0; i < lResetItemList.Count; i++) {
			m_InEffectItemNo.Remove(lResetItemList[i]);
		}
	}

	/// <summary>
	/// Clears the current item and removes effects whose leftTurns is exactly 0, so negative counts
	/// remain. In this class, only UpdatePanelEffectFromAPI changes leftTurns after an entry is
	/// created.
	/// </summary>
	public void UpdateItem() {
		m_NowUseItemNo = 0;
		m_InEffectItemNo.RemoveAll(info => info.leftTurns == 0);
    }

	/// <summary>
	/// Applies a turn count from the server, and the saved item always gets it. An item not yet in
	/// the list is added after clearing the user's effects, without drawing on the map. A known
	/// item has its count replaced, and a count of 0 undoes its map mark while the entry waits for
	/// UpdateItem.
	/// </summary>
	public void UpdatePanelEffectFromAPI(int useItemNo, ItemUserType userType, int leftTurn)
	{
		MasterData.MasterBoardItemData MasterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(useItemNo);
		if (MasterItem != null)
		{
			UserBoardItemData item = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(useItemNo);
			if (item != null)
				item.LeftTurn = leftTurn;

			int findEffIndex = m_InEffectItemNo.FindIndex(info => info.itemNo == useItemNo);
			if (findEffIndex < 0)
			{
				UserTypeResetItem(userType);
				m_InEffectItemNo.Add(new EffectInfo(useItemNo, leftTurn, userType));
			}
			else
			{
				// EffectInfo is a struct, so the copy is edited and written back. Changing edItem
				// alone would leave the list unchanged.
				EffectInfo edItem = m_InEffectItemNo[findEffIndex];
				edItem.leftTurns = leftTurn;
				m_InEffectItemNo[findEffIndex] = edItem;
				if (leftTurn == 0)
				{
					switch (edItem.itemNo) {
					case (int)MasterBoarditemsDefine.ID.BOARDITEM_ICE_MAKER:		// プチ赤
						App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetPetitGrid();
						break;
					
					case (int)MasterBoarditemsDefine.ID.BOARDITEM_HOOK:		// プチマゼンタ
						App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetPetitGrid();
						break;
					
					case (int)MasterBoarditemsDefine.ID.BOARDITEM_DEAD_END:		// 道ふさぎ
						App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetRoadClosedGrid();
						break;

					case (int)MasterBoarditemsDefine.ID.BOARDITEM_MAGIC_CLOCK:		// 頭からゴール
						App.SingletonMonoBehaviour<FieldMapController>.Instance.DistinationsVisible(true);
						break;
					}
				}
			}
		}
	}
	public int NowUseItem { get { return m_NowUseItemNo; } }
	/// <summary>
	/// Returns true if any entry for the id has a nonzero count, so a negative count also reads as
	/// active.
	/// </summary>
	public bool IsNowEffectItem(int itemId) {
        return m_InEffectItemNo.FindIndex(info => info.itemNo == itemId && info.leftTurns != 0) >= 0;
    }

	/// <summary>
	/// Reports whether an item may be used now, which is false while its effect has turns above 0.
	/// Items 100103 and 100022 block each other, as do 100104 and 100105; for example, asking for
	/// 100105 while 100104 has 2 turns gives false. Unlike IsNowEffectItem, a negative count does
	/// not block.
	/// </summary>
	public bool IsUseEffectItem(int itemId) {
		switch (itemId) {
		case 100103:
		case 100022:
			if (m_InEffectItemNo.FindIndex(info => info.itemNo == 100022 && info.leftTurns > 0) >= 0
				||m_InEffectItemNo.FindIndex(info => info.itemNo == 100103 && info.leftTurns > 0) >= 0)
				return false;
			return true;

		case 100104:
		case 100105:
			if (m_InEffectItemNo.FindIndex(info => info.itemNo == 100104 && info.leftTurns > 0) >= 0
				||m_InEffectItemNo.FindIndex(info => info.itemNo == 100105 && info.leftTurns > 0) >= 0)
				return false;
			return true;

		default:
			return m_InEffectItemNo.FindIndex(info => info.itemNo == itemId && info.leftTurns > 0) < 0;
		}
	}

	/// <summary>
	/// Returns the turns of the first entry for the id, capped at the master DurationTime. For
	/// example, 100101 stored with 2 turns and a DurationTime of 1 reports 1. It returns 0 with no
	/// entry, and the raw count with no master record.
	/// </summary>
	public int LeftTurnItem(int itemId) {
		int findIndex = m_InEffectItemNo.FindIndex(info => info.itemNo == itemId);
		if (findIndex < 0) {
			return 0;
		}
		MasterData.MasterBoardItemData MasterItem =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(itemId);
        if (MasterItem != null)
        {
			if (MasterItem.DurationTime >= m_InEffectItemNo[findIndex].leftTurns) {
				return m_InEffectItemNo[findIndex].leftTurns;
			} else {
            	return MasterItem.DurationTime;
			}
        }

		return m_InEffectItemNo[findIndex].leftTurns;
    }

	/// <summary>
	/// Each flag calls IsNowEffectItem on a fixed id, so it reads true whichever user type applied
	/// the item.
	/// </summary>
	public bool IsNowLilizabethItem { get { return IsNowEffectItem(100023); } }	// リリエル喧嘩

	public bool IsNowRedPanelItem { get { return IsNowEffectItem(100021); } }	// redpanel
	public bool IsNowBluePanelItem { get { return IsNowEffectItem(100022); } }	// 青パネル無効

	public bool IsReShotDiceItem { get { return IsNowEffectItem(100019); } }	// 精霊の祈り
	public bool IsDoubleNumItem { get { return IsNowEffectItem(100020); } }	// 祈り

	public bool IsHalfNumItem { get { return IsNowEffectItem(100101); } }		// ポルカ

	public bool IsAddRedPanelItem { get { return IsNowEffectItem(100102); } }		// プチクリスタル
	public bool IsDisableBluePanelItem { get { return IsNowEffectItem(100103); } }	// 目隠し

	public bool IsShopClosedItem { get { return IsNowEffectItem(100104); } }	// パラドックス

	public bool IsInflationItem { get { return IsNowEffectItem(100105); } }	// インフレ

	public bool IsLoadClosedItem { get { return IsNowEffectItem(100106); } }	// 道閉ざし
	public bool IsBargainItem { get { return IsNowEffectItem(100107); } }	// 半額

	public bool IsRewardUpItem { get { return IsNowEffectItem(100108); } }	// 店員はダイヤが好き

	public bool IsJustStopItem { get { return IsNowEffectItem(100109); } }	// ビザを剥奪

	public bool IsHideGoalItem { get { return IsNowEffectItem(100112); } }	// 時計の魔力

	public bool IsDisableBoaldItems { get { return IsNowEffectItem(100113); } }	// アイテムを任意に選択

	public bool IsChoicesHalfItems { get { return IsNowEffectItem(100115); } }	// アイテムを使えない

	public bool IsBlockPetitItem { get { return IsNowEffectItem(100114); } }		// フック
	/// <summary>
	/// Returns the ids of every effect in list order, including entries at 0 turns not yet removed
	/// and any repeated ids.
	/// </summary>
	public int[] GetEffectItems() {
		int[] items = new int[m_InEffectItemNo.Count];
		for (int i = 0; i < m_InEffectItemNo.Count; i++) {
			items[i] = m_InEffectItemNo[i].itemNo;
		}
		return items;
	}

	public int[] GetEffectItemsFromType(ItemUserType type) {
		List<int> items = new List<int>();
		for (int i = 0; i < m_InEffectItemNo.Count; i++) {
			if (m_InEffectItemNo[i].userType == type) {
				items.Add(m_InEffectItemNo[i].itemNo);
			}
		}
		return items.ToArray();
	}

	/// <summary>
	/// Returns the user of the first entry for the id. An absent id reports system, the same as a
	/// real system entry.
	/// </summary>
	public ItemUserType GetEffectItemUser(int itemId) {
		for (int i = 0; i < m_InEffectItemNo.Count; i++) {
			if (itemId == m_InEffectItemNo[i].itemNo) {
				return m_InEffectItemNo[i].userType;
			}
		}
		return ItemUserType.system;
	}

	/// <summary>
	/// Returns the id of the user type's first effect, or 0 when it has none.
	/// </summary>
	public int GetEffectItemIdFromUser(ItemUserType type) {
		for (int i = 0; i < m_InEffectItemNo.Count; i++) {
			if (type == m_InEffectItemNo[i].userType) {
				return m_InEffectItemNo[i].itemNo;
			}
		}
		return 0;
	}

	public void EffectListDump() {
	}
}
