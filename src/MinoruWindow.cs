/*
 * Shows a confirmation dialog with message, caption and notes texts plus rows of before → after
 * values, and returns Yes or No from Close. SetCustomParam fills the texts and row panels from
 * OpenParameter; OnClickYes or OnClickNo records the result and asks MenuDialogManager to close,
 * and the Android back button acts as No.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinoruWindow : MenuDialogBase
{
	#region UI参照設定

	[SerializeField]
	private Text							m_MessageText = null;

	[SerializeField]
	private Text							m_CaptionText = null;

	[SerializeField]
	private Text							m_NotesText = null;

	[SerializeField]
	private MinoruWindowInfo[]				m_Target = null;

	#endregion

	#region クラス定義

	public class TargetInfo
	{
		public int ID;
		/// <summary>
		/// Before and After are shown as "before → after" by MinoruWindowInfo; ID picks the item
		/// icon, and 0 hides it.
		/// </summary>
		public int Before;
		public int After;

		public TargetInfo(int id, int before, int after)
		{
			ID		= id;
			Before	= before;
			After	= after;
		}
	}

	public class OpenParameter : DialogParameter.OpenParameter
	{
		public string Message;
		public string Caption;
		public string Notes;
		public TargetInfo[] TargetData;

		public OpenParameter()
			:base(string.Empty,string.Empty,null,null,TextAnchor.UpperCenter)
		{}
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{}

	#endregion

	/// <summary>
	/// 結果.
	/// </summary>
	private CloseParameter					m_Result = new CloseParameter();

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();
	}

	// 開く
	public override void Open(object arg)
	{
		// 指定位置は使わない
		m_UseSetPosition = false;
		base.Open(arg);
	}

	// 閉じる
	public override object Close()
	{
		base.Close();
		return m_Result;
	}

	// カスタムパラメータの設定
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		OpenParameter param				= arg as OpenParameter;
		if(param == null)
		{
			return;
		}

		if(m_MessageText != null)
		{
			m_MessageText.text			= param.Message;
		}

		if(m_CaptionText != null)
		{
			m_CaptionText.text			= param.Caption;
		}

		if(m_NotesText != null)
		{
			m_NotesText.text			= param.Notes;
		}

		// When TargetData is null or empty the panels keep whatever visibility they had. Otherwise
		// panels past the end of TargetData, or with a null entry, are hidden and extra entries
		// are dropped: 3 panels and 2 entries show the first two and hide the third.
		if(param.TargetData != null && param.TargetData.Length > 0)
		{
			for(int i = 0; i < m_Target.Length; i++)
			{
				if(i < param.TargetData.Length && param.TargetData[i] != null)
				{
					m_Target[i].gameObject.SetActive(true);
					m_Target[i].Initialize(param.TargetData[i].ID, param.TargetData[i].Before, param.TargetData[i].After);
				}else
				{
					m_Target[i].gameObject.SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// バックと同じ処理
	/// </summary>
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		// The back press closes with No after the base handling.
		OnClickNo();
	}

	#region UIControllerからのアクセス

	public void OnClickYes()
	{
		m_Result.Result				= DialogParameter.ResultType.Yes;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnClickNo()
	{
		m_Result.Result				= DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
	#endregion
}
