/*
 * Forwards pointer down and pointer up events, and an Android back press, to callbacks set by
 * other code. While a tutorial is running, each event is dropped unless the one-tap flag is set or
 * the mask flag has been turned off. Outside a tutorial, every event passes through.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class InputReceiver : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	Action<PointerEventData>	m_BeginTouchAction;
	Action<PointerEventData>	m_EndTouchAction;

	bool						m_isTutorialMaskTapOnce = false;
	bool						m_isTutorialMaskEnable = true;
	
	public void SetTutorialMaskEnable( bool flag )	{ m_isTutorialMaskEnable = flag; }
	public void SetTutorialMaskTapOnce( bool flag )	{ m_isTutorialMaskTapOnce = flag; }

	//チュートリアルのマスク解除
	public void SetTutorialMaskEnd()
	{
		m_isTutorialMaskEnable = false;
		m_isTutorialMaskTapOnce = false;
	}
	//チュートリアルのマスク復活
	public void SetTutorialMaskStart()
	{
		// Turning the mask back on also clears the one-tap allowance, so blocking resumes at once
		// during a tutorial.
		m_isTutorialMaskEnable = true;
		m_isTutorialMaskTapOnce = false;
	}
	
	public Action<PointerEventData> 	BeginTouchAction{
		set{
			m_BeginTouchAction = value;
		}
		}
	public Action<PointerEventData> 	EndTouchAction{
		set{
			m_EndTouchAction = value;
		}
		}

	public void OnPointerDown (PointerEventData data)
	{
		// Example: with a tutorial running, tap-once false and the mask enabled, the callback is
		// not invoked; changing either flag lets the event through.
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true )
		{
			//1枚TAPは掲載する
			if( m_isTutorialMaskTapOnce != true )
			{
				//チュートリアル中はマスク対象クリック以外は無効にする
				if( m_isTutorialMaskEnable == true )
				{
					return;
				}
			}
		}

		if( m_BeginTouchAction != null )
		{
			m_BeginTouchAction( data );
		}
	}
	
	public void OnPointerUp (PointerEventData data)
	{
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true )
		{
			//1枚TAPは掲載する
			if( m_isTutorialMaskTapOnce != true )
			{
				//チュートリアル中はマスク対象クリック以外は無効にする
				if( m_isTutorialMaskEnable == true )
				{
					return;
				}
			}
		}

		if( m_EndTouchAction != null )
		{
			m_EndTouchAction( data );
		}
	}

	/// <summary>
	/// Treated as a pointer release under the same tutorial rule, but the end callback receives
	/// null instead of event data, so that callback has to accept a null argument.
	/// </summary>
	public void ExecuteAndroidBackButton()
	{
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == true )
		{
			//1枚TAPは掲載する
			if( m_isTutorialMaskTapOnce != true )
			{
				//チュートリアル中はマスク対象クリック以外は無効にする
				if( m_isTutorialMaskEnable == true )
				{
					return;
				}
			}
		}

		if( m_EndTouchAction != null )
		{
			m_EndTouchAction( null );
		}
	}
}
