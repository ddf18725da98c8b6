/*
 * Sub-step that spends its first SubStep call moving from INIT to WAIT and on the next call
 * returns MAIN, which sends the movie step machine to its main loop.
 */
using UnityEngine;

public class MovieSubFadeIn : StepSubBase
{
	public enum STEPSUB
	{
		INIT = 0,
		WAIT,
    }

    //ここで使われるフラグは同期的に制御する
    bool m_IsSyncProc = false;
    
	/// <summary>
	/// サブステップ
	/// </summary>
	public override int SubStep()
	{
		switch (GetSubStep())
		{
		case (int)STEPSUB.INIT:

			SetSubStep (1);
			break;

		case ( int )STEPSUB.WAIT:
            return (int)MovieMain.STEPMAIN.MAIN;
		}
		return ( int )MovieMain.STEPMAIN.LOOP;
	}
}
