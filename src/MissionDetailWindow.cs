/*
 * Dialog that shows one mission's details. SetCustomParam accepts only an OpenParameter: it fills
 * the display from the MissionId and stores the parameter. When the open animation ends, the
 * mission talk for that id is started once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDetailWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public int MissionId = 0;
	}

	[SerializeField] Text					m_WindowTitleText = null;
	[SerializeField] MissionDataDisplay		m_DataDisplay = null;

	private OpenParameter					m_CustomParam = null;
	private bool							m_IsOpened = false;

	public override void OnOpenAnimEnd()
	{
		// m_IsOpened makes any later animation-end calls skip both the base handling and the talk
		// replay.
		if(m_IsOpened)
			return;
		
		base.OnOpenAnimEnd();

		if( m_CustomParam != null )
		{
			StartCoroutine( App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayMissionTalk( m_CustomParam.MissionId ) );
		}
		
		m_IsOpened = true;
	}
	
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		OpenParameter customParam = arg as OpenParameter;
		// Any other argument type leaves the display untouched and m_CustomParam null, so no talk
		// plays.
		if(customParam == null)
		{
			return;
		}

		if(m_WindowTitleText != null)
		{
			m_WindowTitleText.text = "詳細";
		}

		if(m_DataDisplay != null)
		{
			m_DataDisplay.Setup(customParam.MissionId);
		}
		
		m_CustomParam = customParam;
	}

	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
