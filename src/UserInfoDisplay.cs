/*
 * Fills a user header with the name, level, experience gauge and the gem, apple and coin counters.
 * Setup and DispDataUpdate both read the local profile from UserDataManager, replace it with the
 * viewed user's profile when the current map is not the player's own, and stop if no profile is
 * found. Setup gives each counter its value, and gives the gem and coin counters a shop callback.
 * DispDataUpdate either sets the counters at once or starts coroutines that change them. Shop
 * clicks go to CallShopAction, which uses m_IsOpenShop to allow one shop dialog at a time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザー情報表示
/// </summary>
public class UserInfoDisplay : MonoBehaviour {

	/// <summary>
	/// ユーザー名Text
	/// </summary>
	[SerializeField]
	private Text m_NameText;

	/// <summary>
	/// ユーザーレベルText
	/// </summary>
	[SerializeField]
	private Text m_LevelText;

	/// <summary>
	/// ユーザー経験値ゲージ
	/// </summary>
	[SerializeField]
	private Image m_ExpGauge;

	/// <summary>
	/// ジェムパーツ
	/// </summary>
	[SerializeField]
	private UserResourceDisplay m_GemParts;

	/// <summary>
	/// リンゴパーツ
	/// </summary>
	[SerializeField]
	private UserResourceDisplay m_AppleParts;

	/// <summary>
	/// コインパーツ
	/// </summary>
	[SerializeField]
	private UserResourceDisplay m_CoinParts;

	/// <summary>
	/// 重複ショップ開き防止フラグ.
	/// </summary>
	private bool m_IsOpenShop = false;

	/// <summary>
	/// コインアイコンの座標
	/// </summary>
	public Vector3 PosCoinIcon
	{
		// Returns Vector3.zero when no coin part is assigned, so callers still get a position.
		get{ return m_CoinParts == null ? Vector3.zero : m_CoinParts.IconPosition; }
	}

	/// <summary>
	/// コインテキストの座標
	/// </summary>
	public Vector3 PosCoin
	{
		get { return m_CoinParts == null ? Vector3.zero : m_CoinParts.RootPosition; }
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="shopButtonVisible">ショップボタンの表示可否.</param>
	public void Setup(bool shopButtonVisible = true)
	{
		// Without the manager nothing is updated, and the display keeps whatever it showed before.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			return;
		}
		// 表示用データ取得.
		var userData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
		// マイマップじゃない場合
		if( !App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap )
		{
			//表示しているユーザーデータに変更する
			var otherUserData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
			// If the viewed user's data or profile is missing, the local profile stays selected,
			// so the player's own values are shown on another user's map.
			if( otherUserData != null && otherUserData.Profile != null){
				userData = otherUserData.Profile;
			}
		}

		if (userData == null){
			return;
		}

		// ユーザ情報表示内容更新.
		if (m_NameText != null)
		{
			m_NameText.text = userData.m_UserName;
		}

		// fillAmount only affects Filled images, so an image of any other type is left untouched.
		if (m_ExpGauge != null && m_ExpGauge.type == Image.Type.Filled )
		{
			if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap ){
				//マイマップの時だけ更新

				var levelNow = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel);
				// Both this level's and the next level's master entries are needed. If either
				// lookup returns null, the gauge keeps its previous fill.
				var levelNext = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel+1);
				if (levelNow != null && levelNext != null)
				{
					int d = userData.m_NowExp - levelNow.Exp;
					int dMax = levelNext.Exp - levelNow.Exp;
					// The fill is the progress within the current level. For example,
					// current-level Exp 100, next-level Exp 250 and m_NowExp 160 give d = 60 and
					// dMax = 150, so the fill is 0.4.
					m_ExpGauge.fillAmount = ((float)d) / dMax;
				}
			} else {
				//他人マップの時は０で固定
				m_ExpGauge.fillAmount = 0.0f;
			}
		}
		if (m_LevelText != null)
		{
			m_LevelText.text = userData.m_UserLevel.ToString();
		}

		if (m_GemParts != null)
		{
			// Gems and coins get a maximum of 0 and the shop callback. Apples get their real
			// maximum but no shop callback.
			m_GemParts.Setup(userData.m_Gem, 0, CallShopAction, shopButtonVisible);
		}

		if (m_AppleParts != null)
		{
			m_AppleParts.Setup(userData.m_Apple, userData.m_MaxApple, null, shopButtonVisible);
		}

		if (m_CoinParts != null)
		{
			m_CoinParts.Setup(userData.m_Coin, 0, CallShopAction, shopButtonVisible);
		}
	}

	/// <summary>
	/// データ反映
	/// </summary>
	/// <param name="isInit">If set to <c>true</c> is init.</param>
	public void DispDataUpdate(bool isInit = false)
	{
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			return;
		}
		
		// 表示用データ取得.
		var userData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
		// マイマップじゃない場合
		if( !App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap )
		{
			//表示しているユーザーデータに変更する
			var otherUserData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
			if( otherUserData != null && otherUserData.Profile != null){
				userData = otherUserData.Profile;
			}
		}

		if (userData == null){
			return;
		}


		// ユーザ情報表示内容更新.
		if (m_NameText != null)
		{
			m_NameText.text = userData.m_UserName;
		}
		
		if (m_ExpGauge != null && m_ExpGauge.type == Image.Type.Filled )
		{
			if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap ){
				//マイマップの時だけ更新
				
				var levelNow = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel);
				var levelNext = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel+1);
				if (levelNow != null && levelNext != null)
				{
					int d = userData.m_NowExp - levelNow.Exp;
					int dMax = levelNext.Exp - levelNow.Exp;
					m_ExpGauge.fillAmount = ((float)d) / dMax;
				}
			} else {
				//他人マップの時は０で固定
				m_ExpGauge.fillAmount = 0.0f;
			}
		}
		if (m_LevelText != null)
		{
			m_LevelText.text = userData.m_UserLevel.ToString();
		}

		if (m_GemParts != null)
		{
			// On init the value is set at once. Otherwise a coroutine started on this component
			// moves the counter to the new value.
			if (isInit) {
				m_GemParts.ChangeValueForce(userData.m_Gem, 9999999);
			} else {
				StartCoroutine(m_GemParts.ChangeValue(userData.m_Gem, 9999999));
			}
		}
		
		if (m_AppleParts != null)
		{
			if (isInit) {
				m_AppleParts.ChangeValueForce(userData.m_Apple, userData.m_MaxApple);
			} else{
				// The apple count and its maximum are updated by two coroutines that run side by
				// side. ChangeValue gets m_Apple for both arguments, and the maximum comes from
				// ChangeMaxValue.
				StartCoroutine(m_AppleParts.ChangeValue(userData.m_Apple, userData.m_Apple));
				StartCoroutine(m_AppleParts.ChangeMaxValue(userData.m_MaxApple));
			}
		}

		if (m_CoinParts != null)
		{
			if (isInit) {
				m_CoinParts.ChangeValueForce(userData.m_Coin, 99999999);
			} else {
				StartCoroutine(m_CoinParts.ChangeValue(userData.m_Coin, 99999999));
			}
		}
	}

	/// <summary>
	/// ジェムパーツ表示切替
	/// </summary>
	public void SetVisibleDiamondParts(bool state)
	{
		if (m_GemParts != null)
		{
			m_GemParts.gameObject.SetActive(state);
		}
	}
	
	/// <summary>
	/// コインパーツ表示切替
	/// </summary>
	public void SetVisibleCoinParts(bool state)
	{
		if (m_CoinParts != null)
		{
			m_CoinParts.gameObject.SetActive(state);
		}
	}

	/// <summary>
	/// リンゴパーツ表示切替
	/// </summary>
	public void SetVisibleAppleParts(bool state)
	{
		if (m_AppleParts != null)
		{
			m_AppleParts.gameObject.SetActive(state);
		}	
	}

	/// <summary>
	/// ショップボタンクリック時の処理.
	/// </summary>
	/// <param name="shopType">ショップの種類.</param>
	private void CallShopAction(ShopTopWindow.ShopSelect shopType)
	{
		// 重複アクセス防止.
		if (m_IsOpenShop)
		{
			return;
		}
		// The flag is set before any dialog work, so extra clicks while dialogs close or fade are
		// ignored. Only the close callback below clears it.
		m_IsOpenShop = true;

		System.Action action = () =>
		{
			if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true,0.5f);
			}
			ShopTopWindow.OpenParameter openParam = new ShopTopWindow.OpenParameter();
			// The shop is opened with the clicked shop type already selected.
			openParam.ForceMove = true;
			openParam.SelectShop = shopType;

			DialogParameter.OpenParameter param = new DialogParameter.OpenParameter("", "", null, openParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose call = (arg) =>
			{
				// This callback is the only place that clears the flag, which lets shop buttons
				// work again after the shop dialog closes.
				m_IsOpenShop = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ShopTop, call, param, false);
		};

		// The shop is not opened directly. Its opening steps are passed as the callback of
		// CloseAllDialog.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseAllDialog(action);
	}
}
