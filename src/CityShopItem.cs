/*
 * Shows one city-shop lineup entry and runs its purchase and detail views. UpdateContent binds a
 * BoardShopItemData and sets the buttons' interactability from CanBuy, from the unlock rank
 * against the city rank, and from the sale limit. A tap opens the buy dialog unless the item is in
 * excess. The dialog's close callback starts ServerWait, which on a zero result code adds the
 * bought decoration parts or crystals, saves, counts the purchase, consumes the needed crystals
 * and plays a sound. Long presses open a decoration or crystal detail dialog, or a hint dialog
 * listing the needed elements.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.ComponentModel;

//----------------------------------------------
//	シティ商店アイテム単体データ
//----------------------------------------------
public class CityShopItem : UITableViewCell<BoardShopItemData>
{
	// アイテム情報表示
	[SerializeField]
	private ShopItemInfoDisplay m_ItemInfoDisplay;
	
	// 選択ボタン
	[SerializeField]
	private MultiButton m_SelectButton;
	[SerializeField]
	private MultiButton m_CrystalHintButton;
	[SerializeField]
	private ButtonTouchRangeSetter m_CrystalHintButtonRange;
	
	//販売制限かかってるかのアイコン
	[SerializeField]
	private GameObject	m_PurchaseLimitIcon = null;
	
	//メニュー表示中にアプリツリーを押した時のチュートリアル
	[SerializeField] private GameObject				m_TutorialObject_AppleTree = null;


	// ボタンイベント
	private System.Action	m_UpdateCallback = null;

	/// <summary>
	/// Assigned at the start of UpdateContent; OnItemClick and ServerWait use it without a null
	/// check, so they rely on the cell having been bound.
	/// </summary>
	private BoardShopItemData m_ItemData = null;
	// アップデートする
	public override void UpdateContent( BoardShopItemData itemData )
	{
		base.UpdateContent( itemData );
		m_ItemData = itemData;
		m_UpdateCallback = itemData.CallBack;
		// セットアップする
		if( m_ItemInfoDisplay != null ){
			m_ItemInfoDisplay.Setup(itemData, 1);
		}

		// Board-shop rows carry -1 for both ranks and pass this check. A city row with unlock rank
		// 3 in a rank-2 city fails, and both buttons are disabled.
		bool	conditionOK = ( itemData.UnlockRank <= itemData.CityRank );

		if( m_SelectButton != null ){
			m_SelectButton.interactable = itemData.CanBuy && conditionOK;
		}
		if( m_CrystalHintButton != null ){
			m_CrystalHintButton.interactable = itemData.CanBuy && conditionOK;
		}
		//マルチボタン長押しに必要素材が一個も登録されていなければ無効に
		if( m_CrystalHintButtonRange != null ){
			// With no info display, the hint button's touch range stays enabled.
			bool	enabled = true;
			if( m_ItemInfoDisplay != null ){
				enabled = m_ItemInfoDisplay.HaveNeedElements();
			}
			m_CrystalHintButtonRange.enabled = enabled;
		}
		if( m_SelectButton != null ){
			m_SelectButton.UseLongPressEvent = true;
		}

		if (m_PurchaseLimitIcon != null){
			// A LimitNum of 0 means no sale limit, so the icon is hidden.
			m_PurchaseLimitIcon.SetActive( itemData.LimitNum > 0 );
		}
		// True once purchases reach the limit. LimitNum 3 with BuyCount 3 gives !(3 > 3) and
		// disables both buttons, while BuyCount 2 leaves them as set above.
		bool	isLimitOver = ( itemData.LimitNum > 0 && !(itemData.LimitNum > itemData.BuyCount) );
		if( isLimitOver && m_SelectButton != null )
			m_SelectButton.interactable = false;
		if( isLimitOver && m_CrystalHintButton != null )
			m_CrystalHintButton.interactable = false;

		if (m_TutorialObject_AppleTree != null)
		{
			// Only the row with this master id shows the tutorial object; every other row hides
			// it, so a recycled cell does not keep it.
			if( itemData.MasterData.Id == 55000002) //リンゴの～
			{
				m_TutorialObject_AppleTree.SetActive(true);
			}
			else
			{
				m_TutorialObject_AppleTree.SetActive(false);
			}
		}
	}

	//アイテム余剰時のウィンドウ
	private void OpenExcessWindow()
	{
		MenuDialogDecide.OpenParameter decideParam = new MenuDialogDecide.OpenParameter();
		
		//決定ボタン設定
		decideParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global, 103 );
		
		//テキスト設定
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501006 );
		text = string.Format(text, m_ItemInfoDisplay.ItemName);
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, text, null, decideParam );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, null, dialogParam );
	}

	// シティ購入ウィンドウを開く
	private void OpenCityShopBuyWindw()
	{
		// 購入ウィンドウに表示する
		ShopItemBuyWindow.OpenParameter param = new ShopItemBuyWindow.OpenParameter();
		param.ItemData = m_ItemInfoDisplay.ItemData;
		param.ItemName = m_ItemInfoDisplay.ItemName;
		// Unlike the board shop, the city buy dialog applies the price rate.
		param.UsePriceRate = true;

		// ウィンドウを開く
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param );

		//購入ウィンドウを表示したのでチュートリアルステップを遷移
		TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.SelectShopItem);

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.ShopItemBuy, CityShopBuyCloseCallback, dialogParam );
	}
	
	//デコ詳細ウィンドウを開く
	private void OpenDecoDetailWindow()
	{
		DecoPartsDetailWindow.OpenParameter	openParam = new DecoPartsDetailWindow.OpenParameter();
		openParam.Id = m_ItemInfoDisplay.ItemData.MasterData.Id;
		DialogParameter.OpenParameter	param = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, openParam );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.DecoPartsDetial, null, param );
	}
	//クリスタル詳細ウィンドウを開く
	private void OpenCrystalDetailWindow()
	{
		CrystalDetailWindow.OpenParameter	openParam = new CrystalDetailWindow.OpenParameter();
		openParam.Id = m_ItemInfoDisplay.ItemData.MasterData.Id;
		DialogParameter.OpenParameter	param = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, openParam );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CrystalDetail, null, param );
	}
	
	void CityShopBuyCloseCallback( System.Object arg )
	{
		ShopItemBuyWindow.CloseParameter result =
			arg as ShopItemBuyWindow.CloseParameter;
		if( result == null ){
			return;
		}
		if( result.Result != DialogParameter.ResultType.DECIDE ){
			return;
		}
		// Without shop item data, ServerWait could not read the category or the needed elements,
		// so the purchase is dropped here.
		if( m_ItemInfoDisplay.ShopItemData == null ){
			return;
		}

		//指定したアイテム購入
		int	buyNum = result.BuyNum;

		// Uses the same board-cell encoding as the board shop: position (3, 25) gives 3025.
		int mapId = App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition.x * 1000 + App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerPosition.y;
		//ローディング起動・サーバー通信の終了待ち
		StartCoroutine( ServerWait(mapId, m_ItemInfoDisplay.ItemData, buyNum, m_ItemData.CityId ) );
	}

	/// <summary>
	/// サーバーレスポンスを待って処理を続けるコルーチン
	/// </summary>
	private IEnumerator ServerWait(int mapId, BoardShopItemData itemData, int qua, System.Object arg)
	{
		// Set only when the purchase succeeds outside an active tutorial; it gates the
		// bargain-item update at the end.
		bool isSuccess = false;

		MenuIndicator indicator = null;
		if( App.SingletonMonoBehaviour<MenuSysManager>.Instance != null ){
			indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();
			if( indicator != null ){
				indicator.Show(MenuIndicator.Types.Processing);
			}
		}

		int itemId = itemData.MasterData.Id;

		NetworkRequestShopBuy request = new NetworkRequestShopBuy( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, mapId, itemId, qua, arg );//1っていうか個数、キレイに流用してるだけ

		int handle	= App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( request );
		// If no request was issued (handle 0), the header refresh, the row callback and the
		// tutorial check are all skipped.
		if( handle != 0 ){
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) )
				yield return null;

			NetworkRequestShopBuy res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestShopBuy;
			if(res != null)	{
				if( res.response.result_code == 0 )	{
					Debug.Log("ShopBuy Result:" + res.response.result_code);

					// Building purchases register each entry of deco_list under its server unique
					// id and count deco_list.Length rather than qua; crystal purchases add qua
					// directly. Other categories add nothing but still save, count the buy and
					// pay.
					switch( m_ItemInfoDisplay.ShopItemData.Category )
					{
					case MasterData.MasterShopItemsData.CategoryType.Building:
						for(int i=0; i<res.response.deco_list.Length; i++)
						{
							//アイテムの一覧に登録
							App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsDataFromUniqueID( res.response.deco_list[i].id, res.response.deco_list[i].decoparts_id, 1 );
						}

						// ミッションのフラグ追加・デコパーツを作ったらミッションに伝える
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Buy( MissionDefs.ItemType.DecoParts, itemData.MasterData.Id, res.response.deco_list.Length );
						break;
					case MasterData.MasterShopItemsData.CategoryType.Crystal:
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData( itemData.MasterData.Id, qua );
						// ミッションのフラグ追加・クリスタルを作ったらミッションに伝える
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Buy( MissionDefs.ItemType.Crystal, itemData.MasterData.Id, qua );
						break;
					}
					
					// 保存
					App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();

					//購入制限記録
					m_ItemData.BuyCount += qua;

					// 使用した素材の消費
					PayOff(itemData.MasterData, qua);
					
					SoundUtil.PlaySE("SE_purchase");



					//購入確認チュートリアル中は成功してもベリファイを発動させないで
					if (App.SingletonMonoBehaviour<TutorialManager>.Instance == null || !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
					{
						isSuccess = true;
					}
				}
			}
			// The header refresh and row callback that follow run whenever the request completed,
			// whatever the result code.
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( handle );
			// 強制ですが再描画させます
			HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
			header.UpdateUserDataDisplay(AreaDefs.Region.Non);
			
			ResultCloseCallback( null );

			//演出を加える前の通信結果時点で再生
			if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.VerifyBuy, false))
			{
				yield return null;
			}
		}
		if( indicator != null ){
			indicator.Hide(MenuIndicator.Types.Processing);
		}


		//チュートリアル対応
		//10ベリーのりんごを買ってから、10ベリーのアイテム広告買い
		if (isSuccess && App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsBargainItem)
		{
			//広告表示するアイテム変更だけ実行
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.UserTypeResetItem(BoardItemManager.ItemUserType.system);
			//広告更新
			if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateItemIcon();
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Forwards to the row's CallBack, which CityShopItemScroll sets to its UpdateContents; the
	/// argument is ignored.
	/// </summary>
	private void ResultCloseCallback( System.Object arg )
	{
		if( m_UpdateCallback != null ){
			this.m_UpdateCallback();
		}
	}

	//支払い処理
	private void PayOff(MasterData.MasterShopItemsData data, int buyNum)
	{
		if( App.SingletonMonoBehaviour<UserDataManager>.Instance == null ){
			return;
		}

		//消費
		foreach( MasterData.MasterShopItemsData.NeedElem elem in m_ItemInfoDisplay.ShopItemData.NeedElemList ){
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.DeleteCrystalData( elem.Id, elem.Value * buyNum );
		}
	}

	// ボタンを押したとき
	public void OnItemClick(){

		// An excess item shows its notice before SetPlaying is invoked, so only a tap that opens
		// the buy dialog marks playback.
		if( null != m_ItemData.IsPlaying && m_ItemData.IsPlaying.Invoke() )
			return;
		
		if (m_ItemInfoDisplay.IsExcess)
		{
			OpenExcessWindow();
			return;
		}

		// タップしたらElementMaskにracastTargetがつく再生中のやつにrecastTargetをつける
		if( m_ItemData.SetPlaying != null ){
			m_ItemData.SetPlaying.Invoke();
		}

		// 購入ウィンドウを開く
		OpenCityShopBuyWindw();
	}


	public void OnLongPress()
	{
		if (m_ItemData != null && m_ItemData.IsPlaying != null && m_ItemData.IsPlaying.Invoke())
			return;

		//チュートリアル中のみ未使用アイテム選択不能
		// 過去作と同じくチュートリアルフラグをもらっていることをチュートリアル中と判断
		if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
		{
			return;
		}

		// タップしたらElementMaskにracastTargetがつく再生中のやつにrecastTargetをつける
		if( m_ItemData != null && m_ItemData.SetPlaying != null ){
			m_ItemData.SetPlaying.Invoke();
		}

		// カテゴリでなんか・・・ウィンドウ開く
		MenuDefs.ItemType	type =
			MenuUtility.GetItemType( m_ItemInfoDisplay.ItemData.MasterData.Id );
		// Item types other than Building and Crystal open nothing.
		switch( type ){
		// デコじゃったらデコウィンドウ
		case MenuDefs.ItemType.Building:
			OpenDecoDetailWindow();
			break;
		case MenuDefs.ItemType.Crystal:
			OpenCrystalDetailWindow();
			break;
		}
	}
	public void OnLongPressCrystalButton()
	{
		if (m_ItemData != null && m_ItemData.IsPlaying != null && m_ItemData.IsPlaying.Invoke())
			return;

		// タップしたらElementMaskにracastTargetがつく再生中のやつにrecastTargetをつける
		if( m_ItemData != null && m_ItemData.SetPlaying != null ){
			m_ItemData.SetPlaying.Invoke();
		}

		//クリスタルウィンドウを描画
		MenuDialogCrystalHint.OpenParameter oparam = new MenuDialogCrystalHint.OpenParameter();

		// The hint dialog lists the display's needed elements; UpdateContent disables this
		// button's touch range when there are none.
		oparam.elementList = m_ItemInfoDisplay.NeedElements();

		DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, oparam );
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CrystalHint, null, param );
	}
}
