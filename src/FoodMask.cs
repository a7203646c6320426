/*
 * Carries no code; SetHigherRenderQ skips the render queue change for any child that has this
 * component.
 */
using UnityEngine;

public class FoodMask : MonoBehaviour {

}
