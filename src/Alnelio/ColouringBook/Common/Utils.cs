/*
 * Extension method that tells whether an Animator's current state on a layer is the given full
 * state path. It compares the state's full-path hash with the hash of the string. Any exception,
 * such as from a null animator, is logged and reported as false.
 */
using UnityEngine;

namespace Alnelio.ColouringBook.Common {
    public static class Utils
    {
        public static bool isCurrentAnimationState(this Animator animator, string animationState, int layerIndex = 0)
        {
            try
            {
                if (animator.GetCurrentAnimatorStateInfo(layerIndex).fullPathHash == Animator.StringToHash(animationState))
                {
                    return true;
                }

                return false;
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Exception: " + ex.Message);
            }

            return false;
        }
    }
}
