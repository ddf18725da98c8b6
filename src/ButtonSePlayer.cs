/*
 * Plays a system sound effect whenever the attached button is clicked. Awake converts the
 * inspector-chosen ButtonSeType into a SoundUtil.SystemSE value once. It then registers
 * PlayClickSE on the Button's onClick, or on a MultiButton's onClick when no Button is found.
 * Changing m_SeType after Awake does not change the sound played.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSePlayer : MonoBehaviour 
{

	/// <summary>
	/// ボタンのSEタイミングを選択する
	/// </summary>
	public enum ButtonSeType
	{
		Normal  	= 0,
		DecideS 	= 1,
		DecideL		= 2,
		Cancel  	= 3,
		Switch  	= 4,
		Cursor  	= 5,
	};

	[SerializeField]
	private ButtonSeType m_SeType = ButtonSeType.Normal;

	protected SoundUtil.SystemSE m_ClickSE;

	void Awake()
	{
		switch(m_SeType)
		{
			case ButtonSeType.Normal:		m_ClickSE = SoundUtil.SystemSE.Tap;		break;
			case ButtonSeType.DecideS:		m_ClickSE = SoundUtil.SystemSE.DecideS;	break;
			case ButtonSeType.DecideL:		m_ClickSE = SoundUtil.SystemSE.DecideL;	break;
			case ButtonSeType.Cancel:		m_ClickSE = SoundUtil.SystemSE.Cancel;	break;
			case ButtonSeType.Switch:		m_ClickSE = SoundUtil.SystemSE.Switch;	break;
			case ButtonSeType.Cursor:		m_ClickSE = SoundUtil.SystemSE.Cursor;	break;
		}

		var button = GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(this.PlayClickSE);
			// Returning here means that when both a Button and a MultiButton are present, the
			// sound is registered only on the Button.
			return;
		}

		var mi = GetComponent<MultiButton>();
		if (mi != null)
		{
			mi.onClick.AddListener(this.PlayClickSE);
		}
	}
	
	private void PlayClickSE()
	{
		SoundUtil.PlaySystemSE( m_ClickSE );
	}
}
