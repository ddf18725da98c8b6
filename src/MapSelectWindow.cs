/*
 * Dialog that lets the player pick a world. After the open animation it fills the scroll with
 * selectable worlds; clicking one asks for confirmation in a Yes/No dialog, and a Yes stores the
 * world id with a Yes result. When the window next comes to the foreground with that result it
 * closes, and Close returns m_CloseParam, which holds No unless a choice was confirmed.
 * m_IsPlaying and the scene controller's touch flag keep repeated taps from starting a second
 * close or confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

public class MapSelectWindow : MenuDialogBase
{
	//---------------------------------------------------------------------
	// 外部から設定するメンバ
	public class OpenParameter : DialogParameter.OpenParameter
	{
		public OpenParameter() : base(string.Empty, string.Empty, null, null, TextAnchor.UpperCenter)
		{
		}
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{
		/// <summary>
		/// Set only when a confirmation is accepted; otherwise it stays at zero.
		/// </summary>
		public int WorldID;
	}

	//---------------------------------------------------------------------
	// SerializeField
	[SerializeField]
	private MapSelectScroll		m_Scroll = null;

	//---------------------------------------------------------------------
	// プライベートメンバー
	private OpenParameter		m_CustomParam = null;
	private CloseParameter		m_CloseParam = null;
	private bool				m_IsOpend	= false;
	/// <summary>
	/// True while a confirmation or close is in progress; ItemClickAction and CloseDialog ignore
	/// input while it is set.
	/// </summary>
	private bool				m_IsPlaying	= false;

	//---------------------------------------------------------------------
	public override void Open(object arg)
	{
		base.Open(arg);

		m_CloseParam = new CloseParameter();
		// Defaults to No, so closing by the back button, the close button or by picking the
		// current world reports no change.
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}

	//---------------------------------------------------------------------
	public override void OnOpenAnimEnd()
	{
		// 開くアニメーション終了
		if (m_IsOpend)
		{
			return;
		}
		base.OnOpenAnimEnd();

		// Loading happens only once, guarded by m_IsOpend, even if the open animation ends again.
		m_Scroll.LoadData(ItemClickAction);

		m_IsOpend = true;
	}

	//---------------------------------------------------------------------
	public override void OnForeground()
	{
		base.OnForeground();
		// Clears m_IsPlaying first, because OpenMapSelectCheck left it set and CloseDialog returns
		// early while it is set.
		if (m_CloseParam.Result == DialogParameter.ResultType.Yes)
		{
			m_IsPlaying = false;
			CloseDialog();
		}
	}

	//---------------------------------------------------------------------
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// シーン設定
		OpenParameter data = arg as OpenParameter;
		if (data == null)
		{
			return;
		}

		m_CustomParam = data;
	}

	//---------------------------------------------------------------------
	public override void OnAndroidBackButton()
	{
		// Uses the same guarded close path as the close button.
		base.OnAndroidBackButton();
		CloseDialog();
	}

	//---------------------------------------------------------------------
	public override object Close()
	{
		base.Close();
		// The base result is discarded; callers always receive m_CloseParam.
		return m_CloseParam;
	}

	//---------------------------------------------------------------------
	private void ItemClickAction(object arg)
	{
		if (m_IsPlaying)
		{
			//二重タッチ禁止
			return;
		}
		MapSelectData data = arg as MapSelectData;
		if (data == null)
		{
			return;
		}

		OpenMapSelectCheck(data.WorldID);
	}

	//---------------------------------------------------------------------
	// ダイアログを閉じる
	private void CloseDialog()
	{
		// 世界観切り替え遷移中はブロック
		// 今後、遷移することがなさそうな場所では下記条件にならない
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			// While the scene controller reports a touch in progress, the close is skipped;
			// otherwise this call claims the touch with SetNowTouch before the m_IsPlaying check.
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		if (m_IsPlaying)
		{
			return;
		}
		m_IsPlaying = true;

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	//---------------------------------------------------------------------
	private void OpenMapSelectCheck(int worldID)
	{
		// 現在プレイ中の場合
		int nowWorldId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
		// Choosing the world already being played closes at once with the No result, so the caller
		// sees no change.
		if (nowWorldId == worldID)
		{
			CloseDialog();
			return;
		}

		// 世界観切り替え遷移中はブロック
		// 今後、遷移することがなさそうな場所では下記条件にならない
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		if (m_IsPlaying)
		{
			return;
		}

		MenuDialogTwoButtons.OpenParameter param = new MenuDialogTwoButtons.OpenParameter();
		MasterData.MasterWorldData world = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldData(worldID);
		string worldName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, world.NameId, true);
		string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3402001, true);
		// The home text is a format string that receives the world name.
		string body = string.Format(text, worldName);
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, body, null, param, TextAnchor.UpperCenter);

		// Set before the confirmation opens, so further clicks are ignored while it is showing.
		m_IsPlaying = true;

		MenuDialogManager.OnDialogClose callback = (arg) =>
		{
			DialogParameter.CloseParameter dialogResult = arg as DialogParameter.CloseParameter;
			// Declining, or closing without a result, clears m_IsPlaying so another world can be
			// chosen; accepting keeps it set until OnForeground closes this window.
			if (dialogResult == null || dialogResult.Result != DialogParameter.ResultType.Yes)
			{
				m_IsPlaying = false;
				return;
			}
			m_CloseParam.Result = DialogParameter.ResultType.Yes;
			m_CloseParam.WorldID = worldID;
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, callback, dialogParam, true);
	}

	//---------------------------------------------------------------------
	public void OnCloseButton()
	{
		CloseDialog();
	}
}
