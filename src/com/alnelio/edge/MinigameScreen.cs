/*
 * Declares a component type with no fields or methods.
 */
using UnityEngine;
using Alnelio.Edge;

namespace com.alnelio.edge
{
    public class MinigameScreen : MonoBehaviour
    {
    }
}
