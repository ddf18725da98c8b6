/*
 * Shows one page of presents as a full-screen dialog: SetCustomParam takes the initial page and
 * its page numbers, OnOpenAnimEnd loads them into PresentBoxScroll once, and UpdateListData later
 * fetches pages from the server. A click on a receivable item sends a single receive request,
 * other items open a warning or over-limit dialog, and the all-get button claims every receivable
 * item on the page before showing a summary dialog. m_IsPlaying is shared by these flows and
 * blocks clicks, paging and closing until each request or dialog ends. Closing reloads
 * decoration-part data first when such rewards were received.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class PresentBoxFullWindow : MenuDialogBase
{
	//遷移時に渡してもらう引数を格納するクラス
	public class OpenParameter
	{
		public PresentItemData[] PresentDataList;
		/// <summary>
		/// May arrive larger than TotalPageNum; SetCustomParam then raises TotalPageNum to match,
		/// changing this object itself.
		/// </summary>
		public int NowPageNum;
		public int TotalPageNum;
	}

	[SerializeField]
	private GameObject m_FullDialogHeaderRoot;
	[SerializeField]
	private GameObject m_FullDialogHeaderPrefab;
	[SerializeField]
	private Text m_NonPresentText;
	[SerializeField]
	private Text m_PageNumText;
	[SerializeField]
	private PresentBoxScroll m_Scroll;
	[SerializeField]
	private MultiButton m_AllGetButton;
	[SerializeField]
	private Button m_BeforePageButton;
	[SerializeField]
	private Button m_NextPageButton;

	/// <summary>
	/// Holds only the page currently shown; UpdateListData clears and refills it, and lookups by
	/// PresentId search only this page.
	/// </summary>
	private List<PresentItemData> m_ItemDataList;
	private int m_NowPage = 1;		//現在のページ数
	private int m_TotalPage = 1;	//全体のページ数
	/// <summary>
	/// Set when either receive flow gets a decoration-part reward; CloseFlow then reloads
	/// decoration data before closing.
	/// </summary>
	private bool m_CallDecoListUpdate = false;
	/// <summary>
	/// Makes OnOpenAnimEnd load the list only the first time it runs.
	/// </summary>
	private bool m_IsOpen;
	/// <summary>
	/// Set by CloseFlow so repeated close requests start only one close sequence.
	/// </summary>
	private bool m_IsClosing;
	/// <summary>
	/// Also set by the warning dialogs and by page reloads, and cleared when their request or
	/// dialog ends.
	/// </summary>
	private bool m_IsPlaying;//受け取り中はボタン操作不可

	private FullDialogHeaderController m_FullDialogHeaderController;

	public override void Open(object arg)
	{
		base.Open(arg);

		// Clears the flags that gate clicks and closing, and forgets decoration rewards from any
		// earlier opening.
		m_CallDecoListUpdate = false;
		m_IsClosing = false;
		m_IsPlaying = false;

		CreateHeader();

		GameMenuController gameMenuController = App.SingletonMonoBehaviour<GameMenuController>.Instance;
		// Fades the full-screen background in over 0.5 seconds; CloseFlow fades it out with the
		// same duration.
		gameMenuController.FullScreenImageSetFade(true,0.5f);
	}

	public override object Close()
	{
		base.Close();
		return null;
	}

	//アニメ終了時に呼ばれる
	public override void OnOpenAnimEnd()
	{
		// Guarded so the scroll is loaded only on the first open-animation end.
		if(m_IsOpen == true) return;

		base.OnOpenAnimEnd();

		// Refreshes the empty-page text and mailbox notice count, then hands the page to the
		// scroll with ItemClickAction as the click handler of every present.
		DispNonPresentText(m_ItemDataList.Count);

		//リスト表示処理
		m_Scroll.LoadData(m_ItemDataList.ToArray(), ItemClickAction);

		m_IsOpen = true;
	}

	//画面が開いたあとにパラメータが必要な処理を書く

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		//引数からパラメータを取得
		OpenParameter customParam = arg as OpenParameter;

		// Without an OpenParameter, the list, page text and buttons are left untouched.
		if(customParam == null) return;

		m_ItemDataList = new List<PresentItemData>();
		m_ItemDataList = customParam.PresentDataList.ToList();

		DispNonPresentText(m_ItemDataList.Count);

		if(m_PageNumText != null)
		{
			// Example: NowPageNum 3 with TotalPageNum 2 is shown as "3/3".
			if(customParam.NowPageNum > customParam.TotalPageNum)
			{
				customParam.TotalPageNum = customParam.NowPageNum;
			}
			m_PageNumText.text = customParam.NowPageNum + "/" + customParam.TotalPageNum;
		}

		if(m_AllGetButton != null)
		{
			// The all-get button's component is enabled only if some entry on this page has Status
			// 1.
			bool haveReceiveItem = m_ItemDataList.Count(item => item.Status == 1) > 0;
			m_AllGetButton.enabled = haveReceiveItem;
		}

		if(m_BeforePageButton != null)
		{
			// Both page buttons work only with more than one page; paging wraps around, so neither
			// depends on the current page.
			m_BeforePageButton.interactable = 1 < customParam.TotalPageNum;
		}

		if(m_NextPageButton != null)
		{
			m_NextPageButton.interactable = 1 < customParam.TotalPageNum;
		}

		// Stored for the page buttons and for reloading the same page after a receive.
		m_NowPage = customParam.NowPageNum;
		m_TotalPage = customParam.TotalPageNum;
	}

	//アンドロイドバックキー
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnCloseButton();
	}

	private void CreateHeader()
	{
		if(m_FullDialogHeaderRoot == null || m_FullDialogHeaderPrefab == null)
		{
			return;
		}

		GameObject fullDialogHeaderObj = Instantiate(m_FullDialogHeaderPrefab);
		// Local position and scale are read before reparenting because assigning transform.parent
		// keeps the world transform and would change them; restoring them keeps the prefab's
		// layout under the root.
		Vector3 defaultPosition = fullDialogHeaderObj.transform.localPosition;
		Vector3 defaultScale = fullDialogHeaderObj.transform.localScale;
		fullDialogHeaderObj.transform.parent = m_FullDialogHeaderRoot.transform;
		fullDialogHeaderObj.transform.localPosition = defaultPosition;
		fullDialogHeaderObj.transform.localScale = defaultScale;

		m_FullDialogHeaderController = fullDialogHeaderObj.GetComponent<FullDialogHeaderController>();

		if(m_FullDialogHeaderController != null)
		{
			// The header's close callback is OnCloseButton, so closing from the header obeys the
			// same m_IsPlaying and m_IsClosing guards.
			m_FullDialogHeaderController.Setup(
				FullDialogHeaderController.SelectType.PRESENT,
				OnCloseButton,
				false
			);
			m_FullDialogHeaderController.SetVisibleParts(true, true, true);
		}
	}

	//アイテムクリック時のアクション
	private void ItemClickAction(PresentItemData data)
	{
		if(data == null || m_IsPlaying == true) return;

		// Status 1 entries are claimed at once; any other status opens a dialog instead, which for
		// Status 2 is the over-limit confirmation.
		if(data.Status != 1)
		{
			OpenWarningWindow(data);
		}
		else
		{
			ItemReceive(data.PresentId);
		}
	}

	//個別受け取り処理
	private void ItemReceive(int id)
	{
		List<PresentItemData> dataList = m_ItemDataList;
		// Searches the current page only; an id not found there is ignored.
		PresentItemData itemData = dataList.FirstOrDefault(item => item.PresentId == id);

		if(itemData == null) return;

		StartCoroutine(ItemReceiveCoroutine(itemData));
	}

	//個別受け取り処理
	private IEnumerator ItemReceiveCoroutine(PresentItemData presentData)
	{
		// Returns at once if another flow holds m_IsPlaying, so only one receive request runs at a
		// time.
		if(m_IsPlaying == true) yield break;
		m_IsPlaying = true;

		bool isSuccess = true;

		//送信リクエストセット
		var sendIdList = new List<int>();
		// The request carries one id; a handle of 0 means no request was issued, and then only the
		// flag is cleared.
		sendIdList.Add(presentData.PresentId);

		//リクエスト
		var handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(
			new NetworkRequestPresentReceive(sendIdList.ToArray()));

		//リクエストがあった場合だけ
		if(handle != 0)
		{
			//データの受け取りを待つ
			while(App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) yield return null;

			// RequestIsDone is polled once per frame; a result_code of 0 counts as success, and
			// the handle is destroyed on both outcomes.
			NetworkRequestPresentReceive res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestPresentReceive;

			if(res != null && res.response.result_code == 0)
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				// Adds the reward to local user data directly, casting Category to
				// GameDefs.RewardItemType, then waits 0.5 seconds before updating displays.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.AddRewardItem((GameDefs.RewardItemType)presentData.Category, presentData.ItemId, presentData.ItemNum);
				yield return new WaitForSeconds(0.5f);
				if(presentData.Category == (int)GameDefs.RewardItemType.DECOPARTS)
				{
					m_CallDecoListUpdate = true;
				}

				// Refreshes the full-dialog header reached through the main header, then the
				// menu's data display, so counts shown elsewhere include the new item.
				HeaderController headerController = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
				if(headerController != null)
				{
					FullDialogHeaderController fullDialogHeaderController = headerController.GetFullDialogHeaderReference();
					if(fullDialogHeaderController != null)
					{
						fullDialogHeaderController.UpdateContents();
					}
				}

				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();

				// Waits for the current page to be fetched again; UpdateListData clears
				// m_IsPlaying when it ends, which releases this flow's lock.
				yield return StartCoroutine(UpdateListData(m_NowPage));

				//ダイアログなしで差し替えでOK。
				//バナー等は使用イメージとしてなし。
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				// On a failed receive the page is reloaded and scrolled to the top, which also
				// clears m_IsPlaying; this coroutine does not wait for it.
				StartCoroutine(UpdateListData(m_NowPage, true));
			}
		}
		else
		{
			m_IsPlaying = false;
		}
	}

	private void DispNonPresentText(int num)
	{
		//未受取りプレゼントがなければ
		if(m_NonPresentText != null)
		{
			// The empty-page text appears only when num is zero or less.
			m_NonPresentText.gameObject.SetActive(num <= 0);
		}

		// Writes the given count into the mailbox slot of the profile's notification flags and
		// asks the menu to redraw its notice marks; callers pass the size of the current page.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.MailBox] = num;
		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetGlobalMenuNoticeMarkUpdate();
		}
	}

	//閉じる処理
	private IEnumerator CloseFlow()
	{
		// Only the first call proceeds; later calls while closing return at once.
		if(m_IsClosing == true) yield break;
		m_IsClosing = true;

		// Waits for the decoration data reload to finish before updating the deco list display and
		// closing the dialog.
		if(m_CallDecoListUpdate == true && App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			//デコパーツを受け取っていたらデータを更新させておく
			yield return StartCoroutine(App.SingletonMonoBehaviour<UserDataManager>.Instance.LoadDecoPartsDataFromAPI());
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoListDisplay();
		}

		//ダイアログ閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);

		//フルスクリーン画像を非表示にしておく
		GameMenuController gameMenuController = App.SingletonMonoBehaviour<GameMenuController>.Instance;
		// Fades the background out over 0.5 seconds, matching the fade-in in Open.
		gameMenuController.FullScreenImageSetFade(false, 0.5f);

		//タッチ不可フラグ解除
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		yield return null;
	}

	private void OpenWarningWindow(PresentItemData data)
	{
		if(m_IsPlaying == true) return;
		// The flag is taken before branching so both the warning dialog and the over-limit dialog
		// hold it; each dialog's close callback clears it.
		m_IsPlaying = true;

		if(data.Status == 2)
		{
			OpenReceiveCheckOverDelete(data);
			return;
		}
		else
		{
			// For statuses other than 1 and 2, a single-button dialog shows master texts, and
			// closing it only releases m_IsPlaying.
			MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
			customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2701001);
			string footer = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2701002);
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(message,footer,null,customParam);
			MenuDialogManager.OnDialogClose endCallback = arg =>
			{
				m_IsPlaying = false;
			};
			//ダイアログ表示
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);
		}
	}

	//上限オーバー時の警告
	private void OpenReceiveCheckOverDelete(PresentItemData data)
	{
		//アイテム受取優先順位ポップを表示
		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		//超過分の所持数
		int overNum = data.ItemNum - (data.LimitNum - data.HaveNum);
		//プレゼント名を取得
		string presentName = MenuUtility.GetRewardItemName(data.Category, data.ItemId);
		string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2702001);
		string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2702002);
		// {0} receives the item name and {1} the excess: with ItemNum 5, LimitNum 10 and HaveNum
		// 8, the room left is 10 - 8 = 2 and overNum is 5 - 2 = 3.
		message = string.Format(message, presentName, overNum);
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam);
		MenuDialogManager.OnDialogClose endCallback = arg =>
		{
			m_IsPlaying = false;
			//0：受け取る 1：戻る
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			// Result 0 means receive; any other result or a missing close parameter just returns
			// with the lock released.
			if(closeParam == null || closeParam.Result != 0)
			{
				return;
			}

			// Starts a normal single-item request, which takes m_IsPlaying again.
			ItemReceive(data.PresentId);
		};
		//はい・いいえのダイアログ表示
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, endCallback, openParam);
	}

	private IEnumerator OpenAllReceiveWindow()
	{
		// Takes the lock without checking it; OnAllGetButton does that check before starting this
		// coroutine.
		m_IsPlaying = true;
		bool isSuccess = true;

		List<PresentItemData> m_ReceiveItemData = new List<PresentItemData>();
		//送信リクエストセット
		var sendIdList = new List<int>();
		// Collects the ids of Status 1 entries on the current page only.
		for(int i = 0; i < m_ItemDataList.Count; i++)
		{
			if(m_ItemDataList[i].Status != 1) continue;
			sendIdList.Add(m_ItemDataList[i].PresentId);
		}

		//リクエスト
		var handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(
			new NetworkRequestPresentReceive(sendIdList.ToArray()));

		//リクエストがあった場合だけ
		if(handle != 0)
		{
			//データの受け取りを待つ
			while(App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) yield return null;

			NetworkRequestPresentReceive res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestPresentReceive;

			if(res != null && res.response.result_code == 0)
			{
				// The summary list is built from the server's response rather than from the sent
				// ids, and any decoration-part entry sets m_CallDecoListUpdate.
				for(int i = 0; i < res.response.present_list.Length; i++)
				{
					m_ReceiveItemData.Add(new PresentItemData(res.response.present_list[i]));
					if(res.response.present_list[i].category == (int)GameDefs.RewardItemType.DECOPARTS)
					{
						m_CallDecoListUpdate = true;
					}
				}

				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				isSuccess = false;
				m_IsPlaying = false;
				// On failure the lock is released and the page reloaded from the top; no summary
				// dialog opens.
				StartCoroutine(UpdateListData(m_NowPage, true));
				yield break;
			}
		}

		// The lock is released before the summary dialog opens; refreshing the page waits until
		// that dialog closes.
		m_IsPlaying = false;
		if(isSuccess == false) yield break;

		//ポップ表示
		PresentBoxAllReceiveWindow.OpenParameter customParam = new PresentBoxAllReceiveWindow.OpenParameter();
		customParam.ReceiveDataList = m_ReceiveItemData.ToArray();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			title : "",
			description : "",
			customParameter : customParam);
		MenuDialogManager.OnDialogClose endCallback = arg =>
		{
			// After the summary closes, the current page is fetched again and scrolled to the top,
			// which updates statuses and the all-get button.
			StartCoroutine(UpdateListData(m_NowPage, true));
		};
		//ダイアログ表示
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.PresentBoxAllReceive, endCallback, openParam);

		yield break;
	}

	//リスト部分の情報を差し替えて再表示
	//第一引数：表示するページ
	//第二引数：スクロールバーを先頭に戻すか
	private IEnumerator UpdateListData(int dispPageNum, bool setScrollberTop = false)
	{
		bool isSuccess = true;
		// The lock stays set through the request and the list rebuild, and is cleared whether or
		// not the fetch succeeds.
		m_IsPlaying = true;

		//プレゼントボックスリスト取得
		var handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(
			new NetworkRequestPresentListGet(dispPageNum));

		//リクエストがあった場合だけ
		if(handle != 0)
		{
			//データの受け取りを待つ
			while(App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) yield return null;

			NetworkRequestPresentListGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestPresentListGet;

			if(res != null && res.response.result_code == 0)
			{
				// The old page is replaced entirely by the response's present_list.
				m_ItemDataList.Clear();
				for(int i = 0; i < res.response.present_list.Length; i++)
				{
					m_ItemDataList.Add(new PresentItemData(res.response.present_list[i]));
				}

				// Page numbers are taken from the response, not from dispPageNum.
				m_NowPage = res.response.nowPageNum;
				m_TotalPage = res.response.totalPageNum;
				if(m_Scroll != null)
				{
					// The scroll is shifted 5000 units left on x during the rebuild, including the
					// extra frame when scrolling to the top, then returned to its saved x.
					Vector3 pos = m_Scroll.transform.localPosition;
					float defaultX = pos.x;
					pos.x = pos.x - 5000;
					m_Scroll.transform.localPosition = pos;

					if(setScrollberTop)
					{
						// Writes 1 to whichever scrollbars exist, and one frame passes before the
						// cells are reloaded.
						m_Scroll.SetScrollbarValue(1f);
						yield return null;
					}

					m_Scroll.LoadData(m_ItemDataList.ToArray(), ItemClickAction);
					pos.x = defaultX;
					m_Scroll.transform.localPosition = pos;
				}

				if(m_BeforePageButton != null)
				{
					m_BeforePageButton.interactable = 1 < m_TotalPage;
				}

				if(m_NextPageButton != null)
				{
					m_NextPageButton.interactable = 1 < m_TotalPage;
				}

				if(m_PageNumText != null)
				{
					m_PageNumText.text = m_NowPage + "/" + m_TotalPage;
				}

				if(m_AllGetButton != null)
				{
					bool haveReceiveItem = m_ItemDataList.Count(item => item.Status == 1) > 0;
					m_AllGetButton.enabled = haveReceiveItem;
				}
				
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				isSuccess = false;
			}
		}

		// Cleared before the success check, so a failed fetch also releases the lock; the
		// empty-page text and notice count are then left as they were.
		m_IsPlaying = false;
		if(isSuccess == false) yield break;

		//未受取りプレゼントがなければ
		DispNonPresentText(m_ItemDataList.Count);
		yield return null;
	}

	//閉じるボタン処理
	public void OnCloseButton()
	{
		// Closing is refused while a receive, dialog or reload holds the lock.
		if(m_IsPlaying == true || m_IsClosing == true) return;
		StartCoroutine(CloseFlow());
	}

	//全て受け取るボタン
	public void OnAllGetButton()
	{
		if(m_IsPlaying == true) return;
		List<PresentItemData> dataList = m_ItemDataList;
		// Rejects only when the page has no entries at all.
		if(dataList.Count <= 0) return;
		//処理中都でもない場合プレゼント処理開始
		StartCoroutine(OpenAllReceiveWindow());
	}

	//前ページボタン
	public void OnBeforePageButton()
	{
		// Wraps around: from page 1 of 4 it requests page 4, otherwise the page before the current
		// one, scrolled to the top.
		if(m_IsPlaying == true) return;

		//処理中でないならページ切り替え
		StartCoroutine(UpdateListData(m_NowPage > 1 ? m_NowPage - 1 : m_TotalPage, true));
	}

	//後ページボタン
	public void OnNextPageButton()
	{
		// Wraps around: from page 4 of 4 it requests page 1, otherwise the next page, scrolled to
		// the top.
		if(m_IsPlaying == true) return;

		//処理中でないならページ切り替え
		StartCoroutine(UpdateListData(m_NowPage < m_TotalPage ? m_NowPage + 1 : 1, true));
	}
}
