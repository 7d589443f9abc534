/*
 * When the animator state exits, disables the Animator, or, if disable is off and delete is on,
 * destroys the object.
 */
using UnityEngine;

public class AnimDisableOnExit : StateMachineBehaviour {
    public bool delete = false;
    public bool disable = true;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (disable) {
            animator.enabled = false;
        } else if (delete) {
            Destroy(animator.gameObject);
        }
    }
}
