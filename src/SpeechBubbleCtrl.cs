/*
 * Shows a speech bubble whose message appears through an open animation and can optionally wait
 * for a next button. PlayOpen parks the bubble to the side for one frame, centres it, plays the
 * open animation, and only then shows the button. OnNextButton hides the button again and runs the
 * callback stored by PlayOpen. PlayClose plays the close animation and deactivates the bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpeechBubbleCtrl : MonoBehaviour
{
	[SerializeField] private Animator m_Animator = null;
	[SerializeField] private Text m_MessageText = null;
	[SerializeField] private Button m_NextButton = null;

	private System.Action m_ButtonCallback = null;

	public void Initialize()
	{
		if (m_Animator != null) {
			m_Animator.gameObject.SetActive (false);
		}
		if (m_NextButton != null) {
			m_NextButton.gameObject.SetActive (false);
		}
	}

	public IEnumerator PlayOpen(string message, System.Action buttonCallback = null)
	{
		if (m_Animator == null) {
			yield break;
		}

		// Offset far along x while the bubble spends its first active frame settling its children.
		transform.localPosition = new Vector3 (-4000.0f, 0.0f, 0.0f);

		m_Animator.gameObject.SetActive (true);

		// テキスト
		if (m_MessageText != null) {
			m_MessageText.text = message;
		}

		// 確認ボタン
		if (m_NextButton != null) {
			m_NextButton.gameObject.SetActive (false);
		}

		// 1フレーム待つ (KeyFrameのアタッチによる子要素Activeの切り替わりを反映させるため）
		yield return null;

		transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		// アニメション再生
		yield return StartCoroutine (MenuUtility.PlayAnimation (m_Animator, MenuDefs.HashOpen));

		// 確認ボタン登録
		if (buttonCallback != null) {
			// Only a non-null callback replaces the stored one, and the button appears only after
			// the open animation has finished.
			m_ButtonCallback = buttonCallback;
			if (m_NextButton != null) {
				m_NextButton.gameObject.SetActive (true);
			}
		}
	}

	public IEnumerator PlayClose()
	{
		if (m_Animator == null) {
			yield break;
		}

		// アニメション再生
		yield return StartCoroutine (MenuUtility.PlayAnimation (m_Animator, MenuDefs.HashClose));

		m_Animator.gameObject.SetActive (false);
	}

	public void ChangeMessage(string message)
	{
		// テキスト
		if (m_MessageText != null) {
			m_MessageText.text = message;
		}
	}

	public void OnNextButton()
	{
		if (m_NextButton != null) {
			m_NextButton.gameObject.SetActive (false);
		}
		if (m_ButtonCallback != null) {
			m_ButtonCallback ();
		}
	}
}
