/*
 * Runs the in-game currency shop dialog. When the open animation ends, it wires the category tabs
 * under m_TabRoot and selects the tab matching the OpenParameter category. Each tab click
 * recolours the tabs and starts a coroutine that refreshes the lineup from the server and fills
 * m_Scroll. The Gem tab first requires a registered birth year and month, and the window closes if
 * none gets registered. Item clicks start a purchase coroutine that m_IsPurchasing keeps to one at
 * a time. m_CustomParam, m_GemDataList and m_CoinDataList are shared by all these coroutines.
 */
using System.Collections;

public class GameMoneyShopWindow : MenuDialogBase
{
	[UnityEngine.SerializeField] private UnityEngine.UI.Text m_PaidGemNumText;
	[UnityEngine.SerializeField] private UnityEngine.UI.Text m_FreGemNumText;
	[UnityEngine.SerializeField] private GameMoneyShopScroll m_Scroll;
	[UnityEngine.SerializeField] private UnityEngine.GameObject m_TabRoot;
	[UnityEngine.SerializeField] private UnityEngine.Color m_ActiveTabColor;	
	/// <summary>
	/// Taken from the first tab ever clicked, then written back onto each previously active tab
	/// when another tab is selected.
	/// </summary>
	private UnityEngine.Color m_TabDefaultColor;
	private GameMoneyCategoryTab m_ActiveTab;
	private GameMoneyCategoryTab[] m_TabList;
	
	/// <summary>
	/// Set by SetCustomParam; TabClickAction overwrites its Category, which GetLineupListTabClick
	/// then reads.
	/// </summary>
	private GameMoneyShopWindow.OpenParameter m_CustomParam;
	/// <summary>
	/// True from the start of GemPurchaseFlow until it ends, including its early exits;
	/// ItemClickAction ignores clicks while it is set.
	/// </summary>
	private bool m_IsPurchasing;
	/// <summary>
	/// Makes the tab setup in OnOpenAnimEnd run once per window instance.
	/// </summary>
	private bool m_IsOpened;
	/// <summary>
	/// Both lineup arrays stay null until a lineup request succeeds, and a failed request keeps the
	/// previous arrays.
	/// </summary>
	private MasterData.MasterGameMoneyShopItemsData[] m_GemDataList;
	private MasterData.MasterGameMoneyShopItemsData[] m_CoinDataList;
	
