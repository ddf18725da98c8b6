/*
 * Runs a full-screen shop for avatar outfit items. On opening, it fetches the shop lineup from the
 * server and drops items already in the user's wardrobe. It then sets up category tabs with New,
 * Sale or Limit icons and fills a scroll list for the current category. Tapping an entry toggles
 * it in the cart and on the preview avatar, either as a single item or as a whole series; a long
 * press opens a detail dialog. While m_IsListUpdating is set, the lineup request is running and
 * taps and buttons are ignored. A successful purchase in the cart dialog resets the cart and
 * preview, then reloads the lineup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MasterData;
using SoundControl;
using UnityEngine;
using UnityEngine.UI;

public class CordeShopFullWindow : MenuDialogBase
{
	[SerializeField]
	private UnityEngine.GameObject m_FullDialogHeaderRoot;

	[SerializeField]
	private UnityEngine.GameObject m_FullDialogHeaderPrefab;

	[SerializeField]
	private CordeAvatarPreview m_AvatarPreview;

	[SerializeField]
	private UnityEngine.GameObject m_CategoryTabRoot;

	[SerializeField]
	private CordeItemScroll m_Scroll;

	[SerializeField]
	private CordeShopCart m_MyCart;

	[SerializeField]
	private Text m_ListEmptyText;

	/// <summary>
	/// Num is filtered as a category of its own: LoadCordeDataList(Num) shows only entries whose
	/// Category is Num, and a tab whose type is Num gets no state icon.
	/// </summary>
	private AvatarDefs.Parts m_NowCategory = AvatarDefs.Parts.Num;

	/// <summary>
	/// Set once the open animation has finished, so OnOpenAnimEnd's setup runs only once;
	/// OnCloseButton does nothing until it is true.
	/// </summary>
	private bool m_IsOpen;

	private List<CordeItemData> m_CordeDataList;

	private CordeCategoryTab[] m_CategoryTabList;

	private MasterCordeShopItemsData[] m_ShopItemsLineup;

	private FullDialogHeaderController m_FullDialogHeaderController;

	/// <summary>
	/// True only while LoadShopLineupData waits on the network; tap, long press, close, purchase
	/// and wardrobe buttons check it first.
	/// </summary>
	private bool m_IsListUpdating;

	/// <summary>
	/// Filled by SetCustomParam from OpenParameter, shown in the banner slots and handed on to the
	/// cart dialog.
	/// </summary>
	private NWBannerGet.BannerInfo[] m_Banners;

	/// <summary>
	/// Banners are placed by index, so any banner beyond the number of slots is never shown.
	/// </summary>
	[SerializeField]
	private GameObject[] m_BannerDisplayObjects = new GameObject[2];

	protected override void Initialize()
	{
		base.Initialize();
		if (m_CategoryTabRoot != null)
		{
			// Tabs are gathered once from the root's children; CreateScrollList reuses this array
			// on every reload.
			this.m_CategoryTabList = this.m_CategoryTabRoot.GetComponentsInChildren<CordeCategoryTab>();
			CordeCategoryTab[] cTabList = this.m_CategoryTabList;
			foreach (CordeCategoryTab tab in cTabList)
			{
				tab.Initialize(true);
			}
		}
		if (m_MyCart != null)
		{
			// The cart calls back into this window when it clears all items or one item, so the
			// preview can take the matching parts off.
			m_MyCart.Initialize(RemoveWearingPartsAll, RemoveWearingParts);
		}
	}

	public override void Open(object arg)
	{
		base.Open(arg);
		CreateHeader();
		Color setColor = new Color(200f / 255f, 245f / 255f, 249f / 255f);
		Color eleColor = new Color(111f / 255f, 198f / 255f, 206f / 255f);
		// The fade colours are 0–255 channel values divided by 255.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, null, Color.white, setColor, eleColor, 0.5f);
	}

	public override void OnOpenAnimEnd()
	{
		if (!m_IsOpen)
		{
			base.OnOpenAnimEnd();
			if (m_AvatarPreview != null)
			{
				m_AvatarPreview.Initialize(null, false);
			}
			App.SingletonMonoBehaviour<SoundManager>.Instance.BgmPlay("BGM_menu_05", 0f);
			m_NowCategory = AvatarDefs.Parts.Num;
			// CreateScrollList runs only after the lineup has been loaded and m_CordeDataList has
			// been built.
			StartCoroutine(LoadShopLineupData(CreateScrollList));
			if (m_BannerDisplayObjects != null && m_BannerDisplayObjects.Length > 0)
			{
				if (m_Banners != null && m_Banners.Length > 0)
				{
					// Null banners are skipped, and the loop stops at the slot count. For example,
					// 3 banners with 2 slots show only the first two. Slots that get no banner
					// keep whatever active state they had.
					for (int i = 0; i < m_Banners.Length; i++)
					{
						if (m_Banners[i] != null)
						{
							if (i >= m_BannerDisplayObjects.Length)
							{
								break;
							}
							UIRawImageDownload com = m_BannerDisplayObjects[i].GetComponent<UIRawImageDownload>();
							if (com != null)
							{
								com.SetTextureURL(NetWorkURL.GetURLBaseImage() + m_Banners[i].image_path);
								m_BannerDisplayObjects[i].SetActive(true);
							}
						}
					}
				}
				else
				{
					// With no banners, every slot is hidden.
					for (int j = 0; j < m_BannerDisplayObjects.Length; j++)
					{
						m_BannerDisplayObjects[j].SetActive(false);
					}
				}
			}
			m_IsOpen = true;
			// The first-visit talk plays only when no tutorial is active and the profile reports
			// the CordeShop first-info status; flag index 3 is then set and saved.
			if (!App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.CordeShop))
			{
				StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(600301));
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[3] = true;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
			}
		}
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		OpenParameter param = arg as OpenParameter;
		if (param != null)
		{
			m_Banners = param.Banners;
		}
	}

	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnCloseButton();
	}

	public override object Close()
	{
		base.Close();
		// Frees the downloaded banner textures, reading the component from every slot.
		for (int i = 0; i < m_BannerDisplayObjects.Length; i++)
		{
			UIRawImageDownload com = m_BannerDisplayObjects[i].GetComponent<UIRawImageDownload>();
			if (com != null)
			{
				com.ReleaseRawImage();
			}
		}
		return null;
	}

	private void CreateHeader()
	{
		if (!(m_FullDialogHeaderRoot == null) && !(m_FullDialogHeaderPrefab == null))
		{
			GameObject obj = UnityEngine.Object.Instantiate(this.m_FullDialogHeaderPrefab);
			// Assigning transform.parent keeps the world transform, so the prefab's local position
			// and scale are captured and reapplied after parenting.
			Vector3 prePos = obj.transform.localPosition;
			Vector3 preScale = obj.transform.localScale;
			obj.transform.parent = this.m_FullDialogHeaderRoot.transform;
			obj.transform.localPosition = prePos;
			obj.transform.localScale = preScale;
			this.m_FullDialogHeaderController = obj.GetComponent<FullDialogHeaderController>();
			if (this.m_FullDialogHeaderController != null)
			{
				this.m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.KISEKAESHOP, OnCloseButton, true);
				this.m_FullDialogHeaderController.SetVisibleParts(true, true, true);
			}
		}
	}

	/// <summary>
	/// For each tab, the state is set in the order Limit, Sale, New, so later checks overwrite
	/// earlier ones and New outranks Sale, which outranks Limit. A category with sale and limited
	/// entries but no new ones shows Sale.
	/// </summary>
	private void CreateScrollList()
	{
		CordeCategoryTab[] cTabList = this.m_CategoryTabList;
		foreach (CordeCategoryTab tab in cTabList)
		{
			bool isNew = false;
			bool isSale = false;
			bool isLimit = false;
			CordeCategoryTab.State state = CordeCategoryTab.State.None;
			if (tab.CategoryType != AvatarDefs.Parts.Num)
			{
				isNew = this.m_CordeDataList.Any((CordeItemData data) => data.Category == tab.CategoryType && data.IsNew);
				isSale = this.m_CordeDataList.Any((CordeItemData data) => data.Category == tab.CategoryType && data.IsSale);
				isLimit = this.m_CordeDataList.Any((CordeItemData data) => data.Category == tab.CategoryType && data.IsLimited);
				if (isLimit)
				{
					state = CordeCategoryTab.State.Limit;
				}
				if (isSale)
				{
					state = CordeCategoryTab.State.Sale;
				}
				if (isNew)
				{
					state = CordeCategoryTab.State.New;
				}
			}
			// A tab click calls LoadCordeDataList with that tab's category.
			tab.Setup(LoadCordeDataList, isNew);
			tab.StateIconSetting(state);
		}
		// Refills the list for the category that was showing before the rebuild.
		LoadCordeDataList(m_NowCategory);
	}

	/// <summary>
	/// Loads the lineup, then rebuilds m_CordeDataList from it and finally calls endCallback. On a
	/// failed response or a nonzero result code, the lineup becomes empty, so the list and tabs
	/// come out empty.
	/// </summary>
	private IEnumerator LoadShopLineupData(Action endCallback = null)
	{
		m_IsListUpdating = true;
		int reqAPIID = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCordeShopListGet());
		// A request id of 0 skips the wait and keeps whatever lineup the previous load stored.
		if (reqAPIID != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(reqAPIID))
			{
				yield return null;
			}
			NetworkRequestCordeShopListGet request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(reqAPIID) as NetworkRequestCordeShopListGet;
			if (request != null && request.response.result_code == 0)
			{
				m_ShopItemsLineup = request.response.items_list;
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(reqAPIID);
			}
			else
			{
				UnityEngine.Debug.Log("ListGetFail");
				m_ShopItemsLineup = new MasterCordeShopItemsData[0];
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(reqAPIID);
			}
			if (request != null)
			{
				request.Destroy();
			}
		}
		// The flag is cleared before the list is rebuilt; the rebuild runs synchronously, so no
		// input can land in between.
		m_IsListUpdating = false;
		m_CordeDataList = new List<CordeItemData>();
		UserAvatarItemData[] wardrobeDataList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsWardrobeDataList();
		MasterCordeShopItemsData[] shopItemsLineup = m_ShopItemsLineup;
		foreach (MasterCordeShopItemsData item3 in shopItemsLineup)
		{
			MasterCordeShopItemsData item2 = item3;
			// Items already in the wardrobe are left out, so the list holds only items the user
			// does not own.
			if (!wardrobeDataList.Any((UserAvatarItemData corde) => corde.MasterId == item2.Id))
			{
				// Each entry carries this window's tap, long-press and series-lookup callbacks.
				CordeItemData data = new CordeItemData(item2, CordeSelectAction, CordeLongPressAction, GetSeriseDataList);
				m_CordeDataList.Add(data);
			}
		}
		if (endCallback != null)
		{
			endCallback();
		}
		yield return null;
	}

	private IEnumerator LoadCordeDataCoroutine(CordeItemData[] dataList)
	{
		if (m_Scroll != null)
		{
			// Resets the scroll to the top and waits one frame before loading the new entries.
			m_Scroll.SetScrollbarValue(0f);
			yield return null;
			// IsSelectingCorde is handed over for both predicate parameters.
			m_Scroll.LoadData(dataList, IsSelectingCorde, IsSelectingCorde);
		}
		if (m_ListEmptyText != null)
		{
			// The empty-list text shows only when the chosen category has no entries.
			m_ListEmptyText.gameObject.SetActive(dataList.Length <= 0);
		}
		yield break;
	}

	private void LoadCordeDataList(AvatarDefs.Parts partsId)
	{
		// Does nothing until the first lineup load has built the list.
		if (m_CordeDataList == null)
		{
			return;
		}
		if (partsId == AvatarDefs.Parts.Num)
		{
			CordeItemData[] dataList = (from item in m_CordeDataList
				where item.Category == AvatarDefs.Parts.Num
				select item).ToArray();
			StartCoroutine(LoadCordeDataCoroutine(dataList));
		}
		else
		{
			CordeItemData[] dataList2 = (from data in m_CordeDataList
				where data.Category == partsId
				select data).ToArray();
			StartCoroutine(LoadCordeDataCoroutine(dataList2));
		}
		// Remembered so CreateScrollList and the post-purchase reload show the same category
		// again.
		m_NowCategory = partsId;
	}

	/// <summary>
	/// Toggles a tapped entry. A single item that is already in the cart is removed and taken off
	/// the preview. Otherwise it is worn, possibly replacing the preview's item in the same
	/// category. A series entry is handled as a whole: all of its unowned parts are added, or all
	/// are removed.
	/// </summary>
	private void CordeSelectAction(CordeItemData setData)
	{
		if (!m_IsListUpdating && setData != null)
		{
			if (setData.ItemType == MasterCordeShopItemsData.ItemType.Single)
			{
				if (m_MyCart.IsContain(setData.Id))
				{
					m_MyCart.SubItem(setData.Id);
					if (m_AvatarPreview.IsWearingCorde(setData.Id))
					{
						m_AvatarPreview.SetCorde(setData.Id, 0, true);
					}
					return;
				}
				MasterCordeData targetData = m_AvatarPreview.GetSameCategoryData(setData.CordeData.CategoryId);
				bool flag = false;
				if (targetData != null)
				{
					int count = 0;
					// Counts the worn item's reject categories, ignoring 0 and Face. For example,
					// rejects of {0, Face, A, B} give a count of 2.
					for (int i = 0; i < targetData.RejectCategoryId.Length; i++)
					{
						if (targetData.RejectCategoryId[i] != 0 && targetData.RejectCategoryId[i] != AvatarDefs.Parts.Face)
						{
							count++;
						}
					}
					// When the worn item rejects two or more other categories and differs from the
					// tapped one, it is passed as the item to take off.
					flag = targetData != null && count >= 2;
					if (flag)
					{
						flag = ((targetData.Id != setData.CordeData.Id) ? true : false);
					}
				}
				if (flag || CordeUtility.IsRemoveMultipleParts(m_AvatarPreview, setData.CordeData))
				{
					CordeSelect(targetData, setData.CordeData);
				}
				else
				{
					CordeSelect(null, setData.CordeData);
				}
			}
			else
			{
				UserAvatarItemData[] wardrobe = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsWardrobeDataList();
				// targetCount counts series parts the user does not own, and itemCount counts how
				// many of those are already in the cart. For example, 4 parts with 1 owned and 2
				// in the cart give 3 and 2, so one free cart slot is needed.
				int itemCount = 0;
				int targetCount = 0;
				int[] categoryElementId = setData.SeriseData.CategoryElementId;
				foreach (int id in categoryElementId)
				{
					if (id > 0 && !wardrobe.Any((UserAvatarItemData corde) => corde.MasterId == id))
					{
						targetCount++;
						if (m_MyCart.IsContain(id))
						{
							itemCount++;
						}
					}
				}
				if (!m_MyCart.CanAddItems(targetCount - itemCount))
				{
					OpenCartFullWindow();
					return;
				}
				// If every unowned part is already in the cart, the tap removes them all from the
				// preview and the cart. This branch is also taken when every part is owned (0 >=
				// 0), and then nothing changes.
				if (itemCount >= targetCount)
				{
					int[] categoryElementId2 = setData.SeriseData.CategoryElementId;
					foreach (int cordeId in categoryElementId2)
					{
						if (cordeId <= 0 || wardrobe.Any((UserAvatarItemData corde) => corde.MasterId == cordeId))
						{
							continue;
						}
						MasterCordeData masterData2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(cordeId);
						m_AvatarPreview.SetCorde(masterData2.Id, 0, false);
						m_MyCart.SubItem(masterData2.Id);
					}
					return;
				}
				else
				{
					int[] categoryElementId3 = setData.SeriseData.CategoryElementId;
					foreach (int id2 in categoryElementId3)
					{
						if (id2 <= 0 || wardrobe.Any((UserAvatarItemData corde) => corde.MasterId == id2))
						{
							continue;
						}
						MasterCordeData masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(id2);
						MasterCordeData targetData2 = m_AvatarPreview.GetSameCategoryData(masterData.CategoryId);
						int targetId = 0;
						if (targetData2 != null)
						{
							targetId = targetData2.Id;
						}
						// Parts already in the cart are only put on the preview if not worn. The
						// others go through CordeSelect without a motion, so that a single motion
						// plays at the end.
						if (m_MyCart.IsContain(masterData.Id))
						{
							if (!m_AvatarPreview.IsWearingCorde(masterData.Id))
							{
								m_AvatarPreview.SetCorde(targetId, id2, false);
							}
						}
						else
						{
							CordeSelect(targetData2, masterData, false);
						}
					}
				}
				m_AvatarPreview.PlayWearingMotion();
			}
		}
	}

	/// <summary>
	/// The preview is hidden while the detail dialog is open and shown again when that dialog
	/// closes.
	/// </summary>
	private void CordeLongPressAction(CordeItemData data)
	{
		if (!m_IsListUpdating)
		{
			if (m_AvatarPreview != null)
			{
				m_AvatarPreview.SetActive(false);
			}
			CordeShopItemDetailWindow.OpenParameter param = new CordeShopItemDetailWindow.OpenParameter();
			param.CordeData = data;
			DialogParameter.OpenParameter openPrm = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
			MenuDialogManager.OnDialogClose onClose = delegate
			{
				if (m_AvatarPreview != null)
				{
					m_AvatarPreview.SetActive(true);
				}
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeShopItemDetail, onClose, openPrm);
		}
	}

	/// <summary>
	/// Returns null for an unknown series. For each positive part id, it returns the shop entry, or
	/// a plain single-item entry when the part is not in the list (for example, because it is
	/// already owned).
	/// </summary>
	private CordeItemData[] GetSeriseDataList(int seriseId)
	{
		MasterCordeSerieseData serise = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeSerieseData(seriseId);
		if (serise == null)
		{
			return null;
		}
		List<CordeItemData> list = new List<CordeItemData>();
		for (int i = 0; i < serise.CategoryElementId.Length; i++)
		{
			if (serise.CategoryElementId[i] > 0)
			{
				CordeItemData data = m_CordeDataList.FirstOrDefault((CordeItemData item) => item.Id == serise.CategoryElementId[i]);
				if (data != null)
				{
					list.Add(data);
				}
				else
				{
					list.Add(new CordeItemData(serise.CategoryElementId[i], null, null, 0, MasterCordeShopItemsData.ItemType.Single));
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Toggles one item on the preview and in the cart. If the item is already selected, it is
	/// removed from the cart and taken off the preview with no motion. If the cart is full, the
	/// cart-full dialog opens and nothing changes. Otherwise, the item's shop entry is added to the
	/// cart. In the add case, the preview then swaps removeId for setId; a 0 id on either side
	/// means nothing is taken off or nothing is put on. The scroll items are refreshed afterwards.
	/// </summary>
	private void CordeSelect(MasterCordeData removeData, MasterCordeData setData, bool playMotion = true)
	{
		int removeId = 0;
		int setId = 0;
		if (removeData != null)
		{
			removeId = removeData.Id;
		}
		if (setData != null)
		{
			setId = setData.Id;
			for (int i = 0; i < m_ShopItemsLineup.Length && m_ShopItemsLineup[i].Id != setId; i++)
			{
			}
		}
		if (IsSelectingCorde(setId))
		{
			m_MyCart.SubItem(setId);
			removeId = setId;
			setId = 0;
			playMotion = false;
		}
		else if (m_MyCart.IsFull())
		{
			if (!IsSelectingCorde(setId))
			{
				OpenCartFullWindow();
				return;
			}
		}
		else if (m_CordeDataList.Any((CordeItemData item) => item.Id == setId))
		{
			CordeItemData data = m_CordeDataList.First((CordeItemData item) => item.Id == setId);
			m_MyCart.AddItem(data);
		}
		m_AvatarPreview.SetCorde(removeId, setId, playMotion);
		DispDataUpdate();
	}

	/// <summary>
	/// An id that is not in the shop list counts as not selected. A series entry counts as selected
	/// only when every part with a positive price is in the cart. A single entry is matched against
	/// the cart's selections.
	/// </summary>
	private bool IsSelectingCorde(int cordeId)
	{
		CordeItemData data = m_CordeDataList.FirstOrDefault((CordeItemData item) => item.Id == cordeId);
		if (data == null)
		{
			return false;
		}
		if (data.SeriseData != null)
		{
			CordeItemData[] seriseDataList = data.GetSeriseDataList(data.Id);
			foreach (CordeItemData seriseData in seriseDataList)
			{
				if (seriseData.Price > 0 && !m_MyCart.IsContain(seriseData.Id))
				{
					return false;
				}
			}
			return true;
		}
		for (int i = 0; i < m_MyCart.SelectDataList.Count; i++)
		{
			if (m_MyCart.SelectDataList[i].CordeData.Id == cordeId)
			{
				return true;
			}
		}
		return false;
	}

	private void RemoveWearingPartsAll()
	{
		// Called when the cart is cleared; the preview is reset to wear no shop items.
		m_AvatarPreview.Initialize(null, false);
		DispDataUpdate();
	}

	private void RemoveWearingParts(int cordeId)
	{
		// Called when one cart item is removed; the item is taken off the preview only if it is
		// worn.
		if (m_AvatarPreview.IsWearingCorde(cordeId))
		{
			m_AvatarPreview.SetCorde(cordeId, 0, false);
		}
		DispDataUpdate();
	}

	private void DispDataUpdate()
	{
		if (m_Scroll != null)
		{
			m_Scroll.UpdateItems();
		}
	}

	private void OpenCartFullWindow()
	{
		// The button label is global text 103; the title and message are fixed strings.
		MenuDialogDecide.OpenParameter yesParam = new MenuDialogDecide.OpenParameter();
		yesParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
		string title = "购物车上限";
		string message = "购物车内的换装道具已满，请选择购买\n或清理道具后再次尝试。\n";
		DialogParameter.OpenParameter openPrm = new DialogParameter.OpenParameter(title, message, null, yesParam);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openPrm);
	}

	/// <summary>
	/// Passes the cart dialog an array copy of the current selections plus the banners, and hides
	/// the preview while the cart dialog is open. On an Ok result, the cart is emptied, the preview
	/// is reset and the lineup is reloaded against the wardrobe. After that, the tabs and list are
	/// rebuilt.
	/// </summary>
	private void OpenCartWindow()
	{
		CordeShopCartWindow.OpenParameter param = new CordeShopCartWindow.OpenParameter();
		param.ItemDataList = m_MyCart.SelectDataList.ToArray();
		param.BannerList = m_Banners;
		DialogParameter.OpenParameter openPrm = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
		MenuDialogManager.OnDialogClose onClose = delegate(object arg)
		{
			m_AvatarPreview.SetActive(true);
			DialogParameter.CloseParameter closePrm2 = arg as DialogParameter.CloseParameter;
			if (closePrm2 != null && closePrm2.Result == DialogParameter.ResultType.Ok)
			{
				m_MyCart.Reset();
				m_AvatarPreview.Initialize(null, false);
				Action callback = delegate
				{
					CreateScrollList();
					LoadCordeDataList(m_NowCategory);
				};
				StartCoroutine(LoadShopLineupData(callback));
			}
		};
		m_AvatarPreview.SetActive(false);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeShopCart, onClose, openPrm);
	}

	private void OnCloseButton()
	{
		// Ignored while the lineup is loading or before the open animation has finished.
		// Otherwise, it closes the dialog, fades out the backdrop and restores touch and the
		// default music if a game scene exists.
		if (!m_IsListUpdating && m_IsOpen)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
			App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(false, 0.5f);
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
			}
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangetoDefaultBGM();
			}
		}
	}

	public void OnCordeWindowButton()
	{
		if (!m_IsListUpdating)
		{
			CordeWindowFullDialog.OpenParameter param = new CordeWindowFullDialog.OpenParameter();
			DialogParameter.OpenParameter openPrm = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param);
			// Every dialog is destroyed, this one included, before the CordeFull dialog opens.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.DestroyAllDialog();
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeFull, null, openPrm, false);
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangetoDefaultBGM();
			}
		}
	}

	public void OnPurchaseButton()
	{
		if (!m_IsListUpdating)
		{
			OpenCartWindow();
		}
	}

    /// <summary>
    /// Passed to Open; only Banners is read, in SetCustomParam.
    /// </summary>
    public class OpenParameter
    {
        public NWBannerGet.BannerInfo[] Banners;
    }
}
