/*
 * Character speech panel: it plays open and close animations on an Animator as coroutines and sets
 * or appends text on a UI Text.
 */
using App;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class SpeakCharacterCtrl : MonoBehaviour {

    [SerializeField]
    private Animator m_CharacterAnimtor;

	[SerializeField]
    private Text m_MessageText;


    public IEnumerator PlayAnimation(int hash, System.Action endCallback = null)
    {
        if (m_CharacterAnimtor != null && m_CharacterAnimtor.runtimeAnimatorController != null)
        {
            m_CharacterAnimtor.Play(hash);
			// Waits one frame after Play before WaitForAnimation, because Animator.Play takes
			// effect on the next Animator update. endCallback runs even when there is no animator
			// or controller.
			yield return null;
			yield return new WaitForAnimation(m_CharacterAnimtor);
            
        }

        if (endCallback != null)
        {
            endCallback();
        }
        yield break;
    }


    public void Initialize()
    {
        // Moves the animator's object to local position (-4000, 0, 0) relative to its parent.
        m_CharacterAnimtor.transform.localPosition = new Vector3(-4000.0f, 0.0f, 0.0f);
    }

	public void SetMessage(string message)
	{
		if (m_MessageText != null) {
			m_MessageText.text = message;
		}
	}

	public void AddMessage(string message)
	{
		if (m_MessageText != null) {
			m_MessageText.text = m_MessageText.text + message;
		}
	}

	/// <summary>
	/// These ContextMenu entries let the open and close animations be run from the Inspector; they
	/// pass no callback.
	/// </summary>
	[ContextMenu("In")]
    public void MoveIn()
    {
        StartCoroutine(PlayAnimation(MenuDefs.HashOpen));
    }

	[ContextMenu("Out")]
    public void MoveOut()
    {
        StartCoroutine(PlayAnimation(MenuDefs.HashClose));
    }
}
