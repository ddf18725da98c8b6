/*
 * Plays the named Animator state from its start on Start and whenever Restart is called; layer -1
 * lets the Animator use the first layer holding that state.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class UIStartAnimeSetter : MonoBehaviour
{
    [SerializeField]
    string AnimationName;  
	
    void Start()
    {
        Restart();
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void Restart()
    {
        Animator anim = GetComponent<Animator>();

        // Unity上からStateの名前も固定できるようにしました
        anim.Play(AnimationName, -1, 0f);
    }
}
