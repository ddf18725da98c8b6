/*
 * Asks the player to confirm a destination shuffle and returns Yes or No through m_Result.
 * SetCustomParam fills in the remaining time, a confirmation message naming the current area, and
 * footer text. When the opening animation ends outside a tutorial, a one-time character talk can
 * play. m_IsDecided makes the first Yes or No final.
 */
using UnityEngine;

public class DistinationShuffleWindow : MenuDialogBase
{
	[SerializeField] private UnityEngine.UI.Text m_RemainTimeText;
	[SerializeField] private UnityEngine.UI.Text m_ConfilmText;
	[SerializeField] private UnityEngine.UI.Text m_FooterText;

	private bool m_IsDecided;

	// クローズ情報
	private CloseParameter m_Result = new CloseParameter();

	// 初期登録
	protected override void Initialize()
	{
		// Cleared before base.Initialize so that each opening accepts exactly one choice.
		m_IsDecided = false;

		base.Initialize();
	}

	// 開く
	public override void Open(object arg)
	{
		// Set before base.Open so the base sees it while opening.
		m_UseSetPosition = false;

		base.Open(arg);
	}

	// 閉じる
	public override object Close()
	{
		base.Close();
		return m_Result;
	}

	// オープンパラメータ
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		var param = arg as OpenParameter;
		if(param == null) return;

		if(null != m_RemainTimeText) {
			string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002002);
			m_RemainTimeText.text = string.Format(text, param.RemainTime);
		}

		if(m_ConfilmText != null) {
			// Joins the play world and current area as decimal strings to form the area text id;
			// for example, world 2 and area 5 give 25, while world 1 and area 12 give 112.
			int areaId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString() 
				+ ((int)(App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea)).ToString());

			string areaName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaId);

			// ConfilmMessage is used as the format string, with the area name filling its
			// placeholder.
			m_ConfilmText.text = string.Format(param.ConfilmMessage, areaName);
		}

		if(m_FooterText != null) m_FooterText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002005);
	}

	// 開始アニメ終了.
	public override void OnOpenAnimEnd() {
		base.OnOpenAnimEnd ();

		// チュートリアル中はチュートリアル優先.
		if(false == App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial()) {
			// 会話
			if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.Shuffle)) {
				StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(600101));
				// Sets flag index 1 and saves right away so the change persists.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[1] = true;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
			}
		}
	}

	// Android のバックボタン.
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnClickNo();
	}

	// コールバック
	public void OnClickYes()
	{
		if(m_IsDecided == true) return;

		m_IsDecided = true;

		m_Result.Result = DialogParameter.ResultType.Yes;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnClickNo()
	{
		if(m_IsDecided == true) return;

		m_IsDecided = true;

		m_Result.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	// オープンパラメータ
	public class OpenParameter : DialogParameter.OpenParameter
	{
		public string RemainTime;
		public string ConfilmMessage;

		/// <summary>
		/// Passes empty strings, null values and upper-center alignment to the base; the text shown
		/// comes from the fields above.
		/// </summary>
		public OpenParameter() : base(string.Empty, string.Empty, null, null, TextAnchor.UpperCenter)
		{
		}
	}
	
	// クローズ情報
	public class CloseParameter : DialogParameter.CloseParameter
	{
	}
}
