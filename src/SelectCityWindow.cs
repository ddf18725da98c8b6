/*
 * Lets the player pick a warp destination for a board item and, after confirmation, sends the
 * item-use request. SetCustomParam stores the item, region and explain text; OnOpenAnimEnd loads
 * the city list with OpenUseWarpWindow as its pick callback. A pick opens a Yes/No dialog listing
 * the player's active effect items; Yes with moves left runs RequestWarpItem, which on success
 * records the city through CitySelectCallback and BoardItemManager.SetUseItemWarp, then closes.
 * With no moves left, OpenShortageWindow offers the diamond shop or a move recovery by ticket or
 * gems. m_IsSelectInteractive blocks new picks and the close button while a confirmation is
 * pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectCityWindow : MenuDialogBase
{
	public class OpenParameter : DialogParameter.OpenParameter
	{
		public GameObject			Parent;
		public MasterData.MasterBoardItemData BoardItemData;	// ボードアイテムデータ
		public AreaDefs.Region		SelectRegion;
		/// <summary>
		/// The explain text is replaced only when this is non-empty; otherwise the window keeps its
		/// own text.
		/// </summary>
		public string				UseItemName = string.Empty;	// つかうアイテム名

		public OpenParameter()
			:base(string.Empty,string.Empty,null,null,TextAnchor.UpperCenter)
		{}
	}

	/// <summary>
	/// Returned by Close; Initialize defaults it to Yes and only OnCloseButton sets No.
	/// </summary>
	private DialogParameter.CloseParameter m_CloseParam	= new DialogParameter.CloseParameter();

	#region UI参照設定

	[SerializeField]
	private SelectCityScroll		m_Scroll;
	[SerializeField]
	private GameObject				m_WindowObject;

	[SerializeField]
	private Text					m_ExplainText;

	#endregion

	/// <summary>
	/// Appended after UseItemName to form the explain text.
	/// </summary>
	private const string			m_ExplainTextSurfix = "使用中。\r\n请选择目的地\r\n\r\n※目的地、全员目的地无法被选择";

	private bool					m_IsSelectInteractive;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		m_Region					= AreaDefs.Region.Non;
		m_CloseParam.Result			= DialogParameter.ResultType.Yes;
		// Guards against a second city pick or a close while the confirmation is open; reset when
		// that dialog is answered with something other than Yes, or when no moves are left.
		m_IsSelectInteractive		= true;
	}

	/// <summary>
	/// カスタムパラメータの設定
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		OpenParameter param			= arg as OpenParameter;
		if (param == null)
		{
			return;
		}

		if(param.Parent != null)
		{
		}

		// 説明文
		if(param.UseItemName != string.Empty && m_ExplainText != null)
		{
			m_ExplainText.text		= param.UseItemName + m_ExplainTextSurfix;
		}

		// Null item data or Region.Non keep the previous values; Initialize resets only the
		// region, not the item.
		if(param.BoardItemData != null)
		{
			m_BoardItemData			= param.BoardItemData;
		}

		if(param.SelectRegion != AreaDefs.Region.Non)
		{
			m_Region				= param.SelectRegion;
		}
	}

	/// <summary>
	/// 開く
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override object Close()
	{
		base.Close();
		return m_CloseParam;
	}

	/// <summary>
	/// オープン終了
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
		// The list is loaded only after the open animation ends, with the region to show and the
		// callback for a picked city.
		m_Scroll.LoadData(m_Region, OpenUseWarpWindow);
	}

	/// <summary>
	/// Hideフレーム
	/// </summary>
	public override void OnHide(Action callback)
	{
		base.OnHide(callback);
	}

	/// <summary>
	/// 前面に移動
	/// </summary>
	public override void OnForeground()
	{
		base.OnForeground();

		// A recorded city is set only after a successful item use; the window then closes itself
		// on returning to the front and clears the record so this runs once.
		if(m_SelectCityData != null)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
			m_SelectCityData			= null;
		}
	}

	/// <summary>
	/// アイテムの使用（アイテム名リストからの離脱を）
	/// </summary>
	private void UseItem(object arg,ItemDataDisplay data)
	{
		// Closes this window only for a DialogParameter.CloseParameter whose Result is Yes;
		// anything else is ignored.
		DialogParameter.CloseParameter param	= arg as DialogParameter.CloseParameter;
		if(param == null)
		{
			return;
		}

		if(param.Result != DialogParameter.ResultType.Yes)
		{
			return;
		}

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	private void CitySelectCallback(object arg, object city)
	{
		// Both arguments must be non-null; a cast to the wrong type still leaves the matching
		// field null.
		if(arg == null)
		{
			return;
		}

		if(city == null)
		{
			return;
		}

		m_BoardItemData				= arg as MasterData.MasterBoardItemData;
		m_SelectCityData			= city as SelectCityData;
	}

	private SelectCityData m_SelectCityData;
	private MasterData.MasterBoardItemData m_BoardItemData;
	private AreaDefs.Region m_Region;

	private void OpenUseWarpWindow(object data)
	{
		if(data == null)
		{
			Debug.Log("OpenUseWarpWindow....data is null");
			return;
		}
		SelectCityData selectCityData = data as SelectCityData;

		if(selectCityData == null)
		{
			Debug.Log("OpenUseWarpWindow....data is null 2");
			return;
		}

		// Drops picks while a confirmation is open; the lock is cleared by a non-Yes answer or a
		// move shortage, and stays set through a warp request until the window closes.
		if(!m_IsSelectInteractive)
		{
			return;
		}
		m_IsSelectInteractive		= false;
		MenuDialogTwoButtons.OpenParameter param	= new MenuDialogTwoButtons.OpenParameter();

		param.Parent				= m_WindowObject;
		param.YesButtonName			= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
		param.NoButtonName			= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102);

		string title				= "確認";
		// The confirmation body is master text 601013 formatted with the city name; text 601014
		// wraps the effect list in a second paragraph.
		string adminCity			= selectCityData.SelectCity;
		string content				= string.Format(
					App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(
						MasterDataManager.TextCategory.Home, 601013).Text, adminCity);

		string detailContent		= string.Empty;
		// Names of the player's active effect items are joined with a trailing space each; entries
		// with no master data are skipped, and an empty result leaves the second paragraph out.
		int[] effectItems			= App.SingletonMonoBehaviour<BoardItemManager>.Instance.GetEffectItemsFromType(BoardItemManager.ItemUserType.player);
		if(effectItems.Length > 0)
		{
			for(int i = 0; i < effectItems.Length; i++)
			{
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.EffectListDump();
				Debug.Log("NOW EFFECT: " + effectItems[i]);
				MasterData.MasterBoardItemData itemData	= 
					App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(effectItems[i]);

				if(itemData == null)
				{
					continue;
				}

				string itemName		= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
						MasterDataManager.TextCategory.BoarditemName, itemData.NameId);
				detailContent		+= itemName + " ";
			}
		}
		if(!string.IsNullOrEmpty(detailContent))
		{
			content					+= "\r\n\r\n" + string.Format(
					App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(
						MasterDataManager.TextCategory.Home, 601014).Text, detailContent);
		}

		DialogParameter.OpenParameter openParam	= new DialogParameter.OpenParameter(title,
				content, null, param);

		MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
			DialogParameter.CloseParameter p	= arg as DialogParameter.CloseParameter;
			// Any answer but Yes allows picking again.
			if(p.Result != DialogParameter.ResultType.Yes)
			{
				m_IsSelectInteractive	= true;
				return;
			}
			// 移動回数が残っている場合
			if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove > 0)
			{
				// つかう
				StartCoroutine(RequestWarpItem(m_BoardItemData, selectCityData));
			} else {
				m_IsSelectInteractive	= true;
				OpenShortageWindow();
			}
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo,closeCallback,openParam);
	}


	private void OpenShortageWindow()
	{
		string title				= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001001);

		// チケットもダイヤも足りない場合
		if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket == 0
			&& App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < UserProfileData.NUMMOVE_RECOVERY_GEMS)
		{
			string content			= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001003);

			DialogParameter.OpenParameter param	= new DialogParameter.OpenParameter(title, content);
			MenuDialogManager.OnDialogClose closeCallback = delegate(object arg) {
				DialogParameter.CloseParameter p	= arg as DialogParameter.CloseParameter;
				if(p == null)
				{
					return;
				}

				// 購入するを選んだ場合はショップを開く
				if(p.Result == DialogParameter.ResultType.Yes)
				{
					// DestroyAllDialog runs before the diamond shop opens with ForceMove set.
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.DestroyAllDialog();
					if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
					{
						App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true, 0.5f);
					}
					ShopTopWindow.OpenParameter	shopParam	= new ShopTopWindow.OpenParameter();
					shopParam.ForceMove			= true;	// 各種使用中のモードから使われた場合のチェック
					shopParam.SelectShop		= ShopTopWindow.ShopSelect.Diamond;
					DialogParameter.OpenParameter shopDialogParam	= new DialogParameter.OpenParameter(string.Empty, string.Empty, null, shopParam);
					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShopTop, null, shopDialogParam, false);
				}
			};

			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback, param);

			return;
		}

		// 回復するか確認

		string recoveryContent		= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1001002);
		string viaName				= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);	// 使うアイテムか購入通過の名前
		int agentMax				= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove;
		int nowMove					= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove;
		// Recovery adds a full m_MaxMove on top of the current count: NumMove 1 and max 5 show
		// "1/5" then "6/5".
		int afterMove				= nowMove + agentMax;

		// 購入価格と残高
		bool useTicket				= false;
		int ownGems					= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
		int afterGems				= ownGems - UserProfileData.NUMMOVE_RECOVERY_GEMS;

		// チケットがある場合はそっちを先に
		if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket > 0)
		{
			useTicket				= true;
			viaName					= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100004);	// 回復アイテムの名前
			ownGems					= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket;
			afterGems				= ownGems - 1;
		}

		// 回復までの残り時間
		int minutes					= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTime()/60;
		// RecoveryRemainTime is split into minutes and seconds, so 125 gives 2 and 5.
		int seconds					= App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.RecoveryRemainTime()%60;

		// Format arguments in order: payment name, minutes, seconds, balance before and after,
		// moves before and after.
		DialogParameter.OpenParameter recoveryParam	= new DialogParameter.OpenParameter(title, string.Format(recoveryContent, viaName, minutes.ToString(), seconds.ToString(), ownGems.ToString(), afterGems.ToString(), nowMove.ToString() + "/" + agentMax.ToString(), afterMove.ToString() + "/" + agentMax.ToString()));
		MenuDialogManager.OnDialogClose closeCallback2 = delegate(object arg) {
			DialogParameter.CloseParameter p	= arg as DialogParameter.CloseParameter;
			if(p == null)
			{
				return;
			}

			// 回復するを選んでいる
			if(p.Result == DialogParameter.ResultType.Yes)
			{
				// useTicket is captured by the callback, so the payment chosen when the prompt
				// opened is what gets sent.
				StartCoroutine(Recovery(useTicket));
			}
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallback2, recoveryParam);
	}

	private IEnumerator Recovery(bool useTicket)
	{
		// A handle of 0 means no request was issued, and the wait, display refresh and sound are
		// skipped.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDiceRecovery(useTicket));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();

			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_happy");
		}
		yield return null;
	}

	/// <summary>
	/// 切り替えボタン
	/// </summary>
	public void OnChangeButton()
	{
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnCloseButton()
	{
		// Ignored while a confirmation or warp request is pending.
		if(!m_IsSelectInteractive)
		{
			return;
		}
		m_CloseParam.Result			= DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// スクロールの慣性を有効にする
	/// </summary>
	public void OnScroll()
	{
		// Inertia is switched on at the first scroll event and left on.
		if(m_Scroll != null && !m_Scroll.CachedScrollrect.inertia)
		{
			m_Scroll.CachedScrollrect.inertia = true;
		}
	}

	private IEnumerator RequestWarpItem(MasterData.MasterBoardItemData boardItemData, SelectCityData selectCityData)
	{
		// boardItemData must be non-null, since its Id is the item sent to the server.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBoardItemUse(boardItemData.Id));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			
			NetworkRequestBoardItemUse resObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBoardItemUse;
			
			// Only a result_code of 0 counts as success; CitySelectCallback must run first because
			// SetUseItemWarp reads m_BoardItemData, which it sets.
			if (resObj != null && resObj.response.result_code == 0)
			{

				Debug.Log("ItemUseSuccess boarditemdata=" + (boardItemData == null ? "null" : boardItemData.ToString()));
				CitySelectCallback(boardItemData, selectCityData);
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetUseItemWarp(m_BoardItemData.Id, selectCityData, BoardItemManager.ItemUserType.player);
			}else
			{
				Debug.Log("ItemUseFail");
			}

			// The window closes and the handle is released whether or not the use succeeded; Close
			// still returns the Yes set in Initialize.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
		}
		yield return null;
	}
}
