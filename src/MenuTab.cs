/*
 * Controls one tab. Initialize finds or adds a Button and an ImageSelector on the tab, hides the
 * notice and registers the click callback. It also takes the Text from the mark object, falling
 * back to its Image. An owner then restyles the tab through TabColor, TabMarkColor and TabImage,
 * and HaveNotice switches the notice object. ClickAction fires the button's onClick only while the
 * tab is interactive. ClickColorChangeAction calls the stored callback directly, even when
 * m_UseButtonAction is false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アクティブタブ管理
/// </summary>
public class MenuTab : MonoBehaviour
{
	[SerializeField]
	private GameObject m_NoticeObject;

	[SerializeField]
	private GameObject m_TabMarkObject;

	private Button m_TabButton;
	private System.Action<MenuTab> m_ColorChangeCallback;
	private FenreTec.ImageSelector m_ImageSelector;
	private Text m_MarkText;
	private Image m_MarkImage;
	/// <summary>
	/// False until Initialize runs, so ClickAction does nothing before then.
	/// </summary>
	private bool m_IsInteractive;

	[SerializeField]
	private bool m_UseButtonAction = true;

	[SerializeField]
	private bool m_NoticeAutoOff = true;

	public bool NoticeAutoOff
	{
		get
		{
			return m_NoticeAutoOff;
		}
	}

	public Color TabColor
	{
		get
		{
			// Before Initialize the button is null, so the getter reports white and the setter
			// ignores the value.
			if(m_TabButton == null)
			{
				return Color.white;
			}
			return m_TabButton.image.color;
		}
		set 
		{
			if(m_TabButton != null)
			{
				m_TabButton.image.color = value;
			}
		}
	}

	public Color TabMarkColor
	{
		get
		{
			// Text wins over Image, because Initialize only looks for an Image when there is no
			// Text.
			if(m_MarkText != null)
			{	
				return m_MarkText.color;
			}
			if(m_MarkImage != null)
			{
				return m_MarkImage.color;
			}
			return Color.white;
		}
		
		set
		{
			if(m_MarkText != null)
			{
				m_MarkText.color = value;
			}
			if(m_MarkImage != null)
			{
				m_MarkImage.color = value;
			}
		}
	}

	public string TabImage
	{
		set 
		{
			if(m_ImageSelector != null)
			{
				m_ImageSelector.Apply(value);
			}
		}
	}

	/// <summary>
	/// お知らせ表示のON/OFF
	/// </summary>
	public bool HaveNotice
	{
		get
		{
			if(m_NoticeObject != null)
			{
				return m_NoticeObject.activeSelf;
			}
			return false;
		}
		
		set
		{
			if(m_NoticeObject != null)
			{
				m_NoticeObject.SetActive(value);
			}
		}
	}

	public System.Action<MenuTab> SetColorAction
	{
		set
		{
			if(m_TabButton == null)
			{
				return;
			}
			// Each assignment adds another listener; none are removed here.
			m_TabButton.onClick.AddListener(() =>
			{
				value(this);
			});
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="sheet"></param>
	/// <param name="clickAction"></param>
	public void Initialize(FenreTec.Spritesheet sheet, System.Action<MenuTab> clickAction)
	{
		// ボタンオブジェクト取得
		m_TabButton = this.gameObject.GetComponent<Button>();
		if(m_TabButton == null)
		{
			m_TabButton = this.gameObject.AddComponent<Button>();
		}

		// イメージセレクタ取得
		m_ImageSelector = this.gameObject.GetComponent<FenreTec.ImageSelector>();
		if(m_ImageSelector == null)
		{
			m_ImageSelector = this.gameObject.AddComponent<FenreTec.ImageSelector>();
		}

		// 通知は必ず隠しておく
		if(m_NoticeObject != null)
		{
			m_NoticeObject.SetActive(false);
		}

		// ボタンにアクションを配置
		if(m_TabButton != null && m_UseButtonAction)
		{
			// With m_UseButtonAction false, button clicks never reach clickAction, but
			// ClickColorChangeAction still can.
			m_TabButton.onClick.AddListener(() =>
			{
				clickAction(this);
			});
		}

		// スプライトシートを配置
		if(m_ImageSelector != null)
		{
			m_ImageSelector.spritesheet = sheet;
		}

		// タブマーク文字OBJの文字色のセット
		if(m_TabMarkObject != null)
		{
			m_MarkText = m_TabMarkObject.GetComponent<Text>();
			if(m_MarkText == null)
			{
				m_MarkImage = m_TabMarkObject.GetComponent<Image>();
			}
		}

		m_ColorChangeCallback = clickAction;
		m_IsInteractive = true;
	}

	/// <summary>
	/// ボタンアクション
	/// UseButtonActionをfalseにしているとlistenerに設定した動作をさせられる
	/// </summary>
	public void ClickAction()
	{
		// This blocks only this method. The Button's own interactable state is not changed, so
		// direct clicks still fire.
		if(m_IsInteractive == false)
		{
			return;
		}

		if(m_TabButton != null)
		{
			m_TabButton.onClick.Invoke();
		}
	}

	/// <summary>
	/// ボタンの色だけ変更させたい場合に使う
	/// 明示的に処理を呼ぶ必要あり
	/// </summary>
	public void ClickColorChangeAction()
	{
		if(m_ColorChangeCallback != null)
		{
			m_ColorChangeCallback(this);
		}
	}

	/// <summary>
	/// タブの操作を許可するか
	/// </summary>
	/// <param name="state"></param>
	public void SetTabInteractive(bool state)
	{
		m_IsInteractive = state;
	}
}
