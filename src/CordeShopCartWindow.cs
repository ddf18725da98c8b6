/*
 * Shows a cart dialog listing the items passed in through SetCustomParam, each starting selected,
 * and tapping an item toggles its selection. After each toggle, UpdateDisplay recomputes the
 * selected count, enables or disables the purchase button, refreshes the scroll and redraws the
 * coin and gem totals. The purchase button checks gems and then coins against the profile and
 * opens a shortage dialog that leads to the money shop; otherwise it opens a confirm dialog. On
 * Yes, the shop ids of the selected items are sent by a network coroutine, and on success balances
 * are reduced locally, a result dialog grants the items, and a yes/no dialog decides where to go
 * next. SetCustomParam must run before OnOpenAnimEnd, which reads m_CustomParam, and
 * m_IsParchasing blocks purchasing and closing while a buy is in progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class CordeShopCartWindow : MenuDialogBase {
	/// <summary>
	/// Input for the dialog: the items to list, and banners that are forwarded to the follow-up
	/// corde shop windows.
	/// </summary>
	public class OpenParameter {
		public CordeItemData[] ItemDataList;
		public NWBannerGet.BannerInfo[] BannerList;
	}

	[Serializable]
	private class SelectItemCounter {
		[SerializeField] public GameObject Root;
		[SerializeField] private Text ItemNumText;

		public void UpdateDisplay( int itemNum ) {
			if( Root != null ) {
				Root.SetActive( itemNum > 0 );
			}
			if( ItemNumText != null ) {
				ItemNumText.text = itemNum.ToString();
			}
		}
	}

	[Serializable]
	private class TotalPrice {
		[SerializeField] private Text CoinPriceText;
		[SerializeField] private Text GemPriceText;

		public void UpdateDisplay( int coinPrice, int gemPrice ) {
			if( CoinPriceText != null ) {
				CoinPriceText.text = coinPrice.ToString();
			}
			if( GemPriceText != null ) {
				GemPriceText.text = gemPrice.ToString();
			}
		}

		public int GetNeedCoinNum() {
			return int.Parse( CoinPriceText.text );
		}

		public int GetNeedGemNum() {
			return int.Parse( GemPriceText.text );
		}
	}

	/// <summary>
	/// Selection flag per item keyed by corde id, stored at the same index as the matching entry in
	/// m_ItemDataList.
	/// </summary>
	private class ItemSelectData {
		public int Id;
		public bool IsSelect = true;
		public ItemSelectData( int id ) {
			this.Id = id;
			this.IsSelect = true;
		}
	}

	[SerializeField] private CordeItemScrollVertical m_Scroll;
	[SerializeField] private Button	m_PurchaseButton;
	[SerializeField] private SelectItemCounter m_SelectItemCounter;
	[SerializeField] private TotalPrice m_TotalPrice;
	private OpenParameter							m_CustomParam = null;
	private DialogParameter.CloseParameter	m_CloseParam = null;
	
	private CordeItemData[] m_ItemDataList		= null;
	private ItemSelectData[] m_ItemSelectDataList;

	private bool m_IsOpen   = false;
	/// <summary>
	/// Set once the user confirms a purchase and cleared on a failed request or in DelayClose;
	/// while set, the purchase and close buttons do nothing.
	/// </summary>
	private bool m_IsParchasing = false;
	
	protected override void Initialize() {
		base.Initialize();
		// Counter and totals start at zero because the items only arrive later, in OnOpenAnimEnd.
		this.m_SelectItemCounter.UpdateDisplay( 0 );
		this.m_TotalPrice.UpdateDisplay( 0, 0 );

		this.m_IsParchasing = false;
	}

	public override void OnOpenAnimEnd() {
		// Guard so a second end of the open animation does not rebuild the lists and reset every
		// selection.
		if( this.m_IsOpen ) {
			return;
		}
		
		base.OnOpenAnimEnd();

		// Both arrays share indexes, which lets GetTotalNeedCoin and GetTotalNeedGem pair each
		// price with its flag by i; each item is wrapped with ItemClickAction as its click
		// callback.
		this.m_ItemDataList = new CordeItemData[ this.m_CustomParam.ItemDataList.Length ];
		this.m_ItemSelectDataList = new ItemSelectData[ this.m_CustomParam.ItemDataList.Length ];

		for( int i = 0; i < this.m_CustomParam.ItemDataList.Length; i++ ) {
			this.m_ItemDataList[ i ] = new CordeItemData( this.m_CustomParam.ItemDataList[ i ], this.ItemClickAction, null );
			this.m_ItemSelectDataList[ i ] = new ItemSelectData( this.m_CustomParam.ItemDataList[ i ].CordeData.Id );
		}
		
		if( this.m_Scroll != null ) {
			// IsSelect is handed to the scroll so it can ask, per corde id, whether to draw an
			// item as selected.
			this.m_Scroll.LoadData( this.m_ItemDataList, IsSelect, null );
		}
		UpdateDisplay();
		this.m_IsOpen   = true;
	}
	
	//MenuDialogBaseの基底メソッドをオーバーライド.渡されてきたデータをCustomParamにキャストしているだけ.
	protected override void SetCustomParam( object arg ) {
		base.SetCustomParam( arg );
		
		this.m_CloseParam = new DialogParameter.CloseParameter();
		// The result stays No unless the purchase result dialog is closed, so closing this window
		// without buying reports No to the opener.
		this.m_CloseParam.Result = DialogParameter.ResultType.No;

		this.m_CustomParam = arg as OpenParameter;
		if( this.m_CustomParam == null ) {
			return;
		}
	}

	public override object Close() {
		base.Close();
		// The opener receives m_CloseParam, whose Result tells it whether a purchase finished.
		return this.m_CloseParam;
	}

	private void ItemClickAction( CordeItemData data ) {
		// Flips the flag of the first entry whose id matches the clicked item; if two entries
		// share an id, only the first one toggles.
		foreach( ItemSelectData item in this.m_ItemSelectDataList ) {
			if( item.Id == data.CordeData.Id ) {
				item.IsSelect = item.IsSelect ? false : true;
				break;
			}
		}
		UpdateDisplay();
	}

	private bool IsSelect( int cordeId ) {
		foreach( ItemSelectData item in this.m_ItemSelectDataList ) {
			if( item.Id == cordeId ) {
				return item.IsSelect;
			}
		}
		// An id not in the list is reported as not selected.
		return false;
	}

	private void UpdateDisplay() {

		// Counts the selected entries; for example, three items with one deselected gives 2, so
		// the badge shows 2 and the button stays interactable.
		int itemNum = this.m_ItemSelectDataList.Count( item => {
			bool flg = true;
			return item.IsSelect == flg;
		});
		
		if( this.m_SelectItemCounter != null ) {
			this.m_SelectItemCounter.UpdateDisplay( itemNum );
		}
		
		if( this.m_PurchaseButton != null ) {
			this.m_PurchaseButton.interactable = itemNum > 0;
		}

		if( this.m_Scroll != null ) {
			this.m_Scroll.UpdateItems();
		}

		if( this.m_TotalPrice != null ) {
			this.m_TotalPrice.UpdateDisplay( GetTotalNeedCoin(), GetTotalNeedGem() );
		}
	}

	/// <summary>
	/// Sums only coin-priced selected items; for example, selected prices coin 100, coin 50 and
	/// diamond 30 give 150 here and 30 in GetTotalNeedGem.
	/// </summary>
	private int GetTotalNeedCoin() {
		int totalNeedCoin = 0;
		for( int i = 0; i < this.m_ItemSelectDataList.Length; i++ ) {
			if( this.m_ItemDataList[ i ].PriceType != MenuDefs.PaymentType.Coin ) {
				continue;
			}
			if( this.m_ItemSelectDataList[ i ].IsSelect ) {
				totalNeedCoin += this.m_ItemDataList[ i ].Price;
			}
		}
		return totalNeedCoin;
	}
	
	private int GetTotalNeedGem() {
		int totalNeedGem = 0;
		for( int i = 0; i < this.m_ItemSelectDataList.Length; i++ ) {
			if( this.m_ItemDataList[ i ].PriceType != MenuDefs.PaymentType.Diamond ) {
				continue;
			}
			if( this.m_ItemSelectDataList[ i ].IsSelect ) {
				totalNeedGem += this.m_ItemDataList[ i ].Price;
			}
		}
		return totalNeedGem;
	}

	/// <summary>
	/// Waits one frame before asking the manager to close this dialog, then clears the purchasing
	/// flag.
	/// </summary>
	IEnumerator DelayClose() {
		yield return null;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
		this.m_IsParchasing = false;
	}

	private void OpenPurchaseCheckWindow() {
		if( this.m_IsParchasing ) {
			return;
		}
		
		CordeShopPurchaseCheckWindow.OpenParameter cordeShopPurchaseCheckParam = new CordeShopPurchaseCheckWindow.OpenParameter();
		// The confirm dialog receives the count and totals computed fresh from the flags, not from
		// the displayed texts.
		cordeShopPurchaseCheckParam.ItemNum = this.m_ItemSelectDataList.Count( item => item.IsSelect );
		cordeShopPurchaseCheckParam.ExpendCoin = GetTotalNeedCoin();
		cordeShopPurchaseCheckParam.ExpendGem = GetTotalNeedGem();

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, cordeShopPurchaseCheckParam, TextAnchor.UpperCenter );
		MenuDialogManager.OnDialogClose onDialogClose = ( object arg ) => {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes)
			{
				return;
			}
						
			// The flag is set only after Yes, so cancelling the confirm dialog leaves both buttons
			// working.
			this.m_IsParchasing = true;
			
			List<int> selectItemIds = new List<int>();
			// For each selected entry, finds the first item whose Id equals the entry's Id and
			// collects that item's ShopId, so the request carries shop ids in list order.
			for( int i = 0; i < this.m_ItemSelectDataList.Length; i++ ) {
				if( !this.m_ItemSelectDataList[ i ].IsSelect ) {
					continue;
				}
				for( int j = 0; j < this.m_ItemDataList.Length; j++ ) {
					if( this.m_ItemSelectDataList[ i ].Id == this.m_ItemDataList[ j ].Id ) {
						selectItemIds.Add( this.m_ItemDataList[ j ].ShopId );
						break;
					}
				}
			}
			
			StartCoroutine( ItemsBuy( selectItemIds.ToArray() ) );
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CordePurchaseCheck, onDialogClose, openParam, true );
	}
	
	IEnumerator ItemsBuy( int[] item_ids ) {
		
		//APIの実行
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCordeShopBuy( item_ids ));
		
		// A handle of 0 means no request was issued, so the flag is cleared to let the user try
		// again.
		if( handle != 0 )
		{
			//APIが完了するまで待つ
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ))
			{
				yield return null;
			}
			
			//リクエストで取得したオブジェクトを取得.
			NetworkRequestCordeShopBuy resObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestCordeShopBuy;
			// A result_code of 0 counts as success; balances are then lowered by totals recomputed
			// from the current flags, and the header and menu are refreshed. The purchasing flag
			// stays set on success and is cleared later by DelayClose.
			if( resObj != null && resObj.response.result_code == 0 ) {
				OpenPurchaseResultWindow();
				SoundUtil.PlaySE( "SE_purchase" );
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin( GetTotalNeedCoin() * -1 );
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem( GetTotalNeedGem() * -1 );
								
				HeaderController gameHeader = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
				if( gameHeader != null ) {
					FullDialogHeaderController fullDialogHeader = gameHeader.GetFullDialogHeaderReference();
					if( fullDialogHeader != null ) {
						fullDialogHeader.UpdateContents();
					}
				}
				
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
			}
			else {
				Debug.Log( "CordeBuyFail" );
				this.m_IsParchasing = false;
			}
		}
		else {
			this.m_IsParchasing = false;
		}
		yield return null;
	}
	
	/// <summary>
	/// Close callback of the money shop; the full corde shop is opened with the stored banners only
	/// if coins or gems were actually bought there.
	/// </summary>
	private void OpenCordeShop( object arg ) {
		GameMoneyShopAllWindow.CloseParameter closeParam = arg as GameMoneyShopAllWindow.CloseParameter;
		if( closeParam == null ) {
			return;
		}
		if( !closeParam.PurchasedCoin && !closeParam.PurchasedGem ) {
			return;
		}
		CordeShopFullWindow.OpenParameter cordeShopFullParam = new CordeShopFullWindow.OpenParameter();
		cordeShopFullParam.Banners = this.m_CustomParam.BannerList;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, cordeShopFullParam, TextAnchor.UpperCenter );
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CordeShopFull, null, openParam, false );
	}
	
	/// <summary>
	/// Gem shortage: a decision dialog whose Yes opens the money shop on the diamond tab, with
	/// OpenCordeShop as its close callback.
	/// </summary>
	private void OpenGemShortageWindow() {
		MenuDialogDecide.OpenParameter decideOpenParam = new MenuDialogDecide.OpenParameter();
		decideOpenParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 801004, true );

		string title = string.Empty;
		string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1402001, true );
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( title, message, null, decideOpenParam, TextAnchor.UpperCenter );
		MenuDialogManager.OnDialogClose onDialogClose = ( object arg ) => {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if( closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes )
			{
				return;
			}
			
			App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGameMoneyShopWindow( ShopTopWindow.ShopSelect.Diamond
										, OpenCordeShop );
			return;
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, onDialogClose, openParam, true );
	}
	
	/// <summary>
	/// Coin shortage: the same flow as the gem case, but the money shop opens on the coin tab.
	/// </summary>
	private void OpenCoinShortageWindow() {
		MenuDialogDecide.OpenParameter decideOpenParam = new MenuDialogDecide.OpenParameter();
		decideOpenParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 801004, true );

		string title = string.Empty;
		string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1403001, true );

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( title, message, null, decideOpenParam, TextAnchor.UpperCenter );
		MenuDialogManager.OnDialogClose onDialogClose = ( object arg ) => {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if( closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes )
			{
				return;
			}
			
			App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGameMoneyShopWindow( ShopTopWindow.ShopSelect.Coin
										, OpenCordeShop );
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, onDialogClose, openParam, true );
	}
	
	private void OpenPurchaseResultWindow() {		
		CordeShopPurchaseResultWindow.OpenParameter cordeShopPurchaseResultParam = new CordeShopPurchaseResultWindow.OpenParameter();

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, cordeShopPurchaseResultParam, TextAnchor.UpperCenter );
		MenuDialogManager.OnDialogClose onDialogClose = ( object arg ) => {
			// Selected items are added to the user's data only when the result dialog closes, and
			// only then does the close result become Yes.
			for( int i = 0; i < this.m_ItemSelectDataList.Length; i++ ) {
				if( this.m_ItemSelectDataList[ i ].IsSelect ) {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddAvatarPartsData( this.m_ItemSelectDataList[ i ].Id, true );
				}
			}
			this.m_CloseParam.Result = DialogParameter.ResultType.Yes;
			OpenMoveToKisekaeCheckWindow();
			return;
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CordePurchaseResult, onDialogClose, openParam, true );
	}
	
	private void OpenMoveToKisekaeCheckWindow() {
		MenuDialogTwoButtons.OpenParameter twoButtonsParam = new MenuDialogTwoButtons.OpenParameter();
		string dialogWindowMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 811001, true );

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, dialogWindowMessage, null, twoButtonsParam, TextAnchor.UpperCenter );
		MenuDialogManager.OnDialogClose onDialogClose = ( object arg ) => {
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if( closeParam == null ) {
				return;
			}
			
			// Yes closes every dialog and then opens the full corde window with the banners; any
			// other result closes only this dialog, one frame later, through DelayClose.
			if( closeParam.Result == DialogParameter.ResultType.Yes )
			{
				Action action = () => {
					CordeWindowFullDialog.OpenParameter param = new CordeWindowFullDialog.OpenParameter();
					if( this.m_CustomParam != null ) {
						param.Banners = this.m_CustomParam.BannerList;
					}
					DialogParameter.OpenParameter fullOpenParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, param, TextAnchor.UpperCenter );

					App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CordeFull, null, fullOpenParam, false );
				};
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseAllDialog( action );
			}
			else
			{
				StartCoroutine( DelayClose() );
			}
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.YesNo, onDialogClose, openParam, true );
	}
	
	public void OnPurchaseButton() {
		if( this.m_IsParchasing ) {
			return;
		}
		
		// Recounted here so a click with nothing selected returns before any dialog opens.
		int itemNum = this.m_ItemSelectDataList.Count( item => {
			bool flg = true;
			return item.IsSelect == flg;
		});
		
		if( itemNum <= 0 ) {
			return;	
		}
		
		// Gems are checked before coins, so when both are short only the gem shortage dialog
		// appears.
		if( this.m_TotalPrice.GetNeedGemNum() > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem ) {
			OpenGemShortageWindow();
			return;
		}
		
		if( this.m_TotalPrice.GetNeedCoinNum() > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin ) {
			OpenCoinShortageWindow();
			return;
		}
		
		OpenPurchaseCheckWindow();
	}
	
	public void OnCloseButton() {
		// While a purchase is in progress, closing is ignored so the buy coroutine and its
		// follow-up dialogs keep their owner.
		if( this.m_IsParchasing ) {
			return;
		}
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}
}
