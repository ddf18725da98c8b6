/*
 * Shows an image file from disk at 80% of the dialog canvas size, with a label giving its saved
 * path, and closes with No. SetCustomParam stores the path from OpenParameter, Open loads the file
 * into a new texture, and Close destroys that texture before returning the result.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ShareImageWindow : MenuDialogBase
{
	public class OpenParameter : DialogParameter.OpenParameter
	{
		public string		ReadImagePath;

		public OpenParameter()
			:base(string.Empty,string.Empty,null,null,TextAnchor.UpperCenter)
		{}
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{}

	#region UI参照設定

	[SerializeField]
	private RawImage						m_ShareImage = null;

	[SerializeField]
	private Text							m_ShareAddress = null;

	#endregion

	private string							m_ShareImagePath = string.Empty;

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

		if(!string.IsNullOrEmpty(m_ShareImagePath))
		{
			// Runs only when a non-empty path has been stored; File.ReadAllBytes throws if the
			// file is missing.
			byte[] filedata	= File.ReadAllBytes(m_ShareImagePath);

			// The 200x200 size is only initial; LoadImage resizes the texture to the decoded
			// image.
			Texture2D		tex		= new Texture2D(200, 200);
			tex.filterMode			= FilterMode.Trilinear;
			tex.LoadImage(filedata);
			m_ShareImage.texture	= tex;

			CanvasScaler scaler		= App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetCanvasDialogScaler(MenuDialogManager.CanvasType.Dialog);
			if(scaler != null)
			{
				RectTransform baseRect		= scaler.gameObject.GetComponent<RectTransform>();
				RectTransform imageRect		= m_ShareImage.GetComponent<RectTransform>();
				if(baseRect != null && imageRect != null)
				{
					// Example: a canvas of 1280x720 gives an image box of 1024x576, so the picture
					// takes the canvas's proportions rather than its own.
					imageRect.sizeDelta		= new Vector2(baseRect.sizeDelta.x * 0.8f, baseRect.sizeDelta.y * 0.8f);
				}
			}

			m_ShareAddress.text			= "图片保存于：" + m_ShareImagePath;
		}
	}

	// 閉じる
	public override object Close()
	{
		base.Close();

		// Frees the texture created in Open.
		Destroy(m_ShareImage.texture);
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

		m_ShareImagePath				= param.ReadImagePath;
	}

	#region UIControllerからのアクセス

	public void OnClickClose()
	{
		m_Result.Result					= DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	#endregion
}
