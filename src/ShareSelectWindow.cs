/*
 * Offers two share choices and a close button; both share buttons close with Yes and the close
 * button gives No, so Close's result cannot tell the two shares apart.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareSelectWindow : MenuDialogBase
{
	public class OpenParameter : DialogParameter.OpenParameter
	{
		public OpenParameter()
			:base(string.Empty,string.Empty,null,null,TextAnchor.UpperCenter)
		{}
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{}

	/// <summary>
	/// Reused across presses; the last button pressed sets Result before the manager closes the
	/// dialog.
	/// </summary>
	private ShareSelectWindow.CloseParameter		m_Result = new ShareSelectWindow.CloseParameter();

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

		OpenParameter param			= arg as OpenParameter;
		if(param == null)
		{
			return;
		}
	}

	#region UIControllerからのアクセス

	public void OnClickTwitter()
	{
		m_Result.Result					= DialogParameter.ResultType.Yes;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnClickLINE()
	{
		m_Result.Result					= DialogParameter.ResultType.Yes;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnClickClose()
	{
		m_Result.Result					= DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	#endregion
}
