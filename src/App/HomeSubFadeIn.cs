/*
 * Home-screen step that hides the loading indicator and tips view, then fades the screen in over
 * half a second. SubStep starts the fade coroutine once in INIT and then polls in WAIT. The
 * coroutine holds m_IsSyncProc true until the fade ends, after which SubStep returns MAIN.
 */
using System.Collections;
using UnityEngine;

namespace App
{
		public class HomeSubFadeIn : StepSubBase
		{
			/************************************************************/
			public enum STEPSUB
			{
				INIT,
				WAIT,
			};
			//各画面毎の処理
			private bool m_IsSyncProc;

			public override int SubStep()
			{
				switch((STEPSUB)GetSubStep())
				{
				case STEPSUB.INIT:
				{
						MenuSysManager menuSysManager = App.SingletonMonoBehaviour <MenuSysManager>.Instance;
						menuSysManager.GetIndicator().Hide (MenuIndicator.Types.Loading);
						menuSysManager.GetTipsView ().Hide ();

						// StartCoroutine runs CoroutineFadeIn up to its first yield right away, so
						// m_IsSyncProc is already true when WAIT is first polled.
						StartCoroutine(this.CoroutineFadeIn());
						SetSubStep((int)STEPSUB.WAIT);
				}
				break;

				case STEPSUB.WAIT:
					// Breaking here falls through to returning LOOP, so HomeMain keeps this step
					// while the fade runs.
					if(m_IsSyncProc)  break;
					return (int)HomeMain.STEPMAIN.MAIN;
				}
				return (int)HomeMain.STEPMAIN.LOOP;
			}

			private IEnumerator CoroutineFadeIn()
			{
				m_IsSyncProc = true;
				UIFade uiFade = App.SingletonMonoBehaviour <MenuSysManager>.Instance.GetFade();
				uiFade.FadeIn(0.5f);
				
				yield return 0;
				while(uiFade.IsFade)  yield return 0;

				m_IsSyncProc = false;
			}
		}
}
