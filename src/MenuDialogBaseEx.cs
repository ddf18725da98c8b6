/*
 * Adds an inspector-set dialog Animator that subclasses such as LuckeyEventWindow control.
 */
using UnityEngine;

public class MenuDialogBaseEx : MenuDialogBase
{
	//---------------------------------------------------------------------
	// SerializeField
	[SerializeField]
	protected Animator		m_DialogAnimator			= null;
}
