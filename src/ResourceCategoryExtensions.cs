/*
 * Reports whether a resource category is exempt from clearing; only SoundData returns true.
 */
using UnityEngine;


public static class ResourceCategoryExtensions
{
	public static bool IsDontClear( this ResourceCategory category )
	{
		bool bRet = false;

		switch( category )
		{
			case ResourceCategory.SoundData:  bRet = true; break;
		}
		
		return bRet;
	}
}
