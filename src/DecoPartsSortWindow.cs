/*
 * Shows the sort choices for deco parts and returns the one picked. Initialize labels each
 * configured button from master text by its SortType. Each click handler stores Yes, the sort
 * type, and the same label text in m_ResultParam, then closes the dialog. Close returns that
 * object; the close and back buttons return No instead.
 */
using UnityEngine;

public class DecoPartsSortWindow : MenuDialogBase
{
	// 種類
	public enum SortType
	{
		/// <summary>
		/// Only the Asc and Desc members have labels and click handlers here; a button set to any
		/// other member gets an empty label.
		/// </summary>
		None = 0,
		AcquiredDate,
		JapaneseSyllabary,
		Rarity,
		Level,

		AcquisitionAsc,
		AcquisitionDesc,
		RarityAsc,
		RarityDesc,
		LevelAsc,
		LevelDesc,
	}

	// ボタン情報
	[System.Serializable]
	private class SortButton
	{
		public UnityEngine.UI.Text ButtonName;
		/// <summary>
		/// Chosen in the inspector; it decides which text id labels the button.
		/// </summary>
		public DecoPartsSortWindow.SortType Type = SortType.RarityDesc;
	}

	// 結果出力
	public class DecoSortResultParameter : DialogParameter.CloseParameter
	{
		public SortType SortType;
		/// <summary>
		/// Holds the label of the chosen sort so the caller can display it without looking it up
		/// again.
		/// </summary>
		public string SortName = string.Empty;
	}

	[SerializeField] private SortButton[] m_ButtonList;

	private DecoSortResultParameter m_ResultParam;

	// awake
	private void Awake()
	{
		// Created in Awake so it exists before any click handler or Close uses it.
		m_ResultParam = new DecoSortResultParameter();
	}

	// 初期登録
	protected override void Initialize()
	{
		base.Initialize();
		foreach(SortButton btn in m_ButtonList) {
			SetButtonName(btn);
		}
	}

	// 開く
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	// 閉じる
	public override object Close()
	{
		base.Close();
		return m_ResultParam;
	}

	// Android のバックボタン.
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		OnCloseButton();
	}

	// ボタン名を設定.
	private void SetButtonName(SortButton button)
	{
		string btnName = string.Empty;

		switch(button.Type) {
		case SortType.AcquisitionAsc:	btnName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901006); break;		// 解放順
		case SortType.AcquisitionDesc:	btnName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901007); break;		// 解放順
		case SortType.RarityAsc:		btnName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901004); break;		// レアリティ順
		case SortType.RarityDesc:		btnName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901005); break;		// レアリティ順
		case SortType.LevelAsc:			btnName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901008); break;		// レベル順
		case SortType.LevelDesc:		btnName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901009); break;		// レベル順
		}

		// Assumes every button entry has its text component assigned.
		button.ButtonName.text = btnName;
	}

	// コールバック
	public void OnCloseButton()
	{
		// Only Result is changed, so SortType and SortName keep whatever values they already held.
		m_ResultParam.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnAcquisitionAscButton()
	{
		m_ResultParam.Result = DialogParameter.ResultType.Yes;
		m_ResultParam.SortType = SortType.AcquisitionAsc;
		// Uses the same text id as the label that SetButtonName gives AcquisitionAsc, so the
		// returned name matches the button.
		m_ResultParam.SortName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901006);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnAcquisitionDescButton()
	{
		m_ResultParam.Result = DialogParameter.ResultType.Yes;
		m_ResultParam.SortType = SortType.AcquisitionDesc;
		m_ResultParam.SortName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901007);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnRarityAscButton()
	{
		m_ResultParam.Result = DialogParameter.ResultType.Yes;
		m_ResultParam.SortType = SortType.RarityAsc;
		// Each handler below follows the same pattern: Yes, its sort type, and the text id that
		// matches its label.
		m_ResultParam.SortName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901004);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnRarityDescButton()
	{
		m_ResultParam.Result = DialogParameter.ResultType.Yes;
		m_ResultParam.SortType = SortType.RarityDesc;
		m_ResultParam.SortName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901005);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnLevelAscButton()
	{
		m_ResultParam.Result = DialogParameter.ResultType.Yes;
		m_ResultParam.SortType = SortType.LevelAsc;
		m_ResultParam.SortName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901008);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnLevelDescButton()
	{
		m_ResultParam.Result = DialogParameter.ResultType.Yes;
		m_ResultParam.SortType = SortType.LevelDesc;
		m_ResultParam.SortName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901009);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
