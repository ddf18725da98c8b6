/*
 * Base for one step: CIMain calls Init to zero m_StepSub, then calls SubStep each frame, where -1
 * means stay.
 */
using UnityEngine;

public class StepSubBase : MonoBehaviour {
    public const int RETURN_LOOP = -1; 

    protected int m_StepSub;

    protected void SetSubStep( int step ) { m_StepSub = step; }
    protected int  GetSubStep() { return m_StepSub; }

    public virtual void Init(){ m_StepSub = 0; }
    public virtual int  SubStep(){ return -1; }
}
