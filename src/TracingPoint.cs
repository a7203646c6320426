/*
 * Holds an index and a single_touch flag; it has no logic.
 */
using UnityEngine;

public class TracingPoint : MonoBehaviour {

    public int index;
    public bool single_touch;
}
