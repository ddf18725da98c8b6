/*
 * Runs a fixed chain of steps by keeping one StepSubBase component on this GameObject. Each frame,
 * Update asks that component for the next main step. ChangeStep then swaps in the matching
 * subclass and calls its Init. The shown subclasses go INIT, FADEIN, MAIN, FADEOUT and then
 * DESTORY, which returns LOOP from then on.
 */
using UnityEngine;

public class CIMain : App.SingletonMonoBehaviour<CIMain> {
    //------ enum/const define ------
    public enum STEPMAIN{
        LOOP  = -1,
        INIT  = 0,
        FADEIN,
        MAIN,
        FADEOUT,
        DESTORY,
    }

    [SerializeField]  protected STEPMAIN m_StepMain = STEPMAIN.INIT;
    protected StepSubBase m_StepSubBase = null;

    protected override void OnAwake(){
        //初期化
        m_StepMain = STEPMAIN.INIT;
        ChangeStep(m_StepMain);
    }

    // Update is called once per frame
    void Update(){
        if ( m_StepSubBase != null ){
            // SubStep returns an int that is cast to STEPMAIN; StepSubBase.RETURN_LOOP and
            // STEPMAIN.LOOP are both -1, so either keeps the current step.
            STEPMAIN retStep = (STEPMAIN)( m_StepSubBase.SubStep() );
            ChangeStep(retStep);
        }
    }

    private void ChangeStep(STEPMAIN retStep){
        // LOOP leaves the current component and its sub-step untouched; any other value rebuilds,
        // even the same step.
        if ( retStep == STEPMAIN.LOOP ){
            return;
        }
        switch(retStep){
            case STEPMAIN.INIT:
                m_StepSubBase = CreateSubClass<CISubInit>();
                break;
            case STEPMAIN.FADEIN:
                m_StepSubBase = CreateSubClass<CISubFadeIn>();
                break;
            case STEPMAIN.MAIN:
                m_StepSubBase = CreateSubClass<CISubMain>();
                break;
            case STEPMAIN.FADEOUT:
                m_StepSubBase = CreateSubClass<CISubFadeOut>();
                break;
            case STEPMAIN.DESTORY:
                m_StepSubBase = CreateSubClass<CISubDestory>();
                break;
        }
        m_StepMain = retStep;
        // Init zeroes the new component's sub-step, so its SubStep starts at its INIT case on the
        // next Update.
        m_StepSubBase.Init();
    }

    protected virtual ClassType CreateSubClass<ClassType>() where ClassType : StepSubBase {
        // Only one step component is kept: the old one is destroyed before the new one is added.
        if ( m_StepSubBase != null ){
            Destroy( m_StepSubBase );
            m_StepSubBase = null;
        }
        return this.gameObject.AddComponent<ClassType>();
    }
};
