using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランクアップ時に表示されるウィンドウの設定
/// </summary>
public class RankUpWindow : MenuDialogBaseEx
{
	/// <summary>
	/// ユーザーのランク.
	/// </summary>
	[SerializeField]
	private Text m_UserRank = null;
	/// <summary>
	/// テキスト表示（ゴールド、スタミナ、スイッチ上限）.
	/// </summary>
	[SerializeField]
	private Text m_DetailDisplay = null;
	/// <summary>
	/// キャラクターのオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_CharaRoot = null;
	/// <summary>
	/// キャラクターのアニメーション.
	/// </summary>
	[SerializeField]
	private Animator m_CharaAnimator = null;
	/// <summary>
	/// 閉じるボタン.
	/// </summary>
	[SerializeField]
	private Button m_CloseButton = null;
	/// <summary>
	/// ミッション情報.
	/// </summary>
	private UserMissionData.UserMissionInfo m_UserMissionInfo;


	/// <summary>
	/// ウィンドウエフェクトの
	/// </summary>
	private bool m_IsWaitNext = false;

	/// <summary>
	/// Set by OnCloseButton; Flow waits on it before closing the dialog.
	/// </summary>
	private bool m_IsWaitClose = false;

	private bool m_IsExpFinish = false;


	/// <summary>
	/// マックス歩数が増加したかどうかのフラグ.
	/// </summary>
	private bool m_IsMaxMoveIncreased = false;

	/// <summary>
	/// 増加後のレベル
	/// </summary>
	private int m_IncreasedLevel = 0;

	/// <summary>
	/// 増加したマックス歩数.
	/// </summary>
	private int m_IncreasedMaxMove = 0;


	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public RankUpWindow()
	{

	} // RankUpWindow()


	/// <summary>
	/// ウィンドウを開く.
	/// </summary>
	/// <param name="arg">起動時に渡す引数.DialogParameter.OpenParameterを継承したクラスから呼び出し可能</param>
	public override void Open(object arg)
	{
		// SetCustomParam runs inside base.Open, so the values it stores are in place when
		// SetupDisplay runs.
		base.Open(arg);

		// ウィンドウの起動に必要な値をセット
		SetupDisplay();

	} // Open( arg )

	/// <summary>
	/// 開くアニメーションが終了した時に呼ばれる
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();

		// The flow starts only after the open animation, so the rank-up effect does not overlap
		// it.
		StartCoroutine(Flow());
	} // OnOpenAnimEnd()

	/// <summary>
	/// ウィンドウを閉じる.
	/// </summary>
	public override object Close()
	{
		base.Close();

		return null;
	} // Close()


	/// <summary>
	/// 渡された値で表示を更新する.
	/// </summary>
	protected override void SetCustomParam(object arg)
	{	
		base.SetCustomParam(arg);

		OpenParameter openParam = arg as OpenParameter;
		if (openParam == null)
		{
			return;
		}

		// マックス歩数が増加するランクアップだった場合。
		if( openParam.IsMaxMoveIncreased )
		{
			// フラグを設定
			m_IsMaxMoveIncreased = true;
			m_IncreasedMaxMove = openParam.IncreasedMaxMove;
		}

		m_IncreasedLevel = openParam.IncreasedLevel;

	} // SetCustomParam( arg )


	/// <summary>
	/// 表示 初期化処理.
	/// </summary>
	private void SetupDisplay()
	{
		if( m_UserRank != null )
		{
			m_UserRank.text = m_IncreasedLevel.ToString();
		}

		if( m_DetailDisplay != null )
		{
			m_DetailDisplay.text = string.Format( App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 1000035 ).Text, App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName );

			// マックス歩数が増加した場合は
			if( m_IsMaxMoveIncreased )
			{
				// The move-limit line is appended under the greeting text only when the limit went
				// up.
				m_DetailDisplay.text += "\n";
				m_DetailDisplay.text += string.Format( App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 1000036 ).Text, m_IncreasedMaxMove.ToString() );
			}
		}
		
		if( m_CharaRoot != null )
		{
		}

		// レベルは増加前の状態で参照
		UserProfileData profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
		// Profile level is taken as the level before the rank-up, and level + 1 as the new one.
		if( profile != null )
		{
			MasterData.MasterPlayerLevelData OldRankLevelData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData( profile.m_UserLevel );
			MasterData.MasterPlayerLevelData NewRankLevelData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData( profile.m_UserLevel + 1 );

		}
	} // SetupDisplay()


	/// <summary>
	/// 文字関連のパーツを表示させるか切り替える
	/// </summary>
	private void SetActiveLetterParts(bool isActive)
	{
		if (m_CloseButton != null)
		{
			m_CloseButton.gameObject.SetActive(isActive);
		}
	}


	/// <summary>
	/// ウィンドウのフロー.
	/// </summary>
	private IEnumerator Flow()
	{
		// 詳細を開くアニメーション
		if (m_DialogAnimator != null)
		{
			// The close button is not waited on until the rank-up effect animation has finished.
			yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, Animator.StringToHash("EF_runkUP_IN")));
		}
		
		// クリックされるのを待つ
		while (m_IsWaitClose == false)
		{
			yield return null;
		}

		// Closing happens only here, after the flag is set, so the window cannot close before the
		// effect ends.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}


	/// <summary>
	/// スキップボタンが押された.
	/// </summary>
	public void OnSkipCountupButton()
	{

	} // OnSkipCountupButton()


	/// <summary>
	/// 閉じるボタンが押された.
	/// </summary>
	public void OnCloseButton()
	{
		m_IsWaitClose = true;
	} // OnCloseButton()
	
	/// <summary>
	/// Not derived from DialogParameter.OpenParameter; SetCustomParam expects this exact type and
	/// ignores anything else.
	/// </summary>
	public class OpenParameter
	{
		/// <summary>
		/// マックス歩数が増加したかどうかのフラグ.
		/// </summary>
		public bool IsMaxMoveIncreased = false;

		/// <summary>
		/// 増加後のレベル
		/// </summary>
		public int IncreasedLevel = 0;

		/// <summary>
		/// 増加したマックス歩数.
		/// </summary>
		public int IncreasedMaxMove = 0;
	}
}
