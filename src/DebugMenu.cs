/*
 * A developer menu that changes live player data at runtime and is removed at Start when
 * App.Env.Product is set. Each page method calls Clear, then uses the base-class helpers
 * TextPrint, TextInput, TextLinkPrint and List to build text, input fields and clickable links,
 * and its links call other page methods to switch pages. Edits write straight into the
 * UserDataManager singleton's Profile, Items, Mission and Board data. The list pages give List a
 * row initializer that fetches the data array again for each row. Leaving the currency page also
 * starts a coroutine that sends the gem count in a network request, and Save asks UserDataManager
 * to save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using App;
using MasterData;
public partial class DebugMenu : DebugMenuBase
{
	/// <summary>
	/// Backing fields for the three public properties below; each starts at 0, and nothing else in
	/// this class reads or writes them.
	/// </summary>
	private int m_LilizabethEventId = 0;
	private int m_LuckyCardEventId = 0;
	private int m_LuckyCardInLilizabethEventId = 0;

	/// <summary>
	/// Plain get/set access to m_LilizabethEventId, with no checks on the value stored.
	/// </summary>
	public int DebugLilizabethForceEventId { get { return m_LilizabethEventId; } set { m_LilizabethEventId = value; } }
	public int DebugLuckCardForceEventId { get { return m_LuckyCardEventId; } set { m_LuckyCardEventId = value; } }
	public int DebugLuckCardOnLilizabethEventId { get { return m_LuckyCardInLilizabethEventId; } set { m_LuckyCardInLilizabethEventId = value; } }

	void Start()
	{
		// In product builds the whole menu object is destroyed; the return keeps FontSize and
		// TopMenuSetting from running on an object that is being removed.
		if (App.Env.Product)
		{
			Destroy(gameObject);
			return;
		}
		
		FontSize(36, 8);
		TopMenuSetting();
	}

	/// <summary>
	/// Builds the root page, whose links each call one page method, and also adds the Save and Exit
	/// links. Every sub-page returns here through its back link.
	/// </summary>
	private void TopMenuSetting()
	{
		Clear();

		TextPrint(0, 0, "Debug Menu");

		TextLinkPrint(2, 2, "玩家信息", () => { ProfileMenuSetting(); });
		TextLinkPrint(2, 3, "货币", () => { CurrencyMenuSetting(); });
		TextLinkPrint(2, 4, "街道装扮", () => { DecoMenuSetting(); });
		TextLinkPrint(2, 5, "道具", () => { ItemsMenuSetting(); });
		TextLinkPrint(2, 6, "結晶", () => { CrystalMenuSetting(); });

		TextLinkPrint(12, 2, "強制設定", () => { ForceSelectSetting(); });

		TextLinkPrint(12, 3, "強制移動", () => { ForcePlayerMove(); });

		TextLinkPrint(12, 4, "委托", () => { MissionMenuSetting(); });

		TextLinkPrint(2, 7, "TextCheck", () => { TextCheck(); });

		// Saves through UserDataManager right away, without leaving the menu, so edits from other
		// pages can be stored mid-session.
		TextLinkPrint(15, -2, "Save", () => { SingletonMonoBehaviour<UserDataManager>.Instance.SaveData(); });
		TextLinkPrint(3, -2, "Exit", () => { MenuHide(); });
	}

	/// <summary>
	/// Lets the player piece be placed on any grid cell. x and y start at the piece's current cell
	/// and are captured by the input fields, arrow links and move link, so all of them edit the
	/// same pair of values.
	/// </summary>
	private void ForcePlayerMove()
	{
		Clear();

		TextPrint(1, 0, "玩家移动");

		PlayerPiece player = GameObjectUtil.FindGameObjectComponent<PlayerPiece>("MyPlayer");
		// If no "MyPlayer" object has a PlayerPiece, only the title and back link are drawn.
		if (player != null)
		{
			GridPanel grid = player.GetGridPanel();
			int x = grid.Data.pos.x;
			int y = grid.Data.pos.y;

			TextPrint(2, 3, "X");
			// Typed text replaces x, while the arrows step x and then write it back into the field
			// so the field and the value stay in step.
			InputField infx = TextInput(11, 3, 4, x.ToString(), s => { x = int.Parse(s); });
			TextLinkPrint(10, 3, "▲", () => { x++; 		infx.text = x.ToString(); });
			TextLinkPrint(14, 3, "▼", () => { x--; 		infx.text = x.ToString(); });

			TextPrint(2, 4, "Y");
			InputField infy = TextInput(11, 4, 4, y.ToString(), s => { y = int.Parse(s); });
			TextLinkPrint(10, 4, "▲", () => { y++; 		infy.text = y.ToString(); });
			TextLinkPrint(14, 4, "▼", () => { y--; 		infy.text = y.ToString(); });
			TextLinkPrint(10, 5, "移動", () => 
			{
				// Nothing happens unless the target differs from the cell the piece was on when
				// the page was built. Example: the piece is at (3,4) and ▲ on X gives (4,4), so
				// the move runs.
				if (x != grid.Data.pos.x || y != grid.Data.pos.y)
				{
					GridPanel moveTarget = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetGrid(x, y);
					// GetGrid can return null for a cell it cannot resolve; the move and the saved
					// position are then both skipped.
					if(moveTarget != null)
					{
						player.PlayerForceMoveForDebug(moveTarget);
						// The board position in user data is set to the new cell after the piece
						// moves, so the stored position matches the cell that was applied.
						SingletonMonoBehaviour<UserDataManager>.Instance.Board.Position = new App.Vector2i(x, y);
					}
				}
			});
		}


		TextLinkPrint(2, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// Shows the profile fields. ID, name and maximum moves are shown as text only, while level,
	/// experience, remaining moves and world number can be changed.
	/// </summary>
	private void ProfileMenuSetting()
	{
		Clear();

		TextPrint(1, 0, "User Profile");

		TextPrint(2, 1, "ID");
		TextPrint(10, 1, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID);

		TextPrint(2, 2, "昵称");
		TextPrint(10, 2, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName);

		TextPrint(2, 3, "等级");
		{
			InputField inf = TextInput(11, 3, 3, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel.ToString(), s => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel = int.Parse(s); });
			TextLinkPrint(10, 3, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel++; 				inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel.ToString(); });
			// ▼ only decreases while the value is above 0, so the arrow cannot push the level
			// below 0. ▲ has no upper limit.
			TextLinkPrint(13, 3, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel--; 	inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel.ToString(); });
		}

		TextPrint(2, 4, "経験値");
		{
			InputField inf = TextInput(11, 4, 6, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp.ToString(), s => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp = int.Parse(s); });
			TextLinkPrint(10, 4, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp++; 				inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp.ToString(); });
			TextLinkPrint(14, 4, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp--; 	inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NowExp.ToString(); });
		}

		TextPrint(2, 5, "剩余移动次数");
		{
			int x = 11;
			int y = 5;
			// The move count goes through AddMoveNum and SubMoveNum instead of writing a field,
			// and it is shown as plain text with no input field, so the arrows are the only way to
			// change it here.
			int inc = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove;
			Text num = TextPrint(x, y, inc.ToString());
			TextLinkPrint(10, 5, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(1); 					num.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove.ToString(); });
			// SubMoveNum(1) is only called while NumMove is above 0. The label then reads NumMove
			// again, so it shows whatever value the profile ends up with.
			TextLinkPrint(13, 5, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SubMoveNum(1); 	num.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove.ToString(); });
		}

		TextPrint(2, 6, "最大移动次数");
		TextPrint(12, 6, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove.ToString());

		TextPrint(2, 7, "世界编号");
		{
			// The world number is shown as a Text that the arrows refresh. ▼ stops at 0.
			Text num = TextPrint(11, 7, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString());
			TextLinkPrint(10, 7, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld++; 				num.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString(); });
			TextLinkPrint(13, 7, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld--; 	num.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString(); });
		}

		TextLinkPrint(2, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// Edits the four currency amounts in the profile. Each uses the same pattern: a nine-wide
	/// input field, ▲ with no limit, and ▼ that stops at 0.
	/// </summary>
	private void CurrencyMenuSetting()
	{
		Clear();

		TextPrint(1, 0, "货币");

		TextPrint(2, 2, "凯蒂币");
		{
			InputField inf = TextInput(10, 2, 9, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin.ToString(), s => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = int.Parse(s); });
			TextLinkPrint(9, 2, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin++; 				inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin.ToString(); });
			TextLinkPrint(15, 2, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin--; 	inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin.ToString(); });
		}

		TextPrint(2, 3, "苹果");
		{
			InputField inf = TextInput(10, 3, 9, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple.ToString(), s => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple = int.Parse(s); });
			TextLinkPrint(9, 3, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple++; 				inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple.ToString(); });
			TextLinkPrint(15, 3, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple--; 	inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple.ToString(); });
		}

		TextPrint(2, 4, "凯蒂钻");
		{
			InputField inf = TextInput(10, 4, 9, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString(), s => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = int.Parse(s); });
			TextLinkPrint(9, 4, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem++; 				inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString(); });
			TextLinkPrint(15, 4, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem--; 	inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString(); });
		}

		TextPrint(2, 5, "好友");
		{
			InputField inf = TextInput(10, 5, 9, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint.ToString(), s => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint = int.Parse(s); });
			TextLinkPrint(9, 5, "▲", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint++; 				inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint.ToString(); });
			TextLinkPrint(15, 5, "▼", () => { if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint > 0) SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint--; 	inf.text = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint.ToString(); });
		}

		// The back link first starts CurrencyMenuSettingUpdate on this object, then rebuilds the
		// top page. The request is only sent on this exit, not on each edit.
		TextLinkPrint(2, -2, "返回", () => { StartCoroutine(CurrencyMenuSettingUpdate()); TopMenuSetting(); });
	}

	/// <summary>
	/// Sends the current m_Gem value as a NetworkRequestDebugGemSet and waits for it. A handle of 0
	/// is treated as nothing to wait on. Otherwise RequestIsDone is checked once per frame until it
	/// reports true.
	/// </summary>
	private IEnumerator CurrencyMenuSettingUpdate()
	{
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDebugGemSet(SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem));
		if (handle != 0)
		{
			while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Shows board items with a form to add an item by ID and count. itemId starts at 0 and itemCnt
	/// at 1, and both are changed only by their input fields.
	/// </summary>
	private void ItemsMenuSetting()
	{
		Clear();

		TextPrint(1, 0, "道具信息");
		
		// boardItems is read here only for its Length, which sets how many rows List creates. Each
		// row fetches the array again in ItemsMenuListContentInitializer.
		UserBoardItemData[] boardItems = SingletonMonoBehaviour<UserDataManager>.Instance.Items.BoardItemList;
		int itemId = 0;
		int itemCnt = 1;
		
		TextPrint(2, 2, "ID");
		TextInput(3, 2, 7, itemId.ToString(), s => { itemId = int.Parse(s); });
		TextPrint(8, 2, "個数");
		TextInput(10, 2, 5, itemCnt.ToString(), s => { itemCnt = int.Parse(s); });
		// After AddBoardItem the page rebuilds itself, so the row count is taken again from the
		// updated list.
		TextLinkPrint(14, 2, "追加", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(itemId, itemCnt); ItemsMenuSetting(); });

		List(2, 3, 0, -3, 1, boardItems.Length, ItemsMenuListContentInitializer);

		TextLinkPrint(2, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// Called by List once per row index. It shows the master ID, the name found through the item's
	/// master data and NameId, and an editable count in which ▼ stops at 0.
	/// </summary>
	public void ItemsMenuListContentInitializer(int index, RectTransform content)
	{
		UserBoardItemData[] items = SingletonMonoBehaviour<UserDataManager>.Instance.Items.BoardItemList;

		TextPrint(0, 0, items[index].MasterId.ToString(), 0, content);
		
		MasterBoardItemData data = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(items[index].MasterId);
		TextPrint(4, 0, SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, data.NameId), 0, content);
		// The closures capture items and index, so later edits go to the element that was in the
		// array when this row was built.
		InputField inf = TextInput(15, 0, 5, items[index].Num.ToString(), s => { items[index].Num = int.Parse(s); }, 0, content);
		TextLinkPrint(14, 0, "▲", () => { items[index].Num++; inf.text = items[index].Num.ToString(); }, 0, content);
		TextLinkPrint(18, 0, "▼", () => { if (items[index].Num > 0) items[index].Num--; inf.text = items[index].Num.ToString(); }, 0, content);
	}

	/// <summary>
	/// Shows decoration parts and adds one part with count 1 for the typed ID. The page then
	/// rebuilds, so the list grows by the new entry.
	/// </summary>
	private void DecoMenuSetting()
	{
		Clear();

		TextPrint(1, 0, "街道装扮信息");

		UserDecopartsData[] decoparts = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList();

		int itemId = 0;
		TextPrint(2, 1, "ID");
		TextInput(3, 1, 9, itemId.ToString(), s => { itemId = int.Parse(s); });
		TextLinkPrint(12, 1, "追加", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsData(itemId, 1); DecoMenuSetting(); });

		List(2, 2, 0, -3, 1, decoparts.Length, DecoMenuListContentInitializer);

		TextLinkPrint(2, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// Rows are drawn in reverse array order. index = Length - 1 - index maps a row index to an
	/// element, so with 5 parts, row 0 shows element 4 and row 4 shows element 0. The bounds check
	/// returns without drawing if the mapped index is out of range.
	/// </summary>
	public void DecoMenuListContentInitializer(int index, RectTransform content)
	{
		UserDecopartsData[] decoparts = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataAllList();
		index = decoparts.Length - 1 - index;
		if (index < 0 || decoparts.Length <= index)
		{
			return;
		}

		MasterDecopartsData data;
		TextPrint(0, 0, decoparts[index].MasterId.ToString(), 0, content);
		data = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(decoparts[index].MasterId);
		// If GetMasterDecopartsData finds no entry for the ID, a fixed placeholder label is shown
		// in place of the name.
		if (data != null)
		{
			TextPrint(5, 0, SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, data.NameId), 0, content);
		}
		else
		{
			TextPrint(5, 0, "不明", 0, content);
		}
	}

	/// <summary>
	/// Shows crystals in the same way as items: two unlabeled inputs hold the ID and count, and the
	/// add link rebuilds the page.
	/// </summary>
	private void CrystalMenuSetting()
	{
		Clear();

		TextPrint(1, 0, "結晶情報");

		UserCrystalData[] crystals = SingletonMonoBehaviour<UserDataManager>.Instance.Items.CrystalList;

		int itemId = 0;
		int itemCnt = 1;
		TextInput(2, 1, 7, itemId.ToString(), s => { itemId = int.Parse(s); });
		TextInput(12, 1, 5, itemCnt.ToString(), s => { itemCnt = int.Parse(s); });
		TextLinkPrint(17, 1, "追加", () => { SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(itemId, itemCnt); CrystalMenuSetting(); });

		List(2, 2, 0, -3, 1, crystals.Length, CrystalMenuListContentInitializer);

		TextLinkPrint(2, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// Builds one crystal row from CrystalList: ID, name taken through NameId, and an editable
	/// count where ▼ stops at 0.
	/// </summary>
	public void CrystalMenuListContentInitializer(int index, RectTransform content)
	{
		UserCrystalData[] crystals = SingletonMonoBehaviour<UserDataManager>.Instance.Items.CrystalList;

		TextPrint(0, 0, crystals[index].MasterId.ToString(), 0, content);

		MasterCrystalData data = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(crystals[index].MasterId);
		TextPrint(4, 0, SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, data.NameId), 0, content);
		InputField inf = TextInput(15, 0, 5, crystals[index].Num.ToString(), s => { crystals[index].Num = int.Parse(s); }, 0, content);
		TextLinkPrint(14, 0, "▲", () => { crystals[index].Num++; inf.text = crystals[index].Num.ToString(); }, 0, content);
		TextLinkPrint(18, 0, "▼", () => { if (crystals[index].Num > 0) crystals[index].Num--; inf.text = crystals[index].Num.ToString(); }, 0, content);
	}

	/// <summary>
	/// Sends a NetworkRequestDebugAllHarvest and waits until RequestIsDone is true for its handle.
	/// The wait is skipped when the handle is 0.
	/// </summary>
	private IEnumerator AllHarvestUpdate()
	{
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDebugAllHarvest());
		if (handle != 0)
		{
			while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
		}
		yield return null;
	}

	public void ForceActiveLillzabeth()
    {
	}

	public void IgnoreTutorial()
    {
	}

	/// <summary>
	/// Lists every user mission and offers two ways to add a mission by ID with a starting value.
	/// Both add links ignore IDs with no master mission data, then rebuild the page.
	/// </summary>
	private void MissionMenuSetting()
	{
		Clear();

		TextPrint(0, 0, "委托信息");

		UserMissionData.UserMissionInfo[] MissionList = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetAllList();

		int missionId = 0; int missionValue = 0;
		TextPrint(1, 1, "ID");
		TextInput(2, 1, 7, missionId.ToString(), s => { missionId = int.Parse(s); });
		TextPrint(7, 1, "達成値");
		TextInput(9, 1, 5, missionValue.ToString(), s => { missionValue = int.Parse(s); });

		TextLinkPrint(13, 1, "追加", () => 
		{
			MasterMissionData masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(missionId);
			if (masterData != null)
			{
				MissionFollowAdd(missionId, missionValue);
			}
			MissionMenuSetting();
		});

		// Passes limited = true, which makes MissionFollowAdd skip adding the earlier missions in
		// the same series.
		TextLinkPrint(16, 1, "単独追加", () => 
		{
			MasterMissionData masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(missionId);
			if (masterData != null)
			{
				MissionFollowAdd(missionId, missionValue, true);
			}
			MissionMenuSetting();
		});
		
		// Asks the mission data to draw the daily missions again. The page is not rebuilt, so the
		// list shown can be stale until the page is opened again.
		TextLinkPrint(5, -2, "每日委托", () => 
		{
			// 每日委托再抽
			SingletonMonoBehaviour<UserDataManager>.Instance.Mission.DebugRestartDailyMissionData();
		});

		List(1, 2, 0, -3, 1, MissionList.Length, MissionMenuListContentInitializer);

		TextLinkPrint(1, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// Adds the mission with missionValue and true as the third argument, and places a new map
	/// character when AppearCharacter is above 0. It then handles earlier missions depending on the
	/// ID's digits. Callers check that master data exists first, because masterData is dereferenced
	/// without a check.
	/// </summary>
	private void MissionFollowAdd(int missionId, int missionValue, bool limited = false)
	{
		SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionAdd(missionId, missionValue, true);

		MasterMissionData masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(missionId);
		if (masterData.AppearCharacter > 0)
		{
			SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(missionId);
			// Initialize runs after SetNewMapCharacter, so the controller is set up again with the
			// new character included.
			SingletonMonoBehaviour<MapCharacterController>.Instance.Initialize();
		}

		// step is the thousands digit of the last four digits. For example, 7119001 % 10000 =
		// 9001, and 9001 / 1000 = 9, so step is 9 and the method returns early.
		int step = missionId % 10000 / 1000;

		if (step == 9)
		{
			// 每日委托无労
			return;
		}

		// When limited is true nothing more is done. The else branch only runs for IDs whose value
		// divided by 10000 is 711, for example 7112005 / 10000 = 711.
		if (limited)
		{
		}
		else if (missionId / 10000 == 711)
		{
			// 全歷代委托提前除却
			for (int i = missionId - 1; i >= 7110001; i--)
			{
				// Walks downward from missionId - 1 to 7110001. For 7110003 the loop visits
				// 7110002 and then 7110001, and skips any ID with no master data.
				MasterMissionData clonemasterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(i);
				if (clonemasterData == null)
				{
					// 没有该委托，无須
					continue;
				}

				// A missing user record is first created with value 0, then fetched again, so the
				// three flags below always have a record to set.
				UserMissionData.UserMissionInfo userMission = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(i);
				if (userMission == null)
				{
					// 该委托没佔有，無領取
					SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionAdd(i, 0, false);
					userMission = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(i);
				}
				// Each earlier mission ends up cleared, rewarded and hidden.
				userMission.IsClear = true;
				userMission.IsRewardReceived = true;
				userMission.IsVisible = false;
			}
		}
	}

	/// <summary>
	/// Builds one mission row with an editable current value beside the target value, and three ●
	/// links. The links toggle visibility, cycle the clear state and cycle the marker state.
	/// </summary>
	public void MissionMenuListContentInitializer(int index, RectTransform content)
	{
		UserMissionData.UserMissionInfo[] Missions = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetAllList();

		TextPrint(0, 0, Missions[index].Id.ToString(), 0, content);

		InputField inf = TextInput(5, 0, 5, Missions[index].CurrentValue.ToString(), s => { Missions[index].CurrentValue = int.Parse(s); }, 0, content);
		TextPrint(8, 0, "/" + Missions[index].MasterData.TargetValue, 0, content);
		TextLinkPrint(4, 0, "▲", () => { Missions[index].CurrentValue++; inf.text = Missions[index].CurrentValue.ToString(); }, 0, content);
		TextLinkPrint(10, 0, "▼", () => { if (Missions[index].CurrentValue > 0) Missions[index].CurrentValue--; inf.text = Missions[index].CurrentValue.ToString(); }, 0, content);
		
		Text visible = TextPrint(12, 0, (Missions[index].IsVisible) ? "表示中" : "非表示", 0, content);
		TextLinkPrint(11, 0, "●", () => 
		{
			Missions[index].IsVisible = !Missions[index].IsVisible;
			visible.text = Missions[index].IsVisible ? "表示中" : "非表示";
		}, 0, content);
		
		Text clear = TextPrint(16, 0, (Missions[index].IsRewardReceived) ? "受領" : (Missions[index].IsClear) ? "達成" : "未達", 0, content);
		TextLinkPrint(15, 0, "●", () => 
		{
			// The clear state is encoded as 0, 1 or 2, with received ranking above cleared, and
			// then moved one step around a three-step cycle. n = 1 sets IsClear only, n = 2 sets
			// both flags, and n = 0 clears both. So a received mission (2) becomes (2 + 1) % 3 =
			// 0.
			int n = (Missions[index].IsRewardReceived) ? 2 : (Missions[index].IsClear) ? 1 : 0;
				n = (n + 1) % 3;
			Missions[index].IsClear = 1 <= n;
			Missions[index].IsRewardReceived = n == 2;
			clear.text = Missions[index].IsRewardReceived ? "受領" : Missions[index].IsClear ? "達成" : "未達";
		}, 0, content);
		
		Text mark = TextPrint(19, 0, (Missions[index].IsNew) ? "新規" : (Missions[index].IsNotice) ? "更新" : "(無)", 0, content);
		TextLinkPrint(18, 0, "●", () => 
		{
			// Same three-step cycle for the markers. n = 1 sets only IsNotice, n = 2 sets IsNotice
			// and IsNew, and n = 0 clears both. IsNew ranks highest when the current state is
			// read.
			int n = Missions[index].IsNew ? 2 : (Missions[index].IsNotice) ? 1 : 0;
				n = (n + 1) % 3;
			Missions[index].IsNotice = 1 <= n;
			Missions[index].IsNew = n == 2;
			mark.text = (Missions[index].IsNew) ? "新規" : (Missions[index].IsNotice) ? "更新" : "(無)";
		}, 0, content);
	}

	/// <summary>
	/// Plays a character message for a typed text ID. textID starts at 0 and is captured by the
	/// play link, so the link uses the last value typed.
	/// </summary>
	private void TextCheck()
	{
		Clear();

		TextPrint(0, 0, "文本检查");

		int textID = 0;
		TextInput(3, 1, 9, textID.ToString(), s => { textID = int.Parse(s); });
		TextLinkPrint(3, 2, "再生", () => { TextPlay(textID); });

		TextLinkPrint(1, -2, "返回", () => { TopMenuSetting(); });
	}

	/// <summary>
	/// The coroutine runs on this menu object, so it stops if the menu object is destroyed.
	/// </summary>
	private void TextPlay(int textID)
	{
		StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(textID));
	}
}
