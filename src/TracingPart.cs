/*
 * Holds an inspector-set order array, a succeded flag and a priority.
 */
using UnityEngine;

public class TracingPart : MonoBehaviour {

    public int[] order;
    public bool succeded;
    public int priority;


}
