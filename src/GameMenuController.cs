/*
 * Runs the menu scene's shared UI as a singleton. It finds the header and footer through
 * MenuManager, caches them, and forwards most calls to them. It also opens shop, shortage and
 * yes/no dialogs through MenuDialogManager, shows the background animator and input blocker at
 * fixed sibling positions, and fades a full-screen image in and out. Initialize should run first:
 * it clears the header and footer caches, takes the camera the player marker needs, and records
 * the UV rect, colour and gradient colours that a fade-out restores. Update delays header and
 * footer refreshes, and LateUpdate moves the player marker each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューシーンのコントローラ.
/// </summary>
public class GameMenuController : App.SingletonMonoBehaviour<GameMenuController>
{
	/// <summary>
	/// シブリング番号.
	/// </summary>
	private enum UISibling
	{
		PlayerMarker = 0,									// 自分のアイコン型のマーカー
		/// <summary>
		/// These values are cast to int and passed to SetSiblingIndex, so Background (1) puts an
		/// element right after the first child of its parent.
		/// </summary>
		Background,											// オープン時の背景
	}

	/// <summary>
	/// プレイヤーマーカー.
	/// </summary>
	[SerializeField]
	private GameObject m_PlayerMarker = null;

	/// <summary>
	/// オープン時の背景.
	/// </summary>
	[SerializeField]
	private Animator m_BackgroundAnimator = null;

	/// <summary>
	/// 操作ブロック.
	/// </summary>
	[SerializeField]
	private Image m_InputBlock = null;

	/// <summary>
	/// フルスクリーン演出用画像.
	/// </summary>
	[SerializeField]
	private RawImage m_ScreenFullImage = null;

	/// <summary>
	/// フルスクリーン演出背景UVRect.
	/// </summary>
	private Rect m_ScreenFullBackGroundUvRect = new Rect(0.0f, 0.0f, 8.89f, 5.0f);

	/// <summary>
	/// 一個前のUVRect.
	/// </summary>
	private Rect m_PrevUvRect = new Rect();

	/// <summary>
	/// フルスクリーン演出背景色.
	/// </summary>
	private Color m_ScreenFullBackGroundColor = new Color(0.54f, 0.88f, 0.88f, 1.0f);

	/// <summary>
	/// 一個前の色.
	/// </summary>
	private Color m_PrevColor = new Color();

	/// <summary>
	/// フルスクリーン演出背景.
	/// </summary>
	[SerializeField]
	private Texture m_ScreenFullBackGroundTexture = null;

	/// <summary>
	/// 通常時のプライマリカラー
	/// </summary>
	private Color m_DefaultPrimaryColor = new Color();

	/// <summary>
	/// 通常時のセカンドカラー
	/// </summary>
	private Color m_DefaultSecondaryColor = new Color();

	/// <summary>
	/// フルスクリーン演出印用画像ゲッター.
	/// </summary>
	public RawImage FullScreenImage{ get{ return m_ScreenFullImage; } }

	/// <summary>
	/// エフェクト
	/// </summary>
	[SerializeField]
	private FenreTec.UIGradientEffect m_UIGradientEffect = null;

	/// <summary>
	/// フェード中か
	/// </summary>
	private bool m_IsFade = false;

	/// <summary>
	/// フェードインかどうか
	/// </summary>
	private bool m_IsFadeIn = false;

	/// <summary>
	/// フェードアウトかどうか
	/// </summary>
	private bool m_IsFadeOut = false;

	/// <summary>
	/// フェード中のゲッター（演出の都合上したの2つも見る場合はこれを使う）
	/// </summary>
	public bool IsFade{ get{ return m_IsFade; } }

	/// <summary>
	/// フェードインのゲッター
	/// </summary>
	public bool IsFadeIn{ get{ return m_IsFadeIn; } }

	/// <summary>
	/// フェードアウトのゲッター
	/// </summary>
	public bool IsFadeOut{ get{ return m_IsFadeOut; } }

	/// <summary>
	/// オフスクリーン用カメラ.
	/// </summary>
	private Camera m_HeaderAndFooterCamera = null;

	/// <summary>
	/// ルート用カメラ.
	/// </summary>
	private Camera m_RootCamera = null;

	/// <summary>
	/// ヘッダー.
	/// </summary>
	private HeaderController m_Header = null;

	/// <summary>
	/// フッター.
	/// </summary>
	private FooterController m_Footer = null;

	/// <summary>
	/// ヘッダーゲッター.
	/// </summary>
	public HeaderController Header
	{
		// Returns null whenever MenuManager.Instance is null, even if a header is cached. Only a
		// non-null lookup result is cached, so a missing header is looked up again on every
		// access.
		get
		{
			if ( MenuManager.Instance == null ) { return null; }
			if ( m_Header != null ) { return m_Header; }

			m_Header = MenuManager.Instance.GetHeader<HeaderController>();
			return m_Header;
		}
	}

	/// <summary>
	/// フッターゲッター.
	/// </summary>
	public FooterController Footer
	{
		// Works like Header: it returns null without MenuManager, caches only a found footer, and
		// retries the lookup while none is found.
		get
		{
			if ( MenuManager.Instance == null ) { return null; }
			if ( m_Footer != null ) { return m_Footer; }

			m_Footer = MenuManager.Instance.GetFooter<FooterController>();
			return m_Footer;
		}
	}

	/// <summary>
	/// マイアイテムの位置(2d).
	/// </summary>
	private Vector3 m_MyItemPos2D = Vector3.zero;

	/// <summary>
	/// マイアイテムの位置(2d)ゲッター/セッター.
	/// </summary>
	public Vector3 MyItemPos2D
	{
		// The class stores and returns this value but never reads it itself.
		set { m_MyItemPos2D = value; }
		get { return m_MyItemPos2D; }
	}

	/// <summary>
	/// リリザベスアイテムの位置(2d)セット.
	/// </summary>
	public System.Func<Vector3> LilizabethItemPos2D
	{
		// The delegate is stored and handed back without being invoked, so a caller gets a
		// position computed at the moment it calls the delegate.
		set { m_LilizabethItemPos2D = value; }
		get { return m_LilizabethItemPos2D; }
	}
	private Func<Vector3> m_LilizabethItemPos2D = null;

	/// <summary>
	/// デコリスト更新取得
	/// </summary>
	public Action<MasterData.MasterDecopartsData, int, bool, bool> UpdateDecoPartsList
	{
		// The property can only be set. UpdateDecoPartsListDisplay is what invokes the stored
		// delegate.
		set { m_UpdateDeocpartsList = value; }
	}
	private Action<MasterData.MasterDecopartsData, int, bool, bool> m_UpdateDeocpartsList = null;

	/// <summary>
	/// レイアウトメニュー画面更新取得.
	/// </summary>
	public Action<int, int> UpdateLayoutMenuData
	{
		// Stored and returned without being invoked anywhere in this class.
		set { m_UpdateLayoutMenuData = value; }
		get { return m_UpdateLayoutMenuData; }
	}
	private Action<int, int> m_UpdateLayoutMenuData = null;


	/// <summary>
	/// 更新間隔.
	/// </summary>
	private float m_UpdateInterval = 0.0f;

	/// <summary>
	/// 表示更新してるかどうかフラグ
	/// </summary>
	private bool m_UpdateDisp = false;

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		// 更新のタイマー
		if ( m_UpdateDisp == true )
		{
			// This delays and merges refreshes. Each UpdateDataDisplay call resets the timer to
			// 0.2 s. For example, calls at t=0 and t=0.1 lead to a single header and footer
			// refresh at about t=0.3.
			m_UpdateInterval -= Time.deltaTime;
			if ( m_UpdateInterval <= 0.0f )
			{
				m_UpdateDisp = false;

				// Goes through the getter, so a header that appears after Initialize is still
				// found here.
				if( Header != null )
				{
					Header.UpdateUserDataDisplay();
				}

				if ( Footer != null )
				{
					Footer.UpdateDataDisplay();
				}
			}
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		// Clearing both caches makes the getters below fetch fresh references instead of reusing
		// ones cached earlier.
		m_Header = null;
		m_Footer = null;

		if ( Header != null )
		{
			Header.Initialize();
		}

		if ( Footer != null )
		{
			Footer.Initialize();
		}

		if( m_BackgroundAnimator != null )
		{
			// The background must start inactive, because OpenBackground returns early when it is
			// already active.
			m_BackgroundAnimator.gameObject.SetActive( false );
		}
		// Unlike the getters, this reads MenuManager.Instance directly, so Initialize needs it to
		// exist. Until this camera is set, UpdateMarkerPosition returns without moving the marker.
		m_HeaderAndFooterCamera = MenuManager.Instance.GetCamera( MenuManager.CanvasType.HeaderAndFooter );

		if( m_ScreenFullImage != null )
		{
			// These become the restore values that FullScreenFade puts back on the image when a
			// fade-out ends.
			m_PrevUvRect = m_ScreenFullImage.uvRect;
			m_PrevColor	= m_ScreenFullImage.color;
		}

		if( m_UIGradientEffect != null )
		{
			// The three-argument Color constructor sets alpha to 1, so the saved defaults are
			// opaque whatever alpha the effect had.
			m_DefaultPrimaryColor	= new Color( m_UIGradientEffect.primaryColor.r, m_UIGradientEffect.primaryColor.g, m_UIGradientEffect.primaryColor.b );
			m_DefaultSecondaryColor	= new Color( m_UIGradientEffect.secondaryColor.r, m_UIGradientEffect.secondaryColor.g, m_UIGradientEffect.secondaryColor.b );
		}


	}

	/// <summary>
	/// 表示更新.
	/// </summary>
	public void UpdateDataDisplay()
	{
		// 更新開始
		m_UpdateInterval = 0.2f;
		// Only the header and footer refresh waits for the timer; the menu notice marks update at
		// once.
		m_UpdateDisp = true;

		// メニューボタンのマーク設定
		SetGlobalMenuNoticeMarkUpdate();
	}

	/// <summary>
	/// デコリスト更新表示
	/// </summary>
	public void UpdateDecoListDisplay()
	{
		if ( Footer != null )
		{
			// Refreshes straight away instead of waiting for the Update timer.
			Footer.GamePhaseCtrl.UpdateDecoListDisplayImmediately();
		}
	}

	/// <summary>
	/// ハピネスポイントの表示更新.
	/// </summary>
	public void UpdateHappyPointDisplay( AreaDefs.Region targetAreaType )
	{
		if ( Header != null )
		{
			// Refreshes only the header for the given region. It leaves the footer and the refresh
			// timer alone.
			Header.UpdateUserDataDisplay( targetAreaType );
		}
	}

	/// <summary>
	/// プレイヤーマーカーの表示/非表示.
	/// </summary>
	public void SetActivePlayerMarker( bool isActive )
	{
		if ( m_PlayerMarker != null )
		{
			// Deactivating leaves the position unchanged; only activation resets it.
			m_PlayerMarker.SetActive( isActive );

			if ( isActive )
			{
				// Each activation resets the local x. LateUpdate then moves the marker to the
				// player every frame once the camera is set.
				m_PlayerMarker.transform.localPosition = new Vector3( -4000.0f, 0.0f, 0.0f );
			}
		}
	}

	/// <summary>
	/// 通知マークの表示/非表示.
	/// </summary>
	public void SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType type, bool isVisible )
	{
		if ( Header != null )
		{
			Header.SetGlobalMenuNoticeMark( type, isVisible );
		}
	}

	/// <summary>
	/// 通知マークの表示/非表示更新.
	/// </summary>
	public void SetGlobalMenuNoticeMarkUpdate()
	{
		// Calls Header without a null check, so the header must exist. Each of the six menu types
		// takes its mark state from the user profile's notification status.
		Header.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.Shop,		UserDataManager.Instance.Profile.IsNotificationStatus( MenuDefs.GlobalMenuType.Shop ) );
		Header.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.Corde,		UserDataManager.Instance.Profile.IsNotificationStatus( MenuDefs.GlobalMenuType.Corde ) );
		Header.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.Gacha,		UserDataManager.Instance.Profile.IsNotificationStatus( MenuDefs.GlobalMenuType.Gacha ) );
		Header.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.Friend,		UserDataManager.Instance.Profile.IsNotificationStatus( MenuDefs.GlobalMenuType.Friend ) );
		Header.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.News,		UserDataManager.Instance.Profile.IsNotificationStatus( MenuDefs.GlobalMenuType.News ) );
		Header.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.MailBox,	UserDataManager.Instance.Profile.IsNotificationStatus( MenuDefs.GlobalMenuType.MailBox ) );
	}

	/// <summary>
	/// デコレーションパーツエリアの表示更新.
	/// </summary>
	public void UpdateDecoPartsListDisplay( MasterData.MasterDecopartsData decoData, int level, bool isRemove = false, bool isClose = false )
	{
		// With no delegate registered this does nothing. isRemove and isClose default to false.
		if( m_UpdateDeocpartsList == null ){ return; }

		m_UpdateDeocpartsList( decoData, level, isRemove, isClose );
	}

	/// <summary>
	/// アイテムのアイコン更新.
	/// </summary>
	public void UpdateItemIcon()
	{
		if ( Footer != null )
		{
			Footer.GamePhaseCtrl.UpdateItemIcon();
		}
	}

	/// <summary>
	/// UI全体のボタン反応更新.
	/// </summary>
	public void SetInteractable( bool isActive )
	{
		if ( Header != null )
		{
			Header.SetInteractable( isActive );
		}

		if ( Footer != null )
		{
			Footer.SetInteractable( isActive );
		}
	}

	/// <summary>
	/// 部屋のデコパーツ(プレゼント)リストを開く.
	/// </summary>
	public void OpenDecoPartsList()
	{
		// Stops quietly if the footer or its phase controller is missing.
		if ( Footer == null || Footer.GamePhaseCtrl == null ) { return; }

		DecoPhaseParts decoPhaseParts = Footer.GamePhaseCtrl.DecoPhase;

		// If the deco phase object is inactive, the list is left alone.
		if ( ! decoPhaseParts.gameObject.activeSelf ) { return; }

		// The coroutine runs on this controller, so disabling this object stops it partway
		// through.
		StartCoroutine( decoPhaseParts.DecoPartsList.Open() );
	}

	/// <summary>
	/// 部屋のデコパーツ(プレゼント)リストを閉じる.
	/// </summary>
	public void CloseDecoPartsList()
	{
		if ( Footer == null || Footer.GamePhaseCtrl == null ) { return; }

		DecoPhaseParts decoPhaseParts = Footer.GamePhaseCtrl.DecoPhase;

		if ( ! decoPhaseParts.gameObject.activeSelf ) { return; }

		// Same guards as OpenDecoPartsList; only the coroutine started differs.
		StartCoroutine( decoPhaseParts.DecoPartsList.Close() );
	}

	/// <summary>
	/// 家を置くゾーンのウィンドウを動かすかどうか.
	/// </summary>
	public void SetDecoPartsActive( bool active )
	{
		if ( Footer == null || Footer.GamePhaseCtrl == null ) { return; }

		DecoPhaseParts decoPhaseParts = Footer.GamePhaseCtrl.DecoPhase;

		if ( ! decoPhaseParts.gameObject.activeSelf ) { return; }

		// Same guards as OpenDecoPartsList; it runs SetMoveActive with the given flag.
		StartCoroutine( decoPhaseParts.DecoPartsList.SetMoveActive( active ) );
	}

	/// <summary>
	/// グローバルメニューの追加メニューリストを閉じる.
	/// </summary>
	public void CloseMenuAdditionalLink()
	{
		if( Header != null )
		{
			Header.CloseAdditionalLinks();
		}
	}

	/// <summary>
	/// グローバルメニューの追加メニューリストを遅延して開く.
	/// </summary>
	public void OpenMenuAdditionalLinkDelay()
	{
		if( Header != null )
		{
			Header.OpenAdditionalLinksDelay();
		}
	}

	/// <summary>
	/// グローバルメニューの追加メニューリストを開く.
	/// </summary>
	public void OpenMenuAdditionalLink()
	{
		if( Header != null )
		{
			Header.OpenAdditionalLinks();
		}
	}

	/// <summary>
	/// おかえりボーナスやるーレットや取得アイテムなどのバナーを閉じる.
	/// </summary>
	public void CloseRotationBanner()
	{
		if( Footer != null )
		{
			Footer.CloseRotationBanner();
		}
	}

	/// <summary>
	/// おかえりボーナスやるーレットや取得アイテムなどのバナーを開く.
	/// </summary>
	public void OpenRotationBanner()
	{
		if( Footer != null )
		{
			Footer.OpenRotationBanner();
		}
	}

	/// <summary>
	/// チュートリアルから始める.
	/// </summary>
	public void OpenRotationBannerFromTutorial()
	{
		if ( Footer != null )
		{
			Footer.OpenRotationBannerFromTutorial();
		}
	}

	/// <summary>
	/// グローバルメニューを開く.
	/// </summary>
	public void OpenGlobalMenu()
	{
		if( Header != null )
		{
			Header.OpenGlobalMenu();
		}
	}

	/// <summary>
	/// グローバルメニューを閉じる.
	/// </summary>
	public void CloseGlobalMenu()
	{
		if( Header != null )
		{
			Header.CloseGlobalMenu();
		}
	}

	/// <summary>
	/// ゲームで使われているコインの位置をスクリーンに変換したものを返す.
	/// </summary>
	public Vector3 CoinIconPos2D()
	{
		if ( Header != null )
		{
			// The icon position comes from the header's user status display and is converted
			// through the header-and-footer camera into screen pixels. Without a header the method
			// returns the zero vector.
			Vector3 posCoinIcon = Header.UserStatus.UserInfoDisp.PosCoinIcon;

			// 3D位置を2D(スクリーン)位置に変換
			return MenuManager.Instance.GetCamera( MenuManager.CanvasType.HeaderAndFooter ).WorldToScreenPoint( posCoinIcon );
		}
		else
		{
			return Vector3.zero;
		}
	}

	/// <summary>
	/// ボード小物配置周りのヘッダー変更.
	/// </summary>
	public void BoardPhaseDisplay()
	{
		if ( Header != null )
		{
			Header.BoardPhaseDisplay();
		}
	}

	/// <summary>
	/// 家あつめ小物配置周りのヘッダー変更.
	/// </summary>
	public void BuildPhaseDisplay()
	{
		if ( Header != null )
		{
			Header.BuildPhaseDisplay();
		}
	}

	/// <summary>
	/// ゲーム終了後にジェム・コインの購入ウィンドウをかえす.
	/// </summary>
	public void OpenGameMoneyShopWindow( ShopTopWindow.ShopSelect dispType = ShopTopWindow.ShopSelect.Diamond, System.Action<object> endCallback = null )
	{
		// ゲーム終了
		System.Action callback = () =>
		{
			// OpenShop sits inside the callback given to CloseAllDialog, so the shop opens only
			// after that call reports all dialogs closed.
			OpenShop( dispType, endCallback );
		};

		// クローズアニメを再生する.
		MenuDialogManager.Instance.CloseAllDialog( callback );
	}

	/// <summary>
	/// ショップ画面を開く.
	/// </summary>
	private void OpenShop( ShopTopWindow.ShopSelect dispType, System.Action<object> callback = null )
	{
		if( GameMenuController.Instance != null )
		{
			// Starts the default full-screen fade-in before the shop dialog opens. If a fade is
			// already running, Fade waits for it to finish.
			GameMenuController.Instance.FullScreenImageSetFade( true );
		}

		ShopTopWindow.OpenParameter openParam	= new ShopTopWindow.OpenParameter();
		// ForceMove and SelectShop are passed to the shop window through OpenParameter.
		openParam.ForceMove		= true;
		openParam.SelectShop	= dispType;

		// ウィンドウ表示のパラメータ
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(
				string.Empty,
				string.Empty,
				null,
				openParam,
				TextAnchor.UpperCenter );

		// ウィンドウ文はずのパラメータ
		MenuDialogManager.OnDialogClose	dialogCallback = ( arg ) =>
		{
			// Every close argument is passed on unchanged, whatever the result.
			if ( callback != null ) { callback( arg ); }
		};

		// 確認ウィンドウへ
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.ShopTop, dialogCallback, dialogParam, false );
	}

	/// <summary>
	/// ジェム不足ダイアログを出す.
	/// </summary>
	public void OpenGemShortageWindow( System.Action<object> endCallback = null )
	{
		MenuDialogTwoButtons.OpenParameter openParam = new MenuDialogTwoButtons.OpenParameter();
		// The button labels come from master text by ID. OpenCoinShortageWindow and
		// OpenYesNoWindow use the same IDs.
		openParam.NoButtonName	= MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 102, true );
		openParam.YesButtonName	= MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 101, true );

		// ウィンドウ表示のパラメータ
		DialogParameter.OpenParameter openDialogParam = new DialogParameter.OpenParameter(
				                                                string.Empty,
				                                                MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home, 1402001, true ),
				                                                null,
				                                                openParam,
				                                                TextAnchor.UpperCenter );

		// ウィンドウ文はずのパラメータ
		MenuDialogManager.OnDialogClose	dialogCallback = ( arg ) =>
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			// endCallback runs only for a CloseParameter whose Result is Yes. A No result, or an
			// argument of any other type, ends here silently.
			if ( closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes ) { return; }

			if ( endCallback != null ) { endCallback( arg ); }
		};

		// 確認ウィンドウへ
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.YesNo, dialogCallback, openDialogParam, true );
	}

	/// <summary>
	/// コイン不足ダイアログを出す.
	/// </summary>
	public void OpenCoinShortageWindow( System.Action<object> endCallback = null )
	{
		MenuDialogTwoButtons.OpenParameter openParam = new MenuDialogTwoButtons.OpenParameter();
		openParam.NoButtonName	= MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 102, true );
		openParam.YesButtonName	= MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 101, true );

		// ウィンドウ表示のパラメータ
		DialogParameter.OpenParameter openDialogParam = new DialogParameter.OpenParameter(
				string.Empty,
				MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home, 1403001, true ),
				null,
				openParam,
				TextAnchor.UpperCenter );

		// ウィンドウ文はずのパラメータ
		MenuDialogManager.OnDialogClose	dialogCallback = ( arg ) =>
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			// Filters the result the same way as the gem dialog, so only Yes reaches endCallback.
			if ( closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes ) { return; }

			if ( endCallback != null ) { endCallback( arg ); }
		};

		// 確認ウィンドウへ
		MenuDialogManager.Instance.OpenDialog(
				MenuDialogId.YesNo,
				dialogCallback,
				openDialogParam,
				true );
	}

	/// <summary>
	/// はい/いいえのみのダイアログを開く.
	/// </summary>
	public void OpenYesNoWindow( string title, string message, System.Action<object> callback = null )
	{
		MenuDialogTwoButtons.OpenParameter openParam = new MenuDialogTwoButtons.OpenParameter();
		openParam.NoButtonName		= MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 102, true );
		openParam.YesButtonName		= MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 101, true );

		// ウィンドウ表示のパラメータ
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(
				title,
				message,
				null,
				openParam,
				TextAnchor.UpperCenter );

		// ウィンドウ文はずのパラメータ
		MenuDialogManager.OnDialogClose	dialogCallback = ( arg ) =>
		{
			// Unlike the shortage dialogs, this passes every result through, so the callback must
			// check Result itself.
			if ( callback != null ) { callback( arg ); }
		};

		// 確認ウィンドウへ
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.YesNo, dialogCallback, dialogParam, true );
	}

	/// <summary>
	/// 背景を開く.
	/// </summary>
	public void OpenBackground( bool toFront = false )
	{
		// Does nothing if the background is missing or already open. toFront makes it the last
		// sibling so it draws over its siblings; otherwise it goes to index 1.
		if( m_BackgroundAnimator == null || m_BackgroundAnimator.gameObject.activeSelf ) { return; }

		if( toFront )
		{
			m_BackgroundAnimator.transform.SetAsLastSibling();
		}
		else
		{
			m_BackgroundAnimator.transform.SetSiblingIndex( ( int )UISibling.Background );	// UIのシブリングを整える
		}

		m_BackgroundAnimator.gameObject.SetActive( true );
		m_BackgroundAnimator.Play( MenuDefs.HashOpen );
	}

	/// <summary>
	/// 背景を閉じる.
	/// </summary>
	public void CloseBackground()
	{
		if( m_BackgroundAnimator == null || ! m_BackgroundAnimator.gameObject.activeSelf ){ return; }

		// The object is deactivated in the same call, so no close frames are shown.
		// WaitCloseBackground is the variant that waits for the animation to finish.
		m_BackgroundAnimator.Play( MenuDefs.HashClose );
		m_BackgroundAnimator.gameObject.SetActive( false );
	}

	/// <summary>
	/// 入力ブロックON.
	/// </summary>
	public void InputBlockerON( bool toFront = false, string strColor16 = "#00000000" )
	{
		if( m_InputBlock == null ) { return; }

		// A null or empty string keeps the blocker's current colour. The default is a fully
		// transparent black.
		if( ! string.IsNullOrEmpty( strColor16 ) )
		{
			Color color;
			ColorUtility.TryParseHtmlString( strColor16, out color );
			m_InputBlock.color = color;
		}

		if( toFront )
		{
			m_InputBlock.transform.SetAsLastSibling();
		}
		else
		{
			// Without toFront the blocker goes to the same index the background uses.
			m_InputBlock.transform.SetSiblingIndex( ( int )UISibling.Background );	// UIのシブリングを整える
		}

		m_InputBlock.gameObject.SetActive( true );
	}

	/// <summary>
	/// 入力ブロックOFF.
	/// </summary>
	public void InputBlockerOFF()
	{
		if( m_InputBlock != null )
		{
			m_InputBlock.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 背景終了待ち.
	/// </summary>
	public IEnumerator WaitCloseBackground()
	{
		if( m_BackgroundAnimator == null || ! m_BackgroundAnimator.gameObject.activeSelf ){ yield break; }

		// Deactivation waits until MenuUtility.PlayAnimation has finished the close animation.
		yield return StartCoroutine( MenuUtility.PlayAnimation( m_BackgroundAnimator, MenuDefs.HashClose, null ) );
		m_BackgroundAnimator.gameObject.SetActive( false );
	}

	/// <summary>
	/// ダイアログを封書う.
	/// </summary>
	public void OpenDialog( MenuDialogId id, MenuDialogManager.OnDialogClose callback = null, object openParam = null, bool useBackground = false )
	{
		// The caller's callback runs first. The background, if this call opened one, closes after
		// it.
		MenuDialogManager.OnDialogClose	dialogCallback = ( arg ) =>
		{
			if ( callback != null ) { callback( arg ); }

			if( useBackground )
			{
				CloseBackground();	// 背景閉じる
			}
		};

		if( useBackground )
		{
			// The background opens at index 1 before the dialog is requested.
			OpenBackground( false );	// 背景開く
		}
		MenuDialogManager.Instance.OpenDialog( id, dialogCallback, openParam, false );
	}

	/// <summary>
	/// フルスクリーンでの描画ON.
	/// </summary>
	public void DrawOnFullGameScreen()
	{
		if ( GameCameraController.Instance != null )
		{
			// Asks the camera controller for a capture render. It then sends OnDrawOff to the
			// ISugorokuDiceRequestHandler that the utility reaches with the tag and name shown.
			GameCameraController.Instance.RequestRenderCaptureScreen( 16 );
		}

		GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>( "GameManager", "DiceShotManager", null,
				delegate ( ISugorokuDiceRequestHandler reciever, UnityEngine.EventSystems.BaseEventData ev )
				{
					reciever.OnDrawOff();
				}
		);
	}

	/// <summary>
	/// フルスクリーンでの描画OFF.
	/// </summary>
	public void DrawOffFullGameScreen()
	{
		if ( GameCameraController.Instance != null )
		{
			// Reverses DrawOnFullGameScreen: it resets the capture and sends OnDrawOn to the same
			// handler.
			GameCameraController.Instance.ResetCaptureScreen();
		}

		GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuDiceRequestHandler>( "GameManager", "DiceShotManager", null,
				delegate ( ISugorokuDiceRequestHandler reciever, UnityEngine.EventSystems.BaseEventData ev )
				{
					reciever.OnDrawOn();
				}
		);
	}

	/// <summary>
	/// フルスクリーン演出用の画像のフェードセット.
	/// </summary>
	public void FullScreenImageSetFade( bool fadein, float time = 0.5f )
	{
		if( m_ScreenFullImage != null )
		{
			// This overload uses the serialized texture, the colour field, and the gradient
			// colours captured in Initialize.
			StartCoroutine( Fade( fadein, time, m_ScreenFullBackGroundTexture, m_ScreenFullBackGroundColor, m_DefaultPrimaryColor, m_DefaultSecondaryColor ) );
		}
	}

	/// <summary>
	/// フルスクリーン演出用の画像のフェードセット.
	/// </summary>
	public void FullScreenImageSetFade( bool fadein, Texture texture, Color image, Color primary, Color secondary, float time = 0.5f )
	{
		if( m_ScreenFullImage != null )
		{
			// Both overloads do nothing when no full-screen image is assigned.
			StartCoroutine( Fade( fadein, time, texture, image, primary, secondary ) );
		}
	}

	/// <summary>
	/// フェード前の次フレーム呼び出し.
	/// </summary>
	private IEnumerator Fade( bool fadein, float time, Texture texture, Color imageColor, Color primaryColor, Color secondaryColor )
	{
		// Fades run one after another: this waits one frame at a time until every fade flag is
		// clear before starting.
		while( m_IsFade == true || m_IsFadeIn == true || m_IsFadeOut == true ){ yield return null; }

		StartCoroutine( this.FullScreenFade( fadein, time, texture, imageColor, primaryColor, secondaryColor ) );
	}

	/// <summary>
	/// フルスクリーンの背景画像のフェード.
	/// </summary>
	private IEnumerator FullScreenFade( bool fadein, float time, Texture texture, Color imageColor, Color primaryColor, Color secondaryColor )
	{
		// The flags stay set for the whole fade, and IsFadeIn and IsFadeOut are never both true.
		m_IsFade		= true;
		m_IsFadeIn		= fadein;
		m_IsFadeOut		= !fadein;

		// フェードのスピード調整
		float nowFade = 0.0f;
		float resolution = 0.0f;

		// Works out the alpha change per second from the fade time; each frame applies it scaled
		// by that frame's time.
		resolution = ( 255.0f / time );
		// The result is scaled down by 255 before it is used as the per-second alpha rate.
		resolution /= 255.0f;

		if( fadein )	// フェードイン
		{
			// The texture, UV rect and colour change only if a background texture is serialized. A
			// null texture argument keeps the current texture.
			m_ScreenFullImage.enabled = true;
			if( m_ScreenFullBackGroundTexture != null )
			{
				if( texture != null ) { m_ScreenFullImage.texture = texture; }
				// 値を前のしてしないと他人の値を編集してしまう
				m_ScreenFullImage.uvRect = new Rect( m_ScreenFullBackGroundUvRect.x, m_ScreenFullBackGroundUvRect.y, m_ScreenFullBackGroundUvRect.width, m_ScreenFullBackGroundUvRect.height );
				// This colour is opaque, but the first loop frame replaces alpha with a value near
				// 0.
				m_ScreenFullImage.color = new Color( imageColor.r, imageColor.g, imageColor.b );
			}

			if( m_UIGradientEffect != null )
			{
				// The gradient effect is switched on with the colours passed in. Fade-out restores
				// the defaults saved in Initialize.
				m_UIGradientEffect.enabled = true;
				m_UIGradientEffect.primaryColor = primaryColor;
				m_UIGradientEffect.secondaryColor = secondaryColor;
			}

			// サイコロの非表示
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();
		}
		else	// フェードアウトの場合のフラグを反転する
		{
			// A fade-out starts from full alpha and runs the same rate in reverse.
			nowFade = 1.0f;
			resolution *= -1.0f;
		}

		// Example: time 0.5 gives a rate of 2 per second. At 60 fps, alpha changes by about 0.033
		// a frame over about 30 frames. The last step can overshoot, so the alpha is set exactly
		// after the loop.
		float timer = time;
		while( timer > 0.0f )
		{
			timer -= Time.deltaTime;
			nowFade += resolution * Time.deltaTime;

			m_ScreenFullImage.color = new Color( m_ScreenFullImage.color.r, m_ScreenFullImage.color.g, m_ScreenFullImage.color.b, nowFade );

			yield return null;
		}

		if( fadein )	// フェードイン
		{
			// Fixes the final alpha at exactly 1 after any overshoot.
			m_ScreenFullImage.color = new Color( m_ScreenFullImage.color.r, m_ScreenFullImage.color.g, m_ScreenFullImage.color.b, 1.0f );
		}
		else			// フェードアウト
		{
			if( m_ScreenFullBackGroundTexture != null )
			{
				// Clears the texture and restores the UV rect and colour captured in Initialize.
				m_ScreenFullImage.texture	= null;
				m_ScreenFullImage.uvRect	= new Rect( m_PrevUvRect.x, m_PrevUvRect.y, m_PrevUvRect.width, m_PrevUvRect.height );	// 値を前のしてしないと他人の値を編集してしまう
				m_ScreenFullImage.color		= new Color( m_PrevColor.r, m_PrevColor.g, m_PrevColor.b );	// 値を前のしてしないと他人の値を編集してしまう
			}

			if( m_UIGradientEffect != null )
			{
				// The effect is switched off and its default colours are restored.
				m_UIGradientEffect.enabled = false;
				m_UIGradientEffect.primaryColor = m_DefaultPrimaryColor;
				m_UIGradientEffect.secondaryColor = m_DefaultSecondaryColor;
			}

			// サイコロの表示
			// 途中でBoardPhaseに切り替わる可能性が多いので直前にBoardPhaseになっていないかを見る
			if ( GameSceneController.Instance.currentPhase != GameSceneController.GamePhase.Deco )
			{
				// The phase is checked only when the fade ends, so the dice stay hidden if the
				// Deco phase is active at that moment.
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.ShowDice();
			}


			// ボード画面を抜けてきたときに画面遷移を行ってしまうバグが発生してたので挿入
			HeaderController headerController = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
			// The header is fetched from MenuManager directly instead of through the cached Header
			// property.
			if( headerController != null )
			{
				headerController.SetFullDialogHeaderReference( null );
			}
			// Alpha is set to 0 before the image is disabled, so the next fade-in starts from
			// transparent.
			m_ScreenFullImage.color = new Color( m_ScreenFullImage.color.r, m_ScreenFullImage.color.g, m_ScreenFullImage.color.b, 0.0f );
			m_ScreenFullImage.enabled = false;
		}

		// Clearing the flags releases any Fade coroutine waiting in its loop.
		m_IsFade		= false;
		m_IsFadeIn		= false;
		m_IsFadeOut		= false;
	}

	/// <summary>
	/// プレイヤーマーカーの位置を更新.
	/// </summary>
	private void UpdateMarkerPosition()
	{
		// Returns until Initialize has set the camera or when no marker is assigned.
		if ( m_PlayerMarker == null || m_HeaderAndFooterCamera == null ) { return; }

		Vector3 posPlayerOverheadScreen = GameCameraControllerUtil.GetPlayerOverheadScreenPosition();

		// スクリーン座標をオフスクリーン用のカメラから見たワールド座標の位置に変換
		Vector3 posPlayerOverheadMarker = m_HeaderAndFooterCamera.ScreenToWorldPoint( posPlayerOverheadScreen );

		// z is set to zero so the marker stays on the plane at z = 0.
		posPlayerOverheadMarker.z = 0.0f;

		m_PlayerMarker.transform.position = posPlayerOverheadMarker;
	}

	/// <summary>
	/// 毎フレーム最後に実行する更新処理.
	/// </summary>
	private void LateUpdate()
	{
		// This runs in LateUpdate, after every Update has run, so camera or player moves made this
		// frame are included.
		UpdateMarkerPosition();	// プレイヤーマーカー
	}
}
