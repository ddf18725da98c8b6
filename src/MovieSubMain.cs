/*
 * Sub-step that moves from INIT to LOOP, then polls MovieMenu each frame until the movie has ended
 * or been skipped by taps, and on the next call returns FADEOUT.
 */
using UnityEngine;

public class MovieSubMain : StepSubBase
{
	public enum STEPSUB
	{
		INIT = 0,
		LOOP,		    // ユーザー操作系
		TO_TITLE,		// Titleへ移動
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override int SubStep()
	{
		switch (GetSubStep())
		{
		case (int)STEPSUB.INIT:
            SetSubStep ((int)STEPSUB.LOOP);
			break;

		case (int)STEPSUB.LOOP:
			if( App.SingletonMonoBehaviour< MovieMenu >.Instance.IsMovieEnd() ){
				// ムービーを終わり画面へ移動
				SetSubStep( (int)STEPSUB.TO_TITLE );
			}
			break;

		case (int)STEPSUB.TO_TITLE:
			return ( int )MovieMain.STEPMAIN.FADEOUT;
		}
        return ( int )MovieMain.STEPMAIN.LOOP;
	}
}
