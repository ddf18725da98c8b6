/*
 * A named speech bubble that opens and closes without animations and tracks whether it is shown.
 * The m_IsOpen flag makes PlayOpen a no-op while open and PlayClose a no-op while closed, so calls
 * must alternate. OnButtonClick runs the action registered by the last PlayOpen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpeechBubbleCtrlEx : MonoBehaviour
{
	[SerializeField] private Animator m_Animator = null;
	[SerializeField] private Text m_NameText = null;
	[SerializeField] private Text m_MessageText = null;

	private System.Action m_ClickAction = null;

	private bool m_IsOpen = false;
	public bool IsOpen{ get { return m_IsOpen; } }

	public void Initialize()
	{
		if (m_Animator != null) {
			m_Animator.gameObject.SetActive (false);
		}
		m_ClickAction = null;
		m_IsOpen = false;
	}

	public IEnumerator PlayOpen(string name, string message, System.Action clickAction = null)
	{
		if (m_Animator == null || m_IsOpen == true) {
			yield break;
		}
		
		transform.localPosition = new Vector3 (-4000.0f, 0.0f, 0.0f);

		m_Animator.gameObject.SetActive (true);

		// 名前テキスト
		if (m_NameText != null) {
			m_NameText.text = name;
		}

		// テキスト
		if (m_MessageText != null) {
			m_MessageText.text = message;
		}

		// 1フレーム待つ (KeyFrameのアタッチによる子要素Activeの切り替わりを反映させるため）
		yield return null;
		
		transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		// クリック
		m_ClickAction = clickAction;

		m_IsOpen = true;
	}

	public IEnumerator PlayClose()
	{
		if (m_Animator == null || m_IsOpen == false) {
			yield break;
		}

		m_Animator.gameObject.SetActive (false);

		m_IsOpen = false;
	}

	public void ChangeMessage(string name, string message)
	{
		// 名前テキスト
		if (m_NameText != null && name != string.Empty) {
			m_NameText.text = name;
		}
		
		// テキスト
		if (m_MessageText != null) {
			m_MessageText.text = message;
		}
	}
     
	public void OnButtonClick()
	{
		// ボタン
		if (m_ClickAction != null) {
			m_ClickAction ();
		}
	}
}
