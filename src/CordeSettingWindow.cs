/*
 * Lets the player pick an initial hair style and face from master data, previewing the choice on
 * an avatar before saving it to the profile. Open only fills the labels. OnOpenAnimEnd resets both
 * selections to the first entry, loads the hair and face ID lists, and initializes the preview,
 * whose change callback redraws the selector icons. The left and right buttons step a selection
 * index with wraparound, look up master data for the old and new IDs, and ask the preview to swap
 * one for the other. The save button copies the preview's currently set parts to the user profile
 * and closes the dialog, and Close returns no result.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コルデセッティングウィンドウ.
/// </summary>
public class CordeSettingWindow : MenuDialogBase
{
	/// <summary>
	/// 召喚したキャラクター表示.
	/// </summary>
	[SerializeField]
	private CordeAvatarPreview m_AvatarPreview;

	/// <summary>
	/// 髪のマルチイメージを取得（Avatar対応）.
	/// </summary>
	[SerializeField]
	private MultiImageSelector m_HairSelector;

	/// <summary>
	/// 表情パーツのマルチイメージを取得（Avatar対応）.
	/// </summary>
	[SerializeField]
	private MultiImageSelector m_FaceSelector;

	/// <summary>
	/// Topテキスト.
	/// </summary>
	[SerializeField]
	private Text	m_TopText;

	/// <summary>
	/// HairViewテキスト.
	/// </summary>
	[SerializeField]
	private Text	m_HairViewText;

	/// <summary>
	/// FaceViewテキスト.
	/// </summary>
	[SerializeField]
	private Text	m_FaceViewText;

	/// <summary>
	/// Additionalテキスト.
	/// </summary>
	[SerializeField]
	private Text	m_AdditionalText;

	/// <summary>
	///　OKボタンテキスト
	/// </summary>
	[SerializeField]
	private Text	m_OkButtonText;

	/// <summary>
	/// ヘアースタイルの番号リスト.
	/// </summary>
	private int[]	m_HairCordeList;

	/// <summary>
	/// 顔のパーツの番号リスト.
	/// </summary>
	private int[]	m_FaceCordeList;

	/// <summary>
	/// 選択してる髪型のインデックス値.
	/// </summary>
	private int		m_HairSelectNow = 0;

	/// <summary>
	/// 選択してる表情のインデックス値.
	/// </summary>
	private int		m_FaceSelectNow = 0;


	//---------------------------------.
	// Public.
	//---------------------------------.

	public override void Open( object arg )
	{
		base.Open( arg );
        //テキストを設定する
        if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			if (m_TopText != null)
			{
				m_TopText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10012).Text;
			}
			if (m_HairViewText != null)
			{
				m_HairViewText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10013).Text;
			}
			if (m_FaceViewText != null)
			{
				m_FaceViewText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10014).Text;
			}
			if (m_AdditionalText != null)
			{
				m_AdditionalText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10015).Text;
			}
			if (m_OkButtonText != null)
			{
				m_OkButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Global, 103).Text;
			}
		}
	}

	/// <summary>
	/// 読み込みが終わった時の処理
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();

		// Indices are reset here rather than in Open, so each opening starts on the first entry of
		// the freshly fetched lists.
		m_HairSelectNow = 0;
		m_FaceSelectNow = 0;

		// マスターからコルデの初期データをリストで貰う.
		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			// Both lists are filled only when MasterDataManager exists. DispDataUpdate and the
			// button handlers index them, so they rely on this having run with at least one entry
			// in each list.
			m_HairCordeList = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeUseInitRegIdList(AvatarDefs.Parts.Hair);
			m_FaceCordeList = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeUseInitRegIdList(AvatarDefs.Parts.Face);
		}

		// コルデ設定するプレビューの初期化
		if (m_AvatarPreview != null)
		{
			// The preview invokes AvatarDataChangeCallback, which runs DispDataUpdate and draws
			// the icons for the current indices.
			m_AvatarPreview.Initialize(AvatarDataChangeCallback, false);
		}
	}

	/// <summary>
	/// AvatarPreview初期化時のコールバック.
	/// </summary>
	private void AvatarDataChangeCallback()
	{
		DispDataUpdate();
	}

	public override object Close()
	{
		base.Close();
		// No close result is returned; the chosen parts reach the profile through OnSaveButton
		// instead.
		return null;
	}
	
	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam( arg );
	}

	/// <summary>
	/// コルデ変更.
	/// </summary>
	/// <param name="removeData">外す対象.</param>
	/// <param name="setData">着ける対象.</param>
	private void CordeSelect( MasterData.MasterCordeData removeData, MasterData.MasterCordeData setData )
	{
		// A missing master entry on either side becomes ID 0, so SetCorde is still called and the
		// icons still refresh.
		int removeId = 0;
		int setId = 0;

		if( removeData != null )
		{
			removeId = removeData.Id;
		}

		if( setData != null )
		{
			setId = setData.Id;
		}

		m_AvatarPreview.SetCorde( removeId, setId );

		DispDataUpdate();
	}

	/// <summary>
	/// セレクトアイコン表示を更新する.
	/// </summary>
	private void DispDataUpdate()
	{
		if( m_HairSelector != null )
		{
			// The icon key is the prefix followed by the decimal ID, so ID 12 gives "AVT12".
			m_HairSelector.Apply( "AVT" + m_HairCordeList[ m_HairSelectNow ].ToString() );
		}

		if( m_FaceSelector != null )
		{
			m_FaceSelector.Apply( "AVT" + m_FaceCordeList[ m_FaceSelectNow ].ToString() );
		}
	}


	//----------------------------------------------------------.
	//UI.

	/// <summary>
	/// 髪の選択を一つ戻す.
	/// </summary>
	public void	OnHairLeftButton()
	{
		// The previous index is kept so the old part's ID can be looked up for removal after the
		// index moves.
		int preHairSelectNumber = m_HairSelectNow;

		// Wraps to the last entry: with 3 entries, index 0 moves to 2.
		if( m_HairSelectNow <= 0 )
		{
			m_HairSelectNow = m_HairCordeList.Length -1;
		}
		else
		{
			m_HairSelectNow--;
		}

		// Both IDs go through the master data lookup, and either result may be null, which
		// CordeSelect turns into 0.
		MasterData.MasterCordeData removeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_HairCordeList[ preHairSelectNumber ] );
		MasterData.MasterCordeData setData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_HairCordeList[ m_HairSelectNow ] );

		CordeSelect( removeData, setData );
	}

	/// <summary>
	/// 髪の選択を一つ進める.
	/// </summary>
	public void	OnHairRightButton()
	{
		int preHairSelectNumber = m_HairSelectNow;

		// With 3 entries, index 2 wraps to 0. A one-entry list stays at 0, so the same ID is
		// removed and then set again.
		if( m_HairSelectNow >= m_HairCordeList.Length -1 )
		{
			m_HairSelectNow = 0;
		}
		else
		{
			m_HairSelectNow++;
		}

		MasterData.MasterCordeData removeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_HairCordeList[ preHairSelectNumber ] );
		MasterData.MasterCordeData setData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_HairCordeList[ m_HairSelectNow ] );

		CordeSelect( removeData, setData );
	}

	/// <summary>
	/// 表情の選択を一つ戻す.
	/// </summary>
	public void	OnFaceLeftButton()
	{
		int preFaceSelectNumber = m_FaceSelectNow;

		// Same wraparound as the hair buttons, applied to the face list and face index.
		if( m_FaceSelectNow <= 0 )
		{
			m_FaceSelectNow = m_FaceCordeList.Length -1;
		}
		else
		{
			m_FaceSelectNow--;
		}

		MasterData.MasterCordeData removeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_FaceCordeList[ preFaceSelectNumber ] );
		MasterData.MasterCordeData setData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_FaceCordeList[ m_FaceSelectNow ] );

		CordeSelect( removeData, setData );
	}

	/// <summary>
	/// 表情の選択を一つ進める.
	/// </summary>
	public void	OnFaceRightButton()
	{
		int preFaceSelectNumber = m_FaceSelectNow;

		// Same forward wrap as the hair button; the last face index returns to 0.
		if( m_FaceSelectNow >= m_FaceCordeList.Length -1 )
		{
			m_FaceSelectNow = 0;
		}
		else
		{
			m_FaceSelectNow++;
		}

		MasterData.MasterCordeData removeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_FaceCordeList[ preFaceSelectNumber ] );
		MasterData.MasterCordeData setData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData( m_FaceCordeList[ m_FaceSelectNow ] );

		CordeSelect( removeData, setData );
	}

	/// <summary>
	/// 登録する.
	/// </summary>
	public void OnSaveButton( )
	{
		// Saves whatever parts the preview wears right now, which includes every swap made through
		// CordeSelect since initialization.
		int[] parts = m_AvatarPreview.PreviewAvatar.nowSetparts;
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearDefaultSet(parts);

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

}
