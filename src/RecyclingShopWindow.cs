/*
 * Runs the recycling shop dialog. After the open animation it fetches the lineup from the server,
 * fills the scroll with item entries, and sets up the shuffle menu from the cost and remaining
 * count in the response. Tapping an item opens a buy dialog, and an OK result there starts a trade
 * request; a long press opens a detail dialog; the shuffle button goes through a cost check and a
 * confirmation before requesting a rerolled lineup. All these paths share m_IsPlaying: each entry
 * point returns early while it is set, and the dialog or network callback that ends the path
 * clears it. Shuffle cost type, price and remaining count are cached from the last successful
 * lineup response, so OpenShuffleCheck works without another request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//レシピショップメイン画面クラス
public class RecyclingShopWindow : MenuDialogBase
{
	//スクロール
	[SerializeField]
	private RecyclingShopScroll m_Scroll;

	//各メニュー
	[System.Serializable]
	private class Menu
	{
		/// <summary>
		/// Serialized group of shuffle-area widgets. Any of these fields may be left unassigned in
		/// the inspector, and Setup skips each one that is null.
		/// </summary>
		[SerializeField]
		private RecyclingShopShuffleButton ShuffleButton;		//シャッフルボタン

		[SerializeField]
		private UnityEngine.UI.Text ShuffleText;				//シャッフルボタンテキスト
		
		[SerializeField]
		private UnityEngine.UI.Text RestCountText;				//残リロール回数テキスト

		[SerializeField]
		private UnityEngine.UI.Text MessageText;				//メッセージテキスト

		//初期化
		public void Setup(int restCount,int paymentType,int price,bool nowLoading = false)
		{
			//メッセージ
			if(MessageText != null)
			{
				// The out-of-shuffles message is chosen only after loading, when restCount is 0 or
				// less. For example, restCount 0 with nowLoading false picks text 3101008, while
				// restCount 2, or any loading call, picks 3101007.
				bool showShuffleMessage = (!nowLoading) && (restCount <= 0);
				string message = string.Empty;
				if (showShuffleMessage == true)
				{
					//もう一度商品を入れ替えたいときには、ゲームプレイでアイテムをゲットして、キティルームを飾ると、魔法陣がパワーアップして使えるようになるよ
					message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3101008);
				}
				else
				{
					//水晶細工のお店 またお気に入りが見つかったら 購入に挑戦してみよう
					message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3101007);
				}
				MessageText.text = message;
			}
			
			// While loading, the shuffle button, its label and the remaining-count text are all
			// hidden. After loading they are all shown and then filled below.
			bool isActive = !nowLoading;
			//シャッフルボタン
			if(ShuffleButton != null)
			{
				ShuffleButton.gameObject.SetActive(isActive);
			}
			//シャッフルボタン
			if(ShuffleText != null)
			{
				ShuffleText.gameObject.SetActive(isActive);
			}
			//残り残数回数
			if(RestCountText != null)
			{
				RestCountText.gameObject.SetActive(isActive);
			}
			// The loading call stops here, so the button and count text are never filled with its
			// placeholder arguments.
			if(nowLoading)
			{
				return;
			}

			//シャッフルボタン
			if(ShuffleButton != null)
			{
				int itemId = MenuDefs.IdCoin;
				// Payment type 1 makes gems the shuffle cost item; any other value falls back to
				// coins.
				if(paymentType == 1)
				{
					itemId = MenuDefs.IdGem;
				}
				
				// The button gets the cost item, the price and the remaining count together in one
				// parameter object.
				RecyclingShopShuffleButton.SetupParameter sp = new RecyclingShopShuffleButton.SetupParameter();
				{
					sp.ExpendId = itemId;
					sp.ExpendAmount = price;
					sp.RestNum = restCount;
				}
				ShuffleButton.Setup(sp);
			}
			//残り排出回数
			if(RestCountText != null)
			{
				//シャッフル　残り ★１回
				string s = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3101006);
				// The master text is a format string with restCount as argument {0}, so restCount
				// 3 puts 3 in that slot.
				RestCountText.text = string.Format(s,restCount);
			}
		}
	}

	[SerializeField]
	private Menu m_Menu;

	//取り扱い商品リスト
	private RecycleShopItemData[] m_LineupDataList;

	//シャッフル処理
	private int m_ShufflePriceType = 0;//コストタイプ
	/// <summary>
	/// Together with m_ShufflePriceType, these values are cached from the last OK lineup response
	/// and read by OpenShuffleCheck. They stay 0 until such a response arrives, and a price of 0
	/// sends a shuffle down the free path.
	/// </summary>
	private int m_ShufflePrice = 0;//料金
	private int m_ShuffleRestCount = 0;//残回数

	//連打防止
	private bool m_IsPlaying = false;
	
	//!< メニューが表示処理終了を通知したかどうか
	private bool m_IsOpened = false;

	//オープン
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	/// <summary>
	/// m_IsOpened makes this body run once per instance, so a repeated animation-end notice does
	/// not start a second lineup fetch or replay the first-visit talk.
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		if(m_IsOpened == true)
		{
			return;
		}
		m_IsOpened = true;

		base.OnOpenAnimEnd();
		StartCoroutine(GetLineup());

		var tuM = App.SingletonMonoBehaviour<TutorialManager>.Instance;
		// The first-visit character message plays only when no tutorial is active and
		// IsFirstInfoStatus reports RecycleShop. The matching m_FirstInfoFlag entry is then set to
		// true and the user data is saved.
		if (!tuM.IsNowEnableTutorial())
		{
			var user = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
			if(user.IsFirstInfoStatus(MenuDefs.FirstInfoType.RecycleShop))
			{
				StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(611201));
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[(int)MenuDefs.FirstInfoType.RecycleShop] = true;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
			}
		}
	}

	//ダイアログに渡すデータをセット
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		if(m_Menu != null)
		{
			// Puts the menu into its loading state before the lineup arrives. The count, payment
			// type and price arguments are placeholders that Setup never reads when nowLoading is
			// true.
			m_Menu.Setup(0,1,0,true);
		}
	}

	/// <summary>
	/// AndroidのBackボタン時
	/// </summary>
	public override void OnAndroidBackButton()
	{
		// Back goes through CloseDialog, so it is ignored while m_IsPlaying is set.
		base.OnAndroidBackButton();
		CloseDialog();
	}

	//-----------------------------------ここから----------------------------------

	//ラインナップ取得コールバック
	private void LineupGetCallback(object res)
	{
		// Handles both the initial fetch and the OK result that GetLineupAndShuffle forwards. A
		// null or non-OK response changes nothing, so the previous menu and lineup stay in place.
		NetworkRequestRecycleLineupGet.Response ret = res as NetworkRequestRecycleLineupGet.Response;
		
		//error
		if( ret == null )
		{
			return;
		}
		
		//成功
		if( ret.result_code == NetWorkError.ErrorStatus.OK )
		{
			//シャッフル料金情報保存
			m_ShufflePriceType = ret.ShuffleCostType;
			m_ShufflePrice = ret.ShuffleCost;
			m_ShuffleRestCount = ret.ShuffleRestCount;
			if(m_Menu != null)
			{
				m_Menu.Setup(ret.ShuffleRestCount,ret.ShuffleCostType,ret.ShuffleCost);
			}
			
			//アイテムラインナップ
			if(ret.Lineup != null)
			{
				// A null Lineup leaves m_LineupDataList as it was (null before the first OK
				// response), and that value is still passed to the scroll below.
				m_LineupDataList = new RecycleShopItemData[ret.Lineup.Length];
				for(int i= 0; i < m_LineupDataList.Length; i++)
				{
					m_LineupDataList[i] = new RecycleShopItemData(ret.Lineup[i]);
				}
			}
			
			//アイテムスクロールデータセット
			if(m_Scroll != null)
			{
				m_Scroll.LoadData(m_LineupDataList, ItemClickAtion, ItemLongPressAction);
			}
			
			return;
		}
	}

	//----- クリスタルショップ操作 ここから -----

	//アイテムタッチ
	void ItemClickAtion(object arg)
	{
		//処理中
		if (m_IsPlaying)
		{
			return;
		}
		
		// Items with IsExcess set show the over-limit dialog instead of the buy dialog.
		// OpenExcessWindow sets and clears m_IsPlaying itself, so the flag is not set here first.
		RecycleShopItemData itemData = arg as RecycleShopItemData;
		if( itemData == null )
		{
			return;
		}

		//超過状態
		if(itemData.IsExcess == true)
		{
			//超過表示
			OpenExcessWindow(itemData.Id);
			return;
		}

		//処理開始
		m_IsPlaying = true;

		//アイテム購入画面オープン
		OpenItemBuyWindow(itemData);
	}

	//アイテム購入画面決定コールバック
	void ItemPurchaseDecideCallback(object arg)
	{
		//引数確認
		RecyclingShopBuyWindow.CloseParameter buyParam = arg as RecyclingShopBuyWindow.CloseParameter;
		// A null parameter or any non-OK result, such as a cancel, ends the purchase path by
		// clearing the m_IsPlaying that ItemClickAtion set.
		if ((buyParam == null) ||
		    (buyParam.Result != DialogParameter.ResultType.Ok))
		{
			m_IsPlaying = false;
			return;
		}

		//トレードリクエスト
		System.Action<object> func = delegate(object res) 
		{
			// The flag is cleared as soon as any trade response arrives, before its result code is
			// examined.
			m_IsPlaying = false;
			// On OK, BuyCount is raised and the needed crystals are removed from local data, so
			// the result window and the rebuilt scroll show the trade without a refetch.
			NetworkRequestRecycleTrade.Response ret = res as NetworkRequestRecycleTrade.Response;
			if( ret == null )
			{
				return;
			}
			
			//成功
			if( ret.result_code == NetWorkError.ErrorStatus.OK )
			{
				//購入回数足しておく
				buyParam.ItemData.BuyCount++;

				//消費したアイテム結果を保存
				PayOff(buyParam.ItemData);
				
				//効果音再生（購入）
				SoundUtil.PlaySE("SE_purchase");
				
				//アイテム購入結果画面オープン
				OpenItemBuyResultWindow(buyParam.ItemData);
				return;
			}

			//ラインナップ更新が必要
			if(ret.result_code == NetWorkError.ErrorStatus.SERVER_ERROR_RECYCLE_SHUFFLE_END)
			{
				//メニューをリロードする
				StartCoroutine(GetLineup());
				// SHUFFLE_END starts a fresh lineup fetch; any other non-OK code only leaves
				// m_IsPlaying cleared.
				return;
			}
		};

		//メニュー再生停止中でなければ
		if(this.gameObject != null)
		{
			// The trade request runs as a coroutine on this component, with func passed in as its
			// response handler.
			StartCoroutine(RecyclingShopAPI.CallTradeAPI(buyParam.ItemData,func));
		}
	}

	//クリスタルアイテム長押し
	private void ItemLongPressAction(object arg)
	{
		//処理中
		if (m_IsPlaying)
		{
			return;
		}

		// A long press opens the detail dialog, and OpenCrystalDetailWindow sets m_IsPlaying
		// itself.
		RecycleShopItemData itemData = arg as RecycleShopItemData;
		if( itemData == null )
		{
			return;
		}

		//クリスタル詳細画面オープン
		OpenCrystalDetailWindow(itemData.Id);
	}

	//料金支払い
	private void PayOff(RecycleShopItemData data)
	{
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			return;
		}

		// Each NeedElements entry removes Value units of crystal Id from the local item store. For
		// an entry with Id 5 and Value 3, DeleteCrystalData(5, 3) is called.
		foreach(var have in data.NeedElements)
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.DeleteCrystalData(have.Id, have.Value);
		}
	}

	//通貨確認
	private bool HaveShortageResources(MenuDefs.PaymentType type,int price)
	{
		// Returns true when the held amount is below price. For example, 50 gems against a price
		// of 100 gives true, and 100 against 100 gives false. Any payment type other than Diamond
		// or Gold also returns true.
		switch(type)
		{
		case MenuDefs.PaymentType.Diamond:
			{
				int gem_num = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
				return (gem_num < price) ? true : false;
			}
		case MenuDefs.PaymentType.Gold:
			{
				int gold_num = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
				return (gold_num < price) ? true : false;
			}
		}
		return true;
	}
	//----- クリスタルショップ操作 ここまで -----

	//職人バード用ここから
	//ダイアログを閉じる
	private void CloseDialog()
	{
		//処理中
		if (m_IsPlaying)
		{
			return;
		}
		
		// The flag is set and never cleared here, so no click, shuffle or back action can start
		// while the dialog is closing.
		m_IsPlaying = true;
		
		//ダイアログを閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
	}
	
	//ラインナップ取得
	IEnumerator GetLineup()
	{
		//取得
		yield return StartCoroutine(RecyclingShopAPI.CallShopLineupGet(0,LineupGetCallback));
	}

	//シャッフルラインナップ取得
	IEnumerator GetLineupAndShuffle()
	{
		// Requests a rerolled lineup by passing 1, where GetLineup passes 0. m_IsPlaying stays set
		// for the whole request, and each exit path below clears it.
		m_IsPlaying = true;
		//取得
		NetworkRequestRecycleLineupGet.Response resData = null;
		
		yield return null;
		
		// The handler only stores a copy of the response. The result is examined after the request
		// coroutine has finished, which lets the SHUFFLE_END path yield on a second fetch.
		System.Action<object> response = delegate(object arg) 
		{
			//error
			NetworkRequestRecycleLineupGet.Response ret = arg as NetworkRequestRecycleLineupGet.Response;
			if( ret == null )
			{
				return;
			}
			
			//データをコピーして保持
			resData = ret.Copy();
		};

		//リロール通信
		yield return StartCoroutine(RecyclingShopAPI.CallShopLineupGet(1,response));

		// If no lineup response was received, the shuffle ends with nothing changed.
		if(resData == null)
		{
			m_IsPlaying = false;
			yield break;
		}

		//通信結果
		switch(resData.result_code)
		{
		// OK reuses LineupGetCallback, which caches the new cost and count and reloads the scroll.
		case NetWorkError.ErrorStatus.OK:
			//成功時の処理
			LineupGetCallback(resData);
			break;

		// When shuffles have run out, a normal fetch refreshes the remaining count so the menu
		// shows its exhausted state. Other codes fall through and only clear the flag.
		case NetWorkError.ErrorStatus.SERVER_ERROR_RECYCLE_SHUFFLE_END:
			//回数切れの処理
			//残り回数を反映して、シャッフルボタンを消す
			yield return StartCoroutine(GetLineup());
			break;
		}
		m_IsPlaying = false;
	}

	//シャッフル確認
	public void	OpenShuffleCheck()
	{
		//処理中
		if (m_IsPlaying)
		{
			return;
		}
		
		//処理開始
		m_IsPlaying = true;
		
		//シャッフル料金確認
		bool isNoCost = (m_ShufflePrice <= 0);
		// A price of 0 or less, which is also the value before any lineup has loaded, opens a
		// plain yes/no confirmation instead of checking funds.
		if(isNoCost)
		{
			//無料シャッフル確認画面ダイアログオープン
			MenuDialogTwoButtons.OpenParameter param = new MenuDialogTwoButtons.OpenParameter();
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3105001);	//クリスタル職人
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3105002);
			DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(title,message,null,param);

			//シャッフル用ダイアログコールバック
			MenuDialogManager.OnDialogClose func = delegate(object arg) 
			{
				// The flag is cleared on any close; on OK, GetLineupAndShuffle then sets it again.
				m_IsPlaying = false;
				//引数でダイアログの結果を判定
				DialogParameter.CloseParameter close_param = arg as DialogParameter.CloseParameter;
				if ((close_param == null) ||
				    (close_param.Result != DialogParameter.ResultType.Ok))
				{
					return;
				}
				StartCoroutine(GetLineupAndShuffle());
			};
			
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo,func,sp,true);
			return;
		}

		//通貨支払い可能か
		bool enablePay = HaveShortageResources((MenuDefs.PaymentType)m_ShufflePriceType,m_ShufflePrice);
		// enablePay holds the shortage result, so true here means the balance is below the price.
		// Payment type 1 opens the gem shortage dialog and any other type opens the coin one; both
		// clear m_IsPlaying when they close.
		if(enablePay == true)
		{
			//不足しているときの処理
			if(m_ShufflePriceType == 1)
			{
				//ダイヤ
				ShopInstantDialog.OpenShortageGemDialog(delegate ()
				{
					m_IsPlaying = false;
				});
			}
			else
			{
				//コイン
				ShopInstantDialog.OpenShortageCoinDialog(delegate ()
				{
					m_IsPlaying = false;
				});
			}
			return;
		}

		//シャッフル確認画面ダイアログオープン
		RecyclingShopShuffleCheckWindow.OpenParameter param2 = new RecyclingShopShuffleCheckWindow.OpenParameter();
		// The paid confirmation gets the cached payment type and price to show.
		param2.PaymentType = (MenuDefs.PaymentType)m_ShufflePriceType;
		param2.Price = m_ShufflePrice;
		DialogParameter.OpenParameter sp2 = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param2);
		
		//シャッフル用ダイアログコールバック
		MenuDialogManager.OnDialogClose func2 = delegate(object arg) 
		{
			m_IsPlaying = false;
			
			//引数でダイアログの結果を判定
			DialogParameter.CloseParameter close_param = arg as DialogParameter.CloseParameter;
			if ((close_param == null) ||
			    (close_param.Result != DialogParameter.ResultType.Ok))
			{
				return;
			}
			StartCoroutine(GetLineupAndShuffle());
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.RecyclingShopShuffleCheck,func2,sp2,true);
	}

	//所持数超過ウインドウオープン
	public void OpenExcessWindow(int itemId)
	{
		//処理中
		if (m_IsPlaying)
		{
			return;
		}
		// The over-limit dialog clears the flag when it closes.
		m_IsPlaying = true;

		//ダイアログを閉じたら処理終了
		System.Action func = delegate() 
		{
			m_IsPlaying = false;
		};
		
		ShopInstantDialog.OpenExcessDialog(itemId,func);
	}

	//アイテム購入画面オープン
	public void OpenItemBuyWindow(RecycleShopItemData data)
	{
		// Has no m_IsPlaying check of its own: ItemClickAtion sets the flag before calling it, and
		// ItemPurchaseDecideCallback ends the path.
		RecyclingShopBuyWindow.OpenParameter prm = new RecyclingShopBuyWindow.OpenParameter();
		prm.ItemData = data;

		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, prm);

		//ダイアログ決定コールバック
		MenuDialogManager.OnDialogClose func = ItemPurchaseDecideCallback;
		
		//オープン
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.RecyclingShopBuy,func,sp,true);
	}

	//アイテム購入結果画面オープン
	public void OpenItemBuyResultWindow(RecycleShopItemData data)
	{
		// When the result dialog closes, the scroll is rebuilt from the same m_LineupDataList so
		// the incremented BuyCount shows, and then the flag is cleared.
		RecyclingShopBuyResultWindow.OpenParameter prm = new RecyclingShopBuyResultWindow.OpenParameter();
		prm.ItemData = data;
		
		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, prm);
		
		//ダイアログコールバック
		MenuDialogManager.OnDialogClose func = delegate(object argBack) 
		{
			//スクロールデータ再更新
			m_Scroll.LoadData(m_LineupDataList, ItemClickAtion, ItemLongPressAction);

			//再生終了
			m_IsPlaying = false;
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.RecyclingShopBuyResult,func,sp,true);
	}

	//クリスタル詳細画面オープン
	private void OpenCrystalDetailWindow(int id)
	{
		//処理中
		if (m_IsPlaying)
		{
			return;
		}
		
		//処理開始
		m_IsPlaying = true;

		//パラメータ設定
		CrystalDetailWindow.OpenParameter prm = new CrystalDetailWindow.OpenParameter();
		prm.Id = id;

		DialogParameter.OpenParameter sp = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, prm);
		
		//決定コールバックセット
		MenuDialogManager.OnDialogClose func = 
			delegate(object arg) 
		{
			m_IsPlaying = false;
		};
		
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CrystalDetail,func,sp,true);
	}
	///---------------------------------職人バード用ここまで---------------------------------

	//閉じるボタンタッチ
	public void OnCloseButton()
	{
		CloseDialog();
	}

	//シャッフルボタン
	public void OnShuffleButton()
	{
		// Checked here and again in OpenShuffleCheck, which is also where the flag gets set.
		if (m_IsPlaying)
		{
			return;
		}

		OpenShuffleCheck();
	}

	///---------------------------------ここまで---------------------------------

	public class OpenParameter : DialogParameter.OpenParameter
	{
		/// <summary>
		/// Carries no title, message or custom parameters.
		/// </summary>
		public OpenParameter() : base(string.Empty, string.Empty, null, null){ }
	}
}
