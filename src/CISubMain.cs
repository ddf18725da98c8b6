/*
 * INIT moves to TO_TITLE on the first frame and TO_TITLE returns FADEOUT on the next, so CIMain
 * leaves this step after two frames.
 */
using UnityEngine;

public class CISubMain : StepSubBase {

    public enum STEPSUB{
        INIT = 0,
        LOOP,
        TO_TITLE,
    }

    public override int SubStep(){
        switch( GetSubStep() ){
            case (int)STEPSUB.INIT:
                SetSubStep((int)STEPSUB.TO_TITLE);
                break;
            case (int)STEPSUB.LOOP:
                break;
            case (int)STEPSUB.TO_TITLE:
                return (int)CIMain.STEPMAIN.FADEOUT;
        }
        return (int)CIMain.STEPMAIN.LOOP;
    }
};
