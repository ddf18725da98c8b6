/*
 * Recolours every Image and Text below a Button, including inactive ones, with the enable or
 * disable colour whenever the button's interactable flag changes, which Update polls each frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボタンのinteractableに伴って、子供全体のImageとTextの色を変える　
/// </summary>
[RequireComponent(typeof(Button))]
public class UISetButtonColorToChildImageAndText : MonoBehaviour
{
	protected Button m_Button;
	protected bool m_Interactable = false;

	[SerializeField]
	private Color m_EnableColor = Color.white;
	[SerializeField]
	private Color m_DisableColor = Color.gray;

	[SerializeField]
	private bool m_IsSetColorImages = true;
	[SerializeField]
	private bool m_IsSetColorText = true;

	// Use this for initialization
	void Start ()
	{
		m_Button = this.gameObject.GetComponent<Button>();
		// Seeding with the inverse makes the first Update see a change and apply the colour once.
		m_Interactable = !m_Button.interactable;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_Interactable != m_Button.interactable)
		{
			m_Interactable = m_Button.interactable;

			if (m_IsSetColorImages)
			{
				Image[] images = GetComponentsInChildren<Image>(true);
				foreach (Image image in images)
				{
					// The whole colour is replaced, alpha included, so colours set elsewhere on
					// these children are overwritten on each change.
					image.color = m_Interactable ? m_EnableColor : m_DisableColor;
				}
			}
			if (m_IsSetColorText)
			{
				Text[] texts = GetComponentsInChildren<Text>(true);
				foreach (Text text in texts)
				{
					text.color = m_Interactable ? m_EnableColor : m_DisableColor;
				}
			}
		}
	}
}
