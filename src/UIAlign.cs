/*
 * Shifts this object's local y once by iPhoneScreen.GetBiasScreenAlignY for the chosen align type.
 * isFirstReposition guards the shift, so calling Reposition before Start stops Start from shifting
 * again, and repeated calls add no offset.
 */
using UnityEngine;

public class UIAlign : MonoBehaviour
{
	#region variable

	[SerializeField]
	private iPhoneScreen.AlignType mAlignType = iPhoneScreen.AlignType.Center;

	protected bool isFirstReposition;

	#endregion

	#region Start
	void Start ()
	{
		if(!isFirstReposition)
		{
			Reposition();
		}
	}
	#endregion

	#region Reposition
	public virtual void Reposition()
	{
		if(!isFirstReposition)
		{
			Vector3 position = this.transform.localPosition;
			float biasHeight = iPhoneScreen.GetBiasScreenAlignY(mAlignType);
			position.y += biasHeight;
			this.transform.localPosition = position;

		}

		isFirstReposition = true;
	}
	#endregion

	#region getter

	public bool GetIsFirstReposition()
	{
		return isFirstReposition;
	}

	#endregion
}
