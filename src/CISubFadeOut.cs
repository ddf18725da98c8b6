/*
 * SubStep moves INIT to WAIT and then returns DESTORY, handing control to CISubDestory after two
 * frames. CoroutineFadeOut sets m_IsSyncProc while a half-second white fade-out on the shared fade
 * runs, and clears it once IsFade turns false.
 */
using UnityEngine;
using System.Collections;
using App;

public class CISubFadeOut : StepSubBase {

    public enum STEPSUB{
        INIT = 0,
        WAIT,
    }

    private bool m_IsSyncProc;

    public override int SubStep(){
        switch( GetSubStep() ){
            case (int)STEPSUB.INIT:
                SetSubStep((int)STEPSUB.WAIT);
                break;
            case (int)STEPSUB.WAIT:
                return (int)CIMain.STEPMAIN.DESTORY;
        }
        return (int)CIMain.STEPMAIN.LOOP;
    }

    private IEnumerator CoroutineFadeOut(){
        m_IsSyncProc = true;

        MenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.White );
        MenuSysManager.Instance.GetFade().FadeOut( 0.5f );
        
        // One frame is yielded before the first IsFade check.
        yield return 0;
        
        while ( MenuSysManager.Instance.GetFade().IsFade ) {
            yield return 0;
        }

        m_IsSyncProc = false;
    }
};
