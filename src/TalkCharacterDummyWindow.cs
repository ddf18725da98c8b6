/*
 * Dialog that adds no behaviour and only passes Open to MenuDialogBase.
 */
using UnityEngine;

public class TalkCharacterDummyWindow : MenuDialogBase
{	
	// ------------------------------------------------ MenuDialogBase
	public override void Open (object arg)
	{
		base.Open (arg);
	}
}
