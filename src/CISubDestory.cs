/*
 * On its first frame, this final step destroys both views and starts loading the title scene
 * asynchronously, then idles in WAIT.
 */
using UnityEngine;

public class CISubDestory : StepSubBase {

    public enum STEPSUB{
        INIT = 0,
        WAIT,
    }

    public override int SubStep(){
        switch( GetSubStep() ){
            case (int)STEPSUB.INIT:
                CIMenuSysManager.Instance.DestroyCIObjects();                
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("TitleScene");
                SetSubStep((int)STEPSUB.WAIT);
                break;
            case (int)STEPSUB.WAIT:
                break;
        }
        // Always LOOP, so CIMain never leaves this step.
        return (int)CIMain.STEPMAIN.LOOP;
    }
};
