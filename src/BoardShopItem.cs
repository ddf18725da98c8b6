/*
 * Shows one board-shop lineup entry and runs its purchase. UpdateContent binds the cell to a
 * BoardShopItemData and fills the info display and the description. OnItemButton then shows a
 * shortage notice, an excess notice or the buy dialog. The buy dialog's close callback starts the
 * ServerWait coroutine. On a zero result code the coroutine adds the items to the user's board
 * items, reports the purchase to missions, saves, refreshes the header and calls the row's
 * CallBack so the scroll can redraw. m_ItemData and m_UpdateCallback carry the bound row between
 * these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

//----------------------------------------------
//	盤上アイテム単体データ
//----------------------------------------------
public class BoardShopItem : UITableViewCell<BoardShopItemData>
{
	// 説明
	[SerializeField] private Text m_Description;
	// 選択ボタン
	[SerializeField]
	private Button m_SelectButton;
	// アイテム情報表示
	[SerializeField]
	private ShopItemInfoDisplay m_ItemInfoDisplay;
	// ボタンイベント
	private System.Action	m_UpdateCallback = null;

	/// <summary>
	/// Assigned only at the end of UpdateContent; OnItemButton ignores taps while it is null.
	/// </summary>
	private BoardShopItemData m_ItemData = null;
	// アップデートする
	public override void UpdateContent( BoardShopItemData itemData )
	{
		base.UpdateContent( itemData );
		if (m_SelectButton != null){
			// A row whose CanBuy is false gets a non-interactable button; OnItemButton itself does
			// not check CanBuy.
			m_SelectButton.interactable = itemData.CanBuy;
		}
		m_UpdateCallback = itemData.CallBack;
		// セットアップする
		m_ItemInfoDisplay.Setup(itemData, 1);
		// マスタデータが取得できない場合
		MasterData.MasterBoardItemData board = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData( itemData.MasterData.Id );
		// Without a board master entry the method returns before the description is set and before
		// m_ItemData is assigned, so m_ItemData keeps its previous value, which is null on a fresh
		// cell.
		if (null == board){
			return;
		}
		// 説明を登録する
		if (m_Description != null) {
			m_Description.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemDescription, board.DescriptionId );
		}
		m_ItemData = itemData;
	}
	
	//アイテム不足時のウィンドウ
	private void OpenShotageWindow()
	{
		MenuDialogDecide.OpenParameter decideParam = new MenuDialogDecide.OpenParameter();

		//決定ボタン設定
		decideParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global, 103 );

		//テキスト設定
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501005 );
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, text, null, decideParam );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, null, dialogParam );
	}

	//アイテム余剰時のウィンドウ
	private void OpenExcessWindow()
	{
		MenuDialogDecide.OpenParameter decideParam = new MenuDialogDecide.OpenParameter();
		
		//決定ボタン設定
		decideParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global, 103 );
		
		//テキスト設定
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501006 );
		// The excess text is a format string whose placeholder receives the displayed item name.
		string text2 = string.Format(text, m_ItemInfoDisplay.ItemName);
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, text2, null, decideParam );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, null, dialogParam );
	}

	// 購入ウィンドウを開く
	private void OpenBuyWindw()
	{
		// 購入ウィンドウに表示する
		ShopItemBuyWindow.OpenParameter param = new ShopItemBuyWindow.OpenParameter();
		param.ItemData = m_ItemInfoDisplay.ItemData;
		param.ItemName = m_ItemInfoDisplay.ItemName;
		// Board shop prices are shown without the price rate that the city shop applies.
		param.UsePriceRate = false;
		// ウィンドウを開く
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.ShopItemBuy, ShopBuyCloseCallback, dialogParam );
	}


	void ShopBuyCloseCallback( System.Object arg )
	{
		ShopItemBuyWindow.CloseParameter result =
			arg as ShopItemBuyWindow.CloseParameter;
		if( result == null ){
			return;
		}
		if( result.Result != DialogParameter.ResultType.DECIDE ){
			return;
		}

		//指定したアイテム購入
		int mapId = App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition.x * 1000 + App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition.y;
		//アイテムID
		int itemId = m_ItemInfoDisplay.ItemData.MasterData.Id;

		// BuyNum is the quantity chosen in the dialog, and it is sent as the request's quantity.
		int	price = result.BuyNum;


		StartCoroutine( ServerWait(mapId, itemId, price ) );
	}


	/// <summary>
	/// サーバーレスポンスを待って処理を続けるコルーチン
	/// </summary>
	private IEnumerator ServerWait(int mapId, int itemId, int qua )
	{
		// The processing indicator is shown only if the system manager and its indicator exist,
		// and the same local is checked before the indicator is hidden at the end.
		MenuIndicator indicator = null;
		if( App.SingletonMonoBehaviour<MenuSysManager>.Instance != null ){
			indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();
			if( indicator != null ){
				indicator.Show(MenuIndicator.Types.Processing);
			}
		}
		NetworkRequestShopBuy request = new NetworkRequestShopBuy( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, mapId, itemId, qua, null );
		int handle	= App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( request );
		// A zero handle means no request was issued, and the coroutine goes straight to hiding the
		// indicator.
		if( handle != 0 ){
			// Polls once per frame until the network manager reports that the request is done.
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) )
				yield return null;
			NetworkRequestShopBuy res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestShopBuy;
			if(res != null)	{
				// Local data changes only on result code 0; another code, or a response of a
				// different type, leaves items untouched, and the handle is destroyed in every
				// case.
				if( res.response.result_code == 0 )	{
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(itemId, qua);
					// ミッションのフラグ追加・購入した事をミッションに伝える
					App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Buy( MissionDefs.ItemType.Board, itemId, qua );
					// 保存
					App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
					// 強制ですが再描画させます
					HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
					header.UpdateUserDataDisplay(AreaDefs.Region.Non);

					// BoardShopScroll sets this callback to its own UpdateContents, so a purchase
					// refreshes the table.
					if( m_UpdateCallback != null ){
						this.m_UpdateCallback();
					}

					SoundUtil.PlaySE("SE_purchase");
				}
			}
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( handle );
		}
		if( indicator != null ){
			indicator.Hide(MenuIndicator.Types.Processing);
		}
		yield return null;
	}
	
	//支払い処理
	private void PayOff(MasterData.MasterShopItemsData data, int buyNum)
	{
		if(App.SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			return;
		}
		// Negates the total so the Add calls subtract it: PayValue 50 and buyNum 3 give -150, and
		// the mission use count receives 150.
		int	price = data.PayValue * buyNum * -1;

		//消費
		switch(data.PayType)
		{
		case MenuDefs.PaymentType.Gold:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(price);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use( MissionDefs.ItemType.Coin, 0, -price );
			break;
		case MenuDefs.PaymentType.Diamond:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem( price );
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use( MissionDefs.ItemType.DiamondBoth, 0, -price );
			break;
		case MenuDefs.PaymentType.Apple:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(price);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use( MissionDefs.ItemType.Apple, 0, -price );

			break;
		// Other payment types charge nothing here.
		default:
			break;
		}
	}

	// ボタンを押したとき
	public void OnItemButton(){
		// Taps are ignored until a row is bound and while the IsPlaying callback returns true.
		if (m_ItemData == null || null != m_ItemData.IsPlaying && m_ItemData.IsPlaying.Invoke())
			return;

		{
			// タップしたらElementMaskにracastTargetがつく再生中のやつにrecastTargetをつける
			if( m_ItemData != null && m_ItemData.SetPlaying != null ){
				m_ItemData.SetPlaying.Invoke();
			}
		}

		//アイテムを持っていなければ
		if (m_ItemInfoDisplay.IsShortage)
		{
			OpenShotageWindow();
			return;
		}
		if (m_ItemInfoDisplay.IsExcess)
		{
			OpenExcessWindow();
			return;
		}

		// 購入ウィンドウを開く
		OpenBuyWindw();
	}
}
