/*
 * Handles the friend-search input. OnSendButton starts the search coroutine unless one is already
 * running, which m_IsPlaying tracks. An empty ID shows a prompt and waits until it closes. The
 * player's own display ID shows a notice. Any other text goes to FriendAPI.CallFriendSearch
 * together with the success callback given to Setup.
 */
using UnityEngine;
using System.Collections;
using System;

public class FriendSearchTabParts : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Text	m_UserIdText;

	private Action	m_SuccessCallback;
	private bool	m_IsPlaying;

	public void Setup(Action successCallback)
	{
		m_SuccessCallback	= successCallback;
		m_IsPlaying			= false;
	}

	private IEnumerator CallFriendSearchAPI()
	{
		m_IsPlaying = true;

		if (m_UserIdText.text.Length <= 0)
		{
			// The close callback clears isDisp, and the loop yields once per frame until then.
			// m_IsPlaying stays true the whole time, so taps are ignored.
			bool isDisp = true;
			Action<object> callback = delegate (object arg )
			{
				isDisp = false;
			};
			FriendInstantDialog.OpenNoneInputID(callback);
			while(isDisp)
			{
				yield return null;
			}
			m_IsPlaying = false;
			yield break;
		}

		string userId = string.Empty;
		if(m_UserIdText != null)	userId = m_UserIdText.text;

		if(userId == App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID)
		{
			FriendInstantDialog.OpenMyIDNotice();
			m_IsPlaying = false;
			yield break;
		}

		// Waits for the search coroutine to finish before another send is allowed.
		yield return StartCoroutine (FriendAPI.CallFriendSearch(userId, m_SuccessCallback) );

		yield return null;
		m_IsPlaying = false;
	}

	public void OnSendButton()
	{
		if(m_IsPlaying)								return;

		StartCoroutine(CallFriendSearchAPI());
	}
}
