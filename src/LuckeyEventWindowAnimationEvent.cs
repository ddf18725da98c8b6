/*
 * Receives Animator events from the lucky card window. Two methods relay showing or hiding card
 * event images to the assigned window, skipping when none is set, and two play the appear and
 * shuffle sound effects.
 */
using UnityEngine;

public class LuckeyEventWindowAnimationEvent : MonoBehaviour
{
	//---------------------------------------------------------------------
	// 外部から設定するメンバ
	[SerializeField]
	private LuckeyEventWindow m_Window = null;
	
	//---------------------------------------------------------------------
	//　アニメイベント
	public void CardEventImageOn()
	{
		if (m_Window != null)
		{
			m_Window.DispCardEventImage(true);
		}
	}
	
	public void CardEventImageOff()
	{
		if (m_Window != null)
		{
			m_Window.DispCardEventImage(false);
		}
	}

	public void CardEventAppearCard()
	{
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay( "SE_luckey_appear", false);
	}

	public void CardEventShuffleCard()
	{
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay( "SE_luckey_shuffle", false);
	}
}