	public override void Open( object arg ) { base.Open(arg); }
	public override void OnOpenAnimEnd()
	{
		// Later open-animation ends skip the base call too. When m_TabRoot is null, m_IsOpened
		// stays false, so setup is tried again next time.
		if (m_IsOpened) return;
		base.OnOpenAnimEnd();
		if (m_TabRoot == null) return;
		// Without an argument, GetComponentsInChildren returns only tabs on active objects.
		m_TabList = m_TabRoot.GetComponentsInChildren<GameMoneyCategoryTab>();
		foreach (var t in m_TabList)
		{
			t.Setup(TabClickAction);
			// Clicking the matching tab here starts its lineup coroutine right away; m_CustomParam
			// has been set by SetCustomParam before the animation ends.
			if (m_CustomParam != null && t.Category == m_CustomParam.Category)
			{
				TabClickAction(t);
			}
		}
		m_IsOpened = true;
	}
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// An argument that is not an OpenParameter leaves any earlier m_CustomParam and display
		// untouched.
		var param = arg as OpenParameter;
		if (param == null) return;
		m_CustomParam = param;
		UpdateDataDisplay();
	}
	public override void OnForeground()
	{
		base.OnForeground();
		// Refreshes the gem count and header when the window comes back to the front.
		UpdateDataDisplay();
	}

	/// <summary>
	/// Runs once per tab click. It gates the Gem tab behind birth registration, refreshes the
	/// lineup, then rebuilds the scroll list for tab.Category. Quick repeated clicks start
	/// independent coroutines that write the same fields and scroll.
	/// </summary>
	private IEnumerator GetLineupListTabClick(GameMoneyCategoryTab tab)
	{
		int handle = 0;
		if ( tab.Category == MenuDefs.ShopType.Gem  )
		{
			//生年月チェック
			bool isRegisted   = false;
			bool isConfirm    = false;
			bool isRegistRequest = false; 
			int  birthYear   = 0;
			int  birthMonth  = 0;

			if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsRegistedUserBirth() )
			{
				isRegisted = true;
			}

			//未登録なら入力させる
			if ( !isRegisted )
			{
				var customParam   = new BirthInputWindow.OpenParameter();
												
				//ダイアログ準備
				DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam, UnityEngine.TextAnchor.MiddleCenter );
				MenuDialogManager.OnDialogClose endCallback = ( arg ) =>
				{						
					BirthInputWindow.CloseParameter param = arg as BirthInputWindow.CloseParameter;
					// A close that is not Yes, or an argument that is not a CloseParameter, only
					// ends the wait; isRegistRequest stays false, so the shop closes further down.
					if ( param == null || param.Result != DialogParameter.ResultType.Yes )
					{
						isConfirm = true;
						return;
					}	
								
					birthYear   = param.BirthYear;
					birthMonth  = param.BirthMonth;

					isConfirm   = true;
					isRegistRequest = true;
				};
				
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.BirthInput, endCallback, openParam, true);
				
				while( isConfirm == false )
				{
					yield return null;
				}
			}
		
			//生年月の登録に成功したらデータ更新
			if ( isRegistRequest )
			{
				//サーバー更新
				handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestBirthdaySet(birthYear,birthMonth));
		
				// A zero handle or a non-success result leaves isRegisted false, which also closes
				// the shop below.
				if (handle != 0)
				{
					while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
					{
						yield return null;
					}

					//ダイアログを出す。
					NetworkRequestBirthdaySet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestBirthdaySet;
					if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS )
					{
						//ローカル更新
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BirthYear  = birthYear;
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_BirthMonth = birthMonth;

						isRegisted = true;

						bool isOpen = true;
	
						//ダイアログ準備
						var customParam2 = new MenuDialogDecide.OpenParameter();
						customParam2.Parent         = this.gameObject;
						customParam2.ButtonName     = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
						string strMessage           = "生年月を登録しました。";
						DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, strMessage, null, customParam2, UnityEngine.TextAnchor.MiddleCenter );
						MenuDialogManager.OnDialogClose callback = ( arg ) => 
						{
							isOpen = false;
						};
							
						//ダイアログを開く
						App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, callback, openParam, true );
						// Waits until the confirmation dialog calls back.
						while (isOpen)
						{
							yield return null;
						}

					}
				}
			}

			//ダイアログ閉じた後、リストアップ。
			//アニメーション中にリストアップするとカクカクしたり見ずらくなるのでちょっとだけ遅延させる。
			if ( isRegisted == true )
			{
				// The delay is 0.5 s of frame time, for example about 30 frames at 60 fps.
				float timer = 0.5f;
				while( timer > 0.0f )
				{
					timer -= UnityEngine.Time.deltaTime;
					yield return null;
				}
			}
			else
			{
				//きかなかったら終了
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
				yield break;
			}
		}
		

		//アップする前に最新を確認する。
		switch (m_CustomParam.Category)
		{
			case MenuDefs.ShopType.Gem:
				
				//最新通信。
				handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
				
				if (handle != 0)
				{
					while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
					{
						yield return null;
					}
					
					NetworkRequestGlobalShopLineup res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
					if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS )
					{
						m_CoinDataList = res.response.coin_lineup_list;
						m_GemDataList = res.response.gem_lineup_list;
					}
				
					// The handle is released whether or not the result was a success.
					App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				}
			break;
			case MenuDefs.ShopType.Coin:
				
				//最新通信。
				handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
				
				if (handle != 0)
				{
					while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
					{
						yield return null;
					}
					
					NetworkRequestGlobalShopLineup res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
					if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS )
					{
						m_CoinDataList = res.response.coin_lineup_list;
						m_GemDataList = res.response.gem_lineup_list;
					}
				
					App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				}
			break;
		}

		
		switch( tab.Category )
		{
			case MenuDefs.ShopType.Gem:

				//クラウドから取得したタイミングによってはこの時点でも取れないので。
				if (m_GemDataList == null)
				{
					yield break;
				}
				
				var isDiamondSale  = false;
				System.Collections.Generic.List<GameMoneyShopItemData> GemitemDataList = new System.Collections.Generic.List<GameMoneyShopItemData>();
				foreach (var d in m_GemDataList)
				{
					// Each master row gets ItemClickAction as its callback, so every purchase goes
					// through this window.
					GemitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Gem, d, ItemClickAction));
					if (d.IsSale) isDiamondSale = true;
				}
				if (m_Scroll != null)
				{
					// Each step waits one frame: reset to the top, initialise, then park the list
					// at local x = -4000, load the items and restore the saved position.
					m_Scroll.SetScrollbarValue( 0.0f );
					yield return null;
					m_Scroll.Initialize();
					yield return null;

					//位置決め直し
					var localPos   = m_Scroll.transform.localPosition;
					m_Scroll.transform.localPosition = new UnityEngine.Vector3(-4000.0f,0.0f,0.0f);
					yield return null;

					m_Scroll.LoadData(GemitemDataList.ToArray());
					m_Scroll.transform.localPosition = localPos;

				}
			break;
			case MenuDefs.ShopType.Coin:
				
				//クラウドから取得したタイミングによってはこの時点でも取れないので。
				if (m_CoinDataList == null)
				{
					yield break;
				}
				
				System.Collections.Generic.List<GameMoneyShopItemData> CoinitemDataList = new System.Collections.Generic.List<GameMoneyShopItemData>();
				foreach (var d in m_CoinDataList) CoinitemDataList.Add(new GameMoneyShopItemData(MenuDefs.ShopType.Coin,d, ItemClickAction));
				if (m_Scroll != null)
				{
					m_Scroll.SetScrollbarValue( 0.0f );
					yield return null;
					m_Scroll.Initialize();
					yield return null;
					
					//位置決め直し
					var localPos   = m_Scroll.transform.localPosition;
					m_Scroll.transform.localPosition = new UnityEngine.Vector3(-4000.0f,0.0f,0.0f);
					yield return null;
					
					m_Scroll.LoadData(CoinitemDataList.ToArray());
					
					m_Scroll.transform.localPosition = localPos;
				}
			break;
		}
	}


	/// <summary>
	/// Fetches the lineup first, then does the same tab wiring and selection as OnOpenAnimEnd, but
	/// without setting m_IsOpened.
	/// </summary>
	private IEnumerator GetLineupList(System.Object arg)
	{

		//ネットワークリクエストを送る
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGlobalShopLineup());
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			
			NetworkRequestGlobalShopLineup res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGlobalShopLineup;
			if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS )
			{
				m_CoinDataList = res.response.coin_lineup_list;
				m_GemDataList = res.response.gem_lineup_list;
			}
		
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
		}
		
		// The lists are still stored even when there is no tab root to wire.
		if (m_TabRoot == null)
		{
			yield break;
		}

		
		//リストの選択も行う。
		m_TabList = m_TabRoot.GetComponentsInChildren<GameMoneyCategoryTab>();
		foreach (var t in m_TabList)
		{
			t.Setup(TabClickAction);
			if (m_CustomParam != null && t.Category == m_CustomParam.Category)
			{
				TabClickAction(t);
			}
		}
		
		yield return null;
	}
	private void UpdateDataDisplay()
	{
		// Does nothing until SetCustomParam has stored a parameter.
		if (m_CustomParam == null) return;

		if (m_PaidGemNumText != null)
		{
			// Shows the profile's m_Gem value, for example 120 becomes "有償：120個".
			m_PaidGemNumText.text = string.Format("有償：{0}個", App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem);
		}
		
		var header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
		if (header != null)
		{
			var dialogHeader = header.GetFullDialogHeaderReference();
			if (dialogHeader != null)
			{
				dialogHeader.UpdateContents();
			}
		}
	}
	/// <summary>
	/// Example: clicking A first records A's colour as the default and paints A active; clicking B
	/// then restores A and paints B. m_CustomParam must be non-null here. Clicking the active tab
	/// again restarts the lineup coroutine.
	/// </summary>
	private void TabClickAction( GameMoneyCategoryTab tab)
	{
		if (tab == null) return;
		//色切り替えて
		if (m_ActiveTab == null)
		{
			m_TabDefaultColor = tab.TabColor;
		}
		else
		{
			m_ActiveTab.TabColor = m_TabDefaultColor;
		}
		m_ActiveTab = tab;
		m_ActiveTab.TabColor = m_ActiveTabColor;

		//アイテムリストを更新する
		m_CustomParam.Category = tab.Category;
		StartCoroutine(GetLineupListTabClick(tab));
}
	
	private void GemTabDisplay(System.Object arg)
	{
		// Needs m_TabList, which is filled when the tabs are set up.
		var tab = System.Linq.Enumerable.First(m_TabList, item => item.Category == MenuDefs.ShopType.Gem);
		if (tab == null) return;
		TabClickAction(tab);
	}
	
	private void ItemClickAction( GameMoneyShopItemData data)
	{
		// Clicks are dropped while a purchase or its notice dialog is running.
		if (data == null || m_IsPurchasing) return;
		StartCoroutine(GemPurchaseFlow(data));
	}

	
	/// <summary>
	/// For Gem items, it asks the server to set the gem total to current + BaseValue + BonusValue
	/// (100 + 50 + 10 = 160) without touching the local m_Gem. For Coin items, it applies the coin
	/// and gem changes locally first, then pushes them to the server.
	/// </summary>
	private IEnumerator GemPurchaseFlow( GameMoneyShopItemData data)
	{
		m_IsPurchasing = true;

		if (data.Category == GameMoneyDefs.Category.Gem)
		{
			int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestDebugGemSet( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem + data.BaseValue + data.BonusValue ) );

			if (handle != 0)
			{
				while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
				{
					yield return null;
				}
			}
		}
		// This is a separate check, not an else; an item of neither category goes straight to the
		// display refresh and notice.
		if (data.Category == GameMoneyDefs.Category.Coin)
		{
			var buyPrice = data.Price;
			if (data.PaymentType != GameMoneyDefs.PaymentType.Gem)
			{
				// Every early exit clears the flag; otherwise all later item clicks would be
				// ignored.
				m_IsPurchasing = false;
				yield break;
			}
			// Example: price 30 with 20 gems opens the shortage window, whose callback reselects
			// the Gem tab.
			if (buyPrice > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem)
			{
				//ポップアップウィンドウ開く
				App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGemShortageWindow(GemTabDisplay);
				m_IsPurchasing = false;
				yield break;
			}
			
			// Example: base 500, bonus 50, price 30, gems 100 gives +550 coins and 70 gems
			// locally. The server then receives +550 coins and a gem total of 70.
			int addCoin = data.BaseValue + data.BonusValue;
			
			//クライアント更新
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(addCoin);
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(buyPrice*-1);

			// The requests' results are not read, so the local change stands either way.
			yield return StartCoroutine(AddCoinRequest(addCoin));
			
			//宝石数を更新する
			yield return StartCoroutine(CurrencyMenuSettingUpdate());
		}
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();

		// The flag is cleared only after the notice closes, so clicks are ignored while it is
		// open.
		yield return StartCoroutine(OpemPurchaseNoticeWindow(data));
	
		m_IsPurchasing = false;
	}
	//購入通知ウィンドウを開く
	private IEnumerator OpemPurchaseNoticeWindow(GameMoneyShopItemData data)
	{
		bool isPlaying = true;
		
		//ダイアログ準備
		var customParam = new MenuDialogDecide.OpenParameter();
		customParam.ButtonName = "OK";
		customParam.Parent = gameObject;
		
		// The master text template takes the item name as {0}.
		string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId );
		string messageBase = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501004 );
		var message = string.Format(messageBase, itemName);
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, message, null, customParam, UnityEngine.TextAnchor.MiddleCenter );
		MenuDialogManager.OnDialogClose endCallback = ( arg ) =>{ isPlaying = false; };	
		
		//ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, endCallback, openParam, true ); 
		
		while( isPlaying ) yield return null;

		yield return null;
	}
	//購入失敗ウィンドウを開く
	private IEnumerator OpenPurchaseErrorWindow(GameMoneyShopItemData data, string reasonMessage="")
	{
		bool isPlaying = true;
		
		//ダイアログ準備
		var customParam = new MenuDialogDecide.OpenParameter();
		customParam.ButtonName = "OK";
		customParam.Parent = gameObject;
		
		string itemName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.GameMoneyShopItemName, data.NameId );
		string messageBase = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501008 );
		var message = string.Format(messageBase, itemName);
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, message, null, customParam, UnityEngine.TextAnchor.MiddleCenter );
		MenuDialogManager.OnDialogClose endCallback = ( arg ) =>{ isPlaying = false; };	
		
		//ダイアログを開く
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, endCallback, openParam, true ); 
		
		while( isPlaying ) yield return null;

		yield return null;
	}

	//宝石数を更新する
	private IEnumerator CurrencyMenuSettingUpdate()
	{
		// Sends the already-deducted local gem count as the absolute value to set on the server.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestDebugGemSet( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem ) ); 
	
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
		}
		
		yield return null;
	}
	

	
	private IEnumerator AddCoinRequest(int addCoin)
	{
		// Sends the coin delta, not a total, and waits for completion without reading the
		// response.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDebugAddCoin(addCoin)); 

		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
		}
		
		yield return null;
	}
	
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	

	public class OpenParameter
	{
		/// <summary>
		/// Gem is the category used when the caller does not set one.
		/// </summary>
		public MenuDefs.ShopType Category = MenuDefs.ShopType.Gem;
	}
}
