/*
 * Generic base for step drivers keyed by an enum struct, holding the current step and its single
 * StepSubBase component; CreateSubClass destroys the old component before adding the new one.
 */
using UnityEngine;

public abstract class StepMainBase<StepEnum> : App.SingletonMonoBehaviour<StepMainBase<StepEnum>> where StepEnum : struct {

    [SerializeField]  protected StepEnum m_StepMain;
    protected StepSubBase m_StepSubBase;

    protected virtual ClassType CreateSubClass<ClassType>() where ClassType : StepSubBase {
        if ( m_StepSubBase != null ){
            Destroy( m_StepSubBase );
            m_StepSubBase = null;
        }
        return this.gameObject.AddComponent<ClassType>();
    }

};
