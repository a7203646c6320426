/*
 * Checks whether an Animator's current state on a layer matches a name by fullPathHash, so the
 * name must include the layer, such as "Base Layer.Idle".
 */
using UnityEngine;

namespace Alnelio.EdgeRevamp
{
	public class Utils  {

		public static bool isCurrentAnimationState(Animator animator,string animationState, int layerIndex = 0)
		{
			if (animator.GetCurrentAnimatorStateInfo (layerIndex).fullPathHash == Animator.StringToHash (animationState)) {

				return true;
			}

			return false;
		}
		
	}
}
