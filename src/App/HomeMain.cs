/*
 * Runs the home screen as a step machine. OnAwake starts at INIT, and each Update calls SubStep on
 * the current step component. The value it returns either keeps that step (LOOP) or names the next
 * one. ChangeStep then adds a fresh component for that step and calls its Init, and CreateSubClass
 * destroys the previous component first.
 */
using UnityEngine;

namespace App
{
	public class HomeMain : App.SingletonMonoBehaviour <HomeMain>
	{
	/************************************************************/
		public enum STEPMAIN
		{
			LOOP = -1,
			INIT = 0,
			FADEIN,
			MAIN,
		};
		[SerializeField] protected STEPMAIN m_StepMain;
		protected StepSubBase m_StepSubBase;

		protected override void OnAwake()
		{
			m_StepMain = STEPMAIN.INIT;
				ChangeStep(m_StepMain);
		}

	    void Update()
		{
			if(m_StepSubBase != null)
			{
				// The int from SubStep is cast straight to STEPMAIN, so every step component must
				// return HomeMain.STEPMAIN values; LOOP (-1) keeps the current step running.
				STEPMAIN stepMain = (STEPMAIN)m_StepSubBase.SubStep();
				ChangeStep(stepMain);
			}
		}

		void ChangeStep(STEPMAIN retStep)
		{
			if(retStep != STEPMAIN.LOOP)
			{
				switch(retStep)
				{
				case STEPMAIN.INIT:    m_StepSubBase = this.CreateSubClass<HomeSubInit>();     break;
				case STEPMAIN.FADEIN:  m_StepSubBase = this.CreateSubClass<HomeSubFadeIn>();   break;
				case STEPMAIN.MAIN:    m_StepSubBase = this.CreateSubClass<HomeSubMain>();     break;
				}
				m_StepMain = retStep;
				m_StepSubBase.Init();
			}
		}
		
		protected virtual ClassType CreateSubClass<ClassType>() where ClassType : StepSubBase
		{
			if(m_StepSubBase != null)
			{
				// Unity defers Destroy to the end of the frame, so the old component can still
				// exist briefly; clearing the field keeps it from being used in the meantime.
				Destroy(m_StepSubBase);
				m_StepSubBase = null;
			}
			return this.gameObject.AddComponent<ClassType>();
		}
	}
}
