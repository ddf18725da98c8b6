/*
 * INIT moves to WAIT on the first frame and WAIT returns MAIN on the next, so CIMain switches to
 * CISubMain after two frames.
 */
using UnityEngine;

public class CISubFadeIn : StepSubBase {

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
                return (int)CIMain.STEPMAIN.MAIN;
        }
        return (int)CIMain.STEPMAIN.LOOP;
    }
};
