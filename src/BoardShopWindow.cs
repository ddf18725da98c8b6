/*
 * Store dialog that passes lineup data and a purchase permission to its scroll once the open
 * animation ends. It picks a header message by whether the shop has closed items. The scroll also
 * receives SetPlaying and IsPlaying, two callbacks over one flag that Open and OnForeground reset
 * to false. On a first visit outside any tutorial, it starts a character message sequence and
 * saves a profile flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボードストアダイアログ.
/// </summary>
public class BoardShopWindow : MenuDialogBaseEx
{
	/// <summary>スクロール BoardShopScroll</summary>
	[SerializeField]
	private BoardShopScroll m_Scroll;

	/// <summary>ストアメッセージ</summary>
	[SerializeField]
	private Text m_MessageText;

	/// <summary>引数</summary>
	private OpenParameter m_OpenParam = null;

	/// <summary>
	/// ストア演出再生中
	/// </summary>
	private bool m_IsPlaying = false;

	#region OVERRIDE
	/// <summary>
	/// ダイアログを開く.
	/// </summary>
	/// <param name="arg">可変長引数を格納した配列</param>
	public override void Open(object arg)
	{
		base.Open(arg);

		// Cleared on every open so a previous effect's state does not carry over into this one.
		m_IsPlaying = false;
	}

	/// <summary>
	/// ダイアログが開いたときのレンダリング演出が終了したときに呼ばれます.
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();

		// Null when SetCustomParam got no OpenParameter, in which case nothing is loaded and the
		// first-visit message is skipped as well.
		if(m_OpenParam == null)
		{
			return;
		}

		m_Scroll.LoadData(m_OpenParam.CanBuy, m_OpenParam.LineupData, SetPlaying, IsPlaying );

		//　ボードショップ初回チュートリアル
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == false &&
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus( MenuDefs.FirstInfoType.BoardShop ) == true)
		{
			StartCoroutine(
				App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(
					MenuDefs.IdFirstInfoBoardShop
				)
			);

			// 初回チュートリアルを見た事を保存しておく
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[ (int)MenuDefs.FirstInfoType.BoardShop ] = true;
			// The flag is written and saved as soon as the message coroutine starts, without
			// waiting for the messages to finish.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
		}
	}

	/// <summary>
	/// このダイアログが手前にきたときに呼ばれます.
	/// </summary>
	public override void OnForeground()
	{
		base.OnForeground();

		// Also cleared when another dialog on top closes and this one returns to the front.
		m_IsPlaying = false;
	}

	/// <summary>
	/// joborderの拡張引数.
	/// </summary>
	/// <param name="arg">拡張引数</param>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// Cleared first so that an argument of any other type leaves no stale parameter from an
		// earlier open.
		m_OpenParam = null;

		OpenParameter param = arg as OpenParameter;
		if(param == null)
		{
			return;
		}

		m_OpenParam = param;

		// タイトル設定
		if(m_MessageText != null)
		{
			// Chooses between two header texts depending on whether the shop currently has closed
			// items.
			if( App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsShopClosedItem == true )
			{
				m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501002 );
			}
			else
			{
				m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 501001 );
			}
		}
	}
	#endregion	// OVERRIDE

	/// <summary>
	/// ストア演出再生開始
	/// 必要な Material を削り出すのに時間がかかるので
	/// 多めの fadein_wait が発生する為　SetPlaying するようにする
	/// </summary>
	private void SetPlaying()
	{
		// The scroll calls this when its effect starts, and IsPlaying then reports true until Open
		// or OnForeground resets the flag.
		m_IsPlaying = true;
	}

	/// <summary>
	/// ストア演出再生待ち
	/// </summary>
	private bool IsPlaying()
	{
		return m_IsPlaying;
	}


	/// <summary>
	/// 閉じるボタンを押した.
	/// </summary>
	public void OnCloseButton()
	{
		// ダイアログを閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	/// <summary>
	/// スクロール操作イベント
	/// </summary>
	public void OnScroll()
	{
		// Inertia is switched on at the first scroll event and stays on afterwards.
		if( m_Scroll != null &&
			m_Scroll.CachedScrollrect.inertia == false )
		{
			// スクロールした場合はイナーシャ有効にする
			m_Scroll.CachedScrollrect.inertia = true;
		}
	}

	/// <summary>
	/// Open拡張パラメータ定義.
	/// </summary>
	public class OpenParameter
	{
		/// <summary>ラインナップ情報</summary>
		public NWShopLineup.LineupInfo[] LineupData;

		/// <summary>購入許可</summary>
		public bool CanBuy = true;
	}
}
