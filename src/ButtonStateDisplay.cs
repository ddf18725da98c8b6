/*
 * Drives a button's enabled and disabled look when the button's MultiButton invokes the callbacks
 * registered here. Awake registers EnableDisplay and DisableDisplay as that MultiButton's
 * callbacks, caches the child Text and the MultiImageSelector on the button image, and records the
 * starting sprite name. On each state change, the matching method swaps the sprite through the
 * selector (back to the recorded name, or to SetupParameter.DisableButtonName), toggles the
 * Animator, tints this object's Image from a hex color, and recolors the child text and the Text
 * and Image lists set in the Inspector. Setup can replace the default parameters at any time, and
 * a null argument keeps the current ones.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///ボタンの状態でサイズ・スプライトを変化させるためのスクリプト
/// </summary>
public class ButtonStateDisplay : MonoBehaviour
{
	/// <summary>
	/// ボタンの状態パラメータ
	/// </summary>
	public class SetupParameter
	{
		/// <summary>
		/// Sprite name given to MultiImageSelector.Apply by DisableDisplay; EnableDisplay instead
		/// restores the name recorded in Awake.
		/// </summary>
		public string DisableButtonName;			// ボタンの非押下時のボタンパス
		/// <summary>
		/// Hex strings in "#RRGGBBAA" form, parsed by ColorUtility.TryParseHtmlString for this
		/// object's Image; both defaults are the same gray, so the background only differs between
		/// states after Setup supplies other values.
		/// </summary>
		public string EnableButtonColor16;			// ボタンの押下時のボタン背景色
		public string DisableButtonColor16;			// ボタンの非押下時のボタン背景色

		public SetupParameter()
		{
			DisableButtonName = "Button_off";
			EnableButtonColor16 = "#808080FF";
			DisableButtonColor16 = "#808080FF";
		}
	}

	[SerializeField]
	private Text[] m_TargetTextList = null;		// 影響を受けるTextのList
	[SerializeField]
	private Image[] m_TargetImageList = null;	// 影響を受けるImageのList

	/// <summary>
	/// When null, the sprite swap, the Animator toggle and the background tint are all skipped, and
	/// only the text and list colors change.
	/// </summary>
	private MultiImageSelector m_ButtonImage;

	private Text m_Text;
	/// <summary>
	/// Sprite name captured once in Awake and applied again by every EnableDisplay, so later sprite
	/// changes made elsewhere are not remembered.
	/// </summary>
	private string m_DefaultImageName;

	private ButtonStateDisplay.SetupParameter m_SetupParam;

	private readonly Color EnableTextColor = new Color(255.0f, 255.0f, 255.0f);
	/// <summary>
	/// 208/255 ≈ 0.816 per channel, a light gray for disabled text.
	/// </summary>
	private readonly Color DisableTextColor = new Color(208 / 255.0f, 208 / 255.0f, 208 / 255.0f);
	private readonly Color EnableImageColor = new Color(255.0f, 255.0f, 255.0f);
	/// <summary>
	/// 192/255 ≈ 0.753 per channel, a darker gray for disabled target images.
	/// </summary>
	private readonly Color DisableImageColor = new Color(192 / 255.0f, 192 / 255.0f, 192 / 255.0f);

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// Created before the MultiButton check, so m_SetupParam is non-null after Awake, and Setup
		// never replaces it with null.
		m_SetupParam = new SetupParameter();

		MultiButton button = gameObject.GetComponent<MultiButton>();
		if ( button == null )
		{
			return;
		}

		// Plain assignment replaces any callbacks already stored on the MultiButton rather than
		// adding to them.
		button.onEnableAction = EnableDisplay;
		button.onDisableAction = DisableDisplay;
		if ( button.image != null )
		{
			m_ButtonImage = button.image.gameObject.GetComponent<MultiImageSelector>();
		}
		// GetComponentInChildren also searches the button's own GameObject, and only the first
		// Text found is recolored here.
		m_Text = button.GetComponentInChildren<Text>();

		m_DefaultImageName = button.image.sprite.name;
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup( ButtonStateDisplay.SetupParameter param )
	{
		// A null parameter leaves the previous settings, either the defaults from Awake or an
		// earlier Setup, in effect.
		if ( param == null )
		{
			return;
		}
		m_SetupParam = param;
	}

	/// <summary>
	/// 状態表示切り替え(有効)
	/// </summary>
	private void EnableDisplay()
	{
		if ( m_ButtonImage != null )
		{
			m_ButtonImage.Apply( MultiImageSelector.DataType.DecoAndItem, m_DefaultImageName );

			Animator animator = gameObject.GetComponent<Animator>();
			if ( animator != null )
			{
				animator.enabled = true;
			}
			
			Image image = gameObject.GetComponent<Image>();
			if ( image != null )
			{
				Color color;
				ColorUtility.TryParseHtmlString(m_SetupParam.EnableButtonColor16, out color);
				image.color = color;
			}
		}

		if ( m_Text != null )
		{
			m_Text.color = EnableTextColor;
		}

		// Null entries in the Inspector lists are skipped, so empty slots cause no error.
		if ( m_TargetTextList.Length > 0 )
		{
			for ( int i = 0; i < m_TargetTextList.Length; i++ )
			{
				if ( m_TargetTextList[i] == null )
				{
					continue;
				}
				m_TargetTextList[i].color = EnableTextColor;
			}
		}

		if ( m_TargetImageList.Length > 0 )
		{
			for ( int i = 0; i < m_TargetImageList.Length; i++ )
			{
				if ( m_TargetImageList[i] == null )
				{
					continue;
				}
				m_TargetImageList[i].color = EnableImageColor;
			}
		}
	}

	/// <summary>
	/// 状態表示切り替え(無効)
	/// </summary>
	private void DisableDisplay()
	{
		if ( m_ButtonImage != null )
		{
			m_ButtonImage.Apply( MultiImageSelector.DataType.DecoAndItem, m_SetupParam.DisableButtonName );

			Animator animator = gameObject.GetComponent<Animator>();
			if ( animator != null )
			{
				animator.enabled = false;
			}

			Image image = gameObject.GetComponent<Image>();
			if ( image != null )
			{
				Color color;
				ColorUtility.TryParseHtmlString(m_SetupParam.DisableButtonColor16, out color);
				image.color = color;
			}
		}

		if ( m_Text != null )
		{
			m_Text.color = DisableTextColor;
		}

		if ( m_TargetTextList.Length > 0 )
		{
			for ( int i = 0; i < m_TargetTextList.Length; i++ )
			{
				if ( m_TargetTextList[i] == null )
				{
					continue;
				}
				m_TargetTextList[i].color = DisableTextColor;
			}
		}

		if ( m_TargetImageList.Length > 0 )
		{
			for ( int i = 0; i < m_TargetImageList.Length; i++ )
			{
				if ( m_TargetImageList[i] == null )
				{
					continue;
				}
				m_TargetImageList[i].color = DisableImageColor;
			}
		}
	}
}
