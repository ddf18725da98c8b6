/*
 * Final home step: after one INIT pass it idles in LOOP and always returns STEPMAIN.LOOP, so
 * HomeMain keeps it.
 */
using UnityEngine;

namespace App
{
	public class HomeSubMain : StepSubBase
	{
		/************************************************************/
		public enum STEPSUB
		{
			INIT,
			LOOP,
		};

		public override int SubStep()
		{
			switch((STEPSUB)GetSubStep())
			{
			case STEPSUB.INIT:
				SetSubStep((int)STEPSUB.LOOP);
				break;

			case STEPSUB.LOOP:
				break;
			}
			return (int)HomeMain.STEPMAIN.LOOP;
		}
	}
}
