/*
 * Plays the logo views in turn before handing over to FADEIN. On its first frame SubStep starts
 * CoroutineCIView, then polls m_IsSyncProc each frame in WAIT_CI. The coroutine clears that flag
 * when done, after which WAIT returns FADEIN. For each view present, the coroutine fades in from
 * white over 0.5 s, holds for 3 s, fades out to black over 0.5 s and hides the view.
 */
using UnityEngine;
using System.Collections;

public class CISubInit : StepSubBase {

    public enum STEPSUB{
        INIT = 0,
        WAIT_CI,
        WAIT,
    }

    /// <summary>
    /// Set to true when the coroutine starts and to false at each of its exits; WAIT_CI waits on
    /// it, so an exit that left it true would hold this step forever.
    /// </summary>
    private bool m_IsSyncProc;

    public override int SubStep(){
        switch( GetSubStep() ){
            case (int)STEPSUB.INIT:
                CIMenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.White );
                StartCoroutine( CoroutineCIView() );
                SetSubStep((int)STEPSUB.WAIT_CI);
                break;
            case (int)STEPSUB.WAIT_CI:
                if ( m_IsSyncProc == false ) {
                    SetSubStep((int)STEPSUB.WAIT);
                }
                break;
            case (int)STEPSUB.WAIT:
                return (int)CIMain.STEPMAIN.FADEIN;
        }
        return (int)CIMain.STEPMAIN.LOOP;
    }


    private IEnumerator CoroutineCIView(){
        m_IsSyncProc = true;

        float timer = 0;

        //フェイドイン
        timer = 0.1f;
        // Counts down by frame time: with 0.03 s frames, 0.1 goes to 0.07, 0.04, 0.01 and then
        // -0.02, so the loop yields four times before the first view appears.
        while(timer > 0.0f){
            timer -= Time.deltaTime;
            yield return null;
        }

        GameObject ciView = CIMenuSysManager.Instance.GetCIView();
        // Leaving here with yield break skips the reset of m_IsSyncProc at the end, so it is
        // cleared first to let WAIT_CI move on.
        if ( ciView == null ) {
            m_IsSyncProc = false;
            yield break;
        }

        ciView.SetActive(true);
        CIMenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.White );
        CIMenuSysManager.Instance.GetFade().FadeIn( 0.5f );
        // One frame is yielded before IsFade is polled, then the loop waits until the fade reports
        // it has finished.
        yield return 0;
        while ( CIMenuSysManager.Instance.GetFade().IsFade ) {
            yield return 0;
        }

        //表示時間
        timer = 3f;
        while(timer > 0.0f){
            timer -= Time.deltaTime;
            yield return null;
        }

        //フェイドアウト
        CIMenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
        CIMenuSysManager.Instance.GetFade().FadeOut( 0.5f );
        yield return 0;
        while ( CIMenuSysManager.Instance.GetFade().IsFade ) {
            yield return 0;
        }
        // The view is hidden only after the fade-out to black completes.
        ciView.SetActive(false);

        // A missing second view ends the sequence after the first, again clearing the flag before
        // leaving.
        GameObject ciViewNew = CIMenuSysManager.Instance.GetCIViewNew();
        if ( ciViewNew == null ) {
            m_IsSyncProc = false;
            yield break;
        }

        ciViewNew.SetActive(true);
        CIMenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.White );
        CIMenuSysManager.Instance.GetFade().FadeIn( 0.5f );
        yield return 0;
        while ( CIMenuSysManager.Instance.GetFade().IsFade ) {
            yield return 0;
        }

        //表示時間
        timer = 3f;
        while(timer > 0.0f){
            timer -= Time.deltaTime;
            yield return null;
        }

        //フェイドアウト
        CIMenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
        CIMenuSysManager.Instance.GetFade().FadeOut( 0.5f );
        yield return 0;
        while ( CIMenuSysManager.Instance.GetFade().IsFade ) {
            yield return 0;
        }
        ciViewNew.SetActive(false);

        // Normal exit after both views; WAIT_CI sees false on its next check and moves on.
        m_IsSyncProc = false;
    }
};
