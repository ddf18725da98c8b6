/*
 * Sub-step that starts a black fade-out, marks the movie as displayed when the user data manager
 * exists, then polls each frame until the fade coroutine clears m_IsSyncProc and returns DESTORY.
 * The coroutine and SubStep share only that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovieSubFadeOut : StepSubBase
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
		switch( GetSubStep() )
		{
		case ( int )STEPSUB.INIT:
			// StartCoroutine runs the coroutine up to its first yield at once, so m_IsSyncProc is
			// already true before WAIT is first checked.
			StartCoroutine(CoroutineFadeOut());
            // ムービーは再生済み
		    if(App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.SetMovieDisplayed();
            }
            SetSubStep ((int)STEPSUB.WAIT);
			break;

		case ( int )STEPSUB.WAIT:
			// While the fade runs, this step returns LOOP and stays in WAIT; once the flag clears,
			// control passes to the destroy step.
			if( m_IsSyncProc ){
				// リソースの待ちをしてください
			}else{
				return ( int )MovieMain.STEPMAIN.DESTORY;
			}
			break;
		}
		return ( int )MovieMain.STEPMAIN.LOOP;
	}

	/// <summary>
	/// Coroutines fade out.
	/// </summary>
	IEnumerator CoroutineFadeOut(){
		m_IsSyncProc = true;

		App.SingletonMonoBehaviour< MenuSysManager >.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
		App.SingletonMonoBehaviour< MenuSysManager >.Instance.GetFade().FadeOut(0.5f);
		yield return (0);

		while(App.SingletonMonoBehaviour< MenuSysManager >.Instance.GetFade().IsFade){
			yield return (0);
		}

		m_IsSyncProc = false;

		yield break;
	}
}
