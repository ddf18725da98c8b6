/*
 * First home-screen step: on its first SubStep call it shows the loading indicator and a tips view
 * with the text "Init", then returns FADEIN so HomeMain replaces it at once; HomeSubFadeIn hides
 * both later.
 */
using UnityEngine;

namespace App
{
	public class HomeSubInit : StepSubBase
	{
		/************************************************************/
		public enum STEPSUB
		{
			INIT,
		};
		
		public override int SubStep()
		{
			switch((STEPSUB)GetSubStep())
			{
			case STEPSUB.INIT:
					MenuSysManager menuSysManager = App.SingletonMonoBehaviour <MenuSysManager>.Instance;
					menuSysManager.GetIndicator().Show (MenuIndicator.Types.Loading);
					menuSysManager.GetTipsView().Show ("Init");

				return (int)HomeMain.STEPMAIN.FADEIN;
			}
			return (int)HomeMain.STEPMAIN.LOOP;
		}
	}
}
