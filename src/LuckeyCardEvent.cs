/*
 * Lets an animation event fire m_DispEventImage, which invokes whatever listeners are assigned to
 * it in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class LuckeyCardEvent : MonoBehaviour 
{
	[SerializeField] UnityEvent m_DispEventImage;

	//カードでイベント専用画像を表示する
	public void AnimEvent_DispEventImage()
	{
		if(m_DispEventImage != null)
		{
			m_DispEventImage.Invoke();
		}
	}

}
