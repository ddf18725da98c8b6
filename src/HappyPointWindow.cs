/*
 * Fills each active HappyPointDataDisplay under the window with its region's points from the open
 * parameter, and closes through the dialog manager.
 */
using App;
using UnityEngine;

public class HappyPointWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public int[] HappyPointList;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		HappyPointWindow.OpenParameter openParameter = arg as HappyPointWindow.OpenParameter;
		if (openParameter == null)
		{
			return;
		}
		// GetComponentsInChildren without arguments skips inactive children, so hidden displays
		// are not set up.
		HappyPointDataDisplay[] componentsInChildren = base.transform.GetComponentsInChildren<HappyPointDataDisplay>();
		HappyPointDataDisplay[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			HappyPointDataDisplay happyPointDataDisplay = array[i];
			int region = (int)happyPointDataDisplay.Region;
			int point = 0;
			// The display's region value is the index; a region past the list end shows 0.
			if (region < openParameter.HappyPointList.Length)
			{
				point = openParameter.HappyPointList[region];
			}
			happyPointDataDisplay.Setup(point);
		}
	}

	public void OnCloseButton()
	{
		SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
